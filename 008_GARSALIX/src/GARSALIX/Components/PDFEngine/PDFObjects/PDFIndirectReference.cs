/*
 * Holds two integers, an object id and a sequence number, set through the constructor or the
 * properties. They are serialised under "RefObjectId" and "RefSeqNo", and the protected
 * constructor reads them back through the properties. ToString formats them with the invariant
 * culture as "id seq R", so ids 12 and 0 give "12 0 R" whatever the current culture.
 */
using System;
using System.Globalization;
using System.Runtime.Serialization;

namespace GARSALIX.Components.PDFEngine.PDFObjects
{
	/// <summary>
	/// Internal PDFObject, not exposed by API
	/// </summary>
	[Serializable]
	internal class PDFIndirectReference : PathOperations.PdfObjectBase, ISerializable
	{
		private int objectId;
		private int sequenceNumber;
		public PDFIndirectReference()
		{
		}
		public PDFIndirectReference(int objectId, int sequenceNumber)
		{
			this.objectId = objectId;
			this.sequenceNumber = sequenceNumber;
		}
		protected PDFIndirectReference(SerializationInfo info, StreamingContext context)
		{
			if (info == null)
			{
				throw new ArgumentNullException("info");
			}
			ObjectId = info.GetInt32("RefObjectId");
			SequenceNumber = info.GetInt32("RefSeqNo");
		}
		/// <summary>
		/// Implemented explicitly, so it can only be reached through an ISerializable reference; a
		/// null info throws before anything is written.
		/// </summary>
		void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
		{
			if (info == null)
			{
				throw new ArgumentNullException("info");
			}
			info.AddValue("RefObjectId", objectId);
			info.AddValue("RefSeqNo", sequenceNumber);
		}
		public int ObjectId
		{
			get
			{
				return objectId;
			}
			set
			{
				objectId = value;
			}
		}
		public int SequenceNumber
		{
			get
			{
				return sequenceNumber;
			}
			set
			{
				sequenceNumber = value;
			}
		}
		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "{0} {1} R", objectId, sequenceNumber);
		}
	}
}

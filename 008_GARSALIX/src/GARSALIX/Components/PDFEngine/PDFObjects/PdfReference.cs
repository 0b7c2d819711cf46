using System;
using System.IO;
using System.Globalization;
using System.Collections;
using System.Runtime.Serialization;
using System.Xml;

using Pdf.Core;
using PdfStreamFilters;
using Pdf.Security;

namespace GARSALIX.Components.PDFEngine.PDFObjects
{
	/// <summary>
	/// Represents the PdfReference class.
	/// </summary>
	[Serializable()]
    internal class PdfReference : PdfNode, ISerializable
	{
		#region Variables
		private int objectId = 0;
		private int seqNo = 0;
		#endregion
		/// <summary>
		/// Constructor.
		/// </summary>
		public PdfReference() : base()
		{		
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="objectId"></param>
		/// <param name="seqNo"></param>
		public PdfReference(int objectId, int seqNo) : base()
		{
			this.objectId = objectId;
			this.seqNo = seqNo;
		}

		/// <summary>
		/// Create a new instance of <see cref="PdfReference"/> class that is serializable.
		/// </summary>
		/// <param name="info">The object to populate with data.</param>
		/// <param name="context">The destination for this serialization.</param>
		protected PdfReference(SerializationInfo info, StreamingContext context)
		{
			if ( info == null ) 
			{
				throw new ArgumentNullException("info");
			}
			
			// Set the properties
			this.SetObjectId(info.GetInt32("RefObjectId"));
			this.SetSeqNo(info.GetInt32("RefSeqNo"));
		}

		/// <summary>
		/// Gets or sets the indirectreference.
		/// </summary>
		/// <value>Value of the indirect reference.</value>
		public int GetObjectId()
		{
			return this.objectId;
		}
		public void SetObjectId(int value)
		{
			this.objectId = value;
		}

		/// <summary>
		/// Gets or sets the indirectreference sequence no.
		/// </summary>
		/// <value>Value of the indirect reference sequence no.</value>
		public int GetSeqNo()
		{
			return this.seqNo;
		}
		public void SetSeqNo(int value)
		{
			this.seqNo = value;
		}

		/// <summary>
		/// Gets the string representation of this IndirectReference
		/// </summary>
		/// <returns>String representation.</returns>
		public override string ToString()
		{
			// Always writes "id seq R", e.g. objectId 12 and seqNo 0 give "12 0 R".
			return string.Format(CultureInfo.InvariantCulture, "{0} {1} R", objectId, seqNo);
		}

        public override void WriteObject(int passId, PdfEncryptor encryptor, Stream output, long objectNumber)
		{
			WriteAscii(output, ToString());
		}

		public override PdfObject Clone(Hashtable clones)
		{		
			// A reference copy is independent and ignores the clone table, as it holds only two
			// ints.
			PdfReference copy = new PdfReference();
			copy.SetObjectId(this.GetObjectId());
			copy.SetSeqNo(this.GetSeqNo());
			return copy;
		}
		
		
		internal override void WriteXml(XmlTextWriter writer)
		{
			writer.WriteStartElement("indirectReference");
			// XML holds the same "id seq R" text as the PDF output.
			writer.WriteString(this.ToString());
			writer.WriteEndElement();
		}


		/// <summary>
		/// Populates the specified <see cref="SerializationInfo"/> object with the data  needed to serialize 
		/// the current instance.
		/// </summary>
		/// <param name="info"> The object to populate with data.</param>
		/// <param name="context"> The destination for this serialization.</param>
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("RefObjectId", GetObjectId());
			info.AddValue("RefSeqNo", GetSeqNo());
		}
	}
}

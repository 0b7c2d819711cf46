/*
 * Carries a text value and an optional byte array, set independently of each other; ToString
 * returns the text. Only the text is serialised, under "String", so the bytes do not survive a
 * serialisation round trip.
 */
using System;
using System.Collections;
using System.Runtime.Serialization;

namespace GARSALIX.Components.PDFEngine.PDFObjects
{
	/// <summary>
	/// Internal PDFObject, not exposed by API
	/// </summary>
	[Serializable]
	internal class PDFString : PathOperations.PdfObjectBase, ISerializable
	{
		private string text;
		private byte[] bytes;
		public PDFString()
		{
		}
		public PDFString(string value)
		{
			text = value;
		}
		protected PDFString(SerializationInfo info, StreamingContext context)
		{
			if (info == null)
			{
				throw new ArgumentNullException("info");
			}
			Value = info.GetString("String");
		}
		public string Value
		{
			get
			{
				return text;
			}
			set
			{
				text = value;
			}
		}
		/// <summary>
		/// Returns and stores the array itself, without copying.
		/// </summary>
		public byte[] Bytes
		{
			get
			{
				return bytes;
			}
			set
			{
				bytes = value;
			}
		}
		public override string ToString()
		{
			return text;
		}
		/// <summary>
		/// The copy gets the same text and its own copy of the bytes, so a later change to one
		/// array does not reach the other.
		/// </summary>
		public override PDFObject CopyResolved(Hashtable table)
		{
			PDFString copy = new PDFString();
			if (Bytes != null)
			{
				// For example 5 bytes give a new 5-byte array; when Bytes is null, the copy's
				// Bytes stays null.
				byte[] data = new byte[Bytes.Length];
				Array.Copy(Bytes, data, data.Length);
				copy.Bytes = data;
			}
			copy.Value = Value;
			return copy;
		}
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("String", Value);
		}
	}
}

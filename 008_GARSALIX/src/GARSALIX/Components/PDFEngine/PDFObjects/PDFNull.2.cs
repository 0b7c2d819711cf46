/*
 * Represents the PDF null value, which has no state: it writes the keyword "null" as text and to
 * output, and a "null" element to XML.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Xml;

using Pdf.Core;
using Pdf.Security;
using System.Collections;

namespace GARSALIX.Components.PDFEngine.PDFObjects
{
	/// <summary>
    /// Represents the PDFNull class.
	/// </summary>
    [Serializable()]
    internal class PdfNull : PdfNode, ISerializable
	{
        /// <summary>
        /// Constructor.
        /// </summary>
        public PdfNull() : base()
		{
		}

		/// <summary>
		/// There is nothing to restore, because the object carries no data.
		/// </summary>
		protected PdfNull(SerializationInfo info, StreamingContext context)
		{
		}
		
		public override string ToString()
		{
			return "null";
		}

        public override void WriteObject(int passId, PdfEncryptor encryptor, Stream output, long objectNumber)
		{
			WriteAscii(output, this.ToString());
		}

		public override PdfObject Clone(Hashtable clones)
		{		
			// A new instance is returned, so a clone never shares the original.
			return new PdfNull();
		}
				
		internal override void WriteXml(System.Xml.XmlTextWriter writer)
		{
			writer.WriteElementString("null", "");
		}

		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("Null", this.ToString());
		}
	}
}

/*
 * Wraps a single bool as a PDF boolean. It is written as the lowercase keywords "true" and
 * "false", both in PDF output and inside a "bool" XML element, and is serialized under the key
 * "Bool".
 */
using System.Resources;
using System.Collections;
using System.IO;
using System;
using System.Runtime.Serialization;
using System.Xml;
using Pdf.Security;
using Pdf.Core;
namespace GARSALIX.Components.PDFEngine.PDFObjects
{
    /// <summary>
    /// A bool represent a bool object.
    /// </summary>
    [Serializable]
    class PdfBoolean : PdfNode, ISerializable
    {
        // fields
        private bool boolValue;
        
        // methods
        /// <summary>
        /// Initializes a new instance of the PdfBoolean class.
        /// </summary>
        public PdfBoolean()
        {
        }

        /// <summary>
        /// Initializes a new instance of the PdfBoolean class.
        /// </summary>
        /// <param name="value">the value of the bool.</param>
        public PdfBoolean(bool value)
        {
            this.boolValue = value;
        }

        protected PdfBoolean(SerializationInfo info, StreamingContext context)
        {
            if (info == null)
            {
                throw new ArgumentNullException("info");
            }
            // Reads the key that GetObjectData writes.
            this.Value = info.GetBoolean("Bool");
        }

        public bool Value
        {
            set
            {
                this.boolValue = value;
            }
            get
            {
                return this.boolValue;
            }
        }

        /// <summary>
        /// PdfObject.FromXml treats only the exact text "true" as true, so this lowercase output
        /// read back from WriteXml gives the same value.
        /// </summary>
        public override string ToString()
        {
            if (!this.boolValue)
            {
                return "false";
            }
            return "true";
        }

        /// <summary>
        /// Writes only the keyword, with no object header around it.
        /// </summary>
        public override void WriteObject(int number, PdfEncryptor encryptor, System.IO.Stream stream, long offset)
        {
            this.WriteAscii(stream, this.ToString());
        }

        /// <summary>
        /// visited is not used; the copy just takes the same value.
        /// </summary>
        public override PdfObject Clone(Hashtable visited)
        {
            PdfBoolean copy = new PdfBoolean();
            copy.Value = this.Value;
            return copy;
        }

        internal override void WriteXml(XmlTextWriter writer)
        {
            writer.WriteStartElement("bool");
            writer.WriteString(this.ToString());
            writer.WriteEndElement();
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("Bool", this.Value);
        }
    }
}

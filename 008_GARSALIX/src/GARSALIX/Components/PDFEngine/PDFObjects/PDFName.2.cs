using System;
using System.IO;
using System.Text;
using System.Runtime.Serialization;
using System.Xml;

using Pdf.Core;
using Pdf.Security;

namespace GARSALIX.Components.PDFEngine.PDFObjects
{
	/// <summary>
    /// Represents the PDFName class.
	/// </summary>
    [Serializable()]
    internal class PdfName : PdfNode, ISerializable
    {
        #region Variables
        private string name;
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor.
        /// </summary>
        public PdfName()
            : base()
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="name">Name value.</param>
        public PdfName(string name)
            : base()
        {
            this.name = name;
        }

        /// <summary>
        /// Create a new instance of <see cref="PdfName"/> class that is serializable.
        /// </summary>
        /// <param name="info">The object to populate with data.</param>
        /// <param name="context">The destination for this serialization.</param>
        protected PdfName(SerializationInfo info, StreamingContext context)
        {
            if (info == null)
            {
                throw new ArgumentNullException("info");
            }

            // Set the properties
            this.Value = info.GetString("Name");
        }
        #endregion

        public string Value
        {
            get
            {
                return name;
            }
            set
            {
                // A null name is allowed; ToString then returns null.
                name = value;
            }
        }

        public override string ToString()
        {
            // Written as stored, with no slash added or escaping, so the value must already hold
            // PDF name syntax.
            return name;
        }

        public override void WriteObject(int passId, PdfEncryptor encryptor, System.IO.Stream output, long objectNumber)
        {
            WriteAscii(output, this.ToString());
        }

        public override PdfObject Clone(System.Collections.Hashtable clones)
        {
            PdfName copy = new PdfName();
            copy.Value = this.Value;
            return copy;
        }
        internal override void WriteXml(System.Xml.XmlTextWriter writer)
        {
            writer.WriteStartElement("name");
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
			info.AddValue("Name", this.Value);
		}
    }
}

using System.Text;
using System.Resources;
using System.Collections;
using System.IO;
using System;
using System.Globalization;
using System.Runtime.Serialization;
using System.Xml;
using Pdf.Security;
namespace GARSALIX.Components.PDFEngine.PDFObjects
{
    /// <summary>
    /// Base of all PDF values. Subclasses that are cloned must override Clone, because this version
    /// throws.
    /// </summary>
    [Serializable]
    abstract class PdfObject : ISerializable
    {
        // fields
        protected int objectNumber;
        protected int generationNumber;
     
        // methods
        public PdfObject()
        {
        }
        
        /// <summary>
        /// Encoding.ASCII writes '?' for any character above 127.
        /// </summary>
        protected void WriteAscii(Stream stream, string text)
        {
            byte[] buffer = Encoding.ASCII.GetBytes(text);
            stream.Write(buffer, 0, buffer.Length);
        }

        internal bool HasObjectNumber(int number)
        {
            return (this.objectNumber == number);
        }

        internal bool HasGenerationNumber(int number)
        {
            return (this.generationNumber == number);
        }

        /// <summary>
        /// The base only records the object number; subclasses write their own content.
        /// </summary>
        public virtual void WriteObject(int number, PdfEncryptor encryptor, Stream stream, long offset)
        {
            this.objectNumber = number;
        }

        public virtual void WriteXrefEntry(int number, Stream stream)
        {
            this.generationNumber = number;
        }

        public virtual void Release()
        {
        }

        public virtual PdfObject Clone(Hashtable visited)
        {
            throw new NotImplementedException("Clone method not implemented in child class.");
        }

        /// <summary>
        /// Falls back to Clone(null), so it throws for types that override neither method.
        /// </summary>
        public virtual PdfObject Resolve(bool resolve)
        {
            return this.Clone(null);
        }

        internal virtual void WriteXml(XmlTextWriter writer)
        { }

        /// <summary>
        /// Builds a value from an XML element by its name. Unknown names and numbers that fail to
        /// parse give null. Numbers are read with the invariant culture, so "1.5" parses under any
        /// locale.
        /// </summary>
        internal static PdfObject FromXml(XmlNode node)
        {
            if (node.Name == "string")
            {
                return new PdfString(node.InnerText);
            }
            if (node.Name == "number")
            {
                double num;
                if (double.TryParse(node.InnerText, NumberStyles.Float, CultureInfo.InvariantCulture, out num))
                {
                    return new PdfNumber(num);
                }
            }
            if (node.Name == "name")
            {
                return new PdfName(node.InnerText);
            }
            if (node.Name == "bool")
            {
                // Only the exact text "true" gives true; "True" gives false.
                return new PdfBoolean(node.InnerText == "true");
            }
            if (node.Name == "null")
            {
                return new PdfNull();
            }
            if (node.Name == "array")
            {
                return PdfArray.ParseArray(node);
            }
            if (node.Name == "dictionary")
            {
                return PdfDictionary.ParseDictionary(node);
            }
            if (node.Name == "cosObject")
            {
                return PdfIndirectObject.ParseIndirectObject(node);
            }
            if (node.Name == "indirectReference")
            {
                // WriteXml writes "id seq R", e.g. "12 0 R".
                string[] parts = node.InnerText.Split(' ');
                return new PdfReference(int.Parse(parts[0], CultureInfo.InvariantCulture), int.Parse(parts[1], CultureInfo.InvariantCulture));
            }
            return null;
        }

        public virtual void GetObjectData(SerializationInfo info, StreamingContext context) {}
    }
}

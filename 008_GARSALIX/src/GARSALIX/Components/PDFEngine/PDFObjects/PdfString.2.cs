/*
 * Represents a PDF string object that holds text, raw bytes or both, and writes itself as a
 * parenthesised literal string. When raw bytes are set they take the place of the text at write
 * time. The chosen bytes go through the encryptor for the given object number before they are
 * escaped. Clone copies the byte array, while binary serialization and XML output carry only the
 * text.
 */
#define TRACE



using System;
using System.Collections;
using System.Text;
using System.Xml;
using System.Security;
using System.Security.Permissions;
using System.Runtime.Serialization;
using System.Diagnostics;

using System.IO;

namespace GARSALIX.Components.PDFEngine.PDFObjects
{
    [Serializable()]
    internal class PdfString : Pdf.Core.PdfNode, System.Runtime.Serialization.ISerializable
    {
        /// <summary>
        /// Text form; it is also what ToString, WriteXml and serialization use.
        /// </summary>
        private string text = null;
        /// <summary>
        /// Exact bytes to emit; when non-null they replace the text in WriteObject, but Value is
        /// left as it was.
        /// </summary>
        private byte[] rawBytes = null;

        public PdfString()
        {
        }

        public PdfString(string value)
        {
            this.text = value;
        }

        public PdfString(byte[] bytes)
        {
            this.rawBytes = bytes;
        }

        // Used by Deserialization
        //************************
        protected PdfString(SerializationInfo info, StreamingContext context)
        {
            if (info == null)
            {
                throw new System.ArgumentNullException("info");
            }

            // Only the text is restored, so a deserialized string has no raw bytes and WriteObject
            // converts the text.
            this.Value = info.GetString("String");
        }

        public string Value
        {
            [System.Diagnostics.DebuggerNonUserCode]
            get
            {
                return this.text;
            }

            [System.Diagnostics.DebuggerNonUserCode]
            set
            {
                this.text = value;
            }
        }

        [System.Diagnostics.DebuggerNonUserCode]
        public byte[] GetRawBytes()
        {
            byte[] result = this.rawBytes;
            return result;
        }

        [System.Diagnostics.DebuggerNonUserCode]
        public void SetRawBytes(byte[] bytes)
        {
            this.rawBytes = bytes;
        }

        public override string ToString()
        {
            return this.text;
        }

        [System.Diagnostics.DebuggerNonUserCode]
        public override void WriteObject(int level, Pdf.Security.PdfEncryptor encryptor, System.IO.Stream stream, long objectNumber)
        {
            // The text is converted first and then replaced below if raw bytes exist, so the byte
            // array wins whenever it is non-null.
            byte[] b = PdfStreamFilters.PdfConversions.StringToBytes(this.text);
            if (this.rawBytes != null)
            {
                b = this.rawBytes;
            }

            // Encryption runs before escaping, so the escapes are applied to the encrypted bytes;
            // the object number is narrowed to int and 0 is passed alongside it.
            b = PdfStreamFilters.StreamFilters.ApplyCryptHandlerAlt(encryptor, (int)objectNumber, 0, b);

            // 40 is the '(' that opens the literal string; the matching ')' is written after the
            // loop.
            stream.WriteByte(40);
            // Each byte is copied as is unless it is a control character or a delimiter, e.g. the
            // bytes a, (, LF come out as (a\(\n).
            for (int i = 0; i < b.Length; i++)
            {
                // LF, CR, tab, backspace and form feed become a backslash followed by n, r, t, b
                // or f.
                if (b[i] == 10)
                {
                    stream.WriteByte(92);
                    stream.WriteByte(110);
                }
                else if (b[i] == 13)
                {
                    stream.WriteByte(92);
                    stream.WriteByte(114);
                }
                else if (b[i] == 9)
                {
                    stream.WriteByte(92);
                    stream.WriteByte(116);
                }
                else if (b[i] == 8)
                {
                    stream.WriteByte(92);
                    stream.WriteByte(98);
                }
                else if (b[i] == 12)
                {
                    stream.WriteByte(92);
                    stream.WriteByte(102);
                }
                else if (b[i] == 92)
                {
                    // Backslash and both parentheses are escaped with a backslash, so unbalanced
                    // parentheses in the data cannot end the string early.
                    stream.WriteByte(92);
                    stream.WriteByte(92);
                }
                else if (b[i] == 40)
                {
                    stream.WriteByte(92);
                    stream.WriteByte(40);
                }
                else if (b[i] == 41)
                {
                    stream.WriteByte(92);
                    stream.WriteByte(41);
                }
                else
                {
                    stream.WriteByte(b[i]);
                }
            }

            stream.WriteByte(41);
        }

        public override PdfObject Clone(System.Collections.Hashtable visited)
        {
            PdfString _String = new PdfString();

            // The array is copied so the clone and the source can change their bytes
            // independently; the text needs no copy because strings are immutable.
            if (this.GetRawBytes() != null)
            {
                byte[] copy = new byte[this.GetRawBytes().Length];
                System.Array.Copy(this.GetRawBytes(), copy, copy.Length);
                _String.SetRawBytes(copy);
            }

            _String.Value = this.Value;

            return _String;
        }

        internal override void WriteXml(XmlTextWriter writer)
        {
            writer.WriteStartElement("string");
            // Only the text is written; raw bytes do not appear in the XML.
            writer.WriteString(this.ToString());
            writer.WriteEndElement();
        }

        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Demand, 
            SerializationFormatter = true
            )]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // This key must match the one read by the deserialization constructor.
            info.AddValue("String", this.Value);
        }
    }
}

using System;
using System.Collections;
using System.IO;
using System.Xml;
using System.Runtime.Serialization;

using Pdf.Core;
using PdfStreamFilters;
using Pdf.Security;
using System.Globalization;
using System.Drawing.Imaging;

namespace GARSALIX.Components.PDFEngine.PDFObjects
{
	/// <summary>
	/// Represents an indirect object with an optional stream.
	/// </summary>
	[Serializable()]
    internal class PdfIndirectObject : PdfObject, ISerializable
	{
		#region Variables
		private long offset;
		private bool released = false;

		private int ownerId;
		private PdfDictionary dictionary = null;
		private long refObjectId = 0;
		private long refSeqNo = 0;
		private long objectNumber = 0;
		private MemoryStream streamData =null;
		private System.Drawing.Imaging.Metafile metafile = null;
		#endregion
		/// <summary>
		/// Constructor.
		/// </summary>
		public PdfIndirectObject() : base()
		{
			// Create a new PDF Dictionary.
			this.dictionary = new PdfDictionary();

		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="dictionary">PDF DIctionary.</param>
		public PdfIndirectObject(PdfDictionary dictionary) : base()
		{
			this.dictionary = dictionary;
		}

		/// <summary>
		/// Create a new instance of <see cref="PdfIndirectObject"/> class that is serializable.
		/// </summary>
		/// <param name="info">The object to populate with data.</param>
		/// <param name="context">The destination for this serialization.</param>
		protected PdfIndirectObject(SerializationInfo info, StreamingContext context)
		{
			if ( info == null ) 
			{
				throw new ArgumentNullException("info");
			}			

			// Set the properties
			this.SetDictionary((PdfDictionary) info.GetValue("Dictionary", typeof(PdfDictionary)));
			this.SetStreamBytes((byte[]) info.GetValue("Stream", typeof(byte[])));
		}

		/// <summary>
		/// Gets the id of the write pass that last numbered this object.
		/// </summary>
		internal int GetOwnerId()
		{
			return this.ownerId;
		}
		/// <summary>
		/// Gets the underlying PDF dictionary.
		/// </summary>
		public PdfDictionary GetDictionary()
		{
			return this.dictionary;
		}
		/// <summary>
		/// Sets the underlying PDF dictionary.
		/// </summary>
		public void SetDictionary(PdfDictionary value)
		{
			this.dictionary = value;
		}
		public long GetRefObjectId()
		{
			return this.refObjectId;
		}
		public void SetRefObjectId(long value)
		{
			this.refObjectId = value;
		}
		public long GetRefSeqNo()
		{
			return this.refSeqNo;
		}
		public void SetRefSeqNo(long value)
		{
			this.refSeqNo = value;
		}
		public long GetObjectNumber()
		{
			return this.objectNumber;
		}
		public void SetObjectNumber(long value)
		{
			this.objectNumber = value;
		}
		public byte[] GetStreamBytes()
		{
			if ( this.streamData == null )
				return null;

			// ToArray returns a copy, so changes to the returned array do not reach the stored
			// stream.
			return this.streamData.ToArray();
		}
		public void SetStreamBytes(byte[] bytes)
		{
			if ( bytes != null )
			{
				this.streamData = new MemoryStream();
				this.streamData.Write(bytes, 0, bytes.Length);
			}
			else
			{
				this.streamData = null;
			}
		}

		internal byte[] GetDecodedBytes()
		{
			// A missing /Filter passes an empty filter string, which leaves the bytes to
			// ApplyFilters as they are.
			string filter = GetDictionary().GetString("/Filter", "");
			byte[] data = StreamFilters.ApplyFilters(this.GetStreamBytes(), filter);
			// ApplyFilters leaves the /DecodeParms predictor to the caller.
			PdfDictionary parameters = GetDictionary().GetDictionary("/DecodeParms", null);
			int predictor = (parameters != null) ? parameters.GetInt("/Predictor", 1) : 1;
			if ( data != null && predictor > 1 )
			{
				int colors = parameters.GetInt("/Colors", 1);
				int bits = parameters.GetInt("/BitsPerComponent", 8);
				int columns = parameters.GetInt("/Columns", 1);
				int rowLength = (colors * bits * columns + 7) / 8;
				int rows = data.Length / ((predictor >= 10) ? rowLength + 1 : rowLength);
				data = StreamFilters.ApplyPredictor(data, predictor, bits, rows, columns, colors, columns);
			}
			return data;
		}

		internal MemoryStream GetStream()
		{
			return this.streamData;
		}
		internal void SetStream(MemoryStream value)
		{
			this.streamData = value;
		}
		public Metafile GetMetafile()
		{
			return this.metafile;
		}
		public void SetMetafile(Metafile value)
		{
			// The previous metafile is disposed on replacement; the caller hands ownership of the
			// new one to this object.
			if ( this.metafile != null )
			{
				this.metafile.Dispose();
				this.metafile = null;			
			}
			this.metafile = value;
		}
		/// <summary>
		/// Numbers each object once per pass; a repeat call with the same passId leaves the number
		/// unchanged and returns nextNumber as given, so shared objects never take two numbers.
		/// </summary>
		public long AssignNumber(int passId, long nextNumber)
		{
			if ( this.ownerId == passId )
				return nextNumber;

			this.ownerId = passId;
			this.objectNumber = nextNumber;
			nextNumber++;
			return nextNumber;
		}
        public override void WriteObject(int passId, PdfEncryptor encryptor, Stream output, long parentNumber)
		{
			// HasObjectNumber returns true when this pass already wrote the object, so each indirect
			// object is emitted once per pass.
			if ( this.HasObjectNumber(passId) )
				return;

			base.WriteObject(passId, encryptor, output, parentNumber);

			byte[] data = this.GetStreamBytes();
			if ( data != null )
			{
				// Encryption runs before /Length is set, so the length written matches the
				// encrypted bytes rather than the plain ones.
				data = StreamFilters.ApplyCryptHandlerAlt(encryptor, (int) this.objectNumber, 0, data);
				this.dictionary["/Length"] = new PdfNumber(data.Length);
			}			


			// The offset is taken before the "obj" header so the xref entry points at the object's
			// first byte.
			this.offset = output.Position;
			WriteAscii(output, string.Format(CultureInfo.InvariantCulture, "{0} 0 obj\n", new object[]{this.objectNumber}));

			// Write the dictionary
			dictionary.WriteObject(passId, encryptor, output, this.objectNumber);

			// Write the stream (if any)
			if ( dictionary["/Length"] != null )
			{
				int length = dictionary.GetInt("/Length", 0);
				// The stream section is written when there is data (its /Length was set above) or
				// when /Length is zero with no data. A stale nonzero /Length with no bytes writes
				// no stream.
				if ( data != null || length == 0 )
				{
					WriteAscii(output, "\nstream\n");
					if ( data != null )
					{
                        output.Write(data, 0, data.Length);
					}
					WriteAscii(output, "\nendstream");
				}
			}
			WriteAscii(output, "\nendobj\n");
		}
        public override void WriteXrefEntry(int passId, Stream output)
		{
			if ( HasGenerationNumber(passId) )
				return;

			base.WriteXrefEntry(passId, output);
			// The offset is padded to ten digits, giving the fixed-width xref line, e.g. offset
			// 1234 becomes "0000001234 00000 n".
			WriteAscii(output, string.Format("{0:0000000000} 00000 n \n", this.offset));
		}
		public override void Release()
		{
			// The flag makes Release idempotent, so a shared object reached twice is disposed only
			// once.
			if ( this.released )
				return;
			this.released = true;

			if ( this.streamData != null )
			{
				this.streamData.Dispose();
				this.streamData = null;
			}
			dictionary.Release();
			if ( this.metafile != null )
			{
				this.metafile.Dispose();
				this.metafile = null;
			}
		}

		public override PdfObject Clone(Hashtable clones)
		{
			PdfObject result = null;

			// The clone table is filled before the dictionary is cloned, so cycles that point back
			// here reuse the copy instead of recursing forever.
			if ( clones[this] != null )
				result = clones[this] as PdfObject;
			else
			{
				PdfIndirectObject copy = new PdfIndirectObject();
				clones[this] = copy;
				copy.SetDictionary(this.GetDictionary().Clone(clones) as PdfDictionary);

				// Copy the data
				copy.SetStreamBytes(this.GetStreamBytes());
				result = copy;
			}
			return result;
		}

		
		public override PdfObject Resolve(bool asReference)
		{
			if ( asReference )
			{
				// Reference ids are cast to int, so values beyond Int32 wrap.
				PdfReference reference = new PdfReference((int) this.refObjectId, (int) this.refSeqNo);
				return reference;
			}
			else
				return this;
		}

		
		internal override void WriteXml(XmlTextWriter writer)
		{
			writer.WriteStartElement("cosObject");

			dictionary.WriteXml(writer);

			byte[] data = this.GetStreamBytes();
			if ( data != null )
			{
				writer.WriteStartElement("stream");
				writer.WriteString(Convert.ToBase64String(data));
				writer.WriteEndElement();
			}

			writer.WriteEndElement();
		}

        internal static PdfObject ParseIndirectObject(System.Xml.XmlNode node)
		{
			PdfIndirectObject result = new PdfIndirectObject();
			// Any other element name yields an empty object with a fresh dictionary and no stream.
			if ( node.Name == "cosObject" )
			{
				for(int i = 0; i < node.ChildNodes.Count; i++)
				{
					if ( node.ChildNodes[i].Name == "dictionary" )
					{
						result.SetDictionary(PdfDictionary.ParseDictionary(node.ChildNodes[i]));
					}
					if ( node.ChildNodes[i].Name == "stream" )
					{
						result.SetStreamBytes(Convert.FromBase64String(node.ChildNodes[i].InnerText));
					}
				}
			}
			return result;
		}
		/// <summary>
		/// Populates the specified <see cref="SerializationInfo"/> object with the data  needed to serialize 
		/// the current instance.
		/// </summary>
		/// <param name="info"> The object to populate with data.</param>
		/// <param name="context"> The destination for this serialization.</param>
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("Dictionary", GetDictionary());
			info.AddValue("Stream", GetStreamBytes());
		}

	}
}

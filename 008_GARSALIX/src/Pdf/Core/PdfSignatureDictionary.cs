/*
 * Builds a signature dictionary from an existing one. While writing it records stream positions:
 * where the /ByteRange value begins, and where the /Contents value begins and ends. The getters
 * return 0 until WriteObject has run.
 */
using System.IO;

using GARSALIX.Components.PDFEngine.PDFObjects;
using Pdf.Security;
using PdfStreamFilters;

namespace Pdf.Core
{
    internal class PdfSignatureDictionary : PdfDictionary
	{
		#region Variables
		private long contentsStart = 0;
		private long contentsEnd = 0;
		private long byteRangeStart = 0;
		#endregion

		#region Constructor
		/// <summary>
		/// Constructor.
		/// </summary>
		internal PdfSignatureDictionary() : base()
		{
		}

		internal PdfSignatureDictionary(PdfDictionary source) : base()
		{
			string[] keys = source.GetKeys();
			foreach(string key in keys)
			{
				// Resolve(false) copies nested dictionaries and keeps indirect objects as the same
				// instances, which are then written as references.
				this.SetObject(key, source[key].Resolve(false));
			}
			PdfString contents = source["/Contents"] as PdfString;
			if ( contents != null && contents.GetRawBytes() != null )
			{
				string text = PdfConversions.ToHexString(contents.GetRawBytes());
				// The raw bytes become hex text held in a PdfName, which is written exactly as
				// given.
				SetNameText("/Contents", text);
			}
			// A bracketed run of spaces reserves a fixed-width slot for /ByteRange.
			SetNameText("/ByteRange", "[                                ]");
		}
		#endregion

		
		

		internal long GetContentsStart()
		{
			return this.contentsStart;
		}
		internal long GetContentsEnd()
		{
			return this.contentsEnd;
		}
		internal long GetByteRangeStart()
		{
			return this.byteRangeStart;
		}
		/// <summary>
        /// Writes the dictionary and records the positions of /Contents and /ByteRange.
        /// </summary>
        public override void WriteObject(int passId, PdfEncryptor encryptor, Stream output, long objectNumber)
		{
			string[] keys = this.GetKeys();
			WriteAscii(output, "<<\r\n");
			foreach(string key in keys)
			{
				PdfObject value = this.GetObject(key);
				PdfIndirectObject indirect = value as PdfIndirectObject;
				if ( indirect != null )
				{
					WriteAscii(output, string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0} {1} 0 R\n", new object[]{key, indirect.GetObjectNumber()}));
				}
				else
				{
					WriteAscii(output, string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0} ", new object[]{key}));
					if ( key == "/ByteRange" )
						this.byteRangeStart = output.Position;

					// contentsStart is taken after the key and its space and contentsEnd after the
					// value, so together they bound the written /Contents value.
					if ( key == "/Contents" )
						this.contentsStart = output.Position;

					value.WriteObject(passId, encryptor, output, objectNumber);

					if ( key == "/Contents" )
						this.contentsEnd = output.Position;

					WriteAscii(output, "\n");
				}
			}
			WriteAscii(output, ">>");
		}
	}
}

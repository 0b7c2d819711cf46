/*
 * Groups a page's font state: name, encoding, widths, glyph names, metrics, embedded font bytes
 * and stream. This constructor assigns nothing, so each field keeps its type default (null, zero
 * or false) until something sets it.
 */
using System.Collections;
using Crypto;
using ErrorTypes;


namespace Functions
{
	internal partial class PageRenderState
	{
		string fontName;
		string baseFont;
		string encoding;
		double[] widths;
		string[] glyphNames;
		string[] differences;
		FontFile fontFile;
		bool isEmbedded;
		/// <summary>
		/// A non-generic Hashtable, so cached values come back as object and must be cast.
		/// </summary>
		Hashtable glyphCache;
		double ascent;
		double descent;
		double capHeight;
		double italicAngle;
		double stemV;
		string[] encodingNames;
		PageResources resources;

		private int firstChar;
		private int lastChar;
		private byte[] fontData;
		Decoding.DataStream fontStream;

		public PageRenderState()
		{
		}
	}
}

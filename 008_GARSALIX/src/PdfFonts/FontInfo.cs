/*
 * Keeps a font's name, resource name, size, PDF object and source, and derives a cap height from
 * that object's dictionary. GetCapHeight prefers the /FontDescriptor entries; a /Type1 font with
 * no descriptor falls back to a lookup in the GlyphNames tables keyed by its /BaseFont name.
 */
using GARSALIX.Components.PDFEngine;
using System;
using System.Text;

namespace PdfFonts
{
	internal class FontInfo
	{
		private string fontName;

		private string resourceName;

		private double fontSize;

		private GARSALIX.Components.PDFEngine.PDFObjects.PdfIndirectObject cosObject;

		private FontSource fontSource;

		public string FontName
		{
			get
			{
				return this.fontName;
			}
			set
			{
				this.fontName = value;
			}
		}

		public string ResourceName
		{
			get
			{
				return this.resourceName;
			}
			set
			{
				this.resourceName = value;
			}
		}

		public double FontSize
		{
			get
			{
				return this.fontSize;
			}
			set
			{
				this.fontSize = value;
			}
		}

		internal GARSALIX.Components.PDFEngine.PDFObjects.PdfIndirectObject CosObject
		{
			get
			{
				return this.cosObject;
			}
			set
			{
				this.cosObject = value;
			}
		}

		internal FontSource FontSource
		{
			get
			{
				return this.fontSource;
			}
			set
			{
				this.fontSource = value;
			}
		}

		public double GetCapHeight()
		{
			double num = 0.0;
			// With no object set, the result stays 0.0.
			if (this.cosObject != null)
			{
				string text = this.cosObject.GetDictionary().GetString("/Subtype", "");
				GARSALIX.Components.PDFEngine.PDFObjects.PdfDictionary descriptor = this.cosObject.GetDictionary().GetDictionary("/FontDescriptor", null);
				if (descriptor != null)
				{
					num = descriptor.GetFloat("/CapHeight", 0.0);
					// A missing or zero /CapHeight falls back to /Ascent, and if that is also
					// absent the result is 0.0.
					if (num == 0.0)
					{
						num = descriptor.GetFloat("/Ascent", 0.0);
					}
				}
				else if (text == "/Type1")
				{
					// Index 0 is used when /BaseFont is empty or matches no entry.
					int num2 = 0;
					string text2 = this.cosObject.GetDictionary().GetString("/BaseFont", "");
					if (text2.Length > 0)
					{
						// Drops the leading slash, so "/Helvetica" becomes "Helvetica".
						text2 = text2.Substring(1);
						for (int i = 0; i < GlyphNames.string_5.Length; i++)
						{
							// An entry matches if it contains the name followed by "*", and the
							// loop stops at the first match.
							if (GlyphNames.string_5[i].IndexOf(text2 + "*") != -1)
							{
								num2 = i;
								break;
							}
						}
					}
					num = (double)GlyphNames.double_3[num2];
				}
			}
			// A font with no descriptor whose subtype is not /Type1 returns 0.0.
			return num;
		}
	}
}

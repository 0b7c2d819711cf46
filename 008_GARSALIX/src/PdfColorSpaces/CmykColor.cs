/*
 * Holds a CMYK colour and converts it to RGB by blending sixteen fixed RGB triples, one for each
 * corner where every ink is either absent or full. The weight of a corner is the product of each
 * ink value or its complement, so for inputs in 0..1 the weights sum to 1 and the result is a
 * weighted average. ToRgb and the static CmykToRgb run the same blend, and ToGdiColor builds on
 * ToRgb. Only CmykToRgb maps (0, 0, 0, 1) straight to black.
 */
using System;
using System.Drawing;
using System.Globalization;
namespace PdfColorSpaces
{
using GARSALIX.Components.PDFEngine.PDFObjects;
using GARSALIX.Components.PDFRender4NET;
internal class CmykColor : ColorValue
{
    private double cyan;

    private double magenta;

    private double yellow;

    private double black;

    /// <summary>
    /// Example: (0, 0, 0.5, 0) gives the no-ink corner weight 0.5 and the yellow-only corner weight
    /// 0.5, so red is 0.5 + 0.5 = 1, green is 0.5 + 0.949 * 0.5 = 0.9745 and blue is 0.5.
    /// </summary>
    public RgbColor ToRgb()
    {
        double cyanInverse = 1 - this.cyan;
        double magentaInverse = 1 - this.magenta;
        double yellowInverse = 1 - this.yellow;
        double blackInverse = 1 - this.black;
        // The no-ink corner is white, so its weight starts all three channels.
        double weight = cyanInverse * magentaInverse * yellowInverse * blackInverse;
        double initial = weight;
        double blue = initial;
        double green = initial;
        double red = initial;
        // Each following weight belongs to one corner, and a channel that the corner leaves at
        // zero gets no addition; the all-ink corner is black, so it has no step at all.
        weight = cyanInverse * magentaInverse * yellowInverse * this.black;
        red = red + 0.1373 * weight;
        green = green + 0.1216 * weight;
        blue = blue + 0.1255 * weight;
        weight = cyanInverse * magentaInverse * this.yellow * blackInverse;
        red = red + weight;
        green = green + 0.949 * weight;
        weight = cyanInverse * magentaInverse * this.yellow * this.black;
        red = red + 0.1098 * weight;
        green = green + 0.102 * weight;
        weight = cyanInverse * this.magenta * yellowInverse * blackInverse;
        red = red + 0.9255 * weight;
        blue = blue + 0.549 * weight;
        weight = cyanInverse * this.magenta * yellowInverse * this.black;
        red = red + 0.1412 * weight;
        weight = cyanInverse * this.magenta * this.yellow * blackInverse;
        red = red + 0.9294 * weight;
        green = green + 0.1098 * weight;
        blue = blue + 0.1412 * weight;
        weight = cyanInverse * this.magenta * this.yellow * this.black;
        red = red + 0.1333 * weight;
        weight = this.cyan * magentaInverse * yellowInverse * blackInverse;
        green = green + 0.6784 * weight;
        blue = blue + 0.9373 * weight;
        weight = this.cyan * magentaInverse * yellowInverse * this.black;
        green = green + 0.0588 * weight;
        blue = blue + 0.1412 * weight;
        weight = this.cyan * magentaInverse * this.yellow * blackInverse;
        green = green + 0.651 * weight;
        blue = blue + 0.3137 * weight;
        weight = this.cyan * magentaInverse * this.yellow * this.black;
        green = green + 0.0745 * weight;
        weight = this.cyan * this.magenta * yellowInverse * blackInverse;
        red = red + 0.1804 * weight;
        green = green + 0.1922 * weight;
        blue = blue + 0.5725 * weight;
        weight = this.cyan * this.magenta * yellowInverse * this.black;
        blue = blue + 0.0078 * weight;
        weight = this.cyan * this.magenta * this.yellow * blackInverse;
        red = red + 0.2118 * weight;
        green = green + 0.2119 * weight;
        blue = blue + 0.2235 * weight;
        return new RgbColor(red, green, blue);
    }

    /// <summary>
    /// Invariant culture keeps the decimal point a period, and up to six decimals are kept with
    /// trailing zeros dropped, so (0, 0.5, 1, 0) prints as "0 0.5 1 0".
    /// </summary>
    public override string ToString()
    {
        return string.Format(CultureInfo.InvariantCulture, "{0:0.######} {1:0.######} {2:0.######} {3:0.######}", this.cyan, this.magenta, this.yellow, this.black);
    }

    /// <summary>
    /// Each channel and alpha is scaled to 0..255 and rounded with Math.Round, which sends
    /// midpoints to the even neighbour, so 127.5 becomes 128 and 128.5 also becomes 128.
    /// </summary>
    public override Color ToGdiColor(double alpha)
    {
        RgbColor rgb = this.ToRgb();
        byte red = (byte)Math.Round((double)(255 * rgb.R), 0);
        byte green = (byte)Math.Round((double)(255 * rgb.G), 0);
        byte blue = (byte)Math.Round((double)(255 * rgb.B), 0);
        byte alphaByte = (byte)Math.Round(255 * alpha, 0);
        return Color.FromArgb((int)alphaByte, (int)red, (int)green, (int)blue);
    }

    /// <summary>
    /// Returns a new instance, unlike the base Clone, so the copy is a separate object.
    /// </summary>
    internal override ColorValue Clone()
    {
        return new CmykColor(this.cyan, this.magenta, this.yellow, this.black);
    }

	/// <summary>
	/// Defaults to pure black ink; ToRgb turns this into (0.1373, 0.1216, 0.1255), not exact black.
	/// </summary>
	public CmykColor()
	{

        this.yellow = 0;
        this.magenta = 0;
        this.cyan = 0;
        this.black = 1;
    }

	public CmykColor(double cyan, double magenta, double yellow, double black)
	{

        this.cyan = cyan;
        this.magenta = magenta;
        this.yellow = yellow;
        this.black = black;
    }

	internal static void CmykToRgb(double cyan, double magenta, double yellow, double black, out double red, out double green, out double blue)
	{

        double weight;
        // Pure black ink returns exact black at once, instead of the black-only corner triple that
        // the blend would give.
        if (cyan == 0 && magenta == 0 && yellow == 0 && black == 1)
        {
            blue = 0;
            green = 0;
            red = 0;
            return;
        }
        double cyanInverse = 1 - cyan;
        double magentaInverse = 1 - magenta;
        double yellowInverse = 1 - yellow;
        double blackInverse = 1 - black;
        // The no-ink corner's weight seeds all three out parameters, and each later corner adds to
        // them.
        red = green = blue = cyanInverse * magentaInverse * yellowInverse * blackInverse;
        weight = cyanInverse * magentaInverse * yellowInverse * black;
        red = red + 0.1373 * weight;
        green = green + 0.1216 * weight;
        blue = blue + 0.1255 * weight;
        weight = cyanInverse * magentaInverse * yellow * blackInverse;
        red = red + weight;
        green = green + 0.949 * weight;
        weight = cyanInverse * magentaInverse * yellow * black;
        red = red + 0.1098 * weight;
        green = green + 0.102 * weight;
        weight = cyanInverse * magenta * yellowInverse * blackInverse;
        red = red + 0.9255 * weight;
        blue = blue + 0.549 * weight;
        weight = cyanInverse * magenta * yellowInverse * black;
        red = red + 0.1412 * weight;
        weight = cyanInverse * magenta * yellow * blackInverse;
        red = red + 0.9294 * weight;
        green = green + 0.1098 * weight;
        blue = blue + 0.1412 * weight;
        weight = cyanInverse * magenta * yellow * black;
        red = red + 0.1333 * weight;
        weight = cyan * magentaInverse * yellowInverse * blackInverse;
        green = green + 0.6784 * weight;
        blue = blue + 0.9373 * weight;
        weight = cyan * magentaInverse * yellowInverse * black;
        green = green + 0.0588 * weight;
        blue = blue + 0.1412 * weight;
        weight = cyan * magentaInverse * yellow * blackInverse;
        green = green + 0.651 * weight;
        blue = blue + 0.3137 * weight;
        weight = cyan * magentaInverse * yellow * black;
        green = green + 0.0745 * weight;
        weight = cyan * magenta * yellowInverse * blackInverse;
        red = red + 0.1804 * weight;
        green = green + 0.1922 * weight;
        blue = blue + 0.5725 * weight;
        weight = cyan * magenta * yellowInverse * black;
        blue = blue + 0.0078 * weight;
        weight = cyan * magenta * yellow * blackInverse;
        red = red + 0.2118 * weight;
        green = green + 0.2119 * weight;
        blue = blue + 0.2235 * weight;
    }
}
}

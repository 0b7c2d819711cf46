/*
 * Maps device colour components to a colour value, chosen by the normalised type name and the
 * number of components.
 */
using System;
using GARSALIX.Components.PDFEngine.PDFObjects;
namespace PdfColorSpaces
{
internal class DeviceColorSpace : ColorSpace
{

	/// <summary>
	/// Creates the space without a backing PDF object.
	/// </summary>
	public DeviceColorSpace(string type) : this(type, null)
	{
    }

	public DeviceColorSpace(string type, PdfObject pdfObject) : base(type, pdfObject)
	{

        // Surrounding whitespace is trimmed before the name is compared.
        this.typeName = type.Trim();
        // The short names G, RGB and CMYK are normalised so the comparisons in ToColor match them.
        if (this.typeName == "/G")
        {
            this.typeName = "/DeviceGray";
        }
        else if (this.typeName == "/RGB")
        {
            this.typeName = "/DeviceRGB";
        }
        else if (this.typeName == "/CMYK")
        {
            this.typeName = "/DeviceCMYK";
        }
    }

    public override ColorValue ToColor(double[] components)
    {
        ColorValue color = null;
        // Only the trailing components are used, so five values under DeviceRGB take the last
        // three; a type name other than the three device names, or too few components, yields
        // black RGB.
        int length = (int)components.Length;
        if (this.typeName == "/DeviceRGB" && length >= 3)
        {
            color = new RgbColor(components[length - 3], components[length - 2], components[length - 1]);
        }
        if (this.typeName == "/DeviceCMYK" && length >= 4)
        {
            color = new CmykColor(components[length - 4], components[length - 3], components[length - 2], components[length - 1]);
        }
        if (this.typeName == "/DeviceGray" && length >= 1)
        {
            color = new GrayColor(components[length - 1]);
        }
        if (color == null)
        {
            color = new RgbColor(0, 0, 0);
        }
        return color;
    }
}
}

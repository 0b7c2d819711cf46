using System;
using GARSALIX.Components.PDFEngine.PDFObjects;
namespace PdfColorSpaces
{
/// <summary>
/// The /Indexed space [/Indexed base hival lookup]: a colour is one index into a table of base
/// space colours, each stored as one byte per base component.
/// </summary>
internal class PaletteColorSpace : ColorSpace
{
    private ColorSpace baseSpace;

    private int highValue;

    private byte[] lookup;

    public PaletteColorSpace(string type, PdfObject pdfObject) : base(type, pdfObject)
    {
        PdfArray array = (PdfArray)pdfObject;
        this.baseSpace = ColorSpace.Create("", array[1]);
        this.highValue = array.GetInteger(2);
        PdfObject table = array[3];
        PdfString text = table as PdfString;
        PdfIndirectObject stream = table as PdfIndirectObject;
        if (text != null)
        {
            this.lookup = text.GetRawBytes();
        }
        else if (stream != null)
        {
            this.lookup = stream.GetDecodedBytes();
        }
        if (this.lookup == null)
        {
            this.lookup = new byte[0];
        }
    }

    /// <summary>
    /// The component is the index itself, not a fraction; it is rounded and kept within 0 to
    /// hival. Table entries missing at the end read as 0.
    /// </summary>
    public override ColorValue ToColor(double[] components)
    {
        int index = (int)Math.Round(components[0]);
        index = Math.Max(0, Math.Min(this.highValue, index));
        int count = this.baseSpace.ComponentCount();
        double[] values = new double[count];
        for (int i = 0; i < count; i++)
        {
            int at = index * count + i;
            values[i] = at < this.lookup.Length ? this.lookup[at] / 255.0 : 0.0;
        }
        return this.baseSpace.ToColor(values);
    }
}
}

using System;
using GARSALIX.Components.PDFEngine.PDFObjects;
namespace PdfColorSpaces
{
/// <summary>
/// Base of the PDF colour spaces: turns colour components into a colour value. It is the
/// ColorSpaceBase of the graphics state, so a state keeps any of these as its stroke or fill space.
/// </summary>
internal abstract class ColorSpace : ColorSpaces.ColorSpaceBase
{
    protected string typeName;

    public ColorSpace(string type, PdfObject pdfObject) : base(type, pdfObject)
    {
        this.typeName = type;
    }

    /// <summary>
    /// The family name as written, such as "/DeviceRGB" or "/ICCBased".
    /// </summary>
    public string Type
    {
        get
        {
            return this.typeName;
        }
    }

    public virtual string Name()
    {
        return this.typeName;
    }

    public abstract ColorValue ToColor(double[] components);

    /// <summary>
    /// Bytes scale to [0,1]: 255 gives 1.0.
    /// </summary>
    public virtual ColorValue ToColor(byte[] data)
    {
        double[] values = new double[data.Length];
        for (int i = 0; i < values.Length; i++)
        {
            values[i] = data[i] / 255.0;
        }
        return this.ToColor(values);
    }

    /// <summary>
    /// How many components a colour of this space has, which is how many samples an image pixel
    /// holds.
    /// </summary>
    internal virtual int ComponentCount()
    {
        IndexedColorSpace tintSpace = this as IndexedColorSpace;
        if (tintSpace != null)
        {
            return tintSpace.MaxIndex();
        }
        string name = this.Name();
        if (name == "/DeviceCMYK")
        {
            return 4;
        }
        if (name == "/DeviceGray" || name == "/Indexed")
        {
            return 1;
        }
        return 3;
    }

    /// <summary>
    /// The colour a space starts with when cs or CS selects it: every component 0, or 1 for the
    /// tint of a Separation or DeviceN space (full ink), and black for the device spaces.
    /// </summary>
    internal ColorValue InitialColor()
    {
        double[] components = new double[this.ComponentCount()];
        if (this.typeName == "/DeviceCMYK")
        {
            components[3] = 1.0;
        }
        if (this is IndexedColorSpace)
        {
            for (int i = 0; i < components.Length; i++)
            {
                components[i] = 1.0;
            }
        }
        return this.ToColor(components);
    }

    /// <summary>
    /// Builds the space that a name (/DeviceRGB, /G, ...) or an array ([/ICCBased stream],
    /// [/Indexed base hival lookup], [/Separation name alternate tint], ...) describes. type, when
    /// not empty, is used for a bare name. Unknown families give a device space that paints black.
    /// </summary>
    public static ColorSpace Create(string type, PdfObject pdfObject)
    {
        string family = type;
        PdfArray array = pdfObject as PdfArray;
        if (array != null && array.Count() > 0)
        {
            family = array.GetString(0);
        }
        else if (pdfObject is PdfName)
        {
            family = pdfObject.ToString();
        }
        switch (family)
        {
            case "/DeviceGray":
            case "/G":
            case "/CalGray":
                return new DeviceColorSpace("/DeviceGray", pdfObject);
            case "/DeviceRGB":
            case "/RGB":
                return new DeviceColorSpace("/DeviceRGB", pdfObject);
            case "/DeviceCMYK":
            case "/CMYK":
                return new DeviceColorSpace("/DeviceCMYK", pdfObject);
            case "/CalRGB":
                return new CalRgbColorSpace(family, pdfObject);
            case "/ICCBased":
                return new Cipher.IccColorSpace(family, pdfObject);
            case "/Indexed":
            case "/I":
                return new PaletteColorSpace("/Indexed", pdfObject);
            case "/Separation":
            case "/DeviceN":
                return new IndexedColorSpace(family, pdfObject);
        }
        return new DeviceColorSpace(family, pdfObject);
    }
}
}

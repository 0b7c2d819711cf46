/*
 * Builds a tinted colour space from an array whose second element lists colourants, third is a
 * base space and fourth a tint transform. ToColor passes tint components through the transform
 * into CMYK, into RGB, or into the base space's Lab conversion. Results for single-component
 * inputs are cached per value, so repeated tints return the same colour instance.
 */
using System;
using System.Collections.Generic;
namespace PdfColorSpaces
{
using ns11;
using GARSALIX.Components.PDFEngine.PDFObjects;
internal class IndexedColorSpace : ColorSpace
{
    private PdfArray componentArray;

    private ColorSpace baseSpace;

    private string name;

    private TintTransform tintTransform;

    private IDictionary<double, ColorValue> colorCache;

    public override string Name()
    {
        return this.name;
    }

	internal int MaxIndex()
	{
        return this.componentArray.Count();
    }

	internal ColorSpace BaseSpace()
	{
        return this.baseSpace;
    }

	public IndexedColorSpace(string type, PdfObject pdfObject) : base(type, pdfObject)
	{

        this.colorCache = new Dictionary<double, ColorValue>();
        PdfArray pdfArray = pdfObject as PdfArray;
        this.componentArray = pdfArray[1] as PdfArray;
        // A Separation space names one colourant where a DeviceN space lists several.
        if (this.componentArray == null)
        {
            this.componentArray = new PdfArray();
            this.componentArray.Add(pdfArray[1]);
        }
        // The name stays "/DeviceCMYK" unless a base space is given, in which case it is the base
        // space's name; a tint transform is read only when a base space exists, so baseSpace is
        // non-null whenever tintTransform is.
        this.name = "/DeviceCMYK";
        if (pdfArray.Count() > 2)
        {
            PdfObject item = pdfArray[2];
            PdfArray itemArray = item as PdfArray;
            if (itemArray == null)
            {
                this.baseSpace = ColorSpace.Create("", item);
            }
            else
            {
                this.baseSpace = ColorSpace.Create("", itemArray);
            }
            this.name = this.baseSpace.Name();
            if (pdfArray.Count() > 3)
            {
                this.tintTransform = TintTransform.Create(pdfArray[3]);
            }
        }
    }

    public override ColorValue ToColor(byte[] data)
    {
        double[] values = new double[(int)data.Length];
        for (int i = 0; i < (int)values.Length; i++)
        {
            // Bytes are scaled into 0..1, so 255 gives 1 and 128 gives about 0.502.
            values[i] = data[i] / 255f;
        }
        return this.ToColor(values);
    }

    public override ColorValue ToColor(double[] components)
    {
        ColorValue color = new RgbColor(0, 0, 0);
        // Cache key is only the first component, so only single-component lookups use the cache.
        if (components.Length == 1 && this.colorCache.ContainsKey(components[0]))
        {
            color = this.colorCache[components[0]];
        }
        else if (this.tintTransform != null && this.tintTransform.GetInputCount() == this.componentArray.Count())
        {
            // Four outputs are accepted only when the space name is DeviceCMYK or ICCBased,
            // whereas three outputs are decided by the base space's type.
            if (this.tintTransform.GetOutputCount() == 4 && (this.name == "/DeviceCMYK" || this.name == "/ICCBased"))
            {
                double[] cmyk = this.tintTransform.Evaluate(components);
                color = new CmykColor(cmyk[0], cmyk[1], cmyk[2], cmyk[3]);
            }
            else if (this.tintTransform.GetOutputCount() == 3)
            {
                double[] values = this.tintTransform.Evaluate(components);
                if (this.baseSpace.Type == "/DeviceRGB" || this.baseSpace.Type == "/CalRGB" || this.baseSpace.Type == "/ICCBased")
                {
                    color = new RgbColor(values[0], values[1], values[2]);
                }
                else if (this.baseSpace.Type == "/Lab")
                {
                    color = this.baseSpace.ToColor(values);
                }
            }
            if (components.Length == 1)
            {
                this.colorCache[components[0]] = color;
            }
        }
        return color;
    }
}
}

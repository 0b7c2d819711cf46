/*
 * Turns a CalRGB colour-space array into a calibrated RGB converter. The constructor reads white
 * point, black point, gamma and matrix from the dictionary in the array's second element and fills
 * in a default for any that is missing. ToColor uses gamma and matrix to map three components to
 * XYZ, then to linear RGB, then through the sRGB transfer curve into a clamped RgbColor. Name
 * reports "/DeviceRGB" whatever the array holds.
 */
using System;
using GARSALIX.Components.PDFEngine.PDFObjects;
namespace PdfColorSpaces
{
internal class CalRgbColorSpace : ColorSpace
{

    private double[] whitePoint;

    private double[] blackPoint;

    private double[] gamma;

    private double[] matrix;

    private string name;

    public override string Name()
    {
        return this.name;
    }

	/// <summary>
	/// The second element may be the dictionary itself or an indirect object resolving to one;
	/// entries that are absent or not arrays stay null and get the defaults below.
	/// </summary>
	public CalRgbColorSpace(string type, PdfObject pdfObject) : base(type, pdfObject)
	{

        PdfArray pdfArray = pdfObject as PdfArray;
        this.name = "/DeviceRGB";
        if (pdfArray.Count() > 1)
        {
            PdfDictionary dictionary = pdfArray[1] as PdfDictionary;
            if (dictionary == null)
            {
                PdfIndirectObject indirectObject = pdfArray[1] as PdfIndirectObject;
                if (indirectObject != null)
                {
                    dictionary = indirectObject.GetDictionary();
                }
            }
            if (dictionary != null)
            {
                PdfArray entry = dictionary["/WhitePoint"] as PdfArray;
                if (entry != null)
                {
                    this.whitePoint = entry.ToDoubleArray();
                }
                entry = (dictionary["/BlackPoint"] as PdfArray);
                if (entry != null)
                {
                    this.blackPoint = entry.ToDoubleArray();
                }
                entry = (dictionary["/Gamma"] as PdfArray);
                if (entry != null)
                {
                    this.gamma = entry.ToDoubleArray();
                }
                entry = (dictionary["/Matrix"] as PdfArray);
                if (entry != null)
                {
                    this.matrix = entry.ToDoubleArray();
                }
            }
        }
        if (this.whitePoint == null)
        {
            this.whitePoint = new double[]{0.9505000114440918, 1, 1.0889999866485596};
        }
        if (this.blackPoint == null)
        {
            this.blackPoint = new double[]{0, 0, 0};
        }
        // With the default gamma of 1 and the identity matrix, components pass into the XYZ step
        // unchanged.
        if (this.gamma == null)
        {
            this.gamma = new double[]{1, 1, 1};
        }
        if (this.matrix == null)
        {
            this.matrix = new double[]{1, 0, 0, 0, 1, 0, 0, 0, 1};
        }
    }

    public override ColorValue ToColor(double[] components)
    {
        ColorValue color = new RgbColor(0, 0, 0);
        // Any input other than exactly three components returns black, and the loop overwrites the
        // caller's array with the gamma-adjusted values.
        if (components != null && components.Length == 3)
        {
            int index = 0;
            while (index < components.Length)
            {
                // Each component is quantised to 0..255 before the gamma power and again after it;
                // for 0.5 with gamma 2.2 this gives 128, then 128/255 raised to 2.2 is about
                // 0.2195, times 255 rounds to 56, and 56/255 is about 0.2196.
                components[index] = (int)(255 * components[index] + 0.5);
                components[index] = (int)(255 * Math.Pow(components[index] / 255, (double)this.gamma[index]) + 0.5);
                components[index] = components[index] / 255;
                index++;
            }
            // The matrix is read column by column, so elements 0, 3 and 6 weight the three
            // components for X.
            double x = this.matrix[0] * components[0] + this.matrix[3] * components[1] + this.matrix[6] * components[2];
            double y = this.matrix[1] * components[0] + this.matrix[4] * components[1] + this.matrix[7] * components[2];
            double z = this.matrix[2] * components[0] + this.matrix[5] * components[1] + this.matrix[8] * components[2];
            double[] rgb = new double[3];
            rgb[0] = x * 3.240479 - y * 1.53715 - z * 0.498535;
            rgb[1] = -x * 0.969256 + y * 1.875992 + z * 0.041556;
            rgb[2] = x * 0.055648 - y * 0.204043 + z * 1.057311;
            for (int i = 0; i < 3; i++)
            {
                // Small values are scaled linearly and larger ones raised to 1/2.4, so a linear
                // 0.5 becomes about 0.735; the result is then clamped into 0..1.
                rgb[i] = (rgb[i] <= 0.0031308 ? 12.92 * rgb[i] : 1.055 * Math.Pow(rgb[i], 0.41666666666666669) - 0.055);
                rgb[i] = (rgb[i] > 1 ? 1 : rgb[i] < 0 ? 0 : rgb[i]);
            }
            color = new RgbColor((float)rgb[0], (float)rgb[1], (float)rgb[2]);
        }
        return color;
    }
}
}

/*
 * Base for colour values: the default GDI conversion gives black at the requested alpha, scaled
 * and rounded to 0..255, and Clone returns the same instance.
 */
using System.Drawing;
namespace PdfColorSpaces
{
internal abstract class ColorValue : DeviceSpaces.ColorValueBase
{

    public virtual Color ToGdiColor()
    {
        return this.ToGdiColor(1);
    }

    public virtual Color ToGdiColor(double alpha)
    {
        byte alphaByte = (byte)(255 * alpha + 0.5);
        return Color.FromArgb((int)alphaByte, 0, 0, 0);
    }

    internal virtual ColorValue Clone()
    {
        return this;
    }

	protected ColorValue()
	{
    }
}
}

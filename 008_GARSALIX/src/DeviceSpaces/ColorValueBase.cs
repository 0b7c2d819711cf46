/*
 * An abstract, stateless base for the image, CMYK and pattern color values. Only subclasses can
 * construct it.
 */
namespace DeviceSpaces
{
	internal abstract class ColorValueBase
	{
		protected ColorValueBase()
		{
		}
	}
}

/*
 * Holds rendering options: a pixel buffer with its width and height, a color space, smoothing
 * flags for text, images and lines, a grayscale flag, and horizontal and vertical resolution.
 */
using DeviceSpaces;

namespace Documents
{
	internal class RenderSettings
	{
		private byte[] pixels;
		private int width;
		private int height;
		private DeviceSpaces.ColorSpaceKind colorSpace;
		private bool smoothText;
		private bool smoothImages;
		private bool smoothLines;
		private bool grayscale;
		private int horizontalDpi;
		private int verticalDpi;
		public RenderSettings()
		{
			this.colorSpace = default(DeviceSpaces.ColorSpaceKind);
			// Both resolutions start at 96 dots per inch, and the color space starts at its
			// default value.
			this.horizontalDpi = 96;
			this.verticalDpi = 96;
		}
	}
}

/*
 * A color value that keeps a reference to the given image bytes. The array is not copied.
 */
namespace Cipher
{
	internal class ImageColorValue : DeviceSpaces.ColorValueBase
	{
		public ImageColorValue(byte[] imageData)
		{
			data = imageData;
		}

		private byte[] data;
	}
}

/*
 * A gray device color space. The one-argument constructor passes null parameters. The short name
 * /G is rewritten to /DeviceGray, so either spelling is stored as /DeviceGray.
 */
using ColorSpaces;
using GARSALIX.Components.PDFEngine.PDFObjects;

namespace DeviceSpaces
{
	internal class DeviceGrayColorSpace : PdfColorSpaces.DeviceColorSpace
	{
		public DeviceGrayColorSpace(string spaceName) : this(spaceName, null)
		{
		}

		public DeviceGrayColorSpace(string spaceName, PDFObject parameters) : base(spaceName, parameters)
		{
			if (name == "/G")
			{
				name = "/DeviceGray";
			}
		}
	}
}

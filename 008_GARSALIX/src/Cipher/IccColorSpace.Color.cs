using PdfColorSpaces;

namespace Cipher
{
	internal partial class IccColorSpace
	{
		private DeviceColorSpace alternate;

		/// <summary>
		/// Colours go through the alternate device space; an /Alternate that is not a device
		/// space name is replaced by the one that /N gives.
		/// </summary>
		public override ColorValue ToColor(double[] components)
		{
			return this.Alternate().ToColor(components);
		}

		internal override int ComponentCount()
		{
			return this.Alternate().ComponentCount();
		}

		private DeviceColorSpace Alternate()
		{
			if (this.alternate == null)
			{
				string space = alternateSpace;
				if (space != "/DeviceGray" && space != "/DeviceRGB" && space != "/DeviceCMYK")
				{
					int count = ((GARSALIX.Components.PDFEngine.PDFObjects.PdfIndirectObject)((GARSALIX.Components.PDFEngine.PDFObjects.PdfArray)parameterObject)[1]).GetDictionary().GetInt("/N", 3);
					space = count == 1 ? "/DeviceGray" : count == 4 ? "/DeviceCMYK" : "/DeviceRGB";
				}
				this.alternate = new DeviceColorSpace(space);
			}
			return this.alternate;
		}
	}
}

/*
 * An abstract base that stores a color space name and its parameter object, both protected so
 * subclasses can read or replace them.
 */
using GARSALIX.Components.PDFEngine.PDFObjects;

namespace ColorSpaces
{
	internal abstract class ColorSpaceBase
	{
		public ColorSpaceBase(string spaceName, PDFObject parameters)
		{
			name = spaceName;
			parameterObject = parameters;
		}

		protected PDFObject parameterObject;

		protected string name;
	}
}

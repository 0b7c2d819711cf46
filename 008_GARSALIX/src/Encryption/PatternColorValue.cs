/*
 * A color value that refers to a pattern definition, optionally with an integer index. With the
 * one-argument constructor, index keeps its default of 0.
 */
namespace Encryption
{
	internal class PatternColorValue : DeviceSpaces.ColorValueBase
	{
		public PatternColorValue(PageRendering.PatternDefinition patternDefinition)
		{
			pattern = patternDefinition;
		}

		public PatternColorValue(int indexValue, PageRendering.PatternDefinition patternDefinition) : this(patternDefinition)
		{
			index = indexValue;
		}

		private PageRendering.PatternDefinition pattern;

		private int index;
	}
}

/*
 * Groups a text run's name, text, size, font object and page render state.
 */
using GARSALIX.Components.PDFEngine.PDFObjects;

namespace Functions
{
	internal class TextRunState
	{
		string name;
		string text;
		double size;
		PDFCosObject fontObject;
		PageRenderState renderState;
		public TextRunState()
		{
		}
	}
}

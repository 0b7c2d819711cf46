/*
 * Root of the color-space and curve classes. It stores an optional transfer curve and a component
 * count; LookupTableBase passes null for the curve.
 */
using System;

namespace Pipeline
{
	internal abstract class ColorSpaceBase
	{
		internal Documents.ColorTransferCurve ColorSpace;
		internal int ComponentCount;
		/// <summary>
		/// The platform's newline string is shared by all subclasses.
		/// </summary>
		protected internal static readonly string LineSeparator = Environment.NewLine;
		protected internal ColorSpaceBase(Documents.ColorTransferCurve colorSpace, int componentCount)
		{
			this.ColorSpace = colorSpace;
			this.ComponentCount = componentCount;
		}
	}
}

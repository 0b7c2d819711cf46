namespace Functions
{
	/// <summary>
	/// The graphics state's rendering slot. The content interpreter stores the text rendering mode
	/// (Tr, 0 to 7) in it, so the default, RelativeColorimetric, is 0: fill the glyphs.
	/// </summary>
	internal enum RenderingIntent
	{
		RelativeColorimetric = 0,
		AbsoluteColorimetric = 1,
		Perceptual = 2,
		Saturation = 3
	}
}

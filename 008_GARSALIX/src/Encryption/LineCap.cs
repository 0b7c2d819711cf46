namespace ai
{
	/// <summary>
	/// PDF line cap style (J operator): 0 butt, 1 round, 2 projecting square.
	/// </summary>
	internal enum LineCap
	{
		Butt = 0,
		Round = 1,
		Square = 2
	}
}

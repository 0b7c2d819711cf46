/*
 * Declares four progress states for list boxes, NotStart through None, valued 0 to 3.
 */
using System;

namespace TalreNex.Controls
{
	public enum EpListBoxProcessType
	{
		NotStart,
		Half,
		Ok,
		None
	}
}

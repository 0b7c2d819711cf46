/*
 * Declares four progress states whose values match the two control enums, so casts line up.
 */
using System;

namespace TalreNex.Entities
{
	public enum ProcessType
	{
		NotStart,
		Half,
		Ok,
		None
	}
}

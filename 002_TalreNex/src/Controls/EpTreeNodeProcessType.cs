/*
 * Declares the same four progress states for tree nodes, in the same order and values.
 */
using System;

namespace TalreNex.Controls
{
	public enum EpTreeNodeProcessType
	{
		NotStart,
		Half,
		Ok,
		None
	}
}

/*
 * Declares four node positions, Top, Center, Bottom and Only, valued 0 through 3 by default.
 */
namespace TalreNex.Entities
{
	public enum TreeViewNodePositionType
	{
		Top,
		Center,
		Bottom,
		Only
	}
}

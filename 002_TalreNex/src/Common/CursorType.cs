/*
 * Names Windows system cursor identifiers as unsigned values, in explicit numbered groups.
 */
namespace TalreNex.Common
{
	public enum CursorType : uint
	{
		IDC_ARROW = 32512u,
		/// <summary>
		/// Members without a value count up from the previous one, so IDC_IBEAM is 32513 and
		/// IDC_UPARROW 32516.
		/// </summary>
		IDC_IBEAM,
		IDC_WAIT,
		IDC_CROSS,
		IDC_UPARROW,
		IDC_SIZE = 32640u,
		IDC_ICON,
		IDC_SIZENWSE,
		IDC_SIZENESW,
		IDC_SIZEWE,
		IDC_SIZENS,
		IDC_SIZEALL,
		IDC_NO = 32648u,
		IDC_HAND,
		IDC_APPSTARTING,
		IDC_HELP
	}
}

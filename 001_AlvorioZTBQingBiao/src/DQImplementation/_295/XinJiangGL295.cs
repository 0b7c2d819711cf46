/*
 * Registers area "295" with every behaviour inherited unchanged from QDCommon.
 */
using Alvorio.ZTB.QingBiao.Common;
using System.Security.Cryptography;

namespace Alvorio.ZTB.QingBiao.DQImplementation._295
{
	[AreaIdent("295", "", "", "1", "", "")]
	internal class XinJiangGL295 : QDCommon
	{
	}
}

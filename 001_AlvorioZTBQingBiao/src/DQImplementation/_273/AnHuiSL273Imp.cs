/*
 * Returns an empty string when an imported file passes and a message otherwise, with both checks
 * skipped for two area names. A zlib-compressed file fails when decoding it with mode 2 yields
 * nothing. A file that is not zlib-compressed fails when the context version equals the value
 * recorded for compressed files.
 */
using Alvorio.ZTB.QingBiao.Common;

namespace Alvorio.ZTB.QingBiao.DQImplementation._273
{
	[AreaIdent("273", "", "", "3", "", "")]
	internal class AnHuiSL273Imp : QDCommon
	{
		public override string QDImportCheck(string XMLPath, string ZBQDPath = "")
		{
			string empty = "";
			string empty2 = "";
			if (AlvoRioQD.GetProjectInfor().AreaName != ValueSaver.qZdWvqGMnV(3256) && AlvoRioQD.GetProjectInfor().AreaName != ValueSaver.qZdWvqGMnV(4964))
			{
				if (ComFunction.IsZlibFile(XMLPath))
				{
					empty2 = ValueSaver.qZdWvqGMnV(4990);
					CheckHashQD checkHashQD = new CheckHashQD();
					if (string.IsNullOrEmpty(checkHashQD.GetXmlFromFile(XMLPath, 2)))
					{
						empty = ValueSaver.qZdWvqGMnV(2822);
					}
				}
				else
				{
					empty2 = ValueSaver.qZdWvqGMnV(5000);
				}
			}
			if (context.QDVersion == ValueSaver.qZdWvqGMnV(4990) && empty2 == ValueSaver.qZdWvqGMnV(5000))
			{
				empty = ValueSaver.qZdWvqGMnV(5010);
			}
			return empty;
		}
	}
}

/*
 * Import check for area 210 under DQHNGGZY. CheckHashSL.GetXmlFromFileNew6 must yield a temp XML
 * path. An empty path, shown after that method's own message box, gives the driver-missing
 * message.
 */
using Alvorio.ZTB.QingBiao.Common;

namespace Alvorio.ZTB.QingBiao.DQImplementation._210
{
    [AreaIdent("210", "DQHNGGZY", "", "3", "", "")]
    internal class BZSL30Imp : QDCommon
    {
        /// <summary>
        /// 导入清单时校验清单文件
        /// </summary>
        /// <param name="XMLPath">提交的清单路径</param>
        /// <returns></returns>
        public override string QDImportCheck(string XMLPath, string ZBQDPath = "")
        {
            CheckHashSL checker = new CheckHashSL();
            if (string.IsNullOrEmpty(checker.GetXmlFromFileNew6(XMLPath, 1)))
            {
                return "上传驱动程序失败，请插入安徽省安徽省电子招投标交易平台水利驱动程序";
            }
            return "";
        }
    }
}

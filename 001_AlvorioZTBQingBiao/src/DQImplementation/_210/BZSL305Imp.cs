/*
 * Import check for area 210 under DQXinJiangNew. The list must decrypt through
 * CheckHashQD.GetXmlFromFileNew with flag 1 and the fifth encryption generation; otherwise the
 * driver-missing message is returned, and on success an empty string.
 */
using Alvorio.ZTB.QingBiao.Common;

namespace Alvorio.ZTB.QingBiao.DQImplementation._210
{
    [AreaIdent("210", "DQXinJiangNew", "", "3", "", "")]
    internal class BZSL305Imp : QDCommon
    {
        /// <summary>
        /// 导入清单时校验清单文件
        /// </summary>
        /// <param name="XMLPath">提交的清单路径</param>
        /// <returns></returns>
        public override string QDImportCheck(string XMLPath, string ZBQDPath = "")
        {
            string xmlFile = CheckHashQD.GetXmlFromFileNew(XMLPath, 1, CheckHashQD.EncryptGeneration.Fifth);
            if (string.IsNullOrEmpty(xmlFile))
            {
                return "上传驱动程序失败，请插入安徽省安徽省电子招投标交易平台水利驱动程序";
            }
            return "";
        }
    }
}

/*
 * Concrete subclass of QDCommon that adds nothing, letting callers such as TBContext.DQXMMC create
 * an instance.
 */
using ICSharpCode.SharpZipLib.Zip;
using System.Security.Cryptography;
using System.Windows.Forms;
namespace Alvorio.ZTB.QingBiao.Common
{
    /// <summary>
    /// 清单共通类。
    /// </summary>
    internal class QDCommonImp : QDCommon
    {
        public QDCommonImp()
        {
        }
    }
}

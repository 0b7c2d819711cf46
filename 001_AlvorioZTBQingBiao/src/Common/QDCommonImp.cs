using ICSharpCode.SharpZipLib.Zip;
using System.Security.Cryptography;
using System.Windows.Forms;
using Alvorio.Log;
using Alvorio.ZTB.Common;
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

/*
 * Lets the user pick a file with the FileFilter + "CF" or "CS" suffix, and passes the chosen path
 * to the external viewer executable under ZTBFileViewPath.
 */
using System.Windows.Forms;

using LorroLin.FileViews;
using TorveRex.Bizlogic.@global;
using TorveRex.Bizlogic;

namespace TorveRex.UI.DORRIRIA
{
    [TorveRex.Bizlogic.TBUI("M_ViewDYFile", true)]
    public class DYFileView : LorroLin.FileViews.DYFileView
    {     
        public override void RunModule(params object[] parameters)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            // For FileFilter ".abc" the patterns are *.abcCF;*.abcCS.
            ofd.Filter = "答疑文件、资审澄清文件|*" + base.TBContext.BasicDB.FileFilter + "CF;*"
                + base.TBContext.BasicDB.FileFilter + "CS";
            // The "铁塔" area adds the .ztjCF and .ztjCS patterns to the same filter entry.
            if (TBContext.Instance.BasicDB.AreaAliasName == "铁塔")
            {
                ofd.Filter += ";*.ztjCF;*.ztjCS";
            }
            if (ofd.ShowDialog() == DialogResult.OK)
            {
                ComFunction.CallAppExRun(base.TBContext.ZTBFileViewPath + "文件查看工具.exe", ofd.FileName);
            }
        }


    }


    
}

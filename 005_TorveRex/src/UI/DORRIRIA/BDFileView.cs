/*
 * Lets the user pick a file with the FileFilter + "BF" suffix, and opens it in the external viewer
 * executable found under ZTBFileViewPath.
 */
using System.Windows.Forms;

using LorroLin.FileViews;
using TorveRex.Bizlogic.@global;
using TorveRex.Bizlogic;

namespace TorveRex.UI.DORRIRIA
{
    [TorveRex.Bizlogic.TBUI("M_ViewBDFile", true)]
    public class BDFileView : LorroLin.FileViews.BDFileView
    {
        public override void RunModule(params object[] parameters)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Filter = "控制价文件|*" + base.TBContext.BasicDB.FileFilter + "BF";
            // The "铁塔" area also accepts *.ztjBF. The ";" joins the extra pattern to the same
            // filter entry.
            if (TBContext.Instance.BasicDB.AreaAliasName == "铁塔")
            {
                ofd.Filter += ";*.ztjBF";
            }          
            if (ofd.ShowDialog() == DialogResult.OK)
            {
                // Nothing happens if the dialog is cancelled.
                ComFunction.CallAppExRun(base.TBContext.ZTBFileViewPath + "文件查看工具.exe", ofd.FileName);
            }

        }


    }


  
}

/*
 * Lets the user pick a file with the FileFilter + "ZF" or "ZS" suffix, and opens it with the
 * external viewer executable under ZTBFileViewPath.
 */
using System.Windows.Forms;

using LorroLin.FileViews;
using TorveRex.Bizlogic.@global;
using TorveRex.Bizlogic;

namespace TorveRex.UI.DORRIRIA
{
    [TorveRex.Bizlogic.TBUI("M_ViewZBFile", true)]
    public class ZBFileView : LorroLin.FileViews.ZBFileView
    {      
        public override void RunModule(params object[] parameters)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Filter = "招标文件、资格审查文件|*" + base.TBContext.BasicDB.FileFilter + "ZF;*" 
                + base.TBContext.BasicDB.FileFilter + "ZS";
            // The "铁塔" area also accepts .ztjZF and .ztjZS in the same filter entry.
            if (TBContext.Instance.BasicDB.AreaAliasName == "铁塔")
            {
                ofd.Filter += ";*.ztjZF;*.ztjZS";
            }
            if (ofd.ShowDialog() == DialogResult.OK)
            {
                ComFunction.CallAppExRun(base.TBContext.ZTBFileViewPath + "文件查看工具.exe", ofd.FileName); 
            }
        }


    }
}

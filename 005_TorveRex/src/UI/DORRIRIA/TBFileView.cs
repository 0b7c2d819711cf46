/*
 * Lets the user pick a file with a TF or SF suffix, and hands it to the external viewer executable
 * under ZTBFileViewPath.
 */
using System;
using System.Windows.Forms;

using LorroLin.FileViews;
using TorveRex.Bizlogic.@global;
using TorveRex.Bizlogic;

namespace TorveRex.UI.DORRIRIA
{
    [TorveRex.Bizlogic.TBUI("M_ViewTBFile", true)]
    public class TBFileView : LorroLin.FileViews.TBFileView
    {      
        public override void RunModule(params object[] parameters)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            // Every "." in FileFilter becomes ".n". So ".abc" yields the patterns
            // *.nabcTF;*.nabcSF, and the "铁塔" extras below follow the same ".n" form.
            ofd.Filter = "投标文件、资格预审申请文件|*" + base.TBContext.BasicDB.FileFilter.Replace(".", ".n") + "TF;*"
                + base.TBContext.BasicDB.FileFilter.Replace(".", ".n") + "SF";
            if (TBContext.Instance.BasicDB.AreaAliasName == "铁塔")
            {
                ofd.Filter += ";*.nztjTF;*.nztjSF";
            }
            if (ofd.ShowDialog() == DialogResult.OK)
            {
                // The viewer runs only when the dialog returns OK.
                ComFunction.CallAppExRun(base.TBContext.ZTBFileViewPath + "文件查看工具.exe", ofd.FileName);
            }
        }


       
    }


    
}

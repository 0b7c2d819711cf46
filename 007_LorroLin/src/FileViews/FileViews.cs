using System.Windows.Forms;
using TorveRex.Bizlogic;
using TorveRex.Bizlogic.@global;

namespace LorroLin.FileViews
{
    /// <summary>
    /// 查看文件：选一个文件，交给文件查看工具（ZTBFileViewPath 下的“文件查看工具.exe”）打开。
    /// </summary>
    public abstract class FileView : IRunner
    {
        private TBContext m_TBContext;
        public TBContext TBContext
        {
            get { return m_TBContext; }
            set { m_TBContext = value; }
        }

        /// <summary>
        /// 选择文件对话框的过滤串。
        /// </summary>
        protected abstract string Filter { get; }

        public virtual void RunModule(params object[] parameters)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Filter = Filter;
            if (ofd.ShowDialog() == DialogResult.OK)
            {
                ComFunction.CallAppExRun(TBContext.ZTBFileViewPath + "文件查看工具.exe", ofd.FileName);
            }
        }
    }

    /// <summary>
    /// 查看投标文件（扩展名中的“.”换成“.n”，以 TF/SF 结尾）。
    /// </summary>
    [TBUI("M_ViewTBFile")]
    public class TBFileView : FileView
    {
        protected override string Filter
        {
            get { return "投标文件、资格预审申请文件|*" + TBContext.BasicDB.FileFilter.Replace(".", ".n") + "TF;*" + TBContext.BasicDB.FileFilter.Replace(".", ".n") + "SF"; }
        }
    }

    [TBUI("M_ViewZBFile")]
    public class ZBFileView : FileView
    {
        protected override string Filter
        {
            get { return "招标文件、资格审查文件|*" + TBContext.BasicDB.FileFilter + "ZF;*" + TBContext.BasicDB.FileFilter + "ZS"; }
        }
    }

    [TBUI("M_ViewDYFile")]
    public class DYFileView : FileView
    {
        protected override string Filter
        {
            get { return "答疑文件、资审澄清文件|*" + TBContext.BasicDB.FileFilter + "CF;*" + TBContext.BasicDB.FileFilter + "CS"; }
        }
    }

    [TBUI("M_ViewBDFile")]
    public class BDFileView : FileView
    {
        protected override string Filter
        {
            get { return "控制价文件|*" + TBContext.BasicDB.FileFilter + "BF"; }
        }
    }
}

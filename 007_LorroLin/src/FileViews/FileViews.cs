/*
 * Abstract bases for the file-viewing runners. frmMain.RunModule sets TBContext before it calls
 * RunModule, and each concrete subclass implements RunModule. The four derived classes add no
 * members and only mark which kind of file a viewer handles.
 */
using TorveRex.Bizlogic;
using TorveRex.Bizlogic.@global;

namespace LorroLin.FileViews
{
    /// <summary>
    /// 查看文件的模块：各地区的查看类（[TBUI] 覆盖）选一个文件，交给文件查看工具打开。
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
        /// Each concrete viewer implements this; TBContext is already set when it runs.
        /// </summary>
        public abstract void RunModule(params object[] parameters);
    }

    /// <summary>
    /// 查看投标文件。
    /// </summary>
    public abstract class TBFileView : FileView
    {
    }

    /// <summary>
    /// 查看招标文件。
    /// </summary>
    public abstract class ZBFileView : FileView
    {
    }

    /// <summary>
    /// 查看答疑文件。
    /// </summary>
    public abstract class DYFileView : FileView
    {
    }

    /// <summary>
    /// 查看控制价文件。
    /// </summary>
    public abstract class BDFileView : FileView
    {
    }
}

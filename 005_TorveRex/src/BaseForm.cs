/*
 * Holds the page state that the main window sets, plus three virtual hooks whose base bodies
 * either do nothing or allow closing, so a page overrides only what it needs.
 */
using TorveRex.Bizlogic.@global;

namespace TorveRex
{
    /// <summary>
    /// 页面与对话框的基类（带标题栏和 mainPanel 的 EpBaseForm）。主窗口把页面放进内容区，设为 TBContext.CurrentBaseForm，
    /// 然后调用 ShowLoad；换页前调用 OnPrepareClose，返回 false 则留在本页。
    /// </summary>
    public class BaseForm : TalreNex.EpBaseForm
    {
        public TBContext TBContext { get; set; }
        /// <summary>
        /// 页面显示的项目树节点：名称、目录（FileCatalog）和显示类型（DisplayType）。
        /// </summary>
        public string OpenNodeName { get; set; }
        public string FileCatalog { get; set; }
        public string DisplayType { get; set; }

        private bool m_VisibleTitle = true;
        /// <summary>
        /// 是否显示标题栏（panTop）。
        /// </summary>
        public bool VisibleTitle
        {
            get { return m_VisibleTitle; }
            set
            {
                m_VisibleTitle = value;
                // The setter shows or hides panTop at once, while the getter reads the field, not
                // panTop.Visible.
                panTop.Visible = value;
            }
        }

        public virtual void ShowLoad()
        {
        }

        public virtual void ConvertToPDF()
        {
        }

        public virtual bool OnPrepareClose()
        {
            // Defaults to true, so a page without its own check never blocks leaving it.
            return true;
        }
    }
}

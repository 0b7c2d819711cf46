using System.Windows.Forms;
using TorveRex.Bizlogic.@global;

namespace TorveRex
{
    /// <summary>
    /// 页面与对话框的基类。主窗口把页面放进内容区，设为 TBContext.CurrentBaseForm，
    /// 然后调用 ShowLoad；换页前调用 OnPrepareClose，返回 false 则留在本页。
    /// </summary>
    public class BaseForm : Form
    {
        public Panel mainPanel;

        public BaseForm()
        {
            mainPanel = new Panel();
            mainPanel.Dock = DockStyle.Fill;
            Controls.Add(mainPanel);
        }

        public bool Shadow { get; set; }

        public TBContext TBContext { get; set; }

        public virtual void ShowLoad()
        {
        }

        public virtual void ConvertToPDF()
        {
        }

        public virtual bool OnPrepareClose()
        {
            return true;
        }
    }
}

// 替身：DSkin 的无边框皮肤窗体 DSkin.Forms.DSkinForm（只有调用到的成员）。
// 窗体无系统边框、接受透明背景色，画出自己的边框；标题栏与按钮由各窗体自己的控件提供。
using System.Drawing;
using System.Windows.Forms;
using DSkin.DirectUI;

namespace DSkin.Forms
{
    /// <summary>窗体的系统按钮（只用到大小）。</summary>
    public class ControlBoxButton
    {
        public Size Size { get; set; }
    }

    public class DSkinForm : Form
    {
        public DSkinForm()
        {
            SetStyle(SkinPaint.Styles, true);
            FormBorderStyle = FormBorderStyle.None;
            CloseBox = new ControlBoxButton { Size = new Size(30, 24) };
            DuiBackgroundRender = new DuiBackgroundRender { BorderColor = Color.FromArgb(200, 200, 200), RenderBorders = true };
            CaptionHeight = 24;
            CaptionShowMode = TextShowModes.Text;
            CanResize = true;
            DoubleClickMaximized = true;
            ShowShadow = true;
            ShowSystemButtons = true;
        }

        public DuiBackgroundRender DuiBackgroundRender { get; private set; }

        public Color BorderColor
        {
            get { return DuiBackgroundRender.BorderColor; }
            set { DuiBackgroundRender.BorderColor = value; Invalidate(); }
        }

        public int BorderWidth
        {
            get { return DuiBackgroundRender.BorderWidth; }
            set { DuiBackgroundRender.BorderWidth = value; Invalidate(); }
        }

        public int Radius
        {
            get { return DuiBackgroundRender.Radius; }
            set { DuiBackgroundRender.Radius = value; Invalidate(); }
        }

        public ControlBoxButton CloseBox { get; private set; }

        public Color CaptionColor { get; set; }

        public Font CaptionFont { get; set; }

        public int CaptionHeight { get; set; }

        public Point CaptionOffset { get; set; }

        public TextShowModes CaptionShowMode { get; set; }

        public bool DrawIcon { get; set; }

        public bool EnableAnimation { get; set; }

        public int HaloSize { get; set; }

        public Color ShadowColor { get; set; }

        public int ShadowWidth { get; set; }

        public bool ShowShadow { get; set; }

        public bool CanResize { get; set; }

        public bool DoubleClickMaximized { get; set; }

        public bool ShowSystemButtons { get; set; }

        // 这里没有阴影边框可压（窗体设 -4 贴边），负的内边距当 0：内容不伸到窗体外被截掉
        public new Padding Padding
        {
            get { return base.Padding; }
            set { base.Padding = new Padding(System.Math.Max(0, value.Left), System.Math.Max(0, value.Top), System.Math.Max(0, value.Right), System.Math.Max(0, value.Bottom)); }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            SkinPaint.DrawRender(e.Graphics, ClientSize, DuiBackgroundRender);
        }
    }
}

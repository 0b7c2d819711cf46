// 替身：DSkin 皮肤库的窗体控件 DSkin.Controls.*（只有调用到的成员），用 WinForms 真实绘制：
// 透明背景、边框与圆角、按钮的悬停与按下颜色、进度条、可滚动的列表。
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DSkin.DirectUI;

namespace DSkin.Controls
{
    public class DSkinLabel : Label
    {
        public DSkinLabel()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            BackColor = Color.Transparent;
        }

        private bool autoSize = true;

        // 默认按文字定大小；没有文字的（只画背景图的按钮）保持设定的大小
        public override bool AutoSize
        {
            get { return base.AutoSize; }
            set { autoSize = value; base.AutoSize = value && !string.IsNullOrEmpty(Text); }
        }

        protected override void OnTextChanged(System.EventArgs e)
        {
            base.AutoSize = autoSize && !string.IsNullOrEmpty(Text);
            base.OnTextChanged(e);
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            base.OnPaintBackground(e);
            SkinPaint.PaintSiblingsBelow(this, e.Graphics);
        }
    }

    /// <summary>显示 HTML 文本的标签：这里去掉标记，只显示文字。</summary>
    public class DSkinHtmlLabel : DSkinLabel
    {
        public string BaseStylesheet { get; set; }

        public override string Text
        {
            get { return base.Text; }
            set { base.Text = value == null ? null : WebUtility.HtmlDecode(Regex.Replace(value, "<[^>]*>", "")); }
        }
    }

    public class DSkinPictureBox : PictureBox
    {
        public Image[] Images { get; set; }
    }

    public class DSkinPanel : Panel
    {
        public DSkinPanel()
        {
            SetStyle(SkinPaint.Styles, true);
            Borders = new Borders();
            DuiBackgroundRender = new DuiBackgroundRender();
        }

        /// <summary>画在右下角的图片。</summary>
        public Image RightBottom { get; set; }

        public Borders Borders { get; private set; }

        public DuiBackgroundRender DuiBackgroundRender { get; private set; }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            base.OnPaintBackground(e);
            SkinPaint.PaintSiblingsBelow(this, e.Graphics);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (RightBottom != null)
            {
                e.Graphics.DrawImage(RightBottom, Width - RightBottom.Width, Height - RightBottom.Height, RightBottom.Width, RightBottom.Height);
            }
            SkinPaint.DrawBorders(e.Graphics, Size, Borders);
            SkinPaint.DrawRender(e.Graphics, Size, DuiBackgroundRender);
        }
    }

    /// <summary>提示框：OwnerDraw 在这里只是一个设置，提示按系统样式绘制（否则提示是空白的）。</summary>
    public class DSkinToolTip : ToolTip
    {
        public DSkinToolTip(IContainer container) : base(container)
        {
        }

        public Size ImageSize { get; set; }

        public TextRenderingHint TextRenderingHint { get; set; }

        public new bool OwnerDraw { get; set; }
    }

    public class DSkinUserControl : UserControl
    {
    }

    /// <summary>承载 DirectUI 子控件（DUIControls）的控件，画出边框与圆角边框。</summary>
    public class DSkinBaseControl : Control
    {
        public DSkinBaseControl()
        {
            SetStyle(SkinPaint.Styles, true);
            Borders = new Borders();
            DuiBackgroundRender = new DuiBackgroundRender();
        }

        public ControlCollection DUIControls
        {
            get { return Controls; }
        }

        public Borders Borders { get; private set; }

        public DuiBackgroundRender DuiBackgroundRender { get; private set; }

        /// <summary>子类用它指明自己的主 DirectUI 控件；这里的控件都是真实的子控件，自己绘制、接收输入。</summary>
        protected virtual DuiBaseControl DuiControl
        {
            get { return null; }
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            base.OnPaintBackground(e);
            SkinPaint.PaintSiblingsBelow(this, e.Graphics);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            SkinPaint.DrawBorders(e.Graphics, Size, Borders);
            SkinPaint.DrawRender(e.Graphics, Size, DuiBackgroundRender);
        }
    }

    /// <summary>圆角按钮：底色随悬停、按下而变，可画边框；是 Button，所以 DialogResult 照常关闭对话框。</summary>
    public class DSkinButton : Button
    {
        private bool hover;

        private bool pressed;

        public DSkinButton()
        {
            SetStyle(SkinPaint.Styles, true);
            BackColor = Color.Transparent;
            BaseColor = Color.FromArgb(240, 240, 240);
            ButtonBorderWidth = 1;
            DuiBackgroundRender = new DuiBackgroundRender();
            TextRenderMode = TextRenderingHint.SystemDefault;
        }

        public Color BaseColor { get; set; }

        public Color HoverColor { get; set; }

        public Color PressColor { get; set; }

        public Image NormalImage { get; set; }

        public Image HoverImage { get; set; }

        public Image PressedImage { get; set; }

        public int ButtonBorderWidth { get; set; }

        public bool ShowButtonBorder { get; set; }

        public int Radius { get; set; }

        public Padding TextInnerPadding { get; set; }

        public int TextPadding { get; set; }

        public TextRenderingHint TextRenderMode { get; set; }

        public DuiBackgroundRender DuiBackgroundRender { get; private set; }

        protected override void OnMouseEnter(System.EventArgs e)
        {
            hover = true;
            Invalidate();
            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(System.EventArgs e)
        {
            hover = false;
            pressed = false;
            Invalidate();
            base.OnMouseLeave(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            pressed = e.Button == MouseButtons.Left;
            Invalidate();
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            pressed = false;
            Invalidate();
            base.OnMouseUp(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            Color fill = pressed && !PressColor.IsEmpty ? PressColor : hover && !HoverColor.IsEmpty ? HoverColor : BaseColor;
            Image image = pressed && PressedImage != null ? PressedImage : hover && HoverImage != null ? HoverImage : NormalImage;
            g.SmoothingMode = SmoothingMode.AntiAlias;
            using (GraphicsPath path = SkinPaint.RoundRect(new Rectangle(0, 0, Width - 1, Height - 1), Radius * 2))
            {
                using (SolidBrush brush = new SolidBrush(fill))
                {
                    g.FillPath(brush, path);
                }
                if (image != null)
                {
                    g.DrawImage(image, ClientRectangle);
                }
                if (ShowButtonBorder && ButtonBorderWidth > 0 && DuiBackgroundRender.BorderColor.A != 0)
                {
                    using (Pen pen = new Pen(DuiBackgroundRender.BorderColor, ButtonBorderWidth))
                    {
                        g.DrawPath(pen, path);
                    }
                }
            }
            SkinPaint.DrawText(g, this, TextAlign, TextRenderMode);
        }
    }

    public class DSkinProgressBar : DSkinBaseControl
    {
        private int minimum;

        private int maximum = 100;

        private int value;

        public int Minimum
        {
            get { return minimum; }
            set { minimum = value; Invalidate(); }
        }

        public int Maximum
        {
            get { return maximum; }
            set { maximum = value; Invalidate(); }
        }

        public int Value
        {
            get { return value; }
            set { this.value = value; Invalidate(); }
        }

        /// <summary>进度部分的图片（拉伸）；没有图片时用 ForeColor。</summary>
        public Image ForeImage { get; set; }

        public Color[] ForeColors { get; set; }

        public float ForeColorsAngle { get; set; }

        public ContentAlignment TextAlign { get; set; }

        public TextEffects TextEffect { get; set; }

        protected override void OnPaint(PaintEventArgs e)
        {
            int range = maximum - minimum;
            int done = range <= 0 ? 0 : (int)((long)Width * (System.Math.Min(System.Math.Max(value, minimum), maximum) - minimum) / range);
            if (done > 0)
            {
                Rectangle bar = new Rectangle(0, 0, done, Height);
                if (ForeImage != null)
                {
                    e.Graphics.DrawImage(ForeImage, bar);
                }
                else
                {
                    using (SolidBrush brush = new SolidBrush(ForeColor))
                    {
                        e.Graphics.FillRectangle(brush, bar);
                    }
                }
            }
            base.OnPaint(e);
        }
    }

    /// <summary>列表：行（Items）自上而下排列，超出高度时滚动。</summary>
    public class DSkinListBox : Panel, ISupportInitialize
    {
        public DSkinListBox()
        {
            SetStyle(SkinPaint.Styles, true);
            AutoScroll = true;
            Items = new DSkinListBoxItemCollection(this);
            InnerScrollBar = new DuiScrollBar();
        }

        public DSkinListBoxItemCollection Items { get; private set; }

        public DuiScrollBar InnerScrollBar { get; private set; }

        public int ScrollBarWidth { get; set; }

        /// <summary>滚动位置（像素）。</summary>
        public double Value
        {
            get { return -AutoScrollPosition.Y; }
            set { AutoScrollPosition = new Point(0, (int)value); }
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    public class DSkinListBoxItemCollection : IEnumerable<DuiBaseControl>
    {
        private readonly DSkinListBox owner;

        private readonly List<DuiBaseControl> items = new List<DuiBaseControl>();

        internal DSkinListBoxItemCollection(DSkinListBox owner)
        {
            this.owner = owner;
        }

        public int Count
        {
            get { return items.Count; }
        }

        public DuiBaseControl this[int index]
        {
            get { return items[index]; }
        }

        public void Add(DuiBaseControl item)
        {
            int top = owner.AutoScrollPosition.Y;
            foreach (DuiBaseControl row in items)
            {
                top += row.Height;
            }
            item.SetBounds(0, top, owner.ClientSize.Width, item.Height);
            item.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            items.Add(item);
            owner.Controls.Add(item);
        }

        public IEnumerator<DuiBaseControl> GetEnumerator()
        {
            return items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return items.GetEnumerator();
        }
    }
}

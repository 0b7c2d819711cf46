// 替身：DSkin 皮肤库的 DirectUI 控件 DSkin.DirectUI.*（只有调用到的成员）。
// 这里每个 DirectUI 控件都是真实的 WinForms 子控件：背景默认透明，自己绘制；子控件上的点击也交给 DirectUI 父控件。
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Windows.Forms;

namespace DSkin.DirectUI
{
    public class DuiMouseEventArgs : MouseEventArgs
    {
        public DuiMouseEventArgs(MouseButtons button, int clicks, int x, int y, int delta) : base(button, clicks, x, y, delta)
        {
        }
    }

    public class DuiBaseControl : Control
    {
        public DuiBaseControl()
        {
            SetStyle(SkinPaint.Styles, true);
            BackColor = Color.Transparent;
        }

        public bool DesignModeCanResize { get; set; }

        public bool DesignModeCanSelect { get; set; }

        public new event EventHandler<DuiMouseEventArgs> MouseEnter;

        public new event EventHandler<DuiMouseEventArgs> MouseClick;

        /// <summary>控件第一次创建（显示）时发生。</summary>
        public event EventHandler Load;

        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            Load?.Invoke(this, EventArgs.Empty);
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            Point p = PointToClient(MousePosition);
            MouseEnter?.Invoke(this, new DuiMouseEventArgs(MouseButtons.None, 0, p.X, p.Y, 0));
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            MouseClick?.Invoke(this, new DuiMouseEventArgs(e.Button, e.Clicks, e.X, e.Y, e.Delta));
            DuiBaseControl parent = Parent as DuiBaseControl;
            if (parent != null)
            {
                parent.OnMouseClick(new MouseEventArgs(e.Button, e.Clicks, e.X + Left, e.Y + Top, e.Delta));
            }
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            base.OnPaintBackground(e);
            SkinPaint.PaintSiblingsBelow(this, e.Graphics);
        }
    }

    public class DuiLabel : DuiBaseControl
    {
        public DuiLabel()
        {
            TextAlign = ContentAlignment.TopLeft;
        }

        public ContentAlignment TextAlign { get; set; }

        public TextRenderingHint TextRenderMode { get; set; }

        public bool Virtualization { get; set; }

        public override Size GetPreferredSize(Size proposedSize)
        {
            Size size = TextRenderer.MeasureText(Text ?? "", Font);
            return new Size(size.Width + 2, size.Height + 2);
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            FitText();
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            FitText();
        }

        private void FitText()
        {
            if (AutoSize)
            {
                Size = GetPreferredSize(Size.Empty);
            }
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            SkinPaint.DrawText(e.Graphics, this, TextAlign, TextRenderMode);
        }
    }

    public class DuiPictureBox : DuiBaseControl
    {
        private Image image;

        public Image Image
        {
            get { return image; }
            set { image = value; Invalidate(); }
        }

        public Image[] Images { get; set; }

        public PictureBoxSizeMode SizeMode { get; set; }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (image == null)
            {
                return;
            }
            switch (SizeMode)
            {
                case PictureBoxSizeMode.StretchImage:
                    e.Graphics.DrawImage(image, ClientRectangle);
                    break;
                case PictureBoxSizeMode.CenterImage:
                    e.Graphics.DrawImage(image, (Width - image.Width) / 2, (Height - image.Height) / 2, image.Width, image.Height);
                    break;
                case PictureBoxSizeMode.Zoom:
                    float scale = Math.Min((float)Width / image.Width, (float)Height / image.Height);
                    e.Graphics.DrawImage(image, (Width - image.Width * scale) / 2, (Height - image.Height * scale) / 2, image.Width * scale, image.Height * scale);
                    break;
                default:
                    e.Graphics.DrawImage(image, 0, 0, image.Width, image.Height);
                    break;
            }
        }
    }

    /// <summary>滚动条的设置；文本框里默认不显示。</summary>
    public class DuiScrollBar : DuiBaseControl
    {
        public DuiScrollBar()
        {
            Visible = false;
            Width = 10;
        }

        public bool ShowArrow { get; set; }

        public Color ScrollBarNormalColor { get; set; }

        public Padding ScrollBarPartitionWidth { get; set; }
    }

    /// <summary>
    /// 单行文本框：内部是一个无边框的 TextBox。后加入的子控件（如提示文字）放在最上面，点它时把焦点交给输入框。
    /// </summary>
    public class DuiTextBox : DuiBaseControl
    {
        private readonly TextBox box = new TextBox { BorderStyle = BorderStyle.None, Dock = DockStyle.Fill };

        public DuiTextBox()
        {
            InnerScrollBar = new DuiScrollBar();
            box.TextChanged += (sender, e) => OnTextChanged(e);
            Controls.Add(box);
        }

        public DuiScrollBar InnerScrollBar { get; private set; }

        public Color FocusedBorderColor { get; set; }

        public TextRenderingHint TextRenderMode { get; set; }

        public Font WaterFont { get; set; }

        public string WaterText { get; set; }

        public Point WaterTextOffset { get; set; }

        public char PasswordChar
        {
            get { return box.PasswordChar; }
            set { box.PasswordChar = value; }
        }

        public override string Text
        {
            get { return box.Text; }
            set { box.Text = value; }
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            if (e.Control != box)
            {
                e.Control.BringToFront();
                e.Control.MouseDown += (sender, args) => box.Focus();
            }
        }

        protected override void OnBackColorChanged(EventArgs e)
        {
            base.OnBackColorChanged(e);
            SyncBackColor();
        }

        protected override void OnParentChanged(EventArgs e)
        {
            base.OnParentChanged(e);
            SyncBackColor();
        }

        /// <summary>输入框用本控件实际显示出的底色（透明时取上层的颜色）。</summary>
        private void SyncBackColor()
        {
            Control control = this;
            while (control != null && control.BackColor.A < 255)
            {
                control = control.Parent;
            }
            box.BackColor = control != null ? control.BackColor : SystemColors.Window;
        }
    }

    /// <summary>开关：点击切换 Checked，状态改变时发生 CheckedChange；画出圆角的底和滑块。</summary>
    public class DuiSwitchButton : DuiBaseControl
    {
        private bool isChecked;

        public DuiSwitchButton()
        {
            CheckedBlackColor = Color.FromArgb(37, 144, 235);
            CheckedBlackBorderColor = Color.FromArgb(37, 144, 235);
            CheckedBlockColor = Color.White;
            CheckedBlockBorderColor = Color.White;
            NotCheckedBlackColor = Color.White;
            NotCheckedBlackBorderColor = Color.Gray;
            NotCheckedBlockColor = Color.White;
            NotCheckedBlockBorderColor = Color.Gray;
            CheckedBlackBorderWidth = NotCheckedBlackBorderWidth = CheckedBlockBorderWidth = NotCheckedBlockBorderWidth = 1;
        }

        public bool Checked
        {
            get { return isChecked; }
            set
            {
                if (isChecked == value)
                {
                    return;
                }
                isChecked = value;
                Invalidate();
                CheckedChange?.Invoke(this, EventArgs.Empty);
            }
        }

        public bool EnableAnimation { get; set; }

        public Color CheckedBlockColor { get; set; }

        public Color NotCheckedBlockColor { get; set; }

        public Color CheckedBlockBorderColor { get; set; }

        public Color NotCheckedBlockBorderColor { get; set; }

        public Color CheckedBlackColor { get; set; }

        public Color NotCheckedBlackColor { get; set; }

        public Color CheckedBlackBorderColor { get; set; }

        public Color NotCheckedBlackBorderColor { get; set; }

        public int CheckedBlockBorderWidth { get; set; }

        public int NotCheckedBlockBorderWidth { get; set; }

        public int CheckedBlackBorderWidth { get; set; }

        public int NotCheckedBlackBorderWidth { get; set; }

        /// <summary>圆角的直径。</summary>
        public int RoundSize { get; set; }

        public event EventHandler CheckedChange;

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            Checked = !Checked;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            g.SmoothingMode = SmoothingMode.AntiAlias;
            Rectangle track = new Rectangle(0, 0, Width - 1, Height - 1);
            int size = Math.Max(Height - 5, 1);
            Rectangle block = new Rectangle(isChecked ? Width - 3 - size : 2, 2, size, size);
            FillAndDraw(g, SkinPaint.RoundRect(track, RoundSize), isChecked ? CheckedBlackColor : NotCheckedBlackColor,
                isChecked ? CheckedBlackBorderColor : NotCheckedBlackBorderColor, isChecked ? CheckedBlackBorderWidth : NotCheckedBlackBorderWidth);
            FillAndDraw(g, SkinPaint.RoundRect(block, RoundSize), isChecked ? CheckedBlockColor : NotCheckedBlockColor,
                isChecked ? CheckedBlockBorderColor : NotCheckedBlockBorderColor, isChecked ? CheckedBlockBorderWidth : NotCheckedBlockBorderWidth);
        }

        private static void FillAndDraw(Graphics g, GraphicsPath path, Color fill, Color border, int borderWidth)
        {
            using (path)
            using (SolidBrush brush = new SolidBrush(fill))
            {
                g.FillPath(brush, path);
                if (borderWidth > 0 && border.A != 0)
                {
                    using (Pen pen = new Pen(border, borderWidth))
                    {
                        g.DrawPath(pen, path);
                    }
                }
            }
        }
    }
}

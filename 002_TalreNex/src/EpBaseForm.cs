/*
 * A borderless skinned base window that draws its own title bar: a top panel holds a title label,
 * a one-pixel divider and three right-docked labels that act as minimize, maximize/restore and
 * close buttons. Derived forms put their content in the public mainPanel and switch the buttons
 * and shadow through the Show* and Shadow properties. Pressing on the top panel passes the window
 * handle to a native helper so the window can be dragged. The maximize label's image is chosen
 * again on hover, on leave and on every size change, so it matches the current window state.
 */
#pragma warning disable
using System;
using System.Windows.Forms;
using DSkin;
using DSkin.Forms;
using System.Drawing;
using DSkin.Controls;
using System.ComponentModel;

namespace TalreNex
{
    public class EpBaseForm : DSkinForm
    {
        private bool _showMin = true;

        private bool _showMax = true;

        private bool _showClose = true;

        private bool _showShadow = true;

        private IContainer components = null;

        private DSkinPictureBox pbLine;

        private DSkinPanel panel1;

        private DSkinLabel boxMin;

        private DSkinLabel boxClose;
        public DSkinPanel panTop;

        private DSkinLabel labTitle;
        public DSkinPanel mainPanel;

        public DSkinLabel maxBox;

        public DSkinToolTip dSkinToolTip;

        /// <summary>
        /// labTitle is null until InitializeComponent has created it, so a Text set before that
        /// changes only the base text.
        /// </summary>
        public override string Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                base.Text = value;
                if (labTitle != null)
                {
                    labTitle.Text = value;
                }
            }
        }

        /// <summary>
        /// Each visibility flag is stored and applied to its label at once. MutipleProcess turns
        /// the minimize and maximize buttons off this way.
        /// </summary>
        [Category("控制"), Description("是否显示最小化按钮")]
        public bool ShowMinButton
        {
            get
            {
                return _showMin;
            }
            set
            {
                _showMin = value;
                boxMin.Visible = _showMin;
            }
        }

        [Category("控制"), Description("是否显示最大化按钮")]
        public bool ShowMaxButton
        {
            get
            {
                return _showMax;
            }
            set
            {
                _showMax = value;
                maxBox.Visible = _showMax;
            }
        }

        [Category("控制"), Description("是否显示关闭按钮")]
        public bool ShowCloseButton
        {
            get
            {
                return _showClose;
            }
            set
            {
                _showClose = value;
                boxClose.Visible = _showClose;
            }
        }

        [Category("控制"), Description("是否显示阴影")]
        public bool Shadow
        {
            get
            {
                return _showShadow;
            }
            set
            {
                _showShadow = value;
                base.ShowShadow = _showShadow;
            }
        }

        public EpBaseForm()
        {
            InitializeComponent();
            // Limits maximizing to the primary screen's working area, so the maximized borderless
            // window does not cover the taskbar. The value is read once here and stays the primary
            // screen's area even if the form is on another monitor.
            base.MaximizedBounds = Screen.PrimaryScreen.WorkingArea;
        }

        private void panTop_MouseDown(object sender, MouseEventArgs e)
        {
            // The top panel is the drag surface of this borderless form. Each mouse press passes
            // the form's handle to NativeMethods.MouseToMoveControl.
            NativeMethods.MouseToMoveControl(base.Handle);
        }

        private void maxBox_Click(object sender, EventArgs e)
        {
            // Any state other than Normal, Minimized included, goes to Normal. Only Normal goes to
            // Maximized.
            base.WindowState = ((base.WindowState == FormWindowState.Normal) ? FormWindowState.Maximized : FormWindowState.Normal);
        }

        private void maxBox_MouseHover(object sender, EventArgs e)
        {
            // In Normal state the hover image shows the maximize glyph; otherwise it shows the
            // restore glyph.
            maxBox.BackgroundImage = ((base.WindowState == FormWindowState.Normal) ? Properties.Resources.baseform_max_hover : Properties.Resources.baseform_normal_hover);
        }

        private void maxBox_MouseLeave(object sender, EventArgs e)
        {
            maxBox.BackgroundImage = ((base.WindowState == FormWindowState.Normal) ? Properties.Resources.baseform_max : Properties.Resources.baseform_normal);
        }

        private void EpBaseForm_SizeChanged(object sender, EventArgs e)
        {
            // Runs on every size change, including the one caused by maxBox_Click, so the button
            // switches to the restore image once the window is maximized.
            maxBox.BackgroundImage = ((base.WindowState == FormWindowState.Normal) ? Properties.Resources.baseform_max : Properties.Resources.baseform_normal);
        }

        private void boxMin_Click(object sender, EventArgs e)
        {
            base.WindowState = FormWindowState.Minimized;
        }

        private void boxMin_MouseHover(object sender, EventArgs e)
        {
            boxMin.BackgroundImage = Properties.Resources.baseform_min_hover;
        }

        private void boxMin_MouseLeave(object sender, EventArgs e)
        {
            boxMin.BackgroundImage = Properties.Resources.baseform_min;
        }

        private void boxClose_Click(object sender, EventArgs e)
        {
            base.Close();
        }

        private void boxClose_MouseHover(object sender, EventArgs e)
        {
            boxClose.BackgroundImage = Properties.Resources.baseform_closebox_hover;
        }

        private void boxClose_MouseLeave(object sender, EventArgs e)
        {
            boxClose.BackgroundImage = Properties.Resources.baseform_closebox;
        }

        protected override void Dispose(bool disposing)
        {
            // Disposes only this class's container, which owns the tool tip. A derived form
            // disposes its own components field before calling this.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// panTop docks to the top at 48 px with the 1 px line at its bottom, and mainPanel fills
        /// the rest. panel1 is anchored top-right, so its three 31 px buttons (93 px in all) stay
        /// at the right edge when the form is resized.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EpBaseForm));
            pbLine = new DSkinPictureBox();
            panel1 = new DSkinPanel();
            boxMin = new DSkinLabel();
            maxBox = new DSkinLabel();
            boxClose = new DSkinLabel();
            panTop = new DSkinPanel();
            labTitle = new DSkinLabel();
            mainPanel = new DSkinPanel();
            dSkinToolTip = new DSkinToolTip(components);
            panel1.SuspendLayout();
            panTop.SuspendLayout();
            SuspendLayout();
            pbLine.BackgroundImage = Properties.Resources.line;
            pbLine.Dock = DockStyle.Bottom;
            pbLine.Image = null;
            pbLine.Images = new Image[1];
            pbLine.Location = new Point(0, 47);
            pbLine.Margin = new Padding(0);
            pbLine.Name = "pbLine";
            pbLine.Size = new Size(309, 1);
            pbLine.TabIndex = 0;
            panel1.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
            panel1.BackColor = Color.Transparent;
            panel1.Controls.Add(boxMin);
            panel1.Controls.Add(maxBox);
            panel1.Controls.Add(boxClose);
            panel1.Location = new Point(209, 11);
            panel1.Name = "panel1";
            panel1.RightBottom = (Image)resources.GetObject("panel1.RightBottom");
            panel1.RightToLeft = RightToLeft.Yes;
            panel1.Size = new Size(93, 25);
            panel1.TabIndex = 4;
            boxMin.BackgroundImage = Properties.Resources.baseform_min;
            boxMin.BackgroundImageLayout = ImageLayout.Center;
            boxMin.Cursor = Cursors.Hand;
            boxMin.Dock = DockStyle.Right;
            boxMin.Font = new Font("微软雅黑", 9f, FontStyle.Regular, GraphicsUnit.Point, 134);
            boxMin.Location = new Point(0, 0);
            boxMin.Margin = new Padding(10, 5, 10, 5);
            boxMin.Name = "boxMin";
            boxMin.Size = new Size(31, 25);
            boxMin.TabIndex = 0;
            dSkinToolTip.SetToolTip(boxMin, "最小化");
            boxMin.Click += new EventHandler(boxMin_Click);
            boxMin.MouseLeave += new EventHandler(boxMin_MouseLeave);
            boxMin.MouseHover += new EventHandler(boxMin_MouseHover);
            maxBox.BackgroundImage = Properties.Resources.baseform_max;
            maxBox.BackgroundImageLayout = ImageLayout.Center;
            maxBox.Cursor = Cursors.Hand;
            maxBox.Dock = DockStyle.Right;
            maxBox.Font = new Font("微软雅黑", 9f, FontStyle.Regular, GraphicsUnit.Point, 134);
            maxBox.Location = new Point(31, 0);
            maxBox.Margin = new Padding(10, 5, 10, 5);
            maxBox.Name = "maxBox";
            maxBox.Size = new Size(31, 25);
            maxBox.TabIndex = 1;
            maxBox.Click += new EventHandler(maxBox_Click);
            maxBox.MouseLeave += new EventHandler(maxBox_MouseLeave);
            maxBox.MouseHover += new EventHandler(maxBox_MouseHover);
            boxClose.BackgroundImage = Properties.Resources.baseform_closebox;
            boxClose.BackgroundImageLayout = ImageLayout.Center;
            boxClose.Cursor = Cursors.Hand;
            boxClose.Dock = DockStyle.Right;
            boxClose.Font = new Font("微软雅黑", 9f, FontStyle.Regular, GraphicsUnit.Point, 134);
            boxClose.Location = new Point(62, 0);
            boxClose.Margin = new Padding(10, 5, 10, 5);
            boxClose.Name = "boxClose";
            boxClose.Size = new Size(31, 25);
            boxClose.TabIndex = 2;
            boxClose.Click += new EventHandler(boxClose_Click);
            boxClose.MouseLeave += new EventHandler(boxClose_MouseLeave);
            boxClose.MouseHover += new EventHandler(boxClose_MouseHover);
            panTop.BackColor = Color.Transparent;
            panTop.Controls.Add(labTitle);
            panTop.Controls.Add(pbLine);
            panTop.Controls.Add(panel1);
            panTop.Dock = DockStyle.Top;
            panTop.Location = new Point(0, 0);
            panTop.Margin = new Padding(0);
            panTop.Name = "dSkinPanel1";
            panTop.RightBottom = (Image)resources.GetObject("dSkinPanel1.RightBottom");
            panTop.Size = new Size(309, 48);
            panTop.TabIndex = 5;
            panTop.MouseDown += new MouseEventHandler(panTop_MouseDown);
            labTitle.Font = new Font("微软雅黑", 16f, FontStyle.Regular, GraphicsUnit.Pixel);
            labTitle.ForeColor = Color.FromArgb(51, 51, 51);
            labTitle.Location = new Point(14, 13);
            labTitle.Name = "labTitle";
            labTitle.Size = new Size(103, 24);
            labTitle.TabIndex = 5;
            labTitle.Text = "alvorioCbg";
            mainPanel.BackColor = Color.Transparent;
            mainPanel.Dock = DockStyle.Fill;
            mainPanel.Location = new Point(0, 48);
            mainPanel.Margin = new Padding(0);
            mainPanel.Name = "mainPanel";
            mainPanel.RightBottom = (Image)resources.GetObject("mainPanel.RightBottom");
            mainPanel.Size = new Size(309, 138);
            mainPanel.TabIndex = 6;
            mainPanel.Text = "dSkinPanel2";
            dSkinToolTip.AutoPopDelay = 5000;
            dSkinToolTip.ImageSize = new Size(24, 24);
            dSkinToolTip.InitialDelay = 500;
            dSkinToolTip.OwnerDraw = true;
            dSkinToolTip.ReshowDelay = 800;
            dSkinToolTip.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
            AutoScaleMode = AutoScaleMode.None;
            BackColor = Color.White;
            BorderColor = Color.Gainsboro;
            CaptionColor = Color.FromArgb(51, 51, 51);
            CaptionFont = new Font("微软雅黑", 16f, FontStyle.Regular, GraphicsUnit.Pixel);
            CaptionHeight = 4;
            CaptionOffset = new Point(8, 9);
            CaptionShowMode = DSkin.TextShowModes.Text;
            ClientSize = new Size(309, 186);
            CloseBox.Size = new Size(45, 45);
            ControlBox = false;
            base.Controls.Add(mainPanel);
            base.Controls.Add(panTop);
            DrawIcon = false;
            EnableAnimation = false;
            Font = new Font("微软雅黑", 9f, FontStyle.Regular, GraphicsUnit.Point, 134);
            ForeColor = Color.FromArgb(51, 51, 51);
            FormBorderStyle = FormBorderStyle.None;
            HaloSize = 0;
            Margin = new Padding(3, 4, 3, 4);
            MinimumSize = new Size(309, 186);
            Name = "alvorioCbg";
            Padding = new Padding(-4);
            Radius = 5;
            ShadowColor = Color.FromArgb(224, 224, 224);
            ShadowWidth = 10;
            ShowIcon = false;
            ShowInTaskbar = false;
            ShowShadow = true;
            base.Text = "alvorioCbg";
            SizeChanged += new EventHandler(EpBaseForm_SizeChanged);
            panel1.ResumeLayout(false);
            panel1.PerformLayout();
            panTop.ResumeLayout(false);
            panTop.PerformLayout();
            ResumeLayout(false);
        }
    }
}

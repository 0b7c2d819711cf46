/*
 * A borderless, fixed-size progress dialog whose write-only properties push a title, a status
 * line, an optional batch line and the bar's range and value into its controls, then repaint.
 * Setting CurrentValue also activates the form and pumps pending messages, so the bar can repaint
 * while its caller keeps the UI thread busy. The small close label closes the form, and pressing
 * the top panel passes the window handle to NativeMethods.MouseToMoveControl.
 */
using System;
using System.Windows.Forms;
using DSkin;
using DSkin.Forms;

namespace GarteRel
{
    public class frmProcess : DSkinForm
    {
        private System.ComponentModel.IContainer components;
        private DSkin.Controls.DSkinLabel lblStatus;
        public DSkin.Controls.DSkinProgressBar progressBar1;
        private DSkin.Controls.DSkinLabel closeBox;
        private DSkin.Controls.DSkinLabel lblTitle;
        private DSkin.Controls.DSkinHtmlLabel lblBatchInfo;
        private DSkin.Controls.DSkinPanel pnlTop;

        public frmProcess()
        {
            this.InitializeComponent();
        }

        public string Title
        {
            set
            {
                this.lblTitle.Text = value;
                base.Invalidate();
            }
        }

        public string Message
        {
            set
            {
                this.lblStatus.Text = value;
                base.Invalidate();
            }
        }

        public string BatchMessage
        {
            set
            {
                // Null or empty text is ignored, which leaves the previous batch line and its
                // visibility as they were.
                if (!string.IsNullOrEmpty(value))
                {
                    if (!this.lblBatchInfo.Visible)
                    {
                        this.lblBatchInfo.Visible = true;
                    }
                    this.lblBatchInfo.Text = value;
                    base.Invalidate();
                }
            }
        }

        public int Minimum
        {
            set
            {
                this.progressBar1.Minimum = value;
                this.progressBar1.Invalidate();
            }
        }

        public int Maximum
        {
            set
            {
                this.progressBar1.Maximum = value;
                this.progressBar1.Invalidate();
            }
        }

        public int CurrentValue
        {
            set
            {
                // Activate and DoEvents let the form come forward and repaint during a long
                // synchronous loop on the same thread.
                this.progressBar1.Value = value;
                base.Invalidate();
                base.Activate();
                Application.DoEvents();
            }
        }

        public bool IsShowCloseBox
        {
            set
            {
                this.closeBox.Visible = value;
            }
        }

        public ProgressBarStyle Style
        {
            set
            {
                this.progressBar1.Invalidate();
            }
        }

        private void closeBox_Click(object sender, EventArgs e)
        {
            base.Close();
        }

        private void pnlTop_MouseDown(object sender, MouseEventArgs e)
        {
            NativeMethods.MouseToMoveControl(base.Handle);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Controls sit at fixed pixel positions in a 530x220 client area with AutoScaleMode set to
        /// None, so the layout does not scale with system DPI.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmProcess));
            this.lblStatus = new DSkin.Controls.DSkinLabel();
            this.progressBar1 = new DSkin.Controls.DSkinProgressBar();
            this.closeBox = new DSkin.Controls.DSkinLabel();
            this.lblTitle = new DSkin.Controls.DSkinLabel();
            this.lblBatchInfo = new DSkin.Controls.DSkinHtmlLabel();
            this.pnlTop = new DSkin.Controls.DSkinPanel();
            base.SuspendLayout();
            this.lblStatus.AutoEllipsis = true;
            this.lblStatus.AutoSize = false;
            this.lblStatus.Font = new System.Drawing.Font("Microsoft YaHei UI", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.lblStatus.ForeColor = System.Drawing.Color.FromArgb(133, 133, 133);
            this.lblStatus.Location = new System.Drawing.Point(39, 93);
            this.lblStatus.Margin = new System.Windows.Forms.Padding(0);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(450, 20);
            this.lblStatus.TabIndex = 1;
            this.lblStatus.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.progressBar1.AutoSize = false;
            this.progressBar1.BackColor = System.Drawing.Color.FromArgb(234, 242, 250);
            this.progressBar1.Borders.AllWidth = 0;
            this.progressBar1.Borders.BottomWidth = 0;
            this.progressBar1.Borders.LeftWidth = 0;
            this.progressBar1.Borders.RightWidth = 0;
            this.progressBar1.Borders.TopWidth = 0;
            this.progressBar1.DuiBackgroundRender.BorderColor = System.Drawing.Color.WhiteSmoke;
            this.progressBar1.DuiBackgroundRender.Radius = 3;
            this.progressBar1.DuiBackgroundRender.RenderBorders = true;
            this.progressBar1.Font = new System.Drawing.Font("Microsoft YaHei UI", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.progressBar1.ForeColors = new System.Drawing.Color[] {
        System.Drawing.Color.Empty,
        System.Drawing.Color.Empty,
        System.Drawing.Color.Empty};
            this.progressBar1.ForeColorsAngle = 360F;
            this.progressBar1.ForeImage = global::GarteRel.Properties.Resources.processBg;
            this.progressBar1.Location = new System.Drawing.Point(39, 120);
            this.progressBar1.Margin = new System.Windows.Forms.Padding(0);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(450, 6);
            this.progressBar1.TabIndex = 20;
            this.progressBar1.Text = "dSkinProgressBar1";
            this.progressBar1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.progressBar1.TextEffect = DSkin.DirectUI.TextEffects.ShadowText;
            this.closeBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.closeBox.BackgroundImage = global::GarteRel.Properties.Resources.processClose;
            this.closeBox.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.closeBox.Cursor = System.Windows.Forms.Cursors.Hand;
            this.closeBox.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.closeBox.Location = new System.Drawing.Point(485, 15);
            this.closeBox.Margin = new System.Windows.Forms.Padding(0);
            this.closeBox.Name = "closeBox";
            this.closeBox.Size = new System.Drawing.Size(15, 15);
            this.closeBox.TabIndex = 22;
            this.closeBox.Click += new System.EventHandler(this.closeBox_Click);
            this.lblTitle.AutoEllipsis = true;
            this.lblTitle.AutoSize = false;
            this.lblTitle.Font = new System.Drawing.Font("Microsoft YaHei UI", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.lblTitle.ForeColor = System.Drawing.Color.White;
            this.lblTitle.Location = new System.Drawing.Point(38, 20);
            this.lblTitle.Margin = new System.Windows.Forms.Padding(0);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(440, 24);
            this.lblTitle.TabIndex = 23;
            this.lblTitle.Text = "dSkinLabel1";
            this.lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblBatchInfo.AutoSize = false;
            this.lblBatchInfo.BaseStylesheet = null;
            this.lblBatchInfo.Location = new System.Drawing.Point(39, 133);
            this.lblBatchInfo.Name = "lblBatchInfo";
            this.lblBatchInfo.Size = new System.Drawing.Size(450, 20);
            this.lblBatchInfo.TabIndex = 25;
            this.lblBatchInfo.Text = null;
            this.pnlTop.BackColor = System.Drawing.Color.Transparent;
            this.pnlTop.BackgroundImage = global::GarteRel.Properties.Resources.processTopBg;
            this.pnlTop.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.pnlTop.DuiBackgroundRender.Radius = 4;
            this.pnlTop.Location = new System.Drawing.Point(20, 4);
            this.pnlTop.Margin = new System.Windows.Forms.Padding(0);
            this.pnlTop.Name = "pnlTop";
            this.pnlTop.RightBottom = ((System.Drawing.Image)(resources.GetObject("pnlTop.RightBottom")));
            this.pnlTop.Size = new System.Drawing.Size(491, 53);
            this.pnlTop.TabIndex = 26;
            this.pnlTop.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pnlTop_MouseDown);
            base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Transparent;
            this.BackgroundImage = global::GarteRel.Properties.Resources.processFrmBg;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            base.CanResize = false;
            base.CaptionHeight = 4;
            base.CaptionShowMode = DSkin.TextShowModes.None;
            base.ClientSize = new System.Drawing.Size(530, 220);
            base.CloseBox.Size = new System.Drawing.Size(45, 45);
            base.Controls.Add(this.lblTitle);
            base.Controls.Add(this.closeBox);
            base.Controls.Add(this.lblStatus);
            base.Controls.Add(this.progressBar1);
            base.Controls.Add(this.lblBatchInfo);
            base.Controls.Add(this.pnlTop);
            base.DoubleClickMaximized = false;
            base.DuiBackgroundRender.BorderWidth = 0;
            base.EnableAnimation = false;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "frmProcess";
            base.Padding = new System.Windows.Forms.Padding(0);
            base.Radius = 4;
            base.ShadowColor = System.Drawing.Color.Empty;
            base.ShowInTaskbar = false;
            base.ShowSystemButtons = false;
            base.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "";
            base.ResumeLayout(false);
            base.PerformLayout();
        }
    }
}

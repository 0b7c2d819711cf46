/*
 * A skinned message dialog whose constructor takes message text and a numeric type from 0 to 6.
 * The type picks the icon, decides which of the OK, No and Cancel buttons stay visible, sets their
 * DialogResult values and centres the visible buttons in the bottom panel. The close label and the
 * draggable top panel stand in for a normal caption bar, which this form hides.
 */
using bJOwYkNCC03uOUu1PF;
using DSkin;
using DSkin.Controls;
using DSkin.Forms;
using oeqbcWGAV8QMEgjT8t;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TalreNex.Controls;
using TalreNex.Properties;

namespace TalreNex
{
	public class MessageForm : DSkinForm
	{
		/// <summary>
		/// Type code from the constructor; a value outside 0–6 matches no branch, so all three
		/// buttons stay visible at their designer positions with DialogResult None and no icon.
		/// </summary>
		private int nstype;

		private IContainer components;

		private DSkinLabel lblMessage;

		private DSkinPictureBox picIcon;

		private DSkinToolTip toolTip;

		private DSkinPanel panBottom;

		private BlueButton btnOk;

		private WhiteGrayButton btnNo;

		private WhiteGrayButton btnCancel;

		public DSkinPanel panTop;

		private DSkinLabel lblTitle;

		private DSkinPictureBox picLine;

		private DSkinPanel panClose;

		private DSkinLabel lblClose;

		public MessageForm()
		{
			KU8Xd0YMQlQgZXZe64.eaQDQjozMR4ei();
			InitializeComponent();
		}

		public MessageForm(string msg, int type, Exception ex = null)
		{
			KU8Xd0YMQlQgZXZe64.eaQDQjozMR4ei();
			// Must run before the layout code below, which reads the 500-pixel bottom panel width
			// and 60-pixel button widths set there.
			InitializeComponent();
			nstype = type;
			lblMessage.Text = msg;
			toolTip.SetToolTip(lblMessage, msg);
			// Types 0–3 show only OK, centred: 500/2 - 60/2 = 220.
			if (nstype == 0 || nstype == 1 || nstype == 2 || nstype == 3)
			{
				btnNo.Visible = false;
				btnCancel.Visible = false;
				if (nstype == 0)
				{
					picIcon.Image = global::TalreNex.Properties.Resources.msgOK;
				}
				if (nstype == 1)
				{
					picIcon.Image = global::TalreNex.Properties.Resources.msgError;
				}
				else if (nstype == 2)
				{
					picIcon.Image = global::TalreNex.Properties.Resources.msgWarn;
				}
				else if (nstype == 3)
				{
					picIcon.Image = global::TalreNex.Properties.Resources.msgInformation;
				}
				btnOk.Text = JWlixjXIB0rwZ0fiVT.n9WxHbYmdp(434);
				btnOk.DialogResult = DialogResult.OK;
				btnOk.Location = new Point(panBottom.Width / 2 - btnOk.Width / 2, btnOk.Location.Y);
			}
			else if (nstype == 4 || nstype == 5)
			{
				btnCancel.Visible = false;
				picIcon.Image = global::TalreNex.Properties.Resources.msgQuestion;
				if (nstype == 4)
				{
					btnOk.Text = JWlixjXIB0rwZ0fiVT.n9WxHbYmdp(442);
					btnOk.DialogResult = DialogResult.Yes;
					btnNo.Text = JWlixjXIB0rwZ0fiVT.n9WxHbYmdp(448);
				}
				else if (nstype == 5)
				{
					btnOk.Text = JWlixjXIB0rwZ0fiVT.n9WxHbYmdp(434);
					btnOk.DialogResult = DialogResult.OK;
					btnNo.Text = JWlixjXIB0rwZ0fiVT.n9WxHbYmdp(454);
				}
				// Two buttons with a 10-pixel gap, centred as a group: (500-60-60-10)/2 = 185 for
				// OK, then No at 185+60+10 = 255.
				btnOk.Location = new Point((panBottom.Width - btnOk.Width - btnNo.Width - 10) / 2, btnOk.Location.Y);
				btnNo.Location = new Point(btnOk.Location.X + btnOk.Width + 10, btnOk.Location.Y);
				// No returns Cancel for both types 4 and 5.
				btnNo.DialogResult = DialogResult.Cancel;
			}
			else if (nstype == 6)
			{
				picIcon.Image = global::TalreNex.Properties.Resources.msgQuestion;
				btnOk.Text = JWlixjXIB0rwZ0fiVT.n9WxHbYmdp(442);
				btnNo.Text = JWlixjXIB0rwZ0fiVT.n9WxHbYmdp(448);
				btnCancel.Text = JWlixjXIB0rwZ0fiVT.n9WxHbYmdp(454);
				// Three buttons with two 10-pixel gaps: (500-180-20)/2 = 150, so No lands at 220
				// and Cancel at 290.
				btnOk.Location = new Point((panBottom.Width - btnOk.Width - btnNo.Width - btnCancel.Width - 20) / 2, btnOk.Location.Y);
				btnOk.DialogResult = DialogResult.Yes;
				btnNo.Location = new Point(btnOk.Location.X + btnOk.Width + 10, btnOk.Location.Y);
				btnNo.DialogResult = DialogResult.No;
				btnCancel.Location = new Point(btnNo.Location.X + btnNo.Width + 10, btnOk.Location.Y);
				btnCancel.DialogResult = DialogResult.Cancel;
			}
		}

		private void lblClose_MouseEnter(object e, EventArgs m)
		{
			lblClose.BackgroundImage = global::TalreNex.Properties.Resources.msgBoxclose_hover;
		}

		private void lblClose_MouseLeave(object e, EventArgs m)
		{
			lblClose.BackgroundImage = global::TalreNex.Properties.Resources.msgBoxclose;
		}

		private void lblClose_Click(object e, EventArgs m)
		{
			// Closes without setting a DialogResult; a form shown with ShowDialog then reports
			// Cancel.
			Close();
		}

		private void panTop_MouseDown(object e, MouseEventArgs m)
		{
			// Lets the user drag the window by the top panel.
			NativeMethods.MouseToMoveControl(base.Handle);
		}

		protected override void Dispose(bool disposing)
		{
			// The container owns the tooltip, so disposing it releases that too.
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			components = new Container();
			ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(MessageForm));
			lblMessage = new DSkinLabel();
			picIcon = new DSkinPictureBox();
			toolTip = new DSkinToolTip(components);
			panBottom = new DSkinPanel();
			btnCancel = new WhiteGrayButton();
			btnOk = new BlueButton();
			btnNo = new WhiteGrayButton();
			panTop = new DSkinPanel();
			lblTitle = new DSkinLabel();
			picLine = new DSkinPictureBox();
			panClose = new DSkinPanel();
			lblClose = new DSkinLabel();
			panBottom.SuspendLayout();
			panTop.SuspendLayout();
			panClose.SuspendLayout();
			SuspendLayout();
			lblMessage.AutoEllipsis = true;
			lblMessage.AutoSize = false;
			lblMessage.Font = new Font(JWlixjXIB0rwZ0fiVT.n9WxHbYmdp(216), 16f, FontStyle.Regular, GraphicsUnit.Pixel);
			lblMessage.ForeColor = Color.FromArgb(92, 92, 92);
			lblMessage.Location = new Point(145, 69);
			lblMessage.Margin = new Padding(0);
			lblMessage.Name = JWlixjXIB0rwZ0fiVT.n9WxHbYmdp(462);
			lblMessage.Size = new Size(300, 110);
			lblMessage.TabIndex = 64;
			lblMessage.TextAlign = ContentAlignment.MiddleLeft;
			picIcon.BackgroundImageLayout = ImageLayout.Center;
			picIcon.Image = null;
			picIcon.Images = null;
			picIcon.Location = new Point(55, 85);
			picIcon.Name = JWlixjXIB0rwZ0fiVT.n9WxHbYmdp(480);
			picIcon.Size = new Size(74, 74);
			picIcon.TabIndex = 63;
			toolTip.AutoPopDelay = 5000;
			toolTip.InitialDelay = 500;
			toolTip.OwnerDraw = true;
			toolTip.ReshowDelay = 800;
			toolTip.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
			panBottom.BackColor = Color.WhiteSmoke;
			panBottom.Controls.Add(btnCancel);
			panBottom.Controls.Add(btnOk);
			panBottom.Controls.Add(btnNo);
			panBottom.Dock = DockStyle.Bottom;
			panBottom.Location = new Point(0, 206);
			panBottom.Margin = new Padding(0);
			panBottom.Name = JWlixjXIB0rwZ0fiVT.n9WxHbYmdp(496);
			panBottom.RightBottom = (Image)componentResourceManager.GetObject(JWlixjXIB0rwZ0fiVT.n9WxHbYmdp(522));
			panBottom.Size = new Size(500, 48);
			panBottom.TabIndex = 65;
			btnCancel.AutoSize = false;
			btnCancel.ButtonBorderWidth = 1;
			btnCancel.Cursor = Cursors.Hand;
			btnCancel.DialogResult = DialogResult.None;
			btnCancel.DuiBackgroundRender.BorderColor = Color.FromArgb(214, 214, 214);
			btnCancel.DuiBackgroundRender.Radius = 4;
			btnCancel.DuiBackgroundRender.RenderBorders = true;
			btnCancel.Font = new Font(JWlixjXIB0rwZ0fiVT.n9WxHbYmdp(216), 14f, FontStyle.Regular, GraphicsUnit.Pixel);
			btnCancel.ForeColor = Color.FromArgb(92, 92, 92);
			btnCancel.HoverColor = Color.White;
			btnCancel.HoverImage = null;
			btnCancel.Location = new Point(334, 8);
			btnCancel.Margin = new Padding(0);
			btnCancel.Name = JWlixjXIB0rwZ0fiVT.n9WxHbYmdp(572);
			btnCancel.NormalImage = null;
			btnCancel.PressColor = Color.White;
			btnCancel.PressedImage = null;
			btnCancel.Radius = 4;
			btnCancel.ShowButtonBorder = true;
			btnCancel.Size = new Size(60, 32);
			btnCancel.TabIndex = 1;
			btnCancel.TextAlign = ContentAlignment.MiddleCenter;
			btnCancel.TextInnerPadding = new Padding(13, 6, 13, 5);
			btnCancel.TextPadding = 0;
			btnCancel.TextRenderMode = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
			btnOk.AutoSize = false;
			btnOk.BaseColor = Color.FromArgb(46, 108, 249);
			btnOk.ButtonBorderWidth = 1;
			btnOk.Cursor = Cursors.Hand;
			btnOk.DialogResult = DialogResult.None;
			btnOk.DuiBackgroundRender.BorderColor = Color.FromArgb(46, 108, 249);
			btnOk.DuiBackgroundRender.Radius = 4;
			btnOk.DuiBackgroundRender.RenderBorders = true;
			btnOk.Font = new Font(JWlixjXIB0rwZ0fiVT.n9WxHbYmdp(216), 14f, FontStyle.Regular, GraphicsUnit.Pixel);
			btnOk.ForeColor = Color.White;
			btnOk.HoverColor = Color.FromArgb(72, 128, 255);
			btnOk.HoverImage = null;
			btnOk.Location = new Point(193, 8);
			btnOk.Margin = new Padding(0);
			btnOk.Name = JWlixjXIB0rwZ0fiVT.n9WxHbYmdp(584);
			btnOk.NormalImage = null;
			btnOk.PressColor = Color.FromArgb(72, 128, 255);
			btnOk.PressedImage = null;
			btnOk.Radius = 4;
			btnOk.ShowButtonBorder = true;
			btnOk.Size = new Size(60, 32);
			btnOk.TabIndex = 0;
			btnOk.TextAlign = ContentAlignment.MiddleCenter;
			btnOk.TextInnerPadding = new Padding(13, 6, 13, 5);
			btnOk.TextPadding = 0;
			btnOk.TextRenderMode = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
			btnNo.AutoSize = false;
			btnNo.ButtonBorderWidth = 1;
			btnNo.Cursor = Cursors.Hand;
			btnNo.DialogResult = DialogResult.None;
			btnNo.DuiBackgroundRender.BorderColor = Color.FromArgb(214, 214, 214);
			btnNo.DuiBackgroundRender.Radius = 4;
			btnNo.DuiBackgroundRender.RenderBorders = true;
			btnNo.Font = new Font(JWlixjXIB0rwZ0fiVT.n9WxHbYmdp(216), 14f, FontStyle.Regular, GraphicsUnit.Pixel);
			btnNo.ForeColor = Color.FromArgb(92, 92, 92);
			btnNo.HoverColor = Color.White;
			btnNo.HoverImage = null;
			btnNo.Location = new Point(262, 8);
			btnNo.Margin = new Padding(0);
			btnNo.Name = JWlixjXIB0rwZ0fiVT.n9WxHbYmdp(596);
			btnNo.NormalImage = null;
			btnNo.PressColor = Color.White;
			btnNo.PressedImage = null;
			btnNo.Radius = 4;
			btnNo.ShowButtonBorder = true;
			btnNo.Size = new Size(60, 32);
			btnNo.TabIndex = 0;
			btnNo.TextAlign = ContentAlignment.MiddleCenter;
			btnNo.TextInnerPadding = new Padding(13, 6, 13, 5);
			btnNo.TextPadding = 0;
			btnNo.TextRenderMode = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
			panTop.BackColor = Color.Transparent;
			panTop.Borders.BottomColor = Color.FromArgb(235, 235, 235);
			panTop.Controls.Add(lblTitle);
			panTop.Controls.Add(picLine);
			panTop.Controls.Add(panClose);
			panTop.Location = new Point(0, 0);
			panTop.Margin = new Padding(0);
			panTop.Name = JWlixjXIB0rwZ0fiVT.n9WxHbYmdp(160);
			panTop.RightBottom = (Image)componentResourceManager.GetObject(JWlixjXIB0rwZ0fiVT.n9WxHbYmdp(176));
			panTop.Size = new Size(500, 48);
			panTop.TabIndex = 66;
			panTop.MouseDown += panTop_MouseDown;
			lblTitle.Font = new Font(JWlixjXIB0rwZ0fiVT.n9WxHbYmdp(216), 16f, FontStyle.Regular, GraphicsUnit.Pixel);
			lblTitle.ForeColor = Color.FromArgb(51, 51, 51);
			lblTitle.Location = new Point(14, 13);
			lblTitle.Name = JWlixjXIB0rwZ0fiVT.n9WxHbYmdp(228);
			lblTitle.Size = new Size(39, 24);
			lblTitle.TabIndex = 5;
			lblTitle.Text = JWlixjXIB0rwZ0fiVT.n9WxHbYmdp(608);
			picLine.Dock = DockStyle.Bottom;
			picLine.Image = null;
			picLine.Images = new Image[1];
			picLine.Location = new Point(0, 47);
			picLine.Name = JWlixjXIB0rwZ0fiVT.n9WxHbYmdp(0);
			picLine.Size = new Size(500, 1);
			picLine.TabIndex = 0;
			panClose.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
			panClose.BackColor = Color.Transparent;
			panClose.Controls.Add(lblClose);
			panClose.Location = new Point(400, 11);
			panClose.Name = JWlixjXIB0rwZ0fiVT.n9WxHbYmdp(18);
			panClose.RightBottom = (Image)componentResourceManager.GetObject(JWlixjXIB0rwZ0fiVT.n9WxHbYmdp(42));
			panClose.RightToLeft = RightToLeft.Yes;
			panClose.Size = new Size(93, 25);
			panClose.TabIndex = 4;
			lblClose.BackgroundImage = global::TalreNex.Properties.Resources.msgBoxclose;
			lblClose.BackgroundImageLayout = ImageLayout.Center;
			lblClose.Cursor = Cursors.Hand;
			lblClose.Dock = DockStyle.Right;
			lblClose.Font = new Font(JWlixjXIB0rwZ0fiVT.n9WxHbYmdp(90), 9f, FontStyle.Regular, GraphicsUnit.Point, 134);
			lblClose.Location = new Point(62, 0);
			lblClose.Margin = new Padding(10, 5, 10, 5);
			lblClose.Name = JWlixjXIB0rwZ0fiVT.n9WxHbYmdp(140);
			lblClose.Size = new Size(31, 25);
			lblClose.TabIndex = 2;
			lblClose.Click += lblClose_Click;
			lblClose.MouseEnter += lblClose_MouseEnter;
			lblClose.MouseLeave += lblClose_MouseLeave;
			base.AllowDrop = false;
			base.AutoScaleMode = AutoScaleMode.None;
			BackColor = Color.White;
			base.BorderWidth = 0;
			base.CanResize = false;
			base.CaptionFont = new Font(JWlixjXIB0rwZ0fiVT.n9WxHbYmdp(216), 16f, FontStyle.Regular, GraphicsUnit.Pixel);
			base.CaptionHeight = 64;
			base.CaptionOffset = new Point(12, 6);
			base.ClientSize = new Size(500, 254);
			base.CloseBox.Size = new Size(10, 10);
			base.Controls.Add(panTop);
			base.Controls.Add(panBottom);
			base.Controls.Add(lblMessage);
			base.Controls.Add(picIcon);
			base.DoubleClickMaximized = false;
			base.DrawIcon = false;
			base.EnableAnimation = false;
			ForeColor = Color.Black;
			base.MaximizeBox = false;
			base.MinimizeBox = false;
			base.Name = JWlixjXIB0rwZ0fiVT.n9WxHbYmdp(616);
			base.Padding = new Padding(-4);
			base.Radius = 5;
			base.ShadowColor = Color.FromArgb(224, 224, 224);
			base.ShowIcon = false;
			base.ShowInTaskbar = false;
			base.ShowShadow = true;
			base.ShowSystemButtons = false;
			base.Text = "";
			panBottom.ResumeLayout(false);
			panTop.ResumeLayout(false);
			panTop.PerformLayout();
			panClose.ResumeLayout(false);
			panClose.PerformLayout();
			ResumeLayout(false);
		}
	}
}

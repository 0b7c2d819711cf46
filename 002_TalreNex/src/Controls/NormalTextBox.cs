/*
 * Wraps a DSkin text box in a white rounded frame and draws placeholder text over it with a
 * separate label. On load the label is attached to the inner box and shown only while the box's
 * text is empty; every later TextChanged checks this again. Text and PasswordChar read and write
 * the inner box directly.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DSkin.Controls;
using DSkin.DirectUI;

namespace TalreNex.Controls
{
	public class NormalTextBox : DSkinUserControl
	{
		/// <summary>
		/// Placeholder label, docked to fill the text box it is added to, so it covers the typing
		/// area while visible.
		/// </summary>
		private DuiLabel duiLabelWate = new DuiLabel
		{
			Dock = DockStyle.Fill,
			ForeColor = Color.FromArgb(214, 214, 214),
			Font = new Font("微软雅黑", 14f, FontStyle.Regular, GraphicsUnit.Pixel),
			Text = "水印文字",
			TextAlign = ContentAlignment.MiddleLeft,
			TextRenderMode = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit,
			Virtualization = false
		};

		private IContainer components = null;

		private DSkinBaseControl dSkinBaseControl1;

		private DuiTextBox duiTextBox;

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[Description("水印文字")]
		public string WateText
		{
			get
			{
				return duiLabelWate.Text;
			}
			set
			{
				duiLabelWate.Text = value;
			}
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			duiTextBox.Controls.Add(duiLabelWate);
			// Visibility is set once here because any text assigned before load raised no
			// TextChanged to this handler.
			duiLabelWate.Visible = duiTextBox.Text == "";
			duiTextBox.TextChanged += DuiTextBox_TextChanged;
		}

		private void DuiTextBox_TextChanged(object sender, EventArgs e)
		{
			duiLabelWate.Visible = duiTextBox.Text == "";
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[Description("文本框内容")]
		public string Text
		{
			get
			{
				return duiTextBox.Text;
			}
			set
			{
				duiTextBox.Text = value;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[Description("密码显示")]
		public char PasswordChar
		{
			get
			{
				return duiTextBox.PasswordChar;
			}
			set
			{
				duiTextBox.PasswordChar = value;
			}
		}

		public NormalTextBox()
		{
			InitializeComponent();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The box at (8,4), sized 534x22, leaves an 8-pixel side margin inside the 550x32 frame,
		/// and its four-side anchor keeps those margins on resize.
		/// </summary>
		private void InitializeComponent()
		{
			dSkinBaseControl1 = new DSkinBaseControl();
			duiTextBox = new DuiTextBox();
			base.SuspendLayout();
			dSkinBaseControl1.BackColor = Color.White;
			dSkinBaseControl1.Borders.AllColor = Color.Transparent;
			dSkinBaseControl1.Borders.BottomColor = Color.Transparent;
			dSkinBaseControl1.Borders.LeftColor = Color.Transparent;
			dSkinBaseControl1.Borders.RightColor = Color.Transparent;
			dSkinBaseControl1.Borders.TopColor = Color.Transparent;
			dSkinBaseControl1.Dock = DockStyle.Fill;
			dSkinBaseControl1.DuiBackgroundRender.BorderColor = Color.FromArgb(214, 214, 214);
			dSkinBaseControl1.DuiBackgroundRender.Radius = 4;
			dSkinBaseControl1.DuiBackgroundRender.RenderBorders = true;
			dSkinBaseControl1.DUIControls.Add(duiTextBox);
			dSkinBaseControl1.Location = new Point(0, 0);
			dSkinBaseControl1.Margin = new Padding(0);
			dSkinBaseControl1.Name = "dSkinBaseControl1";
			dSkinBaseControl1.Size = new Size(550, 32);
			dSkinBaseControl1.TabIndex = 0;
			dSkinBaseControl1.Text = "dSkinBaseControl1";
			duiTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			duiTextBox.AutoSize = false;
			duiTextBox.BackColor = Color.Empty;
			duiTextBox.Controls.Add(duiTextBox.InnerScrollBar);
			duiTextBox.Cursor = Cursors.IBeam;
			duiTextBox.FocusedBorderColor = Color.Empty;
			duiTextBox.Font = new Font("微软雅黑", 14f, FontStyle.Regular, GraphicsUnit.Pixel);
			duiTextBox.ForeColor = Color.FromArgb(92, 92, 92);
			duiTextBox.Location = new Point(8, 4);
			duiTextBox.Name = "duiTextBox";
			duiTextBox.Size = new Size(534, 22);
			duiTextBox.TextRenderMode = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
			duiTextBox.WaterFont = new Font(DefaultFont.FontFamily, 9f, FontStyle.Regular, GraphicsUnit.Point, (byte)134);
			duiTextBox.WaterText = "";
			duiTextBox.WaterTextOffset = new Point(0, 0);
			base.AutoScaleMode = AutoScaleMode.None;
			BackColor = Color.White;
			base.Controls.Add(dSkinBaseControl1);
			base.Margin = new Padding(0);
			base.Name = "NormalTextBox";
			base.Size = new Size(550, 32);
			base.ResumeLayout(false);
		}
	}
}

/*
 * Provides a search box made of a rounded frame holding a DSkin text box, a placeholder label and
 * a clickable search icon. On load it wires hover images on the icon and re-raises icon clicks as
 * SearchClick. It also shows the placeholder only while the text box is empty. Text reads and
 * writes the inner text box.
 */
using DSkin.Controls;
using DSkin.DirectUI;
using TalreNex.Properties;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace TalreNex.Controls
{
	public class UserSearch : DSkinUserControl
	{
		private DuiLabel duiLabelWate = new DuiLabel
		{
			Dock = DockStyle.Fill,
			ForeColor = Color.FromArgb(214, 214, 214),
			Font = new Font("微软雅黑", 14f, FontStyle.Regular, GraphicsUnit.Pixel),
			Text = "搜索关键词",
			TextRenderMode = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit,
			Virtualization = false
		};

		private IContainer components = null;

		private DSkinBaseControl dSkinBaseControl1;

		private DuiPictureBox duiPictureSearch;

		public DuiTextBox txtInfo;

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[Description("水印文字")]
		public string WaterText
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

		public override string Text
		{
			get
			{
				return txtInfo.Text;
			}
			set
			{
				txtInfo.Text = value;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[Description("点击搜索按钮")]
		public event EventHandler SearchClick;

		public UserSearch()
		{
			InitializeComponent();
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			duiPictureSearch.MouseEnter += DuiPictureSearch_MouseEnter;
			duiPictureSearch.MouseLeave += DuiPictureSearch_MouseLeave;
			// Subscribers receive the picture box as sender, not this control.
			duiPictureSearch.MouseClick += (sender, args) => this.SearchClick?.Invoke(duiPictureSearch, e);
			txtInfo.Controls.Add(duiLabelWate);
			// The placeholder state is computed here because text set before load raised no
			// handled TextChanged.
			duiLabelWate.Visible = txtInfo.Text == "";
			txtInfo.TextChanged += Txt_TextChanged;
		}

		private void DuiPictureSearch_MouseEnter(object sender, MouseEventArgs e)
		{
			duiPictureSearch.Image = Resources.search_Hover;
		}

		private void DuiPictureSearch_MouseLeave(object sender, EventArgs e)
		{
			duiPictureSearch.Image = Resources.search;
		}

		private void Txt_TextChanged(object sender, EventArgs e)
		{
			duiLabelWate.Visible = txtInfo.Text == "";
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
		/// The text box ends at x 214 and the icon spans 223 to 236 of the 247-pixel width. The
		/// icon anchors top-right, so it stays at the right edge while the text box stretches.
		/// </summary>
		private void InitializeComponent()
		{
			dSkinBaseControl1 = new DSkinBaseControl();
			txtInfo = new DuiTextBox();
			duiPictureSearch = new DuiPictureBox();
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
			dSkinBaseControl1.DUIControls.Add(txtInfo);
			dSkinBaseControl1.DUIControls.Add(duiPictureSearch);
			dSkinBaseControl1.Location = new Point(0, 0);
			dSkinBaseControl1.Margin = new Padding(0);
			dSkinBaseControl1.Name = "dSkinBaseControl1";
			dSkinBaseControl1.Size = new Size(247, 32);
			dSkinBaseControl1.TabIndex = 0;
			dSkinBaseControl1.Text = "dSkinBaseControl1";
			txtInfo.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			txtInfo.AutoSize = false;
			txtInfo.BackColor = Color.Empty;
			txtInfo.Cursor = Cursors.IBeam;
			txtInfo.FocusedBorderColor = Color.Empty;
			txtInfo.Font = new Font("微软雅黑", 14f, FontStyle.Regular, GraphicsUnit.Pixel);
			txtInfo.ForeColor = Color.FromArgb(92, 92, 92);
			txtInfo.InnerScrollBar.AutoSize = false;
			txtInfo.InnerScrollBar.DesignModeCanSelect = false;
			txtInfo.InnerScrollBar.Location = new Point(195, 0);
			txtInfo.InnerScrollBar.Name = "";
			txtInfo.InnerScrollBar.ScrollBarPartitionWidth = new Padding(0, 0, 0, 0);
			txtInfo.InnerScrollBar.Size = new Size(10, 22);
			txtInfo.InnerScrollBar.Visible = false;
			txtInfo.Location = new Point(9, 5);
			txtInfo.Name = "txtInfo";
			txtInfo.Size = new Size(205, 22);
			txtInfo.TextRenderMode = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
			txtInfo.WaterFont = new Font(DefaultFont.FontFamily, 9f, FontStyle.Regular, GraphicsUnit.Point, (byte)134);
			txtInfo.WaterText = "";
			txtInfo.WaterTextOffset = new Point(0, 0);
			duiPictureSearch.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			duiPictureSearch.AutoSize = false;
			duiPictureSearch.BackColor = Color.Empty;
			duiPictureSearch.Cursor = Cursors.Hand;
			duiPictureSearch.Font = new Font(DefaultFont.FontFamily, 9f, FontStyle.Regular, GraphicsUnit.Point, (byte)134);
			duiPictureSearch.Image = Resources.search;
			duiPictureSearch.Images = new Image[] { Resources.search };
			duiPictureSearch.Location = new Point(223, 10);
			duiPictureSearch.Name = "duiPictureSearch";
			duiPictureSearch.Size = new Size(13, 13);
			duiPictureSearch.SizeMode = PictureBoxSizeMode.Normal;
			base.AutoScaleMode = AutoScaleMode.None;
			BackColor = Color.White;
			base.Controls.Add(dSkinBaseControl1);
			base.Margin = new Padding(0);
			base.Name = "UserSearch";
			base.Size = new Size(247, 32);
			base.ResumeLayout(false);
		}
	}
}

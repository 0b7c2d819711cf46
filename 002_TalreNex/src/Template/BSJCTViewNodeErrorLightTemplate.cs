/*
 * Renders one tree-view node row for an error-styled tree. It draws two vertical connector
 * segments, a short horizontal line, an error icon, a text label and a 2-pixel selection mark.
 * Each constructor sets the four highlight colors and then builds the child controls. On Load, the
 * row copies the bound node's text and name and may hide connector segments. A click updates the
 * highlighting of every root and child row in the tree.
 */
using System;
using System.ComponentModel;
using System.Drawing.Text;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using DSkin;
using DSkin.DirectUI;
using DSkin.Controls;
using TalreNex;
using TalreNex.Template;
using System.Resources;


namespace TalreNex.Template 
{
	public    class BSJCTViewNodeErrorLightTemplate : DSkinTreeViewNodeTemplate
	{
		private DuiPictureBox errorButtonPicture;
		
		private DuiPictureBox horizontalLinePicture;
		
		private DuiPictureBox topVerticalLinePicture;
		
		private DuiLabel nodeTextLabel;
		
		private DuiPictureBox bottomVerticalLinePicture;
		
		private DuiLabel selectionMarkLabel;
		
		public BSJCTViewNodeErrorLightTemplate()
		{
            bJOwYkNCC03uOUu1PF.KU8Xd0YMQlQgZXZe64.eaQDQjozMR4ei();
            normalMarkColor = Color.FromArgb(61, 146, 245);
			errorMarkColor = Color.FromArgb(240, 47, 102);
			errorSelectedBackColor = Color.FromArgb(255, 247, 249);
			normalSelectedBackColor = Color.FromArgb(244, 248, 255);
			
			InitializeComponent();
		}
		
		public BSJCTViewNodeErrorLightTemplate(IContainer container)
		{
            bJOwYkNCC03uOUu1PF.KU8Xd0YMQlQgZXZe64.eaQDQjozMR4ei();
            normalMarkColor = Color.FromArgb(61, 146, 245);
			errorMarkColor = Color.FromArgb(240, 47, 102);
			errorSelectedBackColor = Color.FromArgb(255, 247, 249);
			normalSelectedBackColor = Color.FromArgb(244, 248, 255);
			
			// Registers with the container before the child controls are built.
			container.Add(this);
			InitializeComponent();
		}
		
		private void InitializeComponent()
		{
            ComponentResourceManager resources = new ComponentResourceManager(typeof(BSJCTViewNodeErrorLightTemplate));
			
			this.errorButtonPicture = new DuiPictureBox();
			this.horizontalLinePicture = new DuiPictureBox();
			this.topVerticalLinePicture = new DuiPictureBox();
			this.nodeTextLabel = new DuiLabel();
			this.bottomVerticalLinePicture = new DuiPictureBox();
			this.selectionMarkLabel = new DuiLabel();

            ((DuiBaseControl)this.errorButtonPicture).AutoSize = false;
            ((DuiBaseControl)this.errorButtonPicture).BackgroundImage = global::TalreNex.Properties.Resources.TreeErrBtn;
			((DuiBaseControl)this.errorButtonPicture).Font = new Font(oeqbcWGAV8QMEgjT8t.JWlixjXIB0rwZ0fiVT.n9WxHbYmdp(90), 9F, FontStyle.Regular, GraphicsUnit.Point, 134);
			this.errorButtonPicture.Images = null;
			((DuiBaseControl)this.errorButtonPicture).Location = new Point(15, 12);
			((DuiBaseControl)this.errorButtonPicture).Name = oeqbcWGAV8QMEgjT8t.JWlixjXIB0rwZ0fiVT.n9WxHbYmdp(828);
			((DuiBaseControl)this.errorButtonPicture).Size = new Size(12, 12);
			this.errorButtonPicture.SizeMode = PictureBoxSizeMode.Normal;
			((DuiBaseControl)this.horizontalLinePicture).AutoSize = false;
			((DuiBaseControl)this.horizontalLinePicture).Font = new Font(oeqbcWGAV8QMEgjT8t.JWlixjXIB0rwZ0fiVT.n9WxHbYmdp(90), 9F, FontStyle.Regular, GraphicsUnit.Point, 134);
			this.horizontalLinePicture.Image = global::TalreNex.Properties.Resources.TransverseLine;
			this.horizontalLinePicture.Images = new Image[]
			{
				global::TalreNex.Properties.Resources.TransverseLine
			};
			((DuiBaseControl)this.horizontalLinePicture).Location = new Point(27, 18);
			((DuiBaseControl)this.horizontalLinePicture).Name = oeqbcWGAV8QMEgjT8t.JWlixjXIB0rwZ0fiVT.n9WxHbYmdp(876);
			((DuiBaseControl)this.horizontalLinePicture).Size = new Size(10, 1);
			this.horizontalLinePicture.SizeMode = PictureBoxSizeMode.Normal;
			((DuiBaseControl)this.topVerticalLinePicture).AutoSize = false;
			((DuiBaseControl)this.topVerticalLinePicture).BackgroundImage = global::TalreNex.Properties.Resources.VerticalLine;
			((DuiBaseControl)this.topVerticalLinePicture).Font = new Font(oeqbcWGAV8QMEgjT8t.JWlixjXIB0rwZ0fiVT.n9WxHbYmdp(90), 9F, FontStyle.Regular, GraphicsUnit.Point, 134);
			this.topVerticalLinePicture.Images = null;
			((DuiBaseControl)this.topVerticalLinePicture).Location = new Point(21, 0);
			((DuiBaseControl)this.topVerticalLinePicture).Name = oeqbcWGAV8QMEgjT8t.JWlixjXIB0rwZ0fiVT.n9WxHbYmdp(918);
			((DuiBaseControl)this.topVerticalLinePicture).Size = new Size(1, 11);
			this.topVerticalLinePicture.SizeMode = PictureBoxSizeMode.Normal;
			((DuiBaseControl)this.nodeTextLabel).AutoSize = true;
			((DuiBaseControl)this.nodeTextLabel).Cursor = Cursors.Hand;
			((DuiBaseControl)this.nodeTextLabel).DesignModeCanResize = false;
            ((DuiBaseControl)this.nodeTextLabel).Font = new Font(oeqbcWGAV8QMEgjT8t.JWlixjXIB0rwZ0fiVT.n9WxHbYmdp(216), 14F, FontStyle.Regular, GraphicsUnit.Pixel, 134);
			((DuiBaseControl)this.nodeTextLabel).ForeColor = Color.FromArgb(240, 47, 102);
			((DuiBaseControl)this.nodeTextLabel).Location = new Point(39, 9);
			((DuiBaseControl)this.nodeTextLabel).Name = oeqbcWGAV8QMEgjT8t.JWlixjXIB0rwZ0fiVT.n9WxHbYmdp(968);
			((DuiBaseControl)this.nodeTextLabel).Size = new Size(87, 21);
			((DuiBaseControl)this.nodeTextLabel).Text = oeqbcWGAV8QMEgjT8t.JWlixjXIB0rwZ0fiVT.n9WxHbYmdp(996);
			((DuiBaseControl)this.bottomVerticalLinePicture).AutoSize = false;
			((DuiBaseControl)this.bottomVerticalLinePicture).BackgroundImage = ((Image)(resources.GetObject(oeqbcWGAV8QMEgjT8t.JWlixjXIB0rwZ0fiVT.n9WxHbYmdp(1014))));
			((DuiBaseControl)this.bottomVerticalLinePicture).Font = new Font(oeqbcWGAV8QMEgjT8t.JWlixjXIB0rwZ0fiVT.n9WxHbYmdp(90), 9F, FontStyle.Regular, GraphicsUnit.Point, 134);
			this.bottomVerticalLinePicture.Images = null;
			((DuiBaseControl)this.bottomVerticalLinePicture).Location = new Point(21, 23);
			((DuiBaseControl)this.bottomVerticalLinePicture).Name = oeqbcWGAV8QMEgjT8t.JWlixjXIB0rwZ0fiVT.n9WxHbYmdp(1074);
			((DuiBaseControl)this.bottomVerticalLinePicture).Size = new Size(1, 11);
			this.bottomVerticalLinePicture.SizeMode = PictureBoxSizeMode.Normal;
			((DuiBaseControl)this.selectionMarkLabel).AutoSize = true;
			((DuiBaseControl)this.selectionMarkLabel).BackColor = Color.FromArgb(240, 47, 102);
			((DuiBaseControl)this.selectionMarkLabel).DesignModeCanResize = false;
			((DuiBaseControl)this.selectionMarkLabel).Font = new Font(oeqbcWGAV8QMEgjT8t.JWlixjXIB0rwZ0fiVT.n9WxHbYmdp(90), 9F, FontStyle.Regular, GraphicsUnit.Point, 134);
			((DuiBaseControl)this.selectionMarkLabel).Location = new Point(0, 0);
			((DuiBaseControl)this.selectionMarkLabel).Name = oeqbcWGAV8QMEgjT8t.JWlixjXIB0rwZ0fiVT.n9WxHbYmdp(1102);
			((DuiBaseControl)this.selectionMarkLabel).Size = new Size(2, 34);
			this.AutoOffset = false;
			this.BackColor = Color.FromArgb(255, 247, 249);
			this.Controls.Add(this.errorButtonPicture);
			this.Controls.Add(this.horizontalLinePicture);
			this.Controls.Add(this.topVerticalLinePicture);
			this.Controls.Add(this.nodeTextLabel);
			this.Controls.Add(this.bottomVerticalLinePicture);
			this.Controls.Add(this.selectionMarkLabel);
			this.Size = new Size(200, 34);
			this.MouseClick += new EventHandler<DuiMouseEventArgs>(this.Template_MouseClick);
            this.Load += new EventHandler(this.Template_Load);
		}
		
		private void Template_Load(object sender, EventArgs e)
		{
            ((DuiBaseControl)this.nodeTextLabel).Text = this.Node.Text;
            ((DuiBaseControl)this.nodeTextLabel).Name = this.Node.Name;
            // A node whose text contains this marker gets no bottom connector segment. Presumably
            // that is the last row in its group.
            if (base.Node.Text.Contains(oeqbcWGAV8QMEgjT8t.JWlixjXIB0rwZ0fiVT.n9WxHbYmdp(1124)))
			{
				((DuiBaseControl)this.bottomVerticalLinePicture).Visible = false;
            }
            // Node.Tag must be non-null here, because ToString is called on it.
            if (base.Node.Tag.ToString() == oeqbcWGAV8QMEgjT8t.JWlixjXIB0rwZ0fiVT.n9WxHbYmdp(1138))
			{
				((DuiBaseControl)this.topVerticalLinePicture).Visible = false;
            }
        }
		
		private void Template_MouseClick(object sender, DuiMouseEventArgs e)
		{
            // The cast chain assumes the clicked node is a child of a root node whose parent is
            // the DSkinTreeView itself.
            DSkinTreeViewNode node = (sender as DSkinTreeViewNodeTemplate).Node;

            DSkinTreeViewNode parentNode = (DSkinTreeViewNode)node.ParentNode;

            DSkinTreeView treeView = (DSkinTreeView)parentNode.ParentNode;

            this.UpdateSelection(node, treeView);
		}
		
		private void UpdateSelection(DSkinTreeViewNode selectedNode, DSkinTreeView treeView)
		{
			foreach(DSkinTreeViewNode rootNode in treeView.Nodes)
			{
				// Rows are matched by Text, not by identity. A root row whose text equals the
				// clicked node's text turns light gray; every other root row becomes transparent.
				rootNode.Item.Controls[0].BackColor = ((selectedNode.Text == rootNode.Text) ? Color.FromArgb(240, 240, 240) : Color.Transparent);
				foreach (DSkinTreeViewNode childNode in rootNode.Nodes)
				{
					if (selectedNode.Text == childNode.Text)
					{
						// A child whose text matches is highlighted through this template.
						// Duplicate texts therefore all resolve to the clicked row.
						this.ShowSelected();
                    }
                    else
                    {
                        childNode.Item.Controls[0].BackColor = Color.White;
                        foreach (object control in ((DuiBaseControl)((DSkinTreeViewNodeTemplate)childNode.Item.Controls[0])).Controls)
                        {
                            DuiLabel label = control as DuiLabel;
                            // Finds the label named like selectionMarkLabel, so non-matching rows
                            // hide their mark.
                            if (label != null && !(((DuiBaseControl)label).Name != oeqbcWGAV8QMEgjT8t.JWlixjXIB0rwZ0fiVT.n9WxHbYmdp(1102)))
                            {
                                ((DuiBaseControl)label).Visible = false;
                            }
                        }
                    }
                }
            }
        }
		
		private void ShowSelected()
		{
			((DuiBaseControl)this.selectionMarkLabel).Visible = true;
			// The label starts with the color (240, 47, 102), which equals errorMarkColor. The
			// error palette is used unless that ForeColor is changed elsewhere.
			if (((DuiBaseControl)this.nodeTextLabel).ForeColor == this.errorMarkColor)
			{
				((DuiBaseControl)this.selectionMarkLabel).BackColor = this.errorMarkColor;
				this.BackColor = this.errorSelectedBackColor;

                return;
            }
            ((DuiBaseControl)this.selectionMarkLabel).BackColor = this.normalMarkColor;
			this.BackColor = this.normalSelectedBackColor;
        }
		
		/// <summary>
		/// Mark and background colors for normal and error rows, assigned in both constructors.
		/// </summary>
		private Color normalMarkColor;
		private Color errorMarkColor;
		private Color errorSelectedBackColor;
		private Color normalSelectedBackColor;
	}
}

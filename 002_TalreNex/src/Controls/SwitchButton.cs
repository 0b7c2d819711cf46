/*
 * Hosts one DSkin switch that fills this control and exposes its state, colors, border widths,
 * corner size and animation flag as designer-visible properties. Every property getter and setter
 * forwards to the inner switch, so nothing is stored here. The constructor applies a blue checked
 * look and grey unchecked borders, adds the switch to the DUI controls, and relays the switch's
 * CheckedChange as this control's own event.
 */
using DSkin.Controls;
using DSkin.DirectUI;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace TalreNex.Controls
{
	public class SwitchButton : DSkinBaseControl
	{
		/// <summary>
		/// Created at field initialization, so the forwarding setters called in the constructor
		/// already have a target before InitializeComponent runs.
		/// </summary>
		private DuiSwitchButton duiSwitch = new DuiSwitchButton();

		private IContainer components = null;

		/// <summary>
		/// Like every property below, the value lives only in duiSwitch, and reading it back
		/// returns whatever the switch keeps.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[Description("是否启用切换动画")]
		public bool EnableAnimation
		{
			get
			{
				return duiSwitch.EnableAnimation;
			}
			set
			{
				duiSwitch.EnableAnimation = value;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[Description("选中状态")]
		public bool Checked
		{
			get
			{
				return duiSwitch.Checked;
			}
			set
			{
				duiSwitch.Checked = value;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[Description("状态为true时  滑块的颜色")]
		public Color CheckedBlockColor
		{
			get
			{
				return duiSwitch.CheckedBlockColor;
			}
			set
			{
				duiSwitch.CheckedBlockColor = value;
			}
		}

		[Description("状态为false时 滑块的颜色")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Color NotCheckedBlockColor
		{
			get
			{
				return duiSwitch.NotCheckedBlockColor;
			}
			set
			{
				duiSwitch.NotCheckedBlockColor = value;
			}
		}

		[Description("状态为true时 滑块的边框颜色")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Color CheckedBlockBorderColor
		{
			get
			{
				return duiSwitch.CheckedBlockBorderColor;
			}
			set
			{
				duiSwitch.CheckedBlockBorderColor = value;
			}
		}

		[Description("状态为false时 滑块的边框颜色")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Color NotCheckedBlockBorderColor
		{
			get
			{
				return duiSwitch.NotCheckedBlockBorderColor;
			}
			set
			{
				duiSwitch.NotCheckedBlockBorderColor = value;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[Description("状态为true时 背景色")]
		public Color CheckedBlackColor
		{
			get
			{
				return duiSwitch.CheckedBlackColor;
			}
			set
			{
				duiSwitch.CheckedBlackColor = value;
			}
		}

		[Description("状态为false时 背景色")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Color NotCheckedBlackColor
		{
			get
			{
				return duiSwitch.NotCheckedBlackColor;
			}
			set
			{
				duiSwitch.NotCheckedBlackColor = value;
			}
		}

		[Description("状态为true时 背景的边框颜色")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Color CheckedBlackBorderColor
		{
			get
			{
				return duiSwitch.CheckedBlackBorderColor;
			}
			set
			{
				duiSwitch.CheckedBlackBorderColor = value;
			}
		}

		[Description("状态为false时 背景的边框颜色")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Color NotCheckedBlackBorderColor
		{
			get
			{
				return duiSwitch.NotCheckedBlackBorderColor;
			}
			set
			{
				duiSwitch.NotCheckedBlackBorderColor = value;
			}
		}

		/// <summary>
		/// With the 30x16 size set in the constructor, the default RoundSize of 15 is the height
		/// minus one.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[Description("圆角大小 如果想设成圆形 应先将size.width设为size.height*2，圆角设为size.height - 1,例 size=50,25 圆角应为24  此为标准圆形")]
		public int RoundSize
		{
			get
			{
				return duiSwitch.RoundSize;
			}
			set
			{
				duiSwitch.RoundSize = value;
			}
		}

		[Description("状态为false时 背景的边框宽度")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public int NotCheckedBlackBorderWidth
		{
			get
			{
				return duiSwitch.NotCheckedBlackBorderWidth;
			}
			set
			{
				duiSwitch.NotCheckedBlackBorderWidth = value;
			}
		}

		[Description("状态为true时 背景色的边框宽度")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public int CheckedBlackBorderWidth
		{
			get
			{
				return duiSwitch.CheckedBlackBorderWidth;
			}
			set
			{
				duiSwitch.CheckedBlackBorderWidth = value;
			}
		}

		[Description("状态为false时 滑块的边框宽度")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public int NotCheckedBlockBorderWidth
		{
			get
			{
				return duiSwitch.NotCheckedBlockBorderWidth;
			}
			set
			{
				duiSwitch.NotCheckedBlockBorderWidth = value;
			}
		}

		[Description("状态为true时 滑块的边框宽度")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public int CheckedBlockBorderWidth
		{
			get
			{
				return duiSwitch.CheckedBlockBorderWidth;
			}
			set
			{
				duiSwitch.CheckedBlockBorderWidth = value;
			}
		}

		/// <summary>
		/// Hands the inner switch to DSkinBaseControl through its overridable DuiControl member.
		/// </summary>
		protected override DuiBaseControl DuiControl => duiSwitch;

		/// <summary>
		/// Raised with this control as sender whenever the inner switch reports a change.
		/// </summary>
		public event EventHandler CheckedChange;

		public SwitchButton()
		{
			// Docking is set before the switch joins DUIControls, so it fills the host once it is
			// added.
			duiSwitch.Dock = DockStyle.Fill;
			InitializeComponent();
			base.Size = new Size(30, 16);
			RoundSize = 15;
			base.Cursor = Cursors.Hand;
			// The checked border and fill share one blue, and the unchecked background border and
			// block border share one grey.
			CheckedBlackBorderColor = Color.FromArgb(37, 144, 235);
			CheckedBlackColor = Color.FromArgb(37, 144, 235);
			NotCheckedBlackBorderColor = Color.FromArgb(133, 133, 133);
			NotCheckedBlockBorderColor = Color.FromArgb(133, 133, 133);
			// This border color belongs to the host's own background renderer, not to the switch.
			base.DuiBackgroundRender.BorderColor = Color.FromArgb(37, 144, 235);
			DUIControls.Add(duiSwitch);
			BackColor = Color.Transparent;
			// Wired at the end of construction, so changes made by code before this line raise no
			// CheckedChange from this control.
			duiSwitch.CheckedChange += Dsw_CheckedChange;
		}

		private void Dsw_CheckedChange(object sender, EventArgs e)
		{
			// The null-conditional call skips raising when nobody has subscribed, and the inner
			// EventArgs are replaced by EventArgs.Empty.
			this.CheckedChange?.Invoke(this, EventArgs.Empty);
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
		/// Only creates the container that Dispose releases; the switch and its look are set up in
		/// the constructor instead.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}
	}
}

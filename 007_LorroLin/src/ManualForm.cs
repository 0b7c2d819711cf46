/*
 * Shows a borderless form whose main panel is filled by a web browser, which ShowLoad points at
 * TB_Manual.html in the program's startup folder.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using TorveRex;

namespace LorroLin
{
	public class ManualForm : BaseForm
	{
		private IContainer components;

		private WebBrowser webBrowser;

		public ManualForm()
		{
			InitializeComponent();
		}

		public override void ShowLoad()
		{
			// An absolute file URI built from the startup folder finds the page wherever the
			// program runs from.
			webBrowser.Url = new Uri(Application.StartupPath + "\\TB_Manual.html", UriKind.Absolute);
			base.ShowLoad();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			webBrowser = new System.Windows.Forms.WebBrowser();
			mainPanel.SuspendLayout();
			SuspendLayout();
			mainPanel.Controls.Add(webBrowser);
			mainPanel.Size = new System.Drawing.Size(792, 417);
			webBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
			webBrowser.Location = new System.Drawing.Point(0, 0);
			webBrowser.MinimumSize = new System.Drawing.Size(20, 20);
			webBrowser.Name = "webBrowser";
			webBrowser.Size = new System.Drawing.Size(792, 417);
			webBrowser.TabIndex = 0;
			base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 12f);
			base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			base.ClientSize = new System.Drawing.Size(800, 450);
			base.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			base.Name = "ManualForm";
			Text = "ManualForm";
			base.VisibleTitle = false;
			base.Controls.SetChildIndex(mainPanel, 0);
			mainPanel.ResumeLayout(false);
			ResumeLayout(false);
		}
	}
}

/*
 * A dialog that lists task names. The caller fills listProcess before the form loads, and the Load
 * handler wraps each name in a ProcessItem, gives it a random CurrentValue and adds it to the list
 * box. The minimize and maximize buttons are hidden through the base form's properties.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DSkin.Controls;
using TalreNex.Controls;

namespace TalreNex
{
    public class MutipleProcess : EpBaseForm
    {
        private IContainer components = null;

        private DSkinListBox dSkinListBox1;

        public List<string> listProcess;

        public MutipleProcess()
        {
            InitializeComponent();
        }

        private void MutipleProcess_Load(object sender, EventArgs e)
        {
            dSkinListBox1.InnerScrollBar.ShowArrow = false;
            dSkinListBox1.InnerScrollBar.Width = 6;
            dSkinListBox1.InnerScrollBar.ScrollBarNormalColor = Color.FromArgb(204, 204, 204);
            // listProcess must be assigned before Load fires; if it is still null, the list stays
            // empty.
            if (listProcess != null)
            {
                Random random = new Random();
                foreach (string processName in listProcess)
                {
                    ProcessItem processItem = new ProcessItem(processName);
                    // Random.Next(0, 100) excludes its upper bound, so each value falls from 0 to
                    // 99. One Random instance is used for the whole loop.
                    processItem.CurrentValue = random.Next(0, 100);
                    dSkinListBox1.Items.Add(processItem);
                }
            }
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
            dSkinListBox1 = new DSkinListBox();
            mainPanel.SuspendLayout();
            dSkinListBox1.BeginInit();
            SuspendLayout();
            panTop.Size = new Size(635, 48);
            mainPanel.Controls.Add(dSkinListBox1);
            mainPanel.Size = new Size(635, 422);
            dSkinListBox1.BackColor = Color.Transparent;
            dSkinListBox1.Location = new Point(12, 17);
            dSkinListBox1.Name = "dSkinListBox1";
            dSkinListBox1.ScrollBarWidth = 12;
            dSkinListBox1.Size = new Size(620, 387);
            dSkinListBox1.TabIndex = 0;
            dSkinListBox1.Value = 0.0;
            AutoScaleMode = AutoScaleMode.None;
            base.ClientSize = new Size(635, 470);
            base.CloseBox.Size = new Size(45, 45);
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "MutipleProcess";
            base.ShowMaxButton = false;
            base.ShowMinButton = false;
            base.Text = "当前正在执行的任务";
            base.Load += new EventHandler(MutipleProcess_Load);
            mainPanel.ResumeLayout(false);
            dSkinListBox1.EndInit();
            ResumeLayout(false);
        }
    }
}

namespace LorroLin
{
    partial class LockInfo
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.skinGroupBox = new Alvorio.CtlSkin.EpGroupBox();
            this.lblCompanyName = new System.Windows.Forms.Label();
            this.txtCompanyName = new System.Windows.Forms.Label();
            this.lblYXQ = new System.Windows.Forms.Label();
            this.txtYXQ = new System.Windows.Forms.Label();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.panMsg = new System.Windows.Forms.Panel();
            this.lblMsg2 = new System.Windows.Forms.Label();
            this.lblMsg = new System.Windows.Forms.Label();
            this.picMsg = new System.Windows.Forms.PictureBox();
            this.mainPanel.SuspendLayout();
            this.skinGroupBox.SuspendLayout();
            this.panMsg.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picMsg)).BeginInit();
            this.SuspendLayout();
            // 
            // mainPanel
            // 
            this.mainPanel.Controls.Add(this.panMsg);
            this.mainPanel.Controls.Add(this.skinGroupBox);
            this.mainPanel.Size = new System.Drawing.Size(600, 329);
            // 
            // skinGroupBox
            // 
            this.skinGroupBox.BackColor = System.Drawing.Color.White;
            this.skinGroupBox.BorderColor = System.Drawing.Color.LightGray;
            this.skinGroupBox.Controls.Add(this.lblCompanyName);
            this.skinGroupBox.Controls.Add(this.txtCompanyName);
            this.skinGroupBox.Controls.Add(this.lblYXQ);
            this.skinGroupBox.Controls.Add(this.txtYXQ);
            this.skinGroupBox.Font = new System.Drawing.Font("", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.skinGroupBox.ForeColor = System.Drawing.Color.DimGray;
            this.skinGroupBox.Location = new System.Drawing.Point(45, 39);
            this.skinGroupBox.Name = "skinGroupBox";
            this.skinGroupBox.RectBackColor = System.Drawing.Color.White;
            this.skinGroupBox.RoundStyle = CCWin.SkinClass.RoundStyle.All;
            this.skinGroupBox.Size = new System.Drawing.Size(509, 240);
            this.skinGroupBox.TabIndex = 63;
            this.skinGroupBox.TabStop = false;
            this.skinGroupBox.Text = "";
            this.skinGroupBox.TitleBorderColor = System.Drawing.Color.Transparent;
            this.skinGroupBox.TitleRectBackColor = System.Drawing.Color.White;
            this.skinGroupBox.TitleRoundStyle = CCWin.SkinClass.RoundStyle.All;
            // 
            // lblCompanyName
            // 
            this.lblCompanyName.AutoEllipsis = true;
            this.lblCompanyName.Font = new System.Drawing.Font("", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblCompanyName.ForeColor = System.Drawing.Color.Black;
            this.lblCompanyName.Location = new System.Drawing.Point(158, 79);
            this.lblCompanyName.Name = "lblCompanyName";
            this.lblCompanyName.Size = new System.Drawing.Size(333, 29);
            this.lblCompanyName.TabIndex = 65;
            this.lblCompanyName.Text = "";
            // 
            // txtCompanyName
            // 
            this.txtCompanyName.AutoSize = true;
            this.txtCompanyName.Font = new System.Drawing.Font("", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.txtCompanyName.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(48)))), ((int)(((byte)(116)))), ((int)(((byte)(193)))));
            this.txtCompanyName.Location = new System.Drawing.Point(38, 79);
            this.txtCompanyName.Name = "txtCompanyName";
            this.txtCompanyName.Size = new System.Drawing.Size(117, 28);
            this.txtCompanyName.TabIndex = 66;
            this.txtCompanyName.Text = "";
            // 
            // lblYXQ
            // 
            this.lblYXQ.AutoEllipsis = true;
            this.lblYXQ.Font = new System.Drawing.Font("", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblYXQ.ForeColor = System.Drawing.Color.Black;
            this.lblYXQ.Location = new System.Drawing.Point(158, 146);
            this.lblYXQ.Name = "lblYXQ";
            this.lblYXQ.Size = new System.Drawing.Size(333, 29);
            this.lblYXQ.TabIndex = 63;
            this.lblYXQ.Text = "";
            // 
            // txtYXQ
            // 
            this.txtYXQ.AutoSize = true;
            this.txtYXQ.Font = new System.Drawing.Font("", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.txtYXQ.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(48)))), ((int)(((byte)(116)))), ((int)(((byte)(193)))));
            this.txtYXQ.Location = new System.Drawing.Point(59, 146);
            this.txtYXQ.Name = "txtYXQ";
            this.txtYXQ.Size = new System.Drawing.Size(96, 28);
            this.txtYXQ.TabIndex = 64;
            this.txtYXQ.Text = "";
            // 
            // panMsg
            // 
            this.panMsg.Controls.Add(this.lblMsg2);
            this.panMsg.Controls.Add(this.lblMsg);
            this.panMsg.Controls.Add(this.picMsg);
            this.panMsg.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panMsg.Location = new System.Drawing.Point(0, 0);
            this.panMsg.Name = "panMsg";
            this.panMsg.Size = new System.Drawing.Size(600, 329);
            this.panMsg.TabIndex = 64;
            this.panMsg.Visible = false;
            // 
            // lblMsg2
            // 
            this.lblMsg2.AutoSize = true;
            this.lblMsg2.Font = new System.Drawing.Font("", 9.25F);
            this.lblMsg2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(0)))));
            this.lblMsg2.Location = new System.Drawing.Point(220, 298);
            this.lblMsg2.Name = "lblMsg2";
            this.lblMsg2.Size = new System.Drawing.Size(152, 19);
            this.lblMsg2.TabIndex = 3;
            this.lblMsg2.Text = "";
            // 
            // lblMsg
            // 
            this.lblMsg.AutoSize = true;
            this.lblMsg.Font = new System.Drawing.Font("", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblMsg.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(85)))), ((int)(((byte)(170)))), ((int)(((byte)(254)))));
            this.lblMsg.Location = new System.Drawing.Point(232, 267);
            this.lblMsg.Name = "lblMsg";
            this.lblMsg.Size = new System.Drawing.Size(132, 27);
            this.lblMsg.TabIndex = 1;
            this.lblMsg.Text = "";
            // 
            // picMsg
            // 
            this.picMsg.Image = LorroLin.Properties.Resources.动画;
            this.picMsg.Location = new System.Drawing.Point(46, -13);
            this.picMsg.Name = "picMsg";
            this.picMsg.Size = new System.Drawing.Size(506, 328);
            this.picMsg.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picMsg.TabIndex = 0;
            this.picMsg.TabStop = false;
            // 
            // LockInfo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(608, 362);
            this.MaximizeBox = false;
            this.Name = "LockInfo";
            this.Shadow = true;
            this.Text = "";
            this.Load += new System.EventHandler(this.LockInfo_Load);
            this.mainPanel.ResumeLayout(false);
            this.skinGroupBox.ResumeLayout(false);
            this.skinGroupBox.PerformLayout();
            this.panMsg.ResumeLayout(false);
            this.panMsg.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picMsg)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        public Alvorio.CtlSkin.EpGroupBox skinGroupBox;
        private System.Windows.Forms.Label lblCompanyName;
        private System.Windows.Forms.Label txtCompanyName;
        private System.Windows.Forms.Label lblYXQ;
        private System.Windows.Forms.Label txtYXQ;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.Panel panMsg;
        private System.Windows.Forms.PictureBox picMsg;
        private System.Windows.Forms.Label lblMsg;
        private System.Windows.Forms.Label lblMsg2;
    }
}

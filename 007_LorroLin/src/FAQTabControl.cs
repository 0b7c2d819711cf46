/*
 * A clickable FAQ row. ChangeShow fills the title and stores the URL, and clicking the label, the
 * icon or the panel opens that URL through the shared browser call. Hovering any of the three sets
 * one shared border color to DeepSkyBlue, and leaving resets it to Transparent. Each change
 * repaints panel1 at once, and its Paint handler draws a one-pixel solid border in that color.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace LorroLin
{
    public partial class FAQTabControl : UserControl
    {
        /// <summary>
        /// URL opened by all three click handlers. It stays empty until ChangeShow is called.
        /// </summary>
        private string faqUrl = "";
        #region  私有变量

        /// <summary>
        /// Shared by the hover handlers and panel1's Paint handler. Transparent means no visible
        /// border is drawn.
        /// </summary>
        private Color panelBorderColor = Color.Transparent;

        #endregion

        public FAQTabControl()
        {
            InitializeComponent();
        }

        public void ChangeShow(string title, int index, string faqurl)
        {
            this.lbltitle.ForeColor = Color.Black;
            this.faqUrl = faqurl;
            this.lbltitle.Text = title;
            // Even indices (0, 2, 4...) get the light background and the Q2 image, so alternating
            // rows differ. Odd rows keep the designer's colors and image.
            if (index % 2 == 0)
            {
                this.lbltitle.BackColor = SystemColors.ControlLightLight;
                this.pictureBox1.BackColor = SystemColors.ControlLightLight;
                this.pictureBox1.Image = LorroLin.Properties.Resources.Q2;
            }
        }

        #region 面板事件

        private void panel1_MouseHover(object sender, EventArgs e)
        {
            this.panelBorderColor = Color.DeepSkyBlue;
            // Invalidate marks the panel for repaint, and Update forces that repaint now instead
            // of waiting for the message queue.
            this.panel1.Invalidate();
            this.panel1.Update();
        }

        private void panel1_MouseLeave(object sender, EventArgs e)
        {
            this.panelBorderColor = Color.Transparent;
            this.panel1.Invalidate();
            this.panel1.Update();
        }

        private void panel1_Paint_1(object sender, PaintEventArgs e)
        {

            ControlPaint.DrawBorder(e.Graphics, this.panel1.ClientRectangle, this.panelBorderColor, 1, ButtonBorderStyle.Solid,
                  this.panelBorderColor, 1, ButtonBorderStyle.Solid, this.panelBorderColor, 1, ButtonBorderStyle.Solid,
                  this.panelBorderColor, 1, ButtonBorderStyle.Solid);
        }


        #endregion

        private void lbltitle_MouseHover(object sender, EventArgs e)
        {
            this.panelBorderColor = Color.DeepSkyBlue;
            this.panel1.Invalidate();
            this.panel1.Update();
        }

        private void lbltitle_MouseLeave(object sender, EventArgs e)
        {
            this.panelBorderColor = Color.Transparent;
            this.panel1.Invalidate();
            this.panel1.Update();
        }

        private void pictureBox1_MouseHover(object sender, EventArgs e)
        {
            this.panelBorderColor = Color.DeepSkyBlue;
            this.panel1.Invalidate();
            this.panel1.Update();
        }

        private void pictureBox1_MouseLeave(object sender, EventArgs e)
        {
            this.panelBorderColor = Color.Transparent;
            this.panel1.Invalidate();
            this.panel1.Update();
        }

        private void lbltitle_Click(object sender, EventArgs e)
        {
            TorveRex.Bizlogic.ComFunction.CallWebBrowserRun(faqUrl);
        }

        private void panel1_MouseClick(object sender, MouseEventArgs e)
        {
            TorveRex.Bizlogic.ComFunction.CallWebBrowserRun(faqUrl);
        }

        private void pictureBox1_MouseClick(object sender, MouseEventArgs e)
        {
            TorveRex.Bizlogic.ComFunction.CallWebBrowserRun(faqUrl);
        }


    }
}

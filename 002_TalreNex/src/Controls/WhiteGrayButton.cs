/*
 * Sets a white button's colors at construction; hover keeps the base white, so only pressing shows
 * a change, to light gray.
 */
using System.Drawing;
using DSkin.Controls;

namespace TalreNex.Controls
{
    /// <summary>
    /// 白底灰框的圆角按钮（消息框的次要按钮）。
    /// </summary>
    public class WhiteGrayButton : DSkinButton
    {
        public WhiteGrayButton()
        {
            BaseColor = Color.White;
            HoverColor = Color.White;
            PressColor = Color.FromArgb(245, 245, 245);
            ForeColor = Color.FromArgb(92, 92, 92);
            DuiBackgroundRender.BorderColor = Color.FromArgb(214, 214, 214);
        }
    }
}

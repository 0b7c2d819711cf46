/*
 * Sets a blue button's colors at construction; hover and press share one lighter blue, and the
 * border matches the base color.
 */
using System.Drawing;
using DSkin.Controls;

namespace TalreNex.Controls
{
    /// <summary>
    /// 蓝底白字的圆角按钮（消息框的主按钮）。
    /// </summary>
    public class BlueButton : DSkinButton
    {
        public BlueButton()
        {
            BaseColor = Color.FromArgb(46, 108, 249);
            HoverColor = Color.FromArgb(72, 128, 255);
            PressColor = Color.FromArgb(72, 128, 255);
            ForeColor = Color.White;
            DuiBackgroundRender.BorderColor = Color.FromArgb(46, 108, 249);
        }
    }
}

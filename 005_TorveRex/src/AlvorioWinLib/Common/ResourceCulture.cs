/*
 * Walks a control tree recursively and gives every Button in it a flat style and a hand cursor.
 */
using System.Windows.Forms;

namespace AlvorioWinLib.Common
{
    public static class ResourceCulture
    {
        /// <summary>
        /// 把容器里的按钮设成程序统一的样式：平面、手形光标。
        /// </summary>
        public static void SetButtonUI(Control container)
        {
            foreach (Control control in container.Controls)
            {
                Button button = control as Button;
                if (button != null)
                {
                    button.FlatStyle = FlatStyle.Flat;
                    button.Cursor = Cursors.Hand;
                }
                // Recursing into every child reaches buttons nested in panels or group boxes;
                // controls added after the call are not styled.
                SetButtonUI(control);
            }
        }
    }
}

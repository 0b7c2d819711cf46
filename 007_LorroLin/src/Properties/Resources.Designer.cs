namespace LorroLin.Properties
{
    /// <summary>
    /// LorroLin 窗体所用的图片（Resources.resx，缺失的图片是空白的占位图）。
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    resourceMan = new global::System.Resources.ResourceManager("LorroLin.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static global::System.Drawing.Bitmap 动画
        {
            get
            {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("动画")));
            }
        }

        internal static global::System.Drawing.Bitmap Q2
        {
            get
            {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("Q2")));
            }
        }

        internal static global::System.Drawing.Bitmap first
        {
            get
            {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("first")));
            }
        }

        internal static global::System.Drawing.Bitmap last
        {
            get
            {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("last")));
            }
        }

        internal static global::System.Drawing.Bitmap next
        {
            get
            {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("next")));
            }
        }

        internal static global::System.Drawing.Bitmap prev
        {
            get
            {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("prev")));
            }
        }
    }
}

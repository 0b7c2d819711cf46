/*
 * Gives typed access to bitmaps embedded in this assembly's resources. The ResourceManager is
 * created on first use, and each property loads one image by name, using Culture when it has been
 * set.
 */
using System.Drawing;
using System.Globalization;
using System.Resources;

namespace GarteRel.Properties
{
    /// <summary>
    /// 强类型资源类（Resources.resx）。图片都是空白的单色占位图。
    /// </summary>
    internal class Resources
    {
        /// <summary>
        /// Created lazily by the first access and then reused.
        /// </summary>
        private static ResourceManager resourceMan;

        /// <summary>
        /// While null, lookups use the thread's current UI culture.
        /// </summary>
        private static CultureInfo resourceCulture;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new ResourceManager("GarteRel.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static Bitmap processBg
        {
            // GetObject returns null for a missing name, so each of these properties may return
            // null.
            get { return (Bitmap)ResourceManager.GetObject("processBg", resourceCulture); }
        }

        internal static Bitmap processClose
        {
            get { return (Bitmap)ResourceManager.GetObject("processClose", resourceCulture); }
        }

        internal static Bitmap processTopBg
        {
            get { return (Bitmap)ResourceManager.GetObject("processTopBg", resourceCulture); }
        }

        internal static Bitmap processFrmBg
        {
            get { return (Bitmap)ResourceManager.GetObject("processFrmBg", resourceCulture); }
        }
    }
}

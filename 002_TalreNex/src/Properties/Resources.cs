/*
 * Typed access to embedded bitmaps: one ResourceManager is created on first use and shared, and
 * each property asks it for the image stored under its own name, using the culture held in
 * Culture.
 */
using System.Drawing;
using System.Globalization;
using System.Resources;

namespace TalreNex.Properties
{
    /// <summary>
    /// 强类型资源类（Resources.resx）。图片都是空白的单色占位图。
    /// </summary>
    internal class Resources
    {
        /// <summary>
        /// Stays null until the ResourceManager getter first runs; after that, every property reads
        /// through the same manager.
        /// </summary>
        private static ResourceManager resourceMan;

        /// <summary>
        /// Left null unless Culture is set; with null, ResourceManager looks up resources for the
        /// current thread's UI culture.
        /// </summary>
        private static CultureInfo resourceCulture;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    // The base name must match the embedded resource name; if it does not,
                    // GetObject throws MissingManifestResourceException instead of returning null.
                    resourceMan = new ResourceManager("TalreNex.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        /// <summary>
        /// Setting Culture affects every later image lookup in this class, because all properties
        /// pass resourceCulture.
        /// </summary>
        internal static CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static Bitmap baseform_max
        {
            // GetObject returns null for a name that is not in the resources, so a missing key
            // gives null rather than an error, while a non-bitmap entry under the name makes the
            // cast throw.
            get { return (Bitmap)ResourceManager.GetObject("baseform_max", resourceCulture); }
        }

        /// <summary>
        /// Each window-button image has a _hover twin under the same stem, and the two are fetched
        /// separately.
        /// </summary>
        internal static Bitmap baseform_max_hover
        {
            get { return (Bitmap)ResourceManager.GetObject("baseform_max_hover", resourceCulture); }
        }

        internal static Bitmap baseform_normal
        {
            get { return (Bitmap)ResourceManager.GetObject("baseform_normal", resourceCulture); }
        }

        internal static Bitmap baseform_normal_hover
        {
            get { return (Bitmap)ResourceManager.GetObject("baseform_normal_hover", resourceCulture); }
        }

        internal static Bitmap baseform_min
        {
            get { return (Bitmap)ResourceManager.GetObject("baseform_min", resourceCulture); }
        }

        internal static Bitmap baseform_min_hover
        {
            get { return (Bitmap)ResourceManager.GetObject("baseform_min_hover", resourceCulture); }
        }

        internal static Bitmap baseform_closebox
        {
            get { return (Bitmap)ResourceManager.GetObject("baseform_closebox", resourceCulture); }
        }

        internal static Bitmap baseform_closebox_hover
        {
            get { return (Bitmap)ResourceManager.GetObject("baseform_closebox_hover", resourceCulture); }
        }

        internal static Bitmap line
        {
            get { return (Bitmap)ResourceManager.GetObject("line", resourceCulture); }
        }

        /// <summary>
        /// The msg images form a set of five, one each for OK, Error, Warn, Information and
        /// Question.
        /// </summary>
        internal static Bitmap msgOK
        {
            get { return (Bitmap)ResourceManager.GetObject("msgOK", resourceCulture); }
        }

        internal static Bitmap msgError
        {
            get { return (Bitmap)ResourceManager.GetObject("msgError", resourceCulture); }
        }

        internal static Bitmap msgWarn
        {
            get { return (Bitmap)ResourceManager.GetObject("msgWarn", resourceCulture); }
        }

        internal static Bitmap msgInformation
        {
            get { return (Bitmap)ResourceManager.GetObject("msgInformation", resourceCulture); }
        }

        internal static Bitmap msgQuestion
        {
            get { return (Bitmap)ResourceManager.GetObject("msgQuestion", resourceCulture); }
        }

        internal static Bitmap msgBoxclose
        {
            get { return (Bitmap)ResourceManager.GetObject("msgBoxclose", resourceCulture); }
        }

        /// <summary>
        /// The message-box close image and the search image also have hover variants, but with
        /// different suffix casing: _hover here and _Hover for search.
        /// </summary>
        internal static Bitmap msgBoxclose_hover
        {
            get { return (Bitmap)ResourceManager.GetObject("msgBoxclose_hover", resourceCulture); }
        }

        internal static Bitmap search
        {
            get { return (Bitmap)ResourceManager.GetObject("search", resourceCulture); }
        }

        internal static Bitmap search_Hover
        {
            // Lookups use the exact key, so the capital H in search_Hover must match the resource
            // entry.
            get { return (Bitmap)ResourceManager.GetObject("search_Hover", resourceCulture); }
        }

        internal static Bitmap TreeErrBtn
        {
            get { return (Bitmap)ResourceManager.GetObject("TreeErrBtn", resourceCulture); }
        }

        internal static Bitmap TransverseLine
        {
            get { return (Bitmap)ResourceManager.GetObject("TransverseLine", resourceCulture); }
        }

        internal static Bitmap VerticalLine
        {
            get { return (Bitmap)ResourceManager.GetObject("VerticalLine", resourceCulture); }
        }
    }
}

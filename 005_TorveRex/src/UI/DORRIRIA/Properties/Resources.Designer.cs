namespace TorveRex.UI.DORRIRIA.Properties
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Resources()
        {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("TorveRex.UI.DORRIRIA.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        internal static global::System.Drawing.Bitmap App
        {
            get
            {
                object obj = ResourceManager.GetObject("App", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap AppTT
        {
            get
            {
                object obj = ResourceManager.GetObject("AppTT", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap bigview
        {
            get
            {
                object obj = ResourceManager.GetObject("bigview", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap error
        {
            get
            {
                object obj = ResourceManager.GetObject("error", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static string MenuBar
        {
            get
            {
                return ResourceManager.GetString("MenuBar", resourceCulture);
            }
        }

        internal static global::System.Drawing.Bitmap menuimg
        {
            get
            {
                object obj = ResourceManager.GetObject("menuimg", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Icon OPENFOLD
        {
            get
            {
                object obj = ResourceManager.GetObject("OPENFOLD", resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap png_0758
        {
            get
            {
                object obj = ResourceManager.GetObject("png_0758", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap toolbarimg
        {
            get
            {
                object obj = ResourceManager.GetObject("toolbarimg", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap 导入文档
        {
            get
            {
                object obj = ResourceManager.GetObject("导入文档", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap 导出原始文档
        {
            get
            {
                object obj = ResourceManager.GetObject("导出原始文档", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap 导出所有文档
        {
            get
            {
                object obj = ResourceManager.GetObject("导出所有文档", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap 导出所有文档1
        {
            get
            {
                object obj = ResourceManager.GetObject("导出所有文档1", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap 导出所有文档2
        {
            get
            {
                object obj = ResourceManager.GetObject("导出所有文档2", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap 导出文档
        {
            get
            {
                object obj = ResourceManager.GetObject("导出文档", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap 投
        {
            get
            {
                object obj = ResourceManager.GetObject("投", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap 招
        {
            get
            {
                object obj = ResourceManager.GetObject("招", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap 控
        {
            get
            {
                object obj = ResourceManager.GetObject("控", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap 澄
        {
            get
            {
                object obj = ResourceManager.GetObject("澄", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap 编辑文档
        {
            get
            {
                object obj = ResourceManager.GetObject("编辑文档", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
    }
}

namespace Alvorio.ZTB.QingBiao.Properties
{
    /// <summary>
    /// 强类型资源类
    /// </summary>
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
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Alvorio.ZTB.QingBiao.Properties.Resources", typeof(Resources).Assembly);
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

        internal static byte[] Dog_xml
        {
            get
            {
                object obj = ResourceManager.GetObject("Dog_xml", resourceCulture);
                return ((byte[])(obj));
            }
        }

        internal static byte[] Dog6_xml
        {
            get
            {
                object obj = ResourceManager.GetObject("Dog6_xml", resourceCulture);
                return ((byte[])(obj));
            }
        }

        internal static byte[] PublicKey
        {
            get
            {
                object obj = ResourceManager.GetObject("PublicKey", resourceCulture);
                return ((byte[])(obj));
            }
        }

        internal static string QBBaseInfo
        {
            get
            {
                return ResourceManager.GetString("QBBaseInfo", resourceCulture);
            }
        }

        internal static string QBBaseInfo_DQShanDong
        {
            get
            {
                return ResourceManager.GetString("QBBaseInfo_DQShanDong", resourceCulture);
            }
        }

        internal static string QBInfo
        {
            get
            {
                return ResourceManager.GetString("QBInfo", resourceCulture);
            }
        }

        internal static string QBInfo_DQHuBeiSheng
        {
            get
            {
                return ResourceManager.GetString("QBInfo_DQHuBeiSheng", resourceCulture);
            }
        }

        internal static string QDHashTable_DQAnHui
        {
            get
            {
                return ResourceManager.GetString("QDHashTable_DQAnHui", resourceCulture);
            }
        }

        internal static string QDHashTable_DQFuJian
        {
            get
            {
                return ResourceManager.GetString("QDHashTable_DQFuJian", resourceCulture);
            }
        }

        internal static string QDHashTable_DQGuangXi
        {
            get
            {
                return ResourceManager.GetString("QDHashTable_DQGuangXi", resourceCulture);
            }
        }

        internal static string QDHashTable_DQGuiZhou
        {
            get
            {
                return ResourceManager.GetString("QDHashTable_DQGuiZhou", resourceCulture);
            }
        }

        internal static string QDHashTable_DQHaiNing
        {
            get
            {
                return ResourceManager.GetString("QDHashTable_DQHaiNing", resourceCulture);
            }
        }

        internal static string QDHashTable_DQHeBei
        {
            get
            {
                return ResourceManager.GetString("QDHashTable_DQHeBei", resourceCulture);
            }
        }

        internal static string QDHashTable_DQHeiLongJiangGGZY
        {
            get
            {
                return ResourceManager.GetString("QDHashTable_DQHeiLongJiangGGZY", resourceCulture);
            }
        }

        internal static string QDHashTable_DQHNGGZY
        {
            get
            {
                return ResourceManager.GetString("QDHashTable_DQHNGGZY", resourceCulture);
            }
        }

        internal static string QDHashTable_DQHuBeiSheng
        {
            get
            {
                return ResourceManager.GetString("QDHashTable_DQHuBeiSheng", resourceCulture);
            }
        }

        internal static string QDHashTable_DQHYC
        {
            get
            {
                return ResourceManager.GetString("QDHashTable_DQHYC", resourceCulture);
            }
        }

        internal static string QDHashTable_DQJiangSu
        {
            get
            {
                return ResourceManager.GetString("QDHashTable_DQJiangSu", resourceCulture);
            }
        }

        internal static string QDHashTable_DQJLSYTH
        {
            get
            {
                return ResourceManager.GetString("QDHashTable_DQJLSYTH", resourceCulture);
            }
        }

        internal static string QDHashTable_DQLiaoNing
        {
            get
            {
                return ResourceManager.GetString("QDHashTable_DQLiaoNing", resourceCulture);
            }
        }

        internal static string QDHashTable_DQNanTongGGZY
        {
            get
            {
                return ResourceManager.GetString("QDHashTable_DQNanTongGGZY", resourceCulture);
            }
        }

        internal static string QDHashTable_DQShanDong
        {
            get
            {
                return ResourceManager.GetString("QDHashTable_DQShanDong", resourceCulture);
            }
        }

        internal static string QDHashTable_DQXEPT
        {
            get
            {
                return ResourceManager.GetString("QDHashTable_DQXEPT", resourceCulture);
            }
        }

        internal static string QDHashTable_DQXianECommon
        {
            get
            {
                return ResourceManager.GetString("QDHashTable_DQXianECommon", resourceCulture);
            }
        }

        internal static string QDHashTable_DQXinJiang
        {
            get
            {
                return ResourceManager.GetString("QDHashTable_DQXinJiang", resourceCulture);
            }
        }

        internal static string QDHashTable_DQXJYGCG
        {
            get
            {
                return ResourceManager.GetString("QDHashTable_DQXJYGCG", resourceCulture);
            }
        }

        internal static string QDHashTable_DQZheJiang
        {
            get
            {
                return ResourceManager.GetString("QDHashTable_DQZheJiang", resourceCulture);
            }
        }

        internal static string QDInfo_DQAnHui
        {
            get
            {
                return ResourceManager.GetString("QDInfo_DQAnHui", resourceCulture);
            }
        }

        internal static string QDInfo_DQFuJian
        {
            get
            {
                return ResourceManager.GetString("QDInfo_DQFuJian", resourceCulture);
            }
        }

        internal static string QDInfo_DQGuangXi
        {
            get
            {
                return ResourceManager.GetString("QDInfo_DQGuangXi", resourceCulture);
            }
        }

        internal static string QDInfo_DQGuiZhou
        {
            get
            {
                return ResourceManager.GetString("QDInfo_DQGuiZhou", resourceCulture);
            }
        }

        internal static string QDInfo_DQHaiNing
        {
            get
            {
                return ResourceManager.GetString("QDInfo_DQHaiNing", resourceCulture);
            }
        }

        internal static string QDInfo_DQHeBei
        {
            get
            {
                return ResourceManager.GetString("QDInfo_DQHeBei", resourceCulture);
            }
        }

        internal static string QDInfo_DQHeiLongJiangGGZY
        {
            get
            {
                return ResourceManager.GetString("QDInfo_DQHeiLongJiangGGZY", resourceCulture);
            }
        }

        internal static string QDInfo_DQHNGGZY
        {
            get
            {
                return ResourceManager.GetString("QDInfo_DQHNGGZY", resourceCulture);
            }
        }

        internal static string QDInfo_DQHuBeiSheng
        {
            get
            {
                return ResourceManager.GetString("QDInfo_DQHuBeiSheng", resourceCulture);
            }
        }

        internal static string QDInfo_DQHYC
        {
            get
            {
                return ResourceManager.GetString("QDInfo_DQHYC", resourceCulture);
            }
        }

        internal static string QDInfo_DQJiangSu
        {
            get
            {
                return ResourceManager.GetString("QDInfo_DQJiangSu", resourceCulture);
            }
        }

        internal static string QDInfo_DQJLSYTH
        {
            get
            {
                return ResourceManager.GetString("QDInfo_DQJLSYTH", resourceCulture);
            }
        }

        internal static string QDInfo_DQLiaoNing
        {
            get
            {
                return ResourceManager.GetString("QDInfo_DQLiaoNing", resourceCulture);
            }
        }

        internal static string QDInfo_DQNanTongGGZY
        {
            get
            {
                return ResourceManager.GetString("QDInfo_DQNanTongGGZY", resourceCulture);
            }
        }

        internal static string QDInfo_DQShanDong
        {
            get
            {
                return ResourceManager.GetString("QDInfo_DQShanDong", resourceCulture);
            }
        }

        internal static string QDInfo_DQXEPT
        {
            get
            {
                return ResourceManager.GetString("QDInfo_DQXEPT", resourceCulture);
            }
        }

        internal static string QDInfo_DQXianECommon
        {
            get
            {
                return ResourceManager.GetString("QDInfo_DQXianECommon", resourceCulture);
            }
        }

        internal static string QDInfo_DQXinJiang
        {
            get
            {
                return ResourceManager.GetString("QDInfo_DQXinJiang", resourceCulture);
            }
        }

        internal static string QDInfo_DQXJYGCG
        {
            get
            {
                return ResourceManager.GetString("QDInfo_DQXJYGCG", resourceCulture);
            }
        }

        internal static string QDInfo_DQZheJiang
        {
            get
            {
                return ResourceManager.GetString("QDInfo_DQZheJiang", resourceCulture);
            }
        }

        internal static string 开放接口授权码
        {
            get
            {
                return ResourceManager.GetString("开放接口授权码", resourceCulture);
            }
        }
    }
}

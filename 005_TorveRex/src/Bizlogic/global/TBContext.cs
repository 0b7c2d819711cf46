/*
 * Holds the program-wide runtime state and builds it from the BasicDB settings. CreateInstance
 * picks a region subclass by reflection when the assembly contains
 * TorveRex.Bizlogic.{Area}.TBContext, and picks a region ProjectFileInfo the same way. It then
 * fills paths, flags, CA certificate settings and the MsgCode table, and Program stores the result
 * in Instance. Pages call the Fire* methods to raise the three progress events: first the bar's
 * range, then the current values, then the end.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using TorveRex.Bizlogic.Common;
using TorveRex.Bizlogic.context;
using TorveRex.Bizlogic.ProcessEventArgs;

namespace TorveRex.Bizlogic.@global
{
    /// <summary>
    /// 消息编码表的一项：一个网址。
    /// </summary>
    public class MsgCode
    {
        public string MsgUrl { get; set; }
    }

    /// <summary>
    /// 程序运行时的上下文：设置、路径、当前项目、当前页面和进度事件。Instance 按地区建立为
    /// TorveRex.Bizlogic.{Area}.TBContext（有这个类时），地区版本由此改写标题等行为。
    /// </summary>
    public class TBContext
    {
        /// <summary>
        /// Set once at start-up by Program.Main from CreateInstance; pages reach the shared context
        /// through the Instance property.
        /// </summary>
        private static TBContext m_Instance;
        public static TBContext Instance
        {
            get { return m_Instance; }
            set { m_Instance = value; }
        }

        public BasicDB BasicDB { get; set; }
        public string Area { get; set; }
        public CAContext CAContext { get; set; }
        public FileOpi FileOpi { get; set; }
        public ZtbCaExternalProxy ZtbCaExternalProxy { get; set; }
        public ProjectFileInfo ProjectFileInfo { get; set; }
        /// <summary>
        /// 主窗口当前显示的页面。
        /// </summary>
        public BaseForm CurrentBaseForm { get; set; }
        /// <summary>
        /// Built by CreateInstance from the [MsgCode] section: each key of the section maps to a
        /// MsgCode whose MsgUrl is the raw value.
        /// </summary>
        public Dictionary<string, MsgCode> MsgCodeList { get; set; }
        /// <summary>
        /// 地区信息（地区代码），空时网址只带地区编码。
        /// </summary>
        public string DQInfo { get; set; }
        /// <summary>
        /// 加密锁号，没有加密锁时为空。
        /// </summary>
        public string DogNum { get; set; }
        /// <summary>
        /// 投标单位名称。
        /// </summary>
        public string TBDW { get; set; }
        /// <summary>
        /// 模板的临时目录，以分隔符结尾。
        /// </summary>
        public string TemplateTmpPath { get; set; }
        /// <summary>
        /// 文件查看工具所在的目录，以分隔符结尾。
        /// </summary>
        public string ZTBFileViewPath { get; set; }
        /// <summary>
        /// Both flags are true only when the BasicDB value equals "true" ignoring case; any other
        /// text, including an empty one, gives false.
        /// </summary>
        public bool IsScanCode { get; set; }
        public bool IsShowH5 { get; set; }

        /// <summary>
        /// Raised only through the Fire* methods below, synchronously on the caller's thread; with
        /// no subscriber the Fire* call does nothing.
        /// </summary>
        public event ProcessEventHandler InitProcessBar;
        public event ProcessEventHandler DoProcess;
        public event ProcessEventHandler ProcessEnd;

        /// <summary>
        /// 按设置建立上下文：地区版本的类（TorveRex.Bizlogic.{Area}.TBContext、ProjectFileInfo）存在时用它。
        /// </summary>
        public static TBContext CreateInstance(BasicDB basicDB)
        {
            // Assembly.GetType returns null when no such region class exists, so the base class is
            // used. A region class must derive from TBContext and have a public parameterless
            // constructor, or the cast or Activator.CreateInstance throws. Example: Area "Abc"
            // looks for TorveRex.Bizlogic.Abc.TBContext.
            Type type = typeof(TBContext).Assembly.GetType("TorveRex.Bizlogic." + basicDB.Area + ".TBContext") ?? typeof(TBContext);
            TBContext context = (TBContext)Activator.CreateInstance(type);
            context.BasicDB = basicDB;
            context.Area = basicDB.Area;
            context.DQInfo = basicDB.GetValue("DQInfo");
            context.IsScanCode = basicDB.GetValue("IsScanCode").Equals("true", StringComparison.OrdinalIgnoreCase);
            context.IsShowH5 = basicDB.GetValue("IsShowH5").Equals("true", StringComparison.OrdinalIgnoreCase);
            // Gives {StartupPath}\Template\tmp\ with a trailing separator, which TBYLBFrm relies
            // on when it appends file names.
            context.TemplateTmpPath = context.GetTemplatePath() + "\\tmp\\";
            context.ZTBFileViewPath = Application.StartupPath + "\\";
            context.CAContext = new CAContext();
            context.FileOpi = new FileOpi();
            // Same exact-name lookup as for the context itself, falling back to the base
            // ProjectFileInfo.
            context.ProjectFileInfo = (ProjectFileInfo)Activator.CreateInstance(context.GetExtType("TorveRex.Bizlogic." + basicDB.Area + ".ProjectFileInfo") ?? typeof(ProjectFileInfo));
            string certFile = basicDB.GetValue("CACertFile");
            context.ZtbCaExternalProxy = new ZtbCaExternalProxy
            {
                CertFile = certFile.Length == 0 ? "" : Path.Combine(Application.StartupPath, certFile),
                CertPassword = basicDB.GetValue("CACertPassword")
            };
            context.MsgCodeList = new Dictionary<string, MsgCode>();
            foreach (KeyValuePair<string, string> item in basicDB.GetSection("MsgCode"))
            {
                context.MsgCodeList[item.Key] = new MsgCode { MsgUrl = item.Value };
            }
            return context;
        }

        /// <summary>
        /// 设置主窗口的标题和状态栏，返回是否已设置。
        /// </summary>
        public virtual bool ChageFormBasicInfo(Form mainForm, StatusStrip statusBar)
        {
            // The base version sets only the title and leaves statusBar untouched; region
            // subclasses override it.
            mainForm.Text = "投标文件制作工具";
            return true;
        }

        /// <summary>
        /// 模板目录（其下 tmp 是当前项目的模板临时目录）。
        /// </summary>
        public string GetTemplatePath()
        {
            return Application.StartupPath + "\\Template";
        }

        /// <summary>
        /// 地区专用的类型（按全名），没有时为 null。
        /// </summary>
        public Type GetExtType(string typeName)
        {
            // Looks only in this assembly and only by exact full name, so a type in any other
            // assembly is not found.
            return typeof(TBContext).Assembly.GetType(typeName);
        }

        /// <summary>
        /// 加密锁（Sense5）中存放本产品授权的模块：BasicDB.ini 的 [Sense5] 节，原样交给加密锁代理。
        /// </summary>
        public Dictionary<string, string> GetSense5Module()
        {
            return BasicDB.GetSection("Sense5");
        }

        public void FireInitProcessBar(string title, int min, int max)
        {
            // Defaults to percent display with a visible close box.
            FireInitProcessBar(title, min, max, Common.ProcessEventArgs.SowType.Percent, true);
        }

        public void FireInitProcessBar(string title, int min, int max, Common.ProcessEventArgs.SowType showType, bool isShowCloseBox)
        {
            if (InitProcessBar != null)
            {
                // Value starts at min, so the bar begins empty.
                InitProcessBar(this, new Common.ProcessEventArgs { Title = title, Minimum = min, Maximum = max, Value = min, ShowType = showType, IsShowCloseBox = isShowCloseBox });
            }
        }

        public void FireDoProcess(string msg, int value)
        {
            if (DoProcess != null)
            {
                DoProcess(this, new Common.ProcessEventArgs { Message = msg, Value = value });
            }
        }

        public void FireProcessEnd()
        {
            if (ProcessEnd != null)
            {
                ProcessEnd(this, new Common.ProcessEventArgs());
            }
        }
    }
}

/*
 * Holds the detection settings read from an XML file. Instance loads DetectionContext.xml from the
 * program's base directory on first access, and every call to Load replaces the shared instance,
 * so later reads of Instance return the most recently loaded file. A missing file gives empty
 * strings and empty collections instead of an error.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace MessageObject
{
    /// <summary>
    /// 环境检测的设置：从程序目录下的 DetectionContext.xml 读取，
    /// 也可用 Load 从指定文件重新读取
    /// </summary>
    public class DetectionContext
    {
        /// <summary>
        /// 设置文件名（在程序目录下）
        /// </summary>
        public const string SettingsFileName = "DetectionContext.xml";

        /// <summary>
        /// Shared settings object; it stays null until Instance is first read or Load is called.
        /// </summary>
        private static DetectionContext instance;

        public static DetectionContext Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, SettingsFileName));
                }
                return instance;
            }
        }

        /// <summary>
        /// 可信站点地址
        /// </summary>
        public List<string> AddressList { get; set; } = new List<string>();

        /// <summary>
        /// 控件的最低版本，键为检测项名（如 "CheckAlvorioCA"）
        /// </summary>
        public Dictionary<string, string> Versions { get; set; } = new Dictionary<string, string>();

        /// <summary>
        /// CA 类型
        /// </summary>
        public string CAType { get; set; } = "";

        /// <summary>
        /// 控件检测：键为检测项类名（或 "CheckRootCA" 等开关），值为 "false" 时不检测
        /// </summary>
        public Dictionary<string, string> CheckControls { get; set; } = new Dictionary<string, string>();

        /// <summary>
        /// 根证书名称，逗号分隔
        /// </summary>
        public string RootCA { get; set; } = "";

        /// <summary>
        /// 签章检测类型
        /// </summary>
        public string SignatureCheckType { get; set; } = "";

        /// <summary>
        /// 手机证书加密证书文件路径
        /// </summary>
        public string MobileCertEnc { get; set; } = "";

        /// <summary>
        /// 手机证书签名证书内容
        /// </summary>
        public string MobileCertSign { get; set; } = "";

        /// <summary>
        /// 从设置文件读取并作为当前设置；文件不存在时为空设置
        /// </summary>
        public static DetectionContext Load(string path)
        {
            DetectionContext ctx = new DetectionContext();
            // Without the file, the property initializer defaults stay in place.
            if (File.Exists(path))
            {
                XElement root = XDocument.Load(path).Root;
                // An absent element casts to null and becomes an empty string, so these properties
                // are never null after Load.
                ctx.CAType = (string)root.Element("CAType") ?? "";
                ctx.RootCA = (string)root.Element("RootCA") ?? "";
                ctx.SignatureCheckType = (string)root.Element("SignatureCheckType") ?? "";
                ctx.MobileCertEnc = (string)root.Element("MobileCertEnc") ?? "";
                ctx.MobileCertSign = (string)root.Element("MobileCertSign") ?? "";
                ctx.AddressList = root.Elements("AddressList").Elements().Select(e => e.Value.Trim()).ToList();
                // Keys come from each child's Name attribute. A repeated Name throws
                // ArgumentException and a missing one throws ArgumentNullException, and either one
                // ends Load before the shared instance changes.
                ctx.Versions = root.Elements("Versions").Elements().ToDictionary(e => (string)e.Attribute("Name"), e => e.Value.Trim());
                ctx.CheckControls = root.Elements("CheckControls").Elements().ToDictionary(e => (string)e.Attribute("Name"), e => e.Value.Trim());
            }
            // The instance is replaced only after the whole file has parsed, so an exception above
            // leaves the previous settings in use.
            instance = ctx;
            return ctx;
        }
    }
}

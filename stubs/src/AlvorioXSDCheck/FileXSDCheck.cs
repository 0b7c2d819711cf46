// 替身：外部程序集 AlvorioXSDCheck 的 FileXSDCheck（清单 XSD 校验，无法获得）。
// 校验交给 System.Xml.Schema；各 XSD 校验代码的 XSD 作为数据嵌在本程序集里（Xsd/代码[_项目类型[_标段类型]].xsd）。
// 每条错误为"行|列|节点|说明"，由 XSD 错误说明插件(XSDCheckDesc)转成给用户看的文字。
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Schema;

namespace AlvorioXSDCheck
{
    public class FileXSDCheck
    {
        public List<string> CheckXSDFile(string xmlFile, string diQu, string projectType, string biaoDuanType,
            string areaName, string zbTempCode, string ext1, string ext2, string ext3, out string checkDiQu)
        {
            checkDiQu = diQu;
            foreach (string name in new[] { diQu + "_" + projectType + "_" + biaoDuanType, diQu + "_" + projectType, diQu })
            {
                Stream xsd = typeof(FileXSDCheck).Assembly.GetManifestResourceStream("AlvorioXSDCheck." + name + ".xsd");
                if (xsd != null)
                {
                    checkDiQu = name;
                    XmlSchemaSet schemas = new XmlSchemaSet();
                    schemas.Add(null, XmlReader.Create(xsd));
                    return Validate(xmlFile, schemas);
                }
            }
            return new List<string> { "0|0||没有 XSD 校验代码 " + diQu + " 的校验文件" };
        }

        /// <summary>
        /// 按 XSD 校验清单文件，返回全部错误（格式不对的 XML 在出错处停下）
        /// </summary>
        internal static List<string> Validate(string xmlFile, XmlSchemaSet schemas)
        {
            List<string> errors = new List<string>();
            XmlReaderSettings settings = new XmlReaderSettings { ValidationType = ValidationType.Schema, Schemas = schemas };
            XmlReader reader = null;
            settings.ValidationEventHandler += (sender, e) =>
                errors.Add(e.Exception.LineNumber + "|" + e.Exception.LinePosition + "|" + reader.Name + "|" + e.Message);
            try
            {
                using (reader = XmlReader.Create(xmlFile, settings))
                {
                    while (reader.Read())
                    {
                    }
                }
            }
            catch (XmlException ex)
            {
                errors.Add(ex.LineNumber + "|" + ex.LinePosition + "||" + ex.Message);
            }
            return errors;
        }
    }
}

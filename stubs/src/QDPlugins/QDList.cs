// 替身：清单报表插件 PDFWriter.dll 与清标插件 QB.dll（外部插件，无法获得）共用的清单读取。
// 读的清单格式：根元素的属性为项目信息，其下 UnitProject(Name, Code) 为单位工程，
// 单位工程下 QDItem(Code, Name, Unit, Quantity, Price) 为清单项目，Material(Code, Name, Unit, Quantity, Price) 为材料。
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;

namespace QDPlugins
{
    public class QDRow
    {
        public string Code;
        public string Name;
        public string Unit;
        public decimal Quantity;
        /// <summary>单价（招标清单为控制单价或基准单价，可以没有）</summary>
        public decimal? Price;

        public decimal Total
        {
            get { return decimal.Round(Quantity * (Price ?? 0), 2); }
        }
    }

    public class QDUnit
    {
        public string Name;
        public string Code;
        public List<QDRow> Items = new List<QDRow>();
        public List<QDRow> Materials = new List<QDRow>();

        public decimal Total
        {
            get { return Items.Sum(i => i.Total); }
        }
    }

    public class QDList
    {
        /// <summary>项目信息（根元素的属性，按文件中的顺序）</summary>
        public List<KeyValuePair<string, string>> Info = new List<KeyValuePair<string, string>>();
        public List<QDUnit> Units = new List<QDUnit>();

        public decimal Total
        {
            get { return Units.Sum(u => u.Total); }
        }

        public string this[string name]
        {
            get { return Info.Where(kv => kv.Key == name).Select(kv => kv.Value).FirstOrDefault() ?? ""; }
        }

        public static QDList Load(byte[] xml)
        {
            XmlDocument document = new XmlDocument();
            document.XmlResolver = null;
            document.Load(new MemoryStream(xml));
            QDList list = new QDList();
            foreach (XmlAttribute attribute in document.DocumentElement.Attributes)
            {
                list.Info.Add(new KeyValuePair<string, string>(attribute.Name, attribute.Value));
            }
            foreach (XmlElement unitNode in document.DocumentElement.SelectNodes("UnitProject"))
            {
                QDUnit unit = new QDUnit { Name = unitNode.GetAttribute("Name"), Code = unitNode.GetAttribute("Code") };
                foreach (XmlElement node in unitNode.ChildNodes.OfType<XmlElement>())
                {
                    QDRow row = new QDRow
                    {
                        Code = node.GetAttribute("Code"),
                        Name = node.GetAttribute("Name"),
                        Unit = node.GetAttribute("Unit"),
                        Quantity = Number(node.GetAttribute("Quantity")) ?? 0,
                        Price = Number(node.GetAttribute("Price")),
                    };
                    if (node.Name == "QDItem")
                    {
                        unit.Items.Add(row);
                    }
                    else if (node.Name == "Material")
                    {
                        unit.Materials.Add(row);
                    }
                }
                list.Units.Add(unit);
            }
            return list;
        }

        private static decimal? Number(string text)
        {
            decimal value;
            return decimal.TryParse(text, NumberStyles.Number, CultureInfo.InvariantCulture, out value) ? value : (decimal?)null;
        }
    }
}

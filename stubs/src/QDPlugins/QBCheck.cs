// 替身：清标插件 QB.dll（外部插件，无法获得）的清标算法：把投标清单与招标清单逐项比较，
// 结果为清标结果库的表（列名即清标组态 QBInfo 的 QBCode）：
//   QDError 清单错项：E1 编码不一致（一方没有该项目）、E2 工程量不一致、E3 名称不一致、E4 单位不一致；
//   Risk 单价风险：投标单价高出招标控制单价的比率（不高于控制单价为 0），高出 50% 以上判定为 σ；投标占比为该项合价占投标总价之比；
//   QHFC 价差调整：同编码材料的基准单价（招标）、价差单价（投标减基准）与数量；
//   SingleRate 单项指标：各单位工程占投标总价的百分比；SearchItem 清标查询的检查项目与结果。
using System.Collections.Generic;
using System.Data.Common;
using System.Globalization;
using System.Linq;

namespace QDPlugins
{
    public class QBResult
    {
        public static readonly Dictionary<string, string[]> Tables = new Dictionary<string, string[]>
        {
            { "QDError", new[] { "DWGC TEXT", "XMBM TEXT", "XMMC TEXT", "ErrorTypeKey TEXT" } },
            { "Risk", new[] { "XMBM TEXT", "XMMC TEXT", "RiskRate REAL", "TenderRate REAL", "Pan TEXT" } },
            { "QHFC", new[] { "ID INTEGER", "XMBM TEXT", "CLMC TEXT", "DW TEXT", "JZDJ REAL", "JCDJ REAL", "SL REAL" } },
            { "SingleRate", new[] { "ZBMC TEXT", "SMRate TEXT" } },
            { "SearchItem", new[] { "ID INTEGER", "Name TEXT", "Result TEXT" } },
        };

        public readonly Dictionary<string, List<object[]>> Rows = Tables.Keys.ToDictionary(t => t, t => new List<object[]>());
    }

    public static class QBCheck
    {
        /// <summary>
        /// 投标清单自身的检查：单项指标
        /// </summary>
        public static void SingleRate(QDList tb, QBResult result)
        {
            decimal total = tb.Total;
            foreach (QDUnit unit in tb.Units)
            {
                decimal rate = total == 0 ? 0 : unit.Total / total * 100;
                result.Rows["SingleRate"].Add(new object[] { unit.Name + "占投标总价", rate.ToString("0.00", CultureInfo.InvariantCulture) + "%" });
            }
        }

        /// <summary>
        /// 投标清单与招标清单逐项比较
        /// </summary>
        public static void Compare(QDList zb, QDList tb, QBResult result)
        {
            List<object[]> errors = result.Rows["QDError"];
            decimal total = tb.Total;
            foreach (QDUnit zbUnit in zb.Units)
            {
                QDUnit tbUnit = tb.Units.FirstOrDefault(u => u.Code == zbUnit.Code) ?? new QDUnit();
                foreach (QDRow zbItem in zbUnit.Items)
                {
                    QDRow tbItem = tbUnit.Items.FirstOrDefault(i => i.Code == zbItem.Code);
                    if (tbItem == null)
                    {
                        errors.Add(new object[] { zbUnit.Name, zbItem.Code, zbItem.Name, "E1" });
                        continue;
                    }
                    if (tbItem.Quantity != zbItem.Quantity)
                    {
                        errors.Add(new object[] { zbUnit.Name, zbItem.Code, tbItem.Name, "E2" });
                    }
                    if (tbItem.Name != zbItem.Name)
                    {
                        errors.Add(new object[] { zbUnit.Name, zbItem.Code, tbItem.Name, "E3" });
                    }
                    if (tbItem.Unit != zbItem.Unit)
                    {
                        errors.Add(new object[] { zbUnit.Name, zbItem.Code, tbItem.Name, "E4" });
                    }
                    if (zbItem.Price > 0 && tbItem.Price != null)
                    {
                        decimal riskRate = System.Math.Max(0, (tbItem.Price.Value - zbItem.Price.Value) / zbItem.Price.Value);
                        result.Rows["Risk"].Add(new object[] { tbItem.Code, tbItem.Name, (double)riskRate,
                            total == 0 ? 0 : (double)(tbItem.Total / total), riskRate > 0.5m ? "σ" : "" });
                    }
                }
                foreach (QDRow tbItem in tbUnit.Items.Where(i => !zbUnit.Items.Any(z => z.Code == i.Code)))
                {
                    errors.Add(new object[] { zbUnit.Name, tbItem.Code, tbItem.Name, "E1" });
                }
                foreach (QDRow tbMaterial in tbUnit.Materials)
                {
                    QDRow zbMaterial = zbUnit.Materials.FirstOrDefault(m => m.Code == tbMaterial.Code);
                    if (zbMaterial != null && zbMaterial.Price != null)
                    {
                        result.Rows["QHFC"].Add(new object[] { result.Rows["QHFC"].Count + 1, tbMaterial.Code, tbMaterial.Name, tbMaterial.Unit,
                            (double)zbMaterial.Price.Value, (double)((tbMaterial.Price ?? 0) - zbMaterial.Price.Value), (double)tbMaterial.Quantity });
                    }
                }
            }
            foreach (QDUnit tbUnit in tb.Units.Where(u => !zb.Units.Any(z => z.Code == u.Code)))
            {
                errors.AddRange(tbUnit.Items.Select(i => new object[] { tbUnit.Name, i.Code, i.Name, "E1" }));
            }
        }

        /// <summary>
        /// 重建清标结果表
        /// </summary>
        public static void CreateTables(DbConnection conn)
        {
            foreach (var table in QBResult.Tables)
            {
                QDStore.Execute(conn, "DROP TABLE IF EXISTS " + table.Key);
                QDStore.Execute(conn, "CREATE TABLE " + table.Key + " (" + string.Join(", ", table.Value) + ")");
            }
        }

        /// <summary>
        /// 把清标结果追加进结果表，并重写清标查询的检查项目
        /// </summary>
        public static void Write(DbConnection conn, QBResult result)
        {
            foreach (var table in result.Rows.Where(t => t.Key != "SearchItem"))
            {
                string values = string.Join(", ", QBResult.Tables[table.Key].Select((c, i) => "@p" + i));
                foreach (object[] row in table.Value)
                {
                    QDStore.Execute(conn, "INSERT INTO " + table.Key + " VALUES (" + values + ")", row);
                }
            }
            QDStore.Execute(conn, "DELETE FROM SearchItem");
            QDStore.Execute(conn, "INSERT INTO SearchItem SELECT 1, '清单错项', count(*) FROM QDError");
            QDStore.Execute(conn, "INSERT INTO SearchItem SELECT 2, '单价风险', count(*) FROM Risk WHERE RiskRate <> 0");
        }
    }
}

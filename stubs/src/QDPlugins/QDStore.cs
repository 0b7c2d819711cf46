// 替身：清单报表插件 PDFWriter.dll 与清标插件 QB.dll（外部插件，无法获得）共用的清单库：
// 导入的清单（原文件字节与项目信息）按序号存进宿主给的数据库连接（清标结果库，SQLite）的清单信息表。
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

namespace QDPlugins
{
    public static class QDStore
    {
        /// <summary>招标清单的序号</summary>
        public const string ZBIndex = "ZB";

        /// <summary>山东临沂(_15)的清单信息表：PDFApp、BDApp 写入，BDQB 读取（两个插件都不由宿主传表名）</summary>
        public const string FileInfoTable = "FileInfo";

        /// <summary>
        /// 建清单信息表（没有时），清掉该序号以前导入的清单
        /// </summary>
        public static void Prepare(DbConnection conn, string table, string index)
        {
            Execute(conn, "CREATE TABLE IF NOT EXISTS " + Quote(table)
                + " (FileIndex TEXT, FileName TEXT, DQInfo TEXT, XMType TEXT, BiaoDuanType TEXT, ProjectName TEXT, Total REAL, Xml BLOB)");
            Execute(conn, "DELETE FROM " + Quote(table) + " WHERE FileIndex = @p0", index);
        }

        /// <summary>
        /// 读入清单（格式不对时抛出异常）并存进清单信息表
        /// </summary>
        public static QDList Save(DbConnection conn, string table, string index, string name, byte[] xml, string dqInfo, string xmType, string biaoDuanType)
        {
            QDList list = QDList.Load(xml);
            Prepare(conn, table, index);
            Execute(conn, "INSERT INTO " + Quote(table) + " VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7)",
                index, name, dqInfo, xmType, biaoDuanType, list["ProjectName"], (double)list.Total, xml);
            return list;
        }

        /// <summary>
        /// 取回某序号的清单，没有导入时为 null
        /// </summary>
        public static QDList Load(DbConnection conn, string table, string index)
        {
            using (DbCommand command = Command(conn, "SELECT Xml FROM " + Quote(table) + " WHERE FileIndex = @p0", index))
            {
                byte[] xml = command.ExecuteScalar() as byte[];
                return xml == null ? null : QDList.Load(xml);
            }
        }

        /// <summary>
        /// 已导入的投标清单：序号与名称
        /// </summary>
        public static List<KeyValuePair<string, string>> Bidders(DbConnection conn, string table)
        {
            List<KeyValuePair<string, string>> bidders = new List<KeyValuePair<string, string>>();
            using (DbCommand command = Command(conn, "SELECT FileIndex, FileName FROM " + Quote(table) + " WHERE FileIndex <> @p0", ZBIndex))
            using (DbDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    bidders.Add(new KeyValuePair<string, string>(reader.GetString(0), reader.GetString(1)));
                }
            }
            return bidders;
        }

        public static void Execute(DbConnection conn, string sql, params object[] values)
        {
            using (DbCommand command = Command(conn, sql, values))
            {
                command.ExecuteNonQuery();
            }
        }

        public static string Quote(string name)
        {
            return "\"" + name.Replace("\"", "\"\"") + "\"";
        }

        private static DbCommand Command(DbConnection conn, string sql, params object[] values)
        {
            if (conn.State != ConnectionState.Open)
            {
                conn.Open();
            }
            DbCommand command = conn.CreateCommand();
            command.CommandText = sql;
            for (int i = 0; i < values.Length; i++)
            {
                DbParameter parameter = command.CreateParameter();
                parameter.ParameterName = "@p" + i;
                parameter.Value = values[i];
                command.Parameters.Add(parameter);
            }
            return command;
        }
    }
}

/*
 * Opens one SQLite connection in the constructor and keeps it open until CloseConn is called.
 * Every query goes through CreateCommand, which binds the values array to positional parameters
 * @p0, @p1 and so on. The ProviderType passed in is only stored, so an Access-style connection
 * string still opens an SQLite file at its Data Source. Connection only builds an OLE DB string,
 * and DB keeps nothing from it except the Data Source.
 */
using System;
using System.Data;
using System.Data.Common;
using Mono.Data.Sqlite;

namespace Alvorio.Data
{
    /// <summary>
    /// 数据库类型
    /// </summary>
    public enum ProviderType
    {
        /// <summary>
        /// Access数据库(在本机映射为同一路径的SQLite文件)
        /// </summary>
        Access,
        /// <summary>
        /// SQLite数据库
        /// </summary>
        SQLite
    }

    /// <summary>
    /// 连接字符串
    /// </summary>
    public class Connection
    {
        /// <summary>
        /// Access 2007 连接字符串
        /// </summary>
        public static string GetConnectionString_Access2007(string dbPath)
        {
            return "Provider=Microsoft.ACE.OLEDB.12.0;Data Source=" + dbPath + ";Persist Security Info=False";
        }
    }

    /// <summary>
    /// 数据库访问(SQLite)
    /// </summary>
    public class DB
    {
        private readonly SqliteConnection conn;

        public DB(string connectionString, ProviderType providerType)
        {
            DbConnectionStringBuilder builder = new DbConnectionStringBuilder();
            builder.ConnectionString = connectionString;
            // Only the Data Source value survives: "Provider=...;Data Source=C:\q.db;Persist
            // Security Info=False" becomes "Data Source=C:\q.db;Version=3". A string with no Data
            // Source key is used whole as the path.
            string dataSource = builder.ContainsKey("Data Source") ? builder["Data Source"].ToString() : connectionString;
            conn = new SqliteConnection("Data Source=" + dataSource + ";Version=3");
            // The connection opens here, so a failing open throws from the constructor rather than
            // at the first query.
            conn.Open();
            DBProviderType = providerType;
        }

        /// <summary>
        /// 数据库类型
        /// </summary>
        public ProviderType DBProviderType { get; private set; }

        /// <summary>
        /// 查询，返回数据视图；values 依次是 SQL 中的参数 @p0、@p1……
        /// </summary>
        public DataView ExecuteDataView(string sql, params object[] values)
        {
            DataTable table = new DataTable();
            using (SqliteCommand cmd = CreateCommand(sql, values))
            using (SqliteDataAdapter adapter = new SqliteDataAdapter(cmd))
            {
                adapter.Fill(table);
            }
            // The table is filled completely before the view is returned, so the view stays usable
            // after the command and adapter are disposed.
            return table.DefaultView;
        }

        /// <summary>
        /// 执行增删改，返回受影响的行数；values 依次是参数 @p0、@p1……
        /// </summary>
        public int ExecuteNonQuery(string sql, params object[] values)
        {
            using (SqliteCommand cmd = CreateCommand(sql, values))
            {
                return cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// 查询第一行第一列，转为整数(无结果为0)
        /// </summary>
        public int ExecuteToInt(string sql, params object[] values)
        {
            object value = ExecuteScalar(sql, values);
            // A count(*) result comes back as a 64-bit integer and is narrowed here, so 1L becomes
            // 1; no row or a NULL gives 0.
            return (value == null || value == DBNull.Value) ? 0 : Convert.ToInt32(value);
        }

        /// <summary>
        /// 查询第一行第一列，转为字符串(无结果为空串)
        /// </summary>
        public string ExecuteToString(string sql, params object[] values)
        {
            object value = ExecuteScalar(sql, values);
            return (value == null || value == DBNull.Value) ? "" : value.ToString();
        }

        /// <summary>
        /// 关闭连接
        /// </summary>
        public void CloseConn()
        {
            conn.Close();
        }

        private object ExecuteScalar(string sql, object[] values)
        {
            using (SqliteCommand cmd = CreateCommand(sql, values))
            {
                return cmd.ExecuteScalar();
            }
        }

        private SqliteCommand CreateCommand(string sql, object[] values)
        {
            SqliteCommand cmd = new SqliteCommand(sql, conn);
            for (int i = 0; i < values.Length; i++)
            {
                // With values {"Risk", null}, the command gets @p0 = "Risk" and @p1 =
                // DBNull.Value, because null is replaced by DBNull.Value so that it binds as SQL
                // NULL.
                cmd.Parameters.Add(new SqliteParameter("@p" + i, values[i] ?? DBNull.Value));
            }
            return cmd;
        }
    }
}

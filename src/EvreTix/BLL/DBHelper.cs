/*
 * Runs every SQLite statement in the module. Each public call opens its own connection and closes
 * it when done. Values bind by position as @p0, @p1 and so on. On the first open in the AppDomain,
 * an empty database is built from the App_Data script. GetModel maps the first row of a result
 * onto an entity by property name.
 */
using System;
using System.Configuration;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Web;
using EvreTix.Common;
using Mono.Data.Sqlite;

namespace EvreTix.BLL
{
    /// <summary>
    /// SQLite数据库访问，参数依次为 @p0、@p1…
    /// </summary>
    public static class DBHelper
    {
        private static readonly object locker = new object();
        /// <summary>
        /// Set once the schema check has run. If the check throws, it stays false and the next open
        /// tries again.
        /// </summary>
        private static bool ready = false;

        private static SqliteConnection Open()
        {
            SqliteConnection conn = new SqliteConnection(ConfigurationManager.ConnectionStrings["Microblog"].ConnectionString);
            conn.Open();
            lock (locker)
            {
                // The flag is checked inside the lock, so only one thread ever runs the check or
                // the script.
                if (!ready)
                {
                    using (SqliteCommand cmd = new SqliteCommand("select count(*) from sqlite_master", conn))
                    {
                        // No objects in sqlite_master means a new, empty database, so the whole
                        // script runs as one batch.
                        if (Convert.ToInt32(cmd.ExecuteScalar()) == 0)
                        {
                            cmd.CommandText = File.ReadAllText(Path.Combine(HttpRuntime.AppDomainAppPath, "App_Data", "Microblog.sql"));
                            cmd.ExecuteNonQuery();
                        }
                    }
                    ready = true;
                }
            }
            return conn;
        }

        private static SqliteCommand Command(SqliteConnection conn, string sql, object[] values)
        {
            SqliteCommand cmd = new SqliteCommand(sql, conn);
            for (int i = 0; i < values.Length; i++)
            {
                // The i-th value becomes @pi. A statement that needs one value twice uses the same
                // name twice, as Select_User does.
                cmd.Parameters.AddWithValue("@p" + i, values[i]);
            }
            return cmd;
        }

        public static DataTable ExecuteTable(string sql, params object[] values)
        {
            using (SqliteConnection conn = Open())
            using (SqliteDataAdapter sda = new SqliteDataAdapter(Command(conn, sql, values)))
            {
                DataTable dt = new DataTable();
                sda.Fill(dt);
                return dt;
            }
        }

        public static int ExecuteNonQuery(string sql, params object[] values)
        {
            using (SqliteConnection conn = Open())
            {
                // Returns the affected row count. Callers read a count above 0 as success.
                return Command(conn, sql, values).ExecuteNonQuery();
            }
        }

        public static int ExecuteScalar(string sql, params object[] values)
        {
            using (SqliteConnection conn = Open())
            {
                // The scalar is converted through its text form: a null result gives 0, and a
                // value outside the int range also gives 0.
                return DataConverter.CLng(Command(conn, sql, values).ExecuteScalar());
            }
        }

        /// <summary>
        /// 首行转为实体，无记录返回null
        /// </summary>
        public static T GetModel<T>(DataTable dt) where T : class, new()
        {
            if (dt.Rows.Count == 0)
            {
                return null;
            }
            T model = new T();
            foreach (PropertyInfo pi in typeof(T).GetProperties())
            {
                // Properties with no matching column, or whose value is NULL, keep their defaults.
                // Extra columns are ignored.
                if (dt.Columns.Contains(pi.Name) && dt.Rows[0][pi.Name] != DBNull.Value)
                {
                    // ChangeType lets a SQLite integer, read as a long, fill an int property.
                    pi.SetValue(model, Convert.ChangeType(dt.Rows[0][pi.Name], pi.PropertyType), null);
                }
            }
            return model;
        }

        /// <summary>
        /// 逗号分隔的ID列表转为整数列表
        /// </summary>
        public static string GetIDList(string ids)
        {
            // Every entry becomes an integer, and a non-number becomes 0. An empty string gives
            // "0".
            return string.Join(",", ids.Split(',').Select(id => DataConverter.CLng(id)));
        }
    }
}

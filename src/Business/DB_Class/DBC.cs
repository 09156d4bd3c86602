/*
 * Runs SQL text over OLE DB with the connection string chosen at type load. Each call opens its
 * own connection and closes it when done, so no state is kept between calls. Queries fill tables,
 * data sets or pages of rows, and the other calls return a row count or a scalar.
 */
using System;
using System.Configuration;
using System.Data;
using System.Data.OleDb;
using System.IO;

namespace DB_Class
{
    /// <summary>Data access of the web CMS/shop: SQL text run on the Access database through OLE DB.</summary>
    public class DBC
    {
        /// <summary>appSetting "ConnectionString", else App_Data/Business.mdb beside the program.</summary>
        public static string ConnectionString = ConfigurationManager.AppSettings["ConnectionString"]
            ?? "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "App_Data", "Business.mdb");

        public int ExecuteSql(string sql)
        {
            using (var conn = new OleDbConnection(ConnectionString))
            {
                conn.Open();
                // Returns the number of rows changed. The using block closes the connection
                // afterwards.
                return new OleDbCommand(sql, conn).ExecuteNonQuery();
            }
        }

        public DataTable ExecuteSqlDt(string sql) { return ExecuteSqlDt(sql, "Table"); }

        public DataTable ExecuteSqlDt(string sql, string tableName)
        {
            var dt = new DataTable(tableName);
            // The adapter opens and closes the connection itself.
            using (var da = new OleDbDataAdapter(sql, ConnectionString)) da.Fill(dt);
            return dt;
        }

        /// <summary>Page <paramref name="current"/> (from 1) of <paramref name="pageSize"/> rows, in table tableName.</summary>
        public DataSet ExecuteSqlDs(string sql, int current, int pageSize, string tableName)
        {
            var ds = new DataSet();
            // The start record is (current−1)·pageSize, so page 3 of 10 skips 20 rows and takes up
            // to 10. A current of 0 or less is treated as page 1.
            using (var da = new OleDbDataAdapter(sql, ConnectionString)) da.Fill(ds, Math.Max(current - 1, 0) * pageSize, pageSize, tableName);
            return ds;
        }

        public int ExecuteCount(string sql)
        {
            using (var conn = new OleDbConnection(ConnectionString))
            {
                conn.Open();
                // A query returning no row gives null, which Convert.ToInt32 turns into 0.
                return Convert.ToInt32(new OleDbCommand(sql, conn).ExecuteScalar());
            }
        }
    }
}

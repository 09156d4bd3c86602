// The planning files' own data access (AutoDA): stored procedures and SQL text over System.Data.SqlClient.
using System;
using System.Configuration;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;

namespace AutoDA
{
    /// <summary>One connection shared by every call made on the instance.</summary>
    public class DATran : IDisposable
    {
        /// <summary>
        /// Opened by the first command, not by the constructor, and kept open until Dispose.
        /// </summary>
        readonly SqlConnection conn;

        /// <summary>Connection string "AutoDA" of the program's config.</summary>
        public DATran() : this(ConfigurationManager.ConnectionStrings["AutoDA"].ConnectionString) { }

        /// <summary>
        /// Only creates the connection; nothing is opened here.
        /// </summary>
        public DATran(string connectionString)
        {
            conn = new SqlConnection(connectionString);
        }

        public DataSet ExcuteSP(string spName, params DbParameter[] p) { return Fill(Command(spName, CommandType.StoredProcedure, p)); }

        /// <summary>Rows affected; output parameters come back in the caller's parameter objects.</summary>
        public int ExcuteSPNonQuery(string spName, params DbParameter[] p) { return NonQuery(Command(spName, CommandType.StoredProcedure, p)); }

        public DataSet ExcuteSql(string sql) { return Fill(Command(sql, CommandType.Text, null)); }

        public int ExcuteSqlNonQuery(string sql) { return NonQuery(Command(sql, CommandType.Text, null)); }

        public DataTable ExcuteSqlForTable(string sql)
        {
            DataSet ds = ExcuteSql(sql);
            // An empty DataTable is returned when the command yields no result set, so callers
            // never get null.
            return ds.Tables.Count > 0 ? ds.Tables[0] : new DataTable();
        }

        /// <summary>
        /// Opens when the connection is in any state other than Open.
        /// </summary>
        void Open() { if (conn.State != ConnectionState.Open) conn.Open(); }

        SqlCommand Command(string text, CommandType type, DbParameter[] p)
        {
            Open();
            var cmd = new SqlCommand(text, conn) { CommandType = type };
            // The caller's parameter objects are added as they are. Fill and NonQuery clear them
            // afterwards, because a SqlParameter can belong to only one command's collection at a
            // time.
            if (p != null) foreach (DbParameter x in p) cmd.Parameters.Add(x);
            return cmd;
        }

        static DataSet Fill(SqlCommand cmd)
        {
            var ds = new DataSet();
            // The connection is already open, so SqlDataAdapter leaves it open after filling.
            try { new SqlDataAdapter(cmd).Fill(ds); }
            finally { cmd.Parameters.Clear(); }
            return ds;
        }

        static int NonQuery(SqlCommand cmd)
        {
            try { return cmd.ExecuteNonQuery(); }
            finally { cmd.Parameters.Clear(); }
        }

        /// <summary>
        /// Disposing the connection closes it if it is open.
        /// </summary>
        public void Dispose()
        {
            conn.Dispose();
        }
    }
}

/*
 * Runs parameterised SQL against the database whose connection string DB_Class.DBC gives. Scalar,
 * Execute and Query each open and dispose their own connection. Fill instead uses the connection
 * the caller passes in, as Schedule does with the connection it holds as a field.
 */
using System.Data;
using System.Data.OleDb;

namespace DataAccess
{
    /// <summary>Parameterised statements (positional ?) on the database of DB_Class.DBC.</summary>
    internal static class OleDbQuery
    {
        static OleDbCommand Command(OleDbConnection conn, string sql, object[] values)
        {
            var cmd = new OleDbCommand(sql, conn);
            // OLE DB binds by position, not by name, so the values must come in the same order as
            // the ? markers.
            foreach (object v in values) cmd.Parameters.AddWithValue("?", v);
            return cmd;
        }

        public static object Scalar(string sql, params object[] values)
        {
            using (var conn = new OleDbConnection(DB_Class.DBC.ConnectionString))
            {
                conn.Open();
                return Command(conn, sql, values).ExecuteScalar();
            }
        }

        public static int Execute(string sql, params object[] values)
        {
            using (var conn = new OleDbConnection(DB_Class.DBC.ConnectionString))
            {
                conn.Open();
                return Command(conn, sql, values).ExecuteNonQuery();
            }
        }

        public static void Fill(DataSet ds, string table, OleDbConnection conn, string sql, params object[] values)
        {
            using (var da = new OleDbDataAdapter(Command(conn, sql, values))) da.Fill(ds, table);
        }

        public static DataSet Query(string table, string sql, params object[] values)
        {
            var ds = new DataSet();
            // The connection is not opened here; the adapter's Fill opens a closed connection for
            // the query and closes it again.
            using (var conn = new OleDbConnection(DB_Class.DBC.ConnectionString)) Fill(ds, table, conn, sql, values);
            return ds;
        }
    }
}

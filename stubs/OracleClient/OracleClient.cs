// Stand-in for System.Data.OracleClient (no Oracle server can run here): the connection, command and data adapter
// members the Evvenex DAL calls, running Oracle SQL on SqlEngine (SQLite). "Data Source=X" opens catalog X.
using System.Data.Common;
using SqlEngine;

namespace System.Data.OracleClient
{
    public sealed class OracleConnection : IDisposable
    {
        internal Database Db;
        public string ConnectionString { get; set; }
        public OracleConnection(string connectionString) { ConnectionString = connectionString; }

        public void Open()
        {
            var b = new DbConnectionStringBuilder { ConnectionString = ConnectionString };
            Db = Database.OpenCatalog((string)b["Data Source"], Dialect.Oracle);
        }

        public void Close() { Db?.Dispose(); Db = null; }
        public void Dispose() { Close(); }
    }

    public sealed class OracleCommand : IDisposable
    {
        public string CommandText { get; set; }
        public OracleConnection Connection { get; set; }
        public OracleCommand(string commandText, OracleConnection connection) { CommandText = commandText; Connection = connection; }

        internal SqlResult Run()
        {
            try { return Connection.Db.Execute(CommandText, null); }
            catch (SqlEngineException ex) { throw new OracleException(ex.Message, ex); }
        }

        public int ExecuteNonQuery() { return Run().RowsAffected; }

        public object ExecuteScalar()
        {
            SqlResult r = Run();
            return r.Tables.Count == 0 || r.Tables[0].Rows.Count == 0 ? null : r.Tables[0].Rows[0][0];
        }

        public void Dispose() { }
    }

    public sealed class OracleDataAdapter
    {
        readonly OracleCommand command;
        public OracleDataAdapter(OracleCommand selectCommand) { command = selectCommand; }
        public OracleDataAdapter(string selectCommandText, OracleConnection connection) : this(new OracleCommand(selectCommandText, connection)) { }

        /// <summary>Adds each result as Table, Table1, ...; unquoted names come back upper-case, as Oracle gives them.</summary>
        public int Fill(DataSet dataSet)
        {
            bool opened = command.Connection.Db == null;
            if (opened) command.Connection.Open();
            try
            {
                int rows = 0;
                foreach (DataTable t in command.Run().Tables)
                {
                    // Every column name is upper-cased here, quoted aliases included, whereas
                    // Oracle keeps the case of a quoted identifier.
                    foreach (DataColumn c in t.Columns) c.ColumnName = c.ColumnName.ToUpperInvariant();
                    // Names come from the table count, so a second Fill into the same DataSet adds
                    // Table1, where the real adapter, mapping to Table, appends rows to the
                    // existing Table.
                    t.TableName = dataSet.Tables.Count == 0 ? "Table" : "Table" + dataSet.Tables.Count;
                    dataSet.Tables.Add(t);
                    rows += t.Rows.Count;
                }
                return rows;
            }
            finally { if (opened) command.Connection.Close(); }
        }
    }

    public sealed class OracleException : DbException
    {
        public OracleException(string message, Exception inner) : base(message, inner) { }
    }
}

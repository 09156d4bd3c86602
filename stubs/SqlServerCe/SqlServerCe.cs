// Stand-in for SQL Server Compact (System.Data.SqlServerCe), which is Windows-native and cannot run here: the members
// that PRIVENIX and its data access classes call, over the SqlEngine (SQLite). A database file <name>.sdf is a SQLite
// file, created on first use from the schema script <name>.sql (looked up in Database/ beside the program).
using System.Collections.Generic;
using System.IO;
using SqlEngine;

namespace System.Data.SqlServerCe
{
    /// <summary>
    /// Opens the SQLite-backed engine database named by the connection string's Data Source and
    /// runs command text on it with name/value parameters, wrapping engine errors in
    /// SqlCeException; a transaction object only marks itself ended and forwards commit or rollback
    /// to the connection's database.
    /// </summary>
    public sealed class SqlCeConnection : IDisposable
    {
        readonly object sync = new object();
        internal Database Db;
        internal SqlCeTransaction Current;

        public SqlCeConnection(string connectionString) { ConnectionString = connectionString; }

        public string ConnectionString { get; }
        public ConnectionState State => Db != null ? ConnectionState.Open : ConnectionState.Closed;

        /// <summary>The file of the Data Source key; a file: URI and backslashes (as a CodeBase path gives them) are read as a path.</summary>
        public string DataSource
        {
            get
            {
                foreach (string part in ConnectionString.Split(';'))
                {
                    int eq = part.IndexOf('=');
                    if (eq < 0 || !part.Substring(0, eq).Trim().Equals("Data Source", StringComparison.OrdinalIgnoreCase)) continue;
                    string v = part.Substring(eq + 1).Trim().Trim('\'', '"');
                    if (v.StartsWith("file:", StringComparison.OrdinalIgnoreCase)) v = "/" + v.Substring(5).TrimStart('/');
                    return Path.DirectorySeparatorChar == '/' ? v.Replace('\\', '/') : v;
                }
                throw new ArgumentException("Data Source is missing from the connection string.");
            }
        }

        public void Open()
        {
            lock (sync)
            {
                if (Db != null) throw new InvalidOperationException("The connection is already open.");
                string file = DataSource;
                Db = Database.Open(file, Path.GetFileNameWithoutExtension(file) + ".sql", Dialect.TSql);
            }
        }

        public SqlCeTransaction BeginTransaction()
        {
            if (Db == null) throw new InvalidOperationException("The connection is not open.");
            Db.BeginTransaction();
            return Current = new SqlCeTransaction(this);
        }

        public void Close()
        {
            lock (sync)
            {
                if (Db == null) return;
                if (Db.InTransaction) Db.Rollback();
                Db.Dispose();
                Db = null;
            }
        }

        public void Dispose() { Close(); }
    }

    public sealed class SqlCeTransaction : IDisposable
    {
        bool done;
        internal SqlCeTransaction(SqlCeConnection connection) { Connection = connection; }
        public SqlCeConnection Connection { get; }

        public void Commit() { End(); Connection.Db.Commit(); }
        public void Rollback() { End(); Connection.Db.Rollback(); }
        public void Dispose() { if (!done && Connection.Db != null) Rollback(); }

        void End()
        {
            if (done) throw new InvalidOperationException("The transaction has already been committed or rolled back.");
            done = true;
            Connection.Current = null;
        }
    }

    public sealed class SqlCeParameter
    {
        public SqlCeParameter(string name, object value) { ParameterName = name; Value = value; }
        public string ParameterName { get; set; }
        public object Value { get; set; }
    }

    public sealed class SqlCeParameterCollection : List<SqlCeParameter>
    {
        public SqlCeParameter AddWithValue(string name, object value)
        {
            var p = new SqlCeParameter(name, value ?? DBNull.Value);
            Add(p);
            return p;
        }
    }

    public sealed class SqlCeCommand : IDisposable
    {
        public SqlCeCommand(string commandText, SqlCeConnection connection) { CommandText = commandText; Connection = connection; }
        public string CommandText { get; set; }
        public SqlCeConnection Connection { get; set; }
        public SqlCeTransaction Transaction { get; set; }
        public SqlCeParameterCollection Parameters { get; } = new SqlCeParameterCollection();

        internal SqlResult Run()
        {
            if (Connection == null || Connection.Db == null) throw new InvalidOperationException("The connection is not open.");
            var ps = Parameters.ConvertAll(p => new SqlParam(p.ParameterName, p.Value));
            try { return Connection.Db.Execute(CommandText, ps); }
            catch (SqlEngineException ex) { throw new SqlCeException(ex.Message, ex); }
        }

        /// <summary>
        /// A negative row count becomes 0 here, while the real SqlCeCommand returns -1 for
        /// statements other than UPDATE, INSERT and DELETE.
        /// </summary>
        public int ExecuteNonQuery() { return Math.Max(Run().RowsAffected, 0); }

        public object ExecuteScalar()
        {
            SqlResult r = Run();
            return r.Tables.Count > 0 && r.Tables[0].Rows.Count > 0 ? r.Tables[0].Rows[0][0] : null;
        }

        public void Dispose() { }
    }

    public sealed class SqlCeDataAdapter
    {
        public SqlCeDataAdapter(SqlCeCommand selectCommand) { SelectCommand = selectCommand; }
        public SqlCeCommand SelectCommand { get; set; }

        /// <summary>Fills the first table of the DataSet (a new one when it has none); the rows come back Unchanged.</summary>
        public int Fill(DataSet dataSet)
        {
            SqlResult r = SelectCommand.Run();
            DataTable rows = r.Tables.Count > 0 ? r.Tables[0] : new DataTable();
            if (dataSet.Tables.Count == 0) { rows.TableName = "Table"; dataSet.Tables.Add(rows); }
            else { dataSet.Tables[0].Merge(rows, false, MissingSchemaAction.Add); dataSet.Tables[0].AcceptChanges(); }
            return rows.Rows.Count;
        }
    }

    public sealed class SqlCeException : Exception
    {
        public SqlCeException(string message, Exception inner) : base(message, inner) { }
    }
}

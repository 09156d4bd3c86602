// Stand-in for System.Data.OleDb (Mono's OLE DB does not work here): the provider types over SqlEngine, compiled as source
// into the parts that use OLE DB. Provider Microsoft.Jet.OLEDB.4.0: Data Source is the .mdb path, kept as a SQLite file and
// created on first use from the schema <name>.sql found beside it or in a schema folder (see SqlEngine.Database.FindSchema);
// its SQL is Jet SQL. Other providers (SQLOLEDB): Initial Catalog names an engine catalog; the SQL is T-SQL.
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;
using System.IO;
using System.Linq;
using SqlEngine;

namespace System.Data.OleDb
{
    public enum OleDbType
    {
        Empty = 0, SmallInt = 2, Integer = 3, Single = 4, Double = 5, Currency = 6, Date = 7, BSTR = 8, Error = 10, Boolean = 11,
        Variant = 12, Decimal = 14, TinyInt = 16, UnsignedTinyInt = 17, UnsignedSmallInt = 18, UnsignedInt = 19, BigInt = 20,
        UnsignedBigInt = 21, Filetime = 64, Guid = 72, Binary = 128, Char = 129, WChar = 130, Numeric = 131, DBDate = 133,
        DBTime = 134, DBTimeStamp = 135, VarNumeric = 139, VarChar = 200, LongVarChar = 201, VarWChar = 202, LongVarWChar = 203,
        VarBinary = 204, LongVarBinary = 205
    }

    public class OleDbException : DbException
    {
        public OleDbException(string message, Exception inner) : base(message, inner) { }
        /// <summary>
        /// Gives the engine's error number, or 0, where the real provider gives the HRESULT of the
        /// failure.
        /// </summary>
        public override int ErrorCode => (InnerException as SqlEngineException)?.Number ?? 0;
    }

    public sealed class OleDbConnection : DbConnection
    {
        string connectionString = "";
        internal Database Db;
        internal OleDbTransaction Tx;
        public OleDbConnection() { }
        public OleDbConnection(string connectionString) { ConnectionString = connectionString; }
        public override string ConnectionString { get => connectionString; set => connectionString = value ?? ""; }
        string Part(string key) =>
            connectionString.Split(';').Select(p => p.Split(new[] { '=' }, 2)).Where(p => p.Length == 2 && p[0].Trim().Equals(key, StringComparison.OrdinalIgnoreCase))
                .Select(p => p[1].Trim().Trim('"', '\'')).FirstOrDefault();
        public string Provider => Part("Provider") ?? "";
        bool IsJet => Provider.StartsWith("Microsoft.Jet", StringComparison.OrdinalIgnoreCase) || Provider.StartsWith("Microsoft.ACE", StringComparison.OrdinalIgnoreCase);
        public override string Database => Part("Initial Catalog") ?? Part("Database") ?? "";
        public override string DataSource => Part("Data Source") ?? "";
        /// <summary>
        /// A fixed version string, returned even while the connection is closed; the real
        /// connection asks the provider and needs to be open.
        /// </summary>
        public override string ServerVersion => "08.00.0000";
        public override ConnectionState State => Db == null ? ConnectionState.Closed : ConnectionState.Open;

        public override void Open()
        {
            if (Db != null) throw new InvalidOperationException("The connection is already open.");
            try
            {
                if (IsJet)
                {
                    string file = DataSource.Replace('\\', Path.DirectorySeparatorChar), beside = Path.ChangeExtension(file, ".sql");
                    Db = SqlEngine.Database.Open(file, File.Exists(beside) ? beside : Path.GetFileNameWithoutExtension(file) + ".sql", Dialect.Jet);
                }
                else Db = SqlEngine.Database.OpenCatalog(Database, Dialect.TSql);
            }
            catch (Exception ex) when (!(ex is OleDbException)) { throw new OleDbException(ex.Message, ex); }
        }

        public override void Close()
        {
            if (Db == null) return;
            if (Db.InTransaction) Db.Rollback();
            Db.Dispose();
            Db = null;
            Tx = null;
        }

        protected override void Dispose(bool disposing) { if (disposing) Close(); base.Dispose(disposing); }
        public override void ChangeDatabase(string databaseName) { throw new NotSupportedException(); }
        public new OleDbTransaction BeginTransaction() => (OleDbTransaction)BeginDbTransaction(IsolationLevel.ReadCommitted);
        public new OleDbTransaction BeginTransaction(IsolationLevel level) => (OleDbTransaction)BeginDbTransaction(level);
        /// <summary>
        /// The isolation level is only recorded on the transaction and the database is never told
        /// of it, unlike the real provider, which sets it.
        /// </summary>
        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            if (Db == null) throw new InvalidOperationException("The connection is not open.");
            Db.BeginTransaction();
            return Tx = new OleDbTransaction(this, isolationLevel);
        }
        public new OleDbCommand CreateCommand() => new OleDbCommand(null, this);
        protected override DbCommand CreateDbCommand() => CreateCommand();
    }

    public sealed class OleDbTransaction : DbTransaction
    {
        OleDbConnection conn;
        readonly IsolationLevel level;
        internal OleDbTransaction(OleDbConnection c, IsolationLevel l) { conn = c; level = l; }
        public new OleDbConnection Connection => conn;
        protected override DbConnection DbConnection => conn;
        public override IsolationLevel IsolationLevel => level;
        public override void Commit() { Done().Commit(); }
        public override void Rollback() { Done().Rollback(); }
        Database Done()
        {
            if (conn?.Db == null) throw new InvalidOperationException("This transaction has completed; it is no longer usable.");
            var db = conn.Db;
            conn.Tx = null;
            conn = null;
            return db;
        }
    }

    public sealed class OleDbParameter : DbParameter
    {
        OleDbType? type;
        public OleDbParameter() { }
        public OleDbParameter(string name, object value) { ParameterName = name; Value = value; }
        public OleDbParameter(string name, OleDbType type) { ParameterName = name; OleDbType = type; }
        public OleDbParameter(string name, OleDbType type, int size) : this(name, type) { Size = size; }
        public OleDbParameter(string name, OleDbType type, int size, string sourceColumn) : this(name, type, size) { SourceColumn = sourceColumn; }
        /// <summary>
        /// Precision and scale are accepted but dropped here; the real parameter keeps them.
        /// </summary>
        public OleDbParameter(string name, OleDbType type, int size, ParameterDirection direction, bool isNullable, byte precision, byte scale, string sourceColumn, DataRowVersion sourceVersion, object value)
            : this(name, type, size, sourceColumn) { Direction = direction; IsNullable = isNullable; SourceVersion = sourceVersion; Value = value; }
        /// <summary>
        /// An untyped parameter reports VarWChar whatever its Value is; the real parameter infers
        /// the type from the value, for example Integer for an int.
        /// </summary>
        public OleDbType OleDbType { get => type ?? OleDbType.VarWChar; set => type = value; }
        public override DbType DbType
        {
            get
            {
                // Single gives Double and Currency gives Decimal here, where the real mapping
                // gives DbType.Single and DbType.Currency. UnsignedSmallInt and UnsignedInt
                // likewise widen to Int32 and Int64 instead of giving UInt16 and UInt32.
                switch (OleDbType)
                {
                    case OleDbType.SmallInt: return DbType.Int16;
                    case OleDbType.Integer: case OleDbType.UnsignedSmallInt: return DbType.Int32;
                    case OleDbType.BigInt: case OleDbType.UnsignedInt: return DbType.Int64;
                    case OleDbType.TinyInt: case OleDbType.UnsignedTinyInt: return DbType.Byte;
                    case OleDbType.Boolean: return DbType.Boolean;
                    case OleDbType.Single: case OleDbType.Double: return DbType.Double;
                    case OleDbType.Currency: case OleDbType.Decimal: case OleDbType.Numeric: case OleDbType.VarNumeric: return DbType.Decimal;
                    case OleDbType.Date: case OleDbType.DBDate: case OleDbType.DBTimeStamp: case OleDbType.Filetime: return DbType.DateTime;
                    case OleDbType.Guid: return DbType.Guid;
                    case OleDbType.Binary: case OleDbType.VarBinary: case OleDbType.LongVarBinary: return DbType.Binary;
                    default: return DbType.String;
                }
            }
            // Only Int32, DateTime, Decimal, Boolean and Double are kept. Any other DbType, Int64
            // and Guid among them, becomes VarWChar, where the real setter picks the matching
            // OleDbType.
            set { type = value == DbType.Int32 ? OleDbType.Integer : value == DbType.DateTime ? OleDbType.Date : value == DbType.Decimal ? OleDbType.Decimal : value == DbType.Boolean ? OleDbType.Boolean : value == DbType.Double ? OleDbType.Double : OleDbType.VarWChar; }
        }
        internal bool Typed => type.HasValue;
        public override ParameterDirection Direction { get; set; } = ParameterDirection.Input;
        public override bool IsNullable { get; set; }
        public override string ParameterName { get; set; } = "";
        public override int Size { get; set; }
        public override string SourceColumn { get; set; } = "";
        public override bool SourceColumnNullMapping { get; set; }
        public override DataRowVersion SourceVersion { get; set; } = DataRowVersion.Current;
        public override object Value { get; set; }
        public override void ResetDbType() { type = null; }
    }

    public sealed class OleDbParameterCollection : DbParameterCollection
    {
        readonly List<OleDbParameter> items = new List<OleDbParameter>();
        public OleDbParameter Add(OleDbParameter p) { items.Add(p); return p; }
        public OleDbParameter Add(string name, OleDbType type) => Add(new OleDbParameter(name, type));
        public OleDbParameter Add(string name, OleDbType type, int size) => Add(new OleDbParameter(name, type, size));
        public OleDbParameter Add(string name, OleDbType type, int size, string sourceColumn) => Add(new OleDbParameter(name, type, size, sourceColumn));
        public OleDbParameter AddWithValue(string name, object value) => Add(new OleDbParameter(name, value));
        public override int Add(object value) { Add((OleDbParameter)value); return items.Count - 1; }
        public override void AddRange(Array values) { foreach (object v in values) Add(v); }
        public new OleDbParameter this[int i] { get => items[i]; set => items[i] = value; }
        /// <summary>
        /// An unknown name gives ArgumentOutOfRangeException from the list here, where the real
        /// collection throws IndexOutOfRangeException.
        /// </summary>
        public new OleDbParameter this[string name] { get => items[IndexOf(name)]; set => items[IndexOf(name)] = value; }
        public override int Count => items.Count;
        public override object SyncRoot => items;
        public override bool IsFixedSize => false;
        public override bool IsReadOnly => false;
        public override bool IsSynchronized => false;
        public override void Clear() { items.Clear(); }
        public override bool Contains(object value) => items.Contains(value as OleDbParameter);
        public override bool Contains(string value) => IndexOf(value) >= 0;
        public override void CopyTo(Array array, int index) { ((ICollection)items).CopyTo(array, index); }
        public override IEnumerator GetEnumerator() => items.GetEnumerator();
        public override int IndexOf(object value) => items.IndexOf(value as OleDbParameter);
        public override int IndexOf(string name) => items.FindIndex(p => string.Equals(p.ParameterName, name, StringComparison.OrdinalIgnoreCase));
        public override void Insert(int index, object value) { items.Insert(index, (OleDbParameter)value); }
        public override void Remove(object value) { items.Remove(value as OleDbParameter); }
        public override void RemoveAt(int index) { items.RemoveAt(index); }
        public override void RemoveAt(string name) { items.RemoveAt(IndexOf(name)); }
        protected override DbParameter GetParameter(int index) => items[index];
        protected override DbParameter GetParameter(string name) => this[name];
        protected override void SetParameter(int index, DbParameter value) { items[index] = (OleDbParameter)value; }
        protected override void SetParameter(string name, DbParameter value) { this[name] = (OleDbParameter)value; }
    }

    public sealed class OleDbCommand : DbCommand, ICloneable
    {
        OleDbConnection conn;
        readonly OleDbParameterCollection parameters = new OleDbParameterCollection();
        public OleDbCommand() { }
        public OleDbCommand(string text) { CommandText = text; }
        public OleDbCommand(string text, OleDbConnection connection) { CommandText = text; conn = connection; }
        public OleDbCommand(string text, OleDbConnection connection, OleDbTransaction tx) : this(text, connection) { Transaction = tx; }
        public override string CommandText { get; set; } = "";
        public override int CommandTimeout { get; set; } = 30;
        public override CommandType CommandType { get; set; } = CommandType.Text;
        public override bool DesignTimeVisible { get; set; }
        public override UpdateRowSource UpdatedRowSource { get; set; }
        public new OleDbConnection Connection { get => conn; set => conn = value; }
        protected override DbConnection DbConnection { get => conn; set => conn = (OleDbConnection)value; }
        public new OleDbParameterCollection Parameters => parameters;
        protected override DbParameterCollection DbParameterCollection => parameters;
        public new OleDbTransaction Transaction { get; set; }
        protected override DbTransaction DbTransaction { get => Transaction; set => Transaction = (OleDbTransaction)value; }
        /// <summary>
        /// Cancel and Prepare do nothing, and CommandTimeout is never used to stop a running
        /// command.
        /// </summary>
        public override void Cancel() { }
        public override void Prepare() { }
        public object Clone()
        {
            var c = new OleDbCommand(CommandText, conn, Transaction) { CommandType = CommandType, CommandTimeout = CommandTimeout };
            // The copies keep only the name, value, direction, size and source column. OleDbType,
            // IsNullable and SourceVersion are lost, where the real Clone copies them as well.
            foreach (OleDbParameter p in parameters) c.Parameters.Add(new OleDbParameter(p.ParameterName, p.Value) { Direction = p.Direction, Size = p.Size, SourceColumn = p.SourceColumn });
            return c;
        }
        protected override DbParameter CreateDbParameter() => new OleDbParameter();
        public new OleDbParameter CreateParameter() => new OleDbParameter();

        /// <summary>Runs the command on the connection's database: Text with positional ? parameters, StoredProcedure by name.</summary>
        SqlResult Run()
        {
            if (conn?.Db == null) throw new InvalidOperationException("ExecuteReader requires an open and available Connection.");
            // No check is made that the command's transaction belongs to this connection or is
            // still open, which the real command does check.
            if (conn.Tx != null && Transaction == null) throw new InvalidOperationException("ExecuteReader requires the command to have a transaction when the connection assigned to the command is in a pending local transaction.");
            bool proc = CommandType == CommandType.StoredProcedure;
            var ps = new List<SqlParam>();
            foreach (OleDbParameter p in parameters) // OLE DB binds by position, procedures too: names are only labels
                ps.Add(new SqlParam(null, p.Value) { Direction = p.Direction, Type = p.Typed ? p.DbType : (DbType?)null });
            SqlResult r;
            try { r = proc ? conn.Db.ExecuteProcedure(CommandText, ps) : conn.Db.Execute(CommandText, ps); }
            catch (SqlEngineException ex) { throw new OleDbException(ex.Message, ex); }
            for (int i = 0; i < ps.Count; i++)
                if (parameters[i].Direction == ParameterDirection.ReturnValue) parameters[i].Value = r.ReturnValue ?? (object)DBNull.Value;
                else if (ps[i].IsOutput) parameters[i].Value = ps[i].Value;
            return r;
        }

        public override int ExecuteNonQuery() { var r = Run(); return r.Counts.Count > 0 ? r.Counts.Sum() : -1; } // rows of all statements, as SQL Server counts them
        public override object ExecuteScalar()
        {
            var r = Run();
            return r.Tables.Count > 0 && r.Tables[0].Rows.Count > 0 && r.Tables[0].Columns.Count > 0 ? r.Tables[0].Rows[0][0] : null;
        }
        public new OleDbDataReader ExecuteReader() => ExecuteReader(CommandBehavior.Default);
        public new OleDbDataReader ExecuteReader(CommandBehavior behavior)
        {
            // Every result set is held in memory before the reader is returned. Of the behavior
            // flags, only CloseConnection is honored; SingleRow, SchemaOnly and the others are
            // ignored.
            var r = Run();
            var reader = new OleDbDataReader(r.Tables.Count > 0 ? r.Tables.ToArray() : new[] { new DataTable() }, r.RowsAffected);
            if ((behavior & CommandBehavior.CloseConnection) != 0) reader.OnClose = conn.Close;
            return reader;
        }
        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior) => ExecuteReader(behavior);
    }

    /// <summary>The rows of the command's result sets, read in memory.</summary>
    public sealed class OleDbDataReader : DbDataReader
    {
        readonly DataTableReader r;
        readonly int affected;
        internal Action OnClose;
        internal OleDbDataReader(DataTable[] tables, int affected) { r = new DataTableReader(tables); this.affected = affected; }
        public override int RecordsAffected => affected;
        public override void Close() { r.Close(); OnClose?.Invoke(); OnClose = null; }
        public override int Depth => 0;
        public override int FieldCount => r.FieldCount;
        public override bool HasRows => r.HasRows;
        public override bool IsClosed => r.IsClosed;
        public override object this[int i] => r[i];
        public override object this[string name] => r[name];
        public override bool GetBoolean(int i) => r.GetBoolean(i);
        public override byte GetByte(int i) => r.GetByte(i);
        public override long GetBytes(int i, long o, byte[] b, int bo, int n) => r.GetBytes(i, o, b, bo, n);
        public override char GetChar(int i) => r.GetChar(i);
        public override long GetChars(int i, long o, char[] b, int bo, int n) => r.GetChars(i, o, b, bo, n);
        public override string GetDataTypeName(int i) => r.GetDataTypeName(i);
        public override DateTime GetDateTime(int i) => r.GetDateTime(i);
        public override decimal GetDecimal(int i) => r.GetDecimal(i);
        public override double GetDouble(int i) => r.GetDouble(i);
        public override IEnumerator GetEnumerator() => r.GetEnumerator();
        public override Type GetFieldType(int i) => r.GetFieldType(i);
        public override float GetFloat(int i) => r.GetFloat(i);
        public override Guid GetGuid(int i) => r.GetGuid(i);
        public override short GetInt16(int i) => r.GetInt16(i);
        public override int GetInt32(int i) => r.GetInt32(i);
        public override long GetInt64(int i) => r.GetInt64(i);
        public override string GetName(int i) => r.GetName(i);
        public override int GetOrdinal(string name) => r.GetOrdinal(name);
        public override DataTable GetSchemaTable() => r.GetSchemaTable();
        public override string GetString(int i) => r.GetString(i);
        public override object GetValue(int i) => r.GetValue(i);
        public override int GetValues(object[] values) => r.GetValues(values);
        public override bool IsDBNull(int i) => r.IsDBNull(i);
        public override bool NextResult() => r.NextResult();
        public override bool Read() => r.Read();
    }

    public sealed class OleDbDataAdapter : DbDataAdapter
    {
        public OleDbDataAdapter() { }
        public OleDbDataAdapter(OleDbCommand select) { SelectCommand = select; }
        public OleDbDataAdapter(string select, OleDbConnection connection) { SelectCommand = new OleDbCommand(select, connection); }
        public OleDbDataAdapter(string select, string connectionString) : this(select, new OleDbConnection(connectionString)) { }
        public new OleDbCommand SelectCommand { get => (OleDbCommand)base.SelectCommand; set => base.SelectCommand = value; }
        public new OleDbCommand InsertCommand { get => (OleDbCommand)base.InsertCommand; set => base.InsertCommand = value; }
        public new OleDbCommand UpdateCommand { get => (OleDbCommand)base.UpdateCommand; set => base.UpdateCommand = value; }
        public new OleDbCommand DeleteCommand { get => (OleDbCommand)base.DeleteCommand; set => base.DeleteCommand = value; }
    }
}

// Stand-in: the one SQL engine behind every database stand-in of this repository (SQL Server, SQL Server Compact,
// Access/Jet and Oracle cannot run here). It keeps each database in a SQLite file, opened through Mono.Data.Sqlite,
// creates it from the part's schema script on first use, and runs the project's SQL after rewriting the dialect forms
// that SQLite lacks (Dialect.cs and its partner files).
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace SqlEngine
{
    /// <summary>The SQL dialect a statement is written in.</summary>
    public enum Dialect { Sqlite, TSql, Jet, Oracle }

    /// <summary>One parameter of a statement or a procedure call. Output values are written back into Value.</summary>
    public sealed class SqlParam
    {
        public string Name;
        public object Value;
        public DbType? Type;
        public ParameterDirection Direction = ParameterDirection.Input;

        public SqlParam() { }
        public SqlParam(string name, object value) { Name = name; Value = value; }
        public bool IsOutput => Direction != ParameterDirection.Input;
    }

    /// <summary>What a batch gives back: its result tables, rows affected and the return value of a procedure.</summary>
    public sealed class SqlResult
    {
        public readonly List<DataTable> Tables = new List<DataTable>();
        /// <summary>Rows affected by the last data-changing statement (-1 when none ran).</summary>
        public int RowsAffected = -1;
        /// <summary>Rows affected by each data-changing statement, in order.</summary>
        public readonly List<int> Counts = new List<int>();
        public int? ReturnValue;

        public void AddCount(int n) { if (n < 0) return; Counts.Add(n); RowsAffected = n; }
        public void Append(SqlResult other)
        {
            Tables.AddRange(other.Tables);
            foreach (int n in other.Counts) AddCount(n);
            if (other.ReturnValue.HasValue) ReturnValue = other.ReturnValue;
        }
    }

    /// <summary>An error raised by the engine for a failing statement; Number follows SQL Server where one is known.</summary>
    public class SqlEngineException : Exception
    {
        public int Number { get; }
        public SqlEngineException(string message, int number = 50000, Exception inner = null) : base(message, inner) { Number = number; }
    }

    /// <summary>One open database: one SQLite file and one connection to it.</summary>
    public sealed partial class Database : IDisposable
    {
        const string DateFormat = "yyyy-MM-dd HH:mm:ss.fff";
        static readonly object createLock = new object();
        static string dataFolder;

        /// <summary>Folder of the catalog files: setting SqlEngine.DataFolder (appSettings) or SQLENGINE_DATA, else Data beside the program.</summary>
        public static string DataFolder
        {
            get
            {
                if (dataFolder == null)
                {
                    string f = null;
                    try { f = ConfigurationManager.AppSettings["SqlEngine.DataFolder"]; } catch (ConfigurationErrorsException) { }
                    if (string.IsNullOrEmpty(f)) f = Environment.GetEnvironmentVariable("SQLENGINE_DATA");
                    if (string.IsNullOrEmpty(f)) f = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data");
                    dataFolder = f;
                }
                return dataFolder;
            }
            set { dataFolder = value; }
        }

        /// <summary>Folders searched for schema scripts (Database beside the program, then SQLENGINE_SCHEMAS entries).</summary>
        public static readonly List<string> SchemaFolders = new List<string>();

        public string Path { get; }
        public Dialect Dialect { get; }
        public SqliteConnection Connection { get; }
        int transactionLevel;

        Database(string path, Dialect dialect)
        {
            Path = path;
            Dialect = dialect;
            RegisterFunctions();
            // Journal Mode in the connection string: else each Open switches the file back to DELETE, which waits for other writers
            Connection = new SqliteConnection("Data Source=" + path + ";Version=3;Pooling=False;Journal Mode=WAL");
            Connection.Open();
            using (var cmd = Connection.CreateCommand())
            {
                cmd.CommandText = "PRAGMA busy_timeout=10000;";
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>Opens the catalog of that name in DataFolder, creating it from schema script &lt;catalog&gt;.sql when it does not exist.</summary>
        public static Database OpenCatalog(string catalog, Dialect dialect)
        {
            return Open(System.IO.Path.Combine(DataFolder, catalog + ".db"), catalog + ".sql", dialect);
        }

        /// <summary>Opens the database file, creating it from the schema script (a path or a file name in a schema folder) when it does not exist.</summary>
        public static Database Open(string file, string schema, Dialect dialect)
        {
            file = System.IO.Path.GetFullPath(file);
            lock (createLock)
            {
                if (!File.Exists(file) || new FileInfo(file).Length == 0)
                {
                    string dir = System.IO.Path.GetDirectoryName(file);
                    if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
                    string temp = file + "." + Guid.NewGuid().ToString("N") + ".tmp";
                    using (var db = new Database(temp, dialect))
                    {
                        if (schema != null) db.RunScript(File.ReadAllText(FindSchema(schema)));
                    }
                    if (!File.Exists(file)) File.Move(temp, file); else File.Delete(temp);
                }
            }
            return new Database(file, dialect);
        }

        /// <summary>Finds a schema script: the path itself, or the file name in Database beside the program or in SQLENGINE_SCHEMAS.</summary>
        public static string FindSchema(string schema)
        {
            if (File.Exists(schema)) return schema;
            var folders = new List<string>(SchemaFolders);
            folders.Add(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Database"));
            string env = Environment.GetEnvironmentVariable("SQLENGINE_SCHEMAS");
            if (!string.IsNullOrEmpty(env)) folders.AddRange(env.Split(System.IO.Path.PathSeparator));
            foreach (string f in folders)
            {
                string p = System.IO.Path.Combine(f, System.IO.Path.GetFileName(schema));
                if (File.Exists(p)) return p;
            }
            throw new FileNotFoundException("schema script not found: " + schema);
        }

        /// <summary>Runs a schema script: batches split by GO lines; CREATE PROCEDURE/FUNCTION batches are stored, the rest run.</summary>
        public void RunScript(string script)
        {
            RunRaw("CREATE TABLE IF NOT EXISTS __routines (name TEXT PRIMARY KEY COLLATE NOCASE, kind TEXT, body TEXT)", null);
            foreach (string batch in Regex.Split(script, @"^\s*GO\s*;?\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase))
            {
                if (batch.Trim().Length == 0) continue;
                Match m = Regex.Match(batch, @"^\s*(?:--[^\n]*\n\s*)*CREATE\s+(PROCEDURE|PROC|FUNCTION)\s+(?:\[?dbo\]?\.)?\[?([\w]+)\]?", RegexOptions.IgnoreCase);
                if (m.Success)
                {
                    string kind = m.Groups[1].Value.ToUpperInvariant() == "FUNCTION" ? "FUNCTION" : "PROCEDURE";
                    RunRaw("INSERT OR REPLACE INTO __routines (name, kind, body) VALUES (@n, @k, @b)",
                        new[] { new SqlParam("@n", m.Groups[2].Value), new SqlParam("@k", kind), new SqlParam("@b", batch) });
                }
                else Execute(batch, null);
            }
        }

        /// <summary>The text of a stored procedure or function, or null.</summary>
        public string RoutineText(string name, out string kind)
        {
            kind = null;
            name = Regex.Replace(name.Trim(), @"^(\[?\w+\]?\.)?\[?dbo\]?\.|[\[\]]", "", RegexOptions.IgnoreCase);
            if (name.Contains(".")) name = name.Substring(name.LastIndexOf('.') + 1);
            var r = RunRaw("SELECT kind, body FROM __routines WHERE name = @n", new[] { new SqlParam("@n", name) });
            if (r.Tables.Count == 0 || r.Tables[0].Rows.Count == 0) return null;
            kind = (string)r.Tables[0].Rows[0][0];
            return (string)r.Tables[0].Rows[0][1];
        }

        /// <summary>Runs a batch in this database's dialect.</summary>
        public SqlResult Execute(string sql, IList<SqlParam> ps) { return Execute(sql, ps, Dialect); }

        /// <summary>Runs a batch written in the given dialect.</summary>
        public SqlResult Execute(string sql, IList<SqlParam> ps, Dialect dialect)
        {
            switch (dialect)
            {
                case Dialect.TSql: return TSqlBatch(sql, ps);
                case Dialect.Jet: return RunRaw(Rewrite.Jet(sql), ps);
                case Dialect.Oracle: return RunRaw(Rewrite.Oracle(sql), ps);
                default: return RunRaw(sql, ps);
            }
        }

        /// <summary>Calls a stored procedure with its parameters; output parameters and the return value are written back.</summary>
        public SqlResult ExecuteProcedure(string name, IList<SqlParam> ps)
        {
            return RunProcedure(name, ps);
        }

        public bool InTransaction => transactionLevel > 0;

        public void BeginTransaction()
        {
            if (transactionLevel == 0) RunRaw("BEGIN IMMEDIATE", null);
            else RunRaw("SAVEPOINT sp" + transactionLevel, null);
            transactionLevel++;
        }

        public void Commit()
        {
            if (transactionLevel == 0) return;
            transactionLevel--;
            RunRaw(transactionLevel == 0 ? "COMMIT" : "RELEASE sp" + transactionLevel, null);
        }

        /// <summary>Rolls the whole transaction back, as SQL Server's ROLLBACK does.</summary>
        public void Rollback()
        {
            if (transactionLevel == 0) return;
            transactionLevel = 0;
            RunRaw("ROLLBACK", null);
            if (tsqlReady) { tsqlReady = false; Enter(() => { }); }   // the T-SQL views, if made in the transaction, went with it
        }

        /// <summary>Runs SQLite text as it is: every statement of it, each result set read into a typed table.</summary>
        public SqlResult RunRaw(string sql, IList<SqlParam> ps)
        {
            var result = new SqlResult();
            using (var cmd = Connection.CreateCommand())
            {
                cmd.CommandText = sql;
                if (ps != null)
                    foreach (SqlParam p in ps)
                    {
                        if (p.Direction == ParameterDirection.ReturnValue) continue;
                        var sp = new SqliteParameter();
                        if (!string.IsNullOrEmpty(p.Name) && p.Name != "?")
                            sp.ParameterName = p.Name[0] == '@' || p.Name[0] == ':' || p.Name[0] == '$' ? p.Name : "@" + p.Name;
                        sp.Value = ToSqlite(p.Value);
                        cmd.Parameters.Add(sp);
                    }
                try
                {
                    using (var reader = cmd.ExecuteReader())
                    {
                        do
                        {
                            if (reader.FieldCount > 0) result.Tables.Add(ReadTable(reader));
                        } while (reader.NextResult());
                        if (reader.RecordsAffected >= 0 && !Regex.IsMatch(sql, @"^\s*(SELECT|PRAGMA|WITH|BEGIN|COMMIT|ROLLBACK|SAVEPOINT|RELEASE|CREATE|DROP|ALTER)\b", RegexOptions.IgnoreCase))
                            result.AddCount(reader.RecordsAffected);
                    }
                }
                catch (SqliteException ex)
                {
                    throw new SqlEngineException(ex.Message + " [" + sql + "]", ErrorNumber(ex), ex);
                }
            }
            return result;
        }

        static int ErrorNumber(SqliteException ex)
        {
            string m = ex.Message;
            if (m.Contains("UNIQUE") || m.Contains("PRIMARY KEY")) return 2627;
            if (m.Contains("NOT NULL")) return 515;
            if (m.Contains("no such table")) return 208;
            if (m.Contains("no such column")) return 207;
            if (m.Contains("syntax error")) return 102;
            return 50000;
        }

        /// <summary>The value as SQLite stores it: dates as text, booleans as 0/1, decimals as doubles, GUIDs as text.</summary>
        public static object ToSqlite(object v)
        {
            if (v == null || v is DBNull) return DBNull.Value;
            if (v is DateTime d) return d.ToString(DateFormat, CultureInfo.InvariantCulture);
            if (v is bool b) return b ? 1L : 0L;
            if (v is decimal m) return m == decimal.Truncate(m) && Math.Abs(m) < long.MaxValue ? (object)(long)m : (double)m;
            if (v is Guid g) return g.ToString().ToUpperInvariant();
            if (v is Enum) return Convert.ToInt64(v);
            if (v is char c) return c.ToString();
            if (v is TimeSpan t) return t.ToString();
            return v;
        }

        /// <summary>The .NET type of a declared column type, or null when there is none.</summary>
        public static Type TypeOfDeclared(string declared)
        {
            if (string.IsNullOrEmpty(declared)) return null;
            string t = declared.ToLowerInvariant();
            int paren = t.IndexOf('(');
            if (paren >= 0) t = t.Substring(0, paren);
            t = t.Trim();
            switch (t)
            {
                case "bigint": return typeof(long);
                case "smallint": return typeof(short);
                case "tinyint": return typeof(byte);
                case "int": case "integer": case "counter": case "autoincrement": case "long": return typeof(int);
                case "bit": case "bool": case "boolean": case "yesno": return typeof(bool);
                case "money": case "smallmoney": case "decimal": case "numeric": case "currency": case "number": return typeof(decimal);
                case "float": case "real": case "double": case "single": return typeof(double);
                case "datetime": case "smalldatetime": case "date": case "datetime2": case "timestamp": return typeof(DateTime);
                case "uniqueidentifier": case "guid": return typeof(Guid);
                case "binary": case "varbinary": case "image": case "blob": case "longbinary": return typeof(byte[]);
                default: return typeof(string);
            }
        }

        static DataTable ReadTable(SqliteDataReader reader)
        {
            int n = reader.FieldCount;
            var rows = new List<object[]>();
            while (reader.Read())
            {
                var values = new object[n];
                for (int i = 0; i < n; i++)
                    try { values[i] = reader.IsDBNull(i) ? DBNull.Value : reader.GetValue(i); }
                    catch (FormatException) { values[i] = reader.GetString(i); } // date text that Mono.Data.Sqlite cannot read (2024-1-5): ParseDate below
                rows.Add(values);
            }
            var table = new DataTable();
            var types = new Type[n];
            DataTable schema = null;
            try { schema = reader.GetSchemaTable(); } catch (Exception) { }   // once: it costs a query per column
            for (int i = 0; i < n; i++)
            {
                string declared = null;
                try { declared = reader.GetDataTypeName(i); } catch (Exception) { }
                Type t = HasDeclaredType(schema, i) ? TypeOfDeclared(IdentityType(schema, i, declared)) : null;
                if (t == null) t = TypeOfValues(rows, i);
                types[i] = t;
                string name = reader.GetName(i);
                if (string.IsNullOrEmpty(name)) name = "Column" + (i + 1);
                string unique = name;
                for (int k = 1; table.Columns.Contains(unique) && table.Columns[unique].ColumnName == unique; k++) unique = name + k;
                table.Columns.Add(unique, t);
            }
            table.BeginLoadData();
            foreach (object[] values in rows)
            {
                for (int i = 0; i < n; i++) values[i] = ConvertTo(values[i], types[i]);
                table.Rows.Add(values);
            }
            table.EndLoadData();
            table.AcceptChanges();
            return table;
        }

        /// <summary>Whether the column is a table column with a declared type (expressions have none).</summary>
        static bool HasDeclaredType(DataTable schema, int i)
        {
            try
            {
                object dt = schema.Rows[i]["DataTypeName"];
                object baseColumn = schema.Rows[i]["BaseColumnName"];
                return dt is string s && s.Length > 0 && baseColumn is string bc && bc.Length > 0;
            }
            catch (Exception) { return false; }
        }

        static Type TypeOfValues(List<object[]> rows, int i)
        {
            Type t = null;
            foreach (object[] r in rows)
            {
                object v = r[i];
                if (v is DBNull) continue;
                if (v is long l) { if (t == null || t == typeof(int)) t = l >= int.MinValue && l <= int.MaxValue ? typeof(int) : typeof(long); }
                else if (v is double) { if (t == null || t == typeof(int) || t == typeof(long)) t = typeof(double); }
                else if (v is byte[]) t = typeof(byte[]);
                else t = typeof(string);
                if (t == typeof(string)) break;
            }
            return t ?? typeof(string);
        }

        /// <summary>Converts a SQLite value into the column's .NET type.</summary>
        public static object ConvertTo(object v, Type t)
        {
            if (v == null || v is DBNull) return DBNull.Value;
            if (t == null || t.IsInstanceOfType(v)) return v;
            try
            {
                if (t == typeof(string))
                {
                    if (v is byte[] bytes) return Encoding.UTF8.GetString(bytes);
                    if (v is double d0) return d0.ToString(CultureInfo.InvariantCulture);
                    if (v is DateTime dt0) return dt0.ToString(DateFormat, CultureInfo.InvariantCulture);
                    return Convert.ToString(v, CultureInfo.InvariantCulture);
                }
                if (t == typeof(DateTime))
                {
                    if (v is string s) return ParseDate(s);
                    if (v is double jd) return DateTime.FromOADate(jd);
                    return Convert.ToDateTime(v, CultureInfo.InvariantCulture);
                }
                if (t == typeof(bool))
                {
                    if (v is string sb) return sb == "1" || sb.Equals("true", StringComparison.OrdinalIgnoreCase);
                    return Convert.ToDouble(v, CultureInfo.InvariantCulture) != 0;
                }
                if (t == typeof(Guid)) return v is byte[] gb && gb.Length == 16 ? new Guid(gb) : new Guid(Convert.ToString(v));
                if (t == typeof(byte[])) return v is string sv ? Encoding.UTF8.GetBytes(sv) : v;
                if (v is string str && str.Trim().Length == 0) return DBNull.Value;
                return Convert.ChangeType(v, t, CultureInfo.InvariantCulture);
            }
            catch (Exception ex) when (ex is FormatException || ex is InvalidCastException || ex is OverflowException)
            {
                return t == typeof(decimal) || t == typeof(double) || t == typeof(int) || t == typeof(long) ? (object)DBNull.Value : v;
            }
        }

        public static DateTime ParseDate(string s)
        {
            string[] formats = { DateFormat, "yyyy-MM-dd HH:mm:ss", "yyyy-MM-dd HH:mm", "yyyy-MM-dd", "yyyy-MM-ddTHH:mm:ss.FFFFFFF", "yyyy-MM-dd HH:mm:ss.FFFFFFF", "yyyy/MM/dd HH:mm:ss", "yyyy/MM/dd", "yyyyMMdd" };
            DateTime d;
            if (DateTime.TryParseExact(s.Trim(), formats, CultureInfo.InvariantCulture, DateTimeStyles.None, out d)) return d;
            return DateTime.Parse(s, CultureInfo.InvariantCulture);
        }

        public void Dispose()
        {
            try { Connection.Dispose(); } catch (Exception) { }
        }
    }
}

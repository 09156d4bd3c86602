// Stand-in engine (see Database.cs): the T-SQL interpreter for batches, stored procedures and scalar functions (see TSql.cs).
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace SqlEngine
{
    sealed class TVar { public string Type; public object Value; }
    sealed class TParam { public string Name, Type; public List<Tok> Def; public bool Out; }
    sealed class TRoutine { public string Name, Kind, Ret; public List<TParam> Ps = new List<TParam>(); public List<TStmt> Body; }
    sealed class TCursor { public List<Tok> Sel; public DataTable Rows; public int Pos; }

    public sealed partial class Database
    {
        [ThreadStatic] static Database current;
        readonly Dictionary<string, TRoutine> routines = new Dictionary<string, TRoutine>(StringComparer.OrdinalIgnoreCase);
        readonly HashSet<string> attached = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        List<string> functionNames;
        bool tsqlReady;
        internal int TranLevel => transactionLevel;
        static readonly System.Collections.Concurrent.ConcurrentDictionary<string, string> identityTypes = new System.Collections.Concurrent.ConcurrentDictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>The declared type of an IDENTITY column that is not int (stored as INTEGER PRIMARY KEY), else declared.</summary>
        static string IdentityType(DataTable schema, int i, string declared)
        {
            if (identityTypes.IsEmpty || !"INTEGER".Equals(declared, StringComparison.OrdinalIgnoreCase)) return declared;
            try
            {
                DataRow c = schema.Rows[i];
                string type;
                return identityTypes.TryGetValue(c["BaseTableName"] + "." + c["BaseColumnName"], out type) ? type : declared;
            }
            catch (Exception) { return declared; }
        }

        // CREATE TABLE t (c bigint IDENTITY ..): the type is kept in __identity (the column becomes INTEGER PRIMARY KEY).
        internal void RegisterIdentity(List<Tok> t)
        {
            int id = t.FindIndex(k => k.Is("IDENTITY")), ty = id - 1;
            if (id < 4 || !t[1].Is("TABLE")) return;
            if (t[ty].T == ")") while (ty > 0 && t[ty].T != "(") ty--;
            if (t[ty].T == "(") ty--;
            string type = TSqlLex.Unquote(t[ty]) + TSqlLex.Text(t, ty + 1, id), table = TSqlLex.Unquote(t[TSqlLex.NameEnd(t, 2) - 1]);
            if (TypeOfDeclared(type) == typeof(int)) return;
            RunRaw("CREATE TABLE IF NOT EXISTS __identity (tbl TEXT, col TEXT, type TEXT, PRIMARY KEY (tbl, col));INSERT OR REPLACE INTO __identity VALUES (@t, @c, @y)",
                new[] { new SqlParam("@t", table), new SqlParam("@c", TSqlLex.Unquote(t[ty - 1])), new SqlParam("@y", type) });
            identityTypes[table + "." + TSqlLex.Unquote(t[ty - 1])] = type;
        }

        /// <summary>Runs a T-SQL batch (GO lines split it); the parameters are its variables (? marks bind by position).</summary>
        SqlResult TSqlBatch(string sql, IList<SqlParam> ps)
        {
            var res = new SqlResult();
            Enter(() =>
            {
                foreach (string batch in Regex.Split(sql, @"^\s*GO\s*;?\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase))
                {
                    if (batch.Trim().Length == 0) continue;
                    int q = 0;
                    var toks = TSqlLex.Lex(batch, ref q);
                    var c = new TSqlCtx(this, res);
                    var names = new List<KeyValuePair<SqlParam, string>>();
                    int pos = 0;
                    foreach (SqlParam p in ps ?? new SqlParam[0])
                    {
                        if (p.Direction == ParameterDirection.ReturnValue) continue;
                        string name = q > 0 || string.IsNullOrEmpty(p.Name) || p.Name == "?" ? "@__p" + (++pos) : "@" + p.Name.TrimStart('@', ':', '$');
                        string type = TypeName(p);
                        c.V[name] = new TVar { Type = type, Value = TSqlCtx.Coerce(p.Value, type) };
                        names.Add(new KeyValuePair<SqlParam, string>(p, name));
                    }
                    c.Run(new TSqlParser(toks).List(false));
                    foreach (var kv in names) if (kv.Key.IsOutput) kv.Key.Value = TSqlCtx.Out(c.V[kv.Value].Value);
                    if (c.Ret != null) res.ReturnValue = Convert.ToInt32(c.Ret, CultureInfo.InvariantCulture);
                }
            });
            return res;
        }

        /// <summary>Runs a stored procedure of the schema script (or sp_executesql / sp_rename).</summary>
        SqlResult RunProcedure(string name, IList<SqlParam> ps)
        {
            var res = new SqlResult();
            Enter(() =>
            {
                int ret = Call(name, ps ?? new SqlParam[0], res, 0);
                res.ReturnValue = ret;
                if (ps != null) foreach (SqlParam p in ps) if (p.Direction == ParameterDirection.ReturnValue) p.Value = ret;
            });
            return res;
        }

        void Enter(Action a)
        {
            Database prev = current;
            current = this;
            int level = transactionLevel;
            try
            {
                if (!tsqlReady)
                {
                    tsqlReady = true;
                    RunRaw("CREATE TABLE IF NOT EXISTS __routines (name TEXT PRIMARY KEY COLLATE NOCASE, kind TEXT, body TEXT);" +
                        "CREATE TEMP VIEW IF NOT EXISTS sysobjects AS SELECT name, name AS id, CASE type WHEN 'table' THEN 'U' WHEN 'view' THEN 'V' WHEN 'trigger' THEN 'TR' ELSE 'K' END AS xtype, " +
                        "CASE type WHEN 'table' THEN 'U' WHEN 'view' THEN 'V' WHEN 'trigger' THEN 'TR' ELSE 'K' END AS type FROM (SELECT name, type FROM main.sqlite_master UNION ALL " +
                        "SELECT name, type FROM temp.sqlite_master) WHERE name NOT LIKE 'sqlite%' AND substr(name, 1, 2) <> '__' AND type <> 'index' AND name NOT IN ('sysobjects', 'syscolumns') UNION ALL " +
                        "SELECT name, name, CASE kind WHEN 'FUNCTION' THEN 'FN' ELSE 'P' END, CASE kind WHEN 'FUNCTION' THEN 'FN' ELSE 'P' END FROM main.__routines;" +
                        "CREATE TEMP VIEW IF NOT EXISTS syscolumns AS SELECT m.name AS id, p.name AS name, p.cid + 1 AS colid, p.type AS type FROM main.sqlite_master m JOIN pragma_table_info(m.name) p WHERE m.type = 'table'", null);
                    if (RunRaw("SELECT name FROM sqlite_master WHERE name = '__identity'", null).Tables[0].Rows.Count > 0)
                        foreach (DataRow r in RunRaw("SELECT tbl, col, type FROM __identity", null).Tables[0].Rows) identityTypes[r[0] + "." + r[1]] = (string)r[2];
                }
                a();
            }
            catch (Exception ex)
            {
                // If the outermost call fails after opening a transaction, this stub rolls that
                // transaction back. SQL Server leaves the transaction open after most errors
                // unless XACT_ABORT is on.
                if (prev == null && transactionLevel > level) try { Rollback(); } catch (Exception) { }
                if (ex is SqlEngineException) throw;
                throw new SqlEngineException(ex.Message, 50000, ex);
            }
            finally { current = prev; }
        }

        static string TypeName(SqlParam p)
        {
            switch (p.Type)
            {
                case DbType.Int32: case DbType.UInt16: return "int";
                case DbType.Int64: case DbType.UInt32: case DbType.UInt64: return "bigint";
                case DbType.Int16: return "smallint";
                case DbType.Byte: case DbType.SByte: return "tinyint";
                case DbType.Boolean: return "bit";
                case DbType.Decimal: case DbType.Currency: case DbType.VarNumeric: return "decimal";
                case DbType.Double: case DbType.Single: return "float";
                case DbType.DateTime: case DbType.Date: case DbType.DateTime2: case DbType.Time: case DbType.DateTimeOffset: return "datetime";
                case DbType.Guid: return "uniqueidentifier";
                case DbType.Binary: return "varbinary";
                case null: break;
                default: return "nvarchar";
            }
            object v = p.Value;
            if (v == null || v is DBNull) return "sql_variant";
            if (v is int || v is ushort) return "int";
            if (v is long || v is uint || v is ulong) return "bigint";
            if (v is short) return "smallint";
            if (v is byte || v is sbyte) return "tinyint";
            if (v is bool) return "bit";
            if (v is decimal) return "decimal";
            if (v is double || v is float) return "float";
            if (v is DateTime) return "datetime";
            if (v is Guid) return "uniqueidentifier";
            if (v is byte[]) return "varbinary";
            return v is Enum ? "int" : "nvarchar";
        }

        /// <summary>The schema name of another catalog (attached on first use), null for this one.</summary>
        internal string CatalogSchema(string catalog)
        {
            if (catalog.Equals(System.IO.Path.GetFileName(Path).Split('.')[0], StringComparison.OrdinalIgnoreCase)) return null;
            if (catalog.Equals("tempdb", StringComparison.OrdinalIgnoreCase)) return "temp";
            if (attached.Add(catalog))
            {
                string file = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(Path), catalog + ".db");
                try { if (!File.Exists(file)) Open(file, catalog + ".sql", Dialect).Dispose(); }
                catch (FileNotFoundException) { attached.Remove(catalog); throw new SqlEngineException("Database '" + catalog + "' does not exist.", 911); }
                RunRaw("ATTACH DATABASE @f AS " + TSqlLex.Quote(catalog), new[] { new SqlParam("@f", file) });
            }
            return TSqlLex.Quote(catalog);
        }

        internal List<string> FunctionNames()
        {
            if (functionNames == null)
            {
                var r = RunRaw("SELECT name FROM __routines WHERE kind = 'FUNCTION'", null);
                functionNames = r.Tables[0].Rows.Cast<DataRow>().Select(x => (string)x[0]).ToList();
            }
            return functionNames;
        }

        internal void StoreRoutine(string text)
        {
            Match m = Regex.Match(text, @"^\s*CREATE\s+(PROCEDURE|PROC|FUNCTION)\s+(?:""?dbo""?\.)?""?(\w+)""?", RegexOptions.IgnoreCase);
            if (!m.Success) return;
            string kind = m.Groups[1].Value.ToUpperInvariant() == "FUNCTION" ? "FUNCTION" : "PROCEDURE";
            RunRaw("INSERT OR REPLACE INTO __routines (name, kind, body) VALUES (@n, @k, @b)",
                new[] { new SqlParam("@n", m.Groups[2].Value), new SqlParam("@k", kind), new SqlParam("@b", text) });
            DropRoutine(null);
        }

        internal void DropRoutine(string name)
        {
            if (name != null) RunRaw("DELETE FROM __routines WHERE name = @n", new[] { new SqlParam("@n", name) });
            routines.Clear(); functionNames = null;
        }

        TRoutine Routine(string name)
        {
            TRoutine r;
            if (routines.TryGetValue(name, out r)) return r;
            string kind, body = RoutineText(name, out kind);
            if (body == null) return null;
            int q = -1;
            var t = TSqlLex.Lex(body, ref q);
            int i = t.FindIndex(k => k.Is("PROC") || k.Is("PROCEDURE") || k.Is("FUNCTION")) + 1;
            int e = TSqlLex.NameEnd(t, i), j = e;
            r = new TRoutine { Name = TSqlLex.Unquote(t[e - 1]), Kind = kind };
            while (j < t.Count && !(t[j].Is("AS") || t[j].Is("RETURNS") || t[j].Is("WITH") || t[j].Is("BEGIN"))) j = TSqlLex.GroupEnd(t, j);
            int pa = e, pb = j;
            if (pa < pb && t[pa].T == "(" && TSqlLex.GroupEnd(t, pa) == pb) { pa++; pb--; }
            foreach (var p in TSqlLex.SplitCommas(t, pa, pb))
            {
                if (p.Count == 0) continue;
                int k = p.Count > 1 && p[1].Is("AS") ? 2 : 1, eq = p.FindIndex(x => x.T == "=" && x.K == 'o');
                int te = k;
                while (te < p.Count && !(p[te].T == "=" || p[te].Is("OUT") || p[te].Is("OUTPUT") || p[te].Is("READONLY") || p[te].Is("VARYING"))) te++;
                var d = new TParam { Name = p[0].T, Type = TSqlLex.Text(p, k, te), Out = p.Any(x => x.Is("OUT") || x.Is("OUTPUT")) };
                if (eq > 0) { int de = eq + 1; while (de < p.Count && !(p[de].Is("OUT") || p[de].Is("OUTPUT") || p[de].Is("READONLY"))) de++; d.Def = p.GetRange(eq + 1, de - eq - 1); }
                r.Ps.Add(d);
            }
            if (j < t.Count && t[j].Is("RETURNS"))
            {
                int a = ++j;
                while (j < t.Count && !(t[j].Is("AS") || t[j].Is("BEGIN") || t[j].Is("WITH"))) j = TSqlLex.GroupEnd(t, j);
                r.Ret = TSqlLex.Text(t, a, j);
            }
            while (j < t.Count && !t[j].Is("AS") && !t[j].Is("BEGIN")) j++;
            if (j < t.Count && t[j].Is("AS")) j++;
            r.Body = new TSqlParser(t.GetRange(j, t.Count - j)).List(false);
            routines[name] = r;
            return r;
        }

        /// <summary>Calls a procedure with the caller's parameters (named or positional); returns its return value.</summary>
        internal int Call(string name, IList<SqlParam> args, SqlResult res, int depth)
        {
            if (depth > 32) throw new SqlEngineException("Maximum stored procedure nesting level exceeded (limit 32).", 217);
            string bare = Regex.Replace(name, @"^.*\.|[\[\]""]", "");
            var ins = args.Where(a => a.Direction != ParameterDirection.ReturnValue).ToList();
            if (bare.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase)) return ExecuteSql(ins, res, depth);
            if (bare.Equals("sp_rename", StringComparison.OrdinalIgnoreCase))
            {
                string from = Convert.ToString(ins[0].Value), to = Convert.ToString(ins[1].Value);
                int dot = from.LastIndexOf('.');
                RunRaw(dot > 0 ? "ALTER TABLE " + Rewrite.TSql(from.Substring(0, dot)) + " RENAME COLUMN " + Rewrite.TSql(from.Substring(dot + 1)) + " TO " + TSqlLex.Quote(to)
                    : "ALTER TABLE " + Rewrite.TSql(from) + " RENAME TO " + TSqlLex.Quote(to), null);
                return 0;
            }
            if (Regex.IsMatch(bare, "^(xp_.*|sp_attach_db|sp_detach_db)$", RegexOptions.IgnoreCase)) // server administration: no rights on the stand-in
                throw new SqlEngineException("The EXECUTE permission was denied on the object '" + bare + "', database 'mssqlsystemresource', schema 'sys'.", 229);
            TRoutine r = Routine(bare);
            if (r == null) throw new SqlEngineException("Could not find stored procedure '" + bare + "'.", 2812);
            var c = new TSqlCtx(this, res) { Depth = depth, Proc = true };
            var bound = new SqlParam[r.Ps.Count];
            var rest = new List<SqlParam>();
            foreach (SqlParam a in ins)
            {
                int k = string.IsNullOrEmpty(a.Name) || a.Name == "?" ? -1 : r.Ps.FindIndex(p => p.Name.TrimStart('@').Equals(a.Name.TrimStart('@', ':', '$'), StringComparison.OrdinalIgnoreCase));
                // An argument whose name matches no parameter is bound by position here, and
                // arguments beyond the declared parameters are dropped. SQL Server raises an error
                // in both cases.
                if (k >= 0 && bound[k] == null) bound[k] = a; else rest.Add(a);
            }
            for (int k = 0, x = 0; k < r.Ps.Count && x < rest.Count; k++) if (bound[k] == null) bound[k] = rest[x++];
            for (int k = 0; k < r.Ps.Count; k++)
            {
                TParam p = r.Ps[k];
                object v;
                if (bound[k] != null && bound[k].Value != TSqlCtx.DefaultValue) v = bound[k].Value;
                else if (p.Def != null) v = c.Eval(p.Def);
                else throw new SqlEngineException("Procedure or function '" + r.Name + "' expects parameter '" + p.Name + "', which was not supplied.", 201);
                c.V[p.Name] = new TVar { Type = p.Type, Value = TSqlCtx.Coerce(v, p.Type) };
            }
            try { c.Run(r.Body); }
            finally { c.DropTemps(); }
            for (int k = 0; k < r.Ps.Count; k++)
                if (r.Ps[k].Out && bound[k] != null && bound[k].IsOutput) bound[k].Value = TSqlCtx.Out(c.V[r.Ps[k].Name].Value);
            return c.Ret == null || c.Ret is DBNull ? 0 : Convert.ToInt32(c.Ret, CultureInfo.InvariantCulture);
        }

        // sp_executesql @stmt, @params, @p1 = v1, ...
        int ExecuteSql(List<SqlParam> args, SqlResult res, int depth)
        {
            var c = new TSqlCtx(this, res) { Depth = depth };
            string sql = Convert.ToString(args[0].Value, CultureInfo.InvariantCulture);
            var defs = new List<TParam>();
            if (args.Count > 1 && args[1].Value is string d)
            {
                int q = -1;
                var t = TSqlLex.Lex(d, ref q);
                foreach (var p in TSqlLex.SplitCommas(t, 0, t.Count))
                    if (p.Count > 1)
                    {
                        int te = 1;
                        while (te < p.Count && !(p[te].Is("OUT") || p[te].Is("OUTPUT") || p[te].T == "=")) te++;
                        defs.Add(new TParam { Name = p[0].T, Type = TSqlLex.Text(p, 1, te), Out = te < p.Count });
                    }
            }
            var bound = new SqlParam[defs.Count];
            for (int x = 2, pos = 0; x < args.Count; x++)
            {
                int k = string.IsNullOrEmpty(args[x].Name) || args[x].Name == "?" ? -1 : defs.FindIndex(p => p.Name.TrimStart('@').Equals(args[x].Name.TrimStart('@', ':', '$'), StringComparison.OrdinalIgnoreCase));
                if (k < 0) k = pos++;
                if (k < defs.Count) bound[k] = args[x];
            }
            for (int k = 0; k < defs.Count; k++)
                c.V[defs[k].Name] = new TVar { Type = defs[k].Type, Value = TSqlCtx.Coerce(bound[k]?.Value, defs[k].Type) };
            int q2 = -1;
            c.Run(new TSqlParser(TSqlLex.Lex(sql, ref q2)).List(false));
            for (int k = 0; k < defs.Count; k++) if (bound[k] != null && bound[k].IsOutput) bound[k].Value = TSqlCtx.Out(c.V[defs[k].Name].Value);
            return c.Ret == null || c.Ret is DBNull ? 0 : Convert.ToInt32(c.Ret, CultureInfo.InvariantCulture);
        }

        /// <summary>Runs a user scalar function (called from SQL through tsql_udf).</summary>
        internal static object CallFunction(object[] args)
        {
            Database db = current;
            TRoutine r = db.Routine(Convert.ToString(args[0]));
            var c = new TSqlCtx(db, new SqlResult()) { Depth = 1 };
            for (int k = 0; k < r.Ps.Count; k++)
            {
                // A missing trailing argument takes the parameter's default, or NULL, here. SQL
                // Server requires every argument of a scalar function, with the DEFAULT keyword
                // where the default is wanted.
                object v = k + 1 < args.Length ? args[k + 1] : r.Ps[k].Def != null ? c.Eval(r.Ps[k].Def) : DBNull.Value;
                c.V[r.Ps[k].Name] = new TVar { Type = r.Ps[k].Type, Value = TSqlCtx.Coerce(v, r.Ps[k].Type) };
            }
            c.Run(r.Body);
            return ToSqlite(TSqlCtx.Coerce(c.Ret, r.Ret));
        }

        internal void RunDynamic(string sql, SqlResult res, int depth)
        {
            int q = -1;
            new TSqlCtx(this, res) { Depth = depth }.Run(new TSqlParser(TSqlLex.Lex(sql, ref q)).List(false));
        }
    }

    /// <summary>The state of one running batch, procedure or function: variables, cursors, @@ROWCOUNT, return value.</summary>
    sealed class TSqlCtx
    {
        public static readonly object DefaultValue = new object();
        static int tableSeq;
        public readonly Database Db;
        public readonly SqlResult Res;
        public readonly Dictionary<string, TVar> V = new Dictionary<string, TVar>(StringComparer.OrdinalIgnoreCase);
        readonly Dictionary<string, string> tables = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        readonly Dictionary<string, TCursor> cursors = new Dictionary<string, TCursor>(StringComparer.OrdinalIgnoreCase);
        readonly List<string> temps = new List<string>();
        public int RowCount, Fetch = -1, Depth, ErrNum;
        public bool Proc;
        public string ErrMsg;
        public object Ret;

        public TSqlCtx(Database db, SqlResult res) { Db = db; Res = res; }

        public string TableVar(string name) { string s; return tables.TryGetValue(name, out s) ? s : null; }
        public bool? VarIsString(string name) { TVar v; return V.TryGetValue(name, out v) ? TSqlLex.StringType(v.Type) : name.StartsWith("@__") ? (bool?)false : null; }

        public object Get(string name)
        {
            switch (name.ToLowerInvariant())
            {
                case "@__rowcount": return RowCount;
                // @@ERROR is always 0 in this stub; SQL Server gives the error number of the
                // previous statement.
                case "@__error": return 0;
                case "@__trancount": return Db.TranLevel;
                case "@__fetch_status": return Fetch;
                case "@__errmsg": return ErrMsg;
                case "@__errnum": return ErrNum;
                // @@VERSION and @@SPID are fixed values here, not ones taken from a server or
                // session.
                case "@__version": return "Microsoft SQL Server 9.00 (SqlEngine stand-in over SQLite)";
                case "@__spid": return 51;
                case "@__servername": return Environment.MachineName;
            }
            TVar v;
            if (V.TryGetValue(name, out v)) return v.Value;
            throw new SqlEngineException("Must declare the scalar variable \"" + name + "\".", 137);
        }

        void Assign(string name, object value)
        {
            TVar v;
            if (!V.TryGetValue(name, out v)) throw new SqlEngineException("Must declare the scalar variable \"" + name + "\".", 137);
            v.Value = Coerce(value, v.Type);
        }

        /// <summary>A value converted to the declared T-SQL type (int -> Int32, varchar(n) truncated, datetime -> DateTime ...).</summary>
        public static object Coerce(object v, string type)
        {
            if (v == null || v is DBNull) return DBNull.Value;
            if (string.IsNullOrEmpty(type) || Regex.IsMatch(type, "^sql_variant", RegexOptions.IgnoreCase)) return v;
            Type t = Database.TypeOfDeclared(type);
            bool integer = t == typeof(int) || t == typeof(long) || t == typeof(short) || t == typeof(byte);
            if (integer && v is string s)
            {
                decimal m;
                // A string such as '2.5' assigned to an integer variable becomes 2 here after
                // truncation. SQL Server's implicit conversion of such a string to an integer type
                // fails with error 245.
                if (!decimal.TryParse(s.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out m)) throw new SqlEngineException("Conversion failed when converting the varchar value '" + s + "' to data type " + type + ".", 245);
                v = decimal.Truncate(m);
            }
            if (integer && (v is double || v is decimal || v is float)) v = Math.Truncate(Convert.ToDecimal(v, CultureInfo.InvariantCulture));
            if (t == typeof(bool) && v is string b && decimal.TryParse(b, NumberStyles.Float, CultureInfo.InvariantCulture, out decimal bd)) return bd != 0;
            if (t == typeof(string) && v is bool vb) v = vb ? 1 : 0;
            if (t == typeof(string) && v is DateTime dt) v = dt.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);
            object r = Database.ConvertTo(v, t);
            Match len = Regex.Match(type, @"char\s*\(\s*(\d+)", RegexOptions.IgnoreCase);
            if (r is string str && len.Success && str.Length > int.Parse(len.Groups[1].Value)) r = str.Substring(0, int.Parse(len.Groups[1].Value));
            return r;
        }

        public static object Out(object v) => v ?? DBNull.Value;

        public void DropTemps()
        {
            foreach (string t in temps) try { Db.RunRaw("DROP TABLE IF EXISTS temp." + t, null); } catch (SqlEngineException) { }
        }

        List<SqlParam> Bind(string sql)
        {
            var ps = new List<SqlParam>();
            var seen = new HashSet<string>();
            SqlText.OutsideLiterals(sql, x =>
            {
                foreach (Match m in Regex.Matches(x, @"(?<![\w""#@])@\w+")) if (seen.Add(m.Value)) ps.Add(new SqlParam(m.Value, Get(m.Value)));
                return x;
            });
            return ps;
        }

        SqlResult Raw(List<Tok> t, string prefix = "")
        {
            string sql = prefix + TSqlLex.RewriteStatement(t, this);
            return Db.RunRaw(sql, Bind(sql));
        }

        public object Eval(List<Tok> t)
        {
            var r = Raw(t, "SELECT ");
            return r.Tables.Count > 0 && r.Tables[0].Rows.Count > 0 ? r.Tables[0].Rows[0][0] : DBNull.Value;
        }

        bool Cond(List<Tok> cond)
        {
            var t = new List<Tok> { new Tok('w', "CASE"), new Tok('w', "WHEN") };
            t.AddRange(cond);
            t.AddRange(new[] { new Tok('w', "THEN"), new Tok('n', "1"), new Tok('w', "ELSE"), new Tok('n', "0"), new Tok('w', "END") });
            return Convert.ToInt32(Eval(t)) == 1;
        }

        public int Run(List<TStmt> l)
        {
            foreach (TStmt s in l) { int f = Run(s); if (f != 0) return f; }
            return 0;
        }

        /// <summary>Runs one statement; returns 0, or 1 BREAK, 2 CONTINUE, 3 RETURN.</summary>
        int Run(TStmt s)
        {
            List<Tok> t = s.T;
            switch (s.K)
            {
                case "BLOCK": return Run(s.L);
                case "IF": return Cond(t) ? Run(s.A) : s.B != null ? Run(s.B) : 0;
                case "WHILE":
                    while (Cond(t)) { int f = Run(s.A); if (f == 1) break; if (f == 3) return 3; }
                    return 0;
                case "TRY":
                    try { return Run(s.A); }
                    catch (SqlEngineException ex) { ErrMsg = ex.Message; ErrNum = ex.Number; return s.B != null ? Run(s.B) : 0; }
                case "BREAK": return 1;
                case "CONTINUE": return 2;
                case "RETURN": Ret = t.Count > 1 ? Eval(t.GetRange(1, t.Count - 1)) : null; return 3;
                case "SET": Set(t); return 0;
                case "DECLARE": Declare(t); return 0;
                case "SELECT": Select(t); return 0;
                case "EXEC": case "EXECUTE": Exec(t); return 0;
                case "BEGIN": Db.BeginTransaction(); RowCount = 0; return 0;
                case "COMMIT": Db.Commit(); RowCount = 0; return 0;
                case "ROLLBACK": Db.Rollback(); RowCount = 0; return 0;
                // These do nothing here. SAVE TRANSACTION sets no savepoint, PRINT sends no
                // message, USE switches no database and GOTO makes no jump, unlike SQL Server.
                case "SAVE": case "PRINT": case "USE": case "GOTO": return 0;
                case "RAISERROR": case "THROW": Raise(t); return 0;
                case "BACKUP": case "RESTORE": // the stand-in has no server administration: it answers as a login without those rights
                    throw new SqlEngineException(s.K + " DATABASE permission denied in database '" + (t.Count > 2 ? t[2].T : "") + "'.", 262);
                case "OPEN": case "FETCH": case "CLOSE": case "DEALLOCATE": Cursor(t); return 0;
                case "CREATE": case "ALTER":
                    if (t.Count > 1 && Regex.IsMatch(t[1].U, "^(PROC|PROCEDURE|FUNCTION)$")) { Db.StoreRoutine("CREATE " + TSqlLex.Text(t, 1)); return 0; }
                    // CREATE TRIGGER is accepted and ignored, so no trigger ever fires, unlike SQL
                    // Server.
                    if (t.Count > 1 && t[1].Is("TRIGGER")) return 0;
                    if (t.Count > 3 && t[0].Is("ALTER") && t[1].Is("TABLE") && TSqlLex.NameEnd(t, 2) < t.Count && t[TSqlLex.NameEnd(t, 2)].Is("ADD"))
                    {   // ALTER TABLE t ADD a .., b ..: SQLite adds one column a statement
                        int ne = TSqlLex.NameEnd(t, 2), st = ne + 1, d = 0;
                        for (int i = st; i <= t.Count; i++)
                        {
                            if (i < t.Count) d += t[i].T == "(" ? 1 : t[i].T == ")" ? -1 : 0;
                            if (i < t.Count && (d != 0 || t[i].T != ",")) continue;
                            var x = t.GetRange(0, ne + 1);
                            x.AddRange(t.GetRange(st, i - st));
                            Sql(x);
                            st = i + 1;
                        }
                        return 0;
                    }
                    break;
                case "DROP":
                    if (t.Count > 2 && Regex.IsMatch(t[1].U, "^(PROC|PROCEDURE|FUNCTION)$")) { Db.DropRoutine(TSqlLex.Unquote(t[TSqlLex.NameEnd(t, 2) - 1])); return 0; }
                    break;
            }
            if (t[0].K == 'q' || (t[0].K == 'w' && !TSqlLex.Keywords.Contains(t[0].T) && !Regex.IsMatch(t[0].U, "^(MERGE|GRANT|REVOKE|DENY|DBCC|CHECKPOINT)$")))
            {   // a batch may call a procedure without EXEC
                var x = new List<Tok> { new Tok('w', "EXEC") };
                x.AddRange(t);
                Exec(x);
                return 0;
            }
            Sql(t);
            return 0;
        }

        void Sql(List<Tok> t)
        {
            int x = t[0].Is("INSERT") ? t.FindIndex(k => k.Is("EXEC") || k.Is("EXECUTE")) : -1, b = t[0].Is("SELECT") ? TSqlLex.ListEndAt(t, TSqlLex.ListStart(t, 0)) : -1;
            if (x > 0 || (b > 0 && b < t.Count && t[b].Is("INTO")))
            {   // INSERT .. EXEC and SELECT .. INTO (the new table typed from the result): the rows are inserted one by one
                DataTable rows;
                string head;
                if (x > 0)
                {
                    var sub = new SqlResult();
                    Exec(t.GetRange(x, t.Count - x), sub);
                    rows = sub.Tables.Count > 0 ? sub.Tables[0] : new DataTable();
                    head = TSqlLex.RewriteStatement(t.GetRange(0, x), this);
                }
                else
                {
                    int e = TSqlLex.NameEnd(t, b + 1);
                    var q = new List<Tok>(t.Take(b)); q.AddRange(t.Skip(e));
                    rows = Raw(q).Tables[0];
                    head = TSqlLex.RewriteStatement(t.GetRange(b + 1, e - b - 1), this);
                    Db.RunRaw("CREATE " + (head.StartsWith("\"#") ? "TEMP " : "") + "TABLE " + head + " (" + string.Join(", ", rows.Columns.Cast<DataColumn>()
                        .Select(col => TSqlLex.Quote(col.ColumnName) + " " + SqlType(col.DataType))) + ")", null);
                    if (Proc && head.StartsWith("\"#")) temps.Add(head);
                    head = "INSERT INTO " + head;
                }
                string ins = head + " VALUES (" + string.Join(", ", Enumerable.Range(0, rows.Columns.Count).Select(i => "@__v" + i)) + ")";
                foreach (DataRow row in rows.Rows)
                {
                    var ps = Bind(head);
                    for (int i = 0; i < rows.Columns.Count; i++) ps.Add(new SqlParam("@__v" + i, row[i]));
                    Db.RunRaw(ins, ps);
                }
                Res.AddCount(RowCount = rows.Rows.Count);
                return;
            }
            string sql = TSqlLex.RewriteStatement(t, this);
            var r = Db.RunRaw(sql, Bind(sql));
            if (t[0].Is("CREATE")) Db.RegisterIdentity(t);
            if (t[0].Is("SELECT") && r.Tables.Count == 1) DecimalExpressions(t, r.Tables[0]);
            Res.Tables.AddRange(r.Tables);
            if (r.Tables.Count == 0 && r.Counts.Count == 0 && Regex.IsMatch(sql, @"^\s*WITH\b.*\b(INSERT|UPDATE|DELETE)\b", RegexOptions.IgnoreCase | RegexOptions.Singleline))
                r.AddCount(Convert.ToInt32(Db.RunRaw("SELECT changes()", null).Tables[0].Rows[0][0]));
            foreach (int n in r.Counts) Res.AddCount(n);
            RowCount = r.Tables.Count > 0 ? r.Tables[r.Tables.Count - 1].Rows.Count : Math.Max(r.RowsAffected, 0);
            Match m = Regex.Match(sql, @"^\s*CREATE\s+TEMP\s+TABLE\s+(""[^""]+"")", RegexOptions.IgnoreCase);
            if (m.Success && Proc) temps.Add(m.Groups[1].Value);
        }

        /// <summary>SQL Server keeps decimal through sum/isnull/arithmetic where SQLite gives integers: such expression
        /// columns over decimal/money columns of the FROM tables become Decimal.</summary>
        void DecimalExpressions(List<Tok> src, DataTable table)
        {
            Func<Type, bool> num = x => x == typeof(int) || x == typeof(long) || x == typeof(double);
            if (!table.Columns.Cast<DataColumn>().Any(x => num(x.DataType))) return;
            var t = TSqlLex.Names(src, this);
            int a = TSqlLex.ListStart(t, 0), b = TSqlLex.ListEndAt(t, a);
            var items = TSqlLex.SplitCommas(t, a, b);
            if (items.Count != table.Columns.Count || b >= t.Count || !t[b].Is("FROM")) return;
            var types = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            for (int i = b; i < t.Count && !Regex.IsMatch(t[i].U, "^(WHERE|GROUP|ORDER|UNION|HAVING)$"); i = TSqlLex.GroupEnd(t, i))
                if ((t[i].Is("FROM") || t[i].Is("JOIN") || t[i].T == ",") && i + 1 < t.Count && (t[i + 1].K == 'w' || t[i + 1].K == 'q'))
                {
                    int e = TSqlLex.NameEnd(t, i + 1);
                    try { foreach (DataRow r in Db.RunRaw("PRAGMA " + (e - i > 2 ? t[i + 1].T + "." : "") + "table_info(" + TSqlLex.Quote(TSqlLex.Unquote(t[e - 1])) + ")", null).Tables[0].Rows) types[(string)r["name"]] = (string)r["type"]; }
                    catch (SqlEngineException) { }
                }
            for (int c = 0; c < items.Count; c++)
            {
                var x = items[c].Count > 2 && items[c][1].T == "=" ? items[c].Skip(2).ToList() : items[c];
                if (!num(table.Columns[c].DataType) || x.Count == 0 || TSqlLex.NameEnd(x, 0) == x.Count) continue;
                string outer = x.Count > 1 && x[1].T == "(" ? x[0].U : "";
                if (Regex.IsMatch(outer, "^(COUNT|COUNT_BIG|LEN|DATALENGTH|CHARINDEX|DATEDIFF|DATEPART|YEAR|MONTH|DAY|ISNUMERIC|ISDATE)$")) continue;
                string ty;
                bool dec = outer == "CONVERT" || outer == "CAST" ? x.Any(k => Regex.IsMatch(k.T, "^(decimal|numeric|money|smallmoney)$", RegexOptions.IgnoreCase))
                    : x.Where((k, j) => (k.K == 'w' || k.K == 'q') && (j + 1 >= x.Count || x[j + 1].T != "("))
                        .Any(k => types.TryGetValue(TSqlLex.Unquote(k), out ty) && Database.TypeOfDeclared(ty) == typeof(decimal));
                if (!dec) continue;
                DataColumn old = table.Columns[c], n = new DataColumn(old.ColumnName + "\u0001", typeof(decimal));
                table.Columns.Add(n);
                foreach (DataRow r in table.Rows) r[n] = Database.ConvertTo(r[old], typeof(decimal));
                string name = old.ColumnName;
                table.Columns.Remove(old);
                n.SetOrdinal(c);
                n.ColumnName = name;
                table.AcceptChanges();
            }
        }

        static string SqlType(Type t) => t == typeof(int) ? "int" : t == typeof(long) ? "bigint" : t == typeof(short) ? "smallint" : t == typeof(byte) ? "tinyint"
            : t == typeof(bool) ? "bit" : t == typeof(decimal) ? "decimal" : t == typeof(double) ? "float" : t == typeof(DateTime) ? "datetime"
            : t == typeof(Guid) ? "uniqueidentifier" : t == typeof(byte[]) ? "varbinary" : "nvarchar COLLATE NOCASE";

        void Set(List<Tok> t)
        {
            // SET NOCOUNT, SET XACT_ABORT, SET DATEFIRST and the other session options have no
            // effect here, unlike SQL Server.
            if (t.Count < 3 || t[1].K != 'v') return;   // SET NOCOUNT ON and the other options
            int k = 2;
            var expr = new List<Tok>();
            if (t[k].K == 'o' && "+-*/%".Contains(t[k].T) && k + 1 < t.Count && t[k + 1].T == "=")
            {
                expr.Add(t[1]); expr.Add(t[k]); expr.Add(new Tok('o', "(")); expr.AddRange(t.Skip(k + 2)); expr.Add(new Tok('o', ")"));
            }
            else if (t[k].T == "=") expr.AddRange(t.Skip(k + 1));
            else return;
            // SET @var = CURSOR ... is ignored here, so cursor variables are not supported. Only
            // cursors made by DECLARE name CURSOR exist.
            if (expr.Count > 0 && expr[0].Is("CURSOR")) return;
            Assign(t[1].T, Eval(expr));
            RowCount = 1;
        }

        void Declare(List<Tok> t)
        {
            int cur = t.FindIndex(x => x.Is("CURSOR"));
            if (cur > 0 && t[1].K == 'w')
            {
                int f = t.FindIndex(cur, x => x.Is("FOR"));
                cursors[t[1].T] = new TCursor { Sel = t.GetRange(f + 1, t.Count - f - 1) };
                return;
            }
            foreach (var item in TSqlLex.SplitCommas(t, 1, t.Count))
            {
                if (item.Count < 2) continue;
                int k = item[1].Is("AS") ? 2 : 1;
                if (item[k].Is("TABLE"))
                {
                    string name = TSqlLex.Quote("#" + item[0].T + "_" + System.Threading.Interlocked.Increment(ref tableSeq));
                    var ddl = new List<Tok> { new Tok('w', "CREATE"), new Tok('w', "TABLE"), new Tok('q', name) };
                    ddl.AddRange(item.Skip(k + 1));
                    Db.RunRaw(TSqlLex.RewriteStatement(ddl, this), null);
                    tables[item[0].T] = name;
                    temps.Add(name);
                    continue;
                }
                int eq = item.FindIndex(x => x.K == 'o' && x.T == "=");
                string type = TSqlLex.Text(item, k, eq < 0 ? item.Count : eq);
                V[item[0].T] = new TVar { Type = type, Value = DBNull.Value };
                if (eq > 0) Assign(item[0].T, Eval(item.GetRange(eq + 1, item.Count - eq - 1)));
            }
        }

        void Select(List<Tok> t)
        {
            int a = TSqlLex.ListStart(t, 0);
            if (a + 1 >= t.Count || t[a].K != 'v' || t[a + 1].T != "=" || t[a + 1].K != 'o') { Sql(t); return; }
            int b = TSqlLex.ListEndAt(t, a);
            var names = new List<string>();
            var n = t.GetRange(0, a);
            foreach (var item in TSqlLex.SplitCommas(t, a, b))
            {
                names.Add(item[0].T);
                if (names.Count > 1) n.Add(new Tok('o', ",", false));
                n.Add(new Tok(item[2].K, item[2].T, true));
                n.AddRange(item.Skip(3));
            }
            n.AddRange(t.Skip(b));
            var rows = Raw(n).Tables[0].Rows;
            RowCount = rows.Count;
            if (rows.Count > 0) for (int i = 0; i < names.Count; i++) Assign(names[i], rows[rows.Count - 1][i]);
        }

        void Exec(List<Tok> t, SqlResult into = null)
        {
            int i = 1;
            string rc = null;
            if (i + 1 < t.Count && t[i].K == 'v' && t[i + 1].T == "=") { rc = t[i].T; i += 2; }
            if (i < t.Count && t[i].T == "(" && t[i].K == 'o')
            {
                int e = TSqlLex.GroupEnd(t, i);
                Db.RunDynamic(Convert.ToString(Eval(t.GetRange(i + 1, e - i - 2)), CultureInfo.InvariantCulture), into ?? Res, Depth + 1);
                return;
            }
            int ne = TSqlLex.NameEnd(t, i);
            string name = t[i].K == 'v' ? Convert.ToString(Get(t[i].T)) : TSqlLex.Unquote(t[ne - 1]);
            var args = new List<SqlParam>();
            var outs = new List<KeyValuePair<SqlParam, string>>();
            if (ne < t.Count)
                foreach (var a in TSqlLex.SplitCommas(t, ne, t.Count))
                {
                    if (a.Count == 0) continue;
                    var p = new SqlParam();
                    int k = 0;
                    if (a.Count > 2 && a[0].K == 'v' && a[1].T == "=") { p.Name = a[0].T; k = 2; }
                    bool output = a.Count > k + 1 && (a[a.Count - 1].Is("OUTPUT") || a[a.Count - 1].Is("OUT"));
                    var val = a.GetRange(k, a.Count - k - (output ? 1 : 0));
                    if (val.Count == 1 && val[0].Is("DEFAULT")) p.Value = DefaultValue;
                    else if (val.Count == 1 && val[0].K == 'w' && !val[0].Is("NULL")) p.Value = val[0].T;
                    else p.Value = Eval(val);
                    if (output) { p.Direction = ParameterDirection.InputOutput; if (val.Count == 1 && val[0].K == 'v') outs.Add(new KeyValuePair<SqlParam, string>(p, val[0].T)); }
                    args.Add(p);
                }
            int ret = Db.Call(name, args, into ?? Res, Depth + 1);
            foreach (var o in outs) Assign(o.Value, o.Key.Value);
            if (rc != null) Assign(rc, ret);
        }

        void Raise(List<Tok> t)
        {
            if (t.Count < 2) throw new SqlEngineException(ErrMsg ?? "error", ErrNum == 0 ? 50000 : ErrNum);   // THROW in CATCH
            List<List<Tok>> a = t[1].T == "(" ? TSqlLex.SplitCommas(t, 2, TSqlLex.GroupEnd(t, 1) - 1) : TSqlLex.SplitCommas(t, 1, t.Count);
            var vals = a.Select(x => Eval(x)).ToList();
            bool thrown = t[0].Is("THROW");
            object m = thrown ? vals[1] : vals[0];
            int sev = thrown ? 16 : vals.Count > 1 ? Convert.ToInt32(vals[1]) : 16;
            int arg = 3;
            string msg = m is string ? Regex.Replace((string)m, @"%[-+ 0#]*(\d+|\*)?(\.\d+)?(h|l|I64)?[diosuxX]", x => arg < vals.Count ? Convert.ToString(vals[arg++], CultureInfo.InvariantCulture) : "")
                : "Error " + m;
            // A numeric message id produces the text "Error n" here. SQL Server looks the message
            // up in sys.messages.
            int num = thrown ? Convert.ToInt32(vals[0]) : m is string ? 50000 : Convert.ToInt32(m);
            // A RAISERROR below severity 11 is dropped silently here; SQL Server returns it to the
            // client as an informational message.
            if (sev >= 11) throw new SqlEngineException(msg, num);
        }

        void Cursor(List<Tok> t)
        {
            int into = t.FindIndex(x => x.Is("INTO"));
            Tok nameTok = into > 0 ? t[into - 1] : t[t.Count - 1];
            TCursor c;
            if (!cursors.TryGetValue(nameTok.K == 'q' ? TSqlLex.Unquote(nameTok) : nameTok.T, out c)) throw new SqlEngineException("A cursor with the name '" + nameTok.T + "' does not exist.", 16916);
            switch (t[0].U)
            {
                case "OPEN": c.Rows = Raw(c.Sel).Tables[0]; c.Pos = 0; break;
                case "CLOSE": c.Rows = null; break;
                case "DEALLOCATE": cursors.Remove(nameTok.T); break;
                default:
                    // Every FETCH takes the next row here. SQL Server's PRIOR, FIRST, LAST,
                    // ABSOLUTE and RELATIVE options for scroll cursors are not honoured.
                    if (c.Rows == null || c.Pos >= c.Rows.Rows.Count) { Fetch = -1; break; }
                    DataRow row = c.Rows.Rows[c.Pos++];
                    var vars = TSqlLex.SplitCommas(t, into + 1, t.Count);
                    for (int i = 0; i < vars.Count; i++) Assign(vars[i][0].T, row[i]);
                    Fetch = 0;
                    break;
            }
        }
    }
}

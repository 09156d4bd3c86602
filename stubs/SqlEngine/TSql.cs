// Stand-in engine (see Database.cs): T-SQL (SQL Server's dialect) on SQLite. One lexer and statement splitter serve
// the statement rewrites (this file), the batch and procedure interpreter (TSqlRun.cs) and the T-SQL functions
// (TSqlFunctions.cs). Supported:
// - rewrites: [names], N'..', dbo.x, db..x / db.dbo.x (other catalogs ATTACHed from the files beside this one, created
//   from <catalog>.sql when missing), #temp tables, TOP n|(n)|@p, `alias = expr` in select lists, + joining strings
//   (|| when an operand is a string, else tsql_add), convert/cast, dateadd, datediff, datepart, year/month/day, isdate,
//   charindex, left/right, SCOPE_IDENTITY()/@@IDENTITY, DELETE t WHERE, DELETE [FROM] t FROM ..., UPDATE t SET .. FROM ..,
//   INSERT t, TRUNCATE TABLE, sysobjects/syscolumns/object_id()/OBJECTPROPERTY, CREATE TABLE with IDENTITY(1,1) (text
//   columns COLLATE NOCASE, as SQL Server's default collation), LIKE with its bracket classes (as REGEXP: LikeFunction).
// - interpreter: statements split by keywords (';' optional), DECLARE (scalars, TABLE, CURSOR), SET, SELECT @v = ..,
//   SELECT .. INTO, INSERT .. EXEC, IF/ELSE, WHILE/BREAK/CONTINUE, BEGIN/END, BEGIN TRY/CATCH, RETURN, EXEC proc (named/
//   positional/OUTPUT, @rc =; a batch may omit EXEC), EXEC(@sql), sp_executesql, sp_rename, RAISERROR/THROW, PRINT,
//   BEGIN TRAN/COMMIT/ROLLBACK, cursors (OPEN/FETCH/CLOSE),
//   @@ROWCOUNT/@@ERROR/@@TRANCOUNT/@@FETCH_STATUS, scalar CREATE FUNCTIONs callable from SQL. Expressions are evaluated
//   by SQLite itself (SELECT <expr> with the variables bound as parameters); variables hold typed values.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace SqlEngine
{
    public static partial class Rewrite
    {
        /// <summary>T-SQL statements into SQLite (no catalogs attached, no variables known).</summary>
        public static string TSql(string sql)
        {
            int q = -1;
            var toks = TSqlLex.Lex(sql, ref q);
            var parts = new List<string>();
            var p = new TSqlParser(toks);
            while (p.More)
            {
                if (p.Skip(";")) continue;
                int a = p.I;
                p.Statement();
                parts.Add(TSqlLex.RewriteStatement(toks.GetRange(a, p.I - a), null));
            }
            return string.Join(";\n", parts);
        }
    }

    /// <summary>One token: K is w(ord), q(uoted name, text already "x"), s(tring literal), n(umber), v(ariable), o(perator).</summary>
    sealed class Tok
    {
        public char K; public string T; public bool Sp;
        public Tok(char k, string t, bool sp = true) { K = k; T = t; Sp = sp; }
        public string U => K == 'w' ? T.ToUpperInvariant() : K == 'q' ? "" : T;
        public bool Is(string w) => K == 'w' ? string.Equals(T, w, StringComparison.OrdinalIgnoreCase) : K == 'o' && T == w;
        public override string ToString() => T;
    }

    static partial class TSqlLex
    {
        public static readonly HashSet<string> Keywords = new HashSet<string>(StringComparer.OrdinalIgnoreCase) {
            "SELECT","FROM","WHERE","AND","OR","NOT","AS","ON","JOIN","INNER","LEFT","RIGHT","OUTER","CROSS","FULL","GROUP",
            "ORDER","BY","HAVING","UNION","ALL","DISTINCT","TOP","PERCENT","INTO","VALUES","SET","UPDATE","DELETE","INSERT",
            "WHEN","THEN","ELSE","END","CASE","IS","IN","LIKE","BETWEEN","EXISTS","ASC","DESC","WITH","LIMIT","OFFSET","CREATE",
            "TABLE","DROP","ALTER","ADD","PRIMARY","KEY","DEFAULT","REFERENCES","CONSTRAINT","UNIQUE","CHECK","FOREIGN","IF",
            "WHILE","BEGIN","RETURN","EXEC","EXECUTE","DECLARE","OUTPUT","OUT","ESCAPE","COLLATE","INDEX","VIEW","PROCEDURE",
            "PROC","FUNCTION","RETURNS","IDENTITY","TRAN","TRANSACTION","COMMIT","ROLLBACK","PRINT","RAISERROR","CURSOR","FOR",
            "OPEN","FETCH","CLOSE","DEALLOCATE","TRUNCATE","EXCEPT","INTERSECT","OVER","PARTITION","USING","NOCOUNT" };

        /// <summary>Splits T-SQL into tokens (comments dropped). q >= 0: each ? becomes the variable @__p1, @__p2 ...</summary>
        public static List<Tok> Lex(string s, ref int q)
        {
            var r = new List<Tok>();
            bool sp = false;
            int i = 0, n = s.Length;
            Func<int, char> at = x => x < n ? s[x] : '\0';
            while (i < n)
            {
                char c = s[i]; int j = i + 1; char k = 'o'; string text = null;
                if (char.IsWhiteSpace(c)) { sp = true; i++; continue; }
                if (c == '-' && at(i + 1) == '-') { j = s.IndexOf('\n', i); i = j < 0 ? n : j; sp = true; continue; }
                if (c == '/' && at(i + 1) == '*') { j = s.IndexOf("*/", i + 2, StringComparison.Ordinal); i = j < 0 ? n : j + 2; sp = true; continue; }
                if (c == '\'' || ((c == 'N' || c == 'n') && at(i + 1) == '\''))
                {
                    int st = c == '\'' ? i : i + 1; j = SqlText.LiteralEnd(s, st); k = 's'; text = s.Substring(st, j - st);
                }
                else if (c == '[' || c == '"')
                {
                    // The name ends at the first closing mark, so ]] inside [..] is not read as
                    // one ], as SQL Server reads it.
                    j = s.IndexOf(c == '[' ? ']' : '"', i + 1); if (j < 0) j = n - 1;
                    text = Quote(s.Substring(i + 1, j - i - 1)); j++; k = 'q';
                }
                else if (char.IsDigit(c) || (c == '.' && char.IsDigit(at(i + 1))))
                {
                    // 0x digits are kept as written, and SQLite reads them as a hexadecimal
                    // integer (0x41 is 65), where SQL Server reads a binary value.
                    if (c == '0' && (at(i + 1) == 'x' || at(i + 1) == 'X')) { j = i + 2; while (Uri.IsHexDigit(at(j))) j++; }
                    else
                    {
                        while (char.IsDigit(at(j)) || at(j) == '.') j++;
                        if ((at(j) == 'e' || at(j) == 'E') && (char.IsDigit(at(j + 1)) || ((at(j + 1) == '-' || at(j + 1) == '+') && char.IsDigit(at(j + 2))))) { j += 2; while (char.IsDigit(at(j))) j++; }
                    }
                    k = 'n';
                }
                else if (c == '@' || char.IsLetter(c) || c == '_' || c == '#')
                {
                    while (j < n && (char.IsLetterOrDigit(s[j]) || s[j] == '_' || s[j] == '#' || s[j] == '$' || s[j] == '@')) j++;
                    k = c == '@' ? 'v' : 'w';
                    if (c == '#') { k = 'q'; text = Quote(s.Substring(i, j - i)); }
                }
                else if (j < n && Array.IndexOf(new[] { "<>", "!=", ">=", "<=", "!<", "!>", "||" }, s.Substring(i, 2)) >= 0) j++;
                if (text == null) text = s.Substring(i, j - i);
                if (q >= 0 && text == "?") { k = 'v'; text = "@__p" + (++q); }
                r.Add(new Tok(k, text, sp));
                sp = false; i = j;
            }
            return r;
        }

        public static string Quote(string name) => "\"" + name.Replace("\"", "\"\"") + "\"";
        public static string Unquote(Tok t) => t.K == 'q' ? t.T.Substring(1, t.T.Length - 2).Replace("\"\"", "\"") : t.K == 's' ? t.T.Substring(1, t.T.Length - 2).Replace("''", "'") : t.T;

        public static string Text(IList<Tok> t, int a = 0, int b = -1)
        {
            if (b < 0) b = t.Count;
            var sb = new StringBuilder();
            for (int i = a; i < b; i++) { if (i > a && (t[i].Sp || (t[i].K != 'o' && t[i - 1].K != 'o'))) sb.Append(' '); sb.Append(t[i].T); }
            return sb.ToString();
        }

        /// <summary>The index just past the group that opens at i ('(' ... ')'), or i + 1.</summary>
        public static int GroupEnd(IList<Tok> t, int i)
        {
            if (i >= t.Count || t[i].T != "(" || t[i].K != 'o') return i + 1;
            int d = 0;
            for (int j = i; j < t.Count; j++)
                if (t[j].K == 'o') { if (t[j].T == "(") d++; else if (t[j].T == ")" && --d == 0) return j + 1; }
            return t.Count;
        }

        /// <summary>Splits t[a..b) at the commas of depth 0.</summary>
        public static List<List<Tok>> SplitCommas(IList<Tok> t, int a, int b)
        {
            var r = new List<List<Tok>>(); var cur = new List<Tok>();
            for (int i = a; i < b; i++)
            {
                if (t[i].K == 'o' && t[i].T == ",") { r.Add(cur); cur = new List<Tok>(); continue; }
                int e = GroupEnd(t, i);
                for (int j = i; j < e && j < b; j++) cur.Add(t[j]);
                i = e - 1;
            }
            if (cur.Count > 0 || r.Count > 0) r.Add(cur);
            return r;
        }

        /// <summary>Rewrites one T-SQL statement (or expression) into SQLite text. c gives the variables and catalogs (may be null).</summary>
        public static string RewriteStatement(List<Tok> src, TSqlCtx c)
        {
            var t = Names(src, c);
            Top(t);
            bool? str;
            t = Plus(t, 0, t.Count, c, out str);
            Aliases(t);
            string first = t.Count > 0 ? t[0].U : "";
            // TRUNCATE TABLE becomes a plain DELETE FROM below, so an AUTOINCREMENT counter
            // carries on, where SQL Server's TRUNCATE resets the identity to its seed.
            if (first == "DELETE") DeleteForm(t);
            else if (first == "INSERT" && t.Count > 1 && !t[1].Is("INTO")) t.Insert(1, new Tok('w', "INTO"));
            else if (first == "TRUNCATE" && t.Count > 1 && t[1].Is("TABLE")) { t[0] = new Tok('w', "DELETE", false); t[1] = new Tok('w', "FROM"); }
            else if (first == "SELECT") SelectInto(t);
            else if (first == "UPDATE") UpdateFrom(t);
            for (int i = 0; i < t.Count; i++) if (t[i].Is("LIKE")) t[i] = new Tok('w', "REGEXP", t[i].Sp);   // T-SQL's LIKE: see LikeFunction
            string sql = Text(t);
            if (first == "CREATE" || first == "ALTER") sql = TableDdl(sql);
            return Functions(sql, c);
        }

        // dbo.x, db..x, db.dbo.x; @@vars; table variables.
        public static List<Tok> Names(List<Tok> t, TSqlCtx c)
        {
            var r = new List<Tok>();
            for (int i = 0; i < t.Count; i++)
            {
                Tok k = t[i];
                if (k.K == 'v')
                {
                    if (k.T.StartsWith("@@"))
                    {
                        // last_insert_rowid() also reports inserts into tables without an IDENTITY
                        // column, where SQL Server's @@IDENTITY is NULL when no identity table was
                        // written.
                        if (k.T.Equals("@@IDENTITY", StringComparison.OrdinalIgnoreCase)) r.Add(new Tok('w', "last_insert_rowid()", k.Sp));
                        else r.Add(new Tok('v', "@__" + k.T.Substring(2).ToLowerInvariant(), k.Sp));
                    }
                    else r.Add(c != null && c.TableVar(k.T) is string tv ? new Tok('q', tv, k.Sp) : k);
                    continue;
                }
                if (k.Is("CURRENT_TIMESTAMP")) { r.Add(new Tok('w', "getdate()", k.Sp)); continue; }
                if ((k.K != 'w' && k.K != 'q') || i + 1 >= t.Count || t[i + 1].T != "." || t[i + 1].K != 'o') { r.Add(k); continue; }
                var parts = new List<Tok> { k };
                int j = i + 1;
                while (j < t.Count && t[j].K == 'o' && t[j].T == ".")
                {
                    if (j + 1 < t.Count && (t[j + 1].K == 'w' || t[j + 1].K == 'q') && !t[j + 1].Sp) { parts.Add(t[j + 1]); j += 2; }
                    else if (j + 1 < t.Count && t[j + 1].K == 'o' && t[j + 1].T == "." ) { parts.Add(null); j++; }
                    else if (j + 1 < t.Count && t[j + 1].K == 'o' && t[j + 1].T == "*") { parts.Add(t[j + 1]); j += 2; break; }
                    else break;
                }
                i = j - 1;
                Func<Tok, bool> dbo = p => p == null || Unquote(p).Equals("dbo", StringComparison.OrdinalIgnoreCase);
                int from = 0; string schema = null;
                // Only dbo is dropped; a name under another schema, such as sales.orders, reaches
                // SQLite as written, and SQLite reads its first part as an attached database
                // rather than a SQL Server schema.
                if (parts.Count >= 3 && dbo(parts[1]))
                {
                    from = 2;
                    schema = c != null ? c.Db.CatalogSchema(Unquote(parts[0])) : null;
                }
                else if (parts.Count >= 2 && dbo(parts[0])) from = 1;
                bool first = true;
                if (schema != null) { r.Add(new Tok('q', schema, k.Sp)); first = false; }
                for (int p = from; p < parts.Count; p++)
                {
                    if (!first) r.Add(new Tok('o', ".", false));
                    r.Add(new Tok(parts[p].K, parts[p].T, first ? k.Sp : false));
                    first = false;
                }
            }
            return r;
        }

        static readonly HashSet<string> StrFuncs = new HashSet<string>(StringComparer.OrdinalIgnoreCase) {
            "substring","substr","left","right","ltrim","rtrim","trim","upper","lower","replace","char","nchar","space",
            "replicate","quotename","str","datename","newid","stuff","reverse" };
        static readonly HashSet<string> NumFuncs = new HashSet<string>(StringComparer.OrdinalIgnoreCase) {
            "len","count","sum","avg","charindex","datediff","datepart","year","month","day","abs","round","floor","ceiling",
            "scope_identity","isnumeric","isdate","datalength","power","sqrt","max","min" };
        static readonly HashSet<string> Boundary = new HashSet<string> { ",", "=", "<", ">", "<=", ">=", "<>", "!=", "!<", "!>", ";", "(" , ")" };

        /// <summary>Whether a variable or a type name is a string (true), a number (false) or unknown (null).</summary>
        public static bool? StringType(string type)
        {
            if (type == null) return null;
            Type t = Database.TypeOfDeclared(type);
            if (t == typeof(string)) return Regex.IsMatch(type, @"^\s*(n?(var)?char|n?text|sysname|xml)", RegexOptions.IgnoreCase) ? (bool?)true : null;
            return t == typeof(DateTime) || t == typeof(Guid) || t == typeof(byte[]) ? (bool?)null : false;
        }

        /// <summary>Rewrites T-SQL's + of t[a..b): || where an operand is a string, tsql_add(x, y) where unknown.</summary>
        static List<Tok> Plus(List<Tok> t, int a, int b, TSqlCtx c, out bool? isStr)
        {
            var outp = new List<Tok>();
            isStr = null;
            int segs = 0, i = a;
            while (i < b)
            {
                var terms = new List<List<Tok>>(); var strs = new List<bool?>(); var ops = new List<Tok>();
                var cur = new List<Tok>(); bool? curStr = null; int atoms = 0; bool operand = true;
                while (i < b)
                {
                    Tok k = t[i];
                    bool call = k.K == 'w' && i + 1 < b && t[i + 1].T == "(" && t[i + 1].K == 'o' && (!Keywords.Contains(k.T) || k.Is("LEFT") || k.Is("RIGHT"));
                    if (!call && ((k.K == 'o' && Boundary.Contains(k.T) && k.T != "(") || (k.K == 'w' && Keywords.Contains(k.T) && !k.Is("CASE")))) break;
                    if (k.K == 'o' && (k.T == "+" || k.T == "-") && !operand)
                    {
                        terms.Add(cur); strs.Add(atoms == 1 ? curStr : false); ops.Add(k);
                        cur = new List<Tok>(); curStr = null; atoms = 0; operand = true; i++; continue;
                    }
                    if (!operand && k.K != 'o') break;   // an alias after an expression
                    if (k.K == 'o' && k.T != "(")
                    {
                        cur.Add(k); atoms += 2; operand = true; i++;
                        continue;
                    }
                    int e; bool? s = null;
                    if (k.T == "(" && k.K == 'o')
                    {
                        e = GroupEnd(t, i);
                        cur.Add(k); cur.AddRange(Plus(t, i + 1, e - 1, c, out s)); cur.Add(t[e - 1]);
                    }
                    else if (call)
                    {
                        e = GroupEnd(t, i + 1);
                        cur.Add(k); cur.Add(t[i + 1]); bool? inner; cur.AddRange(Plus(t, i + 2, e - 1, c, out inner)); cur.Add(t[e - 1]);
                        if (StrFuncs.Contains(k.T)) s = true;
                        else if (NumFuncs.Contains(k.T)) s = false;
                        else if (k.Is("convert") && i + 2 < e) s = StringType(t[i + 2].T);
                        else if (k.Is("cast")) { int asAt = t.FindLastIndex(e - 1, e - i, x => x.Is("AS")); if (asAt > i) s = StringType(t[asAt + 1].T); }
                    }
                    else if (k.Is("CASE"))
                    {
                        e = i + 1;
                        for (int d = 1; e < b && d > 0; e++) { if (t[e].Is("CASE")) d++; else if (t[e].Is("END")) d--; }
                        cur.Add(k);
                        for (int j = i + 1; j < e - 1;)
                        {
                            int st = j;
                            while (j < e - 1 && !(t[j].K == 'w' && (t[j].Is("WHEN") || t[j].Is("THEN") || t[j].Is("ELSE")))) j = t[j].Is("CASE") ? CaseEnd(t, j) : GroupEnd(t, j);
                            bool? x; cur.AddRange(Plus(t, st, j, c, out x));
                            if (j < e - 1) cur.Add(t[j++]);
                        }
                        cur.Add(t[e - 1]);
                    }
                    else
                    {
                        e = k.K == 'w' || k.K == 'q' ? Math.Min(NameEnd(t, i), b) : i + 1;
                        for (int j = i; j < e; j++) cur.Add(t[j]);
                        if (k.K == 's') s = true;
                        else if (k.K == 'n') s = false;
                        else if (k.K == 'v') s = c?.VarIsString(k.T);
                    }
                    atoms++; curStr = s; operand = false; i = e;
                }
                if (cur.Count > 0 || terms.Count > 0) { terms.Add(cur); strs.Add(atoms == 1 ? curStr : false); }
                if (terms.Count > 0)
                {
                    var acc = terms[0]; bool? accStr = strs[0];
                    for (int x = 0; x < ops.Count; x++)
                    {
                        var r = terms[x + 1]; bool? rs = strs[x + 1];
                        if (ops[x].T == "-") { acc.Add(ops[x]); acc.AddRange(r); accStr = false; continue; }
                        var n = new List<Tok>();
                        // When either side is known to be text the terms are joined with ||, so
                        // '1' + 2 gives '12' here, where SQL Server converts the text to a number
                        // and gives 3.
                        if (accStr == true || rs == true) { n.Add(new Tok('o', "(")); n.AddRange(acc); n.Add(new Tok('o', "||")); n.AddRange(r); n.Add(new Tok('o', ")")); accStr = true; }
                        else if (accStr == false && rs == false) { n.AddRange(acc); n.Add(ops[x]); n.AddRange(r); }
                        else { n.Add(new Tok('w', "tsql_add")); n.Add(new Tok('o', "(", false)); n.AddRange(acc); n.Add(new Tok('o', ",", false)); n.AddRange(r); n.Add(new Tok('o', ")", false)); accStr = null; }
                        if (n.Count > 0) n[0] = new Tok(n[0].K, n[0].T, acc.Count > 0 && acc[0].Sp);
                        acc = n;
                    }
                    outp.AddRange(acc); isStr = accStr; segs++;
                }
                if (i < b) { outp.Add(t[i]); i++; segs++; }
            }
            if (segs != 1) isStr = null;
            return outp;
        }

        static int CaseEnd(IList<Tok> t, int i)
        {
            int d = 0;
            for (int j = i; j < t.Count; j++) { if (t[j].Is("CASE")) d++; else if (t[j].Is("END") && --d == 0) return j + 1; }
            return t.Count;
        }

        /// <summary>The end of the select whose list starts at i: a closing parenthesis of its depth, ';' or the end.</summary>
        static int ScopeEnd(List<Tok> t, int i)
        {
            for (int d = 0; i < t.Count; i++)
                if (t[i].K == 'o') { if (t[i].T == "(") d++; else if (t[i].T == ")" && --d < 0) return i; else if (t[i].T == ";" && d == 0) return i; }
            return t.Count;
        }

        static readonly string[] ListEnd = { "FROM", "INTO", "WHERE", "GROUP", "ORDER", "HAVING", "UNION", "EXCEPT", "INTERSECT", "LIMIT" };

        /// <summary>The end of the select list that starts at i (a clause keyword or the scope end at depth 0).</summary>
        public static int ListEndAt(List<Tok> t, int i)
        {
            for (int d = 0; i < t.Count; i++)
            {
                if (t[i].K == 'o') { if (t[i].T == "(") d++; else if (t[i].T == ")" && --d < 0) return i; else if (t[i].T == ";" && d == 0) return i; }
                else if (d == 0 && t[i].K == 'w' && Array.IndexOf(ListEnd, t[i].U) >= 0) return i;
            }
            return t.Count;
        }

        /// <summary>Index just past SELECT [DISTINCT|ALL] [TOP ..] at s.</summary>
        public static int ListStart(List<Tok> t, int s)
        {
            int p = s + 1;
            while (p < t.Count && (t[p].Is("DISTINCT") || t[p].Is("ALL"))) p++;
            if (p < t.Count && t[p].Is("TOP")) { p = GroupEnd(t, p + 1); while (p < t.Count && (t[p].Is("PERCENT") || t[p].Is("WITH") || t[p].Is("TIES"))) p++; }
            return p;
        }

        // SELECT TOP n -> ... LIMIT n
        static void Top(List<Tok> t)
        {
            for (int s = 0; s < t.Count; s++)
            {
                if (!t[s].Is("SELECT")) continue;
                int p = s + 1;
                while (p < t.Count && (t[p].Is("DISTINCT") || t[p].Is("ALL"))) p++;
                if (p >= t.Count || !t[p].Is("TOP")) continue;
                int e = GroupEnd(t, p + 1);
                var n = t.GetRange(p + 1, e - p - 1);
                while (e < t.Count && (t[e].Is("PERCENT") || t[e].Is("WITH") || t[e].Is("TIES"))) e++;
                // PERCENT and WITH TIES are dropped, so TOP 10 PERCENT yields at most 10 rows and
                // ties past the last row are cut, unlike SQL Server.
                t.RemoveRange(p, e - p);
                // LIMIT goes at the end of the scope, so after a UNION it caps the whole compound,
                // where SQL Server's TOP limits only its own SELECT.
                int end = ScopeEnd(t, p);
                t.Insert(end, new Tok('w', "LIMIT"));
                t.InsertRange(end + 1, n);
            }
        }

        // SELECT alias = expr -> expr AS alias
        static void Aliases(List<Tok> t)
        {
            for (int s = 0; s < t.Count; s++)
            {
                if (!t[s].Is("SELECT")) continue;
                int a = ListStart(t, s), b = ListEndAt(t, a);
                var starts = new List<int> { a };
                for (int i = a; i < b; i = GroupEnd(t, i)) if (t[i].K == 'o' && t[i].T == ",") starts.Add(i + 1);
                for (int x = starts.Count - 1; x >= 0; x--)
                {
                    int p = starts[x], end = x + 1 < starts.Count ? starts[x + 1] - 1 : b;
                    if (p + 2 < end && (t[p].K == 'w' || t[p].K == 'q' || t[p].K == 's') && !Keywords.Contains(t[p].T) && t[p + 1].K == 'o' && t[p + 1].T == "=")
                    {
                        Tok alias = new Tok('q', Quote(Unquote(t[p])));
                        t.InsertRange(end, new[] { new Tok('w', "AS"), alias });
                        t[p + 2] = new Tok(t[p + 2].K, t[p + 2].T, t[p].Sp);
                        t.RemoveRange(p, 2);
                    }
                }
            }
        }

        // The name chain that starts at i (x, s.x, "a"."b"); returns its end.
        public static int NameEnd(List<Tok> t, int i)
        {
            while (i + 2 < t.Count && t[i + 1].T == "." && t[i + 1].K == 'o')
            {
                i += 2;
                if (t[i].T == "." && t[i].K == 'o' && i + 1 < t.Count) i++;   // db..name
            }
            return i + 1;
        }

        // DELETE t WHERE -> DELETE FROM t WHERE; DELETE [FROM] t FROM ... -> DELETE FROM table WHERE rowid IN (SELECT t.rowid FROM ...)
        static void DeleteForm(List<Tok> t)
        {
            int p = 1;
            if (p < t.Count && t[p].Is("FROM")) p++;
            if (p >= t.Count) return;
            int e = NameEnd(t, p);
            if (e < t.Count && t[e].Is("FROM"))
            {
                var target = t.GetRange(p, e - p);
                var rest = t.GetRange(e + 1, t.Count - e - 1);
                List<Tok> table;
                string rowid = FindTarget(rest, target, out table) ?? Text(target);
                var n = new List<Tok> { t[0], new Tok('w', "FROM") };
                n.AddRange(table ?? target);
                n.AddRange(RowidIn(rowid, rest));
                t.Clear(); t.AddRange(n);
            }
            else if (p == 1) t.Insert(1, new Tok('w', "FROM"));
        }

        // WHERE rowid IN (SELECT x.rowid FROM ...)
        static List<Tok> RowidIn(string x, List<Tok> from)
        {
            var n = new List<Tok> { new Tok('w', "WHERE"), new Tok('w', "rowid"), new Tok('w', "IN"), new Tok('o', "("), new Tok('w', "SELECT", false),
                new Tok('q', x), new Tok('o', ".", false), new Tok('w', "rowid", false), new Tok('w', "FROM") };
            n.AddRange(from); n.Add(new Tok('o', ")", false));
            return n;
        }

        /// <summary>The table of an UPDATE/DELETE target in its FROM list (by alias or name); returns the name that qualifies rowid.</summary>
        static string FindTarget(List<Tok> rest, List<Tok> target, out List<Tok> table)
        {
            string tname = Unquote(target[target.Count - 1]);
            for (int i = 0; i < rest.Count; i = GroupEnd(rest, i))
            {
                if (!(rest[i].K == 'w' || rest[i].K == 'q') || Keywords.Contains(rest[i].T)) continue;
                int ne = NameEnd(rest, i), al = ne < rest.Count && rest[ne].Is("AS") ? ne + 1 : ne;
                bool alias = al < rest.Count && (rest[al].K == 'w' || rest[al].K == 'q') && !Keywords.Contains(rest[al].T);
                if ((alias && Unquote(rest[al]).Equals(tname, StringComparison.OrdinalIgnoreCase)) || Unquote(rest[ne - 1]).Equals(tname, StringComparison.OrdinalIgnoreCase))
                {
                    table = rest.GetRange(i, ne - i);
                    return alias ? rest[al].T : Text(table);
                }
                i = (alias ? al + 1 : ne) - 1;
            }
            table = null;
            return null;
        }

        // UPDATE a SET ... FROM tbl a JOIN ... -> UPDATE tbl SET c = (SELECT ... correlated) WHERE rowid IN (SELECT a.rowid FROM ...)
        static void UpdateFrom(List<Tok> t)
        {
            int e = NameEnd(t, 1);
            if (e >= t.Count || !t[e].Is("SET")) return;
            int f = -1;
            for (int i = e; i < t.Count; i = GroupEnd(t, i)) if (t[i].Is("FROM")) { f = i; break; }
            if (f < 0) return;
            var target = t.GetRange(1, e - 1);
            var rest = t.GetRange(f + 1, t.Count - f - 1);
            List<Tok> table;
            string alias = FindTarget(rest, target, out table);
            if (table == null)
            {   // the target is not in the FROM list: SQLite's own UPDATE .. FROM, with the SET columns unqualified
                for (int i = e + 1; i + 2 < f; i++)
                    if ((i == e + 1 || t[i - 1].T == ",") && t[i + 1].T == "." && t[i + 3 < f ? i + 3 : i].T == "=") t.RemoveRange(i, 2);
                return;
            }
            // the SET expressions may name the other tables: each becomes a correlated subquery over the FROM part
            var sets = SplitCommas(t, e + 1, f);
            var n = new List<Tok> { t[0] };
            n.AddRange(table);
            n.Add(new Tok('w', "AS")); n.Add(new Tok('q', "__u"));
            n.Add(new Tok('w', "SET"));
            for (int x = 0; x < sets.Count; x++)
            {
                var s = sets[x];
                int eq = s.FindIndex(k => k.K == 'o' && k.T == "=");
                if (x > 0) n.Add(new Tok('o', ",", false));
                var col = s.GetRange(0, eq);
                if (col.Count > 2 && col[col.Count - 2].T == ".") col = col.GetRange(col.Count - 1, 1);
                n.AddRange(col); n.Add(new Tok('o', "="));
                n.Add(new Tok('o', "(")); n.Add(new Tok('w', "SELECT", false)); n.AddRange(s.GetRange(eq + 1, s.Count - eq - 1));
                n.Add(new Tok('w', "FROM")); n.AddRange(Correlate(rest, alias)); n.Add(new Tok('o', ")", false));
            }
            n.AddRange(RowidIn(alias, rest));
            t.Clear(); t.AddRange(n);
        }

        // FROM-part with "WHERE" extended by the row of the outer update: alias.rowid = __u.rowid
        static List<Tok> Correlate(List<Tok> rest, string alias)
        {
            var r = new List<Tok>(rest);
            int w = -1;
            for (int i = 0; i < r.Count; i = GroupEnd(r, i)) if (r[i].Is("WHERE")) { w = i; break; }
            var cond = Lex(" " + alias + ".rowid = \"__u\".rowid", ref neg);
            cond[0].Sp = true;
            if (w < 0) { r.Add(new Tok('w', "WHERE")); r.AddRange(cond); }
            else { cond.Add(new Tok('w', "AND")); cond.Add(new Tok('o', "(")); r.InsertRange(w + 1, cond); r.Add(new Tok('o', ")", false)); }
            return r;
        }
        static int neg = -1;

        // SELECT ... INTO t FROM ... -> CREATE [TEMP] TABLE t AS SELECT ... FROM ...
        static void SelectInto(List<Tok> t)
        {
            int a = ListStart(t, 0), b = ListEndAt(t, a);
            if (b >= t.Count || !t[b].Is("INTO")) return;
            int e = NameEnd(t, b + 1);
            var name = t.GetRange(b + 1, e - b - 1);
            t.RemoveRange(b, e - b);
            t[0].Sp = true;
            var head = new List<Tok> { new Tok('w', "CREATE", false) };
            if (name[0].T.StartsWith("\"#")) head.Add(new Tok('w', "TEMP"));
            head.Add(new Tok('w', "TABLE")); head.AddRange(name); head.Add(new Tok('w', "AS"));
            // SQLite's CREATE TABLE AS keeps no IDENTITY, keys or NOT NULL on the new table, where
            // SQL Server's SELECT INTO carries over a source IDENTITY column and each column's
            // nullability.
            t.InsertRange(0, head);
        }

        // CREATE TABLE: IDENTITY -> INTEGER PRIMARY KEY AUTOINCREMENT, SQL Server storage options dropped.
        static string TableDdl(string sql)
        {
            if (!Regex.IsMatch(sql, @"^\s*(CREATE|ALTER)\s+TABLE", RegexOptions.IgnoreCase)) return sql;
            sql = SqlText.Replace(sql, @"\b(NON)?CLUSTERED\b|\bROWGUIDCOL\b|\b(TEXTIMAGE_)?ON\s+""PRIMARY""|\bCOLLATE\s+(?!NOCASE\b|BINARY\b|RTRIM\b)\w+|\(\s*max\s*\)|\bWITH\s*\(\s*(PAD_INDEX|FILLFACTOR|IGNORE_DUP_KEY|STATISTICS_NORECOMPUTE|ALLOW_\w+)[^)]*\)", "");
            sql = SqlText.Replace(sql, @"\bDEFAULT\s+(\w+\s*\(\s*\))", "DEFAULT ($1)");
            sql = SqlText.Replace(sql, @"\bCREATE\s+TABLE\s+(""#)", "CREATE TEMP TABLE $1");
            // A case-sensitive collation was stripped above, so such a column also gets NOCASE
            // here; SQLite's NOCASE folds only ASCII letters, where SQL Server's case-insensitive
            // collations fold all letters.
            if (Regex.IsMatch(sql, @"^\s*CREATE\s+(TEMP\s+)?TABLE\s+[^(]+\(", RegexOptions.IgnoreCase))   // SQL Server's default collation ignores case
                sql = SqlText.Replace(sql, @"(?<=[\w""]\s+""?)(n?(var)?char|n?text|sysname)\b""?(\s*\(\s*\d+\s*\))?", "$0 COLLATE NOCASE");
            sql = SqlText.Replace(sql, @"((""[^""]+""|\w+)\s+)""(\w+)""(?=\s*[(),]|\s+(NOT|NULL|IDENTITY|DEFAULT|PRIMARY|UNIQUE|CONSTRAINT|CHECK|REFERENCES)\b)", "$1$3");
            Match m = Regex.Match(sql, @"(""[^""]+""|\w+)\s+\w+(\s*\(\s*\d+\s*(,\s*\d+\s*)?\))?\s+IDENTITY\b(\s*\(\s*-?\d+\s*,\s*-?\d+\s*\))?", RegexOptions.IgnoreCase);
            if (!m.Success) return sql;
            string col = m.Groups[1].Value.Trim('"');
            // The seed and increment are dropped, so IDENTITY(100, 5) numbers rows 1, 2, 3 as
            // SQLite's rowid does, not 100, 105, 110 as in SQL Server.
            sql = sql.Substring(0, m.Index) + m.Groups[1].Value + " INTEGER PRIMARY KEY AUTOINCREMENT" + sql.Substring(m.Index + m.Length);
            sql = Regex.Replace(sql, @"(AUTOINCREMENT(\s+(NOT\s+)?NULL)?)\s+PRIMARY\s+KEY\b", "$1", RegexOptions.IgnoreCase);
            sql = Regex.Replace(sql, @",\s*(CONSTRAINT\s+[\w""]+\s+)?PRIMARY\s+KEY\s*\(\s*""?" + Regex.Escape(col) + @"""?\s*(ASC|DESC)?\s*\)", "", RegexOptions.IgnoreCase);
            // Any other table-level PRIMARY KEY (..) becomes UNIQUE, as SQLite takes one primary
            // key; unlike in SQL Server's key, its columns then accept NULL, even in several rows.
            return Regex.Replace(sql, @"\bPRIMARY\s+KEY\s*\(", "UNIQUE (", RegexOptions.IgnoreCase);
        }

        static string Q(string part) => "'" + part.Trim().Trim('"', '\'').ToLowerInvariant() + "'";

        // Function forms: convert, cast, dateadd, datediff, datepart, left/right, scope_identity, object_id, objectproperty, user functions.
        static string Functions(string sql, TSqlCtx c)
        {
            if (Regex.IsMatch(sql, @"convert|cast|date|left|right|scope_identity|object|error_|ident_current", RegexOptions.IgnoreCase))
            {
                sql = SqlText.RewriteCalls(sql, "convert", a => "tsql_convert(" + Q(a[0]) + ", " + a[1] + ", " + (a.Count > 2 ? a[2] : "NULL") + ")");
                sql = SqlText.RewriteCalls(sql, "cast", a =>
                {
                    Match m = Regex.Match(a[0], @"^(.*)\s+AS\s+(\w+(\s*\([^)]*\))?)\s*$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
                    return m.Success ? "tsql_convert(" + Q(m.Groups[2].Value) + ", " + m.Groups[1].Value + ", NULL)" : "CAST(" + a[0] + ")";
                });
                sql = SqlText.RewriteCalls(sql, "dateadd", a => "tsql_dateadd(" + Q(a[0]) + ", " + a[1] + ", " + a[2] + ")");
                sql = SqlText.RewriteCalls(sql, "datediff", a => "tsql_datediff(" + Q(a[0]) + ", " + a[1] + ", " + a[2] + ")");
                sql = SqlText.RewriteCalls(sql, "datepart", a => "tsql_datepart(" + Q(a[0]) + ", " + a[1] + ")");
                sql = SqlText.RewriteCalls(sql, "left", a => "substr(" + a[0] + ", 1, " + a[1] + ")");
                sql = SqlText.RewriteCalls(sql, "right", a => "tsql_right(" + a[0] + ", " + a[1] + ")");
                sql = SqlText.RewriteCalls(sql, "scope_identity", a => "last_insert_rowid()");
                // A table that has had no insert has no sqlite_sequence row, so this gives NULL,
                // where SQL Server's IDENT_CURRENT gives the seed.
                sql = SqlText.RewriteCalls(sql, "ident_current", a => "(SELECT seq FROM sqlite_sequence WHERE lower(name) = lower(tsql_objname(" + a[0] + ")))");
                sql = SqlText.RewriteCalls(sql, "object_id", a => "(SELECT id FROM sysobjects WHERE lower(id) = lower(tsql_objname(" + a[0] + ")))");
                sql = SqlText.RewriteCalls(sql, "objectproperty", a =>
                {
                    string x = Regex.Match(a[1], @"Is(UserTable|Procedure|View|ScalarFunction)", RegexOptions.IgnoreCase).Groups[1].Value.ToLowerInvariant();
                    string type = x == "usertable" ? "'table'" : x == "view" ? "'view'" : "'-'";
                    string kind = x == "procedure" ? "'PROCEDURE'" : x == "scalarfunction" ? "'FUNCTION'" : "'-'";
                    return "((" + a[0] + ") IN (SELECT name FROM sqlite_master WHERE type = " + type + " UNION ALL SELECT name FROM temp.sqlite_master WHERE type = " + type +
                        " UNION ALL SELECT name FROM __routines WHERE kind = " + kind + "))";
                });
                sql = SqlText.RewriteCalls(sql, "error_message", a => "@__errmsg");
                sql = SqlText.RewriteCalls(sql, "error_number", a => "@__errnum");
            }
            if (sql.IndexOf("isnull", StringComparison.OrdinalIgnoreCase) >= 0) // SQLite parses ISNULL as an operator
                sql = SqlText.RewriteCalls(sql, "isnull", a => "ifnull(" + string.Join(", ", a) + ")");
            if (c != null)
                foreach (string f in c.Db.FunctionNames())
                    if (sql.IndexOf(f, StringComparison.OrdinalIgnoreCase) >= 0)
                        sql = SqlText.RewriteCalls(sql, f, a => "tsql_udf('" + f + "'" + (a.Count == 1 && a[0].Length == 0 ? "" : ", " + string.Join(", ", a)) + ")");
            return sql;
        }
    }

    /// <summary>T-SQL statements: a parsed tree over the tokens (blocks, IF, WHILE, TRY, simple statements).</summary>
    sealed class TStmt
    {
        public string K;                // BLOCK, IF, WHILE, TRY, or the first keyword of a simple statement
        public List<Tok> T;             // tokens of a simple statement, or the condition
        public TStmt A, B;              // IF/WHILE body and ELSE; TRY block and CATCH block
        public List<TStmt> L;           // BLOCK statements
    }

    sealed class TSqlParser
    {
        static readonly HashSet<string> Starters = new HashSet<string>(StringComparer.OrdinalIgnoreCase) {
            "SELECT","INSERT","UPDATE","DELETE","SET","DECLARE","IF","ELSE","WHILE","BEGIN","END","RETURN","EXEC","EXECUTE",
            "PRINT","RAISERROR","CREATE","DROP","TRUNCATE","ALTER","BREAK","CONTINUE","COMMIT","ROLLBACK","OPEN","FETCH",
            "CLOSE","DEALLOCATE","USE","SAVE","GOTO","WITH","THROW" };
        readonly List<Tok> t;
        public int I;
        public TSqlParser(List<Tok> toks) { t = toks; }
        public bool More => I < t.Count;
        string U(int i) => i < t.Count ? t[i].U : "";
        public bool Skip(string s) { if (I < t.Count && t[I].K == 'o' && t[I].T == s) { I++; return true; } return false; }

        public List<TStmt> List(bool untilEnd)
        {
            var l = new List<TStmt>();
            while (I < t.Count)
            {
                if (Skip(";")) continue;
                if (untilEnd && U(I) == "END") { I++; break; }
                l.Add(Statement());
            }
            return l;
        }

        public TStmt Statement()
        {
            string u = U(I);
            if (u == "BEGIN" && U(I + 1) == "TRY")
            {
                I += 2;
                var s = new TStmt { K = "TRY", A = new TStmt { K = "BLOCK", L = List(true) } };
                if (U(I) == "TRY") I++;
                if (U(I) == "BEGIN" && U(I + 1) == "CATCH") { I += 2; s.B = new TStmt { K = "BLOCK", L = List(true) }; if (U(I) == "CATCH") I++; }
                return s;
            }
            if (u == "BEGIN" && U(I + 1) != "TRAN" && U(I + 1) != "TRANSACTION" && U(I + 1) != "DISTRIBUTED") { I++; return new TStmt { K = "BLOCK", L = List(true) }; }
            if (u == "IF" || u == "WHILE")
            {
                I++;
                var s = new TStmt { K = u, T = Until(null) };
                s.A = Statement();
                int save = I;
                while (Skip(";")) { }
                if (u == "IF" && U(I) == "ELSE") { I++; s.B = Statement(); } else I = save;
                return s;
            }
            int a = I;
            if ((u == "CREATE" || u == "ALTER") && Regex.IsMatch(U(I + 1), "^(PROC|PROCEDURE|FUNCTION|TRIGGER|VIEW)$")) I = t.Count;
            else { I++; Until(u); }
            return new TStmt { K = u, T = t.GetRange(a, I - a) };
        }

        /// <summary>Reads to the start of the next statement (first = the keyword of the current statement, null for a condition).</summary>
        List<Tok> Until(string first)
        {
            int a = I, d = 0, cas = 0;
            bool seen = false;
            for (; I < t.Count; I++)
            {
                Tok k = t[I];
                if (k.K == 'o') { if (k.T == "(") d++; else if (k.T == ")") { if (d == 0) break; d--; } else if (k.T == ";" && d == 0) break; continue; }
                if (k.K != 'w') continue;
                string w = k.U;
                if (w == "CASE") { cas++; continue; }
                if (w == "END" && cas > 0) { cas--; continue; }
                if (first == "INSERT" && w == "VALUES" && d == 0) seen = true;
                if (d > 0 || cas > 0 || !Starters.Contains(w)) continue;
                if (Regex.IsMatch(w, "^(OPEN|FETCH|CLOSE|DEALLOCATE|USE|SAVE|GOTO|PRINT|BREAK|CONTINUE|THROW)$"))
                {   // also column names: not a statement after an operator or SELECT, nor before , = . ) FROM
                    string nx = I + 1 < t.Count ? t[I + 1].U : "";
                    if ((I > a && ((t[I - 1].K == 'o' && t[I - 1].T != ")") || t[I - 1].Is("SELECT"))) || Regex.IsMatch(nx, @"^([,=.)]|FROM|AS)$")) continue;
                }
                if (first == null) break;
                string prev = I > a ? t[I - 1].U : "";
                if (w == "SELECT" && (prev == "UNION" || prev == "ALL" || prev == "EXCEPT" || prev == "INTERSECT" || prev == "FOR" || prev == "AS")) continue;
                if ((w == "UPDATE" || w == "DELETE") && (prev == "ON" || prev == "FOR")) continue;
                if (w == "SET" && (prev == "DELETE" || prev == "UPDATE")) continue;
                if (w == "WITH") continue;
                if (first == "WITH" && (w == "SELECT" || w == "INSERT" || w == "UPDATE" || w == "DELETE")) { first = w; continue; }
                if (first == "UPDATE" && w == "SET" && !seen) { seen = true; continue; }
                if (first == "INSERT" && (w == "SELECT" || w == "EXEC" || w == "EXECUTE") && !seen) { seen = true; continue; }
                if (first == "ALTER" && (w == "DROP" || w == "SET")) continue;
                break;
            }
            return t.GetRange(a, I - a);
        }
    }
}

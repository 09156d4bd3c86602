// Stand-in engine (see Database.cs): Oracle SQL into SQLite. Sequences are one-row tables; the data dictionary's
// primary-key views are read from SQLite's own catalogue, with upper-case names.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace SqlEngine
{
    public static partial class Rewrite
    {
        /// <summary>
        /// Every table gets one 'P' row named PK_&lt;TABLE&gt;, with owner 'OWNER', whether or not
        /// it has a primary key; Oracle's view lists only real constraints, of every type, under
        /// their own names.
        /// </summary>
        const string Tables = "(SELECT upper(m.name) AS table_name, 'PK_' || upper(m.name) AS constraint_name, 'P' AS constraint_type, 'OWNER' AS owner FROM sqlite_master m WHERE m.type = 'table')";
        const string PkColumns = "(SELECT upper(p.name) AS column_name, 'PK_' || upper(m.name) AS constraint_name, upper(m.name) AS table_name, 'OWNER' AS owner FROM sqlite_master m, pragma_table_info(m.name) p WHERE m.type = 'table' AND p.pk > 0)";

        public static string Oracle(string sql)
        {
            // Oracle reads the empty string as NULL.
            sql = EmptyAsNull(sql);
            var seqs = new List<string>();
            sql = SqlText.OutsideLiterals(sql, s =>
            {
                s = Regex.Replace(s, @"\bCREATE\s+SEQUENCE\s+(\w+)(?:\s+START\s+WITH\s+(\d+))?(?:\s+INCREMENT\s+BY\s+(\d+))?[^;]*",
                    m => "CREATE TABLE " + m.Groups[1].Value + " (VALUE INTEGER, STEP INTEGER); INSERT INTO " + m.Groups[1].Value + " VALUES (" +
                         (long.Parse(m.Groups[2].Success ? m.Groups[2].Value : "1") - long.Parse(m.Groups[3].Success ? m.Groups[3].Value : "1")) + ", " +
                         (m.Groups[3].Success ? m.Groups[3].Value : "1") + ")", RegexOptions.IgnoreCase);
                s = Regex.Replace(s, @"\b(\w+)\.NEXTVAL\b", m =>
                {
                    if (!seqs.Contains(m.Groups[1].Value)) seqs.Add(m.Groups[1].Value);
                    return "(SELECT VALUE FROM " + m.Groups[1].Value + ")";
                }, RegexOptions.IgnoreCase);
                s = Regex.Replace(s, @"\bFROM\s+DUAL\b", "", RegexOptions.IgnoreCase);
                s = Regex.Replace(s, @"\bSYSDATE\b", "(datetime('now','localtime'))", RegexOptions.IgnoreCase);
                s = Regex.Replace(s, @"\buser_constraints\b", Tables, RegexOptions.IgnoreCase);
                return Regex.Replace(s, @"\buser_cons_columns\b", PkColumns, RegexOptions.IgnoreCase);
            });
            var sb = new StringBuilder();
            // Each sequence is stepped once before the whole statement, so every row it writes
            // reads one value, where Oracle gives each row its own.
            foreach (string q in seqs) sb.Append("UPDATE " + q + " SET VALUE = VALUE + STEP; ");
            return sb + sql;
        }

        static string EmptyAsNull(string sql)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < sql.Length; i++)
            {
                if (sql[i] != '\'') { sb.Append(sql[i]); continue; }
                int end = SqlText.LiteralEnd(sql, i);
                sb.Append(end == i + 2 ? "NULL" : sql.Substring(i, end - i));
                i = end - 1;
            }
            return sb.ToString();
        }
    }

    [SqliteFunction(Name = "lpad", Arguments = 3, FuncType = FunctionType.Scalar)]
    public sealed class LpadFunction : SqliteFunction
    {
        public override object Invoke(object[] args)
        {
            if (args[0] is DBNull || args[1] is DBNull) return DBNull.Value;
            string s = Convert.ToString(args[0], CultureInfo.InvariantCulture), pad = Convert.ToString(args[2], CultureInfo.InvariantCulture);
            int n = Convert.ToInt32(args[1]);
            while (s.Length < n) s = pad.Substring(0, Math.Min(pad.Length, n - s.Length)) + s;
            return s.Substring(0, n);
        }
    }

    /// <summary>TO_DATE(text, format): YYYY MM DD HH24 MI SS, any punctuation matching any, trailing parts optional; '' gives NULL.</summary>
    [SqliteFunction(Name = "to_date", Arguments = 2, FuncType = FunctionType.Scalar)]
    public sealed class ToDateFunction : SqliteFunction
    {
        public override object Invoke(object[] args)
        {
            string s = args[0] as string;
            if (string.IsNullOrEmpty(s)) return DBNull.Value;
            string[] v = Regex.Split(s.Trim(), "[^0-9A-Za-z]+"), f = Regex.Split(Convert.ToString(args[1]).ToUpperInvariant().Trim(), "[^0-9A-Z]+");
            string fmt = string.Join(" ", f, 0, Math.Min(v.Length, f.Length));
            fmt = Regex.Replace(fmt, "YYYY|MM|DD|HH24|HH|MI|SS", m => m.Value == "YYYY" ? "yyyy" : m.Value == "MM" ? "M" : m.Value == "DD" ? "d" : m.Value == "MI" ? "m" : m.Value == "SS" ? "s" : "H");
            DateTime d;
            if (!DateTime.TryParseExact(string.Join(" ", v), fmt, CultureInfo.InvariantCulture, DateTimeStyles.None, out d))
                throw new FormatException("ORA-01861: literal does not match format string: " + s);
            // The date comes back as text, where Oracle's TO_DATE gives a DATE value.
            return d.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
        }
    }
}

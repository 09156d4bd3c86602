// Stand-in engine (see Database.cs): Access/Jet SQL into SQLite: [brackets], SELECT TOP n, #date# literals, and date-time
// text (as DateTime.ToString() writes it into the SQL) kept as the engine's date text, as Jet stores it in a date column.
using System;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

namespace SqlEngine
{
    public static partial class Rewrite
    {
        public static string Jet(string sql)
        {
            sql = SqlText.Replace(Brackets(sql), @"#([^#\r\n]+)#", m => "'" + JetDate(m.Groups[1].Value, CultureInfo.InvariantCulture) + "'");
            sql = DateTexts(sql);
            Match top = Regex.Match(sql, @"^(\s*select\s+(?:distinct\s+)?)top\s+(\d+)\s+", RegexOptions.IgnoreCase);
            if (top.Success) sql = top.Groups[1].Value + sql.Substring(top.Length).TrimEnd().TrimEnd(';') + " LIMIT " + top.Groups[2].Value;
            return sql;
        }

        static string JetDate(string text, IFormatProvider culture)
        {
            DateTime d;
            return DateTime.TryParse(text.Trim(), culture, DateTimeStyles.None, out d) ? d.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) : text;
        }

        /// <summary>'date time' literals in the local or the invariant format become 'yyyy-MM-dd HH:mm:ss'.</summary>
        static string DateTexts(string sql)
        {
            var sb = new StringBuilder();
            int last = 0;
            for (int i = 0; i < sql.Length; i++)
            {
                if (sql[i] != '\'') continue;
                int end = SqlText.LiteralEnd(sql, i);
                string body = sql.Substring(i + 1, Math.Max(0, end - i - 2));
                if (Regex.IsMatch(body, @"^\d{1,4}[-/.]\d{1,2}[-/.]\d{1,4}\s+\d{1,2}:\d{2}(:\d{2})?(\s*[AaPp][Mm])?$"))
                {
                    string iso = JetDate(body, CultureInfo.CurrentCulture);
                    if (iso == body) iso = JetDate(body, CultureInfo.InvariantCulture);
                    sb.Append(sql, last, i + 1 - last).Append(iso).Append('\'');
                    last = end;
                }
                i = end - 1;
            }
            return sb.Append(sql, last, sql.Length - last).ToString();
        }
    }
}

// Stand-in engine (see Database.cs): helpers that rewrite SQL text outside its string literals.
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

namespace SqlEngine
{
    public static class SqlText
    {
        /// <summary>Applies the rewrite to each stretch of the text that is outside '...' literals and -- comments.</summary>
        public static string OutsideLiterals(string sql, Func<string, string> rewrite)
        {
            var sb = new StringBuilder();
            int i = 0, start = 0;
            while (i < sql.Length)
            {
                char c = sql[i];
                if (c == '\'' || (c == '-' && i + 1 < sql.Length && sql[i + 1] == '-'))
                {
                    sb.Append(rewrite(sql.Substring(start, i - start)));
                    int end = c == '\'' ? LiteralEnd(sql, i) : Math.Max(sql.IndexOf('\n', i), -1);
                    if (end < 0) end = sql.Length;
                    sb.Append(sql, i, end - i);
                    i = start = end;
                }
                else i++;
            }
            sb.Append(rewrite(sql.Substring(start)));
            return sb.ToString();
        }

        /// <summary>The index just past the literal that starts at i ('' inside it is a quote).</summary>
        public static int LiteralEnd(string sql, int i)
        {
            int j = i + 1;
            while (j < sql.Length)
            {
                if (sql[j] == '\'')
                {
                    if (j + 1 < sql.Length && sql[j + 1] == '\'') { j += 2; continue; }
                    return j + 1;
                }
                j++;
            }
            return sql.Length;
        }

        /// <summary>Replaces a pattern outside literals.</summary>
        public static string Replace(string sql, string pattern, string replacement)
        {
            return OutsideLiterals(sql, s => Regex.Replace(s, pattern, replacement, RegexOptions.IgnoreCase));
        }

        public static string Replace(string sql, string pattern, MatchEvaluator evaluator)
        {
            return OutsideLiterals(sql, s => Regex.Replace(s, pattern, evaluator, RegexOptions.IgnoreCase));
        }

        /// <summary>The index of the parenthesis that closes the one at open, skipping literals; -1 when none.</summary>
        public static int CloseParen(string sql, int open)
        {
            int depth = 0;
            for (int i = open; i < sql.Length; i++)
            {
                char c = sql[i];
                if (c == '\'') { i = LiteralEnd(sql, i) - 1; continue; }
                if (c == '(') depth++;
                else if (c == ')' && --depth == 0) return i;
            }
            return -1;
        }

        /// <summary>Splits a comma-separated argument list at depth 0.</summary>
        public static List<string> SplitArgs(string args)
        {
            var list = new List<string>();
            int depth = 0, start = 0;
            for (int i = 0; i < args.Length; i++)
            {
                char c = args[i];
                if (c == '\'') { i = LiteralEnd(args, i) - 1; continue; }
                if (c == '(') depth++;
                else if (c == ')') depth--;
                else if (c == ',' && depth == 0) { list.Add(args.Substring(start, i - start).Trim()); start = i + 1; }
            }
            list.Add(args.Substring(start).Trim());
            return list;
        }

        /// <summary>Rewrites each call name(args) of the function (outside literals) with the rewrite of its argument list.</summary>
        public static string RewriteCalls(string sql, string name, Func<List<string>, string> rewrite)
        {
            var rx = new Regex(@"(?<![\w.@])" + name + @"\s*\(", RegexOptions.IgnoreCase);
            for (int guard = 0; guard < 10000; guard++)
            {
                Match m = null;
                foreach (Match cand in rx.Matches(sql))
                    if (!InsideLiteral(sql, cand.Index)) { m = cand; break; }
                if (m == null) return sql;
                int open = m.Index + m.Length - 1;
                int close = CloseParen(sql, open);
                if (close < 0) return sql;
                string inner = RewriteCalls(sql.Substring(open + 1, close - open - 1), name, rewrite);
                sql = sql.Substring(0, m.Index) + rewrite(SplitArgs(inner)) + sql.Substring(close + 1);
            }
            return sql;
        }

        public static bool InsideLiteral(string sql, int index)
        {
            for (int i = 0; i < index; i++)
            {
                if (sql[i] == '\'') { int end = LiteralEnd(sql, i); if (index < end) return true; i = end - 1; }
                else if (sql[i] == '-' && i + 1 < sql.Length && sql[i + 1] == '-') { int nl = sql.IndexOf('\n', i); if (nl < 0 || index < nl) return true; i = nl; }
            }
            return false;
        }
    }
}

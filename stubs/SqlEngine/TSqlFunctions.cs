// Stand-in engine (see Database.cs): SQL Server's functions that SQLite lacks, as SQLite functions (see TSql.cs for the
// rewrites that call them: convert/cast -> tsql_convert, dateadd -> tsql_dateadd, + -> tsql_add ...).
using System;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace SqlEngine
{
    static class TSqlF
    {
        public static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
        public static bool Null(object o) => o == null || o is DBNull;
        public static string Date(DateTime d) => d.ToString("yyyy-MM-dd HH:mm:ss.fff", Inv);

        public static bool TryDate(object v, out DateTime d)
        {
            d = default(DateTime);
            if (!(v is string s) || s.Trim().Length < 6) return false;
            try { d = Database.ParseDate(s); return true; } catch (FormatException) { return false; }
        }

        public static DateTime ToDate(object v)
        {
            DateTime d;
            if (TryDate(v, out d)) return d;
            if (v is long || v is double) return new DateTime(1900, 1, 1).AddDays(System.Convert.ToDouble(v));
            throw new FormatException("Conversion failed when converting date and/or time from character string.");
        }

        public static string Part(object p)
        {
            switch (System.Convert.ToString(p).ToLowerInvariant())
            {
                case "yy": case "yyyy": case "year": return "year";
                case "qq": case "q": case "quarter": return "quarter";
                case "mm": case "m": case "month": return "month";
                case "dy": case "y": case "dayofyear": return "dayofyear";
                case "dd": case "d": case "day": return "day";
                case "wk": case "ww": case "week": return "week";
                case "dw": case "w": case "weekday": return "weekday";
                case "hh": case "hour": return "hour";
                case "mi": case "n": case "minute": return "minute";
                case "ss": case "s": case "second": return "second";
                case "ms": case "millisecond": return "millisecond";
                default: throw new ArgumentException("invalid date part " + p);
            }
        }

        public static long DatePart(string part, DateTime d)
        {
            switch (part)
            {
                case "year": return d.Year;
                case "quarter": return (d.Month - 1) / 3 + 1;
                case "month": return d.Month;
                case "dayofyear": return d.DayOfYear;
                case "day": return d.Day;
                case "week": return (d.DayOfYear + (int)new DateTime(d.Year, 1, 1).DayOfWeek - 1) / 7 + 1;
                // In this stub, week and weekday always count from Sunday because there is no SET
                // DATEFIRST; SQL Server counts both from the current @@DATEFIRST.
                case "weekday": return (int)d.DayOfWeek + 1;
                case "hour": return d.Hour;
                case "minute": return d.Minute;
                case "second": return d.Second;
                default: return d.Millisecond;
            }
        }

        static readonly string[] Styles = { "0:MMM d yyyy h:mmtt", "100:MMM d yyyy h:mmtt", "1:MM/dd/yy", "101:MM/dd/yyyy", "2:yy.MM.dd", "102:yyyy.MM.dd",
            "3:dd/MM/yy", "103:dd/MM/yyyy", "4:dd.MM.yy", "104:dd.MM.yyyy", "5:dd-MM-yy", "105:dd-MM-yyyy", "8:HH:mm:ss", "108:HH:mm:ss",
            "10:MM-dd-yy", "110:MM-dd-yyyy", "11:yy/MM/dd", "111:yyyy/MM/dd", "12:yyMMdd", "112:yyyyMMdd", "20:yyyy-MM-dd HH:mm:ss",
            "120:yyyy-MM-dd HH:mm:ss", "21:yyyy-MM-dd HH:mm:ss.fff", "121:yyyy-MM-dd HH:mm:ss.fff", "23:yyyy-MM-dd", "126:yyyy-MM-ddTHH:mm:ss.fff" };

        /// <summary>CONVERT(type, value, style) / CAST(value AS type) of SQL Server, giving SQLite values.</summary>
        public static object Convert(string type, object v, object style)
        {
            if (Null(v)) return DBNull.Value;
            string b = type.Split('(')[0].Trim();
            int n = -1, scale = -1;
            int open = type.IndexOf('(');
            if (open > 0)
            {
                string[] a = type.Substring(open + 1).TrimEnd(')', ' ').Split(',');
                int.TryParse(a[0].Trim(), out n);
                if (a.Length > 1) int.TryParse(a[1].Trim(), out scale);
            }
            Type t = Database.TypeOfDeclared(b);
            if (t == typeof(string))
            {
                string s;
                DateTime d;
                if (!Null(style) && TryDate(v, out d))
                {
                    string st = Array.Find(Styles, x => x.StartsWith(System.Convert.ToString(style, Inv) + ":"));
                    s = d.ToString(st == null ? "yyyy-MM-dd HH:mm:ss.fff" : st.Substring(st.IndexOf(':') + 1), Inv);
                }
                else if (v is double dv) s = dv.ToString("0.################", Inv);
                else if (v is byte[] bytes) s = Encoding.UTF8.GetString(bytes);
                else s = System.Convert.ToString(v, Inv);
                if (n < 0 && !b.EndsWith("text")) n = 30;
                return n > 0 && s.Length > n ? s.Substring(0, n) : s;
            }
            if (t == typeof(DateTime)) { DateTime d = ToDate(v); return Date(b == "date" ? d.Date : d); }
            if (t == typeof(Guid)) return System.Convert.ToString(v, Inv).ToUpperInvariant();
            if (t == typeof(byte[])) return v is string sb ? Encoding.UTF8.GetBytes(sb) : v;
            double x;
            if (v is string str)
            {
                if (!double.TryParse(str.Trim(), NumberStyles.Float, Inv, out x))
                    throw new FormatException("Conversion failed when converting the varchar value '" + str + "' to data type " + b + ".");
            }
            else x = System.Convert.ToDouble(v, Inv);
            if (t == typeof(bool)) return x != 0 ? 1L : 0L;
            // A string such as '2.5' converted to an integer type gives 2 here, while SQL Server
            // raises a conversion error for it.
            if (t == typeof(int) || t == typeof(long) || t == typeof(short) || t == typeof(byte)) return (long)Math.Truncate(x);
            if (t == typeof(decimal) && scale >= 0) x = Math.Round(x, scale, MidpointRounding.AwayFromZero);
            if (t == typeof(decimal) && b.EndsWith("money")) x = Math.Round(x, 4, MidpointRounding.AwayFromZero);
            return x == Math.Floor(x) && Math.Abs(x) < 1e15 && t == typeof(decimal) ? (object)(long)x : x;
        }
    }

    [SqliteFunction(Name = "tsql_convert", Arguments = 3, FuncType = FunctionType.Scalar)]
    public sealed class TSqlConvertFunction : SqliteFunction
    {
        public override object Invoke(object[] a)
        {
            // Any conversion failure gives NULL here; SQL Server's CONVERT and CAST raise the
            // error, and only TRY_CONVERT gives NULL.
            try { return TSqlF.Convert((string)a[0], a[1], a[2]); }
            catch (Exception) { return DBNull.Value; }
        }
    }

    [SqliteFunction(Name = "tsql_dateadd", Arguments = 3, FuncType = FunctionType.Scalar)]
    public sealed class TSqlDateAddFunction : SqliteFunction
    {
        public override object Invoke(object[] a)
        {
            if (TSqlF.Null(a[1]) || TSqlF.Null(a[2])) return DBNull.Value;
            DateTime d = TSqlF.ToDate(a[2]);
            double n = Convert.ToDouble(a[1], TSqlF.Inv);
            int i = (int)Math.Truncate(n);
            switch (TSqlF.Part(a[0]))
            {
                case "year": d = d.AddYears(i); break;
                case "quarter": d = d.AddMonths(3 * i); break;
                case "month": d = d.AddMonths(i); break;
                case "week": d = d.AddDays(7 * i); break;
                case "hour": d = d.AddHours(i); break;
                case "minute": d = d.AddMinutes(i); break;
                case "second": d = d.AddSeconds(i); break;
                case "millisecond": d = d.AddMilliseconds(i); break;
                default: d = d.AddDays(i); break;
            }
            return TSqlF.Date(d);
        }
    }

    [SqliteFunction(Name = "tsql_datediff", Arguments = 3, FuncType = FunctionType.Scalar)]
    public sealed class TSqlDateDiffFunction : SqliteFunction
    {
        public override object Invoke(object[] a)
        {
            if (TSqlF.Null(a[1]) || TSqlF.Null(a[2])) return DBNull.Value;
            DateTime x = TSqlF.ToDate(a[1]), y = TSqlF.ToDate(a[2]);
            switch (TSqlF.Part(a[0]))
            {
                case "year": return (long)(y.Year - x.Year);
                case "quarter": return (long)((y.Year - x.Year) * 4 + (y.Month - 1) / 3 - (x.Month - 1) / 3);
                case "month": return (long)((y.Year - x.Year) * 12 + y.Month - x.Month);
                case "week": return (long)((y.Date.AddDays(-(int)y.DayOfWeek) - x.Date.AddDays(-(int)x.DayOfWeek)).Days / 7);
                case "hour": return (long)(Trunc(y, TimeSpan.TicksPerHour) - Trunc(x, TimeSpan.TicksPerHour));
                case "minute": return (long)(Trunc(y, TimeSpan.TicksPerMinute) - Trunc(x, TimeSpan.TicksPerMinute));
                case "second": return (long)(Trunc(y, TimeSpan.TicksPerSecond) - Trunc(x, TimeSpan.TicksPerSecond));
                case "millisecond": return (long)(Trunc(y, TimeSpan.TicksPerMillisecond) - Trunc(x, TimeSpan.TicksPerMillisecond));
                default: return (long)(y.Date - x.Date).Days;
            }
        }
        static long Trunc(DateTime d, long unit) => d.Ticks / unit;
    }

    [SqliteFunction(Name = "tsql_datepart", Arguments = 2, FuncType = FunctionType.Scalar)]
    public sealed class TSqlDatePartFunction : SqliteFunction
    {
        public override object Invoke(object[] a) => TSqlF.Null(a[1]) ? (object)DBNull.Value : TSqlF.DatePart(TSqlF.Part(a[0]), TSqlF.ToDate(a[1]));
    }

    [SqliteFunction(Name = "year", Arguments = 1, FuncType = FunctionType.Scalar)]
    public sealed class YearFunction : SqliteFunction
    {
        public override object Invoke(object[] a) => TSqlF.Null(a[0]) ? (object)DBNull.Value : (long)TSqlF.ToDate(a[0]).Year;
    }

    [SqliteFunction(Name = "month", Arguments = 1, FuncType = FunctionType.Scalar)]
    public sealed class MonthFunction : SqliteFunction
    {
        public override object Invoke(object[] a) => TSqlF.Null(a[0]) ? (object)DBNull.Value : (long)TSqlF.ToDate(a[0]).Month;
    }

    [SqliteFunction(Name = "day", Arguments = 1, FuncType = FunctionType.Scalar)]
    public sealed class DayFunction : SqliteFunction
    {
        public override object Invoke(object[] a) => TSqlF.Null(a[0]) ? (object)DBNull.Value : (long)TSqlF.ToDate(a[0]).Day;
    }

    [SqliteFunction(Name = "isdate", Arguments = 1, FuncType = FunctionType.Scalar)]
    public sealed class IsDateFunction : SqliteFunction
    {
        public override object Invoke(object[] a) { DateTime d; return TSqlF.TryDate(a[0], out d) ? 1L : 0L; }
    }

    [SqliteFunction(Name = "isnumeric", Arguments = 1, FuncType = FunctionType.Scalar)]
    public sealed class IsNumericFunction : SqliteFunction
    {
        /// <summary>
        /// Only text that parses as a floating-point number counts here; SQL Server's ISNUMERIC
        /// also gives 1 for some other strings, such as a lone currency sign.
        /// </summary>
        public override object Invoke(object[] a) { double d; return a[0] is long || a[0] is double || (a[0] is string s && double.TryParse(s, NumberStyles.Float, TSqlF.Inv, out d)) ? 1L : 0L; }
    }

    [SqliteFunction(Name = "charindex", Arguments = -1, FuncType = FunctionType.Scalar)]
    public sealed class CharIndexFunction : SqliteFunction
    {
        public override object Invoke(object[] a)
        {
            if (TSqlF.Null(a[0]) || TSqlF.Null(a[1])) return DBNull.Value;
            string s = Convert.ToString(a[1], TSqlF.Inv);
            int start = a.Length > 2 && !TSqlF.Null(a[2]) ? Math.Max(Convert.ToInt32(a[2]) - 1, 0) : 0;
            // Case is always ignored here; SQL Server's CHARINDEX follows the collation of its
            // operands.
            return start > s.Length ? 0L : (long)(s.IndexOf(Convert.ToString(a[0], TSqlF.Inv), start, StringComparison.OrdinalIgnoreCase) + 1);
        }
    }

    [SqliteFunction(Name = "tsql_right", Arguments = 2, FuncType = FunctionType.Scalar)]
    public sealed class RightFunction : SqliteFunction
    {
        public override object Invoke(object[] a)
        {
            if (TSqlF.Null(a[0]) || TSqlF.Null(a[1])) return DBNull.Value;
            string s = Convert.ToString(a[0], TSqlF.Inv);
            // A negative length is treated as 0 here; SQL Server's RIGHT raises an invalid length
            // error instead.
            int n = Math.Max(0, Convert.ToInt32(a[1]));
            return n >= s.Length ? s : s.Substring(s.Length - n);
        }
    }

    [SqliteFunction(Name = "space", Arguments = 1, FuncType = FunctionType.Scalar)]
    public sealed class SpaceFunction : SqliteFunction
    {
        /// <summary>
        /// A negative count gives an empty string here; SQL Server's SPACE gives NULL.
        /// </summary>
        public override object Invoke(object[] a) => TSqlF.Null(a[0]) ? (object)DBNull.Value : new string(' ', Math.Max(0, Convert.ToInt32(a[0])));
    }

    [SqliteFunction(Name = "replicate", Arguments = 2, FuncType = FunctionType.Scalar)]
    public sealed class ReplicateFunction : SqliteFunction
    {
        public override object Invoke(object[] a)
        {
            if (TSqlF.Null(a[0]) || TSqlF.Null(a[1])) return DBNull.Value;
            var sb = new StringBuilder();
            // A negative count gives an empty string here; SQL Server's REPLICATE gives NULL.
            for (int i = 0; i < Convert.ToInt32(a[1]); i++) sb.Append(Convert.ToString(a[0], TSqlF.Inv));
            return sb.ToString();
        }
    }

    /// <summary>T-SQL's + where the operand types are not known from the text: strings join, numbers add, a date adds days.</summary>
    [SqliteFunction(Name = "tsql_add", Arguments = 2, FuncType = FunctionType.Scalar)]
    public sealed class TSqlAddFunction : SqliteFunction
    {
        public override object Invoke(object[] a)
        {
            object x = a[0], y = a[1];
            if (TSqlF.Null(x) || TSqlF.Null(y)) return DBNull.Value;
            bool xs = x is string, ys = y is string;
            if (xs && ys) return (string)x + (string)y;
            DateTime d;
            if (xs && !ys && ((string)x).Length >= 10 && ((string)x)[4] == '-' && TSqlF.TryDate(x, out d)) return TSqlF.Date(d.AddDays(Convert.ToDouble(y)));
            double dx, dy;
            // Text that is not a number is joined to the other operand here; SQL Server converts
            // the text to the number's type and raises a conversion error.
            if (xs && !double.TryParse((string)x, NumberStyles.Float, TSqlF.Inv, out dx)) return (string)x + Convert.ToString(y, TSqlF.Inv);
            if (ys && !double.TryParse((string)y, NumberStyles.Float, TSqlF.Inv, out dy)) return Convert.ToString(x, TSqlF.Inv) + (string)y;
            dx = Convert.ToDouble(x, TSqlF.Inv); dy = Convert.ToDouble(y, TSqlF.Inv);
            double r = dx + dy;
            return (x is long || xs) && (y is long || ys) && r == Math.Floor(r) && Math.Abs(r) < 9e18 ? (object)(long)r : r;
        }
    }

    /// <summary>The bare object name of object_id('...'): brackets, owner and catalog dropped.</summary>
    [SqliteFunction(Name = "tsql_objname", Arguments = 1, FuncType = FunctionType.Scalar)]
    public sealed class ObjNameFunction : SqliteFunction
    {
        public override object Invoke(object[] a)
        {
            if (TSqlF.Null(a[0])) return DBNull.Value;
            string s = Convert.ToString(a[0]).Replace("[", "").Replace("]", "").Replace("\"", "");
            return s.Substring(s.LastIndexOf('.') + 1);
        }
    }

    /// <summary>T-SQL's LIKE, which TSql.cs writes as SQLite's REGEXP operator (it calls regexp(pattern, value[, escape])):
    /// % and _, the bracket classes [_] [%] [[] [a-c] [^a], ESCAPE, case ignored as in SQL Server's default collation.</summary>
    [SqliteFunction(Name = "regexp", Arguments = -1, FuncType = FunctionType.Scalar)]
    public sealed class LikeFunction : SqliteFunction
    {
        public override object Invoke(object[] a)
        {
            if (TSqlF.Null(a[0]) || TSqlF.Null(a[1])) return DBNull.Value;
            string p = Convert.ToString(a[0], TSqlF.Inv), esc = a.Length > 2 ? Convert.ToString(a[2], TSqlF.Inv) : "";
            var re = new StringBuilder("^");
            for (int i = 0, e; i < p.Length; i++)
            {
                if (esc.Length > 0 && p[i] == esc[0] && i + 1 < p.Length) re.Append(Regex.Escape(p[++i].ToString()));
                else if (p[i] == '%') re.Append(".*");
                else if (p[i] == '_') re.Append('.');
                else if (p[i] == '[' && i + 2 < p.Length && (e = p.IndexOf(']', i + 2)) > 0)
                {
                    bool not = p[i + 1] == '^' && e > i + 2;
                    re.Append(not ? "[^" : "[").Append(Regex.Escape(p.Substring(i + (not ? 2 : 1), e - i - (not ? 2 : 1)))).Append(']');
                    i = e;
                }
                else re.Append(Regex.Escape(p[i].ToString()));
            }
            return Regex.IsMatch(Convert.ToString(a[1], TSqlF.Inv), re.Append("\\z").ToString(), RegexOptions.IgnoreCase | RegexOptions.CultureInvariant | RegexOptions.Singleline) ? 1L : 0L;
        }
    }

    /// <summary>Calls a user scalar function (CREATE FUNCTION of the schema): tsql_udf('name', args...).</summary>
    [SqliteFunction(Name = "tsql_udf", Arguments = -1, FuncType = FunctionType.Scalar)]
    public sealed class UdfFunction : SqliteFunction
    {
        public override object Invoke(object[] a)
        {
            // Any error inside the function body gives NULL here; SQL Server raises it to the
            // calling statement.
            try { return Database.CallFunction(a); }
            catch (Exception) { return DBNull.Value; }
        }
    }
}

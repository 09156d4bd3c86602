// Stand-in engine (see Database.cs): SQL functions of the other dialects, added to SQLite. Every class here that
// carries [SqliteFunction] is registered once, before the first connection opens.
using System;
using System.Globalization;
using System.Reflection;
using Mono.Data.Sqlite;

namespace SqlEngine
{
    public sealed partial class Database
    {
        static bool registered;
        static readonly object registerLock = new object();

        static void RegisterFunctions()
        {
            lock (registerLock)
            {
                if (registered) return;
                foreach (Type t in typeof(Database).Assembly.GetTypes())
                    if (typeof(SqliteFunction).IsAssignableFrom(t) && t.GetCustomAttributes(typeof(SqliteFunctionAttribute), false).Length > 0)
                        SqliteFunction.RegisterFunction(t);
                registered = true;
            }
        }
    }

    [SqliteFunction(Name = "getdate", Arguments = 0, FuncType = FunctionType.Scalar)]
    public sealed class GetDateFunction : SqliteFunction
    {
        /// <summary>
        /// Gives local time as text with milliseconds, where SQL Server's GETDATE returns a
        /// datetime value.
        /// </summary>
        public override object Invoke(object[] args) { return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture); }
    }

    [SqliteFunction(Name = "isnull", Arguments = 2, FuncType = FunctionType.Scalar)]
    public sealed class IsNullFunction : SqliteFunction
    {
        /// <summary>
        /// The second argument comes back unconverted, where SQL Server converts it to the first
        /// argument's type.
        /// </summary>
        public override object Invoke(object[] args) { return args[0] == null || args[0] is DBNull ? args[1] : args[0]; }
    }

    [SqliteFunction(Name = "len", Arguments = 1, FuncType = FunctionType.Scalar)]
    public sealed class LenFunction : SqliteFunction
    {
        public override object Invoke(object[] args)
        {
            if (args[0] == null || args[0] is DBNull) return DBNull.Value;
            return (long)Convert.ToString(args[0], CultureInfo.InvariantCulture).TrimEnd(' ').Length;
        }
    }

    [SqliteFunction(Name = "newid", Arguments = 0, FuncType = FunctionType.Scalar)]
    public sealed class NewIdFunction : SqliteFunction
    {
        public override object Invoke(object[] args) { return Guid.NewGuid().ToString().ToUpperInvariant(); }
    }
}

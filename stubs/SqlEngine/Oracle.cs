// Stand-in engine (see Database.cs): Oracle SQL into SQLite.
namespace SqlEngine
{
    public static partial class Rewrite
    {
        public static string Oracle(string sql)
        {
            return sql;
        }
    }
}

// Stand-in engine (see Database.cs): Access/Jet SQL into SQLite.
namespace SqlEngine
{
    public static partial class Rewrite
    {
        public static string Jet(string sql)
        {
            return Brackets(sql);
        }
    }
}

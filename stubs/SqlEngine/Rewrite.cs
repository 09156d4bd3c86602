// Stand-in engine (see Database.cs): the dialect rewrites into SQLite. Each dialect keeps its own file
// (Jet.cs, Oracle.cs, TSql.cs); only the forms that the project's statements use are rewritten.
namespace SqlEngine
{
    public static partial class Rewrite
    {
        /// <summary>[name] quoting of T-SQL and Jet becomes "name".</summary>
        public static string Brackets(string sql)
        {
            return SqlText.Replace(sql, @"\[([^\]\r\n]*)\]", "\"$1\"");
        }
    }
}

// Stand-in engine (see Database.cs): T-SQL into SQLite: the statement rewrites, batches and stored procedures.
using System.Collections.Generic;

namespace SqlEngine
{
    public static partial class Rewrite
    {
        public static string TSql(string sql)
        {
            return Brackets(sql);
        }
    }

    public sealed partial class Database
    {
        /// <summary>Runs a T-SQL batch.</summary>
        SqlResult TSqlBatch(string sql, IList<SqlParam> ps)
        {
            return RunRaw(Rewrite.TSql(sql), ps);
        }

        /// <summary>Runs a stored procedure of the schema script.</summary>
        SqlResult RunProcedure(string name, IList<SqlParam> ps)
        {
            string kind;
            string body = RoutineText(name, out kind);
            if (body == null) throw new SqlEngineException("Could not find stored procedure '" + name + "'.", 2812);
            throw new SqlEngineException("stored procedures are not run yet: " + name);
        }
    }
}

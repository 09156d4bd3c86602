using System;
using System.Data;
using System.IO;
using DB_Class;
using Xunit;

// Each web test runs on a fresh copy of the shop's database; the tests of this collection run one at a time (DBC's setting is static).
[CollectionDefinition("web")]
public class WebCollection { }

[Collection("web")]
public abstract class WebDb
{
    protected WebDb()
    {
        DBC.ConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + Path.Combine(Path.GetTempPath(), "business-tests", Guid.NewGuid().ToString("N"), "Business.mdb");
    }

    protected static DataTable Q(string sql) { return new DBC().ExecuteSqlDt(sql); }
    protected static object One(string sql) { return Q(sql).Rows[0][0]; }
}

using System;
using System.Data;
using System.IO;
using AutoDA;
using SqlServer;
using Xunit;

/// <summary>The planning tests share one SQL Server stand-in, started in process on a free port over a temp data folder.</summary>
[CollectionDefinition("Planning")]
public class PlanningCollection : ICollectionFixture<PlanningServer> { }

public sealed class PlanningServer : IDisposable
{
    readonly TdsServer server = new TdsServer();
    readonly string folder = Path.Combine(Path.GetTempPath(), "aps-" + Guid.NewGuid().ToString("N"));
    public readonly DATran Tran;

    public PlanningServer()
    {
        SqlEngine.Database.DataFolder = folder;
        server.Start(0);
        Tran = new DATran("Data Source=127.0.0.1," + server.Port + ";Initial Catalog=APS;User ID=aps;Password=aps;Pooling=false");
        Tran.ExcuteSqlForTable("select 1");
    }

    /// <summary>A table with the named columns, typed from the first row.</summary>
    public static DataTable T(string columns, params object[][] rows)
    {
        var t = new DataTable();
        string[] names = columns.Split(',');
        for (int i = 0; i < names.Length; i++) t.Columns.Add(names[i], rows.Length > 0 && rows[0][i] != DBNull.Value ? rows[0][i].GetType() : typeof(string));
        foreach (object[] r in rows) t.Rows.Add(r);
        return t;
    }

    public static object[] R(params object[] values) { return values; }

    public void Dispose()
    {
        Tran.Dispose();
        server.Stop();
        try { Directory.Delete(folder, true); } catch (IOException) { }
    }
}

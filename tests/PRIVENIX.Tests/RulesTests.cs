/*
 * Exercises add, read, modify and delete on several Rules classes. It also covers filtered and
 * ordered listing, a table read without a key, and work sharing one connection and transaction.
 */
using System;
using System.Data;
using System.Data.SqlServerCe;
using PRIVENIX.BusinessRules;
using PRIVENIX.Common;
using Xunit;

// The Rules classes as the load-limiter UI uses them, on PRIVENIX350.sdf beside the test assembly.
public class RulesTests
{
    /// <summary>
    /// Runs once before any test in this class and deletes the database file, so rows from earlier
    /// runs do not count toward the exact row counts asserted below.
    /// </summary>
    static RulesTests()
    {
        System.IO.File.Delete(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PRIVENIX350.sdf"));
    }

    [Fact]
    public void TemplateAddGetModifyDelete()
    {
        var w2 = new W2Rules { W2 = 3.5 };
        Assert.True(w2.Add());
        // Add fills in the new row's ID.
        Assert.True(w2.ID > 0);
        var read = new W2Rules();
        Assert.True(read.GetRow(w2.ID));
        Assert.Equal(3.5, read.W2);
        read.W2 = 4.25;
        Assert.True(read.Modify());
        var again = new W2Rules();
        Assert.True(again.GetRowByIdentity(w2.ID));
        Assert.Equal(4.25, again.W2);
        Assert.True(again.Delete(w2.ID));
        Assert.False(new W2Rules().GetRow(w2.ID));
    }

    [Fact]
    public void MissingRowIsAnError()
    {
        // Assert.Throws needs the exact type, so Modify and Delete on a missing ID throw
        // System.Exception itself, not a subclass.
        Assert.Throws<Exception>(() => new W2Rules { ID = -5 }.Modify());
        Assert.Throws<Exception>(() => new W2Rules().Delete(-5));
    }

    [Fact]
    public void GetRowAllTopWhereOrder()
    {
        foreach (double v in new[] { 71.0, 73.0, 72.0 }) new Qtbl_boomlightRules { BoomLength = 77, Range = v }.Add();
        // Arguments are top, where and order; an empty top returns every match, here sorted 73,
        // 72, 71.
        var all = new Qtbl_boomlightRules().GetRowAll("", "BoomLength = 77", "Range desc").Tables[0];
        Assert.Equal(new object[] { 73.0, 72.0, 71.0 }, new[] { all.Rows[0]["Range"], all.Rows[1]["Range"], all.Rows[2]["Range"] });
        Assert.Single(new Qtbl_boomlightRules().GetRowAll("1", "BoomLength = 77", "Range").Tables[0].Rows);
        // A top of "0" returns all three rows, not none.
        Assert.Equal(3, new Qtbl_boomlightRules().GetRowAll("0", "BoomLength = 77", "").Tables[0].Rows.Count);
        Assert.Equal(3, new Qtbl_boomlightRules().GetRowAll("SELECT * FROM Qtbl_boomlight WHERE BoomLength = 77").Tables[0].Rows.Count);
        // No matching rows gives null, not an empty DataSet.
        Assert.Null(new Qtbl_boomlightRules().GetRowAll("", "BoomLength = -1", ""));
    }

    [Fact]
    public void OverLoadPullSingleRowWithoutKey()
    {
        var pull = new OverLoadPullRules { Q = 10, CreateTime = "2026-12-13 10:00" };
        while (pull.GetRow()) pull.Delete();
        pull.Add();
        var read = new OverLoadPullRules();
        Assert.True(read.GetRow());
        Assert.Equal("2026-12-13 10:00", read.CreateTime);
        read.Q = 11;
        read.Modify();
        // Q comes back as a boxed double, so it compares equal to 11.0 but not to the int 11.
        Assert.True(new OverLoadPullRules().GetRow() && new OverLoadPullRules().GetRowAll().Tables[0].Rows[0]["Q"].Equals(11.0));
        read.Delete();
        Assert.False(new OverLoadPullRules().GetRow());
    }

    [Fact]
    public void SharedConnectionTransactionCommitAndRollback()
    {
        using (var conn = new SqlCeConnection(AppConfiguration.ConnectionString))
        {
            conn.Open();
            SqlCeTransaction tran = conn.BeginTransaction();
            var a = new W2Rules(conn, tran) { W2 = 1 };
            var b = new Qtbl_boomheavyRules(conn, tran) { Q = 2 };
            a.Add(); b.Add();
            tran.Rollback();
            // The rollback undoes both inserts, made by two Rules classes on one connection and
            // transaction.
            Assert.False(new W2Rules().GetRow(a.ID));
            Assert.False(new Qtbl_boomheavyRules().GetRow(b.ID));

            tran = conn.BeginTransaction();
            // The transaction can also be set after construction, through the Transaction
            // property.
            var c = new W2Rules(conn) { Transaction = tran, W2 = 5 };
            c.Add();
            tran.Commit();
            Assert.True(new W2Rules(true).GetRow(c.ID));
        }
    }

    [Fact]
    public void TablesThatDifferFromTheTemplate()
    {
        var tower = new Qtbl_super_tower_65Rules { W120 = 9 };
        Assert.True(tower.AddIdentity());
        Assert.True(new Qtbl_super_tower_65Rules().GetRow(tower.ID));

        // A 13309-character FastCalibration value must come back at full length.
        var pw = new PWRules { System = "sys", OverLoad = "ol", FastCalibration = new string('c', 13309) };
        pw.Add();
        var pwRead = new PWRules();
        pwRead.GetRow(pw.ID);
        Assert.Equal(("sys", 13309), (pwRead.System, pwRead.FastCalibration.Length));

        var d = new Data_1Rules { Α1 = 0.5, Α0 = 0.25 };
        d.Add();
        var dRead = new Data_1Rules();
        dRead.GetRow(d.ID);
        Assert.Equal((0.5, 0.25), (dRead.Α1, dRead.Α0));

        var wc = new WorkConditionRules { LengthM = 42 };
        wc.Add();
        var wcRead = new WorkConditionRules();
        wcRead.GetRow(wc.ID);
        Assert.Equal(42.0, wcRead.LengthM);
    }
}

/*
 * Drives the shop's business classes against a real database and checks their return codes and the
 * rows they leave behind. Each test adds rows through a business class and reads them back through
 * the same class or the One helper. It then asserts on counts, fields and status values. Steps
 * within a test depend on their order: ids are read after the inserts, and deletions are checked
 * by the counts that follow.
 */
using System;
using System.Data;
using System.Linq;
using Business;
using Xunit;

/// <summary>
/// xUnit builds a new instance for each test, so the inherited constructor points DBC at a new
/// database folder before every test method.
/// </summary>
public class WebCmsTests : WebDb
{
    /// <summary>
    /// Formatted without zero padding, for example 2024-3-5; the request queries take it as both
    /// start and end date so that rows added today fall inside the range.
    /// </summary>
    static readonly string Today = DateTime.Today.ToString("yyyy-M-d");

    [Fact]
    public void NewsIsPublishedListedAndRecycled()
    {
        var cat = new NewsCatalog();
        // The same name added twice gives 1 and then 2, the second value marking the duplicate;
        // only one catalog row results, so the next line reads a single CatalogID.
        Assert.Equal(1, cat.AddCatalogInfo("company", 0));
        Assert.Equal(2, cat.AddCatalogInfo("company", 0));
        int c = Convert.ToInt32(One("select CatalogID from NewsCatalog"));
        // Updating a catalog with its own current name returns 1 rather than the duplicate code.
        Assert.Equal(1, cat.UpdateCatalogInfo("company", 0, c));
        var n = new News();
        Assert.Equal(1, n.AddNewsInfo("opening", c, "desk", "text", "", "", "2024-03-01 10:00:00"));
        Assert.Equal(2, n.AddNewsInfo("opening", c, "desk", "text", "", "", "2024-03-01 10:00:00"));
        // The item under catalog -1 is the one GetPostList finds below, while the list for catalog
        // c returns the opening item.
        Assert.Equal(1, n.AddNewsInfo("hiring", -1, "hr", "text", "", "", "2024-03-02 10:00:00"));
        Assert.Equal("opening", n.GetNewsList("", c, 1, 10).Rows[0]["NewsTitle"]);
        Assert.Equal(1, n.GetPostList("", -1, 1, 10).Rows.Count);
        Assert.Equal(1, n.GetInfoCountFotCatalog(c.ToString()));
        // DeleteNewsInfoF moves the top item to the recycle list: the catalog count drops to 0
        // while the recycle list gains one row.
        string id = n.GetTopNewsID(c.ToString());
        Assert.Equal(1, n.DeleteNewsInfoF(id));
        Assert.Equal(0, n.GetNewsInfoCount("", c));
        Assert.Equal(1, n.GetRecycleList("", 0, 1, 10).Rows.Count);
        // Deleting the catalog also removes its News rows, the recycled one included, as the final
        // count of 0 shows.
        Assert.Equal(1, cat.DeleteCatalogInfo(c));
        Assert.Equal(0, Convert.ToInt32(One("select count(*) from News where CatalogID = " + c)));
    }

    [Fact]
    public void GuestBookShowsRepliedMessages()
    {
        var g = new Gbook();
        Assert.Equal(1, g.AddGbookInfo("li", "li@x", "1", "hello", 0, "北京市"));
        Assert.Equal(1, g.AddGbookInfo("wu", "wu@x", "2", "hi", 0, "北京市"));
        // With 1 as second argument only replied messages are counted: 0 before ReGbook answers
        // the oldest message, 1 after it.
        Assert.Equal(0, g.GetGbookCount("", 1));
        Assert.Equal(1, g.ReGbook("thanks", One("select min(ID) from Gbook").ToString()));
        Assert.Equal(1, g.GetGbookCount("", 1));
        Assert.Equal("thanks", g.GetGbookList("", 1, 1, 10).Rows[0]["Re"]);
        // DeleteGbookF moves the newest message to the recycle count instead of removing the row.
        Assert.Equal(1, g.DeleteGbookF(One("select max(ID) from Gbook").ToString()));
        Assert.Equal(1, g.GetRecycleCount("", 0));
    }

    [Fact]
    public void CasesAndTheirCatalogs()
    {
        var cc = new CaseCatalog();
        Assert.Equal(1, cc.AddCatalogInfo("plants", 0, 1));
        int c = Convert.ToInt32(One("select CatalogID from CaseCatalog"));
        // The catalog's third value is stored as UserLevel; it is changed here from 1 to 2 and
        // read back through GetCatalogDT.
        Assert.Equal(1, cc.UpdateCatalogInfo("plants", 0, 2, c));
        Assert.Equal(2, Convert.ToInt32(cc.GetCatalogDT(c).Rows[0]["UserLevel"]));
        var cs = new Cases();
        Assert.Equal(1, cs.AddCaseInfo("mill", c, "", "", "", "story"));
        Assert.Equal(2, cs.AddCaseInfo("mill", c, "", "", "", "story"));
        Assert.Equal(1, cs.GetCaseInfoCount("", c));
        string id = cs.GetTopCaseID();
        // ReadCount starts at 0 for a new case, so one call reads back as 1.
        Assert.Equal(1, cs.UpdateCaseReadCount(Convert.ToInt32(id)));
        Assert.Equal(1, Convert.ToInt32(cs.GetCaseInfo(Convert.ToInt32(id)).Rows[0]["ReadCount"]));
    }

    [Fact]
    public void FranchiseAndProjectRequestsByRegionAndDate()
    {
        var j = new JoinInfo();
        Assert.Equal(1, j.AddJoinInfo("zhang", "1", "2", "z@x", "interested"));
        Assert.Equal(1, j.AddJoinInfo("wang", "1", "2", "w@x", "", "", "", 1, 1, 1, 1, "", "安徽省"));
        Assert.Equal(1, j.AddJoinInfo("chen", "1", "2", "c@x", "", "", "", 1, 1, 1, 1, "", "广东省"));
        Assert.Equal(3, j.GetjoininfoCount("", "", Today, Today));
        Assert.Equal(3, j.GetjoininfoList("", 1, 10, "", Today, Today).Rows.Count);
        // Filter "1" puts wang first, filter "2" counts one request, and a date range in 2000
        // finds none.
        Assert.Equal("wang", j.GetjoininfoList("", 1, 10, "1", Today, Today).Rows[0]["realname"]);
        Assert.Equal(1, j.GetjoininfoCount("", "2", Today, Today));
        Assert.Equal(0, j.GetjoininfoCount("", "", "2000-1-1", "2000-1-2"));
        var p = new Projects();
        Assert.Equal(1, p.AddProjects("li", "m", "1", "2024", "build", "north", "steel", "1", "addr", "none"));
        Assert.Equal(1, p.GetProjectCount("", "build", Today, Today));
        DataRow row = p.GetProjectList("", 1, 10, "", Today, Today).Rows[0];
        Assert.Equal("steel", p.GetjoininfoDt(row["ID"].ToString()).Rows[0]["workproduct"]);
    }

    [Fact]
    public void SinglePagesSetupVotesAndLog()
    {
        var s = new SinglePage();
        Assert.Equal(1, s.AddSingle("about", 1));
        Assert.Equal(2, s.AddSingle("about", 1));
        int id = Convert.ToInt32(s.GetTopSingleID());
        Assert.Equal(1, s.UpdateSingleInfo("we make tea", id));
        Assert.Equal("we make tea", s.GetSingleInfo(id).Rows[0]["SingleContent"]);
        var setup = new SysSetup();
        Assert.Equal(1, setup.UpdateSysSetup("Shop", "Tea shop", "tea", "d", 1, 0, 200, 150, 100, 80, "S,M"));
        Assert.Equal("Tea shop", setup.GetSysSetup("webtitle"));
        // An unknown setting name yields the string "0" rather than an exception.
        Assert.Equal("0", setup.GetSysSetup("nosuchcolumn"));
        var v = new Vote();
        Assert.Equal(1, v.SetVote("best tea", "green", "black", "", "", "", "", "", "", "", ""));
        Assert.Equal(1, v.OnClickVote(2));
        Assert.Equal(1, Convert.ToInt32(v.GetVote().Rows[0]["a2"]));
        // The log row is written through DBC directly with AlertLevel 2; GetWebLogCount(-1) counts
        // every level, while level 1 finds none.
        new DB_Class.DBC().ExecuteSql("insert into WebLog (AlertLevel, LogContent) values (2, 'disk')");
        var log = new WebLog();
        Assert.Equal(1, log.GetWebLogCount(-1));
        Assert.Equal(0, log.GetWebLogCount(1));
        Assert.Equal("weblog", log.GetWebLogList(2).TableName);
        Assert.Equal(1, log.DeleteWebLog());
        Assert.Equal(0, log.GetWebLogCount(-1));
    }

    [Fact]
    public void MembersAndGroups()
    {
        var g = new UserGroup();
        Assert.Equal(1, g.AddGroup("normal", 100));
        Assert.Equal(1, g.AddGroup("vip", 80));
        Assert.Equal(80, g.GetUserGroupDis(Convert.ToInt32(One("select ID from UserGroup where GroupName = 'vip'"))));
        var u = new User();
        Assert.Equal(1, u.AddUserInfo("amy", "pw", "a@x", "Amy", 0, "", "", "street", "", "", "", "", 100, "1"));
        // A repeated user name gives 2 and adds no row, so one Users row remains for the queries
        // below.
        Assert.Equal(2, u.AddUserInfo("amy", "pw", "a@x", "Amy", 0, "", "", "", "", "", "", "", 100, "1"));
        Assert.Equal(1, u.GetUserCount("street", ""));
        Assert.Equal(1, u.GetGroupUserCount(1));
        int id = Convert.ToInt32(One("select ID from Users"));
        Assert.Equal(1, u.LockUserInfo(id.ToString(), 1));
        Assert.Equal(1, u.GetUserCount("", "1"));
        Assert.Equal(1, u.DeleteNewsInfoF(id.ToString()));
        Assert.Equal(1, u.GetRecycleCount(""));
    }

    [Fact]
    public void AdminAccountsAndLogin()
    {
        var a = new SetAdm();
        Assert.Equal(1, a.GetAdmId());
        Assert.True(a.AdmAdd("root", "pw", "boss", "123"));
        Assert.True(a.AdmJiancha("root"));
        Assert.False(a.AdmJiancha("nobody"));
        Assert.True(Login.LoginValidate("root", "pw"));
        Assert.False(Login.LoginValidate("root", "bad"));
        Assert.True(a.AdmPasswordUpdata("root", "new"));
        Assert.True(Login.LoginValidate("root", "new"));
        string worke = null, phone = null;
        Assert.True(a.GetAdmInfo("root", ref worke, ref phone));
        Assert.Equal(("boss", "123"), (worke, phone));
        Assert.Equal(new object[] { "root" }, a.GetAdmName());
        Assert.Equal(2, a.GetAdmId());

        var m = new Master();
        Assert.Equal(1, m.MasterAddNew("chief", "s3cret", "'a','b'", 1, "0"));
        // A repeated master name returns 3; MasterLoginCheck gives 1 for the right password, 2 for
        // a wrong one and 4 for an empty one.
        Assert.Equal(3, m.MasterAddNew("chief", "x", "", 1, "0"));
        Assert.Equal(1, m.MasterLoginCheck("chief", "s3cret"));
        Assert.Equal(2, m.MasterLoginCheck("chief", "wrong"));
        Assert.Equal(4, m.MasterLoginCheck("chief", ""));
        Assert.Equal(1, m.GetMasterCount(0));
        Assert.Equal(DateTime.Today, Convert.ToDateTime(m.GetMasterList(1, 10, 0).Rows[0]["MasterRegTime"]).Date);
    }

    [Fact]
    public void TimetableByCitiesAndTrain()
    {
        var db = new DB_Class.DBC();
        db.ExecuteSql("insert into T_schedule (TrainNo, FromCity, ToCity, StartTime, ArriveTime) values ('T511', '北京', '重庆', '08:00', '20:00')");
        // One train with three numbered stops; the first stop has no arrival time and the last has
        // no leave time.
        db.ExecuteSql("insert into T_schedule_detail (TrainNo, StopNo, City, ArriveTime, LeaveTime) values ('T511', 1, '北京', '', '08:00'), ('T511', 2, '长沙', '14:00', '14:10'), ('T511', 3, '重庆', '20:00', '')");
        var s = new Schedule();
        Assert.Equal(3, s.GetScheduleList("北京", "重庆").T_schedule_detail.Rows.Count);
        Assert.Null(s.GetScheduleList("北京", "石家庄"));
        // GetMidScheduleList finds the train from the intermediate stop to the end, and GetMidList
        // returns the intermediate stop, with LeaveTime 14:10, as its first detail row.
        Assert.Equal("T511", s.GetMidScheduleList("长沙", "重庆").T_schedule.Rows[0]["TrainNo"]);
        Assert.Equal("14:10", s.GetMidList("北京", "长沙").T_schedule_detail.Rows[0]["LeaveTime"]);
        Assert.Equal(1, s.GetScheduleByCode("T511").T_schedule.Rows.Count);
    }

    [Fact]
    public void ResetEmptiesTheShop()
    {
        new Gbook().AddGbookInfo("li", "", "", "x", 0, "");
        new Business.Common().Resetall();
        Assert.Equal(0, Convert.ToInt32(One("select count(*) from Gbook")));
    }
}

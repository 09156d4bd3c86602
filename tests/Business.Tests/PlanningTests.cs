/*
 * Tests the planning business classes against one database transaction supplied by the
 * PlanningServer fixture. Each test builds input the way the planning UI does, calls a setter or
 * save method, then reads back through the matching getter to check row counts, stored values and
 * plan status. Every Biz object is built over the same tran, so a later call sees an earlier one's
 * writes. Several checks rely on setters replacing their whole set rather than adding to it, which
 * is why counts stay small after repeated saves.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using AutoDA;
using Business;
using Xunit;
using static PlanningServer;

/// <summary>Planning part 1: BizApsCommon, BizBaseData, BizUser, BizDemo, BizFactoryWorkDay, as the planning UI calls them.</summary>
[Collection("Planning")]
public class PlanningTests
{
    /// <summary>
    /// Shared by every Biz object in the test, so writes made through one class are visible to the
    /// getters of another.
    /// </summary>
    readonly DATran tran;
    readonly BizApsCommon common;
    /// <summary>
    /// A fixed day keeps plan keys, version ranges and workday lookups repeatable from run to run.
    /// </summary>
    static readonly DateTime Day = new DateTime(2026, 3, 2);

    /// <summary>
    /// xUnit passes in the collection's PlanningServer; `common` is rebuilt for each test over the
    /// fixture's transaction.
    /// </summary>
    public PlanningTests(PlanningServer s) { tran = s.Tran; common = new BizApsCommon(tran); }

    /// <summary>Vehicle rows as the plan grid hands them to SavePlan.</summary>
    public static DataTable Vehicles(DateTime day, params string[] models)
    {
        var t = new DataTable();
        t.Columns.Add("UUID", typeof(int));
        // Columns added without a type are string columns, so all of these are included in the
        // blank-filling loop below.
        foreach (string c in "车身号,VIN码,特殊材质条码,生产配置代码,整车型号,StyleCode,VersionCode,ConfigCode,ColorCode,InteriorCode,ToppingCode,RudderCode,SkylightCode,GalvanizationCode,选装,EngineCode,发动机号码,DriverCode,焊装指示,涂装指示,总装指示,订单号,OrderTypeCode,出口年款,出口铭牌,优先级,备注,套材编号,线体编号,班次".Split(','))
            t.Columns.Add(c);
        foreach (string c in "交付时间,投产日期".Split(',')) t.Columns.Add(c, typeof(DateTime));
        foreach (string c in "是否打印特材码,是否打印指示1,是否打印指示2".Split(',')) t.Columns.Add(c, typeof(bool));
        t.Columns.Add("序号", typeof(int));
        for (int i = 0; i < models.Length; i++)
        {
            DataRow r = t.NewRow();
            // Blanks every text column so no row reaches SavePlan with DBNull in a string field.
            foreach (DataColumn c in t.Columns) if (c.DataType == typeof(string)) r[c] = "";
            // Delivery is seven days after production, and every row goes on the same line and
            // shift.
            r["整车型号"] = models[i]; r["线体编号"] = "WL1"; r["班次"] = "白班"; r["交付时间"] = day.AddDays(7); r["投产日期"] = day;
            // The chained assignment clears all three print flags; 序号 starts at 1, so GetPlan
            // ordered by Sequence returns the rows in model order.
            r["是否打印特材码"] = r["是否打印指示1"] = r["是否打印指示2"] = false; r["序号"] = i + 1;
            t.Rows.Add(r);
        }
        return t;
    }

    /// <summary>
    /// Inserts a user and then reads it back by name, because the generated User_Id is only
    /// available through that lookup; `role` is stored as 1 or 0.
    /// </summary>
    public static int User(DATran tran, string name, bool role)
    {
        tran.ExcuteSqlNonQuery("insert into Users (UserName, Password, Is_Role) values ('" + name + "', 'pw', " + (role ? 1 : 0) + ")");
        return (int)new BizUser(tran).SelectUserName(name).Rows[0]["User_Id"];
    }

    [Fact]
    public void VersionsIdAndStatus()
    {
        Assert.Equal(1, common.SetVersion(PlanType.WeekPlan, Day, Day.AddDays(6), "V1", "planner", "c"));
        // Day plus three lies inside the Day to Day plus six range of V1, so GetVersions finds it
        // by any date in the range.
        Assert.Contains(common.GetVersions(PlanType.WeekPlan, Day.AddDays(3)).Rows.Cast<DataRow>(), r => (string)r["PlanName"] == "V1");
        Assert.True(common.GetPlanID(PlanType.WeekPlan, Day, "V1") > 0);
        // Starts from Denied so that the Working check below proves GetPlanStatus wrote to the ref
        // argument.
        PlanStatus status = PlanStatus.Denied;
        Assert.True(common.GetPlanStatus(PlanType.WeekPlan, Day, "V1", ref status));
        Assert.Equal(PlanStatus.Working, status);
        // An unknown version name gives -1 rather than throwing, and GetPlanStatus then reports
        // false.
        Assert.Equal(-1, common.GetPlanID(PlanType.WeekPlan, Day, "none"));
        Assert.False(common.GetPlanStatus(PlanType.WeekPlan, Day, "none", ref status));
    }

    [Fact]
    public void CommitAndApproveReportOneRow()
    {
        common.SetVersion(PlanType.Asm3Day, Day, Day.AddDays(2), "A1", "planner", "");
        int id = common.GetPlanID(PlanType.Asm3Day, Day, "A1");
        PlanStatus status = PlanStatus.Working;
        Assert.True(common.CommitPlan(id, "planner"));
        // Approval with false sets Denied; the approver's apostrophe must not stop the update from
        // succeeding.
        Assert.True(common.ApprovePlan(id, "O'Neil", false));
        common.GetPlanStatus(PlanType.Asm3Day, Day, "A1", ref status);
        Assert.Equal(PlanStatus.Denied, status);
        Assert.True(common.ApprovePlan(id, "manager", true));
        common.GetPlanStatus(PlanType.Asm3Day, Day, "A1", ref status);
        Assert.Equal(PlanStatus.Approved, status);
        // A plan id that matches no row makes CommitPlan return false.
        Assert.False(common.CommitPlan(-5, "planner"));
        // This overload finds the plan by type, day and name, sets the given status directly and
        // returns the number of rows changed.
        Assert.Equal(1, common.ApprovePlan(PlanType.Asm3Day, Day, "A1", "boss", PlanStatus.ToApprove2));
        common.GetPlanStatus(PlanType.Asm3Day, Day, "A1", ref status);
        Assert.Equal(PlanStatus.ToApprove2, status);
    }

    [Fact]
    public void SavePlanWritesVehiclesScheduleAndUuidsBack()
    {
        DataTable dt = Vehicles(Day, "MX150", "MX180");
        // Returns the number of vehicle rows saved, two here, and fills each row's UUID with an
        // increasing key.
        Assert.Equal(2, common.SavePlan(PlanType.DayPlan, "W1", "D1", Day, Day, dt, "planner", ""));
        int[] uuids = dt.Rows.Cast<DataRow>().Select(r => (int)r["UUID"]).ToArray();
        Assert.True(uuids[0] > 0 && uuids[1] > uuids[0]);
        int id = common.GetPlanID(PlanType.DayPlan, Day, "D1");
        // Filtering by this plan's id and sorting by Sequence must give the UUIDs in grid order.
        DataRow[] plan = common.GetPlan(Day, PlanType.DayPlan).Select("PlanID=" + id, "Sequence");
        Assert.Equal(uuids, plan.Select(r => (int)r["UUID"]));
        Assert.Equal("MX180", plan[1]["VehicleModel"]);
        Assert.Single(common.GetPlanRange(Day, PlanType.DayPlan).Select("PlanID=" + id));
        // Looked up by plan id among its arguments, the check-in view holds both vehicles of the
        // plan.
        Assert.Equal(2, common.GetCheckinVehicle(false, 0, 0, true, false, 0, true, id, false, 0, false, 0).Rows.Count);
        dt.Rows[1]["整车型号"] = "MX190";
        // Saving the same rows again under a second version name keeps their UUIDs and updates the
        // existing vehicle records in place instead of adding new ones.
        Assert.Equal(2, common.SavePlan(PlanType.DayPlan, "W1", "D2", Day, Day, dt, "planner", ""));
        Assert.Equal(uuids, dt.Rows.Cast<DataRow>().Select(r => (int)r["UUID"]));
        Assert.Equal("MX190", common.GetPlan(Day, PlanType.DayPlan).Select("UUID=" + uuids[1])[0]["VehicleModel"]);
    }

    [Fact]
    public void RoleInfoHoldsOnlyTheUsersRoles()
    {
        int role = User(tran, "role1", true), user = User(tran, "user1", false);
        User(tran, "user2", false);
        // Grants user1 only the role user; user2 has no link, so GetRoleInfo must return exactly
        // one key.
        new BizUser(tran).SaveUserRole(T("user_ID,Active", R(role.ToString(), true)), user.ToString(), "user1");
        Assert.Equal(new[] { role.ToString() }, common.GetRoleInfo(user.ToString()).Keys.Cast<string>());
    }

    [Fact]
    public void ShopCodesLinesParamsAndWorkdays()
    {
        // These four shop codes come from the fixture's seeded data, not from this test.
        Assert.Equal(new[] { "W1", "P1", "A1", "S1" }, new[] { common.GetWeldShopCode(), common.GetPaintShopCode(), common.GetAsmShopCode(), common.GetPunchShopCode() });
        var data = new BizBaseData(tran);
        data.SetFactoryLines(T("整车线体编号,整车线体名称,所在车间编码,主线体节拍时间,主线体工位数,流经时间(分),备注",
            R("WL1", "焊装一线", "W1", 60, 20, 90, ""), R("PL1", "涂装一线", "P1", 60, 30, 300, "")));
        // The pattern is a SQL LIKE with a trailing %, so only the line whose name starts with
        // that character matches: PL1, not WL1.
        Assert.Equal("PL1", Assert.Single(common.GetLineInfo("涂%").Rows.Cast<DataRow>())["LineCode"]);
        Assert.Equal(1, common.SetMiscParams(new Hashtable { { "Horizon", "7" } }));
        // A second write to the same parameter still reports 1 and replaces the value, so reading
        // back gives 9, not two rows.
        Assert.Equal(1, common.SetMiscParams(new Hashtable { { "Horizon", "9" } }));
        Assert.Equal("9", common.GetMiscParams().Select("ParamName='Horizon'")[0]["ParamValue"]);
        Assert.Equal(2, common.SetWorkdays(new Hashtable { { Day, true }, { Day.AddDays(5), false } }));
        // Only the two days set above come back, in date order, even though the range covers seven
        // days.
        Assert.Equal(new[] { true, false }, common.GetWorkdays(Day, Day.AddDays(6)).Rows.Cast<DataRow>().Select(r => (bool)r["IsWorkday"]));
    }

    [Fact]
    public void CapacitySettersReplaceTheirSet()
    {
        Assert.Equal(1, common.SetCapacity("P1", T("车型,日产能,班次产能", R("MX150", 300, 100))));
        // Saving again for the same shop replaces the model's capacity, so exactly one row with
        // 320 remains.
        Assert.Equal(1, common.SetCapacity("P1", T("车型,日产能,班次产能", R("MX150", 320, 110))));
        Assert.Equal(320, Assert.Single(common.GetCapacity("P1").Rows.Cast<DataRow>())["MaxDayCapacity"]);
        DataTable prop = T("ID,属性,符号,值,车辆数,最大值,最小值", R(1, "Color", "=", "R", 10, 4, 1), R(2, "Color", "=", "B", 10, 6, 2));
        Assert.Equal(2, common.SetProportion("P1", prop, PlanType.DayPlan));
        prop.Rows.RemoveAt(0);
        // SetProportion returns the count it wrote and replaces the shop's earlier set: two rows,
        // then one after removing the first.
        Assert.Equal(1, common.SetProportion("P1", prop, PlanType.DayPlan));
        Assert.Single(common.GetProportion("P1", PlanType.DayPlan).Rows);
        DataTable interval = T("GroupID,属性,符号,值,2026-3-2白班,2026-3-2中班,2026-3-2夜班,2026-3-3白班,2026-3-3中班,2026-3-3夜班", R(1, "Model", "=", "MX150", true, false, false, true, true, false));
        // One group row across six date-and-shift columns stores six records; three of its six
        // flags are true, which the next line counts back.
        Assert.Equal(6, common.SetProductInterval("P1", Day, Day.AddDays(1), interval, PlanType.DayPlan));
        Assert.Equal(3, common.GetProductInterval("P1", Day, Day.AddDays(1), PlanType.DayPlan).Select("IsProduct=true").Length);
        Assert.Equal(1, common.SetPaintAdjacent(T("ID,属性1,符号1,值1,属性2,符号2,值2,是否相邻", R(1, "Color", "=", "R", "Color", "=", "W", false)), PlanType.DayPlan));
        Assert.False((bool)common.GetPaintAdjacent(PlanType.DayPlan).Rows[0]["IsAdjacent"]);
        Assert.Equal(1, common.SetPaintMaxBatch(T("ID,属性,符号,值,最大批量", R(1, "Color", "=", "R", 12)), PlanType.DayPlan));
        Assert.Equal(12, common.GetPaintMaxBatch(PlanType.DayPlan).Rows[0]["MaxBatchAmount"]);
    }

    [Fact]
    public void MasterTablesAreReplacedWhole()
    {
        var data = new BizBaseData(tran);
        Assert.Equal(2, data.InsertColor(T("编码,简码,颜色", R("C01", "R", "红"), R("C02", "W", "白"))));
        // InsertColor replaces the whole table, so after two colours and then one, only the last
        // colour remains.
        Assert.Equal(1, data.InsertColor(T("编码,简码,颜色", R("C03", "B", "蓝"))));
        Assert.Equal("蓝", Assert.Single(data.GetColor().Rows.Cast<DataRow>())["Color"]);
        Assert.Equal(1, data.InsertVersion(T("序号,编码,版本", R(1, "V01", "2026款"))));
        // Compared after Trim, so padding in the stored code does not fail the check.
        Assert.Equal("V01", ((string)data.GetVersion().Rows[0]["VersionCode"]).Trim());
        Assert.Equal(1, data.InsertVehicleCategoryTree(T("品牌,车系,整车型号,生产配置代码", R("BrandA", "Sedan", "MX150", "PC1"))));
        Assert.Equal("Sedan", data.GetVehicleCategoryTree().Rows[0]["VehicleSeries"]);
        Assert.Equal(1, data.SetGroundLineInfo(T("地板线编码,地板线名称,焊装线体编码,地板线节拍时间,地板线工位数,备注", R("G1", "地板一线", "WL1", 60, 8, ""))));
        Assert.Equal("G1", data.GetGroundLine().Rows[0]["GroundLineCode"]);
    }

    [Fact]
    public void FactoryCellsAndModelCapacity()
    {
        var data = new BizBaseData(tran);
        // Feeds the current shop rows back under the Chinese headers SetFactoryCells reads; with
        // the four seeded shops it returns 4.
        DataTable again = T("整车车间编码,整车车间名称,日产能,班次产能", data.GetFactoryCells().Rows.Cast<DataRow>().Select(r => r.ItemArray).ToArray());
        Assert.Equal(4, data.SetFactoryCells(again));
        Assert.Equal(1, data.UpdateFactoryCell("W1", 500, 170));
        // An unknown shop code updates nothing and returns 0 rather than failing.
        Assert.Equal(0, data.UpdateFactoryCell("none", 1, 1));
        Assert.Equal(500, data.GetFactoryCells().Select("ShopCode='W1'")[0]["DayCapacity"]);
        Assert.Equal(1, data.SetModelCapacity(T("车型,车间编码,最大日产能,最大班次产能,备注", R("Sedan", "A1", 200, 70, ""))));
        Assert.Equal(70, data.GetModelCapacity().Rows[0]["MaxShiftCapacity"]);
    }

    [Fact]
    public void WeldLineTimesMoveOntoTheReferenceDay()
    {
        var data = new BizBaseData(tran);
        DateTime d = new DateTime(2026, 4, 7);
        // Two shifts on one day; the second ends at midnight of the following day.
        DataTable times = T("ID,地板线编码,开线时间,停线时间,班次", R(1, "G1", d.AddHours(8), d.AddHours(17.5), "0"), R(2, "G1", d.AddHours(16), d.AddDays(1), "1"));
        Assert.Equal(2, data.SetWieldLineDefWorkTime_C(times, d));
        // Saving the same table twice still reports two rows, so the second save replaces the
        // first.
        Assert.Equal(2, data.SetWieldLineDefWorkTime_C(times, d));
        DataRow[] rows = data.GetWieldLineWorkTime_C(d).Select("", "ID");
        // Stored times keep only their time of day, moved onto a fixed reference day: 8:00 and
        // 16:00 stay as those hours.
        Assert.Equal(new[] { new DateTime(2000, 1, 1, 8, 0, 0), new DateTime(2000, 1, 1, 16, 0, 0) }, rows.Select(r => (DateTime)r["StartTime"]));
        // The midnight end is stored as the day after the reference day, so the second shift's end
        // still falls after its 16:00 start.
        Assert.Equal(new[] { new DateTime(2000, 1, 1, 17, 30, 0), new DateTime(2000, 1, 2) }, rows.Select(r => (DateTime)r["EndTime"]));
        Assert.Equal(2, data.GetWieldLineWorkTime(d, d.AddDays(1)).Rows.Count);
        Assert.Equal(2, data.GetWieldLineWorkTime_MAX_ID().Rows[0]["ID"]);
        // The overload without a day writes the default times and replaces that set as well,
        // leaving one row.
        Assert.Equal(1, data.SetWieldLineDefWorkTime_C(T("地板线编码,班次,默认开线时间,默认停线时间", R("G1", "0", d.AddHours(8), d.AddHours(16)))));
        Assert.Single(data.GetWieldLineDefWorkTime_C().Rows);
    }

    [Fact]
    public void StampingConfigurationAndCalendars()
    {
        var data = new BizBaseData(tran);
        Assert.Equal(1, data.SetPunchInfor(T("冲压线体编码,冲压线体名称,备注", R("L1", "冲压一线", ""))));
        Assert.Equal("L1", data.GetLineCode("冲压一线").Rows[0]["LineCode"]);
        // The last column's text flags come back as booleans, true for the first row and false for
        // the second.
        Assert.Equal(2, data.SetMatchManufacture(T("冲压线体,序1,序2,是否可匹配加工", R("冲压一线", "OP10", "OP20", "是"), R("冲压一线", "OP20", "OP30", "否"))));
        Assert.Equal(new[] { true, false }, data.GetMatchManufacture().Rows.Cast<DataRow>().Select(r => (bool)r["IsMatch"]));
        Assert.Equal(1, data.SetStampingPartsSeqence(T("制件名称,冲压线体,工步数,工步1对应工位,工步2对应工位,工步3对应工位,工步4对应工位,工步5对应工位,工步6对应工位,线体ID",
            R("左侧围", "冲压一线", 2, "W1", "W2", "", "", "", "", "L1"))));
        Assert.Equal("左侧围", data.GetStampingPartsSeqence().Rows[0]["MatName"]);
        DateTime d = new DateTime(2026, 4, 8);
        DataTable cal = T("ID,冲压线体,开始时间,结束时间,班次,是否繁忙,时段说明编号", R(1, "冲压一线", d.AddHours(16), d.AddDays(1), "中班", true, "1"));
        Assert.Equal(1, data.SetPunchDefCalender(cal));
        Assert.Equal(1, data.SetPunchCalender(cal, d));
        DataRow row = data.GetPunchProductCalendar(d).Rows[0];
        // The shift name in the calendar table is stored as the code "1".
        Assert.Equal("1", row["ShiftCode"]);
        // As with the weld times, an end at the following midnight is moved to the day after the
        // reference day.
        Assert.Equal(new DateTime(2000, 1, 2), row["EndTime"]);
        Assert.Equal("1", data.GetAllShiftCode().Rows[0]["ShiftCode"]);
        Assert.Equal(1, data.GetPunchProductDefCalendar_MAX_ID().Rows[0]["ID"]);
    }

    [Fact]
    public void UsersGroupsAndMenus()
    {
        var users = new BizUser(tran);
        int role = User(tran, "planners", true), user = User(tran, "zhang", false);
        tran.ExcuteSqlNonQuery("insert into Security_Groups (Group_Id, Group_Desc) values (7, 'Planning')");
        // M11 is a child of M1, giving the menu tree one parent and one child node.
        tran.ExcuteSqlNonQuery("insert into UDT_FORM_NODE (ChildNode, ParentNode, FormText, Sequence) values ('M1', '0', 'Plan', '1')");
        tran.ExcuteSqlNonQuery("insert into UDT_FORM_NODE (ChildNode, ParentNode, FormText, Sequence) values ('M11', 'M1', 'Day plan', '11')");
        DataTable grid = users.SelectGroupRole("7");
        Assert.Equal("Users", grid.TableName);
        // Ticking Active in the returned grid and saving it is how a role joins group 7.
        grid.Select("user_ID=" + role)[0]["Active"] = true;
        users.SaveGroupRole(grid, "7");
        Assert.True((bool)users.SelectGroupRole("7").Select("user_ID=" + role)[0]["Active"]);
        DataTable members = users.SelectUserByRole(role.ToString());
        members.Select("user_ID=" + user)[0]["Active"] = true;
        users.SaveRoleUser(members, role.ToString());
        // zhang reaches group 7 only through the role saved above, which shows that the group
        // passes from role to user.
        Assert.Equal(7, users.SelectUserName("zhang", "pw").Rows[0]["Group_ID"]);
        // A password made of quote characters and an or clause must match no user.
        Assert.Empty(users.SelectUserName("zhang", "' or '1'='1").Rows);
        DataTable menus = users.SelectGorupAuthority("7");
        menus.Rows[0]["Active"] = true;
        users.SaveUserGroupMenu(menus);
        Assert.True((bool)users.SelectGorupAuthority("7").Rows[0]["Active"]);
        // Operate is set directly because no method in this test writes it.
        tran.ExcuteSqlNonQuery("update UDT_UserGroup_Menu set operate = 'RW'");
        Assert.Equal("RW", new BizDemo(tran).SelectAuthorStr("M11", "7"));
        // The search on "Day" matches only the child menu's text, and its code is the group id
        // joined to the node code.
        Assert.Equal("7_M11", new BizDemo(tran).GetSearchResult(user.ToString(), "Day").Rows[0]["Code"]);
        Assert.Empty(new BizDemo(tran).GetSearchResult(user.ToString(), "Week").Rows);
        Assert.Single(users.GetAvailableMenus(user.ToString()).Rows);
    }

    [Fact]
    public void WeldLineWorkTimeIsReadUnderAnotherCulture()
    {
        tran.ExcuteSqlNonQuery("insert into UDT_B_WieldLineWorkTime (ID, LineCode, ProductDate) values (1, 'WL1', '2026-03-02 12:00:00.000')");
        var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
        // The Thai culture uses the Buddhist calendar, so its years differ from the Gregorian
        // years in the stored row; the lookup must still find that row.
        System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("th-TH");
        // The culture is restored in finally so a failing assert does not leave the thread's
        // culture changed for later tests.
        try { Assert.Single(new BizBaseData(tran).GetWieldLineWorkTime(Day, Day.AddDays(1)).Rows); }
        finally { System.Threading.Thread.CurrentThread.CurrentCulture = culture; }
    }

    [Fact]
    public void FactoryWorkdaysAndDemands()
    {
        var work = new BizFactoryWorkDay(tran);
        DateTime m = new DateTime(2026, 6, 1);
        // Marks the first day as a workday and the second as not.
        common.SetWorkdays(new Hashtable { { m, true }, { m.AddDays(1), false } });
        work.CreateFactoryWorkDay("2026-06-01", "1", "2", "3", "0");
        work.UpdateFactoryWorkDay("202606", "2", "1", "2", "3", "0");
        // After the create and update calls, both days of the month read back as working.
        Assert.Equal(new[] { true, true }, tran.ExcuteSqlForTable("select IsWork from UDT_Factory_WorkDay where YYYYMM = '202606' order by Day").Rows.Cast<DataRow>().Select(r => (bool)r[0]));
        // The same create call with the month-only form and department 4 produces two rows for
        // that department.
        work.CreateFactoryWorkDay("202606", "4", "2", "3", "0");
        Assert.Equal(2, tran.ExcuteSqlForTable("select IsWork from UDT_Factory_WorkDay where DepartmentID = 4").Rows.Count);
        tran.ExcuteSqlNonQuery("insert into ILOG_ORDER (DEMAND_ID, MATERIAL_ID, QUANTITY) values ('D1', 'S-1001', 40)");
        work.GetOrder();
        // Calling GetOrder twice must still leave one demand for D1, which the single-row check
        // below depends on.
        work.GetOrder();
        work.ReleaseDemand("D1", "S-1001", "40", "", "", "");
        // Releasing the demand sets its status to Dispatch.
        Assert.Equal(SysFW.DemandStatus.Dispatch, Assert.Single(tran.ExcuteSqlForTable("select Statusid from UDT_PPO_DEMAND").Rows.Cast<DataRow>())[0]);
        work.DeleteDemand();
        Assert.Empty(tran.ExcuteSqlForTable("select * from UDT_PPO_DEMAND").Rows);
    }
}

using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using AutoDA;
using Business;
using Xunit;
using static PlanningServer;

/// <summary>Planning part 2: batch, day, week, month, 3-day, dispatch and punch plans, stamping stock, after-sale plans.</summary>
[Collection("Planning")]
public class PlanningPart2Tests
{
    readonly DATran tran;
    readonly BizApsCommon common;

    /// <summary>
    /// xUnit passes the collection's single PlanningServer, so all tests share its connection and
    /// data.
    /// </summary>
    public PlanningPart2Tests(PlanningServer s) { tran = s.Tran; common = new BizApsCommon(tran); }

    /// <summary>
    /// Saves a plan with one vehicle row per model for shop W1, using d as both begin and end. It
    /// then returns the UUID column of those rows so tests can refer to the vehicles.
    /// </summary>
    int[] Save(PlanType type, DateTime d, string version, params string[] models)
    {
        DataTable dt = PlanningTests.Vehicles(d, models);
        common.SavePlan(type, "W1", version, d, d, dt, "planner", "");
        return dt.Rows.Cast<DataRow>().Select(r => (int)r["UUID"]).ToArray();
    }

    /// <summary>
    /// GetPlanStatus reports through ref; Working is what the caller gets if the call leaves the
    /// value unchanged.
    /// </summary>
    PlanStatus Status(PlanType type, DateTime d, string version)
    {
        PlanStatus s = PlanStatus.Working;
        common.GetPlanStatus(type, d, version, ref s);
        return s;
    }

    [Fact]
    public void BatchPlanIsReplacedAndUnitsChecked()
    {
        var batch = new BizBatchPlan(tran);
        DateTime d = new DateTime(2026, 5, 4);
        int[] uuids = Save(PlanType.BatchPlan, d, "B1", "MX150", "MX150");
        int id = common.GetPlanID(PlanType.BatchPlan, d, "B1");
        // Two batch rows for the two saved vehicles, with the same date and shift and sequence
        // numbers 1 and 2.
        DataTable rows = T("计划ID,UUID,投产日期,班次,序号", R(id, uuids[0], d, "白班", 1), R(id, uuids[1], d, "白班", 2));
        Assert.Equal(2, batch.insertBatchPlan(rows, id));
        // Inserting the same rows again still leaves two rows, so earlier rows of the plan are
        // replaced.
        Assert.Equal(2, batch.insertBatchPlan(rows, id));
        Assert.Equal(2, batch.GetBatchPlan(id, "B1").Rows.Count);
        Assert.Single(batch.GetVersions(d).Select("PlanID=" + id));
        // One vehicle checked in at unit 10 of shop W1; the test expects CheckUnitThreshold to
        // return true for threshold 0 and false for 1.
        tran.ExcuteSqlNonQuery("insert into UDT_B_SeqPoint (UnitID, UnitName, ShopCode) values (10, 'Weld in', 'W1')");
        tran.ExcuteSqlNonQuery("insert into UDT_B_VehicleWip (UUID, UnitID, StatusCode, CheckinTime) values (" + uuids[0] + ", 10, 1, '2026-05-04 08:00:00')");
        Assert.True(batch.CheckUnitThreshold("10", 0));
        Assert.False(batch.CheckUnitThreshold("10", 1));
        Assert.Equal(10, batch.GetUnits().Rows[0]["UnitID"]);
    }

    [Fact]
    public void DayPlanReadsApprovalAndVin()
    {
        var day = new BizDayPlan(tran);
        DateTime d = new DateTime(2026, 5, 5);
        Save(PlanType.DayPlan, d, "DP1", "MX150");
        int id = common.GetPlanID(PlanType.DayPlan, d, "DP1");
        Assert.Single(day.GetKeyPlan(d).Select("PlanID=" + id));
        Assert.Single(day.GetDayPlan(d, (int)PlanType.DayPlan).Select("PlanID=" + id));
        Assert.Single(day.GetDailyPlan(id, "W1").Rows);
        Assert.Single(day.GetFloorPlan(id, "WL1").Rows);
        Assert.Single(day.GetDayPlanDetail(id, "W1").Rows);
        // Approving and then denying the same version both return 1, and the status follows the
        // last call; a version that does not exist returns 0.
        Assert.Equal(1, day.ApproveDayPlan(d, "DP1", "manager"));
        Assert.Equal(PlanStatus.Approved, Status(PlanType.DayPlan, d, "DP1"));
        Assert.Equal(1, day.DenyDayPlan(d, "DP1", "manager"));
        Assert.Equal(PlanStatus.Denied, Status(PlanType.DayPlan, d, "DP1"));
        Assert.Equal(0, day.ApproveDayPlan(d, "none", "manager"));
        Assert.NotEqual(day.CreateVinCode("VNX").Rows[0]["VIN"], day.CreateVinCode("VNX").Rows[0]["VIN"]);
    }

    [Fact]
    public void TridayDispatchAndPunchPlansApproveAndDeny()
    {
        DateTime d = new DateTime(2027, 1, 11);
        // Versions only, with no vehicles: K1 for the three-day, assembly and punch types, from d
        // to d+2.
        foreach (PlanType t in new[] { PlanType.Asm3Day, PlanType.Assemble, PlanType.PunchPlan }) common.SetVersion(t, d, d.AddDays(2), "K1", "planner", "");
        var tri = new BizTridayPlan(tran);
        var hand = new BizHandinPlan(tran);
        var punch = new BizPunchPlan(tran);
        Assert.Equal(1, tri.ApproveTriDayPlan(d, "K1", "manager"));
        Assert.Equal(1, hand.DenyHandinPlan(d, "K1", "manager"));
        Assert.Equal(1, punch.ApprovePunchPlan(d, "K1", "manager"));
        // BizTridayPlan, BizHandinPlan and BizPunchPlan act on the Asm3Day, Assemble and PunchPlan
        // versions respectively.
        Assert.Equal(new[] { PlanStatus.Approved, PlanStatus.Denied, PlanStatus.Approved },
            new[] { Status(PlanType.Asm3Day, d, "K1"), Status(PlanType.Assemble, d, "K1"), Status(PlanType.PunchPlan, d, "K1") });
        Assert.Single(tri.GetKeyPlan(d).Rows);
        Assert.Single(punch.GetKeyPlan(d).Rows);
        Assert.Single(tri.GetTridayPlan(common.GetPlanID(PlanType.Asm3Day, d, "K1")).Rows);
        // A second Assemble version on the same date, this time with one vehicle; the key plan
        // list then holds both K1 and K2.
        Save(PlanType.Assemble, d, "K2", "MX150");
        int id = common.GetPlanID(PlanType.Assemble, d, "K2");
        Assert.Equal(2, hand.GetKeyPlan(d).Rows.Count);
        Assert.Single(hand.GetHandinPlan(id).Rows);
        Assert.Single(hand.GetHandinPlanDetail(id).Rows);
    }

    [Fact]
    public void WeekOrdersReplacedAndEmptyCellsFilled()
    {
        var week = new BizWeekPlan(tran);
        DateTime b = new DateTime(2026, 7, 6), e = b.AddDays(6);
        const string cols = "整车型号,线体编号,颜色编号,配置编号,款式编号,订单号,订单类型编号,交付时间,数量,发动机编号,VIN码,备注";
        // The second order has DBNull for 配置编号 and 备注; T types those columns as string from the
        // first row.
        DataTable orders = T(cols, R("MX150", "WL1", "C01", "CF1", "S1", "O-1", "N", e, 5, "E1", "", ""), R("MX180", "WL1", "C02", DBNull.Value, "S1", "O-2", "N", e, 3, "E1", "", DBNull.Value));
        Assert.Equal(2, week.SetOrder(b, e, orders));
        // SetOrder writes "" into the DBNull cells of the caller's own table.
        Assert.Equal("", orders.Rows[1]["配置编号"]);
        // Saving the same period again with only O-1 at 6 returns 1 and leaves a single order, so
        // the period's earlier orders, O-2 included, are replaced.
        Assert.Equal(1, week.SetOrder(b, e, T(cols, R("MX150", "WL1", "C01", "CF1", "S1", "O-1", "N", e, 6, "E1", "", ""))));
        Assert.Equal(6, Assert.Single(week.GetOrder(b, e).Rows.Cast<DataRow>())["Amount"]);
        Assert.Equal("W1", Assert.Single(week.GetWeldShops().Rows.Cast<DataRow>())["ShopCode"]);
        Assert.Equal(0, week.SetWeekPlan(1, "W1", new DataTable()));
        Save(PlanType.WeekPlan, b, "WK1", "MX150", "MX180");
        int id = common.GetPlanID(PlanType.WeekPlan, b, "WK1");
        Assert.Equal(2, week.GetWeekPlan(id, "W1").Rows.Count);
        Assert.Single(week.GetKeyBill(b).Select("PlanID=" + id));
        Assert.Equal(1, week.ApproveWeekPlan(b, "WK1", "manager"));
        Assert.Equal(1, week.DenyWeekPlan(b, "WK1", "manager"));
    }

    [Fact]
    public void MonthPlanSavedApprovedAndQueried()
    {
        var month = new BizMonthPlan(tran);
        DateTime m = new DateTime(2026, 8, 1), end = new DateTime(2026, 8, 31);
        Assert.Equal(1, month.SetVersion(m, end, "M1", "planner", ""));
        int id = month.GetPlanID((int)PlanType.MonthPlan, m, "M1");
        Assert.Single(month.GetVersions(m.AddDays(3)).Select("PlanID=" + id));
        // The MX180 row falls 40 days after the month start, past the end of August, and is the
        // only row GetFuturePlan is expected to return.
        DataTable plan = T("车型,生产日期,数量,备注", R("MX150", m, 300, ""), R("MX180", m.AddDays(40), 100, ""));
        Assert.Equal(2, month.SetMonthPlan(id, "A1", m, plan));
        Assert.Equal(2, month.SetMonthPlan(id, "A1", m, plan));
        Assert.Equal(2, month.GetMonthPlanPlan(id, "A1").Rows.Count);
        Assert.Single(month.GetFuturePlan(id).Rows);
        Assert.Equal(300, month.GetBrandPlan(id).Select("VehicleBrand='MX150'")[0]["Amount"]);
        // QueryMonthTypePlan finds nothing until the plan is approved; after ApprovePlan it
        // returns both rows.
        Assert.Empty(month.QueryMonthTypePlan(m.AddDays(5)).Rows);
        Assert.True(common.ApprovePlan(id, "manager", true));
        Assert.Equal(2, month.QueryMonthTypePlan(m.AddDays(5)).Rows.Count);
        Assert.Equal(2, month.QueryMonthFuturePlan(m).Rows.Count);
        Assert.Equal(1, month.SetRequirement(m, T("生产月份,车型,整车型号,配置编码,款式编码,发动机编码,颜色编码,左右舵编码,数量,来源,订单类型编码,镀锌板车辆数,备注",
            R(m, "MX150", "MX150A", "CF1", "S1", "E1", "C01", "L", 20, "Sales", "N", 0, ""))));
        Assert.Equal("MX150", month.GetRequiredVeh(m, end).Rows[0]["VehType"]);
        Assert.Equal(1, month.SetDayCapacity(T("车型,日产能,选择", R("MX150", 20, true))));
        Assert.Equal(20, month.GetDayCapacity().Rows[0]["DayCapacity"]);
        // One column per day, 1日 to 31日. Day i is true unless i is a multiple of 7, so days 7, 14,
        // 21 and 28 are false.
        DataTable period = T("车型");
        for (int i = 1; i <= 31; i++) period.Columns.Add(i + "日", typeof(bool));
        period.Rows.Add(new object[] { "MX150" }.Concat(Enumerable.Range(1, 31).Select(i => (object)(i % 7 != 0))).ToArray());
        // One entry is expected per day (31), and the four false days read back as
        // Constrained=false.
        Assert.Equal(31, month.SetVehPeriod(m, period));
        Assert.Equal(4, month.GetVehPeriod("MX150", m, end).Select("Constrained=false").Length);
    }

    [Theory]
    [InlineData("0", "白班")]
    [InlineData("1", "中班")]
    [InlineData("2", "晚班")]
    [InlineData("夜班", "夜班")]
    public void ShiftNamesAndCodes(string code, string name)
    {
        // Codes 0, 1 and 2 map to the three shift names in both directions; an unknown value such
        // as 夜班 passes through unchanged both ways.
        Assert.Equal(name, BizPunch.GetShiftName(code));
        Assert.Equal(code, BizPunch.GetShiftCode(name));
    }

    [Theory]
    [InlineData(6, "待总经理审核")]
    [InlineData(7, "出错")]
    public void PlanStatusNames(byte status, string name)
    {
        Assert.Equal(name, BizPunch.GetPlanStatusName(status));
    }

    /// <summary>
    /// Builds punch lines for day d from parts given as (shift name, part name, quantity). Lines
    /// are numbered from 1 in the order given, all run from 08:00 to 10:00, and the last three
    /// columns stay empty.
    /// </summary>
    static DataTable PunchLines(DateTime d, params object[][] parts)
    {
        return T("日期,班次,序号,生产起始时间,生产结束时间,制件名称,计划数量,备注,工装,换模开始时间",
            parts.Select((p, i) => R(d, p[0], i + 1, d.AddHours(8), d.AddHours(10), p[1], p[2], "", "", "")).ToArray());
    }

    [Fact]
    public void PunchPlanLinesAndSettings()
    {
        var punch = new BizPunch(tran);
        DateTime d = new DateTime(2026, 9, 1);
        common.SetVersion(PlanType.PunchPlan, d, d.AddDays(1), "P1", "planner", "");
        int id = common.GetPlanID(PlanType.PunchPlan, d, "P1");
        DataTable lines = PunchLines(d, R("中班", "左侧围", 100), R("白班", "右侧围", 50));
        Assert.Equal(2, punch.UpdatePunchPlan(lines, id, "冲压一线"));
        // Updating with the same lines again still yields two lines, so the plan's lines are
        // replaced.
        Assert.Equal(2, punch.UpdatePunchPlan(lines, id, "冲压一线"));
        DataTable plan = punch.GetPunchPlan(id);
        // ShiftCode comes back as strings in input order: 中班 is "1" and 白班 is "0", as GetShiftCode
        // gives.
        Assert.Equal(new[] { "1", "0" }, plan.Rows.Cast<DataRow>().Select(r => (string)r["ShiftCode"]));
        Assert.Single(punch.GetPunchPlan(d).Select("PlanID=" + id));
        Assert.Equal("左侧围", punch.GetMatData("S-1001"));
        Assert.Equal("", punch.GetMatData("none"));
        Assert.Equal(1, punch.SetMaterialCons(T("制件名称,开始时间,结束时间,最大供应量", R("左侧围", d, d.AddDays(1), 500))));
        Assert.Equal(1, punch.SetMoldRepairPlan(T("制件名称,修复开始时间,修复结束时间", R("左侧围", d, d.AddHours(4)))));
        Assert.Equal(1, punch.SetLineRepairPlan(T("线体名称,修复开始时间,修复结束时间", R("冲压一线", d, d.AddHours(2)))));
        Assert.Single(punch.GetLineRepairPlan().Rows);
        // Init and set both return 0 here, and reading the parameter gives the last value set.
        Assert.Equal(0, punch.InitPunchOptimizationParam("Horizon", "3"));
        Assert.Equal(0, punch.SetPunchOptimizationParam("Horizon", "4"));
        Assert.Equal("4", punch.GetPunchOptimizationParam("Horizon").Rows[0]["ParamValue"]);
        tran.ExcuteSqlNonQuery("insert into UDT_B_Container (Cont_Name, Cont_Capacity) values ('C-01', '40')");
        // The capacity is stored as the text '40' and read back as the int 40; an unknown
        // container gives 0.
        Assert.Equal(40, punch.Get_Cont_Capacity("C-01"));
        Assert.Equal(0, punch.Get_Cont_Capacity("none"));
    }

    [Fact]
    public void StockIsYesterdayPlusProductionMinusConsumption()
    {
        var punch = new BizPunch(tran);
        DateTime d = new DateTime(2026, 10, 5);
        common.SetVersion(PlanType.PunchPlan, d, d, "ST", "planner", "");
        // The stock day's plans: a punch plan of 100 左侧围 on 白班, and an approved week plan with two
        // MX150 vehicles.
        punch.UpdatePunchPlan(PunchLines(d, R("白班", "左侧围", 100)), common.GetPlanID(PlanType.PunchPlan, d, "ST"), "冲压一线");
        int[] uuids = Save(PlanType.WeekPlan, d, "ST", "MX150", "MX150");
        new BizWeekPlan(tran).ApproveWeekPlan(d, "ST", "manager");
        var codes = new List<string> { "S-1001", "S-1002" };
        // Sets the previous day's closing stock for 左侧围 to 50 through the last argument, with the
        // other amounts at zero.
        Assert.Equal(1, punch.Update_Stock_MatCode("左侧围", d.AddDays(-1), 0, 0, 0, 0, 50));
        // Actual inputs on the day: 7 of S-1002 booked in, and the first vehicle checked in at
        // unit 20.
        tran.ExcuteSqlNonQuery("insert into UDT_B_CStockIO (Material_Code, Mat_Qty, IODate) values ('S-1002', 7, '2026-10-05 08:00:00')");
        tran.ExcuteSqlNonQuery("insert into UDT_B_VehicleWip (UUID, UnitID, StatusCode, CheckinTime) values (" + uuids[0] + ", 20, 1, '2026-10-05 09:00:00')");
        // The four input figures are filled before Update_Stock_ExpectStock combines them into the
        // expected stock.
        punch.Get_Stock_ExpectProduction(d, codes);
        punch.Get_Stock_ExpectConsume(d, codes);
        punch.Get_Stock_ActualProduction(d, codes);
        punch.Get_Stock_ActualConsume(d, codes);
        punch.Update_Stock_ExpectStock(d);
        // Sorted by StampingCode so the expected arrays below have a fixed order.
        DataRow[] stock = punch.GetPartsDetail(d).Select("", "StampingCode");
        Assert.Equal(new[] { 100, 0 }, stock.Select(r => (int)r["ExpectProduction"]));
        Assert.Equal(new[] { 2, 4 }, stock.Select(r => (int)r["ExpectConsume"]));
        Assert.Equal(new[] { 149, 5 }, stock.Select(r => (int)r["ExpectStock"]));
    }

    [Fact]
    public void SalePlanHeaderUpsertReturnsItsId()
    {
        var sale = new BizSale(tran);
        DateTime d = new DateTime(2026, 11, 2);
        DataTable lines = T("序号,配件名,规格型号,数量,单位,需求时间,到货时间,是否在产", R(1, "门把手", "A-1", 10, "个", d, d.AddDays(3), true));
        // Id 0 inserts a new header and returns its id.
        int id = sale.UpdateMonthSalePlan(0, d, "V1", "C1", "N1", "planner", "dept", "", "", lines);
        Assert.True(id > 0);
        lines.Rows.Add(2, "后视镜", "B-2", 4, "个", d, d.AddDays(5), false);
        // Passing the id updates that header, which reads V2 afterwards, and returns the same id;
        // the lines become the two rows of the table.
        Assert.Equal(id, sale.UpdateMonthSalePlan(id, d, "V2", "C1", "N1", "planner", "dept", "", "", lines));
        Assert.Equal(2, sale.GetSaleMonthPlan(id).Rows.Count);
        Assert.Equal("V2", sale.GetSaleMonthPlan(d).Select("PlanID=" + id)[0]["Version"]);
        DataTable other = T("序号,配件名,规格型号,数量,单位,生产完成日期,打号完成日期", R(1, "门把手", "A-1", 10, "个", d, d));
        // The week and temporary plans take the other line layout; their Update methods return the
        // id that the Get methods read back.
        Assert.Single(sale.GetSaleWeekPlan(sale.UpdateWeekSalePlan(0, d, "V1", "C1", "N1", "planner", "dept", "", "", other)).Rows);
        Assert.Single(sale.GetSaleTempPlan(sale.UpdateTempSalePlan(0, d, "V1", "C1", "N1", "planner", "dept", "", "", "T1", other)).Rows);
    }
}

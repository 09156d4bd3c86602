// Example start of the car-plant planning library (Biz*.cs): a month plan with two vehicle types is saved, approved and
// printed; then one punch-plan line is saved, the stamping stock is updated and the stock table printed.
using System;
using System.Collections.Generic;
using System.Data;
using AutoDA;
using Business;

/// <summary>
/// All steps share one DATran. The month plan must exist, through SetVersion, before GetPlanID can
/// find its ID, and it is committed before it is approved.
/// </summary>
static class Program
{
    static void Main()
    {
        // One connection serves every Biz object. Dispose closes it when the block ends.
        using (var tran = new DATran())
        {
            var common = new BizApsCommon(tran);
            var month = new BizMonthPlan(tran);
            // These are the month's bounds. On any day in April, first is 1 April and last is 1
            // May minus one day, 30 April.
            DateTime first = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1), last = first.AddMonths(1).AddDays(-1);
            // The time of day makes the version, so 14:05:09 gives "V140509" and runs in different
            // seconds get different versions.
            string version = "V" + DateTime.Now.ToString("HHmmss");
            month.SetVersion(first, last, version, "planner", "example");
            int planId = month.GetPlanID((int)PlanType.MonthPlan, first, version);
            var vehicles = Table("车型", "生产日期", "数量", "备注");
            vehicles.Rows.Add("MX150", first, 300, "");
            vehicles.Rows.Add("MX180", first.AddDays(10), 200, "");
            string shop = common.GetAsmShopCode();
            month.SetMonthPlan(planId, shop, first, vehicles);
            common.CommitPlan(planId, "planner");
            Console.WriteLine("approved: " + common.ApprovePlan(planId, "manager", true));
            // This is only an initial value; GetPlanStatus overwrites it through ref.
            PlanStatus status = PlanStatus.Working;
            common.GetPlanStatus(PlanType.MonthPlan, first, version, ref status);
            Console.WriteLine("month plan " + planId + " " + version + " " + status + ", shop " + shop);
            Print(month.GetMonthPlanPlan(planId, shop));

            var punch = new BizPunch(tran);
            DateTime day = DateTime.Today;
            common.SetVersion(PlanType.PunchPlan, day, day, version, "planner", "example");
            int punchId = common.GetPlanID(PlanType.PunchPlan, day, version);
            var line = Table("日期", "班次", "序号", "生产起始时间", "生产结束时间", "制件名称", "计划数量", "备注", "工装", "换模开始时间");
            line.Rows.Add(day, "白班", 1, day.AddHours(8), day.AddHours(12), "左侧围", 120, "", "", "");
            Console.WriteLine("punch plan " + punchId + " lines saved: " + punch.UpdatePunchPlan(line, punchId, "L1"));
            // The stock steps run in order: register the material for the day, compute its
            // expected production, then update expected stock from it.
            punch.Insert_Stock_MatCode("S-1001", day);
            punch.Get_Stock_ExpectProduction(day, new List<string> { "S-1001" });
            punch.Update_Stock_ExpectStock(day);
            Print(punch.GetPartsDetail(day));
        }
    }

    static DataTable Table(params string[] columns)
    {
        var t = new DataTable();
        // The && binds tighter than ||, so a name with 日期 is always DateTime, while one with 时间 is
        // DateTime only without 换模. "换模开始时间" is therefore string and can hold "". "数量", "序号" and
        // "计划数量" are int.
        foreach (string c in columns) t.Columns.Add(c, c.Contains("日期") || c.Contains("时间") && !c.Contains("换模") ? typeof(DateTime) : c == "数量" || c == "序号" || c == "计划数量" ? typeof(int) : typeof(string));
        return t;
    }

    static void Print(DataTable t)
    {
        foreach (DataColumn c in t.Columns) Console.Write(c.ColumnName + "\t");
        Console.WriteLine();
        // ItemArray gives the row's values in column order, so they line up under the header.
        foreach (DataRow r in t.Rows) Console.WriteLine(string.Join("\t", r.ItemArray));
    }
}

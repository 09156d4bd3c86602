// FenroRix example: adds a task, a unit class and a unit through the Flow dispatchers, as the client does, and prints them.
using System;
using System.Collections;
using System.Data;
using FenroRix.NetReport.Task;

class Program
{
	static void Print(string title, DataTable t, params string[] cols)
	{
		Console.WriteLine(title);
		foreach (DataRow r in t.Rows)
			Console.WriteLine("  " + string.Join(" | ", Array.ConvertAll(cols, c => c + "=" + r[c])));
	}

	static int Main()
	{
		string stamp = DateTime.Now.ToString("HHmmss");
		var cls = new Hashtable { ["txtBm"] = "C" + stamp, ["txtmch"] = "企业" + stamp, ["txtgsh"] = "2,2,2", ["txtbz"] = "示例单位分类", ["sEnumBigClsCode"] = "" };
		Console.WriteLine("DanWeiFlow 1004 (add unit class): " + new DanWeiFlow().Execute(1004, cls));

		var task = new Hashtable { ["sTaskCode"] = "T" + stamp, ["sTaskName"] = "年报" + stamp, ["sDescription"] = "示例任务", ["sDeployUnitName"] = "统计局",
			["bIsCheckUp"] = false, ["sUnitClsCode"] = cls["txtBm"], ["sTargetClsCode"] = "", ["sEnumBigClsCode"] = "", ["bIsGradeBaseTable"] = false,
			["bIsGradeStatTable"] = false, ["nBegin"] = 2024, ["nEnd"] = 2025, ["sTaskPeriodType"] = "Y" };
		Console.WriteLine("TaskAdminFlow 1001 (add task): " + new TaskAdminFlow().Execute(1001, task));

		string code = new DanWeiCtrl().GetCurrentJcCode((string)cls["txtBm"], "-1");
		var unit = new Hashtable { ["sUnitName"] = "示例公司" + stamp, ["dh"] = "010-1234", ["email"] = "a@example.com", ["districtid"] = "", ["tradeid"] = "",
			["zjf"] = "SL", ["sUnitClsCode"] = cls["txtBm"], ["sUnitCode"] = code, ["sParentCode"] = "-1", ["nLevel"] = 0, ["bUploadAfterForceCheck"] = 0,
			["sUnitNameForShort"] = "示例" + stamp };
		Console.WriteLine("DanWeiFlow 1011 (add unit " + code + "): " + new DanWeiFlow().Execute(1011, unit));

		Print("Task:", new SampleTableCtrl().QueryTask((string)task["sTaskCode"]).Tables[0], "sTaskCode", "sTaskName", "sUnitClsCode", "nTaskOrder", "bIsStop");
		Print("Unit classes:", new DanWeiCtrl().GetUnitCls(), "sUnitClsCode", "sUnitClsName", "sUnitCodeRule");
		Print("Units of " + cls["txtBm"] + ":", new DanWeiCtrl().GetUnitClsUnit((string)cls["txtBm"]), "sUnitCode", "sUnitName", "nLevel", "nUnitOrder");
		return 0;
	}
}

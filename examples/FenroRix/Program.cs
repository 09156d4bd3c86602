// FenroRix example: adds a task, a unit class and a unit through the Flow dispatchers, as the client does, a sheet with one
// formula through SampleTableCtrl, and prints them.
extern alias fx; // the OLE DB stand-in types are compiled into FenroRix
using System;
using System.Collections;
using System.Data;
using FenroRix.NetReport.Task;
using OleDbConnection = fx::System.Data.OleDb.OleDbConnection;

class Program
{
	/// <summary>
	/// Prints the title, then one line per row of t listing each named column as name=value joined
	/// by " | ". A column name missing from the table makes the DataRow indexer throw, and an empty
	/// table prints only the title.
	/// </summary>
	static void Print(string title, DataTable t, params string[] cols)
	{
		Console.WriteLine(title);
		foreach (DataRow r in t.Rows)
			Console.WriteLine("  " + string.Join(" | ", Array.ConvertAll(cols, c => c + "=" + r[c])));
	}

	static int Main()
	{
		// Time of day as six digits, e.g. 14:05:09 gives "140509". It is appended to every code
		// and name so runs at different times use different codes, and it is later parsed as the
		// formula ID.
		string stamp = DateTime.Now.ToString("HHmmss");
		var cls = new Hashtable { ["txtBm"] = "C" + stamp, ["txtmch"] = "企业" + stamp, ["txtgsh"] = "2,2,2", ["txtbz"] = "示例单位分类", ["sEnumBigClsCode"] = "" };
		Console.WriteLine("DanWeiFlow 1004 (add unit class): " + new DanWeiFlow().Execute(1004, cls));

		// sUnitClsCode refers to the class added just above, so that class has to be written
		// before the task.
		var task = new Hashtable { ["sTaskCode"] = "T" + stamp, ["sTaskName"] = "年报" + stamp, ["sDescription"] = "示例任务", ["sDeployUnitName"] = "统计局",
			["bIsCheckUp"] = false, ["sUnitClsCode"] = cls["txtBm"], ["sTargetClsCode"] = "", ["sEnumBigClsCode"] = "", ["bIsGradeBaseTable"] = false,
			["bIsGradeStatTable"] = false, ["nBegin"] = 2024, ["nEnd"] = 2025, ["sTaskPeriodType"] = "Y" };
		Console.WriteLine("TaskAdminFlow 1001 (add task): " + new TaskAdminFlow().Execute(1001, task));

		// The unit code comes from DanWeiCtrl for the new class and the parent "-1", the same
		// parent that is passed as sParentCode below.
		string code = new DanWeiCtrl().GetCurrentJcCode((string)cls["txtBm"], "-1");
		var unit = new Hashtable { ["sUnitName"] = "示例公司" + stamp, ["dh"] = "010-1234", ["email"] = "a@example.com", ["districtid"] = "", ["tradeid"] = "",
			["zjf"] = "SL", ["sUnitClsCode"] = cls["txtBm"], ["sUnitCode"] = code, ["sParentCode"] = "-1", ["nLevel"] = 0, ["bUploadAfterForceCheck"] = 0,
			["sUnitNameForShort"] = "示例" + stamp };
		Console.WriteLine("DanWeiFlow 1011 (add unit " + code + "): " + new DanWeiFlow().Execute(1011, unit));

		// a sheet of the task with one formula: the template, then the formula, in one transaction
		var sheets = new SampleTableCtrl();
		// Sheet "1" of period 2024 with 3 rows and 3 columns. The formula below uses the same
		// task, period, sample code and level, and its cell (3,3) lies within these bounds.
		Console.WriteLine("ModifyPeriodTable (add sheet): " + sheets.ModifyPeriodTable(new Hashtable { ["sPeriodID"] = "2024", ["sTaskCode"] = task["sTaskCode"],
			["sSampleCode"] = "1", ["nSampleLevel"] = 0, ["nSheetOrder"] = 1, ["nMaxRow"] = 3, ["nMaxCol"] = 3, ["sSampleName"] = "主要指标", ["bIsBaseSample"] = true }));
		using (var cn = new OleDbConnection(Common.BaseService.ApplicationConfiguration.ConnectString))
		{
			cn.Open();
			// InsertFormulas works on the caller's connection and transaction. The Commit below
			// ends that transaction; if the call throws, Commit is skipped and the using block
			// disposes the connection.
			var tx = cn.BeginTransaction();
			Console.WriteLine("InsertFormulas: " + sheets.InsertFormulas(new Hashtable { ["nFormulaID"] = int.Parse(stamp), ["sPeriodID"] = "2024", ["sTaskCode"] = task["sTaskCode"],
				["sSampleCode"] = "1", ["nSampleLevel"] = 0, ["nFormulaType"] = 1, ["nRow"] = 3, ["nCol"] = 3, ["sFormula"] = "C3=C1+C2" }, cn, tx));
			tx.Commit();
		}
		// Reads back with the same task code, period "2024", level 0 and sample code "1" that were
		// used when writing, so the rows just added match these filters.
		Print("Sheet:", sheets.QueryPeriodTable((string)task["sTaskCode"], "2024", 0, "1").Tables[0], "sSampleCode", "sSampleName", "nMaxRow", "nMaxCol");
		// The array passes 1, the same value that was given as nFormulaType above.
		Print("Formulas:", sheets.QueryFormulas((string)task["sTaskCode"], 0, "2024", new[] { 1 }).Tables[0], "nFormulaID", "nRow", "nCol", "sFormula");
		Print("Task:", new SampleTableCtrl().QueryTask((string)task["sTaskCode"]).Tables[0], "sTaskCode", "sTaskName", "sUnitClsCode", "nTaskOrder", "bIsStop");
		Print("Unit classes:", new DanWeiCtrl().GetUnitCls(), "sUnitClsCode", "sUnitClsName", "sUnitCodeRule");
		Print("Units of " + cls["txtBm"] + ":", new DanWeiCtrl().GetUnitClsUnit((string)cls["txtBm"]), "sUnitCode", "sUnitName", "nLevel", "nUnitOrder");
		// Always returns 0; a failure shows up as an unhandled exception rather than as an exit
		// code.
		return 0;
	}
}

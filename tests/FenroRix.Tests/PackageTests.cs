/*
 * Builds a fresh task with period 2024N, sample "1" and level 0. DataPrepareCtrl then writes the
 * client package from that task's data tables, or loads an uploaded unit's rows into them. Each
 * test checks the result through DbTest's Exec, Count and Scalar helpers. Setup must come first,
 * because every later statement addresses tables named DataChar, DataNum or DataBalance plus the
 * task code plus "_1_0_2024". The loader tests open their own OleDb connection from
 * ApplicationConfiguration.ConnectString and hand it, with a command, to the method under test.
 * The extern alias takes OleDbConnection from the assembly referenced under fx.
 */
extern alias fx;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using Common.BaseService;
using FenroRix.NetReport.Task;
using Xunit;
using OleDbConnection = fx::System.Data.OleDb.OleDbConnection;

namespace FenroRix.Tests
{
	/// <summary>DataPrepareCtrl: the client data package written from the data tables, and an uploaded unit's data loaded into them.</summary>
	public class PackageTests : DbTest
	{
		/// <summary>
		/// Inserts the Task, PeriodTable and SampleTableVts rows for period 2024N, then has
		/// SampleTableCtrl build the data tables, and returns the task code.
		/// </summary>
		static string Setup()
		{
			string task = Code("T");
			Exec("insert into Task(sTaskCode,sTaskName,nTaskOrder,bIsGradeBaseTable) values('" + task + "','" + task + "',1,0)");
			Exec("insert into PeriodTable(sPeriodId,sTaskCode,sSampleCode,nSampleLevel,bIsBaseSample) values('2024N','" + task + "','1',0,1)");
			Exec("insert into SampleTableVts(sTaskCode,sPeriodId,nSampleLevel,bIsBaseSample,bUseTarget) values('" + task + "','2024N',0,1,1)");
			// Sample "1", level 0 and year "2024" here must match the "_1_0_2024" suffix of every
			// data table the tests below read or fill.
			new SampleTableCtrl().ModifyDataTable(task, "0", "1", 3, "2024");
			return task;
		}

		[Fact]
		public void PackageFilesCarryTheTaskAndTheUnitData()
		{
			// The directory ends with a separator because file names are appended to it by plain
			// concatenation, as in dir + "Task2.gtk".
			string task = Setup(), dir = Path.Combine(Path.GetTempPath(), task) + Path.DirectorySeparatorChar;
			// Unit 01 gets text in row 3, numbers in rows 1 and 2, and a balance only in row 1;
			// the last assertion relies on that gap.
			Exec("insert into DataChar" + task + "_1_0_2024(sPeriodID,sUnitCode,nRow,nRowFloat,nFloatLevel,C2) values('2024N','01',3,0,0,'甲公司')");
			Exec("insert into DataNum" + task + "_1_0_2024(sPeriodID,sUnitCode,nRow,nRowFloat,nFloatLevel,C1) values('2024N','01',1,0,0,7)");
			Exec("insert into DataBalance" + task + "_1_0_2024(sPeriodID,sUnitCode,nRow,nRowFloat,nFloatLevel,C1) values('2024N','01',1,0,0,5)");
			Exec("insert into DataNum" + task + "_1_0_2024(sPeriodID,sUnitCode,nRow,nRowFloat,nFloatLevel,C1) values('2024N','01',2,0,0,8)");
			var ctrl = new DataPrepareCtrl();
			ctrl.WriteTaskFile("2024N", task, dir, 0);
			// WriteTaskFile puts Task2.gtk in the directory, and that file must name the task as
			// sTaskCode=<code>.
			Assert.Contains("sTaskCode=" + task, File.ReadAllText(dir + "Task2.gtk"));
			using (var w = new StreamWriter(dir + "data.txt"))
				ctrl.WriteUnitsDataFile(w, new StringBuilder(), 0, task, "2024N", "01", 1, false, false);
			string text = File.ReadAllText(dir + "data.txt");
			Assert.Contains("[U\u00ff01]", text.Replace("\uFFFD", "\u00ff"));
			Assert.Contains("甲公司", text);
			// the balance of row 1 is not carried to row 2, which has none
			Assert.Equal(new[] { "5", "" }, text.Split('\n').Where(l => l.StartsWith("3,")).Select(l => l.TrimEnd('\r').Split(',')[3]));
		}

		[Fact]
		public void GenerateMarksUnitsAndReloadInfoAndLogAreKept()
		{
			string task = Setup();
			var ctrl = new DataPrepareCtrl();
			ctrl.GenerateData("2024N", task, "", "01,02");
			Assert.Equal(2, Count("Status where sTaskCode='" + task + "' and bHaveData=1"));
			// The second call overwrites the first: (1,0) then (0,1) leaves a single row with
			// bReloadAll false and bReload true. The first flag therefore lands in bReloadAll and
			// the second in bReload.
			Assert.True(ctrl.ModifyReInfo(1, 0, "2024N", task, "01") && ctrl.ModifyReInfo(0, 1, "2024N", task, "01"));
			DataTable re = ctrl.GetReInfo(task, "01");
			Assert.Equal(new object[] { 1, false, true }, new[] { re.Rows.Count, re.Rows[0]["bReloadAll"], re.Rows[0]["bReload"] });
			// WriteLogFile returns 1 and stores the text in Log with bIsSuccess=1.
			Assert.Equal(1, ctrl.WriteLogFile("生成" + task, 1));
			Assert.Equal(1, Count("Log where sContent='生成" + task + "' and bIsSuccess=1"));
		}

		[Fact]
		public void UploadedUnitIsAddedUnderTheParentOfItsCodeRule()
		{
			string task = Setup(), cls = Code("C");
			// Creates unit class cls with the "txtgsh" value "2,2". Under that rule the loaded
			// unit 0101 is expected below to sit under parent 01.
			new DanWeiFlow().Execute(1004, Data("txtBm", cls, "txtmch", "N" + cls, "txtgsh", "2,2", "txtbz", "", "sEnumBigClsCode", ""));
			// Pointing the task at cls makes LoadUnitInfo file the uploaded unit under that class.
			Exec("update Task set sUnitClsCode='" + cls + "' where sTaskCode='" + task + "'");
			// Clears nUnitID 1 and every ID above 30000, then puts back a row with ID 1, so the
			// load starts from that fixed Unit state.
			Exec("delete from Unit where nUnitID > 30000 or nUnitID = 1");
			Exec("insert into Unit(nUnitID) values(1)");
			var units = new DataTable();
			// All columns are untyped strings, so flags such as bHaveData arrive as "0" or "1"
			// text.
			foreach (string c in "sUnitCode sUnitName sUnitNameForShort bIsCurUnit sTeleNumber sEmail sDistrictCode sTradeCode sAssistant bHaveData bIsStop".Split(' ')) units.Columns.Add(c);
			units.Rows.Add("0101", "丙公司", "丙", "0", "", "", "", "", "", "1", "0");
			using (var cn = new OleDbConnection(ApplicationConfiguration.ConnectString))
			{
				cn.Open();
				// LoadUnitInfo answers 1 for the loaded row; the last argument is passed as null
				// here.
				Assert.Equal(1, new DataPrepareCtrl().LoadUnitInfo(units.Rows[0], task, "2024N", cn, cn.CreateCommand(), null));
			}
			// With segments of two characters, 0101's parent in UnitClsAndUnit is 01.
			Assert.Equal("01", Scalar("select sParentCode from UnitClsAndUnit where sUnitClsCode='" + cls + "' and sUnitCode='0101'"));
		}

		[Fact]
		public void UploadedUnitIsLoadedIntoAnEmptyUnitTable()
		{
			string task = Setup(), cls = Code("C");
			// A single-segment rule "2", so unit 01 has no parent to find; the load must still
			// succeed when Unit is empty.
			new DanWeiFlow().Execute(1004, Data("txtBm", cls, "txtmch", "N" + cls, "txtgsh", "2", "txtbz", "", "sEnumBigClsCode", ""));
			Exec("update Task set sUnitClsCode='" + cls + "' where sTaskCode='" + task + "'");
			var units = new DataTable();
			foreach (string c in "sUnitCode sUnitName sUnitNameForShort bIsCurUnit sTeleNumber sEmail sDistrictCode sTradeCode sAssistant bHaveData bIsStop".Split(' ')) units.Columns.Add(c);
			units.Rows.Add("01", "丁公司", "丁", "0", "", "", "", "", "", "1", "0");
			using (var cn = new OleDbConnection(ApplicationConfiguration.ConnectString))
			{
				cn.Open();
				var cmd = cn.CreateCommand();
				// The delete and the load share this transaction, so LoadUnitInfo sees the emptied
				// table and Rollback restores it.
				cmd.Transaction = cn.BeginTransaction();
				cmd.CommandText = "delete from Unit";   // a new database's empty Unit table, rolled back below
				cmd.ExecuteNonQuery();
				Assert.Equal(1, new DataPrepareCtrl().LoadUnitInfo(units.Rows[0], task, "2024N", cn, cmd, null));
				cmd.Transaction.Rollback();
			}
		}

		[Fact]
		public void UploadedUnitAppendWritesANullValueAsNull()
		{
			string task = Setup(), cls = Code("C");
			var flow = new DanWeiFlow();
			flow.Execute(1004, Data("txtBm", cls, "txtmch", "N" + cls, "txtgsh", "2", "txtbz", "", "sEnumBigClsCode", ""));
			// Adds the column 资产 to the class's append table UA+cls, which the final Scalar reads;
			// Execute answers 1 here.
			Assert.Equal(1, flow.Execute(1009, Data("sUnitClsCode", cls, "txtmch", "资产", "txtlx", "0", "bmj", false, "mjlid", "")));
			Exec("update Task set sUnitClsCode='" + cls + "' where sTaskCode='" + task + "'");
			Exec("insert into UA" + cls + "(sUnitCode) values('01')");
			var append = new DataTable();
			append.Columns.Add("sUnitCode");
			append.Columns.Add("资产", typeof(decimal));
			// A DBNull in a decimal column must be stored as NULL, not as 0.
			append.Rows.Add("01", System.DBNull.Value);
			using (var cn = new OleDbConnection(ApplicationConfiguration.ConnectString))
			{
				cn.Open();
				new DataPrepareCtrl().LoadUnitAppendInfo(task, "01", cn.CreateCommand(), append);
			}
			Assert.Equal(System.DBNull.Value, Scalar("select 资产 from UA" + cls));
		}

		[Fact]
		public void UploadedUnitDataIsLoaded()
		{
			string task = Setup();
			var rows = new DataTable();
			// Each row names a column, a content type and a value. Type 1 with sDataChar "乙公司" in
			// column 2 is expected in DataChar's C2, and type 3 with sData "42.5" in column 3 in
			// DataNum's C3.
			foreach (string c in "sSampleCode sUnitCode nCol nContentType nRow nRowFloat nFloatLevel sDataChar sData sRoundData sBalanceData".Split(' ')) rows.Columns.Add(c);
			rows.Rows.Add("1", "02", "2", "1", "3", "0", "0", "乙公司", "", "", "");
			rows.Rows.Add("1", "02", "3", "3", "3", "0", "0", "", "42.5", "", "");
			var unit = new DataTable();
			// The unit's check and sign state, passed to LoadUnitsData as a DataView.
			foreach (string c in "sUnitCode nCheckSignBefore bIsCheckForceBefore sForceCauseBefore nCheckSignAfter bIsCheckForceAfter sForceCauseAfter nRoundSign nBalanceSign".Split(' ')) unit.Columns.Add(c);
			unit.Rows.Add("02", "0", "0", "", "0", "0", "", "0", "0");
			using (var cn = new OleDbConnection(ApplicationConfiguration.ConnectString))
			{
				cn.Open();
				Assert.Equal(1, new DataPrepareCtrl().LoadUnitsData(rows.Select(), task, "2024N", 0, "02", cn, cn.CreateCommand(), unit.DefaultView));
				// WriteUpDataList runs after the load on its own command and must add one
				// UpDataList row for the task.
				Assert.Equal(1, new DataPrepareCtrl().WriteUpDataList(task, "2024N", "02", cn, cn.CreateCommand()));
			}
			Assert.Equal("乙公司", Scalar("select C2 from DataChar" + task + "_1_0_2024 where sUnitCode='02'"));
			Assert.Equal(42.5, Scalar("select C3 from DataNum" + task + "_1_0_2024 where sUnitCode='02'"));
			// The product equals 1 only when both counts are exactly 1.
			Assert.Equal(1, Count("Status where sTaskCode='" + task + "' and sUnitCode='02' and bHaveData=1") * Count("UpDataList where sTaskCode='" + task + "'"));
			using (var cn = new OleDbConnection(ApplicationConfiguration.ConnectString))
			{
				cn.Open();
				// DoDeleteData for unit 02 must remove its data rows and also clear its bHaveData
				// flag in Status.
				Assert.Equal(1, new DataPrepareCtrl().DoDeleteData(task, "02", "2024N", 0, cn, cn.CreateCommand()));
			}
			Assert.Equal(new[] { 0, 0 }, new[] { Count("DataNum" + task + "_1_0_2024 where sUnitCode='02'"), Count("Status where sTaskCode='" + task + "' and bHaveData=1") });
		}

		[Fact]
		public void DeleteDataTakesTheUnitCodeAsAValue()
		{
			string task = Setup();
			// The SQL literal '0''3' stores the unit code 0'3, quote included.
			Exec("insert into DataNum" + task + "_1_0_2024(sPeriodID,sUnitCode,nRow,nRowFloat,nFloatLevel) values('2024N','0''3',3,0,0)");
			using (var cn = new OleDbConnection(ApplicationConfiguration.ConnectString))
			{
				cn.Open();
				// The raw code with its quote is passed, and the delete must still match that row
				// and answer 1.
				Assert.Equal(1, new DataPrepareCtrl().DoDeleteData(task, "0'3", "2024N", 0, cn, cn.CreateCommand()));
			}
			Assert.Equal(0, Count("DataNum" + task + "_1_0_2024 where sUnitCode='0''3'"));
		}
	}
}

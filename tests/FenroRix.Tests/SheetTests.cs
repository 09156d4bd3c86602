/*
 * Exercises SampleTableCtrl against the test database: each test builds its own sheet under a
 * fresh task code from Code, drives the controller, then checks the written tables with Scalar and
 * Count. AddSheet makes the 2024 level-0 base sheet most tests start from. InTx runs the
 * controller calls that need an open connection and transaction, and it commits only after the
 * whole job returns. Several tests chain steps, so a later assertion depends on the row numbers an
 * earlier step left behind.
 */
extern alias fx;
using System;
using System.Data;
using System.IO;
using System.Linq;
using Common.BaseService;
using FenroRix.NetReport.Task;
using Xunit;
using OleDbConnection = fx::System.Data.OleDb.OleDbConnection;
using OleDbTransaction = fx::System.Data.OleDb.OleDbTransaction;

namespace FenroRix.Tests
{
	/// <summary>Sheet templates, their cells and rows, formulas, sheet targets and levels (SampleTableCtrl).</summary>
	public class SheetTests : DbTest
	{
		/// <summary>
		/// Creates sheet sample (1 by default) of task for period 2024, level 0, as a base sheet
		/// with maxRow rows and 4 columns, named 表 plus the sample code. The controller must report
		/// 2, and the task code is returned so a test can write AddSheet(Code("T")) in one step.
		/// </summary>
		internal static string AddSheet(string task, string sample = "1", int maxRow = 5)
		{
			Assert.Equal(2, new SampleTableCtrl().ModifyPeriodTable(Data("sPeriodID", "2024", "sTaskCode", task, "sSampleCode", sample, "nSampleLevel", 0,
				"nSheetOrder", 1, "nMaxRow", maxRow, "nMaxCol", 4, "sSampleName", "表" + sample, "sSampleAlias", "A" + sample, "bIsBaseSample", true)));
			return task;
		}

		/// <summary>
		/// Opens its own connection, starts a transaction and hands both to job. Commit runs only
		/// when job returns, so an exception or failed assertion inside job leaves its changes
		/// uncommitted when the connection is disposed.
		/// </summary>
		static void InTx(Action<OleDbConnection, OleDbTransaction> job)
		{
			using (var cn = new OleDbConnection(ApplicationConfiguration.ConnectString))
			{
				cn.Open();
				OleDbTransaction tx = cn.BeginTransaction();
				job(cn, tx);
				tx.Commit();
			}
		}

		[Fact]
		public void SheetCellsRowsAndDelete()
		{
			string task = AddSheet(Code("T"));
			var ctrl = new SampleTableCtrl();
			Assert.Equal("表1", ctrl.QueryPeriodTable(task, "2024", 0, "1").Tables[0].Rows[0]["sSampleName"]);
			// Cells r2 and r3 go to rows 2 and 3 of column 1. The row insert then runs in the same
			// transaction, so it sees both cells.
			InTx((cn, tx) =>
			{
				foreach (int row in new[] { 2, 3 })
					Assert.Equal(1, ctrl.ModifyPeriodTableMode(cn, tx, Data("sPeriodID", "2024", "sTaskCode", task, "sSampleCode", "1", "nSampleLevel", 0,
						"nRow", row, "nCol", 1, "sContent", "r" + row, "sFontName", "宋体", "nFontSize", 9)));
				Assert.Equal(2, ctrl.AddRowForPeriodTable(cn, tx, "2024", task, "1", 0, 3, 2, "", "", ""));
			});
			// Inserting 2 rows at row 3 moves row 3 and everything below it down by 2: r3 goes
			// from row 3 to row 5, and nMaxRow grows from 5 to 7.
			Assert.Equal("r3", Scalar("select sContent from PeriodTableMode where sTaskCode='" + task + "' and nRow=5"));
			Assert.Equal(7, Scalar("select nMaxRow from PeriodTable where sTaskCode='" + task + "'"));
			// Deleting row 2 pulls the rows below it up by one, so r3 goes from row 5 to row 4.
			InTx((cn, tx) => ctrl.DelRowForPeriodTable(cn, tx, "2024", task, "1", 0, 2));
			Assert.Equal("r3", Scalar("select sContent from PeriodTableMode where sTaskCode='" + task + "' and nRow=4"));
			// Copies the level-0 sheet of 2024 into 2025, and the copy keeps the shifted row 4.
			ctrl.UpdatePeriodTable("2024", "2025", task, 0, 0);
			Assert.Equal("r3", Scalar("select sContent from PeriodTableMode where sTaskCode='" + task + "' and sPeriodID='2025' and nRow=4"));
			// Deleting the sheet reports 2 and leaves no 2024 row for this task in either
			// PeriodTable or PeriodTableMode.
			Assert.Equal(2, ctrl.DeletePeriodTable(Data("sPeriodID", "2024", "sTaskCode", task, "sSampleCode", "1", "nSampleLevel", 0)));
			Assert.Equal(0, Count("PeriodTable where sPeriodId='2024' and sTaskCode='" + task + "'") + Count("PeriodTableMode where sPeriodId='2024' and sTaskCode='" + task + "'"));
			// The first argument 7 becomes the sTaskCode '7' of the new SampleTable row, so the
			// name carries the task code to tell this run's row apart.
			Assert.Equal(0, ctrl.SaveSampleTableInfo(7, "B", "基础" + task, 0, 0, false, true, false, false, 0));
			Assert.Equal(1, Count("SampleTable where sTaskCode='7' and bIsBaseSample=1 and sSampleName='基础" + task + "'"));
		}

		[Fact]
		public void VtsStreamAndDocumentsAreStored()
		{
			// Two .DOC files with the prefixes [01] and [02] go into a temp folder named after the
			// task, but only unit 01 appears in units.
			string task = AddSheet(Code("T")), dir = Path.Combine(Path.GetTempPath(), task);
			Exec("insert into Task(sTaskCode,sTaskName,nTaskOrder) values('" + task + "','年报',1)");
			Directory.CreateDirectory(dir);
			File.WriteAllText(Path.Combine(dir, "[01]x(1).DOC"), "doc");
			File.WriteAllText(Path.Combine(dir, "[02]x.DOC"), "doc");
			var units = new DataTable();
			foreach (string c in "sUnitCode bHaveThisUnit bSameUnitName".Split(' ')) units.Columns.Add(c);
			units.Rows.Add("01", "1", "1");
			var ctrl = new SampleTableCtrl();
			InTx((cn, tx) =>
			{
				Assert.True(ctrl.SaveVtsToRecordset(task, "2024", 0, 1, 1, new byte[] { 1, 2, 3 }, cn, tx));
				ctrl.ModifyPeriodTableDoc(task, "2024", 0, dir, cn, tx, 0, units, "");
			});
			Assert.Equal(new byte[] { 1, 2, 3 }, Scalar("select oleVts from SampleTableVts where sTaskCode='" + task + "'"));
			// The document name is built from the task name 年报 and the sheet name 表1, not from the
			// file name, and only unit 01 gets a row.
			Assert.Equal("年报(表1)", Scalar("select sDocName from PeriodTableDoc where sTaskCode='" + task + "' and sUnitCode='01'"));
			Assert.Equal(1, Count("PeriodTableDoc where sTaskCode='" + task + "'"));
		}

		[Fact]
		public void RefreshMovesStoredDataToTheNewTemplate()
		{
			// All setup is plain SQL: target A of class cls, and base sheet 1 in both 2024 and
			// 2025. A sits at row 3, column 1 in 2024 but at row 5, column 2 in 2025.
			string task = Code("T"), cls = Code("K");
			Exec("insert into Task(sTaskCode,sTaskName,nTaskOrder,sTargetClsCode) values('" + task + "','" + task + "',1,'" + cls + "')");
			Exec("insert into Target(sTargetClsCode,sTargetCode,sTargetYear,bIsTarget,nDataType) values('" + cls + "','A','2024',1,0)");
			foreach (string p in new[] { "2024", "2025" }) Exec("insert into PeriodTable(sPeriodId,sTaskCode,sSampleCode,nSampleLevel,bIsBaseSample) values('" + p + "','" + task + "','1',0,1)");
			Exec("insert into TargetTable(sPeriodId,sTaskCode,sSampleCode,nSampleLevel,nRow,nCol,sTargetCode) values('2024','" + task + "','1',0,3,1,'A')");
			Exec("insert into TargetTable(sPeriodId,sTaskCode,sSampleCode,nSampleLevel,nRow,nCol,sTargetCode) values('2025','" + task + "','1',0,5,2,'A')");
			var ctrl = new SampleTableCtrl();
			// QueryTarget returns three tables, holding 1, 2 and 0 rows here.
			Assert.Equal(new[] { 1, 2, 0 }, ctrl.QueryTarget(task, "2024").Tables.Cast<DataTable>().Select(t => t.Rows.Count));
			// A is used in TargetTable, so it cannot be deleted; B is unused, so it can.
			Assert.Equal(new[] { false, true }, new[] { TargetCtrl.CanTargetBeDelete("A", cls, "2024"), TargetCtrl.CanTargetBeDelete("B", cls, "2024") });
			// Creates the table DataNum{task}_1_0_2024, named from the task, sample, level and
			// period, which the next insert fills with 7 in C1 of row 3.
			ctrl.ModifyDataTable(task, "0", "1", 3, "2024");
			Exec("insert into DataNum" + task + "_1_0_2024(sPeriodID,sUnitCode,nRow,nRowFloat,nFloatLevel,C1) values('2024','01',3,0,0,7)");
			Answer("OK");
			// Refreshes 2024 from the 2025 template. The value 7 follows target A from row 3,
			// column 1 to row 5, column 2, and the 2024 TargetTable row moves to row 5 as well.
			Assert.True(ctrl.UpdatePeriodTableStyleAndData("2025", "2024", task, 0, 1));
			Assert.Equal(7.0, Scalar("select C2 from DataNum" + task + "_1_0_2024 where sUnitCode='01' and nRow=5"));
			Assert.Equal(5, Scalar("select nRow from TargetTable where sPeriodId='2024' and sTaskCode='" + task + "'"));
		}

		[Fact]
		public void FormulasInsertQueryDelete()
		{
			string task = AddSheet(Code("T"));
			var ctrl = new SampleTableCtrl();
			// The remainder by 100000 lies between -99999 and 99999, so Math.Abs never overflows
			// and gives 0 to 99999. The other two formula tests add 100000 and 200000, which keeps
			// the three ids in separate ranges.
			int id = Math.Abs(task.GetHashCode() % 100000);
			InTx((cn, tx) => Assert.Equal(1, ctrl.InsertFormulas(Data("nFormulaID", id, "sPeriodID", "2024", "sTaskCode", task, "sSampleCode", "1",
				"nSampleLevel", 0, "nFormulaType", 1, "nRow", 3, "nCol", 2, "sFormula", "C3=C1+C2", "sFormulaSQL", "select C1+C2"), cn, tx)));
			DataTable t = ctrl.QueryFormulas(task, 0, "2024", new[] { 1, 2 }).Tables[0];
			Assert.Equal("C3=C1+C2", t.Rows[0]["sFormula"]);
			// A stored formula text maps to its sFormulaSQL, while an unknown text such as C9
			// comes back unchanged.
			Assert.Equal("select C1+C2", ctrl.GetDTCELLFormulaExplainSQL("C3=C1+C2", task));
			Assert.Equal("C9", ctrl.GetDTCELLFormulaExplainSQL("C9", task));
			// An empty list of formula types yields null, not an empty DataSet.
			Assert.Null(ctrl.QueryFormulas(task, 0, "2024", new int[0]));
			InTx((cn, tx) =>
			{
				// The text and then the SQL of the formula are changed in one transaction, and the
				// lookup below only matches the new text C3=C1*2.
				Assert.Equal(1, ctrl.ModifyFormulas(Data("nFormulaID", id, "sPeriodID", "2024", "sTaskCode", task, "sSampleCode", "1", "nSampleLevel", 0,
					"nFormulaType", 1, "nRow", 3, "nCol", 2, "sFormula", "C3=C1*2"), cn, tx));
				Assert.Equal(1, ctrl.UpdateFormulasSQL(cn, tx, id, "select C1*2", 4));
			});
			Assert.Equal("select C1*2", ctrl.GetDTCELLFormulaExplainSQL("C3=C1*2", task));
			ctrl.DeleteFormulas(id);
			Assert.Equal(0, Count("Formulas where nFormulaID=" + id));
		}

		[Fact]
		public void FormulasOfARowAreDeleted()
		{
			string task = AddSheet(Code("T"));
			var ctrl = new SampleTableCtrl();
			int id = Math.Abs(task.GetHashCode() % 100000) + 100000;
			InTx((cn, tx) => ctrl.InsertFormulas(Data("nFormulaID", id, "sPeriodID", "2024", "sTaskCode", task, "sSampleCode", "1",
				"nSampleLevel", 0, "nFormulaType", 1, "nRow", 3, "nCol", 2, "sFormula", "C3=C1+C2", "sFormulaSQL", ""), cn, tx));
			// Deleting by row 3 of sheet 1 in 2024 counts the one formula inserted there.
			Assert.Equal(1, ctrl.DeleteFormulaByRow("2024", task, "1", "表1", 0, 3, 2, "C"));
		}

		[Fact]
		public void StatFormulasOfOnePeriodLeaveItsBaseSheets()
		{
			string task = AddSheet(Code("T"));
			// Adds a 2025 row for the same sheet with bIsBaseSample 0, while the 2024 sheet from
			// AddSheet stays a base sheet.
			Exec("insert into PeriodTable(sPeriodId,sTaskCode,sSampleCode,nSampleLevel,bIsBaseSample) values('2025','" + task + "','1',0,0)");
			var ctrl = new SampleTableCtrl();
			int id = Math.Abs(task.GetHashCode() % 100000) + 200000;
			InTx((cn, tx) => ctrl.InsertFormulas(Data("nFormulaID", id, "sPeriodID", "2024", "sTaskCode", task, "sSampleCode", "1",
				"nSampleLevel", 0, "nFormulaType", 1, "nRow", 3, "nCol", 2, "sFormula", "C3=C1+C2", "sFormulaSQL", ""), cn, tx));
			// Deleting the statistic formulas of 2024 leaves the formula on the 2024 base sheet in
			// place.
			InTx((cn, tx) => ctrl.DeleteStatFormulasOfTask(task, 0, "2024", cn, tx));
			Assert.Equal(1, Count("Formulas where nFormulaID=" + id));
		}

		[Fact]
		public void RefreshWithoutSheetsClosesItsProgressWindow()
		{
			string task = Code("T");
			Answer("OK");
			Assert.True(new SampleTableCtrl().UpdatePeriodTableStyleAndData("2025", "2024", task, 0, 1));
			// There is no sheet for this new task code, yet after the call no WaitPorcess form
			// stays open.
			Assert.DoesNotContain(System.Windows.Forms.Application.OpenForms.Cast<System.Windows.Forms.Form>(), f => f is Common.Controls.WaitPorcess);
		}

		[Fact]
		public void GatheredSheetIsReadBackByTheSameNumber()
		{
			// Sets the sheet type, the two statistic sheets A and B, and an empty gather string,
			// so the result does not depend on earlier tests.
			GlobalVariable.nSampleTableType = 0;
			GlobalVariable.arStatTableInfo = new[] { new PeriodSampleTableInfo { sSampleCode = "A" }, new PeriodSampleTableInfo { sSampleCode = "B" } };
			GlobalVariable.sSheetGather = "";
			var ctrl = new SampleTableCtrl();
			ctrl.SetSheetGather(1);
			Assert.Equal(new[] { true, false }, new[] { ctrl.GetSheetGather(1), ctrl.GetSheetGather(2) });
		}

		[Fact]
		public void SheetTargetsAndLevels()
		{
			string task = AddSheet(Code("T"));
			var ctrl = new SampleTableCtrl();
			// One cell at row 3, column 2 with target A01 and 2 decimals; the same hashtable
			// serves modify and delete.
			var cell = Data("sPeriodID", "2024", "sTaskCode", task, "sSampleCode", "1", "nSampleLevel", 0, "nRow", 3, "nCol", 2, "sTargetCode", "A01", "nDecimalNum", 2);
			Assert.Equal(1, ctrl.ModifyTargetTable(cell));
			cell["nDecimalNum"] = 4;
			// A second modify of the same cell updates the existing row instead of adding one, so
			// nDecimalNum becomes 4.
			Assert.Equal(1, ctrl.ModifyTargetTable(cell));
			Assert.Equal(4, Scalar("select nDecimalNum from TargetTable where sTaskCode='" + task + "'"));
			Assert.Equal(1, ctrl.DeleteTargetTable(cell));
			Assert.Equal(0, Count("TargetTable where sTaskCode='" + task + "'"));
			Assert.Equal(1, ctrl.ModifySampleAndDeptLevel(task, 1, 2));
			Assert.Equal(1, ctrl.ModifyLevelName(task, 1, "县级"));
			Assert.Equal("县级", ctrl.QueryLevelName(task).Tables[0].Rows[0]["sLevelName"]);
			// Copying the 2024 level-0 sheet to level 1 gives exactly one PeriodTable row at that
			// level.
			ctrl.CopySampleTableToLowLevel("2024", "2024", task, 0, 1, 1);
			Assert.Equal(1, Count("PeriodTable where sTaskCode='" + task + "' and nSampleLevel=1"));
			Assert.Equal(1, ctrl.ModifyTargetGrade(Data("nTargetGradeID", 5, "sPeriodID", "2024", "sTaskCode", task, "nSampleLevel", 0, "sFormulaLeft", "C1", "sFormulaRight", ">0")));
			Assert.Equal("C1", ctrl.QueryTargetGrade(0, "2024", task).Tables[0].Rows[0]["sFormulaLeft"]);
			Assert.Equal(1, ctrl.DeleteTargetGrade(5, "2024", task, 0));
		}
	}
}

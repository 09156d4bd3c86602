/*
 * Drives TaskAdminFlow.Execute with an operation number and a field set built by Data, then checks
 * the return code and the rows left in Task, PeriodTable, Formulas, TargetTable and sysobjects.
 * Going by the asserts, 1001 adds a task, 1002 deletes it, 1003 modifies it, and 1004 and 1005
 * stop and restart it. Every operation answers 0 on success and another number for each kind of
 * refusal. Each test starts with AddTask, which yields the new code.
 */
using FenroRix.NetReport.Task;
using Xunit;

namespace FenroRix.Tests
{
	public class TaskTests : DbTest
	{
		/// <summary>
		/// Sends every field an add needs and returns the code only when Execute answers 0;
		/// otherwise it returns null.
		/// </summary>
		static string AddTask(string code, string name = null) =>
			new TaskAdminFlow().Execute(1001, Data("sTaskCode", code, "sTaskName", name ?? "N" + code, "sDescription", "d", "sDeployUnitName", "o", "bIsCheckUp", false,
				"sUnitClsCode", "U", "sTargetClsCode", "", "sEnumBigClsCode", "", "bIsGradeBaseTable", false, "bIsGradeStatTable", false, "nBegin", 1, "nEnd", 2,
				"sTaskPeriodType", "Y")) == 0 ? code : null;

		[Fact]
		public void AddRefusesDuplicateCodeAndName()
		{
			string code = AddTask(Code("T"));
			Assert.Equal(1, Count("Task where sTaskCode='" + code + "' and bIsStop=0"));
			var flow = new TaskAdminFlow();
			// Same code under another name is refused with 1; a new code reusing the taken name is
			// refused with 2 on the next line.
			Assert.Equal(1, flow.Execute(1001, Data("sTaskCode", code, "sTaskName", "other")));
			Assert.Equal(2, flow.Execute(1001, Data("sTaskCode", Code("T"), "sTaskName", "N" + code)));
		}

		[Theory]
		[InlineData(0, 0, 2)]
		[InlineData(1, 0, 1)]
		[InlineData(1, 1, 1)]
		public void ModifyPurgesLowerLevelsWhenGradesChange(int changeGrade, int changeTarget, int sheetsLeft)
		{
			string code = AddTask(Code("T"));
			Exec("insert into PeriodTable(sTaskCode,sSampleCode,nSampleLevel) values('" + code + "','S',0)");
			Exec("insert into PeriodTable(sTaskCode,sSampleCode,nSampleLevel) values('" + code + "','S',1)");
			Assert.Equal(0, new TaskAdminFlow().Execute(1003, Data("sTaskCode", code, "sTaskName", "M" + code, "sDescription", "", "sDeployUnitName", "",
				"bIsCheckUp", true, "changeGrade", changeGrade, "changeTarget", changeTarget, "bIsGradeBaseTable", false, "bIsGradeStatTable", false, "sCheckCode", "K1")));
			// The modify must also store the new name and sCheckCode K1, read back here joined by
			// a space.
			Assert.Equal("M" + code + " K1", Scalar("select sTaskName from Task where sTaskCode='" + code + "'") + " " + Scalar("select sCheckCode from Task where sTaskCode='" + code + "'"));
			Assert.Equal(sheetsLeft, Count("PeriodTable where sTaskCode='" + code + "'"));
		}

		[Fact]
		public void StopAndRestartAnswerSixWhenAlreadyDone()
		{
			string code = AddTask(Code("T"));
			var d = Data("sTaskCode", code);
			Assert.Equal(0, new TaskAdminFlow().Execute(1004, d));
			// A second stop answers 6 instead of 0, and so does a second restart after a
			// successful one.
			Assert.Equal(6, new TaskAdminFlow().Execute(1004, d));
			Assert.Equal(0, new TaskAdminFlow().Execute(1005, d));
			Assert.Equal(6, new TaskAdminFlow().Execute(1005, d));
		}

		[Fact]
		public void OrderIsSavedAndUsedTargetsCounted()
		{
			string code = AddTask(Code("T"));
			new TaskCtrl().SaveTaskOrder(code, 7);
			// GetSign runs the query and returns its value as an int, here the order 7 that
			// SaveTaskOrder stored.
			Assert.Equal(7, TaskCtrl.GetSign("select nTaskOrder from Task where sTaskCode='" + code + "'"));
			Exec("insert into TargetTable(sTaskCode,sTargetCode) values('" + code + "','A')");
			Assert.Equal(1, TaskCtrl.GetUsedTargetCount(code));
		}

		[Fact]
		public void DeleteCascadesAndDropsDataTables()
		{
			string code = AddTask(Code("T_"));
			// The code's hash serves as nFormulaID, so each task's Formulas row gets its own ID.
			Exec("insert into Formulas(nFormulaID,sTaskCode) values(" + code.GetHashCode() + ",'" + code + "')");
			Exec("create table DataNum" + code + "_1_0_2024 (sPeriodID varchar(10))");
			Assert.Equal(0, new TaskAdminFlow().Execute(1002, Data("sTaskCode", code)));
			Assert.Equal(0, Count("Task where sTaskCode='" + code + "'") + Count("Formulas where sTaskCode='" + code + "'"));
			Assert.Equal(0, Count("sysobjects where name='DataNum" + code + "_1_0_2024'"));
		}

		[Fact]
		public void DeleteKeepsTheDataTablesOfALongerCode()
		{
			string code = AddTask(Code("T"));
			// A table for code + "X" must survive deleting code, so the delete may not drop tables
			// whose name merely starts with the deleted code.
			Exec("create table DataNum" + code + "X_1_0_2024 (sPeriodID varchar(10))");
			Assert.Equal(0, new TaskAdminFlow().Execute(1002, Data("sTaskCode", code)));
			Assert.Equal(1, Count("sysobjects where name='DataNum" + code + "X_1_0_2024'"));
		}

		[Theory]
		[InlineData("Cancel", 8)]
		[InlineData("OK", 0)]
		public void DeleteOfReleasedTaskAsksTheUser(string answer, int result)
		{
			string code = AddTask(Code("T"));
			Exec("update Task set bIsRelease=1 where sTaskCode='" + code + "'");
			// Sets the reply to the confirmation that deleting a released task raises: Cancel
			// leaves the task and answers 8, and OK deletes it and answers 0.
			Answer(answer);
			Assert.Equal(result, new TaskAdminFlow().Execute(1002, Data("sTaskCode", code)));
		}
	}
}

/*
 * Covers SampleTableCtrl's per-task data tables and master-data writers, SampleTableFlow's
 * row-float query, DataPrepareCtrl's code-rule parsing, the refused server calls and the stored
 * code lengths. Multi-write tests open an OleDb connection and transaction from the aliased
 * assembly and pass both into the controller. They commit before checking the system tables.
 */
extern alias fx;
using System;
using System.Data;
using Common.BaseService;
using FenroRix.NetReport.Task;
using Xunit;
using OleDbConnection = fx::System.Data.OleDb.OleDbConnection;
using OleDbTransaction = fx::System.Data.OleDb.OleDbTransaction;

namespace FenroRix.Tests
{
	/// <summary>Data tables, master-data writers of the imports, row-float sheet query and the code rules.</summary>
	public class DataTests : DbTest
	{
		[Fact]
		public void DataTablesCreateGrowAndTakeTheYear()
		{
			string task = Code("T");
			var ctrl = new SampleTableCtrl();
			// The table exists only for key "0", so asking with "1" finds none; a second call with
			// 5 instead of 3 widens the same table to ten columns.
			ctrl.ModifyDataTable(task, "0", "1", 3, "2024");
			Assert.True(ctrl.ExistDataTable(task, "0", "2024"));
			Assert.False(ctrl.ExistDataTable(task, "1", "2024"));
			ctrl.ModifyDataTable(task, "0", "1", 5, "2024");
			Assert.Equal(10, Count("syscolumns where id=object_id('DataChar" + task + "_1_0_2024')"));
			Exec("create table DataNum" + task + "_2_0 (sPeriodID varchar(10))");
			Assert.True(ctrl.ExistDataTable(task, "0"));
			// AlterDataTableName reads this static year, so it is set first; the _2_0 table gets
			// 2025 appended to its name.
			GlobalVariable.sCurrentTargetYear = 2025;
			using (var cn = new OleDbConnection(ApplicationConfiguration.ConnectString))
			{
				cn.Open();
				OleDbTransaction tx = cn.BeginTransaction();
				ctrl.AlterDataTableName(task, "0", "2", cn, tx);
				tx.Commit();
			}
			Assert.Equal(1, Count("sysobjects where name='DataNum" + task + "_2_0_2025'"));
		}

		[Fact]
		public void DataTableRenameRunsAgainAfterARollbackOnTheSameConnection()
		{
			string task = Code("T");
			Exec("create table DataNum" + task + "_2_0 (sPeriodID varchar(10))");
			GlobalVariable.sCurrentTargetYear = 2025;
			var ctrl = new SampleTableCtrl();
			using (var cn = new OleDbConnection(ApplicationConfiguration.ConnectString))
			{
				cn.Open();
				OleDbTransaction tx = cn.BeginTransaction();
				ctrl.AlterDataTableName(task, "0", "2", cn, tx);
				// The rename is rolled back and repeated in a new transaction on the same
				// connection, after which exactly one renamed table must exist.
				tx.Rollback();
				tx = cn.BeginTransaction();
				ctrl.AlterDataTableName(task, "0", "2", cn, tx);
				tx.Commit();
			}
			Assert.Equal(1, Count("sysobjects where name='DataNum" + task + "_2_0_2025'"));
		}

		[Fact]
		public void MasterDataWritersAddThenModify()
		{
			string c = Code("M");
			var ctrl = new SampleTableCtrl();
			using (var cn = new OleDbConnection(ApplicationConfiguration.ConnectString))
			{
				cn.Open();
				OleDbTransaction tx = cn.BeginTransaction();
				// Each writer runs once per name on the same code, so the second call modifies the
				// first row and the name read back is the second one.
				foreach (string name in new[] { "甲", "乙" })
				{
					ctrl.ModifyTrade(c, 0, "", name, "", 0, cn, tx);
					ctrl.ModifyUnitCls(c, name, "2,2", "", 0, cn, tx, "");
					ctrl.ModifyEnumCls(Data("sEnumBigClsCode", c, "sEnumClsCode", "01", "sEnumClsValue", name), cn, tx);
				}
				ctrl.AddUnitClsAppend(Data("sUnitClsCode", c, "sUnitFields", "\t资产\t地址", "sUnitFieldTypes", "\tN1\tS2,0,,"), cn, tx);
				tx.Commit();
			}
			// With two field rows and both columns present, 2*2/2 gives 2; the product below
			// equals 1 only when each count is 1.
			Assert.Equal(2, Count("UnitFieldStruct where sUnitClsCode='" + c + "'") * Count("syscolumns where id=object_id('UA" + c + "') and name in ('资产','地址')") / 2);
			Assert.Equal("乙", Scalar("select sTradeName from Trade where sTradeCode='" + c + "'"));
			Assert.Equal("乙", Scalar("select sUnitClsName from UnitCls where sUnitClsCode='" + c + "'"));
			Assert.Equal(1, Count("EnumCls where sEnumBigClsCode='" + c + "'") * Count("sysobjects where name='EA" + c + "_01'"));
		}

		[Fact]
		public void RowFloatSheetQueryOfSampleTableFlow()
		{
			string task = Code("T");
			SheetTests.AddSheet(task, "77", 12);
			Exec("update PeriodTable set nSampleType=1 where sTaskCode='" + task + "'");
			Assert.Equal(0, new SampleTableFlow().Execute(1003, Data("nPeriodID", 2024, "nSampleID", 77)));
			Assert.Equal(12, GlobalVariable.queryDS.Tables[0].Rows[0]["nMaxRow"]);
		}

		[Theory]
		[InlineData("2,2,2", "01", "", 0)]
		[InlineData("2,2,2", "0102", "01", 1)]
		[InlineData("2,3,1", "013451", "01345", 2)]
		public void UnitCodeRuleGivesParentAndLevel(string rule, string code, string parent, int level)
		{
			string p; int n;
			new DataPrepareCtrl().GetUnitInfoFromUnitClsCodeRule(rule, code, out p, out n);
			Assert.Equal(parent, p);
			Assert.Equal(level, n);
		}

		[Fact]
		public void ServerAdministrationIsRefused()
		{
			var ctrl = new SampleTableCtrl();
			Assert.Contains("permission denied", Assert.ThrowsAny<Exception>(() => ctrl.BackupSQLServerDB("NetReport", "/tmp/n.bak")).Message);
			Assert.Contains("permission was denied", Assert.ThrowsAny<Exception>(() => ctrl.QueryRemoteFixedDrives()).Message);
		}

		[Fact]
		public void CodeLengthsComeFromTheDatabase()
		{
			Assert.Equal(50, new DanWeiFlow().Execute(1003, Data()));
			Assert.Equal(50, new EnumFlow().Execute(1001, Data()));
			Assert.Equal(160, Convert.ToInt32(new EnumCtrl().GetEnumLength().Rows[0]["sEnumValue"]));
		}
	}
}

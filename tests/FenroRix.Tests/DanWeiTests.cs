/*
 * Exercises DanWeiFlow operation numbers and DanWeiCtrl queries for unit classes, units and their
 * extra fields. Each test first creates a new class through AddClass with code rule 2,2. It then
 * passes Hashtables of form values to Execute and asserts the returned status, or reads rows back
 * with Count and Scalar. Later steps rely on earlier ones, since units are added before being
 * checked, stopped or deleted.
 */
using System;
using System.Collections;
using FenroRix.NetReport.Task;
using Xunit;

namespace FenroRix.Tests
{
	public class DanWeiTests : DbTest
	{
		static string AddClass()
		{
			string cls = Code("C");
			Assert.Equal(1, new DanWeiFlow().Execute(1004, Data("txtBm", cls, "txtmch", "N" + cls, "txtgsh", "2,2", "txtbz", "", "sEnumBigClsCode", "")));
			return cls;
		}

		/// <summary>
		/// Top units are built with parent "-1" and level 0, their children with parent "01" and
		/// level 1.
		/// </summary>
		static Hashtable Unit(string cls, string code, string name, string parent, int level) => Data("sUnitName", name, "dh", "", "email", "", "districtid", "",
			"tradeid", "", "zjf", "", "sUnitClsCode", cls, "sUnitCode", code, "sParentCode", parent, "nLevel", level, "bUploadAfterForceCheck", 0, "sUnitNameForShort", name);

		[Fact]
		public void UnitClassJustifyAddDelete()
		{
			string cls = AddClass();
			var flow = new DanWeiFlow();
			// Operation 1002 returns -1 for a code already in use, -2 for a name already in use
			// and 1 when both are new.
			Assert.Equal(-1, flow.Execute(1002, Data("txtmch", "x", "txtBm", cls)));
			Assert.Equal(-2, flow.Execute(1002, Data("txtmch", "N" + cls, "txtBm", "new")));
			Assert.Equal(1, flow.Execute(1002, Data("txtmch", "x", "txtBm", "new")));
			Assert.Equal(0, flow.Execute(1007, Data("sUnitClsCode", cls)));
			flow.Execute(1005, Data("sUnitClsCode", cls));
			Assert.Equal(0, Count("UnitCls where sUnitClsCode='" + cls + "'"));
		}

		[Fact]
		public void UnitsGetNextCodesAndCheckNames()
		{
			string cls = AddClass();
			var ctrl = new DanWeiCtrl();
			Exec("delete from Unit where nUnitID <> 0");
			// The next code is the lowest free two-digit code below the given parent: "01" with
			// none, "02" once 01 exists, and "01" under 01 before 0101 is added.
			Assert.Equal("01", ctrl.GetCurrentJcCode(cls, "-1"));
			Assert.Equal(1, new DanWeiFlow().Execute(1011, Unit(cls, "01", "A" + cls, "-1", 0)));
			Assert.Equal("02", ctrl.GetCurrentJcCode(cls, "-1"));
			Assert.Equal("01", ctrl.GetCurrentJcCode(cls, "01"));
			Assert.Equal(1, new DanWeiFlow().Execute(1011, Unit(cls, "0101", "B" + cls, "01", 1)));
			Assert.Equal(-3, new DanWeiFlow().Execute(1010, Data("txtmch", "A" + cls, "txtBm", "02", "sUnitClsCode", cls, "sParentCode", "-1", "sUnitNameForShort", "z")));
			Assert.Equal(-2, new DanWeiFlow().Execute(1010, Data("txtmch", "Z", "txtBm", "01", "sUnitClsCode", cls, "sParentCode", "-1", "sUnitNameForShort", "z")));
			Assert.Equal(1, new DanWeiFlow().Execute(1010, Data("txtmch", "Z", "txtBm", "02", "sUnitClsCode", cls, "sParentCode", "-1", "sUnitNameForShort", "z")));
			// With name and short name both equal to unit A, operations 1018 and 1019 give -3 and
			// 0. A new name gives -4 and -1, and a new short name as well gives 1 and 1. Switching
			// the code to the taken 01 makes 1018 give 0.
			var f = Data("txtBm", "02", "sUnitClsCode", cls, "sUnitName", "A" + cls, "sParentCode", "-1", "sUnitNameForShort", "A" + cls, "nUnitID", 0);
			Assert.Equal(-3, new DanWeiFlow().Execute(1018, f));
			Assert.Equal(0, new DanWeiFlow().Execute(1019, f));
			f["sUnitName"] = "Z";
			Assert.Equal(-4, new DanWeiFlow().Execute(1018, f));
			Assert.Equal(-1, new DanWeiFlow().Execute(1019, f));
			f["sUnitNameForShort"] = "Z";
			Assert.Equal(1, new DanWeiFlow().Execute(1018, f));
			Assert.Equal(1, new DanWeiFlow().Execute(1019, f));
			f["txtBm"] = "01";
			Assert.Equal(0, new DanWeiFlow().Execute(1018, f));
		}

		[Fact]
		public void UnitClassModifyImportAndCodeRuleChange()
		{
			string cls = AddClass(), other = AddClass();
			var flow = new DanWeiFlow();
			// 1023 gives 1 when the name belongs to another class and 0 for the class's own name.
			Assert.Equal(1, flow.Execute(1023, Data("txtmch", "N" + other, "sUnitClsCode", cls)));
			Assert.Equal(0, flow.Execute(1023, Data("txtmch", "N" + cls, "sUnitClsCode", cls)));
			Assert.Equal(1, flow.Execute(1008, Data("nUnitClsID", cls)));
			Assert.Equal(0, flow.Execute(1022, Data("sUnitClsCode", cls)));
			int id = 20000 + Math.Abs(cls.GetHashCode() % 9999);
			var u = Unit(cls, "01", "A" + cls, "", 0);
			u["nUnitID"] = id;
			// 1016 gives 1 while the unit is absent, 1017 adds it, and 1016 then gives 0;
			// afterwards 1006 returns that unit's ID and 1008 gives 0 for the class.
			Assert.Equal(1, flow.Execute(1016, u));
			Assert.Equal(1, flow.Execute(1017, u));
			Assert.Equal(0, flow.Execute(1016, u));
			Assert.Equal(id, flow.Execute(1006, Data("sUnitClsCode", cls)));
			Assert.Equal(0, flow.Execute(1008, Data("nUnitClsID", cls)));
			Exec("update UnitClsAndUnit set sUnitCode='0101' where nUnitID=" + id);
			var ctrl = new DanWeiCtrl();
			ctrl.UpdateDanWeiDaLei2("N" + cls, "2,2", "", cls, "");
			// With the code changed to 0101 under rule 2,2, AlterCodeFormat recomputes the row:
			// the first two digits give parent 01 and the second segment gives level 1.
			ctrl.AlterCodeFormat(cls);
			Assert.Equal("01", Scalar("select sParentCode from UnitClsAndUnit where nUnitID=" + id));
			Assert.Equal(1, Scalar("select nLevel from UnitClsAndUnit where nUnitID=" + id));
		}

		[Fact]
		public void UnitUpdateStopAndDelete()
		{
			string cls = AddClass();
			new DanWeiFlow().Execute(1011, Unit(cls, "01", "A" + cls, "-1", 0));
			new DanWeiFlow().Execute(1011, Unit(cls, "0101", "B" + cls, "01", 1));
			int id = new DanWeiCtrl().GetUnitId(cls, "01");
			var u = Unit(cls, "01", "U" + cls, "-1", 0);
			u["nUnitID"] = id;
			Assert.Equal(1, new DanWeiFlow().Execute(1015, u));
			Assert.Equal("U" + cls, new DanWeiCtrl().GetUnitName("01", cls));
			Assert.Equal(1, new DanWeiFlow().Execute(1020, Data("nUnitID", id, "sUnitClsCode", cls)));
			Assert.Equal(1, Count("UnitClsAndUnit where nUnitID=" + id + " and bIsStop=1"));
			// Unit 01 still has a child, so its delete returns 0; the leaf 0101 deletes with 1 and
			// its Unit row is gone.
			Assert.Equal(0, new DanWeiFlow().Execute(1021, Data("nUnitID", id, "sUnitClsCode", cls, "sUnitCode", "01")));
			int child = new DanWeiCtrl().GetUnitId(cls, "0101");
			Assert.Equal(1, new DanWeiFlow().Execute(1021, Data("nUnitID", child, "sUnitClsCode", cls, "sUnitCode", "0101")));
			Assert.Equal(0, Count("Unit where nUnitID=" + child));
		}

		[Fact]
		public void ExtraFieldsAddRenameDrop()
		{
			string cls = AddClass();
			var flow = new DanWeiFlow();
			Assert.Equal(1, flow.Execute(1009, Data("sUnitClsCode", cls, "txtmch", "资产", "txtlx", "0", "bmj", false, "mjlid", "")));
			// 1012 gives 0 while a field of that name exists and 1 once it is dropped; renaming
			// through 1013 keeps the stored 12.5 under the new name.
			Assert.Equal(0, flow.Execute(1012, Data("mch", "资产", "sUnitClsCode", cls)));
			Exec("insert into UA" + cls + "(sUnitCode,资产) values('01',12.5)");
			Assert.Equal(1, flow.Execute(1013, Data("sUnitClsCode", cls, "txtmch", "净资产", "txtlx", "0", "bmj", false, "mjlid", "", "oldmch", "资产")));
			Assert.Equal(12.5m, Scalar("select 净资产 from UA" + cls));
			Assert.Equal(1, flow.Execute(1014, Data("sUnitClsCode", cls, "mch", "净资产")));
			Assert.Equal(1, flow.Execute(1012, Data("mch", "净资产", "sUnitClsCode", cls)));
		}
	}
}

/*
 * Drives the enum maintenance flow through EnumFlow.Execute, which takes a numeric operation code
 * and a field map built by Data and returns an int result that each test pins down. EnumCtrl
 * supplies the direct reads and deletes, and Count and Scalar query the tables afterwards to
 * confirm what changed. Each test first creates its own big class through AddBig, with codes taken
 * from Code, and then adds classes and items under it.
 */
using FenroRix.NetReport.Task;
using Xunit;

namespace FenroRix.Tests
{
	public class EnumTests : DbTest
	{
		/// <summary>
		/// Creates a big class named "N" plus its code through operation 1010, checks that it
		/// returns 1, and returns the code for the test to use.
		/// </summary>
		static string AddBig()
		{
			string big = Code("B");
			Assert.Equal(1, new EnumFlow().Execute(1010, Data("sName", "N" + big, "Bm", big)));
			return big;
		}

		[Fact]
		public void BigClassAddModifyJustifyDelete()
		{
			string big = AddBig(), code = Code("B");
			var flow = new EnumFlow();
			// Reusing an existing name under a new code gives 0.
			Assert.Equal(0, flow.Execute(1010, Data("sName", "N" + big, "Bm", code)));
			Assert.Equal(1, flow.Execute(1011, Data("sName", "M" + big, "sCode", code, "sEnumBigClsCode", big)));
			Assert.Equal("M" + big, Scalar("select sName from EnumBigCls where sEnumBigClsCode='" + code + "'"));
			Assert.Equal(1, flow.Execute(1003, Data("txtmch", "c", "txtgsh", "", "txtshm", "", "nEnumBigClsID", code, "sEnumClsCode", "01")));
			// Operation 1016 gives 0 while the big class still holds class 01, and 1 once
			// operation 1005 has run on that class.
			Assert.Equal(0, flow.Execute(1016, Data("sEnumBigClsCode", code)));
			flow.Execute(1005, Data("sEnumClsCode", "01", "nEnumBigClsID", code));
			Assert.Equal(1, flow.Execute(1016, Data("sEnumBigClsCode", code)));
			Assert.Equal(1, flow.Execute(1012, Data("sEnumBigClsCode", code)));
			// After operation 1012 no row with that code remains.
			Assert.Equal(0, Count("EnumBigCls where sEnumBigClsCode='" + code + "'"));
		}

		[Fact]
		public void ClassAddCreatesExtraTableAndIsKeptWhileItHasItems()
		{
			string big = AddBig();
			var flow = new EnumFlow();
			Assert.Equal(1, flow.Execute(1002, Data("txtmch", "性别", "nEnumBigClsID", big, "sEnumClsCode", "01")));
			Assert.Equal(1, flow.Execute(1003, Data("txtmch", "性别", "txtgsh", "1", "txtshm", "", "nEnumBigClsID", big, "sEnumClsCode", "01")));
			// After class 01 exists, operation 1002 gives -1 for the same code, and 0 for the same
			// name under a new code.
			Assert.Equal(-1, flow.Execute(1002, Data("txtmch", "x", "nEnumBigClsID", big, "sEnumClsCode", "01")));
			Assert.Equal(0, flow.Execute(1002, Data("txtmch", "性别", "nEnumBigClsID", big, "sEnumClsCode", "02")));
			// Looks up the SQL Server catalog for a table named EA, the big class code and _01,
			// which the class add must have created.
			Assert.Equal(1, Count("sysobjects where name='EA" + big + "_01'"));
			Assert.Equal(1, flow.Execute(1007, Data("sEnumCode", "1", "nEnumClsID", "01", "sEnumValue", "男", "nParentID", "-1", "nLevel", 0, "sEnumDispValue", "男", "sEnumBigClsCode", big)));
			// While the class still has an item, operation 1004 gives 0.
			Assert.Equal(0, flow.Execute(1004, Data("sEnumClsCode", "01", "nEnumBigClsID", big)));
			var check = Data("txtmch", "性别", "nEnumClsID", "01", "nEnumBigClsID", big, "nEnumBigClsIDNew", "X", "sEnumClsCodeNew", "01");
			// A target big class that does not exist gives 2; pointing back at the class's own big
			// class gives 1.
			Assert.Equal(2, flow.Execute(1014, check));
			check["nEnumBigClsIDNew"] = big;
			Assert.Equal(1, flow.Execute(1014, check));
			Assert.Equal(1, flow.Execute(1013, Data("sEnumClsValue", "性别2", "sDescription", "", "nEnumBigClsID", big, "nEnumClsID", "01", "nEnumBigClsIDNew", big, "sGsh", "1", "sEnumClsCodeNew", "01")));
			Assert.Equal("性别2", new EnumCtrl().GetEnumClsName("01", big));
		}

		[Fact]
		public void MovingAClassOntoTheSameCodeInAnotherBigClassClashes()
		{
			string big = AddBig(), other = AddBig();
			var flow = new EnumFlow();
			Assert.Equal(1, flow.Execute(1003, Data("txtmch", "a", "txtgsh", "", "txtshm", "", "nEnumBigClsID", big, "sEnumClsCode", "01")));
			Assert.Equal(1, flow.Execute(1003, Data("txtmch", "b", "txtgsh", "", "txtshm", "", "nEnumBigClsID", other, "sEnumClsCode", "01")));
			// Moving class 01 onto a big class that already has a class 01 gives 3.
			Assert.Equal(3, flow.Execute(1014, Data("txtmch", "a", "nEnumClsID", "01", "nEnumBigClsID", big, "nEnumBigClsIDNew", other, "sEnumClsCodeNew", "01")));
		}

		[Fact]
		public void AllValuesOfAClassAreDeleted()
		{
			string big = AddBig();
			var flow = new EnumFlow();
			flow.Execute(1003, Data("txtmch", "c", "txtgsh", "", "txtshm", "", "nEnumBigClsID", big, "sEnumClsCode", "01"));
			flow.Execute(1007, Data("sEnumCode", "1", "nEnumClsID", "01", "sEnumValue", "A", "nParentID", "-1", "nLevel", 0, "sEnumDispValue", "A", "sEnumBigClsCode", big));
			new EnumCtrl().DeleteEnumAll("01", big);
			Assert.Equal(0, Count("Enum where sEnumBigClsCode='" + big + "'"));
		}

		[Fact]
		public void ItemsJustifyInsertUpdateAndNextCode()
		{
			string big = AddBig();
			var flow = new EnumFlow();
			flow.Execute(1003, Data("txtmch", "c", "txtgsh", "", "txtshm", "", "nEnumBigClsID", big, "sEnumClsCode", "01"));
			var ctrl = new EnumCtrl();
			// The first code under parent -1 is 001; once 001 exists, the next one is 002.
			Assert.Equal("001", ctrl.GetCurrentEnumJcCode(big, "01", "-1"));
			var item = Data("sEnumCode", "001", "nEnumClsID", "01", "sEnumValue", "A", "nParentID", "-1", "nLevel", 0, "sEnumDispValue", "A", "sEnumBigClsCode", big);
			var check = Data("sEnumCode", "001", "sEnumValue", "A", "nParentID", "01", "sEnumBigClsCode", big, "sParentEnumCode", "");
			Assert.Equal(1, flow.Execute(1006, check));
			Assert.Equal(1, flow.Execute(1007, item));
			// After the item is inserted, the same code gives -1; a new code with the already used
			// value A gives -2.
			Assert.Equal(-1, flow.Execute(1006, check));
			check["sEnumCode"] = "002";
			Assert.Equal(-2, flow.Execute(1006, check));
			Assert.Equal("002", ctrl.GetCurrentEnumJcCode(big, "01", "-1"));
			Assert.Equal(1, flow.Execute(1008, Data("sEnumCode", "001", "sEnumValue", "B", "sEnumDispValue", "B", "sEnumClsCode", "01", "sEnumBigClsCode", big)));
			// Operation 1015 gives 0 for code 002 with value B.
			Assert.Equal(0, flow.Execute(1015, Data("sEnumCode", "002", "sEnumValue", "B", "nParentID", "01", "sEnumBigClsCode", big)));
		}
	}
}

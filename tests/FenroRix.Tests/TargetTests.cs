/*
 * Drives TargetAdminFlow.Execute with numeric operation codes and Hashtable arguments, then checks
 * its return codes and the Target, TargetCls and TA plus class-code tables. AddClass makes a fresh
 * class under a unique code, so each test works in a class of its own. Target builds the arguments
 * for one 2024 target. Tree operations take TreeNode objects whose Tag holds a target code.
 */
using System.Collections;
using System.Data;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using AxTTF160;
using FenroRix.NetReport.Task;
using Xunit;

namespace FenroRix.Tests
{
	/// <summary>TargetAdminFlow: target classes, their extra fields, targets, paste, export and import.</summary>
	public class TargetTests : DbTest
	{
		/// <summary>
		/// Operation 1001 adds a class named N plus its code and must return 0 for a new one; the
		/// code is returned for later calls.
		/// </summary>
		static string AddClass()
		{
			string cls = Code("K");
			Assert.Equal(0, new TargetAdminFlow().Execute(1001, Data("sTargetClsCode", cls, "sTargetClsName", "N" + cls, "sEnumBigClsCode", "")));
			return cls;
		}

		/// <summary>
		/// Arguments for one target of year 2024. Parent "-1" marks a top-level target, and every
		/// other flag, type and text starts at 0 or empty except bIsTarget.
		/// </summary>
		static Hashtable Target(string cls, string code, string name, string parent) => Data("sTargetClsCode", cls, "sTargetYear", "2024", "sTargetCode", code,
			"sTargetName", name, "sParentCode", parent, "bIsTarget", 1, "sTargetRemark", "", "nDataType", 0, "bIsEnum", 0, "sAssistant", "");

		[Fact]
		public void ClassesAndExtraFields()
		{
			string cls = AddClass();
			var flow = new TargetAdminFlow();
			// Adding again with the same code returns 1; adding with a new code but an existing
			// name returns 2.
			Assert.Equal(1, flow.Execute(1001, Data("sTargetClsCode", cls, "sTargetClsName", "x", "sEnumBigClsCode", "")));
			Assert.Equal(2, flow.Execute(1001, Data("sTargetClsCode", "x" + cls, "sTargetClsName", "N" + cls, "sEnumBigClsCode", "")));
			Assert.Equal(0, flow.Execute(1002, Data("sTargetClsCode", cls, "sTargetClsName", "M" + cls, "sEnumBigClsCode", "", "oldEnumBigClsCode", "")));
			Assert.Equal("M" + cls, Scalar("select sTargetClsName from TargetCls where sTargetClsCode='" + cls + "'"));
			// Adds the numeric extra field 单价, which 1006 renames to 价格. The target then added
			// with 价格 set to "3.5" stores 3.5 as a decimal in that column of TA plus the class
			// code.
			Assert.Equal(0, flow.Execute(1004, Data("sTargetClsCode", cls, "sFieldName", "单价", "sFieldType", "数值类型", "bIsEnum", false)));
			Assert.Equal(0, flow.Execute(1006, Data("sTargetClsCode", cls, "sOldFieldName", "单价", "sFieldName", "价格", "sFieldType", "数值类型", "bIsEnum", false)));
			var t = Target(cls, "01", "产值", "-1");
			t["价格"] = "3.5";
			Assert.Equal(0, flow.Execute(1007, t));
			Assert.Equal(3.5m, Scalar("select 价格 from TA" + cls));
			Assert.Equal(0, flow.Execute(1013, Data("sTargetClsCode", cls)));
			// Dropping the field leaves no TargetFieldStruct row, and 1003 then removes both the
			// class row and its TA table.
			Assert.Equal(0, flow.Execute(1005, Data("sTargetClsCode", cls, "sFieldName", "价格")));
			Assert.Equal(0, Count("TargetFieldStruct where sTargetClsCode='" + cls + "'"));
			Assert.Equal(0, flow.Execute(1003, Data("sTargetClsCode", cls)));
			Assert.Equal(0, Count("TargetCls where sTargetClsCode='" + cls + "'") + Count("sysobjects where name='TA" + cls + "'"));
		}

		[Fact]
		public void TargetsAddEditStopDelete()
		{
			string cls = AddClass();
			var flow = new TargetAdminFlow();
			// Operation 1007 returns 0 for a new target, 1 for a code that already exists, and 2
			// for a new code whose name 产值 is already in use.
			Assert.Equal(0, flow.Execute(1007, Target(cls, "01", "产值", "-1")));
			Assert.Equal(1, flow.Execute(1007, Target(cls, "01", "x", "-1")));
			Assert.Equal(2, flow.Execute(1007, Target(cls, "02", "产值", "-1")));
			// 0101 under parent 01 gets nLevel 1, one below the top-level 01.
			Assert.Equal(0, flow.Execute(1007, Target(cls, "0101", "工业产值", "01")));
			Assert.Equal(1, Scalar("select nLevel from Target where sTargetCode='0101' and sTargetClsCode='" + cls + "'"));
			var edit = Target(cls, "0101", "工业总产值", "01");
			// The edit finds its target through the Tag of SelectedNode.
			edit["SelectedNode"] = new TreeNode { Tag = "0101" };
			flow.Execute(1008, edit);
			Assert.Equal(0, flow.Execute(1014, edit));
			Exec("update Target set bIsSuper=1 where sTargetCode='0101' and sTargetClsCode='" + cls + "'");
			// The same 1014 call returned 0 before and returns 10 once bIsSuper is set on the
			// target.
			Assert.Equal(10, flow.Execute(1014, edit));
			// Operation 1015 leaves the target with bIsStop 1 and keeps the name set by the
			// earlier edit.
			Assert.Equal(0, flow.Execute(1015, edit));
			Assert.Equal(1, Count("Target where sTargetCode='0101' and sTargetClsCode='" + cls + "' and bIsStop=1"));
			Assert.Equal("工业总产值", Scalar("select sTargetName from Target where sTargetCode='0101' and sTargetClsCode='" + cls + "'"));
			var node = new TreeNode { Tag = "01" };
			node.Nodes.Add(new TreeNode { Tag = "0101" });
			// Deleting node 01 with its child 0101 removes both rows of the class.
			Assert.Equal(0, flow.Execute(1009, Data("SelectedNode", node, "sTargetClsCode", cls, "sTargetYear", "2024")));
			Assert.Equal(0, Count("Target where sTargetClsCode='" + cls + "'"));
		}

		[Fact]
		public void UnchangedTargetYearIsSeenAsUnchanged()
		{
			string cls = AddClass();
			Exec("insert into TargetStatus(sTargetClsCode,sTargetYear,nTargetStatus) values('" + cls + "','2024',0)");
			// TYearChanged is private, and its one caller (EditTargetYear) is private and called nowhere
			MethodInfo changed = typeof(TargetCtrl).GetMethod("TYearChanged", BindingFlags.NonPublic | BindingFlags.Instance);
			Assert.Equal(0, changed.Invoke(new TargetCtrl(), new object[] { cls, "2024", "2024" }));
		}

		[Fact]
		public void PasteCopiesChildrenAndWarnsAboutExistingOnes()
		{
			string cls = AddClass();
			var flow = new TargetAdminFlow();
			flow.Execute(1007, Target(cls, "01", "产值", "-1"));
			flow.Execute(1007, Target(cls, "0101", "工业产值", "01"));
			flow.Execute(1007, Target(cls, "02", "增加值", "-1"));
			var copy = new TreeNode { Tag = "01" };
			copy.Nodes.Add(new TreeNode { Tag = "0101" });
			// Copies 01 and its child 0101 onto 02, allowing codes of up to 10 characters, for
			// year 2024.
			var paste = Data("CopyNode", copy, "PasteNode", new TreeNode { Tag = "02" }, "maxCodeLength", 10, "sTargetClsCode", cls, "sTargetYears", "2024");
			Assert.Equal(0, flow.Execute(1012, paste));
			// The child 0101 arrives as 0201, with parent 02.
			Assert.Equal("02", Scalar("select sParentCode from Target where sTargetCode='0201' and sTargetClsCode='" + cls + "'"));
			Answer("OK");
			// Pasting the same nodes again with the prompt answered OK still returns 0 and adds no
			// second 0201 row.
			Assert.Equal(0, flow.Execute(1012, paste));
			Assert.Equal(1, Count("Target where sTargetCode='0201' and sTargetClsCode='" + cls + "'"));
		}

		[Fact]
		public void TargetNameWithAQuoteIsAdded()
		{
			string cls = AddClass();
			// A name containing an apostrophe is stored and read back unchanged.
			Assert.Equal(0, new TargetAdminFlow().Execute(1007, Target(cls, "01", "O'Neil", "-1")));
			Assert.Equal("O'Neil", Scalar("select sTargetName from Target where sTargetCode='01' and sTargetClsCode='" + cls + "'"));
		}

		[Fact]
		public void DataTypeChangeReachesGrandchildrenOfThisClassOnly()
		{
			// Both classes get the same codes 01, 0101 and 010101, so the test can show that the
			// change leaves the other class untouched.
			string cls = AddClass(), other = AddClass();
			var flow = new TargetAdminFlow();
			foreach (string c in new[] { cls, other })
			{
				flow.Execute(1007, Target(c, "01", "产值", "-1"));
				flow.Execute(1007, Target(c, "0101", "工业产值", "01"));
				flow.Execute(1007, Target(c, "010101", "轻工业产值", "0101"));
			}
			var node = new TreeNode { Tag = "01" };
			node.Nodes.Add(new TreeNode { Tag = "0101" });
			node.Nodes[0].Nodes.Add(new TreeNode { Tag = "010101" });
			var edit = Target(cls, "01", "产值", "-1");
			edit["nDataType"] = 1;
			edit["SelectedNode"] = node;
			// Setting nDataType 1 on 01, with a node tree reaching the grandchild, changes all
			// three rows of cls and none of other, and the tree keeps its one grandchild.
			Assert.Equal(0, flow.Execute(1008, edit));
			Assert.Equal(3, Count("Target where sTargetClsCode='" + cls + "' and nDataType=1"));
			Assert.Equal(0, Count("Target where sTargetClsCode='" + other + "' and nDataType=1"));
			Assert.Single(node.Nodes[0].Nodes);
		}

		[Fact]
		public void PasteOntoTheRootLeavesNoParent()
		{
			string cls = AddClass();
			var flow = new TargetAdminFlow();
			flow.Execute(1007, Target(cls, "01", "产值", "-1"));
			flow.Execute(1007, Target(cls, "0102", "工业产值", "01"));
			var copy = new TreeNode { Tag = "01" };
			copy.Nodes.Add(new TreeNode { Tag = "0102" });
			// Pasting 01 and its child 0102 onto the root node, Tag "-1", yields a target 02 whose
			// sParentCode is null.
			Assert.Equal(0, flow.Execute(1012, Data("CopyNode", copy, "PasteNode", new TreeNode { Tag = "-1" }, "maxCodeLength", 10, "sTargetClsCode", cls, "sTargetYears", "2024")));
			Assert.Equal(1, Count("Target where sTargetCode='02' and sTargetClsCode='" + cls + "' and sParentCode is null"));
		}

		[Theory]
		[InlineData("txt")]
		[InlineData("xls")]
		public void ExportAndImportThroughTheGrid(string ext)
		{
			// Runs once for a txt file and once for an xls file; cls is exported, and a second
			// fresh class, to, receives the import.
			string cls = AddClass(), to = AddClass(), file = Path.Combine(Path.GetTempPath(), cls + "." + ext);
			var flow = new TargetAdminFlow();
			flow.Execute(1007, Target(cls, "01", "产值", "-1"));
			flow.Execute(1007, Target(cls, "0101", "工业产值", "01"));
			// Makes 0101 an enum target of data type 1, so the import shows what it carries over.
			Exec("update Target set nDataType=1,bIsEnum=1,sEnumBigClsCode='ZZ',sEnumClsCode='ZZ' where sTargetCode='0101' and sTargetClsCode='" + cls + "'");
			DataTable dt = TargetCtrl.ExecDataSet("select * from Target where sTargetClsCode='" + cls + "' order by sTargetCode").Tables[0];
			var book = new AxF1Book();
			// Operation 1010 writes dt to the file through the grid; row 1, columns 3 and 4 of the
			// grid then hold the headers 胞ID and 级次.
			Assert.Equal(0, flow.Execute(1010, Data("fileName", file, "axF1Book1", book, "DataTable", dt)));
			Assert.Equal(new[] { "胞ID", "级次" }, new[] { book.get_TextRC(1, 3), book.get_TextRC(1, 4) });
			// Importing into to restores name and parent, but bIsEnum comes back false although
			// the exported row had 1.
			Assert.Equal(0, flow.Execute(1011, Data("fileName", file, "axF1Book1", new AxF1Book(), "sTargetClsCode", to, "sTargetYear", "2024")));
			Assert.Equal("工业产值", Scalar("select sTargetName from Target where sTargetCode='0101' and sTargetClsCode='" + to + "'"));
			Assert.Equal("01", Scalar("select sParentCode from Target where sTargetCode='0101' and sTargetClsCode='" + to + "'"));
			Assert.Equal(false, Scalar("select bIsEnum from Target where sTargetCode='0101' and sTargetClsCode='" + to + "'"));
			Exec("update Target set sTargetName='改' where sTargetClsCode='" + to + "'");
			// After the names are changed, answering 全部覆盖 lets the second import overwrite them
			// with the names from the file.
			Answer("全部覆盖");
			Assert.Equal(0, flow.Execute(1011, Data("fileName", file, "axF1Book1", new AxF1Book(), "sTargetClsCode", to, "sTargetYear", "2024")));
			Assert.Equal("工业产值", Scalar("select sTargetName from Target where sTargetCode='0101' and sTargetClsCode='" + to + "'"));
		}
	}
}

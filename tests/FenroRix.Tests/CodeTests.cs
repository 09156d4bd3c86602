/*
 * Runs CodeAdminFlow's add, edit and delete operations on both code trees through one theory. It
 * feeds Hashtable arguments and checks the status codes, the stored name and the rows left after
 * the delete.
 */
using System.Windows.Forms;
using FenroRix.NetReport.Task;
using Xunit;

namespace FenroRix.Tests
{
	/// <summary>Trade (1002 add, 1003 edit, 1004 delete) and District (1010, 1011, 1012) code trees.</summary>
	public class CodeTests : DbTest
	{
		[Theory]
		[InlineData("Trade", 1002, 1003, 1004)]
		[InlineData("District", 1010, 1011, 1012)]
		public void AddEditDeleteWithDuplicateAndUseChecks(string kind, int add, int edit, int delete)
		{
			string code = Code("9"), child = code + "01";
			var flow = new CodeAdminFlow();
			Assert.Equal(0, flow.Execute(add, Data("nLevel", 1, "s" + kind + "Code", code, "s" + kind + "Name", "N" + code, "sAssistant", "")));
			// Status 1 marks a code that already exists and 2 a name already used, even under a
			// new code; the child added with its parent code and level 2 gives 0.
			Assert.Equal(1, flow.Execute(add, Data("nLevel", 1, "s" + kind + "Code", code, "s" + kind + "Name", "X", "sAssistant", "")));
			Assert.Equal(2, flow.Execute(add, Data("nLevel", 1, "s" + kind + "Code", child, "s" + kind + "Name", "N" + code, "sAssistant", "")));
			Assert.Equal(0, flow.Execute(add, Data("nLevel", 2, "sParentCode", code, "s" + kind + "Code", child, "s" + kind + "Name", "C", "sAssistant", "")));
			Assert.Equal(0, flow.Execute(edit, Data("s" + kind + "Code", code, "s" + kind + "Name", "E" + code, "sAssistant", "a", "sParentCode", "")));
			Assert.Equal("E" + code, Scalar("select s" + kind + "Name from " + kind + " where s" + kind + "Code='" + code + "'"));

			var node = new TreeNode { Tag = code };
			node.Nodes.Add(new TreeNode { Tag = child });
			// A Unit row using the child code makes the parent's delete return 3; once that row is
			// removed the delete returns 0 and the prefix pattern finds neither code.
			Exec("insert into Unit(nUnitID,s" + kind + "Code) values(" + (90000 + child.GetHashCode() % 9999) + ",'" + child + "')");
			Assert.Equal(3, flow.Execute(delete, Data("CurrentNode", node)));
			Exec("delete from Unit where s" + kind + "Code='" + child + "'");
			Assert.Equal(0, flow.Execute(delete, Data("CurrentNode", node)));
			Assert.Equal(0, Count(kind + " where s" + kind + "Code like '" + code + "%'"));
		}
	}
}

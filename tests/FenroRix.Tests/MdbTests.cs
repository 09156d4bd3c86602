/*
 * Builds Access .mdb files by copying shipped templates and inserting rows, then imports them
 * through the admin flows or the enum control and checks the resulting table rows or grid cells.
 * Code and enum tests make their codes through Code, so their rows can be told apart from other
 * data, and they run the imports on those codes. The enum theory goes the other way: it creates an
 * enum class through EnumFlow, exports it to .xls or tab text, and reads the file back. The OleDb
 * types come in through the fx extern alias.
 */
extern alias fx;
using System.IO;
using AxTTF160;
using FenroRix.NetReport.Task;
using Xunit;
using OleDbCommand = fx::System.Data.OleDb.OleDbCommand;
using OleDbConnection = fx::System.Data.OleDb.OleDbConnection;

namespace FenroRix.Tests
{
	/// <summary>Exchange files: .mdb imports through the OLE DB stand-in's Jet provider (files made from the shipped templates; the
	/// exports copy the templates from beside the program, which the test host is not), enum .xls and tab text through the grid.</summary>
	public class MdbTests : DbTest
	{
		/// <summary>
		/// Copies templates/&lt;template&gt;.mdb from the working directory into the temp folder
		/// under the name Code(template) gives, then runs each insert in order on a Jet 4.0
		/// connection and returns the copy's path. File.Copy does not overwrite, so a name already
		/// in the temp folder makes this throw.
		/// </summary>
		static string Mdb(string template, params string[] inserts)
		{
			string file = Path.Combine(Path.GetTempPath(), Code(template) + ".mdb");
			File.Copy(Path.Combine("templates", template + ".mdb"), file);
			using (var cn = new OleDbConnection("Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + file))
			{
				cn.Open();
				foreach (string sql in inserts) new OleDbCommand(sql, cn).ExecuteNonQuery();
			}
			return file;
		}

		[Theory]
		[InlineData("Trade", 1008)]
		[InlineData("District", 1017)]
		public void CodesImportAndAskAboutExistingOnes(string kind, int import)
		{
			string code = Code("7"), c = "s" + kind + "Code";
			// Inserts go by the template's column order: a level-1 row with a null parent, then a
			// level-2 row whose code is the first code plus "1" and whose parent is the first
			// code.
			string file = Mdb(kind, "insert into " + kind + " values ('" + code + "',1,null,'N" + code + "','',0)", "insert into " + kind + " values ('" + code + "1',2,'" + code + "','C" + code + "','',0)");
			var flow = new CodeAdminFlow();
			Assert.Equal(0, flow.Execute(import, Data("fileName", file)));
			// The import keeps the child's link to its parent row.
			Assert.Equal(code, Scalar("select sParentCode from " + kind + " where " + c + "='" + code + "1'"));
			Exec("update " + kind + " set s" + kind + "Name='X' where " + c + " like '" + code + "%'");
			// Queues the answer given when the import asks about codes that already exist; with
			// it, the second import of the same file must leave both renamed rows as they are.
			Answer("全部忽略");
			Assert.Equal(0, flow.Execute(import, Data("fileName", file)));
			Assert.Equal(2, Count(kind + " where s" + kind + "Name='X' and " + c + " like '" + code + "%'"));
		}

		[Fact]
		public void EnumClassImportsToTheGrid()
		{
			string file = Mdb("Enum", "insert into EnumInfo values ('B1','大类','01','性别','1','')", "insert into Enum values ('1','男',null,0,'男','男')");
			var book = new AxF1Book();
			new EnumCtrl().ImportMdb(file, ref book);
			// Grid cells checked: big class code at row 1 column 2, class name at row 2 column 3,
			// and the first value's code and text at row 4.
			Assert.Equal(new[] { "B1", "性别", "1", "男" }, new[] { book.get_TextRC(1, 2), book.get_TextRC(2, 3), book.get_TextRC(4, 1), book.get_TextRC(4, 2) });
		}

		[Theory]
		[InlineData("xls")]
		[InlineData("txt")]
		public void EnumClassExportsAndImportsBack(string ext)
		{
			string big = Code("B"), file = Path.Combine(Path.GetTempPath(), big + "." + ext);
			var flow = new EnumFlow();
			// Creates the big class, then a class "01" under it, then one value in that class,
			// each through its own EnumFlow operation number; the value needs the class and the
			// big class to exist first.
			flow.Execute(1010, Data("sName", "N" + big, "Bm", big));
			flow.Execute(1003, Data("txtmch", "性别", "txtgsh", "1", "txtshm", "", "nEnumBigClsID", big, "sEnumClsCode", "01"));
			flow.Execute(1007, Data("sEnumCode", "1", "nEnumClsID", "01", "sEnumValue", "男", "nParentID", "-1", "nLevel", 0, "sEnumDispValue", "男", "sEnumBigClsCode", big));
			var ctrl = new EnumCtrl();
			var book = new AxF1Book();
			Assert.True(ext == "xls" ? ctrl.ExportExcel(big, "01", file, ref book, true) : ctrl.ExportTxt(big, "01", file, ref book));
			book = new AxF1Book();
			// Both the .xls and the tab-text export are read back through ImportExcel.
			ctrl.ImportExcel(file, ref book);
			// Row 1 holds the big class code and its name; the other cells match the grid layout
			// that ImportMdb fills.
			Assert.Equal(new[] { big, "N" + big, "性别", "1", "男" }, new[] { book.get_TextRC(1, 2), book.get_TextRC(1, 3), book.get_TextRC(2, 3), book.get_TextRC(4, 1), book.get_TextRC(4, 2) });
		}

		[Fact]
		public void TargetsImportFromAnAccessFile()
		{
			// Every file row names class 'X', but the check below finds the rows under the class
			// passed to the import.
			string cls = Code("K"), cols = "insert into Target(sTargetCode,nBrotherID,nLevel,sParentCode,bIsTarget,sTargetName,nDataType,nDataLength,bIsEnum,bIsSuper,sTargetClsCode,bIsStop) values ";
			// The target class must exist before the import that names it.
			new TargetAdminFlow().Execute(1001, Data("sTargetClsCode", cls, "sTargetClsName", "N" + cls, "sEnumBigClsCode", ""));
			string file = Mdb("Target", cols + "('01',1,0,null,1,'产值',0,0,0,0,'X',0)", cols + "('0101',1,1,'01',1,'工业产值',0,0,0,0,'X',0)");
			Assert.Equal(0, new TargetAdminFlow().Execute(1011, Data("fileName", file, "sTargetClsCode", cls, "sTargetYear", "2024", "sParentCode1", "", "OldLevel", 0, "strAllTargetCode", "-1")));
			Assert.Equal("01", Scalar("select sParentCode from Target where sTargetCode='0101' and sTargetClsCode='" + cls + "'"));
		}
	}
}

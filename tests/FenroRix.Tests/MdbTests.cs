extern alias fx;
using System.IO;
using AxTTF160;
using FenroRix.NetReport.Task;
using Xunit;
using OleDbCommand = fx::System.Data.OleDb.OleDbCommand;
using OleDbConnection = fx::System.Data.OleDb.OleDbConnection;

namespace FenroRix.Tests
{
	/// <summary>Access (.mdb) imports of codes and enums, through the OLE DB stand-in's Jet provider (files made from the shipped templates).</summary>
	public class MdbTests : DbTest
	{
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

		[Fact]
		public void TradesImportAndAskAboutExistingCodes()
		{
			string code = Code("7");
			string file = Mdb("Trade", "insert into Trade values ('" + code + "',1,null,'N" + code + "','',0)", "insert into Trade values ('" + code + "1',2,'" + code + "','C" + code + "','',0)");
			var flow = new CodeAdminFlow();
			Assert.Equal(0, flow.Execute(1008, Data("fileName", file)));
			Assert.Equal(code, Scalar("select sParentCode from Trade where sTradeCode='" + code + "1'"));
			Exec("update Trade set sTradeName='X' where sTradeCode like '" + code + "%'");
			Answer("全部忽略");
			Assert.Equal(0, flow.Execute(1008, Data("fileName", file)));
			Assert.Equal(2, Count("Trade where sTradeName='X' and sTradeCode like '" + code + "%'"));
		}

		[Fact]
		public void EnumClassImportsToTheGrid()
		{
			string file = Mdb("Enum", "insert into EnumInfo values ('B1','大类','01','性别','1','')", "insert into Enum values ('1','男',null,0,'男','男')");
			var book = new AxF1Book();
			new EnumCtrl().ImportMdb(file, ref book);
			Assert.Equal(new[] { "B1", "性别", "1", "男" }, new[] { book.get_TextRC(1, 2), book.get_TextRC(2, 3), book.get_TextRC(4, 1), book.get_TextRC(4, 2) });
		}
	}
}

/*
 * Takes one notice through add, edit, stop and delete in MessageAdminFlow. It first points
 * SysSetup row 1 at a temp folder, which is where the added notice's stored copy must appear. It
 * then checks both the IssueMessage row and the stored copy at each step.
 */
using System;
using System.IO;
using FenroRix.NetReport.Task;
using Xunit;

namespace FenroRix.Tests
{
	public class MessageTests : DbTest
	{
		[Fact]
		public void AddEditStopDeleteNotice()
		{
			string root = Path.Combine(Path.GetTempPath(), Code("notices")), file = Path.Combine(Path.GetTempPath(), Code("notice") + ".txt");
			Exec("update SysSetup set sChar='" + root + "' where nSetupID=1");
			File.WriteAllText(file, "通知");
			var flow = new MessageAdminFlow();
			// A source file that does not exist gives 1 and is expected to add no row, so the max
			// id below is the notice just added.
			Assert.Equal(1, flow.Execute(1001, Data("sUnitClsCode", "C", "sUnitCode", "01", "sFile", "missing.txt")));
			Assert.Equal(0, flow.Execute(1001, Data("sUnitClsCode", "C", "sUnitCode", "01", "sFile", file)));
			int id = Convert.ToInt32(Scalar("select max(nMessageID) from IssueMessage"));
			string path = (string)Scalar("select sPath from IssueMessage where nMessageID=" + id);
			// The stored path lies under the configured root and holds the source text.
			Assert.True(path.StartsWith(root) && File.ReadAllText(path) == "通知");
			Assert.Equal(0, flow.Execute(1002, Data("nMessageID", id, "sUnitCode", "02", "sFile", file)));
			Assert.Equal("02", Scalar("select sUnitCode from IssueMessage where nMessageID=" + id));
			// Operation 1004 stops the notice by setting bIsStop; 1003 then removes both the row
			// and its stored file.
			Assert.Equal(0, flow.Execute(1004, Data("nMessageID", id)));
			Assert.Equal(true, Scalar("select bIsStop from IssueMessage where nMessageID=" + id));
			Assert.Equal(0, flow.Execute(1003, Data("nMessageID", id)));
			Assert.False(File.Exists(path));
			Assert.Equal(0, Count("IssueMessage where nMessageID=" + id));
		}
	}
}

/*
 * Drives AuthorFlow's operator, group, client user, dun report and system setting actions, each
 * chosen by a numeric code and given a name-value set built by Data. Results are checked with
 * Scalar, Count and SQL run through Exec, all from DbTest. Several calls read the static
 * GlobalVariable fields nOperatorID, sTaskCode and sLoginUnitClsCode, so tests set them just
 * before the call and some put nOperatorID back to 0 afterwards.
 */
using System;
using FenroRix.NetReport.Task;
using Xunit;

namespace FenroRix.Tests
{
	public class AuthorTests : DbTest
	{
		/// <summary>
		/// Runs a scalar query and converts the result to int, used for ids looked up by name.
		/// </summary>
		static int Id(string sql) => Convert.ToInt32(Scalar(sql));

		[Fact]
		public void GroupsOperatorsAndPermissions()
		{
			string cls = Code("C"), task = Code("T"), grp = Code("G"), op = Code("O");
			Exec("insert into Task(sTaskCode,sTaskName,sUnitClsCode,nTaskOrder) values('" + task + "','" + task + "','" + cls + "',9)");
			var flow = new AuthorFlow();
			// 1001 returns 1 while the group name is free. Once 1002 adds the group with rights 33
			// and 34, it returns 0.
			Assert.Equal(1, flow.Execute(1001, Data("mch", grp)));
			Assert.Equal(1, flow.Execute(1002, Data("mch", grp, "bz", "", "sPopID", "33,34", "sUnitClsCode", cls)));
			Assert.Equal(0, flow.Execute(1001, Data("mch", grp)));
			int g = Id("select nOperGroupID from OperGroup where sOperGroupName='" + grp + "'");
			// 1007 adds the operator to group g with direct right 5, after which 1006 reports the
			// name as taken with 0.
			Assert.Equal(1, flow.Execute(1007, Data("mch", op, "pwd", "p", "nDwID", 1, "grpID", g.ToString(), "popdome", "5", "sUnitClsCode", cls)));
			Assert.Equal(0, flow.Execute(1006, Data("mch", op, "nUnitID", 1)));
			int o = Id("select nOperatorID from Operator where sOperatorName='" + op + "'");
			// The 1011 right checks below use this task code.
			GlobalVariable.sTaskCode = task;
			// Right 33 comes through the group and right 5 directly, while right 7 was never
			// granted.
			Assert.Equal(1, flow.Execute(1011, Data("nOperID", o, "nPopeID", 33)));
			Assert.Equal(1, flow.Execute(1011, Data("nOperID", o, "nPopeID", 5)));
			Assert.Equal(0, flow.Execute(1011, Data("nOperID", o, "nPopeID", 7)));
			Assert.Equal(1, flow.Execute(1022, Data("sTaskCode", task, "nOperID", o, "nPopeID", 34)));
			Assert.Equal(1, new AuthorCtrl().HasPopForAnyTask(o, 34));
			// 1003 cuts the group's rights down to 33 alone, so the operator loses 34 for the
			// task.
			Assert.Equal(1, flow.Execute(1003, Data("mch", grp, "bz", "", "sPopID", "33", "nOperGrpID", g, "sUnitClsCode", cls)));
			Assert.Equal(0, flow.Execute(1022, Data("sTaskCode", task, "nOperID", o, "nPopeID", 34)));
			// Once 1010 stops the operator, even right 33 reads 0.
			Assert.Equal(1, flow.Execute(1010, Data("isStopOrStart", 1, "OperID", o)));
			Assert.Equal(0, flow.Execute(1011, Data("nOperID", o, "nPopeID", 33)));
			// 1004 fails to remove the group while the operator still belongs to it. It succeeds
			// after 1009 deletes the operator, and the group's right rows go with it.
			Assert.Equal(0, flow.Execute(1004, Data("opGroupId", g, "opId", 0)));
			Assert.Equal(1, flow.Execute(1009, Data("op", o)));
			Assert.Equal(1, flow.Execute(1004, Data("opGroupId", g, "opId", 0)));
			Assert.Equal(0, Count("OperGroup where nOperGroupID=" + g) + Count("OperGroupAndPopedom where nOperGroupID=" + g));
		}

		[Fact]
		public void ListingOtherClientUsersStopsOnlyThoseWithoutAUnit()
		{
			string mine = Code("C"), other = Code("C"), user = Code("U");
			// The next unit id after the current maximum, or 1 when the table is empty.
			int unit = Id("select coalesce(max(nUnitID),0)+1 from Unit");
			Exec("insert into Unit(nUnitID) values(" + unit + ")");
			Exec("insert into UnitClsAndUnit(nUnitID,sUnitClsCode,sUnitCode) values(" + unit + ",'" + other + "','01')");
			Exec("insert into ClientUser(ClientUserName,sUnitCode,sUnitClsCode,bIsStop) values('" + user + "','01','" + other + "',0)");
			// This user's unit code 99 has no UnitClsAndUnit row.
			Exec("insert into ClientUser(ClientUserName,sUnitCode,sUnitClsCode,bIsStop) values('" + user + "x','99','" + other + "',0)");
			GlobalVariable.nOperatorID = 7;
			GlobalVariable.sLoginUnitClsCode = mine;
			// Of the two users, only the one whose unit code has no unit link gets stopped.
			new AuthorCtrl().IntialJuniorOperListOther();
			Assert.Equal(0, Count("ClientUser where bIsStop=1 and ClientUserName='" + user + "'"));
			Assert.Equal(1, Count("ClientUser where bIsStop=1 and ClientUserName='" + user + "x'"));
		}

		[Fact]
		public void AdministratorIsListedAndGroupRightsCarryTheirNames()
		{
			GlobalVariable.nOperatorID = 0;
			// Rows.Find needs a primary key, so the list comes keyed by operator id. Operator 0
			// appears with fixed text in place of a unit class.
			Assert.Equal("无", new AuthorCtrl().IntialOperList().Rows.Find(0)["sUnitClsCode"]);
			Assert.Equal(0, Convert.ToInt32(new SampleTableCtrl().QueryOperator("管理员").Tables[0].Rows[0]["nOperatorID"]));
			string grp = Code("G");
			Assert.Equal(1, new AuthorFlow().Execute(1002, Data("mch", grp, "bz", "", "sPopID", "33,34", "sUnitClsCode", "C")));
			int g = Id("select nOperGroupID from OperGroup where sOperGroupName='" + grp + "'");
			// Both rights of the new group come back with a non-empty name.
			Assert.Equal(2, new AuthorCtrl().GetOperGroupPopedom(g).Select("sPopedomName <> ''").Length);
		}

		[Fact]
		public void OperatorUpdateAndPasswordChange()
		{
			string op = Code("O");
			var flow = new AuthorFlow();
			flow.Execute(1007, Data("mch", op, "pwd", "old", "nDwID", 1, "grpID", "", "popdome", "", "sUnitClsCode", "C"));
			int o = Id("select nOperatorID from Operator where sOperatorName='" + op + "'");
			// 1008 renames the operator, moves it to unit 2 and gives it direct right 9.
			Assert.Equal(1, flow.Execute(1008, Data("mch", op + "x", "nDwID", 2, "grpID", "", "popdome", "9", "nOperID", o, "pwd", "old", "sUnitClsCode", "C")));
			Assert.Equal(1, Count("OperAndPopedom where nOperatorID=" + o + " and nPopedomID=9"));
			GlobalVariable.nOperatorID = o;
			// 1005 checks the old password of the operator in nOperatorID, and a wrong one gives
			// 0.
			Assert.Equal(0, flow.Execute(1005, Data("oldName", "wrong", "newName", "new")));
			Assert.Equal(1, flow.Execute(1005, Data("oldName", "old", "newName", "new")));
			GlobalVariable.nOperatorID = 0;
			// The new password is stored exactly as given.
			Assert.Equal("new", Scalar("select sPassword from Operator where nOperatorID=" + o));
		}

		[Fact]
		public void ClientUsersAddUpdateStopDelete()
		{
			string user = Code("U");
			var flow = new AuthorFlow();
			Assert.Equal(1, flow.Execute(1013, Data("mch", user, "sUnitClsCode", "C")));
			// 1014 creates the user, after which 1013 reports the name as taken.
			Assert.Equal(1, flow.Execute(1014, Data("mch", user, "pwd", "p", "nUnitID", "01", "sUnitClsCode", "C", "bIsValid", "True")));
			Assert.Equal(0, flow.Execute(1013, Data("mch", user, "sUnitClsCode", "C")));
			int id = Id("select nClientUserID from ClientUser where ClientUserName='" + user + "'");
			// bIsValid False leaves the user stopped and moves it to unit 02.
			Assert.Equal(1, flow.Execute(1016, Data("mch", user, "nUnitID", "02", "pwd", "q", "sUnitClsCode", "C", "bIsValid", "False", "nOperID", id)));
			Assert.Equal(1, Count("ClientUser where nClientUserID=" + id + " and sUnitCode='02' and bIsStop=1"));
			Assert.Equal(1, flow.Execute(1012, Data("isStopOrStart", 0, "OperID", id)));
			Assert.Equal(1, flow.Execute(1015, Data("op", id)));
			Assert.Equal(0, Count("ClientUser where nClientUserID=" + id));
		}

		[Fact]
		public void DunReportsAndSystemSettings()
		{
			string task = Code("T");
			var flow = new AuthorFlow();
			var dun = Data("sTaskCode", task, "sPeriodID", "2024", "sMessage", "请上报", "sEndDate", "2024-12-31");
			Assert.Equal(1, flow.Execute(1019, dun));
			Assert.Equal(1, flow.Execute(1020, dun));
			// For this operator id, both lists come back empty.
			GlobalVariable.nOperatorID = 987654;
			Assert.Equal(0, new AuthorCtrl().InitialDunReport().Rows.Count + new AuthorCtrl().InitialTaskList_DunReport().Rows.Count);
			GlobalVariable.nOperatorID = 0;
			// The dun row added by 1020 makes 1019 return 0. 1021 then rewrites its message and
			// 1018 removes it, after which 1019 returns 1 again.
			Assert.Equal(0, flow.Execute(1019, dun));
			dun["sMessage"] = "催报";
			Assert.Equal(1, flow.Execute(1021, dun));
			Assert.Equal("催报", Scalar("select sMessage from DunReport where sTaskCode='" + task + "'"));
			Assert.Equal(1, flow.Execute(1018, dun));
			Assert.Equal(1, flow.Execute(1019, dun));
			// SysSetup row 1 is shared, so its value is saved here and written back at the end.
			string root = (string)Scalar("select sChar from SysSetup where nSetupID=1");
			Assert.Equal(1, flow.Execute(1017, Data("path", "/srv/share", "IsRe", "true", "tpath", "/srv/client", "port", "8080")));
			// InitialSysPathSetting returns the tpath value, and the port reads back as text.
			Assert.Equal("/srv/client", new AuthorCtrl().InitialSysPathSetting());
			Assert.Equal("8080", new AuthorCtrl().InitialSysPort());
			Exec("update SysSetup set sChar='" + root + "' where nSetupID=1");
		}
	}
}

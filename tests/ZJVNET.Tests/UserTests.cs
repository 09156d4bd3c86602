/*
 * Integration tests for the user business layer, run against a live SQL Server database. Most
 * tests create a fresh user with Env.NewUser, call registration, query, update, audit or extension
 * methods, then read the stored rows back through the business objects or as raw SQL through
 * Env.Sql. The audit tests share one SqlTransaction across several inserts and commit it before
 * querying.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Microsoft.ZJVNET.BusinessLogic.Business;
using Xunit;

public class UserTests
{
	/// <summary>
	/// Used as both the start and end of the date-range queries, so only records written today are
	/// matched.
	/// </summary>
	static string day = DateTime.Today.ToString("yyyy-MM-dd");

	[Fact]
	public void RegistrationStoresTheBbmsProfile()
	{
		string bb, id = Env.NewUser(out bb);
		// Ids are "12", a nonzero digit, then eight digits: eleven characters in all.
		Assert.Matches("^12[1-9][0-9]{8}$", id);
		var u = new User { UserId = id };
		Assert.True(u.UserDetailInfoQuery());
		Assert.Equal(new[] { bb + "@isp.example", "001", "00101", "01", "00", "03" }, new[] { u.UserAccount, u.CityId, u.HomeId, u.IdentityCardType, u.UserStatus, u.PaymentType });
		Assert.True(UserRule.IsExistBroadBandwidth(bb));
		string acc = "", uid, err;
		// A second registration of the same broadband account must return false.
		Assert.False(BroadBandWidthAccount.YdtBroadBandWidthAccountRegister(bb, "pw", "02", ref acc, out uid, out err)); // bound once only
	}

	[Fact]
	public void WenzhouRegistrationBecomesAfterPay()
	{
		string bb, id = Env.NewUser(out bb, "WZ");
		var u = new User { UserId = id };
		u.UserDetailInfoQuery();
		// With the "WZ" argument, payment type and credit grade become "02" and the credit limit
		// becomes 50000.
		Assert.Equal(new object[] { "02", "02", 50000L }, new object[] { u.PaymentType, u.CreditGrade, u.CreditLimit });
		Assert.Equal("1", new User().GetUserConsumeTypeFromUserExtension(id).Tables[0].Rows[0][0].ToString());
	}

	[Fact]
	public void UserUpdateAndDelete()
	{
		string bb, id = Env.NewUser(out bb);
		var u = new User { UserId = id };
		u.UserDetailInfoQuery();
		u.NickName = "nick";
		Assert.Equal(1, u.UserDetailUpdate());
		// The first four characters of the name plus "%" form a LIKE-style pattern. Select narrows
		// the result to this user with the new nickname, and Single requires exactly one row.
		Assert.Single(new User { UserId = id, UserName = u.UserName.Substring(0, 4) + "%" }.UserBaseInfoQuery().Tables[0].Select("UserID='" + id + "' and NickName='nick'"));
		Assert.Equal(1, u.UserDetailDelete());
		Assert.False(new User { UserId = id }.UserDetailInfoQuery());
	}

	[Fact]
	public void StatusAndCreditChangesAreAudited()
	{
		string bb, id = Env.NewUser(out bb);
		Env.Sql("UPDATE [User] SET RegistrationOperatorID = 7 WHERE UserID = '" + id + "'");
		using (var cn = new SqlConnection(Env.Conn()))
		{
			cn.Open();
			// All three audit inserts run in this transaction, so the queries below can only see
			// them after Commit.
			var tr = cn.BeginTransaction();
			var u = new User { UserId = id };
			Assert.Equal(1, u.UserStatusChangeInfoInsert(tr, bb + "@isp.example", "01", "test", "op"));
			Assert.Equal(1, u.UserCreditChangeInfoInsert(tr, id, "01", "02", "test", "op"));
			Assert.Equal(1, u.UserHistoryInsert(tr, "before"));
			tr.Commit();
		}
		DataRow s = new User().UserStatusChangeInfoQuery(id, "", day, day).Tables[0].Rows[0];
		Assert.Equal(new[] { "00", "01" }, new[] { s["PrevUserStatus"], s["NextUserStatus"] });
		// Looking the record up by RecordID returns the status as text rather than as the "01"
		// code.
		Assert.Equal("停机保号", new User().getUserStatusChangebyid(Convert.ToInt32(s["RecordID"])).Tables[0].Rows[0]["NextUserStatus"]);
		Assert.Single(new User().UserCreditChangeInfoQuery(id, day, day, "001").Tables[0].Rows);
		// The history row keeps the RegistrationOperatorID of 7 that the UPDATE above wrote into
		// the User row.
		Assert.Equal(7, Env.Sql("SELECT RegistrationOperatorID FROM UserHistory WHERE Describe = 'before' AND UserID = '" + id + "'"));
	}

	[Fact]
	public void ProfileExtensionUpdatesAndReads()
	{
		string bb, id = Env.NewUser(out bb);
		var x = new UserExtensionAccess();
		Assert.Equal("", x.UpdateUserExtension(id, "1980-01-01", "A", "", "", "13900000000", "", "01", 50m, "", "", "", "0", 0, "02", 20000));
		DataRow r = x.GetUserExtension(id).Tables["UserExtension"].Rows[0];
		Assert.Equal(new object[] { "13900000000", 50m, new DateTime(1980, 1, 1) }, new[] { r["mobile"], r["DayConsumeLimit"], r["birthday"] });
		var u = new User { UserId = id };
		Assert.True(u.UserDetailInfoQuery());
		// The decimal 50m stored in the extension reads back through User as the long 50.
		Assert.Equal(50L, u.DayConsumeLimit);
		// An id with no extension row gives "no extension" instead of the empty string that means
		// success.
		Assert.Equal("no extension", x.UpdateUserExtension("12999999999", "", "", "", "", "", "", "", 0m, "", "", "", "", 0, "", 0));
	}

	[Fact]
	public void GoldenMemberIsStored()
	{
		Env.Init();
		string id = UserRule.GetSequenceID("User", "UserId");
		var g = new GoldenMember { UserId = id, UserName = "bar", UserAccount = id + "@gm", CityId = "001", IdentityCardType = "01", UserType = "05", NetbarCode = "NB1", LoginType = 2, GLevel = "01", RegistOperatorId = 7 };
		Assert.Equal(1, g.GoldenMemberDetailInsert());
		Assert.True(GoldenMember.IsGoldenMember(id));
		var back = new GoldenMember { UserId = id };
		Assert.True(back.GoldenMemberDetailInfoQuery());
		Assert.Equal(new object[] { "NB1", 2 }, new object[] { back.NetbarCode, back.LoginType });
		using (var cn = new SqlConnection(Env.Conn()))
		{
			cn.Open();
			var tr = cn.BeginTransaction();
			Assert.Equal(1, new GoldenMember { UserId = id }.GoldenMemberHistoryInsert(tr, "h"));
			tr.Commit();
		}
		// Two values are packed into one scalar: LoginType 2 times 10, plus operator 7, gives 27.
		Assert.Equal(27, Env.Sql("SELECT LoginType * 10 + RegistrationOperatorID FROM GoldenMemberHistory h JOIN UserHistory u ON u.UserID = h.UserID WHERE h.UserID = '" + id + "'"));
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void RegistrationRollsBackWithItsOwnMessage(bool ydt)
	{
		Env.Init();
		string bb = Env.Account(), acc = "", id, err;
		// Predicts the next user id. For example, a max CurrentID of 41 gives "121" + "00000042" =
		// "12100000042".
		string next = "121" + (Convert.ToInt32(Env.Sql("SELECT isnull(max(CurrentID), 0) FROM SequenceID WHERE TableName = 'User'")) + 1).ToString("D8");
		// Pre-creating the extension row for the predicted id makes registration fail at its
		// extension step.
		Env.Sql("INSERT INTO UserExtension (userid) VALUES ('" + next + "')");
		Assert.False(ydt ? BroadBandWidthAccount.YdtBroadBandWidthAccountRegister(bb, "pw", "02", ref acc, out id, out err) : BroadBandWidthAccount.BroadBandWidthAccountReg(bb, "pw", ref acc, out id, out err));
		Assert.Equal("该用户扩展信息已经存在", err);
		// After the failure, the broadband account must not be left registered.
		Assert.False(UserRule.IsExistBroadBandwidth(bb));
	}
}

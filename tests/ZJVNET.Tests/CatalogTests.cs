/*
 * Runs the business-rule classes against databases prepared through Env. NewUser creates a user,
 * returns its UserID and hands out the broadband account name; Sql runs a statement, on a named
 * database when one is given (such as zjvnetbilling or settlement), and returns a single value.
 * Tests that read shared code tables call Init first. Each test seeds rows with raw SQL, calls one
 * rule method and checks its outputs, return code or the table state after the call.
 */
using System;
using System.Collections;
using System.Data;
using Microsoft.ZJVNET.BusinessLogic.Business;
using Xunit;

public class CatalogTests
{
	/// <summary>
	/// Wraps a value in single quotes to form an SQL string literal for the seeding statements.
	/// </summary>
	static string Q(string s) => "'" + s + "'";

	[Fact]
	public void UserLookupsById()
	{
		// A fresh user comes back with status "00", city "001" and payment type "03".
		string bb, id = Env.NewUser(out bb), err;
		Assert.Equal(new[] { "00", "001", "03" }, new[] { UserRule.GetUserStatusByID(id, out err), UserRule.GetUserCityByID(id, out err), UserRule.GetUserPaymentTypeByID(id, out err) });
		// The self-business lookup takes the full login, account name plus domain.
		Assert.Equal(id, UserRule.GetUserIDForSelfBusiness(bb + "@isp.example"));
		string nick, city, pay;
		UserRule.QueryUserInfoByUserID(id, out nick, out city, out pay);
		Assert.Equal(new[] { bb, "001", "03" }, new[] { nick, city, pay });
	}

	[Fact]
	public void AccountInfoAndBalances()
	{
		string bb, id = Env.NewUser(out bb), acc, name, city, num, pay, status, err;
		// Cash 300 plus a card balance of 200 whose expiry is long past.
		Env.Sql("UPDATE [User] SET CashBalance = 300, VNetCardBalance = 200, VNetCardExpireTime = '2000-01-01' WHERE UserID = " + Q(id));
		int total;
		Assert.True(UserAccountInfos.GetUserBalance(id, out total, out err));
		Assert.Equal(300, total); // the expired card balance does not count
		Assert.Equal(0, UserAccountInfos.GetUserAccountInfoDetail(id, out acc, out name, out city, out num, out pay, out status));
		Assert.Equal(new[] { bb + "@isp.example", "杭州", "可充值", "正常" }, new[] { acc, city, pay, status });
		// A bill of 1500 in the billing database becomes the arrearage total.
		Env.Sql("INSERT INTO acc_bill VALUES (" + Q(id) + ", '201001', 1500, '00')", "zjvnetbilling");
		Assert.True(UserAccountInfos.GetUserArrearage(id, out total, out err));
		Assert.Equal(1500, total);
		Env.Sql("INSERT INTO tmp_naturemonth_user_con_10 VALUES (" + Q(id) + ", 800, 500)", "zjvnetbilling");
		int era;
		Assert.True(UserAccountInfos.TempGetUserArrearage(id, out total, out era, out err), err);
		// The row holds 800 and 500; total is 800 and era is the difference, 800 - 500 = 300.
		Assert.Equal((800, 300), (total, era));
	}

	[Fact]
	public void CodeTablesMapLegacyCitiesAndIpRanges()
	{
		Env.Init();
		Env.Sql("INSERT INTO CodeIPAddressHomeIDMapping VALUES ('00201', '10.20.0.0', '10.20.255.255')");
		// Legacy mark "WZ" with flag 2 maps to city "002" and home "00201"; an address inside the
		// inserted range maps to that home, one outside it gives null.
		Assert.Equal(new[] { "002", "00201", "00201", null }, new[] { Code.GetCodeCityMapping("WZ", 2), Code.GetCodeCityHomeMapping("WZ", 2), Code.GetHomeIdByIPAddress("10.20.3.4"), Code.GetHomeIdByIPAddress("10.3.3.4") });
		var c = new Code();
		Assert.Equal(new[] { "温州", "WZ", "002" }, new[] { c.GetCodeCity("002"), Code.GetCodeCityMark("002"), Code.GetCityIdByName("温州") });
		// Credit limit for code "02" is returned as a long.
		Assert.Equal(50000L, c.GetCodeCreditLimit("02"));
		// Suite 5 is still valid while suite 6 ended long ago, so only "Suite" is listed for city
		// 001; GetAccReMark still reads suite 6's remark by id.
		Env.Sql("INSERT INTO par_acc_tariffsuit VALUES (5, 'Suite', 'r', '200001', '209912', '02', '001'), (6, 'Old', 'r', '200001', '200012', '02', '001')", "zjvnetbilling");
		Assert.Equal("Suite", c.GetDataAccByCity("001").Tables[0].Rows[0]["Name"]);
		Assert.Equal("r", c.GetAccReMark("6"));
		// A name holding a statement separator yields null, while a bracketed schema-qualified
		// name returns the table's two rows.
		Assert.Null(c.GetGode("CodeCity; drop table x"));
		Assert.Equal(2, c.GetGode("[dbo].[CodeCity]").Tables[0].Rows.Count);
	}

	[Theory]
	[InlineData("01", "00", "02")] // frozen by BBMS
	[InlineData("04", "00", "05")] // written off
	[InlineData("00", "02", "00")] // unfrozen
	[InlineData("01", "05", "05")] // a closed user stays closed
	public void BbmsStatusChangeBatch(string bbmsStatus, string before, string after)
	{
		string bb, id = Env.NewUser(out bb);
		Env.Sql("UPDATE [User] SET Status = " + Q(before) + " WHERE UserID = " + Q(id));
		// The account is the broadband name with the "@zj" suffix and type "02"; the row starts
		// unprocessed.
		Env.Sql("INSERT INTO UserStatusChangedFromBBMS (AccountTimeStamp, AccountType, Account, AccountStatus) VALUES ('1262304000000', '02', " + Q(bb + "@zj") + ", " + Q(bbmsStatus) + ")");
		BBMSStatusChange.ChangeUserStatus();
		Assert.Equal(after, Env.Sql("SELECT Status FROM [User] WHERE UserID = " + Q(id)));
		// After one run no row is left with OperateFlag 0.
		Assert.Equal(0L, Convert.ToInt64(Env.Sql("SELECT count(*) FROM UserStatusChangedFromBBMS WHERE OperateFlag = 0")));
		BBMSStatusChange.ChangeUserStatus(); // archives the handled row
		// After the second run the table is empty.
		Assert.Equal(0L, Convert.ToInt64(Env.Sql("SELECT count(*) FROM UserStatusChangedFromBBMS")));
	}

	[Fact]
	public void BbmsWriteOffFollowsTheWriteOffSetting()
	{
		// FrozenChargePay is a private static switch; the test sets it through reflection and
		// restores "On" in finally so later tests see it unchanged.
		var frozen = typeof(BBMSStatusChange).GetField("FrozenChargePay", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
		string bb, id = Env.NewUser(out bb);
		Env.Sql("INSERT INTO UserStatusChangedFromBBMS (AccountTimeStamp, AccountType, Account, AccountStatus) VALUES ('1262304000000', '02', " + Q(bb + "@zj") + ", '04')");
		frozen.SetValue(null, "Off");
		try { BBMSStatusChange.ChangeUserStatus(); }
		finally { frozen.SetValue(null, "On"); }
		// With the switch off, a write-off still closes the user ("05").
		Assert.Equal("05", Env.Sql("SELECT Status FROM [User] WHERE UserID = " + Q(id)));
	}

	[Fact]
	public void BbmsRetriesFailedRowsUntilExpireDay()
	{
		// Two rows already marked failed (OperateFlag 2): one a day old, one ten days old.
		string a, b, ida = Env.NewUser(out a), idb = Env.NewUser(out b);
		foreach (var (acc, age) in new[] { (a, -1), (b, -10) }) // ExpireDay is 3
			Env.Sql("INSERT INTO UserStatusChangedFromBBMS (AccountTimeStamp, AccountType, Account, AccountStatus, OperateTime, OperateFlag) VALUES ('1262304000000', '02', " + Q(acc + "@zj") + ", '01', dateadd(day, " + age + ", getdate()), 2)");
		BBMSStatusChange.ChangeUserStatus();
		// Only the row inside the three-day window is retried, freezing its user to "02"; the
		// older user stays "00".
		Assert.Equal(new[] { "02", "00" }, new[] { Env.Sql("SELECT Status FROM [User] WHERE UserID = " + Q(ida)), Env.Sql("SELECT Status FROM [User] WHERE UserID = " + Q(idb)) });
		// The expired row is archived with OperateFlag 3.
		Assert.Equal(1L, Convert.ToInt64(Env.Sql("SELECT count(*) FROM UserStatusChangedFromBBMSBackUp WHERE OperateFlag = 3 AND Account = " + Q(b + "@zj"))));
	}

	[Theory]
	[InlineData("10.1.2.3", true, "001", true)]
	[InlineData("10.1.255.255", true, "001", true)]
	[InlineData("10.2.0.1", true, "", false)]
	[InlineData("192.168.0.1", false, "", false)]
	public void ConsumeIpRanges(string ip, bool inProvince, string city, bool cityOk)
	{
		Env.Init();
		// Ranges are seeded only while BBIPScope is empty, so the other theory cases and reruns
		// add no duplicates.
		if (Convert.ToInt64(Env.Sql("SELECT count(*) FROM BBIPScope")) == 0)
			Env.Sql("INSERT INTO BBIPScope VALUES ('001', '10.1.0.0', '10.1.255.255'); INSERT INTO TelecomIPAddress VALUES ('10.0.0.0', '10.255.255.255')");
		string c;
		Assert.Equal(inProvince, UserConsumeIPCheck.VerifyIPBelongToZJ(ip));
		// IPList["001"] supplies city 001's ranges for the lookup.
		Assert.Equal(cityOk, UserConsumeIPCheck.QueryUserCityByIP(ip, UserConsumeIPCheck.IPList["001"], out c));
		Assert.Equal(city, c);
		Assert.Equal(cityOk, UserConsumeIPCheck.VerifyUserConsumeIP("001", ip));
	}

	[Fact]
	public void ConsumeIpOfUnknownCityIsNotInternal()
	{
		Env.Init();
		// An empty city id matches no range.
		Assert.False(UserConsumeIPCheck.VerifyUserConsumeIP("", "10.1.2.3"));
	}

	[Fact]
	public void ConsumerTypeAndBalancesByProcedure()
	{
		string bb, id = Env.NewUser(out bb), type, city, consume, pay;
		int cash, card, star, refund, locked;
		UserConsumeIPCheck.GetUserTypeAndCityID(id, out type, out city, out consume, out cash, out card, out star, out refund, out locked, out pay);
		// A fresh user reads type "02", city "001", consume flag "0", payment "03" and lock state
		// 0.
		Assert.Equal(new object[] { "02", "001", "0", "03", 0 }, new object[] { type, city, consume, pay, locked });
		// Registering an address under a transaction stores it in UserConsumeIP for that user.
		UserConsumeIPCheck.RegistratorUserConsumeIP(id, "tx1", "2010-01-01 00:00:00", "10.1.2.3");
		Assert.Equal("10.1.2.3", Env.Sql("SELECT ipaddress FROM UserConsumeIP WHERE userid = " + Q(id)));
	}

	[Fact]
	public void PackagesAndServices()
	{
		Env.Init();
		// Packet PK00000001 for city 001 with sale fee 1800, linked to service S1/I1 whose fee is
		// 1250.
		Env.Sql("INSERT INTO T_ServicePacket VALUES (1, 'PK00000001', '001', 'Packet 1', 2000, 2500, 1800, '01', getdate(), NULL);" +
			"INSERT INTO T_PacketService VALUES (7, 'S1', 'I1', 'Film', '00', 1250, 1000, '01', 5, getdate(), '', 'http://x');" +
			"INSERT INTO PacketServiceContainer VALUES (7, 'PK00000001')");
		var p = new Packet();
		Assert.Equal(0, p.GetPacketByPacketIDAndCityCode("PK00000001", "001"));
		Assert.Equal(new object[] { 1, 1800 }, new object[] { p.PID, p.SaleFee });
		// An unknown packet id returns -1.
		Assert.Equal(-1, new Packet().GetPacketByPacketID("PK00000009"));
		var s = new PService();
		Assert.Equal(0, s.GetServicebyServiceID("S1", "I1"));
		Assert.Equal(5, s.PriorLevel);
		bool limited;
		DataRow r = s.GetListPServices("PK00000001", out limited).Tables[0].Rows[0];
		// The stored fee 1250 is listed as 12.5, divided by 100, and type code "00" comes back as
		// its label.
		Assert.Equal(new object[] { "包月", 12.5 }, new[] { r["ServiceType"], Convert.ToDouble(r["ServiceFee"]) });
		string err;
		// The same packet transaction renews once; the second attempt returns -1 with a message.
		Assert.Equal(0, p.repairservicebyInfo("12100000001", "PK00000001", "S1", "I1", "ptx1", "stx1", out err));
		Assert.Equal(-1, p.repairservicebyInfo("12100000001", "PK00000001", "S1", "I1", "ptx1", "stx1", out err));
		Assert.Equal("packet transaction already renewed", err);
	}

	[Fact]
	public void PacketSubscriptionOfUser()
	{
		Env.Init();
		// A current subscription created a day ago that expires in a month; usercanceltime and
		// FeeEndDate drive the two lookups below.
		Env.Sql("INSERT INTO servicepacketsubscription (cityID, userID, packetID, autoContinue, fee, flag, createTime, expireTime, updateTime, canceltime, usercanceltime, FreeMonth, FeeEndDate)" +
			" VALUES ('001', '12100000077', 'PK00000001', '1', 2000, '1', dateadd(day, -1, getdate()), dateadd(month, 1, getdate()), getdate(), '2030-05-01', '2030-04-15', 1, '2030-01-01')");
		var ps = new PacketSub();
		Assert.Equal(0, ps.GetCurPacketSubByUserID("12100000077"));
		Assert.Equal(new object[] { "PK00000001", 2000 }, new object[] { ps.PacketID, ps.Fee });
		// The cancel time is formatted as yyyy-MM-dd HH:mm:ss.
		Assert.Equal("2030-04-15 00:00:00", ps.GetCurPacketSubDisplayCancelTimeByUserID("12100000077"));
		Assert.False(ps.IsExistsQueuePacketByUserID("12100000077"));
		DateTime end;
		Assert.Equal(0, ps.JudgeExistFreePacket("12100000077", "PK00000001", "001", out end));
		Assert.Equal(new DateTime(2030, 1, 1), end);
	}

	[Fact]
	public void ValueAddedSubscriptionIsAnsweredUnpaid()
	{
		Env.Init();
		Env.Sql("INSERT INTO servicesubscription VALUES ('12100000088', 'S1', 'I1', '2010-01-01 00:00:00', '2099-12-31 23:59:59', 'tx88', '00', 0, '3')");
		var s = new Subscription();
		Assert.Single(s.GetSubscriptedServicesByUserID("12100000088").Tables[0].Rows);
		Assert.Single(s.GetAutocontinueSubscriptedServicesByUserID("12100000088").Tables[0].Rows);
		// Ordering another service for this user returns -1 with an error starting "unpaid".
		OrderResult r = s.SubscriptService(new OrderDetail { UserID = "12100000088", ServiceID = "S2", Fee = 500 });
		Assert.Equal(-1, r.Result);
		Assert.StartsWith("unpaid", r.ErrorDescription);
		Assert.Equal(-1, s.CancelSubscriptService(new CancelOrderDetail { UserID = "12100000088", TransactionID = "tx88" }).Result);
		// A query time inside the subscription window finds one row; a time before its start finds
		// none.
		Assert.Single(new QuerySerivce().PackageServiceQuery("12100000088", "S1", "I1", "2020-06-01 00:00:00").Tables[0].Rows);
		Assert.Empty(new QueryPacketService().PackageServiceQuery("12100000088", "S1", "I1", "2009-06-01 00:00:00").Tables[0].Rows);
	}

	[Fact]
	public void TransactionIdsAreDistinct()
	{
		var s = new Subscription();
		var ids = new System.Collections.Generic.HashSet<string>();
		var p = new RechargePreparer();
		// Each generator is called 1000 times in turn; all 2000 ids must differ, across the two
		// classes as well.
		for (int i = 0; i < 1000; i++) { ids.Add(s.getTransactionID("SP1")); ids.Add(p.getTransactionID("SP1")); }
		Assert.Equal(2000, ids.Count);
	}

	[Fact]
	public void GatewayKeysAndTransactions()
	{
		Env.Init();
		// Stores a 48-character key for SP9.
		Env.Sql("INSERT INTO ServiceProvider VALUES ('SP9', 'sp', '0123456789ABCDEFFEDCBA98765432100F1E2D3C4B5A6978')");
		// The day table's suffix matches the month and day in the query time, so TransactionQuery
		// finds the row in settlement.
		Env.Sql("CREATE TABLE bil_user_det_0621 (transaction_id varchar(36), user_id char(11), stamp_time datetime, finaldet_fee int, service_item_id varchar(20));" +
			"INSERT INTO bil_user_det_0621 VALUES ('tx7', '12100000001', '2010-06-21 12:00:00', 300, 'I1')", "settlement");
		Assert.Equal(48, new QuerySerivce().GetSPKEYFromDB("SP9").Length);
		// An unknown provider gets an empty string.
		Assert.Equal("", new Transaction().GetSPKEYFromDB("SP0"));
		Assert.Equal(300, new Transaction().TransactionQuery("tx7", "20100621120000").Tables[0].Rows[0]["finaldet_fee"]);
		// A malformed time string yields null rather than an empty set.
		Assert.Null(new Transaction().TransactionQuery("tx7", "2010x621"));
	}

	[Fact]
	public void VodClicksUploadOncePerDay()
	{
		Env.Init();
		DateTime day = new DateTime(2010, 3, 1);
		Assert.True(ClickStatisticSet.CanUploaded(day, "CP1"));
		var set = new ClickStatisticSet();
		set.Tables[0].Rows.Add(day, "t", "SP1", "CP1", "C1", 10L);
		set.Tables[0].Rows.Add(day, "t", "SP1", "CP1", "C2", 20L);
		Assert.True(set.Insert());
		// Once the rows for CP1 on that day are stored, the same day cannot be uploaded again.
		Assert.False(ClickStatisticSet.CanUploaded(day, "CP1"));
		// Instance reads one saved row by day, CP and content id.
		Assert.Equal(20L, ClickStatistic.Instance(day, "CP1", "C2").ClickCount);
	}

	[Fact]
	public void CustomerServiceFindsBroadbandUser()
	{
		string bb, id = Env.NewUser(out bb);
		// Looks up by the bare account name with account type "02".
		DataTable t = CustomerService.QueryUserInfoDetails(bb, "02");
		Assert.Equal(id, t.Rows[0]["UserID"]);
	}
}

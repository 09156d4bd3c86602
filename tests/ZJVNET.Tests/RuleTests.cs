/*
 * Checks the user rules and the broadband and IPTV checks against the BBMS accounts that Env
 * registers, including their error codes and messages. It also covers the identity-card, password,
 * account and nickname rules, freeze checks on blacklists, sequence ids and encryption round
 * trips. The last test stores an old-style password hash and checks that it migrates once.
 */
using System;
using System.Collections;
using Microsoft.ZJVNET.BusinessLogic.Business;
using Microsoft.ZJVNET.CommonFunction.SSOLIB;
using Xunit;

public class RuleTests
{
	[Theory]
	[InlineData("hz001", "pw1", 0, "")]
	[InlineData("hz001", "bad", -2, "输入密码错误")]
	[InlineData("nobody", "pw1", -1, "输入帐号错误")]
	[InlineData("wz001", "pw2", -4, "宽带帐号欠费暂停态")]
	public void BroadbandAuthenticationCodes(string account, string pwd, int code, string msg)
	{
		// Calling Init runs Env's static constructor, which starts the servers and adds the
		// accounts before the first lookup.
		Env.Init();
		string city, err;
		Assert.Equal(code, UserRule.AuthenticateAccountBroadBandwidth(account, pwd, out city));
		// The boolean check agrees with the numeric code and fills in the message shown for each
		// failure.
		Assert.Equal(code == 0, BroadBandWidthAccount.ValidateBroadBandAccount(account, pwd, out err));
		Assert.Equal(msg, err);
	}

	[Theory]
	[InlineData("hz001", 0, "001")]
	[InlineData("nobody", -1, "")]
	public void BroadbandQueryByAccountType(string account, int code, string city)
	{
		Env.Init();
		string c;
		// With account type "02", the HZ account gives city "001".
		Assert.Equal(code, UserRule.AuthenticateBroadBandByAccontType(account, "02", out c));
		Assert.Equal(city, c);
	}

	[Theory]
	[InlineData("10.1.2.3", true, 0, "hz001")]
	[InlineData("10.7.7.7", false, -20504, "")]
	[InlineData("10.9.9.9", false, -20501, "")] // two accounts online on the IP
	public void IptvAuthenticationByIp(string ip, bool ok, int code, string account)
	{
		Env.Init();
		int result; string type, acc, err;
		Assert.Equal(ok, new OneAllPass().AuthIP(ip, out result, out type, out acc, out err));
		Assert.Equal(code, result);
		Assert.Equal(account, acc ?? "");
	}

	[Theory]
	[InlineData("10.1.2.3", "00", "hz001")]
	[InlineData("10.7.7.7", "01", null)]
	public void HpAccountLookupByIp(string ip, string code, string account)
	{
		Env.Init();
		HPIPAuthResult r = new OneAllPass().UserInfoByHP(ip, "20261213120000");
		// Result "00" on a hit, with both Account and AccountName set to the account; "01" and
		// nulls on a miss.
		Assert.Equal(new[] { code, account, account }, new[] { r.Result, r.Account, r.AccountName });
	}

	[Fact]
	public void ConsumeGradeTakesServiceItemIds()
	{
		var ds = new SPConsumeGradeData();
		// Row values are set by column position; the third column is the service item id.
		ds.Tables[SPConsumeGradeData.TABLE_Name].Rows.Add("1", "SV01", "SI0001");
		Assert.Equal("SI0001", ds.Tables[SPConsumeGradeData.TABLE_Name].Rows[0][SPConsumeGradeData.FIELD_ServiceItemID]);
	}

	[Fact]
	public void MonitorLogsFourProbes()
	{
		Env.Init();
		long before = Convert.ToInt64(Env.Sql("SELECT count(*) FROM NIF_InterfaceTestInfo"));
		// One Test call writes four rows to NIF_InterfaceTestInfo.
		new InterfaceMonitor("10.1.2.3", "02", "hz001", "pw1").Test();
		Assert.Equal(before + 4, Convert.ToInt64(Env.Sql("SELECT count(*) FROM NIF_InterfaceTestInfo")));
		// The last of today's records for interface 4 carries the IP check's request text.
		IList found = new InterfaceDataAcessor().GetInterfaceTestInfoSeachResult(DateTime.Today, "", 4);
		var last = (InterfaceTestInfo)found[found.Count - 1];
		Assert.Contains("IPResult.Account=hz001", last.TestRequest);
		Assert.Equal("IP认证", new InterfaceDataAcessor().GetInterfaceInfo(4).InterfaceCaption);
	}

	/// <summary>
	/// 15 digits, or 18 characters ending in X, pass; 16 digits, or a letter inside the digits,
	/// fail.
	/// </summary>
	[Theory]
	[InlineData("330102800101001", true)]
	[InlineData("33010219800101001X", true)]
	[InlineData("3301021980010100", false)]
	[InlineData("33010219800101A01X", false)]
	public void IdentityCardNumbers(string number, bool ok) => Assert.Equal(ok, UserRule.CheckIdentityCardNumber(number));

	/// <summary>
	/// Rules checked: length 6 to 20, no sequential run, no repeated character, not contained in
	/// the account "zj0571x", and not on a fixed list.
	/// </summary>
	[Theory]
	[InlineData("a1b2c3", true, "")]
	[InlineData("12345", false, "密码没有通过校验(密码长度不能少于6位，多于20位)")]
	[InlineData("345678", false, "密码不能为顺序数字或字母")]
	[InlineData("777777", false, "密码不能为相同数字或字母")]
	[InlineData("zj0571", false, "密码不能和帐号相同，或包含于帐号之中")]
	[InlineData("nhadsl", false, "密码不能为特定密码")]
	public void SimpleBroadbandPasswords(string pwd, bool ok, string msg)
	{
		string err;
		Assert.Equal(ok, BroadBandWidthAccount.BroadBandAccountLoginSimplePassword("zj0571x", pwd, out err));
		Assert.Equal(msg, err);
	}

	[Theory]
	[InlineData("ab_12", true, true, true)]
	[InlineData("a b", false, false, true)]
	[InlineData("a$b", false, false, false)]
	public void AccountPasswordAndNickNameCharacters(string s, bool account, bool password, bool nick)
	{
		Assert.Equal(account, UserRule.CheckVipUserAccount(s));
		// The password check rejects '_', which the account and nickname checks accept; a space
		// passes only as a nickname, and '$' fails all three.
		Assert.Equal(password && s.IndexOf('_') < 0, UserRule.CheckUserPassword(s));
		Assert.Equal(nick, UserRule.CheckNickName(s));
	}

	[Theory]
	[InlineData("00", true)]
	[InlineData("01", true)]
	[InlineData("03", false)]
	[InlineData(null, false)]
	public void BlacklistFreezeAllowedOnlyForOpenUsers(string status, bool ok) => Assert.Equal(ok, StatusChangeCheck.IsBlackListBTypeFrozenAllowed(status));

	[Fact]
	public void SequenceIdsAreElevenDigitsAndIncrease()
	{
		Env.Init();
		// On the fresh data folder the "T","C" sequence starts at 12100000001 and goes up by one
		// for each call.
		long a = long.Parse(UserRule.GetSequenceID("T", "C")), b = long.Parse(UserRule.GetSequenceID("T", "C"));
		Assert.Equal(12100000001L, a);
		Assert.Equal(a + 1, b);
	}

	[Fact]
	public void EncryptionRoundTrips()
	{
		string key = "0123456789ABCDEFFEDCBA98765432100F1E2D3C4B5A6978";
		Assert.Equal("18912345678$100", Encryption.CommonDecrypt(key, Encryption.CommonEncrypt(key, "18912345678$100")));
		Assert.Equal("x", Encryption.Common3DESDecrypt(key, Encryption.Common3DESEncryptEx(key, "x")));
		Assert.Equal("hvfkN/qlp/zhXR3cuerq6jd2Z7g=", Encryption.CommonEncryptSHA1("a"));
		// The key's hex case does not change the ciphertext.
		Assert.Equal(Encryption.CommonEncrypt(key, "x"), Encryption.CommonEncrypt(key.ToLower(), "x"));
	}

	[Fact]
	public void OldPasswordMigratesOnce()
	{
		string bb, id = Env.NewUser(out bb), account = bb + "@isp.example";
		// Stores an old-style hash so the login falls back to the old-user check.
		Env.Sql("UPDATE [User] SET EncryptedPassword = '" + Cryptogram.ComputeHashString("old") + "' WHERE UserID = '" + id + "'");
		Assert.False(UserRule.CheckOldUser(account, "wrong"));
		Assert.True(UserRule.CheckOldUser(account, "old"));
		// A successful check rewrites the stored password in the EncryptPassword form, so the same
		// old password then fails.
		Assert.Equal(Cryptogram.EncryptPassword("old"), Env.Sql("SELECT EncryptedPassword FROM [User] WHERE UserID = '" + id + "'"));
		Assert.False(UserRule.CheckOldUser(account, "old"));
	}
}

using System;
using System.Data.SqlClient;
using System.IO;
using System.Runtime.Remoting;
using Microsoft.ZJVNET.BusinessLogic.Business;
using Microsoft.ZJVNET.Inteface.BBMSIF;
using ZjvnetPartners;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the stand-ins once (ports of App.config) over a fresh data folder, with two BBMS accounts.</summary>
static class Env
{
	static Env()
	{
		string data = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TestData");
		if (Directory.Exists(data)) Directory.Delete(data, true);
		SqlEngine.Database.DataFolder = data;
		new SqlServer.TdsServer().Start(14331);
		ZjvnetPartners.Program.Start(18331);
		RemotingConfiguration.RegisterWellKnownServiceType(typeof(ConBillServer), "ConBillServer", WellKnownObjectMode.SingleCall);
		BbmsServer.Accounts.Add(new BbmsAccount { Account = "hz001", Password = "pw1", UserNode = "HZ", Name = "Zhang", IDCardNumber = "330102198001010011", IdcardType = IdentityType.IDT_PASSPORT, IP = "10.1.2.3" });
		BbmsServer.Accounts.Add(new BbmsAccount { Account = "wz001", Password = "pw2", UserNode = "WZ", Name = "Li", Status = AuthenticationResult.AR_SUSPENDED_LACK_FEE, IP = "10.9.9.9" });
		BbmsServer.Accounts.Add(new BbmsAccount { Account = "wz002", Password = "pw3", UserNode = "WZ", Name = "Wang", IP = "10.9.9.9" });
	}

	public static void Init() { }

	public static string Conn(string catalog = "zjvnet") => "Data Source=127.0.0.1,14331;Initial Catalog=" + catalog + ";User ID=sa;Password=zjvnet;Pooling=false";

	/// <summary>Runs SQL on a catalog (test data); returns the first value.</summary>
	public static object Sql(string sql, string catalog = "zjvnet")
	{
		using (var cn = new SqlConnection(Conn(catalog))) { cn.Open(); return new SqlCommand(sql, cn).ExecuteScalar(); }
	}

	static int n;
	/// <summary>A new BBMS account of the node (password "pw").</summary>
	public static string Account(string node = "HZ")
	{
		string bb = node.ToLower() + (++n) + "x" + DateTime.Now.Ticks % 1000000;
		lock (BbmsServer.Accounts) BbmsServer.Accounts.Add(new BbmsAccount { Account = bb, Password = "pw", UserNode = node, Name = "User " + n, IdcardType = IdentityType.IDT_ID_CARD });
		return bb;
	}

	/// <summary>A new broadband user (a new BBMS account) registered through the portal's own registration; returns its user id.</summary>
	public static string NewUser(out string bb, string node = "HZ")
	{
		bb = Account(node);
		string id, err, account = "";
		if (!BroadBandWidthAccount.YdtBroadBandWidthAccountRegister(bb, "pw", "02", ref account, out id, out err)) throw new Exception("register: " + err);
		return id;
	}
}

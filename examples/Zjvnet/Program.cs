// Example start of the ZJVNET business layer: starts the stand-ins (SQL Server on 127.0.0.1:14330, the partner systems and
// this project's ConBillServer on 127.0.0.1:18330), registers a broadband user, locks and confirms a recharge, prints lookups.
using System;
using System.Data;
using System.Runtime.Remoting;
using Microsoft.ZJVNET.BusinessLogic.Business;

/// <summary>
/// The database, partner servers and the ConBillServer remoting type are started before any
/// business call, since each later step depends on them.
/// </summary>
class Program
{
	static void Main()
	{
		new SqlServer.TdsServer().Start(14330);
		ZjvnetPartners.Program.LoadAccounts(AppDomain.CurrentDomain.BaseDirectory + "accounts.txt");
		ZjvnetPartners.Program.Start(18330);
		// SingleCall creates a new ConBillServer for every remote call.
		RemotingConfiguration.RegisterWellKnownServiceType(typeof(ConBillServer), "ConBillServer", WellKnownObjectMode.SingleCall);

		string account = "", userId, err;
		bool ok = BroadBandWidthAccount.YdtBroadBandWidthAccountRegister("hz0571001", "pw571001", "02", ref account, out userId, out err);
		Console.WriteLine("register hz0571001: " + ok + " " + account + " " + userId + " " + err);
		// When registration fails, the account name is built from the login and domain and the
		// user ID is looked up from it, so the later steps still have a user.
		if (!ok) userId = UserRule.GetUserIDForSelfBusiness(account = "hz0571001" + "@isp.example");
		string city;
		// The same login is tried with the right and a wrong password, and both results are shown.
		Console.WriteLine("authenticate: " + UserRule.AuthenticateAccountBroadBandwidth("hz0571001", "pw571001", out city)
			+ ", wrong password: " + UserRule.AuthenticateAccountBroadBandwidth("hz0571001", "x", out city));
		Console.WriteLine("user " + userId + ": account " + UserRule.GetUserAccountByUserID(userId) + ", status " + UserRule.GetUserStatusByID(userId, out err)
			+ ", city " + new Code().GetCodeCity(UserRule.GetUserCityByID(userId, out err)));

		var preparer = new RechargePreparer();
		string phone = "13905710001", tx = preparer.getTransactionID("1000");
		Console.WriteLine("phone free: " + preparer.ValidateCallerPhone(phone));
		var lr = new LockRecord { Transactionid = tx, Userid = userId, Payphone = phone, Paytype = "01", Payfee = 5000, Paydes = "50 yuan", Ipaddress = "10.1.2.3", Payphonecity = "001" };
		// The phone is checked before and after locking, so the two printed results can be
		// compared.
		Console.WriteLine("lock: " + preparer.LockCallerPhone(lr, out err) + " " + err + "; phone free again: " + preparer.ValidateCallerPhone(phone));
		var ri = new RechargeInterface();
		Console.WriteLine("channel query: " + ri.DealQueryRecord(phone).GetQueryResultStr());
		Console.WriteLine("confirm: " + ri.DealComfirmRecord(0, tx, "").Result);
		// A second transaction reuses the lock record with a new ID. It is locked and queried but
		// not confirmed, which gives the reconcile calls a pending transaction.
		lr.Transactionid = tx = preparer.getTransactionID("1001");
		preparer.LockCallerPhone(lr, out err);
		ri.DealQueryRecord(phone);
		Console.WriteLine("reconcile (ConBillServer): " + new RealTimeConBillManager().DoConBillRealTime(tx, out err) + " " + err
			+ "; period run: " + new PeriodConBillManager().DoPeriodConBill(tx, out err));
		// The same date is both range bounds, so only today's log rows are listed.
		foreach (DataRow r in new RechargeManager().QueryRechargeLog(userId, DateTime.Today.ToString("yyyy-MM-dd"), DateTime.Today.ToString("yyyy-MM-dd")).Tables[0].Rows)
			Console.WriteLine("log: " + r["transactionid"] + " " + r["payfee"] + " " + r["lockstatus"]);
	}
}

/*
 * Locks a payer phone for a recharge, then drives that lock through the channel query and confirm
 * calls and through real-time and periodic reconciliation. A charge row is inserted into the
 * chargemiddle catalog only for the recharge that counts as paid.
 */
using System;
using System.Data;
using Microsoft.ZJVNET.BusinessLogic.Business;
using Xunit;

public class RechargeTests
{
	static int n;
	/// <summary>Locks a new phone for a recharge of the user (job 1); returns the phone.</summary>
	static string Lock(string userId = "12100000001")
	{
		Env.Init();
		var p = new RechargePreparer();
		// A counter plus the clock's ticks keeps each phone different within a run.
		string phone = "139" + (++n) + DateTime.Now.Ticks % 10000000, err;
		Assert.Equal(0, p.ValidateCallerPhone(phone));
		// The fee is passed as the integer 1250.
		Assert.Equal(0, p.LockCallerPhone(new LockRecord { Transactionid = p.getTransactionID("1" + n), Userid = userId, Payphone = phone, Paytype = "01", Payfee = 1250, Paydes = "d", Payphonecity = "001" }, out err));
		Assert.Equal(-1, p.ValidateCallerPhone(phone)); // a live lock refuses the phone
		return phone;
	}

	static string Read(string phone) => new RechargeInterface().DealQueryRecord(phone).Transactionid;
	static string Status(string tx) => new RealTimeConBillManager().GetLogRecordByTransactionid(tx).Lockstatus;

	[Fact]
	public void ChannelQueriesAndConfirmsLockedRecharge()
	{
		string phone = Lock();
		var ri = new RechargeInterface();
		// Fields split on '$': [0] result, [1] transaction id, [2] fee, [3] description.
		string[] q = ri.DealQueryRecord(phone).GetQueryResultStr().Split('$');
		Assert.Equal(new[] { "0", "1250", "d" }, new[] { q[0], q[2], q[3] });
		Assert.Equal(0, ri.DealComfirmRecord(0, q[1], "").Result);
		Assert.Equal(1, ri.DealComfirmRecord(0, q[1], "").Result); // the lock is gone
		// A confirmed lock ends with status "02".
		Assert.Equal("02", Status(q[1]));
		Assert.Equal(1, ri.DealQueryRecord(phone).Result);
	}

	[Fact]
	public void ReconciliationSucceedsOnlyForAReportedCharge()
	{
		string paid = Read(Lock()), unpaid = Read(Lock()), err;
		// The unpaid lock, already read by the query, appears once in the list that period
		// reconciliation works from.
		Assert.Single(new PeriodConBillManager().QueryRechargeLockReaded().Tables[0].Select("transactionid='" + unpaid + "'"));
		Env.Sql("INSERT INTO EBI_ChargeDetail VALUES ('" + paid + "', '', 1250, getdate())", "chargemiddle");
		Assert.Equal(0, new RealTimeConBillManager().DoConBillRealTime(paid, out err));
		// Real-time reconciliation returns 1 when there is no charge row, and periodic
		// reconciliation then settles the lock with status "03".
		Assert.Equal(1, new RealTimeConBillManager().DoConBillRealTime(unpaid, out err));
		Assert.Equal(0, new PeriodConBillManager().DoPeriodConBill(unpaid, out err));
		Assert.Equal(new[] { "02", "03" }, new[] { Status(paid), Status(unpaid) });
	}

	[Fact]
	public void RechargeLogShowsFeeInYuan()
	{
		string bb, user = Env.NewUser(out bb), day = DateTime.Today.ToString("yyyy-MM-dd");
		Lock(user);
		DataRow r = new RechargeManager().QueryRechargeLog(user, day, day).Tables[0].Rows[0];
		// The stored fee of 1250 is shown as 12.5, the fee divided by 100.
		Assert.Equal(12.5m, Convert.ToDecimal(r["payfee"]));
		// A lock that was neither confirmed nor reconciled is listed with the label "过期".
		Assert.Equal("过期", r["lockstatus"]);
	}
}

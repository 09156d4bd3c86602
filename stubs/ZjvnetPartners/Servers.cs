// Stand-in: the servers of ZJVNET's remote partner systems, reached over .NET Remoting (TCP, 127.0.0.1): the BBMS
// broadband account system (account check, user query, IP lookup) over its own account list, and the billing
// center, which takes no payment here (every order is answered unpaid, so there is nothing to cancel).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using Microsoft.ZJVNET.Inteface.BBMSIF;
using SolreRen.ZJVNET.SimpleBilling.Interface;

namespace ZjvnetPartners
{
	/// <summary>One broadband account of the BBMS stand-in.</summary>
	public class BbmsAccount
	{
		public string Account, Password, UserNode, Name, IDCardNumber, IdcardType, IP;
		public AuthenticationResult Status = AuthenticationResult.AR_AUTH_PASSED;
	}

	public class BbmsServer : MarshalByRefObject, IBBMSInterface, IBBMSIPInterface
	{
		public static readonly List<BbmsAccount> Accounts = new List<BbmsAccount>();

		static BbmsAccount Find(string account) { lock (Accounts) return Accounts.FirstOrDefault(a => a.Account == account); }

		public AuthenticateInfo AuthenticateAccount(string accountType, string account, string password)
		{
			BbmsAccount a = Find(account);
			return new AuthenticateInfo { Result = a == null ? AuthenticationResult.AR_ACCOUNT_ISNOT_EXISTED : a.Password != password ? AuthenticationResult.AR_WRONG_PASSWORD : a.Status };
		}

		public UserProfile UserInfoQuery(string accountType, string account)
		{
			BbmsAccount a = Find(account);
			if (a == null) return new UserProfile { Result = AuthenticationResult.AR_ACCOUNT_ISNOT_EXISTED };
			return new UserProfile { Result = AuthenticationResult.AR_AUTH_PASSED, UserNode = a.UserNode, AccountName = a.Name, IDCardNumber = a.IDCardNumber, IdcardType = a.IdcardType };
		}

		public IPAuthProfile IPAuthenticate(string ip)
		{
			List<BbmsAccount> online;
			lock (Accounts) online = Accounts.Where(a => a.IP == ip).ToList();
			if (online.Count == 0) return new IPAuthProfile { Result = "01", Description = "no account on " + ip };
			if (online.Count > 1) return new IPAuthProfile { Result = "02", Description = online.Count + " accounts on " + ip };
			return new IPAuthProfile { Result = "00", Description = "found", AccountType = "02", Account = online[0].Account };
		}

		public override object InitializeLifetimeService() { return null; }
	}

	public class BillingCenter : MarshalByRefObject, ISubscriptionCenterPayment, ICancelSubscription
	{
		public int SubscriptionCenterPayment(string senderID, string provinceID, string userID, string txID, string parentTxID, string spID,
			string serviceID, string serviceItemID, string serviceName, int fee, string payType, string autoContinue,
			DateTime startTime, DateTime endTime, DateTime timeStamp, ref string errorDescription)
		{
			errorDescription = "unpaid: user " + userID + " has not paid " + fee + " for " + serviceID;
			return -1;
		}

		public int CancelSubscription(string senderID, string provinceID, string userID, string txID, string payType, DateTime timeStamp, ref string errorDescription)
		{
			errorDescription = "no subscription " + txID + " of user " + userID;
			return -1;
		}
	}

	public static class Program
	{
		/// <summary>Serves both systems on the port: BBMS as BBMSAuth, BBMSQuery and BBMSIP, the billing center as SubCenter and CancelSub.</summary>
		public static void Start(int port)
		{
			ChannelServices.RegisterChannel(new TcpChannel(new Hashtable { { "name", "tcp" + port }, { "port", port }, { "bindTo", "127.0.0.1" } }, null, null), false);
			var bbms = new BbmsServer();
			foreach (string uri in new[] { "BBMSAuth", "BBMSQuery", "BBMSIP" }) RemotingServices.Marshal(bbms, uri);
			var billing = new BillingCenter();
			RemotingServices.Marshal(billing, "SubCenter");
			RemotingServices.Marshal(billing, "CancelSub");
		}

		/// <summary>Accounts file lines: account,password,status,node,name,idcard,idtype,ip (status: an AuthenticationResult name).</summary>
		public static void LoadAccounts(string file)
		{
			foreach (string line in File.ReadAllLines(file))
			{
				string[] f = line.Split(',');
				if (f.Length < 8 || line.StartsWith("#")) continue;
				lock (BbmsServer.Accounts)
					BbmsServer.Accounts.Add(new BbmsAccount { Account = f[0], Password = f[1], Status = (AuthenticationResult)Enum.Parse(typeof(AuthenticationResult), f[2]),
						UserNode = f[3], Name = f[4], IDCardNumber = f[5], IdcardType = f[6], IP = f[7] });
			}
		}

		static void Main(string[] args)
		{
			if (args.Length > 1) LoadAccounts(args[1]);
			Start(args.Length > 0 ? int.Parse(args[0]) : 18085);
			Console.WriteLine("ZJVNET partner systems on tcp://127.0.0.1:" + (args.Length > 0 ? args[0] : "18085"));
			System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
		}
	}
}

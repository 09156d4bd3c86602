// Stand-in: the contract assemblies of ZJVNET's remote partner systems, the provincial broadband account system (BBMS)
// and the billing (subscription) center, with only the members that the portal calls.
using System;

namespace Microsoft.ZJVNET.Inteface.BBMSIF
{
	public enum AuthenticationResult
	{
		AR_AUTH_PASSED, AR_ACCOUNT_ISNOT_EXISTED, AR_WRONG_PASSWORD, AR_SUSPENDED_NORMALLY, AR_SUSPENDED_LACK_FEE,
		AR_SUSPENDED_BLOCKED, AR_QUITED, AR_COMMON_ACCOUNT, AR_OTHER_EXCEPTION
	}

	public static class IdentityType
	{
		public const string IDT_ID_CARD = "ID", IDT_HUIXIANG_CARD = "HX", IDT_OFFICER_CARD = "OF", IDT_OP_LICENSE = "OP",
			IDT_TAIBAO_CARD = "TB", IDT_PASSPORT = "PP", IDT_OTHERS = "OT";
	}

	[Serializable] public class AuthenticateInfo { public AuthenticationResult Result = AuthenticationResult.AR_OTHER_EXCEPTION; }

	[Serializable]
	public class UserProfile
	{
		public AuthenticationResult Result = AuthenticationResult.AR_OTHER_EXCEPTION;
		public string UserNode, AccountName, IDCardNumber, IdcardType;
	}

	/// <summary>Result: 00 found, 01 no account, 02 several accounts on the IP, 99 system error.</summary>
	[Serializable] public class IPAuthProfile { public string Result, Description, AccountType, Account; }

	public interface IBBMSInterface
	{
		AuthenticateInfo AuthenticateAccount(string accountType, string account, string password);
		UserProfile UserInfoQuery(string accountType, string account);
	}

	public interface IBBMSIPInterface { IPAuthProfile IPAuthenticate(string ip); }
}

namespace SolreRen.ZJVNET.SimpleBilling.Interface
{
	public interface ISubscriptionCenterPayment
	{
		int SubscriptionCenterPayment(string senderID, string provinceID, string userID, string txID, string parentTxID, string spID,
			string serviceID, string serviceItemID, string serviceName, int fee, string payType, string autoContinue,
			DateTime startTime, DateTime endTime, DateTime timeStamp, ref string errorDescription);
	}

	public interface ICancelSubscription
	{
		int CancelSubscription(string senderID, string provinceID, string userID, string txID, string payType, DateTime timeStamp, ref string errorDescription);
	}
}

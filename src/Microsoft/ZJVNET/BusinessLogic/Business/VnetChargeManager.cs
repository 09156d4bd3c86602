/*
 * Defines a placeholder VnetChargeManager; a ChargeFactory whose static methods each build a new
 * LockOperator, RechargeDealor or ConBillOperator and hand it back as its interface; and
 * LockRecord, a property bag mirroring one lock-table row. Callers that go through the factory see
 * only the interfaces.
 */
using System;
using Microsoft.ApplicationBlocks.MCSChina.DataAccess ; 
using System.Data.SqlClient;
using Microsoft.ZJVNET.CommonFunction.ErrorHandling ; 

namespace Microsoft.ZJVNET.BusinessLogic.Business
{
	/// <summary>
	/// Has no members beyond an empty constructor.
	/// </summary>
	public class VnetChargeManager
	{
		public VnetChargeManager()
		{
		}



	}
	

	
	//本地化抽象工厂类
	public class ChargeFactory
	{
		/// <summary>
		/// Each factory call returns a fresh instance; nothing is cached or shared between callers.
		/// </summary>
		public static ILockOperator CreateLockOperator()
		{
			ILockOperator iLockOperator = new LockOperator();
			return iLockOperator;
		}
		public static IRechargeDealor CreateRechargeDealor()
		{
			IRechargeDealor iRechargeDealor = new RechargeDealor();
			return iRechargeDealor;
		}
		public static IConBillOperator CreateConBillOperator()
		{
			IConBillOperator iConBillOperator = new ConBillOperator();
			return iConBillOperator;
		}
	}
	
    /// <summary>
	/// LockRecord 锁定表的记录
	/// </summary>
	public class LockRecord
	{
		/// <summary>
		/// Lockid reads -1 until assigned; every other field starts at its type default, so strings
		/// are null, Payfee is 0 and both times are DateTime.MinValue.
		/// </summary>
		private int _lockid = -1;
		private string _transactionid;
		private string _userid;
		private string _payphone;
		private string _paytype;
		private int _payfee;
		private string _paydes;
		private string _lockstatus;
		private DateTime _locktime;
		private DateTime _expiretime;
		private string _ipaddress;
		private string _remark;
		private string _payphonecity;		
		/// <summary>
		/// Each property is a plain get and set over its field, with no validation.
		/// </summary>
		public int Lockid{
			get{return _lockid;}
			set{_lockid=value;}
				
		}
		public string Transactionid{
			get{return _transactionid;}
			set{_transactionid=value;}
		}
		public string Userid{
			get{return _userid;}
			set{_userid=value;}
		}
		public string Payphone{
			get{return _payphone;}
			set{_payphone=value;}
		}
		public string Paytype{
			get{return _paytype;}
			set{_paytype=value;}
		}
		public int Payfee{
			get{return _payfee;}
			set{_payfee=value;}
		}
		public string Paydes{
			get{return _paydes;}
			set{_paydes=value;}
		}
		public string Lockstatus{
			get{return _lockstatus;}
			set{_lockstatus=value;}
		}
		public DateTime Locktime{
			get{return _locktime;}
			set{_locktime=value;}
		}
		public DateTime Expiretime{
			get{return _expiretime;}
			set{_expiretime=value;}
		}
		public string Ipaddress{
			get{return _ipaddress;}
			set{_ipaddress=value;}
		}
		public string Remark{
			get{return _remark;}
			set{_remark=value;}
		}

		public string Payphonecity{
			get{return _payphonecity;}
			set{_payphonecity=value;}
		}

	}
}

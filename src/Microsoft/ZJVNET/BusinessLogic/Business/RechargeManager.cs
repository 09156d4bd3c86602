/*
 * Runs read-only reports over the recharge log and lock tables through SqlHelper, returning each
 * result as a DataSet. Each method builds one parameterized SELECT. The filter queries turn every
 * text filter into a prefix LIKE pattern and widen the end date by one day. The other two match a
 * single user exactly. All share one connection string field and pass failures back to the caller.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using Microsoft.ApplicationBlocks.MCSChina.DataAccess;

namespace Microsoft.ZJVNET.BusinessLogic.Business
{

	// 充值日志查询
	public class RechargeManager
	{

		/// <summary>
		/// Read from the DBConnectionStr app setting when the instance is created; every query here
		/// connects with it.
		/// </summary>
		private string strDbCon=ConfigurationSettings.AppSettings["DBConnectionStr"];
		
		/// <summary>
		/// Filters EBI_LogDetail joined to the user table. Every text filter is a prefix match, so
		/// an empty or null filter becomes '%' and accepts any non-null value. Because the joined
		/// user's cityid and useraccount are tested too, log rows without a matching user drop out.
		/// </summary>
		public DataSet QueryRechargeLog(string userid,string useraccount,string payphone,string transactionid,string cityid,string lockStatus,string paytype,
			string startTime,string endTime)
		{
			try
			{
				// payfee is divided by 100 and held to two decimals, so 1250 comes back as 12.50.
				// Status codes 00 to 03 become text labels and any other code becomes an empty
				// string. The account has its domain suffix stripped.
				string strSQL = " select t1.Lockid as lockid, t1.transactionid as transactionid, t1.Userid as userid, t1.payphone as payphone, t1.paytype as paytype, cast((t1.payfee/100.0) as numeric(12,2)) as payfee, t1.paydes as paydes, lockstatus =  case t1.lockstatus when '00' then '过期' when '01' then '已读' when '02' then '成功' when '03' then '失败' else '' end , t1.locktime as locktime, t1.expiretime as expiretime, t1.ipaddress as ipaddress, t1.remark as remark,Replace(t2.useraccount,'@isp.example','') as useraccount  from dbo.EBI_LogDetail t1 left join [user] t2 on t1.userid = t2.userid   where t1.transactionid like @TransactionID and t1.userid like @UserID and t1.payphone like @PayPhone and t2.cityid like @CityID and t2.useraccount like @UserAccount and t1.lockstatus like @LockStatus and t1.PayType like @PayType and t1.locktime >= @Lockbegintime and t1.locktime <= @Lockendtime  order by t1.lockid desc ";
				
				// The end bound is the parsed end date plus one day: midnight of day D becomes
				// midnight of D+1, so all of day D is included. DateTime.Parse throws on
				// unreadable text before any query runs.
				SqlParameter[] parameter =
					new SqlParameter[]{
										  new SqlParameter("@TransactionID",SqlDbType.VarChar, 41),
										  new SqlParameter("@UserID",SqlDbType.VarChar, 12),
										  new SqlParameter("@CityID",SqlDbType.VarChar, 4),
										  new SqlParameter("@PayPhone",SqlDbType.VarChar, 21),
										  new SqlParameter("@LockStatus",SqlDbType.VarChar, 3),
										  new SqlParameter("@PayType",SqlDbType.VarChar, 3),
										  new SqlParameter("@UserAccount",SqlDbType.VarChar,66),
										  new SqlParameter("@Lockbegintime",DateTime.Parse(startTime)),
										  new SqlParameter("@Lockendtime",DateTime.Parse(endTime).AddDays(1))
									  };

				// Values are set by array position, not argument order: index 2 is @CityID and 3
				// is @PayPhone, so reordering the array means rewriting these lines.
				parameter[0].Value	=	transactionid+"%";
				parameter[1].Value	=	userid+"%";
				parameter[2].Value	=	cityid+"%";
				parameter[3].Value	=	payphone+"%";
				parameter[4].Value	=	lockStatus+"%";
				parameter[5].Value	=	paytype+"%";
				parameter[6].Value	=	useraccount+"%";
				
				return SqlHelper.ExecuteDataset(strDbCon,CommandType.Text,strSQL,parameter);
			}
			catch(Exception e)
			{
				// Any failure, including a bad date string, reaches the caller as the same
				// exception object.
				throw e;
			}
		}

		/// <summary>
		/// Single-user overload: exact match on userid over the same date window, with the same
		/// output columns.
		/// </summary>
		public DataSet QueryRechargeLog(string userid,string startTime,string endTime)
		{
			try
			{
				string strSQL = " select t1.Lockid as lockid, t1.transactionid as transactionid, t1.Userid as userid, t1.payphone as payphone, t1.paytype as paytype, cast((t1.payfee/100.0) as numeric(12,2)) as payfee, t1.paydes as paydes, lockstatus =  case t1.lockstatus when '00' then '过期' when '01' then '已读' when '02' then '成功' when '03' then '失败' else '' end , t1.locktime as locktime, t1.expiretime as expiretime, t1.ipaddress as ipaddress, t1.remark as remark,Replace(t2.useraccount,'@isp.example','') as useraccount  from dbo.EBI_LogDetail t1 left join [user] t2 on t1.userid = t2.userid   where t1.userid = @UserID and t1.locktime >= @Lockbegintime and t1.locktime <= @Lockendtime  order by t1.lockid desc ";
				
				SqlParameter[] parameter =
					new SqlParameter[]{
						new SqlParameter("@UserID",SqlDbType.VarChar, 11),
						new SqlParameter("@Lockbegintime",DateTime.Parse(startTime)),
						new SqlParameter("@Lockendtime",DateTime.Parse(endTime).AddDays(1))
					};

				parameter[0].Value	=	userid;
				
				return SqlHelper.ExecuteDataset(strDbCon,CommandType.Text,strSQL,parameter);
			}
			catch(Exception e)
			{
				throw e;
			}
		}

		// 查询锁定
		public DataSet QueryRechargeLock(string userid,string useraccount,string payphone,string transactionid,string cityid,string lockStatus,string paytype, string startTime,string endTime)
		{
			try
			{
				// Same filters as QueryRechargeLog but over EBI_LockDetail, where code 00 is
				// labelled 锁定 instead of 过期.
				string strSQL = " select t1.Lockid as lockid, t1.transactionid as transactionid, t1.Userid as userid, t1.payphone as payphone, t1.paytype as paytype, cast((t1.payfee/100.0) as numeric(12,2)) as payfee, t1.paydes as paydes, lockstatus =  case t1.lockstatus when '00' then '锁定' when '01' then '已读' when '02' then '成功' when '03' then '失败' else '' end , t1.locktime as locktime, t1.expiretime as expiretime, t1.ipaddress as ipaddress, t1.remark as remark,Replace(t2.useraccount,'@isp.example','') as useraccount  from dbo.EBI_LockDetail t1 left join [user] t2 on t1.userid = t2.userid   where t1.transactionid like @TransactionID and t1.userid like @UserID and t1.payphone like @PayPhone and t2.cityid like @CityID and t2.useraccount like @UserAccount and t1.lockstatus like @LockStatus and t1.PayType like @PayType and t1.locktime >= @Lockbegintime and t1.locktime <= @Lockendtime  order by t1.lockid desc ";
				
				SqlParameter[] parameter =
					new SqlParameter[]{
										  new SqlParameter("@TransactionID",SqlDbType.VarChar, 41),
										  new SqlParameter("@UserID",SqlDbType.VarChar, 12),
										  new SqlParameter("@CityID",SqlDbType.VarChar, 4),
										  new SqlParameter("@PayPhone",SqlDbType.VarChar, 21),
										  new SqlParameter("@LockStatus",SqlDbType.VarChar, 3),
										  new SqlParameter("@PayType",SqlDbType.VarChar, 3),
										  new SqlParameter("@UserAccount",SqlDbType.VarChar,66),
										  new SqlParameter("@Lockbegintime",DateTime.Parse(startTime)),
										  new SqlParameter("@Lockendtime",DateTime.Parse(endTime).AddDays(1))
									  };

				// Same positional mapping as in QueryRechargeLog; keep it in step with the array.
				parameter[0].Value	=	transactionid+"%";
				parameter[1].Value	=	userid+"%";
				parameter[2].Value	=	cityid+"%";
				parameter[3].Value	=	payphone+"%";
				parameter[4].Value	=	lockStatus+"%";
				parameter[5].Value	=	paytype+"%";
				parameter[6].Value	=	useraccount+"%";
				
				return SqlHelper.ExecuteDataset(strDbCon,CommandType.Text,strSQL,parameter);
			}
			catch(Exception e)
			{
				throw e;
			}
		}

		// 查询星光测试用户的充值记录
		public DataSet StarSkyChargeHistoryQuery(string UserID)
		{

			try
			{
				// Lists every EBI_LogDetail row for one user, newest locktime first. There is no
				// date window and no user join, so there is no account column. The status label is
				// returned as lockstatusname.
				string strSQL = "SELECT transactionid,UserId,payphone,cast((payfee/100.0) as numeric(12,2)) as payfee, case lockstatus when '00' then '锁定' when '01' then '已读' when '02' then '成功' when '03' then '失败' else '' end lockstatusname, locktime,expiretime,ipaddress from EBI_LogDetail where  UserID = @UserID order by locktime desc";
				
				SqlParameter[] parameter =
					new SqlParameter[]{
						new SqlParameter("@UserID",SqlDbType.Char, 11)
					};

				parameter[0].Value	= UserID;

				return SqlHelper.ExecuteDataset(strDbCon,CommandType.Text,strSQL,parameter);
			
			}
			catch(Exception e)
			{
				throw e;  
			}
			
		}

	}

	
}

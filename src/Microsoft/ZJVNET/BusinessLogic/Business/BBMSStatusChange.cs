/*
 * Syncs user account statuses in the [User] table with status changes queued in
 * UserStatusChangedFromBBMS, using OperateFlag values 0 to 3 to track each queued row.
 * ChangeUserStatus first expires stale flag-2 rows, then archives flag-1 and flag-3 rows to the
 * backup table. It then works through the pending rows one at a time, each in its own transaction
 * on a shared connection. Each row is marked flag 1 when handled; if an update fails, it is rolled
 * back and marked flag 2 so a later run retries it.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using Microsoft.ApplicationBlocks.MCSChina.DataAccess;
using Microsoft.ZJVNET.CommonFunction.ErrorHandling;
using Microsoft.ZJVNET.Inteface.BBMSIF;

namespace Microsoft.ZJVNET.BusinessLogic.Business
{
	/// <summary>
	/// BBMSStatusChange 的摘要说明。
	/// </summary>
	public class BBMSStatusChange
	{
		/// <summary>
		/// The four switches are read once, when the class is first used, and only the exact value
		/// "On" turns a branch on.
		/// </summary>
		private static string FrozenChargePay=System.Configuration.ConfigurationSettings.AppSettings["FrozenChargePay"];
		private static string WriteOffChargePay=System.Configuration.ConfigurationSettings.AppSettings["WriteOffChargePay"];
		private static string FrozenAfterPay=System.Configuration.ConfigurationSettings.AppSettings["FrozenAfterPay"];
		private static string WriteOffAfterPay=System.Configuration.ConfigurationSettings.AppSettings["WriteOffAfterPay"];
		/// <summary>
		/// A missing or non-numeric ExpireDay setting makes int.Parse throw when the class is first
		/// used.
		/// </summary>
		private static int ExpireDay=int.Parse(System.Configuration.ConfigurationSettings.AppSettings["ExpireDay"]);
		private static string strDbCon = System.Configuration.ConfigurationSettings.AppSettings["DBConnectionStr"];
		public BBMSStatusChange()
		{
		}

		/// <summary>
		/// Treats timeStamp as milliseconds since 1970-1-1 and multiplies by 10000 to get
		/// 100-nanosecond ticks. For example, "86400000" gives 864000000000 ticks, which is one day
		/// after the epoch.
		/// </summary>
		private static System.DateTime GetTimeString ( string timeStamp ) 
		{ 
			long lTime = Convert.ToInt64 ( timeStamp ) * 10000; 
			lTime += System.DateTime.Parse ( "1970-1-1" ).Ticks; 
			return new DateTime ( lTime ); 
		} 

		public static void ChangeUserStatus()
		{
			// Stays -1 unless a DVAPException is caught, so an archive failure is reported with id
			// -1.
			int errid=-1;
			string errmessage="";

			SqlConnection conn=new SqlConnection(strDbCon);
			SqlTransaction trans=null;
			SqlDataReader dr=null;

			try
			{
				string strSQL="";
				try
				{
					// This runs outside the transaction, and any error from it is swallowed, so
					// the rest of the run goes on. Flag-2 rows whose OperateTime is ExpireDay or
					// more days old become flag 3, and the archive step below then moves them
					// out.
					strSQL ="UPDATE UserStatusChangedFromBBMS SET  OperateTime=getdate(), OperateFlag=3 where OperateFlag=2 and dateadd(day,@ExpireDay,OperateTime)<=getdate()";
					SqlHelper.ExecuteReader(strDbCon,CommandType.Text,strSQL,new SqlParameter("@ExpireDay",ExpireDay));
				}
				catch
				{
				}

				// The connection is opened only after the expiry step, which used its own
				// connection from strDbCon.
				conn.Open();
				trans=conn.BeginTransaction();
				try
				{
					// The INSERT and the DELETE share one transaction, so a failure leaves both
					// tables unchanged. The column list is matched by position, which is why
					// Account can be aliased.
					strSQL ="INSERT INTO UserStatusChangedFromBBMSBackUp SELECT AccountTimeStamp, AccountType, Account Account1,AccountStatus,OperateTime,OperateFlag FROM UserStatusChangedFromBBMS  where OperateFlag=1 or OperateFlag=3";
					SqlHelper.ExecuteNonQuery(trans,CommandType.Text,strSQL);
					strSQL="delete from  UserStatusChangedFromBBMS  where OperateFlag=1 or OperateFlag=3";
					SqlHelper.ExecuteNonQuery(trans,CommandType.Text,strSQL);
					trans.Commit();
				}
				catch(Exception e1)
				{
					trans.Rollback();
					throw new DVAPException(errid,e1.Message);
				}
				trans=null;
		
				// Picks only AccountType '02' rows that are new (flag 0) or failed and not yet
				// expired (flag 2). Ordering by AccountTimeStamp applies older changes for the
				// same account first.
				strSQL ="SELECT [RID], [AccountTimeStamp], [AccountType], [Account], [AccountStatus], [OperateTime], [OperateFlag] FROM [UserStatusChangedFromBBMS] where   [AccountType]='02'and ( [OperateFlag]=0 or (OperateFlag=2 and dateadd(day,@ExpireDay,OperateTime)>getdate())) order by  AccountTimeStamp ";
				DataSet ds=SqlHelper.ExecuteDataset(conn,CommandType.Text,strSQL,new SqlParameter("@ExpireDay",ExpireDay));
				// One User instance is reused for every row, with UserId reset before each history
				// insert.
				User olcpf =new User();
				int i;
				if(  ds.Tables[0].Rows.Count <=0)  return ;
				
				for( i=0; i<ds.Tables[0].Rows.Count; i++)
				{
					// Marking the row flag 1 inside this transaction means every rollback below
					// also undoes that mark.
					trans=conn.BeginTransaction();
					try
					{
						int RID=int.Parse(ds.Tables[0].DefaultView[i]["RID"].ToString());
						string account=ds.Tables[0].DefaultView[i]["Account"].ToString();
						// Drops the last three characters of the account before matching
						// BroadBandwidthAccount. An account shorter than three characters makes
						// Substring throw, which reaches the generic catch below.
						account=account.Substring(0,account.Length-3);
						string accountstatus=ds.Tables[0].DefaultView[i]["AccountStatus"].ToString();
						string ACCOUNTTIMESTAMP=ds.Tables[0].DefaultView[i]["AccountTimeStamp"].ToString();

						strSQL="update UserStatusChangedFromBBMS set  OperateFlag=@OperateFlag , OperateTime=@OperateTime where RID=@RID";
						SqlParameter[] param1 ={new SqlParameter("@OperateFlag",1),
												 new SqlParameter("@OperateTime",System.DateTime.Now),
												 new SqlParameter("@RID",RID)};
						// No row updated means the queued row is gone, so it is skipped without
						// any flag change.
						if(  SqlHelper.ExecuteNonQuery(trans,CommandType.Text,strSQL,param1)<1)
						{
							trans.Rollback();
							continue;
						}


						
						strSQL="select UserId,Status,CashBalance,VnetCardBalance,PaymentType from [User] where BroadBandwidthAccount=@Account and Status in('03','02','00','01')";
						SqlParameter param2=new SqlParameter("@Account",SqlDbType.VarChar,40);
						param2.Value=account;
						dr=SqlHelper.ExecuteReader(trans,CommandType.Text,strSQL,param2);
						// With no matching user in status 00 to 03, the commit keeps flag 1, so
						// the next run archives the row.
						if(!dr.Read())
						{
							dr.Close();
							trans.Commit();
							continue;
						}
						string userid=dr["UserId"].ToString();
						// A null balance becomes an empty string, and long.Parse then throws into
						// the generic catch.
						long cashbalance=long.Parse(dr["CashBalance"].ToString());
						long vnetcardbalance=long.Parse(dr["VnetCardBalance"].ToString());
						string userstatus=	dr["Status"].ToString();
						string paymenttype=dr["PaymentType"].ToString();
						dr.Close();
						if( accountstatus==AccountStautsBBMS.ASB_ARREARAGE_BLACKLIST_FROZEN ||  accountstatus==AccountStautsBBMS.ASB_BLACKLIST_FROZEN || accountstatus==AccountStautsBBMS.ASB_NORMAL_FROZEN)
						{
							// Only users in status "00" are frozen; for any other status the
							// commit keeps flag 1 and nothing else changes.
							if( userstatus!="00")  //原用户状态非开户状态
							{
								trans.Commit();
								continue;
							}
							if( FrozenChargePay=="On" && paymenttype=="03" ) //冻结强制缴费，且为预存费
							{
								olcpf.UserId=userid;
								if(  olcpf.UserHistoryInsert(trans,"冻结前状态") <1)
								{
									// After the rollback, flag 2 is written outside the
									// transaction through strDbCon, so the row is selected again
									// until ExpireDay passes.
									trans.Rollback();
									strSQL="update UserStatusChangedFromBBMS set  OperateFlag=@OperateFlag  where RID=@RID";
									SqlParameter[] param7 ={new SqlParameter("@OperateFlag",2),
															  new SqlParameter("@RID",RID)};
									SqlHelper.ExecuteNonQuery(strDbCon,CommandType.Text,strSQL,param7);
									continue;
								}

								strSQL="update [User] set Status=@UserStatus where UserId=@UserId ";
								SqlParameter[] param3={	new SqlParameter("@UserStatus",SqlDbType.Char,2),
														  new SqlParameter("@UserId",SqlDbType.Char,11)};
								param3[0].Value="02";
								param3[1].Value=userid;
								if(  SqlHelper.ExecuteNonQuery(trans,CommandType.Text,strSQL,param3)<1)
								{
									trans.Rollback();
									strSQL="update UserStatusChangedFromBBMS set  OperateFlag=@OperateFlag  where RID=@RID";
									SqlParameter[] param4 ={new SqlParameter("@OperateFlag",2),
															  new SqlParameter("@RID",RID)};
									SqlHelper.ExecuteNonQuery(strDbCon,CommandType.Text,strSQL,param4);
									continue;
								}
							}
							else if(FrozenAfterPay=="On" && paymenttype=="02") //冻结后，处理---计划任务
							{
							}
						}
						else if( accountstatus ==AccountStautsBBMS.ASB_Normal)
						{
							// A negative combined balance, for example cash -500 plus card 200,
							// leaves the user frozen and keeps flag 1.
							if(  cashbalance+vnetcardbalance<0)
							{
								trans.Commit();
								continue;
							}
							if( FrozenChargePay=="On" && paymenttype=="03" ) //冻结强制缴费，且为预存费
							{
								olcpf.UserId=userid;
								if(  olcpf.UserHistoryInsert(trans,"解冻前状态") <1)
								{
									trans.Rollback();
									strSQL="update UserStatusChangedFromBBMS set  OperateFlag=@OperateFlag  where RID=@RID";
									SqlParameter[] param7 ={new SqlParameter("@OperateFlag",2),
															  new SqlParameter("@RID",RID)};
									SqlHelper.ExecuteNonQuery(strDbCon,CommandType.Text,strSQL,param7);
									continue;
								}

								// Only a user currently in "02" is set back to "00". An account
								// already in "00" matches no row, so the queued row gets flag 2
								// and is retried until it expires.
								strSQL="update [User] set Status=@Status where UserId=@UserId and  Status=@Status1";
								SqlParameter[] param5 ={new SqlParameter("@UserId",SqlDbType.Char,11),
														  new SqlParameter("@Status",SqlDbType.Char,2),
														  new SqlParameter("@Status1",SqlDbType.Char,2)};
								param5[0].Value=userid;
								param5[1].Value="00";
								param5[2].Value="02";
								if(  SqlHelper.ExecuteNonQuery(trans,CommandType.Text,strSQL,param5)<1)
								{
									trans.Rollback();
									strSQL="update UserStatusChangedFromBBMS set  OperateFlag=@OperateFlag  where RID=@RID";
									SqlParameter[] param6 ={new SqlParameter("@OperateFlag",2),
															  new SqlParameter("@RID",RID)};
									SqlHelper.ExecuteNonQuery(strDbCon,CommandType.Text,strSQL,param6);
									continue;
								}
							}
							else if(FrozenAfterPay=="On" && paymenttype=="02" ) //冻结后，处理---计划任务
							{
							}
						}
						else if( accountstatus==AccountStautsBBMS.ASB_WRITE_OFF || accountstatus==AccountStautsBBMS.ASB_WRITE_OFF_FRONZEN)
						{
							// Users already in 05, 06, 07 or 90 are left as they are.
							if( userstatus=="05" || userstatus=="06" || userstatus=="07" || userstatus =="90")
							{
								trans.Commit();
								continue;
							}
							if( WriteOffChargePay=="On" && paymenttype=="03" ) //销户强制缴费，且为预存费
							{
								olcpf.UserId=userid;
								if(  olcpf.UserHistoryInsert(trans,"销户前状态") <1)
								{
									trans.Rollback();
									strSQL="update UserStatusChangedFromBBMS set  OperateFlag=@OperateFlag  where RID=@RID";
									SqlParameter[] param7 ={new SqlParameter("@OperateFlag",2),
															  new SqlParameter("@RID",RID)};
									SqlHelper.ExecuteNonQuery(strDbCon,CommandType.Text,strSQL,param7);
									continue;
								}

								// WriteOffDate comes from the queued timestamp, not from the
								// current time.
								strSQL="update [User] set  Status=@Status,WriteOffDate=@WriteOffDate  where UserId=@UserId";
								SqlParameter[] param8 ={	new SqlParameter("@UserId",SqlDbType.Char,11),
															   new SqlParameter("@WriteOffDate",GetTimeString(ACCOUNTTIMESTAMP)),
															   new SqlParameter("@Status",SqlDbType.Char,2)};
								param8[0].Value=userid;
								param8[2].Value="05";
								if(  SqlHelper.ExecuteNonQuery(trans,CommandType.Text,strSQL,param8)<1)
								{
									trans.Rollback();
									strSQL="update UserStatusChangedFromBBMS set  OperateFlag=@OperateFlag  where RID=@RID";
									SqlParameter[] param9 ={new SqlParameter("@OperateFlag",2),
															  new SqlParameter("@RID",RID)};
									SqlHelper.ExecuteNonQuery(strDbCon,CommandType.Text,strSQL,param9);
									continue;
								}
							}
						}
						// Any other AccountStatus value reaches this commit with only flag 1 set.
						trans.Commit();
						trans=null;
					}
					catch(DVAPException de)
					{
						// A DVAPException is rethrown with the prefix added, and the outer catch
						// adds the prefix again.
						errid=de.ExceptionID;
						errmessage=de.ExceptionMessage;
						throw new DVAPException(errid,"宽带状态变更服务-》"+errmessage);
					}
					catch(Exception e)
					{
						trans.Rollback();
						// Other errors roll back this row's transaction and stop the whole run
						// with id -502.
						throw new DVAPException(-502,e.Message,false);
					}
				}
			}
			catch(DVAPException de)
			{
				errid=de.ExceptionID;
				errmessage=de.ExceptionMessage;
				throw new DVAPException(errid,"宽带状态变更服务-》"+errmessage);
			}
			catch(Exception e)
			{
				// Errors outside the row loop, such as opening the connection or running the
				// select, are reported with id -501.
				errid=-501;
				errmessage=e.Message;
				throw new DVAPException(errid,"宽带状态变更服务-》"+errmessage);
			}
			catch
			{
				errid=-501;
				errmessage="用户管理系统错误，操作失败";
				throw new DVAPException(errid,"宽带状态变更服务-》"+errmessage);
			}
			finally
			{
				
				// Runs on every exit, including the early return when no rows are pending.
				if(conn.State==ConnectionState.Open)
					conn.Close();
				if(dr!=null)
					dr.Close();
			}
		}
	}
}

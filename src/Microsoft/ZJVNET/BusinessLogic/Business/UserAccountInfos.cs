/*
 * Provides static lookups for user records, payment accounts, balances and fees from SQL Server.
 * Most methods send one parameterized query or stored procedure through SqlHelper on the
 * connection string read from the DBConnectionStr setting, read the first row, and return the
 * values through out parameters. Most failures are caught and turned into null, an empty string,
 * false or -1, with the message in an errorDesc-style out parameter. A few methods use the billing
 * or settlement connection settings instead. The short GetUserBalance overload builds on the long
 * one, and GetUserAccountInfoDetail rethrows its exceptions instead of catching them.
 */
namespace Microsoft.ZJVNET.BusinessLogic.Business
{
	using System;
	using Microsoft.ApplicationBlocks.MCSChina.DataAccess;
	using System.Data;
	using System.Data.SqlClient;
	using System.Configuration;
	using Microsoft.ZJVNET.CommonFunction.ErrorHandling;
	/// <summary>
	/// 账户信息获取类
	/// </summary>
	public class UserAccountInfos
	{
		/// <summary>
		/// strDbCon 数据库连接串
		/// </summary>
		private static string strDbCon = ConfigurationSettings.AppSettings["DBConnectionStr"];
		/// <summary>
		/// Settlement connection string, read once when the type is first used; only
		/// ReturnBillingCycleFromCurrentTime opens connections with it.
		/// </summary>
		private static string ConnectionStr = ConfigurationSettings.AppSettings["SettlementConnectionStr"];
		/// <summary>
		/// Maps a user to the parent account id when parentaccountflag is '2' and to its own userid
		/// otherwise, alongside cash plus card balance with each NULL balance counted as 0.
		/// </summary>
		private const string QUERYUSERTOTALFEE = "select (case when parentaccountflag ='2' then parentaccountid else userid end ) as userid ,isnull(cashbalance,0) + isnull(vnetcardbalance,0) from zjvnet..[user] where userid = @user_id";
		/// <summary>
		/// Sums the fees of bills in state '00' for one account id; isnull makes the sum 0 when no
		/// bill matches.
		/// </summary>
		private const string QUERYUSERUSEDFEE = "select isnull(sum(fee),0) from zjvnetbilling..acc_bill where user_id = @parent_id and state = '00'";
		/// <summary>
		/// Suffix that GetUserIDByUserAccount appends to a short login name before it looks the
		/// name up; no other method reads it.
		/// </summary>
		private static string ZJUserAccount = "@accounts.example";
		/// <summary>
		/// Appended after the stored procedure's error text in ReturnBillingCycleFromCurrentTime,
		/// so that message always ends with this text.
		/// </summary>
		private static string ErrMsg = "No Error!";

		/// <summary>
		/// Every public member is static; an instance is needed only for the private
		/// ReturnBillingCycleFromCurrentTime.
		/// </summary>
		public UserAccountInfos()
		{
		}
		/// <summary>
		/// 判断某用户的支付账户是否存在
		/// </summary>
		/// <param name="PaymentAccountID">用户支付账户ID</param>
		/// <param name="errorDesc">错误描述</param>
		/// <returns></returns>
		public static bool CheckPaymentAccountIsExist(int PaymentAccountID,out string errorDesc)
		{
			// errorDesc starts empty so that a caller can tell a zero count (false, empty text)
			// from an exception (false, message set).
			errorDesc="";
			try
			{
				//增加注销状态，不然会导致获取支付账户列表是，同时存在2个账户（仅适用于1个宽带用户对应多售户）
				string UserStatus = "'03','02','00','01','90'";
				// Only the account id is a parameter; the status list is joined in from the fixed
				// literal above, so users in any other status are not counted.
				string strSQLCommand = "select count(*) from [user] where PaymentAccountId=@PaymentAccountID and [user].Status in("+UserStatus+")";
				SqlParameter[] parameters = new SqlParameter[]
					{
						new SqlParameter("@PaymentAccountID",PaymentAccountID)
					};
				// count(*) without GROUP BY always returns one row, so Parse receives a number;
				// any count above zero, including several users on one account, means it exists.
				if (Int32.Parse(SqlHelper.ExecuteScalar(strDbCon,CommandType.Text, strSQLCommand,parameters).ToString()) > 0)
					return true;
				return false;
			}
			catch(Exception ex)
			{
				errorDesc = ex.Message;
				return false;
			}
		}
		/// <summary>
		/// 根据用户USERID获得该用户的ParentAccountID
		/// </summary>
		/// <param name="UserID">用户标识</param>
		/// <param name="errorDesc">错误描述</param>
		/// <returns>返回用户的ParentAccountID</returns>
		public static string GetParentIDByID(string UserID,out string errorDesc)
		{
			errorDesc="";
			SqlDataReader dr = null;
			try
			{
				// Only users whose ParentAccountFlag is '2' match, so a user who exists with
				// another flag gets null and the same message as a missing user.
				string strSQLCommand = "SELECT ParentAccountID FROM [user] where UserId=@UserID and ParentAccountFlag='2'";
				SqlParameter paraUserID = new SqlParameter("@UserID",SqlDbType.Char,11);
				paraUserID.Value = UserID;
				dr= SqlHelper.ExecuteReader(strDbCon,CommandType.Text, strSQLCommand,paraUserID);
				if (!dr.Read())
				{
					errorDesc = "该用户不存在父帐号";
					return null;
				}
				else
					return dr["ParentAccountID"].ToString();
			}
			catch(Exception ex)
			{
				errorDesc = ex.Message;
				return null;
			}
			finally
			{
				// The finally block runs after the returns inside try, so the reader is closed
				// whether the lookup succeeded, found nothing or threw.
				if (dr != null)
					dr.Close();
			}
		}

		/// <summary>
		/// 根据用户ID返回用户的支付类型
		/// </summary>
		/// <param name="UserID">用户ID</param>
		/// <param name="errorDesc">错误信息</param>
		/// <returns>返回后付费账户或预付费账户，异常时返回空字符串</returns>
		public static string GetPaymentTypeByID(string UserID, out string errorDesc)
		{
			errorDesc = "";
			SqlDataReader dr = null;
			try
			{
				// Returns the raw PaymentType column; a user with a NULL type yields an empty
				// string, while a missing user or an exception yields null.
				string strSQLCommand = "SELECT PaymentType FROM [user] where UserId=@UserID";
				SqlParameter paraUserID = new SqlParameter("@UserID", SqlDbType.Char, 11);
				paraUserID.Value = UserID;
				dr = SqlHelper.ExecuteReader(strDbCon, CommandType.Text, strSQLCommand, paraUserID);
				if (!dr.Read())
				{
					errorDesc = "获取用户支付类型失败：该用户不存在！";
					return null;
				}
				else
					return dr["PaymentType"].ToString();
			}
			catch(Exception ex)
			{
				errorDesc = ex.Message;
				return null;
			}
			finally
			{
				if (dr != null)
					dr.Close();
			}
		}
		/// <summary>
		/// 根据用户的账户信息返回支付帐户唯一标识
		/// </summary>
		/// <param name="PaymentAccountID">支付账户ID</param>
		/// <param name="AccountNumber">账户号码</param>
		/// <param name="AccountType">账户类型</param>
		/// <param name="AccountCity">账户地市</param>
		/// <param name="errorDesc">错误描述</param>
		/// <returns>成功返回true，失败返回false</returns>
		public static bool GetUserPaymentAccountIDByNumber(out int PaymentAccountID,string AccountNumber,string AccountType, string AccountCity,out string errorDesc)
		{
			errorDesc = "";
			PaymentAccountID = 0;
			try
			{
				// top 1 with descending order means that when several rows share number, type and
				// city the newest id wins, e.g. ids 17 and 42 give 42.
				string strSQLCommand = "select top 1 PaymentAccountID from PaymentAccount where AccountNumber=@AccountNumber and AccountType=@AccountType and CityID=@AccountCity order by PaymentAccountID desc ";
				SqlParameter[] parameters = new SqlParameter[]
				{
					new SqlParameter("@AccountNumber", SqlDbType.VarChar,20),
					new SqlParameter("@AccountType", SqlDbType.Char,2),
					new SqlParameter("@AccountCity", SqlDbType.Char,3)
				};
				parameters[0].Value = AccountNumber;
				parameters[1].Value = AccountType;
				parameters[2].Value = AccountCity;
                // ExecuteScalar returns null when no row matches; a matching row with a NULL id
                // returns DBNull, whose empty ToString makes int.Parse throw into the catch.
                System.Object o = SqlHelper.ExecuteScalar(strDbCon, CommandType.Text, strSQLCommand, parameters);
                
                if (o == null)
				{
                    // 0 here means "not found", while the catch below sets -1, so callers can tell
                    // the two failures apart by the id alone.
                    PaymentAccountID = 0;
					errorDesc = "支付帐号不存在";
					return false;
				}
				else
					PaymentAccountID = int.Parse(o.ToString());
                return true;
						
			}
			catch(Exception ex)
			{
				PaymentAccountID = -1;
				errorDesc = ex.Message;
				return false;
			}
		}
		/// <summary>
		/// 根据用户的账户唯一标识返回账户信息
		/// </summary>
		/// <param name="PaymentAccountID">用户支付账户ID唯一标识</param>
		/// <param name="AccountNumber">账户号码</param>
		/// <param name="AccountType">账户类型</param>
		/// <param name="AccountCity">账户地市</param>
		/// <param name="errorDesc">错误描述</param>
		/// <returns>成功返回true，失败返回false</returns>
		public static bool GetUserPaymentAccountByID(int PaymentAccountID,out string AccountNumber,out string AccountType, out string AccountCity,out string errorDesc)
		{
			errorDesc = "";
			AccountNumber = "";
			AccountType = "";
			AccountCity = "";
			SqlDataReader dr = null;
			try
			{
				string strSQLCommand = "SELECT AccountType,AccountNumber,CityId FROM PaymentAccount where PaymentAccountID=@PaymentAccountID";
				SqlParameter[] parameters = new SqlParameter[]
					{
						new SqlParameter("@PaymentAccountID",PaymentAccountID)
					};
				
				// The three columns read here are the same ones GetUserPaymentAccountIDByNumber
				// filters on, so its inputs can be rebuilt from an id and passed back to it.
				dr = SqlHelper.ExecuteReader(strDbCon,CommandType.Text, strSQLCommand,parameters);
				if (!dr.Read())
				{
					errorDesc = "支付帐号不存在";
					return false;
				}
				else
				{
					AccountNumber = dr["AccountNumber"].ToString();
					AccountType = dr["AccountType"].ToString();
					// CityId is returned as AccountCity, matching the @AccountCity parameter name
					// used by the lookup in the other direction.
					AccountCity = dr["CityId"].ToString();
				}
				return true;
			}
			catch(Exception ex)
			{
				errorDesc = ex.Message;
				return false;
			}
			finally
			{
				if (dr != null)
					dr.Close();
			}
		}
		/// <summary>
		/// 获取用户的账户in
		/// </summary>
		/// <param name="paymentaccountid">支付账户ID</param>
		/// <param name="useraccount">拨号账户</param>
		/// <param name="broadBandwidthAccount">局域网账户</param>
		/// <param name="status">账户状态</param>
		/// <param name="userID">用户ID</param>
		/// <returns></returns>
		public static bool GetUserInfoByPaymentaccountID(int paymentaccountid,out string useraccount, out string broadBandwidthAccount,out string status,out string userID)
		{
			useraccount ="";
			broadBandwidthAccount="";
			status="";
			userID="";
			SqlDataReader dr = null;
			try
			{
				// No status filter is applied, and several users can share one payment account;
				// only the first row read is returned, and the query sets no order.
				string strSQLCommand = "SELECT useraccount,broadBandwidthAccount,status,userid FROM [user] where PaymentAccountID=@PaymentAccountID";
				SqlParameter[] parameters = new SqlParameter[]
					{
						new SqlParameter("@PaymentAccountID",paymentaccountid)
					};
				
				dr = SqlHelper.ExecuteReader(strDbCon,CommandType.Text, strSQLCommand,parameters);
				if (!dr.Read())
				{
					return false;
				}
				else
				{
					useraccount =dr["useraccount"].ToString();
					broadBandwidthAccount =dr["broadBandwidthAccount"].ToString();
					status =dr["status"].ToString();
					userID = dr["userid"].ToString();
					// A NULL userid column turns into "" through ToString, so it counts as not
					// found; this method has no error output, so false carries no reason.
					if (userID == "" || userID == null)
						return false;
				}
				return true;
			}
			catch
			{
				// Every exception is swallowed; outputs assigned before the failure keep their
				// values, so callers should ignore them when false comes back.
				return false;
			}
			finally
			{
				if (dr != null)
					dr.Close();
			}
		}
		/// <summary>
		/// 根据用户账户ID查询用户登录账户
		/// </summary>
		/// <param name="UserAccount">登录账户ID</param>
		/// <param name="errorDesc">错误描述</param>
		/// <returns>用户账户</returns>
		public static string GetUserIDByUserAccount(string UserAccount,out string errorDesc)
		{
			errorDesc="";
			SqlDataReader dr = null;
			try
			{
				// The caller passes the login name without the suffix held in ZJUserAccount; names
				// that already carry it belong in GetUserIDByFullUserAccount.
				UserAccount+=ZJUserAccount;
				string strSQLCommand = "select UserID from [User] where UserAccount=@UserAccount";
				SqlParameter paraUserAccount = new SqlParameter("@UserAccount",SqlDbType.VarChar,65);
				paraUserAccount.Value = UserAccount;
				dr = SqlHelper.ExecuteReader(strDbCon,CommandType.Text, strSQLCommand,paraUserAccount);
				if (!dr.Read())
				{
					errorDesc = "用户帐号不存在";
					return null;
				}
				return dr["UserID"].ToString();
			}
			catch(Exception ex)
			{
				errorDesc = ex.Message;
				return null;
			}
			finally
			{
				if (dr != null)
					dr.Close();
			}
		}
		/// <summary>
		/// according to UserID get UserAccount in User table
		/// </summary>
		/// <param name="UserID"></param>
		/// <param name="errorDesc"></param>
		/// <returns></returns>
		public static string GetUserUserAccountByID(string UserID,out string errorDesc)
		{
			errorDesc="";
			SqlDataReader dr = null;
			try
			{
				string strSQLCommand = "select UserAccount from [User] where UserID=@UserID";
				// Unlike the other lookups by UserID, this one binds the id as VarChar rather than
				// Char, so no trailing-space padding to 11 characters is applied.
				SqlParameter paraUserAccount = new SqlParameter("@UserID",SqlDbType.VarChar,11);
				paraUserAccount.Value = UserID;
				dr = SqlHelper.ExecuteReader(strDbCon,CommandType.Text, strSQLCommand,paraUserAccount);
				if (!dr.Read())
				{
					errorDesc = "用户帐号不存在";
					return null;
				}
				return dr["UserAccount"].ToString();
			}
			catch(Exception ex)
			{
				errorDesc = ex.Message;
				return null;
			}
			finally
			{
				if (dr != null)
					dr.Close();
			}		
		}
		/// <summary>
		/// 根据用户账户ID查询用户登录账户
		/// </summary>
		/// <param name="UserAccount">登录账户ID</param>
		/// <param name="errorDesc">错误描述</param>
		/// <returns>用户账户</returns>
		public static string GetUserIDByFullUserAccount(string UserAccount,out string errorDesc)
		{
			
			errorDesc="";
			SqlDataReader dr = null;
			try
			{
				// Same query as GetUserIDByUserAccount, but the account name is matched exactly as
				// passed, with no suffix appended.
				string strSQLCommand = "select UserID from [User] where UserAccount=@UserAccount";
				SqlParameter paraUserAccount = new SqlParameter("@UserAccount",SqlDbType.VarChar,65);
				paraUserAccount.Value = UserAccount;
				dr = SqlHelper.ExecuteReader(strDbCon,CommandType.Text, strSQLCommand,paraUserAccount);
				if (!dr.Read())
				{
					errorDesc = "用户帐号不存在";
					return null;
				}
				return dr["UserID"].ToString();
			}
			catch(Exception ex)
			{
				errorDesc = ex.Message;
				return null;
			}
			finally
			{
				if (dr != null)
					dr.Close();
			}
		}
		/// <summary>
		/// 根据用户账户ID查询用户登录账户
		/// </summary>
		/// <param name="UserAccount">登录账户ID</param>
		/// <param name="UserType">用户类型</param>
		/// <param name="errorDesc">错误描述</param>
		/// <returns>用户账户</returns>
		public static string GetUserIDAndUserTypeByFullUserAccount(string UserAccount,out string UserType,out string errorDesc)
		{
			
			errorDesc="";
			UserType="";
			SqlDataReader dr = null;
			try
			{
				string strSQLCommand = "select UserID,UserType from [User] where UserAccount=@UserAccount";
				SqlParameter paraUserAccount = new SqlParameter("@UserAccount",SqlDbType.VarChar,65);
				paraUserAccount.Value = UserAccount;
				dr = SqlHelper.ExecuteReader(strDbCon,CommandType.Text, strSQLCommand,paraUserAccount);
				if (!dr.Read())
				{
					errorDesc = "用户帐号不存在";
					return null;
				}
				// Both values come from the same first row; UserType is set only on success and
				// stays "" on every failure path.
				UserType = dr["UserType"].ToString();
				return dr["UserID"].ToString();
			}
			catch(Exception ex)
			{
				errorDesc = ex.Message;
				return null;
			}
			finally
			{
				if (dr != null)
					dr.Close();
			}
		}
		/// <summary>
		/// 根据 UserID查询用户VNETCard，赠送点剩余帐户信息
		/// </summary>
		/// <param name="UserID">登录账户ID</param>
		/// <param name="vnetcardbalance">VNETCORD帐户金额</param>
		/// <param name="VNetCardExpireTime">VNETCORD帐户有效期</param>
		/// <param name="starskybalance">赠送点帐户金额,可为负值</param>
		/// <param name="cashbalance">现金帐户金额</param>
		/// <param name="refundbalance">用户退余款金额</param>
		/// <param name="oErrorDescription">错误描述</param>
		/// <returns>用户账户剩余帐户信息</returns>
		public static bool GetUserBalance(string userID,out int vnetcardbalance,out string VNetCardExpireTime,out int starskybalance,out int cashbalance,out int refundbalance,out string oErrorDescription)
		{
			vnetcardbalance=0;
			starskybalance=0;
			cashbalance=0;
			refundbalance=0;
			oErrorDescription="";	
			VNetCardExpireTime="";
			SqlDataReader dr = null;		
			try
			{
				// The left outer join keeps users with no UserExtension row, and isnull reports
				// their refund balance as 0 instead of NULL.
				string strSQLCommand = "select us.cashbalance,us.vnetcardbalance,us.starskybalance,us.VNetCardExpireTime,isnull(ue.refundbalance,0) as refundbalance from [user] us left outer join UserExtension ue on us.UserID=ue.UserID where us.userid=@userid";
				SqlParameter paraUserID = new SqlParameter("@userid",SqlDbType.Char,11);
				paraUserID.Value = userID;
				dr = SqlHelper.ExecuteReader(strDbCon,CommandType.Text, strSQLCommand,paraUserID);
				if (!dr.Read())
				{
					oErrorDescription = "用户不存在";
					return false;
				}
				// Each balance goes through ToString and int.Parse, so a NULL column (empty
				// string) or a value such as 12.50 throws FormatException, which the catch returns
				// as false with its message.
				vnetcardbalance = int.Parse(dr["VNetCardBalance"].ToString());
				starskybalance = int.Parse(dr["StarSkyBalance"].ToString());
				cashbalance = int.Parse(dr["CashBalance"].ToString());
				refundbalance = int.Parse(dr["refundbalance"].ToString());
				// The expiry stays "" when the column is NULL; otherwise it is formatted with the
				// current culture, which the short overload later parses back.
				if (dr["VNetCardExpireTime"]!=DBNull.Value)
					VNetCardExpireTime = Convert.ToDateTime(dr["VNetCardExpireTime"]).ToString();
			
				return true;
			}
			catch(Exception ex)
			{
				oErrorDescription = ex.Message;
				return false;
			}
			finally
			{
				if (dr != null)
					dr.Close();
			}
		}
		/// <summary>
		/// 根据 UserID查询用户可用帐户金额
		/// </summary>
		/// <param name="userID">用户唯一标识</param>
		/// <param name="accountBalance">帐户金额</param>
		/// <param name="oErrorDescription">错误描述</param>
		/// <returns>用户账户剩余帐户信息</returns>
		public static bool GetUserBalance(string userID,out int accountBalance,out string oErrorDescription)
		{
			accountBalance = 0;
			oErrorDescription="";	
			try
			{
				string vnetCardExpireTime;
				int starskybalance;
				int cashbalance;
				int refundbalance;
				int vnetcardbalance;
				// Delegates the reads to the seven-output overload; its error text flows straight
				// into this method's oErrorDescription.
				if (UserAccountInfos.GetUserBalance(userID,out vnetcardbalance,out vnetCardExpireTime,out starskybalance,out cashbalance,out refundbalance,out oErrorDescription ))
				{
					// An empty expiry means the card balance never expires, so it is added in
					// full.
					if (vnetCardExpireTime != "")
					{
						try
						{
							// Parsing the string produced by the other overload in the same
							// culture; if it fails, false comes back while accountBalance is still
							// 0.
							if (DateTime.Parse(vnetCardExpireTime)<DateTime.Now)
								vnetcardbalance = 0;
						}
						catch
						{
							return false;
						}
					}
					// Worked example: an expired card of 500 drops to 0, then starsky -100, cash
					// 300 and refund 50 give 0 - 100 + 300 + 50 = 250; starsky can be negative and
					// lower the total.
					accountBalance = vnetcardbalance + starskybalance + cashbalance + refundbalance;
				
					return true;
				}
				else
				{
					accountBalance = 0;
					return false;
				}
			}
			catch(Exception)
			{
				return false;
			}
		}


		/// <summary>
		/// 根据用户账号查询局域网账号
		/// </summary>
		/// <param name="UserID">用户账号</param>
		/// <returns>局域网账号</returns>
		public static string GetBroadBandWidthByUserID(string UserID)
		{
			try
			{
				// Only users in status '00' match. When nothing matches ExecuteScalar returns
				// null, ToString throws, and the catch turns it into "", the same result as any
				// database error.
				string strSQLCommand = "select BroadBandwidthAccount from [user] where userid=@UserID and status='00'";
				SqlParameter paraUserID = new SqlParameter("@UserID",SqlDbType.Char,11);
				paraUserID.Value = UserID;
				return SqlHelper.ExecuteScalar(strDbCon,CommandType.Text, strSQLCommand,paraUserID).ToString();
			}
			catch(Exception)
			{
				return "";
			}
		}
		/// <summary>
		/// 根据用户账号查询局域网账号
		/// </summary>
		/// <param name="UserID">用户账号</param>
		/// <returns>局域网账号</returns>
		public static string GetBroadBandWidthByUserID_Simple(string UserID)
		{
			try
			{
				// Same lookup without the status filter, so a user in any status gets its LAN
				// account; a NULL column gives "" as well.
				string strSQLCommand = "select BroadBandwidthAccount from [user] where userid=@UserID";
				SqlParameter paraUserID = new SqlParameter("@UserID",SqlDbType.Char,11);
				paraUserID.Value = UserID;
				return SqlHelper.ExecuteScalar(strDbCon,CommandType.Text, strSQLCommand,paraUserID).ToString();
			}
			catch(Exception)
			{
				return "";
			}
		}
		/// <summary>
		/// 根据用户标识查询用户所在地市
		/// </summary>
		/// <param name="UserID">用户账号</param>
		/// <returns>所在地市</returns>
		public static string GetUserCityByID(string UserID)
		{
			try
			{
				// No row, a NULL city and any exception all end as "", so an empty result cannot
				// tell a missing user from a failure.
				string strSQLCommand = "select cityid from [user] where userid=@userid";
				SqlParameter paraUserID = new SqlParameter("@userid",SqlDbType.Char,11);
				paraUserID.Value = UserID;
				return SqlHelper.ExecuteScalar(strDbCon,CommandType.Text, strSQLCommand,paraUserID).ToString();
			}
			catch
			{
				return "";
			}
		}
		/// <summary>
		/// 根据用户标识从已销户表中查询用户所在地市
		/// </summary>
		/// <param name="UserID">用户账号</param>
		/// <returns>所在地市</returns>
		public static string GetUserCityByIDForDelete(string UserID)
		{
			try
			{
				// Reads from the delete_user table, so it finds users that the lookup on [user]
				// above no longer sees.
				string strSQLCommand = "select cityid from [delete_user] where userid=@userid";
				SqlParameter paraUserID = new SqlParameter("@userid",SqlDbType.Char,11);
				paraUserID.Value = UserID;
				return SqlHelper.ExecuteScalar(strDbCon,CommandType.Text, strSQLCommand,paraUserID).ToString();
			}
			catch
			{
				return "";
			}
		}
		/// <summary>
		/// 根据用户账号查询用户所在地市
		/// </summary>
		/// <param name="UserAccount">用户账号</param>
		/// <returns>所在地市</returns>
		public static string GetUserCityByUserAccount(string UserAccount)
		{
			try
			{
				string strSQLCommand = "select cityid from [user] where UserAccount=@UserAccount";
				// Matches the account name exactly as passed, with no suffix appended.
				SqlParameter paraUserAccount = new SqlParameter("@UserAccount",SqlDbType.VarChar,40);
				paraUserAccount.Value = UserAccount;
				return SqlHelper.ExecuteScalar(strDbCon,CommandType.Text, strSQLCommand,paraUserAccount).ToString();

			}
			catch
			{
				return "";
			}
		}
		/// <summary>
		/// Runs the up_bil_get_billing_cycle procedure on the settlement database and returns its
		/// output cycle; the initial "99" is overwritten by the output value below.
		/// </summary>
		private string ReturnBillingCycleFromCurrentTime(string CurrentTime,out string ErrorMessage)
		{
			SqlConnection conn = new SqlConnection(ConnectionStr);
			string BillingCycle = "99";
			SqlCommand sc = new SqlCommand("up_bil_get_billing_cycle",conn);
			sc.CommandType = CommandType.StoredProcedure;
			SqlParameter p_DateTime = sc.Parameters.Add("@p_DataTime", SqlDbType.VarChar,19);
			p_DateTime.Value = CurrentTime;
			SqlParameter o_BillingCycle = new SqlParameter("@p_o_BillingCycle", SqlDbType.NVarChar,8);
			o_BillingCycle.Direction = ParameterDirection.Output;
			SqlParameter o_Err = new SqlParameter("@p_o_Err", SqlDbType.NVarChar,255);
			o_Err.Direction = ParameterDirection.Output;
			sc.Parameters.Add(o_BillingCycle);
			sc.Parameters.Add(o_Err);
			// The connection is opened before the try, so a failure to connect propagates to the
			// caller rather than landing in ErrorMessage.
			conn.Open();
			try
			{
				sc.ExecuteNonQuery();
			}
			catch(Exception ex)
			{
				ErrorMessage = ex.Message;
			}
			finally
			{
				if (conn.State == ConnectionState.Open)
					conn.Close();
			}
			// Output parameter values stay on the command once ExecuteNonQuery has finished, so
			// they can be read after the connection is closed.
			BillingCycle = sc.Parameters["@p_o_BillingCycle"].Value.ToString();
			// This overwrites any message set in the catch above with the procedure's own error
			// text followed by ErrMsg.
			ErrorMessage = sc.Parameters["@p_o_Err"].Value.ToString()+ErrMsg;			
			return BillingCycle;
		}
		/// <summary>
		/// 获取用户的当前费用
		/// </summary>
		/// <param name="UserID">用户ID</param>
		/// <param name="arrearage">当前资费余额</param>
		/// <param name="oErrorDescription">错误信息</param>
		/// <returns></returns>
		public static bool GetUserArrearage(string userID,out int arrearage,out string oErrorDescription)
		{
			arrearage = 0;
			oErrorDescription="";
			int arrearage1 = 0;
			// The billing connection string is read from configuration on every call, not cached
			// in a static field like strDbCon.
			string ConnStr = ConfigurationSettings.AppSettings["VNETBillingConnStr"];
			SqlConnection con=new SqlConnection(ConnStr);
			try
			{
				string strSQLCommand = "up_userport_getcurrbillingconsume";
				SqlParameter paraUserID = new SqlParameter("@userID",SqlDbType.Char,11);
				paraUserID.Value = userID;
				SqlDataReader dr = SqlHelper.ExecuteReader(ConnStr, CommandType.StoredProcedure, strSQLCommand,paraUserID);
				try
				{
					// Each row overwrites the value, so the second column of the last row wins;
					// with no rows the result stays 0 and the method still returns true.
					while(dr.Read())
					{
						// Convert.ToInt32 on a decimal rounds halves to even, e.g. 12.5 becomes 12
						// and 13.5 becomes 14.
						arrearage1 =System.Convert.ToInt32(dr.GetDecimal(1));
					}
				}
				finally
				{
					dr.Close();
				}
				arrearage = arrearage1;
				return true;
			}
			catch(Exception ex)
			{
				// ex.ToString carries the exception type and stack trace, not just the message the
				// other lookups return.
				oErrorDescription=ex.ToString();
				return false;
			}						
		}
		/// <summary>
		/// Temp用
		/// 返回用户的当前资费余额和预计资费余额规格调整临时函数.
		/// </summary>
		/// <param name="UserID">用户ID</param>
		/// <param name="arrearage">当前资费余额</param>
		/// <param name="erafee">预计资费余额</param>
		/// <param name="oErrorDescription">错误信息</param>
		/// <returns></returns>
		public static bool TempGetUserArrearage(string userID,out int arrearage,out int erafee,out string oErrorDescription)
		{
			arrearage = 0;
			oErrorDescription="";
			int arrearage1 = 0;
			erafee = 0;

			string ConnStr = ConfigurationSettings.AppSettings["VNETBillingConnStr"];
			try
			{
				// Aggregates without GROUP BY return exactly one row, so isnull yields 0 for both
				// columns when the user has no rows; erafee is the final fee minus the budgeted
				// fee.
				string strSQLCommand = "select isnull(sum(finaltotaldet_fee),0) as fee,isnull(sum(finaltotaldet_fee-budgettotal_fee),0) as erafee " +
					" from zjvnetbilling..tmp_naturemonth_user_con_10 where user_id = @userID";
				SqlParameter paraUserID = new SqlParameter("@userID",SqlDbType.Char,11);
				paraUserID.Value = userID;
				// Runs on the main connection, reaching the billing table through its
				// database-qualified name rather than through the billing connection string.
				SqlDataReader dr = SqlHelper.ExecuteReader(strDbCon, CommandType.Text, strSQLCommand,paraUserID);
				try
				{
					while(dr.Read())
					{
						arrearage1 =System.Convert.ToInt32(dr.GetDecimal(0));
						erafee = System.Convert.ToInt32(dr.GetDecimal(1));
					}
				}
				finally
				{
					dr.Close();
				}
				arrearage = arrearage1;
				return true;
			}
			catch(Exception ex)
			{
				oErrorDescription=ex.ToString();
				return false;
			}						
		}
		/// <summary>
		/// 根据用户获取垫付的资费
		/// </summary>
		/// <param name="userID">用户ID</param>
		/// <param name="arrearage">垫付的金额</param>
		/// <param name="oErrorDescription">错误描述</param>
		/// <returns>调用执行是否成功</returns>
		public static bool GetUserArrearageByuserid(string userID,out int arrearage,out string oErrorDescription)
		{
			bool ret = false;
			arrearage=0;
			oErrorDescription ="";
			SqlConnection conn=new SqlConnection(strDbCon);
			SqlCommand cmdSend=new SqlCommand("up_bap_getchangecreditinfobyuserid",conn);
			cmdSend.CommandType =CommandType.StoredProcedure;

			cmdSend.Parameters.Add("@userid",SqlDbType.VarChar,11).Value=userID;
			// The procedure receives today's date as a 10-character yyyy-MM-dd string, which fills
			// the parameter exactly.
			cmdSend.Parameters.Add("@dealtime",SqlDbType.VarChar,10).Value=DateTime.Today.ToString("yyyy-MM-dd");

			SqlDataReader reader;
			try
			{
				conn.Open();
				reader=cmdSend.ExecuteReader();
				
				// Only the first row is read. Its first column is a result code returned through
				// oErrorDescription, and the amount is read only when that code is "0".
				if (reader.Read())
				{
					oErrorDescription = reader.GetString(0);
					if (oErrorDescription =="0")
						arrearage = Convert.ToInt32(reader.GetDecimal(1));
				}
				// True means the procedure ran, not that an amount was found; with no row,
				// oErrorDescription stays "" and arrearage stays 0.
				ret =true;
				reader.Close();
			}
			catch(Exception ex)
			{
				// The failure is passed to AdmExceptionHandling instead of the out text, so false
				// comes back with oErrorDescription still empty.
				AdmExceptionHandling.ExceptionHandling("数据库操作失败！",ex.Message);
			}
			finally
			{
				if (ConnectionState.Open == conn.State)
					conn.Close();
			}
			return ret;
		}
		/// <summary>
		/// 获取用户账户的明细信息
		/// </summary>
		/// <param name="userID">用户ID</param>
		/// <param name="userAccount">用户账户</param>
		/// <param name="userName">用户姓名</param>
		/// <param name="cityName">用户地市</param>
		/// <param name="accountNumber">支付标识</param>
		/// <param name="payTypeName">支付方式</param>
		/// <param name="userStatusName">用户状态</param>
		/// <returns>返回结果，0代表正常，其他值代表异常</returns>
		public static int GetUserAccountInfoDetail(string userID, out string userAccount, out string userName, out string cityName, out string accountNumber, out string payTypeName, out string userStatusName)
		{
			userAccount="";
			userName="";
			cityName="";
			accountNumber="";
			payTypeName="";
			userStatusName="";
			// An empty id returns -1 before any connection is made, with every output left as "".
			if (userID == "")
				return -1;
			SqlConnection sc=new SqlConnection();
			try
			{
				sc=new SqlConnection(strDbCon);
				SqlCommand cmd = new SqlCommand("dbo.up_urp_GetUserAccountInfo",sc);
				cmd.CommandType=CommandType.StoredProcedure;
				SqlParameter prm=cmd.Parameters.Add("@UserID",SqlDbType.VarChar,11);
				prm.Direction=ParameterDirection.Input;
				prm.Value=userID;
				prm=cmd.Parameters.Add("@UserAccount",SqlDbType.VarChar,65);
				prm.Direction=ParameterDirection.Output;
				prm=cmd.Parameters.Add("@UserName",SqlDbType.VarChar,48);
				prm.Direction=ParameterDirection.Output;
				prm=cmd.Parameters.Add("@CityName",SqlDbType.VarChar,30);
				prm.Direction=ParameterDirection.Output;
				prm=cmd.Parameters.Add("@AccountNumber",SqlDbType.VarChar,20);
				prm.Direction=ParameterDirection.Output;
				prm=cmd.Parameters.Add("@PayTypeName",SqlDbType.VarChar,20);
				prm.Direction=ParameterDirection.Output;
				prm=cmd.Parameters.Add("@UserStatusName",SqlDbType.VarChar,20);
				prm.Direction=ParameterDirection.Output;
				// The procedure reports its own status here; the method returns it unchanged, with
				// 0 meaning normal as the summary states.
				prm=cmd.Parameters.Add("@ErrorCode",SqlDbType.Int);
				prm.Direction=ParameterDirection.Output;
				sc.Open();
				cmd.ExecuteNonQuery();
				userAccount = cmd.Parameters["@UserAccount"].Value.ToString();
				userName = cmd.Parameters["@UserName"].Value.ToString();
				cityName = cmd.Parameters["@CityName"].Value.ToString();
				accountNumber = cmd.Parameters["@AccountNumber"].Value.ToString();
				payTypeName = cmd.Parameters["@PayTypeName"].Value.ToString();
				userStatusName = cmd.Parameters["@UserStatusName"].Value.ToString();
				// A NULL error code turns into "" and makes int.Parse throw, which the catch below
				// passes on to the caller.
				return int.Parse(cmd.Parameters["@ErrorCode"].Value.ToString());
			}
			catch(Exception ex)
			{
				// Unlike the other methods, failures here reach the caller as exceptions; the
				// finally block still closes the connection first.
				throw ex;
			}
			finally
			{
				sc.Close();
			}

		}
	}
}

/*
 * Links accounts from the remote broadband management system to local platform users. It looks up
 * a broadband account through a remoting proxy, maps its node and identity data to local codes,
 * and inserts a new user with its extension record in one database transaction. Other methods
 * check whether a broadband account already has a local user or binding, change the payment policy
 * of an existing user, turn UserRule authentication codes into messages, screen weak passwords,
 * and check which account an IP is bound to. The methods share only the connection string and the
 * account suffix. Most failures become a false result with a message in an out parameter rather
 * than an exception.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections;
using System.Collections.Specialized;
using System.Configuration;
using System.Text;
using System.Security.Cryptography;

using Microsoft.ZJVNET.CommonFunction;
using Microsoft.ZJVNET.CommonFunction.ErrorHandling;

namespace Microsoft.ZJVNET.BusinessLogic.Business
{
	/// <summary>
	/// 宽带帐号业务类
	/// </summary>
	public class BroadBandWidthAccount
	{
		public BroadBandWidthAccount()
		{
		}

		/// <summary>
		/// Read once from appSettings when the class is first used, and shared by the methods that
		/// open their own connections.
		/// </summary>
		static string strDbCon = ConfigurationSettings.AppSettings["DBConnectionStr"];
		/// <summary>
		/// Suffix appended to a broadband account to build the platform user account name;
		/// IsExistBroadBandWidthUserAccount and both registration methods depend on it, so changing
		/// it changes which existing accounts are found.
		/// </summary>
		static string ZJUserAccount = "@isp.example";

		/// <summary>
		/// 得到新的用户票据
		/// </summary>
		/// <param name="BroadBandwidthAccount"></param>
		/// <returns></returns>
		public static string GetNewBroadBandWidthUserAccount(string BroadBandwidthAccount)
		{
			string Count;
			int i;
			string NewBroadBandWidthAccount;
			// Takes the last two characters; an account shorter than two characters makes
			// Substring throw ArgumentOutOfRangeException, which is outside the try and reaches
			// the caller.
			Count = BroadBandwidthAccount.Substring( BroadBandwidthAccount.Length-2,2 ); 
			// Only the "_d" ending is incremented; any other ending, such as "abc", gets "_1"
			// appended, giving "abc_1".
			if( Count.Substring(0,1)=="_" )
			{
				try
				{
					// Only one digit after the underscore is parsed: "abc_3" gives "abc_4" and
					// "abc_9" gives "abc_10", while a later call on "abc_10" sees "10", which does
					// not start with an underscore, and appends, giving "abc_10_1".
					i = int.Parse( Count.Substring(1,1) ) ;
					i += 1;
					Count = "_" + i ;
					NewBroadBandWidthAccount = BroadBandwidthAccount.Substring( 0,BroadBandwidthAccount.Length-2 ) + Count ;
				}
				catch
				{
					// A non-digit after the underscore, as in "abc_x", makes int.Parse throw, so
					// the suffix is appended instead, giving "abc_x_1".
					NewBroadBandWidthAccount = BroadBandwidthAccount + "_1" ;
				}
			}
			else
				NewBroadBandWidthAccount = BroadBandwidthAccount + "_1" ;

			return NewBroadBandWidthAccount;  
		}

		/// <summary>
		/// 宽带用户是否注册自由门帐号
		/// </summary>
		/// <param name="BroadBandwidthAccount"></param>
		/// <returns></returns>
		public static bool IsExistBroadBandWidthUserAccount(string BroadBandwidthAccount)
		{
			// Looks up the suffixed name, so "abc" is checked as "abc" plus ZJUserAccount, not as
			// the raw broadband account.
			return  UserRule.IsExistUserAccount( BroadBandwidthAccount + ZJUserAccount );
		}

		/// <summary>
		/// 宽带账户是否在此平台绑定了自由门帐户
		/// </summary>
		/// <param name="BroadBandwidthAccount"></param>
		/// <returns></returns>
		public static bool IsExistBroadBandWidthBanding( string BroadBandwidthAccount )
		{
			// Passes the raw broadband account without the suffix; both registration methods use
			// this same call as their duplicate-registration check.
			return UserRule.IsExistBroadBandwidth( BroadBandwidthAccount ) ;
		}

		/// <summary>
		/// 宽带，CS用户在登陆界面注册帐户
		/// </summary>
		/// <param name="BroadBandwidthAccount"></param>
		/// <param name="BroadBandwidthAccountPassword"></param>
		/// <param name="UserAccount"></param>
		/// <param name="UserId"></param>
		/// <param name="errMsg"></param>
		/// <returns></returns>
		public static bool YdtBroadBandWidthAccountRegister( string BroadBandwidthAccount,string BroadBandwidthAccountPassword,string AccountType,ref string UserAccount,out string UserId,out string errMsg )
		{
			// Out parameters must be set on every path; several false returns below leave errMsg
			// empty.
			UserId = "";
			errMsg = "";
			
			// Created here but opened only after all checks pass; the finally block closes it only
			// if it was opened.
			SqlConnection objConn = new SqlConnection( strDbCon );
			try
			{
				// The remote endpoint comes from appSettings here, while BroadBandWidthAccountReg
				// reads it from the Remoting/BBMSInterface section.
				string URL = ConfigurationSettings.AppSettings["OnePointIPAuthRemotingQueryInfoURL"];
				// Activator.GetObject only builds a .NET Remoting proxy for the URL; the first
				// network call happens at UserInfoQuery.
				Microsoft.ZJVNET.Inteface.BBMSIF.IBBMSInterface bbmsproxy = (Microsoft.ZJVNET.Inteface.BBMSIF.IBBMSInterface)Activator.GetObject(typeof(Microsoft.ZJVNET.Inteface.BBMSIF.IBBMSInterface), URL);
				
				Microsoft.ZJVNET.Inteface.BBMSIF.UserProfile up = new Microsoft.ZJVNET.Inteface.BBMSIF.UserProfile();
				
				try
				{
					// The caller's AccountType selects how the account is looked up; a remote
					// failure returns false with the exception message before any database work.
					up = bbmsproxy.UserInfoQuery(AccountType,BroadBandwidthAccount );
				}
				catch( Exception ex )
				{
					errMsg = ex.Message;
					return false;
				}
				
				// Only AR_AUTH_PASSED leads to registration; every other result falls through to
				// the message chain and returns false.
				if( up.Result == Microsoft.ZJVNET.Inteface.BBMSIF.AuthenticationResult.AR_AUTH_PASSED )
				{
					//此处是宽带系统的地市号和节点号，注意转换
					string CityId = Code.GetCodeCityMapping( up.UserNode, CodeType.iGW_City ); 
					// City and home ids both derive from the remote UserNode through the code
					// mapping with type iGW_City.
					string HomeId = Code.GetCodeCityHomeMapping( up.UserNode, CodeType.iGW_City ); 
					string UserName = up.AccountName ;
					// Nulls from the remote profile become empty strings so these user fields are
					// not null.
					string IdentityCardNumber = ( up.IDCardNumber == null )?"":up.IDCardNumber;
					string IdentityCardType = (up.IdcardType == null)?"":up.IdcardType;
					// Remote identity types are translated to local two-digit codes; a type not
					// listed here, or an empty one, is stored unchanged.
					if( IdentityCardType == Microsoft.ZJVNET.Inteface.BBMSIF.IdentityType.IDT_ID_CARD ) IdentityCardType = "01";
					else if( IdentityCardType == Microsoft.ZJVNET.Inteface.BBMSIF.IdentityType.IDT_HUIXIANG_CARD )IdentityCardType = "03";
					else if( IdentityCardType == Microsoft.ZJVNET.Inteface.BBMSIF.IdentityType.IDT_OFFICER_CARD ) IdentityCardType = "02";
					else if( IdentityCardType == Microsoft.ZJVNET.Inteface.BBMSIF.IdentityType.IDT_OP_LICENSE ) IdentityCardType = "07";
					else if( IdentityCardType == Microsoft.ZJVNET.Inteface.BBMSIF.IdentityType.IDT_OTHERS ) IdentityCardType = "99";
					else if( IdentityCardType == Microsoft.ZJVNET.Inteface.BBMSIF.IdentityType.IDT_TAIBAO_CARD ) IdentityCardType = "05";
					else if( IdentityCardType == Microsoft.ZJVNET.Inteface.BBMSIF.IdentityType.IDT_PASSPORT ) IdentityCardType = "04";
					string Gender = "1" ;
					// If a user named account-plus-suffix already exists, the caller must supply
					// its own UserAccount; with an empty one the method returns false and errMsg
					// stays empty.
					if( IsExistBroadBandWidthUserAccount(BroadBandwidthAccount) )				
						if( UserAccount=="" )
							return false;
					
					User user = new User();
					// An empty id from the sequence aborts with DVAPException, which the outer
					// catch turns into errMsg.
					UserId = UserRule.GetSequenceID( "User","UserId" ) ;
					
					if( UserId == "" )
						throw new Microsoft.ZJVNET.CommonFunction.ErrorHandling.DVAPException(-593,"用户编号产生错误，操作失败",false);
						
					user.UserId = UserId;
					// The stored password is the encrypted broadband password passed in.
					user.Password = Microsoft.ZJVNET.CommonFunction.SSOLIB.Cryptogram.EncryptPassword(BroadBandwidthAccountPassword);
					user.CityId = CityId;
					user.ClientType = "0199";
					user.Gender = Gender;
					user.IdentityCardNumber = IdentityCardNumber;
					user.IdentityCardType = IdentityCardType;
					user.HomeId = HomeId;
					user.PaymentType = "03";
					user.RegistrationSource = "01";

					// The ref UserAccount is rewritten before the duplicate check, so the caller
					// sees the suffixed name even if registration then fails: an empty value with
					// account "abc" becomes "abc" plus ZJUserAccount, and "myname" becomes
					// "myname" plus the suffix.
					if( UserAccount == "" )
						UserAccount = BroadBandwidthAccount + ZJUserAccount ;
					else
					{
						UserAccount = UserAccount + ZJUserAccount ;
					}
					user.UserAccount = UserAccount; 
					user.BroadBandwidthAccount = BroadBandwidthAccount;
					user.UserName = UserName;
					user.NickName = BroadBandwidthAccount; //此处昵称设置为宽带账号
					user.ParentAccountFlag = "0";
					user.UserType = "02";	
				
					// The duplicate check runs before the connection is opened, so a repeat
					// registration makes no writes in this method.
					if(	UserRule.IsExistBroadBandwidth( BroadBandwidthAccount ) )
					{
						errMsg = "重复注册，请重试";
						return false;
					}
					
					// 插入数据库，记日志
					objConn.Open();
					// Detail insert, extension insert and the optional policy update share this
					// one transaction, so a failure in any of them undoes all of them.
					SqlTransaction myTrans = objConn.BeginTransaction();
					
					try
					{
						// Fewer than one affected row counts as failure; throwing sends control to
						// the catch below, which rolls back.
						if( user.UserDetailInsert( myTrans ) < 1 )
						{
							throw new Microsoft.ZJVNET.CommonFunction.ErrorHandling.DVAPException(-502,"数据库错误，操作失败",false);
						}						

						// A return of "2" means the extension already exists; any other return
						// value is accepted.
						if( user.InsertUserExtension(myTrans,UserId,UserAccount,"03","02",CityId,"0000") == "2" )
						{
							throw new Microsoft.ZJVNET.CommonFunction.ErrorHandling.DVAPException(-495,"该用户扩展信息已经存在",false);
						}

						//如果注册地市是温州，把注册自由门的用户设置为非双策略用户
						if( CityId == "002" )
						{
							string UpdateUserForAfterPayErrMsg = "";
							// Runs on the same transaction; a negative result rolls back the
							// inserts and returns its own message instead of throwing.
							if( user.UpdateUserForAfterPay( myTrans,UserId,BroadBandwidthAccount,CityId,"1",out UpdateUserForAfterPayErrMsg ) < 0 )
							{
								myTrans.Rollback();
								errMsg = UpdateUserForAfterPayErrMsg;
								return false;
							}
						}

						// Commits only after every step succeeded; on true, UserId and UserAccount
						// hold the new user's values.
						myTrans.Commit();
			
						return true;
					}
					catch(Exception e)
					{
						// Rolls back, then rethrows so the outer catch copies the message to
						// errMsg and returns false.
						myTrans.Rollback();
						throw e;
					}
				}
				else if( up.Result == Microsoft.ZJVNET.Inteface.BBMSIF.AuthenticationResult.AR_ACCOUNT_ISNOT_EXISTED )
				{
					// Each non-passing result maps to a fixed message; a result not listed leaves
					// errMsg empty but still returns false.
					errMsg = "宽带帐号不存在";
				}
				else if( up.Result == Microsoft.ZJVNET.Inteface.BBMSIF.AuthenticationResult.AR_WRONG_PASSWORD )
				{
					errMsg = "宽带密码错误";
				}	
				else if( up.Result == Microsoft.ZJVNET.Inteface.BBMSIF.AuthenticationResult.AR_SUSPENDED_NORMALLY )
				{
					errMsg = "正常暂停态";
				}
				else if( up.Result == Microsoft.ZJVNET.Inteface.BBMSIF.AuthenticationResult.AR_SUSPENDED_LACK_FEE )
				{
					errMsg = "欠费暂停态";
				}
				else if( up.Result == Microsoft.ZJVNET.Inteface.BBMSIF.AuthenticationResult.AR_SUSPENDED_BLOCKED )
				{
					errMsg = "黑户暂停态";
				}
				else if( up.Result == Microsoft.ZJVNET.Inteface.BBMSIF.AuthenticationResult.AR_QUITED )
				{
					errMsg = "注销态";
				}
				else if( up.Result == Microsoft.ZJVNET.Inteface.BBMSIF.AuthenticationResult.AR_COMMON_ACCOUNT )
				{
					errMsg = "公共用户态";
				}
				else if( up.Result == Microsoft.ZJVNET.Inteface.BBMSIF.AuthenticationResult.AR_OTHER_EXCEPTION )
				{
					errMsg = "异常状态";
				}
				return false;
			}
			catch( Exception ex )
			{
				// Any exception, including the DVAPException above and rethrown transaction
				// errors, ends here as false with the exception message.
				errMsg = ex.Message;
				return false;
			}
			finally
			{
				// Closes only when open, since the early returns before objConn.Open leave it
				// closed.
				if( objConn.State == System.Data.ConnectionState.Open )
					objConn.Close();
			}
		}

		/// <summary>
		/// 宽带用户数付信息以后，如果该用户注册了自由门帐号，更改该帐号的政策为单策略，为单策略确定归属
		/// </summary>
		/// <param name="BroadBandwidthAccount"></param>
		/// <param name="ErrorMsg"></param>
		/// <returns></returns>
		public static bool UpdateBandUserForAfterPay( string BroadBandwidthAccount,out string ErrorMsg )
		{
			// An empty UserId means no user was found; the method then does nothing and still
			// returns true.
			string UserId = "";
			string PaymentType = "";
			bool retValue = true;
			string UpdateUserForAfterPayErrMsg = "";

			SqlConnection myConnection = new SqlConnection( strDbCon ) ; 
			try
			{
				// Only the first matching row is read; if several users share the broadband
				// account, the rest are ignored.
				string strSql = "select UserID,PaymentType from [user] where BroadBandwidthAccount = @BroadBandwidthAccount";
				SqlCommand cmd = new SqlCommand(strSql,myConnection);
				cmd.Parameters.Add(new SqlParameter("@BroadBandwidthAccount",SqlDbType.VarChar,40));
				cmd.Parameters["@BroadBandwidthAccount"].Value = BroadBandwidthAccount;
				myConnection.Open();
				SqlDataReader objReader = cmd.ExecuteReader();
				if(objReader.Read())
				{
					// GetString throws on a NULL column, which the outer catch turns into false
					// with an empty ErrorMsg.
					UserId = objReader.GetString(0);
					PaymentType = objReader.GetString(1);
				}
				// The reader must be closed before the transaction starts, because by default a
				// SqlConnection cannot run other commands while a data reader on it is open.
				objReader.Close();
				// Users whose PaymentType is already "02" are skipped, as is an account with no
				// user.
				if( UserId != "" && PaymentType != "02" )
				{
					User user = new User();
					user.UserId = UserId;
					// Loads the stored user so the update uses its saved broadband account and
					// city rather than the argument.
					user.UserDetailInfoQuery();
					SqlTransaction myTrans = myConnection.BeginTransaction() ;
					try
					{
						// A negative result only sets the return value to false; the transaction
						// is still committed, and only an exception rolls it back.
						if( user.UpdateUserForAfterPay( myTrans,UserId,user.BroadBandwidthAccount,user.CityId,"1",out UpdateUserForAfterPayErrMsg ) < 0 )
						{
							retValue = false;
						}
						myTrans.Commit();
					}
					catch
					{
						retValue = false;
						myTrans.Rollback();
					}
				}
			}
			catch( Exception )
			{
				// Errors from the query or connection return false with ErrorMsg left empty.
				retValue = false;
			}
			finally
			{
				// Close runs on every path, whether or not Open succeeded.
				myConnection.Close();	
			}
			// ErrorMsg carries only the message reported by UpdateUserForAfterPay.
			ErrorMsg = UpdateUserForAfterPayErrMsg;
			return retValue;
		}
		
		
		/// <summary>
		/// 宽带用户在各种平台注册自由门帐号
		/// </summary>
		/// <param name="BroadBandwidthAccount"></param>
		/// <param name="BroadBandwidthAccountPassword"></param>
		/// <param name="UserAccount"></param>
		/// <param name="UserId"></param>
		/// <param name="errMsg"></param>
		/// <returns></returns>
		public static bool BroadBandWidthAccountReg( string BroadBandwidthAccount,string BroadBandwidthAccountPassword,ref string UserAccount,out string UserId,out string errMsg )
		{
			UserId = "";
			errMsg = "";
			
			SqlConnection objConn = new SqlConnection( strDbCon );
			try
			{
				// Same flow as YdtBroadBandWidthAccountRegister, except the endpoint is the first
				// auth_url value of the Remoting/BBMSInterface section and the account type is
				// fixed; a missing section or key throws and ends in the outer catch.
				NameValueCollection BBMSInterface = (NameValueCollection) ConfigurationSettings.GetConfig( "Remoting/BBMSInterface" );
				string URL = BBMSInterface.GetValues("auth_url")[0];
				
				Microsoft.ZJVNET.Inteface.BBMSIF.IBBMSInterface bbmsproxy = (Microsoft.ZJVNET.Inteface.BBMSIF.IBBMSInterface)Activator.GetObject(typeof(Microsoft.ZJVNET.Inteface.BBMSIF.IBBMSInterface), URL); 
				
				Microsoft.ZJVNET.Inteface.BBMSIF.UserProfile up = new Microsoft.ZJVNET.Inteface.BBMSIF.UserProfile();
				
				try
				{
					// Account type "02" is fixed here; the other registration method takes it from
					// the caller.
					up = bbmsproxy.UserInfoQuery( "02",BroadBandwidthAccount );
				}
				catch( Exception ex )
				{
					errMsg = ex.Message;
					return false;
				}
				
				if( up.Result == Microsoft.ZJVNET.Inteface.BBMSIF.AuthenticationResult.AR_AUTH_PASSED )
				{
					//此处是宽带系统的地市号和节点号，注意转换
					string CityId = Code.GetCodeCityMapping( up.UserNode, CodeType.iGW_City ); 
					string HomeId = Code.GetCodeCityHomeMapping( up.UserNode, CodeType.iGW_City ); 
					string UserName = up.AccountName ;
					string IdentityCardNumber = ( up.IDCardNumber == null )?"":up.IDCardNumber;
					string IdentityCardType = (up.IdcardType == null)?"":up.IdcardType;
					if( IdentityCardType == Microsoft.ZJVNET.Inteface.BBMSIF.IdentityType.IDT_ID_CARD ) IdentityCardType = "01";
					else if( IdentityCardType == Microsoft.ZJVNET.Inteface.BBMSIF.IdentityType.IDT_HUIXIANG_CARD )IdentityCardType = "03";
					else if( IdentityCardType == Microsoft.ZJVNET.Inteface.BBMSIF.IdentityType.IDT_OFFICER_CARD ) IdentityCardType = "02";
					else if( IdentityCardType == Microsoft.ZJVNET.Inteface.BBMSIF.IdentityType.IDT_OP_LICENSE ) IdentityCardType = "07";
					else if( IdentityCardType == Microsoft.ZJVNET.Inteface.BBMSIF.IdentityType.IDT_OTHERS ) IdentityCardType = "99";
					else if( IdentityCardType == Microsoft.ZJVNET.Inteface.BBMSIF.IdentityType.IDT_TAIBAO_CARD ) IdentityCardType = "05";
					else if( IdentityCardType == Microsoft.ZJVNET.Inteface.BBMSIF.IdentityType.IDT_PASSPORT ) IdentityCardType = "04";
					string Gender = "1" ;
					
					
					// As in the other registration, an existing suffixed account needs a
					// caller-supplied UserAccount, otherwise false with an empty errMsg.
					if( IsExistBroadBandWidthUserAccount(BroadBandwidthAccount) )				
						if( UserAccount=="" )
							return false;
					

					User user = new User();
					UserId = UserRule.GetSequenceID( "User","UserId" ) ;
					
					if( UserId == "" )
						throw new Microsoft.ZJVNET.CommonFunction.ErrorHandling.DVAPException(-593,"用户编号产生错误，操作失败",false);
						
					user.UserId = UserId;

					user.Password = Microsoft.ZJVNET.CommonFunction.SSOLIB.Cryptogram.EncryptPassword(BroadBandwidthAccountPassword);
					user.CityId = CityId;
					user.HomeId = HomeId;
					user.ClientType = "0199";
					user.Gender = Gender;
					user.IdentityCardNumber = IdentityCardNumber;
					user.IdentityCardType = IdentityCardType;
					user.NickName = BroadBandwidthAccount;  //此处昵称设置为宽带账号
					user.PaymentType = "03";
					user.RegistrationSource = "01";

					// UserAccount is rewritten with the suffix before the duplicate check, as in
					// the other registration.
					if( UserAccount == "" )
						UserAccount = BroadBandwidthAccount + ZJUserAccount ;
					else
					{
						UserAccount = UserAccount + ZJUserAccount ;
					}
					user.UserAccount = UserAccount; 
					user.BroadBandwidthAccount = BroadBandwidthAccount;
					user.UserName = UserName;
					user.ParentAccountFlag = "0";
					user.UserType = "02";	
				
					if(	UserRule.IsExistBroadBandwidth( BroadBandwidthAccount ) )
					{
						errMsg = "重复注册，请重试";
						return false;
					}
					
					// 插入数据库，记日志
					objConn.Open();
					// Same single transaction as the other registration: detail insert, extension
					// insert and, for city "002", the policy update.
					SqlTransaction myTrans = objConn.BeginTransaction();
					
					try
					{
						if( user.UserDetailInsert( myTrans ) < 1 )
						{
							throw new Microsoft.ZJVNET.CommonFunction.ErrorHandling.DVAPException(-502,"数据库错误，操作失败",false);
						}						

						if( user.InsertUserExtension(myTrans,UserId,UserAccount,"03","02",CityId,"0000") == "2" )
						{
							throw new Microsoft.ZJVNET.CommonFunction.ErrorHandling.DVAPException(-495,"该用户扩展信息已经存在",false);
						}

						//如果注册地市是温州，把注册自由门的用户设置为非双策略用户
						if( CityId == "002" )
						{
							string UpdateUserForAfterPayErrMsg = "";
							if( user.UpdateUserForAfterPay( myTrans,UserId,BroadBandwidthAccount,CityId,"1",out UpdateUserForAfterPayErrMsg ) < 0 )
							{
								myTrans.Rollback();
								errMsg = UpdateUserForAfterPayErrMsg;
								return false;
							}
						}
						myTrans.Commit();
			
						return true;
					}
					catch(Exception e)
					{
						myTrans.Rollback();
						// Rolls back and rethrows to the outer catch, which reports the message.
						throw e;
					}
				}
				else if( up.Result == Microsoft.ZJVNET.Inteface.BBMSIF.AuthenticationResult.AR_ACCOUNT_ISNOT_EXISTED )
				{
					errMsg = "宽带帐号不存在";
				}
				else if( up.Result == Microsoft.ZJVNET.Inteface.BBMSIF.AuthenticationResult.AR_WRONG_PASSWORD )
				{
					errMsg = "宽带密码错误";
				}	
				else if( up.Result == Microsoft.ZJVNET.Inteface.BBMSIF.AuthenticationResult.AR_SUSPENDED_NORMALLY )
				{
					errMsg = "正常暂停态";
				}
				else if( up.Result == Microsoft.ZJVNET.Inteface.BBMSIF.AuthenticationResult.AR_SUSPENDED_LACK_FEE )
				{
					errMsg = "欠费暂停态";
				}
				else if( up.Result == Microsoft.ZJVNET.Inteface.BBMSIF.AuthenticationResult.AR_SUSPENDED_BLOCKED )
				{
					errMsg = "黑户暂停态";
				}
				else if( up.Result == Microsoft.ZJVNET.Inteface.BBMSIF.AuthenticationResult.AR_QUITED )
				{
					errMsg = "注销态";
				}
				else if( up.Result == Microsoft.ZJVNET.Inteface.BBMSIF.AuthenticationResult.AR_COMMON_ACCOUNT )
				{
					errMsg = "公共用户态";
				}
				else if( up.Result == Microsoft.ZJVNET.Inteface.BBMSIF.AuthenticationResult.AR_OTHER_EXCEPTION )
				{
					errMsg = "异常状态";
				}
				// Reached for every non-passing result, with errMsg set only for the listed ones.
				return false;
			}
			catch( Exception ex )
			{
				errMsg = ex.Message;
				return false;
			}
			finally
			{
				if( objConn.State == System.Data.ConnectionState.Open )
					objConn.Close();
			}
		}

		/// <summary>
		/// 根据宽带账号得到节点号
		/// </summary>
		/// <param name="Account"></param>
		/// <returns></returns>
		public static string GetHomeIDByQueryBroadBandAccountSystem( string Account )
		{
			SqlConnection objConn = new SqlConnection( strDbCon );
			try
			{
				// Uses the same config section and fixed account type "02" as
				// BroadBandWidthAccountReg, but only reads data.
				NameValueCollection BBMSInterface = (NameValueCollection) ConfigurationSettings.GetConfig( "Remoting/BBMSInterface" );
				string URL = BBMSInterface.GetValues("auth_url")[0];
				
				Microsoft.ZJVNET.Inteface.BBMSIF.IBBMSInterface bbmsproxy = (Microsoft.ZJVNET.Inteface.BBMSIF.IBBMSInterface)Activator.GetObject(typeof(Microsoft.ZJVNET.Inteface.BBMSIF.IBBMSInterface), URL); 
				
				Microsoft.ZJVNET.Inteface.BBMSIF.UserProfile up = new Microsoft.ZJVNET.Inteface.BBMSIF.UserProfile();
				
				try
				{
					up = bbmsproxy.UserInfoQuery( "02",Account );
				}
				catch( Exception ex )
				{
					// Exceptions are rethrown here and below, so callers must handle remote and
					// configuration failures themselves.
					throw ex;
				}
				
				if( up.Result == Microsoft.ZJVNET.Inteface.BBMSIF.AuthenticationResult.AR_AUTH_PASSED )
				{
					// Returns the mapped home id only for AR_AUTH_PASSED; every other result gives
					// null.
					return  Code.GetCodeCityHomeMapping( up.UserNode, CodeType.iGW_City ); 
				}
				return null;
			}
			catch( Exception ex )
			{
				throw ex;
			}
		}

		/// <summary>
		/// 验证宽带帐号
		/// </summary>
		/// <param name="Account"></param>
		/// <param name="Password"></param>
		/// <param name="errMsg"></param>
		/// <returns></returns>
		public static bool ValidateBroadBandAccount( string Account,string Password,out string errMsg )
		{
			errMsg = "";
			try
			{
				string InterfaveErrMsg = "";
				// UserRule returns 0 for success and a negative code for each failure state; its
				// message output is not used.
				int iRetValue = UserRule.AuthenticateAccountBroadBandwidth( Account,Password,out InterfaveErrMsg ) ;
				switch( iRetValue )
				{
					case 0:
						return true;
					case -1:
						errMsg = "输入帐号错误";
						return false;
					case -2:
						errMsg = "输入密码错误";
						return false;
					case -3:
						errMsg = "宽带帐号正常暂停态";
						return false;
					case -4:
						errMsg = "宽带帐号欠费暂停态";
						return false;
					case -5:
						errMsg = "宽带帐号黑户暂停态";
						return false;
					case -6:
						errMsg = "宽带帐号注销态";
						return false;
					case -7:
						errMsg = "宽带帐号公共用户态";
						return false;
					// -9 and any unknown code share the busy message.
					case -9:
						errMsg = "很抱歉,系统正忙,请稍后再登陆";
						return false;
					default:
						errMsg = "很抱歉,系统正忙,请稍后再登陆";
						return false;
				}
			}
			catch( Exception ex )
			{
				// An exception from UserRule becomes false with its message.
				errMsg = ex.Message;
				return false;
			}
			finally
			{
			}
		}

		/// <summary>
		/// 验证宽带帐户（输入账号类型较广时）
		/// </summary>
		/// <param name="Account"></param>
		/// <param name="AccountType"></param>
		/// <param name="errMsg"></param>
		/// <returns></returns>
		public static bool ValidateBroadBandAccountByAccountType( string Account,string AccountType,out string errMsg )
		{
			errMsg = "";
			try
			{
				string InterfaveErrMsg = "";
				// Uses the same code table as ValidateBroadBandAccount, but checks the account by
				// type with no password, and -1 gets the account-not-found message.
				int iRetValue = UserRule.AuthenticateBroadBandByAccontType(Account, AccountType, out InterfaveErrMsg);
				switch( iRetValue )
				{
					case 0:
						return true;
					case -1:
						errMsg = "宽带帐号不存在";
						return false;
					case -2:
						errMsg = "宽带密码错误";
						return false;
					case -3:
						errMsg = "宽带帐号正常暂停态";
						return false;
					case -4:
						errMsg = "宽带帐号欠费暂停态";
						return false;
					case -5:
						errMsg = "宽带帐号黑户暂停态";
						return false;
					case -6:
						errMsg = "宽带帐号注销态";
						return false;
					case -7:
						errMsg = "宽带帐号公共用户态";
						return false;
					case -9:
						errMsg = "很抱歉,系统正忙,请稍后再登陆";
						return false;
					default:
						errMsg = "很抱歉,系统正忙,请稍后再登陆";
						return false;
				}
			}
			catch( Exception ex )
			{
				errMsg = ex.Message;
				return false;
			}
			finally
			{
			}
		}

		/// <summary>
		/// 宽带用户确认是否是简单密码
		/// </summary>
		/// <param name="Account"></param>
		/// <param name="Password"></param>
		/// <param name="errMsg"></param>
		/// <returns></returns>
		public static bool BroadBandAccountLoginSimplePassword_20060617(string Account,string Password,out string errMsg)
		{
			errMsg = "";
			try
			{
				// Exact matches against this short list fail first; the two comparisons in the
				// loop test the same equality.
				ArrayList SimplePasswordList = new ArrayList();
				SimplePasswordList.Add("123456");
				SimplePasswordList.Add("1234");
				SimplePasswordList.Add("1111");

				for( int i=0; i<SimplePasswordList.Count; i++ )
				{
					if( Password == SimplePasswordList[i].ToString() || Password.Equals( SimplePasswordList[i].ToString() ) )
					{
						errMsg = "密码没有通过校验";
						return false;
					}
				}

				// This length check also guards the Substring calls below, since an Account length
				// of at least 2 keeps Substring(2, Length-2) in range.
				if( Account.Length < 2 || Password.Length < 4 )
				{
					errMsg = "密码没有通过校验";
					return false;
				}
				if( Account == Password || Account.Equals( Password ) )
				{
					errMsg = "密码没有通过校验";
					return false;
				}
				// Rejects the account minus its last character, for example account "abc12345"
				// with password "abc1234".
				if( Account.Substring( 0,Account.Length-1 ) == Password || Account.Substring( 0,Account.Length-1 ).Equals( Password ) )
				{
					errMsg = "密码没有通过校验";
					return false;
				}
				// Rejects the account minus its first two characters, for example account
				// "zz56789" with password "56789".
				if( Account.Substring( 2,Account.Length-2 ) == Password || Account.Substring( 2,Account.Length-2 ).Equals( Password ) )
				{
					errMsg = "密码没有通过校验";
					return false;
				}
				return true;
			}
			catch( Exception ex )
			{
				// A null Account or Password ends here through a NullReferenceException, returning
				// false with its message.
				errMsg = ex.Message;
				return false;
			}
			finally
			{
			}
		}


		/// <summary>
		/// 宽带用户确认是否是简单密码
		/// </summary>
		/// <param name="Account"></param>
		/// <param name="Password"></param>
		/// <param name="errMsg"></param>
		/// <returns></returns>
		public static bool BroadBandAccountLoginSimplePassword(string Account,string Password,out string errMsg)
		{
			errMsg = "";
			try
			{
				// Checks run in order and the first failure sets its own message; the length must
				// be 6 to 20 characters.
				if(Password.Length < 6 || Password.Length > 20)
				{
					
					errMsg = "密码没有通过校验(密码长度不能少于6位，多于20位)";
					return false;
				}

				//不能顺序数字或字母
				if(IsOrderByChar(Password))
				{
					errMsg = "密码不能为顺序数字或字母"; 
					return false;
				}
				
				// IndexOf finds the password anywhere in the account, so equality and containment
				// both fail, for example account "zhangwei01" with password "angwei".
				if(Account.IndexOf(Password) >= 0)
				{
					errMsg = "密码不能和帐号相同，或包含于帐号之中";
					return false;
				}

				// Rejects repeats such as "aaaaaa".
				if(IsAllSameChar(Password))
				{
					errMsg = "密码不能为相同数字或字母";
					return false;
				}

				//不能有特定的简单密码
				ArrayList SimplePasswordList = new ArrayList();
				// Blacklist of exact passwords, checked last; the comparison is case-sensitive, so
				// another casing passes.
				SimplePasswordList.Add("nhadsl");
				for( int i=0; i<SimplePasswordList.Count; i++ )
				{
					if( Password == SimplePasswordList[i].ToString() || Password.Equals( SimplePasswordList[i].ToString() ) )
					{
						errMsg = "密码不能为特定密码";
						return false;
					}
				}
				
				return true;
			}
			catch( Exception ex )
			{
				// A null Password or Account ends here through a NullReferenceException and
				// returns false.
				errMsg = ex.Message;
				return false;
			}
			finally
			{
			}
		}


		/// <summary>
		/// 密码是否顺序出现数字或字母
		/// </summary>
		/// <param name="Password"></param>
		/// <returns></returns>
		public static bool IsOrderByChar(string Password)
		{
			// True only when each character code is exactly one above the previous: "abcdef" and
			// "345678" give true, "abcdeg" and "654321" give false; an empty or one-character
			// string gives true because the loop never runs, and null throws on Length.
			int i = Password.Length;
  
			char[] chars =  Password.ToCharArray(0,i);
			for(int j=0;j<chars.Length-1;j++)
			{
				int n = Convert.ToInt32(chars[j+1]) - Convert.ToInt32(chars[j]); 
 
				if(n != 1)
				{			
					return false;		
				}
			}
			return true;
		}
		/// <summary>
		/// 是否为相同的字母或数字
		/// </summary>
		/// <param name="Password"></param>
		/// <returns></returns>
		public static bool IsAllSameChar(string Password)
		{

			// True only when every adjacent pair has the same code, so "aaaaaa" gives true and
			// "aAaaaa" gives false because case differs; empty and one-character strings give
			// true.
			int i = Password.Length;
			char[] chars =  Password.ToCharArray(0,i);
			for(int j=0;j<chars.Length-1;j++)
			{
				int n = Convert.ToInt32(chars[j+1]) - Convert.ToInt32(chars[j]);
				if(n != 0)
				{
					return false;
				}

			}

			return true;
		}

		/// <summary>
		/// 验证一点通帐号的IP是否绑定
		/// </summary>
		/// <param name="useraccount"></param>
		/// <param name="ipaddress"></param>
		/// <returns></returns>
		public static bool BBUserAccountVBind( string useraccount,string ipaddress )
		{
			string Account = "";
			try
			{
				if( useraccount == null ) 
				{
					return false;
				}
				Microsoft.ZJVNET.Inteface.BBMSIF.IPAuthProfile up = new Microsoft.ZJVNET.Inteface.BBMSIF.IPAuthProfile();
				// UserRule.VaildIPFromBBSys returns the profile for the IP; a null Account in it
				// returns false.
				up = UserRule.VaildIPFromBBSys(ipaddress);
				Account = up.Account;
				if( Account == null ) 
				{
					return false;
				}
				// The comparison ignores surrounding spaces and case, so " Abc " matches "ABC".
				if( Account.Trim().ToUpper() == useraccount.Trim().ToUpper() )
				{					
					return true;
				}
				else
				{
					return false;
				}
			}
			catch
			{
				// Any failure, including a null profile from the lookup, returns false rather than
				// throwing.
				return false;
			}
		}
	}
}

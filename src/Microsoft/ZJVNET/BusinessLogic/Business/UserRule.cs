/*
 * Static validation and lookup helpers for user accounts. Format checks scan each character
 * against ASCII ranges, and the account checks then compare a two- or four-character city prefix
 * taken from Code or the CodeCity table. Lookups against the [User] table all use the connection
 * string held in strDbCon, mostly through SqlHelper with parameterised SQL, and report "not found"
 * as "", -1, null or false. Broadband and IP checks call remote IBBMSInterface or IBBMSIPInterface
 * objects obtained through .NET Remoting and map each AuthenticationResult to an integer code.
 * CheckOldUser writes a new password value and a migration log row in one transaction, and
 * GetSequenceID turns a generated sequence number into an 11-character ID.
 */
using System;
using System.Configuration;
using System.Collections.Specialized;
using System.Data;
using System.Data.SqlClient;

using Microsoft.ApplicationBlocks.MCSChina.DataAccess ; 

using Microsoft.ZJVNET.Inteface.BBMSIF; 

using Microsoft.ZJVNET.CommonFunction.SSOLIB ; 
using Microsoft.ZJVNET.CommonFunction.ErrorHandling;
using Microsoft.ZJVNET.CommonFunction.CommonUtil;


namespace Microsoft.ZJVNET.BusinessLogic.Business
{
	/// <summary>
	/// UserInfo 类用户属性相关的判断方法。
	/// </summary>
	public class UserRule
	{
		 

 
		/// <summary>
		/// Read from AppSettings once, when the type initializes, and shared by every database call
		/// in this class, including the SqlConnection objects built in CheckOldUser and
		/// QueryUserInfoByUserID.
		/// </summary>
		private static string strDbCon = ConfigurationSettings.AppSettings["DBConnectionStr"];


		/// <summary>
		/// All members are static, so instances carry no state.
		/// </summary>
		public UserRule()
		{
		}

        /// <summary>
        /// 判断身份证号
        /// </summary>
        /// <param name="IdentityCardNumber"></param>
        /// <returns></returns>
        public static bool CheckIdentityCardNumber(string IdentityCardNumber)
        {
            // There is no try block here, so a null argument throws NullReferenceException; any
            // length other than 15 or 18 fails at once.
            if (IdentityCardNumber.Length != 15 && IdentityCardNumber.Length != 18)
                return false;

            if (IdentityCardNumber.Length == 15)
            {
                try
                {
                    // long.Parse throws on text that is not an integer, and the catch turns that
                    // into false; 15 digits always fit in a long.
                    long.Parse(IdentityCardNumber);
                }
                catch
                {
                    return false;
                }
            }
            if (IdentityCardNumber.Length == 18)
            {
                try
                {
                    // Only the first 17 characters are parsed, so the 18th character is accepted
                    // whatever it is.
                    long.Parse(IdentityCardNumber.Substring(0, 17));
                }
                catch
                {
                    return false;
                }
            }

            return true;

        }

		/// <summary>
		/// 判断新用户帐户名称是否合法,帐户有效性是否通过。
		/// </summary>
		/// <param name="UserAccount"></param>
		/// <returns></returns>
		public static bool CheckUserAccount(string UserAccount)
		{			
			// The catch makes a null account, an account shorter than two characters and any
			// database failure all return false, without logging.
			try
			{
				for(int i=0;i<UserAccount.Length;i++)
				{
					// Accepts only ASCII digits and upper- and lower-case letters; any other
					// character, including non-ASCII ones above 'z', fails unless it is an
					// underscore. Example: "ab_12" passes, "ab-12" fails at '-'.
					if ( (UserAccount[i] < '0') 
						|| ((UserAccount[i] > '9') && (UserAccount[i] < 'A') ) 
						|| ((UserAccount[i] > 'Z') && (UserAccount[i] < 'a'))
						|| (UserAccount[i] > 'z'))
						if(UserAccount[i]!='_')
						 return false;
				}
				// An empty account passes the loop but fails here, because Substring throws for
				// fewer than two characters and the catch returns false.
				string CityMark = UserAccount.Substring(0,2);	

				string strSQLCheck = "select count(*) from CodeCity where CityMark=@CityMark";
				SqlParameter Param=new SqlParameter("@CityMark",CityMark);		
				// Returns false when the two-character prefix is already a CityMark in CodeCity,
				// and true only when the count is zero.
				if(Int32.Parse(Microsoft.ApplicationBlocks.MCSChina.DataAccess.SqlHelper.ExecuteScalar(strDbCon,CommandType.Text,strSQLCheck,Param).ToString())>0)
				   return false;
				
				return true;
			}
			catch(Exception)
			{
				return false;
			}
			
		}

		/// <summary>
		/// 验证VIP用户名是否合法
		/// </summary>
		/// <param name="UserAccount"></param>
		/// <returns></returns>
		public static bool CheckVipUserAccount(string UserAccount)
		{	
			// Same character rule as CheckUserAccount but with no prefix or database check; an
			// empty account returns true, and a null one is logged through AdmExceptionHandling
			// before returning false.
			try
			{
				for(int i=0;i<UserAccount.Length;i++)
				{
					if ( (UserAccount[i] < '0') 
						|| ((UserAccount[i] > '9') && (UserAccount[i] < 'A') ) 
						|| ((UserAccount[i] > 'Z') && (UserAccount[i] < 'a'))
						|| (UserAccount[i] > 'z'))
						if(UserAccount[i]!='_')
							return false;
				}

				return true;
			}
			catch(Exception ex)
			{
				AdmExceptionHandling.ExceptionHandling("系统发生异常,请联络系统管理员",ex.Message);				
				return false;
			}
			
		}


               /// <summary>
		/// 根据所选城市判断新用户帐户名称是否合法,帐户有效性是否通过。 
		/// </summary>
		/// <param name="UserAccount"></param>
		/// <param name="CityID" ></param>
		/// <returns></returns>
		public static bool CheckUserAccount(string UserAccount,string CityID,out string CityMark)
		{	CityMark="";
			// CityMark is cleared before the try so it is always assigned; it stays empty if the
			// character check fails or GetCodeCityMark throws.
			try
			{
				for(int i=0;i<UserAccount.Length;i++)
				{
					if ( (UserAccount[i] < '0') 
						|| ((UserAccount[i] > '9') && (UserAccount[i] < 'A') ) 
						|| ((UserAccount[i] > 'Z') && (UserAccount[i] < 'a'))
						|| (UserAccount[i] > 'z'))
						if(UserAccount[i]!='_')
							return false;
				}
				// CityMark is set before the comparison, so the caller receives the city's mark
				// even when the method returns false.
				CityMark = Code.GetCodeCityMark(CityID);
				
				// Compares the first two characters case-insensitively, so a mark "Ab" matches
				// accounts starting "ab" or "AB"; an account shorter than two characters throws
				// and ends as false in the catch.
				if(UserAccount.Substring(0,2).ToUpper()==CityMark.ToUpper())
					 return true;
				else
					return false;
			}
			catch(Exception ex)
			{
				AdmExceptionHandling.ExceptionHandling("系统发生异常,请联络系统管理员",ex.Message);				
				return false;
			}
			
		}


               /// <summary>
		/// 根据所选城市判断易通卡用户帐户名称是否合法,帐户有效性是否通过。 
		/// </summary>
		/// <param name="UserAccount"></param>
		/// <param name="CityID" ></param>
		/// <returns></returns>
		public static bool CheckGoldenmemberUserAccount(string UserAccount,string CityID,out string CityMark)
		{	CityMark="";
			try
			{
				// Unlike the other account checks, underscore is not allowed here: only ASCII
				// digits and letters pass.
				for(int i=0;i<UserAccount.Length;i++)
				{
					if ( (UserAccount[i] < '0') 
						|| ((UserAccount[i] > '9') && (UserAccount[i] < 'A') ) 
						|| ((UserAccount[i] > 'Z') && (UserAccount[i] < 'a'))
						|| (UserAccount[i] > 'z'))
						return false;
				}
				// The expected prefix is the city mark in lower case followed by "wb"; for
				// example, mark "AB" gives "abwb", and that value is also what the caller gets
				// back in CityMark.
				CityMark = Code.GetCodeCityMark(CityID).ToLower() + "wb";
				
				// Compares the first four characters case-insensitively, so "ABWB0001" matches
				// "abwb"; a mark that is not exactly two characters can never match, and accounts
				// under four characters throw and return false through the catch.
				if(UserAccount.Substring(0,4).ToLower()==CityMark)
					 return true;
				else
					return false;
			}
			catch(Exception ex)
			{
				AdmExceptionHandling.ExceptionHandling("系统发生异常,请联络系统管理员",ex.Message);				
				return false;
			}
			
		}

               /// <summary>
       /// 判断易通卡账户indexcode是否为数字
       /// </summary>
       /// <param name="indexcode"></param>
       /// <returns></returns>

		public static bool CheckGoldenmemberUserAccountIndexCodeIsNum(string indexcode)
		{	
			try
			{
				for(int i=0;i<indexcode.Length;i++)
				{
					// Only ASCII '0' to '9' pass; an empty string returns true, and a null one
					// throws inside the try and is logged.
					if( (indexcode[i] < '0') || (indexcode[i] > '9') )
						return false;
				}

				 return true;
				
			}
			catch(Exception ex)
			{
			AdmExceptionHandling.ExceptionHandling("系统发生异常,请联络系统管理员",ex.Message);				
			return false;
			}
			
		}



		/// <summary>
		/// 判断用户密码是否合法。
		/// </summary>
		/// <param name="Password"></param>
		/// <returns></returns>
		public static bool CheckUserPassword(string Password)
		{
			
			try
			{
				for(int i=0;i<Password.Length;i++)
				{
					// Only ASCII letters and digits are allowed, and length is not checked, so an
					// empty password returns true.
					if	( (Password[i] < '0') 
						|| ((Password[i] > '9') && (Password[i] < 'A') ) 
						|| ((Password[i] > 'Z') && (Password[i] < 'a'))
						|| (Password[i] > 'z') )
						return false;
				}
				return true;
			}
			catch(Exception ex)
			{
			AdmExceptionHandling.ExceptionHandling("系统发生异常,请联络系统管理员",ex.Message);				
			return false;
			}
			
		}

		/// <summary>
		/// 判断用户昵称是否合法(不能包含$)。
		/// </summary>
		/// <param name="NickName"></param>
		/// <returns></returns>
		public static bool CheckNickName(string NickName)
		{
			// Only '$' is rejected; there is no try block, so a null nickname throws
			// NullReferenceException.
			if(NickName.IndexOf("$") >= 0)
				return false;
			else
				return true;
		}

		/// <summary>
		/// 身份验证宽带帐号(调用省网宽带认证远程接口)。
		/// </summary>
		/// <param name="BroadBandwidthAccount"></param>
		/// <param name="BroadBandwidthAccountPassword"></param>
		/// <param name="CityID"></param>
		/// <returns></returns>
		public static int AuthenticateAccountBroadBandwidth(string BroadBandwidthAccount, string BroadBandwidthAccountPassword, out string CityID)
		{

			CityID = "";
			// The section and URL are read outside the try, so a missing Remoting/BBMSInterface
			// section or auth_url key throws to the caller instead of returning -9.
			NameValueCollection parameters = 
				(NameValueCollection)ConfigurationSettings.GetConfig("Remoting/BBMSInterface"); 
			string URL = parameters.GetValues("auth_url")[0] ;

			// Activator.GetObject only builds a remoting proxy; no network call happens until
			// AuthenticateAccount is invoked, which is where the try begins.
			IBBMSInterface obj = (IBBMSInterface)Activator.GetObject(typeof(IBBMSInterface), URL);
			
			AuthenticateInfo  objAI=new AuthenticateInfo();
			try
			{
				// Any exception from the remote call maps to -9, the same code returned for
				// AR_OTHER_EXCEPTION and for unlisted results.
				objAI = obj.AuthenticateAccount("02", BroadBandwidthAccount, BroadBandwidthAccountPassword );
			}
			catch(Exception)
			{
				return -9;
			}

			// Codes: 0 passed, -1 no account, -2 wrong password, -3 to -5 the three suspended
			// states, -6 quit, -7 common account, -9 everything else; -8 is never returned, and
			// CityID is never filled here.
			if(objAI.Result==AuthenticationResult.AR_AUTH_PASSED) //认证通过。
				return 0;
			else if(objAI.Result==AuthenticationResult.AR_ACCOUNT_ISNOT_EXISTED) //帐号不存在。
				return -1;
			else if(objAI.Result==AuthenticationResult.AR_WRONG_PASSWORD) //密码错误。
				return -2;
			else if(objAI.Result==AuthenticationResult.AR_SUSPENDED_NORMALLY)  //暂停服务（正常用户欠费暂停）。
				return -3;
			else if(objAI.Result==AuthenticationResult.AR_SUSPENDED_LACK_FEE)  //暂停服务（损坏、拆机报停）。
				return -4;
			else if(objAI.Result==AuthenticationResult.AR_SUSPENDED_BLOCKED) //暂停服务（用户受阻等）。
				return -5;
			else if(objAI.Result==AuthenticationResult.AR_QUITED) //已撤销。
				return -6;
			else if(objAI.Result==AuthenticationResult.AR_COMMON_ACCOUNT) //普通用户。
				return -7;
			else if(objAI.Result==AuthenticationResult.AR_OTHER_EXCEPTION) //其他错误。
				return -9;
			else 
				return -9;
		}


		/// <summary>
		/// 根据宽带帐户类型认证宽带帐户(调用省网标准用户信息提供借口)
		/// </summary>
		/// <param name="BroadBandwidthAccount"></param>
		/// <param name="AccountType"></param>
		/// <param name="CityID"></param>
		/// <returns></returns>
		public static int AuthenticateBroadBandByAccontType(string BroadBandwidthAccount,string AccountType,out string CityID)
		{
			CityID="";
						
			// The URL comes from AppSettings, not from the Remoting/BBMSInterface section used by
			// AuthenticateAccountBroadBandwidth.
			string URL =ConfigurationSettings.AppSettings["OnePointIPAuthRemotingQueryInfoURL"] ;

			IBBMSInterface obj = (IBBMSInterface)Activator.GetObject(typeof(IBBMSInterface), URL);			
			UserProfile  objAI=new UserProfile();

			try
			{
				// AccountType is passed unchanged as the first argument of UserInfoQuery, and any
				// exception from the call returns -9.
				objAI = obj.UserInfoQuery(AccountType, BroadBandwidthAccount);
			}
			catch(Exception)
			{
				return -9;
			}

			if(objAI.Result==AuthenticationResult.AR_AUTH_PASSED) //认证通过。
			{
				// Only a passed result fills CityID, by mapping the returned UserNode through
				// Code.GetCodeCityMapping; an exception from that mapping is not caught.
				CityID = Code.GetCodeCityMapping(objAI.UserNode,2);
				return 0;
			}
			else if(objAI.Result==AuthenticationResult.AR_ACCOUNT_ISNOT_EXISTED) //帐号不存在。
				return -1;
			else if(objAI.Result==AuthenticationResult.AR_OTHER_EXCEPTION) //其他错误。
				return -9;
			else 
				return -9;
		}

		/// <summary>
		/// 根据属性获得用户ID(兼容2.0版vnet自有业务套餐)
		/// </summary>
		/// <param name="UserAccount"></param>
		/// <returns></returns>
		public static string GetUserIDForSelfBusiness(string UserAccount)
		{	
			// Returns the UserID of the first matching row, or "" when none matches; the account
			// is sent as Char(65).
			string strSQL = "select UserID from [User] where UserAccount=@UserAccount;";
			SqlParameter sqlparamUserAccount = new SqlParameter("@UserAccount",SqlDbType.Char,65);			
			sqlparamUserAccount.Value = UserAccount;	
			
			DataSet ds = SqlHelper.ExecuteDataset(strDbCon,CommandType.Text,strSQL,sqlparamUserAccount);
			if(ds.Tables[0].Rows.Count > 0)
				return ds.Tables[0].Rows[0]["UserID"].ToString();							
			else
				return "";
		}

        public static string GetUserAccountByUserID(string UserID)
        {
            // The query selects "useraccount" but the row is read as "UserAccount"; DataTable
            // column lookup falls back to a case-insensitive match, so both names resolve to the
            // same column. Returns "" when no user has this ID.
            string strSQL = "select useraccount from [User] where userid=@Userid;";
            SqlParameter sqlparamUserAccount = new SqlParameter("@Userid",SqlDbType.Char,11);			
            sqlparamUserAccount.Value = UserID;	
			
            DataSet ds = SqlHelper.ExecuteDataset(strDbCon,CommandType.Text,strSQL,sqlparamUserAccount);
            if(ds.Tables[0].Rows.Count > 0)
                return ds.Tables[0].Rows[0]["UserAccount"].ToString();							
            else
                return "";
        }

		/// <summary>
		/// 判断用户帐户名称是否已经存在于系统中
		/// </summary>
		/// <param name="UserAccount"></param>
		/// <returns></returns>
		public static bool IsExistUserAccount(string UserAccount)
		{	
			// True when at least one [User] row has this account; database errors are not caught
			// and reach the caller.
			string strSQL = "select UserAccount from [User] where UserAccount=@UserAccount;";
			SqlParameter sqlparamUserAccount = new SqlParameter("@UserAccount",SqlDbType.Char,65);			
			sqlparamUserAccount.Value = UserAccount;	
			
			DataSet ds = SqlHelper.ExecuteDataset(strDbCon,CommandType.Text,strSQL,sqlparamUserAccount);
			if(ds.Tables[0].Rows.Count > 0)
				return true;
			else
				return false;
		}

		/// <summary>
		/// 根据用户帐户名称返回分账帐户ID
		/// </summary>
		/// <param name="UserAccount"></param>
		/// <returns></returns>
		public static int GetPaymentAccountIDByUserAccount(string UserAccount)
		{	
			string strSQL = "select PaymentAccountID from [User] where UserAccount=@UserAccount;";
			SqlParameter sqlparamUserAccount = new SqlParameter("@UserAccount",SqlDbType.Char,65);			
			sqlparamUserAccount.Value = UserAccount;	
			
			DataSet ds = SqlHelper.ExecuteDataset(strDbCon,CommandType.Text,strSQL,sqlparamUserAccount);
			// A missing user and a NULL PaymentAccountID both return -1; a non-NULL value is
			// parsed from its string form.
			if(ds.Tables[0].Rows.Count > 0)
				return Convert.IsDBNull(ds.Tables[0].Rows[0]["PaymentAccountID"])?-1:int.Parse(ds.Tables[0].Rows[0]["PaymentAccountID"].ToString());
			else
				return -1;			
		}

		/// <summary>
		/// 判断宽带帐户是否已经存在于系统中
		/// </summary>
		/// <param name="BroadBandwidthAccount"></param>
		/// <returns></returns>
		public static bool IsExistBroadBandwidth(string BroadBandwidthAccount)
		{	
			// A quoted literal list that is inserted into the RowFilter expression below.
			string userStatus = "'03','02','00','01'" ;
	
			string strSQL2 = "select status from [User]  where BroadBandwidthAccount=@BroadBandwidthAccount";

			SqlParameter sqlBroadBandwidthAccount=new SqlParameter("@BroadBandwidthAccount",SqlDbType.Char,40);
			sqlBroadBandwidthAccount.Value=BroadBandwidthAccount;
			DataSet ds2 = SqlHelper.ExecuteDataset(strDbCon,CommandType.Text,strSQL2,sqlBroadBandwidthAccount);
			// Every row for the account is fetched and then filtered in memory; the result is true
			// when any row has status 03, 02, 00 or 01, and false when there are no rows or none
			// match.
			ds2.Tables[0].DefaultView.RowFilter = "status in(" + userStatus +  ") " ;
			if(ds2.Tables[0].DefaultView.Count > 0)
				return true;
			else
				return false;
		}

		/// <summary>
		/// 判断宽带帐户是否已经存在于系统中. 状态为销户的除外
		/// </summary>
		/// <param name="BroadBandwidthAccount"></param>
		/// <returns></returns>
		public static bool IsExistBroadBandwidthStatusWriteOff(string BroadBandwidthAccount)
		{	
			string userStatus = "'05','06','07','90'" ;
	
			string strSQL2 = "select status from [User]  where BroadBandwidthAccount=@BroadBandwidthAccount";

			SqlParameter sqlBroadBandwidthAccount=new SqlParameter("@BroadBandwidthAccount",SqlDbType.Char,40);
			sqlBroadBandwidthAccount.Value=BroadBandwidthAccount;
			DataSet ds2 = SqlHelper.ExecuteDataset(strDbCon,CommandType.Text,strSQL2,sqlBroadBandwidthAccount);
			// Same query and in-memory filter as IsExistBroadBandwidth, but true only when some
			// row for the account has status 05, 06, 07 or 90.
			ds2.Tables[0].DefaultView.RowFilter = "status in(" + userStatus +  ") " ;
			if(ds2.Tables[0].DefaultView.Count > 0)
				return true;
			else
				return false;
		}


		/// <summary>
		/// 根据用户ID获取用户状态 
		/// </summary>
		/// <param name="UserID"></param>
		/// <returns></returns>
		public static string GetUserStatusByID(string UserID,out string errMsg)
		{
			errMsg = "";
			try
			{
				string strSQL = "select Status from [User] where UserID=@UserID";
				SqlParameter sqlparamUserID = new SqlParameter("@UserID",SqlDbType.Char,11);			
				sqlparamUserID.Value = UserID;
			
				object userStatus = SqlHelper.ExecuteScalar(strDbCon,CommandType.Text,strSQL,sqlparamUserID);
				// ExecuteScalar yields null only when no row matches, which sets errMsg and
				// returns null; a row whose Status is NULL gives DBNull, and its ToString is "".
				if(userStatus == null)
				{
					errMsg = "用户不存在";
					return null;
				}
			
				return userStatus.ToString();
			}
			catch(Exception ex)
			{
				// Database errors also return null, with the exception message in errMsg, so
				// callers check the result and errMsg instead of catching.
				errMsg = ex.Message;
				return null;
			}
		}

		/// <summary>
		/// 根据用户ID获取用户城市号
		/// </summary>
		/// <param name="UserID"></param>
		/// <returns></returns>
		public static string GetUserCityByID(string UserID,out string errMsg)
		{
			errMsg = "";
			try
			{
				string strSQL = "select CityId from [User] where UserID=@UserID";
				SqlParameter sqlparamUserID = new SqlParameter("@UserID",SqlDbType.Char,11);			
				sqlparamUserID.Value = UserID;
			
				// Same null and errMsg contract as GetUserStatusByID, returning CityId.
				object userCity = SqlHelper.ExecuteScalar(strDbCon,CommandType.Text,strSQL,sqlparamUserID);
				if(userCity == null)
				{
					errMsg = "用户不存在";
					return null;
				}
			
				return userCity.ToString();
			}
			catch(Exception ex)
			{
				errMsg = ex.Message;
				return null;
			}
		}
		/// <summary>
		/// 根据用户帐户获取用户城市号
		/// </summary>
		/// <param name="UserAccount"></param>
		/// <returns></returns>
		public static string GetUserCityByUserAccount(string UserAccount,out string errMsg)
		{
			errMsg = "";
			try
			{
				string strSQL = "select CityId from [User] where UserAccount=@UserAccount";
				// The account parameter here is Char(40), while the other lookups by account use
				// Char(65).
				SqlParameter sqlparamUserAccount = new SqlParameter("@UserAccount",SqlDbType.Char,40);			
				sqlparamUserAccount.Value = UserAccount;
			
				object userCity = SqlHelper.ExecuteScalar(strDbCon,CommandType.Text,strSQL,sqlparamUserAccount);
				if(userCity == null)
				{
					errMsg = "用户不存在";
					return null;
				}
			
				return userCity.ToString();
			}
			catch(Exception ex)
			{
				errMsg = ex.Message;
				return null;
			}
		}

		/// <summary>
		/// 判断客户类别是否支持产品组合,即是否是cbb用户
		/// </summary>
		/// <param name="ClientTypeId"></param>
		/// <returns></returns>
		public static bool IsExistsClientType(string ClientTypeId)
		{
			try
			{
				string strSQLCheck = "SELECT count(*) FROM CodeClientType where ClientTypeId=@ClientTypeId";
				SqlParameter Param=new SqlParameter("@ClientTypeId",ClientTypeId);		
				// True when CodeClientType has at least one row with this ID; any exception
				// returns false without logging.
				if(Int32.Parse(Microsoft.ApplicationBlocks.MCSChina.DataAccess.SqlHelper.ExecuteScalar(strDbCon,CommandType.Text,strSQLCheck,Param).ToString())>0)
					return true;
				
				return false;
			}
			catch
			{
				return false;
			}
		}

		

		/// <summary>
		/// 根据用户ID获取用户支付方式
		/// </summary>
		/// <param name="UserID"></param>
		/// <returns></returns>
		public static string GetUserPaymentTypeByID(string UserID,out string errMsg)
		{
			errMsg = "";
			try
			{
				string strSQL = "select PaymentType from [User] where UserID=@UserID";
				SqlParameter sqlparamUserID = new SqlParameter("@UserID",SqlDbType.Char,11);			
				sqlparamUserID.Value = UserID;
			
				// Same null and errMsg contract as GetUserStatusByID, returning PaymentType.
				object userPaymentType = SqlHelper.ExecuteScalar(strDbCon,CommandType.Text,strSQL,sqlparamUserID);
				if(userPaymentType == null)
				{
					errMsg = "用户不存在";
					return null;
				}
			
				return userPaymentType.ToString();
			}
			catch(Exception ex)
			{
				errMsg = ex.Message;
				return null;
			}
		}

		/// <summary>
		/// 不增加用户记录，只检查EncryptedPassword连通性
		/// </summary>
		/// <param name="UserAccount"></param>
		/// <param name="Password"></param>
		/// <returns></returns>
		public static bool CheckOldUser(string UserAccount,string Password)
		{
			// conn is used only for the update transaction; the lookup runs through SqlHelper on
			// its own connection, and its reader stays open until the finally block.
			SqlConnection conn = new SqlConnection(strDbCon);
			SqlDataReader dr = null;
			try
			{
				//查询该账户原始密码是否正确
				string strSQL = "select UserId,EncryptedPassword from [User] where UserAccount=@UserAccount";
				SqlParameter sqlDB_UserAccount = new SqlParameter("@UserAccount",SqlDbType.Char,65);
				sqlDB_UserAccount.Value = UserAccount;
				dr = SqlHelper.ExecuteReader(strDbCon,CommandType.Text,strSQL,sqlDB_UserAccount);
				// An unknown account returns false before conn is opened; finally still closes the
				// reader.
				if(!dr.Read())
					return false;

				string userId = dr["UserId"].ToString();
				string oldPsw = dr["EncryptedPassword"].ToString();
				// The stored value must equal Cryptogram.ComputeHashString of the supplied
				// password before any update runs.
				string newPsw = Cryptogram.ComputeHashString(Password);
				if(oldPsw != newPsw)
					return false;

				//通过原始密码更新新的EncryptedPassword及日志记录
				conn.Open();
				// The update and the log insert share one transaction, so both apply or neither
				// does; a zero-row result from either statement rolls back and returns false.
				SqlTransaction tran = conn.BeginTransaction();
				try
				{
					// The new stored value comes from Cryptogram.EncryptPassword, a different
					// routine from the one used in the comparison above, and is sent as Char(50).
					string tmpPsw = Cryptogram.EncryptPassword(Password);

					strSQL = "update [User] set EncryptedPassword=@EncryptedPassword where UserId=@UserId";
					sqlDB_UserAccount = new SqlParameter("@EncryptedPassword",SqlDbType.Char,50);
					SqlParameter sqlDB_UserId = new SqlParameter("@UserId",SqlDbType.Char,11);
					sqlDB_UserAccount.Value = tmpPsw;
					sqlDB_UserId.Value = userId; 

					if(SqlHelper.ExecuteNonQuery(tran,CommandType.Text,strSQL,sqlDB_UserAccount,sqlDB_UserId) < 1)
					{
						tran.Rollback();
						return false;
					}

					// getdate() stamps the migration with the database server's clock.
					strSQL = "INSERT INTO OldUserMigrationLog(UserId,MigrationDate) VALUES(@UserId,getdate())";

					sqlDB_UserAccount = new SqlParameter("@UserId",userId);
					if(SqlHelper.ExecuteNonQuery(tran,CommandType.Text,strSQL,sqlDB_UserAccount) < 1)
					{
						tran.Rollback();
						return false;
					}
                    
					tran.Commit();
					return true;
				}
				catch
				{
					// Rolls back on any exception inside the transaction; the outer catch handles
					// failures before it starts, such as the lookup or conn.Open.
					tran.Rollback();
					return false;
				}
			}
			catch
			{
				return false;
			}
			finally
			{
				// Runs on every return path above, including the early returns before conn was
				// opened.
				if(dr != null)
					dr.Close();

				if(conn.State == ConnectionState.Open)
					conn.Close();
			}


		}

		/// <summary>
		/// 通过ID表获取流水号
		/// </summary>
		/// <param name="TableName">表名</param>
		/// <param name="ColumName">字段名</param>
		/// <returns></returns>
		public static string GetSequenceID(string TableName,string ColumnName)
		{
			// Turns the raw number from SequenceIDGenerator into a fixed 11-character ID: "12"
			// followed by nine digits.
			int iSequenceID = SequenceIDGenerator.GetSequenceID(TableName,ColumnName);
			string strID;
			string strSequenceID = iSequenceID.ToString();
			int seqLen = strSequenceID.Length;

			// A sequence of more than nine digits cannot fit and throws DVAPException(-563).
			if(seqLen > 9)
				throw new DVAPException(-563);

			// Sequences shorter than nine digits take the else branch, getting a leading "1" and
			// zero padding to eight digits: 12345 gives "1" + "000" + "12345" = 100012345.
			// Nine-digit sequences instead raise their first digit by one, so leading 1 stays
			// reserved for the short case and the two ranges never overlap.
			if(seqLen == 9)
			{
				//9位序列号
				int intSeqID = int.Parse(strSequenceID.Substring(0,1))+1;
				// A leading 9 would become 10 and need ten digits, so sequences from 900000000
				// upward throw DVAPException(-563).
				if(intSeqID == 10)
					throw new DVAPException(-563);

				// For example, 234567890 becomes 334567890.
				strID = intSeqID.ToString()+strSequenceID.Substring(1);
			}
			else
			{
				//不够9位，前补零，补充为9位
				strID = "1" + GenerateStringWithZero(8-strSequenceID.Length) + strSequenceID;
			}

			// The "12" prefix makes every ID 11 characters, the same width as the Char(11) UserID
			// parameters above; for example, 12345 ends as 12100012345.
			return "12" + strID;
		}

		/// <summary>
		/// 生成指定长度的全零字符串
		/// </summary>
		/// <param name="length"></param>
		/// <returns></returns>
		private static string GenerateStringWithZero(int length)
		{
			// Only called with 8 minus a sequence length of 1 to 8, so length is 0 to 7 and the
			// result may be empty.
			System.Text.StringBuilder sb = new System.Text.StringBuilder(length);
			for(int i=0;i<length;i++)
				sb.Append("0");
			return sb.ToString();
		}

		//根据宽带IP做认证
		public static IPAuthProfile VaildIPFromBBSys(string IP)
		{
			string URL = ConfigurationSettings.AppSettings["OnePointIPAuthRemotingURL"];
			IBBMSIPInterface obj = (IBBMSIPInterface)Activator.GetObject(typeof(IBBMSIPInterface), URL);
			IPAuthProfile objAI = new IPAuthProfile();
			// There is no try block, so a missing URL or a failed remote call reaches the caller;
			// the IPAuthProfile created just before is replaced by whatever IPAuthenticate
			// returns.
			objAI = obj.IPAuthenticate(IP);
			return objAI;
		}

		/// <summary>
		/// 获得用户的昵称和市代码
		/// </summary>
		/// <param name="UserID"></param>
		/// <param name="NickName"></param>
		/// <param name="CityCode"></param>
		public static void QueryUserInfoByUserID(string UserID,out string NickName,out string CityCode,out string PaymentAuthType)
		{
			SqlConnection cn = new SqlConnection(strDbCon);
			
			NickName = "";
			CityCode = "";
			PaymentAuthType = "";

			// The outputs start empty and the catch swallows every error, so on failure the caller
			// gets empty strings with no sign of the cause.
			try
			{
				cn.Open();

				// The stored procedure takes @userid as input and returns city, payment auth type
				// and nickname through output parameters sized Char(3), Char(2) and Char(20).
				SqlCommand cmd = new SqlCommand("Up_IF_GetUserInfoWithUserID",cn) ; 
				cmd.CommandType = System.Data.CommandType.StoredProcedure;

				SqlParameter paramUserId = cmd.Parameters.Add("@userid",System.Data.SqlDbType.Char,11);
				paramUserId.Value = UserID;
			
				SqlParameter paramCityId = cmd.Parameters.Add("@cityid",System.Data.SqlDbType.Char,3);
				paramCityId.Direction = System.Data.ParameterDirection.Output;

				SqlParameter paramAuthType = cmd.Parameters.Add("@paymentauthtype",System.Data.SqlDbType.Char,2);
				paramAuthType.Direction = System.Data.ParameterDirection.Output;				

				SqlParameter paramNickName = cmd.Parameters.Add("@nickname",System.Data.SqlDbType.Char,20);
				paramNickName.Direction = System.Data.ParameterDirection.Output;

				cmd.ExecuteNonQuery();

				// Output values are read only after ExecuteNonQuery; a DBNull output becomes ""
				// through ToString.
				CityCode = cmd.Parameters["@cityid"].Value.ToString() ;
				NickName = cmd.Parameters["@nickname"].Value.ToString() ;
				PaymentAuthType = cmd.Parameters["@paymentauthtype"].Value.ToString();
			}
			catch(Exception)
			{
				//出错返回
			}
			finally
			{
				// The connection is closed on both the success and the error path.
				if( cn.State==System.Data.ConnectionState.Open ) cn.Close() ; 	
			}

		}
	}
}

/*
 * Holds a typed DataSet named UserData, made of one UserExtension table schema plus code constants
 * for user, payment, status and card values, together with a class that reads and updates that
 * data through stored procedures. Reads go through FillUserExtensionData, which turns any failure
 * into a DVAPException. The public getters catch that exception, report it through the shared
 * handler and return an empty UserData instead of throwing. UpdateUserExtension returns the
 * procedure's ErrorDesc output text, and an empty string means no message came back.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace Microsoft.ZJVNET.BusinessLogic.Business
{
	# region DataSet of UserExtension

	/// <summary>
	/// Each instance is created with the UserExtension table and its columns already defined, so
	/// adapters can fill it by table name.
	/// </summary>
	public class UserData : DataSet
	{
		//身份证件类型
		public const string USER_IDENTITYCARDTYPE_IDCARD = "01";									//居民身份证
		//现付费标志正式代码
		public const string USER_PAYMENTTYPE_PREPAY = "01";				    //全预付费
		public const string USER_PAYMENTTYPE_AFTERPAY = "02";				//后付费
		public const string USER_PAYMENTTYPE_CHARGEPAY = "03";				//可充值
		//用户类型正式代码
		public const string USER_USERTYPE_REGISTER = "01";				    //普通注册用户
		public const string USER_USERTYPE_BROADBANDWIDTH = "02";			//宽带用户
		public const string USER_USERTYPE_GOLDENMEMBER = "05";				//金翼会员用户

		//账户状态正式代码
		public const string USER_ACCOUNTSTATUS_NATURAL = "00";		        //正常使用

		//是否父账号正式代码
		public const string USER_PARENTACCOUNTFLAG_NORMAL = "0";	        //普通号码
		public const string USER_PARENTACCOUNTFLAG_FATHER = "1";            //父账号
		public const string USER_PARENTACCOUNTFLAG_CHILD = "2";			    //子账号

		//用户状态正式代码
		public const string USER_STATUS_NORMAL = "00";					    //正常
		public const string USER_STATUS_NORMALFROZEN = "01";				//停机保号
		public const string USER_STATUS_ARREARAGEBLACKLISTFROZEN = "03";	//违章黑名单停机保号
		public const string USER_STATUS_BROADBANDWIDTHACCOUNTFROZEN = "02";	//宽带帐号随失效
		public const string USER_STATUS_NORMALWRITEOFF = "05";				//正常，长时间欠费注销
		public const string USER_STATUS_ARREARAGEBLACKLISTWRITEOFF = "06";  //违章黑名单长时间欠费注销
		public const string USER_STATUS_DISOBEYBLACKLISTWRITEOFF = "07";    //异常黑名单长时间欠费注销

		public const string USER_STATUS_WRITEOFFFROZEN = "90";				//帐户终结保留

		//投诉状态代码
		public const string COMPLAIN_STATUS_NODEAL = "02";				            //投诉未处理
		public const string COMPLAIN_STATUS_DEALING = "01";				            //投诉正在处理
		public const string COMPLAIN_STATUS_DEALED = "03";					        //投诉处理完

		//BlackList的BlackType有A 和 B
		public const string BLACKLIST_TYPE_A = "1";
		public const string BLACKLIST_TYPE_B = "2";

		//VnetCard卡状态正常代码
		public const string USER_VNETCARD_STATUS_NORMAL = "01";				 //在用
		public const string USER_VNETCARD_STATUS_FROZEN = "02";				 //停用
		public const string USER_VNETCARD_STATUS_INVALID = "03";			 //失效

		// Define Table UserExtension in UserData and it's columns
		public const string TABLE_UserExtension = "UserExtension";
		public const string FIELD_UserID =         "userid";
		public const string FIELD_UserAccount =    "useraccount";
		public const string FIELD_BirthDay =       "birthday";
		public const string FIELD_BloodType =      "bloodtype";
		public const string FIELD_HomePage =       "homepage";
		public const string FIELD_MSN =            "msn";
		public const string FIELD_Mobile =	       "mobile";
		public const string FIELD_Oicq =	       "oicq";
		public const string FIELD_Wisdom =	       "wisdom";
		public const string FIELD_UserLevelCode=   "userlevelcode";
		public const string FIELD_RefundBalance=   "refundbalance";
		public const string FIELD_LastMonthIntegralValue ="LastMonthIntegralValue";
		public const string FIELD_TotalIntegralValue ="TotalIntegralValue";
		public const string FIELD_DayConsumeLimit="DayConsumeLimit";
		public const string FIELD_ProvinceLimitSet="ProvinceLimitSet";
		public const string FIELD_SPLimitSet="SPLimitSet";
		public const string FIELD_ServiceLimitSet="ServiceLimitSet";
		public const string FIELD_IPLimitFlag="IPLimitFlag";
		public const string FIELD_DTStimestamp="DTStimestamp";
        public const string FIELD_UserConsumeType = "UserConsumeType";
		//User Credit信息
		public static long USER_CREDIT_DEFAULTLIMIT = long.Parse(System.Configuration.ConfigurationSettings.AppSettings["DefaultCreditLimit"]);
		public static string USER_CREDIT_DEFAULTGRADE = System.Configuration.ConfigurationSettings.AppSettings["DefaultCreditGrade"];

		public UserData()
		{
			    BuildUserExtensionTable();
		}
		//BuildUserExtensionTable:建立UserExtension
		private void BuildUserExtensionTable()
		{
			// Fill maps result columns to these by name and converts them to the declared types.
			// Result columns not listed here are added by default, which includes DTStimestamp,
			// since it has a constant but no column here.
			DataTable Table1 = new DataTable(TABLE_UserExtension);
			Table1.Columns.Add(FIELD_UserID ,typeof(string));
			Table1.Columns.Add(FIELD_UserAccount ,typeof(string));
			Table1.Columns.Add(FIELD_BirthDay ,typeof(DateTime));
			Table1.Columns.Add(FIELD_BloodType,typeof(string));
			Table1.Columns.Add(FIELD_HomePage ,typeof(string));
			Table1.Columns.Add(FIELD_MSN ,typeof(string));
			Table1.Columns.Add(FIELD_Mobile ,typeof(string));
			Table1.Columns.Add(FIELD_Oicq ,typeof(string));
			Table1.Columns.Add(FIELD_Wisdom ,typeof(string));
			Table1.Columns.Add(FIELD_UserLevelCode,typeof(string));
			Table1.Columns.Add(FIELD_RefundBalance ,typeof(decimal));
			Table1.Columns.Add(FIELD_LastMonthIntegralValue ,typeof(int));
			Table1.Columns.Add(FIELD_TotalIntegralValue ,typeof(int));
			Table1.Columns.Add(FIELD_DayConsumeLimit ,typeof(decimal));
			Table1.Columns.Add(FIELD_ProvinceLimitSet ,typeof(string));
			Table1.Columns.Add(FIELD_SPLimitSet ,typeof(string));
			Table1.Columns.Add(FIELD_ServiceLimitSet ,typeof(string));
			Table1.Columns.Add(FIELD_IPLimitFlag ,typeof(string));
			Table1.Columns.Add(FIELD_UserConsumeType ,typeof(int));
			this.Tables.Add(Table1);
		}
	}

	#endregion

	#region 访问UserExtension的类
	public class UserExtensionAccess
	{
		/// <summary>
		/// Read each time an instance is constructed. Every method in the class opens its
		/// connections from it.
		/// </summary>
		private string strConnection = System.Configuration.ConfigurationSettings.AppSettings["DBConnectionStr"];
		private static string sstrConnection = System.Configuration.ConfigurationSettings.AppSettings["DBConnectionStr"];
		public UserExtensionAccess()
		{}
		/// <summary>
		/// 根据级别代码获取等级名称
		/// </summary>
		/// <param name="levelcode">等级代码</param>
		/// <returns>返回级别名称</returns>
		public string Getuserlevelname(string levelcode)
		{
			try
			{
				// The query is parameterized. Any failure, including a null scalar on which
				// ToString throws, comes back as an empty string.
				return Microsoft.ApplicationBlocks.MCSChina.DataAccess.SqlHelper.ExecuteScalar(strConnection,CommandType.Text,"Select levelname from codeuserlevel where levelcode = @levelcode",new SqlParameter("@levelcode",levelcode)).ToString();
			}
			catch
			{
				return "";
			}
		}
		/// <summary>
		/// 根据用户名获取用户信息
		/// </summary>
		/// <param name="userid">用户名</param>
		/// <returns>返回类型为UserData</returns>
		public UserData GetUserExtension(string userid)
		{
			// The command has no connection yet, because FillUserExtensionData attaches one.
			SqlCommand cmd = new SqlCommand("up_bap_getuserextension");
			cmd.CommandType = CommandType.StoredProcedure;//储备过程名：up_bap_getuserextension
			// The fourth argument is the sourceColumn, which is only used when an adapter pushes
			// row changes. It has no effect on this read.
			cmd.Parameters.Add("@userid",SqlDbType.VarChar,11,UserData.TABLE_UserExtension);
			cmd.Parameters["@userid"].Value = userid;
			// This UserData is what gets returned if the fill fails: the schema is present but
			// there are no rows.
			UserData ds = new UserData();
			try
			{
				ds = FillUserExtensionData(cmd,(string)strConnection,UserData.TABLE_UserExtension);
			}
			catch (Microsoft.ZJVNET.CommonFunction.ErrorHandling.DVAPException  DVAPE)
			{
				// Only DVAPException is caught here. FillUserExtensionData wraps every error in
				// that type, so failures are reported and never thrown to the caller.
				Microsoft.ZJVNET.CommonFunction.ErrorHandling.AdmExceptionHandling.ExceptionHandling("获取用户扩展信息出错",DVAPE.ExceptionMessage);
			}
			finally
			{}
			return ds;
		}
		/// <summary>
		/// 取得被删除的用户扩展信息
		/// </summary>
		/// <param name="userid"></param>
		/// <returns></returns>
		public UserData GetDeleteUserExtension(string userid)
		{
			SqlCommand cmd = new SqlCommand("up_bap_getdeleteuserextension");
			cmd.CommandType = CommandType.StoredProcedure;//储备过程名:getdeleteuserextension
			// No size is given, so the parameter's size is inferred from the value.
			cmd.Parameters.Add("@userid",SqlDbType.VarChar);
			cmd.Parameters["@userid"].Value = userid;
			UserData ds = new UserData();
			try
			{
				ds = FillUserExtensionData(cmd,(string)strConnection,UserData.TABLE_UserExtension);
			}
			catch (Microsoft.ZJVNET.CommonFunction.ErrorHandling.DVAPException  DVAPE)
			{
				Microsoft.ZJVNET.CommonFunction.ErrorHandling.AdmExceptionHandling.ExceptionHandling("获取注销用户扩展信息出错",DVAPE.ExceptionMessage);
			}
			finally
			{
				
			}
			return ds;
			
		}
		/// <summary>
		/// 更新用户信息
		/// </summary>
		/// <param name="userid">用户名</param>
		/// <param name="birthday">生日</param>
		/// <param name="bloodtype">血型</param>
		/// <param name="homepage">主页</param>
		/// <param name="msn">MSN</param>
		/// <param name="mobile">移动电话</param>
		/// <param name="oicq">Oicq</param>
		/// <param name="userlevelcode">用户级别</param>
		/// <returns></returns>
		public string UpdateUserExtension(string userid,string birthday,string bloodtype,string homepage,string msn,string mobile,string oicq,string userlevelcode
			,decimal DayConsumeLimit,string ProvinceLimitSet,string SPLimitSet,string ServiceLimitSet,string IPLimitFlag,int UserConsumeType, string CreditGrade, int CreditLimit)
		{
			// The result is the procedure's ErrorDesc output, or an empty string when none was
			// set.
			string strRetVal="" ;
			SqlConnection cn = new SqlConnection(strConnection);
			SqlCommand cmd = new SqlCommand("up_bap_updateuserextension");
			cmd.CommandType = CommandType.StoredProcedure;//储备过程名：up_bap_updateuserextension
			cmd.Connection = cn;
			cmd.Parameters.Add("@userid",SqlDbType.VarChar,11);
			cmd.Parameters["@userid"].Value = userid;
			cmd.Parameters.Add("@birthday",SqlDbType.VarChar,10).Value   = birthday;
			cmd.Parameters.Add("@bloodtype",SqlDbType.VarChar,1).Value   = bloodtype;
			cmd.Parameters.Add("@homepage",SqlDbType.VarChar,100).Value  = homepage;
			cmd.Parameters.Add("@msn",SqlDbType.VarChar,50).Value        = msn;
			cmd.Parameters.Add("@mobile",SqlDbType.VarChar,15).Value     = mobile;
			cmd.Parameters.Add("@oicq",SqlDbType.VarChar,15).Value       = oicq;
			cmd.Parameters.Add("@userlevelcode",SqlDbType.VarChar,4).Value = userlevelcode;
			//新加用户消费限制
			cmd.Parameters.Add("@DayConsumeLimit",SqlDbType.Decimal);
			cmd.Parameters["@DayConsumeLimit"].Value = DayConsumeLimit;
			cmd.Parameters.Add("@ProvinceLimitSet",SqlDbType.VarChar,80);
			cmd.Parameters["@ProvinceLimitSet"].Value = ProvinceLimitSet;
			cmd.Parameters.Add("@SPLimitSet",SqlDbType.VarChar,200);
			cmd.Parameters["@SPLimitSet"].Value = SPLimitSet;
			cmd.Parameters.Add("@ServiceLimitSet",SqlDbType.VarChar,400);
			cmd.Parameters["@ServiceLimitSet"].Value = ServiceLimitSet;
			cmd.Parameters.Add("@IPLimitFlag",SqlDbType.VarChar,1);
			cmd.Parameters["@IPLimitFlag"].Value = IPLimitFlag;
			cmd.Parameters.Add("@UserConsumeType",SqlDbType.Int,4);
			cmd.Parameters["@UserConsumeType"].Value = UserConsumeType;
            //User Credit字段
            cmd.Parameters.Add("@CreditGrade", SqlDbType.Char,2);
            cmd.Parameters["@CreditGrade"].Value = CreditGrade;
            cmd.Parameters.Add("@CreditLimit", SqlDbType.Int, 4);
            cmd.Parameters["@CreditLimit"].Value = CreditLimit;

            // An output-only parameter: the procedure writes its error text here, up to 20
            // characters.
            cmd.Parameters.Add("@ErrorDesc",SqlDbType.VarChar,20);
			cmd.Parameters["@ErrorDesc"].Direction = ParameterDirection.Output;
			try
			{
				cn.Open();
				cmd.ExecuteNonQuery();
			}
			catch(Exception e)
			{
				Microsoft.ZJVNET.CommonFunction.ErrorHandling.AdmExceptionHandling.ExceptionHandling("更新用户扩展信息出错！",e.Message);	
			}
			finally
			{
				if(cn.State==ConnectionState.Open)	cn.Close();
			}	
			// This runs after the finally block even if execution failed. In that case the output
			// value was never filled, and the method returns an empty string.
			if(cmd.Parameters["@ErrorDesc"].Value!=null)	strRetVal=cmd.Parameters["@ErrorDesc"].Value.ToString();
			return strRetVal;
		}
		/// <summary>
		/// 用户信息的Sql命令
		/// </summary>
		/// <param name="cmd">Sql命令</param>
		/// <param name="connectString">连接字符串</param>
		/// <param name="tableName">表名</param>
		/// <returns>返回一个UserData实体。</returns>
		private UserData FillUserExtensionData(System.Data.SqlClient.SqlCommand cmd, string connectString, string tableName)
		{
			// Attaches a new connection to the caller's command and fills a new UserData under the
			// given table name. Any error is rethrown as DVAPException with code -2053 and the
			// original message, and the connection is closed either way.
			SqlConnection cn = new SqlConnection(connectString);
			cmd.Connection = cn;
			UserData vCard = new UserData();
			SqlDataAdapter da = new SqlDataAdapter(cmd);
			try
			{
				cn.Open();
				da.Fill(vCard, tableName);
			}
			catch (Exception e)
			{
				throw new Microsoft.ZJVNET.CommonFunction.ErrorHandling.DVAPException(-2053,e.Message);
			}
			finally
			{
				if(ConnectionState.Open == cn.State)	cn.Close();
			}
			return vCard;
		}

		/// <summary>
		/// Chooses which of the adapter's three commands receives the command in Execute.
		/// </summary>
		public enum ExecuteType
		{
			Insert = 0,
			Update = 1,
			Delete = 2
		}

		/// <summary>
		/// Places the command in the insert, update or delete slot of the adapter, then lets Update
		/// run it for each row of the named table whose state matches. Update throws if any row
		/// needs a command in an unfilled slot. All errors come out as DVAPException -2053.
		/// </summary>
		private void Execute(UserData vCard, System.Data.SqlClient.SqlCommand cmd, string connectString, ExecuteType executeType , string tableName)
		{
			SqlConnection cn = new SqlConnection(connectString);
			cmd.Connection = cn;
			try
			{
				cn.Open();
				SqlDataAdapter dataAdapter = new SqlDataAdapter();
				switch(executeType)
				{
					case ExecuteType.Insert:
						dataAdapter.InsertCommand = cmd;
						break;
					case ExecuteType.Update:
						dataAdapter.UpdateCommand = cmd;
						break;
					case ExecuteType.Delete:
						dataAdapter.DeleteCommand = cmd;
						break;
				}
				dataAdapter.Update(vCard,tableName);
			}
			catch (Exception e)
			{
				throw new Microsoft.ZJVNET.CommonFunction.ErrorHandling.DVAPException(-2053,e.Message);
			}
			finally
			{
				if(ConnectionState.Open == cn.State) cn.Close();
			}
		}

	}
	#endregion

}

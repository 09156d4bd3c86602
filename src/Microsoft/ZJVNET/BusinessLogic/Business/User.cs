/*
 * Holds one subscriber record from the [User] table as properties and moves it to and from SQL
 * Server through SqlHelper, plain SqlCommand calls and stored procedures. A typical read sets
 * UserId and calls UserDetailInfoQuery, which loads the row and hands it to SetUserData to fill
 * every property. Inserts, updates and UserHistoryInsert then read those same properties back into
 * parameters. Methods taking a SqlTransaction run their writes on the caller's transaction and
 * never commit or roll back, so the caller owns that outcome; the other methods connect with the
 * DBConnectionStr setting. Many methods log failures through AdmExceptionHandling and return -1,
 * false or null, while others rethrow or wrap errors in DVAPException.
 */
using System;
using System.Data;
using System.Configuration;
using System.Data.SqlClient;
using Microsoft.ApplicationBlocks.MCSChina.DataAccess;
using Microsoft.ZJVNET.CommonFunction.ErrorHandling;

namespace Microsoft.ZJVNET.BusinessLogic.Business
{
	public class User
	{
		/// <summary>
		/// Backing fields for the public properties. SetUserData fills them from a [User] row, and
		/// the insert, update and history methods read them back through the properties. A DateTime
		/// field left at DateTime.MinValue marks a missing date, which UserHistoryInsert sends as
		/// DBNull.
		/// </summary>
		private  string UserIdValue;
		private  string UserNameValue;
		private  string UserAccountValue;
		private  string BroadBandwidthAccountValue;
		private  string PasswordValue;
		private  string ContactPhoneValue;
		private  string CityIdValue;
		private  string IdentityCardNumberValue;
		private  string IdentityCardTypeValue;
		private  string GenderValue;
		private  string ContactAddressValue;
		private  string HomeIDValue;
		private  string PostalCodeValue;
		private  string NickNameValue;
		private  string ContactEmailValue;
		private  string PasswordReminderValue;
		private  string PasswordAnswerValue;
		private  string UserStatusValue;
		private  string StatusInfoValue;
		private  string CreditGradeValue;
		private  string ParentAccountFlagValue;
		private  string ParentAccountIDValue;
		private  string RegistrationSourceValue;
		private  string VNetCardStatusValue;
		private  string ClientTypeValue;
		private  string ClientTypeNotesValue;
		private  string PaymentTypeValue;
		private  string UserTypeValue;
		private  string AccessModeValue;//宽带帐号、账号方式
		private  int PaymentAccountIDValue;
		private  int RegistOperatorIdValue;
		private  long CreditLimitValue;
		private  long CashBalanceValue;
		private  long VNetCardBalanceValue;
		private  long AccTariffsuitIdValue;
		private  long NextAccTariffsuitIdValue;
		private  long DayConsumeLimitValue;
		private  DateTime LoginTimeValue;
		private  DateTime RegistrationDateValue;
		private  DateTime WriteOffDateValue;
		private  DateTime VNetCardExpireTimeValue;
		private  DateTime VNetCardFrozenTimeValue;

        /// <summary>
        /// Connection string read from the DBConnectionStr application setting when each instance
        /// is created. Every method without a transaction connects with it. The lookups in
        /// UserStatusChangeInfoInsert and GetCreditLimitByLevel also use it even when a transaction
        /// is in play.
        /// </summary>
        string strDbCon = ConfigurationSettings.AppSettings["DBConnectionStr"];

		/// <summary>
		/// Starts every text property at an empty string, ParentAccountFlag at "0" and the numeric
		/// properties at 0, so inserts built from a fresh object send these defaults rather than
		/// nulls. HomeId and AccessMode are not set here and stay null. The DateTime properties
		/// keep their default, DateTime.MinValue, which UserHistoryInsert treats as no value.
		/// </summary>
		public User()
		{
			UserId="";
			UserName="";
			UserAccount="";
			BroadBandwidthAccount="";
			Password="";
			ContactPhone="";
			CityId="";
			IdentityCardNumber="";
			IdentityCardType="";
			Gender="";
			ContactAddress="";
			PostalCode="";
			NickName="";
			ContactEmail="";
			PasswordReminder="";
			PasswordAnswer="";
			UserStatus="";
			StatusInfo="";
			CreditGrade="";
			ParentAccountFlag="0";
			ParentAccountID="";
			RegistrationSource="";
			VNetCardStatus="";
			ClientType="";
			ClientTypeNotes="";
			PaymentType="";
			UserType="";
			PaymentAccountID=0;
			CashBalance = 0;
			VNetCardBalance = 0;
			CreditLimit = 0;
			AccTariffsuitIdValue = 0;
			NextAccTariffsuitIdValue = 0;
			DayConsumeLimit=0;
		}


		public string UserId
		{
			set{UserIdValue = value;}
			get	{return	UserIdValue;}
		}

		public string UserName
		{
			set{UserNameValue = value;}
			get	{return	UserNameValue;}
		}


		public string UserAccount
		{
			set{UserAccountValue = value;}
			get	{return	UserAccountValue;}
		}


		public string BroadBandwidthAccount
		{
			set{BroadBandwidthAccountValue = value;}
			get	{return	BroadBandwidthAccountValue;}
		}


		public string Password
		{
			set{PasswordValue = value;}
			get	{return	PasswordValue;}
		}


		public string CityId
		{
			set{CityIdValue = value;}
			get	{return	CityIdValue;}
		}


		/// <summary>
		/// The getter maps an empty string to null, so a row loaded with an empty HomeId column, or
		/// an explicit "" assignment, reads back as null. Any other value, including the null left
		/// by the constructor, is returned unchanged.
		/// </summary>
		public string HomeId
		{
			get{
				if (HomeIDValue=="") 
					return null;
				else 
					return HomeIDValue;
			}
			set
			{HomeIDValue = value;}
		}


		public string IdentityCardNumber
		{
			set{IdentityCardNumberValue = value;}
			get	{return	IdentityCardNumberValue;}
		}


		public string IdentityCardType
		{
			set{IdentityCardTypeValue = value;}
			get	{return	IdentityCardTypeValue;}
		}


		public string Gender
		{
			set{GenderValue = value;}
			get	{return	GenderValue;}
		}


		public string ContactAddress
		{
			set{ContactAddressValue = value;}
			get	{return	ContactAddressValue;}
		}


		public string ContactPhone
		{
			set{ContactPhoneValue = value;}
			get	{return	ContactPhoneValue;}
		}


		public string PostalCode
		{
			set{PostalCodeValue = value;}
			get	{return	PostalCodeValue;}
		}


		public string NickName
		{
			set{
				NickNameValue = value;
				if (NickNameValue.Length>20) 
					NickNameValue=NickNameValue.Substring(0,20);
				}
			get	{return	NickNameValue;}
		}


		public string ContactEmail
		{
			set{ContactEmailValue = value;}
			get	{return	ContactEmailValue;}
		}


		public string PasswordReminder
		{
			set{PasswordReminderValue = value;}
			get	{return	PasswordReminderValue;}
		}


		public string PasswordAnswer
		{
			set{PasswordAnswerValue = value;}
			get	{return	PasswordAnswerValue;}
		}


		public string UserStatus
		{
			set{UserStatusValue = value;}
			get	{return	UserStatusValue;}
		}


		public string StatusInfo
		{
			set{StatusInfoValue = value;}
			get	{return	StatusInfoValue;}
		}


		public string CreditGrade
		{
			set{CreditGradeValue = value;}
			get	{return	CreditGradeValue;}
		}


		public string ParentAccountFlag
		{
			set{ParentAccountFlagValue = value;}
			get	{return	ParentAccountFlagValue;}
		}


		public string ParentAccountID
		{
			set{ParentAccountIDValue = value;}
			get	{return	ParentAccountIDValue;}
		}


		public string RegistrationSource
		{
			set{RegistrationSourceValue = value;}
			get	{return	RegistrationSourceValue;}
		}


		public string VNetCardStatus
		{
			set{VNetCardStatusValue = value;}
			get	{return	VNetCardStatusValue;}
		}


		public string ClientType
		{
			set{ClientTypeValue = value;}
			get	{return	ClientTypeValue;}
		}


		public string ClientTypeNotes
		{
			set{ClientTypeNotesValue = value;}
			get	{return	ClientTypeNotesValue;}
		}


		public string PaymentType
		{
			set{PaymentTypeValue = value;}
			get	{return	PaymentTypeValue;}
		}


		public string UserType
		{
			set{UserTypeValue = value;}
			get	{return	UserTypeValue;}
		}
//宽带帐号方式
		public string AccessMode
		{
			set{AccessModeValue = value;}
			get	{return	AccessModeValue;}
		}

		public int PaymentAccountID
		{
			set{PaymentAccountIDValue = value;}
			get	{return	PaymentAccountIDValue;}
		}


		public DateTime VNetCardFrozenTime
		{
			set{VNetCardFrozenTimeValue = value;}
			get	{return	VNetCardFrozenTimeValue;}
		}

		public int RegistOperatorId
		{
			set{RegistOperatorIdValue = value;}
			get	{return	RegistOperatorIdValue;}
		}

		public long CreditLimit
		{
			set{CreditLimitValue = value;}
			get	{return	CreditLimitValue;}
		}

		public long CashBalance
		{
			set{CashBalanceValue = value;}
			get	{return	CashBalanceValue;}
		}

		public long VNetCardBalance
		{
			set{VNetCardBalanceValue = value;}
			get	{return	VNetCardBalanceValue;}
		}
		public long AccTariffsuitId
		{
			set{AccTariffsuitIdValue = value;}
			get	{return	AccTariffsuitIdValue;}
		}
		public long NextAccTariffsuitId
		{
			set{NextAccTariffsuitIdValue = value;}
			get	{return	NextAccTariffsuitIdValue;}
		}
		public DateTime LoginTime
		{
			set{LoginTimeValue = value;}
			get	{return	LoginTimeValue;}
		}


		public DateTime RegistrationDate
		{
			set{RegistrationDateValue = value;}
			get	{return	RegistrationDateValue;}
		}


		public DateTime WriteOffDate
		{
			set{WriteOffDateValue = value;}
			get	{return	WriteOffDateValue;}
		}


		public DateTime VNetCardExpireTime
		{
			set{VNetCardExpireTimeValue = value;}
			get	{return	VNetCardExpireTimeValue;}
		}

		public long DayConsumeLimit
		{
			set{DayConsumeLimitValue = value;}
			get	{return	DayConsumeLimitValue;}
		}
		
		/// <summary>
		/// 查询用户基本信息
		/// </summary>
		public DataSet UserBaseInfoQuery()  
		{
			
			// Searches users by prefix: UserId, UserName, UserAccount and CityId each get a
			// trailing % and are matched with LIKE, so an empty property matches every non-null
			// value. With UserId "123" and the rest empty, the filter becomes UserID like '123%'
			// and returns every user whose ID starts with 123. The inner joins to CodeCity,
			// UserIdentifyType and CodeUserStatus add the city, identity type and status names.
			// They also drop any user whose codes have no matching row in those tables.
			try
			{
				string strSQL = "SELECT UserID, UserName, UserAccount, [User].CityId,CityName,IdentityCardNumber,IdentityCardType,UserIdentifyTypeName, NickName, Status,UserStatusName,RegistrationDate FROM [User],CodeCity,UserIdentifyType,CodeUserStatus where CodeCity.CityId=[User].CityId and UserIdentifyType.UserIdentifyTypeId=IdentityCardType and UserStatusId=Status and UserID like @userid and UserName like @username and UserAccount like @account and [User].CityId like @cityid";
				SqlParameter[] spCmdParms = 
				{ 
						new SqlParameter("@userid",    SqlDbType.VarChar, 12),
						new SqlParameter("@username",    SqlDbType.VarChar, 49),
						new SqlParameter("@account",    SqlDbType.VarChar, 66),
						new SqlParameter("@cityid",    SqlDbType.VarChar, 4)
			};
				// Each declared size is one more than the size the insert methods use for the same
				// value, which leaves room for the appended %.
				spCmdParms[0].Value=UserId+"%";
				spCmdParms[1].Value=UserName+"%";
				spCmdParms[2].Value=UserAccount+"%";
				spCmdParms[3].Value=CityId+"%";
				return SqlHelper.ExecuteDataset(strDbCon, CommandType.Text, strSQL, spCmdParms);
			}
			catch(Exception e)
			{
				// On any failure the error goes to AdmExceptionHandling and null is returned, so
				// callers must check for null before reading Tables.
				AdmExceptionHandling.ExceptionHandling("系统发生异常,请联络系统管理员", e.Message);
				return null;
			}
		}		
		
		/// <summary>
		/// 作数据库用户资料明细数据集与类变量之间的转换
		/// </summary>
		/// <param name="UserDetailData">数据库用户明细表</param>
		private void SetUserData(DataTable UserDetailData)
		{
			// Copies the first row of the table's DefaultView into the properties, so the table
			// must hold at least one row; both UserDetailInfoQuery overloads check Rows.Count
			// before calling. Text columns go through ToString, which yields an empty string for
			// DBNull. Each numeric and date column has its own try block, so one bad or null value
			// only resets that property to 0 or DateTime.MinValue and does not stop the rest of
			// the copy. The UserId column is not read, so UserId must already hold the key.
			try
			{	
				UserName = UserDetailData.DefaultView[0]["UserName"].ToString();
				UserAccount = UserDetailData.DefaultView[0]["UserAccount"].ToString();
				BroadBandwidthAccount = UserDetailData.DefaultView[0]["BroadBandwidthAccount"].ToString();
				// The stored EncryptedPassword column is loaded unchanged into Password. The
				// insert and history methods write Password back to EncryptedPassword as is.
				Password = UserDetailData.DefaultView[0]["EncryptedPassword"].ToString();
				CityId = UserDetailData.DefaultView[0]["CityId"].ToString();
				IdentityCardNumber =UserDetailData.DefaultView[0]["IdentityCardNumber"].ToString() ;
				IdentityCardType = UserDetailData.DefaultView[0]["IdentityCardType"].ToString() ;
				Gender = UserDetailData.DefaultView[0]["Gender"].ToString() ;
				// NickName passes through its setter, so a longer stored value is cut to 20
				// characters in memory.
				NickName = UserDetailData.DefaultView[0]["NickName"].ToString() ;
				ContactAddress = UserDetailData.DefaultView[0]["ContactAddress"].ToString() ;
				ContactPhone = UserDetailData.DefaultView[0]["ContactPhone"].ToString() ;
				PostalCode = UserDetailData.DefaultView[0]["PostalCode"].ToString() ;
				ContactEmail = UserDetailData.DefaultView[0]["ContactEmail"].ToString() ;
				PasswordReminder = UserDetailData.DefaultView[0]["PasswordReminder"].ToString() ;
				PasswordAnswer = UserDetailData.DefaultView[0]["PasswordAnswer"].ToString() ;				
				UserStatus = UserDetailData.DefaultView[0]["Status"].ToString() ;				
				StatusInfo = UserDetailData.DefaultView[0]["StatusInfo"].ToString() ;				
				CreditGrade = UserDetailData.DefaultView[0]["CreditGrade"].ToString() ;				
				ParentAccountFlag = UserDetailData.DefaultView[0]["ParentAccountFlag"].ToString();				
				ParentAccountID = UserDetailData.DefaultView[0]["ParentAccountID"].ToString();				
				RegistrationSource = UserDetailData.DefaultView[0]["RegistrationSource"].ToString();				
				VNetCardStatus = UserDetailData.DefaultView[0]["VNetCardStatus"].ToString();				
				ClientType = UserDetailData.DefaultView[0]["ClientType"].ToString();				
				ClientTypeNotes = UserDetailData.DefaultView[0]["ClientTypeNotes"].ToString();				
				PaymentType = UserDetailData.DefaultView[0]["PaymentType"].ToString();				
				UserType = UserDetailData.DefaultView[0]["UserType"].ToString();				
				AccessMode = UserDetailData.DefaultView[0]["AccessMode"].ToString();
				// long.Parse works on the column's text. DBNull gives an empty string, which fails
				// to parse, so the property falls back to 0. The remaining long and int columns
				// below follow the same pattern.
				try						
				{AccTariffsuitId = long.Parse(UserDetailData.DefaultView[0]["AccTariffsuitId"].ToString());}				
				catch							
				{AccTariffsuitId =0;}				
				try						
				{NextAccTariffsuitId = long.Parse(UserDetailData.DefaultView[0]["NextAccTariffsuitId"].ToString());}				
				catch							
				{NextAccTariffsuitId =0;}				
				try
				{
					CreditLimit = long.Parse(UserDetailData.DefaultView[0]["CreditLimit"].ToString());
				}
				catch
				{
					CreditLimit=0;
				}

				try
				{	
					PaymentAccountID = int.Parse(UserDetailData.DefaultView[0]["PaymentAccountID"].ToString());
				}
				catch
				{
					PaymentAccountID=0;
				}
				
				try
				{	
					// Unlike the later dates, this one is parsed from its text form with
					// DateTime.Parse. The empty text from DBNull fails to parse and yields
					// DateTime.MinValue.
					VNetCardFrozenTime = DateTime.Parse(UserDetailData.DefaultView[0]["VNetCardFrozenTime"].ToString());
				}
				catch
				{
					VNetCardFrozenTime = DateTime.MinValue;
				}

				try
				{
					CashBalance = long.Parse(UserDetailData.DefaultView[0]["CashBalance"].ToString());
				}
				catch
				{
					CashBalance=0;
				}
				
				try
				{
					VNetCardBalance = long.Parse(UserDetailData.DefaultView[0]["VNetCardBalance"].ToString());
				}
				catch
				{
					VNetCardBalance = 0;
				}
				
				try
				{
					RegistOperatorId = int.Parse(UserDetailData.DefaultView[0]["RegistrationOperatorID"].ToString());
				}
				catch
				{
					RegistOperatorId=0;
				}
				
				try
				{
					// A direct cast: a DBNull value throws InvalidCastException and the property
					// becomes DateTime.MinValue, the marker UserHistoryInsert later sends as
					// DBNull. The next three dates follow the same rule.
					RegistrationDate =(DateTime)UserDetailData.DefaultView[0]["RegistrationDate"];
				}
				catch
				{
					RegistrationDate=DateTime.MinValue;
				}
				
				try
				{
					VNetCardExpireTime = (DateTime)UserDetailData.DefaultView[0]["VNetCardExpireTime"];
				}
				catch
				{
					VNetCardExpireTime=DateTime.MinValue;
				}
				
				try
				{
					WriteOffDate = (DateTime)UserDetailData.DefaultView[0]["WriteOffDate"];
				}
				catch
				{
					WriteOffDate=DateTime.MinValue;
				}
				try
				{	
					LoginTime = (DateTime)UserDetailData.DefaultView[0]["LoginTime"];
				}
				catch
				{
					LoginTime=DateTime.MinValue;
				}
				try
				{
					// DayConsumeLimit comes only from the joined query in the parameterless
					// UserDetailInfoQuery. The transactional overload selects [User] alone, so the
					// column check skips this assignment there and the property keeps its previous
					// value instead of being reset.
					if (UserDetailData.Columns.Contains("DayConsumeLimit"))
						DayConsumeLimit = Convert.ToInt64(UserDetailData.DefaultView[0]["DayConsumeLimit"]);
				}
				catch
				{
					DayConsumeLimit=0;
				}
				try
				{
					// HomeId goes through its setter. If the column is missing or unreadable it is
					// set to an empty string, which the HomeId getter then reports as null.
					HomeId = UserDetailData.DefaultView[0]["HomeId"].ToString();
				}
				catch
				{
					HomeId = "";
				}
			}
			catch(Exception e)
			{
				// An exception outside the per-column blocks, such as DefaultView[0] failing on an
				// empty table, is logged and not rethrown. Any properties set before the failure
				// keep their new values.
				AdmExceptionHandling.ExceptionHandling("系统发生异常,请联络系统管理员", e.Message);
			}
		}
		
		/// <summary>
		/// 用户资料明细查询
		/// </summary>
		/// <returns></returns>
		public  bool UserDetailInfoQuery() 
		{
			
			// Loads the user whose UserID equals the UserId property, fills every property through
			// SetUserData and returns true. It returns false when no row matches or when an error
			// was logged. The left outer join keeps users who have no UserExtension row, and
			// isnull gives them a DayConsumeLimit of 0.
			try
			{
				string strSQL="SELECT US.*,isnull(UE.DayConsumeLimit,0) as DayConsumeLimit FROM [User] US left outer join  UserExtension UE  on  US.userid=UE.userid  where  US.UserID = @userid ";
				SqlParameter spCmdParms = new SqlParameter("@userid",    SqlDbType.Char, 11);
				spCmdParms.Value=UserId;
				DataSet dsUserDetails 
				= SqlHelper.ExecuteDataset(strDbCon, CommandType.Text, strSQL, spCmdParms);
				// An empty result leaves every property as it was and falls through to return
				// false.
				if (dsUserDetails.Tables[0].Rows.Count>0)
				{
					SetUserData(dsUserDetails.Tables[0]);
					return true;
				};
			}
			catch(Exception e)
			{
				AdmExceptionHandling.ExceptionHandling("系统发生异常,请联络系统管理员", e.Message);
			}
			return false;
		}
		
		/// <summary>
		/// 用户资料明细查询，事务
		/// </summary>
		/// <returns></returns>
		public  bool UserDetailInfoQuery(SqlTransaction myTrans) 
		{
			
			// Runs on the caller's transaction, so rows inserted or changed earlier in the same
			// transaction are visible. It selects [User] only, without the UserExtension join, so
			// DayConsumeLimit keeps whatever value it had before the call.
			try
			{
				string strSQL="SELECT * FROM [User] where  UserID = @userid ";
				SqlParameter spCmdParms = new SqlParameter("@userid",    SqlDbType.Char, 11);
				spCmdParms.Value=UserId;
				DataSet dsUserDetails 
					= SqlHelper.ExecuteDataset(myTrans, CommandType.Text, strSQL, spCmdParms);
				if (dsUserDetails.Tables[0].Rows.Count>0)
				{
					SetUserData(dsUserDetails.Tables[0]);
					return true;
				};
			}
			catch(Exception e)
			{
				AdmExceptionHandling.ExceptionHandling("系统发生异常,请联络系统管理员", e.Message);
			}
			return false;
		}


		/// <summary>
		/// 插入用户历史信息
		/// </summary>
		/// <returns></returns>
		public int UserHistoryInsert(SqlTransaction myTrans,string HistoryDescribe)
		{
			// Writes a snapshot of the user to UserHistory together with HistoryDescribe and the
			// current time. It first reloads UserId from the database inside the transaction,
			// which overwrites every loaded property with the stored row. The history therefore
			// records the row as the transaction sees it, not any in-memory edits. Returns 0 when
			// the user does not exist, the inserted row count on success, and -1 after logging an
			// error.
			try
			{
				if (!UserDetailInfoQuery(myTrans))
					return 0;
				
				// 查询帐户状态
				string sqlstr = "SELECT CityId,AccountType,AccountNumber,AccountStatus FROM PaymentAccount where PaymentAccountID=@PaymentAccountID";
				// The history row also records the user's payment account. When PaymentAccountID
				// has no match, Read returns false and the four account values stay empty strings.
				SqlParameter spCmdParms = new SqlParameter("@PaymentAccountID",   SqlDbType.Int, 4);
				spCmdParms.Value=PaymentAccountID;
				SqlDataReader sqlReader = SqlHelper.ExecuteReader (myTrans,CommandType.Text,sqlstr, spCmdParms);
				
				string strAccountCity="";
				string strAccountType="";
				string strAccountNumber="";
				string strAccountStatus="";
				if (sqlReader.Read())
				{
					strAccountCity=sqlReader["CityId"].ToString();
					strAccountType=sqlReader["AccountType"].ToString();
					strAccountNumber=sqlReader["AccountNumber"].ToString();	
					strAccountStatus=sqlReader["AccountStatus"].ToString();
				}
				// The reader is closed before the insert below runs on the same transaction's
				// connection, because that connection serves only one open reader at a time.
				sqlReader.Close();

				object oVNetCardExpireTime,oLoginTime,oRegistrationDate,oVNetCardFrozenTime,oWriteOffDate;
				// DateTime.MinValue is the in-memory marker SetUserData uses for a null or
				// unreadable date. Each of these five dates is sent as DBNull when it holds that
				// marker, and as the actual date otherwise.
				if (VNetCardExpireTime == DateTime.MinValue)
					oVNetCardExpireTime = DBNull.Value as Object;
				else
					oVNetCardExpireTime = VNetCardExpireTime;

				if (LoginTime == DateTime.MinValue)
					oLoginTime = DBNull.Value as Object;
				else
					oLoginTime = LoginTime;

				if (RegistrationDate == DateTime.MinValue)
					oRegistrationDate = DBNull.Value as Object;
				else
					oRegistrationDate = RegistrationDate;

				if (VNetCardFrozenTime == DateTime.MinValue)
					oVNetCardFrozenTime = DBNull.Value as Object;
				else
					oVNetCardFrozenTime = VNetCardFrozenTime;

				if (WriteOffDate == DateTime.MinValue)
					oWriteOffDate = DBNull.Value as Object;
				else
					oWriteOffDate = WriteOffDate;

				string strSQL = "INSERT INTO [UserHistory](UserID, UserName, UserAccount,BroadBandwidthAccount,"+
					"EncryptedPassword,PasswordReminder, PasswordAnswer,CityId,IdentityCardNumber,IdentityCardType,"+
					"Gender, ContactAddress,PostalCode,ContactPhone,ContactEmail,NickName,Status, "+
					"StatusInfo,PaymentAccountID,CreditGrade,CreditLimit,LoginTime, "+
					"ParentAccountFlag,ParentAccountID,RegistrationDate,RegistrationSource, "+
					"WriteOffDate,CashBalance,VNetCardStatus,VNetCardBalance,VNetCardExpireTime,VNetCardFrozenTime,"+
					"ClientType,ClientTypeNotes,PaymentType,UserType, "+
					"AccountCity,AccountType,AccountNumber,AccountStatus,HistoryTime,RegistrationOperatorID,AccTariffsuitId,NextAccTariffsuitId,Describe,accessmode)"+
					" VALUES(@UserId,@UserName,@UserAccount,@BroadBandwidthAccount,"+
					"@Password,@PasswordReminder,@PasswordAnswer,@CityId,@IdentityCardNumber,@IdentityCardType,"+
					"@Gender,@ContactAddress,@PostalCode,@ContactPhone,@ContactEmail,@NickName,@UserStatus,"+
					"@StatusInfo,@PaymentAccountID,@CreditGrade,@CreditLimit,@LoginTime,"+
					"@ParentAccountFlag,@ParentAccountID,@RegistrationDate,@RegistrationSource,"+
					"@WriteOffDate,@CashBalance,@VNetCardStatus,@VNetCardBalance,@VNetCardExpireTime,@VNetCardFrozenTime,"+
					"@ClientType,@ClientTypeNotes,@PaymentType,@UserType,@AccountCity, "+
					"@AccountType,@AccountNumber,@AccountStatus,@HistoryTime, "+
					"@RegistrationOperatorID,@AccTariffsuitId,@NextAccTariffsuitId,@Describe,@accessmode)";
				
				// These parameters infer their SQL types from the property values, with no sizes
				// given. Their order differs from the column list, which is fine because values
				// bind by name.
				SqlParameter[] spCmdParms2 = 
				{ 
						new SqlParameter("@UserId",    UserId),
						new SqlParameter("@UserName",  UserName),
						new SqlParameter("@UserAccount",    UserAccount),
						new SqlParameter("@BroadBandwidthAccount",    BroadBandwidthAccount),
						new SqlParameter("@Password",    Password),
						new SqlParameter("@PasswordReminder",    PasswordReminder),
						new SqlParameter("@PasswordAnswer",    PasswordAnswer),
						new SqlParameter("@CityId",   CityId),
						new SqlParameter("@IdentityCardNumber",   IdentityCardNumber),
						new SqlParameter("@IdentityCardType",    IdentityCardType),
						new SqlParameter("@Gender",   Gender),
						new SqlParameter("@ContactAddress",  ContactAddress),
						new SqlParameter("@PostalCode",  PostalCode),
						new SqlParameter("@ContactPhone",  ContactPhone),
						new SqlParameter("@ContactEmail",   ContactEmail),
						new SqlParameter("@NickName", NickName),
						new SqlParameter("@UserStatus",    UserStatus),
						new SqlParameter("@StatusInfo",   StatusInfo),
						new SqlParameter("@PaymentAccountID", PaymentAccountID),
						new SqlParameter("@CreditGrade", CreditGrade),
						new SqlParameter("@CreditLimit", CreditLimit),
						new SqlParameter("@LoginTime",   oLoginTime),
						new SqlParameter("@ParentAccountFlag",   ParentAccountFlag),
						new SqlParameter("@ParentAccountID",   ParentAccountID),
						new SqlParameter("@RegistrationDate",   oRegistrationDate),
						new SqlParameter("@RegistrationSource",     RegistrationSource),
						new SqlParameter("@WriteOffDate",   oWriteOffDate),
						new SqlParameter("@CashBalance",   CashBalance),
						new SqlParameter("@VNetCardStatus",   VNetCardStatus),
						new SqlParameter("@VNetCardBalance", VNetCardBalance),
						new SqlParameter("@VNetCardExpireTime",  oVNetCardExpireTime),
						new SqlParameter("@VNetCardFrozenTime",     oVNetCardFrozenTime),
						new SqlParameter("@ClientType",   ClientType),
						new SqlParameter("@ClientTypeNotes",   ClientTypeNotes),
						new SqlParameter("@PaymentType",   PaymentType),
						new SqlParameter("@UserType",   UserType),
						new SqlParameter("@AccountCity",     strAccountCity),
						new SqlParameter("@AccountType",   strAccountType),
						new SqlParameter("@AccountNumber",   strAccountNumber),
						new SqlParameter("@AccountStatus",   strAccountStatus),
						new SqlParameter("@HistoryTime",   DateTime.Now),
						new SqlParameter("@NextAccTariffsuitId", NextAccTariffsuitId),
						new SqlParameter("@RegistrationOperatorID",   RegistOperatorId),
						new SqlParameter("@AccTariffsuitId", AccTariffsuitId),
						new SqlParameter("@Describe", HistoryDescribe),
						new SqlParameter("@accessmode",   AccessMode)
					};
					
				// Returns the number of inserted rows.
				return SqlHelper.ExecuteNonQuery(myTrans, CommandType.Text, strSQL,spCmdParms2);
			}
			catch(Exception e)
			{
				AdmExceptionHandling.ExceptionHandling("系统发生异常,请联络系统管理员", e.Message);
				return -1;
			}
			
		}
		
		/// <summary>
		/// 插入用户资料信息
		/// </summary>
		/// <returns></returns>
		public int UserDetailInsert()
		{
			// Inserts a new [User] row from the properties on its own connection, using typed and
			// sized parameters filled by index below. Status is forced to "00" and
			// RegistrationDate to the current time. LoginTime, WriteOffDate, VNetCardExpireTime
			// and VNetCardFrozenTime are forced to DBNull, whatever the properties hold. Returns
			// the inserted row count, or -1 after logging an error.
			try
			{
				string strSQL = "INSERT INTO [User](UserID, UserName, UserAccount,BroadBandwidthAccount,"+
					"EncryptedPassword,PasswordReminder, PasswordAnswer,CityId,IdentityCardNumber,IdentityCardType,"+
					"Gender, ContactAddress,PostalCode,ContactPhone,ContactEmail,NickName,Status, "+
					"StatusInfo,PaymentAccountID,CreditGrade,CreditLimit,LoginTime, "+
					"ParentAccountFlag,ParentAccountID,RegistrationDate,RegistrationSource, "+
					"WriteOffDate,CashBalance,VNetCardStatus,VNetCardBalance,VNetCardExpireTime,VNetCardFrozenTime,"+
					"ClientType,ClientTypeNotes,PaymentType,UserType, "+
					"RegistrationOperatorID,AccTariffsuitId,HomeId) VALUES"+
					"(@UserId,@UserName,@UserAccount,@BroadBandwidthAccount,"+
					"@Password,@PasswordReminder,@PasswordAnswer,@CityId,@IdentityCardNumber,@IdentityCardType,"+
					"@Gender,@ContactAddress,@PostalCode,@ContactPhone,@ContactEmail,@NickName,@UserStatus,"+
					"@StatusInfo,@PaymentAccountID,@CreditGrade,@CreditLimit,@LoginTime,"+
					"@ParentAccountFlag,@ParentAccountID,@RegistrationDate,@RegistrationSource,"+
					"@WriteOffDate,@CashBalance,@VNetCardStatus,@VNetCardBalance,@VNetCardExpireTime,@VNetCardFrozenTime,"+
					"@ClientType,@ClientTypeNotes,@PaymentType,@UserType,"+
					"@RegistrationOperatorID,@AccTariffsuitId,@HomeId)";
				
				// Each Value assignment below targets a position in this array, so adding or
				// reordering a parameter means shifting every later index. String values longer
				// than a declared size are cut to that size when sent. @AccTariffsuitId is built
				// from its value and then assigned again at index 37.
				SqlParameter[] spCmdParms = 
				{ 
						new SqlParameter("@UserId",    SqlDbType.Char, 11),
						new SqlParameter("@UserName",    SqlDbType.VarChar, 48),
						new SqlParameter("@UserAccount",    SqlDbType.VarChar, 65),
						new SqlParameter("@BroadBandwidthAccount",    SqlDbType.VarChar, 40),
						new SqlParameter("@Password",    SqlDbType.VarChar, 50),
						new SqlParameter("@PasswordReminder",    SqlDbType.VarChar, 60),
						new SqlParameter("@PasswordAnswer",    SqlDbType.VarChar, 50),
						new SqlParameter("@CityId",    SqlDbType.Char, 3),
						new SqlParameter("@IdentityCardNumber",    SqlDbType.VarChar, 30),
						new SqlParameter("@IdentityCardType",    SqlDbType.Char, 2),
						new SqlParameter("@Gender",    SqlDbType.Char, 1),
						new SqlParameter("@ContactAddress",    SqlDbType.VarChar, 100),
						new SqlParameter("@PostalCode",    SqlDbType.VarChar, 6),
						new SqlParameter("@ContactPhone",    SqlDbType.VarChar, 20),
						new SqlParameter("@ContactEmail",    SqlDbType.VarChar, 50),
						new SqlParameter("@NickName",    SqlDbType.VarChar, 20),
						new SqlParameter("@UserStatus",    SqlDbType.Char, 2),
						new SqlParameter("@StatusInfo",    SqlDbType.VarChar, 200),
						new SqlParameter("@PaymentAccountID",    SqlDbType.Int, 4),
						new SqlParameter("@CreditGrade",    SqlDbType.Char, 2),
						new SqlParameter("@CreditLimit",    SqlDbType.Decimal, 9),
						new SqlParameter("@LoginTime",    SqlDbType.DateTime, 8),
						new SqlParameter("@ParentAccountFlag",    SqlDbType.Char, 1),
						new SqlParameter("@ParentAccountID",    SqlDbType.Char, 11),
						new SqlParameter("@RegistrationDate",    SqlDbType.DateTime, 8),
						new SqlParameter("@RegistrationSource",    SqlDbType.Char, 2),
						new SqlParameter("@WriteOffDate",    SqlDbType.DateTime, 8),
						new SqlParameter("@CashBalance",    SqlDbType.Decimal, 9),
						new SqlParameter("@VNetCardStatus",    SqlDbType.Char, 2),
						new SqlParameter("@VNetCardBalance", SqlDbType.Decimal,9),
						new SqlParameter("@VNetCardExpireTime",   SqlDbType.DateTime, 8),
						new SqlParameter("@VNetCardFrozenTime",  SqlDbType.DateTime, 8),
						new SqlParameter("@ClientType",   SqlDbType.Char,4),
						new SqlParameter("@ClientTypeNotes",   SqlDbType.VarChar, 30),
						new SqlParameter("@PaymentType",   SqlDbType.Char, 2),
						new SqlParameter("@UserType",  SqlDbType.Char, 2),
						new SqlParameter("@RegistrationOperatorID", SqlDbType.Int,4),
						new SqlParameter("@AccTariffsuitId", AccTariffsuitId),
						new SqlParameter("@HomeId",     SqlDbType.Char, 5)
					};
					spCmdParms[0].Value=UserId;
					spCmdParms[1].Value=UserName;
					spCmdParms[2].Value=UserAccount;
					spCmdParms[3].Value=BroadBandwidthAccount;
					spCmdParms[4].Value=Password;
					spCmdParms[5].Value=PasswordReminder;
					spCmdParms[6].Value=PasswordAnswer;
					spCmdParms[7].Value=CityId;
					spCmdParms[8].Value=IdentityCardNumber;
					spCmdParms[9].Value=IdentityCardType;
					spCmdParms[10].Value=Gender;
					spCmdParms[11].Value=ContactAddress;
					spCmdParms[12].Value=PostalCode;
					spCmdParms[13].Value=ContactPhone;
					spCmdParms[14].Value=ContactEmail;
					spCmdParms[15].Value=NickName;
					// Index 16 is @UserStatus. It receives the fixed code "00" instead of the
					// UserStatus property.
					spCmdParms[16].Value="00";
					spCmdParms[17].Value=StatusInfo;
					spCmdParms[18].Value=PaymentAccountID;
					spCmdParms[19].Value=CreditGrade;
					spCmdParms[20].Value=CreditLimit;
					spCmdParms[21].Value = DBNull.Value;
					spCmdParms[22].Value = ParentAccountFlag;
					spCmdParms[23].Value = ParentAccountID;
					// Index 24 is @RegistrationDate, stamped with the local clock of the calling
					// machine rather than the database server's clock.
					spCmdParms[24].Value=DateTime.Now; 
					spCmdParms[25].Value=RegistrationSource;
					spCmdParms[26].Value = DBNull.Value;
					spCmdParms[27].Value=CashBalance;
					spCmdParms[28].Value=VNetCardStatus;
					spCmdParms[29].Value=VNetCardBalance;
					spCmdParms[30].Value = DBNull.Value;
					spCmdParms[31].Value = DBNull.Value;
					spCmdParms[32].Value=ClientType;
					spCmdParms[33].Value=ClientTypeNotes;
					spCmdParms[34].Value=PaymentType;
					spCmdParms[35].Value=UserType;
					spCmdParms[36].Value=RegistOperatorId;
					spCmdParms[37].Value=AccTariffsuitId;
					spCmdParms[38].Value=HomeId;
					
				return SqlHelper.ExecuteNonQuery(strDbCon, CommandType.Text, strSQL,spCmdParms);
			}
			catch(Exception e)
			{
				AdmExceptionHandling.ExceptionHandling("系统发生异常,请联络系统管理员", e.Message);
				return -1;
			}
			
		}
		
		
		/// <summary>
		/// 插入用户资料信息
		/// </summary>
		/// <returns></returns>
		public int  UserDetailInsert(SqlTransaction myTrans)
		{
			// Inserts the same row with the same fixed values as the parameterless overload, but
			// on the caller's transaction. Parameter types and sizes are inferred from the values.
			// On failure it logs and returns -1; the original exception is rethrown only if the
			// logging call itself throws.
			try
			{
				string strSQL = "INSERT INTO [User](UserID, UserName, UserAccount,BroadBandwidthAccount,"+
					"EncryptedPassword,PasswordReminder, PasswordAnswer,CityId,IdentityCardNumber,IdentityCardType,"+
					"Gender, ContactAddress,PostalCode,ContactPhone,ContactEmail,NickName,Status, "+
					"StatusInfo,PaymentAccountID,CreditGrade,CreditLimit,LoginTime, "+
					"ParentAccountFlag,ParentAccountID,RegistrationDate,RegistrationSource, "+
					"WriteOffDate,CashBalance,VNetCardStatus,VNetCardBalance,VNetCardExpireTime,VNetCardFrozenTime,"+
					"ClientType,ClientTypeNotes,PaymentType,UserType, "+
					"RegistrationOperatorID,AccTariffsuitId,HomeId) VALUES"+
					"(@UserId,@UserName,@UserAccount,@BroadBandwidthAccount,"+
					"@Password,@PasswordReminder,@PasswordAnswer,@CityId,@IdentityCardNumber,@IdentityCardType,"+
					"@Gender,@ContactAddress,@PostalCode,@ContactPhone,@ContactEmail,@NickName,@UserStatus,"+
					"@StatusInfo,@PaymentAccountID,@CreditGrade,@CreditLimit,@LoginTime,"+
					"@ParentAccountFlag,@ParentAccountID,@RegistrationDate,@RegistrationSource,"+
					"@WriteOffDate,@CashBalance,@VNetCardStatus,@VNetCardBalance,@VNetCardExpireTime,@VNetCardFrozenTime,"+
					"@ClientType,@ClientTypeNotes,@PaymentType,@UserType,"+
					"@RegistrationOperatorID,@AccTariffsuitId,@HomeId)";
				
				SqlParameter[] spCmdParms = 
				{ 
						new SqlParameter("@UserId",    UserId),
						new SqlParameter("@UserName",    UserName),
						new SqlParameter("@UserAccount",    UserAccount),
						new SqlParameter("@BroadBandwidthAccount",    BroadBandwidthAccount),
						new SqlParameter("@Password",    Password),
						new SqlParameter("@PasswordReminder",    PasswordReminder),
						new SqlParameter("@PasswordAnswer",    PasswordAnswer),
						new SqlParameter("@CityId",    CityId),
						new SqlParameter("@IdentityCardNumber",    IdentityCardNumber),
						new SqlParameter("@IdentityCardType",    IdentityCardType),
						new SqlParameter("@Gender",    Gender),
						new SqlParameter("@ContactAddress",    ContactAddress),
						new SqlParameter("@PostalCode",    PostalCode),
						new SqlParameter("@ContactPhone",    ContactPhone),
						new SqlParameter("@ContactEmail",    ContactEmail),
						new SqlParameter("@NickName",    NickName),
						new SqlParameter("@UserStatus",    "00"),
						new SqlParameter("@StatusInfo",    StatusInfo),
						new SqlParameter("@PaymentAccountID",    PaymentAccountID),
						new SqlParameter("@CreditGrade",    CreditGrade),
						new SqlParameter("@CreditLimit",    CreditLimit),
						new SqlParameter("@LoginTime",    DBNull.Value),
						new SqlParameter("@ParentAccountFlag",    ParentAccountFlag),
						new SqlParameter("@ParentAccountID",    ParentAccountID),
						new SqlParameter("@RegistrationDate",    DateTime.Now),
						new SqlParameter("@RegistrationSource",    RegistrationSource),
						new SqlParameter("@WriteOffDate",    DBNull.Value),
						new SqlParameter("@CashBalance",    CashBalance),
						new SqlParameter("@VNetCardStatus",    VNetCardStatus),
						new SqlParameter("@VNetCardBalance",     VNetCardBalance),
						new SqlParameter("@VNetCardExpireTime",    DBNull.Value),
						new SqlParameter("@VNetCardFrozenTime",    DBNull.Value),
						new SqlParameter("@ClientType",    ClientType),
						new SqlParameter("@ClientTypeNotes",    ClientTypeNotes),
						new SqlParameter("@PaymentType",    PaymentType),
						new SqlParameter("@UserType",    UserType),
						new SqlParameter("@RegistrationOperatorID", RegistOperatorId),
						new SqlParameter("@AccTariffsuitId", AccTariffsuitId),
						new SqlParameter("@HomeId",     HomeId)
					};
				return SqlHelper.ExecuteNonQuery(myTrans, CommandType.Text, strSQL,spCmdParms);
			}
			catch(Exception e)
			{
				try
				{	
					AdmExceptionHandling.ExceptionHandling("系统发生异常,请联络系统管理员", e.Message);
				}
				catch
				{
					throw e;
				}
				return -1;
			}
			
		}
		
		/// <summary>
		/// 插入用户资料信息
		/// </summary>
		/// <returns></returns>
		public int  UserDetailInsert(SqlTransaction myTrans,bool IsFor97)
		{
			// Runs the same insert on the caller's transaction as the previous overload. Any
			// exception is rethrown instead of being logged, so the caller's own handler sees the
			// failure and decides about rollback.
			try
			{
				string strSQL = "INSERT INTO [User](UserID, UserName, UserAccount,BroadBandwidthAccount,"+
					"EncryptedPassword,PasswordReminder, PasswordAnswer,CityId,IdentityCardNumber,IdentityCardType,"+
					"Gender, ContactAddress,PostalCode,ContactPhone,ContactEmail,NickName,Status, "+
					"StatusInfo,PaymentAccountID,CreditGrade,CreditLimit,LoginTime, "+
					"ParentAccountFlag,ParentAccountID,RegistrationDate,RegistrationSource, "+
					"WriteOffDate,CashBalance,VNetCardStatus,VNetCardBalance,VNetCardExpireTime,VNetCardFrozenTime,"+
					"ClientType,ClientTypeNotes,PaymentType,UserType, "+
					"RegistrationOperatorID,AccTariffsuitId,HomeId) VALUES"+
					"(@UserId,@UserName,@UserAccount,@BroadBandwidthAccount,"+
					"@Password,@PasswordReminder,@PasswordAnswer,@CityId,@IdentityCardNumber,@IdentityCardType,"+
					"@Gender,@ContactAddress,@PostalCode,@ContactPhone,@ContactEmail,@NickName,@UserStatus,"+
					"@StatusInfo,@PaymentAccountID,@CreditGrade,@CreditLimit,@LoginTime,"+
					"@ParentAccountFlag,@ParentAccountID,@RegistrationDate,@RegistrationSource,"+
					"@WriteOffDate,@CashBalance,@VNetCardStatus,@VNetCardBalance,@VNetCardExpireTime,@VNetCardFrozenTime,"+
					"@ClientType,@ClientTypeNotes,@PaymentType,@UserType,"+
					"@RegistrationOperatorID,@AccTariffsuitId,@HomeId)";
				
				SqlParameter[] spCmdParms = 
				{ 
						new SqlParameter("@UserId",    UserId),
						new SqlParameter("@UserName",    UserName),
						new SqlParameter("@UserAccount",    UserAccount),
						new SqlParameter("@BroadBandwidthAccount",    BroadBandwidthAccount),
						new SqlParameter("@Password",    Password),
						new SqlParameter("@PasswordReminder",    PasswordReminder),
						new SqlParameter("@PasswordAnswer",    PasswordAnswer),
						new SqlParameter("@CityId",    CityId),
						new SqlParameter("@IdentityCardNumber",    IdentityCardNumber),
						new SqlParameter("@IdentityCardType",    IdentityCardType),
						new SqlParameter("@Gender",    Gender),
						new SqlParameter("@ContactAddress",    ContactAddress),
						new SqlParameter("@PostalCode",    PostalCode),
						new SqlParameter("@ContactPhone",    ContactPhone),
						new SqlParameter("@ContactEmail",    ContactEmail),
						new SqlParameter("@NickName",    NickName),
						new SqlParameter("@UserStatus",    "00"),
						new SqlParameter("@StatusInfo",    StatusInfo),
						new SqlParameter("@PaymentAccountID",    PaymentAccountID),
						new SqlParameter("@CreditGrade",    CreditGrade),
						new SqlParameter("@CreditLimit",    CreditLimit),
						new SqlParameter("@LoginTime",    DBNull.Value),
						new SqlParameter("@ParentAccountFlag",    ParentAccountFlag),
						new SqlParameter("@ParentAccountID",    ParentAccountID),
						new SqlParameter("@RegistrationDate",    DateTime.Now),
						new SqlParameter("@RegistrationSource",    RegistrationSource),
						new SqlParameter("@WriteOffDate",    DBNull.Value),
						new SqlParameter("@CashBalance",    CashBalance),
						new SqlParameter("@VNetCardStatus",    VNetCardStatus),
						new SqlParameter("@VNetCardBalance",     VNetCardBalance),
						new SqlParameter("@VNetCardExpireTime",    DBNull.Value),
						new SqlParameter("@VNetCardFrozenTime",    DBNull.Value),
						new SqlParameter("@ClientType",    ClientType),
						new SqlParameter("@ClientTypeNotes",    ClientTypeNotes),
						new SqlParameter("@PaymentType",    PaymentType),
						new SqlParameter("@UserType",    UserType),
						new SqlParameter("@RegistrationOperatorID", RegistOperatorId),
						new SqlParameter("@AccTariffsuitId", AccTariffsuitId),
						new SqlParameter("@HomeId",     HomeId)
					};
				return SqlHelper.ExecuteNonQuery(myTrans, CommandType.Text, strSQL,spCmdParms);
			}
			catch(Exception e)
			{
				throw e;
			}
			
		}
		
		
		/// <summary>
		/// 删除用户资料信息
		/// </summary>
		/// <returns></returns>
		public int UserDetailDelete()
		{
			
			// Deletes the [User] row whose UserID equals UserId. Returns the deleted row count (0
			// when none matched), or -1 after logging an error.
			try
			{
				string strSQL="delete from  [User] where (UserID=@UserId)";
				SqlParameter spCmdParms = new SqlParameter("@UserId",    SqlDbType.Char, 11);
				spCmdParms.Value=UserId;
				return SqlHelper.ExecuteNonQuery(strDbCon, CommandType.Text, strSQL,spCmdParms);
				
			}
			catch(Exception e)
			{
				AdmExceptionHandling.ExceptionHandling("系统发生异常,请联络系统管理员", e.Message);
				return -1;
			}
		}

		/// <summary>
		/// 更新用户资料
		/// </summary>
		/// <returns></returns>
		public int UserDetailUpdate()
		{
			// Rewrites only the profile columns named in the SET list for UserID = UserId.
			// UserAccount, EncryptedPassword, Status, the balances and the credit and tariff
			// fields are not part of the statement. Returns the affected row count (0 when the
			// user does not exist), or -1 after logging an error.
			try
			{
				 string strSQL ="UPDATE [User] SET UserName=@UserName,PasswordReminder=@PasswordReminder, "+
					 "PasswordAnswer=@PasswordAnswer,CityId=@CityId,IdentityCardNumber=@IdentityCardNumber,"+
					 "IdentityCardType=@IdentityCardType,Gender=@Gender,ContactAddress=@ContactAddress, "+ 
					 "PostalCode=@PostalCode,ContactPhone=@ContactPhone,ContactEmail=@ContactEmail,"+ 
					 "NickName=@NickName,ParentAccountFlag=@ParentAccountFlag,ClientType=@ClientType,"+
					 "ClientTypeNotes=@ClientTypeNotes,HomeId=@HomeId WHERE UserID=@UserID";
				
				SqlParameter[] spCmdParms = 
				{ 
						new SqlParameter("@UserId",    SqlDbType.Char, 11),
						new SqlParameter("@UserName",    SqlDbType.VarChar, 48),
						new SqlParameter("@PasswordReminder",    SqlDbType.VarChar, 60),
						new SqlParameter("@PasswordAnswer",    SqlDbType.VarChar, 50),
						new SqlParameter("@CityId",    SqlDbType.Char, 3),
						new SqlParameter("@IdentityCardNumber",    SqlDbType.VarChar, 30),
						new SqlParameter("@IdentityCardType",    SqlDbType.Char, 2),
						new SqlParameter("@Gender",    SqlDbType.Char, 1),
						new SqlParameter("@ContactAddress",    SqlDbType.VarChar, 100),
						new SqlParameter("@PostalCode",    SqlDbType.VarChar, 6),
						new SqlParameter("@ContactPhone",    SqlDbType.VarChar, 50),
						new SqlParameter("@ContactEmail",    SqlDbType.VarChar, 50),
						new SqlParameter("@NickName",    SqlDbType.VarChar, 20),
						new SqlParameter("@ParentAccountFlag",    SqlDbType.Char, 1),
						new SqlParameter("@ClientType",    SqlDbType.Char,4),
						new SqlParameter("@ClientTypeNotes",    SqlDbType.VarChar, 30),
						new SqlParameter("@HomeId",    SqlDbType.Char,5)
					};
					// Values are assigned by array index, so this order must match the array
					// above. The SQL placeholders themselves bind by name.
					spCmdParms[0].Value=UserId;
					spCmdParms[1].Value=UserName;
					spCmdParms[2].Value=PasswordReminder;
					spCmdParms[3].Value=PasswordAnswer;
					spCmdParms[4].Value=CityId;
					spCmdParms[5].Value=IdentityCardNumber;
					spCmdParms[6].Value=IdentityCardType;
					spCmdParms[7].Value=Gender;
					spCmdParms[8].Value=ContactAddress;
					spCmdParms[9].Value=PostalCode;
					spCmdParms[10].Value=ContactPhone;
					spCmdParms[11].Value=ContactEmail;
					spCmdParms[12].Value=NickName;
					spCmdParms[13].Value=ParentAccountFlag;
					spCmdParms[14].Value=ClientType;
					spCmdParms[15].Value=ClientTypeNotes;
					spCmdParms[16].Value=HomeId;
				return SqlHelper.ExecuteNonQuery(strDbCon, CommandType.Text, strSQL,spCmdParms);
				
			}
			catch(Exception e)
			{
				AdmExceptionHandling.ExceptionHandling("系统发生异常,请联络系统管理员", e.Message);
				return -1;
			}
		}
		
		
		/// <summary>
		/// 更新用户资料,事务
		/// </summary>
		/// <returns></returns>
		public int UserDetailUpdate(SqlTransaction myTrans)
		{
			// Uses the same column set as UserDetailUpdate but runs on the caller's transaction.
			// It logs and returns -1 on error rather than throwing, so the caller must check the
			// result to decide whether to roll back.
			try
			{
				string strSQL="UPDATE [User] SET UserName=@UserName,PasswordReminder=@PasswordReminder, "+
					"PasswordAnswer=@PasswordAnswer,CityId=@CityId,IdentityCardNumber=@IdentityCardNumber,"+
					"IdentityCardType=@IdentityCardType,Gender=@Gender,ContactAddress=@ContactAddress, "+ 
					"PostalCode=@PostalCode,ContactPhone=@ContactPhone,ContactEmail=@ContactEmail,"+ 
					"NickName=@NickName,ParentAccountFlag=@ParentAccountFlag,ClientType=@ClientType,"+
					"ClientTypeNotes=@ClientTypeNotes,HomeId=@HomeId WHERE UserID=@UserID";
				
				SqlParameter[] spCmdParms = 
				{ 
						new SqlParameter("@UserId",    SqlDbType.Char, 11),
						new SqlParameter("@UserName",    SqlDbType.VarChar, 48),
						new SqlParameter("@PasswordReminder",    SqlDbType.VarChar, 60),
						new SqlParameter("@PasswordAnswer",    SqlDbType.VarChar, 50),
						new SqlParameter("@CityId",    SqlDbType.Char, 3),
						new SqlParameter("@IdentityCardNumber",    SqlDbType.VarChar, 30),
						new SqlParameter("@IdentityCardType",    SqlDbType.Char, 2),
						new SqlParameter("@Gender",    SqlDbType.Char, 1),
						new SqlParameter("@ContactAddress",    SqlDbType.VarChar, 100),
						new SqlParameter("@PostalCode",    SqlDbType.VarChar, 6),
						new SqlParameter("@ContactPhone",    SqlDbType.VarChar, 20),
						new SqlParameter("@ContactEmail",    SqlDbType.VarChar, 50),
						new SqlParameter("@NickName",    SqlDbType.VarChar, 20),
						new SqlParameter("@ParentAccountFlag",    SqlDbType.Char, 1),
						new SqlParameter("@ClientType",    SqlDbType.Char,4),
						new SqlParameter("@ClientTypeNotes",    SqlDbType.VarChar, 30),
						new SqlParameter("@HomeId",    SqlDbType.Char,5)
					};
					spCmdParms[0].Value=UserId;
					spCmdParms[1].Value=UserName;
					spCmdParms[2].Value=PasswordReminder;
					spCmdParms[3].Value=PasswordAnswer;
					spCmdParms[4].Value=CityId;
					spCmdParms[5].Value=IdentityCardNumber;
					spCmdParms[6].Value=IdentityCardType;
					spCmdParms[7].Value=Gender;
					spCmdParms[8].Value=ContactAddress;
					spCmdParms[9].Value=PostalCode;
					spCmdParms[10].Value=ContactPhone;
					spCmdParms[11].Value=ContactEmail;
					spCmdParms[12].Value=NickName;
					spCmdParms[13].Value=ParentAccountFlag;
					spCmdParms[14].Value=ClientType;
					spCmdParms[15].Value=ClientTypeNotes;
					spCmdParms[16].Value=HomeId;
					return SqlHelper.ExecuteNonQuery(myTrans, CommandType.Text, strSQL,spCmdParms);
				
			}
			catch(Exception e)
			{
				    AdmExceptionHandling.ExceptionHandling("系统发生异常,请联络系统管理员", e.Message);
				    return -1;
			}
		}
		
		/// <summary>
		/// 更新用户资料
		/// </summary>
		/// <returns></returns>
		public int UserDetailUpdateFor97()
		{
			// Runs the same update as UserDetailUpdate on its own connection. Errors are rethrown
			// to the caller instead of being logged and turned into -1.
			try
			{
				string strSQL="UPDATE [User] SET UserName=@UserName,PasswordReminder=@PasswordReminder, "+
					"PasswordAnswer=@PasswordAnswer,CityId=@CityId,IdentityCardNumber=@IdentityCardNumber,"+
					"IdentityCardType=@IdentityCardType,Gender=@Gender,ContactAddress=@ContactAddress, "+ 
					"PostalCode=@PostalCode,ContactPhone=@ContactPhone,ContactEmail=@ContactEmail,"+ 
					"NickName=@NickName,ParentAccountFlag=@ParentAccountFlag,ClientType=@ClientType,"+
					"ClientTypeNotes=@ClientTypeNotes,HomeId=@HomeId WHERE UserID=@UserID";
				
				SqlParameter[] spCmdParms = 
				{ 
						new SqlParameter("@UserId",    SqlDbType.Char, 11),
						new SqlParameter("@UserName",    SqlDbType.VarChar, 48),
						new SqlParameter("@PasswordReminder",    SqlDbType.VarChar, 60),
						new SqlParameter("@PasswordAnswer",    SqlDbType.VarChar, 50),
						new SqlParameter("@CityId",    SqlDbType.Char, 3),
						new SqlParameter("@IdentityCardNumber",    SqlDbType.VarChar, 30),
						new SqlParameter("@IdentityCardType",    SqlDbType.Char, 2),
						new SqlParameter("@Gender",    SqlDbType.Char, 1),
						new SqlParameter("@ContactAddress",    SqlDbType.VarChar, 100),
						new SqlParameter("@PostalCode",    SqlDbType.VarChar, 6),
						new SqlParameter("@ContactPhone",    SqlDbType.VarChar, 50),
						new SqlParameter("@ContactEmail",    SqlDbType.VarChar, 50),
						new SqlParameter("@NickName",    SqlDbType.VarChar, 20),
						new SqlParameter("@ParentAccountFlag",    SqlDbType.Char, 1),
						new SqlParameter("@ClientType",    SqlDbType.Char,4),
						new SqlParameter("@ClientTypeNotes",    SqlDbType.VarChar, 30),
						new SqlParameter("@HomeId",    SqlDbType.Char,5)
					};
					spCmdParms[0].Value=UserId;
					spCmdParms[1].Value=UserName;
					spCmdParms[2].Value=PasswordReminder;
					spCmdParms[3].Value=PasswordAnswer;
					spCmdParms[4].Value=CityId;
					spCmdParms[5].Value=IdentityCardNumber;
					spCmdParms[6].Value=IdentityCardType;
					spCmdParms[7].Value=Gender;
					spCmdParms[8].Value=ContactAddress;
					spCmdParms[9].Value=PostalCode;
					spCmdParms[10].Value=ContactPhone;
					spCmdParms[11].Value=ContactEmail;
					spCmdParms[12].Value=NickName;
					spCmdParms[13].Value=ParentAccountFlag;
					spCmdParms[14].Value=ClientType;
					spCmdParms[15].Value=ClientTypeNotes;
					spCmdParms[16].Value=HomeId;
				return SqlHelper.ExecuteNonQuery(strDbCon, CommandType.Text, strSQL,spCmdParms);
			}
			catch(Exception e)
			{
				throw e;
			}
		}



		
		/// <summary>
		/// 查询虚拟用户信息
		/// </summary>
		/// <returns></returns>
		public DataSet ChildInfoQuery()  
		{
			// Lists the users whose ParentAccountID equals this object's UserId, with the same
			// display columns and code-table joins as UserBaseInfoQuery. Returns null after
			// logging an error.
			try
			{
				string strSQL = "SELECT UserID, UserName, UserAccount, [User].CityId,CityName,IdentityCardNumber,IdentityCardType,UserIdentifyTypeName, NickName, Status,UserStatusName,RegistrationDate FROM [User],CodeCity,UserIdentifyType,CodeUserStatus where  CodeCity.CityId=[User].CityId and UserIdentifyType.UserIdentifyTypeId=IdentityCardType and UserStatusId=Status and ParentAccountID = @ParentAccountID";
				
				SqlParameter spCmdParms = new SqlParameter("@ParentAccountID",    SqlDbType.Char, 11);
				spCmdParms.Value=UserId;
				return SqlHelper.ExecuteDataset(strDbCon, CommandType.Text, strSQL, spCmdParms);
			}
			catch(Exception e)
			{
				AdmExceptionHandling.ExceptionHandling("系统发生异常,请联络系统管理员", e.Message);
				return null;
			}
		}
		
		/// <summary>
		/// 协议升级用户
		/// </summary>
		/// <returns></returns>
		public string InsertUserExtension(SqlTransaction tran ,string userid ,string useraccount,string PaymentType,string UserType,string CityId,string CreditGrade)
		{
			// Calls up_bap_insertuserextension on the transaction's connection. Both Connection
			// and Transaction are set because SqlCommand refuses to run on a connection with a
			// pending transaction unless that transaction is assigned. The result is the
			// @ErrorDesc output text; a DBNull output becomes an empty string because
			// DBNull.ToString returns empty. The caller judges success from that text. Execution
			// errors are rethrown.
			string r = "";

			SqlCommand myCmd = new SqlCommand("up_bap_insertuserextension");
			myCmd.Connection = tran.Connection;
			myCmd.CommandType = CommandType.StoredProcedure;
			myCmd.Transaction = tran;
			myCmd.Parameters.Add ("@userid",SqlDbType.VarChar,11);
			myCmd.Parameters["@userid"].Value = userid;
			myCmd.Parameters.Add ("@useraccount",SqlDbType.VarChar,65);
			myCmd.Parameters["@useraccount"].Value = useraccount;
			myCmd.Parameters.Add ("@PaymentType",SqlDbType.VarChar,2 );
			myCmd.Parameters["@PaymentType"].Value = PaymentType;
			myCmd.Parameters.Add ("@UserType",SqlDbType.VarChar,2);
			myCmd.Parameters["@UserType"].Value = UserType;
			myCmd.Parameters.Add ("@CityId",SqlDbType.VarChar ,3).Value=CityId;
			myCmd.Parameters.Add ("@CreditGrade",SqlDbType.VarChar ,2);
			myCmd.Parameters["@CreditGrade"].Value = CreditGrade;
			myCmd.Parameters.Add ("@ErrorDesc",SqlDbType.VarChar ,40);
			myCmd.Parameters["@ErrorDesc"].Direction = ParameterDirection.Output;
			
			try 
			{
				myCmd.ExecuteNonQuery();
			}
			catch (Exception e)
			{
				throw e;
			}
			// Output parameter values are available only after ExecuteNonQuery has returned, which
			// is why this read follows the call.
			if (myCmd.Parameters["@ErrorDesc"].Value != null)
				r = myCmd.Parameters["@ErrorDesc"].Value.ToString();

            return r;
			
		}
		/// <summary>
		/// Does the same as the previous overload, but calls up_bap_insertuserextension_new and
		/// also passes UserConsumeType as an int.
		/// </summary>
		public string InsertUserExtension(SqlTransaction tran ,string userid ,string useraccount,string PaymentType,string UserType,string CityId,string CreditGrade,int UserConsumeType)
		{
			string r = "";

			SqlCommand myCmd = new SqlCommand("up_bap_insertuserextension_new");
			myCmd.Connection = tran.Connection;
			myCmd.CommandType = CommandType.StoredProcedure;
			myCmd.Transaction = tran;
			myCmd.Parameters.Add ("@userid",SqlDbType.VarChar,11);
			myCmd.Parameters["@userid"].Value = userid;
			myCmd.Parameters.Add ("@useraccount",SqlDbType.VarChar,65);
			myCmd.Parameters["@useraccount"].Value = useraccount;
			myCmd.Parameters.Add ("@PaymentType",SqlDbType.VarChar,2 );
			myCmd.Parameters["@PaymentType"].Value = PaymentType;
			myCmd.Parameters.Add ("@UserType",SqlDbType.VarChar,2);
			myCmd.Parameters["@UserType"].Value = UserType;
			myCmd.Parameters.Add ("@CityId",SqlDbType.VarChar ,3).Value=CityId;
			myCmd.Parameters.Add ("@CreditGrade",SqlDbType.VarChar ,2);
			myCmd.Parameters["@CreditGrade"].Value = CreditGrade;
			myCmd.Parameters.Add ("@UserConsumeType",SqlDbType.Int ,4);
			myCmd.Parameters["@UserConsumeType"].Value = UserConsumeType;
			myCmd.Parameters.Add ("@ErrorDesc",SqlDbType.VarChar ,40);
			myCmd.Parameters["@ErrorDesc"].Direction = ParameterDirection.Output;
			
			try 
			{
				myCmd.ExecuteNonQuery();
			}
			catch (Exception e)
			{
				throw e;
			}
			if (myCmd.Parameters["@ErrorDesc"].Value != null)
				r = myCmd.Parameters["@ErrorDesc"].Value.ToString();

            return r;
			
		}

		
		/// <summary>
		/// 变更用户状态的相关信息
		/// </summary>
		/// <param name="myTrans">事务对象</param>
		/// <param name="UserAccount">用户账号</param>
		/// <param name="UserStatus">用户状态</param>
		/// <param name="ChangeReason">缘由</param>
		/// <param name="ChangeActor">改变状态操作员</param>
		/// <returns>0成功<0不成功</returns>
		public int UserStatusChangeInfoInsert(SqlTransaction myTrans, string UserAccount, string UserStatus, string ChangeReason,string ChangeActor)
		{
			// Records a status change for the user found by UserAccount. The previous status is
			// the Status currently stored in [User], and the next one is the UserStatus argument.
			// The UserAccount and UserStatus parameters hide the properties of the same names, so
			// the properties are not used. The lookup runs on a separate connection from strDbCon,
			// while the insert runs on myTrans. Returns the inserted row count, or -1 when no user
			// has that account or an error was logged.
			try
			{
				string strSQL="select UserId,Status from [User] where UserAccount=@UserAccount";
				SqlParameter spCmdParms = new SqlParameter("@UserAccount",    SqlDbType.VarChar, 65);
				spCmdParms.Value=UserAccount;
				DataSet dsUserDetails = SqlHelper.ExecuteDataset(strDbCon, CommandType.Text, strSQL, spCmdParms);
				if (dsUserDetails.Tables[0].Rows.Count>0)
				{
					string str_UserId,str_Status;
					strSQL = "INSERT INTO UserStatusChangeInfo(UserID,UserAccount,"+
						" PrevUserStatus,NextUserStatus,ChangeReason,ChangeActor,ChangeTime) VALUES"+
						"(@UserId,@UserAccount,@PrevUserStatus,@NextUserStatus,@ChangeReason,@ChangeActor,@ChangeTime)";
				
					// Only the first matching row is used if several users share the account.
					str_UserId = dsUserDetails.Tables[0].DefaultView[0]["UserId"].ToString();
					str_Status =dsUserDetails.Tables[0].DefaultView[0]["Status"].ToString() ;
					SqlParameter[] spCmdParms2 = 
					{ 
						new SqlParameter("@UserId",    str_UserId),
						new SqlParameter("@UserAccount",    UserAccount),
						new SqlParameter("@PrevUserStatus",    str_Status),
						new SqlParameter("@NextUserStatus",    UserStatus),
						new SqlParameter("@ChangeReason",    ChangeReason),
						new SqlParameter("@ChangeActor",    ChangeActor),
						new SqlParameter("@ChangeTime",    DateTime.Now)
					};
					return SqlHelper.ExecuteNonQuery(myTrans, CommandType.Text, strSQL,spCmdParms2);
				}
				//没有这个用户的状态
				return -1;
			}
			catch(Exception e)
			{
				AdmExceptionHandling.ExceptionHandling("系统发生异常,请联络系统管理员", e.Message);
				return -1;
			}
		}
		
		/// <summary>
		/// 调整用户信用级别的记录
		/// </summary>
		/// <param name="myTrans"></param>
		/// <param name="userid">用户身份</param>
		/// <param name="prevcreditgrade">调整前的信用级别</param>
		/// <param name="currentcreditgrade">调整后的信用级别</param>
		/// <param name="adjustreason">调整缘由</param>
		/// <param name="adjustactor">调整操作工号</param>
		/// <returns></returns>
		public int UserCreditChangeInfoInsert(SqlTransaction myTrans,string userid,
			string prevcreditgrade,string currentcreditgrade,string adjustreason,string adjustactor)
		{
			// Appends one usercredithistory row on the caller's transaction and stamps the
			// adjustment time with the local clock. The grades are stored as passed; this method
			// neither reads nor changes [User].CreditGrade. Returns the inserted row count, or -1
			// after logging an error.
			try
			{
				string strSQL = "INSERT INTO usercredithistory(userid,prevcreditgrade,currentcreditgrade,"+
					"adjustreason,adjusttime,adjustactor) VALUES(@userid,@prevcreditgrade,@currentcreditgrade,"+
					"@adjustreason,@adjusttime,@adjustactor)";
				
				
				SqlParameter[] spCmdParms2 = 
				{ 
					new SqlParameter("@userid",    userid),
					new SqlParameter("@prevcreditgrade",    prevcreditgrade),
					new SqlParameter("@currentcreditgrade",    currentcreditgrade),
					new SqlParameter("@adjustreason",    adjustreason),
					new SqlParameter("@adjusttime",    DateTime.Now),
					new SqlParameter("@adjustactor",    adjustactor)
				};
				
				
				return SqlHelper.ExecuteNonQuery(myTrans, CommandType.Text, strSQL,spCmdParms2);
			}
			catch(Exception e)
			{
				AdmExceptionHandling.ExceptionHandling("系统发生异常,请联络系统管理员", e.Message);
				return -1;
			}
		}

		/// <summary>
		/// 返回用户状态变更的信息
		/// </summary>
		/// <param name="UserID">用户ID（可为空）</param>
		/// <param name="UserAccount">用户账号（可为空）</param>
		/// <param name="starttime">开始时间</param>
		/// <param name="endtime">结束时间</param>
		/// <returns>DataSet</returns>
		public DataSet UserStatusChangeInfoQuery(string UserID,string UserAccount,string starttime,string endtime)
		{
			// Runs up_bap_getuserstatuschange on a new connection and returns every result set it
			// yields in one DataSet. The dates travel as text of at most 10 characters, so longer
			// strings are cut when sent. A DVAPException passes through unchanged, while any other
			// exception becomes a DVAPException with code -501 and the original message appended.
			// The finally block closes the connection whether Fill succeeded or not.
			SqlConnection myconn=new SqlConnection(strDbCon);
			SqlCommand mycmd = new SqlCommand("up_bap_getuserstatuschange");
			mycmd.CommandType =CommandType.StoredProcedure;
			mycmd.Connection = myconn;
			mycmd.Parameters.Add ("@UserID",SqlDbType.VarChar ,11);
			mycmd.Parameters["@UserID"].Value = UserID;
			mycmd.Parameters.Add ("@UserAccount",SqlDbType.VarChar ,65);
			mycmd.Parameters["@UserAccount"].Value = UserAccount;
			mycmd.Parameters.Add ("@starttime",SqlDbType.VarChar ,10);
			mycmd.Parameters["@starttime"].Value = starttime;
			mycmd.Parameters.Add ("@endtime",SqlDbType.VarChar ,10);
			mycmd.Parameters["@endtime"].Value = endtime;
			
			DataSet myds = new DataSet();
			SqlDataAdapter myda = new SqlDataAdapter(mycmd);
				
			try 
			{
				// The connection is opened explicitly, so it stays open after Fill and is closed
				// by the finally block.
				myconn.Open();
				myda.Fill(myds);
				return myds;
			}
			catch(DVAPException de)
			{
				throw de;
			}
			catch (System.Exception e)
			{
				throw new DVAPException(-501  ,"用户管理系统错误，操作失败=>"+e.Message, false);
			}
			catch 
			{
				throw new DVAPException(-501  ,"用户管理系统错误，操作失败", false);
			}
			finally
			{
				if (myconn.State == ConnectionState.Open) 
					myconn.Close();
			}
		}

		public DataSet UserStatusChangeInfoQuery(string UserID, string UserAccount,string starttime,string endtime,string cityID)
		{
			SqlConnection myconn = new SqlConnection(strDbCon);
			SqlCommand mycmd = new SqlCommand("up_Pur_getuserstatuschange");
			mycmd.CommandType = CommandType.StoredProcedure;
			mycmd.Connection = myconn;
			mycmd.Parameters.Add ("@UserID",SqlDbType.VarChar ,11);
			mycmd.Parameters["@UserID"].Value = UserID;
			mycmd.Parameters.Add ("@UserAccount",SqlDbType.VarChar ,65);
			mycmd.Parameters["@UserAccount"].Value = UserAccount;
			mycmd.Parameters.Add ("@starttime",SqlDbType.VarChar ,10);
			mycmd.Parameters["@starttime"].Value = starttime;
			mycmd.Parameters.Add ("@endtime",SqlDbType.VarChar ,10);
			mycmd.Parameters["@endtime"].Value = endtime;
			mycmd.Parameters.Add ("@CityID",SqlDbType.Char,3);
			mycmd.Parameters["@CityID"].Value = cityID;

			DataSet myds = new DataSet();
			SqlDataAdapter myda = new SqlDataAdapter(mycmd);

			try 
			{
				myconn.Open();
				myda.Fill(myds);
				return myds;
			}
			catch(DVAPException de)
			{
				throw de;
			}
			catch (System.Exception e)
			{
				throw new DVAPException(-501  ,"用户管理系统错误，操作失败=>"+e.Message, false);
			}
			catch 
			{
				throw new DVAPException(-501  ,"用户管理系统错误，操作失败", false);
			}
			finally
			{
				if (myconn.State == ConnectionState.Open) 
					myconn.Close();
			}
		}
		/// <summary>
		/// 返回用户信用变更的信息
		/// </summary>
		/// <param name="userid"></param>
		/// <param name="starttime"></param>
		/// <param name="endtime"></param>
		/// <returns></returns>
		public DataSet UserCreditChangeInfoQuery(string userid,string starttime,string endtime)
		{
			// Returns the result of up_bap_getusercreditchange for one user and a date range. It
			// uses the same new connection, text truncation and -501 error wrapping as
			// UserStatusChangeInfoQuery.
			SqlConnection myconn=new SqlConnection(strDbCon);
			SqlCommand mycmd = new SqlCommand("up_bap_getusercreditchange");
			mycmd.CommandType =CommandType.StoredProcedure;
			mycmd.Connection = myconn;
			mycmd.Parameters.Add ("@userid",SqlDbType.VarChar ,11);
			mycmd.Parameters["@userid"].Value = userid;
			mycmd.Parameters.Add ("@starttime",SqlDbType.VarChar ,10);
			mycmd.Parameters["@starttime"].Value = starttime;
			mycmd.Parameters.Add ("@endtime",SqlDbType.VarChar ,10);
			mycmd.Parameters["@endtime"].Value = endtime;
			
			DataSet myds = new DataSet();
			SqlDataAdapter myda = new SqlDataAdapter(mycmd);
				
			try 
			{
				myconn.Open();
				myda.Fill(myds);
				return myds;
			}
			catch(DVAPException de)
			{
				throw de;
			}
			catch (System.Exception e)
			{
				throw new DVAPException(-501  ,"用户管理系统错误，操作失败=>"+e.Message, false);
			}
			catch 
			{
				throw new DVAPException(-501  ,"用户管理系统错误，操作失败", false);
			}
			finally
			{
				if (myconn.State == ConnectionState.Open) 
					myconn.Close();
			}
		}

		public DataSet UserCreditChangeInfoQuery(string userid,string starttime,string endtime, string CityID)
		{
			SqlConnection myconn = new SqlConnection(strDbCon);
			SqlCommand mycmd = new SqlCommand("up_Pur_getusercreditchange");
			mycmd.CommandType =CommandType.StoredProcedure;
			mycmd.Connection = myconn;
			mycmd.Parameters.Add ("@userid",SqlDbType.VarChar ,11);
			mycmd.Parameters["@userid"].Value = userid;
			mycmd.Parameters.Add ("@starttime",SqlDbType.VarChar ,10);
			mycmd.Parameters["@starttime"].Value = starttime;
			mycmd.Parameters.Add ("@endtime",SqlDbType.VarChar ,10);
			mycmd.Parameters["@endtime"].Value = endtime;
			mycmd.Parameters.Add ("@CityID",SqlDbType.Char ,3);
			mycmd.Parameters["@CityID"].Value = CityID;
			
			DataSet myds = new DataSet();
			SqlDataAdapter myda = new SqlDataAdapter(mycmd);
				
			try 
			{
				myconn.Open();
				myda.Fill(myds);
				return myds;
			}
			catch(DVAPException de)
			{
				throw de;
			}
			catch (System.Exception e)
			{
				throw new DVAPException(-501  ,"用户管理系统错误，操作失败=>"+e.Message, false);
			}
			catch 
			{
				throw new DVAPException(-501  ,"用户管理系统错误，操作失败", false);
			}
			finally
			{
				if (myconn.State == ConnectionState.Open) 
					myconn.Close();
			}
		}

        /// <summary>
        /// Fetches one UserStatusChangeInfo row by RecordID. Subqueries on CodeUserStatus replace
        /// the previous and next status codes with their names, and a code with no name row comes
        /// back as NULL. Returns null after logging an error.
        /// </summary>
        public DataSet getUserStatusChangebyid(int RecordID)
        {

            try
            {
                string strSQL = "SELECT RecordID,UserID,UserAccount,(select UserStatusName from CodeUserStatus where PrevUserStatus = UserStatusId) as PrevUserStatus,(select UserStatusName from CodeUserStatus where NextUserStatus = UserStatusId)"
                    + " as NextUserStatus,ChangeReason,ChangeActor,ChangeTime FROM UserStatusChangeInfo where RecordID = @RecordID";

                SqlParameter spCmdParms = new SqlParameter("@RecordID", SqlDbType.Int, 4);
                spCmdParms.Value = RecordID;
                return SqlHelper.ExecuteDataset(strDbCon, CommandType.Text, strSQL, spCmdParms);
            }
            catch (Exception e)
            {
                AdmExceptionHandling.ExceptionHandling("系统发生异常,请联络系统管理员", e.Message);
                return null;
            }		
 
        }

		/// <summary>
		/// Returns the UserConsumeType from the given user's UserExtension row, an empty table when
		/// there is no such row, or null after logging an error. The UserId parameter hides the
		/// property of the same name.
		/// </summary>
		public DataSet GetUserConsumeTypeFromUserExtension(string UserId)
		{
			try
			{
				string strSQL = "select UserConsumeType From userextension where userid=@UserId";
				
				SqlParameter spCmdParms = new SqlParameter("@UserId",    SqlDbType.VarChar, 12);
				spCmdParms.Value=UserId;
				return SqlHelper.ExecuteDataset(strDbCon, CommandType.Text, strSQL, spCmdParms);
			}
			catch(Exception e)
			{
				AdmExceptionHandling.ExceptionHandling("系统发生异常,请联络系统管理员", e.Message);
				return null;
			}
		}
		



		/// <summary>
		/// 用户开后付费
		/// </summary>
		/// <param name="myTrans"></param>
		/// <param name="userid"></param>
		/// <param name="broadBandwidthAccount"></param>
		/// <returns></returns>
		public int  UpdateUserForAfterPay(SqlTransaction myTrans,string userid,string broadBandwidthAccount,string cityCode,string vipCard,out string errMessage)
		{
			// Moves a user to the automatic-debit payment setup inside the caller's transaction.
			// Return codes: -1 bad input, -10 credit lookup failed, -20 payment account failed,
			// -30 user update failed, -40 User97 insert failed, -50 UserExtension update failed,
			// -1999 exception, 0 success. errMessage always describes the outcome. The method
			// never commits or rolls back, so after any negative result the caller must roll back
			// to undo the steps already done.
			errMessage="";
			// Validation reads Length on every string, so a null string throws here, before the
			// try block, instead of returning -1. userid must be exactly 11 characters, cityCode 3
			// and vipCard 1, and broadBandwidthAccount must not be empty.
			if(	myTrans == null	|| userid.Length!=11 ||  broadBandwidthAccount.Length<=0 
				|| cityCode.Length != 3 || vipCard.Length!= 1)
			{
				errMessage ="数据验证失败";
				return -1;
			}
			try
			{
				string gradeLimit="01";//用户新级别
				// The credit grade and limit come from Level_MapingConfig for the vipCard value.
				// This lookup uses its own connection, not myTrans.
				int creditLimit =GetCreditLimitByLevel(vipCard,out gradeLimit);
				if(creditLimit<0)
				{
					errMessage ="获取信用额度失败";
					return -10;
				}
				// The configured limit is scaled by 100 before it is stored, so a configured 500
				// becomes 50000 in CreditLimit.
				creditLimit = Convert.ToInt32(creditLimit*100);
				try
				{
					// Creates a new PaymentAccount row for the broadband account with account type
					// "03" and returns its ID. An exception there propagates to the outer catch
					// and yields -1999.
					int paymentAccountId = GenneratePaymentAccountID(myTrans,broadBandwidthAccount,"03",cityCode);//产生自动扣帐帐号
					if(paymentAccountId <=0)
					{
						errMessage ="新增支付帐号错误";
						return -20;
					}
					// The WHERE clause also matches rows whose ParentAccountID is this user, so
					// child accounts receive the same grade, limit, payment account and payment
					// type. The statement also clears the reminder question and answer, sets
					// RegistrationSource to "04" and resets RegistrationDate to the server time.
					string strSQL = "update [User] set CreditGrade=@CreditGrade,CreditLimit=@CreditLimit,PaymentAccountID=@PaymentAccountID,PaymentType=@PaymentType,PasswordReminder='',PasswordAnswer='',RegistrationSource='04',RegistrationDate=getdate() "
						+ "where UserId=@UserId or ParentAccountID=@UserId ";
					SqlParameter[] spCmdParms = 
					{ 
						new SqlParameter("@UserId",    SqlDbType.Char, 11),
						new SqlParameter("@CreditGrade",    SqlDbType.Char, 2),
						new SqlParameter("@PaymentType",    SqlDbType.Char, 2),
						new SqlParameter("@CreditLimit",    SqlDbType.Int , 4),
						new SqlParameter("@PaymentAccountID",    SqlDbType.Int, 4)
					};
					spCmdParms[0].Value = userid;
					spCmdParms[1].Value =gradeLimit;
					spCmdParms[2].Value ="02";//自动扣帐方式
					spCmdParms[3].Value = creditLimit;
					spCmdParms[4].Value = paymentAccountId;
					// Fewer than one updated row means no user has that ID, which is reported as
					// -30.
					if(SqlHelper.ExecuteNonQuery(myTrans, CommandType.Text, strSQL,spCmdParms) <1 )
					{
						errMessage ="用户升级错误,更新用户信息失败";
						return -30;
					}

					//插入97用户信息
					string vnetAccount = broadBandwidthAccount+"@vnet.example";
					// The User97 account name is the broadband account with a fixed suffix
					// appended, and the device number and promotion info are stored empty. Because
					// InsertIntoUser97 rethrows rather than returning -1 on database errors, most
					// failures here reach the outer catch as -1999.
					if( InsertIntoUser97(myTrans,userid,vnetAccount,"","",vipCard) < 0 )
					{
						errMessage ="用户97数据入库错误";
						return -40;
					}

					//调整用户计费级别
					strSQL = " Update UserExtension set UserConsumeType=@VipCard  where UserId=@UserId ";
					// Needs an existing UserExtension row for the user. If there is none, no row
					// updates and -50 is returned.
					SqlParameter[] spCmdParms2 = 
					{ 
						new SqlParameter("@UserId",    SqlDbType.Char, 11),
						new SqlParameter("@VipCard",    SqlDbType.VarChar, 1)
					};
					spCmdParms2[0].Value =userid;
					spCmdParms2[1].Value =vipCard;
					if( SqlHelper.ExecuteNonQuery(myTrans, CommandType.Text, strSQL,spCmdParms2)<1 )
					{
						errMessage ="用户调整级别错误";
						return -50;
					}
					
					errMessage ="用户升级成功";
					return 0;
				}
				catch(Exception e)
				{
					throw e;
				}
			}
			catch(Exception e)
			{
				errMessage="用户开后付费失败,原因:" + e.Message;
				return -1999;
			}
		}

		/// <summary>
		/// 根据VIP级别获取信用级别和信用额度
		/// </summary>
		/// <param name="vipCard"></param>
		/// <param name="gradeLimit">信用级别</param>
		/// <returns>信用额度,失败返回-1</returns>
		private int GetCreditLimitByLevel(string vipCard,out string gradeLimit)
		{
			// Looks up the credit grade and limit for a vipCard value. gradeLimit starts at "01"
			// and keeps that value when the lookup fails. Returns the limit, or -1 when no row
			// matches or any error occurs, including a null CreditLimit that Convert cannot turn
			// into an int. Only the first matching row is read.
			SqlDataReader sqlReader = null;
			gradeLimit = "01";
			try
			{
				string strSQL = " select CreditGrade,CreditLimit from Level_MapingConfig where VipCard=@VipCard ";
				SqlParameter spCmdParms = new SqlParameter("@VipCard",    SqlDbType.VarChar, 1);
				spCmdParms.Value = vipCard;
				sqlReader = SqlHelper.ExecuteReader(strDbCon, CommandType.Text, strSQL, spCmdParms);
				if (!sqlReader.Read())
					return -1;
				gradeLimit = sqlReader["CreditGrade"].ToString();
				return Convert.ToInt32(sqlReader["CreditLimit"]);
			}
			catch
			{
				return -1;
			}
			finally
			{
				// The reader is closed on every path, including the early return when no row
				// matches.
				if (sqlReader != null)
					sqlReader.Close();
			}
		}

		/// <summary>
		/// 获取支付帐号
		/// </summary>
		/// <param name="MyTrans"></param>
		/// <param name="PaymentNumber"></param>
		/// <param name="PaymentAccountType"></param>
		/// <param name="CityCode"></param>
		/// <returns></returns>
		private int GenneratePaymentAccountID(SqlTransaction MyTrans, string PaymentNumber, string PaymentAccountType,string CityCode)
		{
			// Inserts a PaymentAccount row with status "00" on the transaction. It then selects
			// PaymentAccountID for rows with the same number, type and city and returns the
			// highest one as the new ID. ExecuteScalar takes the first column of the first row,
			// which the descending order makes the largest ID. Returns -1 when the insert affects
			// no row; errors are rethrown.
			try
			{
				int newPaymentAccountID = 0;//新生成的支付账户ID
				string strSQL = "INSERT INTO PaymentAccount(CityId, AccountType, AccountNumber, AccountStatus)"
					+ "VALUES(@CityId,@AccountType,@AccountNumber,@AccountStatus)";
				SqlParameter[] spCmdParms = 
				{ 
					new SqlParameter("@AccountNumber",	SqlDbType.VarChar, 20),
					new SqlParameter("@AccountType",	SqlDbType.Char, 2),
					new SqlParameter("@AccountStatus",	SqlDbType.Char, 2),
					new SqlParameter("@CityId", SqlDbType.Char, 3)
				};
				spCmdParms[0].Value = PaymentNumber;
				spCmdParms[1].Value = PaymentAccountType;
				spCmdParms[2].Value = "00";//状态为"00"
				spCmdParms[3].Value = CityCode;
				if (SqlHelper.ExecuteNonQuery(MyTrans, CommandType.Text, strSQL,spCmdParms) <1)
					return -1;

				strSQL = "select PaymentAccountID from PaymentAccount "
					+ "where AccountNumber=@AccountNumber and AccountType=@AccountType and CityId=@CityId "
					+ "order by PaymentAccountID desc ";
				SqlParameter[] spCmdParms2 = 
				{   
					new SqlParameter("@AccountNumber",    SqlDbType.VarChar, 20),
					new SqlParameter("@AccountType",    SqlDbType.Char, 2),
					new SqlParameter("@CityId", SqlDbType.Char, 3)
				};
				spCmdParms2[0].Value = PaymentNumber;
				spCmdParms2[1].Value = PaymentAccountType;
				spCmdParms2[2].Value = CityCode;

				newPaymentAccountID = int.Parse(SqlHelper.ExecuteScalar(MyTrans, CommandType.Text, strSQL,spCmdParms2).ToString());
				return newPaymentAccountID;
			}
			catch(Exception e)
			{
				throw e;
			}
		}		

		/// <summary>
		/// 3.1方式,插入97数据表
		/// </summary>
		/// <param name="MyTrans"></param>
		/// <param name="UserId"></param>
		/// <param name="UserAccount"></param>
		/// <param name="DeviceNumber"></param>
		/// <returns></returns>
		private int InsertIntoUser97(SqlTransaction MyTrans,string UserId,string UserAccount,string DeviceNumber,string PromotionInfo,string VipCard)
		{
			// Inserts one User97 row on the caller's transaction. Returns 0 when a row was
			// written, -1 when none was, and rethrows any error. Values longer than the declared
			// sizes, such as a VipCard over 15 characters, are cut when sent.
			try
			{
				string strSQL = "INSERT INTO User97(UserID,VNETAccount,DeviceNumber,PromotionInfo,VipCard) VALUES(@UserID,@VNETAccount,@DeviceNumber,@PromotionInfo,@VipCard)";
				SqlParameter[] spCmdParms = 
				{ 
					new SqlParameter("@UserID",    SqlDbType.Char, 11),
					new SqlParameter("@VNETAccount",    SqlDbType.VarChar, 65),
					new SqlParameter("@DeviceNumber",    SqlDbType.VarChar, 20),
					new SqlParameter("@PromotionInfo",    SqlDbType.VarChar, 200),
					new SqlParameter("@VipCard",    SqlDbType.VarChar, 15)
				};
				spCmdParms[0].Value = UserId;
				spCmdParms[1].Value = UserAccount;
				spCmdParms[2].Value = DeviceNumber;
				spCmdParms[3].Value = PromotionInfo;
				spCmdParms[4].Value = VipCard;
				if (SqlHelper.ExecuteNonQuery(MyTrans, CommandType.Text, strSQL,spCmdParms) <1)
					return -1;

				return 0;
			}
			catch(Exception e)
			{
				throw e;
			}
		}
	}
}

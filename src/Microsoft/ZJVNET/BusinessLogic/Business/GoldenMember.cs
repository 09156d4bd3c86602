/*
 * Represents one member record that spans the [User] table and the GoldenMember table, and moves
 * it between this object and the database. The private fields behind the public properties are the
 * shared state. The two detail queries fill every property through SetGoldenMemberData. The insert
 * and update methods read the same properties and write the User part first, then the GoldenMember
 * part. Most methods need UserId set before they are called. GoldenMemberHistoryInsert reloads the
 * stored row inside the caller's transaction before it copies it into the history tables. Most
 * failures are passed to AdmExceptionHandling and turned into 0, -1, null or false. Two methods
 * rethrow instead.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using Microsoft.ApplicationBlocks.MCSChina.DataAccess;
using Microsoft.ZJVNET.CommonFunction.ErrorHandling;


namespace Microsoft.ZJVNET.BusinessLogic.Business
{
    /// <summary>
    /// Holds one member's User-table and GoldenMember-table columns in properties. All the
    /// data-access methods read from and write to these properties, so each instance stands for a
    /// single UserId at a time.
    /// </summary>
    public class GoldenMember
    {
        /// <summary>
        /// Key for every per-member statement. Each detail query, update, delete and child lookup
        /// filters on the value held here.
        /// </summary>
        private string UserIdValue;
        private string UserNameValue;
        private string UserAccountValue;
        private string BroadBandwidthAccountValue;
        private string PasswordValue;
        private string ContactPhoneValue;
        private string CityIdValue;
        private string IdentityCardNumberValue;
        private string IdentityCardTypeValue;
        /// <summary>
        /// Gender and the other string codes are copied between properties and columns as text. No
        /// value is checked against any code list here.
        /// </summary>
        private string GenderValue;
        private string ContactAddressValue;
        private string PostalCodeValue;
        private string NickNameValue;
        private string ContactEmailValue;
        private string PasswordReminderValue;
        private string PasswordAnswerValue;
        private string UserStatusValue;
        private string StatusInfoValue;
        private string CreditGradeValue;
        private string ParentAccountFlagValue;
        private string ParentAccountIDValue;
        private string RegistrationSourceValue;
        private string VNetCardStatusValue;
        private string ClientTypeValue;
        private string ClientTypeNotesValue;
        private string PaymentTypeValue;
        private string UserTypeValue;
        private string AccessModeValue;
        /// <summary>
        /// Links the member to a PaymentAccount row. GoldenMemberHistoryInsert and
        /// UpdateGoldenMemberPaymentAccount look that row up with this value.
        /// </summary>
        private int PaymentAccountIDValue;
        private int RegistOperatorIdValue;
        /// <summary>
        /// The balance and limit fields are held as long values but sent as SqlDbType.Decimal in
        /// the typed inserts. On load, each one passes through Int64.Parse.
        /// </summary>
        private long CreditLimitValue;
        private long CashBalanceValue;
        private long VNetCardBalanceValue;
        private long AccTariffsuitIdValue;
        private long NextAccTariffsuitIdValue;
        /// <summary>
        /// Date fields use DateTime.MinValue to mean that no date is stored. Loading a NULL column
        /// gives MinValue, and GoldenMemberHistoryInsert turns MinValue back into a database NULL.
        /// </summary>
        private DateTime LoginTimeValue;
        private DateTime RegistrationDateValue;
        private DateTime WriteOffDateValue;
        private DateTime VNetCardExpireTimeValue;
        private DateTime VNetCardFrozenTimeValue;
        private string NetbarIPValue;
        private string NetbarCodeValue;
        private string NetbarOwnerValue;
        private string VNetManagerValue;
        private string ManagerPhoneValue;
        /// <summary>
        /// Loaded from and saved to the lowercase glevel column of GoldenMember and
        /// GoldenMemberHistory. It is sent as Char(2) in the typed statements.
        /// </summary>
        private string GLevelValue;
        /// <summary>
        /// Stored in the GoldenMember table rather than in [User]. It is the only int column of
        /// that table that this class writes.
        /// </summary>
        private int LoginTypeValue;
        private long ParentCreditLimitValue;
        /// <summary>
        /// Read from AppSettings once, when the instance is created. It is used by every overload
        /// that takes no transaction. The transaction overloads use the transaction's own
        /// connection instead.
        /// </summary>
        private string strDbCon = ConfigurationSettings.AppSettings["DBConnectionStr"];

        /// <summary>
        /// Sets up a blank record. String properties become empty strings and numbers become zero.
        /// ParentAccountFlag starts at "0" and LoginType starts at 1. AccessMode, RegistOperatorId
        /// and the DateTime fields are not set here, so they keep their type defaults: null, 0 and
        /// DateTime.MinValue.
        /// </summary>
        public GoldenMember()
        {
            UserId = "";

            UserName = "";

            UserAccount = "";

            BroadBandwidthAccount = "";
            Password = "";
            ContactPhone = "";
            CityId = "";
            IdentityCardNumber = "";
            IdentityCardType = "";
            Gender = "";
            ContactAddress = "";
            PostalCode = "";
            NickName = "";
            ContactEmail = "";
            PasswordReminder = "";
            PasswordAnswer = "";
            UserStatus = "";
            StatusInfo = "";
            CreditGrade = "";
            // This "0" is the value the Char(1) ParentAccountFlag column receives on insert or
            // update when the caller does not set another one.
            ParentAccountFlag = "0";
            ParentAccountID = "";
            RegistrationSource = "";
            VNetCardStatus = "";
            ClientType = "";
            ClientTypeNotes = "";
            PaymentType = "";
            UserType = "";
            PaymentAccountID = 0;

            CashBalance = 0;
            VNetCardBalance = 0;
            CreditLimit = 0;
            // Sets the backing fields directly instead of going through the properties. The result
            // is the same, because the property setters only store the value.
            AccTariffsuitIdValue = 0;
            NextAccTariffsuitIdValue = 0;
            NetbarIP = "";
            NetbarCode = "";
            NetbarOwner = "";
            VNetManager = "";
            ManagerPhone = "";
            // The constructor defaults LoginType to 1. SetGoldenMemberData falls back to 0 when
            // the stored value cannot be parsed, so a loaded record and a new record can differ
            // here.
            LoginType = 1;
            ParentCreditLimit = 0;
            GLevel = "";
        }

        /// <summary>
        /// Set this before calling GoldenMemberDetailInfoQuery, GoldenMemberHistoryInsert,
        /// GoldenMemberDetailDelete, either GoldenMemberDetailUpdate or ChildInfoQuery. All of them
        /// use it as the only filter.
        /// </summary>
        public string UserId
        {
            get { return UserIdValue; }
            set { UserIdValue = value; }
        }
        public string UserName
        {
            get { return UserNameValue; }
            set { UserNameValue = value; }
        }
        public string UserAccount
        {
            get { return UserAccountValue; }
            set { UserAccountValue = value; }
        }
        public string BroadBandwidthAccount
        {
            get { return BroadBandwidthAccountValue; }
            set { BroadBandwidthAccountValue = value; }
        }
        /// <summary>
        /// Holds whatever the EncryptedPassword column contains and is written back to that column
        /// unchanged. No transformation of the value happens in this class.
        /// </summary>
        public string Password
        {
            get { return PasswordValue; }
            set { PasswordValue = value; }
        }
        public string CityId
        {
            get { return CityIdValue; }
            set { CityIdValue = value; }
        }
        public string IdentityCardNumber
        {
            get { return IdentityCardNumberValue; }
            set { IdentityCardNumberValue = value; }
        }
        public string IdentityCardType
        {
            get { return IdentityCardTypeValue; }
            set { IdentityCardTypeValue = value; }
        }
        public string Gender
        {
            get { return GenderValue; }
            set { GenderValue = value; }
        }
        public string ContactAddress
        {
            get { return ContactAddressValue; }
            set { ContactAddressValue = value; }
        }
        public string ContactPhone
        {
            get { return ContactPhoneValue; }
            set { ContactPhoneValue = value; }
        }
        public string PostalCode
        {
            get { return PostalCodeValue; }
            set { PostalCodeValue = value; }
        }
        public string NickName
        {
            get { return NickNameValue; }
            set { NickNameValue = value; }
        }
        public string ContactEmail
        {
            get { return ContactEmailValue; }
            set { ContactEmailValue = value; }
        }
        public string PasswordReminder
        {
            get { return PasswordReminderValue; }
            set { PasswordReminderValue = value; }
        }
        public string PasswordAnswer
        {
            get { return PasswordAnswerValue; }
            set { PasswordAnswerValue = value; }
        }
        /// <summary>
        /// Filled from the Status column on load and copied into UserHistory. The
        /// GoldenMemberDetailInsert overloads ignore it and always write "00" as the status.
        /// </summary>
        public string UserStatus
        {
            get { return UserStatusValue; }
            set { UserStatusValue = value; }
        }
        public string StatusInfo
        {
            get { return StatusInfoValue; }
            set { StatusInfoValue = value; }
        }
        public string CreditGrade
        {
            get { return CreditGradeValue; }
            set { CreditGradeValue = value; }
        }
        public string ParentAccountFlag
        {
            get { return ParentAccountFlagValue; }
            set { ParentAccountFlagValue = value; }
        }
        public string ParentAccountID
        {
            get { return ParentAccountIDValue; }
            set { ParentAccountIDValue = value; }
        }
        public string RegistrationSource
        {
            get { return RegistrationSourceValue; }
            set { RegistrationSourceValue = value; }
        }
        public string VNetCardStatus
        {
            get { return VNetCardStatusValue; }
            set { VNetCardStatusValue = value; }
        }
        public string ClientType
        {
            get { return ClientTypeValue; }
            set { ClientTypeValue = value; }
        }
        public string ClientTypeNotes
        {
            get { return ClientTypeNotesValue; }
            set { ClientTypeNotesValue = value; }
        }
        public string PaymentType
        {
            get { return PaymentTypeValue; }
            set { PaymentTypeValue = value; }
        }
        public string UserType
        {
            get { return UserTypeValue; }
            set { UserTypeValue = value; }
        }
        /// <summary>
        /// Defaults to 0 and is filled by the detail queries. UpdateGoldenMemberPaymentAccount uses
        /// it as its key, so load or set it before calling that method.
        /// </summary>
        public int PaymentAccountID
        {
            get { return PaymentAccountIDValue; }
            set { PaymentAccountIDValue = value; }
        }
        /// <summary>
        /// This is the one date that SetGoldenMemberData reads with DateTime.Parse on the cell's
        /// text. The other dates are cast directly.
        /// </summary>
        public DateTime VNetCardFrozenTime
        {
            get { return VNetCardFrozenTimeValue; }
            set { VNetCardFrozenTimeValue = value; }
        }
        /// <summary>
        /// Maps to the RegistrationOperatorID column, whose name differs from this property's name.
        /// </summary>
        public int RegistOperatorId
        {
            get { return RegistOperatorIdValue; }
            set { RegistOperatorIdValue = value; }
        }
        public long CreditLimit
        {
            get { return CreditLimitValue; }
            set { CreditLimitValue = value; }
        }
        public long CashBalance
        {
            get { return CashBalanceValue; }
            set { CashBalanceValue = value; }
        }
        public long VNetCardBalance
        {
            get { return VNetCardBalanceValue; }
            set { VNetCardBalanceValue = value; }
        }
        /// <summary>
        /// Written by every insert into [User]. NextAccTariffsuitId is written only to UserHistory,
        /// not to [User].
        /// </summary>
        public long AccTariffsuitId
        {
            get { return AccTariffsuitIdValue; }
            set { AccTariffsuitIdValue = value; }
        }
        public long NextAccTariffsuitId
        {
            get { return NextAccTariffsuitIdValue; }
            set { NextAccTariffsuitIdValue = value; }
        }
        public DateTime LoginTime
        {
            get { return LoginTimeValue; }
            set { LoginTimeValue = value; }
        }
        public DateTime RegistrationDate
        {
            get { return RegistrationDateValue; }
            set { RegistrationDateValue = value; }
        }
        public DateTime WriteOffDate
        {
            get { return WriteOffDateValue; }
            set { WriteOffDateValue = value; }
        }
        public DateTime VNetCardExpireTime
        {
            get { return VNetCardExpireTimeValue; }
            set { VNetCardExpireTimeValue = value; }
        }
        /// <summary>
        /// No constructor default, so it is null until loaded. Only SetGoldenMemberData and
        /// GoldenMemberHistoryInsert touch it. The inserts into [User] leave that column out.
        /// </summary>
        public string AccessMode
        {
            get { return AccessModeValue; }
            set { AccessModeValue = value; }
        }

        /// <summary>
        /// Sent as SqlDbType.Text in the typed GoldenMember statements, while the other netbar
        /// fields use VarChar(50).
        /// </summary>
        public string NetbarIP
        {
            get { return NetbarIPValue; }
            set { NetbarIPValue = value; }
        }
        public string NetbarCode
        {
            get { return NetbarCodeValue; }
            set { NetbarCodeValue = value; }
        }
        public string NetbarOwner
        {
            get { return NetbarOwnerValue; }
            set { NetbarOwnerValue = value; }
        }
        public string VNetManager
        {
            get { return VNetManagerValue; }
            set { VNetManagerValue = value; }
        }
        public int LoginType
        {
            get { return LoginTypeValue; }
            set { LoginTypeValue = value; }
        }
        public string ManagerPhone
        {
            get { return ManagerPhoneValue; }
            set { ManagerPhoneValue = value; }
        }
        /// <summary>
        /// Lives in the GoldenMember table. It is parsed with Int64.Parse on load, so a non-integer
        /// stored value becomes 0.
        /// </summary>
        public long ParentCreditLimit
        {
            get { return ParentCreditLimitValue; }
            set { ParentCreditLimitValue = value; }
        }
        public string GLevel
        {
            get { return GLevelValue; }
            set { GLevelValue = value; }
        }



        /// <summary>
        /// 查询金卡会员基本信息
        /// </summary>
        /// <returns>金卡会员列表（数据集）</returns>
        public DataSet GoldenMemberBaseInfoQuery()
        {


            // Lists members as a DataSet. It joins GoldenMember to [user] and to the city,
            // identity-type and status code tables. Because every join is INNER, a member whose
            // code has no matching row in a lookup table is left out of the result.
            string strSql =
                "SELECT [user].UserID, [user].UserName, [user].UserAccount, "
                + "[user].CityId,  CodeCity.CityName, [user].IdentityCardNumber, "
                + "[user].IdentityCardType, UserIdentifyType.UserIdentifyTypeName, [user].Status,  "
                + "CodeUserStatus.UserStatusName, [user].RegistrationDate,  GoldenMember.NetbarCode, "
                + "GoldenMember.NetbarOwner,GoldenMember.VNetManager,GoldenMember.NetbarIP,GoldenMember.ManagerPhone,GoldenMember.ParentCreditLimit  FROM dbo.GoldenMember "
                + "INNER JOIN [user] ON GoldenMember.UserID = [user].UserID  "
                + "INNER JOIN CodeCity ON [user].CityId = CodeCity.CityId "
                + "INNER JOIN UserIdentifyType ON [user].IdentityCardType = UserIdentifyType.UserIdentifyTypeId "
                + "INNER JOIN CodeUserStatus ON [user].Status = CodeUserStatus.UserStatusId "
                + "WHERE [user].UserID like @userid "
                + "and [user].UserName like @username "
                + "and [user].UserAccount like @account "
                + "and [user].CityId like @cityid";




            // Each size is one character larger than the size the inserts use for the same column
            // (11, 48, 65, 3). That leaves room for the % appended below.
            SqlParameter[] sqlParams = new SqlParameter[] {
                new SqlParameter("@userid",SqlDbType.VarChar,12),              
                new SqlParameter("@username",SqlDbType.VarChar,49),
                new SqlParameter("@account",SqlDbType.VarChar,66),
                new SqlParameter("@cityid",SqlDbType.VarChar,4),
                
            };
            // Each filter becomes a prefix match. For example, UserId "0571" becomes "0571%" and
            // matches every UserID that starts with 0571. An empty filter becomes "%", which
            // matches any non-null value, so leaving all four blank lists every member the joins
            // keep.
            sqlParams[0].Value = UserId + "%";
            sqlParams[1].Value = UserName + "%";
            sqlParams[2].Value = UserAccount + "%";
            sqlParams[3].Value = CityId + "%";

            DataSet GoldenMemberInfoDS;

            try
            {
                // Uses the connection string, so the query runs outside any transaction and does
                // not see uncommitted changes.
                GoldenMemberInfoDS = SqlHelper.ExecuteDataset(strDbCon, CommandType.Text, strSql, sqlParams);
            }
            catch (Exception ex)
            {
                // Any failure is reported through AdmExceptionHandling with a fixed message and
                // the exception text. The method then returns null, so callers must check for null
                // before using the DataSet.
                AdmExceptionHandling.ExceptionHandling("系统发生异常,请联络系统管理员", ex.Message);
                return null;

            }
            return GoldenMemberInfoDS;
        }
        /// <summary>
        /// 初始化，读取会员信息数据表至类的所有成员
        /// </summary>
        /// <param name="GoldenMemberDetailData">会员详细信息数据表</param>
        private void SetGoldenMemberData(DataTable GoldenMemberDetailData)
        {


            try
            {
                // Reads only row 0 of the table's DefaultView. Callers pass a table that has at
                // least one row. An empty table would throw here, which ends in the outer catch.
                UserName = GoldenMemberDetailData.DefaultView[0]["UserName"].ToString();
                UserAccount = GoldenMemberDetailData.DefaultView[0]["UserAccount"].ToString();
                BroadBandwidthAccount = GoldenMemberDetailData.DefaultView[0]["BroadBandwidthAccount"].ToString();

                // The EncryptedPassword column is copied into Password as text, with no
                // processing.
                Password = GoldenMemberDetailData.DefaultView[0]["EncryptedPassword"].ToString();
                CityId = GoldenMemberDetailData.DefaultView[0]["CityId"].ToString();
                IdentityCardNumber = GoldenMemberDetailData.DefaultView[0]["IdentityCardNumber"].ToString();
                IdentityCardType = GoldenMemberDetailData.DefaultView[0]["IdentityCardType"].ToString();
                Gender = GoldenMemberDetailData.DefaultView[0]["Gender"].ToString();
                NickName = GoldenMemberDetailData.DefaultView[0]["NickName"].ToString();
                ContactAddress = GoldenMemberDetailData.DefaultView[0]["ContactAddress"].ToString();
                ContactPhone = GoldenMemberDetailData.DefaultView[0]["ContactPhone"].ToString();
                PostalCode = GoldenMemberDetailData.DefaultView[0]["PostalCode"].ToString();
                ContactEmail = GoldenMemberDetailData.DefaultView[0]["ContactEmail"].ToString();
                PasswordReminder = GoldenMemberDetailData.DefaultView[0]["PasswordReminder"].ToString();
                PasswordAnswer = GoldenMemberDetailData.DefaultView[0]["PasswordAnswer"].ToString();
                // The Status column feeds the UserStatus property. The column names here must
                // match the names the detail query returns, or the indexer throws.
                UserStatus = GoldenMemberDetailData.DefaultView[0]["Status"].ToString();
                StatusInfo = GoldenMemberDetailData.DefaultView[0]["StatusInfo"].ToString();

                CreditGrade = GoldenMemberDetailData.DefaultView[0]["CreditGrade"].ToString();
                ParentAccountFlag = GoldenMemberDetailData.DefaultView[0]["ParentAccountFlag"].ToString();
                ParentAccountID = GoldenMemberDetailData.DefaultView[0]["ParentAccountID"].ToString();
                RegistrationSource = GoldenMemberDetailData.DefaultView[0]["RegistrationSource"].ToString();
                VNetCardStatus = GoldenMemberDetailData.DefaultView[0]["VNetCardStatus"].ToString();

                ClientType = GoldenMemberDetailData.DefaultView[0]["ClientType"].ToString();
                ClientTypeNotes = GoldenMemberDetailData.DefaultView[0]["ClientTypeNotes"].ToString();

                PaymentType = GoldenMemberDetailData.DefaultView[0]["PaymentType"].ToString();
                UserType = GoldenMemberDetailData.DefaultView[0]["UserType"].ToString();
                // AccessMode comes from the [user].* part of the detail query, not from the
                // GoldenMember columns listed there.
                AccessMode = GoldenMemberDetailData.DefaultView[0]["AccessMode"].ToString();

                NetbarCode = GoldenMemberDetailData.DefaultView[0]["NetbarCode"].ToString();
                NetbarOwner = GoldenMemberDetailData.DefaultView[0]["NetbarOwner"].ToString();
                VNetManager = GoldenMemberDetailData.DefaultView[0]["VNetManager"].ToString();
                ManagerPhone = GoldenMemberDetailData.DefaultView[0]["ManagerPhone"].ToString();
                NetbarIP = GoldenMemberDetailData.DefaultView[0]["NetbarIP"].ToString();

                // The column is read as lowercase glevel, matching the name used in the SELECT and
                // in the insert and update statements.
                GLevel = GoldenMemberDetailData.DefaultView[0]["glevel"].ToString();

                // Each numeric column is read as text and parsed, with its own try block. One bad
                // or NULL cell then resets only that field. For example, a NULL cell gives "" from
                // DBNull.ToString, Int64.Parse("") throws FormatException, and AccTariffsuitId
                // becomes 0.
                try
                {
                    AccTariffsuitId = Int64.Parse(GoldenMemberDetailData.DefaultView[0]["AccTariffsuitId"].ToString());
                }
                catch
                {
                    AccTariffsuitId = 0;
                }


                try
                {
                    NextAccTariffsuitId = Int64.Parse(GoldenMemberDetailData.DefaultView[0]["NextAccTariffsuitId"].ToString());
                }
                catch
                {
                    NextAccTariffsuitId = 0;
                }


                try
                {
                    // Any text that Int64.Parse rejects sets CreditLimit to 0 instead of stopping
                    // the load.
                    CreditLimit = Int64.Parse(GoldenMemberDetailData.DefaultView[0]["CreditLimit"].ToString());
                }
                catch
                {
                    CreditLimit = 0;
                }
                try
                {
                    // Parsed as Int32 to match the int property. If the value fails to parse, it
                    // falls back to 0, and the later PaymentAccount lookup then finds no row.
                    PaymentAccountID = Int32.Parse(GoldenMemberDetailData.DefaultView[0]["PaymentAccountID"].ToString());
                }
                catch
                {
                    PaymentAccountID = 0;
                }

                try
                {
                    // Uses DateTime.Parse on the cell's string form, so both NULL (empty text) and
                    // unparseable text fall back to DateTime.MinValue.
                    VNetCardFrozenTime = DateTime.Parse(GoldenMemberDetailData.DefaultView[0]["VNetCardFrozenTime"].ToString());
                }
                catch
                {
                    VNetCardFrozenTime = DateTime.MinValue;
                }


                try
                {
                    CashBalance = Int64.Parse(GoldenMemberDetailData.DefaultView[0]["CashBalance"].ToString());
                }
                catch
                {
                    CashBalance = 0;
                }
                try
                {
                    VNetCardBalance = Int64.Parse(GoldenMemberDetailData.DefaultView[0]["VNetCardBalance"].ToString());
                }
                catch
                {
                    VNetCardBalance = 0;
                }

                try
                {
                    // The column is named RegistrationOperatorID while the property is named
                    // RegistOperatorId. A failed parse stores 0.
                    RegistOperatorId = Int32.Parse(GoldenMemberDetailData.DefaultView[0]["RegistrationOperatorID"].ToString());
                }
                catch
                {
                    RegistOperatorId = 0;
                }

                try
                {
                    // A direct cast. A NULL cell holds DBNull, the cast throws
                    // InvalidCastException, and the catch stores MinValue as the no-date marker.
                    RegistrationDate = (DateTime)GoldenMemberDetailData.DefaultView[0]["RegistrationDate"];
                }
                catch
                {
                    RegistrationDate = DateTime.MinValue;
                }

                try
                {
                    VNetCardExpireTime = (DateTime)GoldenMemberDetailData.DefaultView[0]["VNetCardExpireTime"];
                }
                catch
                {
                    VNetCardExpireTime = DateTime.MinValue;
                }



                try
                {
                    WriteOffDate = (DateTime)GoldenMemberDetailData.DefaultView[0]["WriteOffDate"];
                }
                catch
                {
                    WriteOffDate = DateTime.MinValue;
                }

                try
                {
                    // LoginTime follows the same rule: a NULL column becomes MinValue, which
                    // GoldenMemberHistoryInsert later writes back as NULL.
                    LoginTime = (DateTime)GoldenMemberDetailData.DefaultView[0]["LoginTime"];
                }
                catch
                {
                    LoginTime = DateTime.MinValue;
                }

                try
                {
                    // A failed parse gives 0 here, unlike the constructor's default of 1.
                    LoginType = Int32.Parse(GoldenMemberDetailData.DefaultView[0]["LoginType"].ToString());
                }
                catch
                {
                    LoginType = 0;
                }


                try
                {
                    // ParentCreditLimit comes from the GoldenMember part of the joined row and
                    // falls back to 0 the same way as the other numbers.
                    ParentCreditLimit = Int64.Parse(GoldenMemberDetailData.DefaultView[0]["ParentCreditLimit"].ToString());
                }
                catch
                {
                    ParentCreditLimit = 0;
                }




            }
            catch (Exception ex)
            {
                // Catches failures outside the per-field blocks, such as a missing column or an
                // empty table. Fields assigned before the failure keep their new values and later
                // ones keep their old ones. The exception is reported but not rethrown, so the
                // calling query still returns true.
                AdmExceptionHandling.ExceptionHandling("系统发生异常,请联络系统管理员", ex.Message);
            }
        }

        /// <summary>
        /// 根据UserID查询金卡会员详细信息，初始化类的全部成员
        ///
        /// </summary>

        public bool GoldenMemberDetailInfoQuery()
        {
            // Loads every property for the current UserId. Because of the INNER JOIN, it finds the
            // member only if both a [user] row and a GoldenMember row exist.
            try
            {
                string strSql =
                    "SELECT [user].*, GoldenMember.NetbarCode, "
                    + "GoldenMember.NetbarOwner, GoldenMember.VNetManager,GoldenMember.ManagerPhone,GoldenMember.NetbarIP,GoldenMember.LoginType,GoldenMember.ParentCreditLimit,GoldenMember.glevel  "
                    + "FROM GoldenMember INNER JOIN [user] ON GoldenMember.UserID = [user].UserID "
                    + "WHERE  [user].UserID = @userid ";


                // Char(11) matches the width that the inserts declare for the UserID key.
                SqlParameter sqlParam = new SqlParameter("@userid", SqlDbType.Char, 11);
                sqlParam.Value = UserId;
                DataSet GoldenMemberDetailDS = SqlHelper.ExecuteDataset(strDbCon, CommandType.Text, strSql, sqlParam);


                // On zero rows, returns false and leaves all properties as they were. On one or
                // more rows, it copies row 0 into the properties and returns true.
                if (GoldenMemberDetailDS.Tables[0].Rows.Count > 0)
                {
                    SetGoldenMemberData(GoldenMemberDetailDS.Tables[0]);
                    return true;
                }

            }
            catch (Exception ex)
            {
                // Errors are reported and turned into false, the same result as not finding the
                // user.
                AdmExceptionHandling.ExceptionHandling("系统发生异常,请联络系统管理员", ex.Message);
            }


            return false;

        }

        /// <summary>
        /// 根据UserID查询金卡会员详细信息，初始化类的全部成员
        ///
        /// </summary>

        public bool GoldenMemberDetailInfoQuery(SqlTransaction myTrans)
        {
            // Same lookup as the overload above, but it runs on the caller's transaction. This
            // lets it see rows inserted or changed earlier in that transaction, which is why
            // GoldenMemberHistoryInsert uses it.
            try
            {
                string strSql =
                    "SELECT [user].*, GoldenMember.NetbarCode, "
                    + "GoldenMember.NetbarOwner, GoldenMember.VNetManager,GoldenMember.ManagerPhone,GoldenMember.NetbarIP,GoldenMember.LoginType,GoldenMember.ParentCreditLimit,GoldenMember.glevel  "
                    + "FROM GoldenMember INNER JOIN [user] ON GoldenMember.UserID = [user].UserID "
                    + "WHERE  [user].UserID = @userid ";


                SqlParameter sqlParam = new SqlParameter("@userid", SqlDbType.Char, 11);
                sqlParam.Value = UserId;
                // Runs through the transaction, so it uses the transaction's connection and not
                // strDbCon.
                DataSet GoldenMemberDetailDS = SqlHelper.ExecuteDataset(myTrans, CommandType.Text, strSql, sqlParam);


                if (GoldenMemberDetailDS.Tables[0].Rows.Count > 0)
                {
                    // A found row overwrites every loaded property on this instance, including any
                    // values the caller set but did not save.
                    SetGoldenMemberData(GoldenMemberDetailDS.Tables[0]);
                    return true;
                }

            }
            catch (Exception ex)
            {
                AdmExceptionHandling.ExceptionHandling("系统发生异常,请联络系统管理员", ex.Message);
            }


            // Returns false both when no row is found and when an exception was reported.
            return false;

        }
        /// <summary>
        /// 将用户信息插入到历史表中
        /// </summary>
        /// <param name="myTrans">事务</param>
        /// <returns>成功插入到用户历史表中的记录数</returns>
        public int GoldenMemberHistoryInsert(SqlTransaction myTrans, string HistoryDescribe)
        {


            // Copies the stored member into UserHistory and GoldenMemberHistory inside myTrans. It
            // first reloads the member through the transaction, so the snapshot holds the database
            // values and any unsaved property changes are overwritten. An unknown UserId returns 0
            // before anything is written.
            try
            {
                //读取会员信息
                if (!GoldenMemberDetailInfoQuery(myTrans))
                    return 0;

                //读取扣费信息
                string strSql =
                    "SELECT CityId,AccountType,AccountNumber,AccountStatus "
                    + "FROM PaymentAccount where PaymentAccountID=@PaymentAccountID";
                // PaymentAccountID was just loaded by the reload above, so this looks up the
                // payment account currently linked to the member.
                SqlParameter sqlParam = new SqlParameter("@PaymentAccountID", SqlDbType.Int, 4);
                sqlParam.Value = PaymentAccountID;

                // Opens a data reader on the transaction's connection. Without MARS, a connection
                // allows only one open reader, so it is closed before the inserts below run.
                SqlDataReader PaymentInfoDR = SqlHelper.ExecuteReader(myTrans, CommandType.Text, strSql, sqlParam);

                // These stay empty strings when no PaymentAccount row matches. The history row is
                // then written with blank account columns instead of failing.
                string tmpAccountCity = "";
                string tmpAccountType = "";
                string tmpAccountNumber = "";
                string tmpAccountStatus = "";

                // Reads at most the first matching row. Any further rows are ignored.
                if (PaymentInfoDR.Read())
                {

                    tmpAccountCity = PaymentInfoDR["CityId"].ToString();
                    tmpAccountType = PaymentInfoDR["AccountType"].ToString();
                    tmpAccountNumber = PaymentInfoDR["AccountNumber"].ToString();
                    tmpAccountStatus = PaymentInfoDR["AccountStatus"].ToString();
                }

                PaymentInfoDR.Close();



                // Declared as object so each one can hold either a DateTime or DBNull.Value.
                object tmpVNetCardExpireTime;
                object tmpLoginTime;
                object tmpRegistrationDate;
                object tmpVNetCardFrozenTime;
                object tmpWriteOffDate;

                // Turns the MinValue marker back into a database NULL. For example, a member who
                // never logged in was loaded with LoginTime NULL, which became MinValue, and it is
                // written to UserHistory as NULL.
                if (VNetCardExpireTime == DateTime.MinValue)
                    tmpVNetCardExpireTime = System.DBNull.Value;
                else
                    tmpVNetCardExpireTime = VNetCardExpireTime;

                if (LoginTime == DateTime.MinValue)
                    tmpLoginTime = System.DBNull.Value;
                else
                    tmpLoginTime = LoginTime;

                if (RegistrationDate == DateTime.MinValue)
                    tmpRegistrationDate = System.DBNull.Value;
                else
                    tmpRegistrationDate = RegistrationDate;

                if (VNetCardFrozenTime == DateTime.MinValue)
                    tmpVNetCardFrozenTime = System.DBNull.Value;
                else
                    tmpVNetCardFrozenTime = VNetCardFrozenTime;
                if (WriteOffDate == DateTime.MinValue)
                    tmpWriteOffDate = System.DBNull.Value;
                else
                    tmpWriteOffDate = WriteOffDate;


                //将信息插入[UserHistory]
                strSql =
                    "INSERT INTO [UserHistory](UserID, UserName, UserAccount,"
                    + "BroadBandwidthAccount,EncryptedPassword,PasswordReminder, "
                    + "PasswordAnswer,CityId,IdentityCardNumber,IdentityCardType,Gender, "
                    + "ContactAddress,PostalCode,ContactPhone,ContactEmail,NickName,Status, "
                    + "StatusInfo,PaymentAccountID,CreditGrade,CreditLimit,LoginTime, "
                    + "ParentAccountFlag,ParentAccountID,RegistrationDate,RegistrationSource, "
                    + "WriteOffDate,CashBalance,VNetCardStatus,VNetCardBalance,"
                    + "VNetCardExpireTime,VNetCardFrozenTime,ClientType,ClientTypeNotes,PaymentType,UserType, "
                    + "AccountCity,AccountType,AccountNumber,AccountStatus,HistoryTime,"
                    + "RegistrationOperatorID,AccTariffsuitId,NextAccTariffsuitId,Describe,accessmode) "
                    + "VALUES(@UserId,@UserName,@UserAccount,@BroadBandwidthAccount,@Password,@PasswordReminder,"
                    + "@PasswordAnswer,@CityId,@IdentityCardNumber,@IdentityCardType,@Gender,"
                    + "@ContactAddress,@PostalCode,@ContactPhone,@ContactEmail,@NickName,@UserStatus,"
                    + "@StatusInfo,@PaymentAccountID,@CreditGrade,@CreditLimit,@LoginTime,"
                    + "@ParentAccountFlag,@ParentAccountID,@RegistrationDate,@RegistrationSource,"
                    + "@WriteOffDate,@CashBalance,"
                    + "@VNetCardStatus,@VNetCardBalance,@VNetCardExpireTime,@VNetCardFrozenTime,"
                    + "@ClientType,@ClientTypeNotes,@PaymentType,@UserType,@AccountCity, "
                    + "@AccountType,@AccountNumber,@AccountStatus,@HistoryTime, "
                    + "@RegistrationOperatorID,@AccTariffsuitId,@NextAccTariffsuitId,@Describe,@accessmode)";
                // These parameters are built from values alone, so their SQL types come from the
                // .NET types. They bind by name, so it does not matter that NextAccTariffsuitId
                // comes before RegistrationOperatorID here while the column list has them the
                // other way round.
                SqlParameter[] sqlParams = new SqlParameter[] {
                new SqlParameter("@UserId",UserId),
                new SqlParameter("@UserName",UserName),
                new SqlParameter("@UserAccount",UserAccount),
                new SqlParameter("@BroadBandwidthAccount",BroadBandwidthAccount),
                new SqlParameter("@Password",Password),
                new SqlParameter("@PasswordReminder",PasswordReminder),
                new SqlParameter("@PasswordAnswer",PasswordAnswer),
                new SqlParameter("@CityId",CityId),
                new SqlParameter("@IdentityCardNumber",IdentityCardNumber),
                new SqlParameter("@IdentityCardType",IdentityCardType),
                new SqlParameter("@Gender",Gender),
                new SqlParameter("@ContactAddress",ContactAddress),
                new SqlParameter("@PostalCode",PostalCode),
                new SqlParameter("@ContactPhone",ContactPhone),
                new SqlParameter("@ContactEmail",ContactEmail),
                new SqlParameter("@NickName",NickName),
                new SqlParameter("@UserStatus",UserStatus),
                new SqlParameter("@StatusInfo",StatusInfo),
                new SqlParameter("@PaymentAccountID",PaymentAccountID),
                new SqlParameter("@CreditGrade",CreditGrade),
                new SqlParameter("@CreditLimit",CreditLimit),
                new SqlParameter("@LoginTime",tmpLoginTime),
                new SqlParameter("@ParentAccountFlag",ParentAccountFlag),
                new SqlParameter("@ParentAccountID",ParentAccountID),
                new SqlParameter("@RegistrationDate",tmpRegistrationDate),
                new SqlParameter("@RegistrationSource",RegistrationSource),
                new SqlParameter("@WriteOffDate",tmpWriteOffDate),
                new SqlParameter("@CashBalance",CashBalance),

                new SqlParameter("@VNetCardStatus",VNetCardStatus),
                new SqlParameter("@VNetCardBalance",VNetCardBalance),
                new SqlParameter("@VNetCardExpireTime",tmpVNetCardExpireTime),
                new SqlParameter("@VNetCardFrozenTime",tmpVNetCardFrozenTime),
                new SqlParameter("@ClientType",ClientType),
                new SqlParameter("@ClientTypeNotes",ClientTypeNotes),
                new SqlParameter("@PaymentType",PaymentType),
                new SqlParameter("@UserType",UserType),
                new SqlParameter("@AccountCity",tmpAccountCity),
                new SqlParameter("@AccountType",tmpAccountType),
                new SqlParameter("@AccountNumber",tmpAccountNumber),
                new SqlParameter("@AccountStatus",tmpAccountStatus),
                new SqlParameter("@HistoryTime",DateTime.Now),
                new SqlParameter("@NextAccTariffsuitId",NextAccTariffsuitId),
                new SqlParameter("@RegistrationOperatorID",RegistOperatorId),
                new SqlParameter("@AccTariffsuitId",AccTariffsuitId),
                new SqlParameter("@Describe",HistoryDescribe),
                new SqlParameter("@accessmode",AccessMode)
                
            };

                // If the UserHistory insert reports no rows, the method returns 0 and skips
                // GoldenMemberHistory. Committing or rolling back myTrans is left to the caller.
                if (SqlHelper.ExecuteNonQuery(myTrans, CommandType.Text, strSql, sqlParams) <= 0)
                    return 0;

                // Second half of the snapshot: copies the GoldenMember-table fields into
                // GoldenMemberHistory under the same UserID.
                strSql =
                    "INSERT INTO [GoldenMemberHistory](UserID, NetbarCode,"
                    + "NetbarOwner,VNetManager,ManagerPhone,NetbarIP,LoginType,ParentCreditLimit,glevel) "

                    + "VALUES(@GMUserId,@NetbarCode,@NetbarOwner,@VNetManager,@ManagerPhone,@NetbarIP,@LoginType,@ParentCreditLimit,@glevel)";


                SqlParameter[] sqlParams1 = new SqlParameter[] {
				new SqlParameter("@GMUserId",UserId),
				new SqlParameter("@NetbarCode",NetbarCode),
				new SqlParameter("@NetbarOwner",NetbarOwner),
				new SqlParameter("@VNetManager",VNetManager),
                new SqlParameter("@ManagerPhone",ManagerPhone),
                new SqlParameter("@NetbarIP",NetbarIP),
                new SqlParameter("@LoginType",LoginType),
                new SqlParameter("@ParentCreditLimit",ParentCreditLimit),
                new SqlParameter("@glevel",GLevel)
                };
                // Returns the row count of the GoldenMemberHistory insert. A value of 1 therefore
                // means both history rows were written.
                return SqlHelper.ExecuteNonQuery(myTrans, CommandType.Text, strSql, sqlParams1);

            }
            catch (Exception ex)
            {
                AdmExceptionHandling.ExceptionHandling("系统发生异常,请联络系统管理员", ex.Message);
                // On any exception, reports it and returns -1. Callers can tell apart -1 (error),
                // 0 (nothing written) and a positive count.
                return -1;

            }
        }


        /// <summary>
        /// 插入金卡会员详细信息
        /// </summary>
        public int GoldenMemberDetailInsert()
        {


            // Creates a new member as a [User] row plus a GoldenMember row, using the connection
            // string. Each insert commits on its own, so if the second insert fails the [User] row
            // stays. The transaction overloads run both inserts on one transaction.
            try
            {

                // The column list leaves out AccessMode and NextAccTariffsuitId, so those
                // properties are not stored by any of the insert overloads.
                string strSql =
                    "INSERT INTO [User](UserID, UserName, UserAccount,"
                    + "BroadBandwidthAccount,EncryptedPassword,PasswordReminder, "
                    + "PasswordAnswer,CityId,IdentityCardNumber,IdentityCardType,Gender, "
                    + "ContactAddress,PostalCode,ContactPhone,ContactEmail,NickName,Status, "
                    + "StatusInfo,PaymentAccountID,CreditGrade,CreditLimit,LoginTime, "
                    + "ParentAccountFlag,ParentAccountID,RegistrationDate,RegistrationSource, "
                    + "WriteOffDate,CashBalance,VNetCardStatus,VNetCardBalance,"
                    + "VNetCardExpireTime,VNetCardFrozenTime,ClientType,ClientTypeNotes,PaymentType,UserType, "
                    + "RegistrationOperatorID,AccTariffsuitId) "
                    + "VALUES(@UserId,@UserName,@UserAccount,@BroadBandwidthAccount,@Password,@PasswordReminder,"
                    + "@PasswordAnswer,@CityId,@IdentityCardNumber,@IdentityCardType,@Gender,"
                    + "@ContactAddress,@PostalCode,@ContactPhone,@ContactEmail,@NickName,@UserStatus,"
                    + "@StatusInfo,@PaymentAccountID,@CreditGrade,@CreditLimit,@LoginTime,"
                    + "@ParentAccountFlag,@ParentAccountID,@RegistrationDate,@RegistrationSource,"
                    + "@WriteOffDate,@CashBalance,"
                    + "@VNetCardStatus,@VNetCardBalance,@VNetCardExpireTime,@VNetCardFrozenTime,"
                    + "@ClientType,@ClientTypeNotes,@PaymentType,@UserType,"
                    + "@RegistrationOperatorID,@AccTariffsuitId)";



                // Typed parameters with explicit sizes. Values are assigned by index below, so the
                // order of this array must match those assignments. AccTariffsuitId is the only
                // one built directly from its value.
                SqlParameter[] sqlParams = new SqlParameter[] {
                new SqlParameter("@UserId",SqlDbType.Char,11),
                new SqlParameter("@UserName",SqlDbType.VarChar,48),
                new SqlParameter("@UserAccount",SqlDbType.VarChar,65),
                new SqlParameter("@BroadBandwidthAccount",SqlDbType.VarChar,40),
                new SqlParameter("@Password",SqlDbType.VarChar,50),
                new SqlParameter("@PasswordReminder",SqlDbType.VarChar,60),
                new SqlParameter("@PasswordAnswer",SqlDbType.VarChar,50),
                new SqlParameter("@CityId",SqlDbType.Char,3),
                new SqlParameter("@IdentityCardNumber",SqlDbType.VarChar,30),
                new SqlParameter("@IdentityCardType",SqlDbType.Char,2),
                new SqlParameter("@Gender",SqlDbType.Char,1),
                new SqlParameter("@ContactAddress",SqlDbType.VarChar,100),
                new SqlParameter("@PostalCode",SqlDbType.VarChar,6),
                new SqlParameter("@ContactPhone",SqlDbType.VarChar,20),
                new SqlParameter("@ContactEmail",SqlDbType.VarChar,50),
                new SqlParameter("@NickName",SqlDbType.VarChar,20),
                new SqlParameter("@UserStatus",SqlDbType.Char,2),
                new SqlParameter("@StatusInfo",SqlDbType.VarChar,200),
                new SqlParameter("@PaymentAccountID",SqlDbType.Int,4),
                new SqlParameter("@CreditGrade",SqlDbType.Char,2),
                new SqlParameter("@CreditLimit",SqlDbType.Decimal,9),
                new SqlParameter("@LoginTime",SqlDbType.DateTime,8),
                new SqlParameter("@ParentAccountFlag",SqlDbType.Char,1),
                new SqlParameter("@ParentAccountID",SqlDbType.Char,11),
                new SqlParameter("@RegistrationDate",SqlDbType.DateTime,8),
                new SqlParameter("@RegistrationSource",SqlDbType.Char,2),
                new SqlParameter("@WriteOffDate",SqlDbType.DateTime,8),
                new SqlParameter("@CashBalance",SqlDbType.Decimal,9),

                new SqlParameter("@VNetCardStatus",SqlDbType.Char,2),
                new SqlParameter("@VNetCardBalance",SqlDbType.Decimal,9),
                new SqlParameter("@VNetCardExpireTime",SqlDbType.DateTime,8),
                new SqlParameter("@VNetCardFrozenTime",SqlDbType.DateTime,8),
                new SqlParameter("@ClientType",SqlDbType.Char,4),
                new SqlParameter("@ClientTypeNotes",SqlDbType.VarChar,30),
                new SqlParameter("@PaymentType",SqlDbType.Char,2),
                new SqlParameter("@UserType",SqlDbType.Char,2),
                new SqlParameter("@RegistrationOperatorID",SqlDbType.Int,4),
                new SqlParameter("@AccTariffsuitId",AccTariffsuitId)
                
            };

                // Index-based assignment. Inserting or removing a parameter above shifts every
                // later index, and values would then go to the wrong columns.
                sqlParams[0].Value = UserId;
                sqlParams[1].Value = UserName;
                sqlParams[2].Value = UserAccount;
                sqlParams[3].Value = BroadBandwidthAccount;
                sqlParams[4].Value = Password;
                sqlParams[5].Value = PasswordReminder;
                sqlParams[6].Value = PasswordAnswer;
                sqlParams[7].Value = CityId;
                sqlParams[8].Value = IdentityCardNumber;
                sqlParams[9].Value = IdentityCardType;
                sqlParams[10].Value = Gender;
                sqlParams[11].Value = ContactAddress;
                sqlParams[12].Value = PostalCode;
                sqlParams[13].Value = ContactPhone;
                sqlParams[14].Value = ContactEmail;
                sqlParams[15].Value = NickName;
                // Status is always inserted as "00". Whatever UserStatus holds is ignored.
                sqlParams[16].Value = "00";
                sqlParams[17].Value = StatusInfo;
                sqlParams[18].Value = PaymentAccountID;
                sqlParams[19].Value = CreditGrade;
                sqlParams[20].Value = CreditLimit;
                // LoginTime is inserted as NULL, since a new member has no login yet.
                sqlParams[21].Value = System.DBNull.Value;
                sqlParams[22].Value = ParentAccountFlag;
                sqlParams[23].Value = ParentAccountID;
                // RegistrationDate is taken from the application server clock at insert time. The
                // RegistrationDate property is not used.
                sqlParams[24].Value = System.DateTime.Now;
                sqlParams[25].Value = RegistrationSource;
                // WriteOffDate is inserted as NULL.
                sqlParams[26].Value = System.DBNull.Value;
                sqlParams[27].Value = CashBalance;


                sqlParams[28].Value = VNetCardStatus;
                sqlParams[29].Value = VNetCardBalance;

                // VNetCardExpireTime and VNetCardFrozenTime are inserted as NULL whatever the
                // properties hold.
                sqlParams[30].Value = System.DBNull.Value;
                sqlParams[31].Value = System.DBNull.Value;

                sqlParams[32].Value = ClientType;
                sqlParams[33].Value = ClientTypeNotes;
                sqlParams[34].Value = PaymentType;
                sqlParams[35].Value = UserType;
                sqlParams[36].Value = RegistOperatorId;
                sqlParams[37].Value = AccTariffsuitId;


                // Zero affected rows returns 0 before the GoldenMember insert is attempted.
                if (SqlHelper.ExecuteNonQuery(strDbCon, CommandType.Text, strSql, sqlParams) <= 0)
                    return 0;


                // 将记录插入到[GoldenMember]表中     

                strSql =
                    "INSERT INTO [GoldenMember](UserID, NetbarCode, "
                    + "NetbarOwner, VNetManager,ManagerPhone,NetbarIP,LoginType,ParentCreditLimit,glevel) "

                    + "VALUES(@GMUserId,@NetbarCode,@NetbarOwner,@VNetManager,@ManagerPhone,@NetbarIP,@LoginType,@ParentCreditLimit,@glevel)";



                // NetbarIP is declared as Text and the other netbar fields as VarChar. Values are
                // filled by index in the same order as this array.
                SqlParameter[] sqlParams1 = new SqlParameter[] {
				new SqlParameter("@GMUserId",SqlDbType.Char,11),
				new SqlParameter("@NetbarCode",SqlDbType.VarChar,50),
				new SqlParameter("@NetbarOwner",SqlDbType.VarChar,50),
				new SqlParameter("@VNetManager",SqlDbType.VarChar,50),
                new SqlParameter("@ManagerPhone",SqlDbType.VarChar,20),
                new SqlParameter("@NetbarIP",SqlDbType.Text),
                new SqlParameter("@LoginType",SqlDbType.Int,4),
                new SqlParameter("@ParentCreditLimit",SqlDbType.Decimal,9),
                new SqlParameter("@glevel",SqlDbType.Char,2)
                };


                sqlParams1[0].Value = UserId;
                sqlParams1[1].Value = NetbarCode;
                sqlParams1[2].Value = NetbarOwner;
                sqlParams1[3].Value = VNetManager;
                sqlParams1[4].Value = ManagerPhone;
                sqlParams1[5].Value = NetbarIP;
                sqlParams1[6].Value = LoginType;
                sqlParams1[7].Value = ParentCreditLimit;
                sqlParams1[8].Value = GLevel;

                // Returns the GoldenMember insert's row count. A positive value means both rows
                // were written.
                return SqlHelper.ExecuteNonQuery(strDbCon, CommandType.Text, strSql, sqlParams1);

            }
            catch (Exception ex)
            {
                // An exception from either insert is reported and returns -1. A [User] row
                // inserted before the failure is not removed here.
                AdmExceptionHandling.ExceptionHandling("系统发生异常,请联络系统管理员", ex.Message);
                return -1;

            }
        }

        /// <summary>
        /// 插入金卡会员详细信息
        /// </summary>
        public int GoldenMemberDetailInsert(System.Data.SqlClient.SqlTransaction myTrans)
        {


            // Same two inserts as the overload above, but both run on myTrans, so the caller can
            // commit or roll back the pair together.
            try
            {

                string strSql =
                    "INSERT INTO [User](UserID, UserName, UserAccount,"
                    + "BroadBandwidthAccount,EncryptedPassword,PasswordReminder, "
                    + "PasswordAnswer,CityId,IdentityCardNumber,IdentityCardType,Gender, "
                    + "ContactAddress,PostalCode,ContactPhone,ContactEmail,NickName,Status, "
                    + "StatusInfo,PaymentAccountID,CreditGrade,CreditLimit,LoginTime, "
                    + "ParentAccountFlag,ParentAccountID,RegistrationDate,RegistrationSource, "
                    + "WriteOffDate,CashBalance,VNetCardStatus,VNetCardBalance,"
                    + "VNetCardExpireTime,VNetCardFrozenTime,ClientType,ClientTypeNotes,PaymentType,UserType, "
                    + "RegistrationOperatorID,AccTariffsuitId) "
                    + "VALUES(@UserId,@UserName,@UserAccount,@BroadBandwidthAccount,@Password,@PasswordReminder,"
                    + "@PasswordAnswer,@CityId,@IdentityCardNumber,@IdentityCardType,@Gender,"
                    + "@ContactAddress,@PostalCode,@ContactPhone,@ContactEmail,@NickName,@UserStatus,"
                    + "@StatusInfo,@PaymentAccountID,@CreditGrade,@CreditLimit,@LoginTime,"
                    + "@ParentAccountFlag,@ParentAccountID,@RegistrationDate,@RegistrationSource,"
                    + "@WriteOffDate,@CashBalance,"
                    + "@VNetCardStatus,@VNetCardBalance,@VNetCardExpireTime,@VNetCardFrozenTime,"
                    + "@ClientType,@ClientTypeNotes,@PaymentType,@UserType,"
                    + "@RegistrationOperatorID,@AccTariffsuitId)";



                // Here every parameter is built from its value, so the types are inferred rather
                // than declared. The column rules are the same as in the typed overload: status
                // "00", the current time as RegistrationDate, and NULL for the login, write-off,
                // expiry and frozen dates.
                SqlParameter[] sqlParams = new SqlParameter[] {
                new SqlParameter("@UserId",UserId),
                new SqlParameter("@UserName",UserName),
                new SqlParameter("@UserAccount",UserAccount),
                new SqlParameter("@BroadBandwidthAccount",BroadBandwidthAccount),
                new SqlParameter("@Password",Password),
                new SqlParameter("@PasswordReminder",PasswordReminder),
                new SqlParameter("@PasswordAnswer",PasswordAnswer),
                new SqlParameter("@CityId",CityId),
                new SqlParameter("@IdentityCardNumber",IdentityCardNumber),
                new SqlParameter("@IdentityCardType",IdentityCardType),
                new SqlParameter("@Gender",Gender),
                new SqlParameter("@ContactAddress",ContactAddress),
                new SqlParameter("@PostalCode",PostalCode),
                new SqlParameter("@ContactPhone",ContactPhone),
                new SqlParameter("@ContactEmail",ContactEmail),
                new SqlParameter("@NickName",NickName),
                new SqlParameter("@UserStatus","00"),
                new SqlParameter("@StatusInfo",StatusInfo),
                new SqlParameter("@PaymentAccountID",PaymentAccountID),
                new SqlParameter("@CreditGrade",CreditGrade),
                new SqlParameter("@CreditLimit",CreditLimit),
                new SqlParameter("@LoginTime",System.DBNull.Value),
                new SqlParameter("@ParentAccountFlag",ParentAccountFlag),
                new SqlParameter("@ParentAccountID",ParentAccountID),
                new SqlParameter("@RegistrationDate",System.DateTime.Now),
                new SqlParameter("@RegistrationSource",RegistrationSource),
                new SqlParameter("@WriteOffDate",System.DBNull.Value),
                new SqlParameter("@CashBalance",CashBalance),

                new SqlParameter("@VNetCardStatus",VNetCardStatus),
                new SqlParameter("@VNetCardBalance",VNetCardBalance),

                new SqlParameter("@VNetCardExpireTime",System.DBNull.Value),
                new SqlParameter("@VNetCardFrozenTime",System.DBNull.Value),

                new SqlParameter("@ClientType",ClientType),
                new SqlParameter("@ClientTypeNotes",ClientTypeNotes),
                new SqlParameter("@PaymentType",PaymentType),
                new SqlParameter("@UserType",UserType),
                new SqlParameter("@RegistrationOperatorID",RegistOperatorId),
                new SqlParameter("@AccTariffsuitId",AccTariffsuitId)
                
            };



                // A zero row count returns 0 without touching GoldenMember. The caller decides
                // whether to roll back.
                if (SqlHelper.ExecuteNonQuery(myTrans, CommandType.Text, strSql, sqlParams) <= 0)
                    return 0;
                //  用户信息插入成功

                // 将记录插入到[GoldenMember]表中     

                strSql =
                    "INSERT INTO [GoldenMember](UserID, NetbarCode, "
                    + "NetbarOwner, VNetManager,ManagerPhone,NetbarIP,LoginType,ParentCreditLimit,glevel) "

                    + "VALUES(@GMUserId,@NetbarCode,@NetbarOwner,@VNetManager,@ManagerPhone,@NetbarIP,@LoginType,@ParentCreditLimit,@glevel)";



                // The GoldenMember insert keeps the typed, index-filled parameters, matching the
                // other overloads.
                SqlParameter[] sqlParams1 = new SqlParameter[] {
				new SqlParameter("@GMUserId",SqlDbType.Char,11),
				new SqlParameter("@NetbarCode",SqlDbType.VarChar,50),
				new SqlParameter("@NetbarOwner",SqlDbType.VarChar,50),
				new SqlParameter("@VNetManager",SqlDbType.VarChar,50),
                new SqlParameter("@ManagerPhone",SqlDbType.VarChar,20),
                new SqlParameter("@NetbarIP",SqlDbType.Text),
                new SqlParameter("@LoginType",SqlDbType.Int,4),
                new SqlParameter("@ParentCreditLimit",SqlDbType.Decimal,9),
                new SqlParameter("@glevel",SqlDbType.Char,2)
                };

                sqlParams1[0].Value = UserId;
                sqlParams1[1].Value = NetbarCode;
                sqlParams1[2].Value = NetbarOwner;
                sqlParams1[3].Value = VNetManager;
                sqlParams1[4].Value = ManagerPhone;
                sqlParams1[5].Value = NetbarIP;
                sqlParams1[6].Value = LoginType;
                sqlParams1[7].Value = ParentCreditLimit;
                sqlParams1[8].Value = GLevel;



                // Both statements share myTrans, so nothing is visible to other connections until
                // the caller commits.
                return SqlHelper.ExecuteNonQuery(myTrans, CommandType.Text, strSql, sqlParams1);

            }
            catch (Exception ex)
            {
                AdmExceptionHandling.ExceptionHandling("系统发生异常,请联络系统管理员", ex.Message);
                // Reports and returns -1. The transaction stays open for the caller to roll back.
                return -1;

            }
        }



        /// <summary>
        /// 插入金卡会员详细信息
        /// </summary>
        public int GoldenMemberDetailInsert(System.Data.SqlClient.SqlTransaction myTrans, bool IsFor97)
        {


            // Runs the same two inserts on myTrans as the overload above. The difference is error
            // handling: exceptions are not reported or turned into -1, they reach the caller.
            try
            {

                string strSql =
                    "INSERT INTO [User](UserID, UserName, UserAccount,"
                    + "BroadBandwidthAccount,EncryptedPassword,PasswordReminder, "
                    + "PasswordAnswer,CityId,IdentityCardNumber,IdentityCardType,Gender, "
                    + "ContactAddress,PostalCode,ContactPhone,ContactEmail,NickName,Status, "
                    + "StatusInfo,PaymentAccountID,CreditGrade,CreditLimit,LoginTime, "
                    + "ParentAccountFlag,ParentAccountID,RegistrationDate,RegistrationSource, "
                    + "WriteOffDate,CashBalance,VNetCardStatus,VNetCardBalance,"
                    + "VNetCardExpireTime,VNetCardFrozenTime,ClientType,ClientTypeNotes,PaymentType,UserType, "
                    + "RegistrationOperatorID,AccTariffsuitId) "
                    + "VALUES(@UserId,@UserName,@UserAccount,@BroadBandwidthAccount,@Password,@PasswordReminder,"
                    + "@PasswordAnswer,@CityId,@IdentityCardNumber,@IdentityCardType,@Gender,"
                    + "@ContactAddress,@PostalCode,@ContactPhone,@ContactEmail,@NickName,@UserStatus,"
                    + "@StatusInfo,@PaymentAccountID,@CreditGrade,@CreditLimit,@LoginTime,"
                    + "@ParentAccountFlag,@ParentAccountID,@RegistrationDate,@RegistrationSource,"
                    + "@WriteOffDate,@CashBalance,"
                    + "@VNetCardStatus,@VNetCardBalance,@VNetCardExpireTime,@VNetCardFrozenTime,"
                    + "@ClientType,@ClientTypeNotes,@PaymentType,@UserType,"
                    + "@RegistrationOperatorID,@AccTariffsuitId)";



                SqlParameter[] sqlParams = new SqlParameter[] {
                new SqlParameter("@UserId",UserId),
                new SqlParameter("@UserName",UserName),
                new SqlParameter("@UserAccount",UserAccount),
                new SqlParameter("@BroadBandwidthAccount",BroadBandwidthAccount),
                new SqlParameter("@Password",Password),
                new SqlParameter("@PasswordReminder",PasswordReminder),
                new SqlParameter("@PasswordAnswer",PasswordAnswer),
                new SqlParameter("@CityId",CityId),
                new SqlParameter("@IdentityCardNumber",IdentityCardNumber),
                new SqlParameter("@IdentityCardType",IdentityCardType),
                new SqlParameter("@Gender",Gender),
                new SqlParameter("@ContactAddress",ContactAddress),
                new SqlParameter("@PostalCode",PostalCode),
                new SqlParameter("@ContactPhone",ContactPhone),
                new SqlParameter("@ContactEmail",ContactEmail),
                new SqlParameter("@NickName",NickName),
                new SqlParameter("@UserStatus","00"),
                new SqlParameter("@StatusInfo",StatusInfo),
                new SqlParameter("@PaymentAccountID",PaymentAccountID),
                new SqlParameter("@CreditGrade",CreditGrade),
                new SqlParameter("@CreditLimit",CreditLimit),
                new SqlParameter("@LoginTime",System.DBNull.Value),
                new SqlParameter("@ParentAccountFlag",ParentAccountFlag),
                new SqlParameter("@ParentAccountID",ParentAccountID),
                new SqlParameter("@RegistrationDate",System.DateTime.Now),
                new SqlParameter("@RegistrationSource",RegistrationSource),
                new SqlParameter("@WriteOffDate",System.DBNull.Value),
                new SqlParameter("@CashBalance",CashBalance),

                new SqlParameter("@VNetCardStatus",VNetCardStatus),
                new SqlParameter("@VNetCardBalance",VNetCardBalance),

                new SqlParameter("@VNetCardExpireTime",System.DBNull.Value),
                new SqlParameter("@VNetCardFrozenTime",System.DBNull.Value),

                new SqlParameter("@ClientType",ClientType),
                new SqlParameter("@ClientTypeNotes",ClientTypeNotes),
                new SqlParameter("@PaymentType",PaymentType),
                new SqlParameter("@UserType",UserType),
                new SqlParameter("@RegistrationOperatorID",RegistOperatorId),
                new SqlParameter("@AccTariffsuitId",AccTariffsuitId)
                
            };



                // As in the other overloads, a zero count returns 0 and skips the GoldenMember
                // insert.
                if (SqlHelper.ExecuteNonQuery(myTrans, CommandType.Text, strSql, sqlParams) <= 0)
                    return 0;
                //  用户信息插入成功

                // 将记录插入到[GoldenMember]表中     

                strSql =
                    "INSERT INTO [GoldenMember](UserID, NetbarCode, "
                    + "NetbarOwner, VNetManager,ManagerPhone,NetbarIP,LoginType,ParentCreditLimit,glevel) "

                    + "VALUES(@GMUserId,@NetbarCode,@NetbarOwner,@VNetManager,@ManagerPhone,@NetbarIP,@LoginType,@ParentCreditLimit,@glevel)";



                SqlParameter[] sqlParams1 = new SqlParameter[] {
				new SqlParameter("@GMUserId",SqlDbType.Char,11),
				new SqlParameter("@NetbarCode",SqlDbType.VarChar,50),
				new SqlParameter("@NetbarOwner",SqlDbType.VarChar,50),
				new SqlParameter("@VNetManager",SqlDbType.VarChar,50),
                new SqlParameter("@ManagerPhone",SqlDbType.VarChar,20),
                new SqlParameter("@NetbarIP",SqlDbType.Text),
                new SqlParameter("@LoginType",SqlDbType.Int,4),
                new SqlParameter("@ParentCreditLimit",SqlDbType.Decimal,9),
                new SqlParameter("@glevel",SqlDbType.Char,2)
                };

                sqlParams1[0].Value = UserId;
                sqlParams1[1].Value = NetbarCode;
                sqlParams1[2].Value = NetbarOwner;
                sqlParams1[3].Value = VNetManager;
                sqlParams1[4].Value = ManagerPhone;
                sqlParams1[5].Value = NetbarIP;
                sqlParams1[6].Value = LoginType;
                sqlParams1[7].Value = ParentCreditLimit;
                sqlParams1[8].Value = GLevel;



                // Returns the GoldenMember row count from the transaction.
                return SqlHelper.ExecuteNonQuery(myTrans, CommandType.Text, strSql, sqlParams1);

            }
            catch (Exception ex)
            {

                // Rethrows with "throw ex", which restarts the exception's stack trace at this
                // line. The caller must catch it and roll back myTrans.
                throw ex;

            }
        }

        /// <summary>
        /// 根据UserID删除金卡会员信息
        /// </summary>
        public int GoldenMemberDetailDelete()
        {
            // Deletes the member by UserId: [User] first, then GoldenMember. Each statement uses
            // the connection string, with no shared transaction.
            try
            {
                string strSql =
                    "delete from  [User] where (UserID=@UserId)";

                // One parameter object is used for both DELETE statements, since both filter on
                // the same UserId.
                SqlParameter sqlParam = new SqlParameter("@UserId", SqlDbType.Char, 11);
                sqlParam.Value = UserId;

                // If no [User] row was deleted, returns 0 and does not delete the GoldenMember
                // row.
                if (SqlHelper.ExecuteNonQuery(strDbCon, CommandType.Text, strSql, sqlParam) <= 0)
                    return 0;

                strSql =
                    "delete from  [GoldenMember] where (UserID=@UserId)";


                // Returns the number of GoldenMember rows deleted. This is 0 when a [User] row
                // existed without a GoldenMember row.
                return SqlHelper.ExecuteNonQuery(strDbCon, CommandType.Text, strSql, sqlParam);
            }
            catch (Exception ex)
            {
                // Errors return -1. If the first delete already committed, the [User] row stays
                // deleted.
                AdmExceptionHandling.ExceptionHandling("系统发生异常,请联络系统管理员", ex.Message);
                return -1;
            }
        }


        /// <summary>
        /// 修改金卡会员详细信息
        /// </summary>
        /// <returns>金卡会员信息更新数</returns>
        public int GoldenMemberDetailUpdate()
        {

            // Saves the editable profile fields for UserId to [User], then the netbar fields to
            // GoldenMember, using the connection string.
            try
            {
                // Only these profile columns change. Account, password, status, balances, payment,
                // tariff and dates in [User] are left as stored.
                string strSql = "UPDATE [User] SET " +
                    "UserName=@UserName,PasswordReminder=@PasswordReminder, "
                    + "PasswordAnswer=@PasswordAnswer,CityId=@CityId,IdentityCardNumber=@IdentityCardNumber,IdentityCardType=@IdentityCardType,Gender=@Gender,"
                    + "ContactAddress=@ContactAddress, PostalCode=@PostalCode,ContactPhone=@ContactPhone,ContactEmail=@ContactEmail,"
                    + "NickName=@NickName,ParentAccountFlag=@ParentAccountFlag,ClientType=@ClientType,ClientTypeNotes=@ClientTypeNotes "
                    + "WHERE UserID=@UserID";


                // Typed parameters filled by index below. The array order and the index
                // assignments must stay in step.
                SqlParameter[] sqlParams = new SqlParameter[] {
               new SqlParameter("@UserId",SqlDbType.Char,11),
                new SqlParameter("@UserName",SqlDbType.VarChar,48),
                new SqlParameter("@PasswordReminder",SqlDbType.VarChar,60),
                new SqlParameter("@PasswordAnswer",SqlDbType.VarChar,50),
                new SqlParameter("@CityId",SqlDbType.Char,3),
                new SqlParameter("@IdentityCardNumber",SqlDbType.VarChar,30),
                new SqlParameter("@IdentityCardType",SqlDbType.Char,2),
                new SqlParameter("@Gender",SqlDbType.Char,1),
                new SqlParameter("@ContactAddress",SqlDbType.VarChar,100),
                new SqlParameter("@PostalCode",SqlDbType.VarChar,6),
                new SqlParameter("@ContactPhone",SqlDbType.VarChar,20),
                new SqlParameter("@ContactEmail",SqlDbType.VarChar,50),
                new SqlParameter("@NickName",SqlDbType.VarChar,20),
                new SqlParameter("@ParentAccountFlag",SqlDbType.Char,1),

                new SqlParameter("@ClientType",SqlDbType.Char,4),
                new SqlParameter("@ClientTypeNotes",SqlDbType.VarChar,30)
                
            };

                sqlParams[0].Value = UserId;
                sqlParams[1].Value = UserName;
                sqlParams[2].Value = PasswordReminder;
                sqlParams[3].Value = PasswordAnswer;
                sqlParams[4].Value = CityId;
                sqlParams[5].Value = IdentityCardNumber;
                sqlParams[6].Value = IdentityCardType;
                sqlParams[7].Value = Gender;
                sqlParams[8].Value = ContactAddress;
                sqlParams[9].Value = PostalCode;
                sqlParams[10].Value = ContactPhone;
                sqlParams[11].Value = ContactEmail;
                sqlParams[12].Value = NickName;
                sqlParams[13].Value = ParentAccountFlag;
                sqlParams[14].Value = ClientType;
                sqlParams[15].Value = ClientTypeNotes;
                // If no [User] row matched, returns 0 and leaves GoldenMember unchanged.
                if (SqlHelper.ExecuteNonQuery(strDbCon, CommandType.Text, strSql, sqlParams) <= 0)
                    return 0;



                // Updates every GoldenMember column except the key, from the current properties.
                strSql =
                    "UPDATE [GoldenMember] SET "
                    + "NetbarCode=@NetbarCode, "
                    + "NetbarOwner=@NetbarOwner,VNetManager=@VNetManager,ManagerPhone=@ManagerPhone,NetbarIP=@NetbarIP,LoginType=@LoginType,ParentCreditLimit=@ParentCreditLimit,glevel=@glevel  "
                    + "WHERE UserID=@GMUserID";
                SqlParameter[] sqlParams1 = new SqlParameter[] {
				new SqlParameter("@GMUserId",SqlDbType.Char,11),
				new SqlParameter("@NetbarCode",SqlDbType.VarChar,50),
				new SqlParameter("@NetbarOwner",SqlDbType.VarChar,50),
				new SqlParameter("@VNetManager",SqlDbType.VarChar,50),
                new SqlParameter("@ManagerPhone",SqlDbType.VarChar,20),
                new SqlParameter("@NetbarIP",SqlDbType.Text),
                new SqlParameter("@LoginType",SqlDbType.Int,4),
                new SqlParameter("@ParentCreditLimit",SqlDbType.Decimal,9),
                new SqlParameter("@glevel",SqlDbType.Char,2)
                };
                sqlParams1[0].Value = UserId;
                sqlParams1[1].Value = NetbarCode;
                sqlParams1[2].Value = NetbarOwner;
                sqlParams1[3].Value = VNetManager;
                sqlParams1[4].Value = ManagerPhone;
                sqlParams1[5].Value = NetbarIP;
                sqlParams1[6].Value = LoginType;
                sqlParams1[7].Value = ParentCreditLimit;
                sqlParams1[8].Value = GLevel;

                // Returns the GoldenMember update count. A [User] update that succeeded is not
                // undone if this one affects no rows.
                return SqlHelper.ExecuteNonQuery(strDbCon, CommandType.Text, strSql, sqlParams1);

            }
            catch (Exception ex)
            {
                // An exception returns -1 after being reported. A [User] update that already ran
                // stays committed.
                AdmExceptionHandling.ExceptionHandling("系统发生异常,请联络系统管理员", ex.Message);
                return -1;

            }
        }

        /// <summary>
        /// 修改金卡会员详细信息
        /// </summary>
        /// <returns>金卡会员信息更新数</returns>
        public int GoldenMemberDetailUpdate(System.Data.SqlClient.SqlTransaction myTrans)
        {

            // Same two updates as the overload above, but on myTrans so they commit or roll back
            // together under the caller's control.
            try
            {
                string strSql = "UPDATE [User] SET " +
                    "UserName=@UserName,PasswordReminder=@PasswordReminder, "
                    + "PasswordAnswer=@PasswordAnswer,CityId=@CityId,IdentityCardNumber=@IdentityCardNumber,IdentityCardType=@IdentityCardType,Gender=@Gender,"
                    + "ContactAddress=@ContactAddress, PostalCode=@PostalCode,ContactPhone=@ContactPhone,ContactEmail=@ContactEmail,"
                    + "NickName=@NickName,ParentAccountFlag=@ParentAccountFlag,ClientType=@ClientType,ClientTypeNotes=@ClientTypeNotes "
                    + "WHERE UserID=@UserID";


                SqlParameter[] sqlParams = new SqlParameter[] {
               new SqlParameter("@UserId",SqlDbType.Char,11),
                new SqlParameter("@UserName",SqlDbType.VarChar,48),
                new SqlParameter("@PasswordReminder",SqlDbType.VarChar,60),
                new SqlParameter("@PasswordAnswer",SqlDbType.VarChar,50),
                new SqlParameter("@CityId",SqlDbType.Char,3),
                new SqlParameter("@IdentityCardNumber",SqlDbType.VarChar,30),
                new SqlParameter("@IdentityCardType",SqlDbType.Char,2),
                new SqlParameter("@Gender",SqlDbType.Char,1),
                new SqlParameter("@ContactAddress",SqlDbType.VarChar,100),
                new SqlParameter("@PostalCode",SqlDbType.VarChar,6),
                new SqlParameter("@ContactPhone",SqlDbType.VarChar,20),
                new SqlParameter("@ContactEmail",SqlDbType.VarChar,50),
                new SqlParameter("@NickName",SqlDbType.VarChar,20),
                new SqlParameter("@ParentAccountFlag",SqlDbType.Char,1),

                new SqlParameter("@ClientType",SqlDbType.Char,4),
                new SqlParameter("@ClientTypeNotes",SqlDbType.VarChar,30)
                
            };

                sqlParams[0].Value = UserId;
                sqlParams[1].Value = UserName;
                sqlParams[2].Value = PasswordReminder;
                sqlParams[3].Value = PasswordAnswer;
                sqlParams[4].Value = CityId;
                sqlParams[5].Value = IdentityCardNumber;
                sqlParams[6].Value = IdentityCardType;
                sqlParams[7].Value = Gender;
                sqlParams[8].Value = ContactAddress;
                sqlParams[9].Value = PostalCode;
                sqlParams[10].Value = ContactPhone;
                sqlParams[11].Value = ContactEmail;
                sqlParams[12].Value = NickName;
                sqlParams[13].Value = ParentAccountFlag;
                sqlParams[14].Value = ClientType;
                sqlParams[15].Value = ClientTypeNotes;
                // A zero count returns 0 and skips GoldenMember, leaving the transaction open for
                // the caller.
                if (SqlHelper.ExecuteNonQuery(myTrans, CommandType.Text, strSql, sqlParams) <= 0)
                    return 0;



                strSql =
                    "UPDATE [GoldenMember] SET "
                    + "NetbarCode=@NetbarCode, "
                    + "NetbarOwner=@NetbarOwner,VNetManager=@VNetManager,ManagerPhone=@ManagerPhone,NetbarIP=@NetbarIP,LoginType=@LoginType,ParentCreditLimit=@ParentCreditLimit,glevel=@glevel  "
                    + "WHERE UserID=@GMUserID";
                SqlParameter[] sqlParams1 = new SqlParameter[] {
				new SqlParameter("@GMUserId",SqlDbType.Char,11),
				new SqlParameter("@NetbarCode",SqlDbType.VarChar,50),
				new SqlParameter("@NetbarOwner",SqlDbType.VarChar,50),
				new SqlParameter("@VNetManager",SqlDbType.VarChar,50),
                new SqlParameter("@ManagerPhone",SqlDbType.VarChar,20),
                new SqlParameter("@NetbarIP",SqlDbType.Text),
                new SqlParameter("@LoginType",SqlDbType.Int,4),
                new SqlParameter("@ParentCreditLimit",SqlDbType.Decimal,9),
                new SqlParameter("@glevel",SqlDbType.Char,2)
                
                };
                sqlParams1[0].Value = UserId;
                sqlParams1[1].Value = NetbarCode;
                sqlParams1[2].Value = NetbarOwner;
                sqlParams1[3].Value = VNetManager;
                sqlParams1[4].Value = ManagerPhone;
                sqlParams1[5].Value = NetbarIP;
                sqlParams1[6].Value = LoginType;
                sqlParams1[7].Value = ParentCreditLimit;
                sqlParams1[8].Value = GLevel;


                // Returns the GoldenMember update count from the transaction.
                return SqlHelper.ExecuteNonQuery(myTrans, CommandType.Text, strSql, sqlParams1);

            }
            catch (Exception ex)
            {
                AdmExceptionHandling.ExceptionHandling("系统发生异常,请联络系统管理员", ex.Message);
                // Reports and returns -1. Rolling back myTrans is left to the caller.
                return -1;

            }
        }

        /// <summary>
        /// 根据金卡会员UserID，读取与其关联的子账户信息
        /// </summary>
        /// <returns>子账户信息列表数据集</returns>
        public DataSet ChildInfoQuery()
        {
            // Lists the [User] rows whose ParentAccountID equals this instance's UserId. These are
            // the accounts attached to this member.
            try
            {
                // Joins through WHERE conditions rather than JOIN syntax. A child whose city,
                // identity type or status code has no matching row is therefore left out, as with
                // INNER JOIN.
                string sqlstr
                    = "SELECT UserID, UserName, UserAccount, [User].CityId,CityName,IdentityCardNumber,"
                    + "IdentityCardType,UserIdentifyTypeName, Status,UserStatusName,RegistrationDate "
                    + "FROM [User],CodeCity,UserIdentifyType,CodeUserStatus where "
                    + " CodeCity.CityId=[User].CityId "
                    + "and UserIdentifyType.UserIdentifyTypeId=IdentityCardType "
                    + "and UserStatusId=Status "
                    + "and ParentAccountID = @ParentAccountID";


                // The current UserId is bound as the parent key. An empty UserId matches only rows
                // whose ParentAccountID is blank.
                SqlParameter sqlParam = new SqlParameter("@ParentAccountID", SqlDbType.Char, 11);
                sqlParam.Value = UserId;
                return SqlHelper.ExecuteDataset(strDbCon, CommandType.Text, sqlstr, sqlParam);
            }
            catch (Exception ex)
            {
                AdmExceptionHandling.ExceptionHandling("系统发生异常,请联络系统管理员", ex.Message);
                // On error, reports and returns null. Callers must check for null before reading
                // Tables.
                return null;
            }
        }

        /// <summary>
        /// 判断用户是否是金卡会员
        /// </summary>
        /// <param name="UserId">用户ID</param>
        /// <returns>是否是金卡会员</returns>
        public static bool IsGoldenMember(string UserId)
        {
            // Static, so it reads the connection string itself instead of using an instance field.
            try
            {
                string strSql = "SELECT UserType FROM [User] WHERE UserID=@UserID";
                SqlParameter sqlParam = new SqlParameter("@UserID", SqlDbType.Char, 11);
                sqlParam.Value = UserId;
                string strDbCon = ConfigurationSettings.AppSettings["DBConnectionStr"];
                // Trim removes the padding of a fixed-width Char column. If the user does not
                // exist, ExecuteScalar yields no value, ToString throws, and the catch below leads
                // to false.
                string UserType = SqlHelper.ExecuteScalar(strDbCon, CommandType.Text, strSql, sqlParam).ToString().Trim();
                // Returns true only when the trimmed UserType equals "05". Any other code, a NULL
                // column or an error gives false.
                if (UserType.Equals("05"))
                    return true;
            }
            catch (Exception ex)
            {

                AdmExceptionHandling.ExceptionHandling("系统发生异常,请联络系统管理员", ex.Message);
            }

            return false;
        }

        /// <summary>
        /// 判断用户是否是金卡会员的子账户
        /// </summary>
        /// <param name="UserId">用户ID</param>
        /// <returns>是否是金卡会员的子账户</returns>
        public static bool IsGoldenChildMember(string UserId)
        {

            // Static check on one user's parentaccountid column. It uses its own connection string
            // and does not touch instance state.
            try
            {
                string strSql = "SELECT parentaccountid FROM [User] WHERE UserID=@UserID";
                SqlParameter sqlParam = new SqlParameter("@UserID", SqlDbType.Char, 11);
                sqlParam.Value = UserId;
                string strDbCon = ConfigurationSettings.AppSettings["DBConnectionStr"];


                // A NULL parentaccountid converts to "" through DBNull.ToString, so it counts as
                // having no parent. A missing user makes ToString throw, which also ends in false.
                string GoldenUserId = SqlHelper.ExecuteScalar(strDbCon, CommandType.Text, strSql, sqlParam).ToString().Trim();


                // Any non-blank trimmed value returns true. For example, "   " trims to "" and
                // gives false. Whether that ID belongs to an existing user is not checked.
                if (!GoldenUserId.Equals(""))
                    return true;
            }
            catch (Exception ex)
            {
                AdmExceptionHandling.ExceptionHandling("系统发生异常,请联络系统管理员", ex.Message);


            }
            return false;
        }


        /// <summary>
        /// 修改金卡会员扣费号码
        /// </summary>
        /// <param name="PaymentAccount">扣费号码</param>
        /// <returns>是否修改成功</returns>
        public bool UpdateGoldenMemberPaymentAccount(string PaymentAccount)
        {
            // Changes AccountNumber on the PaymentAccount row that PaymentAccountID points to.
            // Load the member first, because PaymentAccountID is 0 on a fresh instance.
            try
            {
                string strSql = "UPDATE paymentaccount SET AccountNumber=@PaymentAccount WHERE PaymentAccountID=@PaymentAccountID";

                SqlParameter[] sqlParams = new SqlParameter[] {
                                                                  new SqlParameter("@PaymentAccount",SqlDbType.VarChar,20),
                                                                  new SqlParameter("@PaymentAccountID",SqlDbType.Int,4)
                                                              };

                sqlParams[0].Value = PaymentAccount;
                // The key comes from the property, not from an argument. Only the new number is
                // passed in.
                sqlParams[1].Value = PaymentAccountID;



                // Returns true when at least one row changed. It returns false when no row matched
                // or when an exception was reported.
                if (SqlHelper.ExecuteNonQuery(strDbCon, CommandType.Text, strSql, sqlParams) > 0)
                    return true;
            }
            catch (Exception ex)
            {
                AdmExceptionHandling.ExceptionHandling("系统发生异常,请联络系统管理员", ex.Message);
            }
            return false;
        }

        public string InsertUserExtension(SqlTransaction tran, string userid, string useraccount, string PaymentType, string UserType, string CityId, string CreditGrade)
        {
            string errorDesc = "";
            SqlCommand mySqlCommand = new SqlCommand("up_bap_insertuserextension");
            // The command borrows the transaction's connection and is enlisted in the transaction.
            // That connection must already be open.
            mySqlCommand.Connection = tran.Connection;
            mySqlCommand.CommandType = System.Data.CommandType.StoredProcedure;
            mySqlCommand.Transaction = tran;
            mySqlCommand.Parameters.Add("@userid", System.Data.SqlDbType.VarChar, 11);
            mySqlCommand.Parameters["@userid"].Value = userid;
            mySqlCommand.Parameters.Add("@useraccount", System.Data.SqlDbType.VarChar, 65);
            mySqlCommand.Parameters["@useraccount"].Value = useraccount;

            mySqlCommand.Parameters.Add("@PaymentType", System.Data.SqlDbType.VarChar, 2);
            mySqlCommand.Parameters["@PaymentType"].Value = PaymentType;
            mySqlCommand.Parameters.Add("@UserType", System.Data.SqlDbType.VarChar, 2);
            mySqlCommand.Parameters["@UserType"].Value = UserType;
            // Add returns the new parameter, so its Value is set in the same statement. This has
            // the same effect as the separate assignments used for the other parameters.
            mySqlCommand.Parameters.Add("@CityId", System.Data.SqlDbType.VarChar, 3).Value = CityId;
            mySqlCommand.Parameters.Add("@CreditGrade", System.Data.SqlDbType.VarChar, 2);
            mySqlCommand.Parameters["@CreditGrade"].Value = CreditGrade;
            mySqlCommand.Parameters.Add("@ErrorDesc", System.Data.SqlDbType.VarChar, 40);
            // Marked as output so the procedure can write a message of up to 40 characters back to
            // the caller.
            mySqlCommand.Parameters["@ErrorDesc"].Direction = System.Data.ParameterDirection.Output;
            try
            {

                mySqlCommand.ExecuteNonQuery();
            }
            catch (System.Exception ex)
            {
                // Rethrows with "throw ex", which resets the stack trace. No reporting happens
                // here, so the caller sees the exception and owns the rollback.
                throw ex;
            }
            // After execution the output value is DBNull when the procedure left it NULL.
            // DBNull.ToString gives "", so the method then returns an empty string.
            if (mySqlCommand.Parameters["@ErrorDesc"].Value != null)
                errorDesc = mySqlCommand.Parameters["@ErrorDesc"].Value.ToString();
            return errorDesc;
        }



    }
}

/*
 * Records health checks of external account interfaces and reads them back from SQL tables.
 * InterfaceMonitor runs up to four probes in a fixed order. Each probe is switched on by its own
 * appSettings flag and calls a broadband or BBMS lookup through UserRule. It turns the returned
 * code into a description and a 正常 or 异常 state, then writes one NIF_InterfaceTestInfo row through
 * InterfaceDataAcessor. The accessor opens a new connection from the DBConnectionStr setting on
 * every call. Its readers map rows into InterfaceTestInfo and InterfaceInfo objects, joining each
 * test row to its interface description.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Microsoft.ApplicationBlocks.MCSChina.DataAccess;
using System.Data.SqlClient;
using System.Configuration;
using Microsoft.ZJVNET.CommonFunction.ErrorHandling;
using Microsoft.ZJVNET.CommonFunction.Common;
using Microsoft.ZJVNET.Inteface.SubscriptionCenterPI;
using Microsoft.ZJVNET.Inteface.CancelContinueSubscriptionInterface;
using System.Xml.Serialization;
using System.Collections;

namespace Microsoft.ZJVNET.BusinessLogic.Business
{
    /// <summary>
    /// Has only a parameterless constructor and no other members.
    /// </summary>
    public class Interface
    {
        public Interface()
        {
        }
    }

    /// <summary>
    /// Data access for NIF_InterfaceTestInfo and NIF_InterfaceInfo. Each public method creates,
    /// opens and closes its own connection, so an instance holds no open connection between calls
    /// and can be created per use, as Log does.
    /// </summary>
    public class InterfaceDataAcessor
    {
        /// <summary>
        /// Read from appSettings when the instance is built. If the key is missing, the value is
        /// null and every method fails when it opens the connection.
        /// </summary>
        private string connectString = ConfigurationSettings.AppSettings["DBConnectionStr"];

        public InterfaceDataAcessor()
        {
        }

        /// <summary>
        /// Inserts one test row and returns the identity it was given. obj.ID is not in the column
        /// list, so whatever it holds, such as the 0 that Log passes, is ignored.
        /// </summary>
        public long InsertInterfaceTestInfo(InterfaceTestInfo obj)
        {
            SqlConnection cn = new SqlConnection(this.connectString);
            try
            {
                cn.Open();
                // SCOPE_IDENTITY() in the same batch returns the identity produced by this insert,
                // and ExecuteScalar reads it as the first column of the first result row.
                SqlCommand cmd = new SqlCommand("insert into NIF_InterfaceTestInfo( TestTime, InterfaceID, TestInfo, TestRequest, " +
                    "TestResult, Status, Note) " +
                    "values( @TestTime, @InterfaceID, @TestInfo, @TestRequest, @TestResult, @Status, @Note);select SCOPE_IDENTITY()", cn);
                cmd.CommandType = CommandType.Text;

                cmd.Parameters.Add("@TestTime", SqlDbType.DateTime).Value = obj.TestTime;
                cmd.Parameters.Add("@InterfaceID", SqlDbType.Int).Value = obj.InterfaceID;
                // Every string property must be non-null. A null Value is treated as a parameter
                // that was not supplied, not as SQL NULL, which is why Log passes an empty string
                // for the note.
                cmd.Parameters.Add("@TestInfo", SqlDbType.VarChar, 512).Value = obj.TestInfo;
                cmd.Parameters.Add("@TestRequest", SqlDbType.VarChar, 512).Value = obj.TestRequest;
                cmd.Parameters.Add("@TestResult", SqlDbType.VarChar, 512).Value = obj.TestResult;
                cmd.Parameters.Add("@Status", SqlDbType.VarChar, 50).Value = obj.Status;
                cmd.Parameters.Add("@Note", SqlDbType.VarChar, 255).Value = obj.Note;

                // SCOPE_IDENTITY comes back as a decimal. It is turned into text and parsed as a
                // 64-bit id, so an identity such as 42 becomes 42L.
                return Convert.ToInt64(cmd.ExecuteScalar().ToString());
            }
            catch (Exception mye)
            {
                throw mye;
            }
            finally
            {
                // Closes only if Open succeeded, so a failed Open causes no second error here. Any
                // data reader opened on this connection is closed along with it.
                if (cn.State == ConnectionState.Open) cn.Close();
            }
        }

        /// <summary>
        /// Returns the test row with the given ID, joined to its interface description. The inner
        /// join drops test rows whose InterfaceID has no NIF_InterfaceInfo row, so such an ID
        /// throws the same not-found exception as an unknown ID.
        /// </summary>
        public InterfaceTestInfo GetInterfaceTestInfo(long ID)
        {
            SqlConnection cn = new SqlConnection(this.connectString);
            try
            {
                cn.Open();
                SqlCommand cmd = new SqlCommand("SELECT a.ID, a.TestTime, a.InterfaceID, a.TestInfo, a.TestRequest, a.TestResult, a.Status," +
                    "a.Note, b.InterfaceName, b.InterfaceCaption, b.InterfaceNote FROM NIF_InterfaceTestInfo a INNER JOIN NIF_InterfaceInfo b ON a.InterfaceID = b.ID " +
                    "where a.ID=@ID", cn);
                cmd.CommandType = CommandType.Text;

                // BigInt matches the long identity produced by InsertInterfaceTestInfo.
                cmd.Parameters.Add("@ID", SqlDbType.BigInt).Value = ID;

                SqlDataReader dr = cmd.ExecuteReader();
                // Only the first row is mapped. The not-found exception thrown in the else branch
                // passes through the catch below and reaches the caller.
                if (dr.Read()) return this.GetInterfaceTestInfoByReader(dr);
                else throw new Exception("通过指定的编号，没有找到对应的测试记录！");
            }
            catch (Exception mye)
            {
                throw mye;
            }
            finally
            {
                if (cn.State == ConnectionState.Open) cn.Close();
            }
        }

        /// <summary>
        /// Lists the tests run in a one-day window starting at date. A null or empty state means
        /// any status, and InterfaceID 0 means any interface, which gives four query variants with
        /// the same column list.
        /// </summary>
        public IList GetInterfaceTestInfoSeachResult(DateTime date, string state, int InterfaceID)
        {
            SqlConnection cn = new SqlConnection(this.connectString);
            IList obj = new ArrayList();
            try
            {
                cn.Open();
                SqlCommand cmd;
                // Chooses the variant. A non-empty state adds a Status filter, and a non-zero
                // InterfaceID adds an InterfaceID filter.
                if (state == "" || state == null)
                {
                    if (InterfaceID == 0)
                    {
                        cmd = new SqlCommand("SELECT a.ID, a.TestTime, a.InterfaceID, a.TestInfo, a.TestRequest, a.TestResult, a.Status," +
                            "a.Note, b.InterfaceName, b.InterfaceCaption, b.InterfaceNote FROM NIF_InterfaceTestInfo a INNER JOIN NIF_InterfaceInfo b ON a.InterfaceID = b.ID " +
                            "where (a.TestTime between @TestTime and @TestTime1)", cn);
                        cmd.CommandType = CommandType.Text;

                        cmd.Parameters.Add("@TestTime", SqlDbType.DateTime).Value = date;
                        // BETWEEN includes both ends. With a date at midnight, a row stamped
                        // exactly at the next midnight appears in both that day's and the next
                        // day's results. A date that has a time part moves the whole window to
                        // start at that time.
                        cmd.Parameters.Add("@TestTime1", SqlDbType.DateTime).Value = date.AddDays(1);


                    }
                    else
                    {
                        cmd = new SqlCommand("SELECT a.ID, a.TestTime, a.InterfaceID, a.TestInfo, a.TestRequest, a.TestResult, a.Status," +
                                           "a.Note, b.InterfaceName, b.InterfaceCaption, b.InterfaceNote FROM NIF_InterfaceTestInfo a INNER JOIN NIF_InterfaceInfo b ON a.InterfaceID = b.ID " +
                                           "where (a.TestTime between @TestTime and @TestTime1) and a.InterfaceID=@InterfaceID", cn);
                        cmd.CommandType = CommandType.Text;

                        cmd.Parameters.Add("@TestTime", SqlDbType.DateTime).Value = date;
                        cmd.Parameters.Add("@TestTime1", SqlDbType.DateTime).Value = date.AddDays(1);
                        cmd.Parameters.Add("@InterfaceID", SqlDbType.Int).Value = InterfaceID;



                    }
                }
                else
                {
                    if (InterfaceID == 0)
                    {
                        cmd = new SqlCommand("SELECT a.ID, a.TestTime, a.InterfaceID, a.TestInfo, a.TestRequest, a.TestResult, a.Status," +
                                           "a.Note, b.InterfaceName, b.InterfaceCaption, b.InterfaceNote FROM NIF_InterfaceTestInfo a INNER JOIN NIF_InterfaceInfo b ON a.InterfaceID = b.ID " +
                                           "where (a.TestTime between @TestTime and @TestTime1) and a.Status=@Status", cn);
                        cmd.CommandType = CommandType.Text;

                        cmd.Parameters.Add("@TestTime", SqlDbType.DateTime).Value = date;
                        cmd.Parameters.Add("@TestTime1", SqlDbType.DateTime).Value = date.AddDays(1);
                        // The state is compared exactly with the stored Status, which for monitor
                        // rows is STATE_OK or STATE_ERR.
                        cmd.Parameters.Add("@Status", SqlDbType.VarChar, 50).Value = state;

                    }
                    else
                    {
                        cmd = new SqlCommand("SELECT a.ID, a.TestTime, a.InterfaceID, a.TestInfo, a.TestRequest, a.TestResult, a.Status," +
                                         "a.Note, b.InterfaceName, b.InterfaceCaption, b.InterfaceNote FROM NIF_InterfaceTestInfo a INNER JOIN NIF_InterfaceInfo b ON a.InterfaceID = b.ID " +
                                         "where (a.TestTime between @TestTime and @TestTime1) and a.Status=@Status and a.InterfaceID=@InterfaceID", cn);
                        cmd.CommandType = CommandType.Text;

                        cmd.Parameters.Add("@TestTime", SqlDbType.DateTime).Value = date;
                        cmd.Parameters.Add("@TestTime1", SqlDbType.DateTime).Value = date.AddDays(1);
                        cmd.Parameters.Add("@Status", SqlDbType.VarChar, 50).Value = state;
                        cmd.Parameters.Add("@InterfaceID", SqlDbType.Int).Value = InterfaceID;
                    }
                }
                // Rows are mapped in read order. When nothing matches, the list returned is empty,
                // not null.
                SqlDataReader dr = cmd.ExecuteReader();
                while (dr.Read()) obj.Add(GetInterfaceTestInfoByReader(dr));

                return obj;
            }
            catch (Exception mye)
            {
                throw mye;
            }
            finally
            {
                if (cn.State == ConnectionState.Open) cn.Close();
            }
        }

        /// <summary>
        /// Maps the reader's current row. NULL columns become 0, DateTime.MinValue or an empty
        /// string. The direct casts need ID to be bigint and InterfaceID to be int, otherwise an
        /// InvalidCastException is thrown. Of the joined columns only InterfaceName is copied,
        /// because InterfaceTestInfo has no properties for the caption or the note.
        /// </summary>
        private InterfaceTestInfo GetInterfaceTestInfoByReader(SqlDataReader dr)
        {
            InterfaceTestInfo obj = new InterfaceTestInfo();
            obj.ID = Convert.IsDBNull(dr["ID"]) ? 0 : (long)dr["ID"];
            obj.TestTime = Convert.IsDBNull(dr["TestTime"]) ? DateTime.MinValue : (DateTime)dr["TestTime"];
            obj.InterfaceID = Convert.IsDBNull(dr["InterfaceID"]) ? 0 : (int)dr["InterfaceID"];
            obj.TestInfo = Convert.IsDBNull(dr["TestInfo"]) ? string.Empty : (string)dr["TestInfo"];
            obj.TestRequest = Convert.IsDBNull(dr["TestRequest"]) ? string.Empty : (string)dr["TestRequest"];
            obj.TestResult = Convert.IsDBNull(dr["TestResult"]) ? string.Empty : (string)dr["TestResult"];
            obj.Status = Convert.IsDBNull(dr["Status"]) ? string.Empty : (string)dr["Status"];
            obj.Note = Convert.IsDBNull(dr["Note"]) ? string.Empty : (string)dr["Note"];
            obj.InterfaceName = Convert.IsDBNull(dr["InterfaceName"]) ? string.Empty : (string)dr["InterfaceName"];
            return obj;
        }

        /// <summary>
        /// Reads one interface description by ID and throws when no row has that ID.
        /// </summary>
        public InterfaceInfo GetInterfaceInfo(int ID)
        {
            SqlConnection cn = new SqlConnection(this.connectString);
            try
            {
                cn.Open();
                SqlCommand cmd = new SqlCommand("SELECT ID, InterfaceName, InterfaceCaption, InterfaceNote FROM NIF_InterfaceInfo where ID=@ID", cn);
                cmd.CommandType = CommandType.Text;

                cmd.Parameters.Add("@ID", SqlDbType.Int).Value = ID;

                SqlDataReader dr = cmd.ExecuteReader();
                if (dr.Read()) return this.GetInterfaceInfoByReader(dr);
                else throw new Exception("通过指定的编号，没有找到对应的接口描述记录！");
            }
            catch (Exception mye)
            {
                throw mye;
            }
            finally
            {
                if (cn.State == ConnectionState.Open) cn.Close();
            }
        }

        /// <summary>
        /// The cast needs the ID column to be int. NULL text columns become empty strings.
        /// </summary>
        private InterfaceInfo GetInterfaceInfoByReader(SqlDataReader dr)
        {
            InterfaceInfo obj = new InterfaceInfo();
            obj.ID = Convert.IsDBNull(dr["ID"]) ? 0 : (int)dr["ID"];
            obj.InterfaceName = Convert.IsDBNull(dr["InterfaceName"]) ? string.Empty : (string)dr["InterfaceName"];
            obj.InterfaceCaption = Convert.IsDBNull(dr["InterfaceCaption"]) ? string.Empty : (string)dr["InterfaceCaption"];
            obj.InterfaceNote = Convert.IsDBNull(dr["InterfaceNote"]) ? string.Empty : (string)dr["InterfaceNote"];
            return obj;
        }

    }

    /// <summary>
    /// Serializable record of one probe run: the NIF_InterfaceTestInfo columns plus the
    /// InterfaceName taken from the joined description.
    /// </summary>
    [Serializable]
    public class InterfaceTestInfo
    {
        private long _ID;
        private DateTime _TestTime;
        private int _InterfaceID;
        private string _TestInfo;
        private string _TestRequest;
        private string _TestResult;
        private string _Status;
        private string _Note;
        private string _InterfaceName;

        public InterfaceTestInfo()
        {
        }


        /// <summary>
        /// Sets every field except InterfaceName, which only the reader mapping fills.
        /// </summary>
        public InterfaceTestInfo(long id, DateTime testtime, int interfaceid, string testinfo,string testrequest,string testresult, string status,string note)
        {
            this._ID=id;
            this._TestTime = testtime;
            this._InterfaceID = interfaceid;
            this._TestInfo = testinfo;
            this._TestRequest = testrequest;
            this._TestResult = testresult;
            this._Status = status;
            this._Note = note;
        }

        public long ID
        {
            get { return _ID; }
            set { _ID = value; }
        }
        public DateTime TestTime
        {
            get { return _TestTime; }
            set { _TestTime = value; }
        }
        public int InterfaceID
        {
            get { return _InterfaceID; }
            set { _InterfaceID = value; }
        }
        public string TestInfo
        {
            get { return _TestInfo; }
            set { _TestInfo = value; }
        }

        public string TestRequest
        {
            get { return _TestRequest; }
            set { _TestRequest = value; }
        }

        public string TestResult
        {
            get { return _TestResult; }
            set { _TestResult = value; }
        }

        public string Status
        {
            get { return _Status; }
            set { _Status = value; }
        }
        public string Note
        {
            get { return _Note; }
            set { _Note = value; }
        }
        public string InterfaceName
        {
            get { return _InterfaceName; }
            set { _InterfaceName = value; }
        }

    }

    /// <summary>
    /// Serializable record of one NIF_InterfaceInfo row.
    /// </summary>
    [Serializable]
    public class InterfaceInfo
    {
        private int _ID;
        private string _InterfaceName;
        private string _InterfaceCaption;
        private string _InterfaceNote;

        public InterfaceInfo() { }

        public InterfaceInfo(int id, string interfacename, string interfacecaption,string interfacenote)
        {
            this._ID = id;
            this._InterfaceName = interfacename;
            this._InterfaceCaption = interfacecaption;
            this._InterfaceNote = interfacenote;
        }

        public int ID
        {
            get { return _ID; }
            set { _ID = value; }
        }
        public string InterfaceName
        {
            get { return _InterfaceName; }
            set { _InterfaceName = value; }
        }
        public string InterfaceCaption
        {
            get { return _InterfaceCaption; }
            set { _InterfaceCaption = value; }
        }
        public string InterfaceNote
        {
            get { return _InterfaceNote; }
            set { _InterfaceNote = value; }
        }

    }

    /// <summary>
    /// Probes the account systems with one account, password, account type and IP, all given at
    /// construction. Each probe stores its fixed number (1 to 4) as the InterfaceID of its logged
    /// row, and that number links the row to an NIF_InterfaceInfo description.
    /// </summary>
    public class InterfaceMonitor
    {
        /// <summary>
        /// The only two values written to the Status column. A search by state has to pass one of
        /// them to match monitor rows.
        /// </summary>
        private const string STATE_OK = "正常";
        private const string STATE_ERR = "异常";

        private string accountType;
        private string ip;
        private string broadBandAccount;
        private string broadBandAccountPwd;

        public InterfaceMonitor(string IP,string AccountType,string BroadBandAccount,string BroadBandAccountPwd)
        {
            this.ip = IP;
            this.accountType = AccountType;
            this.broadBandAccount = BroadBandAccount;
            this.broadBandAccountPwd = BroadBandAccountPwd;
        }

        /// <summary>
        /// Each probe catches failures of its own remote call. An exception that reaches this catch
        /// therefore comes from reading a flag or inserting a row, and it skips every probe after
        /// the one that failed.
        /// </summary>
        public void Test()
        {
            try
            {
                AuthenticateBroadBandwidthTest();
                AuthenticateAccountBroadBandwidthTest();
                AuthenticateBroadBandByAccontTypeTest();
                VaildIPFromBBSysTest();
            }
            catch(Exception mye)
            {
                LogFile logFile = new LogFile(ConfigurationSettings.AppSettings["LogFilePath"]);
                // ToString() already contains the message and stack trace, so the message appears
                // twice in the log entry.
                logFile.Write(mye.Message + mye.ToString());
            }
        }

        #region 宽带系统接口监控
        private void AuthenticateBroadBandwidthTest()
        {
            // -10 is not one of the listed codes, so a call that throws falls to the default
            // description.
            int result = -10;
            string cityID = "";

            // The probe is enabled only when the setting is TRUE in any letter case. A missing key
            // throws from ToUpper, and the catch in Test handles it.
            if (ConfigurationSettings.AppSettings["AuthenticateBroadBandwidthTest"].ToUpper() == "TRUE")
            {
                try
                {
                    // cityID is filled by the call through out, and the log records whatever the
                    // call leaves in it.
                    result = UserRule.AuthenticateAccountBroadBandwidth(this.broadBandAccount, this.broadBandAccountPwd,out cityID);
                }
                catch
                {
                    result = -10;
                }

                string resultDesc = "";
                // -8 and every other unlisted code, including the -10 set on failure, get the
                // default description.
                switch (result)
                {
                    case 0: resultDesc = "用户认证通过"; break;
                    case -1: resultDesc = "用户不存在"; break;
                    case -2: resultDesc = "用户密码错误"; break;
                    case -3: resultDesc = "正常暂停态"; break;
                    case -4: resultDesc = "欠费暂停态"; break;
                    case -5: resultDesc = "黑户暂停态"; break;
                    case -6: resultDesc = "注销态"; break;
                    case -7: resultDesc = "公共用户态"; break;
                    case -9: resultDesc = "系统异常"; break;
                    default: resultDesc = "监控调用异常"; break;
                }

                // The password is written masked. Only code 0 is logged as OK, so an account that
                // exists but is in a suspended state such as -3 is still logged as an error.
                this.Log(DateTime.Now, 1, "broadBandAccount=" + this.broadBandAccount + ";" +
                    "\nbroadBandAccountPwd=" + "******" + ";",
                    "cityID=" + cityID + ";",
                    "result=" + result.ToString() + resultDesc + ";",
                    result == 0 ? STATE_OK : STATE_ERR, "");

            }
        }

        /// <summary>
        /// Makes the same call with the same arguments and the same code mapping as probe 1. It is
        /// enabled by its own flag and logged as interface 2.
        /// </summary>
        private void AuthenticateAccountBroadBandwidthTest()
        {
            int result = -10;
            string cityID = "";

            if (ConfigurationSettings.AppSettings["AuthenticateAccountBroadBandwidthTest"].ToUpper() == "TRUE")
            {
                try
                {
                    result = UserRule.AuthenticateAccountBroadBandwidth(this.broadBandAccount, this.broadBandAccountPwd, out cityID);
                }
                catch
                {
                    result = -10;
                }

                string resultDesc = "";
                switch (result)
                {
                    case 0: resultDesc = "用户认证通过"; break;
                    case -1: resultDesc = "用户不存在"; break;
                    case -2: resultDesc = "用户密码错误"; break;
                    case -3: resultDesc = "正常暂停态"; break;
                    case -4: resultDesc = "欠费暂停态"; break;
                    case -5: resultDesc = "黑户暂停态"; break;
                    case -6: resultDesc = "注销态"; break;
                    case -7: resultDesc = "公共用户态"; break;
                    case -9: resultDesc = "系统异常"; break;
                    default: resultDesc = "监控调用异常"; break;
                }

                this.Log(DateTime.Now, 2, "broadBandAccount=" + this.broadBandAccount + ";" +
                    "\nbroadBandAccountPwd=" + "******" + ";",
                    "cityID=" + cityID + ";",
                    "result=" + result.ToString() + resultDesc + ";",
                    result == 0 ? STATE_OK : STATE_ERR, "");

            }
        }

        /// <summary>
        /// Looks up the account by account type instead of password. Only 0, -1 and -9 have their
        /// own descriptions, and any other code, including the -10 on failure, gets the default.
        /// </summary>
        private void AuthenticateBroadBandByAccontTypeTest()
        {
            int result = -10;
            string cityid = "";

            if (ConfigurationSettings.AppSettings["AuthenticateBroadBandByAccontTypeTest"].ToUpper() == "TRUE")
            {
                try
                {
                    result = UserRule.AuthenticateBroadBandByAccontType(this.broadBandAccount, this.accountType, out cityid);
                }
                catch
                {
                    result = -10;
                }

                string resultDesc = "";
                switch (result)
                {
                    case 0: resultDesc = "用户数据获取成功"; break;
                    case -1: resultDesc = "用户不存在"; break;
                    case -9: resultDesc = "系统异常"; break;
                    default: resultDesc = "监控调用异常"; break;
                }

                // The request text records the account and the account type. No password is used
                // in this probe.
                this.Log(DateTime.Now, 3, "broadBandAccount=" + this.broadBandAccount + ";" +
                    "\naccountType=" + this.accountType + ";",
                    "cityID=" + cityid + ";",
                    "result=" + result.ToString() + resultDesc + ";",
                    result == 0 ? STATE_OK : STATE_ERR, "");

            }
        }
        #endregion

        #region HHBMS接口监控
        /// <summary>
        /// Resolves the configured IP to an account through the BBMS interface. The profile is
        /// created before the call so that a failed call still leaves an object whose Result can be
        /// set.
        /// </summary>
        private void VaildIPFromBBSysTest()
        {
			Microsoft.ZJVNET.Inteface.BBMSIF.IPAuthProfile ipResult=new Microsoft.ZJVNET.Inteface.BBMSIF.IPAuthProfile();

            if (ConfigurationSettings.AppSettings["VaildIPFromBBSysTest"].ToUpper() == "TRUE")
            {
                try
                {
                    ipResult = UserRule.VaildIPFromBBSys(this.ip);
                }
                catch
                {
                    // 99 is the code this probe treats as a system error, so a throwing call is
                    // logged as 异常.
                    ipResult.Result = "99";
                }

                string resultDesc = "";
                switch (ipResult.Result)
                {
                    case "00": resultDesc = "对应帐号获取成功"; break;
                    case "01": resultDesc = "对应帐号不存在"; break;
                    case "02": resultDesc = "有多个账号使用该IP在线"; break;
                    case "99": resultDesc = "系统异常"; break;
                    default: resultDesc = "监控调用异常"; break;
                }

                // Unlike the other probes, every result except 99 counts as OK: 01 (no account)
                // and 02 (several accounts online on the IP) both show that the interface
                // answered. The returned profile fields go in the TestRequest column and the
                // description in TestResult.
                this.Log(DateTime.Now, 4, "IP=" + this.ip + ";",
                    "IPResult.Account=" + ipResult.Account + ";" + 
                    "\nIPResult.AccountType=" + ipResult.AccountType + ";" + 
                    "\nIPResult.Description=" + ipResult.Description + ";" + 
                    "\nIPResult.Result=" + ipResult.Result + ";",
                    resultDesc,
                    ipResult.Result!="99" ? STATE_OK : STATE_ERR, "");

            }
        }
        #endregion

        /// <summary>
        /// Builds a row with ID 0 and the given values and inserts it through a new accessor,
        /// returning the new identity. An insert failure propagates to Test.
        /// </summary>
        private long Log(DateTime testtime, int interfaceid, string testinfo,string testrequest,string testresult, string status,string note)
        {
            InterfaceTestInfo obj = new InterfaceTestInfo(0, testtime, interfaceid, testinfo,testrequest,testresult, status,note);
            return (new InterfaceDataAcessor()).InsertInterfaceTestInfo(obj);
        }

    }
}

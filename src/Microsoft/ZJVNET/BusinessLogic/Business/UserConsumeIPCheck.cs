/*
 * Loads IP ranges from two stored procedures into static caches the first time the class is used,
 * then answers whether a client address falls inside one of those ranges. Every address goes
 * through IPConvert so each dotted part is three digits wide, and plain string CompareTo can then
 * stand in for numeric order. This includes the stored bounds and the queried IP. IPList maps a
 * city id to a list of [city, floor, ceil] entries and serves VerifyUserConsumeIP, while
 * TelComIPArray holds [floor, ceil] pairs for the one-argument VerifyIPBelongToZJ. The overloads
 * taking an object scan a list the caller supplies instead. The GetUserTypeAndCityID overloads and
 * RegistratorUserConsumeIP call stored procedures for user details and logging, and swallow every
 * error, so callers see only the empty-string and zero defaults.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections;
using System.Configuration;

namespace Microsoft.ZJVNET.BusinessLogic.Business {
    /// <summary>
    /// 用户消费限制IP类。
    /// </summary>
    public class UserConsumeIPCheck {
        /// <summary>
        /// 存放一个Hashtable，此hashtable里装了各个地市的IP列表数据
        /// </summary>
        public static Hashtable IPList;

        /// <summary>
        /// 存放Telcom金翼会员管理系统的IP数据
        /// </summary>
        public static ArrayList TelComIPArray;

        /// <summary>
        /// 数据库连接串
        /// </summary>
        private static string strDbCon;

        /// <summary>
        /// Both caches are filled once, when the type is first touched, and never reloaded while
        /// the process lives. Range changes in the database need a restart to take effect. If a
        /// load fails, that cache stays empty until the process restarts.
        /// </summary>
        static UserConsumeIPCheck() {
            IPList = new Hashtable();
            TelComIPArray = new ArrayList();
            // Every database method in the class opens its own connection from this appSettings
            // value, including the two loaders run just below.
            strDbCon = ConfigurationSettings.AppSettings["DBConnectionStr"];
            IPList.Clear();
            // InitalIPList and InitalTelIPList skip a null result.
            // BBIPScrope and TelcomIP return null on any database error, so a failed load leaves
            // that cache empty.
            InitalIPList();
            TelComIPArray.Clear();
            InitalTelIPList();
        }

        /// <summary>
        /// 获取用户消费限制IP的列表数据
        /// </summary>
        /// <returns></returns>
        public static DataTable BBIPScrope() {
            // Opens a fresh connection, runs the range procedure into a new table and returns it.
            // Any exception, from opening or from the procedure, turns into a null result rather
            // than a throw. The finally block closes the connection after the return value is
            // already set, whichever path is taken.
            SqlConnection strcon = new SqlConnection(strDbCon);
            DataTable dt = new DataTable();
            SqlDataAdapter da = new SqlDataAdapter();
            try {
                strcon.Open();
                SqlCommand cmd = new SqlCommand("up_get_bbipscrope", strcon);
                cmd.CommandType = CommandType.StoredProcedure;
                da.SelectCommand = cmd;
                // Fill leaves an already open connection open, which is why the finally block
                // closes it.
                da.Fill(dt);
                return dt;
            }
            catch (Exception ) {
                return null;
            }
            finally {
                if (strcon.State == ConnectionState.Open) strcon.Close();
            }
        }

        /// <summary>
        /// 取Telcom会员金翼系统的IP地址数据
        /// </summary>
        public static DataTable TelcomIP() {
            // Same open, fill and close pattern as BBIPScrope, reading the other procedure. It
            // likewise returns null instead of throwing on any error.
            SqlConnection strcon = new SqlConnection(strDbCon);
            DataTable dt = new DataTable();
            SqlDataAdapter da = new SqlDataAdapter();
            try {
                strcon.Open();
                SqlCommand cmd = new SqlCommand("up_If_get_TIPAddress", strcon);
                cmd.CommandType = CommandType.StoredProcedure;
                da.SelectCommand = cmd;
                da.Fill(dt);
                return dt;
            }
            catch (Exception ) {
                return null;
            }
            finally {
                if (strcon.State == ConnectionState.Open) strcon.Close();
            }
        }

        /// <summary>
        /// 初始化Telcom的IP地址数据到链表中
        /// </summary>
        public static void InitalTelIPList() {
            // The result may be null when the procedure failed; the list is then left empty.
            DataTable dt = TelcomIP();
            if (dt == null) return;
            string strFloor;
            string strCell;
            ArrayList ar;

            // Each row becomes a two-element list in the order [floor, ceil]. Both
            // VerifyIPBelongToZJ overloads read index 0 as the lower bound and index 1 as the
            // upper, so this order must not change. Rows are appended in table order and
            // duplicates are kept.
            foreach (DataRow dr in dt.Rows) {
                ar = new ArrayList();
                strFloor = IPConvert(dr["thresholdfloor"].ToString().Trim());
                strCell = IPConvert(dr["thresholdceil"].ToString().Trim());
                ar.Add(strFloor);
                ar.Add(strCell);
                TelComIPArray.Add(ar);
            }
        }

        /// <summary>
        /// 初始化IP地址数据到链表中
        /// </summary>
        public static void InitalIPList() {
            // A null table means the procedure failed, and IPList is then left with no keys.
            DataTable dt = BBIPScrope();
            if (dt == null) return;
            string strCityID;
            string strFloor;
            string strCell;
            ArrayList ar;
            ArrayList ar1;
            // Groups the rows by city, and a city may own several ranges.
            foreach (DataRow dr in dt.Rows) {
                ar = new ArrayList();
                // The key is the raw cityid text without Trim, so a lookup in VerifyUserConsumeIP
                // must pass exactly the same string.
                strCityID = dr["cityid"].ToString();
                strFloor = IPConvert(dr["thresholdfloor"].ToString().Trim());
                strCell = IPConvert(dr["thresholdceil"].ToString().Trim());
                // Both branches build the same [city, floor, ceil] entry. They differ only in
                // whether the per-city list already exists.
                if (IPList.ContainsKey(strCityID)) {
                    ar.Add(strCityID);
                    ar.Add(strFloor);
                    ar.Add(strCell);
                    //以cityid为该hashtable的键名，键值为一个ArrayList
                    //由于一个地市可能有多个IP块，为此该链表中将装多个IP阀值范围
                    //每个IP阀值范围包括地市ID、IP块的下止IP和上止IP
                    //当debug时，可查看该hashtable内容
                    ((ArrayList)IPList[strCityID]).Add(ar);
                }
                else {
                    // The first row seen for a city creates its list. Later rows for that city
                    // take the branch above.
                    ar1 = new ArrayList();
                    ar.Add(strCityID);
                    ar.Add(strFloor);
                    ar.Add(strCell);
                    ar1.Add(ar);
                    //以cityid为该hashtable的键名，键值为一个ArrayList
                    //由于一个地市可能有多个IP块，为此该链表中将装多个IP阀值范围
                    //每个IP阀值范围包括地市ID、IP块的下止IP和上止IP
                    //当debug时，可查看该hashtable内容
                    IPList.Add(strCityID, ar1);
                }
            }
        }

        /// <summary>
        /// 输入一个IP数据，将该IP的每一段转换为三位数的IP地址
        /// </summary>
        /// <param name="IPValue">输入的IP地址</param>
        /// <returns></returns>
        public static string IPConvert(string IPValue) {
            string[] ss = null;
            string strIP = IPValue.Trim();
            // The split uses the untrimmed input, and the loop below trims each part instead.
            ss = IPValue.Split('.');
            for (int i = 0; i < ss.Length; i++) ss[i] = ss[i].Trim();
            try {
                if (IPValue.Length < 15) {
                    for (int j = 0; j < ss.Length; j++) {
                        // One-digit parts get two leading zeros and two-digit parts get one. Empty
                        // parts and parts of three or more digits stay as they are.
                        if (ss[j].Length == 1) ss[j] = "00" + ss[j];
                        else if (ss[j].Length == 2) ss[j] = "0" + ss[j];
                    }

                    // Only the first four parts are joined. With fewer than four, ss[3] throws,
                    // the empty catch swallows it, and the trimmed input comes back unpadded.
                    strIP = ss[0] + "." + ss[1] + "." + ss[2] + "." + ss[3];
                }
            }
            catch (Exception ) {
            }
            return strIP;
        }

        /// <summary>
        /// 根据用户IP查询用户所在的地市
        /// </summary>
        /// <param name="UserIP">用户IP</param>
        /// <returns></returns>
        public static bool QueryUserCityByIP(string UserIP, object TelZJCityIPList, out string CityID) {
            // CityID stays empty unless a range matches.
            CityID = "";
            try {
                // The caller passes a list of [city, floor, ceil] entries shaped like one IPList
                // value. A null or wrongly shaped list throws inside the try, and the method
                // reports false.
                ArrayList CityIPList = (ArrayList)TelZJCityIPList;
                var ar = (ArrayList)null;
                var strIP = UserIP;
                // A null or blank IP is replaced by 127.0.0.0. That address matches only if some
                // supplied range covers it.
                if (strIP == null) strIP = "127.0.0.0";
                if (strIP.Trim() == "") strIP = "127.0.0.0";
                strIP = IPConvert(strIP);

                // Ranges are scanned in list order and the first match wins. Both bounds are
                // inclusive.
                for (int i = 0; i < CityIPList.Count; i++) {
                    ar = (ArrayList)CityIPList[i];
                    // Index 1 is the floor and index 2 the ceiling, because index 0 holds the city
                    // id returned through CityID.
                    if (strIP.CompareTo(ar[1].ToString()) >= 0 &&
                         ar[2].ToString().CompareTo(strIP) >= 0) {
                        CityID = ar[0].ToString();
                        return true;
                    }
                }
                return false;
            }
            catch {
                return false;
            }

        }

        /// <summary>
        /// 验证某用户所在的地市是否是ZJ地市
        /// </summary>
        /// <returns></returns>
        public static bool VerifyIPBelongToZJ(string UserIP) {
            // Checks the cached TelComIPArray. Unlike the overload below, it has no try/catch, so
            // any exception from the comparison reaches the caller.
            ArrayList ar;
            var strIP = UserIP;
            if (strIP == null) strIP = "127.0.0.0";
            if (strIP.Trim() == "") strIP = "127.0.0.0";
            strIP = IPConvert(strIP);
            // An empty cache, for example after a failed load, makes every address return false.
            for (int i = 0; i < TelComIPArray.Count; i++) {
                ar = (ArrayList)TelComIPArray[i];
                if (strIP.CompareTo(ar[0].ToString()) >= 0 &&
                     ar[1].ToString().CompareTo(strIP) >= 0) {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 验证某用户所在的地市是否是ZJ地市
        /// </summary>
        /// <returns></returns>
        public static bool VerifyIPBelongToZJ(string UserIP, object TelIPList) {
            // Same test as the cached overload, but over a caller-supplied list of [floor, ceil]
            // pairs, with any error reported as false.
            try {
                ArrayList ZJIPList = (ArrayList)TelIPList;
                var ar = (ArrayList)null;
                var strIP = UserIP;
                if (strIP == null) strIP = "127.0.0.0";
                if (strIP.Trim() == "") strIP = "127.0.0.0";
                strIP = IPConvert(strIP);

                for (int i = 0; i < ZJIPList.Count; i++) {
                    ar = (ArrayList)ZJIPList[i];
                    if (strIP.CompareTo(ar[0].ToString()) >= 0 &&
                         ar[1].ToString().CompareTo(strIP) >= 0) {
                        return true;
                    }
                }
                return false;
            }
            catch {
                return false;
            }

        }

        /// <summary>
        /// 是否是该用户所在地市的内部IP地址
        /// </summary>
        public static bool VerifyUserConsumeIP(string CityID, string UserConsumeIPValue) {
            string UserConsumeIP = UserConsumeIPValue;
            if (UserConsumeIP == null) UserConsumeIP = "127.0.0.0";
            if (UserConsumeIP.Trim() == "") UserConsumeIP = "127.0.0.0";
            UserConsumeIP = IPConvert(UserConsumeIP);
            // If CityID is not a key of IPList, this yields null, and the method returns false.
            ArrayList ar = (ArrayList)IPList[CityID];
            if (ar == null) return false;
            ArrayList ar1;
            for (int i = 0; i < ar.Count; i++) {
                ar1 = (ArrayList)ar[i];
                // Indexes 1 and 2 are the bounds, because InitalIPList puts the city id at index
                // 0. Both bounds are inclusive, and the first match returns true.
                if (UserConsumeIP.CompareTo(ar1[1].ToString()) >= 0 &&
                     ar1[2].ToString().CompareTo(UserConsumeIP) >= 0) {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 根据UserID获取用户所在的地市
        /// </summary>
        /// <param name="UserID">输入的用户ID</param>
        public static void GetUserTypeAndCityID(string UserID, out string UserType, out string CityID, out string UserConsumeType) {
            // The outputs start as empty strings, so a failed call leaves them empty rather than
            // unassigned.
            UserType = "";
            CityID = "";
            UserConsumeType = "";
            SqlConnection strcon = new SqlConnection(strDbCon);
            try {
                strcon.Open();
                SqlCommand cmd = new SqlCommand("up_get_bbuserinfo", strcon); //新用户表
                cmd.CommandType = CommandType.StoredProcedure;
                // The sizes here must match the procedure's declared parameters, and an output
                // value longer than its size comes back cut.
                SqlParameter parameter1 = cmd.Parameters.Add("@userid", SqlDbType.VarChar, 11);
                parameter1.Value = UserID;
                SqlParameter parameter2 = cmd.Parameters.Add("@cityid", SqlDbType.VarChar, 3);
                parameter2.Direction = ParameterDirection.Output;
                SqlParameter parameter3 = cmd.Parameters.Add("@usertype", SqlDbType.VarChar, 2);
                parameter3.Direction = ParameterDirection.Output;
                SqlParameter parameter4 = cmd.Parameters.Add("@UserConsumeType", SqlDbType.VarChar, 1);
                parameter4.Direction = ParameterDirection.Output;
                // The procedure sets the output parameters, and the lines below read them back.
                cmd.ExecuteNonQuery();
                // A NULL output is DBNull, whose ToString gives an empty string. A missing city
                // therefore looks the same as a failed call.
                CityID = cmd.Parameters["@cityid"].Value.ToString();
                UserType = cmd.Parameters["@usertype"].Value.ToString();
                UserConsumeType = cmd.Parameters["@UserConsumeType"].Value.ToString();
            }
            catch (Exception ) {
            }
            finally {
                if (strcon.State == ConnectionState.Open) strcon.Close();
            }
        }

        /// <summary>
        /// 根据UserID获取用户所在的地市
        /// </summary>
        /// <param name="UserID">输入的用户ID</param>
        public static void GetUserTypeAndCityID(
            string UserID, out string UserType, out string CityID, out string UserConsumeType, out int CashBalance,
            out int CardBalance, out int StarSkyBalance, out int RefundBalance, out int LockedFee) {
            // Same pattern as the four-output overload, using a different procedure that also
            // returns five integer balances. They all default to zero.
            UserType = "";
            CityID = "";
            UserConsumeType = "";
            CashBalance = CardBalance = StarSkyBalance = RefundBalance = LockedFee = 0;
            SqlConnection strcon = new SqlConnection(strDbCon);
            try {
                strcon.Open();
                SqlCommand cmd = new SqlCommand("up_get_userinfo", strcon); //老用户表
                cmd.CommandType = CommandType.StoredProcedure;
                //传入参数
                SqlParameter parameter1 = cmd.Parameters.Add("@userid", SqlDbType.VarChar, 11);
                parameter1.Value = UserID;
                //返回参数
                SqlParameter parameter2 = cmd.Parameters.Add("@cityid", SqlDbType.VarChar, 3);
                parameter2.Direction = ParameterDirection.Output;
                SqlParameter parameter3 = cmd.Parameters.Add("@usertype", SqlDbType.VarChar, 2);
                parameter3.Direction = ParameterDirection.Output;
                SqlParameter parameter4 = cmd.Parameters.Add("@UserConsumeType", SqlDbType.VarChar, 1);
                parameter4.Direction = ParameterDirection.Output;
                SqlParameter parameter5 = cmd.Parameters.Add("@CashBalance", SqlDbType.Int, 4);
                parameter5.Direction = ParameterDirection.Output;
                SqlParameter parameter6 = cmd.Parameters.Add("@CardBalance", SqlDbType.Int, 4);
                parameter6.Direction = ParameterDirection.Output;
                SqlParameter parameter7 = cmd.Parameters.Add("@StarSkyBalance", SqlDbType.Int, 4);
                parameter7.Direction = ParameterDirection.Output;
                SqlParameter parameter8 = cmd.Parameters.Add("@RefundBalance", SqlDbType.Int, 4);
                parameter8.Direction = ParameterDirection.Output;
                SqlParameter parameter9 = cmd.Parameters.Add("@LockedFee", SqlDbType.Int, 4);
                parameter9.Direction = ParameterDirection.Output;
                cmd.ExecuteNonQuery();
                //返回用户所在地市ID:cityid
                CityID = cmd.Parameters["@cityid"].Value.ToString();
                //返回用户类型：usertype 00：电信一般用户 02:电信金翼会员 03：联通
                UserType = cmd.Parameters["@usertype"].Value.ToString();
                //返回用户消费限制类型：UserConsumeType 0：不作限制 1：IP限制 2：密码限制 3：IP+密码限制
                UserConsumeType = cmd.Parameters["@UserConsumeType"].Value.ToString();
                // Convert.ToInt32 throws on a DBNull value. The catch then keeps the strings
                // already read, and this balance and the ones after it stay zero.
                CashBalance = Convert.ToInt32(cmd.Parameters["@CashBalance"].Value);
                CardBalance = Convert.ToInt32(cmd.Parameters["@CardBalance"].Value);
                StarSkyBalance = Convert.ToInt32(cmd.Parameters["@StarSkyBalance"].Value);
                RefundBalance = Convert.ToInt32(cmd.Parameters["@RefundBalance"].Value);
                LockedFee = Convert.ToInt32(cmd.Parameters["@LockedFee"].Value);
            }
            catch (Exception ) {
            }
            finally {
                if (strcon.State == ConnectionState.Open) strcon.Close();
            }
        }

        /// <summary>
        /// Here PaymentType comes before UserConsumeType in the argument list, whereas the
        /// ten-output overload puts PaymentType last. Callers must match the order of the overload
        /// they call.
        /// </summary>
        public static void GetUserTypeAndCityID(string UserID, out string UserType, out string CityID, out string PaymentType, out string UserConsumeType) {
            UserType = "";
            CityID = "";
            UserConsumeType = "";
            PaymentType = "";
            SqlConnection strcon = new SqlConnection(strDbCon);
            try {
                strcon.Open();
                //取UserID用户的类型和所在的地市
                SqlCommand cmd = new SqlCommand("up_get_bbuserinfoext", strcon);
                cmd.CommandType = CommandType.StoredProcedure;
                //传入参数
                SqlParameter parameter1 = cmd.Parameters.Add("@userid", SqlDbType.VarChar, 11);
                parameter1.Value = UserID;
                //返回参数
                SqlParameter parameter2 = cmd.Parameters.Add("@cityid", SqlDbType.VarChar, 3);
                parameter2.Direction = ParameterDirection.Output;
                SqlParameter parameter3 = cmd.Parameters.Add("@usertype", SqlDbType.VarChar, 2);
                parameter3.Direction = ParameterDirection.Output;
                SqlParameter parameter4 = cmd.Parameters.Add("@paymenttype", SqlDbType.VarChar, 2);
                parameter4.Direction = ParameterDirection.Output;
                SqlParameter parameter5 = cmd.Parameters.Add("@UserConsumeType", SqlDbType.VarChar, 1);
                parameter5.Direction = ParameterDirection.Output;
                cmd.ExecuteNonQuery();
                //返回用户所在地市ID:cityid
                CityID = cmd.Parameters["@cityid"].Value.ToString();
                //返回用户类型：usertype 00：电信一般用户 02:电信金翼会员 03：联通
                UserType = cmd.Parameters["@usertype"].Value.ToString();
                //返回用户的支付类型
                PaymentType = cmd.Parameters["@paymenttype"].Value.ToString();
                //返回用户消费限制类型：UserConsumeType 0：不作限制 1：IP限制 2：密码限制 3：IP+密码限制
                UserConsumeType = cmd.Parameters["@UserConsumeType"].Value.ToString();
            }
            catch (Exception ) {
            }
            finally {
                if (strcon.State == ConnectionState.Open) strcon.Close();
            }
        }


        /// <summary>
        /// Combines the balances and the payment type from one procedure.
        /// </summary>
        public static void GetUserTypeAndCityID(
            string UserID, out string UserType, out string CityID, out string UserConsumeType, out int CashBalance,
            out int CardBalance, out int StarSkyBalance, out int RefundBalance, out int LockedFee, out string PaymentType) {
            UserType = "";
            CityID = "";
            UserConsumeType = "";
            CashBalance = CardBalance = StarSkyBalance = RefundBalance = LockedFee = 0;
            PaymentType = "";
            SqlConnection strcon = new SqlConnection(strDbCon);
            try {
                strcon.Open();
                //取UserID用户的类型和所在的地市
                SqlCommand cmd = new SqlCommand("up_get_userinfoex", strcon);
                cmd.CommandType = CommandType.StoredProcedure;
                //传入参数
                SqlParameter parameter1 = cmd.Parameters.Add("@userid", SqlDbType.VarChar, 11);
                parameter1.Value = UserID;
                //返回参数
                SqlParameter parameter2 = cmd.Parameters.Add("@cityid", SqlDbType.VarChar, 3);
                parameter2.Direction = ParameterDirection.Output;
                SqlParameter parameter3 = cmd.Parameters.Add("@usertype", SqlDbType.VarChar, 2);
                parameter3.Direction = ParameterDirection.Output;
                SqlParameter parameter4 = cmd.Parameters.Add("@UserConsumeType", SqlDbType.VarChar, 1);
                parameter4.Direction = ParameterDirection.Output;
                SqlParameter parameter5 = cmd.Parameters.Add("@CashBalance", SqlDbType.Int, 4);
                parameter5.Direction = ParameterDirection.Output;
                SqlParameter parameter6 = cmd.Parameters.Add("@CardBalance", SqlDbType.Int, 4);
                parameter6.Direction = ParameterDirection.Output;
                SqlParameter parameter7 = cmd.Parameters.Add("@StarSkyBalance", SqlDbType.Int, 4);
                parameter7.Direction = ParameterDirection.Output;
                SqlParameter parameter8 = cmd.Parameters.Add("@RefundBalance", SqlDbType.Int, 4);
                parameter8.Direction = ParameterDirection.Output;
                SqlParameter parameter9 = cmd.Parameters.Add("@LockedFee", SqlDbType.Int, 4);
                parameter9.Direction = ParameterDirection.Output;
                SqlParameter parameter10 = cmd.Parameters.Add("@PaymentType", SqlDbType.VarChar, 2);
                parameter10.Direction = ParameterDirection.Output;
                // Outputs are read in order below. If a balance conversion throws, PaymentType is
                // never reached and stays empty even when the procedure returned it.
                cmd.ExecuteNonQuery();
                //返回用户所在地市ID:cityid
                CityID = cmd.Parameters["@cityid"].Value.ToString();
                //返回用户类型：usertype 00：电信一般用户 02:电信金翼会员 03：联通
                UserType = cmd.Parameters["@usertype"].Value.ToString();
                //返回用户消费限制类型：UserConsumeType 0：不作限制 1：IP限制 2：密码限制 3：IP+密码限制
                UserConsumeType = cmd.Parameters["@UserConsumeType"].Value.ToString();
                CashBalance = Convert.ToInt32(cmd.Parameters["@CashBalance"].Value);
                CardBalance = Convert.ToInt32(cmd.Parameters["@CardBalance"].Value);
                StarSkyBalance = Convert.ToInt32(cmd.Parameters["@StarSkyBalance"].Value);
                RefundBalance = Convert.ToInt32(cmd.Parameters["@RefundBalance"].Value);
                LockedFee = Convert.ToInt32(cmd.Parameters["@LockedFee"].Value);
                //返回用户的支付类型
                PaymentType = cmd.Parameters["@PaymentType"].Value.ToString();
            }
            catch (Exception ) {
            }
            finally {
                if (strcon.State == ConnectionState.Open) strcon.Close();
            }
        }


        /// <summary>
        /// Records one address against a user and transaction through an insert procedure. Every
        /// argument is passed as a string, and errors are swallowed, so the caller cannot tell
        /// whether the row was written.
        /// </summary>
        public static void RegistratorUserConsumeIP(string UserID, string TransactionID, string TimeStamp, string IPAddress) {
            SqlConnection strcon = new SqlConnection(strDbCon);
            try {
                strcon.Open();
                SqlCommand cmd = new SqlCommand("up_insert_UserConsumeIP", strcon);
                cmd.CommandType = CommandType.StoredProcedure;
                //传入参数
                SqlParameter parameter1 = cmd.Parameters.Add("@userid", SqlDbType.VarChar, 11);
                parameter1.Value = UserID;
                SqlParameter parameter2 = cmd.Parameters.Add("@transactionid", SqlDbType.VarChar, 36);
                parameter2.Value = TransactionID;
                SqlParameter parameter3 = cmd.Parameters.Add("@timestamp", SqlDbType.VarChar, 19);
                parameter3.Value = TimeStamp;
                SqlParameter parameter4 = cmd.Parameters.Add("@ipaddress", SqlDbType.VarChar, 16);
                parameter4.Value = IPAddress;
                cmd.ExecuteNonQuery();
            }
            catch (Exception ) {
            }
            finally {
                if (strcon.State == ConnectionState.Open) strcon.Close();
            }
        }

    }
}

/*
 * Adapts the BBMS IP-to-account lookup, UserRule.VaildIPFromBBSys, for two callers. UserInfoByHP
 * copies the returned profile into an HPIPAuthResult and lets any exception propagate. AuthIP
 * translates the profile's result code into a numeric code and a message and returns true only on
 * success. It catches every exception and reports it as -19999 with a busy message instead.
 */
using System;
using Microsoft.ApplicationBlocks.MCSChina.DataAccess;
using System.Net;
using Microsoft.ZJVNET.CommonFunction.Common;
using Microsoft.ZJVNET.CommonFunction.ErrorHandling;
using Microsoft.ZJVNET.Inteface.SubscriptionCenterPI;
using System.Data.SqlClient;
using Microsoft.ZJVNET.Inteface.CancelContinueSubscriptionInterface;
using System.Xml.Serialization;

using System.Net.Security;

namespace Microsoft.ZJVNET.BusinessLogic.Business
{
    public class OneAllPass
    {
        
        public OneAllPass()
        {
        }

        #region IPTV对HP接口

        /// <summary>
        /// HP获取IPTV宽带帐号
        /// </summary>
        /// <param name="IPAddress">IP地址</param>
        /// <param name="TimeStamp">时间戳</param>
        /// <returns></returns>
        public HPIPAuthResult UserInfoByHP(string IPAddress, string TimeStamp)
        {

            // The values the constructor presets for Result, AccountType, Account and AccountName
            // are all replaced by the profile's values. The other fields stay null.
            HPIPAuthResult result = new HPIPAuthResult();
            Microsoft.ZJVNET.Inteface.BBMSIF.IPAuthProfile profile = UserRule.VaildIPFromBBSys(IPAddress);
            result.Result = profile.Result;
            result.AccountType = profile.AccountType;
            // Account and AccountName both receive the profile's account.
            result.Account = result.AccountName = profile.Account;
            return result;
        }
        

        #endregion

        #region IPTV业务方法

        /// <summary>
        /// 通过IP认证用户
        /// </summary>
        public bool AuthIP(string IP, out int Result, out string AccountType, out string Account, out string ErrMsg )
        {
            AccountType = "";
            Account = "";
            ErrMsg = "";
            // The out values are preset here; only the catch and the code below change them.
            Result = -19999;

            try
            {

                Microsoft.ZJVNET.Inteface.BBMSIF.IPAuthProfile profile = new Microsoft.ZJVNET.Inteface.BBMSIF.IPAuthProfile();
                profile = UserRule.VaildIPFromBBSys(IP);

                // 00 gives Result 0 and true. 01 gives -20504 and 03 gives -20505. 02 or any other
                // code gives -20501 with a generic failure message, so an IP shared by several
                // online accounts is treated as a failed login.
                switch (profile.Result)
                {
                    case "00": Result = 0; profile.Description = "成功"; break;
                    case "01": Result = -20504; profile.Description = "用户帐号不存在"; break;
                    case "03": Result = -20505; profile.Description = "此类用户不能使用IP地址认证功能"; break;
                    default: Result = -20501; profile.Description = "用户认证失败"; break;
                }
   
                // ErrMsg takes the description set in the switch above, not the one the BBMS
                // system returned.
                AccountType = profile.AccountType;
                Account=profile.Account;
                ErrMsg=profile.Description;
                


                if (Result == 0) return true;
                return false;
            }

            catch (Exception)
            {
                Result = -19999;
                ErrMsg = "系统忙，请稍后再试";
                return false;
            }
            
        }

        #endregion
    }

    /// <summary>
    /// HP-IP获取宽带通行证帐号类
    /// </summary>
    public class HPIPAuthResult
    {

        /// <summary>
        /// Of these fields, only Result, AccountType, Account and AccountName are assigned in the
        /// code shown.
        /// </summary>
        public string Result;
        public string AccountType;
        public string Account;
        public string UserNode;
        public string IDCardNumber;
        public string IdcardType;
        public string AccountName;
        public string ISBind;
        public string BindType;

        /// <summary>
        /// Presets fixed account values. UserInfoByHP overwrites all four with the lookup result.
        /// </summary>
        public HPIPAuthResult()
        {
            Result="00";
            Account = "hptest135";
            AccountName = "hptest135";
            AccountType="02";
        }
    }
}

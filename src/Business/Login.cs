/*
 * Checks an administrator's name and password by packing them into an AdmInfo and asking the Adm
 * data class to validate it.
 */
using Data;
using DataAccess;
namespace Business
{
    public class Login
    {
        /// <summary>
        /// 登录权限的验证
        /// </summary>
        /// <param name="userName">用户名</param>
        /// <param name="userPassword">密码</param>
        /// <returns>成功为>true,失败为false</returns>
        public static bool LoginValidate(string userName, string userPassword)
        {
            AdmInfo ba = new AdmInfo();
            ba.AdmName = userName;
            ba.AdmPassword = userPassword;
            Adm da = new Adm();
            int i = (int)da.LoginValidate(ba);
            // Only a result of exactly 1 counts as success; 0, 2 or any other value returns false.
            if (i == 1)
            {
              return true ;
            }
            else
            {
              return  false ;
            }
        }
    }
}

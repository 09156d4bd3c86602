/*
 * Wraps the Adm data-access class for administrator accounts. Most methods fill a new AdmInfo with
 * their arguments, create a fresh Adm, call one of its methods and turn the result into a bool, an
 * object array or a DataSet. Integer results of exactly 1 mean success. AdmAdd relies on GetAdmId
 * for the new record's key. GetAdmInfo passes its AdmInfo by ref so the lookup's values come back
 * through it.
 */
using System;
using System.Collections .Generic ;
using Data;
using DataAccess ;
namespace Business 
{
    public class SetAdm
    {
        /// <summary>
        /// 设置管理员权限，修改密码
        /// </summary>
        /// <param name="userName">要修改的用户名</param>
        /// <param name="newPassword">新的密码</param>
        /// <returns>成功true,失败false</returns>
        public bool AdmPasswordUpdata(string userName, string newPassword)
        {
            AdmInfo ba = new AdmInfo();
            ba.AdmName = userName;
            ba.AdmPassword = newPassword;
            Adm da = new Adm();
            // Any result other than exactly 1 from PasswordUpdata, including 0 or a larger count,
            // gives false.
            int i = da.PasswordUpdata(ba);
            if (i == 1)
                return true;
            else
                return false;
        }

        /// <summary>
        /// 用户名检查。
        /// </summary>
        /// <param name="userName">需要检查的用户名。</param>
        /// <returns>如果存在返回true，否则返回false。</returns>
        public bool AdmJiancha(string userName)
        {
            AdmInfo ba = new AdmInfo();
            ba.AdmName = userName;
            Adm da = new Adm();
            // A result of 1 means the name was found; any other value is treated as not existing.
            int i = (int)da.UserNameJiancha(ba);
            if (i == 1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// 添加用户
        /// </summary>
        /// <param name="userName">用户名</param>
        /// <param name="userPassword">密码</param>
        /// <param name="userWorke">职称</param>
        /// <param name="userPhone">电话</param>
        /// <returns></returns>
        public bool AdmAdd(string userName, string userPassword,string userWorke ,string userPhone)
        {
            AdmInfo ba = new AdmInfo();
            // The ID is fetched through GetAdmId, which uses its own Adm instance, before this
            // method's insert call.
            ba.AdmId = this.GetAdmId();
            ba.AdmName = userName;
            ba.AdmPassword = userPassword;
            ba.AdmWorke = userWorke;
            ba.admPhone = userPhone;
            // The creation time comes from the local clock here, not from the caller.
            ba.admDate = DateTime.Now;
            Adm da = new Adm();
            int i = da.Insert(ba);
            if (i == 1)
            {
                return true;
            }
            else
            {
                return false;
            }
   
        }
        /// <summary>
        /// 给用户添加时生成ID。
        /// </summary>
        /// <returns>返回生成的ID。</returns>
        public int GetAdmId()
        {
            Adm da = new Adm();
            return da.GetId();
        }
        /// <summary>
        /// 得到用户的姓名。
        /// </summary>
        /// <returns>返回用户名称的object。</returns>
        public object[] GetAdmName()
        {
            Adm da = new Adm();
            System.Data.DataSet ds = da.GetName();
            // The array is sized from the row count of the table named admInfo in the returned
            // DataSet, so an empty table gives an empty array.
            object[] obj = new object[ds.Tables["admInfo"].Rows.Count];
            for (int i = 0; i < obj.Length; i++)
            {
                // Each element holds the raw admName column value as an object; three rows yield
                // three names in row order.
                obj[i] = ds.Tables["admInfo"].Rows[i]["admName"];
            }
            return obj;
        }
        /// <summary>
        /// 根据用户姓名得到用户详细信息。
        /// </summary>
        /// <param name="admName">要查询的管理员姓名。</param>
        /// <param name="admWorke">返回管理员的职称。</param>
        /// <param name="admPhone">返回管理员的电话。</param>
        /// <returns>成功返回true，失败则返回false。</returns>
        public bool GetAdmInfo(string admName,ref string admWorke ,ref string admPhone)
        {
            AdmInfo ba = new AdmInfo();
            ba.AdmName = admName;
            Adm da = new Adm();
            // ba is passed by ref so the data layer can fill in AdmWorke and admPhone; the bool
            // reports whether that lookup succeeded.
            bool bl= da.GetAdmInfo(ref ba);
            if (bl)
            {
                // The ref outputs are written only on success; on failure the caller's strings
                // keep their prior values.
                admWorke = ba.AdmWorke;
                admPhone = ba.admPhone;
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Returns the data layer's DataSet as is, with no success check, unlike GetAdmInfo.
        /// </summary>
        public System.Data .DataSet GetAdmInfoDs(string admName)
        {
            AdmInfo ba = new AdmInfo();
            ba.AdmName = admName;
            Adm da = new Adm();
            return da.GetAdmInfoDs(ba);
        }
    }
}

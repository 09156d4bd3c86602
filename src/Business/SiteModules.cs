/*
 * Data-access layer of a website covering single pages and their groups, site settings, members
 * and member groups, a digit captcha image, a poll and a log. Every method builds a SQL string by
 * concatenation, passing free text through SqlSafe.Text and ID or number lists through
 * SqlSafe.Numbers, then runs it on a DBC instance. Write methods report 1 on success, 0 when DBC
 * throws, and 2 when a name check first finds a duplicate. Login state and the captcha answer are
 * kept in the ASP.NET session, so those members need a current HttpContext.
 */
using System;
using System.Linq;
using System.Text;
using System.Data;
using System.Web;
using System.Drawing;
using System.IO;
using System.Drawing.Imaging;
using System.Security.Cryptography;

using System.Web.UI;

using DB_Class;

namespace Business
{
    #region SQL 文本处理

    /// <summary>
    /// Rewrites caller text before it is spliced into SQL. Both methods return null for null, and
    /// string concatenation then renders that null as nothing.
    /// </summary>
    internal static class SqlSafe
    {
        /// <summary>
        /// Doubles every single quote, so O'Neil becomes O''Neil and the value stays inside its
        /// quoted literal.
        /// </summary>
        public static string Text(string value)
        {
            if (value == null) return null;
            return value.Replace("'", "''");
        }

        /// <summary>
        /// Keeps only digits, comma, hyphen, dot and space, for ID lists like "3,5,8" that are
        /// placed inside in(...). For example, "1,2--3a" becomes "1,2-3": the second hyphen is
        /// dropped and the a is discarded.
        /// </summary>
        public static string Numbers(string value)
        {
            if (value == null) return null;
            StringBuilder sb = new StringBuilder();
            foreach (char ch in value)
            {
                // Compares with the last character kept, not the last character read, so "-x-"
                // also yields a single hyphen.
                if (ch == '-' && sb.Length > 0 && sb[sb.Length - 1] == '-')
                    continue;
                if ((ch >= '0' && ch <= '9') || ch == ',' || ch == '-' || ch == '.' || ch == ' ')
                    sb.Append(ch);
            }
            return sb.ToString();
        }
    }

    #endregion

    #region 单页

    /// <summary>
    /// Content pages in the SinglePage table, each linked to a SingleGroup row through its
    /// SingleGroup column; every method uses the one DBC field.
    /// </summary>
    public class SinglePage
    {
        DB_Class.DBC DB = new DBC();
        public SinglePage()
        {   }

        public int UpdateSingleInfo(string SingleContent, int ID) {
		    // SingleContent is quoted and escaped, while ID is an int and goes into the statement
		    // as plain digits.
		    string Sql = "update SinglePage set SingleContent = '" + SqlSafe.Text(SingleContent) + "' where id = " + ID;
		    try
		    {
			    DB.ExecuteSql(Sql);
			    return 1;
		    }
		    catch
		    {
			    return 0;
		    }
	    }

        public DataTable GetSingleInfo(int ID) {
		    // Returns the table, which is empty when no page has this id, or null when the query
		    // throws.
		    string Sql = "select top 1 * from SinglePage where id = " + ID;
		    try
		    {
			    DataTable MyCom = DB.ExecuteSqlDt(Sql);
			    return MyCom;
		    }
		    catch
		    {
			    return null;
		    }

	    }

        public string GetTopSingleID() {
		    // Returns the newest page id as text. An empty table makes Rows[0] throw, and the
		    // catch turns that into "0".
		    string Sql = "select top 1 ID from SinglePage order by id desc";
		    try
		    {
			    DataTable mydt = DB.ExecuteSqlDt(Sql);
			    return mydt.Rows[0][0].ToString();
		    }catch
		    {
			    return "0";
		    }
	    }

        /// <summary>
        /// Returns 1 when a page with this name exists and the first match's id differs from ID, so
        /// an update may keep its own name. Passing -1 treats any match as a clash. Only the first
        /// row is compared, and DB errors are not caught here.
        /// </summary>
        public int ChkSingleTitle(string SingleName, int ID) {
		    string Sql = "select id from SinglePage where SingleName ='" + SqlSafe.Text(SingleName) + "'";
		    DataTable myDT = DB.ExecuteSqlDt(Sql);
		    if (myDT.Rows.Count > 0 && Convert.ToInt32(myDT.Rows[0][0]) != ID)
			    return 1;
		    else
			    return 0;
	    }

        public DataTable GetSingleList() {
            // Sorted by group first and then by id, so pages of one group stay together.
            string Sql = "select * from SinglePage order by SingleGroup, ID";
            DataTable MyCom = DB.ExecuteSqlDt(Sql);
		    return MyCom;

	    }

        public DataTable GetSingleList(int G) {
		    string Sql = "select * from SinglePage where singlegroup =" + G + " order by ID";
		    DataTable MyCom = DB.ExecuteSqlDt(Sql);
		    return MyCom;

	    }

        /// <summary>
        /// ID passes through SqlSafe.Numbers; when no row matches or the query fails, the fallback
        /// text is returned.
        /// </summary>
        public string GetGroupName(string ID) {
		    try
		    {
			    string Sql = "select GroupName from SingleGroup where ID=" + SqlSafe.Numbers(ID);
			    DataTable MyCom = DB.ExecuteSqlDt(Sql);
			    return MyCom.Rows[0][0].ToString();
		    }
		    catch
		    {
			    return "未知";
		    }
	    }

        /// <summary>
        /// Returns an empty string when no page matches or the query fails.
        /// </summary>
        public string GetSingleName(string ID) {
		    try
		    {
			    string Sql = "select SingleName from SinglePage where ID=" + SqlSafe.Numbers(ID);
			    DataTable MyCom = DB.ExecuteSqlDt(Sql);
			    return MyCom.Rows[0][0].ToString();
		    }
		    catch
		    {
			    return "";
		    }
	    }

        public DataTable GetSingleGroupList() {
            string Sql = "select * from SingleGroup order by ID";
		    DataTable MyCom = DB.ExecuteSqlDt(Sql);
		    return MyCom;
	    }

        /// <summary>
        /// Returns 2 when the name is taken, otherwise 1 or 0 from the insert. The new row gets
        /// only a name and a group; its content is set later through UpdateSingleInfo.
        /// </summary>
        public int AddSingle(string SingleName, int SingleGroup) {
		    int chkSingle = ChkSingleTitle(SingleName, -1);
		    if (chkSingle == 1)
			    return 2;
		    else {
			    string Sql = "insert into SinglePage(SingleName,SingleGroup) Values ('" + SqlSafe.Text(SingleName) + "'," + SingleGroup + ")";
                try
                {
                    DB.ExecuteSql(Sql);
                    return 1;
                }
                catch
                {
                    return 0;
                }
		    }
	    }

        /// <summary>
        /// Passes its own ID to ChkSingleTitle, so keeping the current name is not a clash. Returns
        /// 2, 1 or 0 just as AddSingle does.
        /// </summary>
        public int UpdateSingle(string SingleName, int SingleGroup, int ID) {
		    int chkSingle = ChkSingleTitle(SingleName, ID);
		    if (chkSingle == 1)
			    return 2;
		    else {
			    string Sql = "update SinglePage set SingleName='" + SqlSafe.Text(SingleName) + "',SingleGroup=" + SingleGroup + " where id = " + ID;
			    try
			    {
                    DB.ExecuteSql(Sql);
				    return 1;
			    }
			    catch
			    {
				    return 0;
			    }
		    }
	    }

        /// <summary>
        /// ID may be a single id or a comma list such as "3,5", which gives in(3,5).
        /// </summary>
        public int DeleteSingle(string ID)
        {
		    string Sql = "delete from SinglePage where id in(" + SqlSafe.Numbers(ID) + ")";
		    try
		    {
			    DB.ExecuteSql(Sql);
			    return 1;
		    }
		    catch
		    {
			    return 0;
		    }
	    }
    }
    #endregion 单页

    #region 导航类--未使用

    public class SysNav
    {
        public SysNav()
        { }
        DB_Class.DBC DB = new DBC();
    }
    #endregion 导航类

    #region 参数设置
    /// <summary>
    /// 参数设置类
    /// </summary>
    public class SysSetup
    {
        public SysSetup()
        { }
        /// <summary>
        /// 获取基础信息
        /// </summary>
        /// <param name="ID">ID参数</param>
        /// <returns></returns>
        public string GetSysSetup(string ID)
        {
            // Reads every row of SysSetup but uses only the first, returning the column named by
            // ID as text. If there are no rows or the column name is unknown, the indexer throws
            // and the result is "0".
            string Sql = "Select * from SysSetup";
            string Retutn;
            try
            {
                Retutn = new DBC().ExecuteSqlDt(Sql).Rows[0][ID].ToString();
                return Retutn;
            }
            catch
            {
                return "0";
            }
        }
        /// <summary>
        /// 更新基础信息
        /// </summary>
        /// <param name="webname">网站名称</param>
        /// <param name="webtitle">网站标题</param>
        /// <param name="keywords">关键词</param>
        /// <param name="description">网站描述</param>
        /// <param name="news_pic_width">新闻图片宽度</param>
        /// <param name="news_pic_height">新闻图片高度</param>
        /// <param name="product_pic_width">产品图片宽度</param>
        /// <param name="product_pic_height">产品图片高度</param>
        /// <returns>返回是否成功</returns>
        public int UpdateSysSetup(string webname, string webtitle, string keywords, string description
                                , int iskucun
                                , int isqidingliang
                                , int news_pic_width, int news_pic_height
                                , int product_pic_width, int product_pic_height
                                , string chima)
        {
            // The statement has no where clause, so every row in SysSetup receives these values;
            // GetSysSetup reads only the first row.
            string Sql = "update SysSetup set webname = '" + SqlSafe.Text(webname) + "',webtitle = '" + SqlSafe.Text(webtitle) + "',keywords = '" + SqlSafe.Text(keywords) + "',description = '" + SqlSafe.Text(description) + "'"
                        + ", news_pic_width = " + news_pic_width 
                        + ", news_pic_height = " + news_pic_height
                        + " ,  product_pic_width = " + product_pic_width
                        + ", product_pic_height = " + product_pic_height
                        + ", iskucun = " + iskucun
                        + ", isqidingliang = " + isqidingliang
                        + ", chima = '" + SqlSafe.Text(chima) + "'"
                        + "";
            try
            {
                new DBC().ExecuteSql(Sql);
                return 1;
            }
            catch
            {
                return 0;
            }

        }
    }
    #endregion 参数设置

    #region 用户模块
/// <summary>
    /// 用户模块
    /// </summary>
    public class User
    {
        DB_Class.DBC DB = new DBC();
        public User()
        {   }
        /// <summary>
        /// Reads the GroupID cookie and returns it, or 1 when the cookie is missing or empty. A
        /// non-numeric value makes Convert.ToInt32 throw to the caller.
        /// </summary>
        public int GetUserGroupStatic()
        {
            int i = 1;
            if (System.Web.HttpContext.Current.Request.Cookies["GroupID"] != null && System.Web.HttpContext.Current.Request.Cookies["GroupID"].Value != "")
                i = Convert.ToInt32(System.Web.HttpContext.Current.Request.Cookies["GroupID"].Value);
            return i;
        }

        /// <summary>
        /// Counts only active members (UserStatus 1) of the given group.
        /// </summary>
        public int GetGroupUserCount(int GroupID) {
		    string Sql = "select count(id) from Users where GroupID = "+GroupID+" and UserStatus =1 ";
		    DataTable myDT = DB.ExecuteSqlDt(Sql);
		    if (myDT.Rows.Count > 0)
			    return Convert.ToInt32(myDT.Rows[0][0]);
		    else
			    return 0;
	    }

        /// <summary>
        /// Status values used throughout this class: 1 is active, 2 is awaiting review and 0 is in
        /// the recycle list. The keyword is matched anywhere in user name, real name or address,
        /// newest first; an empty keyword gives like '%%' and so returns every active member.
        /// </summary>
        public DataTable GetUserList(string keyword) {
            string Sql = "select * from Users where (UserName like '%" + SqlSafe.Text(keyword) + "%' or RealName like '%" + SqlSafe.Text(keyword) + "%' or address like '%" + SqlSafe.Text(keyword) + "%') and UserStatus =1 order by ID desc";
            DataTable MyCom = DB.ExecuteSqlDt(Sql);
            return MyCom;
        }

        public DataTable GetUserInfo(String UID) {
            string Sql = "select * from Users where UserName = '" + SqlSafe.Text(UID) + "' ";
            DataTable MyCom = DB.ExecuteSqlDt(Sql);
            return MyCom;
        }

        /// <summary>
        /// Stores the password exactly as given, and UserLoginCheck compares against this stored
        /// text.
        /// </summary>
        public int ChangePWD(string UserName, string PassWord) {
            string Sql = "update Users set [PassWord]= '" + SqlSafe.Text(PassWord) + "' where UserName = '" + SqlSafe.Text(UserName) + "'";
            try
            {
                DB.ExecuteSql(Sql);
                return 1;
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// 获取用户列表
        /// </summary>
        /// <param name="keyword">关键字</param>
        /// <param name="Current">页码</param>
        /// <param name="pagesize">每页数量</param>
        /// <param name="usertype">用户类型</param>
        /// <returns></returns>
        public DataTable GetUserList(string keyword, int Current, int pagesize, string usertype)
        {
            // usertype "1" limits the list to locked members and "2" to unlocked ones, while any
            // other value adds no filter. GetUserCount applies the same rule, so its count matches
            // the pages.
            string is2 = "";
            if(usertype == "1") is2 = " and UserLock = 1";
            else if(usertype == "2") is2 = " and  UserLock = 0";
            string Sql = "select * from Users where (UserName like '%" + SqlSafe.Text(keyword) + "%' or RealName like '%" + SqlSafe.Text(keyword) + "%' or address like '%" + SqlSafe.Text(keyword) + "%')  and UserStatus =1 "
                + is2
                + "  order by ID desc";
            // ExecuteSqlDs fetches page Current of size pagesize into a table named newslist,
            // which is then read back by that name.
            DataSet myDS = DB.ExecuteSqlDs(Sql, Current, pagesize, "newslist");
            return myDS.Tables["newslist"];
        }
        /// <summary>
        /// 获取用户数
        /// </summary>
        /// <param name="keyword">关键字</param>
        /// <param name="usertype">用户类型</param>
        /// <returns></returns>
        public int GetUserCount(string keyword, string usertype)
        {
            string is2 = "";
            if (usertype == "1") is2 = " and UserLock = 1";
            else if (usertype == "2") is2 = " and  UserLock = 0";

            // Loads all matching rows and counts them in memory instead of using count(); the
            // order by has no effect on the result.
            string Sql = "select * from Users where (UserName like '%" + SqlSafe.Text(keyword) + "%' or RealName like '%" + SqlSafe.Text(keyword) + "%' or address like '%" + SqlSafe.Text(keyword) + "%') and UserStatus =1 "+is2+" order by ID desc";
            DataTable myDT = DB.ExecuteSqlDt(Sql);
            if (myDT.Rows.Count > 0) return myDT.Rows.Count;
            else return 0;
        }
        /// <summary>
        /// 查询用户是否存在
        /// </summary>
        /// <param name="UserName">用户名</param>
        /// <returns></returns>
        public int CheckUserName(string UserName)
        {
            string Sql = "select * from Users where UserName = '" + SqlSafe.Text(UserName) + "'";
            DataTable myDT = DB.ExecuteSqlDt(Sql);
            if (myDT.Rows.Count > 0) return 1;
            else return 0;
        }
        /// <summary>
        /// 获取待审核会员列表
        /// </summary>
        /// <param name="keyword">关键字</param>
        /// <param name="Current">页码</param>
        /// <param name="pagesize">每页数量</param>
        /// <returns></returns>
        public DataTable GetExamineList(string keyword, int Current, int pagesize)
        {
            string Sql = "select * from Users where (UserName like '%" + SqlSafe.Text(keyword) + "%' or RealName like '%" + SqlSafe.Text(keyword) + "%')  and UserStatus =2  order by ID desc";
            DataSet myDS = DB.ExecuteSqlDs(Sql, Current, pagesize, "newslist");
            return myDS.Tables["newslist"];
        }
        /// <summary>
        /// 获取待审核会员数
        /// </summary>
        /// <param name="keyword">关键字</param>
        /// <returns></returns>
        public int GetExamineCount(string keyword)
        {
            string Sql = "select * from Users where (UserName like '%" + SqlSafe.Text(keyword) + "%' or RealName like '%" + SqlSafe.Text(keyword) + "%') and UserStatus =2  order by ID desc";
            DataTable myDT = DB.ExecuteSqlDt(Sql);
            if (myDT.Rows.Count > 0) return myDT.Rows.Count;
            else return 0;
        }
        /// <summary>
        /// 获取已删除会员列表
        /// </summary>
        /// <param name="keyword">关键字</param>
        /// <param name="Current">页码</param>
        /// <param name="pagesize">每页数量</param>
        /// <returns></returns>
        public DataTable GetRecycleList(string keyword, int Current, int pagesize)
        {
            string Sql = "select * from Users where (UserName like '%" + SqlSafe.Text(keyword) + "%' or RealName like '%" + SqlSafe.Text(keyword) + "%')  and UserStatus =0  order by ID desc";
            DataSet myDS = DB.ExecuteSqlDs(Sql, Current, pagesize, "newslist");
            return myDS.Tables[0];
        }
        /// <summary>
        /// 获取已删除会员数
        /// </summary>
        /// <param name="keyword">关键字</param>
        /// <returns></returns>
        public int GetRecycleCount(string keyword)
        {
            string Sql = "select * from Users where (UserName like '%" + SqlSafe.Text(keyword) + "%' or RealName like '%" + SqlSafe.Text(keyword) + "%') and UserStatus =0 order by ID desc";
            DataTable myDT = DB.ExecuteSqlDt(Sql);
            if (myDT.Rows.Count > 0) return myDT.Rows.Count;
            else return 0;
        }
        /// <summary>
        /// 添加会员ID
        /// </summary>
        /// <param name="UserName">用户名</param>
        /// <param name="PassWord">密码</param>
        /// <param name="Email">邮箱</param>
        /// <param name="Realname">真实姓名</param>
        /// <param name="Sex">性别</param>
        /// <param name="Tel">电话</param>
        /// <param name="Mobile">手机</param>
        /// <param name="Address">地址</param>
        /// <param name="Zip">邮编</param>
        /// <param name="QQ">QQ</param>
        /// <param name="MSN">MSN</param>
        /// <param name="mark">备注</param>
        /// <param name="dis">折扣</param>
        /// <param name="groupid">用户组</param>
        /// <returns></returns>
        public int AddUserInfo(string UserName, string PassWord, string Email
            , string Realname, int Sex, string Tel, string Mobile, string Address, string Zip, string QQ, string MSN, string mark,int dis,string groupid)
        {
            // Returns 2 when the name already exists. New members are inserted with UserStatus 1,
            // so they are active at once without review.
            if (CheckUserName(UserName) == 0)
            {
                string Sql = "Insert into Users (UserName,[PassWord],Email,Realname,Sex,Tel,Mobile,Address,Zip,QQ,MSN,mark,UserStatus,dis,GroupID) values ( '"
                    + SqlSafe.Text(UserName) + "', '" + SqlSafe.Text(PassWord) + "','" + SqlSafe.Text(Email) + "', '" + SqlSafe.Text(Realname) + "', " + Sex + ", '" + SqlSafe.Text(Tel) + "','" + SqlSafe.Text(Mobile) + "','" + SqlSafe.Text(Address) + "','" + SqlSafe.Text(Zip) + "','" + SqlSafe.Text(QQ) + "','" + SqlSafe.Text(MSN) + "','" + SqlSafe.Text(mark) + "',1," + dis + "," + SqlSafe.Numbers(groupid)+ ")";
                try
                {
                    DB.ExecuteSql(Sql);
                    return 1;
                }
                catch
                {
                    return 0;
                }
            }
            else return 2;
        }
        /// <summary>
        /// 编辑会员ID
        /// </summary>
        /// <param name="Email">邮箱</param>
        /// <param name="RealName">真实姓名</param>
        /// <param name="Tel">电话</param>
        /// <param name="Mobile">手机</param>
        /// <param name="QQ">QQ</param>
        /// <param name="MSN">MSN</param>
        /// <param name="Sex">性别</param>
        /// <param name="Address">地址</param>
        /// <param name="Zip">邮编</param>
        /// <param name="mark">备注</param>
        /// <param name="UserName">用户名</param>
        /// <param name="groupid">用户组</param>
        /// <returns></returns>
        public int UpdateUserInfo(string Email, string RealName, string Tel,
                                  string Mobile, string QQ, string MSN, string Sex,
                                  string Address, string Zip, string mark
                                  , string UserName
                                  ,string groupid)
        {
            // Rows are matched by UserName rather than by id. Sex and groupid arrive as strings,
            // are filtered by SqlSafe.Numbers and written unquoted.
            string Sql = "Update Users set Email = '" + SqlSafe.Text(Email)
                + "',RealName = '" + SqlSafe.Text(RealName)
                + "',Tel = '" + SqlSafe.Text(Tel)
                + "',Mobile = '" + SqlSafe.Text(Mobile)
                + "',QQ = '" + SqlSafe.Text(QQ)
                + "',MSN = '" + SqlSafe.Text(MSN)
                + "',Sex = " + SqlSafe.Numbers(Sex)
                + ",Address = '" + SqlSafe.Text(Address)
                + "',Zip = '" + SqlSafe.Text(Zip)
                + "',mark = '" + SqlSafe.Text(mark)
                + "',GroupID=" + SqlSafe.Numbers(groupid)
                + " where UserName = '" + SqlSafe.Text(UserName) + "'";
            try
            {
                DB.ExecuteSql(Sql);
                return 1;
            }
            catch
            {
                return 0;
            }
        }
        /// <summary>
        /// 会员登陆验证
        /// </summary>
        /// <param name="UID">用户名</param>
        /// <param name="PWD">密码</param>
        /// <returns></returns>
        public int UserLoginCheck(string UID, string PWD)
        {
            // Return codes are 0 for an unknown user or wrong password, 2 for a status other than
            // 1, 3 for a locked member, and 1 for success. The checks run in that order, so a
            // pending member who is also locked gets 2.
            string Sql = "select * from Users where UserName = '" + SqlSafe.Text(UID) + "'";
            DataTable myDT = DB.ExecuteSqlDt(Sql);
            if (myDT.Rows.Count > 0)
                if (myDT.Rows[0]["PassWord"].ToString() == PWD)
                    if (Convert.ToInt32(myDT.Rows[0]["UserStatus"]) == 1)
                        if (Convert.ToInt32(myDT.Rows[0]["UserLock"]) == 0)
                        {
                            // Only on success does the session receive the user name and the
                            // member's dis value.
                            System.Web.HttpContext.Current.Session["UserID"] = UID;
                            System.Web.HttpContext.Current.Session["dis"] = myDT.Rows[0]["dis"].ToString();
                            return 1;
                        }
                        else return 3;
                    else return 2;
                else return 0;
            else
                return 0;
        }
        /// <summary>
        /// 记录cookien
        /// </summary>
        /// <param name="UID">用户名</param>
        public void UserLogined(string UID) {
            // Sets only the UserID response cookie, with no expiry given; this is separate from
            // the session values set by UserLoginCheck.
            System.Web.HttpContext.Current.Response.Cookies["UserID"].Value = UID;
        }
        /// <summary>
        /// 删除会员
        /// </summary>
        /// <param name="ID">会员ID</param>
        /// <returns></returns>
        public int DeleteNewsInfoF(string ID) {
            // Soft delete: status 0 moves members into the list that GetRecycleList shows and
            // ClearRecycle erases, and RecycleUserInfo sets them back to 1.
            string Sql = "update Users set UserStatus = 0 where id in(" + SqlSafe.Numbers(ID) + ")";
            try
            {
                DB.ExecuteSql(Sql);
                return 1;
            }
            catch
            {
                return 0;
            }
        }
        /// <summary>
        /// 恢复会员
        /// </summary>
        /// <param name="ID">会员ID</param>
        /// <returns></returns>
        public int RecycleUserInfo(string ID)
        {
            string Sql = "update Users set UserStatus = 1 where id in(" + SqlSafe.Numbers(ID) + ")";
            try
            {
                DB.ExecuteSql(Sql);
                return 1;
            }
            catch
            {
                return 0;
            }
        }
        /// <summary>
        /// 会员审核
        /// </summary>
        /// <param name="ID">会员ID</param>
        /// <param name="s">是否同意</param>
        /// <returns></returns>
        public int ExamineUserInfo(string ID, int s)
        {
            // s is written directly as the new UserStatus, so 1 moves members into the active list
            // and 0 into the recycle list.
            string Sql = "update Users set UserStatus = " + s + " where id in(" + SqlSafe.Numbers(ID) + ")";
            try
            {
                DB.ExecuteSql(Sql);
                return 1;
            }
            catch
            {
                return 0;
            }
        }
        /// <summary>
        /// 锁定会员
        /// </summary>
        /// <param name="ID">会员ID</param>
        /// <param name="s">是否锁定</param>
        /// <returns></returns>
        public int LockUserInfo(string ID, int s) {
            // s becomes UserLock; a value of 1 makes UserLoginCheck return 3 for those members.
            string Sql = "update Users set UserLock = " + s + " where id in(" + SqlSafe.Numbers(ID) + ")";
            try
            {
                DB.ExecuteSql(Sql);
                return 1;
            }
            catch
            {
                return 0;
            }
        }
        /// <summary>
        /// 修改会员组
        /// </summary>
        /// <param name="ID">会员ID</param>
        /// <param name="s">组ID</param>
        /// <returns></returns>
        public int UpdateGroup(string ID, int s) {
            string Sql = "update Users set GroupID = " + s + " where id in(" + SqlSafe.Numbers(ID) + ")";
            try
            {
                DB.ExecuteSql(Sql);
                return 1;
            }
            catch
            {
                return 0;
            }
        }
        /// <summary>
        /// 修改会员折扣
        /// </summary>
        /// <param name="ID">会员ID</param>
        /// <param name="s">折扣</param>
        /// <returns></returns>
        public int UpdateDis(string ID, int s) {
            // Sets each member's own Dis value to s, the column that UserLoginCheck copies into
            // the session.
            string Sql = "update Users set Dis = " + s + " where id in(" + SqlSafe.Numbers(ID) + ")";
            try
            {
                DB.ExecuteSql(Sql);
                return 1;
            }
            catch
            {
                return 0;
            }
        }

        public int ClearRecycle() {
            // Permanently removes every member with status 0, not only the selected ones.
            string Sql = "delete from Users where UserStatus = 0";
            try
            {
                DB.ExecuteSql(Sql);
                return 1;
            }
            catch
            {
                return 0;
            }
        }
    }
    #endregion 用户模块

    #region 用户分组

    public class UserGroup
    {
        DB_Class.DBC DB = new DBC();
        public UserGroup()
        { }

        public DataTable GetUserGroupList() {
            string Sql = "select * from UserGroup order by ID";
            DataTable MyCom = DB.ExecuteSqlDt(Sql);
            return MyCom;
        }

        /// <summary>
        /// Has no try block: an id with no row makes Rows[0] throw to the caller, and a null dis
        /// makes Convert.ToInt32 throw.
        /// </summary>
        public int GetUserGroupDis(int ID)
        {
            string Sql = "select * from UserGroup where id = " + ID;
            DataTable MyCom = DB.ExecuteSqlDt(Sql);
            return Convert.ToInt32(MyCom.Rows[0]["dis"]);
        }

        /// <summary>
        /// Returns the fallback name when the id has no row or the query fails.
        /// </summary>
        public string GetUserGroupName(int ID) {
            string Sql = "select GroupName from UserGroup where id = " + ID;
            try
            {
                return DB.ExecuteSqlDt(Sql).Rows[0][0].ToString();
            }
            catch
            {
                return "未知会员组";
            }
        }
        /// <summary>
        /// 获取组列表
        /// </summary>
        /// <returns></returns>
        public DataTable GetGroupList()
        {
            string Sql = "select * from UserGroup";
            return DB.ExecuteSqlDt(Sql);
        }
        /// <summary>
        /// 检查组名是否存在
        /// </summary>
        /// <param name="GroupName">组名</param>
        /// <returns></returns>
        public int ChkGroupName(string GroupName) 
        {
            // Exact name match; returns 1 if any group already has this name.
            string Sql = "select id from UserGroup where GroupName ='" + SqlSafe.Text(GroupName) + "'";
            DataTable myDT = DB.ExecuteSqlDt(Sql);
            if (myDT.Rows.Count > 0)
                return 1;
            else
                return 0;
        }        

        public int UpdateGroup(string GroupName,string GroupDis, int ID)
        {
            int i=0;
            if(i == 1) return 2;
            else
            {
                // GroupDis is filtered through SqlSafe.Numbers and written unquoted, so an empty
                // value makes the update throw and return 0.
                string Sql = "update UserGroup set GroupName='" + SqlSafe.Text(GroupName) + "',Dis = "+SqlSafe.Numbers(GroupDis)+" where id = " + ID;
                try
                {
                    DB.ExecuteSql(Sql);
                    return 1;
                }
                catch
                {
                    return 0;
                }
            }
        }
        /// <summary>
        /// 添加会员组
        /// </summary>
        /// <param name="GroupName">组名称</param>
        /// <param name="dis">折扣</param>
        /// <returns></returns>
        public int AddGroup(string GroupName,int dis)
        {
            // Returns 2 when the name exists, otherwise 1 or 0 from the insert.
            int chkGroup = ChkGroupName(GroupName);
            if (chkGroup == 1) return 2;
            else
            {
                string Sql = "insert into UserGroup (GroupName,dis) values ('" + SqlSafe.Text(GroupName) + "'," + dis + ")";
                try
                {
                    DB.ExecuteSql(Sql);
                    return 1;
                }
                catch
                {
                    return 0;
                }
            }
        }
        /// <summary>
        /// 删除会员组
        /// </summary>
        /// <param name="ID">组ID</param>
        /// <returns></returns>
        public int DeleteGroup(int ID)
        {
            // The statement deletes only the UserGroup row and does not touch any Users row.
            string Sql = "delete from UserGroup where id =" + ID;
            try
            {
                DB.ExecuteSql(Sql);
                return 1;;
            }
            catch
            {
                return 0;
            }
        }
    }
    #endregion

    #region 验证码图片

    public class VerifyImagePage : System.Web.UI.Page {
         /// <summary>
         /// Draws a 4-digit code on a 70 by 20 VerifyImage and writes it to the response as JPEG.
         /// GetByRndNum also stores the same code in the session.
         /// </summary>
         protected override void OnInit(EventArgs e) {
            base.OnInit(e);
            VerifyImage VI = new VerifyImage(GetByRndNum(4), 70, 20);
            Bitmap MyImage = VI.Image;
            HttpContext.Current.Response.ContentType = "image/pjpeg";
            MyImage.Save(base.Response.OutputStream, ImageFormat.Jpeg);
	         }

         /// <summary>
         /// Builds VcodeNum digits from RandomNumberGenerator: four random bytes become a UInt32,
         /// and modulo 10 picks an index into CharArray, which holds the digits 0 to 9 in order.
         /// </summary>
         public string GetByRndNum(int VcodeNum) {
		    string AllChar = "0,1,2,3,4,5,6,7,8,9";
		    string[] CharArray = AllChar.Split(',');  
		    string  RndNum= "";
		    int TempNum = -1;
		    using (RandomNumberGenerator rnd = RandomNumberGenerator.Create())
		    {
			    byte[] buffer = new byte[4];
			    for (int i = 1; i < VcodeNum + 1; i++) {
				    rnd.GetBytes(buffer);
				    int t = (int)(BitConverter.ToUInt32(buffer, 0) % 10);
				    // A digit equal to the previous one restarts the whole code through recursion,
				    // so no two adjacent digits match; for example, drawing 7 and then 7 discards
				    // the code and starts again.
				    if (TempNum != -1 && TempNum == t) {
					    return GetByRndNum(VcodeNum);
				    }
				    TempNum = t;
				    RndNum += CharArray[t];
			    }
		    }
		    // Only the call that completes the loop reaches this line, so Session["VCode"] always
		    // holds the code that is returned.
		    Session["VCode"] = RndNum;
		    return RndNum;
	    }

    }

    #endregion

    #region 投票
    /// <summary>
    /// 投票
    /// </summary>
    public class Vote
    {
        DB_Class.DBC DB = new DBC();
        public Vote()
        { }

        public DataTable GetVote()
        {
            string Sql = "select * from Vote";
            DataTable MyCom = DB.ExecuteSqlDt(Sql);
            return MyCom;
        }

        public int SetVote(string votetitle,
            string t1, string t2, string t3, string t4, string t5, string t6, string t7, string t8, string t9, string t10)
        {
            // No where clause: every row of vote gets the title and the ten option texts t1 to
            // t10.
            string Sql = "update vote set votetitle = '" + SqlSafe.Text(votetitle) + 
                "', t1 = '" + SqlSafe.Text(t1) +
                "',t2 = '" + SqlSafe.Text(t2) +
                "',t3 = '" + SqlSafe.Text(t3) +
                "',t4 = '" + SqlSafe.Text(t4) +
                "',t5 = '" + SqlSafe.Text(t5) + 
                "',t6 = '" + SqlSafe.Text(t6) + 
                "',t7 = '" + SqlSafe.Text(t7) + 
                "',t8 = '" + SqlSafe.Text(t8) + 
                "',t9 = '" + SqlSafe.Text(t9) +
                "',t10 = '" + SqlSafe.Text(t10) + 
                    "'";
            try
            {
                DB.ExecuteSql(Sql);
                return 1;
            }
            catch
            {
                return 0;
            }
        }

        public int OnClickVote(int ID)
        {
            string Sql1; 
            string Sql2 = "";
            // The column name is built from the id: ID 3 gives update vote set A3 = A3 + 1,
            // applied to every row. An id with no matching column makes the statement throw, and 0
            // is returned.
            Sql2 = "A" + ID + " = A" + ID + " + 1 ";
            Sql1 = "update vote set " + Sql2;
            try
            {
                DB.ExecuteSql(Sql1);
                return 1;
            }
            catch
            {
                return 0;
            }
        }

        public void InitVote()
        {
            // Resets the ten counters to zero. Unlike the other writes, errors are not caught here
            // and reach the caller.
            string Sql = "update vote set a1 =0, a2 =0, a3 =0, a4 =0, a5 =0, a6 =0, a7 =0, a8 =0, a9 =0, a10 =0";
            DB.ExecuteSql(Sql);
        }
    }
    #endregion

    #region 日志记录类

    /// <summary>
    /// Reads and clears the WebLog table. It derives from DBC but runs its queries through the
    /// separate DBC instance held in DB.
    /// </summary>
    public class WebLog : DBC
    {
        DBC DB = new DBC();
        /// <summary>
        /// Holds the last statement a method built; each method overwrites it.
        /// </summary>
        public string Sql = "";
        public int GetWebLogCount(int AlertLevel)
        {
            string Where = "";
            // A negative level means all levels; for example, 2 adds where AlertLevel = 2.
            // GetWebLogList uses the same rule, so its rows match this count.
            if (AlertLevel > -1) Where = " where AlertLevel = " + AlertLevel;
            Sql = "select count(ID) from WebLog  " + Where + "";
            return DB.ExecuteCount(Sql);
        }

        public DataTable GetWebLogList(int AlertLevel)
        {
            string Where = "";
            if (AlertLevel > -1) Where = " where AlertLevel = " + AlertLevel;
            Sql = "select * from WebLog " + Where + " order by id desc";
            return DB.ExecuteSqlDt(Sql, "weblog");
        }
        public int DeleteWebLog()
        {
            // Deletes every log entry, whatever its level.
            Sql = "delete from WebLog ";
            try
            {
                DB.ExecuteSql(Sql);
                return 1;
            }
            catch
            {
                return 0;
            }
        }
    }
  #endregion
}

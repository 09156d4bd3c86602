/*
 * Checks a user name and password against Oracle tables and, on success, writes the user's
 * identity and permission flags to response cookies and a comma-joined list of function ids to the
 * session. UserLogin hands off to UserValidity, which uses GNQX for the session list and CookWrite
 * for each cookie. UserExit expires those same cookie names and removes the session entry. Other
 * helpers check whether a user exists, test a function prefix against the session list, change a
 * password, and enable a checkbox. Every query is built by string concatenation through EscapeSql,
 * and the HTTP calls need a live HttpContext.Current.
 */
using System;
using System.Configuration;
using System.Data;
using System.Web;
using System.Web.UI.HtmlControls;
using Evvenex.DataAccess;
using Evvenex.Common;
 

namespace Evvenex.Business
{
	public class UserAccess
	{
		public UserAccess()
		{
			
		}

		/// <summary>
		/// 用户登录
		/// </summary>
		public static string UserLogin(string userName,string password,out int errorCode)
		{
            // The returned string is always empty; the outcome is reported only through errorCode.
            UserValidity( userName , password , out errorCode );
			return "";
		}

		/// <summary>
		/// 检查用户的合法性, 返回错误代码, >0:表示成功; -1: 无此用户; 0: 该用户被禁用; 2: 存在多个该用户
		/// </summary>
		public static void UserValidity(string userName,string password,out int errorCode)
		{
			string sqlstr = string.Empty , userLoginLog = string.Empty;
			int count = 0;
			DataSet ds;          
    
			// Both sides of the name comparison are upper-cased, and the password is upper-cased
			// before MD5 hashing, so neither is case-sensitive. The inner join means a user with
			// no rows in T_SYS_USERS_POPEDOM is not found, giving -1.
			sqlstr = "SELECT distinct T.USER_ID,T.USER_NAME,T.PASSWORD,T.TRUE_NAME,T.USER_SPELL,T.DEPT_ID,T.DEPT_NAME,"
				+ "T.DEPT_TYPE_ID,T.POS_ID,T.POS_NAME,T.REG_DATE,T.IS_VALID,T1.ALLOW_INSERT,T1.ALLOW_UPDATE,T1.ALLOW_DELETE,"
				+ "T1.ALLOW_BROWSE,T1.ALLOW_COPY FROM V_SYS_USERS T, T_SYS_USERS_POPEDOM T1 WHERE UPPER(USER_NAME) = '" 
				+ EscapeSql(userName.ToUpper()) + "' AND PASSWORD = '" 
				+ Security.GetEncryptString(password.ToUpper(),EncryptFormat.MD5)
				+ "'  AND T.USER_ID = T1.USER_ID";

			ds = new DataSet();
            ds = OracleClient.ResultDataSet(sqlstr);
			// This counts distinct USER_ID values, not rows. One user with five permission rows
			// counts as 1, while two accounts whose names match once upper-cased count as 2.
			count = ds.Tables[0].DefaultView.ToTable(true, "USER_ID").Rows.Count;
            
			switch( count )
			{
				case 0:
					errorCode = -1;
					break;
				case 1:
					// Only the first row is read, and IS_VALID must be exactly "Y". Any other
					// value gives errorCode 0 and writes no cookies.
					if( ds.Tables[0].Rows[0]["IS_VALID"].ToString().Equals("Y"))
					{
						errorCode = 1;
						CookWrite("userID",ds.Tables[0].Rows[0]["USER_ID"].ToString());
						CookWrite("userName",ds.Tables[0].Rows[0]["USER_NAME"].ToString());
						CookWrite("trueName",ds.Tables[0].Rows[0]["TRUE_NAME"].ToString());
						CookWrite("deptID",ds.Tables[0].Rows[0]["DEPT_ID"].ToString());
						CookWrite("deptName",ds.Tables[0].Rows[0]["DEPT_NAME"].ToString());
						CookWrite("posID",ds.Tables[0].Rows[0]["POS_ID"].ToString());
						CookWrite("posName",ds.Tables[0].Rows[0]["POS_NAME"].ToString());
						CookWrite("ALLOW_INSERT",ds.Tables[0].Rows[0]["ALLOW_INSERT"].ToString());
						CookWrite("ALLOW_UPDATE",ds.Tables[0].Rows[0]["ALLOW_UPDATE"].ToString());
						CookWrite("ALLOW_DELETE",ds.Tables[0].Rows[0]["ALLOW_DELETE"].ToString());
						CookWrite("ALLOW_COPY",ds.Tables[0].Rows[0]["ALLOW_COPY"].ToString());
						CookWrite("ALLOW_BROWSE",ds.Tables[0].Rows[0]["ALLOW_BROWSE"].ToString());
						// A second query builds the function list, so the session entry holds
						// every FUNC_ID for this user, not just the joined row's flags.
						HttpContext.Current.Session["Popedom"] = GNQX(ds.Tables[0].Rows[0]["USER_ID"].ToString());						
					}
					else
						errorCode = 0;
                    break;
				default:
					errorCode = 2;
					break;
			}
			
			ds = null;                       
		}

		public static void UserExit()
		{
			// These names match the ones written at login, so each cookie is overwritten with an
			// expired copy.
			CookDel("userID");
			CookDel("userName");
			CookDel("password");
			CookDel("trueName");
			CookDel("deptID");
			CookDel("deptName");
			CookDel("posID");
			CookDel("posName");
			CookDel("ALLOW_INSERT");
			CookDel("ALLOW_UPDATE");
			CookDel("ALLOW_DELETE");
			CookDel("ALLOW_COPY");
			CookDel("ALLOW_BROWSE");
			HttpContext.Current.Session.Remove("Popedom");
		}
        
		/// <summary>
		/// 获取功能权限字符串
		/// </summary>
		public static string GNQX(string uid)
		{
			string popedom = "";
			DataSet ds = new DataSet();
            
			// Rows are joined in ascending FUNC_ID order with the trailing comma cut off. For
			// example, rows A01 and A02 give "A01,A02", and no rows give "".
			string whereStr = "SELECT * FROM T_SYS_USERS_POPEDOM WHERE USER_ID = '" + EscapeSql(uid) + "' ORDER BY FUNC_ID ASC";
            ds = OracleClient.ResultDataSet(whereStr);
			for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
				popedom += ds.Tables[0].Rows[i]["FUNC_ID"].ToString() + ",";
            if (!popedom.Equals(string.Empty))
				popedom = popedom.Substring(0, popedom.Length -1);

			return popedom;
		}

		/// <summary>
        /// 检索用户是否存在
		/// </summary>
		public static bool IsUserExist(string userName)
		{
			bool flag = false ;
			// The name is trimmed here but not in UserValidity, so padded input can exist here and
			// still fail to log in.
			string str = "SELECT * FROM V_SYS_USERS WHERE UPPER(USER_NAME) = '" + EscapeSql(userName.Trim().ToUpper()) + "'";
			DataSet ds = new DataSet();
			ds = OracleClient.ResultDataSet(str);
			if (ds.Tables[0].Rows.Count >0 ) flag = true;
			return flag;
		}

		/// <summary>
		/// 检查功能是否允许访问
		/// </summary>
		public static bool AllowAccess(string  typeId, string popedom)
		{
			bool flag = false;
			string para = popedom;
			// A null or empty list returns false without querying.
			if (para != null && para != string.Empty)
			{
				// For example, "A01,A02" becomes ('A01','A02'). The result is true when any
				// function whose id starts with typeId is in that list.
				para = "('" + EscapeSql(para).Replace(",","','") + "')";
				string str = "SELECT * FROM T_SYS_FUNCTIONS WHERE FUNC_ID LIKE '"
					+ EscapeSql(typeId) + "%' AND FUNC_ID IN " + para;
				DataSet ds = new DataSet();
                ds = OracleClient.ResultDataSet(str);
				if (ds.Tables[0].Rows.Count > 0) 
					flag = true;
			}			
			return flag;
		}

		/// <summary>
		/// 修改口令, 返回-1:确认口令与新口令不符; 0: 修改失败; 1: 成功修改
		/// </summary>		
		public static int ModifyPassword(string userName,string newPassword,string confirmPassword)
		{ 
			int retVal = 0;
		
			// The two passwords are compared ignoring case, which matches the upper-casing done
			// before hashing.
			if (newPassword.ToUpper() != confirmPassword.ToUpper()) 
				retVal = -1;
			else
			{
				// USER_NAME is matched exactly here, unlike the UPPER comparison at login. If no
				// row is updated, the result stays 0.
				string strSql = "UPDATE T_SYS_USERS SET PASSWORD = '" + Security.GetEncryptString(newPassword.ToUpper(),EncryptFormat.MD5)
					+ "' WHERE USER_NAME = '" + EscapeSql(userName) + "' ";

                if ( OracleClient.ExecuteNonQuery(strSql) > 0 ) 
					retVal = 1;
			}
			return retVal;
		}
	

		public static void CheckTS(string userid,string sqhj,HtmlInputCheckBox ch ,string gdy_flag)
		{
			string  strTS="SELECT * FROM t_code_comp_ykbzts WHERE user_id='" + EscapeSql(userid) +"' AND pk_id='"+EscapeSql(sqhj.Trim())+"' AND gdy_flag='"+EscapeSql(gdy_flag.Trim())+"'";
			// The checkbox is enabled only when a matching row exists.
			if (OracleClient.ResultDataSet(strTS).Tables[0].Rows.Count>0) 
				ch.Disabled=false ;
			else
				ch.Disabled=true;
		}
		
		public static void CookWrite(string Name,string Value)
		{
			HttpContext.Current.Response.Cookies[Name].Path=ConfigurationSettings.AppSettings["CookiesPath"];
			// int.Parse throws if CookiesTime is missing or not numeric. A value of 0 or less sets
			// no Expires, so the cookie lasts only for the browser session.
			int expires=int.Parse(ConfigurationSettings.AppSettings["CookiesTime"]);
			if(expires>0)
				HttpContext.Current.Response.Cookies[Name].Expires=DateTime.Now.AddDays(expires);
			// The value is URL-encoded, and CookRead decodes it.
			HttpContext.Current.Response.Cookies[Name].Value=HttpUtility.UrlEncode(Value);
		}

		public static string CookRead(string Name)
		{
			if(HttpContext.Current.Request.Cookies[Name]!=null)
				return HttpUtility.UrlDecode(HttpContext.Current.Request.Cookies[Name].Value);
			else
				return "";
		}

		public static void CookDel(string Name)
		{
			// The path must match the one CookWrite uses, or the browser keeps the original
			// cookie.
			HttpContext.Current.Response.Cookies[Name].Path=ConfigurationSettings.AppSettings["CookiesPath"];
			HttpContext.Current.Response.Cookies[Name].Expires=DateTime.Now.AddSeconds(-1);//设置有效时间已使cookies因过期而被删除
			HttpContext.Current.Response.Cookies[Name].Value="";
		}

		private static string EscapeSql(string value)
		{
			// Each single quote is doubled, so O'Neil becomes O''Neil inside a quoted SQL literal.
			// A null passes through unchanged.
			return value == null ? null : value.Replace("'", "''");
		}
	
	}
}

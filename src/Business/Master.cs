/*
 * Manages back-office administrator accounts in the SysMaster table and the session state of the
 * logged-in administrator. Queries are built as SQL strings: text values go through SqlText.Quote
 * and numbers or id lists through SqlText.IdList, then run through DBC. MasterLogined fills the
 * session keys that MasterID, GetMasterPowerList and the GetMaster accessors later read, so it
 * must run first, normally after MasterLoginCheck returns 1. MasterLogouted and MasterOnline treat
 * an empty MasterID as logged out.
 */
using System;
using System.Data;
using System.Text;
using System.Web;
using System.Web.Security;
using DB_Class;

namespace Business
{
	/// <summary>
	/// Master 的摘要说明。
	/// </summary>
	public class Master:DBC
	{
		/// <summary>
		/// Shared DBC used by the list and count queries; methods that declare their own local DB
		/// hide this field.
		/// </summary>
		DBC DB = new DBC();
		public Master()
		{

		}

		/// <summary>
		/// Reads the id written to the session by MasterLogined.
		/// </summary>
		public string MasterID
		{
			get
			{
				return ToolHelper.MySession.GetSession("MasterID").ToString();
			}
		}

		public DataTable GetMasterPowerList()
		{
			string strSql = "";
			DataTable dt = new DataTable();

			// 取出当前系统的所有代号
			string s = ToolHelper.MySession.GetSession("MasterPower");
			string masterid = ToolHelper.MySession.GetSession("MasterID");
			// Other accounts see only Ipower rows whose code is in their comma-separated
			// MasterPower session value; rootmaster sees every row.
			if(masterid != "rootmaster")
				strSql = "select * from Ipower where code in (" + CodeList(s) + ") order by id";
			else
				strSql = "select * from Ipower  order by id";
			dt = DB.ExecuteSqlDt(strSql);

			return dt;
		}

		/// <summary>
		/// Rebuilds a comma-separated value for an SQL IN clause, returning null for null input.
		/// Quoted items have their outer quotes removed and doubled quotes collapsed, then are
		/// re-quoted with SqlText.Quote; other items go through SqlText.IdList. For example, "'a',
		/// 'b'" splits into "'a'" and "'b'", each is re-quoted, and they are joined with commas and
		/// no spaces.
		/// </summary>
		private static string CodeList(string value)
		{
			if(value == null)
				return value;
			StringBuilder sb = new StringBuilder();
			string[] items = value.Split(',');
			for(int i = 0; i < items.Length; i++)
			{
				string t = items[i].Trim();
				// The length check keeps a lone quote character out of the quoted branch, where
				// Substring would fail.
				if(t.Length >= 2 && t.StartsWith("'") && t.EndsWith("'"))
					t = "'" + SqlText.Quote(t.Substring(1, t.Length - 2).Replace("''", "'")) + "'";
				else
					t = SqlText.IdList(t);
				if(i > 0)
					sb.Append(",");
				sb.Append(t);
			}
			return sb.ToString();
		}

		public string GetMasterLoginCount()
		{
			return ToolHelper.MySession.GetSession("MasterLoginCount").ToString();
		}

		public string GetMasterLastLogTime()
		{
			return ToolHelper.MySession.GetSession("MasterLastLoginTime").ToString();
		}

		public string GetMasterLastLogIP()
		{
			return ToolHelper.MySession.GetSession("MasterLastLoginIP").ToString();
		}

		/// <summary>
		/// 0 and 1 map to the first two fixed labels; every other value, including negatives, gets
		/// the third.
		/// </summary>
		public string GetMasterArea(int i)
		{
			if (i == 0)
				return "全国地区";
			else if (i == 1)
				return "北方地区";
			else
				return "南方地区";
		}

		public DataTable GetMasterList(int Current,int pagesize,int s)
		{
			string strSql = "";
			// An s of 0 lists all rows; any other value leaves out MasterID 'admin'. Paging uses
			// Current and pagesize under the table name master.
			if(s == 0)
				strSql = "select * from SysMaster  order by ID ";
			else
				strSql = "select * from SysMaster where MasterID <> 'admin'  order by ID ";
			DataSet ds = DB.ExecuteSqlDs(strSql,Current,pagesize,"master");
			return ds.Tables[0];
		}

		public int GetMasterCount(int s)
		{
			string strSql = "";
			// Uses the same s rule as GetMasterList, so the count matches the paged list.
			if(s == 0)
				strSql = "select count(ID) from SysMaster ";
			else
				strSql = "select count(ID) from SysMaster where MasterID != 'admin' ";
			DataTable dt = DB.ExecuteSqlDt(strSql);
			if(dt.Rows.Count > 0)
				return Convert.ToInt32(dt.Rows[0][0]);
			return 0;
		}

		public DataTable GetMasterInfo(string id)
		{
			string strSql = "";
			strSql = "select * from SysMaster where ID =" + SqlText.IdList(id);
			DataTable dt = DB.ExecuteSqlDt(strSql);
			// When no row matches, returns a DataTable with no columns, so callers must check
			// Rows.Count before reading fields.
			if(dt.Rows.Count > 0)
				return dt;
			else
				return new DataTable();
		}

		public int MasterUpdate(string MPower,int Status,string masterarea,int id)
		{
			try
			{
				// Returns 1 after the update; a database error is rethrown, not turned into a
				// return code.
				string strSql = "update SysMaster set MasterPower='" + SqlText.Quote(MPower) + "',MasterStatus=" + Status + ",masterarea=" + SqlText.IdList(masterarea) + " where id = " + id;
				DBC DB = new DBC();
				DB.ExecuteSql(strSql);
				return 1;
			}
			catch(Exception ex)
			{
				throw ex;
			}

		}


		public int MasterAddNew(string UserName,string PassWord,string MPower,int Status,string masterarea)
		{
			// Returns 2 for an empty name or password, 3 when MasterCheck reports the name taken,
			// and 1 after inserting. The password is stored as the FormsAuthentication MD5 hash
			// that MasterLoginCheck and ChangePWD compare against, and the login count starts at
			// 0.
			if (UserName == "" || PassWord == "")
				return 2;
			else
			{
				try
				{
					if (this.MasterCheck(UserName) == 1)
					//没有用户注册
					{
						//密码加密
						PassWord = FormsAuthentication.HashPasswordForStoringInConfigFile(PassWord,"MD5");

						string strSql = "Insert Into SysMaster (MasterID,MasterPassWord,MasterRegTime,MasterLogCount,MasterPower,MasterStatus,MasterArea) Values ('" + SqlText.Quote(UserName) + "','" + PassWord + "','"+ DateTime.Now.ToString() + "',0,'"+SqlText.Quote(MPower)+"',"+Status+"," + SqlText.IdList(masterarea) + ")";
						DBC DB = new DBC();
						DB.ExecuteSql(strSql);
						return 1;
					}
					else
						return 3;
				}
				catch(Exception ex)
				{
					throw ex;
				}
			}

		}

		public int MasterCheck(string UserName)
		{
			// Returns 0 when the name exists, 1 when it is free and 2 for an empty name;
			// MasterAddNew inserts only on 1.
			if (UserName != "")
			{
				int i;
				string strSql = "Select count(id) from SysMaster where MasterID = '" + SqlText.Quote(UserName) + "'";
				DBC DB = new DBC();
				i = Convert.ToInt32(DB.ExecuteSqlDt(strSql).Rows[0][0]);
				//没有用户注册
				if (i > 0)
					return 0;
				else
					return 1;
			}
			else
				return 2;

		}

		public int MasterLoginCheck(string UserName, string PassWord)
		{
			// Returns 4 for empty input, 2 for an unknown name or a wrong password alike, 3 when
			// the password matches but MasterStatus is not 1, and 1 on success.
			if (UserName == "" || PassWord == "")
				return 4;
			else
			{
				try
				{
					PassWord = FormsAuthentication.HashPasswordForStoringInConfigFile(PassWord, "MD5");
					string strSql = "select MasterPassWord,MasterStatus from SysMaster where MasterID='" + SqlText.Quote(UserName) + "'";
					DBC DB = new DBC();
					DataTable dt = DB.ExecuteSqlDt(strSql);
					if(dt.Rows.Count > 0)
					{
						if(PassWord == (dt.Rows[0][0]).ToString())
						{
							if(Convert.ToInt32(dt.Rows[0][1]) == 1)
								return 1;
							else
								return 3;
						}
						else
							return 2;
					}
					else
						return 2;
				}
				catch(Exception ex)
				{
					throw ex;
				}
			}
		}


		public void MasterLogined(string UserName)
		{
			//验证通过后跳转到首页
			string strSql = "select * from SysMaster where MasterID = '" + SqlText.Quote(UserName) + "'";
			DBC DB = new DBC();
			DataTable dt = DB.ExecuteSqlDt(strSql);
			if(dt.Rows.Count > 0)
			{
				// 更新登录信息
				strSql = "Update SysMaster set MasterLogCount = MasterLogCount + 1,MasterLastLog = '" + System.DateTime.Now.ToString() + "' where MasterID = '" + SqlText.Quote(UserName) + "'";
				DB.ExecuteSql(strSql);
				// 设置登录成功的SESSION
				ToolHelper.MySession.SetSession("MasterID",UserName);
				ToolHelper.MySession.SetSession("MasterPower",dt.Rows[0]["MasterPower"].ToString());
				ToolHelper.MySession.SetSession("MasterLoginCount",dt.Rows[0]["MasterLogCount"].ToString());
				ToolHelper.MySession.SetSession("MasterLastLoginTime",dt.Rows[0]["MasterLastLog"].ToString());
				ToolHelper.MySession.SetSession("MasterLastLoginIP",dt.Rows[0]["MasterLastLoginIP"].ToString());
				HttpContext.Current.Session["MasterArea"] = dt.Rows[0]["MasterArea"].ToString();
				// The new IP is stored only after the old one was copied into the session.
				strSql = "Update SysMaster set MasterLastLoginIP = '" + HttpContext.Current.Request.UserHostAddress.ToString() + "' where MasterID = '" + SqlText.Quote(UserName) + "'";
				DB.ExecuteSql(strSql);
				// Redirects to index.aspx on success, or to syslogin.aspx when the name is not
				// found.
				HttpContext.Current.Response.Redirect("index.aspx");
			}
			else
				HttpContext.Current.Response.Redirect("syslogin.aspx");
		}


		public void MasterLogouted()
		{
			// An empty MasterID is what MasterOnline and MasterOnline2 treat as logged out.
			ToolHelper.MySession.SetSession("MasterID","");
			HttpContext.Current.Response.Redirect("syslogin.aspx");
		}

		public int MasterPassWordChange(string UserName,string PassWord)
		{
			return 1;
		}

		public int MasterMPower(string UserName,string MPower)
		{
			return 1;
		}

		public int MasterStatus(string UserName,int MasterStatus)
		{
			// The value is matched against the ID column through SqlText.IdList.
			string strSql = "update SysMaster set MasterStatus = " + MasterStatus + " where ID=" + SqlText.IdList(UserName);
			try
			{
				DBC DB = new DBC();
				DB.ExecuteSql(strSql);
				return 1;
			}
			catch
			{
				// Any database error becomes 0 instead of an exception.
				return 0;
			}
		}

		public int MasterDelete(string UserNameList)
		{
			// Takes a comma-separated id list; returns 1 even when no row matched.
			string strSql = "delete from SysMaster  where ID in (" + SqlText.IdList(UserNameList) + ")";
			try
			{
				DBC DB = new DBC();
				DB.ExecuteSql(strSql);
				return 1;
			}
			catch
			{
				return 0;
			}
		}

		public void MasterOnline()
		{
			// Writes a script that sends the top frame to the login page one folder up; the rest
			// of the page still runs.
			if (ToolHelper.MySession.GetSession("MasterID") == null || ToolHelper.MySession.GetSession("MasterID") == "")
			//超时跳转到登录页面
				HttpContext.Current.Response.Write("<script language='javascript'>window.top.location='../syslogin.aspx';</script>");
		}

		public void MasterOnline2()
		{
			// Like MasterOnline but targets syslogin.aspx in the current folder and tests only for
			// an empty string.
			if(ToolHelper.MySession.GetSession("MasterID") == "")
				//退出系统跳转到登录页面
				HttpContext.Current.Response.Write("<script language='javascript'>window.top.location='syslogin.aspx';</script>");
		}


		//修改管理员登陆密码
		public int ChangePWD(string OldPWD,string NewPWD1,string NewPWD2,string MasterID)
		{
			//检查新旧密码
			if(OldPWD != "" && NewPWD1 != "" && NewPWD2 != "")
			{
				// Returns 5 if any field is empty, 4 if the new passwords differ, 3 if MasterID is
				// not found, 2 if the old password does not match, 0 if the update fails and 1 on
				// success.
				if (NewPWD1 == NewPWD2)
				{
					string strSql = "Select MasterPassWord from SysMaster where MasterID = '" + SqlText.Quote(MasterID) + "'";
					DBC DB = new DBC();
					DataTable dt = DB.ExecuteSqlDt(strSql);
					if(dt.Rows.Count > 0)
					{
						// Hashed the same way as at registration so it can be compared with the
						// stored hash.
						OldPWD = FormsAuthentication.HashPasswordForStoringInConfigFile(OldPWD,"MD5");
						if(OldPWD == dt.Rows[0][0].ToString())
						{
							NewPWD1 = FormsAuthentication.HashPasswordForStoringInConfigFile(NewPWD1,"MD5");

							strSql = "Update SysMaster Set MasterPassWord = '" + NewPWD1 + "' where MasterID = '" + SqlText.Quote(MasterID) + "'";
							try
							{
								DB.ExecuteSql(strSql);
								return 1;
							}
							catch
							{
								return 0;
							}
						}
						else
						{
							return 2;
						}
					}
					else
					{
						return 3;
					}

				}
				else
				{
					return 4;
				}
			}
			else
			{
				return 5;
			}
		}

	}
}

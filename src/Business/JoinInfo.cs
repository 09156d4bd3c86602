/*
 * Stores and manages investor applications in the JoinInfo table by building SQL text through
 * concatenation and running it through one DBC instance. Insert methods add rows. Count and list
 * methods read rows with Status 1, and the recycle methods read rows with Status 0. The two status
 * updates move rows between those sets, and ClearRecycle deletes the Status 0 rows for good. Every
 * string value passes through a SqlText helper before it is placed in the SQL.
 */
using System;
using System.Data;

using DB_Class;
namespace Business
{
	/// <summary>
	/// JoinInfo 的摘要说明。
	/// </summary>
	public class JoinInfo
	{
		/// <summary>
		/// Every method in this class runs its SQL through this one DBC instance.
		/// </summary>
		DBC DB = new DBC();
		public JoinInfo()
		{
		}

		/// <summary>
		/// 插入投资者申请信息(钻石加盟)
		/// </summary>
		/// <param name="username">用户名</param>
		/// <param name="tel1">电话1</param>
		/// <param name="tel2">电话2</param>
		/// <param name="email">邮件</param>
		/// <param name="txt">内容</param>
		/// <returns></returns>
		public int AddJoinInfo(string username,string tel1,string tel2,string email,string txt)
		{
			// This short form fills only five columns, so the other columns keep whatever defaults
			// the table gives them. Each value is wrapped in single quotes after SqlText.Quote
			// doubles any quote inside it, so a'b is written as 'a''b'.
			string strSql="insert into JoinInfo (realname,tel1,tel2,email,txt) values ('"+SqlText.Quote(username)+"','"+SqlText.Quote(tel1)+"','"+SqlText.Quote(tel2)+"','"+SqlText.Quote(email)+"','"+SqlText.Quote(txt)+"')";
			try
			{
				DB.ExecuteSql(strSql);
				return 1;
			}
			catch
			{
				// Any exception from the insert is swallowed and reported as 0, while success
				// returns 1, so callers must check the return value.
				return 0;
			}

		}
		/// <summary>
		/// 插入投资者申请信息
		/// </summary>
		/// <param name="username">用户名</param>
		/// <param name="tel1">电话1</param>
		/// <param name="tel2">电话2</param>
		/// <param name="email">邮件</param>
		/// <param name="mobile">移动电话</param>
		/// <param name="address">地址</param>
		/// <param name="zip">邮编</param>
		/// <param name="businesstype">经营模式</param>
		/// <param name="opentime">营业时间</param>
		/// <param name="liaojie">是否了解</param>
		/// <param name="kanfa">资金情况</param>
		/// <param name="txt">内容</param>
		/// <param name="city">城市</param>
		/// <returns></returns>
		public int AddJoinInfo(string username,string tel1,string tel2,string email,string mobile,string address,string zip,int businesstype,int opentime,int liaojie,int kanfa,string txt,string city)
		{
			// The four int parameters are written unquoted as numbers. Every string parameter is
			// quoted and escaped as in the short overload.
			string strSql="insert into JoinInfo (realname,tel1,tel2,email,mobile,address,zip,businesstype,opentime,liaojie,kanfa,txt,city) values ('"
				+SqlText.Quote(username)+"','"+SqlText.Quote(tel1)+"','"+SqlText.Quote(tel2)+"','"+SqlText.Quote(email)+"','"+SqlText.Quote(mobile)+"','"+SqlText.Quote(address)+"','"+SqlText.Quote(zip)+"',"+businesstype+","+opentime+"," + liaojie + "," + kanfa + ",'" + SqlText.Quote(txt) + "','" + SqlText.Quote(city) + "')";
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
		/// <summary>
		/// 获取记录数
		/// </summary>
		/// <param name="keyword">关键字</param>
		/// <param name="Orientation">地区选择</param>
		/// <param name="Sdate">开始日期</param>
		/// <param name="Edate">截至日期</param>
		/// <returns></returns>
		public int GetjoininfoCount(string keyword,string Orientation,string Sdate,string Edate)
		{
			string sOrientation="";
			// An Orientation of "1" or "2" adds a city IN filter with one of two fixed name lists.
			// Any other value, including null, leaves the city unfiltered.
			if(Orientation=="1")
				sOrientation=" and city in ('北京市','天津市','吉林省','山东省','河北省','陕西省','青海省','内蒙古自治区','宁夏回族自治区','西藏自治区','新疆维吾尔自治区','甘肃省','山西省','河南省','辽宁省','黑龙江省','江苏省','上海市','安徽省') ";
			else if(Orientation=="2")
				sOrientation=" and city in ('重庆市','香港特别行政区','湖北省','湖南省','四川省','江西省','福建省','海南省','广西壮族自治区','台湾省','广东省','浙江省','贵州省','云南省') ";
			else
				sOrientation="";

			// A row must have Status 1 and a Realname containing keyword, and an empty keyword
			// gives '%%', which matches every non-null name. The # signs delimit date literals,
			// and DateText removes any # already in the inputs. Both ends are exclusive: a start
			// date D gives createtime > #D 0:00:00#, so a row stamped exactly at midnight on D is
			// not counted.
			string strSql="select count(id) from joininfo where Realname like '%"+SqlText.Quote(keyword)+"%'  "+sOrientation+" and createtime> #"+SqlText.DateText(Sdate)+" 0:00:00# and createtime < #"+SqlText.DateText(Edate)+" 23:59:59# and Status =1 ";
			DataTable dt=DB.ExecuteSqlDt(strSql);
			// If the query returns no row, the count is 0.
			if(dt.Rows.Count>0)
				return Convert.ToInt32(dt.Rows[0][0]);
			else
				return 0;
		}
		/// <summary>
		/// 获取记录集
		/// </summary>
		/// <param name="keyword">关键字</param>
		/// <param name="Current">当前页</param>
		/// <param name="pagesize">每页记录数</param>
		/// <param name="Orientation">地区选择</param>
		/// <param name="Sdate">开始日期</param>
		/// <param name="Edate">截至日期</param>
		/// <returns></returns>
		public DataTable GetjoininfoList(string keyword,int Current,int pagesize,string Orientation,string Sdate,string Edate)
		{
			string sOrientation="";
			if(Orientation=="1")
				sOrientation=" and city in ('北京市','天津市','吉林省','山东省','河北省','陕西省','青海省','内蒙古自治区','宁夏回族自治区','西藏自治区','新疆维吾尔自治区','甘肃省','山西省','河南省','辽宁省','黑龙江省','江苏省','上海市','安徽省')";
			else if(Orientation=="2")
				sOrientation=" and city in ('重庆市','香港特别行政区','湖北省','湖南省','四川省','江西省','福建省','海南省','广西壮族自治区','台湾省','广东省','浙江省','贵州省','云南省')";
			else
				sOrientation="";

			// Uses the same Status, keyword, city and date filters as GetjoininfoCount, so that
			// count gives the total behind these pages. Newest IDs come first.
			string strSql="select * from joininfo where Realname like '%"+SqlText.Quote(keyword)+"%'  and Status =1 "+sOrientation+" and createtime> #"+SqlText.DateText(Sdate)+" 0:00:00# and createtime < #"+SqlText.DateText(Edate)+" 23:59:59# order by ID desc";
			// Current and pagesize are passed to ExecuteSqlDs together with a table name, and only
			// Tables[0] of the result is returned.
			DataSet ds=DB.ExecuteSqlDs(strSql,Current,pagesize,"joininfo");
			return ds.Tables[0];
		}
		/// <summary>
		/// 获取回收站记录数
		/// </summary>
		/// <param name="keyword">关键字</param>
		/// <returns></returns>
		public int GetRecycleCount(string keyword)
		{
			// Recycle-bin rows are those with Status 0, matched by keyword only, with no city or
			// date filter.
			string strSql="select count(id) from joininfo where Realname like '%"+SqlText.Quote(keyword)+"%'  and Status =0 ";
			DataTable dt=DB.ExecuteSqlDt(strSql);
			if(dt.Rows.Count>0)
				return Convert.ToInt32(dt.Rows[0][0]);
			else
				return 0;
		}
		/// <summary>
		/// 获取回收站记录集
		/// </summary>
		/// <param name="keyword">关键字</param>
		/// <param name="Current">当前页</param>
		/// <param name="pagesize">每页记录数</param>
		/// <returns></returns>
		public DataTable GetRecycleList(string keyword,int Current,int pagesize)
		{
			// Uses the same Status 0 and keyword filter as GetRecycleCount and orders the rows
			// newest ID first.
			string strSql="select * from joininfo where Realname like '%"+SqlText.Quote(keyword)+"%'  and Status =0 order by ID desc";
			DataSet ds=DB.ExecuteSqlDs(strSql,Current,pagesize,"joininfo");
			return ds.Tables[0];
		}
		/// <summary>
		/// 获取投资者信息
		/// </summary>
		/// <param name="ID">投资者系统ID</param>
		/// <returns></returns>
		public DataTable GetjoininfoDt(string ID)
		{
				// IdList keeps only digits, commas, minus signs and spaces, so "12abc" becomes
				// "12". Here the result follows =, so it takes one ID, while the update methods
				// below accept a comma-separated list inside IN.
				string strSql="select * from joininfo where id = "+SqlText.IdList(ID);
				DataTable dt=DB.ExecuteSqlDt(strSql);
				return dt;
		}
		/// <summary>
		/// 删除投资者信息
		/// </summary>
		/// <param name="ID">投资者ID</param>
		/// <returns></returns>
		public int DeletejoininfoF(string ID)
		{
			// This is a soft delete: matching rows get Status 0 and move to the recycle bin, where
			// Recyclejoininfo can restore them. ID may be a list such as "3,7,9".
			string strSql="update joininfo set Status = 0 where id in("+SqlText.IdList(ID)+")";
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
		/// <summary>
		/// 恢复投资者信息
		/// </summary>
		/// <param name="ID">用户集合</param>
		/// <returns></returns>
		public int Recyclejoininfo(string ID)
		{
			// Sets Status back to 1, so the rows appear again in GetjoininfoList and
			// GetjoininfoCount.
			string strSql="update joininfo set Status = 1 where id in("+SqlText.IdList(ID)+")";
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
		/// <summary>
		/// 清除已删除信息
		/// </summary>
		/// <returns></returns>
		public int ClearRecycle()
		{
			// Permanently removes every row in the recycle bin. Restored rows are untouched
			// because they have Status 1.
			string strSql="delete from joininfo where Status = 0";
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
	}
}

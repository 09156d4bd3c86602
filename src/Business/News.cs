/*
 * Reads and maintains News rows by building SQL through string concatenation and running it
 * through one DBC instance. NewsStatus 1 marks live items and 0 marks items in the recycle bin.
 * DeleteNewsInfoF and DeleteRecycle move items between those two states, while ClearRecycle,
 * DeleteNewsInfo and DeleteNewsInfoForCatalogID remove rows outright. Catalog -1 holds a separate
 * group read by GetPostList and GetPostInfoCount, and several news queries leave it out with
 * catalogid>-1 or catalogid>=0. AddNewsInfo calls ChkNewsTitle first and refuses a title that a
 * live item already uses.
 */
using System;
using System.Data;

using DB_Class;
namespace Business
{
	/// <summary>
	/// News 的摘要说明。
	/// </summary>
	public class News
	{
		/// <summary>
		/// Every query in this class runs through this one DBC instance.
		/// </summary>
		DBC DB = new DBC();
		public News()
		{

		}
		/// <summary>
		/// Counts every row in the given catalog, whatever its NewsStatus. IdList reduces ID to
		/// digits, commas, minus signs and spaces before it is appended.
		/// </summary>
		public int GetInfoCountFotCatalog(string ID)
		{
			string strSql="select Count(ID) from News Where CatalogID = "+SqlText.IdList(ID);
			return DB.ExecuteCount(strSql);
		}

		/// <summary>
		/// 图片新闻内容 
		/// </summary>
		/// <param name="NCatalogID"></param>
		/// <param name="InfoCount"></param>
		/// <returns></returns>
		public DataTable GetNewsImgList(int NCatalogID,int InfoCount)
		{
			string NID="";
			// A catalog of 0 means no catalog filter, although catalogid>=0 still drops the -1
			// group. InfoCount becomes the TOP limit, so 5 gives select top 5. Only rows with a
			// non-empty SPicPath are returned, hot items first and then newest ID.
			if(NCatalogID!=0)
				NID=" and CatalogID = "+NCatalogID;
			string strSql="select top "+InfoCount+"  ID,NewsTitle,SPicPath from News where NewsStatus = 1 "+NID+" and catalogid>=0 and SPicPath <> '' order by NewsHot desc,ID desc";
			DataTable dtMan=DB.ExecuteSqlDt(strSql);
			return dtMan;
		}

		/// <summary>
		/// 根据NewsTitle检查资讯是否存在并返回是否要跳转入会员更新处理
		/// </summary>
		/// <param name="NewsTitle"></param>
		/// <param name="ID"></param>
		/// <returns>1表示存在，0表示不存在</returns>
		public int ChkNewsTitle(string NewsTitle,int ID)
		{
			string strSql="select id from News where NewsTitle ='"+SqlText.Quote(NewsTitle)+"' and NewsStatus = 1";
			DataTable dt=DB.ExecuteSqlDt(strSql);
			// Returns 1 only when the first live row with this exact title has an ID other than
			// the given one, so an item being edited does not clash with itself. Passing -1, as
			// AddNewsInfo does, makes any live match count. Only the first returned row is
			// checked.
			if(dt.Rows.Count>0 && Convert.ToInt32(dt.Rows[0][0])!=ID)
				return 1;
			else
				return 0;
		}

		/// <summary>
		/// 资讯列表 
		/// </summary>
		/// <param name="NCatalogID"></param>
		/// <param name="InfoCount"></param>
		/// <returns></returns>
		public DataTable GetNewsAreaList(int NCatalogID,int InfoCount)
		{
			string NID="";
			if(NCatalogID!=0)
				NID=" and CatalogID = "+NCatalogID;
			// Uses the same catalog rule and TOP limit as GetNewsImgList but has no picture
			// condition. Ties on NewsHot are broken by newer CreateTime and then by higher ID.
			string strSql="select top "+InfoCount+"  ID,NewsTitle,CreateTime from News where NewsStatus = 1 "+NID+" and catalogid>=0 order by NewsHot desc,CreateTime desc,id desc";
			DataTable dtMan=DB.ExecuteSqlDt(strSql);
			return dtMan;
		}

		#region Acticle
		/// <summary>
		/// 新闻搜索 
		/// </summary>
		/// <param name="keyword"></param>
		/// <param name="CatalogID"></param>
		/// <returns></returns>
		public DataTable GetNewsList(string keyword,int CatalogID)
		{
			string NID="";
			if(CatalogID!=0)
				NID=" and CatalogID = "+CatalogID;
			// Unpaged search over live items whose title contains keyword. Unlike the paged
			// overload, it does not exclude catalog -1 when CatalogID is 0.
			string strSql="select ID,NewsTitle,CatalogID,NewsSource,CreateTime,ReadCount,NewsHot,NewsStatus,PicPath from News where NewsStatus = 1 and NewsTitle like '%"+SqlText.Quote(keyword)+"%' "+NID+"  order by NewsHot desc,id desc";
			DataTable dtMan=DB.ExecuteSqlDt(strSql);
			return dtMan;
		}

		public DataTable GetNewsListImg(int CatalogID)
		{
			string NID="";
			// Only a positive CatalogID adds a catalog filter, and the catalogid >0 clause drops
			// catalogs 0 and -1 in every case. SPicPath must be neither null nor empty.
			if(CatalogID>0)
				NID=" and CatalogID = "+CatalogID;
			string strSql="select * from News where NewsStatus = 1 "+NID+" and (SPicPath <>'' and SPicPath is not null) and catalogid >0 order by ID desc";
			DataTable dtMan=DB.ExecuteSqlDt(strSql);
			return dtMan;
		}

		/// <summary>
		/// 新闻搜索 
		/// </summary>
		/// <param name="keyword"></param>
		/// <param name="CatalogID"></param>
		/// <param name="Current"></param>
		/// <param name="pagesize"></param>
		/// <returns></returns>
		public DataTable GetNewsList(string keyword,int CatalogID,int Current,int pagesize)
		{
			string NID="";
			if(CatalogID!=0)
				NID=" and CatalogID = "+CatalogID;
			string strSql="";
			// A CatalogID of -1 selects only the -1 group. Any other value keeps catalogid>-1, and
			// a nonzero value also adds an exact match, so 3 gives CatalogID = 3 and catalogid>-1,
			// while 0 lists every catalog from 0 up.
			if(CatalogID==-1)
				strSql="select * from News where NewsStatus = 1 and NewsTitle like '%"+SqlText.Quote(keyword)+"%' and catalogid=-1   order by NewsHot desc,id desc";
			else
				strSql="select * from News where NewsStatus = 1 and NewsTitle like '%"+SqlText.Quote(keyword)+"%' "+NID+" and catalogid>-1  order by NewsHot desc,id desc";
			
			DataSet ds=DB.ExecuteSqlDs(strSql,Current,pagesize,"newslist");
			return ds.Tables[0];
		}

		/// <summary>
		/// 人才动态列表 
		/// </summary>
		/// <param name="keyword"></param>
		/// <param name="CatalogID"></param>
		/// <param name="Current"></param>
		/// <param name="pagesize"></param>
		/// <returns></returns>
	
		public DataTable GetPostList(string keyword,int CatalogID,int Current,int pagesize)
		{
			// Lists live items of catalog -1, hot items first and then by newest CreateTime, one
			// page at a time.
			string strSql="select * from News where NewsStatus = 1 and catalogid =-1 order by NewsHot desc,CreateTime desc";
			DataSet ds=DB.ExecuteSqlDs(strSql,Current,pagesize,"newslist");
			return ds.Tables[0];
		}

		/// <summary>
		/// 新闻搜索 
		/// </summary>
		/// <param name="keyword"></param>
		/// <param name="CatalogID"></param>
		/// <param name="Current"></param>
		/// <param name="pagesize"></param>
		/// <returns></returns>
		public DataTable GetRecycleList(string keyword,int CatalogID,int Current,int pagesize)
		{
			string NID="";
			if(CatalogID>0)
				NID=" and CatalogID = "+CatalogID;
			string strSql="select ID,NewsTitle,CatalogID,NewsSource,CreateTime,ReadCount,NewsHot,NewsStatus,PicPath from News where NewsStatus = 0 and NewsTitle like '%"+SqlText.Quote(keyword)+"%' "+NID+" order by ID desc";
			DataSet ds=DB.ExecuteSqlDs(strSql,Current,pagesize,"newslist");
			// When the page has no rows, a new DataTable with no columns is returned instead of
			// the query's table, so callers cannot rely on column names when nothing matches.
			if(ds.Tables[0].Rows.Count>0)
				return ds.Tables[0];
			else
				return new DataTable();
		}

		/// <summary>
		/// 获取记录信息 
		/// </summary>
		/// <param name="ID"></param>
		/// <returns></returns>
		public DataTable GetNewsInfo(int ID)
		{
			// ID is an int, so it is appended as a number without quotes. Any exception from the
			// query yields null rather than an empty table, so callers must check for null.
			string strSql = "select * from News where id = " + ID;
			try
			{
				DataTable dt=DB.ExecuteSqlDt(strSql);
				return dt;
			}
			catch
			{
				return null;
			}
		}
		/// <summary>
		/// 获取新闻的最新ID 
		/// </summary>
		public string GetTopNewsID(string CID)
		{
			string strSql="";
			// A CID of "0" means the newest live item in any catalog. Otherwise CID is parsed with
			// Convert.ToInt16, which runs before the try block, so a non-numeric value or one
			// above 32767 throws to the caller.
			if(CID!="0")
				strSql="select top 1 ID from News where NewsStatus = 1 and catalogid = "+Convert.ToInt16(CID)+" order by id desc";
			else
				strSql="select top 1 ID from News where NewsStatus = 1  order by id desc";
			try
			{
				DataTable dt=DB.ExecuteSqlDt(strSql);
				// With no matching row, Rows[0] throws and the catch returns "0", the same string
				// that means any catalog on input.
				return dt.Rows[0][0].ToString();
			}
			catch
			{
				return "0";
			}
		}

		public int AddNewsInfo(string NewsTitle,int CatalogID,string NewsSource,string NewsContent,string PicPath,string SPicPath,string Input_time)
		{
			// An ID of -1 makes any live item with this title a duplicate. A duplicate returns 2
			// and inserts nothing, so the results are 1 for inserted, 2 for duplicate and 0 for a
			// failed insert.
			int a=this.ChkNewsTitle(NewsTitle,-1);
			if(a==1)
			{
				return 2;
			}
			else
			{
				// CreateTime is written as the quoted Input_time string, so the database parses
				// it. CatalogID is written as a bare number.
				string strSql="insert into News(NewsTitle,CatalogID,NewsSource,NewsContent,PicPath,SPicPath,CreateTime) Values ('"+SqlText.Quote(NewsTitle)+"',"+CatalogID+",'"+SqlText.Quote(NewsSource)+"','"+SqlText.Quote(NewsContent)+"','"+SqlText.Quote(PicPath)+"','"+SqlText.Quote(SPicPath)+"','"+SqlText.Quote(Input_time)+"')";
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

		public int UpdateNewsInfo(string NewsTitle,int CatalogID,string NewsSource,string NewsContent,string PicPath,string SPicPath,string Input_time,int ID)
		{
			// Performs no duplicate-title check, unlike AddNewsInfo; a caller that needs one can
			// call ChkNewsTitle with this ID first. The row is chosen by the int ID, and every
			// listed column is overwritten.
			string strSql = "update News set NewsTitle='"+SqlText.Quote(NewsTitle)+"',CatalogID = "+CatalogID+",NewsSource='"+SqlText.Quote(NewsSource)+"',NewsContent='"+SqlText.Quote(NewsContent)+"',PicPath='"+SqlText.Quote(PicPath)+"',SPicPath='"+SqlText.Quote(SPicPath)+"',CreateTime='"+SqlText.Quote(Input_time)+"' where id = " + ID;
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
		/// 阅读数+1
		/// </summary>
		/// <param name="ID"></param>
		/// <returns></returns>
		public int UpdateNewsReadCount(int ID)
		{
			// The increment happens inside the SQL, so the new count does not depend on a value
			// read earlier.
			string strSql = "update News set ReadCount=ReadCount +1 where id = " + ID;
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
		/// 软删除新闻信息 
		/// </summary>
		/// <param name="ID"></param>
		/// <returns></returns>
		public int DeleteNewsInfoF(string ID)
		{
			// This is a soft delete: rows get NewsStatus 0 and show up in GetRecycleList, and
			// DeleteRecycle reverses it. ID may be a comma-separated list such as "4,8".
			string strSql = "update News set NewsStatus = 0 where id in("+SqlText.IdList(ID)+")";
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
		/// 置顶新闻
		/// </summary>
		/// <param name="ID"></param>
		/// <param name="s"></param>
		/// <returns></returns>
		public int HotNewsInfo(string ID,int s)
		{
			// s is written as the new NewsHot value for every listed ID. The lists sort by NewsHot
			// descending, so a larger s places items earlier.
			string strSql = "update News set NewsHot = "+s+" where id in("+SqlText.IdList(ID)+")";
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
		/// 更改资讯栏目
		/// </summary>
		/// <param name="ID"></param>
		/// <param name="c"></param>
		/// <returns></returns>
		public int ChaCataNewsInfo(string ID,int c)
		{
			// Moves every listed item to catalog c. A c of -1 moves them into the group read by
			// GetPostList.
			string strSql = "update News set CatalogID = "+c+" where id in("+SqlText.IdList(ID)+")";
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
		/// 恢复新闻信息 
		/// </summary>
		/// <param name="ID"></param>
		/// <returns></returns>
		public int DeleteRecycle(string ID)
		{
			// Sets NewsStatus back to 1, which returns the listed items from the recycle bin to
			// the live lists.
			string strSql = "update News set NewsStatus = 1 where id in("+SqlText.IdList(ID)+")";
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
		/// 清空回收站内容
		/// </summary>
		/// <returns></returns>
		public int ClearRecycle()
		{
			// Permanently removes every NewsStatus 0 row in every catalog.
			string strSql = "delete from News where NewsStatus = 0";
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
		/// 删除新闻信息
		/// </summary>
		/// <param name="ID"></param>
		/// <returns></returns>
		public int DeleteNewsInfo(string ID)
		{
			// Deletes the listed IDs whatever their NewsStatus, without passing through the
			// recycle bin.
			string strSql = "delete from News where id in("+SqlText.IdList(ID)+")";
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
		/// 删除栏目时,删除该栏目下的所有的信息
		/// </summary>
		/// <param name="CatalogID"></param>
		/// <returns></returns>
		public int DeleteNewsInfoForCatalogID(int CatalogID)
		{
			// Deletes all rows in the catalog, live or recycled, because no NewsStatus condition
			// is added.
			string strSql = "delete from News where CatalogID="+CatalogID.ToString();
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
		/// 获资讯记录数 
		/// </summary>
		/// <returns></returns>
		public int GetNewsInfoCount(string keyword,int CatalogID)
		{
			string Catalog = "";
			string strCase = " NewsStatus = 1 ";
			// 输入参数
			if(CatalogID != 0)
				Catalog = " and CatalogID = " + CatalogID;
			// keyword must not be null because Length is read directly, and an empty keyword adds
			// no title filter. The trailing catalogid>-1 leaves out catalog -1, so a CatalogID of
			// -1 produces CatalogID = -1 and catalogid>-1 together and counts 0.
			if(keyword.Length > 0)
				strCase = strCase + " and NewsTitle like '%" +SqlText.Quote(keyword)+ "%'";
			string strSql = "select count(ID) from News where " + strCase + " " + Catalog+" and catalogid>-1";
			DataTable dt=DB.ExecuteSqlDt(strSql);
			if(dt.Rows.Count>0)
				return Convert.ToInt32(dt.Rows[0][0]);
			else
				return 0;
		}

		/// <summary>
		/// 获人才动态记录数 
		/// </summary>
		/// <returns></returns>
		public int GetPostInfoCount(string keyword,int CatalogID)
		{
			// Counts every catalog -1 row, live or recycled.
			string strSql = "select count(ID) from News where  catalogid =-1";
			DataTable dt=DB.ExecuteSqlDt(strSql);
			if(dt.Rows.Count>0)
				return Convert.ToInt32(dt.Rows[0][0]);
			else
				return 0;
		}

		/// <summary>
		/// 获资讯记录数 
		/// </summary>
		/// <returns></returns>
		public int GetRecycleCount(string keyword,int CatalogID)
		{
			string Catalog = "";
			string strCase = " NewsStatus = 0 ";
			// 输入参数
			if(CatalogID > 0)
				Catalog = " and CatalogID = " + CatalogID;
			if(keyword.Length > 0)
				strCase = strCase + " and NewsTitle like '%" +SqlText.Quote(keyword)+ "%'";
			string strSql = "select count(ID) from News where " + strCase + " " + Catalog;
			DataTable dt=DB.ExecuteSqlDt(strSql);
			if(dt.Rows.Count>0)
				return Convert.ToInt32(dt.Rows[0][0]);
			else
				return 0;
		}

		#endregion
	}
}

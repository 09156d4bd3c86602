/*
 * Manages rows of the Cases table, where Casestatus 1 marks a listed case and 0 a case in the
 * recycle bin: soft delete sets 0, restore sets 1, and ClearRecycle removes the 0 rows for good.
 * The listing and counting methods share one filter, an optional CatalogID plus a LIKE match on
 * CaseName, and active lists sort by CaseHot and then by ID, newest first. Text goes through
 * SqlStr and comma separated ID lists through SqlIds before being concatenated into SQL. Writes
 * return 1 on success and 0 when the statement throws, and add or update return 2 when
 * ChkCaseTitle reports the title as taken.
 */
using System;
using System.Data ;
using DB_Class;

namespace Business
{
  public class Cases
  {   
    DBC DB = new DBC();
    public Cases(){}
    //转义SQL字符串中的单引号
    private static string SqlStr(string value)
    {
      return value == null ? value : value.Replace("'", "''");
    }
    //检查ID列表只含数字和逗号
    private static string SqlIds(string ids)
    {
      // null is returned unchanged and concatenates as an empty list.
      if (ids == null)
        return ids;
      foreach (char ch in ids)
      {
        // A list such as "3, 5,8" passes unchanged; any other character turns the whole list into
        // NULL, and id in(NULL) matches no row. An empty string also passes and leaves id in(),
        // which the database rejects, so the caller returns 0.
        if (!char.IsDigit(ch) && ch != ',' && ch != ' ')
          return "NULL";
      }
      return ids;
    }
    //检查标题是否存在
    public int ChkCaseTitle(string CaseName, int ID)
		{
      string sql="select id from Cases where CaseName ='" + SqlStr(CaseName) + "' and Casestatus = 1";
			DataTable dt = DB.ExecuteSqlDt(sql);
      // Only the first matching active row is compared, and it counts as a clash unless its id
      // equals ID; UpdateCaseInfo passes the case's own id so keeping its title is allowed. Titles
      // of recycled cases are not checked.
      if (dt.Rows.Count > 0 && Convert.ToInt32(dt.Rows[0][0]) != ID)
				return 1; //存在
			else
				return 0; //不存在
		}
    //得到决策列表DataTable
    public DataTable GetCaseList(string keyword, int CatalogID)
		{   
      string CatalogSql = "";
      // A CatalogID of 0 or below leaves out the catalog filter and lists every catalog.
      if (CatalogID > 0)
        CatalogSql = " and CatalogID = " + CatalogID;
			// A null keyword concatenates as empty, giving LIKE '%%', which matches every non-null
			// CaseName.
			string sql = "select * from Cases where Casestatus = 1 and CaseName like '%" + SqlStr(keyword) + "%' " + CatalogSql;
      sql += " order by CaseHot desc,ID desc";
			DataTable dt = DB.ExecuteSqlDt(sql);  
      try
      {
        return dt;
      }
      catch
      {
          return null;
      }
		}//Function End
    //得到决策列表DataTable
    public DataTable GetCaseList(string keyword, int CatalogID, int infocount)
    {
      string CatalogSql = "";
      if (CatalogID > 0)
        CatalogSql = " and CatalogID = " + CatalogID;
      // infocount follows top, so at most that many rows come back, in the same order as the
      // unlimited list.
      string sql = "select top " + infocount + " * from Cases where Casestatus = 1 and CaseName like '%" + SqlStr(keyword) + "%' " + CatalogSql;
      sql += "  order by CaseHot desc,ID desc";
      DataTable dt = DB.ExecuteSqlDt(sql);
      try
      {
        return dt;
      }
      catch
      {
          return null;
      }
    }//Function End
    //得到决策分页列表DataTable
    public DataTable GetCaseList(string keyword, int CatalogID, int Current, int pagesize)
    {
      string CatalogSql = "";
      if (CatalogID > 0)
        CatalogSql = " and CatalogID = " + CatalogID;
      string sql = "select * from Cases where Casestatus = 1 and CaseName like '%" + SqlStr(keyword) + "%' " + CatalogSql;
      sql += "  order by CaseHot desc,ID desc";
      // Paging is done by DB.ExecuteSqlDs with Current and pagesize; this method returns its first
      // table, or null when reading it throws.
      DataSet ds = DB.ExecuteSqlDs(sql, Current, pagesize, "Caselist");
      try
      {
          return ds.Tables[0];
      }
      catch
      {
          return null;
      }
    }//Function End
    public DataTable GetRecycleList(string keyword, int CatalogID, int Current, int pagesize)
    {
      string CatalogSql = "";
      if (CatalogID > 0)
        CatalogSql = " and CatalogID = " + CatalogID;
      // Only the columns needed for the recycle bin list are selected, ordered by ID alone.
      string sql = "select ID,CaseName,CatalogID,CreateTime,ReadCount,CaseHot,Casestatus from Cases where Casestatus = 0 and CaseName like '%" + SqlStr(keyword) + "%' " + CatalogSql;
      sql += " order by ID desc";
      DataSet ds = DB.ExecuteSqlDs(sql, Current, pagesize, "Caselist");
      return ds.Tables[0];
    }
    //得到指定ID决策信息
    public DataTable GetCaseInfo(int ID)
    {
      string sql = "select * from Cases where id = " + ID;
      try
      {
        DataTable dt = DB.ExecuteSqlDt(sql);
        return dt;
      }
      catch
      {
        return null;
      }
    }//Function End
		//添加决策信息
    public int AddCaseInfo(string CaseName, int CatalogID, string UserList, string PicPath, string SPicPath, string CaseContent)
    {
      // -1 matches no existing id, so any active case with this title counts as a clash.
      int chk = ChkCaseTitle(CaseName, -1);
      if (chk == 1)//存在
        return 2;
      else
      {
        string sql = "insert into Cases(CaseName,CatalogID,UserList,PicPath,SPicPath,CaseContent) Values ('" + SqlStr(CaseName) + "'," + CatalogID + ",'" + SqlStr(UserList) + "','" + SqlStr(PicPath) + "','" + SqlStr(SPicPath) + "','" + SqlStr(CaseContent) + "')";
        try
        {
          DB.ExecuteSql(sql);
          return 1;
        }
        catch
        {
          return 0;
        }
      }
    }
		//更新决策信息
    public int UpdateCaseInfo(string CaseName, int CatalogID, string UserList, string PicPath, string SPicPath, string CaseContent, int ID)
		{
      int chk = ChkCaseTitle(CaseName, ID);
      if (chk == 1)//已存在
        return 2;
      else
      {
        string sql = "update Cases set CaseName='" + SqlStr(CaseName) + "',CatalogID = " + CatalogID + ",UserList = '" + SqlStr(UserList) + "',";
        sql +="PicPath='" + SqlStr(PicPath) + "',SPicPath='" + SqlStr(SPicPath) + "',CaseContent='" + SqlStr(CaseContent) + "' where id = " + ID;
        try
        {
          DB.ExecuteSql(sql);
          return 1;
        }
        catch
        {
          return 0;
        }
      }
    }//Function End
    //置回收区指定ID决策信息
    public int DeleteCaseInfoF(string ID)
		{
      // Soft delete: the rows stay in the table with Casestatus 0 and appear only in the recycle
      // bin methods.
      string sql = "update Cases set Casestatus = 0 where id in(" + SqlIds(ID) + ")";
      try
      {
          DB.ExecuteSql(sql);
          return 1;
      }
      catch
      {
          return 0;
      }
    }//Function End
    //推荐指定ID决策信息
    public int HotCaseInfo(string ID, int s)
    {
          // s is written into CaseHot of every listed id; since active lists sort by CaseHot
          // first, a higher value moves a case ahead.
          string sql = "update Cases set CaseHot = " + s + " where id in(" + SqlIds(ID) + ")";
      try
      {
          DB.ExecuteSql(sql);
          return 1 ;
      }
      catch
      {
          return 0;
      }
    }//Function End
    //从回收站还原指定ID决策信息
    public int DeleteRecycle(string ID)
    {
      // Restores the listed cases by setting them back to active.
      string sql = "update Cases set Casestatus = 1 where id in(" + SqlIds(ID) + ")";
      try
      {
        DB.ExecuteSql(sql);
        return 1;
      }
      catch
      {
        return 0;
      }
    }//Function End
		//清除回收站
		public int ClearRecycle()
		{
			string sql = "delete from Cases where Casestatus = 0";
      try
      {
          DB.ExecuteSql(sql);
          return 1;
      }
      catch
      {
          return 0;
      }
		}//Function End
		//删除指定ID决策信息
		public int DeleteCaseInfo(string ID)
		{
			// Deletes the listed ids whatever their Casestatus, active or recycled.
			string sql = "delete from Cases where id in(" + SqlIds(ID) + ")";
      try
      {
          DB.ExecuteSql(sql);
          return 1;
      }
      catch
      {
          return 0;
      }
		}//Function End
    //得到决策信息数量
    public int GetCaseInfoCount(string keyword, int CatalogID)
		{
      string CatalogSql = "";
      string KeySql = " Casestatus = 1 ";
      if (CatalogID > 0) //决策信息栏目
        CatalogSql = " and CatalogID = " + CatalogID;
      // keyword must not be null here because its Length is read; an empty keyword leaves out the
      // LIKE filter.
      if (keyword.Length > 0) //标题
        KeySql += " and CaseName like '%" + SqlStr(keyword) + "%'";
			string confsql = "select count(ID) from Cases where " + KeySql + " " + CatalogSql; 
			DataTable dt = DB.ExecuteSqlDt(confsql);
			if (dt.Rows.Count > 0)
				return Convert.ToInt32(dt.Rows[0][0]);
			else
				return 0;
		}//Function End
    //得到回收站决策信息数量
    public int GetRecycleCount(string keyword, int CatalogID)
    {
      string CatalogSql = "";
      string KeySql = " Casestatus = 0 ";
      if (CatalogID > 0) 
        CatalogSql = " and CatalogID = " + CatalogID;
      if (keyword.Length > 0) //标题
        KeySql += " and CaseName like '%" + SqlStr(keyword) + "%'";
      string confsql = "select count(ID) from Cases where " + KeySql + " " + CatalogSql;
      DataTable dt = DB.ExecuteSqlDt(confsql);
      if (dt.Rows.Count > 0)
        return Convert.ToInt32(dt.Rows[0][0]);
      else
        return 0;
    }//Function End
    //更新指定ID决策信息阅读数量
    public int UpdateCaseReadCount(int ID)
    {
      // The increment is done by the UPDATE itself, with no read of the old value in this code.
      string userSql = "update Cases set ReadCount=ReadCount +1 where id = " + ID;
      try
      {
        DB.ExecuteSql(userSql);
        return 1;
      }
      catch
      {
        return 0;
      }
    }
    //得到最大ID
    public string GetTopCaseID()
    {
      string sqlStr = "select top 1 ID from Cases where CaseStatus = 1 order by id desc";
      try
      {
        DataTable dt = DB.ExecuteSqlDt(sqlStr);
          // With no active case, Rows[0] throws and "0" is returned.
          return dt.Rows[0][0].ToString();
      }
      catch
      {
          return "0";
      }
    }
    //Class End
  }
}

/*
 * Handles guestbook messages in the Gbook table, where Status 1 marks a visible message and 0 one
 * in the recycle bin. Soft delete and restore flip Status for a comma separated ID list checked by
 * SqlIds, ClearRecycle removes the Status 0 rows, and ReGbook stores a reply in Re. Each count
 * method shares its filter with the matching list method so a count can pair with a paged list,
 * and Re set to 1 limits both to messages that have a reply.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using DB_Class;

namespace Business
{
	public class Gbook
	{
		DBC DB=new DBC ();
    public Gbook(){}
    //转义SQL字符串中的单引号
    private static string SqlStr(string value)
    {
      // Doubling each quote keeps the value inside its SQL literal; null becomes an empty value in
      // the concatenated statement.
      return value == null ? value : value.Replace("'", "''");
    }
    //检查ID列表只含数字和逗号
    private static string SqlIds(string ids)
    {
      if (ids == null)
        return ids;
      foreach (char ch in ids)
      {
        // Any character other than a digit, comma or space replaces the whole list with NULL,
        // which matches no row.
        if (!char.IsDigit(ch) && ch != ',' && ch != ' ')
          return "NULL";
      }
      return ids;
    }
    //根据不同类型取相关留言总数
    public int GetGbookCount(string keyword,int Re)
		{
      string retypesql = "";
      if (Re == 1)
				retypesql=" and Re is not null ";
			string sql = "";
			sql = "select count(id) from Gbook where  Status =1 " + retypesql + "";
			DataTable dt = DB.ExecuteSqlDt(sql);
			if (dt.Rows.Count>0)
				return Convert.ToInt16 (dt.Rows[0][0]);
			else
				return 0;
		}//Function End
    //根据不同类型取相关留言信息
    public DataTable GetGbookList(string keyword, int Re, int Current, int pagesize)
		{   
      string retypesql = "";
      if (Re == 1)
				retypesql=" and Re is not null ";
      string sql = "";
      sql = "select * from Gbook where  Status =1 " + retypesql + " order by ID desc";
			// Paging is passed to DB.ExecuteSqlDs with Current and pagesize, and its first table
			// is returned.
			DataSet ds=DB.ExecuteSqlDs(sql,Current,pagesize,"Gbook");
			return ds.Tables [0];
		}//Function End
    //取回收站留言数
    public int GetRecycleCount(string keyword,int Re)
		{
      string retypesql="";
      if (Re == 1)
				retypesql=" and Re != '' ";
			// A null keyword concatenates as empty, so LIKE '%%' keeps every message with non-null
			// Content.
			string sql = "select count(id) from Gbook where Content like '%" + SqlStr(keyword) + "%'  and Status =0 " + retypesql + "";
			DataTable dt = DB.ExecuteSqlDt(sql);
			if (dt.Rows.Count>0)
				return Convert.ToInt32 (dt.Rows[0][0]);
			else
				return 0;
		}//Function End
    //取回收站留言信息
    public DataTable GetRecycleList(string keyword,int Re,int Current, int pagesize)
		{   
      string retypesql="";
      if (Re == 1)
				retypesql=" and Re != '' ";
      string sql = "select * from Gbook where Content like '%" + SqlStr(keyword) + "%'  and Status =0 " + retypesql + " order by ID desc";
			DataSet ds=DB.ExecuteSqlDs(sql,Current,pagesize,"Gbook");
			return ds.Tables [0];
		}//Function End
   
    //添加留言信息
    public int AddGbookInfo(string UserName, string Email, string Tel, string Content, int Hidden, string city)
		{
			string userSql="insert into Gbook (UserName,Email,Tel,Hidden,Content,city) values ('" + SqlStr(UserName) + "','" + SqlStr(Email) + "','" + SqlStr(Tel) + "'," + Hidden + ",'" + SqlStr(Content) + "','" + SqlStr(city) + "')";
      try
      {
          DB.ExecuteSql(userSql);
          return 1;
      }
      catch
      {
          return 0;
      }
		}//Function End
    //取得指定ID留言信息
    public DataTable GetGbookDt(string ID)
    {
      // A single id is expected; an invalid one becomes id = NULL, which matches no row under
      // standard SQL comparison.
      string sql = "select * from Gbook where id = " + SqlIds(ID);
      DataTable dt = DB.ExecuteSqlDt(sql);
      return dt;
    }
    //刪除指定ID留言信息
    public int DeleteGbookF(string ID)
		{
			string confsql="update Gbook set Status = 0 where id in(" + SqlIds(ID) + ")";
      try
      {
          DB.ExecuteSql(confsql);
          return 1;
      }
      catch
      {
          return 0;
      }

		}//Function End
    //从回收站还原指定ID的留言信息
    public int RecycleGbook(string ID)
		{
			string confsql="update Gbook set Status = 1 where id in(" + SqlIds(ID) + ")";
      try
      {
          DB.ExecuteSql(confsql);
          return 1;
      }
      catch
      {
          return 0;
      }
		}//Function End
    //回复留言
    public int ReGbook(string Re, string ID)
		{
			// Any earlier reply in Re is overwritten.
			string confsql="update Gbook set Re= '" + SqlStr(Re) + "' where id =" + SqlIds(ID);
      try
      {
          DB.ExecuteSql(confsql);
          return 1;
      }
      catch
      {
          return 0;
      }
		}//Function End
    //清除回收站留言
    public int ClearRecycle()
		{
			// Permanently removes every recycled message, whatever its reply state.
			string confsql="delete from Gbook where Status = 0";
      try
      {
          DB.ExecuteSql(confsql);
          return 1;
      }
      catch
      {
          return 0;
      }
		}//Function End
  }//Class End
}

/*
 * Reads and maintains rows of the CaseCatalog table through one DBC instance, building each SQL
 * statement by concatenation with text values passed through SqlStr. AddCatalogInfo and
 * UpdateCatalogInfo first call ChkCatalogName and return 2 when the name is taken, otherwise 1 on
 * success and 0 when the statement throws.
 */
using System;
using System.Data ;
using DB_Class;

namespace Business
{
  public class CaseCatalog
  {   
    DBC DB = new DBC();
    public CaseCatalog(){}
    //转义SQL字符串中的单引号
    private static string SqlStr(string value)
    {
      // Doubling each quote keeps the value inside its SQL literal, so it's becomes it''s; null
      // passes through and concatenates as an empty string.
      return value == null ? value : value.Replace("'", "''");
    }
    //检查栏目名称是否存在
    public int ChkCatalogName(string CatalogName)
		{
      string sql="select id from CaseCatalog where CatalogName ='" + SqlStr(CatalogName) + "'";
     
			DataTable dt = DB.ExecuteSqlDt(sql);
			if (dt.Rows.Count > 0)
				return 1; //存在
			else
				return 0; //不存在
		}
    //从数据库得到独立应用分类列表DataTable
    public DataTable GetCatalogTable(int CatalogID)
    {
      // Returns the direct children of CatalogID, matched on CatalogParentId, in CatalogID order.
      string sql = "select * from CaseCatalog Where CatalogParentId = " + CatalogID + " order by CatalogID";
      DataTable dt = DB.ExecuteSqlDt(sql);
      return dt;
    }
    //得到整体分类树状结构
    public DataTable GetCatalogTable( )
    {
      // Returns every catalog in one table, so the caller builds the tree from CatalogParentId.
      string sql = "select * from CaseCatalog order by CatalogID";
      DataTable dt = DB.ExecuteSqlDt(sql);
      return dt;
    }
    //得到指定ID分类名称
    public string GetCatalogName(int CatalogID)
		{
			string sql = "select CatalogName from CaseCatalog where CatalogID = " + CatalogID;
			try
			{
				// With no matching row, Rows[0] throws and the catch returns an empty string.
				return DB.ExecuteSqlDt(sql).Rows[0][0].ToString();
			}
			catch
			{
				return "";
			}
		}
    //得到指定ID分类信息
    public DataTable GetCatalogDT(int CatalogID)
    {
      string sql = "select * from CaseCatalog where CatalogID = " + CatalogID;
      try
      {
        return DB.ExecuteSqlDt(sql);
      }
      catch
      {
        // A failed query yields an empty table, so callers get no rows instead of an exception.
        return new DataTable();
      }
    }
    /// <summary>
    /// 添加新分类
    /// </summary>
    /// <param name="CatalogName">分类名称</param>
    /// <param name="CatalogParentID">上级分类ID</param>
    /// <param name="UserLevel">访问权限</param>
    /// <returns></returns>
    public int AddCatalogInfo(string CatalogName,int CatalogParentID,int UserLevel)
		{
			//检查栏目名称是否存在
			int chk = ChkCatalogName(CatalogName);
			// 2 means the name is already used and nothing is inserted.
			if (chk == 1)//存在
				return 2;
			else
			{   //不存在
				string sql = "insert into CaseCatalog(CatalogName,CatalogParentId,UserLevel) Values ('" + SqlStr(CatalogName) + "'," + CatalogParentID + "," + UserLevel + ")";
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
    public int UpdateCatalogInfo(string CatalogName, int CatalogParentID, int UserLevel, int CatalogID)
		{
			//检查栏目名称是否存在
			int chk = ChkCatalogName(CatalogName);
			// The name check does not count this catalog's own unchanged name.
			if (chk == 1 && GetCatalogName(CatalogID) != CatalogName)//已存在
				return 2;
			else
			{
				// Example: saving catalog 4 with its current name A finds A in use, but
				// GetCatalogName(4) is also A, so the update still runs.
				string sql = "Update CaseCatalog set CatalogName='" + SqlStr(CatalogName) + "',CatalogParentId=" + CatalogParentID + ",UserLevel=" + UserLevel + " where CatalogID = " + CatalogID;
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
    //刪除指定ID分类
    public int DeleteCatalogInfo(int CatalogID)
		{
      string sql = "delete from CaseCatalog  where CatalogID = " + CatalogID;
			try
			{
				DB.ExecuteSql(sql);
				return 1;
			}
			catch
			{
				return 0;
			}
		}//Class End
  }
}

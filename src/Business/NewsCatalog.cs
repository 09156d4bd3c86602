/*
 * Reads and writes a hierarchical news catalog table by building SQL strings and running them
 * through a DBC instance: single quotes in names are doubled by SqlText, while integer IDs are
 * appended as they are. Add and update first check for a duplicate name, and delete removes the
 * catalog's news through News before removing the catalog rows. For dropdowns, GetCatalogTableTree
 * asks GetBoardNameAndID for a flattened list. GetBoardNameAndID clears the shared boardNames list
 * and then walks the whole table recursively through GetLeverName, starting at parent 0.
 */
using System;
using System.Data;
using System.Web.SessionState;
using DB_Class;


namespace Business
{
	public class NewsCatalog
	{
		DBC DB = new DBC();
		public NewsCatalog()
		{
		}
        /// <summary>
        /// Holds "name,id,depth,hasChildren" entries built up across recursive GetLeverName calls;
        /// only GetBoardNameAndID clears it, so a direct GetLeverName call appends to whatever is
        /// already here.
        /// </summary>
        System.Collections.ArrayList boardNames = new System.Collections.ArrayList();

        /// <summary>
        /// Doubling quotes lets the value sit inside a SQL string literal, e.g. it's becomes it''s;
        /// null comes back as null.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
        
        /// <summary>
        /// Returns 1 if any row has exactly this name, else 0; AddCatalogInfo and UpdateCatalogInfo
        /// rely on this for their duplicate checks.
        /// </summary>
        public int ChkCatalogName(string CatalogName)
        {
        	string strSql = "select id from NewsCatalog where CatalogName ='" + SqlText(CatalogName) + "'";
            DataTable dttmp = DB.ExecuteSqlDt(strSql);
            if ( dttmp.Rows.Count > 0 )
            {
            	return(1);
            }
            else
            {
            	return(0);
            }
        }
        /// <summary>
        /// A missing row makes Rows[0] throw, so an unknown ID returns "", and so does a failed
        /// query.
        /// </summary>
        public string GetCatalogName(int CatalogID)
        {
            string IDstr = "select CatalogName from NewsCatalog where CatalogID = " + CatalogID;
            try
            {
                return(DB.ExecuteSqlDt(IDstr).Rows[0][0].ToString());
            }
            catch
            {
                return("");
            }
        }
        /// <summary>
        /// Runs the same lookup as GetCatalogName on the given ID itself, with the same "" result
        /// on no row or failure.
        /// </summary>
        public string GetParentCatalogName(int CatalogID)
        {
            string IDstr = "select CatalogName from NewsCatalog where CatalogId = " + CatalogID;
            try
            {
                return(DB.ExecuteSqlDt(IDstr).Rows[0][0].ToString());
            }
            catch
            {
                return("");
            }
        }
        public int GetCatalogMaxSort()
        {
            // Descending order puts the largest sortid in the first row; Convert.ToInt16 throws
            // past the 16-bit range, and any exception, including an empty table, gives 0.
            string IDstr = "select sortid from NewsCatalog order by sortid desc" ;
            try
            {
                return(Convert.ToInt16(DB.ExecuteSqlDt(IDstr).Rows[0][0]));
            }
            catch
            {
                return(0);
            }
        }
        /// <summary>
        /// Returns 2 for an existing name, 1 after a successful insert, 0 if the insert throws;
        /// SortID is not set here.
        /// </summary>
        public int AddCatalogInfo(string CatalogName, int CatalogParentID)
        {
        	int i = this.ChkCatalogName(CatalogName);
        	if ( i == 1 ) // 数据库中已经有了
        	{
        		return(2);
        	}
        	
            string strSql;
            strSql = "insert into NewsCatalog(CatalogName,CatalogParentId) Values ('" 
            + SqlText(CatalogName) + "'," 
             + CatalogParentID + ")";
            try
            {
                DB.ExecuteSql(strSql);
                return(1);
            }
            catch
            {
                return(0);
            }

        }
        public int UpdateCatalogInfo(string CatalogName, int CatalogParentID, int CatalogID)
        {
        	int i = this.ChkCatalogName(CatalogName);
        	// An existing name is accepted only when it is this catalog's current name, so
        	// changing only the parent returns 1, not 2.
        	if ( i == 1 && GetCatalogName(CatalogID) != CatalogName ) // 数据库中已经有了
        	{
        		return(2);
        	}
        	
            string strSql;
            strSql = "Update NewsCatalog set CatalogName='"
                + SqlText(CatalogName) + "',CatalogParentId="
         		 + CatalogParentID 
         		 + " where CatalogID = " + CatalogID;
            try
            {
                DB.ExecuteSql(strSql);
                return(1);
            }
            catch
            {
                return(0);
            }
        }
        /// <summary>
        /// Returns 1 only when News reports 1 and the delete succeeds; otherwise 0. The catalog
        /// delete still runs after a news result other than 1, and it removes the row and every row
        /// whose CatalogParentId equals this ID.
        /// </summary>
        public int DeleteCatalogInfo(int CatalogID)
        {
        	int returni = 0;
        	// 删除这个栏目下的文章
        	int j = new News().DeleteNewsInfoForCatalogID(CatalogID);
        	if ( j != 1 )
        	{
        		returni = 2;
        	}
        	
            string strSql = "delete from NewsCatalog "
		+ " where CatalogID = " + CatalogID + " or CatalogParentId = " + CatalogID;
            try
            {
                DB.ExecuteSql(strSql);
            }
            catch
            {
            	returni = 1;
            }
            
            if ( returni == 0 )
            {
            	return(1);
            }
            else
            {
            	return(0);
            }
        }
		public DataTable GetBigCatalogTable()
		{
			// Top-level catalogs only (parent 0), highest SortId first, ties broken by Catalogid.
			string strSql = "select CatalogId," 
			+ "CatalogParentId," 
			+ "CatalogName,"
			+ "SortID from NewsCatalog where CatalogParentId = 0 order by SortId desc,Catalogid";
			
			DataTable dt = DB.ExecuteSqlDt(strSql);
			return(dt);
		}        
		
		public DataTable GetCatalogTable(int CatalogID)
		{
			string strSql = "select * from NewsCatalog Where CatalogParentId = " + CatalogID 
			+ " order by SortID desc,Catalogid";
			
			DataTable dt = DB.ExecuteSqlDt(strSql);
			return(dt);
		}
		
		public DataTable GetCatalogTable()
		{
			string strSql = "select * from NewsCatalog order by SortID desc,Catalogid";
			
			DataTable dt = DB.ExecuteSqlDt(strSql);
			return(dt);
		}
		
		public DataTable GetCatalogDT(int CatalogID )
		{

			string strSql;
			strSql = "select * from NewsCatalog where CatalogID = " + CatalogID + " order by SortID desc";
			try
			{
				// Failures give an empty DataTable here, whereas the other table getters let
				// exceptions propagate.
				return(DB.ExecuteSqlDt(strSql));
			}
			catch
			{
				return(new DataTable());
			}
		}
		/// <summary>
		/// 以树型方式，返回数据，用于下拉框的列表显示或复选框的方式选择
		/// CatalogName 无级别栏目名称
		/// CatalogID 栏目ID
		/// </summary>
		/// <returns></returns>
		public DataTable GetCatalogTableTree()
		{
			DataTable dt = new DataTable("CatalogTable");
			DataColumn dc;
			dc = new DataColumn();
			dc.DataType = System.Type.GetType("System.String");
			dc.ColumnName = "CatalogName";
			dt.Columns.Add(dc);
			dc = new DataColumn();
			dc.DataType = System.Type.GetType("System.String");
			dc.ColumnName = "CataLogID";
			dt.Columns.Add(dc);
			
			DataRow dr ;
            // Entries come in depth-first order, so each child follows its parent; only the name,
            // id and depth fields are read below.
            string [] bname = GetBoardNameAndID();
            string no = "";
            string nocat = "";
            foreach(string nn in bname)
            {
            	no = "";
            	nocat = "├";
				string[] ns = nn.Split(',');
				// Depth 0 gets no prefix; depth n gets n copies of ">>" before "├", e.g. depth 2
				// gives ">>>>├" before the name.
				if ( ns[2] != "0" )
				{
					for ( int i = 0; i < Convert.ToInt32(ns[2]); i++ )
					{
						nocat = ">>" + nocat;
					}
				}
				else
				{
					nocat = no;
				}
				
				dr = dt.NewRow();
				dr["CatalogName"] = nocat + ns[0].ToString();
				dr["CataLogID"] = ns[1].ToString();
				dt.Rows.Add(dr);
            }

            return(dt);
		}
        
        /// <summary>
        /// 回调 某栏目的 名称 + 关系列
        /// </summary>
        /// <param name="CatalogParentId">父栏目ID</param>
        /// <param name="tag">栏目等级：1,2,..</param>
        /// <returns></returns>
        public string[] GetLeverName( DataTable board,string CatalogParentId, int tag )
        {
            // Children of the given parent, in the table's SortID-desc order; the recursion below
            // adds each parent before its subtree, e.g. A(0), B under A(1), then C(0).
            DataRow[] rows = board.Select("CatalogParentId=" + CatalogParentId);
            
            foreach (DataRow row in rows)
            {
                      // The last field, 1 or 0, records whether this row has any children.
                      if (board.Select("CatalogParentId=" + row["CatalogID"].ToString()).Length > 0)
                      {			
                              boardNames.Add(row["CatalogName"] + "," + row["CatalogID"] + "," + tag.ToString() + ",1");
                              this.GetLeverName(board,row["CatalogID"].ToString(), tag + 1);
                      }
                      else
                      {			
                              boardNames.Add(row["CatalogName"] + "," + row["CatalogID"] + "," + tag.ToString() + ",0");
                      }
            }
                    	
            // Returns the whole accumulated list, not just this level, so the outermost call's
            // result holds the complete tree.
            return ((string[])boardNames.ToArray(Type.GetType("System.String")));
            
        }        
        /// <summary>
        /// 取 名称 + 关系列
        /// </summary>
        /// <returns></returns>
        private string [] GetBoardNameAndID()
        {
        	// Clearing first stops entries from earlier calls on this instance appearing twice.
        	boardNames.Clear();
        	return(this.GetLeverName(this.GetCatalogTable(),"0",0));
        }
	}
}

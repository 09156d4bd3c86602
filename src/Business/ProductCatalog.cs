/*
 * Reads and changes category rows in the ProductCatalog table through one DBC helper, building
 * each SQL statement as text with names passed through SqlText. The write methods return 1 when
 * ExecuteSql completes and 0 when it throws, and the single-name lookups return an empty string on
 * any failure. The tree methods load every row of one ShowOrSale kind, then walk the parent links
 * depth-first with DataTable.Select, appending comma-joined entries to the instance's boardNames
 * list. The entry points clear that list before each walk, so the recursive helpers must run on a
 * cleared list or they return earlier entries too.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.OleDb ;
using DB_Class ;

namespace Business
{
	/// <summary>
	/// Summary description for ProductCatalog.
	/// </summary>
	public class ProductCatalog
	{
		/// <summary>
		/// Every query and command in the class goes through this one DBC instance.
		/// </summary>
		DBC DB=new DBC();
		/// <summary>
		/// The entries of one tree or ID call; each such call clears it first.
		/// </summary>
		System.Collections.ArrayList boardNames=new ArrayList();

		public ProductCatalog()
		{
		}

		/// <summary>
		/// Doubles each single quote so the value can sit inside a quoted SQL literal, for example
		/// Kid's becomes Kid''s; null becomes an empty string.
		/// </summary>
		private static string SqlText(string value)
		{
			if (value == null)
				return "";
			return value.Replace("'", "''");
		}

		/// <summary>
		/// Returns 1 when at least one row has exactly this name, so duplicates still give 1, and 0
		/// when none does.
		/// </summary>
		public int ChkCatalogName(string CatalogName)
		{
			string strSql = "select CatalogId from ProductCatalog where CatalogName ='"+SqlText(CatalogName)+"'";

			DataTable dt=DB.ExecuteSqlDt(strSql);
			if (dt.Rows.Count>0)
				return 1;
			else
				return 0;
		}

		/// <summary>
		/// 取类别名称
		/// </summary>
		/// <param name="CatalogID"></param>
		/// <returns></returns>
		public string GetCatalogName(int CatalogID)
		{
			// Rows[0] throws when no row has this id; the catch turns that, like any database
			// error, into an empty string.
			string strSql = "select CatalogName from ProductCatalog where CatalogID = "+CatalogID;
			try
			{
				return DB.ExecuteSqlDt(strSql).Rows[0][0].ToString();
			}
			catch{return "";}
		}

		/// <summary>
		/// 取顶层类别名称
		/// </summary>
		/// <param name="CatalogID"></param>
		/// <returns></returns>
		public string GetRootCatalogName(int CatalogID)
		{
			// Climbs CatalogParentId until it reaches 0; for example, id 7 with parent 3, and 3
			// with parent 0, returns the name of row 3. A missing row at any step gives an empty
			// string.
			try
			{
				string strSql = "select * from ProductCatalog where CatalogID = "+CatalogID;
				DataTable dtCatalog=DB.ExecuteSqlDt(strSql);
				// A category with a parent hands on to it, up to the top-level category.
				int nParentID=Convert.ToInt32(dtCatalog.Rows[0]["CatalogParentId"]);
				if (nParentID!=0)
					return GetRootCatalogName(nParentID);
				return dtCatalog.Rows[0]["CatalogName"].ToString();
			}
			catch{return "";}
		}
        /// <summary>
        /// 类别
        /// </summary>
        /// <param name="CatalogID"></param>
        /// <returns></returns>
        public DataTable GetCatalogInfo(int CatalogID)
        {
            // No try here, so a database error reaches the caller; an unknown id gives an empty
            // table.
            string strSql = "select * from ProductCatalog Where CatalogId = " + CatalogID + " order by sortid desc";

            DataTable dt = DB.ExecuteSqlDt(strSql);
            return dt;
        }

		/// <summary>
		/// 类别添加
		/// </summary>
		/// <param name="CatalogName"></param>
		/// <param name="CatalogParentID"></param>
		/// <returns></returns>
		public int AddCatalog(string CatalogName,int CatalogParentID,int showorsale)
		{
			string strSql="";						
            // Only the name is quoted; the integers are concatenated as they are. The result only
            // says whether ExecuteSql threw.
            strSql = "insert into ProductCatalog(CatalogName,CatalogParentId,ShowOrSale) Values ('" + SqlText(CatalogName) + "'," + CatalogParentID + "," + showorsale + ")";
            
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
		/// 类别添加
		/// </summary>
		/// <param name="CatalogName"></param>
		/// <param name="CatalogParentID"></param>
		/// <returns></returns>
		public int AddCatalog(string CatalogName,int CatalogParentID,int showorsale,int dis)
		{
			string strSql="";						
			// Same as the three-argument overload, but also stores dis.
			strSql="insert into ProductCatalog(CatalogName,CatalogParentId,ShowOrSale,dis) Values ('"+SqlText(CatalogName)+"',"+CatalogParentID+","+showorsale+","+dis+")";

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
        /// 类别添加
        /// </summary>
        /// <param name="CatalogName"></param>
        /// <param name="CatalogParentID"></param>
        /// <returns></returns>
        public int AddCatalog(string CatalogName, int CatalogParentID, int showorsale, int dis, int dis2)
        {
            string strSql = "";
            // Same again, storing both dis and dis2.
            strSql = "insert into ProductCatalog(CatalogName,CatalogParentId,ShowOrSale,dis,dis2) Values ('" + SqlText(CatalogName) + "'," + CatalogParentID + "," + showorsale + "," + dis + "," + dis2 + ")";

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
		/// 修改类别
		/// </summary>
		/// <returns></returns>
		public int UpdateCatalog(string CatalogName,int CatalogParentID,int CatalogID)
		{
			string strSql="";
			// Returns 1 whenever ExecuteSql does not throw, so an id that matches no row still
			// gives 1.
			strSql="Update ProductCatalog set CatalogName='"+SqlText(CatalogName)+"',CatalogParentId="+CatalogParentID+" where CatalogID = "+CatalogID;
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
		/// 修改类别
		/// </summary>
		/// <returns></returns>
		public int UpdateCatalog(string CatalogName,int CatalogParentID,int dis,int CatalogID)
		{
			string strSql="";
			// Same as the previous overload, but also sets dis; note that CatalogID comes last.
			strSql="Update ProductCatalog set CatalogName='"+SqlText(CatalogName)+"',CatalogParentId="+CatalogParentID+",dis ="+dis+" where CatalogID = "+CatalogID;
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
        /// 修改类别
        /// </summary>
        /// <returns></returns>
        public int UpdateCatalog(string CatalogName, int CatalogParentID, int dis, int dis2, int CatalogID)
        {
            string strSql = "";
            // Sets dis and dis2 as well; CatalogID is again the last argument.
            strSql = "Update ProductCatalog set CatalogName='" + SqlText(CatalogName) + "',CatalogParentId=" + CatalogParentID + ",dis =" + dis + ",dis2 =" + dis2 + " where CatalogID = " + CatalogID;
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
		/// 删除类别
		/// </summary>
		/// <param name="CatalogID"></param>
		/// <returns></returns>
		public int DeleteCatalog(int CatalogID,int showorsale)
		{
			//此处为删除类别操作
			try
			{
				string strSql="";
				// The statement names only this row; no child row is changed by it.
				strSql = "delete from ProductCatalog  where CatalogID = "+CatalogID;
				DB.ExecuteSql(strSql);                
				return 1;
			}
			catch
			{	
				return 0;
			}
		}        
		

		/// <summary>
		/// 取类别
		/// </summary>
		/// <returns></returns>
		public DataTable GetCatalogTable(int showorsale)
		{
			// This table is the source for every tree walk below, and its order, SortID descending
			// then CatalogID, is the order the rows are read in.
			string strSql="select * from ProductCatalog where ShowOrSale = "+showorsale+" order by SortID desc,CatalogID";
				
			DataTable dt=DB.ExecuteSqlDt(strSql);
			return dt;
		}
		/// <summary>
		/// 取父类类别
		/// </summary>
		/// <returns></returns>
		public DataTable GetCatalogParentTable(int CatalogParentId,int showorsale)
		{
			// Direct children of one parent within one kind.
			string strSql="select * from ProductCatalog where CatalogParentId = "+CatalogParentId+" and ShowOrSale = "+showorsale+" order by SortID desc,CatalogID";

			DataTable dt=DB.ExecuteSqlDt(strSql);
			return dt;
		}					

		/// <summary>
		/// 得到配置表作为子类
		/// </summary>
		/// <returns></returns>
		public DataTable GetCatalogTable(int CatalogID,int showorsale)
		{
			// Takes the parent id first, so it returns the same rows as GetCatalogParentTable with
			// the same arguments.
			string strSql="select * from ProductCatalog where ShowOrSale = "+showorsale+" and CatalogParentId = "+CatalogID+" order by SortID desc,CatalogID";
			DataTable dt=DB.ExecuteSqlDt(strSql);
			return dt;
		}

		
		
		/// <summary>
		/// 类别名称前加字符
		/// </summary>
		/// <returns></returns>
		public DataTable GetCatalogTableTree1()
		{
			// The column is spelled CataLogID, and any binding must use that exact name.
			DataTable dt=new DataTable("CatalogTable");
			DataColumn dc=new DataColumn ();
			dc.DataType=System.Type.GetType("System.String");
			dc.ColumnName="CatalogName";
			dt.Columns.Add(dc);
			dc=new DataColumn ();
			dc.DataType=System.Type.GetType("System.String");
			dc.ColumnName="CataLogID";
			dt.Columns.Add(dc);

			DataRow dr;

			string [] boardnameandid=GetBoardNameAndID1();
			string num="";
			string sy="";
			string [] items;

			foreach(string res in boardnameandid)
			{
				num="";
				sy="├";
				// Each entry is name, id, depth and has-children flag, as built by GetLeverName.
				items=res.Split(',');
				// Depth 0 gets no prefix; depth n puts n copies of >> before the branch mark, so
				// depth 2 gives >>>>├Name.
				if (items[2]!="0")
				{
					for (int i=0;i<Convert.ToInt32(items[2]);i++)
						sy=">>"+sy;
				}
				else
					sy=num;
				dr=dt.NewRow ();
				dr["CatalogName"]=sy+items[0].ToString()+"";
				dr["CataLogID"]=items[1].ToString();
				dt.Rows.Add(dr);		
			}
			return dt;
		
		}

		/// <summary>
		/// 类别名称前加字符
		/// </summary>
		/// <returns></returns>
		public DataTable GetCatalogTableTree2()
		{
			// Same as GetCatalogTableTree1, but fed from the ShowOrSale 1 categories.
			DataTable dt=new DataTable("CatalogTable");
			DataColumn dc=new DataColumn ();
			dc.DataType=System.Type.GetType("System.String");
			dc.ColumnName="CatalogName";
			dt.Columns.Add(dc);
			dc=new DataColumn ();
			dc.DataType=System.Type.GetType("System.String");
			dc.ColumnName="CataLogID";
			dt.Columns.Add(dc);

			DataRow dr;

			string [] boardnameandid=GetBoardNameAndID2();
			string num="";
			string sy="";
			string [] items;

			foreach(string res in boardnameandid)
			{
				num="";
				sy="├";
				items=res.Split(',');
				if (items[2]!="0")
				{
					for (int i=0;i<Convert.ToInt32(items[2]);i++)
						sy=">>"+sy;
				}
				else
					sy=num;
				dr=dt.NewRow ();
				dr["CatalogName"]=sy+items[0].ToString()+"";
				dr["CataLogID"]=items[1].ToString();
				dt.Rows.Add(dr);		
			}
			return dt;		
		}

		/// <summary>
		/// Walks depth-first from CatalogParentId, adding each row before its children as
		/// name,id,depth,flag, where flag is 1 when the row has children. For example, top-level 3
		/// with child 5 gives "A,3,0,1" then "B,5,1,0". Every level returns the whole accumulated
		/// list.
		/// </summary>
		public string [] GetLeverName(DataTable board,string CatalogParentId,int tag)
		{
			DataRow[] drs=board.Select("CatalogParentId="+CatalogParentId);
			foreach(DataRow dr in drs )
			{
				if(board.Select("CatalogParentId="+dr["CatalogID"].ToString()).Length>0)
				{
					boardNames.Add(dr["CatalogName"]+","+dr["CatalogID"]+","+tag.ToString()+","+"1");
					GetLeverName(board,dr["CatalogID"].ToString(),tag+1);
				}else
				{
					boardNames.Add(dr["CatalogName"]+","+dr["CatalogID"]+","+tag.ToString()+","+"0");
				}
			}
			return (string [])boardNames.ToArray(System.Type.GetType("System.String"));
		}

		/// <summary>
		/// Same walk as GetLeverName, but each entry is id,depth,flag with no name; nothing here
		/// clears the list first.
		/// </summary>
		public string [] GetLeverNamex(DataTable board,string CatalogParentId,int tag)
		{
			DataRow[] drs=board.Select("CatalogParentId="+CatalogParentId);
			foreach(DataRow dr in drs )
			{
				if(board.Select("CatalogParentId="+dr["CatalogID"].ToString()).Length>0)
				{
					boardNames.Add(dr["CatalogID"]+","+tag.ToString()+","+"1");
					GetLeverNamex(board,dr["CatalogID"].ToString(),tag+1);
				}else
				{
					boardNames.Add(dr["CatalogID"]+","+tag.ToString()+","+"0");
				}
			}
			return (string [])boardNames.ToArray(System.Type.GetType("System.String"));
		}

		private string [] GetBoardNameAndID1()
		{
			// Without this clear, a second call on the same instance would return the first call's
			// entries ahead of its own.
			boardNames.Clear();
			// Parent "0" starts the walk at the top-level categories.
			return GetLeverName(GetCatalogTable(0),"0",0);
		}
		private string [] GetBoardNameAndID2()
		{
			boardNames.Clear();
			return GetLeverName(GetCatalogTable(1),"0",0);
		}

		public string [] GetBoardNameAndID(int showorsale,int CatalogID)
		{
			boardNames.Clear();
			// Starting below CatalogID returns all of its descendants but not the category itself;
			// for example, 3 with children 5 and 6, and 5 with child 9, gives "5,", "9,", "6,".
			return GetLeverName2(GetCatalogTable(showorsale),CatalogID.ToString(),0);
		}

		public string [] GetLeverName2(DataTable board,string CatalogParentId,int tag)
		{
			DataRow[] drs=board.Select("CatalogParentId="+CatalogParentId);
			foreach(DataRow dr in drs )
			{
				if(board.Select("CatalogParentId="+dr["CatalogID"].ToString()).Length>0)
				{
					boardNames.Add(dr["CatalogID"]+",");
					// Children are gathered the same way, so the list holds only "id," entries.
					GetLeverName2(board,dr["CatalogID"].ToString(),tag+1);
				}else
					boardNames.Add(dr["CatalogID"]+",");
			}
			// The return holds everything gathered since the last clear, so the outermost call
			// gets the whole subtree.
			return (string [])boardNames.ToArray(System.Type.GetType("System.String"));
		}
	}
}

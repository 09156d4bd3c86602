/*
 * Holds maintenance routines: Resetall empties eleven tables with one delete each, and AddAllData
 * replaces NewsCatalog with ten sample top-level rows while echoing each insert into the current
 * HTTP response.
 */
using System.Data.SqlClient;
using System.Web;
using DB_Class;

namespace Business
{
	public class Common
	{
		DBC DB = new DBC();
		public Common(){}
		public void Resetall()
		{
			string sql="";
			sql="delete from Cart";
			// Each delete runs on its own, so if one throws, the tables already cleared stay empty
			// and the rest are left as they were.
			DB.ExecuteSql(sql);
			sql="delete from Gbook";
			DB.ExecuteSql(sql);
			sql="delete from JoinInfo";
			DB.ExecuteSql(sql);
			sql="delete from News";
			DB.ExecuteSql(sql);
			sql="delete from NewsCatalog";
			DB.ExecuteSql(sql);
			sql="delete from OrderDetail";
			DB.ExecuteSql(sql);
			sql="delete from orders";
			DB.ExecuteSql(sql);
			sql="delete from ProductCatalog";
			DB.ExecuteSql(sql);
			sql="delete from Products";
			DB.ExecuteSql(sql);
			sql="delete from SinglePage";
			DB.ExecuteSql(sql);
			sql="delete from Users";
			DB.ExecuteSql(sql);
		}//Function End

			public void AddAllData()
			{
				string sqlins="";
				sqlins="delete from NewsCatalog";
				DB.ExecuteSql(sqlins);
				//NewsCatalog
				for (int i=0;i<10;i++)
				{
					// Row i gets the name suffix i and SortID i, so the ten rows run from 0 to 9,
					// all with parent 0.
					sqlins="insert into NewsCatalog (CatalogParentId,CatalogName,SortID) values (0,'新闻栏目" + i + "'," + i + ")";
					HttpContext.Current.Response.Write (sqlins+"<br>");
					DB.ExecuteSql(sqlins);
				}
			}//Function End

			public void UpData13to14()
			{
			}
	}//Class End
}//Namespace End

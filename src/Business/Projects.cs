/*
 * Saves, counts, lists, fetches and deletes rows of the Iproject table through the DB helper,
 * building each SQL statement as text with the values inlined. The three private helpers at the
 * end clean every inlined value first. The count and list queries use the same filter: a name
 * substring, an optional exact worktype and a day range on inputtime. This lets a pager pair the
 * total with one page of rows.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data;

namespace Business
{
    public class Projects
    {
        private DB_Class.DBC DB = new DB_Class.DBC();
        public Projects()
        { }
        public int AddProjects(string realname, string sex, string tel, string workdate, string worktype, string workarea, string workproduct,string zip,string address ,string remarks)
        {
            // Each value passes through Esc, and a null argument concatenates as an empty string,
            // so it is stored as ''.
            string sql = "insert into Iproject (realname,sex,tel,workdate,worktype,workarea,workproduct,zip,address,remarks) values ('" + Esc(realname) + "','" + Esc(sex) + "','" + Esc(tel) + "','" + Esc(workdate) + "','" + Esc(worktype) + "','" + Esc(workarea) + "','" + Esc(workproduct) + "','" + Esc(zip) + "','" + Esc(address) + "','" + Esc(remarks) + "')";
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
        /// <summary>
        /// 根据关键字获取数据表的记录总数
        /// </summary>
        /// <param name="keyword">关键字</param>
        /// <returns>共查出多少条数据</returns>
        public int GetProjectCount(string keyword , string worktype , string Sdate,string Edate)
        {
            string sworktype = "";
            // An empty worktype adds no worktype condition at all.
            if(worktype!="")
                sworktype = " and worktype = '" + Esc(worktype) + "'";
            // Dates go inside #-delimited literals, widened to run from the start day at 0:00:00
            // through the end day at 23:59:59.
            string sql = "select count(id) from iproject where Realname like '%" + Esc(keyword) + "%'  " + sworktype + " and inputtime> #" + EscDate(Sdate) + " 0:00:00# and inputtime < #"  + EscDate(Edate) + " 23:59:59#";
            System.Data.DataTable dt = DB.ExecuteSqlDt(sql);
            if (dt.Rows.Count > 0)
                return Convert.ToInt32(dt.Rows[0][0]);
            else
                return 0;
        }
        /// <summary>
        /// 根据关键字进行搜索
        /// </summary>
        /// <param name="keyword">关键字</param>
        /// <param name="Current">当前页</param>
        /// <param name="pagesize">页大小</param>
        /// <returns></returns>
        public DataTable GetProjectList(string keyword, int Current, int pagesize, string worktype, string Sdate, string Edate)
        {
            string sworktype = "";
            if (worktype != "")
                sworktype = " and worktype = '" + Esc(worktype) + "'";
            string sql = "select * from iproject where Realname like '%" + Esc(keyword) + "%' " + sworktype + " and inputtime> #" + EscDate(Sdate) + " 0:00:00# and inputtime < #"+EscDate(Edate)+" 23:59:59# order by ID desc";
            // The paging is done by ExecuteSqlDs from the page number and page size, and it stores
            // the rows under the name "joininfo".
            DataSet ds = DB.ExecuteSqlDs(sql, Current, pagesize, "joininfo");
            // This must match the table name passed above.
            return ds.Tables["joininfo"];
        }
        /// <summary>
        /// 根据项目ID获取详细
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        public DataTable GetjoininfoDt(string ID)
        {
            string sql = "select * from Iproject where id = " + IdList(ID);
            DataTable dt = DB.ExecuteSqlDt(sql);
            return dt;
        }
        /// <summary>
        /// 删除项目
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        public int DeleteProject(string ID)
        { 
            // IN accepts a comma-separated list, so "3,7" deletes both rows.
            string sql = "delete from Iproject  where id in("+ IdList(ID) + ")";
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

        private static string Esc(string value)
        {
            // Doubling quotes keeps a value such as it's inside its literal as it''s.
            return value == null ? value : value.Replace("'", "''");
        }

        private static string EscDate(string value)
        {
            // Removing # stops a value from closing the date literal early.
            return value == null ? value : value.Replace("#", "").Replace("'", "''");
        }

        private static string IdList(string value)
        {
            if (value == null)
                return value;
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            foreach (char ch in value)
            {
                // Only digits and commas survive, so "3, 7x" becomes "3,7".
                if ((ch >= '0' && ch <= '9') || ch == ',')
                    sb.Append(ch);
            }
            return sb.ToString();
        }
    }
}

/*
 * Runs parameterized SQL by routing it through sp_executesql on the shared DATran. A private
 * helper packages the statement, its parameter declaration string and the values. The two public
 * methods each build one query: one reads a menu permission string for a group, the other searches
 * form nodes visible to a user.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data;


namespace Business
{
    public class BizDemo
    {
        private AutoDA.DATran Tran;

        public BizDemo(AutoDA.DATran tran)
        {
            Tran = tran;
        }

        /// <summary>
        /// Leaves Tran unset; only the other constructor supplies the DATran that the query methods
        /// call.
        /// </summary>
        public BizDemo()
        {

        }

        private DataTable ExcuteSqlForTable(string sql, string paramDecl, params SqlParameter[] values)
        {
            List<SqlParameter> aryParams = new List<SqlParameter>();
            aryParams.Add(new SqlParameter("@stmt", SqlDbType.NVarChar, -1) { Value = sql });
            aryParams.Add(new SqlParameter("@params", SqlDbType.NVarChar, -1) { Value = paramDecl });
            aryParams.AddRange(values);
            DataSet ds = Tran.ExcuteSP("sp_executesql", aryParams.ToArray());
            return ds.Tables[0];
        }

        public string SelectAuthorStr(string menuLevel2, string gruopID)
        {
            DataTable dt = new DataTable();
            string authorstr = string.Empty;

            string sql = "select operate from udt_usergroup_menu where menulevel2=@menuLevel2 and group_id=@groupID";

            // Null arguments become empty strings, so the query compares against '' instead of a
            // null that would match no row under =.
            dt = ExcuteSqlForTable(sql, "@menuLevel2 nvarchar(max), @groupID nvarchar(max)",
                new SqlParameter("@menuLevel2", SqlDbType.NVarChar, -1) { Value = menuLevel2 ?? string.Empty },
                new SqlParameter("@groupID", SqlDbType.NVarChar, -1) { Value = gruopID ?? string.Empty });
            // Expects at least one matching row and reads only the first row's operate value; any
            // further rows are ignored.
            authorstr = dt.Rows[0]["operate"].ToString();


            return authorstr;
        }

        public DataTable GetSearchResult(string userId, string content)
        {
            // Null or empty userId returns null without querying, so callers must handle a null
            // table.
            if (userId == null || userId == "") return null;

            // In t5, AND binds tighter than OR: it takes the user equal to @userId when that user
            // has Role_Based_Security = 0, or any user listed as a role user of @userId. An empty
            // @content makes each LIKE '%%', matching every non-null value.
            string sql = @"select t1.Group_Id,t3.Group_Desc,t4.FormText ParentFormText,Convert(varchar(2),t1.Group_Id)+'_'+t2.ChildNode Code,t2.* from V_UserGroup_Menu t1 , UDT_FORM_NODE t2, Security_groups t3, UDT_FORM_NODE t4, ( select  group_id from User_Security where user_id = @userId and user_id in (select user_id from users where Role_Based_Security=0) or user_id in (select Role_User_Id from User_Role_Security where user_Id = @userId) ) t5 where t1.MenuLevel2=t2.ChildNode and t1.group_id = t3.group_id and t1.MenuLevel1=t4.ChildNode and t1.group_id = t5.group_id and t2.Active=1 and ((t2.sequence like '%' + @content + '%') or (t2.formtext like '%' + @content + '%') or (t2.childnode like '%' + @content + '%')) order by t1.Group_Id,t2.ChildNode ";
            return ExcuteSqlForTable(sql, "@userId nvarchar(max), @content nvarchar(max)",
                new SqlParameter("@userId", SqlDbType.NVarChar, -1) { Value = userId.ToString() },
                new SqlParameter("@content", SqlDbType.NVarChar, -1) { Value = content ?? string.Empty });
        }
    }
}

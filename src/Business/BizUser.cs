/*
 * Builds SQL text for users, security groups, roles and menus, runs it through the DATran given to
 * the constructor, and either returns DataTables or executes writes. Text values are placed inside
 * quoted literals after Quote doubles their single quotes, and numeric ids go through Number,
 * which emits a canonical integer or NULL. Several selects copy their rows by position into an
 * empty table whose shape comes from a 'where 1=2' query, which fixes the column names and types.
 * Each save method first deletes the existing links for one key, then inserts one row for every
 * input row whose Active value reads True. Save methods do nothing when given an empty table.
 */
using System;
using System.Data;
using System.Globalization;
using AutoDA;
namespace Business
{
    public class BizUser
    {
        /// <summary>
        /// Runs every statement in this class; only the DATran constructor sets it.
        /// </summary>
        private DATran Tran;

        public BizUser(DATran tran)
        {
            Tran = tran;
        }
        /// <summary>
        /// Leaves Tran null, so any method that reaches a Tran call throws NullReferenceException
        /// on an instance built this way.
        /// </summary>
        public BizUser()
        {
        }

        /// <summary>
        /// Doubles each single quote so the value stays inside a '...' literal; for example, O'Neil
        /// becomes O''Neil. Null passes through unchanged, and string.Format then inserts it as an
        /// empty string.
        /// </summary>
        private static string Quote(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Parses the value with invariant culture and returns its canonical text, so " 42" becomes
        /// 42 and "+7" becomes 7. Null input, non-numeric text, or a value outside the long range
        /// yields the literal NULL.
        /// </summary>
        private static string Number(string value)
        {
            long number;
            if (value != null && long.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out number))
            {
                return number.ToString(CultureInfo.InvariantCulture);
            }
            return "NULL";
        }

        #region users
        public DataTable SelectUsers()
        {
            DataTable dt = new DataTable();
            string strSql = "select * from V_Users";
            dt = Tran.ExcuteSqlForTable(strSql);
            return dt;
        }
        #endregion
        #region SelectUser
        public DataTable SelectUserGroup()
        {
            DataTable dt = new DataTable();
            // Leaves out the group described as Administrator and any group whose External_Link is
            // set.
            string strSql = "select Group_Id,Group_Desc from Security_Groups where Group_Desc <> 'Administrator' and External_Link  is null  ";
            dt = Tran.ExcuteSqlForTable(strSql);
            return dt;
        }
        #endregion
        #region SelectUserName
        public DataTable SelectUserName(string Name, string passWord)
        {
            DataTable dt = new DataTable();
            // Unions two lookups for a matching non-system user: groups linked directly through
            // User_Security, and groups reached through role links in User_Role_Security. The
            // second branch can give a null Group_ID. Because SQL Server sorts nulls lowest, a
            // descending sort puts such rows last, and an empty result means no match.
            string strSql = @"select * from (select a.User_Id,a.Username,a.User_Desc,c.Group_ID from users a
						left join User_Security c on a.User_ID=c.User_ID
						where  a.System=0 and a.UserName='{0}' and a.Password='{1}'  and c.Group_ID is not null
						union
						select a.User_Id,a.Username,a.User_Desc,c.Group_ID from users a
						left join User_Role_Security b on a.User_Id=b.User_Id
						left join User_Security c on b.Role_User_Id=c.User_ID
						where  a.System=0 and a.UserName='{0}' and a.Password='{1}') as users order by Group_ID desc";
            // Placeholders {0} and {1} each appear twice, so the name and the password are
            // substituted into both branches.
            strSql = string.Format(strSql, Quote(Name), Quote(passWord));
            dt = Tran.ExcuteSqlForTable(strSql);
            return dt;
        }
        /// <summary>
        /// Looks up a non-system user by name alone and returns every users column; an empty table
        /// means no such name exists.
        /// </summary>
        public DataTable SelectUserName(string Name)
        {
            DataTable dt = new DataTable();
            string strSql = "select * from users where System=0 and UserName='{0}'";
            strSql = string.Format(strSql, Quote(Name));
            dt = Tran.ExcuteSqlForTable(strSql);
            return dt;
        }
        public DataTable SelectRole()
        {
            DataTable dt = new DataTable();
            string strSql = "select * from V_Users_Role";
            dt = Tran.ExcuteSqlForTable(strSql);
            return dt;
        }

        #endregion
        #region Move users
        public DataTable SelectGroupRole(string GroupId)
        {
            DataTable dt = new DataTable();
            // Lists each non-system role account except ComXClient, with Active set to 1 when it
            // already belongs to the given group and to 0 otherwise.
            string strSql = "select a.user_ID,a.UserName,'Active' =(case   when  b.User_ID is null then  0   when b.User_ID is not null  then 1 end)   from Users a   left join User_Security b on a.User_ID =b.User_ID and b.Group_Id={0}  where System=0 and Username !='ComXClient' and  Is_Role=1";
            // A non-integer id becomes NULL, and under default null handling b.Group_Id=NULL
            // matches nothing, so every row then comes back with Active 0.
            strSql = string.Format(strSql, Number(GroupId));
            dt = Tran.ExcuteSqlForTable(strSql);

            // The always-false filter returns no rows but gives an empty table with the users
            // schema for user_ID, UserName and Active. Active therefore takes that column's type
            // instead of the integer produced by the CASE.
            strSql = "select user_ID,UserName,Active from users where 1=2";
            DataTable dtNew = Tran.ExcuteSqlForTable(strSql);
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                DataRow NewRow = dtNew.NewRow();
                DataRow Rows = dt.Rows[i];
                for (int j = 0; j < dt.Columns.Count; j++)
                {
                    // Copies by position, so the three selected columns must stay in the order
                    // user_ID, UserName, Active.
                    NewRow[j] = Rows[j];
                }
                dtNew.Rows.Add(NewRow);
            }
            dtNew.TableName = "Users";
            return dtNew;

        }
        public void SaveGroupRole(DataTable dt, string GroupId)
        {

            // An empty table returns before the delete and keeps the existing members. A table
            // that has rows but no active row still removes every member of the group.
            if (dt.Rows.Count < 1) return;
            string strSql;
            strSql = "delete User_Security where Group_ID ='{0}'";
            strSql = string.Format(strSql, Quote(GroupId));
            Tran.ExcuteSqlNonQuery(strSql);
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                DataRow dr = dt.Rows[i];
                string Active = dr["Active"].ToString();
                // Only the exact text True counts, which is what a bool value's ToString gives; 1
                // or true would be skipped.
                if (Active == "True")
                {
                    string user_Id = dr["user_ID"].ToString();
                    // Every inserted membership gets Access_Level 2.
                    strSql = "insert User_Security(Access_Level,Group_Id,User_Id) values('{0}','{1}','{2}')";
                    strSql = string.Format(strSql, "2", Quote(GroupId), Quote(user_Id));
                    Tran.ExcuteSqlNonQuery(strSql);
                }
            }
        }
        #endregion
        #region Role Permissions
        public DataTable SelectRoleByUser(string userId)
        {
            DataTable dt = new DataTable();
            // Lists every role from V_Users_Role, with Active set to 1 for roles the given user
            // already holds in User_Role_Security.
            string strSql = "select a.user_ID,a.UserName,Active =  (case when  Role_User_ID is null then  0   \twhen Role_User_ID is not null  then 1 end) from V_Users_Role a  left join User_Role_Security b on a.User_ID =b.Role_User_ID and b.User_ID='{0}'";
            strSql = string.Format(strSql, Quote(userId));
            dt = Tran.ExcuteSqlForTable(strSql);

            strSql = "select user_ID,UserName,Active from users where 1=2";
            DataTable dtNew = Tran.ExcuteSqlForTable(strSql);
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                DataRow NewRow = dtNew.NewRow();
                DataRow Rows = dt.Rows[i];
                for (int j = 0; j < dt.Columns.Count; j++)
                {
                    NewRow[j] = Rows[j];
                }
                dtNew.Rows.Add(NewRow);
            }
            dtNew.TableName = "Users";
            return dtNew;
        }
        public DataTable SelectUserByRole(string role)
        {
            DataTable dt = new DataTable();
            // Lists non-system, non-role users except ComXClient and mes, with Active set to 1
            // when the user is linked to the given role.
            string strSql = "select a.user_ID,a.UserName,Active =  (case when  Role_User_ID is null then  0   \twhen Role_User_ID is not null  then 1 end) from Users a  left join User_Role_Security b on a.User_ID =b.User_ID  and b.Role_User_ID='{0}' where System=0 and Username !='ComXClient' and  Is_Role=0 and UserName  != 'mes'";
            strSql = string.Format(strSql, Quote(role));
            dt = Tran.ExcuteSqlForTable(strSql);

            strSql = "select user_ID,UserName,Active from users where 1=2";
            DataTable dtNew = Tran.ExcuteSqlForTable(strSql);
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                DataRow NewRow = dtNew.NewRow();
                DataRow Rows = dt.Rows[i];
                for (int j = 0; j < dt.Columns.Count; j++)
                {
                    NewRow[j] = Rows[j];
                }
                dtNew.Rows.Add(NewRow);
            }
            dtNew.TableName = "Users";
            return dtNew;

        }
        public void SaveUserRole(DataTable dt, string UserID, string userName)
        {

            if (dt.Rows.Count < 1) return;
            string strSql;
            // Clears all role links held by this user before adding back the checked ones.
            strSql = "delete User_Role_Security where User_Id='{0}'";
            strSql = string.Format(strSql, Quote(UserID));
            Tran.ExcuteSqlNonQuery(strSql);
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                DataRow dr = dt.Rows[i];
                string Active = dr["Active"].ToString();
                if (Active == "True")
                {
                    string user_Id = dr["user_ID"].ToString();
                    // GroupName stores the userName argument, the same value on every inserted
                    // row, while Role_User_ID comes from each row.
                    strSql = "insert User_Role_Security(GroupName,Role_User_ID,User_Id) values('{0}','{1}','{2}')";
                    strSql = string.Format(strSql, Quote(userName), Quote(user_Id), Quote(UserID));
                    Tran.ExcuteSqlNonQuery(strSql);
                }
            }
        }
        public DataTable SelectMenuByUser(string Name)
        {
            DataTable dt = new DataTable();
            // Joins a user through business groups and active menu links to form nodes. The GROUP
            // BY collapses duplicates when one form can be reached through several groups.
            string strSql = @"select D.ChildNode,D.ParentNode,D.FormText,D.ClassName,D.TableName,D.Condition from Users a left  join UDT_UserBusinessGroup b on a.User_ID=b.User_ID  left join UDT_UserGroup_Menu  c on b.BusinessGroupID=c.Group_ID left join UDT_FORM_NODE  d on c.MenuLevel1=d.ParentNode and c.MenuLevel2=d.ChildNode where UserName='{0}' and c.Active=1  Group by D.ChildNode,D.ParentNode,D.FormText,D.ClassName,D.TableName,D.Condition,D.ParentNode";
            strSql = string.Format(strSql, Quote(Name));
            dt = Tran.ExcuteSqlForTable(strSql);
            return dt;
        }
        public DataTable SelectMatherMenu()
        {
            DataTable dt = new DataTable();
            // Top-level menu nodes are those whose ParentNode is '0'.
            string strSql = "select FormText,ChildNode from UDT_FORM_NODE where  ParentNode='0'";
            dt = Tran.ExcuteSqlForTable(strSql);
            return dt;
        }
        public void SaveRoleUser(DataTable dt, string Role)
        {

            if (dt.Rows.Count < 1) return;
            string strSql;
            // Clears every user linked to this role; unlike SaveUserRole, GroupName here is taken
            // from each row's UserName.
            strSql = "delete User_Role_Security where Role_User_Id='{0}'";
            strSql = string.Format(strSql, Quote(Role));
            Tran.ExcuteSqlNonQuery(strSql);
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                DataRow dr = dt.Rows[i];
                string Active = dr["Active"].ToString();
                if (Active == "True")
                {
                    string user_Id = dr["user_ID"].ToString();
                    string userName = dr["UserName"].ToString();
                    strSql = "insert User_Role_Security(GroupName,Role_User_ID,User_Id) values('{0}','{1}','{2}')";
                    strSql = string.Format(strSql, Quote(userName), Quote(Role), Quote(user_Id));
                    Tran.ExcuteSqlNonQuery(strSql);
                }
            }
        }
        #endregion
        #region Workgroup permissions
        public void SaveUserGroupMenu(DataTable dt)
        {
            if (dt.Rows.Count < 1) return;
            // The group to clear is read from the first column of the first row. The table is
            // therefore expected to hold a single group with Group_ID as its first column, as
            // SelectGorupAuthority returns.
            string Group_ID = dt.Rows[0][0].ToString();
            string strSql;
            strSql = "delete UDT_UserGroup_Menu where Group_ID='{0}'";
            strSql = string.Format(strSql, Quote(Group_ID));
            Tran.ExcuteSqlNonQuery(strSql);
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                DataRow dr = dt.Rows[i];
                string Active = dr["Active"].ToString();
                if (Active == "True")
                {
                    // Each insert re-reads Group_ID from its own row, while the delete used only
                    // the value from row 0.
                    Group_ID = dr["Group_ID"].ToString();
                    string MenuLevel1 = dr["MenuLevel1"].ToString();
                    string MenuLevel2 = dr["MenuLevel2"].ToString();
                    strSql = "insert UDT_UserGroup_Menu( MenuLevel1,MenuLevel2,Group_ID) values('{0}','{1}','{2}')";
                    strSql = string.Format(strSql, Quote(MenuLevel1), Quote(MenuLevel2), Quote(Group_ID));
                    Tran.ExcuteSqlNonQuery(strSql);
                }
            }
        }

        public DataTable SelectGorupAuthority(string BussinessGroupID)
        {
            DataTable dt = new DataTable();
            // Returns each non-top-level form node stamped with the group id (NULL if the id is
            // not an integer) and a default Active of 0.
            string strSql = "select {0} as Group_ID,ParentNode,ChildNode,FormText,0 as Active from UDT_FORM_NODE where ParentNode !='0'";
            strSql = string.Format(strSql, Number(BussinessGroupID));
            dt = Tran.ExcuteSqlForTable(strSql);

            //员工为该工作组的菜单
            strSql = "select  * from UDT_UserGroup_Menu where Group_ID='{0}'";
            strSql = string.Format(strSql, Quote(BussinessGroupID));
            DataTable dtUserMenu = Tran.ExcuteSqlForTable(strSql);

            // The padded literals only fix the column order: Group_ID, MenuLevel1, MenuLevel2,
            // FormText, Active. Because copying is by position, ParentNode lands in MenuLevel1 and
            // ChildNode in MenuLevel2.
            DataTable newDT = Tran.ExcuteSqlForTable("select  '        ' as  Group_ID, '      ' as MenuLevel1, '       ' as MenuLevel2,'                                     '   as FormText,Active from UDT_FORM_NODE where 1=2");
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                DataRow NewRow = newDT.NewRow();
                DataRow Rows = dt.Rows[i];
                // Matches the group's saved menu rows on MenuLevel2 alone, using the trimmed
                // ChildNode.
                DataRow[] rws = dtUserMenu.Select("MenuLevel2='" + Rows["ChildNode"].ToString().Trim() + "'");
                for (int j = 0; j < dt.Columns.Count; j++)
                {
                    NewRow[j] = Rows[j];
                }
                // Replaces the copied Active of 0 with 1 when the group already has this menu
                // saved.
                if (rws.Length > 0)
                {
                    NewRow["Active"] = 1;
                }
                else
                {
                    NewRow["Active"] = 0; ;
                }
                newDT.Rows.Add(NewRow);
            }
            newDT.TableName = "UDT_FORM_NODE";
            return newDT;
        }
        #endregion

        /// <summary>
        /// 获取当前用户拥有的菜单
        /// </summary>
        public DataTable GetAvailableMenus(string UserId)
        {
            // A null or empty id returns null rather than an empty table, so callers must check
            // for null.
            if (UserId == null || UserId == "")
            {
                return null;
            }

            // Because AND binds tighter than OR, t5 holds the user's own groups only when
            // Role_Based_Security is 0, plus the groups of every role the user holds. Code joins
            // the group id, cast to varchar(2), and ChildNode with an underscore; for example,
            // group 3 with node F01 gives 3_F01.
            string strSql = @"select t1.Group_Id,t3.Group_Desc,t4.FormText ParentFormText,Convert(varchar(2),t1.Group_Id)+'_'+t2.ChildNode Code,t2.* 
			from V_UserGroup_Menu t1 ,
			UDT_FORM_NODE t2,
			Security_groups t3,
			UDT_FORM_NODE t4,
			(
select  group_id from User_Security where user_id = {0} and user_id in (select user_id from users where Role_Based_Security=0)
			or user_id in (select Role_User_Id from User_Role_Security where user_Id = {0})
			) t5
			where t1.MenuLevel2=t2.ChildNode and t1.group_id = t3.group_id and t1.MenuLevel1=t4.ChildNode and t1.group_id = t5.group_id 
			and t2.Active=1 order by t1.Group_Id,t2.ChildNode";
            // A non-integer id becomes NULL, which compares equal to nothing, so the result is an
            // empty table.
            strSql = string.Format(strSql, Number(UserId.ToString()));

            DataTable Menu = Tran.ExcuteSqlForTable(strSql);
            return Menu;
        }

        /// <summary>
        /// 获取当前用户所有收藏
        /// </summary>
        public DataTable GetUserFavorites(string UserId)
        {
            // Like GetAvailableMenus, a null or empty id returns null instead of a table.
            if (UserId == null || UserId == "")
            {
                return null;
            }

            // Joins each saved favorite to its form node, group and parent node, keeps only active
            // nodes, and builds Code in the same format as GetAvailableMenus.
            string strSql = @"select t1.*,t3.Group_Desc,t4.FormText ParentFormText,Convert(varchar(2),t1.Group_Id)+'_'+t2.ChildNode Code,t2.*  from UDT_Favorites t1 ,
			UDT_FORM_NODE t2,
			Security_groups t3,
			UDT_FORM_NODE t4			
			where t1.MenuLevel2=t2.ChildNode and t1.group_id = t3.group_id and t1.MenuLevel1=t4.ChildNode 
			and t2.Active=1 and t1.user_id ={0} order by t1.Group_Id,t2.ChildNode";
            strSql = string.Format(strSql, Number(UserId));

            DataTable Menu = Tran.ExcuteSqlForTable(strSql);
            return Menu;
        }

    }
}

/*
 * Maintains a three-level code hierarchy kept in the EnumBigCls, EnumCls and Enum tables, plus one
 * attribute table per class whose columns are described by rows in EnumClsFieldStruct. The
 * Justify… methods only report conflicts as integer codes. InsertEnumCls, DeleteEnumCls,
 * InsertEnum, UpdateEnum, ModifyEnumCls and DeleteEnumBigCls do no checking of their own, so they
 * depend on a check having run first. Most statements are built as text, with values passed
 * through EscapeSql and table or column names through QuoteName, and all are run through DBAccess.
 * The export and import methods move one class and its enums between the database, a spreadsheet
 * control and a Jet .mdb file, using one shared row layout.
 */
using System;
using System.Data;
using System.Data.OleDb;
using Common.BaseService;
using Common.DatabaseAccess;
using Common.Business;

namespace  FenroRix.NetReport.Task
{
	/// <summary>
	/// Methods report results as small integers or booleans rather than throwing, except where
	/// noted. The meaning of each code is local to its method, so callers must read the code of the
	/// method they called.
	/// </summary>
	public class EnumCtrl
	{
        /// <summary>
        /// Shared by every method except GetEnumBigClsForOperator, which creates its own local
        /// DBAccess. Each call passes the same leading arguments (true, OrganizeUnitType.Unit).
        /// </summary>
        private DBAccess dbAccess = new DBAccess();
        
        public EnumCtrl()
        {
        }

        /// <summary>
        /// Doubles each single quote so a value can sit inside a '...' SQL literal: a'b becomes
        /// a''b. A null input returns null, and concatenating null in C# adds nothing, so the
        /// literal becomes ''.
        /// </summary>
        private static string EscapeSql(string sValue)
        {
            return sValue == null ? null : sValue.Replace("'", "''");
        }

        /// <summary>
        /// Wraps a name in square brackets and doubles any closing bracket inside it, so x]y
        /// becomes [x]]y]. A null name yields [].
        /// </summary>
        private static string QuoteName(string sName)
        {
            return "[" + (sName ?? string.Empty).Replace("]", "]]") + "]";
        }

        /// <summary>
        /// Builds the bracketed name of a class's attribute table from its two codes. Big class 01
        /// and class 02 give [EA01_02]. Every statement here that touches an attribute table gets
        /// the name from this method, so they all agree on it.
        /// </summary>
        private static string EnumAppendTableName(string sEnumBigClsCode, string sEnumClsCode)
        {
            return QuoteName("EA" + sEnumBigClsCode + "_" + sEnumClsCode);
        }

        #region 枚举子类删除

        /// <summary>
        /// Deletes one enum row and its attribute row inside a single transaction on a connection
        /// opened here, so the two deletes commit or roll back together.
        /// </summary>
        public void DeleteEnum(string sEnumCode, string sEnumClsCode, string sEnumBigClsCode)
        {
            OleDbConnection conn = null;
            OleDbTransaction tran = null;
            try
            {
                conn = new OleDbConnection(ApplicationConfiguration.ConnectString);
                conn.Open();
                tran = conn.BeginTransaction();

                string sqlStr;
                // Removes the Enum row that matches all three codes; it is passed the same
                // connection and transaction as the attribute delete below.
                sqlStr = "Delete from Enum where sEnumCode='" + EscapeSql(sEnumCode) 
                    + "' and sEnumClsCode='" + EscapeSql(sEnumClsCode) + "'" 
                    + " and sEnumBigClsCode='" + EscapeSql(sEnumBigClsCode) + "'";
                dbAccess.ExecuteNonQuery(true, OrganizeUnitType.Unit, conn, tran, CommandType.Text, sqlStr);

                // Any failure of the attribute-row delete is caught here and does not abort the
                // method, so the Enum delete still commits. DeleteEnumAll has no such inner catch.
                try
                {
                    sqlStr = "delete from " + EnumAppendTableName(sEnumBigClsCode, sEnumClsCode) + " where sEnumCode='" + EscapeSql(sEnumCode) + "'";
                    dbAccess.ExecuteNonQuery(true, OrganizeUnitType.Unit, conn, tran, CommandType.Text, sqlStr);
                }
                catch      //如果不正常，则证明没有建此基础附加表
                {
                    // Uses the overload that takes no connection or transaction, so this call is
                    // not passed the transaction opened above. Its boolean result is ignored.
                    CreateEnumAppendTable(sEnumBigClsCode, sEnumClsCode);
                }

                tran.Commit();
            }
            catch
            {
                // Rolls back only if BeginTransaction got as far as returning; the original
                // exception is then rethrown to the caller unchanged.
                if (tran != null) tran.Rollback();
                throw;
            }
            finally
            {
                conn.Close();
            } 
        }

        /// <summary>
        /// Clears every enum of one class and every row of that class's attribute table in one
        /// transaction.
        /// </summary>
        public void DeleteEnumAll(string sEnumClsCode, string sEnumBigClsCode)
        {
            OleDbConnection conn = null;
            OleDbTransaction tran = null;
            try
            {
                conn = new OleDbConnection(ApplicationConfiguration.ConnectString);
                conn.Open();
                tran = conn.BeginTransaction();

                string sqlStr;
                sqlStr = "Delete from Enum where sEnumClsCode='" + EscapeSql(sEnumClsCode)
                                     + "' and sEnumBigClsCode='" + EscapeSql(sEnumBigClsCode) + "'";
                dbAccess.ExecuteNonQuery(true, OrganizeUnitType.Unit, conn, tran, CommandType.Text, sqlStr);
                // Has no WHERE clause: it empties the whole attribute table. If the table does not
                // exist, the statement fails, the Enum delete above is rolled back, and the
                // exception reaches the caller.
                sqlStr = "delete from " + EnumAppendTableName(sEnumBigClsCode, sEnumClsCode);
                dbAccess.ExecuteNonQuery(true, OrganizeUnitType.Unit, conn, tran, CommandType.Text, sqlStr);
                tran.Commit();
            }
            catch
            {
                if (tran != null) tran.Rollback();
                throw;
            }
            finally
            {
                conn.Close();
            } 
        }

        #endregion

        #region 各种编码的长度,枚举大类,子类,子类,扩展属性表.等

        /// <summary>
        /// Calls the stored procedure BianMaChangDu_EnumCls and returns only the first result
        /// table. Any further result sets are dropped.
        /// </summary>
        public DataTable GetEnumClsLength()       //取枚举类代码长度
        {
            string strSql = "BianMaChangDu_EnumCls";
            return dbAccess.ExecuteDataset(true, OrganizeUnitType.Unit, CommandType.StoredProcedure, strSql).Tables[0];
        }

        /// <summary>
        /// Reads the bIsSuper flag of one big class. The scalar is turned into text and parsed
        /// back, which works when that text is True or False.
        /// </summary>
        public bool IsEnumBigClsSuper(string sEnumBigClsCode)  //判断sEnumBigClsCode枚举大类是否是超级类
        {
            string strScarlar;
            string strSql = "select bIsSuper from EnumBigCls where sEnumBigClsCode='"
                       + EscapeSql(sEnumBigClsCode) + "'";
            strScarlar = dbAccess.ExecuteScalar(true, OrganizeUnitType.Unit, CommandType.Text, strSql).ToString();
            return Convert.ToBoolean(strScarlar);
        }

        /// <summary>
        /// Same flag read as IsEnumBigClsSuper, but for a class, keyed by both codes.
        /// </summary>
        public bool IsEnumClsSuper(string sEnumBigClsCode, string sEnumClsCode)    //判断该枚举类是否是超级类
        {
            string strScarlar, strSql;
            strSql = "select bIsSuper from EnumCls where sEnumBigClsCode='" + EscapeSql(sEnumBigClsCode)
                    + "' and sEnumClsCode='" + EscapeSql(sEnumClsCode) + "'";
            strScarlar = dbAccess.ExecuteScalar(true, OrganizeUnitType.Unit, CommandType.Text, strSql).ToString();
            return Convert.ToBoolean(strScarlar);
        }

        //判断枚举是否是超级枚举
        public bool IsEnumSuper(string sEnumBigClsCode, string sEnumClsCode, string sEnumCode)    
        {
            string strScarlar, strSql;
            // Keyed by all three codes, so it reads the flag of one enum row.
            strSql = "select bIsSuper from Enum where sEnumBigClsCode='" + EscapeSql(sEnumBigClsCode)
                   + "' and sEnumClsCode='" + EscapeSql(sEnumClsCode) + "' and sEnumCode='" + EscapeSql(sEnumCode) + "'";
            strScarlar = dbAccess.ExecuteScalar(true, OrganizeUnitType.Unit, CommandType.Text, strSql).ToString();
            return Convert.ToBoolean(strScarlar);
        }

        /// <summary>
        /// Returns every enum of the class, with sParentCode and nLevel, so the caller can arrange
        /// the rows into a tree. No order is imposed on the rows.
        /// </summary>
        public DataTable GetEnumTable(string sEnumClsCode, string sEnumBigClsCode)   //根据选中枚举类取得枚举值构成的TREEVIEW
        {
            DataSet Rs;
            string strSql;
            strSql = "select sEnumValue,sEnumCode,sParentCode,nLevel from Enum where sEnumClsCode='"
                   + EscapeSql(sEnumClsCode) + "' and sEnumBigClsCode='" + EscapeSql(sEnumBigClsCode) + "'";
            Rs = dbAccess.ExecuteDataset(true, OrganizeUnitType.Unit, CommandType.Text,strSql);
            return Rs.Tables[0];
        }

        /// <summary>
        /// Returns the class's display text (sEnumClsValue) as a string.
        /// </summary>
        public string GetEnumClsName(string sEnumClsCode, string sEnumBigClsCode)      //根据选中的枚举类代码取得对应枚举类名
        {
            string strSql;
            strSql = "select sEnumClsValue from EnumCls where sEnumClsCode='" + EscapeSql(sEnumClsCode) +
                    "' and sEnumBigClsCode='" + EscapeSql(sEnumBigClsCode) + "'";
            return dbAccess.ExecuteScalar(true, OrganizeUnitType.Unit, CommandType.Text, strSql).ToString();
        }

        public int BianMaChangDu() //读编码w长度
        {
            // Runs the procedure through an EXEC text command instead of
            // CommandType.StoredProcedure, then parses the single result with int.Parse. Text that
            // is not a whole number throws FormatException.
            string strProc = "Execute BianMaChangDu";
            int objRs = int.Parse(dbAccess.ExecuteScalar(true, OrganizeUnitType.Unit, CommandType.Text, strProc).ToString());
            return objRs;
        }
        
        public DataTable GetEnumBigClsLength()   //取枚举大类的长度
        {
            // Like GetEnumClsLength, but calls BianMaChangDu_EnumBigCls.
            string strSql = "BianMaChangDu_EnumBigCls";
            return dbAccess.ExecuteDataset(true, OrganizeUnitType.Unit, CommandType.StoredProcedure, strSql).Tables[0];
        }

        public DataTable GetEnumLength()  //取枚举表中枚举代码的长度
        {
            // Like GetEnumClsLength, but calls BianMaChangDu_Enum.
            string strSql = "BianMaChangDu_Enum";
            return dbAccess.ExecuteDataset(true, OrganizeUnitType.Unit, CommandType.StoredProcedure, strSql).Tables[0];
        }
        #endregion

        #region 枚举大类维护

        /// <summary>
        /// Returns the sName of a big class as text.
        /// </summary>
        public string GetEnumBigClsNameByCode(string sEnumBigClsCode)    //根据枚举大类代码取得该类的名称
        {
            string strSql = "select sName from EnumBigCls where sEnumBigClsCode='"
                                      + EscapeSql(sEnumBigClsCode) + "'";
            string sBigClsName = dbAccess.ExecuteScalar(true, OrganizeUnitType.Unit, CommandType.Text, strSql).ToString();
            return sBigClsName;
        }

        //修改验证
        public int JustifyEnumClsModify(string txtmch, string nEnumClsID, string sEnumBigClsCode,
            string sEnumBigClsCodeNew, string strEnumClsCodeNew)	
        {
            string strSql;
            DataSet Rs;
            // Returns 2 when the class would move to another big class while it still has enums, 3
            // when the target code is already taken, 0 when the display name clashes, and 1
            // otherwise. Code comparisons ignore case. Moving class A1 from big class X to Y with
            // the code unchanged first counts Enum rows under X/A1 (more than zero gives 2), then
            // looks for an existing EnumCls row Y/A1 (found gives 3).
            if (sEnumBigClsCode.ToUpper() != sEnumBigClsCodeNew.ToUpper())
            {
                strSql = "Select count(*) from Enum where sEnumClsCode='" + EscapeSql(nEnumClsID) + "' and sEnumBigClsCode='" + EscapeSql(sEnumBigClsCode) + "'";
                if (Convert.ToInt32(dbAccess.ExecuteScalar(true, OrganizeUnitType.Unit, CommandType.Text, strSql).ToString()) > 0)
                {
                    return 2;
                }
                if (nEnumClsID.ToUpper() == strEnumClsCodeNew.ToUpper())
                {
                    strSql = "Select count(*) from EnumCls where sEnumClsCode='" + EscapeSql(nEnumClsID) + "' and sEnumBigClsCode='" + EscapeSql(sEnumBigClsCodeNew) + "'";
                    if (Convert.ToInt32(dbAccess.ExecuteScalar(true, OrganizeUnitType.Unit, CommandType.Text, strSql).ToString()) > 0)
                    {
                        return 3;
                    }
                }
            }
            // A change of class code is checked against sEnumBigClsCode, the big class the class
            // is in now, not the new one.
            if (nEnumClsID.ToUpper() != strEnumClsCodeNew.ToUpper())
            {
                strSql = "Select count(*) from EnumCls where sEnumClsCode='" + EscapeSql(strEnumClsCodeNew) + "' and sEnumBigClsCode='" + EscapeSql(sEnumBigClsCode) + "'";
                if (Convert.ToInt32(dbAccess.ExecuteScalar(true, OrganizeUnitType.Unit, CommandType.Text, strSql).ToString()) > 0)
                {
                    return 3;
                }
            }

            //判断枚举表中枚举名是否冲突
            strSql = "Select * from EnumCls where sEnumClsValue='" + EscapeSql(txtmch) + "' and sEnumClsCode<>'" + EscapeSql(nEnumClsID) + "' and sEnumBigClsCode='" + EscapeSql(sEnumBigClsCodeNew) + "'";
            Rs = dbAccess.ExecuteDataset(true, OrganizeUnitType.Unit, CommandType.Text, strSql);
            if (Rs.Tables[0].Rows.Count != 0)
            {
                return 0;
            }
            return 1;
        }
		
        /// <summary>
        /// Check before adding a class: -1 when the code already exists in the big class, 0 when
        /// the display name does, 1 otherwise. The code check runs first, so a row clashing on both
        /// gives -1.
        /// </summary>
        public int JustifyEnumCls(string txtmch, string nEnumBigClsID, string sEnumClsCode)	//增加时验证
        {
            string strSql;
            //只能在新加时才用到
            strSql = "Select count(*) from EnumCls where sEnumClsCode='" + EscapeSql(sEnumClsCode) + "' and sEnumBigClsCode='" + EscapeSql(nEnumBigClsID) + "'";
            if (Convert.ToInt32(dbAccess.ExecuteScalar(true, OrganizeUnitType.Unit, CommandType.Text, strSql).ToString()) > 0)
            {
                return -1;
            }

            //判断枚举表中枚举名是否冲突
            strSql = "Select count(*) from EnumCls where sEnumClsValue='" + EscapeSql(txtmch) + "' and sEnumBigClsCode='" + EscapeSql(nEnumBigClsID) + "'";
            if (Convert.ToInt32(dbAccess.ExecuteScalar(true, OrganizeUnitType.Unit, CommandType.Text, strSql).ToString()) > 0)
            {
                return 0;
            }
            return 1;
        }

        /// <summary>
        /// Check before deleting a class, in this order: -2 if it is flagged super, -1 if reading
        /// or converting that flag throws, 0 if it still has enums, -3 if Target, TargetFieldStruct
        /// or UnitFieldStruct refers to it, and 1 if nothing blocks it. The first condition that
        /// holds sets the result.
        /// </summary>
        public int JustifyDeleteEnumCls(string sEnumClsCode, string sEnumBigClsCode)   //删除时判断
        {
            string strSql;

            //检查该枚举类是否是超级类
            strSql = "SELECT bIsSuper FROM EnumCls WHERE sEnumBigClsCode ='" + EscapeSql(sEnumBigClsCode) 
                    + "' AND sEnumClsCode ='" + EscapeSql(sEnumClsCode) + "'";
            try
            {
                // Only this query sits inside the try, so -1 stands only for a failure to read or
                // convert the flag. Failures in the later queries propagate to the caller.
                if(Convert.ToBoolean(dbAccess.ExecuteScalar(true, OrganizeUnitType.Unit, CommandType.Text, strSql)))
                {
                    return -2  ;//表示超级枚举类不允许删除
                }
            }
            catch
            {
                return -1;
            }

            //检查该枚举类下是否有枚举
            strSql = "Select count(*) from Enum where sEnumClsCode='" + EscapeSql(sEnumClsCode)
                   + "' and sEnumBigClsCode='" + EscapeSql(sEnumBigClsCode) + "'";
            if (Convert.ToInt32(dbAccess.ExecuteScalar(true, OrganizeUnitType.Unit, CommandType.Text, strSql).ToString()) > 0)
            {
                return 0;//表示枚举类下还关联有枚举值

            }

            //检查是否有扩展属性
            strSql = "SELECT TOP 1 * FROM Target WHERE sEnumClsCode='" + EscapeSql(sEnumClsCode) + "' and sEnumBigClsCode='" + EscapeSql(sEnumBigClsCode) + "'";
            if (dbAccess.ExecuteDataset(true, OrganizeUnitType.Unit, CommandType.Text, strSql).Tables[0].Rows.Count > 0)
            {
                return -3;//表示有扩展属性
            }

            //检查该枚举类是否被指标取数所用到
            strSql = "Select count(*) from TargetFieldStruct WHERE sEnumClsCode='" + EscapeSql(sEnumClsCode)
                   + "' and sEnumBigClsCode='" + EscapeSql(sEnumBigClsCode) + "'";
            if (Convert.ToInt32(dbAccess.ExecuteScalar(true, OrganizeUnitType.Unit, CommandType.Text, strSql).ToString()) > 0)
            {
                return -3;
            }

            //是否是报告对象扩展属性
            strSql = "Select count(*) from UnitFieldStruct WHERE sEnumClsCode='" + EscapeSql(sEnumClsCode)
                   + "' and sEnumBigClsCode='" + EscapeSql(sEnumBigClsCode) + "'";
            if (Convert.ToInt32(dbAccess.ExecuteScalar(true, OrganizeUnitType.Unit, CommandType.Text, strSql).ToString()) > 0)
            {
                return -3;//表示枚举类被报告对象扩展属性的结构所用到
            }
            return 1;
        }

        /// <summary>
        /// Adds a class through the EnumClsInsert procedure and always returns 1; any failure
        /// surfaces as an exception. OLE DB binds procedure parameters by position, so the order of
        /// this array must match the procedure's parameter list.
        /// </summary>
        public int InsertEnumCls(string txtmch,string txtgsh,string txtbz,
            string sEnumBigClsCode, string sEnumClsCode)				//新增
        {
            OleDbParameter [] parameterInfos = new OleDbParameter[5];
            parameterInfos[0] = new OleDbParameter("@sEnumClsCode",OleDbType.VarChar);
            // The size and source-column arguments take effect only when the parameter is used
            // with a data adapter. Here the value is set directly below.
            parameterInfos[1] = new OleDbParameter("@sEnumClsValue", OleDbType.VarChar,100,"sEnumClsValue");
            parameterInfos[2] = new OleDbParameter("@sCodeFormat", OleDbType.VarChar, 80, "sCodeFormat");
            parameterInfos[3] = new OleDbParameter("@sDescription", OleDbType.VarChar, 255, "sDescription");
            parameterInfos[4] = new OleDbParameter("@sEnumBigClsCode", OleDbType.VarChar);

            parameterInfos[0].Value = sEnumClsCode;
            parameterInfos[1].Value = txtmch;
            parameterInfos[2].Value = txtgsh;
            parameterInfos[3].Value = txtbz;
            parameterInfos[4].Value = sEnumBigClsCode;
            dbAccess.ExecuteNonQuery(true, OrganizeUnitType.Unit, CommandType.StoredProcedure, "EnumClsInsert",
                parameterInfos);
            return 1;
        }

        /// <summary>
        /// Deletes only the EnumCls row: enums, the attribute table and its EnumClsFieldStruct rows
        /// are left in place. JustifyDeleteEnumCls returns 0 while enums remain.
        /// </summary>
        public int DeleteEnumCls(string sEnumClsCode, string sEnumBigClsCode)  //删除
        {
            string sqlStr; 
            sqlStr = "delete  from EnumCls where sEnumClsCode='" + EscapeSql(sEnumClsCode) 
                + "' and sEnumBigClsCode='" + EscapeSql(sEnumBigClsCode) + "'";
            dbAccess.ExecuteNonQuery(true, OrganizeUnitType.Unit, CommandType.Text, sqlStr);
            return 1;
        }
        #endregion

        #region 枚举子类维护

        //增加,修改时候的时候判断编码是否冲突
        public int JustifyInsertEnum(string sEnumCode, string sEnumValue, string nParentID, string sEnumBigClsID, string sParentEnumCode)                  
        {	
            //修改不能和同级和父下级的编码
            string strSql="";

            //同级
            strSql = "Select count(*) from Enum where (sEnumCode='" + EscapeSql(sEnumCode)
                                        +"') and sEnumClsCode='" + EscapeSql(nParentID) 
                                        +"' and sEnumBigClsCode='"+ EscapeSql(sEnumBigClsID) +"'";
            string scarlar = dbAccess.ExecuteScalar(true, OrganizeUnitType.Unit, CommandType.Text, strSql).ToString();
            // Convert.ToInt16 limits the count to 32767; a larger count throws OverflowException.
            if (Convert.ToInt16(scarlar) != 0)
            {
                return -1;	//有代码冲突
            }

            //父下级
            strSql = "Select count(*) from Enum where (sEnumValue='" + EscapeSql(sEnumValue)
                   + "') and sEnumClsCode='" + EscapeSql(nParentID) + "' and sEnumBigClsCode='" + EscapeSql(sEnumBigClsID)
                   + "' AND sEnumCode like '" + EscapeSql(sParentEnumCode) + "%'";
            scarlar = dbAccess.ExecuteScalar(true, OrganizeUnitType.Unit, CommandType.Text, strSql).ToString();
            if (Convert.ToInt16(scarlar) != 0)
            {
                return -2;	//有值冲突
            }
            return 1;							//其余情况可以添加
        }

        //修改时
        public int JustifyModifyEnum(string sEnumCode, string sEnumValue, string nParentID, string sEnumBigClsID)                  
        {	
            string strSql;
            DataSet Rs;
            
            //下级，不含自己
            strSql = "Select * from Enum where ( sEnumValue='"+ EscapeSql(sEnumValue) 
                                       +"') and sEnumClsCode='" + EscapeSql(nParentID) 
                                       +"' and sEnumBigClsCode='" + EscapeSql(sEnumBigClsID) 
                                        +"' and sEnumCode<>'" +EscapeSql(sEnumCode) +"'";
            Rs = dbAccess.ExecuteDataset(true, OrganizeUnitType.Unit, CommandType.Text, strSql);
            if (Rs.Tables[0].Rows.Count != 0) 
            {
                return 0;	//有值冲突
            }
            return 1;
        }

        /// <summary>
        /// Adds an enum through the EnumInsert procedure and always returns 1. nLevel is sent as an
        /// integer, and the seven positional parameters must follow the procedure's order.
        /// </summary>
        public int InsertEnum(string sEnumCode, string nEnumClsID, string sEnumValue, string nParentID,
            int nLevel, string sEnumDispValue, string sEnumBigClsCode)						    //新增
        {
            OleDbParameter[] parameterInfos = new OleDbParameter[7];
            parameterInfos[0] = new OleDbParameter("@sEnumBigClsCode", OleDbType.VarChar);
            parameterInfos[1] = new OleDbParameter("@sEnumCode", OleDbType.VarChar, 50, "sEnumCode");
            parameterInfos[2] = new OleDbParameter("@nEnumClsID", OleDbType.VarChar);
            parameterInfos[3] = new OleDbParameter("@sEnumValue", OleDbType.VarChar, 160, "sEnumValue");
            parameterInfos[4] = new OleDbParameter("@nParentID", OleDbType.VarChar);
            parameterInfos[5] = new OleDbParameter("@nLevel", OleDbType.Integer, 2, "nLevel");
            parameterInfos[6] = new OleDbParameter("@sEnumDispValue", OleDbType.VarChar, 255, "sEnumDispValue");
            
            parameterInfos[0].Value = sEnumBigClsCode;
            parameterInfos[1].Value = sEnumCode;
            parameterInfos[2].Value = nEnumClsID;
            parameterInfos[3].Value = sEnumValue;
            parameterInfos[4].Value = nParentID;
            parameterInfos[5].Value = nLevel;
            parameterInfos[6].Value = sEnumDispValue;

            dbAccess.ExecuteNonQuery(true, OrganizeUnitType.Unit, CommandType.StoredProcedure, "EnumInsert", parameterInfos);
            return 1;
        }
			
        /// <summary>
        /// Changes an enum's value and display value through the EnumUpdate procedure; the code and
        /// the two class codes in the parameter list pick out the row to change. Always returns 1.
        /// </summary>
        public int UpdateEnum(string sEnumCode, string sEnumValue, string sEnumDispValue, string sEnumClsCode,
            string sEnumBigClsCode)     //修改
        {
            OleDbParameter [] parameterInfos = new OleDbParameter[5];
            parameterInfos[0] = new OleDbParameter("@sEnumCode",OleDbType.VarChar,40,"sEnumCode");
            parameterInfos[1] = new OleDbParameter("@sEnumValue",OleDbType.VarChar,160,"sEnumValue");
            parameterInfos[2] = new OleDbParameter("@sEnumDispValue", OleDbType.VarChar, 255, "sEnumDispValue");
            parameterInfos[3] = new OleDbParameter("@sEnumClsCode", OleDbType.VarChar);
            parameterInfos[4] = new OleDbParameter("@sEnumBigClsCode", OleDbType.VarChar);

            parameterInfos[0].Value = sEnumCode;
            parameterInfos[1].Value = sEnumValue;
            parameterInfos[2].Value = sEnumDispValue;
            parameterInfos[3].Value = sEnumClsCode;
            parameterInfos[4].Value = sEnumBigClsCode;
            dbAccess.ExecuteNonQuery(true, OrganizeUnitType.Unit, CommandType.StoredProcedure, "EnumUpdate", parameterInfos);
            return 1;
        }
        #endregion

        #region 枚举大类增加修改决定删除

        /// <summary>
        /// Checks and adds in one method: one count covers both a taken code and a taken name
        /// (joined with OR). It returns 0 without inserting if either exists, and 1 after
        /// inserting.
        /// </summary>
        public int InsertEnumBigCls(string sEnumName, string sEnumCode)  //新增
        {	
            string sqlStr, strSql;
            sqlStr = "select count(*) from EnumBigCls where sEnumBigClsCode='" + EscapeSql(sEnumCode) + "'";
            sqlStr = sqlStr + " or sName='" + EscapeSql(sEnumName) + "'";
            if (Convert.ToInt32(dbAccess.ExecuteScalar(true, OrganizeUnitType.Unit, CommandType.Text, sqlStr).ToString()) == 0)
            {
                strSql = "insert into EnumBigCls(sEnumBigClsCode,sName) values('" + EscapeSql(sEnumCode) + "','" + EscapeSql(sEnumName) + "')";
                dbAccess.ExecuteNonQuery(true, OrganizeUnitType.Unit, CommandType.Text, strSql);
                return 1;
            }
            return 0;
        }
            
        /// <summary>
        /// Returns 2 when the new code belongs to another big class, 0 when the new name does, -1
        /// if any statement throws, and 1 on success. Both checks leave out the row being edited,
        /// so keeping the same code or name is allowed.
        /// </summary>
        public int ModifyEnumBigCls(string sName, string sCode, string sEnumBigClsCode) //修改
        {
            string sqlStr, strSql;
            try
            {
                sqlStr = "select count(*) from EnumBigCls where sEnumBigClsCode='" 
                    + EscapeSql(sCode) + "' and sEnumBigClsCode<>'" + EscapeSql(sEnumBigClsCode) + "'";
                if (Convert.ToInt32(dbAccess.ExecuteScalar(true, OrganizeUnitType.Unit, CommandType.Text, sqlStr).ToString()) > 0)
                {
                    return 2;
                }

                sqlStr = "select count(*) from EnumBigCls where sName='" + EscapeSql(sName)
                                + "' and sEnumBigClsCode<>'" + EscapeSql(sEnumBigClsCode) + "'";
                if (Convert.ToInt32(dbAccess.ExecuteScalar(true, OrganizeUnitType.Unit, CommandType.Text, sqlStr).ToString()) > 0)
                {
                    return 0;
                }

                // This comparison is case-sensitive, so a code that changes only in case takes the
                // copy-and-delete path.
                if (sCode == sEnumBigClsCode)	//无改变
                {
                    strSql = "Update EnumBigCls set sName='" + EscapeSql(sName)
                    + "' where sEnumBigClsCode='" + EscapeSql(sEnumBigClsCode) + "'";
                    dbAccess.ExecuteNonQuery(true, OrganizeUnitType.Unit, CommandType.Text, strSql);
                }
                else	//代码改变则先插入然后再删除
                {
                    // The code is changed by copying: a new big-class row, copies of all its class
                    // rows, then the enums moved to the new code, and only after that the old
                    // class and big-class rows deleted. In that order, every Enum row keeps a
                    // matching EnumCls row at each step. The new big class is always inserted with
                    // bIsSuper 0.
                    strSql = "INSERT INTO EnumBigCls(sEnumBigClsCode,sName,bIsSuper)  VALUES('"
                            + EscapeSql(sCode) + "','" + EscapeSql(sName) + "',0)";
                    dbAccess.ExecuteNonQuery(true, OrganizeUnitType.Unit, CommandType.Text, strSql);

                    strSql = "INSERT INTO EnumCls(sEnumBigClsCode,sEnumClsCode,sEnumClsValue,"
                            + "sCodeFormat,sDescription,bIsSuper)  SELECT '" + EscapeSql(sCode)
                            + "',sEnumClsCode,sEnumClsValue,sCodeFormat,sDescription,bIsSuper "
                            + " FROM EnumCls WHERE sEnumBigClsCode='" + EscapeSql(sEnumBigClsCode) + "'";
                    dbAccess.ExecuteNonQuery(true, OrganizeUnitType.Unit, CommandType.Text, strSql);

                    strSql = "UPDATE Enum SET sEnumBigClsCode='" + EscapeSql(sCode)
                             + "' WHERE sEnumBigClsCode='" + EscapeSql(sEnumBigClsCode) + "'";
                    dbAccess.ExecuteNonQuery(true, OrganizeUnitType.Unit, CommandType.Text, strSql);

                    strSql = "DELETE FROM EnumCls " + " WHERE sEnumBigClsCode='" + EscapeSql(sEnumBigClsCode) + "'";
                    dbAccess.ExecuteNonQuery(true, OrganizeUnitType.Unit, CommandType.Text, strSql);
                    strSql = "DELETE FROM EnumBigCls " + " WHERE sEnumBigClsCode='" + EscapeSql(sEnumBigClsCode) + "'";
                    dbAccess.ExecuteNonQuery(true, OrganizeUnitType.Unit, CommandType.Text, strSql);
                }
                return 1;
            }
            catch  
            {
                return -1;
            }
        }
        /// <summary>
        /// Deletes only the EnumBigCls row and always returns 1. JustifyDeleteEnumBigCls is the
        /// check for classes and other references that are still in place.
        /// </summary>
        public int DeleteEnumBigCls(string sEnumBigClsCode)	//删除
        {
            string strSql;
            strSql = "Delete from EnumBigCls where sEnumBigClsCode='" + EscapeSql(sEnumBigClsCode) + "'";
            dbAccess.ExecuteNonQuery(true, OrganizeUnitType.Unit, CommandType.Text, strSql);
            return 1;
        }
		
        /// <summary>
        /// Check before deleting a big class, in this order: -5 if it is flagged super, -4 if
        /// reading that flag throws, then -1, -2 or -3 if TargetCls, Task or UnitCls refers to it,
        /// 0 if it still has classes, and 1 if nothing blocks it.
        /// </summary>
        public int JustifyDeleteEnumBigCls(string sEnumBigClsCode)	//验证
        {
            string strSql;
            strSql = "select bIsSuper from EnumBigCls where sEnumBigClsCode='" + EscapeSql(sEnumBigClsCode) + "'";
            try
            {
                if (Convert.ToBoolean(dbAccess.ExecuteScalar(true, OrganizeUnitType.Unit, CommandType.Text, strSql)))
                {
                    return -5;  //超级枚举大类不允许删除
                }
            }
            catch
            {
                return -4;
            }
            strSql = "select count(*) from TargetCls where sEnumBigClsCode='" + EscapeSql(sEnumBigClsCode) + "'";
            if (Convert.ToInt32(dbAccess.ExecuteScalar(true, OrganizeUnitType.Unit, CommandType.Text, strSql).ToString()) > 0)
            {
                return -1;
            }

            strSql = "select count(*) from Task where sEnumBigClsCode='" + EscapeSql(sEnumBigClsCode) + "'";
            if (Convert.ToInt32(dbAccess.ExecuteScalar(true, OrganizeUnitType.Unit, CommandType.Text, strSql).ToString()) > 0)
            {
                return -2;
            }

            strSql = "select count(*) from UnitCls where sEnumBigClsCode='" + EscapeSql(sEnumBigClsCode) + "'";
            if (Convert.ToInt32(dbAccess.ExecuteScalar(true, OrganizeUnitType.Unit, CommandType.Text, strSql).ToString()) > 0)
            {
                return -3;
            }

            strSql = "Select count(*) from EnumCls where sEnumBigClsCode='" + EscapeSql(sEnumBigClsCode) + "'";
            if (Convert.ToInt32(dbAccess.ExecuteScalar(true, OrganizeUnitType.Unit, CommandType.Text, strSql).ToString()) > 0)
            {
                return 0;
            }
            return 1;
        }
        #endregion

        #region 枚举子类
        /// <summary>
        /// Always returns 1. A code change (compared ignoring case) copies the class row under the
        /// new code with the new texts, moves its enums over, and deletes the old row. That branch
        /// keeps the class in nEnumBigClsID; nEnumBigClsIDNew is applied only by the in-place
        /// update at the end. A change of case only, such as ab to AB, takes the update path, which
        /// leaves the code as it is.
        /// </summary>
        public int ModifyEnumCls(string sEnumClsValue, string sDescription, string nEnumBigClsID, string nEnumClsID,
            string nEnumBigClsIDNew, string sCodeFormat, string sEnumClsCodeNew)   //修改枚举类
        {
            string strSql;
            //代码改变则先插入然后再删除
            if (sEnumClsCodeNew.ToUpper() != nEnumClsID.ToUpper())	
            {
                // INSERT…SELECT reads bIsSuper and the big-class code from the old row, so the
                // copy keeps both values.
                strSql = "INSERT INTO EnumCls(sEnumBigClsCode,sEnumClsCode,sEnumClsValue,sCodeFormat,sDescription,bIsSuper)  SELECT sEnumBigClsCode,'"
                            + EscapeSql(sEnumClsCodeNew) + "','" + EscapeSql(sEnumClsValue) + "','" + EscapeSql(sCodeFormat) + "','" + EscapeSql(sDescription) + "',bIsSuper " + " FROM EnumCls WHERE sEnumBigClsCode='"
                            + EscapeSql(nEnumBigClsID) + "' AND sEnumClsCode='" + EscapeSql(nEnumClsID) + "'";
                dbAccess.ExecuteNonQuery(true, OrganizeUnitType.Unit, CommandType.Text, strSql);
                strSql = "UPDATE Enum SET sEnumClsCode='" + EscapeSql(sEnumClsCodeNew) + "' WHERE sEnumBigClsCode='"
                            + EscapeSql(nEnumBigClsID) + "' AND sEnumClsCode='" + EscapeSql(nEnumClsID) + "'";
                dbAccess.ExecuteNonQuery(true, OrganizeUnitType.Unit, CommandType.Text, strSql);
                strSql = "DELETE FROM EnumCls " + " WHERE sEnumBigClsCode='"
                                + EscapeSql(nEnumBigClsID) + "' AND sEnumClsCode='" + EscapeSql(nEnumClsID) + "'";
                dbAccess.ExecuteNonQuery(true, OrganizeUnitType.Unit, CommandType.Text, strSql);
                return 1;
            }
            strSql = "Update EnumCls " + " set sEnumClsValue='" + EscapeSql(sEnumClsValue)
                                       + "',sDescription='" + EscapeSql(sDescription) + "',sEnumBigClsCode='" + EscapeSql(nEnumBigClsIDNew)
                                       + "',sCodeFormat='" + EscapeSql(sCodeFormat)
                                       + "' where  sEnumClsCode='" + EscapeSql(nEnumClsID) + "' and sEnumBigClsCode='" + EscapeSql(nEnumBigClsID) + "'";
            dbAccess.ExecuteNonQuery(true, OrganizeUnitType.Unit, CommandType.Text, strSql);
            return 1;
        }
        
        /// <summary>
        /// Returns the class's sCodeFormat text, the comma-separated list that GetCurrentEnumJcCode
        /// splits into segment lengths.
        /// </summary>
        public string EnumClsJcMax(string nEnumClsID, string sEnumBigClsCode)    //返回枚举类的编码格式
        {
            string strSql;
            strSql = "select sCodeFormat  from EnumCls where sEnumClsCode='" + EscapeSql(nEnumClsID) + "'" +
                             " and sEnumBigClsCode='" + EscapeSql(sEnumBigClsCode) + "'";
            return dbAccess.ExecuteScalar(true, OrganizeUnitType.Unit, CommandType.Text, strSql).ToString();
        }

        /// <summary>
        /// Returns the level a new child of nParentID would get: the parent's nLevel plus one. A
        /// parent at level 0 gives 1.
        /// </summary>
        public int EnumClsLevelSelect(string nParentID, string sEnumBigClsCode, string sEnumClsCode)
        {
             string strSql;
            strSql = "select nLevel from Enum where sEnumCode='" + EscapeSql(nParentID)
                     + "' and sEnumBigClsCode='" + EscapeSql(sEnumBigClsCode)
                     + "' and sEnumClsCode='" + EscapeSql(sEnumClsCode) + "'";
            return int.Parse(dbAccess.ExecuteScalar(true, OrganizeUnitType.Unit, CommandType.Text, strSql).ToString()) + 1;
        }

        //根据枚举ID返回枚举代码
        public string EnumParentCode(decimal nParentID)    
        {
            // The decimal is written into the SQL as a quoted literal, and the sEnumCode of the
            // matching nEnumID row is returned as text.
            string strSql = "select sEnumCode from enum where nEnumID='" + nParentID + "'";
            return dbAccess.ExecuteScalar(true, OrganizeUnitType.Unit, CommandType.Text, strSql).ToString();
        }

        //新建枚举时、取得当前编码
        public string GetCurrentEnumJcCode(string sEnumBigClsCode, string sEnumClsCode, string sParentCode)  
        {
            // Suggests the next free code segment for a new child; a parent code of -1 means the
            // root level. nCurll is the new row's level: 0 at the root, and the parent's nLevel
            // plus one otherwise.
            int  nCurll = 0,ii;
            string  strSql;
            int nmax = 0;
            if(sParentCode != "-1")
            {
                strSql = "select nLevel from Enum where sEnumClsCode='" + EscapeSql(sEnumClsCode) + "' and sEnumCode='"
                              + EscapeSql(sParentCode) + "' and sEnumBigClsCode='" + EscapeSql(sEnumBigClsCode) + "'";
                nCurll = int.Parse(dbAccess.ExecuteScalar(true, OrganizeUnitType.Unit, CommandType.Text, strSql).ToString()) + 1;
            }
             strSql = "select sCodeFormat from EnumCls where sEnumClsCode='"
                            + EscapeSql(sEnumClsCode) + "' and sEnumBigClsCode='" + EscapeSql(sEnumBigClsCode) + "'";
            string scharcha = dbAccess.ExecuteScalar(true, OrganizeUnitType.Unit, CommandType.Text, strSql).ToString();
            
            // With no code format, the segment is always three digits. The children are sorted by
            // code, the last one is taken, the parent prefix is stripped, and one is added. Parent
            // 001 whose last child is 001007 yields 007, then 8, then 008. With no children the
            // result is 001. Only the segment is returned, without the parent prefix.
            if (scharcha == string.Empty || scharcha == null)
            {
                if (sParentCode == "-1")
                    strSql = "select * from Enum where sEnumBigClsCode='" + EscapeSql(sEnumBigClsCode) +
                            "' and sEnumClsCode='" + EscapeSql(sEnumClsCode) + "' and sParentCode is null order by sEnumCode";
                else
                    strSql = "select * from Enum where sEnumBigClsCode='" + EscapeSql(sEnumBigClsCode) +
                            "' and sEnumClsCode='" + EscapeSql(sEnumClsCode) + "' and sParentCode='" + EscapeSql(sParentCode) + "' order by sEnumCode";

                DataTable RsCode = dbAccess.ExecuteDataset(true, OrganizeUnitType.Unit, CommandType.Text, strSql).Tables[0];

                string sEnumCode;
                if (RsCode.Rows.Count < 1)
                {
                    sEnumCode = "001";
                }
                else
                {
                    sEnumCode =Convert.ToString(RsCode.Rows[RsCode.Rows.Count - 1]["sEnumCode"]);
                    int nPrefixLength = sParentCode == "-1" ? 0 : sParentCode.Length;
                    // This assumes each child code begins with the full parent code. A remainder
                    // that is not a number makes Convert.ToInt32 throw, and unlike the formatted
                    // path below this is not caught.
                    sEnumCode = sEnumCode.Substring(nPrefixLength, sEnumCode.Length - nPrefixLength);
                    int code = Convert.ToInt32(sEnumCode) + 1;
                    sEnumCode = code.ToString().PadLeft(3, '0');
                }

                return sEnumCode;
            }

            char[] fs = new Char[1];
            fs[0] = ',';

            //分解代码
            string[] codestr = scharcha.Split(fs);
            // The format lists one segment length per level, so entry nCurll is the length for the
            // new row. With format 2,3,3 and a parent at level 0, nCurll is 1 and sl is 3. The
            // list needs at least nCurll+1 entries, or indexing throws.
            int sl = Convert.ToInt16(codestr[nCurll]);
            
            // At the root, siblings are found by level, which is 0 here. Below the root they are
            // found by sParentCode.
            if (sParentCode == "-1")
                strSql = "select sEnumCode from Enum where sEnumClsCode='"
                          + EscapeSql(sEnumClsCode) + "' and nLevel=" + nCurll
                          + " and sEnumBigClsCode='" + EscapeSql(sEnumBigClsCode) + "'";
            else
                strSql = "select sEnumCode from Enum where sEnumClsCode='"
                          + EscapeSql(sEnumClsCode) + "' and sParentCode='" + EscapeSql(sParentCode)
                          + "' and sEnumBigClsCode='"  + EscapeSql(sEnumBigClsCode) + "'"; 
                          
            DataTable Rs = dbAccess.ExecuteDataset(true, OrganizeUnitType.Unit, CommandType.Text, strSql).Tables[0];
            
            
                            
            // Takes the largest number among the last sl characters of each sibling code. Codes
            // shorter than sl, codes that are not numeric, and values past 32767 throw inside the
            // try and are skipped.
            foreach (DataRow Rs_row in Rs.Rows)
            {
                try
                {
                    strSql = Rs_row["sEnumCode"].ToString();
                    strSql = strSql.Substring(strSql.Length - sl, sl);
                    if (nmax < Convert.ToInt16(strSql))
                    {
                        nmax = Convert.ToInt16(strSql);
                    }
                }
                catch
                {
                    //转换失败的编码忽略
                }
            }
            // With no siblings, nmax goes from 0 to 1.
            nmax ++;

            //前补零
            strSql = nmax.ToString();
            // ssl is the number of zeros to pad with. With sl 3 and nmax 8, two zeros give 008.
            // When the number outgrows the segment (sl 2 and nmax 100 gives ssl -1), the loop does
            // not run and an empty string is returned.
            int ssl = sl - strSql.Length;
            for (ii = 0; ii < ssl; ii++)
            {
                strSql = "0" + strSql;
            }

            return  (ssl>=0) ? strSql :"";


        }

        #endregion

        #region 创建枚举附加表
        /// <summary>
        /// Asks the CreateEnumAppendTable procedure to build the attribute table for the class. Any
        /// exception becomes a false return; callers in this class ignore the result.
        /// </summary>
        public bool CreateEnumAppendTable(string sEnumBigClsCode, string sEnumClsCode)  //创建枚举附加属性表
        {
            //创建枚举基础属性附加表存储过程
            OleDbParameter[] parameterInfos = new OleDbParameter[2];
            parameterInfos[0] = new OleDbParameter("@sEnumBigClsCode", OleDbType.VarChar,50);
            parameterInfos[1] = new OleDbParameter("@sEnumClsCode", OleDbType.VarChar,50);
            parameterInfos[0].Value = sEnumBigClsCode;
            parameterInfos[1].Value = sEnumClsCode;

            try
            {
                dbAccess.ExecuteNonQuery(true, OrganizeUnitType.Unit, CommandType.StoredProcedure, "CreateEnumAppendTable",
                                       parameterInfos);
            }
            catch
            {
                return false;
            }
            return true;
        }
        #endregion

        #region 删除枚举附加属性表
        /// <summary>
        /// Drops the class's attribute table and then removes its EnumClsFieldStruct rows. If the
        /// drop fails, the second statement never runs, the structure rows remain, and false is
        /// returned.
        /// </summary>
        public bool DeleteEnumAppendTable(string sEnumBigClsCode, string sEnumClsCode) //删除该枚举类的枚举基础属性表及枚举附加属性表
        {
            //枚举基础属性附加表
            string strSql="drop table " + EnumAppendTableName(sEnumBigClsCode, sEnumClsCode);
            try
            {
                dbAccess.ExecuteNonQuery(true, OrganizeUnitType.Unit, CommandType.Text, strSql);

                //结构表
                strSql = "delete from EnumClsFieldStruct where sEnumBigClsCode='"
                                    + EscapeSql(sEnumBigClsCode) + "' and sEnumClsCode='"
                                    + EscapeSql(sEnumClsCode) + "'";
                dbAccess.ExecuteNonQuery(true, OrganizeUnitType.Unit, CommandType.Text, strSql);
            }
            catch
            {
                return false;
            }
            return true;
        }
		#endregion

        #region 新增枚举附加属性字段
        /// <summary>
        /// Returns true only when no field of this name exists yet for the class, so true means the
        /// name is free. An existing name or any error gives false.
        /// </summary>
        public bool JustifyEnumAppendFieldExist(string sEnumBigClsCode, string sEnumClsCode, string sFieldName)
        {
            string strSql = "";
            strSql = "Select count(*) from EnumClsFieldStruct where sEnumBigClsCode='" + EscapeSql(sEnumBigClsCode)
                                    + "' and sEnumClsCode='" + EscapeSql(sEnumClsCode) + "' and sFieldName='"
                                    + EscapeSql(sFieldName) + "'";
            try
            {
                string scarlar = dbAccess.ExecuteScalar(true, OrganizeUnitType.Unit, CommandType.Text, strSql).ToString();
                if (Convert.ToInt16(scarlar) != 0)
                {
                    return false;	//有代码冲突
                }
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Adds one attribute field: field type 0 becomes a money column and any other value
        /// becomes varchar(100). The structure row is written before the column, so if the ALTER
        /// fails the structure row remains and false is returned.
        /// </summary>
        public bool InsertEnumAppendField(string sEnumBigClsCode, string sEnumClsCode, string sFieldName,
            int nFieldType, byte bIsEnum, string sYHEnumClsCode, string sYHEnumBigClsCode)  //增加枚举表附加属性字段
        {
            string sType = nFieldType == 0 ? "money" : "varchar(100)";
            string strSql, nFieldNum;
            try
            {
                // Runs first so the table exists before the ALTER below. Its false result, as when
                // creation fails, is ignored here.
                CreateEnumAppendTable(sEnumBigClsCode, sEnumClsCode);
                // The next field number is the highest so far plus one. IsNull turns an empty set
                // into 0, so the first field gets 1.
                strSql = "select IsNull(max(nFieldNum),0)+1 from EnumClsFieldStruct" +
                       " where sEnumBigClsCode='" + EscapeSql(sEnumBigClsCode) +
                       "' and sEnumClsCode='" + EscapeSql(sEnumClsCode) + "'";
                nFieldNum = dbAccess.ExecuteScalar(true, OrganizeUnitType.Unit, CommandType.Text, strSql).ToString();

                // No column list is given, so the eight values must follow the column order of
                // EnumClsFieldStruct: both class codes, field name, type, number, bIsEnum, then
                // the two referenced codes.
                strSql = "INSERT INTO EnumClsFieldStruct VALUES('" + EscapeSql(sEnumBigClsCode) +
                         "','" + EscapeSql(sEnumClsCode) + "','" + EscapeSql(sFieldName) + "'," +
                         nFieldType + "," + nFieldNum + "," + bIsEnum + ",'" + EscapeSql(sYHEnumClsCode) +
                         "','" + EscapeSql(sYHEnumBigClsCode) + "') ";
                dbAccess.ExecuteNonQuery(true, OrganizeUnitType.Unit, CommandType.Text, strSql);
                //枚举附加属性表中增加该字段
                strSql = "Alter table " + EnumAppendTableName(sEnumBigClsCode, sEnumClsCode) + " add " 
                            + QuoteName(sFieldName) + " " + sType +" NULL";
                dbAccess.ExecuteNonQuery(true, OrganizeUnitType.Unit, CommandType.Text, strSql);
            }
            catch
            {
                return false;
            }
            return true;
        }
        #endregion
		
        #region 修改枚举附加属性字段

        /// <summary>
        /// Updates the structure row found by the old name, renames the column if the name changed,
        /// and rebuilds the column if the type changed. Renaming runs first so the rebuild can use
        /// the new name. Any failure returns false.
        /// </summary>
        public bool ModifyEnumAppendField(string sEnumBigClsCode, string sEnumClsCode, string sFieldName,
            int nFieldType, byte bIsEnum, string sYHEnumClsCode, string sYHEnumBigClsCode, 
            string sOldFieldName, int nOldFieldType)                          //修改枚举附加属性
        {
            string sType = nFieldType == 0 ? "money" : "varchar(100)";
            string strSql;
            try
            {
                strSql = "Update EnumClsFieldStruct Set sFieldName='" + EscapeSql(sFieldName) +
                            "',nFieldType=" + nFieldType + ",bIsEnum=" + bIsEnum +
                            ",sYHEnumClsCode='" + EscapeSql(sYHEnumClsCode) + "',sYHEnumBigClsCode='" + EscapeSql(sYHEnumBigClsCode) +
                            "' where sEnumBigClsCode='" + EscapeSql(sEnumBigClsCode) + "' and sEnumClsCode='" + EscapeSql(sEnumClsCode) +
                            "' and sFieldName='" + EscapeSql(sOldFieldName) + "'";
                dbAccess.ExecuteNonQuery(true, OrganizeUnitType.Unit, CommandType.Text, strSql);
                if (sOldFieldName != sFieldName)
                {
                    // sp_rename takes the current name as a single string literal, so the
                    // bracketed table.column text is escaped as a whole. The new name is passed
                    // without brackets, because sp_rename takes it as written.
                    strSql = "exec sp_rename '" + EscapeSql(EnumAppendTableName(sEnumBigClsCode, sEnumClsCode) +
                            "." + QuoteName(sOldFieldName)) + "','" + EscapeSql(sFieldName) + "','column'";
                    dbAccess.ExecuteNonQuery(true, OrganizeUnitType.Unit, CommandType.Text, strSql);
                }
                // A type change drops the column and adds it again as empty and NULL-able, so
                // every value stored in that column is lost. Changing Price from money to text
                // leaves the new column empty.
                if (nOldFieldType != nFieldType)
                {
                    //先删除后跟新一个字段
                    strSql = "Alter Table " + EnumAppendTableName(sEnumBigClsCode, sEnumClsCode) + " Drop COLUMN " + QuoteName(sFieldName);
                    dbAccess.ExecuteNonQuery(true, OrganizeUnitType.Unit, CommandType.Text, strSql);
                    strSql = "Alter Table " + EnumAppendTableName(sEnumBigClsCode, sEnumClsCode) + " add " +
                        QuoteName(sFieldName) + " " + sType + " NULL";
                    dbAccess.ExecuteNonQuery(true, OrganizeUnitType.Unit, CommandType.Text, strSql);
                }
            }
            catch
            {
                return false;
            }
            return true;
        }
        #endregion

        #region 删除枚举附加属性字段
        /// <summary>
        /// Removes the structure row first and then drops the column. If the drop fails, the
        /// structure row is already gone and false is returned.
        /// </summary>
        public bool DelEnumAppendField(string sEnumBigClsCode, string sEnumClsCode, string sFieldName)
        {
            string strSql;
            try
            {
                strSql = "delete EnumClsFieldStruct where sEnumBigClsCode='" + EscapeSql(sEnumBigClsCode) +
                        "' and sEnumClsCode='" + EscapeSql(sEnumClsCode) + "' and sFieldName='" +
                        EscapeSql(sFieldName) + "'";
                dbAccess.ExecuteNonQuery(true, OrganizeUnitType.Unit, CommandType.Text, strSql); 

                strSql = "Alter Table " + EnumAppendTableName(sEnumBigClsCode, sEnumClsCode) + " Drop COLUMN " + QuoteName(sFieldName);
                dbAccess.ExecuteNonQuery(true, OrganizeUnitType.Unit, CommandType.Text, strSql);
            }
            catch
            {
                return false;
            }
            return true;
        }
        #endregion

        #region 执行SQl语句
        /// <summary>
        /// Runs whatever SQL text it is given and returns the whole DataSet.
        /// </summary>
        public DataSet ExeCuteDataSet(string strSql)
        {
            return dbAccess.ExecuteDataset(true, OrganizeUnitType.Unit, CommandType.Text, strSql);
        }

        public int GetDwAppendLength() //返回'D','W'的代码长度
        {
            string strProc = "BianMaChangDu_DwAppend";
            // Convert.ToInt16 limits the result to the short range; text outside it throws.
            int objRs = Convert.ToInt16(dbAccess.ExecuteScalar(true, OrganizeUnitType.Unit, CommandType.StoredProcedure, strProc).ToString());
            return objRs;
        }
		#endregion

        #region 枚举大类附加属性
        
        //取得枚举大类的字段信息
        public DataTable GetEnumClsZiDuan(string sEnumBigClsCode,string sEnumClsCode)
        {
            string strSql;
            // The LEFT JOINs fill in the names of the big class and class that each field refers
            // to (the sYH codes). Fields with no such reference still appear, with NULL names. The
            // referenced codes are renamed to sEnumClsCode and sEnumBigClsCode in the result, the
            // field named sEnumCode is left out, and rows follow nFieldNum.
            strSql = "SELECT sFieldName,nFieldType,bIsEnum,nFieldNum,A.sYHEnumClsCode sEnumClsCode,"
							+"A.sYHEnumBigClsCode sEnumBigClsCode,sName,sEnumClsValue "
						    + "FROM   EnumClsFieldStruct "
                            + "A LEFT JOIN EnumBigCls C ON A.sYHEnumBigClsCode=C.sEnumBigClsCode "
                            + "LEFT JOIN EnumCls B "
							+ "ON B.sEnumClsCode=A.sYHEnumClsCode AND B.sEnumBigClsCode=A.sYHEnumBigClsCode "
							+ "WHERE A.sEnumBigClsCode='" + EscapeSql(sEnumBigClsCode) + "' and A.sEnumClsCode='"
							+ EscapeSql(sEnumClsCode) + "' and sFieldName<>'sEnumCode' "
							+ "ORDER BY nFieldNum ";
            DataSet objRs = dbAccess.ExecuteDataset(true, OrganizeUnitType.Unit, CommandType.Text, strSql);
            return objRs.Tables[0];
        }
        #endregion

        #region 主界面枚举数据导出导入

        //导出枚举数据到EXCEL
        public bool ExportExcel(string strEnumBigClsCode, string strEnumClsCode, string strFileName, ref AxTTF160.AxF1Book f1b, bool bExcel)
        {
            string strSql;
            // Row 3 and above are kept as the sheet's header. Only rows from 4 to the last used
            // row are cleared before writing.
            if (f1b.LastRow > 3) f1b.ClearRange(4, -1, f1b.LastRow, -1, TTF160.F1ClearTypeConstants.F1ClearAll);
            // Row 1 holds the big class (code in column 2, name in column 3); row 2 holds the
            // class (code, value, format and description in columns 2 to 5). Rows[0] throws if the
            // big class or the class is missing.
            f1b.set_TextRC(1, 2, strEnumBigClsCode);
            strSql = "SELECT sName FROM EnumBigCls WHERE sEnumBigClsCode='" + EscapeSql(strEnumBigClsCode) + "'";
            DataTable objRs = dbAccess.ExecuteDataset(true, OrganizeUnitType.Unit, CommandType.Text, strSql).Tables[0];
            f1b.set_TextRC(1, 3, objRs.Rows[0]["sName"].ToString());
            objRs.Dispose();
            f1b.set_TextRC(2, 2, strEnumClsCode);
            strSql = "SELECT sEnumClsValue,sCodeFormat,sDescription FROM EnumCls WHERE sEnumBigClsCode='"
                + EscapeSql(strEnumBigClsCode) + "' AND sEnumClsCode='" + EscapeSql(strEnumClsCode) + "'";
            objRs = dbAccess.ExecuteDataset(true, OrganizeUnitType.Unit, CommandType.Text, strSql).Tables[0];
            f1b.set_TextRC(2, 3, objRs.Rows[0]["sEnumClsValue"].ToString());
            f1b.set_TextRC(2, 4, objRs.Rows[0]["sCodeFormat"].ToString());
            f1b.set_TextRC(2, 5, objRs.Rows[0]["sDescription"].ToString());
            objRs.Dispose();
            strSql = "SELECT sEnumCode,sEnumValue,sParentCode,nLevel,sEnumDispValue,sEnumWholeValue FROM Enum WHERE sEnumBigClsCode='"
                + EscapeSql(strEnumBigClsCode) + "' AND sEnumClsCode='" + EscapeSql(strEnumClsCode) + "' ORDER BY sEnumCode";
            objRs = dbAccess.ExecuteDataset(true, OrganizeUnitType.Unit, CommandType.Text, strSql).Tables[0];
            // Enum rows start at sheet row 4, one per enum in code order, with the six columns in
            // the same order ImportMdb later writes them.
            int i = 3;
            foreach (DataRow row in objRs.Rows)
            {
                i++;
                f1b.set_TextRC(i, 1, row["sEnumCode"].ToString());
                f1b.set_TextRC(i, 2, row["sEnumValue"].ToString());
                f1b.set_TextRC(i, 3, row["sParentCode"].ToString());
                f1b.set_TextRC(i, 4, row["nLevel"].ToString());
                f1b.set_TextRC(i, 5, row["sEnumDispValue"].ToString());
                f1b.set_TextRC(i, 6, row["sEnumWholeValue"].ToString());
            }
            objRs.Dispose();
            // The same grid is saved as an Excel 97 workbook when bExcel is true and as
            // tab-separated text otherwise. The method always returns true; failures surface as
            // exceptions.
            if (bExcel)
            {
                f1b.WriteEx(strFileName, TTF160.F1FileTypeConstants.F1FileExcel97);
            }
            else
            {
                f1b.WriteEx(strFileName, TTF160.F1FileTypeConstants.F1FileTabbedText);
            }
            return true;
        }

        //导出枚举数据到TXT
        public bool ExportTxt(string strEnumBigClsCode, string strEnumClsCode, string strFileName, ref AxTTF160.AxF1Book f1b)
        {
            // Runs the spreadsheet export with bExcel false, so the file is written as
            // tab-separated text.
            return ExportExcel(strEnumBigClsCode, strEnumClsCode, strFileName, ref f1b,false);
        }

        //导出枚举数据到ACCESS
        public bool ExportMdb(string strEnumBigClsCode, string strEnumClsCode, string strFileName)
        {
            string strSql;
            //拷贝枚举数据空MDB库到导出文件
            string strTemplates = System.Windows.Forms.Application.StartupPath + "\\templates\\Enum.mdb";
            System.IO.File.Copy(strTemplates, strFileName, true);
            string strConnectString = "Provider=Microsoft.Jet.OleDb.4.0;Data Source=" + strFileName + ";";
            OleDbConnection conn = new OleDbConnection(strConnectString);
            conn.Open();
            OleDbCommand cmd = new OleDbCommand();
            cmd.Connection = conn;
            cmd.CommandType = CommandType.Text;

            //导出枚举类型
            strSql = "SELECT sName FROM EnumBigCls WHERE sEnumBigClsCode='" + EscapeSql(strEnumBigClsCode) + "'";
            DataTable objRs = dbAccess.ExecuteDataset(true, OrganizeUnitType.Unit, CommandType.Text, strSql).Tables[0];
            string strEnumBigClsName = objRs.Rows[0]["sName"].ToString();
            objRs.Dispose();
            string strSEnumClsValue, strSCodeFormat, strSDescription;
            strSql = "SELECT sEnumClsValue,sCodeFormat,sDescription FROM EnumCls WHERE sEnumBigClsCode='"
                + EscapeSql(strEnumBigClsCode) + "' AND sEnumClsCode='" + EscapeSql(strEnumClsCode) + "'";
            objRs = dbAccess.ExecuteDataset(true, OrganizeUnitType.Unit, CommandType.Text, strSql).Tables[0];
            strSEnumClsValue = objRs.Rows[0]["sEnumClsValue"].ToString();
            strSCodeFormat = objRs.Rows[0]["sCodeFormat"].ToString();
            strSDescription = objRs.Rows[0]["sDescription"].ToString();
            objRs.Dispose();
            // Writes one EnumInfo row holding the class's header data, which ImportMdb reads back.
            strSql = "INSERT INTO EnumInfo(sEnumBigClsCode,sEnumBigClsName,sEnumClsCode,sEnumClsName,sCodeFormat,sDescription) VALUES('"
                + EscapeSql(strEnumBigClsCode) + "','"
                + EscapeSql(strEnumBigClsName) + "','"
                + EscapeSql(strEnumClsCode) + "','"
                + EscapeSql(strSEnumClsValue) + "','"
                + EscapeSql(strSCodeFormat) + "','"
                + EscapeSql(strSDescription) + "')";
            cmd.CommandText = strSql;
            cmd.ExecuteNonQuery();

            //导出枚举
            strSql = "SELECT sEnumCode,sEnumValue,sParentCode,nLevel,sEnumDispValue,sEnumWholeValue FROM Enum WHERE sEnumBigClsCode='"
                + EscapeSql(strEnumBigClsCode) + "' AND sEnumClsCode='" + EscapeSql(strEnumClsCode) + "' ORDER BY sEnumCode";
            objRs = dbAccess.ExecuteDataset(true, OrganizeUnitType.Unit, CommandType.Text, strSql).Tables[0];
            foreach (DataRow row in objRs.Rows)
            {
                // Each enum becomes one INSERT into the copy. nLevel is written without quotes
                // because it is numeric.
                strSql = "INSERT INTO Enum(sEnumCode,sEnumValue,sParentCode,nLevel,sEnumDispValue,sEnumWholeValue) VALUES('"
                    + EscapeSql(row["sEnumCode"].ToString()) + "','"
                    + EscapeSql(row["sEnumValue"].ToString()) + "','"
                    + EscapeSql(row["sParentCode"].ToString()) + "',"
                    + row["nLevel"].ToString() + ",'"
                    + EscapeSql(row["sEnumDispValue"].ToString()) + "','"
                    + EscapeSql(row["sEnumWholeValue"].ToString()) + "')";
                cmd.CommandText = strSql;
                cmd.ExecuteNonQuery();
            }
            cmd.Dispose();
            objRs.Dispose();
            conn.Close();
            return true;
        }

        //导入枚举数据从EXCEL
        public bool ImportExcel(string strFileName, ref AxTTF160.AxF1Book f1b)
        {
            // Only loads the file into the spreadsheet control; nothing is written to the database
            // here.
            f1b.ReadEx(strFileName);
            return true;
        }

        //导入枚举数据从ACCESS
        public bool ImportMdb(string strFileName, ref AxTTF160.AxF1Book f1b)
        {
            // Clears and then removes every used row, so the layout below starts from an empty
            // grid. Column 1 of rows 1 and 2 receives fixed label text.
            if (f1b.LastRow > 0 && f1b.LastCol > 0) f1b.ClearRange(1, -1, f1b.LastRow, -1, TTF160.F1ClearTypeConstants.F1ClearAll);
            if (f1b.LastRow > 0 && f1b.LastCol > 0) f1b.DeleteRange(1, -1, f1b.LastRow, -1, TTF160.F1ShiftTypeConstants.F1ShiftRows);
            f1b.set_TextRC(1, 1, "枚举大类");
            f1b.set_TextRC(2, 1, "枚举类");
            string strSql;
            object obj;
            string strConnectString = "Provider=Microsoft.Jet.OleDb.4.0;Data Source=" + strFileName + ";";
            OleDbConnection conn = new OleDbConnection(strConnectString);
            conn.Open();
            OleDbCommand cmd = new OleDbCommand();
            cmd.Connection = conn;
            cmd.CommandType = CommandType.Text;
            try
            {
                //导入枚举类型
                strSql = "SELECT sEnumBigClsCode,sEnumBigClsName,sEnumClsCode,sEnumClsName,sCodeFormat,sDescription FROM EnumInfo";
                cmd.CommandText = strSql;
                OleDbDataReader reader = cmd.ExecuteReader();
                // Only the first EnumInfo row is read, and it fills the same cells that
                // ExportExcel writes. Row 3 is left empty.
                if (reader.Read())
                {

                    obj = reader["sEnumBigClsCode"];
                    // A NULL column comes back from the reader as DBNull, not null, so it passes
                    // this check and DBNull's ToString writes an empty cell.
                    if (obj != null) f1b.set_TextRC(1, 2, obj.ToString());
                    obj = reader["sEnumBigClsName"];
                    if (obj != null) f1b.set_TextRC(1, 3, obj.ToString());
                    obj = reader["sEnumClsCode"];
                    if (obj != null) f1b.set_TextRC(2, 2, obj.ToString());
                    obj = reader["sEnumClsName"];
                    if (obj != null) f1b.set_TextRC(2, 3, obj.ToString());
                    obj = reader["sCodeFormat"];
                    if (obj != null) f1b.set_TextRC(2, 4, obj.ToString());
                    obj = reader["sDescription"];
                    if (obj != null) f1b.set_TextRC(2, 5, obj.ToString());
                }
                reader.Close();
                //导入枚举
                strSql = "SELECT sEnumCode,sEnumValue,sParentCode,nLevel,sEnumDispValue,sEnumWholeValue FROM Enum ORDER BY sEnumCode";
                cmd.CommandText = strSql;
                reader = cmd.ExecuteReader();
                // Enums start at row 4 in code order, matching the export layout, so a file
                // exported here can be read back in the same shape.
                int i = 3;
                while (reader.Read())
                {
                    i++;
                    obj = reader["sEnumCode"];
                    if (obj != null) f1b.set_TextRC(i, 1, obj.ToString());
                    obj = reader["sEnumValue"];
                    if (obj != null) f1b.set_TextRC(i, 2, obj.ToString());
                    obj = reader["sParentCode"];
                    if (obj != null) f1b.set_TextRC(i, 3, obj.ToString());
                    obj = reader["nLevel"];
                    if (obj != null) f1b.set_TextRC(i, 4, obj.ToString());
                    obj = reader["sEnumDispValue"];
                    if (obj != null) f1b.set_TextRC(i, 5, obj.ToString());
                    obj = reader["sEnumWholeValue"];
                    if (obj != null) f1b.set_TextRC(i, 6, obj.ToString());
                }
                reader.Close();
            }
            catch (OleDbException oExp)
            {
                throw oExp;
            }
            conn.Close();
            return true;
        }
        #endregion

        /// <summary>
        /// Returns the big classes an operator may see. Operator 0 sees all of them. Any other
        /// operator sees only those used directly by a task from GetValidTask, or through the unit
        /// class of such a task. The row with code # is always left out.
        /// </summary>
        public DataSet GetEnumBigClsForOperator()  
        {
            string strSql;
            System.Int32 nOperatorID = GlobalVariable.nOperatorID;
            DBAccess dbAccess = new DBAccess();

            //管理员显示所有枚举大类。其他操作员根据其本身所具备的任务显示枚举大类
            if (nOperatorID == 0)
            {
                strSql = "select sEnumBigClsCode,sName from EnumBigCls WHERE sEnumBigClsCode<>'#'";
            }
            else
            {
                DataSet Rs_Task = dbAccess.ExecuteDataset(true, OrganizeUnitType.Unit, CommandType.Text, 
                    "Exec GetValidTask " + nOperatorID);

                string strValidTask = "";
                //先取出具备的任务
                foreach (DataRow Rs_Row in Rs_Task.Tables[0].Rows)
                {
                    // Builds a quoted list with a leading comma: tasks T1 and T2 give ,'T1','T2',
                    // and the Substring below strips the first comma.
                    strValidTask = strValidTask + ",'" + EscapeSql(Rs_Row["sTaskCode"].ToString()) + "'";
                }
                if (strValidTask != "")
                {
                    strValidTask = strValidTask.Substring(1, strValidTask.Length - 1);
                }
                else
                {
                    // With no tasks, '' keeps the IN list syntactically complete, so the query
                    // still runs.
                    strValidTask = "''";
                }

                //把对应枚举大类显示
                strSql = "select sEnumBigClsCode,sName from EnumBigCls where sEnumBigClsCode<>'#' AND "
                + "(sEnumBigClsCode in" 
                + "(select distinct sEnumBigClsCode from task where sTaskCode in("
                + strValidTask + ")) OR "
                + "sEnumBigClsCode in" 
                + "(select distinct sEnumBigClsCode from UnitCls where sUnitClsCode IN("
                + "SELECT sUnitClsCode FROM Task WHERE sTaskCode in(" + strValidTask + "))))";
            }
            DataSet Rs = dbAccess.ExecuteDataset(true, OrganizeUnitType.Unit, CommandType.Text, strSql);
            return Rs;
        }
	}
}

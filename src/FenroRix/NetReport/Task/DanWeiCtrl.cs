/*
 * Reads and maintains unit classes (UnitCls), units (Unit plus the UnitClsAndUnit link that places
 * a unit inside a class with a code, parent and level), the extra fields each class defines
 * (UnitFieldStruct), and a few lookups such as districts, client users and released tasks. Every
 * call goes through the one DBAccess field with the same two leading arguments. Most statements
 * use positional "?" placeholders filled by CreateParams, whose values must follow placeholder
 * order. The Justify and Can methods return integer or boolean codes that callers test before
 * calling the matching insert, update or delete, and those writes mostly go to stored procedures.
 * GetCurrentJcCode combines a class's comma-separated code rule with the codes already in use to
 * propose the next sibling code.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using Common.Business;
using Common.DatabaseAccess;

namespace FenroRix.NetReport.Task
{
    /// <summary>
    /// 单位基类
    /// </summary>
    public class DanWeiCtrl
    {
        /// <summary>
        /// 数据库控制器
        /// </summary>
        private Common.DatabaseAccess.DBAccess dbAccess = new Common.DatabaseAccess.DBAccess();

        #region 构造函数
        /// <summary>
        /// Nothing to set up beyond the dbAccess field initializer, so a new instance is ready to
        /// use as soon as it is constructed.
        /// </summary>
        public DanWeiCtrl()
		{
		}
        #endregion

        /// <summary>
        /// 按顺序创建查询参数
        /// </summary>
        /// <param name="values">参数值</param>
        /// <returns></returns>
        private static OleDbParameter[] CreateParams(params object[] values)
        {
            // OleDb binds "?" placeholders by position, so the @p0, @p1 names are only labels;
            // values must be passed in the same order their placeholders appear in the SQL text.
            OleDbParameter[] para = new OleDbParameter[values.Length];
            for (int i = 0; i < values.Length; i++)
            {
                // A null value becomes an empty string, so a null argument matches '' in a WHERE
                // clause, not IS NULL; for example CreateParams("A", null) gives @p0 = "A" and @p1
                // = "".
                para[i] = new OleDbParameter("@p" + i, values[i] ?? "");
            }
            return para;
        }

        /// <summary>
        /// 判断单位字段是否存在
        /// </summary>
        /// <param name="mch">字段名称</param>
        /// <param name="sUnitClsCode">单位大类编码</param>
        /// <returns>0:存在,1:不存在</returns>
        public int JustifyDanWeiZiDuan(string mch, string sUnitClsCode)
        {
            // The result is inverted from what a yes/no check might suggest: 0 means a field with
            // this name already exists in the class, and 1 means the name is free.
            string sqlJustify = "Select count(*) from UnitFieldStruct where sFieldName=? and sUnitClsCode=?";
            // A count(*) query always returns one row, so the scalar can be turned into text and
            // parsed without a null check.
            int mchUse = Convert.ToInt32(dbAccess.ExecuteScalar(true, OrganizeUnitType.LocalServerOrBuilt , CommandType.Text, sqlJustify, CreateParams(mch, sUnitClsCode)).ToString());
            if (mchUse > 0)
            {
                return 0;
            }
            return 1;         

        }

        /// <summary>
        /// 取得编码格式
        /// </summary>
        /// <param name="sUnitClsCode">单位大类编码</param>
        public string GetCodeFormat(string sUnitClsCode)
        {
            string sql = "select sUnitCodeRule from UnitCls where sUnitClsCode=?";
            // Convert.ToString gives an empty string for null or DBNull, so a class code that does
            // not exist yields "" rather than an exception.
            return Convert.ToString(dbAccess.ExecuteScalar(true, OrganizeUnitType.LocalServerOrBuilt , CommandType.Text, sql, CreateParams(sUnitClsCode)));
        }

        /// <summary>
        /// 能否被编辑
        /// </summary>
        /// <param name="sUnitClsCode">单位大类编码</param>
        /// <returns>已有数据的单位数,0:可以编辑</returns>
        public int CanbeEdit(string sUnitClsCode)
        {
            // Counts only units in the class whose Unit row has bHaveData = 1; units that exist
            // but hold no data do not block editing, so a class whose units are all empty returns
            // 0.
            string sql = "select count(*) from UnitClsAndUnit A,Unit B where A.nUnitID=B.nUnitID and sUnitClsCode=? and bHaveData=1";
            int count = Convert.ToInt32(dbAccess.ExecuteScalar(true, OrganizeUnitType.LocalServerOrBuilt , CommandType.Text, sql, CreateParams(sUnitClsCode)).ToString());
            return count;
        }

        /// <summary>
        /// 返回下一级行政区划编码
        /// </summary>
        /// <param name="sDistrictCode">行政区划编码</param>
        /// <returns></returns>
        public string GetNextDistrictCode(string sDistrictCode)
        {
            // Finds a district with the same parent whose code sorts after the given one. Both
            // placeholders take the same code: the first locates the parent, the second sets the
            // lower bound.
            string sql = "select TOP 1  sDistrictCode from District where sParentCode=(select sParentCode from district where sDistrictCode= ?) AND sDistrictCode>?";
            // When no later sibling exists the scalar is empty and Convert.ToString turns it into
            // "", which callers can test for.
            string sResult = Convert.ToString(dbAccess.ExecuteScalar(true, OrganizeUnitType.LocalServerOrBuilt , CommandType.Text, sql, CreateParams(sDistrictCode, sDistrictCode)));
            return sResult;
        }

        /// <summary>
        /// 编码格式是否可以被修改
        /// </summary>
        /// <param name="sUnitClsCode">单位大类编码</param>
        /// <returns>-1:报错,0:可以修改,其他:大类下已有的单位数</returns>
        public int CanChangeFormat(string sUnitClsCode)
        {
            // The catch folds every database or conversion failure into -1, so callers can tell an
            // error apart from a real count; 0 means no unit is linked to the class.
            try
            {
                string sql = "select count(*) from UnitClsAndUnit  where sUnitClsCode=?";
                int count = Convert.ToInt32(dbAccess.ExecuteScalar(true, OrganizeUnitType.LocalServerOrBuilt , CommandType.Text, sql, CreateParams(sUnitClsCode)).ToString());
                return count;
            }
            catch
            {
                return -1;
            }
        }

        /// <summary>
        /// 编码是否被修改
        /// </summary>
        /// <param name="sUnitClsCode">单位大类编码</param>
        public int CanbeEditBm(string sUnitClsCode)
        {
            // Every UNION branch selects the same filtered value and UNION removes duplicates, so
            // the result has at most one row: 0 when no table refers to the class code, 1 when one
            // or more do.
            string sql = "SELECT sUnitClsCode FROM Operator where sUnitClsCode=? "
                                 + "UNION SELECT sUnitClsCode FROM OperGroup where sUnitClsCode=? "
                                 + "UNION SELECT sUnitClsCode FROM ClientUser where sUnitClsCode=? "
                                 + "UNION SELECT sUnitClsCode FROM UnitClsAndUnit where sUnitClsCode=? "
                                 + "UNION SELECT sUnitClsCode FROM IssueMessage where sUnitClsCode=?";
            // The code is passed five times because each of the five placeholders needs its own
            // positional value.
            return dbAccess.ExecuteDataset(true, OrganizeUnitType.LocalServerOrBuilt , CommandType.Text, sql, CreateParams(sUnitClsCode, sUnitClsCode, sUnitClsCode, sUnitClsCode, sUnitClsCode)).Tables[0].Rows.Count;
        }

        /// <summary>
        /// 判断单位大类是否被已发布的任务使用
        /// </summary>
        /// <param name="sUnitClsCode"></param>
        /// <returns></returns>
        public bool IsReleaseUnitCls(string sUnitClsCode)
        {
            string strParam;
            // Counts only tasks that use this class and are released (bIsRelease = 1); tasks that
            // are not yet released do not make this return true.
            string strSelectSql = "select count(*) from Task where sUnitClsCode=? and bIsRelease=1";          
            strParam = dbAccess.ExecuteScalar(true,OrganizeUnitType.LocalServerOrBuilt, CommandType.Text, strSelectSql, CreateParams(sUnitClsCode)).ToString();
            if (Convert.ToInt16(strParam)>0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// JudgeIsSuperUnit
        /// </summary>
        /// <param name="sUnitClsCode"></param>
        /// <returns></returns>
        public bool IsSuperUnitCls(string sUnitClsCode)
        {
            string strParam;
            // bIsSuper is read as a scalar; its string form "True" or "False" is what
            // Convert.ToBoolean below parses.
            string strSelectSql = "select bIsSuper from UnitCls where sUnitClsCode=?";
            strParam = dbAccess.ExecuteScalar(true, OrganizeUnitType.LocalServerOrBuilt, CommandType.Text, strSelectSql, CreateParams(sUnitClsCode)).ToString();
            return Convert.ToBoolean(strParam);
        }

        /// <summary>
        /// 获取单位大类列表
        /// </summary>
        /// <returns></returns>
        public DataTable GetUnitCls()
        {
            string sql;
            // A nonzero GlobalVariable.nOperatorID limits the list to the classes joined to that
            // operator's row. Zero returns every class. The join form also adds the Operator
            // columns to each row.
            if (GlobalVariable.nOperatorID != 0)
                sql = "select * from UnitCls A,Operator B where A.sUnitClsCode=B.sUnitClsCode AND nOperatorID=" + GlobalVariable.nOperatorID;
            else
                sql = "SELECT * FROM UnitCls";
            // No parameters are passed because the only variable part, the operator id, is a
            // number written straight into the text.
            return dbAccess.ExecuteDataset(true, OrganizeUnitType.LocalServerOrBuilt , CommandType.Text, sql).Tables[0];
        }

        /// <summary>
        /// 获取单位大类名称
        /// </summary>
        /// <param name="sUnitClsCode">单位大类编码</param>
        /// <returns></returns>
        public string GetUnitClsName(string sUnitClsCode)
        {
            string sql = "select sUnitClsName from UnitCls where sUnitClsCode=?";
            // Returns the name as text; the class row is expected to exist, because the scalar is
            // turned into a string directly.
            return dbAccess.ExecuteScalar(true, OrganizeUnitType.LocalServerOrBuilt , CommandType.Text, sql, CreateParams(sUnitClsCode)).ToString();
        }

        /// <summary>
        /// 获取大类单位
        /// </summary>
        /// <param name="sUnitClsCode">单位大类编码</param>
        /// <returns></returns>
        public DataTable GetUnitClsUnit(string sUnitClsCode)
        {
            // bIsStop<>1 hides stopped units; by SQL comparison rules a NULL bIsStop also fails
            // this test, so only rows with an explicit value other than 1 appear. Rows are ordered
            // by unit code, not by nUnitOrder, though nUnitOrder is returned.
            string sql = "select UnitClsAndUnit.sUnitClsCode,sUnitName,sUnitCode,sParentCode,nLevel,Unit.nUnitId,sUnitNameForShort,nUnitOrder from Unit,UnitClsAndUnit where " +
                                 " sUnitClsCode=? and Unit.nUnitID=UnitClsAndUnit.nUnitID and bIsStop<>1 Order By sUnitCode"; 
            DataSet ds = dbAccess.ExecuteDataset(true, OrganizeUnitType.LocalServerOrBuilt , CommandType.Text, sql, CreateParams(sUnitClsCode));
            return ds.Tables[0];
        }

        /// <summary>
        /// Returns the Unit row's data flag as text, with no conversion to bool, so callers compare
        /// the string form themselves.
        /// </summary>
        public string GetUnitHasData(string nUnitID)
        {
            string sql = "select BHaveData from Unit where nUnitID=?";
            return dbAccess.ExecuteScalar(true, OrganizeUnitType.LocalServerOrBuilt , CommandType.Text, sql, CreateParams(nUnitID)).ToString();
        }

        /// <summary>
        /// 获取单位已数据状态
        /// </summary>
        /// <param name="strUnitClsCode"></param>
        /// <param name="strUnitCode"></param>
        /// <returns></returns>
        public bool GetUnitHasData( string strUnitClsCode, string strUnitCode)
        {
            bool bHasData ;
            // Looks in the status table for any task of the given class where this unit has
            // bHaveData = 1. The filter means the query yields either a single true value or
            // nothing. The tab characters inside the text are only whitespace.
            string strSql = " select  distinct A.bHaveData  from status A \t\tINNER JOIN Task B ON A.sTaskCode = B.sTaskCode " +
                            "\t    INNER JOIN UnitCls C ON b.sUnitClsCode = C.sUnitClsCode  WHERE C.sUnitClsCode =? " +
                            "AND A.sUnitCode =?\t\tAND A.bHaveData = 1";
            try
            {
                // With no matching row, the scalar holds no value and converts to false; a DBNull
                // or any other failure lands in the catch and also gives false.
                bHasData = Convert.ToBoolean(dbAccess.ExecuteScalar(true,OrganizeUnitType.LocalServerOrBuilt , CommandType.Text, strSql, CreateParams(strUnitClsCode, strUnitCode)));
            }
            catch
            {
                bHasData = false;
            }
            return bHasData;
        }

        /// <summary>
        /// 获取大类单位的字段
        /// </summary>
        /// <param name="sUnitClsCode">单位大类编码</param>
        /// <returns></returns>
        public DataTable GetUnitClsZiDuan(string sUnitClsCode)
        {
            // Built by hand rather than with CreateParams because it calls a stored procedure and
            // sets an explicit VarChar type.
            OleDbParameter[] para = new OleDbParameter[1];
            para[0] = new OleDbParameter("@sUnitClsCode", OleDbType.VarChar);
            para[0].Value = sUnitClsCode;
            DataSet ds = dbAccess.ExecuteDataset(true, OrganizeUnitType.LocalServerOrBuilt , CommandType.StoredProcedure, "DanWeiZiDuanSelect", para);
            return ds.Tables[0];
        }


        /// <summary>
        /// 停止某种单位
        /// </summary>
        /// <param name="nUnitID"></param>
        /// <param name="sUnitClsCode"></param>
        public int StopUnit(string nUnitID, string sUnitClsCode)
        {
            // Stopping is done per class: the link row gets bIsStop = 1 and the Unit row is left
            // alone, so the same unit stays active in other classes, and GetUnitClsUnit stops
            // listing it here.
            string strSql = "update UnitClsAndUnit set bIsStop=1 where nUnitID=? and sUnitClsCode=?";
            try
            {
                dbAccess.ExecuteNonQuery(true, OrganizeUnitType.LocalServerOrBuilt , CommandType.Text, strSql, CreateParams(nUnitID, sUnitClsCode));
                // The number of affected rows is not checked, so 1 comes back even when no link
                // row matched; only an exception gives 0.
                return 1;
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// 删除指定单位
        /// </summary>
        /// <param name="nUnitID"></param>
        /// <param name="sUnitClsCode"></param>
        /// <param name="sUnitCode"></param>
        public int DeleteUnitClsUnit(string nUnitID, string sUnitClsCode, string sUnitCode)
        {
            // The procedure is run through an Execute statement in plain text, with its three
            // values bound by position, and its single scalar result is parsed into the return
            // value.
            string strSql = "Execute DeleteUnitClsUnit ?,?,?";
            return Convert.ToInt32(dbAccess.ExecuteScalar(true, OrganizeUnitType.LocalServerOrBuilt , CommandType.Text, strSql, CreateParams(nUnitID, sUnitClsCode, sUnitCode)).ToString());
        }

        /// <summary>
        /// 判断单位信息正确性
        /// </summary>
        /// <param name="txtmch">名称</param>
        /// <param name="txtCode">编码</param>
        /// <returns>-1:编码重用,-2,名称重复,1成功</returns>
        public int JustifyDanWeiInfo(string txtmch, string txtCode)
        {
            // The code is checked before the name, so when both clash the result is -1; -2 means
            // only the name is taken, and 1 means both are free.
            string strSelectSql = "Select Count(*) from UnitCls where sUnitClsCode=?";
            int icode = Convert.ToInt32(dbAccess.ExecuteScalar(true, OrganizeUnitType.LocalServerOrBuilt , CommandType.Text, strSelectSql, CreateParams(txtCode)).ToString());
            if (icode > 0)
            {
                return -1;
            }
            strSelectSql = "Select Count(*) from UnitCls where sUnitClsName=?";
            int iMch = Convert.ToInt32(dbAccess.ExecuteScalar(true, OrganizeUnitType.LocalServerOrBuilt , CommandType.Text, strSelectSql, CreateParams(txtmch)).ToString());
            if (iMch > 0)
            {
                return -2;
            }
            return 1;
        }


        /// <summary>
        /// 判断单位插入重复性
        /// </summary>
        /// <param name="txtmch">名称</param>
        /// <param name="strCode">编码</param>
        /// <returns>-1:editbox名称重复，-2：系统中编码重复，-3:过滤器名称重复，-4:简称重复，1:成功</returns>
        ///
        public int JustifyDanWeiChaRu(string txtmch, string strCode, string sUnitClsCode, string strParentCode, string sUnitNameForShort)
        {
            // First looks up the name across all units, in every class. The two main branches
            // depend on whether that name already exists anywhere.
            string strSelectSql = "Select nUnitID from Unit where sUnitName=?";
            DataSet dsMch = dbAccess.ExecuteDataset(true,OrganizeUnitType.LocalServerOrBuilt, CommandType.Text, strSelectSql, CreateParams(txtmch));
            List<object> lstParam;
            // The name already exists: check it and the short name under the same parent in this
            // class, then the name anywhere in this class. A name that exists globally but is not
            // used in this class ends at -1.
            if (dsMch.Tables[0].Rows.Count != 0)
            {
                int inUnitId = Convert.ToInt32(dsMch.Tables[0].Rows[0][0].ToString());
                // Same name, same class and same parent gives -3.
                strSelectSql = " select count(*) from UnitClsAndUnit A " + 
                     " INNER JOIN Unit B ON A.nUnitId = B.nUnitId " + 
                     " where sUnitName = ?" +
                     " and sUnitClsCode=? ";
                lstParam = new List<object>(new object[] { txtmch, sUnitClsCode });
                // A parent code of "-1" stands for the top level, which is stored as a NULL
                // sParentCode; any other value is bound as a third placeholder.
                if (strParentCode == "-1")
                {
                    strSelectSql = strSelectSql + " and sParentCode is null";
                }
                else
                {
                    strSelectSql = strSelectSql + " and sParentCode = ?";
                    lstParam.Add(strParentCode);
                }
                dsMch.Clear();
                // The parameter list has three values only when a parent is given, so the values
                // stay aligned with the optional placeholder added above.
                int iMch = Convert.ToInt16(dbAccess.ExecuteScalar(true, OrganizeUnitType.LocalServerOrBuilt , CommandType.Text, strSelectSql, CreateParams(lstParam.ToArray())).ToString());
                if (iMch != 0)
                {
                    return -3;
                }

                // Same short name under the same parent in this class gives -4.
                strSelectSql = " select count(*) from UnitClsAndUnit A " +
                     " INNER JOIN Unit B ON A.nUnitId = B.nUnitId " +
                     " where sUnitNameForShort = ?" +
                     " and sUnitClsCode=? ";
                lstParam = new List<object>(new object[] { sUnitNameForShort, sUnitClsCode });

                if (strParentCode == "-1")
                {
                    strSelectSql = strSelectSql + " and sParentCode is null";
                }
                else
                {
                    strSelectSql = strSelectSql + " and sParentCode = ?";
                    lstParam.Add(strParentCode);
                }
                dsMch.Clear();
                iMch = Convert.ToInt16(dbAccess.ExecuteScalar(true, OrganizeUnitType.LocalServerOrBuilt , CommandType.Text, strSelectSql, CreateParams(lstParam.ToArray())).ToString());
                if (iMch != 0)
                {
                    return -4;
                }

                // Having passed the -3 check, a match here means the name is used in this class
                // under a different parent.
                strSelectSql = " select count(*) from UnitClsAndUnit A " +
                     " INNER JOIN Unit B ON A.nUnitId = B.nUnitId " +
                     " where sUnitName = ?" +
                     " and sUnitClsCode=?";
                dsMch.Clear();
                iMch = Convert.ToInt16(dbAccess.ExecuteScalar(true, OrganizeUnitType.LocalServerOrBuilt , CommandType.Text, strSelectSql, CreateParams(txtmch, sUnitClsCode)).ToString());
                // In that case only a duplicate unit code in the class (-2) blocks the insert;
                // otherwise 1.
                if (iMch != 0)
                {
                    string strSql5 = "select * from UnitClsAndUnit where sUnitCode=? and sUnitClsCode=?";
                    DataSet ds5 = dbAccess.ExecuteDataset(true, OrganizeUnitType.LocalServerOrBuilt , CommandType.Text, strSql5, CreateParams(strCode, sUnitClsCode));
                    if (ds5.Tables[0].Rows.Count != 0)
                    {
                        return -2;
                    }
                    return 1;
                }
                return -1;
            }

            // The name is new everywhere: only the short name under this parent (-4) and the unit
            // code in this class (-2) are checked, in that order.
            strSelectSql = " select count(*) from UnitClsAndUnit A " +
                 " INNER JOIN Unit B ON A.nUnitId = B.nUnitId " +
                 " where sUnitNameForShort = ?" +
                 " and sUnitClsCode=? ";
            lstParam = new List<object>(new object[] { sUnitNameForShort, sUnitClsCode });
            if (strParentCode == "-1")
            {
                strSelectSql = strSelectSql + " and sParentCode is null";
            }
            else
            {                
                strSelectSql =strSelectSql +" and sParentCode = ?";
                lstParam.Add(strParentCode);
            }
            dsMch.Clear();
            int iUnitId = Convert.ToInt16(dbAccess.ExecuteScalar(true, OrganizeUnitType.LocalServerOrBuilt , CommandType.Text, strSelectSql, CreateParams(lstParam.ToArray())).ToString());
            if (iUnitId != 0)
            {
                return -4;
            }

            // Unit codes must be unique within a class no matter which parent they sit under, so
            // this check has no parent filter.
            string strSql4 = "select * from UnitClsAndUnit where sUnitCode=? and sUnitClsCode=?";
            DataSet ds4 = dbAccess.ExecuteDataset(true, OrganizeUnitType.LocalServerOrBuilt , CommandType.Text, strSql4, CreateParams(strCode, sUnitClsCode));
            if (ds4.Tables[0].Rows.Count != 0)
            {
                return -2;
            }
            return 1;
        }

        /// <summary>
        /// 判断过滤器是否被重复使用
        /// </summary>
        /// <param name="strCode">编码</param>
        /// <param name="sUnitClsCode">单位大类编码</param>
        /// <param name="strUnitName">单位名称</param>
        /// <param name="strParentCode">上级单位</param>
        /// <param name="strUnitNameForShort">单位简称</param>
        /// <returns></returns>
        public int JustifyFilter(string strCode,string sUnitClsCode,string strUnitName,string strParentCode,string strUnitNameForShort)
        {
            // Checks run in order and the first failure wins: duplicate code in the class gives 0,
            // same name under the same parent gives -3, same short name under the same parent
            // gives -4, otherwise 1.
            string strSql = "select * from UnitClsAndUnit where sUnitCode=? and sUnitClsCode=?";
            DataSet ds = dbAccess.ExecuteDataset(true, OrganizeUnitType.LocalServerOrBuilt , CommandType.Text, strSql, CreateParams(strCode, sUnitClsCode));
            if (ds.Tables[0].Rows.Count != 0)
            {
                return 0;
            }

            strSql = " select count(*) from UnitClsAndUnit A "+
                         " INNER JOIN Unit B ON A.nUnitId = B.nUnitId " +
                         " where sUnitName = ?" +
                         " and sUnitClsCode=? ";
            // Placeholder order here is name, class, then optional parent; "-1" as parent means
            // top level and becomes "is null".
            List<object> lstParam = new List<object>(new object[] { strUnitName, sUnitClsCode });
            if (strParentCode == "-1")
            {
                strSql = strSql + " and sParentCode is null";
            }
            else
            {
                strSql = strSql + " and sParentCode = ?";
                lstParam.Add(strParentCode);
            }
            int inNameCount = Convert.ToInt16(dbAccess.ExecuteScalar(true, OrganizeUnitType.LocalServerOrBuilt , CommandType.Text, strSql, CreateParams(lstParam.ToArray())).ToString());
            if (inNameCount > 0)
            {
                return -3;
            }

            strSql = " select count(*) from UnitClsAndUnit A " +
                        " INNER JOIN Unit B ON A.nUnitId = B.nUnitId " +
                        " where sUnitNameForShort = ?" +
                        " and sUnitClsCode=? ";
            lstParam = new List<object>(new object[] { strUnitNameForShort, sUnitClsCode });
            if (strParentCode == "-1")
            {
                strSql = strSql + " and sParentCode is null";
            }
            else
            {
                strSql = strSql + " and sParentCode = ?";
                lstParam.Add(strParentCode);
            }
            int inNameForShowtCout = Convert.ToInt16(dbAccess.ExecuteScalar(true, OrganizeUnitType.LocalServerOrBuilt , CommandType.Text, strSql, CreateParams(lstParam.ToArray())).ToString());
            if (inNameForShowtCout > 0)
            {
                return -4;
            }
            return 1;
        }

        /// <summary>
        /// 判断单位修改时的正确性
        /// </summary>
        /// <param name="strCode">编码</param>
        /// <param name="sUnitClsCode">单位大类编码</param>
        /// <param name="nUnitID">单位ID</param>
        /// <param name="sUnitName">单位名称</param>
        /// <param name="strParentCode">上级</param>
        /// <param name="sUnitNameForShort">单位简称</param>
        /// <returns></returns>
        public int JustifyXiuGai(string strCode, string sUnitClsCode, decimal nUnitID, string sUnitName, string strParentCode, string sUnitNameForShort)
        {
            // Rows of the unit being edited are excluded by id, so saving a unit under its own
            // current name or short name does not count as a clash. The id is a decimal written
            // into the text; class and name are bound in that order.
            string strSql = " select count(*) from UnitClsAndUnit A "+
                         " INNER JOIN Unit B ON A.nUnitId = B.nUnitId " +
                         " where A.nUnitId <> " + nUnitID +
                         " and A.sUnitClsCode=?" +
                         "\t\t and B.sUnitName = ?";
            List<object> lstParam = new List<object>(new object[] { sUnitClsCode, sUnitName });
            if (strParentCode == "-1")
            {
                strSql = strSql + " and A.sParentCode is null";
            }
            else
            {
                strSql = strSql + " and A.sParentCode = ?";
                lstParam.Add(strParentCode);
            }
            // The scalar object is converted directly; a count always returns one row. Any count
            // above zero gives 0.
            int iNameCount =Convert.ToInt16( dbAccess.ExecuteScalar(true, OrganizeUnitType.LocalServerOrBuilt , CommandType.Text, strSql, CreateParams(lstParam.ToArray())));
            if (iNameCount != 0)
            {
                return 0;
            }

             // Same pattern for the short name; a clash gives -1, and 1 means both name and short
             // name are free under this parent.
             strSql = " select count(*) from UnitClsAndUnit A " +
                         " INNER JOIN Unit B ON A.nUnitId = B.nUnitId " +
                         " where A.nUnitId <> " + nUnitID +
                         " and A.sUnitClsCode=?" +
                         "\t\t and B.sUnitNameForShort = ?";
             lstParam = new List<object>(new object[] { sUnitClsCode, sUnitNameForShort });
             if (strParentCode == "-1")
             {
                 strSql = strSql + " and A.sParentCode is null";
             }
             else
            {
                strSql =strSql +" and A.sParentCode = ?";
                lstParam.Add(strParentCode);
            }
            int iNameForShowtCount = Convert.ToInt16(dbAccess.ExecuteScalar(true, OrganizeUnitType.LocalServerOrBuilt , CommandType.Text, strSql, CreateParams(lstParam.ToArray())));
            if (iNameForShowtCount != 0)
            {
                return -1;
            }

            return 1;
        }

        /// <summary>
        /// 保存单位信息
        /// </summary>
        /// <param name="a">单位信息字符串</param>
        public int SaveDanWeiInfo(string a)
        {
            return 0;
        }

        /// <summary>
        /// 单位编码最大长度
        /// </summary>
        /// <returns></returns>
        public int BianMaChangDu()
        {
            // Gets the maximum unit code length from a stored procedure that takes no parameters;
            // int.Parse throws if the result is not numeric.
            string strCode = dbAccess.ExecuteScalar(true, OrganizeUnitType.LocalServerOrBuilt , CommandType.StoredProcedure, "BianMaChangDu").ToString();            
            return int.Parse(strCode);
        }

        /// <summary>
        /// 添加单位大类
        /// </summary>
        /// <param name="txtmch">名称</param>
        /// <param name="txtgsh">公式</param>
        /// <param name="txtbz">备注</param>
        /// <param name="txtBm">编码</param>
        /// <returns>1:成功</returns>
        public int InsertDanWeiInfo(string txtmch, string txtgsh, string txtbz, string txtBm,string strEnumBigClsCode)
        {
            // Placeholder order is code, name, rule, remark, enum big class, which differs from
            // the method's own argument order; the values passed below follow the placeholder
            // order.
            string strSql ="Execute DanWeiDaLeiInsert ?,?,?,?,?" ;         
            int iResult = 0;

            try
            {
                // The return value is whatever the procedure yields as its scalar; any exception,
                // including a result that does not parse, gives 0.
                iResult = int.Parse(dbAccess.ExecuteScalar(true, OrganizeUnitType.LocalServerOrBuilt , CommandType.Text, strSql, CreateParams(txtBm, txtmch, txtgsh, txtbz, strEnumBigClsCode)).ToString());
            }
            catch
            {
                iResult = 0;
            }
            return iResult;
        }

        /// <summary>
        /// 删除单位大类
        /// </summary>
        /// <param name="sUnitClsCode">单位大类编码</param>
        /// <returns></returns>
        public int DeleteDanWeiInfo(string sUnitClsCode)
        {
            string strSql ="Execute DanWeiDaLeiDelete ?" ;
             int iResult = 0;

             try
             {
                 // Unlike the other deletes, this uses ExecuteNonQuery, so the value comes from
                 // that call rather than from a scalar the procedure returns; exceptions give 0.
                 iResult = Convert.ToInt32(dbAccess.ExecuteNonQuery(true, OrganizeUnitType.LocalServerOrBuilt , CommandType.Text, strSql, CreateParams(sUnitClsCode)).ToString());
             }
             catch
             {
                 iResult = 0;
             }
            return iResult;
        }

        /// <summary>
        /// 删除单位大类下的单位
        /// </summary>
        /// <param name="sUnitClsCode">单位大类编码</param>
        /// <returns>1:成功,0:失败</returns>
        public int DeleteDanWeiInfo2(string sUnitClsCode)
        {
            string strSql = "Execute DanWeiDaLeiDelete2 ?";
            int iResult = 0;

            try
            {
                // The procedure's scalar is the result, 1 for success and 0 for failure, and an
                // exception also gives 0.
                iResult =Convert.ToInt32(dbAccess.ExecuteScalar(true, OrganizeUnitType.LocalServerOrBuilt , CommandType.Text, strSql, CreateParams(sUnitClsCode)).ToString());
            }
            catch
            {
                iResult = 0;
            }

            return iResult;
        }

        /// <summary>
        /// Counts the units linked to the class. The count is the same as in CanChangeFormat, but
        /// here errors are not caught and reach the caller.
        /// </summary>
        public int GetDanweiCount(string sUnitClsCode)
        {
            string strSql = "SELECT Count(*) FROM dbo.unitclsandunit where sUnitClsCode = ?";
            int iResult = 0;

            iResult = Convert.ToInt32(dbAccess.ExecuteScalar(true, OrganizeUnitType.LocalServerOrBuilt, CommandType.Text, strSql, CreateParams(sUnitClsCode)).ToString());
            return iResult;
        }

        /// <summary>
        /// DeleteDanWeiInfo_task
        /// </summary>
        /// <param name="sUnitClsCode"></param>
        /// <returns></returns>
        public int DeleteDanWeiInfo_task(string sUnitClsCode)
        {
            // There is no try/catch, so a failing procedure raises an exception instead of
            // returning 0 as the other delete methods do.
            string strSql = "Execute DanWeiDaLeiDelete_Task ?";
            int iResult = 0;

            iResult = Convert.ToInt32(dbAccess.ExecuteScalar(true, OrganizeUnitType.LocalServerOrBuilt , CommandType.Text, strSql, CreateParams(sUnitClsCode)).ToString());
            return iResult;
        }

        /// <summary>
        /// 修改单位信息
        /// </summary>
        /// <param name="nUnitClsID">编码</param>
        /// <returns></returns>
        public int ModifyDanWeiInfo(string nUnitClsID)
        {
            // Calls DanWeiDaLeiDelete2 as a stored procedure with one decimal parameter. It
            // returns 0 if the procedure produces any rows and 1 if it produces none.
            string strParamName = "@nUnitClsID";
            OleDbParameter[] para = new OleDbParameter[1];

            para[0] = new OleDbParameter(strParamName, OleDbType.Decimal, 10, "nUnitClsID");
            para[0].Value = nUnitClsID;
            DataSet ds = dbAccess.ExecuteDataset(true, OrganizeUnitType.LocalServerOrBuilt , CommandType.StoredProcedure, "DanWeiDaLeiDelete2", para);
            if (ds.Tables[0].Rows.Count != 0)
            {
                return 0;
            }
            return 1;
        }

        /// <summary>
        /// 添加大类下的单位字段
        /// </summary>
        /// <param name="sUnitClsCode">单位大类</param>
        /// <param name="txtmch">名称</param>
        /// <param name="txtlx">类型</param>
        /// <param name="bmj">编码集</param>
        /// <param name="mjlid">编码集名称</param>
        /// <returns>1,成功</returns>
        public int AddDanWeiZiDuan(string sUnitClsCode, string txtmch, string txtlx, bool bmj, string mjlid)
        {
            // The next field number is MAX(nFieldNum)+1 within the class; for example, fields 1, 2
            // and 3 give 4.
            int inum = 0;
            string strSql = "select max(nFieldNum)+1 from UnitFieldStruct where sUnitClsCode=?";
            try
            {
                // For a class with no fields MAX gives NULL, and the scalar cannot be parsed; the
                // exception is caught and numbering starts at 1.
                inum = Convert.ToInt32( dbAccess.ExecuteScalar(true, OrganizeUnitType.LocalServerOrBuilt , CommandType.Text, strSql, CreateParams(sUnitClsCode)).ToString());
            }
            catch
            {
                inum = 1;
            }
            // A stored procedure called through OleDb takes its arguments by position, so these
            // seven must stay in the order the procedure declares them.
            OleDbParameter[] para = new OleDbParameter[7];

            para[0] = new OleDbParameter("@sUnitClsCode", OleDbType.VarChar);
            para[1] = new OleDbParameter("@sFieldName", OleDbType.VarChar, 40, "sFieldName");
            // The two-argument constructor treats its second argument as the value, so "nFieldNum"
            // is only a placeholder value until the real number is set below; the same applies to
            // @bIsEnum.
            para[2] = new OleDbParameter("@nFieldNum", "nFieldNum");
            para[3] = new OleDbParameter("@nFieldType", OleDbType.SmallInt, 2, "nFieldType");
            para[4] = new OleDbParameter("@bIsEnum", "bIsEnum");
            para[5] = new OleDbParameter("@sEnumClsCode", OleDbType.VarChar);
            para[6] = new OleDbParameter("@strTableName", OleDbType.VarChar, 255, "strTableName");


            para[0].Value = sUnitClsCode;
            para[1].Value = txtmch;
            para[2].Value = inum;
            // short.Parse throws on non-numeric type text, and nothing here catches it, so the
            // caller sees the exception.
            para[3].Value = short.Parse(txtlx);
            if (bmj == true)
            {
                para[4].Value = 1;
            }
            else
            {
                para[4].Value = 0;
            }
            para[5].Value = mjlid;
            // The target table name is "UA" followed by the class code; for class "01" it is
            // "UA01".
            para[6].Value = "UA" + sUnitClsCode;

            dbAccess.ExecuteNonQuery(true, OrganizeUnitType.LocalServerOrBuilt , CommandType.StoredProcedure, "DanWeiZiDuanCreate", para);

            // Always returns 1; failures show up only as exceptions from the calls above.
            return 1;
        }

        /// <summary>
        /// 插入单位
        /// </summary>
        /// <param name="txtmch">名称</param>
        /// <param name="dh">电话</param>
        /// <param name="email">电子邮件</param>
        /// <param name="Districtid">行政区划编码</param>
        /// <param name="tradeid">行业编码</param>
        /// <param name="zjf">负责人</param>
        /// <param name="sUnitClsCode">单位大类编码</param>
        /// <param name="sUnitCode">单位编码</param>
        /// <param name="sParentCode">上级</param>
        /// <param name="nLevel">级次</param>
        /// <param name="bUploadAfterForceCheck"></param>
        /// <param name="strUnitNameForShort">单位简称编码</param>
        /// <returns></returns>
        public int InsertDanWei(string txtmch, string dh, string email, string Districtid, string tradeid, string zjf,
            string sUnitClsCode, string sUnitCode, string sParentCode, int nLevel, int bUploadAfterForceCheck, string strUnitNameForShort)
        {
            // The new id is worked out on the client from a count and MAX(nUnitID)+1 read in a
            // single query before the insert.
            decimal nUnitID;
            string strSql = "select Count(*),max(nUnitID)+1 from Unit";
            DataSet ds = dbAccess.ExecuteDataset(true,OrganizeUnitType.LocalServerOrBuilt, CommandType.Text, strSql);
            int icount = int.Parse(ds.Tables[0].Rows[0][0].ToString());
            // The second column is read only when rows exist; with an empty table, MAX+1 would be
            // NULL and could not be parsed.
            int inUnitID = icount == 0 ? 0 : int.Parse(ds.Tables[0].Rows[0][1].ToString());
            // Trace: empty table gives count 0 and id 1; one row whose MAX+1 is 0 also gives 1;
            // otherwise MAX+1 is used, so ids 1 to 5 give 6.
            if ((icount == 1 && inUnitID == 0) || icount == 0)
            {
                nUnitID = 1;
            }
            else
            {
                nUnitID = decimal.Parse(ds.Tables[0].Rows[0][1].ToString());
            }

            // Thirteen values bound by position for DanWeiInsert; their order must match the
            // procedure's parameter list.
            OleDbParameter[] para = new OleDbParameter[13];

            para[0] = new OleDbParameter("@nUnitID", OleDbType.Decimal, 10, "nUnitID");
            para[1] = new OleDbParameter("@sUnitName", OleDbType.VarChar, 200, "sUnitName");
            para[2] = new OleDbParameter("@sTeleNumber", OleDbType.VarChar, 50, "sTeleNumber");
            para[3] = new OleDbParameter("@sEmail", OleDbType.VarChar, 50, "sEmail");
            para[4] = new OleDbParameter("@sDistrictCode", OleDbType.VarChar);
            para[5] = new OleDbParameter("@sTradeCode", OleDbType.VarChar);
            para[6] = new OleDbParameter("@sAssistant", OleDbType.VarChar, 50, "sAssistant");
            para[7] = new OleDbParameter("@sUnitClsCode", OleDbType.VarChar);
            para[8] = new OleDbParameter("@sUnitCode", OleDbType.VarChar, 50, "sUnitCode");
            para[9] = new OleDbParameter("@sParentCode", OleDbType.VarChar);
            para[10] = new OleDbParameter("@nLevel", OleDbType.Integer, 2, "nLevel");
            para[11] = new OleDbParameter("@bUploadAfterForceCheck", OleDbType.Integer, 2, "bUploadAfterForceCheck");
            para[12] = new OleDbParameter("@sUnitNameForShort", OleDbType.VarChar, 200, "sUnitNameForShort");
            
            para[0].Value = nUnitID;
            para[1].Value = txtmch;
            para[2].Value = dh;
            para[3].Value = email;
            // An empty district or trade code is passed on as an empty string, not as a database
            // NULL.
            if (Districtid != "")
            {
                para[4].Value = Districtid;
            }
            else
            {
                para[4].Value = "";
            }

            if (tradeid != "")
            {
                para[5].Value = tradeid;
            }
            else
            {
                para[5].Value = "";
            }
            para[6].Value = zjf;
            para[7].Value = sUnitClsCode;
            para[8].Value = sUnitCode;
            para[9].Value = sParentCode;
            para[10].Value = nLevel;
            para[11].Value = bUploadAfterForceCheck;
            para[12].Value = strUnitNameForShort;

            // The computed id is not returned to the caller, which gets only 1; a caller that
            // needs it has to query it, for example with GetUnitID.
            dbAccess.ExecuteNonQuery(true, OrganizeUnitType.LocalServerOrBuilt , CommandType.StoredProcedure, "DanWeiInsert", para);
            return 1;
        }

        /// <summary>
        /// 修改大类下的单位字段
        /// </summary>
        /// <param name="sUnitClsCode">单位大类编码</param>
        /// <param name="txtmch">名称</param>
        /// <param name="txtlx">类型</param>
        /// <param name="bmj">编码集</param>
        /// <param name="mjlid">编码集名称</param>
        /// <returns>1-成功</returns>
        public int ModifyDanWeiZiDuan(string sUnitClsCode, string txtmch, string txtlx, bool bmj, string mjlid,string oldname)
        {
            // oldname picks out the existing field and txtmch is its new name; both are bound by
            // position along with the class code.
            OleDbParameter[] para = new OleDbParameter[6];

            para[0] = new OleDbParameter("@sUnitClsCode", OleDbType.VarChar);
            para[1] = new OleDbParameter("@sOldFieldName", OleDbType.VarChar,255, "sFieldName");
            para[2] = new OleDbParameter("@sFieldName", OleDbType.VarChar, 40, "sFieldName");
            para[3] = new OleDbParameter("@nFieldType", OleDbType.SmallInt, 2, "nFieldType");
            para[4] = new OleDbParameter("@bIsEnum", "bIsEnum");
            para[5] = new OleDbParameter("@sEnumClsCode", OleDbType.VarChar);
            para[0].Value = sUnitClsCode;
            para[1].Value = oldname;
            para[2].Value = txtmch;
            // The type text is parsed with int.Parse even though the parameter is declared
            // SmallInt; non-numeric text throws here.
            para[3].Value = int.Parse(txtlx);
            if (bmj == true)
            {
                para[4].Value = 1;
            }
            else
            {
                para[4].Value = 0;
            }
            para[5].Value = mjlid;
            dbAccess.ExecuteNonQuery(true, OrganizeUnitType.LocalServerOrBuilt, CommandType.StoredProcedure, "DanWeiZiDuanModify", para);
            return 1;
        }

        /// <summary>
        /// 删除大类下的单位字段
        /// </summary>
        /// <param name="sUnitClsCode">单位大类</param>
        /// <param name="mch">字段名称</param>
        /// <returns>1:成功</returns>
        public int DeleteDanWeiZiDuan(string sUnitClsCode, string mch)
        {
            // Removes a field by class and name through a stored procedure; it returns 1 whenever
            // no exception occurs.
            OleDbParameter[] para = new OleDbParameter[2];

            para[0] = new OleDbParameter("@sUnitClsCode", OleDbType.VarChar);
            para[1] = new OleDbParameter("@sFieldName", OleDbType.VarChar, 40, "sFieldName");
            para[0].Value = sUnitClsCode;
            para[1].Value = mch;
            dbAccess.ExecuteNonQuery(true, OrganizeUnitType.LocalServerOrBuilt , CommandType.StoredProcedure, "DanWeiZiDuanDelete", para);
            return 1;
        }

        /// <summary>
        /// 修改单位数据记录信息
        /// </summary>
        /// <param name="txtmch">名称</param>
        /// <param name="dh">电话</param>
        /// <param name="email">电子邮件</param>
        /// <param name="Districtid">行政区划名称</param>
        /// <param name="tradeid">行业名称</param>
        /// <param name="zjf">负责人</param>
        /// <param name="sUnitClsCode">单位大类编码</param>
        /// <param name="sUnitCode">单位编码</param>
        /// <param name="strNameForShort">单位简称编码</param>
        /// <returns></returns>
        public int UpdateDanWei(string txtmch, string dh, string email, string Districtid, string tradeid, string zjf, string sUnitClsCode, string sUnitCode, decimal nUnitID,int bUploadAfterForceCheck,string strNameForShort)
        {
            // Unlike InsertDanWei there is no parent or level parameter, so this call does not
            // move a unit in the hierarchy; UpdateDanWeiDaLei1 rewrites code and level.
            OleDbParameter[] para = new OleDbParameter[11];

            para[0] = new OleDbParameter("@nUnitID", OleDbType.Decimal, 10, "nUnitID");
            para[1] = new OleDbParameter("@sUnitName", OleDbType.VarChar, 200, "sUnitName");
            para[2] = new OleDbParameter("@sTeleNumber", OleDbType.VarChar, 30, "sTeleNumber");
            para[3] = new OleDbParameter("@sEmail", OleDbType.VarChar, 30, "sEmail");
            para[4] = new OleDbParameter("@sDistrictCode", OleDbType.VarChar);
            para[5] = new OleDbParameter("@sTradeCode", OleDbType.VarChar);
            para[6] = new OleDbParameter("@sAssistant", OleDbType.VarChar, 50, "sAssistant");
            para[7] = new OleDbParameter("@sUnitClsCode", OleDbType.VarChar);
            para[8] = new OleDbParameter("@sUnitCode", OleDbType.VarChar, 30, "sUnitCode");
            para[9] = new OleDbParameter("@bUploadAfterForceCheck", OleDbType.Integer, 2, "bUploadAfterForceCheck");
            para[10] = new OleDbParameter("@sUnitNameForShort", OleDbType.VarChar, 200, "sUnitNameForShort");
            
            para[0].Value = nUnitID;
            para[1].Value = txtmch;
            para[2].Value = dh;
            para[3].Value = email;
            para[4].Value = Districtid;
            para[5].Value = tradeid;
            para[6].Value = zjf;
            para[7].Value = sUnitClsCode;
            para[8].Value = sUnitCode;
            para[9].Value = bUploadAfterForceCheck;
            para[10].Value = strNameForShort;

            dbAccess.ExecuteNonQuery(true, OrganizeUnitType.LocalServerOrBuilt , CommandType.StoredProcedure, "DanWeiUpdate", para);
            return 1;
        }

        /// <summary>
        /// 判断编号是否重复
        /// </summary>
        /// <param name="nUnitID"></param>
        /// <returns></returns>
        public int JustifyDanWeiImport(decimal nUnitID)
        {
            // Returns 0 when a unit with this id already exists and 1 when the id is free; the
            // decimal is written into the text as a quoted literal.
            string strSql = "Select * from Unit where nUnitID='" + nUnitID + "'";
            DataSet ds = dbAccess.ExecuteDataset(true, OrganizeUnitType.LocalServerOrBuilt , CommandType.Text, strSql);
            if (ds.Tables[0].Rows.Count != 0)
            {
                return 0;
            }
            return 1;
        }

        /// <summary>
        /// 取得单位编码
        /// </summary>
        /// <param name="strUnitClsCode">单位大类编码</param>
        /// <param name="nUnitID">单位ID</param>
        /// <returns></returns>
        public string GetUnitCode(string strUnitClsCode,int nUnitID)
        {
            // The id is written into the text and the class code is bound. Any exception, such as
            // a failure to turn the scalar into text, gives "".
            string strSql = "select sUnitCode from UnitClsAndUnit where sUnitClsCode = ? and nUnitID=" + nUnitID + "";
            string strReturn;
            try
            {
                strReturn = dbAccess.ExecuteScalar(true, OrganizeUnitType.LocalServerOrBuilt , CommandType.Text, strSql, CreateParams(strUnitClsCode)).ToString();
            }
            catch 
            {
                strReturn = "";
            }
            return strReturn;
        }

        /// <summary>
        /// Both a missing link row and any exception return -2, so callers cannot tell the two
        /// apart.
        /// </summary>
        public int GetUnitId(string strUnitClsCode, string strUnitCode)
        {
            string strSql = "select nUnitId from UnitClsAndUnit where sUnitClsCode = ? and sUnitCode=?";
            int inReturn;
            try
            {
                DataTable dt = dbAccess.ExecuteDataset(true, OrganizeUnitType.LocalServerOrBuilt, CommandType.Text, strSql, CreateParams(strUnitClsCode, strUnitCode)).Tables[0];
                if (dt.Rows.Count == 0)
                {
                    inReturn = -2;
                }
                else
                {
                    inReturn = Convert.ToInt32(dt.Rows[0]["nUnitId"]);
                }
            }
            catch
            {
                inReturn = -2;
            }
            return inReturn;
        }

        /// <summary>
        /// 单位数据信息导入
        /// </summary>
        /// <param name="nUnitID">编号</param>
        /// <param name="mch">名称</param>
        /// <param name="dh">电话</param>
        /// <param name="email">电子邮件</param>
        /// <param name="Districtid">行政区划编码</param>
        /// <param name="tradeid">行业编码</param>
        /// <param name="zjf">负责人</param>
        /// <param name="sUnitCode">单位编码</param>
        /// <param name="sParentCode">上级</param>
        /// <param name="nLevel">级次</param>
        /// <param name="sUnitClsCode">单位大类编码</param>
        /// <param name="sUnitNameForShort">单位简称</param>
        /// <returns></returns>
        public int InsertDanWeiImport(decimal nUnitID, string mch, string dh, string email, string Districtid, string tradeid, string zjf, string sUnitCode, string sParentCode, string nLevel, string sUnitClsCode,string sUnitNameForShort)
        {
            // Unlike InsertDanWei, the caller supplies the id; JustifyDanWeiImport can check
            // beforehand whether it is free. The level is sent as VarChar text.
            OleDbParameter[] para = new OleDbParameter[12];

            para[0] = new OleDbParameter("@nUnitID", OleDbType.Decimal, 10, "nUnitID");
            para[1] = new OleDbParameter("@sUnitName", OleDbType.VarChar, 200, "sUnitName");
            para[2] = new OleDbParameter("@sTeleNumber", OleDbType.VarChar, 30, "sTeleNumber");
            para[3] = new OleDbParameter("@sEmail", OleDbType.VarChar, 30, "sEmail");
            para[4] = new OleDbParameter("@sDistrictCode", OleDbType.VarChar);
            para[5] = new OleDbParameter("@sTradeCode", OleDbType.VarChar);
            para[6] = new OleDbParameter("@sAssistant", OleDbType.VarChar, 50, "sAssistant");
            para[7] = new OleDbParameter("@sUnitCode", OleDbType.VarChar, 50, "sUnitCode");
            para[8] = new OleDbParameter("@sParentCode", OleDbType.VarChar, 50, "sParentCode");
            para[9] = new OleDbParameter("@nLevel", OleDbType.VarChar, 50, "nLevel");
            para[10] = new OleDbParameter("@sUnitClsCode", OleDbType.VarChar, 50, "sUnitClsCode");
            para[11] = new OleDbParameter("@sUnitNameForShort", OleDbType.VarChar, 200, "sUnitNameForShort");
            
            para[0].Value = nUnitID;
            para[1].Value = mch;
            para[2].Value = dh;
            para[3].Value = email;
            para[4].Value = Districtid;
            para[5].Value = tradeid;
            para[6].Value = zjf;
            para[7].Value = sUnitCode;
            para[8].Value = sParentCode;
            para[9].Value = nLevel;
            para[10].Value = sUnitClsCode;
            para[11].Value = sUnitNameForShort;
            dbAccess.ExecuteNonQuery(true, OrganizeUnitType.LocalServerOrBuilt , CommandType.StoredProcedure, "DanWeiInsertImport", para);
            return 1;
        }

        /// <summary>
        /// 修改单位大类时判断名称是否重复
        /// </summary>
        /// <param name="txtmch">名称</param>
        /// <param name="sUnitClsCode">编码</param>
        /// <returns>其他大类中同名的数量</returns>
        public int JustifyForDanWeiDaLeiModify(string txtmch, string sUnitClsCode)
        {
            // Excludes the class being edited, so keeping its current name gives 0; any other
            // count means another class already uses the name.
            string strSql = "select count(*) from UnitCls where sUnitClsName=? and sUnitClsCode<>?";
            return Convert.ToInt32(dbAccess.ExecuteScalar(true, OrganizeUnitType.LocalServerOrBuilt , CommandType.Text, strSql, CreateParams(txtmch, sUnitClsCode)).ToString());
        }

        public int UpdateDanWeiDaLei1(string newCode, decimal id, string sUnitClsCode, int nLevel)
        {
            // Level and unit id are written into the text, while the new code and class code are
            // bound to the two placeholders in that order.
            string strSql = " Update UnitClsAndUnit   set sUnitCode=?,nLevel=" + nLevel + " where nUnitID='" + id + "' and sUnitClsCode=?";
            dbAccess.ExecuteNonQuery(true, OrganizeUnitType.LocalServerOrBuilt , CommandType.Text, strSql, CreateParams(newCode, sUnitClsCode));
            return 1;
        }



        /// <summary>
        /// 获取单位名称
        /// </summary>
        /// <param name="sUnitCode">单位编码</param>
        /// <param name="sUnitClsCode">单位大类编码</param>
        /// <returns></returns>
        public string GetUnitName(string sUnitCode, string sUnitClsCode)
        {
            // Joins the link row to Unit to get the name; any exception, such as one raised when
            // no row matches, gives an empty string.
            string strSql = "select sUnitName from UnitClsAndUnit A ,Unit B where A.nUnitID=B.nUnitID and sUnitClsCode=? and sUnitCode=?";
            string strSult;
            try
            {
                strSult = dbAccess.ExecuteScalar(true, OrganizeUnitType.LocalServerOrBuilt , CommandType.Text, strSql, CreateParams(sUnitClsCode, sUnitCode)).ToString();
            }
            catch 
            {
                strSult = "";
            }
            return strSult;
        }



        /// <summary>
        /// Returns the trade code and passes the district code back through the ref argument.
        /// </summary>
        public string GetUnitTradeCode(string sUnitCode, string sUnitClsCode,ref string sDistrictCode)
        {
            string strSql = "select sTradeCode,sDistrictCode from UnitClsAndUnit A ,Unit B where A.nUnitID=B.nUnitID and sUnitClsCode=? and sUnitCode=?";
            DataTable dt = dbAccess.ExecuteDataset(true, OrganizeUnitType.LocalServerOrBuilt , CommandType.Text, strSql, CreateParams(sUnitClsCode, sUnitCode)).Tables[0];
            // Rows[0] throws when the unit is not linked to the class, so callers need a known
            // code.
            sDistrictCode = dt.Rows[0][1].ToString();          
            return dt.Rows[0][0].ToString();
        }


        public void AlterCodeFormat(string  sUnitClsCode)
        {
            // Hands the class code to the AlterCodeFormat procedure; the call returns nothing and
            // any failure reaches the caller as an exception.
            string strSql = "Execute AlterCodeFormat ?";
            dbAccess.ExecuteNonQuery(true, OrganizeUnitType.LocalServerOrBuilt , CommandType.Text, strSql, CreateParams(sUnitClsCode));
        }


        //更改单位编码格式
        public string AlterUnitClsCode(string sUnitClsCodeOld, string sUnitClsCodeNew)
        {
            // Passes the old and new class codes in that order and returns the procedure's scalar
            // as text.
            string strSql = "Execute AlterUnitClsCode ?,?";
            return dbAccess.ExecuteScalar(true, OrganizeUnitType.LocalServerOrBuilt , CommandType.Text, strSql, CreateParams(sUnitClsCodeOld, sUnitClsCodeNew)).ToString();
        }

        /// <summary>
        /// 修改单位大类
        /// </summary>
        /// <param name="txtmch">单位大类名称</param>
        /// <param name="txtgsh">编码规则</param>
        /// <param name="txtbz">备注</param>
        /// <param name="sUnitClsCode">大类编码</param>
        public void UpdateDanWeiDaLei2(string txtmch, string txtgsh, string txtbz,  string sUnitClsCode, string strEnumBigClsCode)
        {
            // Placeholder order is name, rule, remark, enum big class, then the key. The enum
            // class comes before the class code in the values passed below.
            string strSql = " Update UnitCls   set sUnitClsName=?,sUnitCodeRule=?,sRemark=?,sEnumBigClsCode =?"
                + "  where  sUnitClsCode=?";

            dbAccess.ExecuteNonQuery(true, OrganizeUnitType.LocalServerOrBuilt , CommandType.Text, strSql, CreateParams(txtmch, txtgsh, txtbz, strEnumBigClsCode, sUnitClsCode));
        }

        /// <summary>
        /// 单位添加时的级次
        /// </summary>
        /// <param name="sUnitClsCode">单位大类编码</param>
        /// <param name="sParentCode">上级编码</param>
        /// <returns>级次</returns>
        public int GetCurrentJc(string sUnitClsCode, string sParentCode)
        {
            // A new child sits one level below its parent: a parent at level 1 gives 2. The parent
            // code must exist in the class.
            string strSql = "select nLevel from UnitClsAndUnit where sUnitClsCode=? and sUnitCode=?";
            return int.Parse(dbAccess.ExecuteScalar(true, OrganizeUnitType.LocalServerOrBuilt , CommandType.Text, strSql, CreateParams(sUnitClsCode, sParentCode)).ToString()) + 1;
        }

        /// <summary>
        /// 增加单位时单位编码
        /// </summary>
        /// <param name="sUnitClsCode">单位大类编码</param>
        /// <param name="sParentCode">上级编码</param>
        /// <returns></returns>
        public string GetCurrentJcCode(string sUnitClsCode, string sParentCode)
        {
            // Level 0 is used for a top-level unit (parent "-1"); otherwise the level is the
            // parent's level plus one, read as in GetCurrentJc.
            int inJc = 0;
            if (sParentCode != "-1")
            {
                string strSql = "select nLevel from UnitClsAndUnit where sUnitClsCode=? and sUnitCode=?";
                inJc = int.Parse(dbAccess.ExecuteScalar(true, OrganizeUnitType.LocalServerOrBuilt , CommandType.Text, strSql, CreateParams(sUnitClsCode, sParentCode)).ToString()) + 1;
            }

            //根据级次获取格式
            string strSql2;
            strSql2 = "select sUnitCodeRule from UnitCls where sUnitClsCode=?";
            // The class's code rule is a comma-separated list of segment lengths, one per level,
            // and the level picks the entry.
            string strCode = dbAccess.ExecuteScalar(true, OrganizeUnitType.LocalServerOrBuilt , CommandType.Text, strSql2, CreateParams(sUnitClsCode)).ToString();
            char[] C = { ',' };
            string[] arr = strCode.Split(C);
            // For a rule "2,2,3", a top-level unit gets 2 digits, its child 2 and a grandchild 3.
            // A level past the last entry makes arr[inJc] throw.
            int inCodeLength = Convert.ToInt16(arr[inJc]);
            //获取本级最大值
            int inMaxCode = 0;
            OleDbParameter[] para;
            // Top-level siblings are found by level, since their parent is not stored as a code;
            // other siblings are found by parent code.
            if (sParentCode == "-1")
            {
                strSql2 = "select sUnitCode from UnitClsAndUnit where sUnitClsCode=? and nLevel=" + inJc + "";
                para = CreateParams(sUnitClsCode);
            }
            else
            {
                strSql2 = "select sUnitCode from UnitClsAndUnit where sUnitClsCode=? and sParentCode=?";
                para = CreateParams(sUnitClsCode, sParentCode);
            }
            DataTable dt = dbAccess.ExecuteDataset(true, OrganizeUnitType.LocalServerOrBuilt , CommandType.Text, strSql2, para).Tables[0];
            foreach (System.Data.DataRow dr in dt.Rows)
            {
                try
                {
                    strSql2 = dr["sUnitCode"].ToString();
                    // Only the last inCodeLength characters of each sibling code are compared, so
                    // "0103" with length 2 counts as 3.
                    strSql2 = strSql2.Substring(strSql2.Length - inCodeLength, inCodeLength);
                    if (inMaxCode < Convert.ToInt16(strSql2))
                    {
                        inMaxCode = Convert.ToInt16(strSql2);
                    }
                }
                catch
                {
                }
            }
            inMaxCode++;
            strSql2 = inMaxCode.ToString();           
            // The result is the largest tail plus one, padded with leading zeros: siblings "0101"
            // and "0103" with length 2 give "04". Only this segment is returned, without the
            // parent's prefix.
            int inMakeUpLength = inCodeLength - strSql2.Length;
            for (int i = 0; i < inMakeUpLength; i++)
            {
                strSql2 = "0" + strSql2;
            }
            // When the next number needs more digits than the segment allows, for example 99
            // becoming 100 with length 2, the padding count is negative and "" is returned.
            if (inMakeUpLength >= 0)
            {
                return strSql2;
            }
            return "";
        }

        /// <summary>
        /// 获取单位附加位长
        /// </summary>
        /// <returns></returns>
        public int GetDwAppendLength()
        {
            string strSql = "BianMaChangDu_DwAppend";
            // The scalar from this parameterless procedure is parsed with Convert.ToInt16 and
            // throws if it is not numeric.
            return Convert.ToInt16(dbAccess.ExecuteScalar(true, OrganizeUnitType.LocalServerOrBuilt , CommandType.StoredProcedure, strSql).ToString());
        }

        /// <summary>
        /// 获取单位位长
        /// </summary>
        /// <returns></returns>
        public DataTable GetDwLength()
        {
            string strSql = "BianMaChangDu_Dw ";
            // Returns the procedure's first result table as it comes back, with no conversion.
            return dbAccess.ExecuteDataset(true, OrganizeUnitType.LocalServerOrBuilt , CommandType.StoredProcedure, strSql).Tables[0];
        }

        /// <summary>
        /// 获取远程登录用户信息
        /// </summary>
        public DataTable GetRemoteUser(string sUnitClsCode, string sUnitCode)
        {
            // Returns the client user rows tied to one unit in one class, with name, password
            // column, stop flag and id.
            string strSelect = "select ClientUserName,sPassword,bIsStop,nClientUserID from ClientUser where sUnitClsCode=? and sUnitCode=?";
            return dbAccess.ExecuteDataset(true, OrganizeUnitType.LocalServerOrBuilt , CommandType.Text, strSelect, CreateParams(sUnitClsCode, sUnitCode)).Tables[0];
        }

        /// <summary>
        /// 获取单位ID
        /// </summary>
        /// <param name="sUnitCode">单位编码</param>
        /// <param name="sUnitClsCode">单位大类编码</param>
        /// <returns></returns>
        public decimal GetUnitID(string sUnitCode, string sUnitClsCode)
        {
            // Starts at -1 and keeps it when no row is found or conversion fails. Note that
            // GetUnitId returns int and uses -2 for the same case.
            decimal strSult = -1;
            string strSql = "select nUnitID from UnitClsAndUnit where sUnitCode=? and sUnitClsCode=?";
            try
            {
                strSult = Convert.ToDecimal(dbAccess.ExecuteScalar(true, OrganizeUnitType.LocalServerOrBuilt , CommandType.Text, strSql, CreateParams(sUnitCode, sUnitClsCode)).ToString());
            }
            catch
            {
            }
            return strSult;
        }

        /// <summary>
        /// 保存拖动后的新位置
        /// </summary>
        /// <param name="sUnitClsCode"></param>
        /// <param name="strUnitCode"></param>
        /// <param name="nTreeIndex"></param>
        public void SaveDwOrder(string sUnitClsCode, string strUnitCode, int nTreeIndex)
        {
            // The tree index is stored one-based, so index 0 becomes nUnitOrder 1. The number is
            // written into the text, and the class and unit codes are bound.
            string strSql = " UPDATE UnitClsAndUnit SET nUnitOrder = " + (nTreeIndex+1) + " WHERE sUnitClsCode =?" +
                                     " AND sUnitCode =?";
            dbAccess.ExecuteNonQuery(true, OrganizeUnitType.LocalServerOrBuilt , CommandType.Text, strSql, CreateParams(sUnitClsCode, strUnitCode));
        }

        /// <summary>
        /// strUnitClsCode 单位大类编码,strEnumBigClsCode枚举大类
        /// </summary>
        /// <param name="strUnitClsCode"></param>
        /// <param name="strEnumBigClsCode"></param>
        /// <returns></returns>
        public bool CanEditBigEnumCls(string strUnitClsCode, string strEnumBigClsCode)
        {
            string strSql = "SELECT * FROM UnitFieldStruct WHERE sUnitClsCode = ? " +
                            "and sEnumBigClsCode =?" ;
            // True when no field of the class uses that enum big class, which means the class's
            // enum big class can still be changed.
            if (dbAccess.ExecuteDataset(true, Common.Business.OrganizeUnitType.LocalServerOrBuilt, CommandType.Text, strSql, CreateParams(strUnitClsCode, strEnumBigClsCode)).Tables[0].Rows.Count == 0)
            {
                return true;
            }
            return false;  
        }

        /// <summary>
        /// 直接运行SQL语句
        /// </summary>
        /// <param name="strSql"></param>
        public void ExeCuteSql(string strSql)
        {
            // Runs the caller's SQL text exactly as given, with no parameters, so anything
            // variable has to be built into the string by the caller.
            dbAccess.ExecuteNonQuery(true, OrganizeUnitType.LocalServerOrBuilt, CommandType.Text, strSql);
        }

        /// <summary>
        /// 直接运行SQL语句,返回DataSet
        /// </summary>
        /// <param name="strSql"></param>
        public DataSet ExeCuteDataSet(string strSql)
        {
            // Same as ExeCuteSql but returns the whole DataSet, so callers pick the table
            // themselves.
            return dbAccess.ExecuteDataset(true, OrganizeUnitType.LocalServerOrBuilt, CommandType.Text, strSql);
        }

        /// <summary>
        /// 直接运行存储过程
        /// </summary>
        /// <param name="strSql"></param>
        /// <param name="para"></param>
        /// <returns></returns>
        public DataSet ExeCuteStoredProcedure(string strSql, OleDbParameter[] para)
        {
            // Calls a named stored procedure with parameters the caller built; as elsewhere, OleDb
            // binds them by position.
            return dbAccess.ExecuteDataset(true, OrganizeUnitType.LocalServerOrBuilt, CommandType.StoredProcedure, strSql,para);
        }

        /// <summary>
        /// 直接运行存储过程
        /// </summary>
        /// <param name="strSql"></param>
        /// <returns></returns>
        public DataSet ExeCuteStoredProcedure(string strSql)
        {
            // Overload for procedures that take no parameters.
            return dbAccess.ExecuteDataset(true, OrganizeUnitType.LocalServerOrBuilt, CommandType.StoredProcedure, strSql);
        }
    }
}

/*
 * Maintains data tables whose columns change at run time, for enum classes, unit (report) objects
 * and target objects, plus the sampling list, all through the shared dbAccess helper. The
 * *ClsAppend methods parse tab-separated field names and type codes from a Hashtable. They record
 * each new field in a metadata table (EnumClsFieldStruct, UnitFieldStruct or TargetFieldStruct),
 * then add the columns with one ALTER TABLE; the unit and target variants first drop existing
 * columns from the first mismatch onward. The *Append methods insert one tab-separated row of
 * values into the same EA/UA/TA tables, so the columns they name must already exist. Except for
 * the sampling query and the ModifySampleTable overload without a connection, every statement runs
 * on the caller's connection and transaction, and none of these methods commits or rolls back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using Common.DatabaseAccess;
using Common.Business;
using System.Text ;


namespace FenroRix.NetReport.Task
{
    /// <summary>
    ///1、SampleTableCtrl 对象封装了访问基本表调查对象的属性和方法
    /// </summary>
    public partial class SampleTableCtrl
    {
        /// <summary>
        /// Wraps a name in square brackets so it can be spliced into SQL text, doubling any closing
        /// bracket inside it: "a]b" becomes "[a]]b]", and a null name yields "[]". Every table and
        /// column name built from input in this file passes through here, while most values travel
        /// as OLE DB parameters.
        /// </summary>
        private static string QuoteSqlIdentifier(string name)
        {
            return "[" + (name ?? string.Empty).Replace("]", "]]") + "]";
        }

        #region 修改码值表信息
        /// <summary>
        /// 修改码值信息到数据库中
        /// </summary>
        /// <param name="data">用于修改的数据</param>
        /// <param name="con">一个已经存在的连接</param>
        /// <returns>返回受影响行数</returns>
        public int ModifyEnum(Hashtable data, OleDbConnection con, OleDbTransaction ts)
        {
            int ret = -1;

            // OLE DB binds these by position, not by name, so the array order must follow the
            // parameter order of spModifyEnum; the sizes cap the VarChar lengths sent.
            OleDbParameter[] sqlPar = new OleDbParameter[]
			{
				new OleDbParameter("@sEnumBigClsCode",OleDbType.VarChar,50),
				new OleDbParameter("@sEnumClsCode",OleDbType.VarChar,50),                  
                new OleDbParameter("@sEnumCode",OleDbType.VarChar,50),
                new OleDbParameter("@sEnumValue",OleDbType.VarChar,160),
                new OleDbParameter("@sParentCode",OleDbType.VarChar,50),                
                new OleDbParameter("@nLevel",OleDbType.Integer),
                new OleDbParameter("@sEnumDispValue",OleDbType.VarChar,255),
                new OleDbParameter("@bIsSuper",OleDbType.SmallInt),
                new OleDbParameter("@bIsStop",OleDbType.SmallInt),
                new OleDbParameter("@sEnumWholeValue",OleDbType.VarChar,2000)
			};
            // Convert.ToString turns a missing Hashtable key (null) into an empty string, so
            // absent codes are sent as "" rather than failing here.
            sqlPar[0].Value = Convert.ToString(data["sEnumBigClsCode"]);			
            sqlPar[1].Value = Convert.ToString(data["sEnumClsCode"]);			
            sqlPar[2].Value = Convert.ToString(data["sEnumCode"]);			
            sqlPar[3].Value = Convert.ToString(data["sEnumValue"]);			
            // An empty or missing parent code is sent as database NULL rather than as ""; any
            // other value is passed through as text.
            if (Convert.ToString(data["sParentCode"]) == string.Empty)
            {
                sqlPar[4].Value = DBNull.Value;
            }
            else
            {
                sqlPar[4].Value = Convert.ToString(data["sParentCode"]);
            }
            // Convert.ToInt32 gives 0 for a missing key and throws FormatException for non-numeric
            // text such as "abc", so a bad level or flag stops the call before anything is
            // executed.
            sqlPar[5].Value = Convert.ToInt32(data["nLevel"]);			
            sqlPar[6].Value = Convert.ToString(data["sEnumDispValue"]);			
            sqlPar[7].Value = Convert.ToInt32(data["bIsSuper"]);			
            sqlPar[8].Value = Convert.ToInt32(data["bIsStop"]);
            sqlPar[9].Value = Convert.ToString(data["sEnumWholeValue"]);
            try
            {				
                // The procedure runs inside the caller's transaction and its affected-row count
                // becomes the return value; the -1 set above is always replaced, because a failure
                // is rethrown instead of returned.
                ret = dbAccess.ExecuteNonQuery(true, OrganizeUnitType.UT_Main, con, ts,							   
                CommandType.StoredProcedure, "spModifyEnum", sqlPar);
            }
            catch (Exception e)
            {
                throw e;
            }
            return ret;
        }

        #endregion / 修改码值信息
        #region 新增对象枚举
        /// <summary>
        /// Registers new fields of one enum class and adds them as columns to its data table
        /// EA&lt;big&gt;_&lt;cls&gt;. Field names and type codes arrive as parallel tab-separated
        /// strings. Entry 0 of both is skipped, and for each later entry one EnumClsFieldStruct row
        /// is inserted before a single ALTER TABLE adds all the columns. Unlike the unit and target
        /// versions, no existing column is compared or dropped, so nothing here checks whether a
        /// column is already present.
        /// </summary>
        public void AddEnumClsAppend(Hashtable data,OleDbConnection con, OleDbTransaction ts)
        {
            string sEnumBigClsCode = Convert.ToString(data["sEnumBigClsCode"]);
            string sEnumClsCode = Convert.ToString(data["sEnumClsCode"]);
            int nEnumFieldCount = Convert.ToInt32(data["nEnumFieldCount"]);
            string strFields = Convert.ToString(data["sEnumFields"]);
            string strFieldTypes = Convert.ToString(data["sEnumFieldTypes"]);
            string strSQL;
            strSQL = "";
            // Both strings are split on tabs and walked by the same index, so the type string
            // needs at least as many entries as the field string, or the loop throws
            // IndexOutOfRangeException.
            string[] strFieldArray = strFields.Split('\t');
            string[] strFieldTypeArray = strFieldTypes.Split('\t');

            #region 修改字段结构           
            string sFieldTypeString, bIsEnum, sYHEnumClsCode, sYHEnumBigClsCode, nFieldType, nFieldNum, strSqlField;
            strSqlField = "";
            // Starting at 1 leaves entry 0 of each list untouched; with a single field (no tab)
            // the loop does not run, strSqlField stays empty and no ALTER TABLE is issued.
            for (int i = 1; i < strFieldArray.Length; i++)
            {
                // A type entry is a code letter followed by comma-separated parts. 'N' means a
                // numeric Money column that carries only a field number, so "N5" gives nFieldNum
                // "5" and bIsEnum "0"; any other letter means a VARCHAR(100) column. An empty
                // entry throws here because it has no character at [0].
                if (strFieldTypeArray[i][0] == 'N')
                {
                    sFieldTypeString = " Money "; nFieldType = "0";
                    string[] strFieldTypeArrayTmp = strFieldTypeArray[i].Substring(1).Split(',');
                    nFieldNum = strFieldTypeArrayTmp[0];
                    bIsEnum = "0";
                    sYHEnumClsCode = "";
                    sYHEnumBigClsCode = "";
                }
                else
                {
                    sFieldTypeString = " VARCHAR(100) "; nFieldType = "1";
                    // Non-numeric entries need four parts: field number, enum flag, big class code
                    // and class code. "S3,1,A1,B2" yields nFieldNum "3", bIsEnum "1",
                    // sYHEnumBigClsCode "A1" and sYHEnumClsCode "B2"; fewer than four parts throws
                    // IndexOutOfRangeException.
                    string[] strFieldTypeArrayTmp = strFieldTypeArray[i].Substring(1).Split(',');
                    nFieldNum = strFieldTypeArrayTmp[0];
                    bIsEnum = strFieldTypeArrayTmp[1];
                    sYHEnumBigClsCode = strFieldTypeArrayTmp[2];
                    sYHEnumClsCode = strFieldTypeArrayTmp[3];
                }
                if (strSqlField != "")
                {
                    strSqlField = strSqlField + ",";
                }
                // Builds the column list for the later ALTER TABLE, comma-separated after the
                // first item; field "Qty" with an N type gives " [Qty] Money  null ". Each added
                // column is nullable, so rows already in the table can take it without a value.
                strSqlField = strSqlField + " " + QuoteSqlIdentifier(strFieldArray[i]) + sFieldTypeString + " null ";
                //增加一条对象枚举的字段
                strSQL = "INSERT INTO EnumClsFieldStruct(sEnumBigClsCode,sEnumClsCode,sFieldName,nFieldType,nFieldNum,bIsEnum,sYHEnumClsCode,sYHEnumBigClsCode) VALUES(?,?,?,?,?,?,?,?)";
                // Parameter order matches the column list of the INSERT above, because OLE DB
                // fills the ? markers by position; nFieldType, nFieldNum and bIsEnum are sent as
                // the strings parsed above.
                OleDbParameter[] fieldPar = new OleDbParameter[]
                {
                    new OleDbParameter("@sEnumBigClsCode", sEnumBigClsCode),
                    new OleDbParameter("@sEnumClsCode", sEnumClsCode),
                    new OleDbParameter("@sFieldName", strFieldArray[i]),
                    new OleDbParameter("@nFieldType", nFieldType),
                    new OleDbParameter("@nFieldNum", nFieldNum),
                    new OleDbParameter("@bIsEnum", bIsEnum),
                    new OleDbParameter("@sYHEnumClsCode", sYHEnumClsCode),
                    new OleDbParameter("@sYHEnumBigClsCode", sYHEnumBigClsCode)
                };
                try
                {
                    dbAccess.ExecuteNonQuery(true, OrganizeUnitType.UT_Main, con, ts,
                    CommandType.Text, strSQL, fieldPar);
                }
                catch (Exception e)
                {
                    throw e;
                }

            }
            #endregion 修改字段结构


            #region 处理数据表
            // All new columns are added in one ALTER TABLE after every metadata row has been
            // inserted, so if this step fails the metadata inserts are still pending in the
            // caller's transaction.
            if (strSqlField != "")
            {
                // The data table name is EA + big class code + underscore + class code; big class
                // "01" and class "07" give [EA01_07].
                strSQL = "ALTER TABLE " + QuoteSqlIdentifier("EA" + sEnumBigClsCode + "_" + sEnumClsCode) + " Add " + strSqlField;
                try
                {
                    dbAccess.ExecuteNonQuery(true, OrganizeUnitType.UT_Main, con, ts,
                    CommandType.Text, strSQL);
                }
                catch (Exception e)
                {
                    throw e;
                }
            }
            #endregion / 处理数据表
        }

        /// <summary>
        /// Inserts one row into the enum class table EA&lt;big&gt;_&lt;cls&gt;. Column names come
        /// from strEnumFields, value types from strFieldTypes and values from data["sEnumValues"],
        /// all tab-separated and read by the same positions from 0. The values list therefore needs
        /// at least as many entries as the types list.
        /// </summary>
        public void AddEnumAppend(Hashtable data, OleDbConnection con, OleDbTransaction ts, string strEnumFields, string strFieldTypes)
        {
            string sEnumBigClsCode = Convert.ToString(data["sEnumBigClsCode"]);
            string sEnumClsCode = Convert.ToString(data["sEnumClsCode"]);
            string strValues = Convert.ToString(data["sEnumValues"]);
            string strSQL = "";
            string[] strValuesArray = strValues.Split('\t');
            string strInsert = "";
            List<OleDbParameter> sqlParList = new List<OleDbParameter>();
            string[] strFieldTypeArray = strFieldTypes.Split('\t');
            // Unlike the schema methods, entry 0 is included here, so the column list names every
            // field.
            string[] strFieldArray = strEnumFields.Split('\t');
            string strSqlField = "";
            for (int i = 0; i < strFieldArray.Length; i++)
            {
                if (strSqlField != "")
                {
                    strSqlField = strSqlField + ",";
                }
                strSqlField = strSqlField + QuoteSqlIdentifier(strFieldArray[i]);
            }
            for (int j = 0; j < strFieldTypeArray.Length; j++)
            {
                if (strInsert != "")
                {
                    strInsert = strInsert + ",";
                }
                // Type entries beginning with 'N' are numeric, and an empty numeric value is
                // written as the literal null with no parameter rather than sent as text. An empty
                // type entry does not start with "N" and is treated as text.
                if (strFieldTypeArray[j].StartsWith("N"))
                {
                    if (strValuesArray[j] == "")
                    {
                        strInsert += "null";
                    }
                    else
                    {
                        strInsert += "?";
                        // Only ? markers get parameters, and these are appended in the same order
                        // as the markers, which keeps OLE DB's positional binding aligned; the @p
                        // names play no part in binding. Types "S…","N1","N2" with values
                        // "a","","5" produce VALUES(?,null,?) bound to "a" and "5".
                        sqlParList.Add(new OleDbParameter("@p" + j, strValuesArray[j]));
                    }
                }
                else
                {
                    // Text values are always parameterized, so an empty text value is stored as an
                    // empty string, not NULL.
                    strInsert = strInsert + "?";
                    sqlParList.Add(new OleDbParameter("@p" + j, strValuesArray[j]));
                }
            }

            if (strInsert != "")
            {
                strSQL = "INSERT INTO " + QuoteSqlIdentifier("EA" + sEnumBigClsCode + "_" + sEnumClsCode) + " (" + strSqlField + ") " + "VALUES(" + strInsert + ")";
                try
                {
                    dbAccess.ExecuteNonQuery(true, OrganizeUnitType.UT_Main, con, ts,
                    CommandType.Text, strSQL, sqlParList.ToArray());
                }
                catch (Exception e)
                {
                    throw e;
                }
            }
        }
        #endregion / 新增对象枚举
        #region 修改报表对象
        /// <summary>
        /// Brings the unit table UA&lt;code&gt; in line with the incoming field list. After reading
        /// the current columns, it walks the incoming fields from index 1 alongside the existing
        /// columns. Leading fields that still match by name and string type are kept. At the first
        /// difference every remaining existing column is dropped, metadata row first and then the
        /// column. After that each remaining incoming field gets a UnitFieldStruct row, and one
        /// ALTER TABLE adds them all.
        /// </summary>
        public void AddUnitClsAppend(Hashtable data, OleDbConnection con, OleDbTransaction ts)
        {
            string sUnitClsCode = Convert.ToString(data["sUnitClsCode"]);
            int nUnitFieldCount = Convert.ToInt32(data["nUnitFieldCount"]);
            string strFields = Convert.ToString(data["sUnitFields"]);
            string strFieldTypes = Convert.ToString(data["sUnitFieldTypes"]);
            string strSQL, strSQL2;

            strSQL = "";
            strSQL2 = "";
            string[] strFieldArray = strFields.Split('\t');
            string[] strFieldTypeArray = strFieldTypes.Split('\t');

            // A field list with no tab has only entry 0, which this method never changes, so it
            // returns before touching the database.
            if (strFieldArray.Length <= 1)
            {
                return;
            }
            // Runs with the same connection and transaction before the table structure is read.
            QueryUnitClsAppendField(sUnitClsCode, con, ts);
            // TOP 1 is used only for its schema: the DataTable's columns describe the table even
            // when it has no rows.
            strSQL = " SELECT Top 1 * FROM " + QuoteSqlIdentifier("UA" + sUnitClsCode); //得到报表对象数据表结构
            DataTable dt;
            try
            {
                dt = dbAccess.ExecuteDataset(true, OrganizeUnitType.UT_Main, con, ts,
                CommandType.Text, strSQL).Tables[0];
            }
            catch (Exception e)
            {
                throw e;
            }
            //修改对象字段增加一条记录

            //处理修改对象字段

            #region 修改字段结构            
            int j1 = 1; //列数
            // bIsDeleted stays true while incoming fields still match existing columns
            // one-for-one, with j1 as the index of the column being matched; the first mismatch
            // runs the drop and clears the flag, so the drop happens at most once.
            bool bIsDeleted = true; //标志字段是否需要删除

            string sFieldTypeString, bIsEnum, sEnumClsCode, sEnumBigClsCode, nFieldType, nFieldNum, strSqlField;
            strSqlField = "";
            for (int i = 1; i < strFieldArray.Length; i++)
            {
                // Same type-code parsing as for enum fields: 'N' is Money with only a field
                // number, and anything else is VARCHAR(100) with four comma parts (number, enum
                // flag, big class code, class code).
                if (strFieldTypeArray[i][0] == 'N')
                {
                    sFieldTypeString = " Money "; nFieldType = "0";
                    string[] strFieldTypeArrayTmp = strFieldTypeArray[i].Substring(1).Split(',');
                    nFieldNum = strFieldTypeArrayTmp[0];
                    bIsEnum = "0";
                    sEnumBigClsCode = "";
                    sEnumClsCode = "";
                }
                else
                {
                    sFieldTypeString = " VARCHAR(100) "; nFieldType = "1";
                    string[] strFieldTypeArrayTmp = strFieldTypeArray[i].Substring(1).Split(',');
                    nFieldNum = strFieldTypeArrayTmp[0];
                    bIsEnum = strFieldTypeArrayTmp[1];
                    sEnumBigClsCode = strFieldTypeArrayTmp[2];
                    sEnumClsCode = strFieldTypeArrayTmp[3];
                }

                if (bIsDeleted)
                {
                    // A field is kept only when a column exists at j1 with the same name, the
                    // incoming type is 'S' and the existing column maps to System.String. An 'N'
                    // field never matches, so a numeric field always starts the drop at its
                    // position. With existing columns sUnitCode, A (text) and B (numeric), and
                    // incoming A as S and B as N, A is kept, then B is dropped and re-added as
                    // Money.
                    if (((j1 <= dt.Columns.Count - 1) && (dt.Columns[j1].ColumnName == strFieldArray[i])) && (strFieldTypeArray[i][0] == 'S' && (dt.Columns[j1].DataType == System.Type.GetType("System.String"))))// 两者一致，不需要删除
                    {
                        j1++;
                        continue;
                    }

                    //某个字段类型有变化则先删除对象表中的原有字段
                    for (int k = j1; k < dt.Columns.Count; k++)
                    {
                        //字段类型改变;则先删除
                        //删除字段定义
                        strSQL2 = "DELETE FROM UnitFieldStruct WHERE sUnitClsCode = ?  AND sFieldName = ?";

                        // Deletes the metadata row of every column from j1 to the end, including
                        // columns whose names appear later in the incoming list, because those are
                        // re-added below.
                        try
                        {
                            dbAccess.ExecuteNonQuery(true, OrganizeUnitType.UT_Main, con, ts,
                            CommandType.Text, strSQL2, new OleDbParameter[] {
                                new OleDbParameter("@sUnitClsCode", sUnitClsCode),
                                new OleDbParameter("@sFieldName", dt.Columns[k].ColumnName) });
                        }
                        catch (Exception e)
                        {
                            throw e;
                        }

                        //删除字段
                        strSQL2 = "ALTER TABLE " + QuoteSqlIdentifier("UA" + sUnitClsCode) + " DROP COLUMN " + QuoteSqlIdentifier(dt.Columns[k].ColumnName);
                        // Drops the column itself after its metadata row; the column names come
                        // from the schema read above, not from the input.
                        try
                        {
                            dbAccess.ExecuteNonQuery(true, OrganizeUnitType.UT_Main, con, ts,
                            CommandType.Text, strSQL2);
                        }
                        catch (Exception e)
                        {
                            throw e;
                        }
                    }
                    // From here on every remaining incoming field, including the one that caused
                    // the mismatch, falls through to be added as a new column.
                    bIsDeleted = false;
                }

                if (strSqlField != "")
                {
                    strSqlField = strSqlField + ",";
                }
                // Same nullable column fragment as for enum fields, joined by commas for the
                // single ALTER TABLE below.
                strSqlField = strSqlField + " " + QuoteSqlIdentifier(strFieldArray[i]) + sFieldTypeString + " null ";

                // Records the field in UnitFieldStruct before its column exists. The parameter
                // array follows the column order, sEnumClsCode before sEnumBigClsCode, because OLE
                // DB binds by position.
                strSQL2 = "INSERT INTO UnitFieldStruct(sUnitClsCode,sFieldName,nFieldType,nFieldNum,bIsEnum,sEnumClsCode,sEnumBigClsCode) VALUES(?,?,?,?,?,?,?)";
                OleDbParameter[] fieldPar = new OleDbParameter[]
                {
                    new OleDbParameter("@sUnitClsCode", sUnitClsCode),
                    new OleDbParameter("@sFieldName", strFieldArray[i]),
                    new OleDbParameter("@nFieldType", nFieldType),
                    new OleDbParameter("@nFieldNum", nFieldNum),
                    new OleDbParameter("@bIsEnum", bIsEnum),
                    new OleDbParameter("@sEnumClsCode", sEnumClsCode),
                    new OleDbParameter("@sEnumBigClsCode", sEnumBigClsCode)
                };
                try
                {
                    dbAccess.ExecuteNonQuery(true, OrganizeUnitType.UT_Main, con, ts,
                    CommandType.Text, strSQL2, fieldPar);
                }
                catch (Exception e)
                {
                    throw e;
                }
            }
            #endregion 修改字段结构


            //处理数据表
            if (strSqlField != "")
            {
                // One ALTER TABLE adds every collected column. If every incoming field matched,
                // strSqlField is empty and this step is skipped, and any existing columns beyond
                // the incoming list are left as they are.
                strSQL = "ALTER TABLE " + QuoteSqlIdentifier("UA" + sUnitClsCode) + " Add " + strSqlField;
                try
                {
                    dbAccess.ExecuteNonQuery(true, OrganizeUnitType.UT_Main, con, ts,
                    CommandType.Text, strSQL);
                }
                catch (Exception e)
                {
                    throw e;
                }
            }
        }

        /// <summary>
        /// Replaces one row of the unit table UA&lt;code&gt;. The values in data["sUnitValues"] are
        /// matched to the columns in data["sUnitFields"] and to the types passed in strFieldTypes,
        /// all tab-separated and read by the same positions.
        /// </summary>
        public void AddUnitAppend(Hashtable data, OleDbConnection con, OleDbTransaction ts, string strFieldTypes)
        {
            string sUnitClsCode = Convert.ToString(data["sUnitClsCode"]);
            string strValues = Convert.ToString(data["sUnitValues"]);
            string[] strValuesArray;
            string strSQL, strInsert, strUnitCode;
            string[] strFieldTypeArray, strFieldArray;
            string scolumnName;
            List<OleDbParameter> sqlParList = new List<OleDbParameter>();

            strSQL = "";
            strValuesArray = strValues.Split('\t');
            strInsert = "";
            strFieldTypeArray = strFieldTypes.Split('\t');
            // Field names come from data here while the types come from the argument, so the
            // caller must keep both lists in the same order.
            strFieldArray = Convert.ToString(data["sUnitFields"]).Split('\t');
            scolumnName = "";
            for (int i = 0; i < strFieldArray.Length; i++)
            {
                if (scolumnName != "")
                {
                    scolumnName += ",";
                }
                scolumnName = scolumnName + QuoteSqlIdentifier(strFieldArray[i]);
            }
            //得到类型信息
            for (int j = 0; j < strFieldTypeArray.Length; j++)
            {
                if (strInsert != "")
                {
                    strInsert = strInsert + ",";
                }
                // Empty numeric values become the literal null with no parameter, and every other
                // value gets a ? and a parameter in the same order. Types S,N,N with values
                // "U01","","3" give VALUES(?,null,?) bound to "U01" and "3".
                if (strFieldTypeArray[j].StartsWith("N"))
                {
                    if (strValuesArray[j] == "")
                    {
                        strInsert += "null";
                    }
                    else
                    {
                        strInsert += "?";
                        sqlParList.Add(new OleDbParameter("@p" + j, strValuesArray[j]));
                    }
                }
                else
                {
                    strInsert += "?";
                    sqlParList.Add(new OleDbParameter("@p" + j, strValuesArray[j]));
                }

            }
            // Value 0 is used as the sUnitCode key for the delete below, so the first listed field
            // must hold the unit code.
            strUnitCode = strValuesArray[0];
            if (strInsert != "")
            {
                //兼容原来的2.0产生的报表对象DB数据，2.0产生的报表数据的PK不是对应报表ID的，
                //因此在新增之前需要先把报表ID相同的记录删除 ,在保存的时候不会重复保存了。
                strSQL = "DELETE FROM " + QuoteSqlIdentifier("UA" + sUnitClsCode) + " WHERE sUnitCode = ?";

                // The delete runs in the same transaction just before the insert; when no row has
                // that code it affects nothing and the insert proceeds as a plain add.
                try
                {
                    dbAccess.ExecuteNonQuery(true, OrganizeUnitType.UT_Main, con, ts,
                    CommandType.Text, strSQL, new OleDbParameter[] { new OleDbParameter("@sUnitCode", strUnitCode) });
                }
                catch (Exception e)
                {
                    throw e;
                }

                // Each type entry contributes exactly one item, null or ?, so the VALUES list has
                // one entry per type; the column list has one per field name.
                strSQL = "INSERT INTO " + QuoteSqlIdentifier("UA" + sUnitClsCode) + "(" + scolumnName + ") " + "VALUES(" + strInsert + ")";
                try
                {
                    dbAccess.ExecuteNonQuery(true, OrganizeUnitType.UT_Main, con, ts,
                    CommandType.Text, strSQL, sqlParList.ToArray());
                }
                catch (Exception e)
                {
                    throw e;
                }
            }
        }
        #endregion / 修改报表对象

        #region 修改目标对象
        /// <summary>
        /// Applies the same column reconciliation as AddUnitClsAppend to TA&lt;code&gt; and
        /// TargetFieldStruct, but leaves entries 0 and 1 untouched, so matching and adding start at
        /// index 2. The metadata insert also differs: an enum field keeps its class codes only when
        /// EnumCls has that class.
        /// </summary>
        public void AddTargetClsAppend(Hashtable data, OleDbConnection con, OleDbTransaction ts)
        {
            string sTargetClsCode = Convert.ToString(data["sTargetClsCode"]);
            int nTargetFieldCount = Convert.ToInt32(data["nTargetFieldCount"]);
            string strFields = Convert.ToString(data["sTargetFields"]);
            string strFieldTypes = Convert.ToString(data["sTargetFieldTypes"]);
            string[] strFieldArray, strFieldTypeArray;
            string strSQL, strSQL2;

            strSQL = "";
            strSQL2 = "";
            strFieldArray = strFields.Split('\t');
            strFieldTypeArray = strFieldTypes.Split('\t');

            // Returns only when there is a single field. With exactly two fields the procedure
            // still runs and the structure is read, but the loop adds nothing and no ALTER TABLE
            // is issued.
            if (strFieldArray.Length <= 1)
            {
                return;
            }
            QueryTargetClsAppendField(sTargetClsCode, con, ts);
            strSQL = " SELECT Top 1 * FROM " + QuoteSqlIdentifier("TA" + sTargetClsCode);

            DataTable dt;
            try
            {
                dt = dbAccess.ExecuteDataset(true, OrganizeUnitType.UT_Main, con, ts,
                CommandType.Text, strSQL).Tables[0];
            }
            catch (Exception e)
            {
                throw e;
            }
            //增加字段
            //修改字段结构
            int j1 = 2; //列数
            bool bIsDeleted = true; //标志字段是否需要删除

            #region / 修改字段结构
            string sFieldTypeString, bIsEnum, sEnumClsCode, sEnumBigClsCode, nFieldType, nFieldNum, strSqlField;
            strSqlField = "";
            for (int i = 2; i < strFieldArray.Length; i++)
            {
                if (strFieldTypeArray[i][0] == 'N')
                {
                    sFieldTypeString = " Money "; nFieldType = "0";
                    string[] strFieldTypeArrayTmp = strFieldTypeArray[i].Substring(1).Split(',');
                    nFieldNum = strFieldTypeArrayTmp[0];
                    bIsEnum = "0";
                    sEnumBigClsCode = "";
                    sEnumClsCode = "";
                }
                else
                {
                    sFieldTypeString = " VARCHAR(100) "; nFieldType = "1";
                    string[] strFieldTypeArrayTmp = strFieldTypeArray[i].Substring(1).Split(',');
                    nFieldNum = strFieldTypeArrayTmp[0];
                    bIsEnum = strFieldTypeArrayTmp[1];
                    sEnumBigClsCode = strFieldTypeArrayTmp[2];
                    sEnumClsCode = strFieldTypeArrayTmp[3];
                }

                if (bIsDeleted)
                {
                    // Same keep rule as for units: name and string type must both match the column
                    // at j1, which starts at 2 to line up with the first field considered.
                    if (((j1 <= dt.Columns.Count - 1) && (dt.Columns[j1].ColumnName == strFieldArray[i])) && (strFieldTypeArray[i][0] == 'S' && (dt.Columns[j1].DataType == System.Type.GetType("System.String"))))// 两者一致，不需要删除
                    {
                        j1++;
                        continue;
                    }

                    //某个字段类型有变化则先删除对象表中的原有字段

                    for (int k = j1; k < dt.Columns.Count; k++)
                    {
                        //字段类型改变;则先删除                       
                        //删除字段
                        strSQL2 = "DELETE FROM TargetFieldStruct WHERE sTargetClsCode = ?  AND sFieldName = ?";

                        try
                        {
                            // Removes the TargetFieldStruct row and then the column, for every
                            // existing column from j1 onward.
                            dbAccess.ExecuteNonQuery(true, OrganizeUnitType.UT_Main, con, ts,
                            CommandType.Text, strSQL2, new OleDbParameter[] {
                                new OleDbParameter("@sTargetClsCode", sTargetClsCode),
                                new OleDbParameter("@sFieldName", dt.Columns[k].ColumnName) });
                        }
                        catch (Exception e)
                        {
                            throw e;
                        }

                        strSQL2 = "ALTER TABLE " + QuoteSqlIdentifier("TA" + sTargetClsCode) + " DROP COLUMN " + QuoteSqlIdentifier(dt.Columns[k].ColumnName);
                        try
                        {
                            dbAccess.ExecuteNonQuery(true, OrganizeUnitType.UT_Main, con, ts,
                            CommandType.Text, strSQL2);
                        }
                        catch (Exception e)
                        {
                            throw e;
                        }

                    }
                    bIsDeleted = false;

                }

                if (strSqlField != "")
                {
                    strSqlField = strSqlField + ",";
                }
                strSqlField = strSqlField + " " + QuoteSqlIdentifier(strFieldArray[i]) + sFieldTypeString + " null ";

                // The VALUES list is finished below in one of three ways, each giving seven
                // values: bIsEnum as a parameter with NULL class codes, a literal 0 with NULL
                // codes, or a literal 1 with both codes as parameters.
                strSQL2 = "INSERT INTO TargetFieldStruct(sTargetClsCode,sFieldName,nFieldType,nFieldNum,bIsEnum,sEnumClsCode,sEnumBigClsCode) VALUES(?,?,?,?";
                List<OleDbParameter> fieldParList = new List<OleDbParameter>();
                fieldParList.Add(new OleDbParameter("@sTargetClsCode", sTargetClsCode));
                fieldParList.Add(new OleDbParameter("@sFieldName", strFieldArray[i]));
                fieldParList.Add(new OleDbParameter("@nFieldType", nFieldType));
                fieldParList.Add(new OleDbParameter("@nFieldNum", nFieldNum));
                // A flag of "0" means a plain field; any other flag value, not only "1", is
                // treated as an enum reference and checked against EnumCls.
                if (bIsEnum == "0")
                {
                    strSQL2 = strSQL2 + ",?,null,null)";
                    fieldParList.Add(new OleDbParameter("@bIsEnum", bIsEnum));
                }
                else
                {
                    // Looks up the referenced enum class on the same connection and transaction.
                    // The codes are placed in quoted literals with single quotes doubled, so O'K
                    // becomes 'O''K'.
                    string strselect = "SELECT TOP 1 * FROM EnumCls WHERE sEnumBigClsCode = '" + sEnumBigClsCode.Replace("'", "''") + "' AND sEnumClsCode ='" + sEnumClsCode.Replace("'", "''") + "'";
                    DataTable ds = dbAccess.ExecuteDataset(true, OrganizeUnitType.UT_Main, con, ts,
                    CommandType.Text, strselect).Tables[0];
                    // An unknown enum class turns the field into a non-enum one: bIsEnum is stored
                    // as 0 and both codes as NULL, while the column stays VARCHAR(100).
                    if (ds.Rows.Count == 0)
                    {
                        strSQL2 = strSQL2 + ",0,null,null)";
                    }
                    else
                    {
                        // Both codes are bound after the four leading parameters, in column order:
                        // sEnumClsCode, then sEnumBigClsCode.
                        strSQL2 = strSQL2 + ",1,?,?)";
                        fieldParList.Add(new OleDbParameter("@sEnumClsCode", sEnumClsCode));
                        fieldParList.Add(new OleDbParameter("@sEnumBigClsCode", sEnumBigClsCode));
                    }
                }
                try
                {
                    dbAccess.ExecuteNonQuery(true, OrganizeUnitType.UT_Main, con, ts,
                    CommandType.Text, strSQL2, fieldParList.ToArray());
                }
                catch (Exception e)
                {
                    throw e;
                }
            }
            #endregion / 修改字段结构
            //处理数据表
            if (strSqlField != "")
            {
                // Adds all collected columns to TA<code> at once; this is skipped when every field
                // from index 2 matched.
                strSQL = "ALTER TABLE " + QuoteSqlIdentifier("TA" + sTargetClsCode) + " Add " + strSqlField;
                try
                {
                    dbAccess.ExecuteNonQuery(true, OrganizeUnitType.UT_Main, con, ts,
                    CommandType.Text, strSQL);
                }
                catch (Exception e)
                {
                    throw e;
                }
            }
        }

        /// <summary>
        /// Replaces one row of the target table TA&lt;code&gt; in the same way AddUnitAppend does
        /// for units, reading data["sTargetFields"] and data["sTargetValues"] in parallel with
        /// strFieldTypes.
        /// </summary>
        public void AddTargetAppend(Hashtable data, OleDbConnection con, OleDbTransaction ts, string strFieldTypes)
        {
            string sTargetClsCode = Convert.ToString(data["sTargetClsCode"]);
            string strValues = Convert.ToString(data["sTargetValues"]);
            string[] strValuesArray;
            string strSQL, strInsert, strUnitCode;
            string[] strFieldTypeArray, strFieldArray;
            string scolumnName;
            List<OleDbParameter> sqlParList = new List<OleDbParameter>();

            strSQL = "";
            strValuesArray = strValues.Split('\t');
            strInsert = "";
            strFieldTypeArray = strFieldTypes.Split('\t');

            strFieldArray = Convert.ToString(data["sTargetFields"]).Split('\t');
            scolumnName = "";
            for (int i = 0; i < strFieldArray.Length; i++)
            {
                if (scolumnName != "")
                {
                    scolumnName += ",";
                }
                scolumnName = scolumnName + QuoteSqlIdentifier(strFieldArray[i]);
            }
            for (int j = 0; j < strFieldTypeArray.Length; j++)
            {
                if (strInsert != "")
                {
                    strInsert = strInsert + ",";
                }
                if (strFieldTypeArray[j].StartsWith("N"))
                {
                    if (strValuesArray[j] == "")
                    {
                        strInsert += "null";
                    }
                    else
                    {
                        strInsert += "?";
                        sqlParList.Add(new OleDbParameter("@p" + j, strValuesArray[j]));
                    }
                }
                else
                {
                    strInsert += "?";
                    sqlParList.Add(new OleDbParameter("@p" + j, strValuesArray[j]));
                }

            }
            // Value 0 is used as the sTargetCode key, so the first listed field must hold the
            // target code.
            strUnitCode = strValuesArray[0];
            if (strInsert != "")
            {
                // Removes any existing row with that code before the insert, so a repeated save
                // replaces the row instead of adding a second one.
                strSQL = "DELETE FROM " + QuoteSqlIdentifier("TA" + sTargetClsCode) + " WHERE sTargetCode = ?";
                try
                {
                    dbAccess.ExecuteNonQuery(true, OrganizeUnitType.UT_Main, con, ts,
                    CommandType.Text, strSQL, new OleDbParameter[] { new OleDbParameter("@sTargetCode", strUnitCode) });
                }
                catch (Exception e)
                {
                    throw e;
                }
                strSQL = "INSERT INTO " + QuoteSqlIdentifier("TA" + sTargetClsCode) + "(" + scolumnName + ") " + "VALUES(" + strInsert + ")";
                try
                {
                    dbAccess.ExecuteNonQuery(true, OrganizeUnitType.UT_Main, con, ts,
                    CommandType.Text, strSQL, sqlParList.ToArray());
                }
                catch (Exception e)
                {
                    throw e;
                }
            }
        }
        #endregion / 修改目标对象

        #region 修改抽样

        /// <summary>
        /// 查询基本抽样清单
        /// </summary>
        /// <param name="sTaskCode">任务编码</param>
        /// <param name="sPeriodID">期次ID</param>
        /// <param name="nSampleLevle">抽样级别</param>
        /// <returns>基本抽样清单</returns>
        public DataSet QueryBaseSampleTableInfo(int sTaskCode, int sPeriodID, int nSampleLevle)
        {
            // Base sampling list: passes true, which the shared query turns into bIsBaseSample=1.
            return this.QuerySampleTableInfo(sTaskCode, true, sPeriodID, nSampleLevle);
        }

        /// <summary>
        ///  查询统计抽样清单
        /// </summary>
        /// <param name="sTaskCode">任务编码</param>
        /// <param name="sPeriodID">期次ID</param>
        /// <param name="nSampleLevle">抽样级别</param>
        /// <returns>统计抽样清单</returns>
        public DataSet QueryStatSampleTableInfo(int sTaskCode, int sPeriodID, int nSampleLevle)
        {
            // Statistical sampling list: passes false, which the shared query turns into
            // bIsBaseSample=0.
            return this.QuerySampleTableInfo(sTaskCode, false, sPeriodID, nSampleLevle);
        }

        /// <summary>
        /// 查询抽样清单
        /// </summary>
        /// <param name="sTaskCode">任务编码</param>
        /// <param name="bIsBaseSample">基本统计抽样标志</param>
        /// <param name="sPeriodID">期次ID</param>
        /// <param name="nSampleLevle">抽样级别</param>
        /// <returns>抽样清单</returns>
        private DataSet QuerySampleTableInfo(int sTaskCode, bool bIsBaseSample, int sPeriodID, int nSampleLevle)
        {
            // Builds the query text directly from the integer arguments, with the flag written as
            // 1 or 0; task 5, base, period 3 and level 1 give "Where A.sTaskCode=5 and
            // A.bIsBaseSample=1 and B.sPeriodID=3 and A.nSampleLevel=1 Order By nSheetOrder". The
            // inner join on sSampleCode leaves out samples with no periodtable row for that
            // period, and repeats a sample once for each matching row.
            StringBuilder strSQL = new StringBuilder();
            strSQL.Append("Select * ");
            strSQL.Append("From SampleTable A inner join periodtable B on A.sSampleCode=B.sSampleCode ");
            strSQL.Append("Where A.sTaskCode=");
            strSQL.Append(sTaskCode);
            strSQL.Append(" and A.bIsBaseSample=");
            if (bIsBaseSample)
            {
                strSQL.Append(1);
            }
            else
            {
                strSQL.Append(0);
            }
            strSQL.Append(" and B.sPeriodID=");
            strSQL.Append(sPeriodID);
            strSQL.Append(" and A.nSampleLevel=");
            strSQL.Append(nSampleLevle);
            strSQL.Append(" Order By nSheetOrder");

            // This call passes no connection or transaction, unlike the modify methods that take
            // them.
            return dbAccess.ExecuteDataset(true, OrganizeUnitType.UT_Main,
                CommandType.Text, strSQL.ToString());
        }

        /// <summary>
        /// 修改抽样信息到数据库中
        /// </summary>
        /// <param name="data">Hashtable</param>
        /// <param name="con">连接</param>
        /// <param name="ts">事务对象</param>
        /// <returns>返回受影响行数</returns>
        public int ModifySampleTable(Hashtable data, OleDbConnection con, OleDbTransaction ts)
        {
            // Updates one sample through spModifySampleTable within the caller's transaction and
            // returns the affected-row count reported by dbAccess; a failure is rethrown rather
            // than returned as -1.
            int ret = -1;

            // Positional OLE DB parameters, so the order must follow the procedure's parameter
            // list. sTaskCode is sent as text here, although the query methods take it as an int.
            OleDbParameter[] sqlPar = new OleDbParameter[]
			{
				new OleDbParameter("@sSampleCode",OleDbType.VarChar,50),
				new OleDbParameter("@sTaskCode",OleDbType.VarChar,50),                  
                new OleDbParameter("@sSampleName",OleDbType.VarChar,60),
                new OleDbParameter("@nSampleLevel",OleDbType.SmallInt),
                new OleDbParameter("@bIsChange",OleDbType.Integer),
                new OleDbParameter("@bIsBaseSample",OleDbType.Integer),
                new OleDbParameter("@bIsStop",OleDbType.Integer),
                new OleDbParameter("@bIsSuper",OleDbType.Integer)
			};

            sqlPar[0].Value = Convert.ToString(data["sSampleCode"]);
            sqlPar[1].Value = Convert.ToString(data["sTaskCode"]);
            sqlPar[2].Value = Convert.ToString(data["sSampleName"]);
            // Missing keys convert to 0, so absent flags are sent as 0; non-numeric text throws
            // FormatException before the procedure runs.
            sqlPar[3].Value = Convert.ToInt32(data["nSampleLevel"]);
            sqlPar[4].Value = Convert.ToInt32(data["bIsChange"]);
            sqlPar[5].Value = Convert.ToInt32(data["bIsBaseSample"]);
            sqlPar[6].Value = Convert.ToInt32(data["bIsStop"]);
            sqlPar[7].Value = Convert.ToInt32(data["bIsSuper"]); 
            try
            {
                ret = dbAccess.ExecuteNonQuery(true, OrganizeUnitType.UT_Main, con, ts,
								   CommandType.StoredProcedure, "spModifySampleTable", sqlPar);
            }
            catch (Exception e)
            {
                throw e;
            }
            return ret;

        }

        /// <summary>
        /// 修改抽样信息到数据库中(兼容老版,由于设计上的失误,在目标编码枚举修改的时候,走的接口有区分)
        /// </summary>
        /// <param name="data">Hashtable</param>
        /// <returns>返回受影响行数</returns>
        public int ModifySampleTable(Hashtable data)
        {
            // Same update with identical parameters as the overload above, but without a
            // connection or transaction supplied by the caller.
            int ret = -1;

            OleDbParameter[] sqlPar = new OleDbParameter[]
			{
				new OleDbParameter("@sSampleCode",OleDbType.VarChar,50),
				new OleDbParameter("@sTaskCode",OleDbType.VarChar,50),                  
                new OleDbParameter("@sSampleName",OleDbType.VarChar,60),
                new OleDbParameter("@nSampleLevel",OleDbType.SmallInt),
                new OleDbParameter("@bIsChange",OleDbType.Integer),
                new OleDbParameter("@bIsBaseSample",OleDbType.Integer),
                new OleDbParameter("@bIsStop",OleDbType.Integer),
                new OleDbParameter("@bIsSuper",OleDbType.Integer)
			};

            sqlPar[0].Value = Convert.ToString(data["sSampleCode"]);
            sqlPar[1].Value = Convert.ToString(data["sTaskCode"]);
            sqlPar[2].Value = Convert.ToString(data["sSampleName"]);
            sqlPar[3].Value = Convert.ToInt32(data["nSampleLevel"]);
            sqlPar[4].Value = Convert.ToInt32(data["bIsChange"]);
            sqlPar[5].Value = Convert.ToInt32(data["bIsBaseSample"]);
            sqlPar[6].Value = Convert.ToInt32(data["bIsStop"]);
            sqlPar[7].Value = Convert.ToInt32(data["bIsSuper"]); 
            try
            {
                // Uses the dbAccess overload that takes no connection or transaction.
                ret = dbAccess.ExecuteNonQuery(true, OrganizeUnitType.UT_Main,
								   CommandType.StoredProcedure, "spModifySampleTable", sqlPar);
            }
            catch (Exception e)
            {
                throw e;
            }
            return ret;

        }
        #endregion / 修改抽样
    }
}

/*
 * Manages indicator classes (TargetCls), the indicator tree of each class and year (Target rows
 * linked by sParentCode) and each class's extra-field table TA plus the class code. It works by
 * building SQL text and running it through DBAccess, or through OleDb transactions on the default
 * connection. Edit, delete and paste walk WinForms TreeNode trees whose Tag holds an indicator
 * code, with -1 standing for the root above level 0. Export writes a Jet .mdb copied from a
 * template, or an AxF1Book worksheet; import reads them back, and the operationType field decides
 * what happens to codes that already exist. Public methods report outcomes as small integer codes.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Text;
using Common.Business;
using Common.DatabaseAccess;
using Common.Utility;
using System.Windows.Forms;
using System.IO;

using System.Collections;



namespace FenroRix.NetReport.Task
{
    /// <summary>
    /// 指标操作控制类
    /// </summary>
    public class TargetCtrl
    {
        /// <summary>
        /// 导入时遇到相同编码指标的处理方式
        /// </summary>
        public short OperationType
        {
            // Write-only setter for operationType, which the import routines read whenever an
            // imported code already exists in the class. Value 0 overwrites the existing row and 1
            // leaves it untouched. Any other value opens a QueryOpeartion dialog for that code,
            // and the row is overwritten unless operationType is 1 or 3 once the dialog closes.
            // ImportFromMdb resets the field to -1 at its start, so a value set here only affects
            // the text and sheet imports.
            set
            {
                operationType = value;
            }
        }

        #region 对指标---指标类的操作
        /// <summary>
        /// 得到指标类
        /// </summary>
        /// <returns></returns>
        public DataSet GetTargetClsForOperator()
        {
            string strSql;
            // Operator ID 0 is handled as unrestricted and sees every class. Any other operator
            // only sees the classes referenced by the tasks that the GetValidTask procedure
            // returns for that operator ID.
            int operatorID = GlobalVariable.nOperatorID;

            DBAccess accObj = new DBAccess();
            if(operatorID==0)
            {
                strSql ="select sTargetClsCode,sTargetClsName from TargetCls";
            }
            else
            {
                // Only the first result table of the procedure is read, and only its sTaskCode
                // column is used, to build the IN list for the class query below.
                DataSet ds = accObj.ExecuteDataset(true,OrganizeUnitType.LocalDataBase,CommandType.Text,"Exec GetValidTask " + operatorID );
			
                string taskCodeString="";
                foreach(DataRow row in ds.Tables[0].Rows) 
                {
                    // Each task code is appended as ,'code', so two tasks T1 and T2 produce
                    // ,'T1','T2' before the leading comma is removed below.
                    taskCodeString +=",'"+ row["sTaskCode"].ToString()+"'";
                }
                if(taskCodeString!="")
                {
                    // Substring(1, Length-1) drops exactly the first character, the leading comma,
                    // turning ,'T1','T2' into 'T1','T2'.
                    taskCodeString=taskCodeString.Substring(1,taskCodeString.Length-1);
                }
                else
                {
                    // With no valid tasks the list becomes two quotes, so the generated IN clause
                    // always contains at least one value and the statement stays well formed.
                    taskCodeString="''";
                }
                // The subquery maps the allowed tasks to their distinct class codes, so a class
                // shared by several tasks is listed once.
                strSql = "select sTargetClsCode,sTargetClsName from TargetCls where sTargetClsCode in("+
                    "select distinct sTargetClsCode from task where sTaskCode in(" + taskCodeString +"))";
            }
            DataSet dataset = accObj.ExecuteDataset(true,OrganizeUnitType.LocalDataBase,CommandType.Text,strSql);
            return dataset;
        }

        /// <summary>
        /// 得到指定指标类的年份
        /// </summary>
        /// <param name="sTargetClsCode"></param>
        /// <returns></returns>
        public DataSet GetTargetYear(string sTargetClsCode)
        {
            DBAccess accObj = new DBAccess();
            // Left(sTargetYear,4) is returned as sTargetYear for display, while the full stored
            // value is returned as column s and used for ordering. DISTINCT applies to the whole
            // selected row, so two stored values sharing the first four characters, such as 2020A
            // and 2020B, give two rows that both show 2020.
            string strSql = "SELECT DISTINCT Left(sTargetYear,4) as sTargetYear,sTargetYear as s,sTargetClsCode From Target Where sTargetClsCode='"+sTargetClsCode+"' Order by s";
            DataSet dataset = accObj.ExecuteDataset(true,OrganizeUnitType.LocalDataBase,CommandType.Text,strSql);
            return dataset;
        }

        /// <summary>
        /// 功能说明: 增加指标类
        /// Arguments:  data(Hashtable):从客户端传递指标类数据到这
        /// </summary>
        /// <returns></returns>
        public int AddTargetCls(Hashtable data)
        {
            // Returns 1 when the class code already exists, 2 when the class name already exists,
            // otherwise 0 after calling the AddTargetCls procedure. The code check runs first, so
            // a request clashing on both code and name reports 1. nResult is never changed, so
            // success always returns 0 without inspecting what the procedure did.
            int nResult=0;

            DBAccess accObj = new DBAccess();
            // The values are read with ToString, so a missing hashtable key throws
            // NullReferenceException to the caller instead of producing a result code.
            string sTargetClsCode=data["sTargetClsCode"].ToString();
            string sTargetClsName=data["sTargetClsName"].ToString();
            string sEnumBigClsCode=data["sEnumBigClsCode"].ToString();

           
            
            //判断指标类是否存在
            int num=Convert.ToInt32(accObj.ExecuteScalar(true,OrganizeUnitType.LocalDataBase,CommandType.Text,"select count(*) from TargetCls where sTargetClsCode='" + sTargetClsCode.Replace("'", "''") +"'", new OleDbParameter[]{}));

            if(num!=0)
            {
                return 1;
            }

            // Class names must be unique across all classes; the name check is not limited to any
            // parent or group.
            num=Convert.ToInt32(accObj.ExecuteScalar(true,OrganizeUnitType.LocalDataBase,CommandType.Text,"select count(*) from TargetCls where sTargetClsName='" + sTargetClsName.Replace("'", "''") +"'", new OleDbParameter[]{}));
            if(num!=0)
            {
                return 2;
            }


            // OleDb binds stored-procedure parameters by position rather than by name, so the
            // order of this array must match the parameter list of the AddTargetCls procedure.
            OleDbParameter[] parameter = new OleDbParameter[3]
				                       
                                            {
                                                new OleDbParameter("@sTargetClsCode",OleDbType.VarChar,50),
                                                new OleDbParameter("@sTargetClsName",OleDbType.VarChar,100),
                                                new OleDbParameter("@sEnumBigClsCode",OleDbType.VarChar,50)
				                       
                                            };
            parameter[0].Value = sTargetClsCode;
            parameter[1].Value = sTargetClsName;
            parameter[2].Value = sEnumBigClsCode;

            // The procedure's return value and affected-row count are not read.
            accObj.ExecuteNonQuery(true, OrganizeUnitType.LocalDataBase, CommandType.StoredProcedure, "AddTargetCls", parameter);
            
                       
            return nResult;
        }


        /// <summary>
        /// 功能说明: 编辑指标类之前判断
        /// 
        /// Arguments:  data(Hashtable)
        /// </summary>
        /// <returns></returns>
        public int CanTargetClsBeEdit(Hashtable data)
        {
            // Returns 10 when the class row has bIsSuper equal to 1, 11 when HasData finds
            // enumerated indicators or enumerated field definitions for the class, otherwise 0.
            // The bIsSuper check comes first, so a super class with enumerated data reports 10.
            string sTargetClsCode = Convert.ToString(data["sTargetClsCode"]);
			DBAccess accObj = new DBAccess();
			// Convert.ToInt32 maps a null scalar to 0, so a class code with no row is reported as
			// editable rather than failing.
			int count1=Convert.ToInt32(accObj.ExecuteScalar(true,OrganizeUnitType.LocalDataBase,CommandType.Text,"Select bIsSuper from TargetCls where sTargetClsCode='"+sTargetClsCode+"'"));

			if(count1==1)
				return 10;

            // HasData is only consulted after the bIsSuper test has passed.
            bool bHasData=HasData(sTargetClsCode);
            if(bHasData)
                return 11;

            return 0;
        }

        #region 判断指标类是否有用到
        /// <summary>
        /// Returns true when the class has any Target row with bIsEnum=1; only when that count is
        /// zero does it query TargetFieldStruct for enumerated field definitions of the class. The
        /// second query therefore runs only when the first finds nothing.
        /// </summary>
        private bool HasData(string sTargetClsCode)
        {
            DBAccess accObj = new DBAccess();
            string strSql ="select count(*) from Target where sTargetClsCode='" + sTargetClsCode + "' and  bIsEnum=1";
            int count = Convert.ToInt32(accObj.ExecuteScalar(true,OrganizeUnitType.LocalDataBase,CommandType.Text,strSql,new OleDbParameter[]{}));
            if(count==0)
            {
                strSql="select count(*) from TargetFieldStruct where sTargetClsCode='" + sTargetClsCode + "' and  bIsEnum=1";
                count = Convert.ToInt32(accObj.ExecuteScalar(true,OrganizeUnitType.LocalDataBase,CommandType.Text,strSql,new OleDbParameter[]{}));
                if(count==0)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Looks up TargetStatus in the center database for the class, year and task, and returns
        /// the nTargetStatus of the first matching row, or 2 when no row matches. AddTargetYear
        /// inserts a new status row only when this returns 2.
        /// </summary>
        private int TYearExist(string sTargetClsCode,string sTargetYear,string sTaskCode)
        {
            string strSql="SELECT * FROM TargetStatus WHERE sTargetClsCode='"+sTargetClsCode+"' and sTargetYear='"+sTargetYear+"' and sTaskCode='"+sTaskCode+"'";
            DBAccess accObj = new DBAccess();
            DataSet ds=accObj.ExecuteDataset(true,OrganizeUnitType.CenterDataBase,CommandType.Text,strSql);
            int nRows=ds.Tables[0].Rows.Count;
            if(nRows!=0)
            {// 该指标类下面已经存在年份   
                // Only the first row is used when several match; the value is parsed from its text
                // form with Convert.ToInt16.
                int nTargetStatus=Convert.ToInt16(ds.Tables[0].Rows[0]["nTargetStatus"].ToString());
                return nTargetStatus;		
            }
            else
            {
                return 2;
            }
        }
        #endregion

        #region 修改指标年份
        /// <summary>
        /// 1.只修改指标表
        /// 2.只修改targetstatus表
        /// 3.修改2个表
        /// 4.什么也不处理
        /// </summary>
        /// <param name="sTargetClsCode"></param>
        /// <param name="sTargetYear"></param>
        /// <param name="strOldTargetYear"></param>
        /// <returns></returns>
        private int TYearChanged(string sTargetClsCode,string sTargetYear,string strOldTargetYear)
        {
            // Compares TargetStatus rows for the old and new year and the level-0 Target rows of
            // the old year, all in the center database. Returns 0 when the row found for the old
            // year already carries the new year, 1 when the old year has a status row, the new
            // year has none and exactly one level-0 indicator exists, 2 when several level-0
            // indicators exist in that case or when neither year has a status row, and 3 when both
            // years have status rows. All other combinations return 4.
            string strSql1="SELECT * FROM TargetStatus WHERE sTargetClsCode='"+sTargetClsCode+"' AND sTargetYear='"+sTargetYear+"'";
            string strSql2="SELECT * FROM TargetStatus WHERE sTargetClsCode='"+sTargetClsCode+"' AND sTargetYear='"+strOldTargetYear+"'";
            string strSql3="SELECT * FROM Target WHERE sTargetClsCode='"+sTargetClsCode+"' AND sTargetYear='"+strOldTargetYear+"' AND  nLevel=0";
            DBAccess accObj = new DBAccess();

            // ds1 is filled from strSql2, the old-year query, and ds2 from strSql1, the new-year
            // query, so nRows1 counts old-year rows and nRows2 counts new-year rows.
            DataSet ds1=accObj.ExecuteDataset(true,OrganizeUnitType.CenterDataBase,CommandType.Text,strSql2);
            int nRows1=ds1.Tables[0].Rows.Count;

            DataSet ds2=accObj.ExecuteDataset(true,OrganizeUnitType.CenterDataBase,CommandType.Text,strSql1);
            int nRows2=ds2.Tables[0].Rows.Count;

            DataSet ds3=accObj.ExecuteDataset(true,OrganizeUnitType.CenterDataBase,CommandType.Text,strSql3);
            int nRows3=ds3.Tables[0].Rows.Count;

            int nReturn=4;
            if(nRows1!=0)
            {
                string strOldTargetYear2=ds1.Tables[0].Rows[0]["sTargetYear"].ToString();
                // The stored year of the old-year row is compared with the requested year; equal
                // strings, such as both 2021, mean the year is unchanged and 0 is returned.
                if ( strOldTargetYear2 == sTargetYear )
                {
                    nReturn=0;
                }
                else if(nRows2==0)
                {
                    // With no level-0 indicator under the old year, nRows3 is 0 and nReturn stays
                    // at its initial value 4.
                    if(nRows3==1)
                    {
                        nReturn=1;
                    }
                    else if(nRows3>1)
                    {
                        nReturn=2;
                    }
                }
                else
                {
                    nReturn=3;
                }
            }
            else if(nRows2==0)
            {
                // Reached when neither the old nor the new year has a TargetStatus row for the
                // class.
                nReturn=2;
            }
            return nReturn;
            
        }
        #endregion
        /// <summary>
        /// 功能说明: 编辑指标类
        /// 
        /// Arguments:  data(Hashtable)
        /// </summary>
        /// <returns></returns>
        public int EditTargetCls(Hashtable data)
        {
            // Returns 2 when another class already uses the new name, 0 on success and 8 on
            // failure. If the enum big-class code is unchanged only the name is updated; otherwise
            // tasks, enumerated indicators and the class row are updated together in one
            // transaction.
            int nResult=0;
            string sTargetClsCode = Convert.ToString(data["sTargetClsCode"]);
            // Quotes in the name are doubled once here, so the same value can be embedded in both
            // the duplicate check and the update statements below.
            string sTargetClsName=data["sTargetClsName"].ToString().Replace("'", "''");
            string sEnumBigClsCode=data["sEnumBigClsCode"].ToString();
            string oldEnumBigClsCode=data["oldEnumBigClsCode"].ToString();

            DBAccess accObj = new DBAccess();

            // The sTargetClsCode<> condition excludes the class being edited, so keeping its
            // current name does not count as a clash.
            int num=Convert.ToInt32(accObj.ExecuteScalar(true,OrganizeUnitType.LocalDataBase,CommandType.Text,"Select count(*) from TargetCls where sTargetClsName='" + sTargetClsName + "' and sTargetClsCode<>'" + sTargetClsCode + "'"));

            if(num!=0)
            {
                return 2;
            }


            if(oldEnumBigClsCode==sEnumBigClsCode)
            {
                string strSql="Update TargetCls set sTargetClsName='"+ sTargetClsName +"' where sTargetClsCode='"+sTargetClsCode+"'";
                // Exactly one affected row is treated as success; an unknown class code affects 0
                // rows and returns 8.
                int result=accObj.ExecuteNonQuery(true,OrganizeUnitType.LocalDataBase,CommandType.Text,strSql);



                if(result==1)
                {
                    return 0;
                }
                else
                {
                    return 8;
                }
            }
            else
            {
				// A dedicated connection and transaction are opened so the three updates below
				// either all take effect or none does.
				OleDbConnection conn = new OleDbConnection(ConfigManager.GetDefaultConnectonString());
				conn.Open();
				OleDbCommand cmd = new OleDbCommand();
				OleDbTransaction transaction = conn.BeginTransaction(IsolationLevel.ReadCommitted);

				cmd.Connection = conn;
				cmd.Transaction = transaction;

				try
				{
                    // All tasks of the class take the new enum big-class code.
                    cmd.CommandText="Update Task Set sEnumBigClsCode='" + sEnumBigClsCode + "' where sTargetClsCode='"+sTargetClsCode+"'";
                    cmd.ExecuteNonQuery();

                    // Enumerated indicators of the class lose their enum flag and both enum codes,
                    // because their enum classes belonged to the previous big class; they become
                    // plain indicators.
                    string strSql="Update Target Set bIsEnum=0,sEnumBigClsCode=null,sEnumClsCode=null where sTargetClsCode='"+sTargetClsCode+"' and bIsEnum=1";
                    cmd.CommandText=strSql;
                    cmd.ExecuteNonQuery();


                    // The class row is renamed and given the new big-class code in the same
                    // transaction.
                    strSql="Update TargetCls set sTargetClsName='"+ sTargetClsName +"',sEnumBigClsCode='"+sEnumBigClsCode+"'";
                    strSql+="  where sTargetClsCode='"+sTargetClsCode+"'";
                    cmd.CommandText=strSql;
                    cmd.ExecuteNonQuery();
					
					transaction.Commit();
				}
				catch(Exception e)
				{
					// Any failing statement rolls back all three updates.
					transaction.Rollback();

                    // The exception message is logged and not rethrown; the caller only receives
                    // 8.
                    Common.Utility.Tracing.Log(this,e.Message);
                    nResult=8;
				}
				finally
				{
					// The connection is closed in finally, on both the commit and rollback paths.
					conn.Close();
				}
                

            }
            return nResult;
        }

        /// <summary>
        /// 功能说明: 删除指标类
        /// 
        /// Arguments:  data(Hashtable)
        /// </summary>
        /// <returns></returns>
        public int DeleteTargetCls(Hashtable data)
        {
            // Returns 3 while any task still references the class; otherwise runs the DelTargetCls
            // procedure and returns 0 without reading its outcome.
            string sTargetClsCode = Convert.ToString(data["sTargetClsCode"]);
            DBAccess accObj = new DBAccess();

            int count=Convert.ToInt32(accObj.ExecuteScalar(true,OrganizeUnitType.LocalDataBase,CommandType.Text,"Select count(*) from task where sTargetClsCode='"+sTargetClsCode+"'"));
            if(count!=0)
            {
                return 3;
            }

			
            // The single positional parameter carries the class code to the DelTargetCls
            // procedure.
            OleDbParameter[] parameter = new OleDbParameter[1]
				                       
                                            {
					                   
                                                new OleDbParameter("@sTargetClsCode",OleDbType.VarChar,50)
				                        
                                            };
            parameter[0].Value = sTargetClsCode;

			
            accObj.ExecuteNonQuery(true,OrganizeUnitType.LocalDataBase,CommandType.StoredProcedure,"DelTargetCls",parameter);

            return 0;
        }

        /// <summary>
        /// 功能说明:导出指标类文件
        /// 
        /// Arguments:  data(Hashtable)
        /// </summary>
        /// <returns></returns>
        public int ExportTargetData(Hashtable data)
        {
			
            // Picks the export format from the last three characters of the file name, compared
            // case-sensitively: mdb goes to ExportToMdb, txt to ExportToTxt with quote prefixes on
            // text cells, and anything else, such as xls, to the same worksheet writer without
            // prefixes. A file name shorter than three characters makes Substring throw
            // ArgumentOutOfRangeException.
            int result;
            string fileName = data["fileName"].ToString();
            string ext = fileName.Substring(fileName.Length - 3, 3);
            if (ext == "mdb")
            {
                result = ExportToMdb(data);
            }
            else if(ext == "txt")
            {
                result=ExportToTxt(data,true);
            }
            else
            {//xls格式
                result=ExportToTxt(data,false);
            }
            return result;
        }

        /// <summary>
        /// Runs the given SQL text against the local database and returns the resulting DataSet;
        /// the caller supplies the complete statement.
        /// </summary>
        public static DataSet ExecDataSet(string strSQL)
        { 
            DBAccess Con=new DBAccess();
            DataSet dt=Con.ExecuteDataset(true,OrganizeUnitType.LocalDataBase,CommandType.Text,strSQL);
            
            return dt;
        }

        /// <summary>
        /// Creates the extra-field table for a class, named TA followed by the class code, so class
        /// 01 gets TA01, the same name AddTarget, EditTarget, DelTarget and PasteTarget build. Only
        /// the sTargetCode primary-key column is created by this statement.
        /// </summary>
        public static void CreateTable(string sTargetClsCode)
        {
            DBAccess Cons=new DBAccess();
            string engName = "TA" + sTargetClsCode;
            string execSQL = "create table [dbo].[" +engName+ "](sTargetCode varchar(50) primary key)";
            Cons.ExecuteNonQuery(true,OrganizeUnitType.LocalDataBase,CommandType.Text,execSQL);
        }

        /// <summary>
        /// Converts the first column of the first row to int; Convert.ToInt32 returns 0 for a null
        /// scalar and throws on text that is not a number.
        /// </summary>
        public static int ExecScalar(string strSQL)
        {
            
            DBAccess Cons=new DBAccess();

            int allRow = Convert.ToInt32(Cons.ExecuteScalar(true,OrganizeUnitType.LocalDataBase,CommandType.Text,strSQL));
            return allRow;
        }
        /// <summary>
        /// Returns the scalar as text by calling ToString on it, so a null scalar throws
        /// NullReferenceException while a DBNull value becomes the empty string.
        /// </summary>
        public static string ExecScalar_Str(string strSQL)
        {
            
            DBAccess Cons=new DBAccess();

            string allRow = Cons.ExecuteScalar(true,OrganizeUnitType.LocalDataBase,CommandType.Text,strSQL).ToString();
            return allRow;
        }

        /// <summary>
        /// Behaves exactly like ExecScalar_Str: runs strSel on the local database and returns the
        /// scalar's text.
        /// </summary>
        public static string GetTargetCode(string strSel)
        {

            DBAccess Cons=new DBAccess();

            string allRow = Cons.ExecuteScalar(true,OrganizeUnitType.LocalDataBase,CommandType.Text,strSel).ToString();
            return allRow;
        }

        /// <summary>
        /// 增加附加信息项
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public int AddAppendInfo(System.Collections.Hashtable data)
        {
            // Adds an extra-information field definition for a class through the
            // AddTargetAppendInfo procedure. Returns 0 on success and 9 on any exception,
            // including a missing hashtable key or a procedure error.
            try
            {
                string sTargetClsCode = Convert.ToString(data["sTargetClsCode"]);
                string sFieldName = data["sFieldName"].ToString();
                string sFieldType = data["sFieldType"].ToString();
                bool bIsEnum=Convert.ToBoolean(data["bIsEnum"]);
                short nFieldType;
                // Only the exact label 数值类型 makes a numeric field, nFieldType 0; any other label,
                // including an empty one, makes a text field, nFieldType 1.
                if(sFieldType=="数值类型")
                    nFieldType=0;
                else
                    nFieldType=1;

                string sTempType;
                string sEnumBigClsCode,sEnumClsCode;
                short bIsEnum1;

                // For a non-enumerated field both enum codes are sent as empty strings and the
                // flag as 0; the enum keys in data are not read.
                if(bIsEnum)
                {
                    sEnumClsCode=Convert.ToString(data["sEnumClsCode"]);
                    sEnumBigClsCode=Convert.ToString(data["sEnumBigClsCode"]);
                    bIsEnum1=1;

                }
                else
                {
                    sEnumBigClsCode="";
                    sEnumClsCode="";
                    bIsEnum1=0;
                }
                
                // The procedure's sFieldType parameter receives a SQL column type derived from
                // nFieldType, Money for numeric and varchar(500) for text, not the label chosen by
                // the user.
                if(nFieldType==0)//数值类型
                    sTempType="Money";
                else
                    sTempType="varchar(500)";

                DBAccess accObj = new DBAccess();
                // Positional parameters; the seven values below are assigned in the same order as
                // declared.
                OleDbParameter[] parameter = new OleDbParameter[7]
				                       
                                                {
                                                    new OleDbParameter("@sTargetClsCode",OleDbType.VarChar,50),
                                                    new OleDbParameter("@sFieldName",OleDbType.VarChar,40),
                                                    new OleDbParameter("@sFieldType",OleDbType.VarChar,20),
                                                    new OleDbParameter("@nFieldType",OleDbType.SmallInt,2),
                                                    new OleDbParameter("@nIsEnum",OleDbType.TinyInt,1),
                                                    new OleDbParameter("@sEnumBigClsCode",OleDbType.VarChar,50),
                                                    new OleDbParameter("@sEnumClsCode",OleDbType.VarChar,50)
				                        
                                                };
                parameter[0].Value = sTargetClsCode;
                parameter[1].Value = sFieldName;
                parameter[2].Value = sTempType;
                parameter[3].Value = nFieldType;
                parameter[4].Value = bIsEnum1;
                parameter[5].Value = sEnumBigClsCode;
                parameter[6].Value = sEnumClsCode;

			
                accObj.ExecuteNonQuery(true,OrganizeUnitType.LocalDataBase,CommandType.StoredProcedure,"AddTargetAppendInfo",parameter);

                return 0;
            }
            catch(Exception)
            {
                return 9;
            }
        }

        /// <summary>
        ///编辑附加信息项 
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public int EditAppendInfo(System.Collections.Hashtable data)
        {
            try
            {
                // Same rules as AddAppendInfo, with the previous field name sent as the second
                // positional parameter to EditTargetAppendInfo. Returns 0 on success and 9 on any
                // exception.
                string sTargetClsCode = Convert.ToString(data["sTargetClsCode"]);
                string sOldFieldName = data["sOldFieldName"].ToString();
                string sFieldName = data["sFieldName"].ToString();
                string sFieldType = data["sFieldType"].ToString();
                bool bIsEnum=Convert.ToBoolean(data["bIsEnum"]);
                short nFieldType;
                if(sFieldType=="数值类型")
                    nFieldType=0;
                else
                    nFieldType=1;
                


                string sTempType;

                string sEnumBigClsCode,sEnumClsCode;
                short bIsEnum1;
                // Enum codes are read from data only when bIsEnum is true; otherwise empty strings
                // and flag 0 are sent.
                if(bIsEnum)
                {
                    sEnumBigClsCode=Convert.ToString(data["sEnumBigClsCode"]);
                    sEnumClsCode=Convert.ToString(data["sEnumClsCode"]);
                    
                    bIsEnum1=1;

                }
                else
                {
                    sEnumClsCode="";
                    sEnumBigClsCode="";
                    bIsEnum1=0;
                }
                
                // The same mapping as AddAppendInfo: numeric fields become Money, text fields
                // varchar(500).
                if(nFieldType==0)//数值类型
                    sTempType="Money";
                else
                    sTempType="varchar(500)";

                DBAccess accObj = new DBAccess();
                // The eight positional parameters must follow the parameter order of
                // EditTargetAppendInfo; values are assigned below in the same order.
                OleDbParameter[] parameter = new OleDbParameter[8]
				                       
                                                {
                                                    new OleDbParameter("@sTargetClsCode",OleDbType.VarChar,50),
                                                    new OleDbParameter("@sOldFieldName",OleDbType.VarChar,40),
                                                    new OleDbParameter("@sFieldName",OleDbType.VarChar,40),
                                                    new OleDbParameter("@sFieldType",OleDbType.VarChar,20),
                                                    new OleDbParameter("@nFieldType",OleDbType.SmallInt,2),
                                                    new OleDbParameter("@nIsEnum",OleDbType.TinyInt,1),
                                                    new OleDbParameter("@sEnumBigClsCode",OleDbType.VarChar,50),
                                                    new OleDbParameter("@sEnumClsCode",OleDbType.VarChar,10)
				                        
                                                };
                parameter[0].Value = sTargetClsCode;
                parameter[1].Value = sOldFieldName;
                parameter[2].Value = sFieldName;
                parameter[3].Value = sTempType;
                parameter[4].Value = nFieldType;
                parameter[5].Value = bIsEnum1;
                parameter[6].Value = sEnumBigClsCode;
                parameter[7].Value = sEnumClsCode;

			
                accObj.ExecuteNonQuery(true,OrganizeUnitType.LocalDataBase,CommandType.StoredProcedure,"EditTargetAppendInfo",parameter);

                return 0;
            }
            catch(Exception)
            {
                return 9;
            }
        }
					

        /// <summary>
        /// 删除附加信息项 
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public int DeleteAppendInfo(System.Collections.Hashtable data)
        {
            try
            {
                // Removes a field definition via the DelTargetAppendInfo procedure. Returns 0 on
                // success and 4 on any exception, a different failure code from the add and edit
                // methods.
                string sTargetClsCode = Convert.ToString(data["sTargetClsCode"]);
                string sFieldName = data["sFieldName"].ToString();
                

                OleDbParameter[] parameter = new OleDbParameter[2]
				                       
                                                {
                                                    new OleDbParameter("@sTargetClsCode",OleDbType.VarChar,50),
                                                    new OleDbParameter("@sFieldName",OleDbType.VarChar,40)
				                        
                                                };
                parameter[0].Value = sTargetClsCode;
                parameter[1].Value = sFieldName;

                DBAccess accObj = new DBAccess();
                accObj.ExecuteNonQuery(true,OrganizeUnitType.LocalDataBase,CommandType.StoredProcedure,"DelTargetAppendInfo",parameter);

                return 0;
            }
            catch(Exception)
            {
                return 4;
            }
        }
        #endregion
		
        #region 对指标的操作
        /// <summary>
        /// 功能说明: 编辑指标之前判断
        /// 是否可以编辑
        /// Arguments:  data(Hashtable)
        /// </summary>
        /// <returns></returns>
        public int CanTargetBeEdit(Hashtable data)
        {
            DBAccess accObj = new DBAccess();
            // Returns 10 when the indicator row is marked bIsSuper=1; otherwise 14 when the class
            // and year have nTargetStatus 1 in TargetStatus; otherwise 0. Both queries run before
            // the checks, and the bIsSuper result takes precedence.
            string sTargetCode = Convert.ToString(data["sTargetCode"]);
            string sTargetClsCode=data["sTargetClsCode"].ToString();
            string sTargetYear=data["sTargetYear"].ToString();

            // The status query does not filter by task, so when several tasks share the class and
            // year only the first returned row's status counts. Convert.ToInt16 maps a null
            // scalar, such as no status row, to 0, which allows editing.
            int nStatus=Convert.ToInt16(accObj.ExecuteScalar(true,OrganizeUnitType.LocalDataBase,CommandType.Text,"Select nTargetStatus from TargetStatus Where sTargetYear='"+sTargetYear+"' And sTargetClsCode='"+sTargetClsCode+"'"));
            // Convert.ToInt32 maps a null scalar, such as an unknown indicator code, to 0, so it
            // is not treated as a super indicator.
            int count1=Convert.ToInt32(accObj.ExecuteScalar(true,OrganizeUnitType.LocalDataBase,CommandType.Text,"Select bIsSuper from Target where sTargetCode='"+sTargetCode+"' and sTargetClsCode='"+sTargetClsCode+"'"));

            if(count1==1)
                return 10;
            else if(nStatus==1)
                return 14;

            return 0;

        }
        /// <summary>
        /// 增加指标年份
        /// </summary>
        /// <param name="sTargetClsCode"></param>
        /// <param name="sTargetYear"></param>
        /// <param name="sTaskCode"></param>
        public virtual void AddTargetYear(string sTargetClsCode,string sTargetYear,string sTaskCode)
        {
            // Inserts a TargetStatus row with status 0 only when TYearExist returns 2 for the
            // class, year and task. The existence check queries the center database with the full
            // year string, while the insert uses the default connection string with the year cut
            // to four characters.
            if(TYearExist(sTargetClsCode,sTargetYear,sTaskCode)==2)// 该指标类下面不存在年份   
            {
                OleDbConnection conn = new OleDbConnection(ConfigManager.GetDefaultConnectonString());
                conn.Open();
                OleDbCommand cmd = new OleDbCommand();
                OleDbTransaction transaction = conn.BeginTransaction(IsolationLevel.ReadCommitted);

                cmd.Connection = conn;
                cmd.Transaction = transaction;
			
                // Years shorter than four characters insert nothing; longer values keep their
                // first four characters, so 2021N is stored as 2021.
                if(sTargetYear.Length>=4)
                {
                    sTargetYear=sTargetYear.Substring(0,4).ToString();		
					
                    try
                    {
                        cmd.CommandText="Insert into TargetStatus(sTargetClsCode,sTargetYear,nTargetStatus,sTaskCode) values('" +sTargetClsCode+ "','" +sTargetYear+ "',0,'"+sTaskCode+"')";
                        cmd.ExecuteNonQuery();
					
                        // The single insert runs in its own transaction; on failure it is rolled
                        // back and the method returns silently, so callers cannot tell whether a
                        // row was added.
                        transaction.Commit();
                    }
                    catch
                    {
                        transaction.Rollback();
                        return;
                    }
                    finally
                    {
                        conn.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Same as the overload above, except the stored nTargetStatus comes from the caller
        /// instead of being fixed at 0.
        /// </summary>
        public virtual void AddTargetYear(string sTargetClsCode,string sTargetYear,string sTaskCode,int nTargetStatus)
        {
            if(TYearExist(sTargetClsCode,sTargetYear,sTaskCode)==2)// 该指标类下面不存在年份   
            {
                OleDbConnection conn = new OleDbConnection(ConfigManager.GetDefaultConnectonString());
                conn.Open();
                OleDbCommand cmd = new OleDbCommand();
                OleDbTransaction transaction = conn.BeginTransaction(IsolationLevel.ReadCommitted);

                cmd.Connection = conn;
                cmd.Transaction = transaction;
			
                if(sTargetYear.Length>=4)
                {
                    sTargetYear=sTargetYear.Substring(0,4).ToString();		
					
                    try
                    {
                        // The status value is concatenated as a number into the insert.
                        cmd.CommandText="Insert into TargetStatus(sTargetClsCode,sTargetYear,nTargetStatus,sTaskCode) values('" +sTargetClsCode+ "','" +sTargetYear+ "'," + nTargetStatus + ",'"+sTaskCode+"')";
                        cmd.ExecuteNonQuery();
					
                        transaction.Commit();
                    }
                    catch
                    {
                        transaction.Rollback();
                        return;
                    }
                    finally
                    {
                        conn.Close();
                    }
                }
            }
        }

        private void EditTargetYear(string sTargetClsCode,string sTargetYear,string strOldTargetYear)
        {
            // Acts only when TYearChanged returns 1; every other result leaves the data untouched.
            int nCount=TYearChanged(sTargetClsCode,sTargetYear,strOldTargetYear);
            if(nCount==1)
            {// 只要修改targetstatus表
                OleDbConnection conn = new OleDbConnection(ConfigManager.GetDefaultConnectonString());
                conn.Open();
                OleDbCommand cmd = new OleDbCommand();
                OleDbTransaction transaction = conn.BeginTransaction(IsolationLevel.ReadCommitted);
				cmd.Connection = conn;
				cmd.Transaction = transaction;
                try
                {
                    // The update filters only by class, so every TargetStatus row of the class
                    // gets the new year, whatever its current year or task. It runs in its own
                    // transaction and a failure is rolled back silently.
                    cmd.CommandText="Update TargetStatus Set sTargetYear='" + sTargetYear + "' Where sTargetClsCode='" + sTargetClsCode + "'";
                    cmd.ExecuteNonQuery();
                    transaction.Commit();
                }
                catch
                {
                    transaction.Rollback();
                    return;
                }
                finally
                {
                    conn.Close();
                }
            }
        }
        #endregion

        #region 增加指标
        /// <summary>
        /// 功能说明: 增加指标
        /// 
        /// Arguments:  data(Hashtable):从客户端传递指标类数据到这
        /// </summary>
        /// <returns></returns>
        public int AddTarget(Hashtable data)
        {
            // Returns 1 when the code already exists for the class and year, 2 when a sibling
            // already has the same name, 9 when the transactional inserts fail, otherwise 0. The
            // Target row and its row in the class's TA table are inserted in one transaction, so
            // afterwards either both exist or neither.
            int nResult=0;

            DBAccess accObj = new DBAccess();
            string sTargetYear=data["sTargetYear"].ToString();
            string sTargetCode=data["sTargetCode"].ToString();
            string sTargetClsCode = Convert.ToString(data["sTargetClsCode"]);


            // Codes are unique per class and year; the same code may exist in another year of the
            // same class.
            int count=Convert.ToInt32(accObj.ExecuteScalar(true,OrganizeUnitType.LocalDataBase,CommandType.Text,"Select count(*) from Target where sTargetCode='" + sTargetCode +"' and sTargetClsCode='" + sTargetClsCode +"' and sTargetYear='" + sTargetYear +"'"));
            if(count!=0)
            {
                return 1;
            }

            string sTargetName=data["sTargetName"].ToString().Replace("'", "''");
            string sParentCode = Convert.ToString(data["sParentCode"]);
            int nLevel;
            // A parent code of -1 marks a top-level indicator at level 0 with no sParentCode.
            // Otherwise the level is the parent's level plus one, so a parent at level 2 gives
            // level 3.
            if(sParentCode=="-1")
            {
                nLevel=0;
            }
            else
            {
                // If the parent row is missing and the scalar comes back null, Convert.ToInt32
                // gives 0 and the new indicator is placed at level 1.
                nLevel=Convert.ToInt32(accObj.ExecuteScalar(true,OrganizeUnitType.LocalDataBase,CommandType.Text,"Select nLevel from Target where sTargetCode='" + sParentCode + "' and sTargetClsCode='" + sTargetClsCode + "' and sTargetYear='" + sTargetYear +"'"))+1;
            }

            //判断同级别下，名称是否有重复
            if(sParentCode!="-1")
            {
                // Sibling names are compared only among rows at the same level under the same
                // parent in the same class and year; top-level rows are matched with sParentCode
                // is null.
                count=Convert.ToInt32(accObj.ExecuteScalar(true,OrganizeUnitType.LocalDataBase,CommandType.Text,"Select count(*) from Target where sTargetName='" + sTargetName + "' and nLevel=" + nLevel + " and sParentCode='" + sParentCode + "' and sTargetClsCode='" + sTargetClsCode + "' and sTargetYear='" + sTargetYear +"'"));
            }
            else
            {
                count=Convert.ToInt32(accObj.ExecuteScalar(true,OrganizeUnitType.LocalDataBase,CommandType.Text,"Select count(*) from Target where sTargetName='" + sTargetName + "' and nLevel=" + nLevel + " and sParentCode   is null and sTargetClsCode='" + sTargetClsCode + "' and sTargetYear='" + sTargetYear +"'"));
            }

            if(count!=0)
            {
                return 2;
            }

            int nBrotherId;
            // nBrotherID is one more than the largest sibling number under the same parent, class
            // and year, or 1 for the first child. With siblings numbered 1, 2 and 5 the new
            // indicator gets 6; gaps left by deletions are never reused.
            if(sParentCode!="-1")
            {
                if(Convert.ToInt32(accObj.ExecuteScalar(true,OrganizeUnitType.LocalDataBase,CommandType.Text,"Select count(*) from Target where sParentCode='" + sParentCode +"' and sTargetClsCode='" + sTargetClsCode +"' and sTargetYear='" + sTargetYear +"'"))==0)
                {
                    nBrotherId=1;
                }
                else
                {
                    nBrotherId=Convert.ToInt32(accObj.ExecuteScalar(true,OrganizeUnitType.LocalDataBase,CommandType.Text,"Select Max(nBrotherID) from Target where sParentCode='" + sParentCode +"' and sTargetClsCode='" + sTargetClsCode +"' and sTargetYear='" + sTargetYear +"'"))+1;
                }
            }
            else
            {
                if(Convert.ToInt32(accObj.ExecuteScalar(true,OrganizeUnitType.LocalDataBase,CommandType.Text,"Select count(*) from Target where sParentCode is null and sTargetClsCode='" + sTargetClsCode +"' and sTargetYear='" + sTargetYear +"'"))==0)
                {
                    nBrotherId=1;
                }
                else
                {
                    nBrotherId=Convert.ToInt32(accObj.ExecuteScalar(true,OrganizeUnitType.LocalDataBase,CommandType.Text,"Select Max(nBrotherID) from Target where sParentCode is null and sTargetClsCode='" + sTargetClsCode+"' and sTargetYear='" + sTargetYear +"'"))+1;
                }
            }

            // The fields below are read without checks; a missing key throws before the
            // transaction starts and escapes to the caller.
            short bIsTarget=Convert.ToInt16(data["bIsTarget"]);
            string sTargetRemark=data["sTargetRemark"].ToString().Replace("'", "''");
            short nDataType=Convert.ToInt16(data["nDataType"]);
            // nDataLength is always stored as 0 for indicators added here.
            short nDataLength=0;
            short bIsEnum=Convert.ToInt16(data["bIsEnum"]);
            string sAssistant=data["sAssistant"].ToString().Replace("'", "''");




            // From here on every statement shares one connection and transaction, so the Target
            // insert and the TA insert commit or roll back together.
            OleDbConnection conn = new OleDbConnection(ConfigManager.GetDefaultConnectonString());
            conn.Open();
            OleDbCommand cmd = new OleDbCommand();
            OleDbTransaction transaction = conn.BeginTransaction(IsolationLevel.ReadCommitted);

            cmd.Connection = conn;
            cmd.Transaction = transaction;
			
            try
            {
                // nDataType 1 is the text kind and the only one that may carry enum codes; for any
                // other value the row is stored with bIsEnum forced to 0 whatever the input flag.
                if(nDataType==1)//字符
                {
                    if(bIsEnum==1)//枚举型
                    {
                        string sEnumBigClsCode=Convert.ToString(data["sEnumBigClsCode"]);
                        string sEnumClsCode=Convert.ToString(data["sEnumClsCode"]);

                        // Top-level rows omit sParentCode from the column list, matching the
                        // sParentCode is null tests used for top-level rows above.
                        if(sParentCode!="-1")
                        {
                            cmd.CommandText="Insert into Target(sTargetCode,nBrotherID,nLevel,sParentCode,bIsTarget,sTargetName,sTargetRemark,nDataType,";
                            cmd.CommandText+="nDataLength,bIsEnum,sEnumBigClsCode,sEnumClsCode,bIsSuper,sTargetClsCode,sAssistant,sTargetYear) ";
                            // bIsSuper is always inserted as 0; new indicators are never created
                            // as super indicators.
                            cmd.CommandText+="values('" + sTargetCode + "'," + nBrotherId + "," + nLevel + ",'"+sParentCode+"',"+bIsTarget+",'"+sTargetName+"','" +sTargetRemark + "',"+nDataType +","+nDataLength+","+bIsEnum+",'"+sEnumBigClsCode+"','"+sEnumClsCode+"',0,'" + sTargetClsCode + "','" + sAssistant + "','"+sTargetYear+"')";
                        }
                        else
                        {
                            cmd.CommandText="Insert into Target(sTargetCode,nBrotherID,nLevel,bIsTarget,sTargetName,sTargetRemark,nDataType,";
                            cmd.CommandText+="nDataLength,bIsEnum,sEnumBigClsCode,sEnumClsCode,bIsSuper,sTargetClsCode,sAssistant,sTargetYear) ";
                            cmd.CommandText+="values('" + sTargetCode + "'," + nBrotherId + "," + nLevel + ","+bIsTarget+",'"+sTargetName+"','" +sTargetRemark + "',"+nDataType +","+nDataLength+","+bIsEnum+",'"+sEnumBigClsCode+"','"+sEnumClsCode+"',0,'" + sTargetClsCode + "','" + sAssistant + "','"+sTargetYear+"')";
                        }
                    }
                    else
                    {
                        if(sParentCode!="-1")
                        {
                            cmd.CommandText="Insert into Target(sTargetCode,nBrotherID,nLevel,sParentCode,bIsTarget,sTargetName,sTargetRemark,nDataType,";
                            cmd.CommandText+="nDataLength,bIsEnum,bIsSuper,sTargetClsCode,sAssistant,sTargetYear) ";
                            cmd.CommandText+="values('" + sTargetCode + "'," + nBrotherId + "," + nLevel + ",'"+sParentCode+"',"+bIsTarget+",'"+sTargetName+"','" +sTargetRemark + "',"+nDataType +","+nDataLength+","+bIsEnum+",0,'"+ sTargetClsCode + "','" + sAssistant + "','"+sTargetYear+"')";
                        }
                        else
                        {
                            cmd.CommandText="Insert into Target(sTargetCode,nBrotherID,nLevel,bIsTarget,sTargetName,sTargetRemark,nDataType,";
                            cmd.CommandText+="nDataLength,bIsEnum,bIsSuper,sTargetClsCode,sAssistant,sTargetYear) ";
                            cmd.CommandText+="values('" + sTargetCode + "'," + nBrotherId + "," + nLevel + ","+bIsTarget+",'"+sTargetName+"','" +sTargetRemark + "',"+nDataType +","+nDataLength+","+bIsEnum+",0,'"+sTargetClsCode + "','" + sAssistant + "','"+sTargetYear+"')";
                        }
                    }
                }
                else//数值
                {
                    if(sParentCode!="-1")
                    {
                        cmd.CommandText="Insert into Target(sTargetCode,nBrotherID,nLevel,sParentCode,bIsTarget,sTargetName,sTargetRemark,nDataType,";
                        cmd.CommandText+="nDataLength,bIsEnum,bIsSuper,sTargetClsCode,sAssistant,sTargetYear) ";
                        cmd.CommandText+="values('" + sTargetCode + "'," + nBrotherId + "," + nLevel + ",'"+sParentCode+"',"+bIsTarget+",'"+sTargetName+"','" +sTargetRemark + "',"+nDataType +","+nDataLength+",0,0,'"+ sTargetClsCode + "','" + sAssistant + "','"+sTargetYear+"')";
                    }
                    else
                    {
                        cmd.CommandText="Insert into Target(sTargetCode,nBrotherID,nLevel,bIsTarget,sTargetName,sTargetRemark,nDataType,";
                        cmd.CommandText+="nDataLength,bIsEnum,bIsSuper,sTargetClsCode,sAssistant,sTargetYear) ";
                        cmd.CommandText+="values('" + sTargetCode + "'," + nBrotherId + "," + nLevel + ","+bIsTarget+",'"+sTargetName+"','" +sTargetRemark + "',"+nDataType +","+nDataLength+",0,0,'"+sTargetClsCode + "','" + sAssistant + "','"+sTargetYear+"')";
                    }
                }
                cmd.ExecuteNonQuery();
					
                //更新附加信息项的数值
                cmd.CommandText="Select * from TargetFieldStruct where sTargetClsCode='" + sTargetClsCode + "' and sFieldName<>'sTargetCode'";

                // The adapter reuses cmd, so reading the field definitions happens inside the same
                // transaction; the sTargetCode field is excluded because that key column is
                // written explicitly below.
                OleDbDataAdapter dataAdapter = new OleDbDataAdapter(cmd);

                DataSet data1 = new DataSet();
                dataAdapter.Fill(data1);
                                            
                // The extra values go to the TA table of the class, for class 01 the table TA01.
                string tempTableName="TA" + sTargetClsCode.ToString();
                cmd.CommandText="Insert into  " + tempTableName + "(sTargetCode,sTargetYear";
                string sTemp=" values('"+sTargetCode+ "','" +sTargetYear+ "'";
                string strFieldName;
                short tempType;
                // Each defined field whose key is present in data with non-empty text becomes one
                // column; absent or empty fields are left out of the insert entirely. With fields
                // Price (numeric) and Note (text) and only Price=12.5 supplied, the statement
                // becomes Insert into TA01(sTargetCode,sTargetYear,[Price])
                // values('code','year',12.5).
                foreach(DataRow row in data1.Tables[0].Rows)
                {
                    strFieldName=row["sFieldName"].ToString();
                    tempType=Convert.ToInt16(row["nFieldType"]);

                    if(data[strFieldName]!=null && data[strFieldName].ToString()!="")
                    {
                        if(tempType==0)//数值型
                        {
                            // Numeric field values go through Convert.ToDecimal, so text that is
                            // not a number throws, rolls back both inserts and returns 9.
                            sTemp=sTemp+ "," + Convert.ToDecimal(data[strFieldName]);
                        }
                        else
                        {
                            sTemp=sTemp+",'" + data[strFieldName].ToString() + "'";
                        }
                        // Field names are wrapped in brackets so names that are reserved words or
                        // contain spaces remain valid column references.
                        cmd.CommandText+=",["+strFieldName+"]";
                    }
                }

                sTemp+=")";

                cmd.CommandText+=")";
                cmd.CommandText+=sTemp;

                // The TA row is inserted even when no extra field has a value, holding only the
                // code and year.
                cmd.ExecuteNonQuery();
                transaction.Commit();
                nResult=0;
            }
            catch
            {
                // Any exception, from either insert or from the field conversions, rolls back both
                // rows and returns 9.
                transaction.Rollback();
                nResult=9;
            }
            finally
            {
                conn.Close();
            }

            return nResult;
        }
        #endregion
		
        #region 编辑指标
        /// <summary>
        /// 功能说明: 编辑指标
        /// 
        /// Arguments:  data(Hashtable)
        /// </summary>
        /// <returns></returns>
        public int EditTarget(Hashtable data)
        {
            // Finds the indicator through the selected tree node's Tag, loads its stored level,
            // parent and data type, then updates the Target row and the class's TA row in one
            // transaction. If a target row's data type changed, the new type is pushed to all
            // descendants shown in the tree. Returns 2 for a sibling name clash, 8 for any failure
            // inside the transaction, otherwise 0.
            int nResult;
            TreeNode SelectedNode=(TreeNode)data["SelectedNode"];
            string id=Convert.ToString(SelectedNode.Tag);
            string sTargetClsCode=Convert.ToString(data["sTargetClsCode"]);
            string sTargetYear=Convert.ToString(data["sTargetYear"]);

            DBAccess accObj = new DBAccess();
            DataSet ds=accObj.ExecuteDataset(true,OrganizeUnitType.LocalDataBase,CommandType.Text,"select * from Target where sTargetCode='" + id + "' and sTargetClsCode='" + sTargetClsCode +"' and sTargetYear='" + sTargetYear +"'");

            // Rows[0] requires the node's code to exist for the class and year; otherwise
            // IndexOutOfRangeException is thrown before the transaction, and escapes to the
            // caller.
            DataRow row=ds.Tables[0].Rows[0];
            int nLevel=Convert.ToInt32(row["nLevel"]);
            string sParentCode=Convert.ToString(row["sParentCode"]);
            short oldDataType=Convert.ToInt16(row["nDataType"]);


            // From here id comes from data rather than the node Tag; the updates below match rows
            // on this value and never write sTargetCode itself.
            id=data["sTargetCode"].ToString();
            short bIsTarget=Convert.ToInt16(data["bIsTarget"]);
            string sTargetName=data["sTargetName"].ToString().Replace("'", "''");
            string sTargetRemark=data["sTargetRemark"].ToString().Replace("'", "''");
            short nDataType=Convert.ToInt16(data["nDataType"]);
            short bIsEnum=Convert.ToInt16(data["bIsEnum"]);
            string sAssistant=data["sAssistant"].ToString().Replace("'", "''");

            //判断名称的合法性
            //判断同级别下，名称是否有重复
            int nNewCount=Convert.ToInt32(accObj.ExecuteScalar(true,OrganizeUnitType.LocalDataBase,CommandType.Text,"Select count(*) from Target where sTargetName='" + sTargetName + "' and nLevel=" + nLevel + " and sParentCode='" + sParentCode + "'  and sTargetCode<>'" + id + "' and sTargetClsCode='" + sTargetClsCode + "' and sTargetYear='" + sTargetYear + "'"));
            if(nNewCount!=0)
            {
                return 2;
            }



            OleDbConnection conn = new OleDbConnection(ConfigManager.GetDefaultConnectonString());
            conn.Open();
            OleDbCommand cmd = new OleDbCommand();
            OleDbTransaction transaction = conn.BeginTransaction(IsolationLevel.ReadCommitted);

            cmd.Connection = conn;
            cmd.Transaction = transaction;
			
            try
            {
                // Same type rules as AddTarget: text enumerated rows store both enum codes, text
                // plain rows null them, and numeric rows set bIsEnum to 0 while leaving the enum
                // code columns as they were.
                if(nDataType==1)//字符
                {
                    if(bIsEnum==1)//枚举型
                    {
                        string sEnumBigClsCode=Convert.ToString(data["sEnumBigClsCode"]);
                        string sEnumClsCode=Convert.ToString(data["sEnumClsCode"]);

                        cmd.CommandText="Update Target set bIsTarget="+bIsTarget+",sTargetName='"+sTargetName+"',sTargetRemark='"+ sTargetRemark + "',nDataType="+nDataType+",bIsEnum="+bIsEnum+",sEnumBigClsCode='"+sEnumBigClsCode+"',";
                        cmd.CommandText+="sEnumClsCode='"+sEnumClsCode+"',";
                        // sTargetYear is set to the same value the WHERE clause matches on, so the
                        // year of the row never changes here.
                        cmd.CommandText+="sAssistant='"+ sAssistant + "' ,sTargetYear='"+sTargetYear+"'";
                        cmd.CommandText+= "  where sTargetCode='"+id+"' and sTargetClsCode='"+sTargetClsCode+"' and sTargetYear='"+sTargetYear+"'";
                    }
                    else
                    {
                        cmd.CommandText="Update Target set bIsTarget="+bIsTarget+",sTargetName='"+sTargetName+"',sTargetRemark='"+ sTargetRemark + "',nDataType="+nDataType+",bIsEnum="+bIsEnum+",sEnumBigClsCode=null,sEnumClsCode=null,";
                        cmd.CommandText+="sAssistant='"+ sAssistant + "' ,sTargetYear='"+sTargetYear+"'";
                        cmd.CommandText+="  where sTargetCode='"+id+"' and sTargetClsCode='"+sTargetClsCode+"' and sTargetYear='"+sTargetYear+"'";
                    }
                }
                else
                {
                    cmd.CommandText="Update Target set bIsTarget="+bIsTarget+",sTargetName='"+sTargetName+"',sTargetRemark='"+ sTargetRemark + "',nDataType="+nDataType+",bIsEnum=0,";
                    cmd.CommandText+="sAssistant='"+ sAssistant + "'  ,sTargetYear='"+sTargetYear+"'";
                    cmd.CommandText+=" where sTargetCode='"+id+"' and sTargetClsCode='"+sTargetClsCode+"' and sTargetYear='"+sTargetYear+"'";
                }
                cmd.ExecuteNonQuery();

                //更新附加信息项的数值
                cmd.CommandText="Select * from TargetFieldStruct where sTargetClsCode='" + sTargetClsCode + "' and sFieldName<>'sTargetCode'";


                // The adapter reuses cmd, so the field definitions are read inside the open
                // transaction.
                OleDbDataAdapter dataAdapter = new OleDbDataAdapter(cmd);

                DataSet data1 = new DataSet();
                dataAdapter.Fill(data1);
				
				

                string tempTableName="TA" + sTargetClsCode.ToString();
                // Counts the TA rows for this code and year to choose between updating the
                // existing row and inserting a new one.
                cmd.CommandText="Select count(*) from "+tempTableName+" where sTargetCode='"+id+"' and sTargetYear='"+sTargetYear+"'";
                int rowCount=Convert.ToInt32(cmd.ExecuteScalar());

                if(rowCount!=0)
                {
                    // With no field definitions for the class, an existing TA row is left
                    // unchanged.
                    if(data1.Tables[0].Rows.Count!=0)
                    {
                        // The first field is written without a leading comma and the loop from
                        // index 1 adds the rest with one, producing set [A]=1,[B]='x',[C]=null.
                        // Unlike the insert path, a missing or empty value sets the column to
                        // null, clearing what was stored.
                        cmd.CommandText="Update  " + tempTableName + " set ";
                        DataRow row1=data1.Tables[0].Rows[0];
                        string strFieldName=row1["sFieldName"].ToString();
                        short tempType=Convert.ToInt16(row1["nFieldType"]);


                        if(data[strFieldName]!=null && data[strFieldName].ToString()!="")
                        {
                            if(tempType==0)//数值型
                            {
                                cmd.CommandText=cmd.CommandText+"  ["+strFieldName+"]="+Convert.ToDecimal(data[strFieldName]);
                            }
                            else
                            {
                                cmd.CommandText=cmd.CommandText+"  [" + strFieldName + "]='" +data[strFieldName].ToString()+"'";
                            }
                        }
                        else
                        {
                            cmd.CommandText=cmd.CommandText+  "  [" + strFieldName + "]=null";
                        }

                        for(int i=1;i<data1.Tables[0].Rows.Count;i++)
                        {
                            row1=data1.Tables[0].Rows[i];
                            strFieldName=row1["sFieldName"].ToString();
                            tempType=Convert.ToInt16(row1["nFieldType"]);
						
                            if(data[strFieldName]!=null && data[strFieldName].ToString()!="")
                            {
                                if(tempType==0)//数值型
                                {
                                    cmd.CommandText=cmd.CommandText+",[" + strFieldName + "]="+Convert.ToDecimal(data[strFieldName]);
                                }
                                else
                                {
                                    cmd.CommandText=cmd.CommandText+ ",[" + strFieldName + "]='" +data[strFieldName].ToString()+"'";
                                }
                            }
                            else
                            {
                                cmd.CommandText=cmd.CommandText+ ",[" + strFieldName + "]=null";
                            }
                        }

					
                        // The TA update matches code and year only; the class is implied by the
                        // table name.
                        cmd.CommandText=cmd.CommandText+  "  where sTargetCode='" + id + "' and sTargetYear='" +sTargetYear+ "'";

                        cmd.ExecuteNonQuery();
                    }
                }
                else
                {
                    // When no TA row exists yet one is inserted, following the same rules as
                    // AddTarget: only non-empty values become columns.
                    cmd.CommandText="Insert into  " + tempTableName + "(sTargetCode,sTargetYear";
                    string sTemp=" values('"+id+"','"+sTargetYear+"'";
                    string strFieldName;
                    short tempType;
                    foreach(DataRow row1 in data1.Tables[0].Rows)
                    {
                        strFieldName=row1["sFieldName"].ToString();
                        tempType=Convert.ToInt16(row1["nFieldType"]);

                        if(data[strFieldName]!=null && data[strFieldName].ToString()!="")
                        {
                            if(tempType==0)//数值型
                            {
                                sTemp=sTemp+ "," + Convert.ToDecimal(data[strFieldName]);
                            }
                            else
                            {
                                sTemp=sTemp+",'" + data[strFieldName].ToString()+"'";
                            }
                            cmd.CommandText+=",["+strFieldName+"]";
                        }
                    }
                    sTemp+=")";

                    cmd.CommandText+=")";
                    cmd.CommandText+=sTemp;

                    cmd.ExecuteNonQuery();

                }


                //如果数据类型发生变化，更改所有下级结点的数据类型
                if(bIsTarget==1)
                {
                    // Descendants are retyped only for target rows (bIsTarget 1) whose data type
                    // actually changed. The class and year are stored in fields because
                    // AlterDataType reads them from there rather than from parameters.
                    if(nDataType!=oldDataType)
                    {
                        alterTargetClsCode=sTargetClsCode;
                        alterTargetYear=sTargetYear;
                        // The recursion walks the WinForms tree, not the database, so only child
                        // nodes present under SelectedNode.Nodes are updated.
                        foreach(TreeNode node in SelectedNode.Nodes)
                        {
                            AlterDataType(node,cmd,nDataType);
                        }
                    }
                }

                // One commit covers the Target update, the TA row and every descendant update made
                // through cmd.
                transaction.Commit();
                nResult=0;
            }
            catch
            {
                transaction.Rollback();
                // Any failure, including one rethrown by AlterDataType, rolls back everything and
                // returns 8.
                nResult=8;
            }
            finally
            {
                conn.Close();
            }

            return nResult;
        }
        /// <summary>
        /// 更改所有下级结点的数据类型
        /// </summary>
        /// <param name="currentNode"></param>
        /// <param name="currentCommand"></param>
        /// <param name="DataType"></param>
        private void AlterDataType(TreeNode currentNode,OleDbCommand currentCommand,short DataType)
        {
            // Recursively sets nDataType for a node and all its descendants using the caller's
            // command, so every update joins the caller's transaction. Children are updated before
            // their parent. It reads alterTargetClsCode and alterTargetYear, which EditTarget sets
            // just before calling it.
            TreeNode node=currentNode;
            OleDbCommand cmd=currentCommand;
            short nDataType=DataType;

            try
            {
                if(node.Nodes.Count==0)
                {
                    // A leaf is updated directly; the row is matched by the node's Tag together
                    // with the stored class and year.
                    cmd.CommandText="Update Target set nDataType="+nDataType+"  where sTargetCode='"+System.Convert.ToString(node.Tag)+"' and sTargetClsCode='"+alterTargetClsCode+"' and sTargetYear='"+alterTargetYear+"'";
                    cmd.ExecuteNonQuery();
                }
                else
                {
                    foreach(TreeNode node1 in node.Nodes)
                    {
                        AlterDataType(node1,cmd,nDataType);
                    }
                    cmd.CommandText="Update Target set nDataType="+nDataType+"  where sTargetCode='"+System.Convert.ToString(node.Tag)+"' and sTargetClsCode='"+alterTargetClsCode+"' and sTargetYear='"+alterTargetYear+"'";
                    cmd.ExecuteNonQuery();
                }
            }
            catch(Exception)
            {
                // Any failure is rethrown as a new Exception without the original as inner
                // exception; EditTarget's catch then rolls back and returns 8.
                throw new Exception();
            }
        }
        #endregion
		
        #region 删除指标
        /// <summary>
        /// 功能说明: 指标停用
        /// 
        /// Arguments:  data(Hashtable)
        /// </summary>
        /// <returns></returns>
        public int StopTarget(Hashtable data)
        {
            // Sets bIsStop=1 on rows matched by sTargetCode alone, so rows with that code in every
            // class and year are affected. Always returns 0 and does not check how many rows
            // changed.
            DBAccess accObj = new DBAccess();
            string sTargetCode = Convert.ToString(data["sTargetCode"]);

            string strSql="Update Target set bIsStop=1 where sTargetCode='"+sTargetCode+"'";
            accObj.ExecuteNonQuery(true,OrganizeUnitType.LocalDataBase,CommandType.Text,strSql);
            return 0;
        }

        /// <summary>
        /// 功能说明: 删除指标
        /// 
        /// Arguments:  data(Hashtable)
        /// </summary>
        /// <returns></returns>
        public int DeleteTarget(Hashtable data)
        {
            string currentTargetClsCode;
            string sTargetYear;
            int nResult;

            // Delegates to DelTarget with the selected node. A missing node or Tag makes DelTarget
            // throw before its own try block, and this catch turns that into 4.
            TreeNode currentNode=(TreeNode)data["SelectedNode"];

            sTargetYear = Convert.ToString(data["sTargetYear"]);
            currentTargetClsCode = Convert.ToString(data["sTargetClsCode"]);

            try
            {
                nResult=DelTarget(currentNode,currentTargetClsCode,sTargetYear);
            }
            catch(Exception)
            {
                nResult=4;
            }
            return nResult;
        }

        /// <summary>
        /// 功能说明:删除指标及其下级指标
        /// 
        /// </summary>
        /// <param name="currentNode"></param>
        /// <param name="currentTargetClsCode"></param>
        /// <param name="sTargetYear"></param>
        private int DelTarget(TreeNode currentNode,string currentTargetClsCode,string sTargetYear)
        {
            // A Tag of -1 deletes every indicator of the class and year plus that year's TA rows.
            // Otherwise the named row is deleted and its descendants are removed by repeated
            // orphan sweeps. Returns 0 on success and 4 when any statement fails, after rolling
            // back all of them.
            string id=currentNode.Tag.ToString();
            int nResult;

            OleDbConnection conn = new OleDbConnection(ConfigManager.GetDefaultConnectonString());
            OleDbCommand cmd = new OleDbCommand();
            OleDbTransaction transaction =null ;

            try
            {
                conn.Open();
                transaction= conn.BeginTransaction(IsolationLevel.ReadCommitted);

                cmd.Connection = conn;
                cmd.Transaction = transaction;


                int count;

                if(id=="-1")
                {
                    // Whole-year delete: the Target rows and the TA rows for the year go in the
                    // same transaction.
                    cmd.CommandText="Delete from Target where  sTargetClsCode='"+currentTargetClsCode+"' and sTargetYear='"+sTargetYear+"'";
                    cmd.ExecuteNonQuery();
                    cmd.CommandText="Delete from TA" + currentTargetClsCode +" Where sTargetYear='"+sTargetYear+"'";
                    cmd.ExecuteNonQuery();
                }
                else
                {
                    //删除指标
                    cmd.CommandText="Delete from Target where sTargetCode='"+id+"' and sTargetClsCode='"+currentTargetClsCode+"' and sTargetYear='"+sTargetYear+"'";
                    // When the code is not found the count is 0, so no cascade runs and the method
                    // still reports success.
                    count=cmd.ExecuteNonQuery();

                    //如果是下级指标，上级和下级指标都要删除
                    while(count>0)
                    {
                        // Each pass deletes rows whose sParentCode no longer matches any remaining
                        // code of the class and year, so a subtree three levels deep needs three
                        // passes, plus a final pass that deletes nothing and ends the loop.
                        // Top-level rows have a null sParentCode, for which NOT IN never evaluates
                        // to true against a non-empty list, so the sweep leaves them alone.
                        cmd.CommandText="Delete from Target where sParentCode NOT IN (SELECT sTargetCode FROM Target WHERE sTargetClsCode='" + currentTargetClsCode + "'  and sTargetYear='" + sTargetYear + "') and sTargetClsCode='" + currentTargetClsCode+"' and sTargetYear='"+sTargetYear+"'";
                        count=cmd.ExecuteNonQuery();
                    }
                    // Must run after the cascade: it removes TA rows of the year whose codes no
                    // longer appear in Target for the class and year.
                    cmd.CommandText="Delete from TA" + currentTargetClsCode +" where sTargetCode NOT IN (SELECT sTargetCode FROM Target WHERE sTargetClsCode='"+currentTargetClsCode+"'  and sTargetYear='"+sTargetYear+"') and sTargetYear='"+sTargetYear+"'";
                    cmd.ExecuteNonQuery();


                }

                // The delete of the named row, every sweep and the TA cleanup commit together.
                transaction.Commit();
                nResult=0;
            }
            catch
            {
                transaction.Rollback();
                nResult=4;
            }

            // Close runs after both the success path and the caught failure path.
            conn.Close();
            return nResult;
        }
        #endregion
		
        #region 删除指标---可否删除
        public static bool CanTargetBeDelete(string sTargetCode,string currentTargetClsCode,string sTargetYear)
        {
            // Calls CanTargetBeDel with N appended to the year, so 2021 becomes 2021N, and reads
            // the procedure's return value from the fourth parameter. Returns false when that
            // value is 0 and true for anything else.
            DBAccess accObj = new DBAccess();
            short canDel=1;
            OleDbParameter[] parameter= new OleDbParameter[4]
				                       
                                            {
                                                new OleDbParameter("@sTargetCode",OleDbType.VarChar,50),
                                                new OleDbParameter("@sTargetClsCode",OleDbType.VarChar,50),
                                                new OleDbParameter("@sTargetYear",OleDbType.VarChar,10),
                                                new OleDbParameter("@canDel",OleDbType.Boolean)
				                        
                                            };
            parameter[0].Value = sTargetCode;
            parameter[1].Value = currentTargetClsCode;
            parameter[2].Value = sTargetYear+"N";
            // ReturnValue direction makes this parameter receive the value returned by the
            // procedure rather than pass one in.
            parameter[3].Direction=ParameterDirection.ReturnValue;
			
            accObj.ExecuteNonQuery(true,OrganizeUnitType.LocalDataBase,CommandType.StoredProcedure,"CanTargetBeDel",parameter);

            // Convert.ToInt16 maps a null return value to 0, which reports the indicator as not
            // deletable.
            canDel=Convert.ToInt16(parameter[3].Value);
            if(canDel==0)
            {
                return false;
            }
            return true;
        }
        #endregion
		
        #region 导入指标
        #region 导出Excel
        /// <summary>
        /// Fills the AxF1Book sheet from data["DataTable"]: row 1 holds headers and each table row
        /// goes to the next sheet row, starting at row 2. Every known field name has a fixed column
        /// from 1 to 17, independent of its position in the DataTable, and unknown columns are
        /// ignored. The sheet is then written to fileName, and 0 is always returned.
        /// </summary>
        private int ExportToTxt(Hashtable data,bool bTxt)
        {  
            int result = 0;
            string fileName = data["fileName"].ToString();
            AxTTF160.AxF1Book axF1Book1=(AxTTF160.AxF1Book)data["axF1Book1"];
            DataTable dt=(DataTable)data["DataTable"];
            ProgressForTarget pro=new ProgressForTarget();
            // The maximum is the row count plus one because the header step also advances the bar:
            // with 10 rows the header and rows give 1 + 10 = 11 steps.
            pro.Maximum=dt.Rows.Count+1;
            pro.Number=0;
            pro.Show();

            #region 设置表头
            // Headers are placed by field name, so a table without some fields leaves those header
            // cells empty.
            for (int i = 0; i < dt.Columns.Count; i++)
            {
                string field_Code = dt.Columns[i].ColumnName;
                switch (field_Code)
                {
                    case "sTargetClsCode":
                        axF1Book1.set_TextRC(1, 1, "指标类编码");
                        break;
                    case "sTargetCode":
                        axF1Book1.set_TextRC(1, 2, "指标编码");
                        break;
                    case "nBrotherID":
                        axF1Book1.set_TextRC(1, 3, "胞ID");
                        break;
                    case "nLevel":
                        axF1Book1.set_TextRC(1, 4, "级次");
                        break;
                    case "sParentCode":
                        axF1Book1.set_TextRC(1, 5, "父编码");
                        break;
                    case "bIsTarget":
                        axF1Book1.set_TextRC(1, 6, "是否指标");
                        break;
                    case "sTargetName":
                        axF1Book1.set_TextRC(1, 7, "指标名称");
                        break;
                    case "sTargetRemark":
                        axF1Book1.set_TextRC(1, 8, "指标注释");
                        break;
                    case "nDataType":
                        axF1Book1.set_TextRC(1, 9, "数据类型");
                        break;
                    case "nDataLength":
                        axF1Book1.set_TextRC(1, 10, "数据长度");
                        break;
                    case "bIsEnum":
                        axF1Book1.set_TextRC(1, 11, "是否枚举");
                        break;
                    case "sEnumBigClsCode":
                        axF1Book1.set_TextRC(1, 12, "枚举大类");
                        break;
                    case "sEnumClsCode":
                        axF1Book1.set_TextRC(1, 13, "枚举类");
                        break;
                    case "bIsSuper":
                        axF1Book1.set_TextRC(1, 14, "是否上级");
                        break;
                    case "sRemark":
                        axF1Book1.set_TextRC(1, 15, "备注");
                        break;
                    case "bIsStop":
                        axF1Book1.set_TextRC(1, 16, "是否停用");
                        break;
                    case "sAssistant":
                        axF1Book1.set_TextRC(1, 17, "助记符");
                        break;
                }
            }
            #endregion

            pro.Number+=1;
            pro.Refresh();
            pro.RefreshProgressBar();

            // index starts at 1, the header row, and is incremented before each data row is
            // written.
            int index=1; 
            // For txt exports text cells get a leading apostrophe; ImportFromVts drops the first
            // character of these cells when reading txt, so the prefix here and the Substring(1)
            // calls there must stay in step.
            string char_Code="";//导出到txt文件时在字符串值前加单引号
            if(bTxt)
                char_Code="'";
            else
                char_Code="";

            #region 设置表内容
            foreach (DataRow dr in dt.Rows)
            {
                #region 显示相应表的字段
                index++;
                for (int i = 0; i < dt.Columns.Count; i++)
                {
                    switch (dt.Columns[i].ColumnName)
                    {
                        case "sTargetClsCode":
                            axF1Book1.set_TextRC(index, 1, char_Code + dr[i].ToString());
                            break;
                        case "sTargetCode":
                            axF1Book1.set_TextRC(index,  2, char_Code +dr[i].ToString());
                            break;
                        case "nBrotherID":
                            // Numeric columns are written without the apostrophe prefix.
                            axF1Book1.set_TextRC(index,  3,  dr[i].ToString());
                            break;
                        case "nLevel":
                            axF1Book1.set_TextRC(index,  4,  dr[i].ToString());
                            break;
                        case "sParentCode":
                            axF1Book1.set_TextRC(index,  5, char_Code + dr[i].ToString());
                            break;
                        case "bIsTarget":
                            // Flag and type columns are written as whole numbers through
                            // Convert.ToInt16, so a true bit value appears as 1.
                            axF1Book1.set_TextRC(index,  6, Convert.ToInt16(dr[i]).ToString());
                            break;
                        case "sTargetName":
                            axF1Book1.set_TextRC(index, 7, char_Code + dr[i].ToString());
                            break;
                        case "sTargetRemark":
                            axF1Book1.set_TextRC(index,  8, char_Code + dr[i].ToString());
                            break;
                        case "nDataType":
                            axF1Book1.set_TextRC(index,  9, Convert.ToInt16(dr[i]).ToString());
                            break;
                        case "nDataLength":
                            axF1Book1.set_TextRC(index,  10,  dr[i].ToString());
                            break;
                        case "bIsEnum":
                            // bIsEnum is exported as 0 whenever sEnumBigClsCode is DBNull, so a
                            // row flagged as enumerated without a big-class code comes back as
                            // non-enumerated on import.
                            axF1Book1.set_TextRC(index,  11, dr["sEnumBigClsCode"] == System.DBNull.Value ? "0" : Convert.ToInt16(dr[i]).ToString());
                            break;
                        case "sEnumBigClsCode":
                            axF1Book1.set_TextRC(index,  12,char_Code + dr[i].ToString());
                            break;
                        case "sEnumClsCode":
                            axF1Book1.set_TextRC(index,  13,char_Code +  dr[i].ToString());
                            break;
                        case "bIsSuper":
                            axF1Book1.set_TextRC(index,  14,Convert.ToInt16(dr[i]).ToString());
                            break;
                        case "sRemark":
                            axF1Book1.set_TextRC(index,  15, char_Code + dr[i].ToString());
                            break;
                        case "bIsStop":
                            axF1Book1.set_TextRC(index,  16, Convert.ToInt16(dr[i]).ToString());
                            break;
                        case "sAssistant":
                            axF1Book1.set_TextRC(index,  17, char_Code + dr[i].ToString());
                            break;
                    }
                } 
                #endregion
                pro.Number+=1;
                pro.Refresh();
                pro.RefreshProgressBar();
            }
            #endregion

            // The progress form is closed before the file is written.
            pro.Close();


            // The format argument passed to Write is 3 when the name ends in txt and 11 otherwise,
            // repeating the extension test made by ExportTargetData.
            if(fileName.Substring(fileName.Length - 3, 3) == "txt")
                axF1Book1.Write(fileName, 3);
            else
                axF1Book1.Write(fileName, 11);

            return result;
        }

        #endregion
		
        #region 导出Access
        private void GetAllTarget(TreeNode root,string sTargetClsCode,DataTable target,DataTable allTarget)
        {
            // Copies the Target row of each node in the subtree under root from allTarget into
            // target, the parent before its children, matching rows by class and the node's Tag.
            // Select()[0] throws IndexOutOfRangeException when a node has no matching row.
            DataRow tempRow;
            DataRow newRow;
            
            if(root.Nodes.Count==0)
            {
                tempRow=allTarget.Select("sTargetClsCode='"+sTargetClsCode+"' and sTargetCode='"+root.Tag.ToString()+"'")[0];
                newRow=target.NewRow();
                newRow["sTargetClsCode"]=tempRow["sTargetClsCode"].ToString();
                newRow["sTargetCode"]=tempRow["sTargetCode"].ToString();
                newRow["nBrotherID"]=Convert.ToInt16(tempRow["nBrotherID"]);
                newRow["nLevel"]=Convert.ToInt32(tempRow["nLevel"]);
                newRow["sParentCode"]=tempRow["sParentCode"].ToString();
                newRow["bIsTarget"]=Convert.ToInt16(tempRow["bIsTarget"]);
                newRow["sTargetName"]=tempRow["sTargetName"].ToString();
                newRow["sTargetRemark"]=tempRow["sTargetRemark"].ToString();
                newRow["nDataType"]=Convert.ToInt16(tempRow["nDataType"]);
                newRow["nDataLength"]=Convert.ToInt32(tempRow["nDataLength"]);
                newRow["bIsEnum"]=Convert.ToInt16(tempRow["bIsEnum"]);
                newRow["sEnumBigClsCode"]=tempRow["sEnumBigClsCode"].ToString();
                newRow["sEnumClsCode"]=tempRow["sEnumClsCode"].ToString();
                newRow["bIsSuper"]=Convert.ToInt16(tempRow["bIsSuper"]);
                newRow["sAssistant"]=tempRow["sAssistant"].ToString();
                newRow["bIsStop"]=Convert.ToInt16(tempRow["bIsStop"]);
                target.Rows.Add(newRow);
                // AcceptChanges after each add leaves the copied rows in the Unchanged state
                // rather than Added.
                target.AcceptChanges();
            }
            else
            {
                tempRow=allTarget.Select("sTargetClsCode='"+sTargetClsCode+"' and sTargetCode='"+root.Tag.ToString()+"'")[0];
                newRow=target.NewRow();
                newRow["sTargetClsCode"]=tempRow["sTargetClsCode"].ToString();
                newRow["sTargetCode"]=tempRow["sTargetCode"].ToString();
                newRow["nBrotherID"]=Convert.ToInt16(tempRow["nBrotherID"]);
                newRow["nLevel"]=Convert.ToInt32(tempRow["nLevel"]);
                newRow["sParentCode"]=tempRow["sParentCode"].ToString();
                newRow["bIsTarget"]=Convert.ToInt16(tempRow["bIsTarget"]);
                newRow["sTargetName"]=tempRow["sTargetName"].ToString();
                newRow["sTargetRemark"]=tempRow["sTargetRemark"].ToString();
                newRow["nDataType"]=Convert.ToInt16(tempRow["nDataType"]);
                newRow["nDataLength"]=Convert.ToInt32(tempRow["nDataLength"]);
                newRow["bIsEnum"]=Convert.ToInt16(tempRow["bIsEnum"]);
                newRow["sEnumBigClsCode"]=tempRow["sEnumBigClsCode"].ToString();
                newRow["sEnumClsCode"]=tempRow["sEnumClsCode"].ToString();
                newRow["bIsSuper"]=Convert.ToInt16(tempRow["bIsSuper"]);
                newRow["sAssistant"]=tempRow["sAssistant"].ToString();
                newRow["bIsStop"]=Convert.ToInt16(tempRow["bIsStop"]);
                target.Rows.Add(newRow);
                target.AcceptChanges();
                // Both branches copy the same columns; only a node with children then recurses
                // into each child.
                foreach(TreeNode node in root.Nodes)
                {
                    GetAllTarget(node,sTargetClsCode,target,allTarget);
                }
            }
        }
        /// <summary>
        /// 功能说明:导出指标类文件mdb
        /// 
        /// Arguments:  data(Hashtable)
        /// </summary>
        /// <returns></returns>
        private int ExportToMdb(Hashtable data)
        {
            // Copies the template templates\Target.mdb from the application folder to Target.mdb
            // in the current directory, inserts every row of data["DataTable"] into its Target
            // table, then copies the result to fileName and deletes the working file. Returns 0,
            // or 5 when an OleDbException stops the inserts part-way; the partially filled file is
            // still copied to fileName.
            int result = 0;

            string fileName = data["fileName"].ToString();
            // OldLevel is subtracted from every level so the exported rows start from a shallower
            // level: with OldLevel 2, a row at level 3 is written as level 1. ImportFromMdb adds a
            // level offset back.
            int nOldLevel=Convert.ToInt32(data["OldLevel"].ToString());

            DataTable dt=(DataTable)data["DataTable"];
            int nTotalRows = dt.Rows.Count;

            ProgressForTarget pro=new ProgressForTarget();
            // Progress is scaled to 50 steps regardless of the row count.
            pro.Maximum=50;
            pro.Number=0;
            pro.Show();

            string sTempDir = Application.StartupPath;//获取路径
            sTempDir += "\\templates\\Target.mdb";
            //导出指标---首先拷贝空库
            File.Copy(sTempDir, @"Target.mdb", true); //把源文件拷贝出来
            // Clearing the attributes of the copy, such as a read-only flag taken over from the
            // template, lets Jet open it for writing.
            File.SetAttributes(@"Target.mdb", FileAttributes.Normal); //让拷贝出的文件具有权限
            // The data source is relative, so the working file lives in the process's current
            // directory, not necessarily the application folder.
            OleDbConnection conn = new OleDbConnection("Provider=Microsoft.Jet.OleDb.4.0;Data Source=Target.mdb;");
            conn.Open();

            //写入指标
            OleDbCommand cmd = new OleDbCommand();
            cmd.CommandType = CommandType.Text;
            try
            {
                cmd.Connection = conn;

                string sTargetCode;
                int nBrotherID, nLevel;
                string sParentCode;
                short bIsTarget;
                string sTargetName;
                string sTargetRemark;
                int nDataType, nDataLength;
                short bIsEnum;
                string sEnumBigClsCode;
                string sEnumClsCode;
                short bIsSuper;
                string sTargetClsCode1;
                string sRemark;
                short bIsStop;
                string sAssistant;

                StringBuilder strInsert = new StringBuilder(1024);

                int nOld = 0;
                int nBlood = 0;
                for (int nIndex = 0; nIndex < nTotalRows; nIndex++)
                {
                    // The builder is cleared and reused for every row.
                    strInsert.Remove(0, strInsert.Length);
                    DataRow dr = dt.Rows[nIndex];

                    sTargetCode = dr["sTargetCode"].ToString();
                    nBrotherID = Convert.ToInt32(dr["nBrotherID"]);
                    nLevel = Convert.ToInt32(dr["nLevel"]) - nOldLevel;

                    // A null parent is written as an empty string, so exported top-level rows
                    // carry sParentCode '' instead of null; ImportFromMdb reads '' as top-level.
                    if (dr["sParentCode"] != System.DBNull.Value)
                        sParentCode = dr["sParentCode"].ToString();
                    else
                        sParentCode = "";

                    bIsTarget = Convert.ToInt16(dr["bIsTarget"]);
                    // Quotes are doubled in name, remark, sRemark and assistant text; codes are
                    // inserted as read.
                    sTargetName = dr["sTargetName"].ToString().Replace("'", "''");
                    if (dr["sTargetRemark"] != System.DBNull.Value)
                        sTargetRemark = dr["sTargetRemark"].ToString().Replace("'", "''");
                    else
                        sTargetRemark = "";
                    nDataType = Convert.ToInt32(dr["nDataType"]);

                    nDataLength = Convert.ToInt32(dr["nDataLength"]);
                    bIsEnum = Convert.ToInt16(dr["bIsEnum"]);
                    if (dr["sEnumBigClsCode"] != System.DBNull.Value)
                        sEnumBigClsCode = dr["sEnumBigClsCode"].ToString();
                    else
                        sEnumBigClsCode = "";
                    if (dr["sEnumClsCode"] != System.DBNull.Value)
                        sEnumClsCode = dr["sEnumClsCode"].ToString();
                    else
                        sEnumClsCode = "";
                    bIsSuper = Convert.ToInt16(dr["bIsSuper"]);
                    sTargetClsCode1 = dr["sTargetClsCode"].ToString();
                    if (dr["sRemark"] != System.DBNull.Value)
                        sRemark = dr["sRemark"].ToString().Replace("'", "''");
                    else
                        sRemark = "";
                    bIsStop = Convert.ToInt16(dr["bIsStop"]);
                    sAssistant = dr["sAssistant"].ToString().Replace("'", "''");

                    strInsert.Append("Insert into Target(sTargetCode,nBrotherID,nLevel,sParentCode,bIsTarget,sTargetName,")
                        .Append("sTargetRemark,sAssistant,nDataType,nDataLength,bIsEnum,sEnumBigClsCode,sEnumClsCode,bIsSuper,sTargetClsCode,sRemark,bIsStop)")
                        .Append(" values('").Append(sTargetCode).Append("',").Append(nBrotherID).Append(",")
                        .Append(nLevel).Append(",'").Append(sParentCode).Append("',").Append(bIsTarget).Append(",'")
                        .Append(sTargetName).Append("','").Append(sTargetRemark).Append("','")
                        .Append(sAssistant).Append("',").Append(nDataType).Append(",").
                        Append(nDataLength).Append(",")
                        .Append(bIsEnum).Append(",'").Append(sEnumBigClsCode).Append("','").Append(sEnumClsCode)
                        .Append("',").Append(bIsSuper).Append(",'")
                        .Append(sTargetClsCode1).Append("','").Append(sRemark).Append("',")
                        .Append(bIsStop).Append(")");

                    // Each row is inserted as its own statement without a transaction, so a
                    // failure leaves the earlier rows in the file.
                    cmd.CommandText = strInsert.ToString();
                    cmd.ExecuteNonQuery();

                    // The bar advances only when the integer step grows: with 200 rows, index 3
                    // gives (4*50)/200 = 1, so it moves once every four rows. With no rows the
                    // loop body never runs, so the division is never reached.
                    nOld = ((nIndex + 1) * 50) / nTotalRows;
                    if (nOld > nBlood)
                    {
                        pro.Number = nOld;
                        pro.Refresh();
                        pro.RefreshProgressBar();
                        nBlood = nOld;
                    }
                }

                result = 0;
            }
            catch (OleDbException)
            {
                result = 5;
            }
            finally
            {
                conn.Close();
                pro.Close();
            }
            // Runs after finally whatever the result, so a failed export still replaces fileName
            // with the partial file.
            File.Copy("Target.mdb", fileName, true);
            File.Delete("Target.mdb");			
 			return result;
        }
        #endregion
		
        #region 导入指标
        /// <summary>
        /// 功能说明:导入指标类文件
        /// 
        /// Arguments:  data(Hashtable)
        /// </summary>
        /// <returns></returns>
        public int ImportTargetData(Hashtable data)
        {
            // Dispatches on the last three characters of the file name like ExportTargetData: mdb
            // to ImportFromMdb, txt to ImportFromTxt, anything else to ImportFromXls. Returns
            // whatever that method returns.
            int result=0;
            string fileName = data["fileName"].ToString();
            string ext= fileName.Substring(fileName.Length - 3, 3);
            if (ext == "mdb")
            {
                result=ImportFromMdb(data);
            }
            else if(ext=="txt")
            {
                result=ImportFromTxt(data);
            }
            else
            {
                result=ImportFromXls(data);
            }
            return result;
        }

        #region 导入文本文件
        private int ImportFromTxt(Hashtable data)
        {
            // Loads the file into the AxF1Book control and imports from it with bTxt true, so the
            // apostrophe prefix is removed from text cells. The read status is not examined.
            AxTTF160.AxF1Book axF1Book1 = (AxTTF160.AxF1Book)data["axF1Book1"];
            string fileName = data["fileName"].ToString();
            short TheStatus;

            axF1Book1.Read(fileName, out TheStatus);
            int result = ImportFromVts(axF1Book1, data, true);
            return result;
        }
        #endregion

        #region 导入Excel文本文件
        private int ImportFromVts(AxTTF160.AxF1Book axF1Book1,Hashtable data,bool bTxt)
        {
            // Imports sheet rows 2 to LastRow using the column layout written by ExportToTxt. A
            // first pass clears enum settings for rows whose enum codes are not in EnumCls; the
            // second pass inserts new codes or updates existing ones according to operationType.
            // Returns 0, or 6 on the first exception, leaving rows already processed in the
            // database.
            string strTargetYear=data["sTargetYear"].ToString();
            string sTargetClsCode = data["sTargetClsCode"].ToString();
            string strEnumBigClsCode="";
            string strEnumClsCode="";
            string sTargetCode,sParentCode,sTargetName,sTargetRemark,sAssistant,sRemark;
            int nBrotherID=0,nLevel;
            short nDataType,nDataLength,bISEnum,bIsSuper,bIsTarget,bIsStop;
            object maxBrotherID;

            //取出表中的数据
            DBAccess accObj = new DBAccess();
            // Snapshot of the class's Target rows across all years, read once before the loop;
            // existence checks below do not see rows added by this import.
            DataTable dataTable=accObj.ExecuteDataset(true,OrganizeUnitType.LocalDataBase,CommandType.Text,"select * from target where sTargetClsCode='"+sTargetClsCode+"'").Tables[0];

            #region 先处理Excel表中的枚举类编码问题
            int maxRow=axF1Book1.LastRow;
            for(int maxLoop=2;maxLoop<=maxRow;maxLoop++)
            {
                // Column 11 holds the enum flag; only rows flagged 1 are validated here.
                if(axF1Book1.get_TextRC(maxLoop,11)=="1")
                {
                    strEnumBigClsCode=axF1Book1.get_TextRC(maxLoop,12);
                    if(strEnumBigClsCode.Length>0)
                    {
                        if(bTxt)
                        {
                            // In txt files the enum code cells carry the apostrophe prefix,
                            // removed with Substring(1).
                            strEnumBigClsCode=axF1Book1.get_TextRC(maxLoop,12).Substring(1);
                        }
                        else
                        {
                            strEnumBigClsCode=axF1Book1.get_TextRC(maxLoop,12);
                        }
                    }
                    strEnumClsCode=axF1Book1.get_TextRC(maxLoop,13);
                    if(strEnumClsCode.Length>0)
                    {
                        if(bTxt)
                        {
                            strEnumClsCode=axF1Book1.get_TextRC(maxLoop,13).Substring(1);
                        }
                        else
                        {
                            strEnumClsCode=axF1Book1.get_TextRC(maxLoop,13);
                        }
                    }
                    // When the big-class and class pair is not in EnumCls, the sheet cells are
                    // rewritten to 0 and empty text, so the main loop imports the row as
                    // non-enumerated.
                    int count=Convert.ToInt32(accObj.ExecuteScalar(true,OrganizeUnitType.LocalDataBase,CommandType.Text,"select count(*) from EnumCls where sEnumBigClsCode='" + strEnumBigClsCode.Replace("'", "''") + "' and sEnumClsCode='" + strEnumClsCode.Replace("'", "''") +"'"));
                    if(count==0)
                    {
                        axF1Book1.set_TextRC(maxLoop,11,"0");
                        axF1Book1.set_TextRC(maxLoop,12,"");
                        axF1Book1.set_TextRC(maxLoop,13,"");
                    }
                }
            }
            #endregion

            #region 导入操作方式
            string strSql;
           
            ProgressForTarget pro=new ProgressForTarget();
            // The maximum equals the number of data rows, LastRow minus the header row; rows
            // skipped below do not advance the bar.
            pro.Maximum=maxRow-1;
            pro.Number=0;
            pro.Show();
            try
            {
                for (int i = 2; i <= maxRow; i++)
                {
                    #region 得到指标Code
                    // An empty code cell is kept as the empty string; only non-empty txt cells
                    // lose their first character.
                    sTargetCode = axF1Book1.get_TextRC(i, 2);
                    if (sTargetCode.Length > 0)
                    {
                        if (bTxt)
                        {
                            sTargetCode = axF1Book1.get_TextRC(i, 2).Substring(1).Replace("'", "''");
                        }
                        else
                        {
                            sTargetCode = axF1Book1.get_TextRC(i, 2).Replace("'", "''");
                        }
                    }
                    #endregion

                    #region 判断该指标是否为上级指标
                    // A code that already exists with bIsSuper set is skipped entirely, without
                    // update or progress step.
                    DataRow[] rows = dataTable.Select("sTargetCode ='" + sTargetCode + "'");
                    if (rows.Length > 0 && Convert.ToBoolean(rows[0]["bIsSuper"]))//如果数据库已经存在该指标
                    {
                        continue;
                    }
                    #endregion


                    // A non-zero count means the code exists somewhere in the class, in any year,
                    // and selects the update path over the insert path.
                    int nNewCount = rows.Length;
                    #region 数据库中的指标不是上级指标，得到指标的sParentCode
                    sParentCode = axF1Book1.get_TextRC(i, 5);
                    if (sParentCode.Length > 0)
                    {
                        if (bTxt)
                        {
                            sParentCode = sParentCode.Substring(1);
                        }
                    }
                    // Quotes in the parent code are doubled after the txt prefix is stripped; for
                    // xls the cell text is used as read.
                    sParentCode = sParentCode.Replace("'", "''");
                    #endregion

                    #region 得到当前指标的兄弟节点编码
                    // nBrotherID is computed for the insert path only, across all years of the
                    // class since the query has no year filter; updates never change it.
                    if(sParentCode!="")
                    {
                        maxBrotherID = accObj.ExecuteScalar(true, OrganizeUnitType.LocalDataBase, CommandType.Text, "Select Max(nBrotherID) from Target where sParentCode='" + sParentCode + "' and sTargetClsCode='" + sTargetClsCode + "'");
                    }
                    else
                    {
                        maxBrotherID = accObj.ExecuteScalar(true,OrganizeUnitType.LocalDataBase,CommandType.Text,"Select Max(nBrotherID) from Target where sParentCode is null and sTargetClsCode='" + sTargetClsCode + "'");
                    }
                    // Max over no matching rows returns DBNull, so numbering under a new parent
                    // starts at 1.
                    if(maxBrotherID==System.DBNull.Value)
                    {
                        nBrotherID=1;
                    }
                    else
                    {
                        nBrotherID=Convert.ToInt32(maxBrotherID)+1;
                    }
                    #endregion

                    #region Excel表格里的字段不需要着重处理
                    // Numeric cells are parsed with Convert.ToInt32 and ToInt16; an empty or
                    // non-numeric cell throws and ends the import with 6.
                    nLevel = Convert.ToInt32(axF1Book1.get_TextRC(i, 4));
                    bIsTarget = Convert.ToInt16(axF1Book1.get_TextRC(i, 6));
                    sTargetName = axF1Book1.get_TextRC(i, 7);
                    if (sTargetName.Length > 0)
                    {
                        if (bTxt)
                        {
                            sTargetName = axF1Book1.get_TextRC(i, 7).Substring(1).Replace("'", "''");
                        }
                        else
                        {
                            sTargetName = axF1Book1.get_TextRC(i, 7).Replace("'", "''");
                        }
                    }
                    sTargetRemark = axF1Book1.get_TextRC(i, 8);
                    if (sTargetRemark.Length > 0)
                    {
                        if (bTxt)
                        {
                            sTargetRemark = axF1Book1.get_TextRC(i, 8).Substring(1).Replace("'", "''");
                        }
                        else
                        {
                            sTargetRemark = axF1Book1.get_TextRC(i, 8).Replace("'", "''");
                        }
                    }
                    nDataType = Convert.ToInt16(axF1Book1.get_TextRC(i, 9));
                    nDataLength = Convert.ToInt16(axF1Book1.get_TextRC(i, 10));
                    bISEnum = Convert.ToInt16(axF1Book1.get_TextRC(i, 11));
                    // When the flag is not 1 the enum code variables keep their values from
                    // earlier rows, but only the enumerated branches below use them.
                    if (bISEnum == 1)
                    {
                        strEnumBigClsCode = axF1Book1.get_TextRC(i, 12);
                        if (strEnumBigClsCode.Length > 0)
                        {
                            if (bTxt)
                            {
                                strEnumBigClsCode = axF1Book1.get_TextRC(i, 12).Substring(1).Replace("'", "''");
                            }
                            else
                            {
                                strEnumBigClsCode = axF1Book1.get_TextRC(i, 12).Replace("'", "''");
                            }
                        }
                        strEnumClsCode = axF1Book1.get_TextRC(i, 13);
                        if (strEnumClsCode.Length > 0)
                        {
                            if (bTxt)
                            {
                                strEnumClsCode = axF1Book1.get_TextRC(i, 13).Substring(1).Replace("'", "''");
                            }
                            else
                            {
                                strEnumClsCode = axF1Book1.get_TextRC(i, 13).Replace("'", "''");
                            }
                        }
                    }
                    // Imported rows are never marked as super indicators; bIsSuper is always 0.
                    bIsSuper = 0;
                    sRemark = axF1Book1.get_TextRC(i, 15);
                    if (sRemark.Length > 0)
                    {
                        if (bTxt)
                        {
                            sRemark = axF1Book1.get_TextRC(i, 15).Substring(1).Replace("'", "''");
                        }
                        else
                        {
                            sRemark = axF1Book1.get_TextRC(i, 15).Replace("'", "''");
                        }
                    }
                    bIsStop = Convert.ToInt16(axF1Book1.get_TextRC(i, 16));
                    sAssistant = axF1Book1.get_TextRC(i, 17);
                    if (sAssistant.Length > 0)
                    {
                        if (bTxt)
                        {
                            sAssistant = axF1Book1.get_TextRC(i, 17).Substring(1).Replace("'", "''");
                        }
                        else
                        {
                            sAssistant = axF1Book1.get_TextRC(i, 17).Replace("'", "''");
                        }
                    }
                    #endregion

                    #region 操作
                    if (nNewCount != 0)
                    { //该指标在数据库里存在
                        // operationType 0 overwrites the existing row and 1 leaves it untouched.
                        // Any other value shows QueryOpeartion, which receives this instance, for
                        // the current code, and after it closes the row is overwritten unless
                        // operationType is now 1 or 3.
                        if (operationType == 0)
                        {//覆盖相同编码的指标
                            if (nDataType == 1)//字符
                            {
                                if (bISEnum == 1)//枚举
                                {
                                    if (sParentCode == "")
                                    {
                                        // Updates match sTargetCode and class only, so every
                                        // year's row with that code is overwritten and moved to
                                        // strTargetYear.
                                        strSql = "Update Target set bIsTarget=" + bIsTarget + ",sTargetName='" + sTargetName + "',sTargetYear='" + strTargetYear + "',sAssistant='" + sAssistant + "',sTargetRemark='" + sTargetRemark + "',nDataType=" + nDataType + ",bIsEnum=" + bISEnum + ",sEnumBigClsCode='" + strEnumBigClsCode + "',";
                                        strSql += "sEnumClsCode='" + strEnumClsCode + "',bIsSuper=" + bIsSuper + ",sRemark='" + sRemark + "',sParentCode=null,bIsStop=" + bIsStop + " where sTargetCode='" + sTargetCode + "' and sTargetClsCode='" + sTargetClsCode + "'";
                                    }
                                    else
                                    {
                                        strSql = "Update Target set bIsTarget=" + bIsTarget + ",sTargetName='" + sTargetName + "',sTargetYear='" + strTargetYear + "',sAssistant='" + sAssistant + "',sTargetRemark='" + sTargetRemark + "',nDataType=" + nDataType + ",bIsEnum=" + bISEnum + ",sEnumBigClsCode='" + strEnumBigClsCode + "',";
                                        strSql += "sEnumClsCode='" + strEnumClsCode + "',bIsSuper=" + bIsSuper + ",sRemark='" + sRemark + "',sParentCode='" + sParentCode + "',bIsStop=" + bIsStop + " where sTargetCode='" + sTargetCode + "' and sTargetClsCode='" + sTargetClsCode + "'";
                                    }
                                }
                                else
                                {//不是枚举
                                    if (sParentCode == "")
                                    {
                                        strSql = "Update Target set bIsTarget=" + bIsTarget + ",sTargetName='" + sTargetName + "',sTargetYear='" + strTargetYear + "',sAssistant='" + sAssistant + "',sTargetRemark='" + sTargetRemark + "',nDataType=" + nDataType + ",bIsEnum=" + bISEnum + ",";
                                        strSql += "bIsSuper=" + bIsSuper + ",sRemark='" + sRemark + "' ,sParentCode=null,bIsStop=" + bIsStop + " where sTargetCode='" + sTargetCode + "' and sTargetClsCode='" + sTargetClsCode + "'";
                                    }
                                    else
                                    {
                                        strSql = "Update Target set bIsTarget=" + bIsTarget + ",sTargetName='" + sTargetName + "',sTargetYear='" + strTargetYear + "',sAssistant='" + sAssistant + "',sTargetRemark='" + sTargetRemark + "',nDataType=" + nDataType + ",bIsEnum=" + bISEnum + ",";
                                        strSql += "bIsSuper=" + bIsSuper + ",sRemark='" + sRemark + "' ,sParentCode='" + sParentCode + "',bIsStop=" + bIsStop + " where sTargetCode='" + sTargetCode + "' and sTargetClsCode='" + sTargetClsCode + "'";
                                    }
                                }
                            }
                            else
                            {//数值
                                if (sParentCode == "")
                                {
                                    // The numeric variant also sets sTargetCode to the same value
                                    // it matches on, which leaves the code unchanged.
                                    strSql = "Update Target set sTargetCode='" + sTargetCode + "',bIsTarget=" + bIsTarget + ",sTargetName='" + sTargetName + "',sTargetYear='" + strTargetYear + "',sAssistant='" + sAssistant + "',sTargetRemark='" + sTargetRemark + "',nDataType=" + nDataType + ",bIsEnum=0,bIsSuper=" + bIsSuper + ",sRemark='" + sRemark + "',sParentCode=null,bIsStop="+bIsStop+"";
                                    strSql += " where sTargetCode='" + sTargetCode + "' and sTargetClsCode='" + sTargetClsCode + "'";
                                }
                                else
                                {
                                    strSql = "Update Target set sTargetCode='" + sTargetCode + "',bIsTarget=" + bIsTarget + ",sTargetName='" + sTargetName + "',sTargetYear='" + strTargetYear + "',sAssistant='" + sAssistant + "',sTargetRemark='" + sTargetRemark + "',nDataType=" + nDataType + ",bIsEnum=0,bIsSuper=" + bIsSuper + ",sRemark='" + sRemark + "',sParentCode='" + sParentCode + "',bIsStop=" + bIsStop + "";
                                    strSql += " where sTargetCode='" + sTargetCode + "' and sTargetClsCode='" + sTargetClsCode + "'";
                                }
                            }
                            // Each statement runs through DBAccess without an enclosing
                            // transaction, so rows updated before a later failure stay updated.
                            accObj.ExecuteNonQuery(true, OrganizeUnitType.LocalDataBase, CommandType.Text, strSql);


                        }
                        else if (operationType != 1)
                        {//询问方式
                            // ShowDialog blocks until the dialog closes; operationType is then
                            // read again, so the choice made there governs this row and the rows
                            // that follow.
                            QueryOpeartion selectQ = new QueryOpeartion(this, sTargetCode);
                            selectQ.ShowDialog();

                            if (operationType != 1 && operationType != 3)
                            {
                                if (nDataType == 1)//字符
                                {
                                    if (bISEnum == 1)//枚举
                                    {
                                        if (sParentCode == "")
                                        {
                                            strSql = "Update Target set bIsTarget=" + bIsTarget + ",sTargetName='" + sTargetName + "',sTargetYear='" + strTargetYear + "',sAssistant='" + sAssistant + "',sTargetRemark='" + sTargetRemark + "',nDataType=" + nDataType + ",bIsEnum=" + bISEnum + ",sEnumBigClsCode='" + strEnumBigClsCode + "',";
                                            strSql += "sEnumClsCode='" + strEnumClsCode + "',bIsSuper=" + bIsSuper + ",sRemark='" + sRemark + "',sParentCode=null,bIsStop=" + bIsStop + " where sTargetCode='" + sTargetCode + "' and sTargetClsCode='" + sTargetClsCode + "'";
                                        }
                                        else
                                        {
                                            strSql = "Update Target set bIsTarget=" + bIsTarget + ",sTargetName='" + sTargetName + "',sTargetYear='" + strTargetYear + "',sAssistant='" + sAssistant + "',sTargetRemark='" + sTargetRemark + "',nDataType=" + nDataType + ",bIsEnum=" + bISEnum + ",sEnumBigClsCode='" + strEnumBigClsCode + "',";
                                            strSql += "sEnumClsCode='" + strEnumClsCode + "',bIsSuper=" + bIsSuper + ",sRemark='" + sRemark + "',sParentCode='" + sParentCode + "',bIsStop=" + bIsStop + " where sTargetCode='" + sTargetCode + "' and sTargetClsCode='" + sTargetClsCode + "'";
                                        }
                                    }
                                    else
                                    {//不是枚举
                                        if (sParentCode == "")
                                        {
                                            strSql = "Update Target set bIsTarget=" + bIsTarget + ",sTargetName='" + sTargetName + "',sTargetYear='" + strTargetYear + "',sAssistant='" + sAssistant + "',sTargetRemark='" + sTargetRemark + "',nDataType=" + nDataType + ",bIsEnum=" + bISEnum + ",";
                                            strSql += "bIsSuper=" + bIsSuper + ",sRemark='" + sRemark + "' ,sParentCode=null,bIsStop=" + bIsStop + " where sTargetCode='" + sTargetCode + "' and sTargetClsCode='" + sTargetClsCode + "'";
                                        }
                                        else
                                        {
                                            strSql = "Update Target set bIsTarget=" + bIsTarget + ",sTargetName='" + sTargetName + "',sTargetYear='" + strTargetYear + "',sAssistant='" + sAssistant + "',sTargetRemark='" + sTargetRemark + "',nDataType=" + nDataType + ",bIsEnum=" + bISEnum + ",";
                                            strSql += "bIsSuper=" + bIsSuper + ",sRemark='" + sRemark + "' ,sParentCode='" + sParentCode + "',bIsStop=" + bIsStop + " where sTargetCode='" + sTargetCode + "' and sTargetClsCode='" + sTargetClsCode + "'";
                                        }
                                    }
                                }
                                else
                                {//数值
                                    if (sParentCode == "")
                                    {
                                        strSql = "Update Target set sTargetCode='" + sTargetCode + "',bIsTarget=" + bIsTarget + ",sTargetName='" + sTargetName + "',sTargetYear='" + strTargetYear + "',sAssistant='" + sAssistant + "',sTargetRemark='" + sTargetRemark + "',nDataType=" + nDataType + ",bIsEnum=0,bIsSuper=" + bIsSuper + ",sRemark='" + sRemark + "',sParentCode=null,bIsStop=" + bIsStop + "";
                                        strSql += " where sTargetCode='" + sTargetCode + "' and sTargetClsCode='" + sTargetClsCode + "'";
                                    }
                                    else
                                    {
                                        strSql = "Update Target set sTargetCode='" + sTargetCode + "',bIsTarget=" + bIsTarget + ",sTargetName='" + sTargetName + "',sTargetYear='" + strTargetYear + "',sAssistant='" + sAssistant + "',sTargetRemark='" + sTargetRemark + "',nDataType=" + nDataType + ",bIsEnum=0,bIsSuper=" + bIsSuper + ",sRemark='" + sRemark + "',sParentCode='" + sParentCode + "',bIsStop=" + bIsStop + "";
                                        strSql += " where sTargetCode='" + sTargetCode + "' and sTargetClsCode='" + sTargetClsCode + "'";
                                    }
                                }
                                accObj.ExecuteNonQuery(true,OrganizeUnitType.LocalDataBase,CommandType.Text,strSql);
                            }
                         }
                    }
                    else
                    {
                        #region 在数据库中没有这个编号,增加
                        if (nDataType == 1)//字符
                        {
                            if (bISEnum == 1)//枚举型
                            {
                                // The enumerated insert with a parent writes bIsEnum as the
                                // literal 1, the others use the parsed flag; on this branch both
                                // equal 1.
                                if (sParentCode != "")
                                {
                                    strSql = "Insert into Target(sTargetCode,nBrotherID,nLevel,sParentCode,bIsTarget,sTargetName,sTargetRemark,sAssistant,nDataType,nDataLength,bIsEnum,sEnumBigClsCode,sEnumClsCode,bIsSuper,sTargetClsCode,sRemark,bIsStop,sTargetYear) ";
                                    strSql += "values('" + sTargetCode + "'," + nBrotherID + "," + nLevel + ",'" + sParentCode + "'," + bIsTarget + ",'" + sTargetName + "','" + sTargetRemark + "','" + sAssistant + "'," + nDataType + "," + nDataLength + ",1,'" + strEnumBigClsCode + "','" + strEnumClsCode + "'," + bIsSuper + ",'" + sTargetClsCode + "','" + sRemark + "'," + bIsStop + ",'" + strTargetYear + "')";
                                }
                                else
                                {
                                    strSql = "Insert into Target(sTargetCode,nBrotherID,nLevel,bIsTarget,sTargetName,sTargetRemark,sAssistant,nDataType,nDataLength,bIsEnum,sEnumBigClsCode,sEnumClsCode,bIsSuper,sTargetClsCode,sRemark,bIsStop,sTargetYear) ";
                                    strSql += "values('" + sTargetCode + "'," + nBrotherID + "," + nLevel + "," + bIsTarget + ",'" + sTargetName + "','" + sTargetRemark + "','" + sAssistant + "'," + nDataType + "," + nDataLength + "," + bISEnum + ",'" + strEnumBigClsCode + "','" + strEnumClsCode + "'," + bIsSuper + ",'" + sTargetClsCode + "','" + sRemark + "'," + bIsStop + ",'" + strTargetYear + "')";
                                }
                            }
                            else
                            {
                                if (sParentCode != "")
                                {
                                    strSql = "Insert into Target(sTargetCode,nBrotherID,nLevel,sParentCode,bIsTarget,sTargetName,sTargetRemark,sAssistant,nDataType,nDataLength,bIsEnum,bIsSuper,sTargetClsCode,sRemark,bIsStop,sTargetYear) ";
                                    strSql += "values('" + sTargetCode + "'," + nBrotherID + "," + nLevel + ",'" + sParentCode + "'," + bIsTarget + ",'" + sTargetName + "','" + sTargetRemark + "','" + sAssistant + "'," + nDataType + "," + nDataLength + "," + bISEnum + "," + bIsSuper + ",'" + sTargetClsCode + "','" + sRemark + "'," + bIsStop + ",'" + strTargetYear + "')";
                                }
                                else
                                {
                                    strSql = "Insert into Target(sTargetCode,nBrotherID,nLevel,bIsTarget,sTargetName,sTargetRemark,sAssistant,nDataType,nDataLength,bIsEnum,bIsSuper,sTargetClsCode,sRemark,bIsStop,sTargetYear) ";
                                    strSql += "values('" + sTargetCode + "'," + nBrotherID + "," + nLevel + "," + bIsTarget + ",'" + sTargetName + "','" + sTargetRemark + "','" + sAssistant + "'," + nDataType + "," + nDataLength + "," + bISEnum + "," + bIsSuper + ",'" + sTargetClsCode + "','" + sRemark + "'," + bIsStop + ",'" + strTargetYear + "')";
                                }
                            }
                        }
                        else//数值
                        {
                            if (sParentCode != "")
                            {
                                strSql = "Insert into Target(sTargetCode,nBrotherID,nLevel,sParentCode,bIsTarget,sTargetName,sTargetRemark,sAssistant,nDataType,nDataLength,bIsEnum,bIsSuper,sTargetClsCode,sRemark,bIsStop,sTargetYear) ";
                                strSql += "values('" + sTargetCode + "'," + nBrotherID + "," + nLevel + ",'" + sParentCode + "'," + bIsTarget + ",'" + sTargetName + "','" + sTargetRemark + "','" + sAssistant + "'," + nDataType + "," + nDataLength + ",0," + bIsSuper + ",'" + sTargetClsCode + "','" + sRemark + "'," + bIsStop + ",'" + strTargetYear + "')";
                            }
                            else
                            {
                                strSql = "Insert into Target(sTargetCode,nBrotherID,nLevel,bIsTarget,sTargetName,sTargetRemark,sAssistant,nDataType,nDataLength,bIsEnum,bIsSuper,sTargetClsCode,sRemark,bIsStop,sTargetYear) ";
                                strSql += "values('" + sTargetCode + "'," + nBrotherID + "," + nLevel + "," + bIsTarget + ",'" + sTargetName + "','" + sTargetRemark + "','" + sAssistant + "'," + nDataType + "," + nDataLength + ",0," + bIsSuper + ",'" + sTargetClsCode + "','" + sRemark + "'," + bIsStop + ",'" + strTargetYear + "')";
                            }
                        }
                        // New rows receive the computed nBrotherID, the level from column 4 and
                        // the import year strTargetYear.
                        accObj.ExecuteNonQuery(true, OrganizeUnitType.LocalDataBase, CommandType.Text, strSql);
                        #endregion
                    }
                    #endregion

                    pro.Number += 1;
                    pro.Refresh();
                    pro.RefreshProgressBar();
                }
                pro.Close();

                return 0;
            }
            catch(Exception)
            {
                pro.Close();
                return 6;
            }
            #endregion
        }
        #endregion

        #region 读Excel文件
        private int ImportFromXls(Hashtable data)
        {
            // Same as ImportFromTxt but with bTxt false, so cell text is used as read without
            // removing a first character.
            AxTTF160.AxF1Book axF1Book1 = (AxTTF160.AxF1Book)data["axF1Book1"];
            string fileName = data["fileName"].ToString();
            short TheStatus;

            axF1Book1.Read(fileName, out TheStatus);
            int result = ImportFromVts(axF1Book1, data, false);

            return result;
        }
        #endregion
		
        #region 读老Excel文件
        private int ImportFromOldVts(AxTTF160.AxF1Book axF1Book1,Hashtable data)
        {
            // Imports an older sheet layout: data starts at row 3, with the code in column 1, the
            // name in column 3 and the remark in column 4. Parent and level are derived from the
            // code itself, and every row is stored as a numeric, non-enumerated target row with an
            // empty sRemark and no year. Returns 0, or 6 after showing the failing code.
            string sTargetClsCode = data["sTargetClsCode"].ToString();
            string sParentCode;
            string sSql="";
            string sTargetCode="";
            string sTargetName="";
            string sTargetRemark="";
            string sAssistant="";
            int nBrotherID,nLevel,result;
            short nDataType=0,nDataLength=0,bIsSuper=0;
            short bIsTarget=1,bIsStop=0;
            object maxBrotherID;
			
            DBAccess accObj = new DBAccess();
            DataTable dataTable=accObj.ExecuteDataset(true,OrganizeUnitType.LocalDataBase,CommandType.Text,"select * from target where sTargetClsCode='"+sTargetClsCode+"'").Tables[0];

            int max=axF1Book1.LastRow;

            ProgressForTarget pro=new ProgressForTarget();
            pro.Maximum=max-2;
            pro.Number=0;
            pro.Show();

            try
            {
                for(int i=3;i<=max;i++)
                {
                    sTargetCode=axF1Book1.get_TextRC(i,1);

                    if(sTargetCode.Length>2)
                    {
                        // A code is its parent's code plus two characters: code 010203 gets parent
                        // 0102, while codes of two characters or fewer are top-level.
                        sParentCode=sTargetCode.Substring(0,sTargetCode.Length-2);
                    }
                    else
                    {
                        sParentCode="";
                    }
				
                    if(sParentCode!="")
                    {
                        maxBrotherID=accObj.ExecuteScalar(true,OrganizeUnitType.LocalDataBase,CommandType.Text,"Select Max(nBrotherID) from Target where sParentCode='" + sParentCode +"' and sTargetClsCode='" + sTargetClsCode +"'");
                    }
                    else
                    {
                        maxBrotherID=accObj.ExecuteScalar(true,OrganizeUnitType.LocalDataBase,CommandType.Text,"Select Max(nBrotherID) from Target where sParentCode is null and sTargetClsCode='" + sTargetClsCode +"'");
                    }
                    if(maxBrotherID==System.DBNull.Value)
                    {
                        nBrotherID=1;
                    }
                    else
                    {
                        nBrotherID=Convert.ToInt32(maxBrotherID)+1;
                    }
	
                    // The level is half the parent code's length minus one: parent 0102 gives 1,
                    // parent 01 gives 0, and a top-level code, whose parent is empty, gives -1.
                    nLevel=sParentCode.Length/2-1;
                    sTargetName=axF1Book1.get_TextRC(i,3);
                    sTargetRemark=axF1Book1.get_TextRC(i,4);

                    sAssistant="";
                    // The assistant text holds one letter from gFunGetCharPY for each character of
                    // the name.
                    for(int j=0;j<sTargetName.Length;j++)
                    {
                        char ch=sTargetName[j];
                        sAssistant=sAssistant+System.Convert.ToString((gFunGetCharPY(ch.ToString())));
                    }

                    // Existence is checked against the snapshot read once before the loop, by code
                    // and class.
                    DataRow[] rows =dataTable.Select("sTargetCode='"+sTargetCode+"' and sTargetClsCode='"+sTargetClsCode+"'");
                    if(rows.Length>0)
						
                    {
                        // Same overwrite, skip and dialog rules as ImportFromVts.
                        if(operationType==0)
                        {
                            if(sParentCode=="")
                            {
                                sSql="Update Target set sTargetCode='"+sTargetCode+"',bIsTarget="+bIsTarget+",sTargetName='"+sTargetName+"',sAssistant='"+ sAssistant + "',sTargetRemark='"
                                    +sTargetRemark+"',nDataType="+nDataType+",bIsEnum=0,bIsSuper="+bIsSuper+",sRemark='"+
                                    "',sParentCode=null,bIsStop="+bIsStop+" where sTargetCode='"+sTargetCode+"' and sTargetClsCode='"+sTargetClsCode+"'";
                            }
                            else
                            {
                                sSql="Update Target set sTargetCode='"+sTargetCode+"',bIsTarget="+bIsTarget+",sTargetName='"+sTargetName+"',sAssistant='"+ sAssistant + "',sTargetRemark='"+
                                    sTargetRemark+"',nDataType="+nDataType+",bIsEnum=0,bIsSuper="+bIsSuper+",sRemark='"+
                                    "',sParentCode='"+sParentCode+"',bIsStop="+bIsStop+" where sTargetCode='"+sTargetCode+"' and sTargetClsCode='"+sTargetClsCode+"'";
                            }
						
                            accObj.ExecuteNonQuery(true,OrganizeUnitType.LocalDataBase,CommandType.Text,sSql);


                        }
                        else if(operationType!=1)//询问方式
                        {
                            QueryOpeartion selectQ=new QueryOpeartion(this,sTargetCode);
                            selectQ.ShowDialog();

                            if(operationType!=1 && operationType!=3)
                            {
                                if(sParentCode=="")
                                {
                                    sSql="Update Target set sTargetCode='"+sTargetCode+"',bIsTarget="+bIsTarget+",sTargetName='"+sTargetName+"',sAssistant='"+ sAssistant + "',sTargetRemark='"+
                                        sTargetRemark+"',nDataType="+nDataType+",bIsEnum=0,bIsSuper="+bIsSuper+",sRemark='"+
                                        "',sParentCode=null,bIsStop="+bIsStop+" where sTargetCode='"+sTargetCode+"' and sTargetClsCode='"+sTargetClsCode+"'";
                                }
                                else
                                {
                                    sSql="Update Target set sTargetCode='"+sTargetCode+"',bIsTarget="+bIsTarget+",sTargetName='"+sTargetName+"',sAssistant='"+ sAssistant + "',sTargetRemark='"+
                                        sTargetRemark+"',nDataType="+nDataType+",bIsEnum=0,bIsSuper="+bIsSuper+",sRemark='"+
                                        "',sParentCode='"+sParentCode+"',bIsStop="+bIsStop+" where sTargetCode='"+sTargetCode+"' and sTargetClsCode='"+sTargetClsCode+"'";
                                }
							
                                accObj.ExecuteNonQuery(true,OrganizeUnitType.LocalDataBase,CommandType.Text,sSql);
                            }
                        }
                    }
                    else
                    {
                        if(sParentCode!="")
                        {
                            // Inserts here write no sTargetYear and an empty sRemark.
                            sSql="Insert into Target(sTargetCode,nBrotherID,nLevel,sParentCode,bIsTarget,sTargetName,sTargetRemark,sAssistant,nDataType,";
                            sSql+="nDataLength,bIsEnum,bIsSuper,sTargetClsCode,sRemark,bIsStop) ";
                            sSql+="values('"+sTargetCode+"',"+nBrotherID+","+nLevel+",'"+sParentCode+"',"+bIsTarget+",'"+sTargetName+"','" +sTargetRemark + "','" + sAssistant + "',"+nDataType +","+nDataLength+",0,"+bIsSuper+",'" + sTargetClsCode + "','',"+bIsStop+")";
                        }
                        else
                        {
                            sSql="Insert into Target(sTargetCode,nBrotherID,nLevel,bIsTarget,sTargetName,sTargetRemark,sAssistant,nDataType,";
                            sSql+="nDataLength,bIsEnum,bIsSuper,sTargetClsCode,sRemark,bIsStop) ";
                            sSql+="values('"+sTargetCode+"',"+nBrotherID+","+nLevel+","+bIsTarget+",'"+sTargetName+"','" +sTargetRemark + "','" + sAssistant + "',"+nDataType +","+nDataLength+",0,"+bIsSuper+",'" + sTargetClsCode + "','',"+bIsStop+")";
                        }

                        accObj.ExecuteNonQuery(true,OrganizeUnitType.LocalDataBase,CommandType.Text,sSql);
                    }

                    pro.Number+=1;
                    pro.Refresh();
                    pro.RefreshProgressBar();
                }
                pro.Close();
                result=0;
            }
            catch(Exception)
            {
                pro.Close();
                // The code of the row being processed when the failure happened is shown in a
                // message box before 6 is returned.
                MessageBox.Show(sTargetCode);
                result=6;
            }

            return result;
        }
        #endregion
		
        #region 导入Access
        private int ImportFromMdb(Hashtable data)
        {
            // operationType is reset to -1, so any earlier OperationType value is discarded and
            // the first existing code opens the QueryOpeartion dialog.
            operationType=-1;
            DataRow currentRow;
			
            string fileName = data["fileName"].ToString();
            string sTargetClsCode = data["sTargetClsCode"].ToString();
            string strTargetYear=data["sTargetYear"].ToString();
            // sParentCode1 becomes the parent of the imported level-0 rows, and OldLevel is added
            // to every imported level.
            string sParentCode1 = data["sParentCode1"].ToString();
            int nOldLevel=Convert.ToInt32(data["OldLevel"].ToString());
			
            //导入目的指标类下的指标编码前缀
            string strAllTargetCode=data["strAllTargetCode"].ToString();
			
            //导副本
            string newFileName = Path.GetTempFileName();
            // GetTempFileName creates an empty .tmp file; appending .mdb names a different path,
            // which is checked before the source is copied there. All later edits go to this copy,
            // never to the user's file.
            newFileName += ".mdb";

            if(!File.Exists(newFileName))
                File.Copy(fileName,newFileName,true);
			
            fileName=newFileName;
			
            string sTargetCode="";
            string sParentCode,sParentCodeTemp,sTargetName,sTargetRemark,sRemark,sAssistant;
            string strEnumBigClsCode,strEnumClsCode,strSql;
            int nBrotherID,nLevel;
            short bIsTarget,nDataType,nDataLength,bISEnum,bIsSuper,bIsStop;
            object maxBrotherID;
            ProgressForTarget pro=new ProgressForTarget();

            try
            {
                OleDbConnection conn = new OleDbConnection("Provider=Microsoft.Jet.OleDb.4.0;Data Source="+fileName+";");			
                conn.Open();

                // The parent code of one level-0 row in the copy shows whether the rows already
                // hang under sParentCode1.
                string sSql="Select top 1 * from Target where nLevel = 0";
                DataSet data0=new DataSet();
                OleDbCommand cmd1=new OleDbCommand(sSql,conn);
                OleDbDataAdapter adapter1=new OleDbDataAdapter(cmd1);
                adapter1.Fill(data0);		
                if(data0.Tables[0].Rows.Count==0)
                {
                    sParentCodeTemp="";
                }
                else
                {
                    sParentCodeTemp=Convert.ToString(data0.Tables[0].Rows[0]["sParentCode"]);
                }

                sSql="Select * from Target";
                string sSql1="Update target Set sParentCode='" + sParentCode1 + "' Where nLevel=0";
                string strSql2="Update target Set sTargetCode='" + strAllTargetCode + "'+sTargetCode,sParentCode='" + strAllTargetCode + "'+sParentCode";
                DataSet dataSet=new DataSet();
                OleDbCommand cmd = new OleDbCommand(sSql, conn);
                // With a prefix and a different parent, every code and parent code in the copy is
                // prefixed, so prefix 01 turns 0203 into 010203, and then level-0 rows are
                // attached to sParentCode1. Prefixing first keeps sParentCode1 from being prefixed
                // too. With no prefix (-1) only the re-parenting runs; with a prefix and a
                // matching parent the copy is left as is.
                if(strAllTargetCode!="-1" && sParentCode1!=sParentCodeTemp)
                {
                    OleDbCommand cmd2 = new OleDbCommand(strSql2, conn);
                    cmd2.ExecuteNonQuery();

                    OleDbCommand cmd3 = new OleDbCommand(sSql1, conn);
                    cmd3.ExecuteNonQuery();
                }
                else if(strAllTargetCode=="-1")
                {
                    OleDbCommand cmd3 = new OleDbCommand(sSql1, conn);
                    cmd3.ExecuteNonQuery();
                }

                OleDbDataAdapter adapter = new OleDbDataAdapter(cmd);
                adapter.Fill(dataSet);
				
                //对bIsEnum为1的行过滤
                DataRow[] rows=dataSet.Tables[0].Select("bIsEnum=1","");
                // Enumerated rows keep their settings only when they match the destination class:
                // the first enumerated row's big-class code is compared with the class's code in
                // TargetCls. On a mismatch every enumerated row is cleared; on a match each row's
                // enum class must exist in EnumCls.
                DBAccess accObj = new DBAccess();
                if(rows.Length>0)
                {
                    string curEnumBigClsCode=rows[0]["sEnumBigClsCode"].ToString();
                    string dbEnumBigClsCode=Convert.ToString(accObj.ExecuteScalar(true,OrganizeUnitType.LocalDataBase,CommandType.Text,"select sEnumBigClsCode from TargetCls where sTargetClsCode='" +sTargetClsCode + "'"));
                    if(curEnumBigClsCode != dbEnumBigClsCode)
                    {
                        foreach(DataRow row in rows)  
                        {
                            // These changes touch only the in-memory rows, which the loop below
                            // reads; the copied file is not updated.
                            row["bIsEnum"] = 0;
                            row["sEnumBigClsCode"] = "";
                            row["sEnumClsCode"] = "";
                        }
                    }
                    else
                    {
                        foreach(DataRow row in rows)
                        {
                            int count=Convert.ToInt32(accObj.ExecuteScalar(true,OrganizeUnitType.LocalDataBase,CommandType.Text,"select count(*) from EnumCls where sEnumBigClsCode='" +curEnumBigClsCode + "' and sEnumClsCode='" + row["sEnumClsCode"].ToString().Replace("'", "''") +"'"));
                            if(count==0)
                            {
                                row["bIsEnum"] = 0;
                                row["sEnumBigClsCode"] = "";
                                row["sEnumClsCode"] = "";
                            }
                        }
                    }
                }

                //一次取出表中的数据
                DataTable dbTable=accObj.ExecuteDataset(true,OrganizeUnitType.LocalDataBase,CommandType.Text,"select * from target where sTargetClsCode='" +sTargetClsCode + "'").Tables[0];

                pro.Maximum=50;
                pro.Number=0;
                pro.Show();


                int nCount=dataSet.Tables[0].Rows.Count;
                int nOld=0;
                int nBlood=0;

                for (int nIndex = 0; nIndex < nCount; nIndex++)
                {
                    currentRow = dataSet.Tables[0].Rows[nIndex];

                    sTargetCode=currentRow["sTargetCode"].ToString().Replace("'", "''");
                    //判断是否越过:数据库存在且是上级指标
                    DataRow[] datarows =dbTable.Select("sTargetCode ='"+sTargetCode+"' and sTargetYear='"+strTargetYear+"'");
                    // Codes that already exist in the import year as super indicators are skipped
                    // without update or progress step.
                    if(datarows.Length>0 && Convert.ToBoolean(datarows[0]["bIsSuper"]))
                    {
                        continue;
                    }
                    int nNewCount = datarows.Length;

                    //处理父编码和nBrotherID
                    sParentCode=Convert.ToString(currentRow["sParentCode"]).Replace("'", "''");
                    if(sParentCode!="")
                    {
                        // Sibling numbering ignores the year, as in ImportFromVts, and applies
                        // only to inserts.
                        maxBrotherID=accObj.ExecuteScalar(true,OrganizeUnitType.LocalDataBase,CommandType.Text,"Select Max(nBrotherID) from Target where sParentCode='" + sParentCode +"' and sTargetClsCode='" + sTargetClsCode +"'");
                    }
                    else
                    {
                        maxBrotherID=accObj.ExecuteScalar(true,OrganizeUnitType.LocalDataBase,CommandType.Text,"Select Max(nBrotherID) from Target where sParentCode is null and sTargetClsCode='" + sTargetClsCode + "'");
                    }
                    if(maxBrotherID==System.DBNull.Value)
                    {
                        nBrotherID=1;
                    }
                    else
                    {
                        nBrotherID=Convert.ToInt32(maxBrotherID)+1;
                    }
					
                    // Levels shift by OldLevel, the inverse of ExportToMdb: exported level 1 with
                    // OldLevel 2 becomes 3. When a prefix is given, a resulting level 0 is raised
                    // to 1.
                    nLevel=Convert.ToInt32(currentRow["nLevel"])+nOldLevel;
                    if(nLevel==0 && strAllTargetCode!="-1")
                    {
                        nLevel=1;
                    }
                    bIsTarget=Convert.ToInt16(currentRow["bIsTarget"]);
                    sTargetName=currentRow["sTargetName"].ToString().Replace("'","''");
                    sTargetRemark=currentRow["sTargetRemark"].ToString().Replace("'","''");
                    nDataType=Convert.ToInt16(currentRow["nDataType"]);
                    // DataRow lookup by name falls back to a case-insensitive match, so
                    // nDatalength finds the nDataLength column.
                    nDataLength=Convert.ToInt16(currentRow["nDatalength"]);
                    bISEnum=Convert.ToInt16(currentRow["bIsEnum"]);
                    bIsSuper=0;
                    sRemark=currentRow["sRemark"].ToString().Replace("'","''");
                    bIsStop=Convert.ToInt16(currentRow["bIsStop"]);
                    sAssistant=currentRow["sAssistant"].ToString().Replace("'","''");

                    if(nNewCount!=0)
                    {//该指标在数据库里存在
                        // Same overwrite, skip and dialog rules as ImportFromVts, but updates here
                        // also match the import year, so rows of other years keep their values.
                        if(operationType==0)
                        {//覆盖相同编码的指标
                            if(nDataType==1)//字符
                            {
                                if(bISEnum==1)//枚举
                                {
                                    strEnumBigClsCode=Convert.ToString(currentRow["sEnumBigClsCode"]);
                                    strEnumClsCode=Convert.ToString(currentRow["sEnumClsCode"]);
                                    if(sParentCode=="")
                                    {
                                        strSql="Update Target set bIsTarget=" + bIsTarget + ",sTargetName='" + sTargetName + "',sTargetYear='" + strTargetYear + "',sAssistant='" + sAssistant + "',sTargetRemark='" + sTargetRemark + "',nDataType=" + nDataType + ",bIsEnum=" + bISEnum + ",sEnumBigClsCode='" + strEnumBigClsCode + "',";
                                        strSql+="sEnumClsCode='" + strEnumClsCode + "',bIsSuper=" + bIsSuper + ",sRemark='" + sRemark + "',sParentCode=null,bIsStop=" + bIsStop + " where sTargetCode='" + sTargetCode + "' and sTargetClsCode='" + sTargetClsCode + "' and sTargetYear='" + strTargetYear + "'";
                                    }
                                    else
                                    {
                                        strSql="Update Target set bIsTarget=" + bIsTarget + ",sTargetName='" + sTargetName + "',sTargetYear='" + strTargetYear + "',sTargetRemark='" + sTargetRemark + "',nDataType=" + nDataType + ",bIsEnum=" + bISEnum + ",sEnumBigClsCode='" + strEnumBigClsCode + "',";
                                        strSql+="sEnumClsCode='" + strEnumClsCode + "',bIsSuper=" + bIsSuper + ",sRemark='" + sRemark + "',sParentCode='" + sParentCode + "',bIsStop=" + bIsStop + " where sTargetCode='" + sTargetCode + "' and sTargetClsCode='" + sTargetClsCode + "' and sTargetYear='" + strTargetYear + "'";
                                    }
                                }
                                else
                                {//不是枚举
                                    if(sParentCode=="")
                                    {
                                        strSql="Update Target set bIsTarget=" + bIsTarget + ",sTargetName='" + sTargetName + "',sTargetYear='" + strTargetYear + "',sAssistant='" + sAssistant + "',sTargetRemark='" + sTargetRemark + "',nDataType=" + nDataType + ",bIsEnum=" + bISEnum + ",";
                                        strSql+="bIsSuper=" + bIsSuper + ",sRemark='" + sRemark + "' ,sParentCode=null,bIsStop=" + bIsStop + " where sTargetCode='" + sTargetCode + "' and sTargetClsCode='" + sTargetClsCode + "' and sTargetYear='" + strTargetYear + "'";
                                    }
                                    else
                                    {
                                        strSql="Update Target set bIsTarget=" + bIsTarget + ",sTargetName='" + sTargetName + "',sTargetYear='" + strTargetYear + "',sAssistant='" + sAssistant + "',sTargetRemark='" + sTargetRemark + "',nDataType=" + nDataType + ",bIsEnum=" + bISEnum + ",";
                                        strSql+="bIsSuper=" + bIsSuper + ",sRemark='" + sRemark + "' ,sParentCode='" + sParentCode + "',bIsStop=" + bIsStop + " where sTargetCode='" + sTargetCode + "' and sTargetClsCode='" + sTargetClsCode + "' and sTargetYear='" + strTargetYear + "'";
                                    }
                                }
                            }
                            else
                            {//数值
                                if(sParentCode=="")
                                {
                                    strSql="Update Target set sTargetCode='" + sTargetCode + "',bIsTarget=" + bIsTarget + ",sTargetName='" + sTargetName + "',sTargetYear='" + strTargetYear + "',sAssistant='" + sAssistant + "',sTargetRemark='" + sTargetRemark + "',nDataType=" + nDataType + ",bIsEnum=0,bIsSuper=" + bIsSuper + ",sRemark='" + sRemark + "',sParentCode=null,bIsStop=" + bIsStop;
                                    strSql+=" where sTargetCode='" + sTargetCode + "' and sTargetClsCode='" + sTargetClsCode + "' and sTargetYear='" + strTargetYear + "'";
                                }
                                else
                                {
                                    strSql="Update Target set sTargetCode='" + sTargetCode + "',bIsTarget=" + bIsTarget + ",sTargetName='" + sTargetName + "',sTargetYear='" + strTargetYear + "',sAssistant='" + sAssistant + "',sTargetRemark='" + sTargetRemark + "',nDataType=" + nDataType + ",bIsEnum=0,bIsSuper=" + bIsSuper + ",sRemark='" + sRemark + "',sParentCode='" + sParentCode + "',bIsStop=" + bIsStop;
                                    strSql+=" where sTargetCode='" + sTargetCode + "' and sTargetClsCode='" + sTargetClsCode + "' and sTargetYear='" + strTargetYear + "'";
                                }
                            }
                            // Each statement runs alone through DBAccess with no transaction, so a
                            // later failure leaves earlier rows written.
                            accObj.ExecuteNonQuery(true,OrganizeUnitType.LocalDataBase,CommandType.Text,strSql);
                        }
                        else if(operationType!=1)
                        {//询问方式
                            QueryOpeartion selectQ=new QueryOpeartion(this,sTargetCode);
                            selectQ.ShowDialog();

                            if(operationType!=1 && operationType!=3)
                            {
                                if(nDataType==1)//字符
                                {
                                    if(bISEnum==1)//枚举
                                    {
                                        strEnumBigClsCode=Convert.ToString(currentRow["sEnumBigClsCode"]);
                                        strEnumClsCode=Convert.ToString(currentRow["sEnumClsCode"]);
                                        if(sParentCode=="")
                                        {
                                            strSql="Update Target set bIsTarget=" + bIsTarget + ",sTargetName='" + sTargetName + "',sTargetYear='" + strTargetYear + "',sAssistant='" + sAssistant + "',sTargetRemark='" + sTargetRemark + "',nDataType=" + nDataType + ",bIsEnum=" + bISEnum + ",sEnumBigClsCode='" + strEnumBigClsCode + "',";
                                            strSql+="sEnumClsCode='" + strEnumClsCode + "',bIsSuper=" + bIsSuper + ",sRemark='" + sRemark + "',sParentCode=null,bIsStop=" + bIsStop + " where sTargetCode='" + sTargetCode + "' and sTargetClsCode='" + sTargetClsCode + "' and sTargetYear='" + strTargetYear + "'";
                                        }
                                        else
                                        {
                                            strSql="Update Target set bIsTarget=" + bIsTarget + ",sTargetName='" + sTargetName + "',sTargetYear='" + strTargetYear + "',sAssistant='" + sAssistant + "',sTargetRemark='" + sTargetRemark + "',nDataType=" + nDataType + ",bIsEnum=" + bISEnum + ",sEnumBigClsCode='" + strEnumBigClsCode + "',";
                                            strSql+="sEnumClsCode='" + strEnumClsCode + "',bIsSuper=" + bIsSuper + ",sRemark='" + sRemark + "',sParentCode='" + sParentCode + "',bIsStop=" + bIsStop + " where sTargetCode='" + sTargetCode + "' and sTargetClsCode='" + sTargetClsCode + "' and sTargetYear='" + strTargetYear + "'";
                                        }
                                    }
                                    else
                                    {//不是枚举
                                        if(sParentCode=="")
                                        {
                                            strSql="Update Target set bIsTarget=" + bIsTarget + ",sTargetName='" + sTargetName + "',sTargetYear='" + strTargetYear + "',sAssistant='" + sAssistant + "',sTargetRemark='" + sTargetRemark + "',nDataType=" + nDataType + ",bIsEnum=" + bISEnum + ",";
                                            strSql+="bIsSuper=" + bIsSuper + ",sRemark='" + sRemark + "' ,sParentCode=null,bIsStop=" + bIsStop + " where sTargetCode='" + sTargetCode + "' and sTargetClsCode='" + sTargetClsCode + "' and sTargetYear='" + strTargetYear + "'";
                                        }
                                        else
                                        {
                                            strSql="Update Target set bIsTarget=" + bIsTarget + ",sTargetName='" + sTargetName + "',sTargetYear='" + strTargetYear + "',sAssistant='" + sAssistant + "',sTargetRemark='" + sTargetRemark + "',nDataType=" + nDataType + ",bIsEnum=" + bISEnum + ",";
                                            strSql+="bIsSuper=" + bIsSuper + ",sRemark='" + sRemark + "' ,sParentCode='" + sParentCode + "',bIsStop=" + bIsStop + " where sTargetCode='" + sTargetCode + "' and sTargetClsCode='" + sTargetClsCode + "' and sTargetYear='" + strTargetYear + "'";
                                        }
                                    }
                                }
                                else
                                {//数值
                                    if(sParentCode=="")
                                    {
                                        strSql="Update Target set sTargetCode='" + sTargetCode + "',bIsTarget=" + bIsTarget + ",sTargetName='" + sTargetName + "',sTargetYear='" + strTargetYear + "',sAssistant='" + sAssistant + "',sTargetRemark='" + sTargetRemark + "',nDataType=" + nDataType + ",bIsEnum=0,bIsSuper=" + bIsSuper + ",sRemark='" + sRemark + "',sParentCode=null,bIsStop=" + bIsStop;
                                        strSql+=" where sTargetCode='" + sTargetCode + "' and sTargetClsCode='" + sTargetClsCode + "' and sTargetYear='" + strTargetYear + "'";
                                    }
                                    else
                                    {
                                        strSql="Update Target set sTargetCode='" + sTargetCode + "',bIsTarget=" + bIsTarget + ",sTargetName='" + sTargetName + "',sTargetYear='" + strTargetYear + "',sAssistant='" + sAssistant + "',sTargetRemark='" + sTargetRemark + "',nDataType=" + nDataType + ",bIsEnum=0,bIsSuper=" + bIsSuper + ",sRemark='" + sRemark + "',sParentCode='" + sParentCode + "',bIsStop=" + bIsStop;
                                        strSql+=" where sTargetCode='" + sTargetCode + "' and sTargetClsCode='" + sTargetClsCode + "' and sTargetYear='" + strTargetYear + "'";
                                    }
                                }
                                accObj.ExecuteNonQuery(true,OrganizeUnitType.LocalDataBase,CommandType.Text,strSql);
                            }
                        }
                    }
                    else
                    {//在数据库中没有这个编号,增加
                        if(nDataType==1)//字符
                        {
                            if(bISEnum==1)//枚举型
                            {
                                strEnumBigClsCode=Convert.ToString(currentRow["sEnumBigClsCode"]);
                                strEnumClsCode=Convert.ToString(currentRow["sEnumClsCode"]);
                                if(sParentCode!="")
                                {
                                    strSql="Insert into Target(sTargetCode,nBrotherID,nLevel,sParentCode,bIsTarget,sTargetName,sTargetRemark,sAssistant,nDataType,nDataLength,bIsEnum,sEnumBigClsCode,sEnumClsCode,bIsSuper,sTargetClsCode,sRemark,bIsStop,sTargetYear) ";
                                    strSql+="values('" + sTargetCode + "'," + nBrotherID + "," + nLevel + ",'" + sParentCode + "'," + bIsTarget + ",'" + sTargetName + "','" + sTargetRemark + "','" + sAssistant + "'," + nDataType + "," + nDataLength + "," + bISEnum + ",'" + strEnumBigClsCode + "','" + strEnumClsCode + "'," + bIsSuper + ",'" + sTargetClsCode + "','" + sRemark + "'," + bIsStop + ",'" + strTargetYear + "')";
                                }
                                else
                                {
                                    strSql="Insert into Target(sTargetCode,nBrotherID,nLevel,bIsTarget,sTargetName,sTargetRemark,sAssistant,nDataType,nDataLength,bIsEnum,sEnumBigClsCode,sEnumClsCode,bIsSuper,sTargetClsCode,sRemark,bIsStop,sTargetYear) ";
                                    strSql+="values('" + sTargetCode + "'," + nBrotherID + "," + nLevel + "," + bIsTarget + ",'" + sTargetName + "','" + sTargetRemark + "','" + sAssistant + "'," + nDataType + "," + nDataLength + "," + bISEnum + ",'" + strEnumBigClsCode + "','" + strEnumClsCode + "'," + bIsSuper + ",'" + sTargetClsCode + "','" + sRemark + "'," + bIsStop + ",'" + strTargetYear + "')";
                                }
                            }
                            else
                            {
                                if(sParentCode!="")
                                {
                                    strSql="Insert into Target(sTargetCode,nBrotherID,nLevel,sParentCode,bIsTarget,sTargetName,sTargetRemark,sAssistant,nDataType,nDataLength,bIsEnum,bIsSuper,sTargetClsCode,sRemark,bIsStop,sTargetYear) ";
                                    strSql+="values('" + sTargetCode + "'," + nBrotherID + "," + nLevel + ",'" + sParentCode + "'," + bIsTarget + ",'" + sTargetName + "','" + sTargetRemark + "','" + sAssistant + "'," + nDataType + "," + nDataLength + "," + bISEnum + "," + bIsSuper + ",'" + sTargetClsCode + "','" + sRemark + "'," + bIsStop + ",'" + strTargetYear + "')";
                                }
                                else
                                {
                                    strSql="Insert into Target(sTargetCode,nBrotherID,nLevel,bIsTarget,sTargetName,sTargetRemark,sAssistant,nDataType,nDataLength,bIsEnum,bIsSuper,sTargetClsCode,sRemark,bIsStop,sTargetYear) ";
                                    strSql+="values('" + sTargetCode + "'," + nBrotherID + "," + nLevel + "," + bIsTarget + ",'" + sTargetName + "','" + sTargetRemark + "','" + sAssistant + "'," + nDataType + "," + nDataLength + "," + bISEnum + "," + bIsSuper + ",'" + sTargetClsCode + "','" + sRemark + "'," + bIsStop + ",'" + strTargetYear + "')";
                                }
                            }
                        }
                        else//数值
                        {
                            if(sParentCode!="")
                            {
                                strSql="Insert into Target(sTargetCode,nBrotherID,nLevel,sParentCode,bIsTarget,sTargetName,sTargetRemark,sAssistant,nDataType,nDataLength,bIsEnum,bIsSuper,sTargetClsCode,sRemark,bIsStop,sTargetYear) ";
                                strSql+="values('" + sTargetCode + "'," + nBrotherID + "," + nLevel + ",'" + sParentCode + "'," + bIsTarget + ",'" + sTargetName + "','" + sTargetRemark + "','" + sAssistant + "'," + nDataType + "," + nDataLength + ",0," + bIsSuper + ",'" + sTargetClsCode + "','" + sRemark + "'," + bIsStop + ",'" + strTargetYear + "')";
                            }
                            else
                            {
                                strSql="Insert into Target(sTargetCode,nBrotherID,nLevel,bIsTarget,sTargetName,sTargetRemark,sAssistant,nDataType,nDataLength,bIsEnum,bIsSuper,sTargetClsCode,sRemark,bIsStop,sTargetYear) ";
                                strSql+="values('" + sTargetCode + "'," + nBrotherID + "," + nLevel + "," + bIsTarget + ",'" + sTargetName + "','" + sTargetRemark + "','" + sAssistant + "'," + nDataType + "," + nDataLength + ",0," + bIsSuper + ",'" + sTargetClsCode + "','" + sRemark + "'," + bIsStop + ",'" + strTargetYear + "')";
                            }
                        }
                        // New rows take the computed nBrotherID, the shifted level and
                        // strTargetYear.
                        accObj.ExecuteNonQuery(true,OrganizeUnitType.LocalDataBase,CommandType.Text,strSql);
                    }

				
                    // Progress is scaled to 50 steps as in ExportToMdb; with no rows the loop body
                    // never runs.
                    nOld=((nIndex+1)*50)/nCount;
                    if (nOld > nBlood)
                    {
                        pro.Number=nOld;
                        pro.Refresh();
                        pro.RefreshProgressBar();
                        nBlood=nOld;
                    }
                }
                pro.Close();

                return 0;
            }
            catch
            {
                pro.Close();
                // Any exception, from opening the copy, the preparatory updates or a row
                // statement, returns 6; rows already written remain.
                return 6;
            }
        }

        #endregion
        #endregion
        #endregion
		
        #region 粘贴指标
        /// <summary>
        /// 功能说明:粘贴指标
        /// 
        /// Arguments:  data(Hashtable)
        /// </summary>
        /// <returns></returns>
        public int PasteTarget(Hashtable data)
        {
            // Copies the children of CopyNode, with their descendants, under PasteNode: codes
            // replace the copied node's code prefix with the paste node's code, levels shift by
            // the level difference, and the year becomes sTargetYears. Always returns 0; codes or
            // names that already exist are skipped and listed in warning messages.
            TreeNode tempCopyedNode=(TreeNode)data["CopyNode"];
            TreeNode tempPasteedNode=(TreeNode)data["PasteNode"];
            string sTargetClsCode = Convert.ToString(data["sTargetClsCode"]);
            string sCharTable="TA"+sTargetClsCode; //存放附加信息项的表
            string strTargetYears=Convert.ToString(data["sTargetYears"]);
            int nMaxCodeLength=Convert.ToInt32(data["maxCodeLength"]);

            //判断是否是最下级指标
            if(tempCopyedNode.Nodes.Count==0)
            {
                // A leaf has no children, so there is nothing to paste.
                return 0;
            }
			
            int copyedLevel,pasteedLevel;
            string sCopyedCode,sPasteedCode;

            DBAccess accObj=new DBAccess();
            if(Convert.ToString(tempCopyedNode.Tag)!="-1")
            {
                // Rows[0] requires the node's code to exist in the class; the lookup has no year
                // filter.
                DataSet copyedLevelTemp=accObj.ExecuteDataset(true,OrganizeUnitType.LocalDataBase,CommandType.Text,"Select sTargetCode,nLevel from Target where sTargetCode='" + Convert.ToString(tempCopyedNode.Tag) + "' and sTargetClsCode='" + sTargetClsCode + "'" );
                copyedLevel=Convert.ToInt32(copyedLevelTemp.Tables[0].Rows[0]["nLevel"]);
                sCopyedCode=copyedLevelTemp.Tables[0].Rows[0]["sTargetCode"].ToString();

            }
            else
            {
                // The root (-1) counts as one level above the smallest nLevel in the whole Target
                // table, all classes included, and has an empty code.
                copyedLevel=Convert.ToInt32(accObj.ExecuteScalar(true,OrganizeUnitType.LocalDataBase,CommandType.Text,"select min(nLevel) from Target"))-1;
                sCopyedCode="";
            }


            if(Convert.ToString(tempPasteedNode.Tag)!="-1")
            {
                DataSet pasteedLevelTemp=accObj.ExecuteDataset(true,OrganizeUnitType.LocalDataBase,CommandType.Text,"Select sTargetCode,nLevel from Target where sTargetCode='" + Convert.ToString(tempPasteedNode.Tag) + "' and sTargetClsCode='" + sTargetClsCode + "'" );
                pasteedLevel=Convert.ToInt32(pasteedLevelTemp.Tables[0].Rows[0]["nLevel"]);
                sPasteedCode=pasteedLevelTemp.Tables[0].Rows[0]["sTargetCode"].ToString();
            }
            else
            {
                pasteedLevel=Convert.ToInt32(accObj.ExecuteScalar(true,OrganizeUnitType.LocalDataBase,CommandType.Text,"select min(nLevel) from Target"))-1;
                sPasteedCode="";
            }
			
            // diffLevel moves copied rows: pasting from a level-1 node to a level-3 node adds 2,
            // so its level-2 children become level 4.
            int diffLevel=pasteedLevel-copyedLevel;

            string strSameCodes="";
            string strSameNames="";
            foreach(TreeNode node in  tempCopyedNode.Nodes)
            {
                // strSameCodes and strSameNames are passed by ref and collect skipped entries
                // across the whole recursion.
                pasteTarget(node,tempPasteedNode,sCopyedCode,sPasteedCode,sCharTable,diffLevel,sTargetClsCode,nMaxCodeLength,ref strSameCodes,ref strSameNames,strTargetYears);
            }

            if (strSameCodes !="")
            {
                // One warning lists every skipped code and another every skipped name; neither
                // changes the return value.
                SysUtil.WarningMsg("目的指标下已经有了编码为" + strSameCodes + "的指标\n因此这些指标没有被复制到目的指标下！");
            }
            if (strSameNames !="")
            {
                SysUtil.WarningMsg("目的指标下已经有了名称为" + strSameNames + "的指标\n因此这些指标没有被复制到目的指标下！");
            }
            return 0;
        }

        private void pasteTarget(TreeNode srcNode,TreeNode destNode,string srcCode,string destCode,string TableName,int diffLevel,string sTargetClsCode2,int maxCodeLength,ref string strSameCodes,ref string strSameNames,string sTargetYear)
        {
            // Copies one source node's Target row and TA row under destNode, then recurses into
            // its children, passing itself as the source parent and its new code as the
            // destination code.
            TreeNode CopyedNode=srcNode;
            TreeNode PasteedNode=destNode;

            string strTargetYear=sTargetYear;

            string sCopyedCode=srcCode;
            string sPasteedCode=destCode;

            DBAccess accObj=new DBAccess();
            string sCharTable=TableName;
            int diffLevel2=diffLevel;
            string sParentCode,sTargetName,sTargetRemark,sTargetClsCode;
            string tempCodeValue=System.Convert.ToString(CopyedNode.Tag);

            int nCount;
			
            string sql=null;
            
            // Reads the source row by class and code only; a missing row skips the node and its
            // whole subtree.
            DataSet dataSet=accObj.ExecuteDataset(true,OrganizeUnitType.LocalDataBase,CommandType.Text,"Select * from Target where sTargetCode='" + tempCodeValue+ "' and sTargetClsCode='" + sTargetClsCode2 + "'");
            if (dataSet.Tables[0].Rows.Count==0)
            {
                return;
            }
            DataRow currentRow=dataSet.Tables[0].Rows[0];

            tempCodeValue=currentRow["sTargetCode"].ToString();
			
            //处理编码
            if(tempCodeValue.Substring(0,sCopyedCode.Length)==sCopyedCode)
            {
                // When the code starts with the source parent's code, that prefix is replaced by
                // the destination code: copying 0102 from parent 01 to parent 05 gives 0502.
                // Otherwise the destination code is prepended. The Substring test throws when the
                // code is shorter than the source parent's code.
                tempCodeValue=sPasteedCode+tempCodeValue.Substring(sCopyedCode.Length,tempCodeValue.Length-sCopyedCode.Length);
            }
            else
            {
                tempCodeValue=sPasteedCode+tempCodeValue;
            }

			
            //处理brotherID
            int nBrotherID;
            // The sibling number is the largest under the destination parent plus one, or 1 for
            // the first child, counted across all years of the class.
            if(Convert.ToString(PasteedNode.Tag)!="-1")
            {
                if(Convert.ToInt32(accObj.ExecuteScalar(true,OrganizeUnitType.LocalDataBase,CommandType.Text,"Select count(*) from Target where sTargetClsCode='"+sTargetClsCode2+"' and sParentCode='"+Convert.ToString(PasteedNode.Tag)+"'"))==0)
                {
                    nBrotherID=1;
                }
                else
                {
                    nBrotherID=Convert.ToInt32(accObj.ExecuteScalar(true,OrganizeUnitType.LocalDataBase,CommandType.Text,"Select max(nBrotherID)+1 from Target where sTargetClsCode='"+sTargetClsCode2+"' and sParentCode='"+Convert.ToString(PasteedNode.Tag)+"'"));
                }
            }
            else
            {
                if(Convert.ToInt32(accObj.ExecuteScalar(true,OrganizeUnitType.LocalDataBase,CommandType.Text,"Select count(*) from Target where sTargetClsCode='"+sTargetClsCode2+"' and sParentCode is null"))==0)
                {
                    nBrotherID=1;
                }
                else
                {
                    nBrotherID=Convert.ToInt32(accObj.ExecuteScalar(true,OrganizeUnitType.LocalDataBase,CommandType.Text,"Select max(nBrotherID)+1 from Target where sTargetClsCode='"+sTargetClsCode2+"' and  sParentCode is null"));
                }
            }

            // The level is shifted by the fixed difference computed in PasteTarget, which the
            // recursion passes down unchanged.
            int nLevel=Convert.ToInt32(currentRow["nLevel"])+diffLevel2;
            // Children of the root are inserted without a parent; -1 is the marker tested below.
            sParentCode=Convert.ToString(PasteedNode.Tag)=="-1" ? "-1" : destCode;
            short bIsTarget=Convert.ToInt16(currentRow["bIsTarget"]);
            sTargetName=currentRow["sTargetName"].ToString().Replace("'", "''");

            short nDataType=Convert.ToInt16(currentRow["nDataType"]);
            short nDataLength=Convert.ToInt16(currentRow["nDatalength"]);
            short bIsEnum=Convert.ToInt16(currentRow["bIsEnum"]);
            short bIsSuper=Convert.ToInt16(currentRow["bIsSuper"]);
            sTargetClsCode=Convert.ToString(currentRow["sTargetClsCode"]);
            string sAssistant=currentRow["sAssistant"].ToString().Replace("'", "''");

            //编码长度超过允许长度时不粘贴
            if(tempCodeValue.Length>maxCodeLength)
            {
                return;
            }
			
            // j stays 1 when the node is to be copied and becomes 0 when its name clashes under
            // the destination parent or its new code already exists.
            int j=1;
            #region 判断是否在父结点下面已经存在相同的指标编码，相同的指标名称
            if(sParentCode!="-1")
            {
                if(Convert.ToInt32(accObj.ExecuteScalar(true,OrganizeUnitType.LocalDataBase,CommandType.Text,"Select count(*) from target where sTargetClsCode='" + sTargetClsCode2 +"' and sTargetName='" + sTargetName + "' and sParentCode='"+sParentCode+"'"))!=0)
                {
                    j=0;
                }
            }
            else
            {
                if(Convert.ToInt32(accObj.ExecuteScalar(true,OrganizeUnitType.LocalDataBase,CommandType.Text,"Select count(*) from target where sTargetClsCode='" + sTargetClsCode2 +"' and sTargetName='" + sTargetName + "' and sParentCode  is null"))!=0)
                {
                    j=0;
                }
            }
 
            // The new code is checked against the whole class, in any year.
            nCount=Convert.ToInt32(accObj.ExecuteScalar(true,OrganizeUnitType.LocalDataBase,CommandType.Text,"Select count(*) from Target where sTargetCode='" + tempCodeValue +"' and sTargetClsCode='" + sTargetClsCode2 +"'" ));
			
            // A code clash takes precedence: the node is listed only among codes even when its
            // name clashes too. Entries are joined with a full-width comma.
            if(nCount!=0)
            {
                if (strSameCodes != "")
                {
                    strSameCodes += "，"+tempCodeValue;
                }
                else
                {
                    strSameCodes += tempCodeValue;
                }
                j=0;
            }
            else if(j==0)
            {
                if (strSameNames != "")
                {
                    strSameNames += "，" + currentRow["sTargetName"];
                }
                else
                {
                    strSameNames += currentRow["sTargetName"];
                }
            }
            #endregion
			
			
            if(j!=0)
            {
                if(currentRow["sTargetRemark"]!=null)
                {
                    // A DBNull remark becomes the empty string through ToString.
                    sTargetRemark=currentRow["sTargetRemark"].ToString().Replace("'", "''");
                    if(bIsEnum==1)//枚举型
                    {
                        string strEnumBigClsCode=Convert.ToString(currentRow["sEnumBigClsCode"]);
                        string strEnumClsCode=Convert.ToString(currentRow["sEnumClsCode"]);

                        if(sParentCode!="-1")
                        {
                            sql="Insert into Target(sTargetCode,nBrotherID,nLevel,sParentCode,bIsTarget,sTargetName,sTargetRemark,nDataType,";
                            sql+="nDataLength,bIsEnum,sEnumBigClsCode,sEnumClsCode,bIsSuper,sTargetClsCode,sAssistant,sTargetYear) ";
                            sql+="values('"+tempCodeValue+"',"+nBrotherID+","+nLevel+",'"+sParentCode+"',"+bIsTarget+",'"+sTargetName+"','" +sTargetRemark + "',"+nDataType +","+nDataLength+","+bIsEnum+",'"+strEnumBigClsCode+"','"+strEnumClsCode+"',"+bIsSuper+",'" + sTargetClsCode + "','" + sAssistant + "','"+strTargetYear+"')";
                        }
                        else
                        {
                            sql="Insert into Target(sTargetCode,nBrotherID,nLevel,bIsTarget,sTargetName,sTargetRemark,nDataType,";
                            sql+="nDataLength,bIsEnum,sEnumBigClsCode,sEnumClsCode,bIsSuper,sTargetClsCode,sAssistant,sTargetYear) ";
                            sql+="values('"+tempCodeValue+"',"+nBrotherID+","+nLevel+","+bIsTarget+",'"+sTargetName+"','" +sTargetRemark + "',"+nDataType +","+nDataLength+","+bIsEnum+",'"+strEnumBigClsCode+"','"+strEnumClsCode+"',"+bIsSuper+",'" + sTargetClsCode + "','" + sAssistant + "','"+strTargetYear+"')";
                        }
                    }
                    else
                    {
                        if(sParentCode!="-1")
                        {
                            sql="Insert into Target(sTargetCode,nBrotherID,nLevel,sParentCode,bIsTarget,sTargetName,sTargetRemark,nDataType,";
                            sql+="nDataLength,bIsEnum,bIsSuper,sTargetClsCode,sAssistant,sTargetYear) ";
                            sql+="values('"+tempCodeValue+"',"+nBrotherID+","+nLevel+",'"+sParentCode+"',"+bIsTarget+",'"+sTargetName+"','" +sTargetRemark + "',"+nDataType +","+nDataLength+","+bIsEnum+","+bIsSuper+",'"+ sTargetClsCode + "','" + sAssistant + "','"+strTargetYear+"')";
                        }
                        else
                        {
                            sql="Insert into Target(sTargetCode,nBrotherID,nLevel,bIsTarget,sTargetName,sTargetRemark,nDataType,";
                            sql+="nDataLength,bIsEnum,bIsSuper,sTargetClsCode,sAssistant,sTargetYear) ";
                            sql+="values('"+tempCodeValue+"',"+nBrotherID+","+nLevel+","+bIsTarget+",'"+sTargetName+"','" +sTargetRemark + "',"+nDataType +","+nDataLength+","+bIsEnum+","+bIsSuper+",'"+sTargetClsCode + "','" + sAssistant + "','"+strTargetYear+"')";
                        }
                    }
                }
                else
                {
                    if(bIsEnum==1)//枚举型
                    {
                        string strEnumBigClsCode=Convert.ToString(currentRow["sEnumBigClsCode"]);
                        string strEnumClsCode=Convert.ToString(currentRow["sEnumClsCode"]);

                        if(sParentCode!="-1")
                        {
                            sql="Insert into Target(sTargetCode,nBrotherID,nLevel,sParentCode,bIsTarget,sTargetName,nDataType,";
                            sql+="nDataLength,bIsEnum,sEnumBigClsCode,sEnumClsCode,bIsSuper,sTargetClsCode,sAssistant,sTargetYear) ";
                            sql+="values('"+tempCodeValue+"',"+nBrotherID+","+nLevel+",'"+sParentCode+"',"+bIsTarget+",'"+sTargetName+"'," +nDataType +","+nDataLength+","+bIsEnum+",'"+strEnumBigClsCode+"','"+strEnumClsCode+"',"+bIsSuper+",'" + sTargetClsCode + "','"+sAssistant+"','"+strTargetYear+"')";
                        }
                        else
                        {
                            sql="Insert into Target(sTargetCode,nBrotherID,nLevel,bIsTarget,sTargetName,nDataType,";
                            sql+="nDataLength,bIsEnum,sEnumBigClsCode,sEnumClsCode,bIsSuper,sTargetClsCode,sAssistant,sTargetYear) ";
                            sql+="values('"+tempCodeValue+"',"+nBrotherID+","+nLevel+","+bIsTarget+",'"+sTargetName+"'," +nDataType +","+nDataLength+","+bIsEnum+",'"+strEnumBigClsCode+"','"+strEnumClsCode+"',"+bIsSuper+",'" + sTargetClsCode + "','"+sAssistant+"','"+strTargetYear+"')";
                        }
                    }
                    else
                    {
                        if(sParentCode!="-1")
                        {
                            sql="Insert into Target(sTargetCode,nBrotherID,nLevel,sParentCode,bIsTarget,sTargetName,nDataType,";
                            sql+="nDataLength,bIsEnum,bIsSuper,sTargetClsCode,sAssistant,sTargetYear) ";
                            sql+="values('"+tempCodeValue+"',"+nBrotherID+","+nLevel+",'"+sParentCode+"',"+bIsTarget+",'"+sTargetName+"'," +nDataType +","+nDataLength+","+bIsEnum+","+bIsSuper+",'" + sTargetClsCode + "','"+sAssistant+"','"+strTargetYear+"')";
                        }
                        else
                        {
                            sql="Insert into Target(sTargetCode,nBrotherID,nLevel,bIsTarget,sTargetName,nDataType,";
                            sql+="nDataLength,bIsEnum,bIsSuper,sTargetClsCode,sAssistant,sTargetYear) ";
                            sql+="values('"+tempCodeValue+"',"+nBrotherID+","+nLevel+","+bIsTarget+",'"+sTargetName+"'," +nDataType +","+nDataLength+","+bIsEnum+","+bIsSuper+",'" + sTargetClsCode + "','"+sAssistant+"','"+strTargetYear+"')";
                        }
                    }
                }				

                // The insert runs through DBAccess with no transaction, so rows pasted before a
                // later failure remain.
                accObj.ExecuteNonQuery(true,OrganizeUnitType.LocalDataBase,CommandType.Text,sql);

				
                //更新附加信息项的数值
                DataSet data1=accObj.ExecuteDataset(true,OrganizeUnitType.LocalDataBase,CommandType.Text,"Select * from TargetFieldStruct where sTargetClsCode='" + sTargetClsCode+ "' and sFieldName<>'sTargetCode'");
                // The source's TA row is found by the node's original code without a year filter,
                // and only the first row is used.
                DataSet data2=accObj.ExecuteDataset(true,OrganizeUnitType.LocalDataBase,CommandType.Text,"Select * from " + TableName + " where sTargetCode='" + Convert.ToString(CopyedNode.Tag)+ "'");

                if(data2.Tables[0].Rows.Count!=0)
                {
                    DataRow row=data2.Tables[0].Rows[0];

                    sql="Insert into  "+TableName+ "(sTargetCode,sTargetYear";
                    string sTemp=" values('"+tempCodeValue+ "','" +strTargetYear+ "'";
                    string strFieldName;
                    short tempType;
                    foreach(DataRow row1 in data1.Tables[0].Rows)
                    {
                        strFieldName=row1["sFieldName"].ToString();
                        tempType=Convert.ToInt16(row1["nFieldType"]);

                        // Only non-null source values are copied; null columns are left out of the
                        // insert.
                        if(!(row[strFieldName] is System.DBNull))
                        {
                            if(tempType==0)//数值型
                            {
                                sTemp=sTemp+ "," + Convert.ToDecimal(row[strFieldName]);
                            }
                            else
                            {
                                sTemp=sTemp+",'" + row[strFieldName].ToString()+"'";
                            }
                            sql=sql+","+strFieldName;
                        }
                    }

                    sTemp+=")";

                    sql+=")";
                    sql+=sTemp;

                    accObj.ExecuteNonQuery(true,OrganizeUnitType.LocalDataBase,CommandType.Text,sql);
                }
            }

            if(CopyedNode.Nodes.Count==0)
            {
                return;
            }
            // Children are copied only when this node itself was copied; a skipped node takes its
            // subtree with it.
            if(j==0)
            {
                return;
            }

            foreach(TreeNode node in CopyedNode.Nodes)
            {
                // Each level passes its own source code and new code down, so every child swaps
                // its direct parent's prefix.
                pasteTarget(node,CopyedNode,CopyedNode.Tag.ToString(),tempCodeValue,sCharTable,diffLevel2,sTargetClsCode2,maxCodeLength,ref strSameCodes,ref strSameNames,sTargetYear);
            }
        }



        #endregion

        /// <summary>
        /// Import mode shared by the OperationType setter and the import routines; -1 is both the
        /// initial and the reset value, and for it an existing code opens the QueryOpeartion
        /// dialog.
        /// </summary>
        private short operationType=-1;
        /// <summary>
        /// Class code and year read by AlterDataType; EditTarget sets them just before the
        /// recursion and they are not cleared afterwards.
        /// </summary>
        private string alterTargetClsCode;
        private string alterTargetYear;
		
        #region 转拼音码
        /// <summary>
        /// 转拼音码
        /// </summary>
        /// <param name="a1"></param>
        /// <returns>拼音码</returns>
        private string gFunGetCharPY(string a1)
        {
            // Returns a letter for the first character of a1 by comparing it with the ordered
            // boundary characters below through string.CompareTo, which uses the current culture's
            // ordering. Ranges include their lower boundary, so 芭 itself gives B. Characters
            // ordering before 啊 are returned unchanged, and characters after 做 give the empty
            // string; an empty a1 throws IndexOutOfRangeException.
            if(a1[0]>'\0')
            {
                string a=a1[0].ToString();
                if(a.CompareTo("啊")<0)
                {
                    return a;
                }
                else if(a.CompareTo("啊")>=0 && a.CompareTo("芭")<0)
                {
                    return "A";
                }
                else if(a.CompareTo("芭")>=0 && a.CompareTo("擦")<0)
                {
                    return "B";
                }
                else if(a.CompareTo("擦")>=0 && a.CompareTo("搭")<0)
                {
                    return "C";
                }
                else if(a.CompareTo("搭")>=0 && a.CompareTo("蛾")<0)
                {
                    return "D";
                }
                else if(a.CompareTo("蛾")>=0 && a.CompareTo("发")<0)
                {
                    return "E";
                }
                else if(a.CompareTo("发")>=0 && a.CompareTo("噶")<0)
                {
                    return "F";
                }
                else if(a.CompareTo("噶")>=0 && a.CompareTo("哈")<0)
                {
                    return "G";
                }
                else if(a.CompareTo("哈")>=0 && a.CompareTo("击")<0)
                {
                    return "H";
                }
                else if(a.CompareTo("击")>=0 && a.CompareTo("喀")<0)
                {
                    return "J";
                }
                else if(a.CompareTo("喀")>=0 && a.CompareTo("垃")<0)
                {
                    return "K";
                }
                else if(a.CompareTo("垃")>=0 && a.CompareTo("妈")<0)
                {
                    return "L";
                }
                else if(a.CompareTo("妈")>=0 && a.CompareTo("拿")<0)
                {
                    return "M";
                }
                else if(a.CompareTo("拿")>=0 && a.CompareTo("哦")<0)
                {
                    return "L";
                }
                else if(a.CompareTo("哦")>=0 && a.CompareTo("啪")<0)
                {
                    return "O";
                }
                else if(a.CompareTo("啪")>=0 && a.CompareTo("期")<0)
                {
                    return "P";
                }
                else if(a.CompareTo("期")>=0 && a.CompareTo("然")<0)
                {
                    return "Q";
                }
                else if(a.CompareTo("然")>=0 && a.CompareTo("撒")<0)
                {
                    return "R";
                }
                else if(a.CompareTo("撒")>=0 && a.CompareTo("塌")<0)
                {
                    return "S";
                }
                else if(a.CompareTo("塌")>=0 && a.CompareTo("挖")<0)
                {
                    return "T";
                }
				
                else if(a.CompareTo("挖")>=0 && a.CompareTo("昔")<0)
                {
                    return "W";
                }
                else if(a.CompareTo("昔")>=0 && a.CompareTo("压")<0)
                {
                    return "X";
                }
                else if(a.CompareTo("压")>=0 && a.CompareTo("匝")<0)
                {
                    return "Y";
                }
                else if(a.CompareTo("匝")>=0 && a.CompareTo("做")<=0)
                {
                    return "Z";
                }
                else
                {
                    return "";
                }
            }
            else
            {
                // The null character yields the empty string.
                return "";
            }
        }
        #endregion
    }
}

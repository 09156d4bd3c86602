/*
 * Reads and writes the sample-table, target, formula, unit-class and enumeration data for a
 * reporting task, mostly through the shared dbAccess object against OrganizeUnitType.CBM. The
 * constructor creates dbAccess and the SQLBuilder field that every other method here relies on.
 * Most queries are built by concatenating caller values passed through EscapeSql. Overloads that
 * take an OleDbConnection and OleDbTransaction run inside the caller's transaction. The
 * sheet-gather pair keeps summarised sample codes in the comma-separated
 * GlobalVariable.sSheetGather string. Error handling differs by method: some rethrow, some return
 * false, "" or null, so check each caller's expectations before changing one.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Text;
using Common.DatabaseAccess;
using Common.BaseService;
using Common.Utility;
using Common.Business;
using System.Collections;
namespace FenroRix.NetReport.Task
{
	public partial class SampleTableCtrl
	{


        /// <summary>
        /// Updates one TargetTable cell through a stored procedure inside the caller's transaction
        /// and returns the affected row count. The Hashtable must use exactly the key names read
        /// below. A missing key does not throw: Convert.ToString(null) gives "" and
        /// Convert.ToInt32(null) gives 0, so a typo in a key silently sends an empty code or a zero
        /// row or column.
        /// </summary>
        public int UpdateTargetTable(OleDbConnection oleCon, OleDbTransaction oleTs, Hashtable data)
        {
            // OleDb binds stored-procedure parameters by position, not by name, so this order must
            // match the procedure's declared parameter order. The current nRow, nCol and
            // sTargetCode values come before the nNewRow, nNewCol and sNewTargetCode values.
            OleDbParameter[] praParams = new OleDbParameter[]
                {
                    new OleDbParameter("@sPeriodID",OleDbType.VarChar,10),
                    new OleDbParameter("@sTaskCode",OleDbType.VarChar,50),
                    new OleDbParameter("@sSampleCode",OleDbType.VarChar,50),
                    new OleDbParameter("@nSampleLevel",OleDbType.SmallInt),
                    new OleDbParameter("@nRow",OleDbType.Integer),
                    new OleDbParameter("@nCol",OleDbType.Integer),
                    new OleDbParameter("@sTargetCode",OleDbType.VarChar,50),
                    new OleDbParameter("@nMoneyUnit",OleDbType.SmallInt),
                    new OleDbParameter("@nDecimalNum",OleDbType.SmallInt),
                    new OleDbParameter("@sDisplayFormat",OleDbType.VarChar,40),
                    new OleDbParameter("@nEnumDispStyle",OleDbType.SmallInt),
                    new OleDbParameter("@nSumType",OleDbType.SmallInt),
                    new OleDbParameter("@nNewRow",OleDbType.Integer),
                    new OleDbParameter("@nNewCol",OleDbType.Integer),
                    new OleDbParameter("@sNewTargetCode",OleDbType.VarChar,50)
                };
            praParams[0].Value = Convert.ToString(data["sPeriodID"]);
            praParams[1].Value = Convert.ToString(data["sTaskCode"]);
            praParams[2].Value = Convert.ToString(data["sSampleCode"]);
            praParams[3].Value = Convert.ToInt32(data["nSampleLevel"]);
            praParams[4].Value = Convert.ToInt32(data["nRow"]);
            praParams[5].Value = Convert.ToInt32(data["nCol"]);
            praParams[6].Value = Convert.ToString(data["sTargetCode"]);
            praParams[7].Value = Convert.ToInt32(data["nMoneyUnit"]);
            praParams[8].Value = Convert.ToInt32(data["nDecimalNum"]);
            praParams[9].Value = Convert.ToString(data["sDisplayFormat"]);
            praParams[10].Value = Convert.ToInt32(data["nEnumDispStyle"]);
            praParams[11].Value = Convert.ToInt32(data["nSumType"]);
            praParams[12].Value = Convert.ToInt32(data["nNewRow"]);
            praParams[13].Value = Convert.ToInt32(data["nNewCol"]);
            praParams[14].Value = Convert.ToString(data["sNewTargetCode"]);

            try
            {
                // The caller owns oleCon and oleTs. Commit, rollback and closing happen outside
                // this method.
                return dbAccess.ExecuteNonQuery(true, OrganizeUnitType.CBM, oleCon,oleTs, CommandType.StoredProcedure, "spUpdateTargetTablenRownColsTargetCode", praParams);
            }
            catch (Exception err)
            {
                throw err;
            }
        }
		#region 根据指标编码取得表样名称
		/// <summary>
		/// 根据表样编码(即指标表样配置中的行列号统一码)
		/// 取得表样名称
		/// </summary>
		/// <param name="strTaskCode">任务编码</param>
		/// <param name="strSampleCode">表样编码</param>
		/// <param name="strPeriodId">时期id</param>
		/// <param name="nSampleLevel">表样所属任务层级（0，1，2）</param>
		/// <returns>返回表样名称</returns>
		public string GetSampleTableNameFromCode(string strTaskCode,string strSampleCode,string strPeriodId,int nSampleLevel)
		{
			// nSampleLevel is an int and is appended without quotes. The string values are escaped
			// and quoted.
			string strSql=" SELECT sSampleName FROM PeriodTable "+
				" WHERE sTaskCode ='"+EscapeSql(strTaskCode)+"'"+ 
				" AND sPeriodId = '"+EscapeSql(strPeriodId)+"' "+
				"		AND nSampleLevel = "+nSampleLevel+ 
				" AND sSampleCode ='"+EscapeSql(strSampleCode)+"'";

			DataTable dtbTmp;
			try
			{
                dtbTmp = dbAccess.ExecuteDataset(true, OrganizeUnitType.CBM, CommandType.Text, strSql).Tables[0];
				// A missing row gives "" instead of null, so callers cannot tell a missing sample
				// from one whose name is empty. If several rows match, only the first one's name
				// is returned.
				if(dtbTmp.Rows.Count==0)
					return "";
				else
					return dtbTmp.Rows[0]["sSampleName"].ToString();
			}
			catch(Exception err)
			{
				throw err;
			}
		}
        /// <summary>
        /// 根据表样编码(即指标表样配置中的行列号统一码)
        /// 取得表样名称，使用带连接不带
        /// </summary>
        /// <param name="strTaskCode">任务编码</param>
        /// <param name="strSampleCode">表样编码</param>
        /// <param name="strPeriodId">时期id</param>
        /// <param name="nSampleLevel">表样所属任务层级（0，1，2）</param>
        /// <returns>返回表样名称</returns>
        public string GetSampleTableNameFromCode(string strTaskCode, string strSampleCode, string strPeriodId, int nSampleLevel,OleDbConnection oleCon, OleDbTransaction oleTs)
        {
            // Same lookup as the overload above, but it runs on the caller's connection and
            // transaction, so it can see rows that transaction has written but not yet committed.
            string strSql = " SELECT sSampleName FROM PeriodTable " +
                " WHERE sTaskCode ='" + EscapeSql(strTaskCode) + "'" +
                " AND sPeriodId = '" + EscapeSql(strPeriodId) + "' " +
                "		AND nSampleLevel = " + nSampleLevel +
                " AND sSampleCode ='" + EscapeSql(strSampleCode) + "'";

            DataTable dtbTmp;
            try
            {
                dtbTmp = dbAccess.ExecuteDataset(true, OrganizeUnitType.CBM, oleCon, oleTs, CommandType.Text, strSql).Tables[0];
                if (dtbTmp.Rows.Count == 0)
                    return "";
                else
                    return dtbTmp.Rows[0]["sSampleName"].ToString();
            }
            catch (Exception err)
            {
                throw err;
            }
        }
		#endregion

		/// <summary>
		/// 判断任务在指定层级和时期下是否存在表样
		/// </summary>
		/// <param name="strTaskCode"></param>
		/// <returns>存在返回true，否则返回false</returns>
		public bool SampleLevelExisted(string strTaskCode,int nSampleLevel,string strTargetYear)
		{
			// SQLBuilder is a field reused between calls. Clearing it first keeps earlier SQL from
			// being left in front of this query.
			SQLBuilder.Remove(0,SQLBuilder.Length);
			SQLBuilder.Append("select sSampleCode from PeriodTable where sTaskCode='");
			SQLBuilder.Append(EscapeSql(strTaskCode));
			SQLBuilder.Append("' and nSampleLevel = ");
			SQLBuilder.Append(nSampleLevel);
			SQLBuilder.Append(" and sPeriodId ='");
			SQLBuilder.Append(EscapeSql(strTargetYear));
			SQLBuilder.Append("'");

			try
			{
				DataTable dtMeasure=dbAccess.ExecuteDataset(true, OrganizeUnitType.CBM, CommandType.Text,SQLBuilder.ToString()).Tables[0];
				// Only the presence of a row matters here; the returned sample codes are not used.
				if(dtMeasure.Rows.Count==0)
					return false;
				else return true;
			}
			catch
			{
				// Any failure, including a database or connection error, is reported as "no sample
				// exists," the same as an empty result.
				return false;
			}			
		}


		/// <summary>
		/// 根据任务编码 查询该任务的编码规则
		///（一级一位，二级两位 三级三位）
		/// </summary>
		/// <param name="strTaskCode"></param>
		/// <returns>对于本任务的行列号统一码字符长度进行了约定</returns>
		public string QueryUnitClsRule(string strTaskCode)
		{
			// Joins the task to its unit class to read that class's unit code rule. It returns the
			// first row's rule, or "" both when nothing matches and when the query fails.
			string strSql="SELECT B.sUnitCodeRule FROM Task A " +
                " INNER JOIN UnitCls B ON A.sUnitClsCode = B.sUnitClsCode WHERE sTaskCode ='"+EscapeSql(strTaskCode)+"'";
			try
			{
                DataTable dtTmp = dbAccess.ExecuteDataset(true, OrganizeUnitType.CBM, CommandType.Text, strSql).Tables[0];
				
				if(dtTmp.Rows.Count==0)
					return "";
				else
					return dtTmp.Rows[0]["sUnitCodeRule"].ToString();
			}
			catch
			{
				return "";
			}
		}
        #region 填报时候获取指标配置的数据

		/// <summary>
		/// 查询任务中的所有指标值信息
		/// </summary>
		/// <param name="sTaskCode">任务编码</param>
		/// <param name="sPeriodID">时期ID</param>
		/// <param name="nSampleLevel">整数(0, 1 or 2)表样所属任务层级</param>
		/// <returns>返回该任务的所有指标值信息的DataTable结果集</returns>
		public DataTable QuerySampleTableTargetCode(string sTaskCode, string sPeriodID, int nSampleLevel)
		{
			// Returns every target code configured for the task, period and level, in whatever
			// order the database gives.
			string strSql=" select sTargetCode from TargetTable " ;
			strSql += " where sTaskCode ='"+EscapeSql(sTaskCode)+"' "+
				"		and sPeriodId = '"+EscapeSql(sPeriodID)+"'"+" AND nSampleLevel = "+nSampleLevel;			

			DataTable dtTmp;
			try
			{
				 // The cast to OleDbParameter[] with null picks the ExecuteDataset overload that
				 // takes a parameter array, without passing any parameters.
				 dtTmp = dbAccess.ExecuteDataset(true, OrganizeUnitType.CBM,CommandType.Text,strSql,(OleDbParameter[])null).Tables[0];
							
			}
			catch(Exception err)
			{
				throw err;
			}
            return dtTmp;
		}

		/// <summary>
		/// 查询任务中公式 用到的指标值信息
		/// </summary>
		/// <param name="sTaskCode">任务编码</param>
		/// <param name="sPeriodID">时期ID</param>
		/// <param name="nSampleLevel">整数(0, 1 or 2)表样所属任务层级</param>
		/// <returns>返回任务公式用到指标值的DataTable结果集</returns>
		public DataTable QueryTargetCodeInCalc(string sTaskCode, string sPeriodID, int nSampleLevel)
		{
			// Only formula types 0 and 4 are included. ISNULL uses the formula's own target code
			// and falls back to the code of the TargetTable cell at the same sample, row and
			// column. For example, a formula with a null code at row 3, column 2 yields that
			// cell's code. Because of the inner join, formulas with no matching TargetTable cell
			// are dropped.
			string strSql=" SELECT sTargetCode = ISNULL(A.sTargetCode,B.sTargetCode) "
				+" FROM Formulas A "
				+" 		INNER JOIN TargetTable B ON A.sPeriodId = B.sPeriodid AND A.sTaskCode = B.sTaskCode AND A.nSampleLevel = B.nSampleLevel "
				+"					AND a.sSampleCode = B.sSampleCode AND A.nRow = B.nRow AND A.nCol = B.nCol " 
				+" WHERE A.nFormulaType in (0,4) AND A.sTaskCode = '"+EscapeSql(sTaskCode)+"' "
				+"		AND A.sPeriodId ='"+EscapeSql(sPeriodID)+"'"
				+"		AND A.nSampleLevel = "+nSampleLevel;

			DataTable dtTmp;
			try
			{
				dtTmp=dbAccess.ExecuteDataset(true, OrganizeUnitType.CBM, CommandType.Text,strSql,(OleDbParameter[])null).Tables[0];
			}
			catch(Exception err)
			{
				throw err;
			}
            return dtTmp;
		}
        #endregion

		/// <summary>
		/// 创建任务数据库类 类构造函数
		/// </summary>
		public SampleTableCtrl()
		{
		
			// Every method that queries through dbAccess or builds SQL with SQLBuilder depends on
			// these two objects being set here.
			dbAccess=new DBAccess();
			SQLBuilder=new StringBuilder();
		
	}

        #region 公用方法

        /// <summary>
        /// 执行指定连接字符串,Sql命令的ExecuteNonquery方法
        /// </summary>
        /// <param name="strSql">Sql命令</param>
        /// <returns>影响的记录数</returns>
        public int ExecuteNonQuery(string strSql, OleDbConnection con, OleDbTransaction ts)
        {
            try
            {
                // Runs arbitrary SQL text inside the caller's transaction. The SQL is not escaped
                // here, so callers must build it with escaped values.
                return dbAccess.ExecuteNonQuery(true, OrganizeUnitType.CBM, con, ts, CommandType.Text, strSql);
            }
            catch (Exception err)
            {
                throw err;
            }
        }

        /// <summary>
        /// 执行Sql命令的ExecuteDataset方法
        /// </summary>
        /// <param name="strSql">Sql命令</param>
        /// <returns>Sql命令执行的结果集</returns>
        public DataSet ExeCuteDataSet(string strSql)
        {
            // Takes no connection or transaction and has no try block, so exceptions go straight
            // to the caller.
            return dbAccess.ExecuteDataset(true, OrganizeUnitType.CBM, CommandType.Text, strSql);
        }

        /// <summary>
        /// 设置表样已汇总，在GV.sSheetGather添加表样号
        /// </summary>
        /// <param name="nSheet"></param>
        public void SetSheetGather(int nSheet)
        {
            // nSheet is 1-based. For example, sheet 1 becomes index 0 in the info arrays.
            nSheet--;
            string strSampleCode;
            // nSampleTableType 0 selects the hierarchical sample array. Any other value selects
            // the period sample array.
            if (GlobalVariable.nSampleTableType == 0)//阶层表样
            {
                strSampleCode = GlobalVariable.arStatTableInfo[nSheet].sSampleCode;
            }
            else//期间表样
            {
                strSampleCode = GlobalVariable.arPeriodSampleTableInfo[nSheet].sSampleCode;
            }

            string[] arySheetGather ;

            bool flag = false;
            // sSheetGather holds codes that each end with a comma, such as "A01,B02,". Splitting
            // that gives "A01", "B02" and a trailing empty entry, which never matches a non-empty
            // code. A null sSheetGather would throw here.
            arySheetGather = GlobalVariable.sSheetGather.Split(new char[] { ',' });
            foreach (string strSheet in arySheetGather)
            {
                if (strSheet == strSampleCode)
                {
                    flag = true;
                    break;
                }
            }
            // Duplicates are not added, so each sample code appears at most once in the list.
            if (!flag)//不存在则插入
            {
                // Keeps the trailing-comma format. Adding "C03" to "A01,B02," gives
                // "A01,B02,C03,".
                GlobalVariable.sSheetGather = GlobalVariable.sSheetGather + strSampleCode + ",";
            }
        }

        /// <summary>
        /// 获取一个表样是否已经被汇总
        /// </summary>
        /// <returns></returns>
        public bool GetSheetGather(int nSheet)
        {
            // Uses the same 1-based index and table-type choice as SetSheetGather, so both methods
            // resolve a sheet number to the same sample code.
            nSheet--;
            string strSampleCode;
            if (GlobalVariable.nSampleTableType == 0)//阶层表样
            {
                strSampleCode = GlobalVariable.arStatTableInfo[nSheet].sSampleCode;
            }
            else//期间表样
            {
                strSampleCode = GlobalVariable.arPeriodSampleTableInfo[nSheet].sSampleCode;
            }

            string[] arySheetGather;

            bool flag = false;
            arySheetGather = GlobalVariable.sSheetGather.Split(new char[] { ',' });
            foreach (string strSheet in arySheetGather)
            {
                if (strSheet == strSampleCode)
                {
                    flag = true;
                    break;
                }
            }
            // True only when the code is an exact, case-sensitive match for an entry that
            // SetSheetGather added.
            return flag;
        }
        /// <summary>
        /// 对数据库进行附加 
        /// </summary>
        /// <param name="strDBName">附加名字</param>
        /// <param name="oldDataFile">附加目标文件</param>
        public void AttachDbase(string strDBName, string oldDataFile)
        {
            string strErrorMessage = "";
            try
            {
                // Calls SQL Server's sp_attach_db on a new connection built from
                // ApplicationConfiguration.ConnectString, not through dbAccess, so no transaction
                // is involved. The parameters are passed by position: database name first, then
                // the data file path.
                string strSql = "sp_attach_db";
                // This connection is closed when the using block ends, including when the call
                // throws.
                using (OleDbConnection conn = new OleDbConnection(ApplicationConfiguration.ConnectString))
                {
                conn.Open();
                OleDbCommand cmd = new OleDbCommand(strSql, conn);
                cmd.CommandType = CommandType.StoredProcedure;
                // 900 seconds, which is 15 minutes, because attaching a large data file can take
                // far longer than the default timeout.
                cmd.CommandTimeout = 900;
                cmd.Parameters.AddWithValue("dbname", strDBName);
                cmd.Parameters.AddWithValue("filename1", oldDataFile);
                cmd.ExecuteNonQuery();
                cmd.Dispose();
                }
                if (strErrorMessage != "")
                {
                    throw new Exception(strErrorMessage);
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }
        /// <summary>
        /// 对数据库进行分离 
        /// </summary>
        /// <param name="strDBName">分离的名称</param>
        public void DetachDbase(string strDBName)
        {
            string strErrorMessage = "";
            try
            {
                // Detaches the named database on its own connection, using the same timeout as
                // AttachDbase.
                string strSql = "sp_detach_db";
                using (OleDbConnection conn = new OleDbConnection(ApplicationConfiguration.ConnectString))
                {
                conn.Open();
                OleDbCommand cmd = new OleDbCommand(strSql, conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandTimeout = 900;
                cmd.Parameters.AddWithValue("dbname", strDBName);
                cmd.ExecuteNonQuery();
                cmd.Dispose();
                }
                if (strErrorMessage != "")
                {
                    throw new Exception(strErrorMessage);
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }
        #endregion

        #region 查询任务所有表样上的公式
        /// <summary>
        /// 查询某任务在某一层级的所有表样公式
        /// </summary>
        /// <param name="sTaskCode">任务编码</param>
        /// <param name="sPeriodID">统计时间</param>
        /// <param name="nSampleLevel">表式层级</param>
        /// <returns></returns>
        public DataSet QueryFormulasOfTask(string sTaskCode, string sPeriodID, int nSampleLevel)
        {
            DataSet oDS;
            // Parameters are bound by position, so the order task code, period ID, then level must
            // match spQueryAllFormulasOfTask.
            OleDbParameter[] oOleParams = new OleDbParameter[]
                {
                    new OleDbParameter("@sTaskCode",OleDbType.VarChar, 50), 
                    new OleDbParameter("@sPeriodID", OleDbType.VarChar, 10),
                    new OleDbParameter("@nSampleLevel", OleDbType.SmallInt)
                };

            oOleParams[0].Value = sTaskCode;
            oOleParams[1].Value = sPeriodID;
            oOleParams[2].Value = nSampleLevel;

            try
            {
                oDS = dbAccess.ExecuteDataset(true, OrganizeUnitType.CBM, CommandType.StoredProcedure, "spQueryAllFormulasOfTask", oOleParams);
            }
            catch (Exception e)
            {
                // A failure is shown to the user as a message and the method returns null, so
                // callers must check for null instead of catching an exception.
                SysUtil.SeriousMsg(e.Message);
                return null;
            }
            return oDS;
        }
        #endregion
        #region 修改综合查询类别
        /// <summary>
        /// 查询综合查询类别
        /// </summary>
        /// <param name="strDeptName"></param>
        /// <returns></returns>
        public bool CheckSpecialDept(string strDeptName)
        {
            // Returns true only if, in every unit class, the unit named strDeptName exists, has at
            // least one child at the next level, and no other unit at that level has a different
            // parent. For example, if a level-1 unit with code 01 has 3 next-level children and 0
            // other next-level units, that class passes; one foreign unit at level 2 makes the
            // result false.
            bool blnReturn = false;
            string strUnitClsCode = "";
            int nLevel = 0;
            string strUnitCode = "";
            int nCount1 = 0;
            int nCount2 = 0;
            DataTable dtTmp = null;
            string strSql = "";
            try
            {
                //查询县级、部级、集团级
                strSql = "Select sUnitClsCode From UnitCls";
                DataTable dtTarget = dbAccess.ExecuteDataset(true, OrganizeUnitType.CBM, CommandType.Text, strSql, (OleDbParameter[])null).Tables[0];
                // If UnitCls has no rows, the loop does not run and blnReturn stays false.
                for (int i = 0; i < dtTarget.Rows.Count; i++)
                {
                    strUnitClsCode = Convert.ToString(dtTarget.Rows[i][0]);
                    //根据单位名称查询这个部门在某个UnitCls中的nLevel和UnitCode
                    strSql = "Select nLevel,sUnitCode From Unit A Inner Join UnitClsAndUnit B On A.nUnitID=B.nUnitID Where sUnitClsCode='" + EscapeSql(strUnitClsCode) + "' And sUnitName = '" + EscapeSql(strDeptName) + "'";
                    dtTmp = dbAccess.ExecuteDataset(true, OrganizeUnitType.CBM, CommandType.Text, strSql, (OleDbParameter[])null).Tables[0];
                    // Returns false as soon as the name is missing from any one unit class.
                    if (dtTmp.Rows.Count == 0)
                    {
                        return false;
                    }
                    // If several units share the name, only the first row's level and code are
                    // used.
                    nLevel = Convert.ToInt32(dtTmp.Rows[0]["nLevel"]);
                    strUnitCode = Convert.ToString(dtTmp.Rows[0]["sUnitCode"]);

                    //下级的上级单位编码和本部一致
                    strSql = "Select Count(nUnitID) From  UnitClsAndUnit Where sUnitClsCode='" + EscapeSql(strUnitClsCode) + "' And sParentCode = '" + EscapeSql(strUnitCode) + "' And nLevel = " + nLevel + "+1";
                    dtTmp = dbAccess.ExecuteDataset(true, OrganizeUnitType.CBM, CommandType.Text, strSql, (OleDbParameter[])null).Tables[0];
                    nCount1 = Convert.ToInt32(dtTmp.Rows[0][0]);
                    //下级的上级单位和本部不一致
                    strSql = "Select Count(nUnitID) From  UnitClsAndUnit Where sUnitClsCode='" + EscapeSql(strUnitClsCode) + "' And sParentCode <> '" + EscapeSql(strUnitCode) + "' And nLevel = " + nLevel + "+1";
                    dtTmp = dbAccess.ExecuteDataset(true, OrganizeUnitType.CBM, CommandType.Text, strSql, (OleDbParameter[])null).Tables[0];
                    nCount2 = Convert.ToInt32(dtTmp.Rows[0][0]);

                    dtTmp.Dispose();
                    //下级的上级单位编码全部和本部一致
                    if (nCount1 > 0 && nCount2 == 0)
                    {
                        blnReturn = true;
                    }
                    else
                    {
                        blnReturn = false;
                        // The first class that fails decides the result, so later classes are not
                        // checked.
                        break;
                    }
                }
                dtTarget.Dispose();
            }
            catch
            {
                // Any database error also gives false, the same result as a department that does
                // not qualify.
                return false;
            }
            return blnReturn;
        }
        #endregion

        #region 枚举属性
        /// <summary>
        /// 获取大类
        /// </summary>
        /// <param name="staskcode"></param>
        /// <returns></returns>
        public DataTable GetEnumBigClsTable(string staskcode)
        {
            string strSql = "";
            // Joins task, target and enumeration major class with comma joins and WHERE
            // conditions. DISTINCT applies to the whole selected row, code plus name, not only to
            // the parenthesised code.
            strSql = "select distinct(a.sEnumBigClsCode),a.sName from EnumBigCls a, target b,task c where c.sTargetClsCode = b.sTargetClsCode and b.sEnumBigClsCode = a.sEnumBigClsCode and c.sTaskcode='" + EscapeSql(staskcode) + "'";

            try
            {
                DataTable oData = dbAccess.ExecuteDataset(true, OrganizeUnitType.CBM, CommandType.Text, strSql, (OleDbParameter[])null).Tables[0];
                return oData;
            }
            catch (Exception err)
            {
                throw err;
            }
        }

        /// <summary>
        /// 获取枚举属性数据
        /// </summary>
        /// <param name="strEnumBigClsCode"></param>
        /// <returns></returns>
        public DataTable GetEnumClsTable(string strEnumBigClsCode)
        {
            string strSql = "";
            // Lists every enumeration class under one major class code. Exceptions are rethrown to
            // the caller.
            strSql = "SELECT sEnumBigClsCode,sEnumClsCode,sEnumClsValue FROM EnumCls where sEnumBigClsCode='" + EscapeSql(strEnumBigClsCode) + "'";

            try
            {
                DataTable oData = dbAccess.ExecuteDataset(true, OrganizeUnitType.CBM, CommandType.Text, strSql, (OleDbParameter[])null).Tables[0];
                return oData;
            }
            catch (Exception err)
            {
                throw err;
            }
        }

        /// <summary>
        /// 获取枚举属性数据
        /// </summary>
        /// <param name="strEnumBigClsCode"></param>
        /// <param name="strEnumClsCode"></param>
        /// <returns></returns>
        public DataTable GetEnumClsFieldStructTable(string strEnumBigClsCode, string strEnumClsCode)
        {
            string strSql = "";
            // The sEnumCode field is excluded, so only the other field definitions of the class
            // are returned, with their types.
            strSql = "SELECT sEnumBigClsCode,sEnumClsCode,sFieldName,nFieldType FROM EnumClsFieldStruct where sEnumBigClsCode='" + EscapeSql(strEnumBigClsCode) + "' and sEnumClsCode='" + EscapeSql(strEnumClsCode) + "' and sFieldName<>'sEnumCode'";

            try
            {
                DataTable oData = dbAccess.ExecuteDataset(true, OrganizeUnitType.CBM, CommandType.Text, strSql, (OleDbParameter[])null).Tables[0];
                return oData;
            }
            catch (Exception err)
            {
                throw err;

            }
        }
        #endregion
    }
}

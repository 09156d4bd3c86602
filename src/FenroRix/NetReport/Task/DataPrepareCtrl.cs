using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Data;
using System.Data.OleDb;
using System.Windows.Forms;
using Common.Utility;
using Common.SystemFrame;
using Common.Business;
using Common.DataStructure;
using Common.DatabaseAccess;
using FenroRix.NetReport.SystemMaintenance;
namespace FenroRix.NetReport.Task
{
	public class DataPrepareCtrl
	{
        /// <summary>
        /// Scratch text for the SQL statement being built. Every method that assigns this.strSql
        /// overwrites whatever an earlier call left there, so the field only reflects the most
        /// recent statement. Methods with their own local or parameter named strSql, such as the
        /// GetTask overloads, GetTaskName or GetTableFromSql, leave the field untouched.
        /// </summary>
        private string strSql;
        /// <summary>
        /// Single data-access object for every query that does not run on a caller's OleDbCommand;
        /// bTaskIsGradeBase is the one query method that creates its own instead.
        /// </summary>
        DBAccess dbAccess = new DBAccess();
        AuthorCtrl authorCtrl = new AuthorCtrl();
		public DataPrepareCtrl()
		{
        }

        /// <summary>
        /// Appends one LOG row. The time comes from DateTime.Now.ToString(), so its text follows
        /// the current culture. The user is GlobalVariable.sOperatorName, the machine is
        /// SystemInformation.ComputerName and nType is always 0. Single quotes in sContent are
        /// doubled before splicing. Returns 1 when the insert runs and 0 when it throws; the
        /// exception itself is swallowed, so callers only see the flag.
        /// </summary>
        public int WriteLogFile(string sContent, int IsSuccess)
        {
            this.strSql = "INSERT INTO LOG(dWorkTime,sUserName,sContent,sComputer,bIsSuccess,nType)\r\n\t\tVALUES('" + DateTime.Now.ToString() + "','" + GlobalVariable.sOperatorName + "','" + sContent.Replace("'", "''") + "','" + SystemInformation.ComputerName + "'," + IsSuccess + ",0)";
            try
            {
                dbAccess.ExecuteNonQuery(true, OrganizeUnitType.None, CommandType.Text, this.strSql);
                return 1;
            }
            catch
            {
                return 0;
            }
        }
        public DataTable GetAllLevelOfTask(string strTaskCode)
        {
            // Lists the distinct sample levels of the task's base samples whose period ID is
            // exactly four characters long. The left join keeps levels that have no LevelName row,
            // and isnull names them '不分级'. Results are ordered by level number, so level 0 comes
            // first.
            strSql = " select distinct nSampleLevel,sLevelName = isnull(sLevelName,'不分级')  from PeriodTable A \r\n\t\tleft join LevelName B ON A.sTaskCode = B.sTaskCode AND B.nLevel = A.nSampleLevel  where A.sTaskCode ='" + strTaskCode + "' and len(sPeriodId)=4  and bIsBaseSample =1  order by nSampleLevel ";
            DataSet dsTempTable = dbAccess.ExecuteDataset(true, OrganizeUnitType.None, CommandType.Text, strSql);
            return dsTempTable.Tables[0];
        }
        public DataTable GetAllTopLevelOfTask(string strTaskCode)
        {
            // Same level list as GetAllLevelOfTask but limited to rows flagged bIsSuper = 1, with
            // no restriction on the length of the period ID.
            strSql = " select distinct nSampleLevel,sLevelName = isnull(sLevelName,'不分级')  from PeriodTable A \r\n\t\tleft join LevelName B ON A.sTaskCode = B.sTaskCode AND B.nLevel = A.nSampleLevel  where A.sTaskCode ='" + strTaskCode + "' and bIsBaseSample =1 and A.bIsSuper = 1 order by nSampleLevel ";
            DataSet dsTempTable = dbAccess.ExecuteDataset(true, OrganizeUnitType.None, CommandType.Text, strSql);
            return dsTempTable.Tables[0];
        }

		#region 自定义方法
        #region 1、任务期别单位信息

        /// <summary>
        /// 获取时间期
        /// </summary>
        /// <returns></returns>
        public DataTable GetPeriod()
        {
            // Returns every Period column for all periods except those with nPeriodType -1.
            strSql = "select * from Period where nPeriodType<>-1" ;
            DataSet dsTempTable = dbAccess.ExecuteDataset(true, OrganizeUnitType.None, CommandType.Text, strSql);
            return dsTempTable.Tables[0];
        }
        /// <summary>
        /// 获取任务时间期,nPeriodType <>-1去掉了全部时间期
        /// </summary>
        /// <param name="sTaskCode"></param>
        /// <returns></returns>
        public DataTable GetPeriodByTask(string sTaskCode)
        {
            // Joins Period to PeriodTable so only periods the task actually uses are returned.
            // Types -1 and -2 are dropped, and only base samples on the first sheet (nSheetOrder =
            // 1) are kept. DISTINCT then collapses the many samples of one period into a single
            // row, ordered by sPeriodName.
            strSql = "SELECT distinct(pd.sPeriodID),sPeriodName FROM Period pd,PeriodTable p WHERE pd.sPeriodID=p.sPeriodID AND p.sTaskCode='" + sTaskCode + "' AND nPeriodType<>-1 and nPeriodType<>-2 AND nSheetOrder=1  AND bIsBaseSample=1  ORDER BY sPeriodName";
            DataSet dsTempTable = dbAccess.ExecuteDataset(true, OrganizeUnitType.None, CommandType.Text, strSql);
            return dsTempTable.Tables[0];
        }

        public DataTable GetCurrentYearPeriodByTask(string sTaskCode)
        {
            // Adds one filter to GetPeriodByTask's query: the first four characters of the period
            // ID must equal Year(GetDate()). The year therefore comes from the database server's
            // clock, not the client's.
            strSql = "SELECT distinct(pd.sPeriodID),sPeriodName FROM Period pd,PeriodTable p WHERE pd.sPeriodID=p.sPeriodID AND p.sTaskCode='" + sTaskCode + "' AND nPeriodType<>-1 and nPeriodType<>-2 AND nSheetOrder=1  AND bIsBaseSample=1 and substring(pd.sPeriodid,1,4)=Year(GetDate())  ORDER BY sPeriodName";
            DataSet dsTempTable = dbAccess.ExecuteDataset(true, OrganizeUnitType.None, CommandType.Text, strSql);
            return dsTempTable.Tables[0];
        }

        public DataTable GetReInfo(string sTaskCode, string sUnitCode)
        {
            // Reads the reload flags and period stored in UnitForReload for one task and unit
            // pair; an empty table means nothing is recorded for that pair.
            strSql = "SELECT bReloadAll,bReload,sPeriodID " + " FROM UnitForReload " + " WHERE sTaskCode='" + sTaskCode + "' AND sUnitCode='" + sUnitCode + "'";
            DataSet dsTempTable = dbAccess.ExecuteDataset(true, OrganizeUnitType.None, CommandType.Text, strSql);
            return dsTempTable.Tables[0];
        }
        /// <summary>
        /// Replaces a unit's UnitForReload row by running a delete and then an insert as two
        /// separate calls, with no transaction opened here. If the insert throws after the delete
        /// has run, the pair is left with no row at all and the method returns false. Both flags
        /// are spliced in as bare integers and the period as quoted text.
        /// </summary>
        public bool ModifyReInfo(int bReloadAll, int bReload, string sPeriodId, string sTaskCode, string sUnitCode)
        {
            try
            {
                this.strSql = " DELETE FROM UnitForReload " + " WHERE sTaskCode='" + sTaskCode + "' AND sUnitCode='" + sUnitCode + "'";
                dbAccess.ExecuteNonQuery(true, OrganizeUnitType.None, CommandType.Text, this.strSql);
                this.strSql = "INSERT INTO UnitForReload(sTaskCode,sUnitCode,bReloadAll,bReload,sPeriodID) "


                        + " VALUES('" + sTaskCode + "','" + sUnitCode + "'," + bReloadAll + "," + bReload + ",'" + sPeriodId + "')";
                dbAccess.ExecuteNonQuery(true, OrganizeUnitType.None, CommandType.Text, this.strSql);
                return true;
            }
            catch
            {
                return false;
            }
        }
        #region 得到加工的任务时间期，报表

        /// <summary>
        /// 选择当前用户能有权限加工的任务，权限id为34
        /// </summary>
        /// <returns>任务</returns>
        public DataTable GetTask()
        {
            // Operator ID 0 skips every filter and sees all tasks. Any other operator is limited
            // to tasks of the login unit class for which the HasPopeDom_task procedure grants
            // right 34.
            string strSql = "select * from task ";
            if (GlobalVariable.nOperatorID != 0)
            {

                strSql += " where sUnitClsCode='" + GlobalVariable.sLoginUnitClsCode + "'";

                DataTable dtOperatorPower = new DataTable();
                string strExecSql = "Execute HasPopeDom_task " + GlobalVariable.nOperatorID.ToString() + ",34";
                dtOperatorPower = dbAccess.ExecuteDataset(true, OrganizeUnitType.None, CommandType.Text, strExecSql).Tables[0];
                if (dtOperatorPower.Rows.Count > 0)
                {
                    strSql += " and (";
                    // Each right row adds its code as an "or" term, and the first row is also
                    // written once before that. Rows A and B yield " and (sTaskCode='A' or
                    // sTaskCode='A' or sTaskCode='B')", which selects the same rows as a list
                    // without the repeat.
                    for (int i = 0; i < dtOperatorPower.Rows.Count; i++)
                    {
                        if (i == 0)
                            strSql += "sTaskCode='" + dtOperatorPower.Rows[i]["sTaskCode"].ToString() + "'";
                        strSql += " or sTaskCode='" + dtOperatorPower.Rows[i]["sTaskCode"].ToString() + "'";
                    }
                    strSql += ")";
                }
                else
                {
                    // The condition "1 < 0" is never true, so an operator with no granted tasks
                    // gets an empty table that still has the task columns, rather than an error.
                    strSql += " and 1 < 0";
                }
            }
            // The sort is appended only after every filter has been added. The right-taking
            // overload and GetFjTask do not sort, so their row order is whatever the server
            // returns.
            strSql += " ORDER BY nTaskOrder";
            DataSet dsTempTask = dbAccess.ExecuteDataset(true, OrganizeUnitType.None, CommandType.Text, strSql);
            return dsTempTask.Tables[0];
        }
        /// <summary>
        /// 选择给定权限的任务
        /// </summary>
        /// <param name="nPopedomId">权限</param>
        /// <returns>任务</returns>
        public DataTable GetTask(Int32 nPopedomId)
        {
            // Same filtering as the parameterless GetTask, but the right ID passed to
            // HasPopeDom_task is chosen by the caller, and no ORDER BY is added.
            string strSql = "select * from task ";
            if (GlobalVariable.nOperatorID != 0)
            {

                strSql += " where sUnitClsCode='" + GlobalVariable.sLoginUnitClsCode + "'";

                DataTable dtOperatorPower = new DataTable();
                string strExecSql = "Execute HasPopeDom_task " + GlobalVariable.nOperatorID.ToString() + "," + nPopedomId.ToString();
                dtOperatorPower = dbAccess.ExecuteDataset(true, OrganizeUnitType.None, CommandType.Text, strExecSql).Tables[0];
                if (dtOperatorPower.Rows.Count > 0)
                {
                    strSql += " and (";
                    for (int i = 0; i < dtOperatorPower.Rows.Count; i++)
                    {
                        if (i == 0)
                            strSql += "sTaskCode='" + dtOperatorPower.Rows[i]["sTaskCode"].ToString() + "'";
                        strSql += " or sTaskCode='" + dtOperatorPower.Rows[i]["sTaskCode"].ToString() + "'";
                    }
                    strSql += ")";
                }
                else
                {
                    strSql += " and 1 < 0";
                }
            }
            DataSet dsTempTask = dbAccess.ExecuteDataset(true, OrganizeUnitType.None, CommandType.Text, strSql);
            return dsTempTask.Tables[0];
        }
        /// <summary>
        /// 获取给定权限的分级汇总任务
        /// </summary>
        /// <param name="nPopedomId">权限Id</param>
        /// <returns>返回任务</returns>
        public DataTable GetFjTask(Int32 nPopedomId)
        {
            // The graded-task condition bIsGradeBaseTable = 1 sits in the base query, so it
            // applies even to operator 0. The unit class and right filters are then joined to it
            // with AND, in the same shape as GetTask.
            string strSql = "select * from task where bIsGradeBaseTable = 1 ";
            if (GlobalVariable.nOperatorID != 0)
            {

                strSql += " AND sUnitClsCode='" + GlobalVariable.sLoginUnitClsCode + "'";

                DataTable dtOperatorPower = new DataTable();
                string strExecSql = "Execute HasPopeDom_task " + GlobalVariable.nOperatorID.ToString() + "," + nPopedomId.ToString();
                dtOperatorPower = dbAccess.ExecuteDataset(true, OrganizeUnitType.None, CommandType.Text, strExecSql).Tables[0];
                if (dtOperatorPower.Rows.Count > 0)
                {
                    strSql += " and (";
                    for (int i = 0; i < dtOperatorPower.Rows.Count; i++)
                    {
                        if (i == 0)
                            strSql += "sTaskCode='" + dtOperatorPower.Rows[i]["sTaskCode"].ToString() + "'";
                        strSql += " or sTaskCode='" + dtOperatorPower.Rows[i]["sTaskCode"].ToString() + "'";
                    }
                    strSql += ")";
                }
                else
                {
                    strSql += " and 1 < 0";
                }
            }
            DataSet dsTempTask = dbAccess.ExecuteDataset(true, OrganizeUnitType.None, CommandType.Text, strSql);
            return dsTempTask.Tables[0];
        }
        /// <summary>
        /// 判断任务是否是按级表
        /// </summary>
        /// <param name="sTaskCode"></param>
        /// <returns></returns>
        public bool bTaskIsGradeBase(string sTaskCode)
        {
            // A local DBAccess that hides the shared field for the rest of this method.
            Common.DatabaseAccess.DBAccess dbAccess = new Common.DatabaseAccess.DBAccess();
            string strTemp = "select bIsGradeBaseTable from Task where sTaskCode='" + sTaskCode + "'";
            // Convert.ToBoolean on a string accepts only "True" or "False" in any letter case. The
            // scalar's text must therefore be one of those, and other text such as "1" throws
            // FormatException out of this method.
            bool bIsGradeBase = Convert.ToBoolean(dbAccess.ExecuteScalar(true, OrganizeUnitType.None, CommandType.Text, strTemp).ToString());
            return bIsGradeBase;
        }
        /// <summary>
        /// 得到任务时间期
        /// </summary>
        /// <param name="sTaskCode"></param>
        /// <returns></returns>
        public DataTable GetDataPeriod(string sTaskCode,int nSampleLevel)
        {
            // A negative level is clamped to 0 before any query runs.
            if (nSampleLevel < 0)
            {
                nSampleLevel = 0;
            }
            this.strSql = "select bIsGradeBaseTable from Task where sTaskCode='" + sTaskCode + "'";
            bool bIsGradeBase = Convert.ToBoolean(dbAccess.ExecuteScalar(true, OrganizeUnitType.None, CommandType.Text, strSql).ToString());
            // Tasks that are not graded store their periods only under level 0, so the requested
            // level is dropped. For example, level 2 on such a task queries level 0.
            if (!bIsGradeBase)
            {
                nSampleLevel = 0;
            }
            // Uses the same filters as GetPeriodByTask but restricted to one sample level and
            // without DISTINCT, so a period with several first-sheet base samples at that level
            // can appear more than once.
            this.strSql = "SELECT pd.sPeriodID,sPeriodName FROM Period pd,PeriodTable p WHERE pd.sPeriodID=p.sPeriodID AND p.sTaskCode='"
                + sTaskCode + "' AND nPeriodType<>-1 and nPeriodType<>-2 AND nSheetOrder=1  AND bIsBaseSample=1 AND p.nSampleLevel=" + nSampleLevel + " ORDER BY sPeriodName";
            DataSet dsTempTable = dbAccess.ExecuteDataset(true, OrganizeUnitType.None, CommandType.Text, strSql);
            return dsTempTable.Tables[0];
        }
        /// <summary>
        /// 单位大类下的所有上级单位（不包括当前的单位大类自己）
        /// </summary>
        /// <param name="sTaskCode"></param>
        /// <returns></returns>
        public DataTable GetSuperUnit(string sTaskCode)
        {
            // These two scalar lookups run before the try block, so a failure here propagates to
            // the caller. Only errors in the unit query further down become a null result.
            this.strSql = "select sUnitClsCode from task where sTaskCode='" + sTaskCode + "'";
            string sUnitCls = dbAccess.ExecuteScalar(true, OrganizeUnitType.None, CommandType.Text, strSql).ToString();
            this.strSql = "select bIsGradeBaseTable from Task where sTaskCode='" + sTaskCode + "'";
            bool bIsGradeBase = Convert.ToBoolean(dbAccess.ExecuteScalar(true, OrganizeUnitType.None, CommandType.Text, strSql).ToString());
            DataTable dt;
            try
            {
                if (bIsGradeBase)
                {
                    strSql = " SELECT max(nSampleLevel) FROM PeriodTable WHERE sTaskCode='" + sTaskCode + "' and bIsBaseSample=1";
                    // Reads the highest base-sample level of the task. If the text of that MAX
                    // cannot be converted to Int16, the catch below turns the whole result into
                    // null.
                    int nMaxLevel = Convert.ToInt16(dbAccess.ExecuteScalar(true, OrganizeUnitType.None, CommandType.Text, strSql).ToString());
                    // A unit is a "superior" when its code appears as the sParentCode of some unit
                    // in the same class. For graded tasks only levels below the highest sample
                    // level count. For example, a maximum of 2 keeps parents at levels 0 and 1.
                    strSql = "select * from Unit,UnitClsAndUnit where Unit.nUnitId=UnitClsAndUnit.nUnitId and sUnitClsCode='" + sUnitCls + "' and sUnitCode in (select sParentCode from UnitClsAndUnit where sUnitClsCode='" + sUnitCls + "') and nLevel<" + nMaxLevel;
                }
                else
                {
                    // For tasks that are not graded, every unit that is a parent of another unit
                    // in the class is returned, whatever its level.
                    strSql = "select * from Unit,UnitClsAndUnit where Unit.nUnitId=UnitClsAndUnit.nUnitId and sUnitClsCode='" + sUnitCls + "' and sUnitCode in (select sParentCode from UnitClsAndUnit where sUnitClsCode='" + sUnitCls + "') ";
                }
                DataSet dsTempTable = dbAccess.ExecuteDataset(true, OrganizeUnitType.None, CommandType.Text, strSql);
                dt = dsTempTable.Tables[0];
            }
            catch
            {
                dt = null;
            }
            return dt;
        }
        public DataTable GetAllUnitForTask(string sTaskCode)
        {
            try
            {
                // Lists every unit in the task's unit class together with its reload flags. ISNULL
                // turns a missing UnitForReload row into 0 for both bReloadAll and bReload. Any
                // failure returns null instead of a table.
                strSql = @"SELECT A.nLevel,A.sUnitCode,C.sUnitName,A.sParentCode,bReloadAll = ISNULL(D.bReloadAll,0),bReload = ISNULL(D.bReload,0),C.sUnitNameForShort,A.nUnitOrder,A.bUploadAfterForceCheck
			FROM 
				UnitClsAndUnit A 
				INNER JOIN Task B ON A.sUnitClsCode = B.sUnitClsCode 
				INNER JOIN Unit C ON A.nUnitId = C.nUnitId 
				LEFT JOIN UnitForReload D ON B.sTaskCode = D.sTaskCode AND A.sUnitCode = D.sUnitCode 
			WHERE B.sTaskCode ='" + sTaskCode + "'";
                DataSet dsTempTable = dbAccess.ExecuteDataset(true, OrganizeUnitType.None, CommandType.Text, strSql);
                return dsTempTable.Tables[0];
            }
            catch
            {
                return null;
            }
        }
        #endregion
        /// <summary>
        /// 选择要发送到本级的保存数据的路径
        /// </summary>
        /// <param name="frmParent"></param>
        /// <returns></returns>
        public bool SaveResultToFile(string strFileName, string strPath, Form frmParent)
        {
            try
            {
                // Lets the user pick where an already written .sj file should go; strPath and
                // strFileName name the existing file and also seed the dialog.
                SaveFileDialog dlgSaveFile = new SaveFileDialog();
                dlgSaveFile.Filter = "数据(*.sj)|*.sj";
                dlgSaveFile.AddExtension = true;
                dlgSaveFile.InitialDirectory = strPath;
                dlgSaveFile.FileName = strFileName;
                dlgSaveFile.FilterIndex = 0;
                DialogResult result = dlgSaveFile.ShowDialog(frmParent);
                if (result == DialogResult.OK)
                {
                    // The existing file is Path.Combine(strPath, strFileName). It is copied,
                    // overwriting any file already there, only when the path the user picked
                    // differs from it as a string; picking the same path leaves the file alone.
                    string strSource = Path.Combine(strPath, strFileName);
                    if (strSource != dlgSaveFile.FileName)
                    {
                        strFileName = dlgSaveFile.FileName;
                        File.Copy(strSource, strFileName, true);
                    }
                    return true;
                }
                else
                {
                    // A dialog closed without OK copies nothing and still reports true, so true
                    // means "no error" rather than "saved elsewhere".
                    strFileName = "";
                    return true;
                }


            }
            catch (Exception err)
            {
                // Only an exception whose message is exactly "Operation canceled." counts as
                // success. Every other failure, including a failed File.Copy, returns false.
                if (err.Message == "Operation canceled.")
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        public int GetUnitJc(string sUnitCode, string sUnitClsCode)
        {
            // Reads the unit's nLevel within the given unit class. Convert.ToString turns a
            // missing value into empty text, which SysUtil.IsValidString rejects, so "not found"
            // and level 0 both come back as 0.
            this.strSql = "select nLevel from UnitClsAndUnit where sUnitClsCode='" + sUnitClsCode + "' and sUnitCode='" + sUnitCode + "'";
            string strTemp = Convert.ToString(dbAccess.ExecuteScalar(true, OrganizeUnitType.None, CommandType.Text, strSql));
            if (SysUtil.IsValidString(strTemp))
            {
                return Convert.ToInt32(strTemp);
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// 通过任务编码，取得单位大类信息
        /// </summary>
        /// <param name="sTaskCode">任务编码</param>
        /// <returns>单位大类编码</returns>
        public string GetTasksUnitCls(string sTaskCode)
        {
            // Looks up the task's unit class code; several methods here repeat this query inline
            // instead of calling it.
            this.strSql = "select sUnitClsCode from task where sTaskCode='" + sTaskCode + "'";
            return dbAccess.ExecuteScalar(true, OrganizeUnitType.None, CommandType.Text, strSql).ToString();
        }
        /// <summary>
        /// 得到任务中所有单位
        /// </summary>
        /// <param name="sTaskCode"></param>
        /// <param name="sUnitCode"></param>
        /// <returns></returns>
        public DataTable GetUnit(string sTaskCode, string sUnitCode)
        {
            // Passes an empty period and level -1, which makes the four-argument overload take its
            // status-free branch.
            return GetUnit(sTaskCode, sUnitCode, "", -1);
        }

        /// <summary>
        /// 得到任务中所有单位及其状态
        /// </summary>
        /// <param name="sTaskCode"></param>
        /// <param name="sUnitCode"></param>
        /// <returns></returns>
        public DataTable GetUnit(string sTaskCode, string sUnitCode, string strPeriodId, int nSampleLevel)
        {
            // An empty period or a negative level selects the branch without a Status join. It
            // returns the same column list with fixed placeholders (bHaveData NULL, signs and
            // force flags 0), so callers can read either result in the same way.
            if (strPeriodId == "" || nSampleLevel < 0)
            {
                this.strSql = " SELECT A.sUnitCode,A.sParentCode,B.sUnitName,B.sUnitNameForShort,nUnitOrder,\r\n\t\t bHaveData = NULL,nRoundSign = 0,nCheckSignBefore = 0,bIsCheckForceBefore = 0,\r\n\t\t\t nCheckSignAfter=0,bIsCheckForceAfter=0,A.nLevel " +
                " FROM UnitClsAndUnit A \r\n\t\tINNER JOIN Unit B ON A.nUnitId = B.nUnitId \r\n\t\tINNER JOIN Task C ON A.sUnitClsCode = C.sUnitClsCode " +
                " WHERE C.sTaskCode = '" + sTaskCode + "' ";
            }
            else
            {
                // The left outer join on Status by task, level, unit and period keeps units that
                // have no status row for that period; their status columns come back NULL.
                this.strSql = " SELECT A.sUnitCode,A.sParentCode,B.sUnitName,B.sUnitNameForShort,nUnitOrder,\r\n\t\t D.bHaveData ,D.nRoundSign ,D.nCheckSignBefore,D.bIsCheckForceBefore,\r\n\t\t nCheckSignAfter,bIsCheckForceAfter,A.nLevel " +
                " FROM UnitClsAndUnit A \r\n\t\tINNER JOIN Unit B ON A.nUnitId = B.nUnitId \r\n\t\tINNER JOIN Task C ON A.sUnitClsCode = C.sUnitClsCode \r\n\t\tLEFT OUTER JOIN Status D \r\n\t\t\t\tON C.sTaskCode=D.sTaskCode AND D.nLevel= " + nSampleLevel + " AND A.sUnitCode=D.sUnitCode AND sPeriodID='" + strPeriodId + "'  " +
                " WHERE C.sTaskCode = '" + sTaskCode + "' ";
            }
            if (sUnitCode != "")
            {
                // Prefix match: code "01" also matches "0101" and "010203". Because a parent code
                // is the leading part of its children's codes (see GetUnitInfo), this returns the
                // unit and all of its descendants.
                this.strSql = strSql + " AND A.sUnitCode like '" + sUnitCode + "%' ";
            }
            // Sorting by code puts each parent before its children, since a prefix sorts ahead of
            // any longer code that starts with it.
            this.strSql += " ORDER BY A.sUnitCode";
            DataSet dsTempTable = dbAccess.ExecuteDataset(true, OrganizeUnitType.None, CommandType.Text, strSql);
            return dsTempTable.Tables[0];
        }
        /// <summary>
        /// 根据任务UnitClsCode,UnitCode得到单位Name
        /// </summary>
        /// <param name="sTaskCode"></param>
        /// <param name="sUnitCode"></param>
        /// <returns></returns>
        public string GetUnitName(string sTaskCode, string sUnitCode)
        {
            // Resolves the unit name through the task's unit class, because one unit code can
            // exist in several classes. GenerateData uses it for its overwrite prompt.
            this.strSql = "select sUnitName from Unit a,UnitClsAndUnit b,Task c where b.sUnitClsCode=c.sUnitClsCode and a.nUnitID=b.nUnitID and c.sTaskCode='" + sTaskCode + "' and sUnitCode='" + sUnitCode + "'";
            return dbAccess.ExecuteScalar(true, OrganizeUnitType.None, CommandType.Text, strSql).ToString();
        }
        /// <summary>
        /// 单位是否存在
        /// </summary>
        /// <param name="strUnitCode"></param>
        /// <returns></returns>
        public bool bUnitExist(string strTaskCode, string strUnitCode)
        {
            this.strSql = "select nUnitID from UnitClsAndUnit A,Task B where A.sUnitClsCode=B.sUnitClsCode AND B.sTaskCode='" + strTaskCode + "' AND sUnitCode='" + strUnitCode + "'";
            // ExcuteSqlstring returns the literal text "null" when the scalar is null, so any
            // other text, including an empty one, counts as "exists".
            if (ExcuteSqlstring(this.strSql) != "null")
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// 根据单位、任务、表式写文件
        /// </summary>
        /// <param name="sPeriodID"></param>
        /// <param name="sTaskCode"></param>
        /// <param name="strPath"></param>
        public void WriteTaskFile(string sPeriodID, string sTaskCode, string strPath, int Sjjc)
        {
            // strPath is joined by plain concatenation, so it must end with a directory separator;
            // a path without one produces a sibling file whose name begins with the folder name.
            string strTaskFile = strPath + "Task2.gtk";
            FileInfo fileInfo = new FileInfo(strPath + "Task2.gtk");
            // Creates any missing folders on the way to the file; it does nothing if the folder
            // already exists.
            fileInfo.Directory.Create();
            // Overwrites any earlier Task2.gtk (append is false) and writes with Encoding.Default.
            // The content is a small key=value section headed [Task], and IsClient is always
            // written as 0.
            StreamWriter fileWriter = new StreamWriter(strPath + "Task2.gtk", false, System.Text.Encoding.Default);
            fileWriter.WriteLine("[Task]");
            fileWriter.WriteLine("sPeriodID=" + sPeriodID);
            fileWriter.WriteLine("sTaskCode=" + sTaskCode);
            fileWriter.WriteLine("Sjjc=" + Sjjc);
            fileWriter.WriteLine("IsClient=0");
            fileWriter.Close();
        }
        /// <summary>
        /// Highest nUnitID across the whole Unit table, not per unit class.
        /// </summary>
        public int GetMaxUnitID()
        {
            this.strSql = "select max(nUnitID) from Unit";
            string strMax = dbAccess.ExecuteScalar(true, OrganizeUnitType.None, CommandType.Text, strSql).ToString();
            // Empty text, as from a NULL MAX on an empty table, maps to 0. Otherwise the value
            // goes through Convert.ToInt16, so an ID above 32767 throws OverflowException.
            int nMaxUnitID = strMax == "" ? 0 : Convert.ToInt16(strMax);
            return nMaxUnitID;
        }
        /// <summary>
        /// Same lookup as the public version, but run on the caller's command, so inside
        /// LoadUnitInfo it uses the same connection and transaction as the inserts that follow.
        /// </summary>
        private int GetMaxUnitID(OleDbConnection cn, OleDbCommand cmd)
        {
            this.strSql = "select max(nUnitID) from Unit";
            // This replaces cmd.CommandText. Every caller in this class sets CommandText again
            // before its next statement, which any new caller must also do.
            cmd.CommandText = strSql;
            string strMax = cmd.ExecuteScalar().ToString();
            int nMaxUnitID = strMax == "" ? 0 : Convert.ToInt16(strMax);
            return nMaxUnitID;
        }
        /// <summary>
        /// Finds the largest sibling order under one parent. Root units are stored with a NULL
        /// parent (ModifyUnitClsAndUnit writes DBNull for an empty parent), which is why an empty
        /// sParentCode switches to IS NULL.
        /// </summary>
        public int GetMaxUnitOrder(string sUnitClsCode, string sParentCode)
        {
            if (sParentCode == string.Empty)
            {
                strSql = "SELECT MAX(nUnitOrder) FROM UnitClsAndUnit WHERE sUnitClsCode = '" + sUnitClsCode + "' AND sParentCode IS NULL";
            }
            else
            {
                strSql = "SELECT MAX(nUnitOrder) FROM UnitClsAndUnit WHERE sUnitClsCode =  '" + sUnitClsCode + "' AND sParentCode = '" + sParentCode + "'";
            }
            int nMaxUnitOrder;
            try
            {
                // A parent with no children yields NULL, whose text Convert.ToInt16 cannot parse.
                // The catch then returns 0, so "no siblings" and a failed query give the same
                // answer.
                nMaxUnitOrder = Convert.ToInt16(dbAccess.ExecuteScalar(true, OrganizeUnitType.None, CommandType.Text, strSql).ToString());
            }
            catch
            {
                nMaxUnitOrder = 0;
            }
            return nMaxUnitOrder;
        }
        /// <summary>
        /// Flushes the builder as one CR LF terminated line and then empties it, so callers can
        /// reuse one builder for the next line. For "A中", 'A' is written as the single byte 0x41,
        /// '中' as its Encoding.Default bytes, and then 13 and 10. The bytes go straight to
        /// fileWriter.BaseStream, not through fileWriter's own buffer. The BinaryWriter is left
        /// undisposed, which keeps that stream open for later lines.
        /// </summary>
        public void WriteLineAndClean(StreamWriter fileWriter, StringBuilder sbText)
        {
            string sTemp = sbText.ToString();
            int nLen = sTemp.Length;
            BinaryWriter binWriter = new BinaryWriter(fileWriter.BaseStream);
            for (int i = 0; i < nLen; i++)
            {
                // Characters up to 255 are cast to one byte, so a marker such as '\xff' in
                // WriteUnitsDataFile becomes the single byte 0xFF whatever the code page.
                if (sTemp[i] > 255)
                {
                    binWriter.Write(System.Text.Encoding.Default.GetBytes(sTemp[i].ToString()));
                }
                else
                {
                    binWriter.Write((byte)sTemp[i]);
                }
            }
            binWriter.Write((byte)13);
            binWriter.Write((byte)10);
            sbText.Remove(0, sbText.Length);
        }
        /// <summary>
        /// Writes the [Units] section: one block of key=value lines per row of dvTaskAllInfo,
        /// opened by "Unit=&lt;index&gt;". Base fields come first, then the extra columns from
        /// dvUnitAppend, then status and force-check fields. When bSendRoundAfterToBefore is true,
        /// the after-review values are written into the before slots and the after slots are
        /// zeroed, so the receiver sees the reviewed figures as its starting point. The RowFilter
        /// of dvUnitAppend and dvForce stays changed after return.
        /// </summary>
        public void WriteUnitsFile(StreamWriter fileWriter, StringBuilder sbText, DataView dvTaskAllInfo, DataView dvForce, DataView dvUnitAppend,bool bSendRoundAfterToBefore)
        {
            sbText.Append("[Units]");

            WriteLineAndClean(fileWriter, sbText);
            // Runs alongside i and rises once per row, so the "Unit=" indices are 0, 1, 2 and so
            // on in the order of the view.
            int j = 0;
            for (int i = 0; i < dvTaskAllInfo.Count; i++)
            {
                bool bIsCheckForceBefore = false;
                bool bIsCheckForceAfter = false;
                sbText.Append("Unit");
                sbText.Append("=");
                sbText.Append(j.ToString());
                WriteLineAndClean(fileWriter, sbText);

                sbText.Append("nUnitID");
                sbText.Append("=");
                sbText.Append(Convert.ToString(dvTaskAllInfo[i]["nUnitID"]));
                WriteLineAndClean(fileWriter, sbText);
                sbText.Append("sUnitCode");
                sbText.Append("=");
                string sUnitCode = Convert.ToString(dvTaskAllInfo[i]["sUnitCode"]);
                sbText.Append(sUnitCode);
                WriteLineAndClean(fileWriter, sbText);
                sbText.Append("sUnitName");
                sbText.Append("=");
                sbText.Append(Convert.ToString(dvTaskAllInfo[i]["sUnitName"]));
                WriteLineAndClean(fileWriter, sbText);
                sbText.Append("sUnitNameForShort");
                sbText.Append("=");
                sbText.Append(Convert.ToString(dvTaskAllInfo[i]["sUnitNameForShort"]));
                WriteLineAndClean(fileWriter, sbText);
                sbText.Append("sTeleNumber");
                sbText.Append("=");
                sbText.Append(Convert.ToString(dvTaskAllInfo[i]["sTeleNumber"]));
                WriteLineAndClean(fileWriter, sbText);
                sbText.Append("sEmail");
                sbText.Append("=");
                sbText.Append(Convert.ToString(dvTaskAllInfo[i]["sEmail"]));
                WriteLineAndClean(fileWriter, sbText);
                sbText.Append("sDistrictCode");
                sbText.Append("=");
                sbText.Append(Convert.ToString(dvTaskAllInfo[i]["sDistrictCode"]));
                WriteLineAndClean(fileWriter, sbText);
                sbText.Append("sTradeCode");
                sbText.Append("=");
                sbText.Append(Convert.ToString(dvTaskAllInfo[i]["sTradeCode"]));
                WriteLineAndClean(fileWriter, sbText);
                sbText.Append("sAssistant");
                sbText.Append("=");
                sbText.Append(Convert.ToString(dvTaskAllInfo[i]["sAssistant"]));
                WriteLineAndClean(fileWriter, sbText);

                // Picks this unit's extra-attribute row; the filter is left on the view, so anyone
                // reading dvUnitAppend afterwards sees only the last unit's row.
                dvUnitAppend.RowFilter = "sUnitCode = '" + sUnitCode + "'";
                if (dvUnitAppend.Count > 0)
                {
                    // Column 0 is skipped and every other column of the first matching row is
                    // written as name=value; a unit with no extra row writes no lines here.
                    for (int m = 1; m < dvUnitAppend.Table.Columns.Count; m++)
                    {
                        sbText.Append(dvUnitAppend.Table.Columns[m].ColumnName);
                        sbText.Append("=");
                        sbText.Append(Convert.ToString(dvUnitAppend[0][m]));
                        WriteLineAndClean(fileWriter, sbText);
                    }
                }
                
               
                sbText.Append("bHaveData");
                sbText.Append("=");
                // With the flag set, the bHaveData slot carries the unit's nRoundSign value.
                // Otherwise the stored boolean is written as 1 or 0, and if SysUtil.IsValidString
                // rejects it the line is just "bHaveData=".
                if (bSendRoundAfterToBefore)
                {
                    sbText.Append(Convert.ToString(dvTaskAllInfo[i]["nRoundSign"]));
                }
                else if (SysUtil.IsValidString(Convert.ToString(dvTaskAllInfo[i]["bHaveData"])))
                {
                    if (Convert.ToBoolean(dvTaskAllInfo[i]["bHaveData"]))
                    {
                        sbText.Append("1");
                    }
                    else
                    {
                        sbText.Append("0");
                    }
                }
                WriteLineAndClean(fileWriter, sbText);
                sbText.Append("bIsCurUnit");
                sbText.Append("=");
                // An empty value writes "bIsCurUnit=" with nothing after it; bIsStop below follows
                // the same rule.
                if (Convert.ToString(dvTaskAllInfo[i]["bIsCurUnit"]) != "")
                {
                    if (Convert.ToBoolean(dvTaskAllInfo[i]["bIsCurUnit"]) == true)
                    {

                        sbText.Append("1");
                    }
                    else
                    {

                        sbText.Append("0");
                    }
                }
                else
                {
                    sbText.Append("");
                }
                WriteLineAndClean(fileWriter, sbText);
                sbText.Append("sParentCode");
                sbText.Append("=");
                sbText.Append(Convert.ToString(dvTaskAllInfo[i]["sParentCode"]));
                WriteLineAndClean(fileWriter, sbText);
                sbText.Append("nLevel");
                sbText.Append("=");
                sbText.Append(Convert.ToString(dvTaskAllInfo[i]["nLevel"]));
                WriteLineAndClean(fileWriter, sbText);
                sbText.Append("bIsStop");
                sbText.Append("=");
                if (Convert.ToString(dvTaskAllInfo[i]["bIsStop"]) != "")
                {
                    if (Convert.ToBoolean(dvTaskAllInfo[i]["bIsStop"]) == true)
                    {
                        sbText.Append("1");
                    }
                    else
                    {
                        sbText.Append("0");
                    }
                }
                WriteLineAndClean(fileWriter, sbText);
                sbText.Append("nCheckSignBefore");
                sbText.Append("=");
                // With the flag set, the after-review check sign fills the before slot; nRoundSign
                // and nBalanceSign below are then written as 0.
                if (bSendRoundAfterToBefore)
                {
                    sbText.Append(Convert.ToString(dvTaskAllInfo[i]["nCheckSignAfter"]));
                }
                else
                {
                    sbText.Append(Convert.ToString(dvTaskAllInfo[i]["nCheckSignBefore"]));
                }
                WriteLineAndClean(fileWriter, sbText);
                sbText.Append("nRoundSign");
                sbText.Append("=");
                if (bSendRoundAfterToBefore)
                {
                    sbText.Append("0");
                }
                else
                {
                    sbText.Append(Convert.ToString(dvTaskAllInfo[i]["nRoundSign"]));
                }
                WriteLineAndClean(fileWriter, sbText);
                sbText.Append("nBalanceSign");
                sbText.Append("=");
                if (bSendRoundAfterToBefore)
                {
                    sbText.Append("0");
                }
                else
                {
                    sbText.Append(Convert.ToString(dvTaskAllInfo[i]["nBalanceSign"]));
                }
                WriteLineAndClean(fileWriter, sbText);
                // Normal path: the before and after force flags and their causes are written as
                // stored. The bIsCheckForce locals record whether any cause records need to be
                // collected.
                if (!bSendRoundAfterToBefore)	//不把上报后复审标识发送给基层点
                {
                    sbText.Append("bIsCheckForceBefore");
                    sbText.Append("=");
                    if (Convert.ToString(dvTaskAllInfo[i]["bIsCheckForceBefore"]) != "")
                    {
                        if (Convert.ToBoolean(dvTaskAllInfo[i]["bIsCheckForceBefore"]) == true)
                        {
                            sbText.Append("1");
                            bIsCheckForceBefore = true;
                        }
                        else
                        {
                            sbText.Append("0");
                            bIsCheckForceBefore = false;
                        }
                    }
                    else
                    {
                        bIsCheckForceBefore = false;
                    }
                    WriteLineAndClean(fileWriter, sbText);
                    StringBuilder sbTempBefore = new StringBuilder("");
                    if (bIsCheckForceBefore)
                    {
                        // Before-review causes are the dvForce rows of this unit whose nRoundSign
                        // is 0; the after-review list below uses nRoundSign 1.
                        dvForce.RowFilter = "sUnitCode = '" + sUnitCode + "' AND nRoundSign = 0";
                        if (dvForce.Count != 0)
                        {
                            for (int j1 = 0; j1 < dvForce.Count; j1++)
                            {
                                // Each record is char 3 followed by sample code, formula, result
                                // and cause, with char 2 between the fields. Two records give
                                // "\x03S1\x02F\x02R\x02C\x03S2\x02…".
                                sbTempBefore.Append((char)3 + Convert.ToString(dvForce[j1]["sSampleCode"]) +
                                    (char)2 + Convert.ToString(dvForce[j1]["sFormulaCheck"]) +
                                    (char)2 + Convert.ToString(dvForce[j1]["sCheckResult"]) +
                                    (char)2 + Convert.ToString(dvForce[j1]["sForceCause"]));
                            }
                            if (sbTempBefore.Length != 0)
                            {
                                // Drops the leading char 3 so the value starts with a sample code;
                                // the readers split on char 3 and skip empty pieces, so either
                                // form parses.
                                sbTempBefore.Remove(0, 1);
                            }
                        }
                    }


                    sbText.Append("sForceCauseBefore");
                    sbText.Append("=");
                    sbText.Append(sbTempBefore);

                    WriteLineAndClean(fileWriter, sbText);
                    sbText.Append("nCheckSignAfter");
                    sbText.Append("=");
                    sbText.Append(Convert.ToString(dvTaskAllInfo[i]["nCheckSignAfter"]));
                    WriteLineAndClean(fileWriter, sbText);
                    sbText.Append("bIsCheckForceAfter");
                    sbText.Append("=");
                    if (Convert.ToString(dvTaskAllInfo[i]["bIsCheckForceAfter"]) != "")
                    {
                        if (Convert.ToBoolean(dvTaskAllInfo[i]["bIsCheckForceAfter"]) == true)
                        {
                            sbText.Append("1");
                            bIsCheckForceAfter = true;
                        }
                        else
                        {
                            sbText.Append("0");
                            bIsCheckForceAfter = false;
                        }
                    }
                    else
                    {
                        bIsCheckForceAfter = false;
                    }
                    WriteLineAndClean(fileWriter, sbText);
                    StringBuilder sbTempAfter = new StringBuilder("");
                    if (bIsCheckForceAfter)
                    {
                        dvForce.RowFilter = "sUnitCode = '" + sUnitCode + "' AND nRoundSign = 1";
                        if (dvForce.Count != 0)
                        {
                            for (int j1 = 0; j1 < dvForce.Count; j1++)
                            {
                                sbTempAfter.Append((char)3 + Convert.ToString(dvForce[j1]["sSampleCode"]) +
                                    (char)2 + Convert.ToString(dvForce[j1]["sFormulaCheck"]) +
                                    (char)2 + Convert.ToString(dvForce[j1]["sCheckResult"]) +
                                    (char)2 + Convert.ToString(dvForce[j1]["sForceCause"]));
                            }
                            if (sbTempAfter.Length != 0)
                            {
                                sbTempAfter.Remove(0, 1);
                            }
                        }
                    }
                    sbText.Append("sForceCauseAfter");
                    sbText.Append("=");
                    sbText.Append(sbTempAfter);
                    WriteLineAndClean(fileWriter, sbText);
                }
                else //把上报后复审标识发送给基层点
                {
                    // Flag path: the before slots are filled from the after-review flag and from
                    // the nRoundSign = 1 cause records. The after check sign, flag and causes are
                    // then written as 0, 0 and empty.
                    sbText.Append("bIsCheckForceBefore");
                    sbText.Append("=");
                    if (Convert.ToString(dvTaskAllInfo[i]["bIsCheckForceAfter"]) != "")
                    {
                        if (Convert.ToBoolean(dvTaskAllInfo[i]["bIsCheckForceAfter"]) == true)
                        {
                            sbText.Append("1");
                            bIsCheckForceBefore = true;
                        }
                        else
                        {
                            sbText.Append("0");
                            bIsCheckForceBefore = false;
                        }
                    }
                    else
                    {
                        bIsCheckForceBefore = false;
                    }
                    WriteLineAndClean(fileWriter, sbText);
                    StringBuilder sbTempBefore = new StringBuilder("");
                    if (bIsCheckForceBefore)
                    {
                        dvForce.RowFilter = "sUnitCode = '" + sUnitCode + "' AND nRoundSign = 1";
                        if (dvForce.Count != 0)
                        {
                            for (int j1 = 0; j1 < dvForce.Count; j1++)
                            {
                                sbTempBefore.Append((char)3 + Convert.ToString(dvForce[j1]["sSampleCode"]) +
                                    (char)2 + Convert.ToString(dvForce[j1]["sFormulaCheck"]) +
                                    (char)2 + Convert.ToString(dvForce[j1]["sCheckResult"]) +
                                    (char)2 + Convert.ToString(dvForce[j1]["sForceCause"]));
                            }
                            if (sbTempBefore.Length != 0)
                            {
                                sbTempBefore.Remove(0, 1);
                            }
                        }
                    }
                    sbText.Append("sForceCauseBefore");
                    sbText.Append("=");
                    sbText.Append(sbTempBefore);
                    WriteLineAndClean(fileWriter, sbText);

                    sbText.Append("nCheckSignAfter");
                    sbText.Append("=");
                    sbText.Append("0");
                    WriteLineAndClean(fileWriter, sbText);

                    sbText.Append("bIsCheckForceAfter");
                    sbText.Append("=");
                    sbText.Append("0");
                    WriteLineAndClean(fileWriter, sbText);

                    sbText.Append("sForceCauseAfter");
                    sbText.Append("=");
                    sbText.Append("");
                    WriteLineAndClean(fileWriter, sbText);
                }
                j++;
            }

        }
        public int GetJc()
        {
            // Finds the level of the unit marked bIsCurUnit = 1 in the login unit class, taking
            // the first such unit when several are marked. Any failure, including no such unit,
            // returns 0.
            this.strSql = "select nLevel from UnitClsAndUnit where sUnitClsCode='" + GlobalVariable.sLoginUnitClsCode + "' and nUnitID=(select top 1 a.nUnitID from UnitClsAndUnit A,Unit B where A.nUnitID=B.nUnitID and bIsCurUnit=1 and sUnitClsCode='" + GlobalVariable.sLoginUnitClsCode + "')";
            int nJc;
            try
            {
                nJc = Convert.ToInt16(dbAccess.ExecuteScalar(true, OrganizeUnitType.None, CommandType.Text, strSql).ToString());
            }
            catch
            {
                nJc = 0;
            }
            return nJc;
        }

        /// <summary>
        /// Runs the query twice, once to test for null and once to read the value, so the statement
        /// should have no side effects. A null scalar becomes the text "null".
        /// </summary>
        public string ExcuteSqlstring(string sql)
        {
            if (dbAccess.ExecuteScalar(true, OrganizeUnitType.None, CommandType.Text, sql) != null)
            {
                return dbAccess.ExecuteScalar(true, OrganizeUnitType.None, CommandType.Text, sql).ToString();
            }
            else
            {
                return "null";
            }
        }

        /// <summary>
        /// 根据任务编码得到任务名称
        /// </summary>
        /// <param name="sTaskCode">任务编码</param>
        /// <returns>任务名称</returns>
        public string GetTaskName(string sTaskCode)
        {
            // Convert.ToString turns a null scalar into empty text, so a missing task gives an
            // empty name rather than an exception.
            string strSql = " SELECT sTaskName FROM Task WHERE sTaskCode='" + sTaskCode + "'";
            return Convert.ToString(dbAccess.ExecuteScalar(true, OrganizeUnitType.None, CommandType.Text, strSql));
        }

        /// <summary>
        /// Same null-to-"null" contract as the other overload, on the caller's command.
        /// OleDbCommand.ExecuteScalar returns null when there is no row and DBNull, whose text is
        /// empty, when the value is NULL.
        /// </summary>
        public string ExcuteSqlstring(string sql, OleDbConnection cn, OleDbCommand cmd)
        {
            cmd.CommandText = sql;
            if (cmd.ExecuteScalar() != null)
            {
                return cmd.ExecuteScalar().ToString();
            }
            else
            {
                return "null";
            }
        }
        /// <summary>
        /// Upserts one unit from an imported row. The steps are: task to unit class, unit class to
        /// code rule, code rule to parent and level, then insert or update Unit, link the unit to
        /// its class through ModifyUnitClsAndUnit, and finally replace its UA&lt;class&gt; row.
        /// Everything runs on cmd, so it all shares the caller's connection and transaction.
        /// Returns 1 on success and 0 on any failure; the descriptive messages thrown along the way
        /// are caught by the outer handler and never reach the caller.
        /// </summary>
        public int LoadUnitInfo(DataRow dr, string sTaskCode, string sPeriodID, OleDbConnection cn, OleDbCommand cmd, DataTable dtUnitAppend)
        {
            string sUnitCode = Convert.ToString(dr["sUnitCode"]);
            try
            {
                string sUnitClsCode;
                strSql = "select sUnitClsCode from Task where sTaskCode='" + SqlText(sTaskCode) + "'";
                try
                {
                    cmd.CommandText = strSql;
                    sUnitClsCode = cmd.ExecuteScalar().ToString();
                }
                catch
                {
                    throw new Exception("没有此任务");
                }

                strSql = " SELECT sUnitCodeRule FROM UnitCls where sUnitClsCode='" + sUnitClsCode + "'";
                string strUnitCodeRule;
                try
                {
                    cmd.CommandText = strSql;
                    strUnitCodeRule = cmd.ExecuteScalar().ToString();
                }
                catch
                {
                    throw new Exception("没有找到任务对应单位大类的编码规则。");
                }
                string strParentCode;
                int nLevel = 0;
                try
                {
                    // Splits the code by the class's segment rule; a code whose length matches no
                    // cumulative segment length throws inside, and that is reported as this
                    // message.
                    GetUnitInfoFromUnitClsCodeRule(strUnitCodeRule, sUnitCode, out strParentCode, out nLevel);
                }
                catch
                {
                    throw new Exception("根据单位大类的编码规则无法确定单位：[" + sUnitCode + "]的级别和父单位。");
                }
                // The ID is computed before the existence check and only used when the unit is
                // new. For example, a current maximum of 41 inserts the unit as 42.
                int nUnitId = GetMaxUnitID(cn, cmd) + 1;
                // The imported row itself is rewritten: only the text "1" becomes 1, and anything
                // else, including "True" or empty, becomes 0. The same applies to bHaveData.
                if (dr["bIsCurUnit"].ToString() == "1")
                {
                    dr["bIsCurUnit"] = 1;
                }
                else
                {
                    dr["bIsCurUnit"] = 0;
                }
                if (dr["bHaveData"].ToString() == "1")
                {
                    dr["bHaveData"] = 1;
                }
                else
                {
                    dr["bHaveData"] = 0;
                }
                this.strSql = "select nUnitID from UnitClsAndUnit where sUnitClsCode='" + SqlText(sUnitClsCode) + "' and sUnitCode='" + SqlText(sUnitCode) + "'";
                cmd.CommandText = strSql;
                // Existence is keyed on unit class plus unit code. OleDbCommand.ExecuteScalar
                // returns null when no row matches, which takes the insert branch.
                if (cmd.ExecuteScalar() == null)
                {
                    this.strSql = "INSERT INTO UNIT(nUnitID,sUnitName,sUnitNameForShort,bIsCurUnit,sTeleNumber,sEmail,sDistrictCode,sTradeCode,sAssistant,bHaveData) " +
                         "       VALUES(" + nUnitId + ",'" + dr["sUnitName"].ToString().Replace("'", "''") + "','" + dr["sUnitNameForShort"].ToString().Replace("'", "''") + "'," + Convert.ToInt16(dr["bIsCurUnit"].ToString()) + ",'" + dr["sTeleNumber"].ToString().Replace("'", "''") + "','" + dr["sEmail"].ToString().Replace("'", "''") + "','" + dr["sDistrictCode"].ToString().Replace("'", "''") + "','" + dr["sTradeCode"].ToString().Replace("'", "''") + "','" + dr["sAssistant"].ToString().Replace("'", "''") + "'," + Convert.ToInt16(dr["bHaveData"].ToString()) + ")";
                    cmd.CommandText = strSql;
                    cmd.ExecuteNonQuery();
                    // bIsStop is normalised to 1 or 0 only for new units. In the update branch the
                    // raw value reaches the conversion below, where text such as "True" throws and
                    // the method returns 0.
                    if (Convert.ToString(dr["bIsStop"]) == "1")
                    {
                        dr["bIsStop"] = 1;
                    }
                    else
                    {
                        dr["bIsStop"] = 0;
                    }
                }
                else
                {
                    // Runs the lookup a second time to take the existing nUnitID; the provisional
                    // max+1 value is discarded.
                    nUnitId = Convert.ToInt32(cmd.ExecuteScalar().ToString());
                    strSql = "UPDATE UNIT SET sUnitName='" + dr["sUnitName"].ToString().Replace("'", "''") + "',";
                    strSql = strSql + "sUnitNameForShort='" + dr["sUnitNameForShort"].ToString().Replace("'", "''") + "',";
                    strSql = strSql + "bIsCurUnit=" + dr["bIsCurUnit"].ToString() + ",";
                    strSql = strSql + "sTeleNumber='" + dr["sTeleNumber"].ToString().Replace("'", "''") + "',";
                    strSql = strSql + "sEmail='" + dr["sEmail"].ToString().Replace("'", "''") + "',";
                    strSql = strSql + "sDistrictCode='" + dr["sDistrictCode"].ToString().Replace("'", "''") + "',";
                    strSql = strSql + "sTradeCode='" + dr["sTradeCode"].ToString().Replace("'", "''") + "',";
                    strSql = strSql + "sAssistant='" + dr["sAssistant"].ToString().Replace("'", "''") + "',";
                    strSql = strSql + "bHaveData=" + Convert.ToInt16(dr["bHaveData"].ToString());
                    strSql = strSql + " where nUnitID=" + nUnitId;
                    cmd.CommandText = strSql;
                    cmd.ExecuteNonQuery();
                }
                int bIsStop = 0;
                // An empty stop flag is stored as 0. Otherwise the value must convert to Int16.
                if (Convert.ToString(dr["bIsStop"]) == "")
                {
                    bIsStop = 0;
                }
                else
                {
                    bIsStop = Convert.ToInt16(dr["bIsStop"]);
                }
                // cmd.Transaction is passed on so the stored procedure joins whatever transaction
                // the caller opened on cmd.
                ModifyUnitClsAndUnit(nUnitId, sUnitClsCode, sUnitCode, strParentCode, nLevel, bIsStop, cn, cmd.Transaction);

                if (dtUnitAppend != null)
                {
                    string sColumnNames = "";
                    string sValues = "";

                    // Looks up this unit's extra-attribute row in the imported table. Only the
                    // first match is used.
                    DataRow[] drs = dtUnitAppend.Select("sUnitCode ='" + SqlText(sUnitCode) + "'");
                    if (drs.Length > 0)
                    {
                        // The whole UA<class> row is deleted and re-inserted, so every column
                        // takes the imported value, including NULL; LoadUnitAppendInfo instead
                        // fills only blank columns.
                        this.strSql = "DELETE FROM UA" + sUnitClsCode + " WHERE sUnitCode ='" + SqlText(sUnitCode) + "'";
                        cmd.CommandText = strSql;
                        cmd.ExecuteNonQuery();
                        for (int i = 0; i < dtUnitAppend.Columns.Count; i++)
                        {
                            if (sColumnNames != "")
                            {
                                sColumnNames += ",";
                            }
                            if (sValues != "")
                            {
                                sValues += ",";
                            }
                            // Column names are bracket-quoted through QuoteName. DBNull becomes
                            // SQL null, strings are quoted with doubled single quotes, and other
                            // types are spliced as their ToString text.
                            sColumnNames += QuoteName(dtUnitAppend.Columns[i].ColumnName);
                            if (drs[0][dtUnitAppend.Columns[i].ColumnName] == System.DBNull.Value)
                            {
                                sValues += "null";
                            }
                            else
                            {
                                if (dtUnitAppend.Columns[i].DataType == typeof(System.String))
                                {
                                    sValues += "'" + drs[0][dtUnitAppend.Columns[i].ColumnName].ToString().Replace("'", "''") + "'";
                                }
                                else
                                {
                                    sValues += drs[0][dtUnitAppend.Columns[i].ColumnName].ToString();
                                }
                            }
                        }
                        if (sColumnNames != "" && sValues != "")
                        {
                            this.strSql = "INSERT INTO UA" + sUnitClsCode + "(" + sColumnNames + ")" + "VALUES(" + sValues + ")";
                            cmd.CommandText = strSql;
                            cmd.ExecuteNonQuery();
                        }
                    }
                }
                return 1;
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// Merges one unit's extra attributes into UA&lt;class&gt; without overwriting data. A unit
        /// with no row gets the full imported row inserted; for an existing row only columns that
        /// are currently empty receive the imported value.
        /// </summary>
        public void LoadUnitAppendInfo(string sTaskCode, string strUnitCode, OleDbCommand cmd, DataTable dtUnitAppend)
        {
            string sUnitClsCode;
            string strSql = "select sUnitClsCode from Task where sTaskCode='" + SqlText(sTaskCode) + "'";
            try
            {
                cmd.CommandText = strSql;
                sUnitClsCode = cmd.ExecuteScalar().ToString();
            }
            catch
            {
                throw new Exception("没有此任务");
            }
            if (dtUnitAppend != null)
            {
                string sColumnNames = "";
                string sValues = "";
                // Parallel arrays of column names and escaped values, kept so the update pass
                // below can address each column on its own.
                string[] sColumns = new string[dtUnitAppend.Columns.Count];
                string[] sColumnValues = new string[dtUnitAppend.Columns.Count];

                DataRow[] drs = dtUnitAppend.Select("sUnitCode ='" + SqlText(strUnitCode) + "'");
                if (drs.Length > 0)
                {
                    for (int i = 0; i < dtUnitAppend.Columns.Count; i++)
                    {
                        if (sColumnNames != "")
                        {
                            sColumnNames += ",";
                        }
                        if (sValues != "")
                        {
                            sValues += ",";
                        }
                        sColumnNames += QuoteName(dtUnitAppend.Columns[i].ColumnName);
                        sColumns[i] = dtUnitAppend.Columns[i].ColumnName;
                        if (drs[0][dtUnitAppend.Columns[i].ColumnName] == System.DBNull.Value)
                        {
                            sColumnValues[i] = null;
                            sValues += "null";
                        }
                        else
                        {
                            if (dtUnitAppend.Columns[i].DataType == typeof(System.String))
                            {
                                sColumnValues[i] = drs[0][dtUnitAppend.Columns[i].ColumnName].ToString().Replace("'", "''");
                                sValues += "'" + sColumnValues[i] + "'";
                            }
                            else
                            {
                                sColumnValues[i] = drs[0][dtUnitAppend.Columns[i].ColumnName].ToString();
                                sValues += sColumnValues[i];
                            }
                        }
                    }
                    if (sColumnNames != "" && sValues != "")
                    {
                        SampleTableCtrl stc = new SampleTableCtrl();
                        // Reads the current UA row through SampleTableCtrl rather than through
                        // cmd; only the first table's first row is consulted.
                        DataSet ds = stc.QueryUnitAppend(strUnitCode, sUnitClsCode);
                        if (ds.Tables[0].Rows.Count == 0)
                        {
                            strSql = "INSERT INTO UA" + sUnitClsCode + "(" + sColumnNames + ")" + "VALUES(" + sValues + ")";
                            cmd.CommandText = strSql;
                            cmd.ExecuteNonQuery();
                            return;
                        }
                        for (int i = 0; i < sColumns.Length; i++)
                        {
                            // Convert.ToString turns both DBNull and an empty string into "", so
                            // either counts as blank and gets filled. Each blank column is written
                            // by its own UPDATE, and the value is always quoted, with a null
                            // source becoming NULL.
                            string s = Convert.ToString(ds.Tables[0].Rows[0][sColumns[i]]);
                            if (s == "" || (s == null))
                            {
                                strSql = "Update  UA" + sUnitClsCode + " Set " + QuoteName(sColumns[i]) + "=" + (sColumnValues[i] == null ? "NULL" : "'" + sColumnValues[i] + "'") + " WHERE sUnitCode ='" + strUnitCode.Replace("'", "''") + "'";
                                cmd.CommandText = strSql;
                                cmd.ExecuteNonQuery();
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Derives level and parent from the class's code rule, a comma-separated list of segment
        /// lengths. With rule "2,2,3", a six-character code is level 0 when it is two characters
        /// long, level 1 with parent its first two characters when it is four long, and level 2
        /// with parent its first four when it is seven long.
        /// </summary>
        public void GetUnitInfo(string sUnitClsCode, string sUnitCode, out string sParentCode, out int nLevel)
        {
            nLevel = 0;
            SampleTableCtrl sampleTableCtrl = new SampleTableCtrl();
            // Rows[0] assumes the class exists; an unknown class throws IndexOutOfRangeException
            // before the rule is checked.
            DataRow drwUnitCls = sampleTableCtrl.QueryUnitCls(sUnitClsCode).Tables[0].Rows[0];
            string sTemp = Convert.ToString(drwUnitCls["sUnitCodeRule"]);
            if (!SysUtil.IsValidString(sTemp))
            {
                throw new Exception("单位编码规则为空");
            }
            string strUnitCodeRule = sTemp;
            string[] sCodeRule = strUnitCodeRule.Split(',');
            int nSumCodeRule = 0;
            int nSumCodeRulePrevious = 0;
            for (int i = 0; i < sCodeRule.Length; i++)
            {
                nSumCodeRule = nSumCodeRule + Convert.ToInt32(sCodeRule[i]);
                if (nSumCodeRule == sUnitCode.Length)
                {
                    nLevel = i;
                    break;
                }
                // Once the running total passes the code length, no later total can match, so -1
                // stays and the parent becomes "". If the code is longer than the whole rule, the
                // level stays 0 and the parent is the prefix of full rule length; rule "2,2" with
                // a six-character code gives its first four characters.
                if (nSumCodeRule > sUnitCode.Length)
                {
                    nLevel = -1;
                }
                nSumCodeRulePrevious = nSumCodeRule;
            }
            if (nLevel == -1)
            {
                sParentCode = "";
                return;
            }
            else
            {
                sParentCode = sUnitCode.Substring(0, nSumCodeRulePrevious);
            }
        }
        /// <summary>
        /// Same walk as GetUnitInfo with the rule passed in and no -1 marker. With rule "2,2,3", a
        /// four-character code gives level 1 and parent = its first two characters. A
        /// five-character code matches no total, so nSumCodeRulePrevious reaches 7 and Substring(0,
        /// 7) throws ArgumentOutOfRangeException, which LoadUnitInfo reports as an unreadable code.
        /// </summary>
        public void GetUnitInfoFromUnitClsCodeRule(string sUnitCodeRule, string sUnitCode, out string sParentCode, out int nLevel)
        {
            nLevel = 0;
            string strUnitCodeRule = sUnitCodeRule;
            string[] sCodeRule = strUnitCodeRule.Split(',');
            int nSumCodeRule = 0;
            int nSumCodeRulePrevious = 0;
            for (int i = 0; i < sCodeRule.Length; i++)
            {
                nSumCodeRule = nSumCodeRule + Convert.ToInt32(sCodeRule[i]);
                if (nSumCodeRule == sUnitCode.Length)
                {
                    nLevel = i;
                    break;
                }
                nSumCodeRulePrevious = nSumCodeRule;
            }
            sParentCode = sUnitCode.Substring(0, nSumCodeRulePrevious);
        }

        public int ModifyUnitClsAndUnit(int nUnitID, string sUnitClsCode, string sUnitCode, string sParentCode, int nLevel, int bIsStop)
        {
            // Passes null for both connection and transaction to the DBAccess overload used below.
            return ModifyUnitClsAndUnit(nUnitID, sUnitClsCode, sUnitCode, sParentCode, nLevel, bIsStop, null, null);
        }

        public int ModifyUnitClsAndUnit(int nUnitID, string sUnitClsCode, string sUnitCode, string sParentCode, int nLevel, int bIsStop, OleDbConnection oleCon, OleDbTransaction oleTs)
        {
            // OleDb binds parameters by position, not by name, so this array must stay in the same
            // order as the ModifyUnitClsAndUnit procedure's parameters.
            OleDbParameter[] parameters = new OleDbParameter[]
			{
				new OleDbParameter ("@nUnitID", OleDbType.Numeric,10),
				new OleDbParameter ("@sUnitClsCode", OleDbType.VarChar,50),
				new OleDbParameter ("@sUnitCode", OleDbType.VarChar,50),
				new OleDbParameter ("@sParentCode",OleDbType.VarChar,50),
				new OleDbParameter ("@nLevel", OleDbType.Integer),
				new OleDbParameter ("@bIsStop", OleDbType.SmallInt)
			};
            parameters[0].Value = nUnitID;
            parameters[1].Value = sUnitClsCode;
            parameters[2].Value = sUnitCode;
            if (sParentCode == "")
            {
                // An empty parent is stored as NULL, which is how root units are later found by
                // GetMaxUnitOrder's IS NULL test.
                parameters[3].Value = System.DBNull.Value;
            }
            else
            {
                parameters[3].Value = sParentCode;
            }
            parameters[4].Value = nLevel;
            parameters[5].Value = bIsStop;
            int nReturnValue;
            try
            {
                nReturnValue = dbAccess.ExecuteNonQuery(true, OrganizeUnitType.None, oleCon, oleTs, CommandType.StoredProcedure, "ModifyUnitClsAndUnit", parameters);
            }
            catch (Exception err)
            {
                throw err;
            }
            return nReturnValue;
        }
        public int DoDeleteData(string sTaskCode, string sUnitCode, string sPeriodID, int jc, OleDbConnection cn, OleDbCommand cmd)
        {
            // Deletes through the DeleteData procedure; a result of 0 raises an exception that the
            // catch turns into the return value 0, as does any non-numeric or failed result.
            this.strSql = "Execute DeleteData '" + SqlText(sTaskCode) + "','" + SqlText(sUnitCode) + "','" + SqlText(sPeriodID) + "'," + jc;
            cmd.CommandText = strSql;
            try
            {
                if (Convert.ToInt16(cmd.ExecuteScalar().ToString()) == 0)
                {
                    throw new Exception("删除数据时出错");
                }
            }
            catch
            {
                return 0;
            }
            return 1;
        }
        /// <summary>
        /// Deletes one unit's period data table by table. For every sample in dtSampleCode it
        /// clears the DataChar, DataNum, DataRound and DataBalance tables for that level, then the
        /// unit's PeriodTableDoc and ForceCheck rows. It stops at the first failing statement and
        /// returns 0; rows already deleted stay deleted unless the caller's transaction on cmd is
        /// rolled back. An empty dtSampleCode deletes nothing and returns 1.
        /// </summary>
        public int DoDeleteData(string sTaskCode, string sUnitCode, string sPeriodID, int nSampleLevel, int iUseTarget, DataTable dtSampleCode, OleDbConnection cn, OleDbCommand cmd)
        {
            string sSql;
            string tableName;
            string Stmp;
            if (iUseTarget == 1)
            {
                // Tables that use targets carry a year suffix taken from the first four characters
                // of the period ID, so a period ID shorter than four characters throws here.
                Stmp = "_" + sPeriodID.Substring(0, 4);
            }
            else
            {
                Stmp = "";
            }
            foreach (DataRow row in dtSampleCode.Rows)
            {
                // Task "T1", sample "S2" and level 0 give "DataCharT1_S2_0", followed by "_" and
                // the four leading period characters when iUseTarget is 1.
                tableName = "DataChar" + sTaskCode + "_" + row["sSampleCode"].ToString() + "_" + nSampleLevel.ToString() + Stmp;
                sSql = "DELETE FROM " + QuoteName(tableName) + " WHERE sPeriodID='" + SqlText(sPeriodID) + "' AND sUnitCode='" + SqlText(sUnitCode) + "'";
                cmd.CommandText = sSql;
                try
                {
                    cmd.ExecuteNonQuery();
                }
                catch
                {
                    return 0;
                }

                tableName = "DataNum" + sTaskCode + "_" + row["sSampleCode"].ToString() + "_" + nSampleLevel.ToString() + Stmp;
                sSql = "DELETE FROM " + QuoteName(tableName) + " WHERE sPeriodID='" + SqlText(sPeriodID) + "' AND sUnitCode='" + SqlText(sUnitCode) + "'";
                cmd.CommandText = sSql;
                try
                {
                    cmd.ExecuteNonQuery();
                }
                catch
                {
                    return 0;
                }

                tableName = "DataRound" + sTaskCode + "_" + row["sSampleCode"].ToString() + "_" + nSampleLevel.ToString() + Stmp;
                sSql = "DELETE FROM " + QuoteName(tableName) + " WHERE sPeriodID='" + SqlText(sPeriodID) + "' AND sUnitCode='" + SqlText(sUnitCode) + "'";
                cmd.CommandText = sSql;
                try
                {
                    cmd.ExecuteNonQuery();
                }
                catch
                {
                    return 0;
                }
                tableName = "DataBalance" + sTaskCode + "_" + row["sSampleCode"].ToString() + "_" + nSampleLevel.ToString() + Stmp;
                sSql = "DELETE FROM " + QuoteName(tableName) + " WHERE sPeriodID='" + SqlText(sPeriodID) + "' AND sUnitCode='" + SqlText(sUnitCode) + "'";
                cmd.CommandText = sSql;
                try
                {
                    cmd.ExecuteNonQuery();
                }
                catch
                {
                    return 0;
                }
                // These two deletes do not depend on the sample, so they repeat on every pass;
                // after the first pass they match nothing.
                sSql = "DELETE FROM PeriodTableDoc WHERE sPeriodID='" + SqlText(sPeriodID) + "' AND sUnitCode='" + SqlText(sUnitCode) + "' AND sTaskCode='" + SqlText(sTaskCode) + "' AND nSampleLevel=" + nSampleLevel.ToString();
                cmd.CommandText = sSql;
                try
                {
                    cmd.ExecuteNonQuery();
                }
                catch
                {
                    return 0;
                }
                sSql = "DELETE FROM ForceCheck WHERE sPeriodID='" + SqlText(sPeriodID) + "' AND sUnitCode='" + SqlText(sUnitCode) + "' AND sTaskCode='" + SqlText(sTaskCode) + "' AND nSampleLevel=" + nSampleLevel.ToString();
                cmd.CommandText = sSql;
                try
                {
                    cmd.ExecuteNonQuery();
                }
                catch
                {
                    return 0;
                }
            }
            return 1;

        }
        /// <summary>
        /// Restores one unit's status and force-check records for a period without touching cell
        /// data. The steps are: make sure the period exists for the task and level (NewPeriod),
        /// reset status (SetStatusForLoadData), overwrite the signs from dvUnit, then replace
        /// ForceCheck rows from the packed cause strings. Returns 0 on any failure, including a
        /// sign field that SqlNumber rejects.
        /// </summary>
        public int InsertUnitOtherInfo(string sPeriodID, string sUnitCode, string sTaskCode, int jc, DataView dvUnit, OleDbConnection cn, OleDbCommand cmd)
        {
            try
            {
                string strPeriodName = GetPeriodNameFromId(sPeriodID);
                // NewPeriod receives the readable period name from GetPeriodNameFromId, not the
                // raw ID.
                this.strSql = "EXECUTE NewPeriod '" + SqlText(sTaskCode) + "','" + SqlText(strPeriodName) + "'," + jc;
                cmd.CommandText = strSql;
                cmd.ExecuteNonQuery();

                // The filter stays on dvUnit after return. A unit missing from the view returns 0,
                // but NewPeriod has already run by then.
                dvUnit.RowFilter = "sUnitCode ='" + sUnitCode + "'";
                if (dvUnit.Count == 0)
                {
                    return 0;
                }

                string nCheckSignBefore = Convert.ToString(dvUnit[0]["nCheckSignBefore"]);
                string bIsCheckForceBefore = Convert.ToString(dvUnit[0]["bIsCheckForceBefore"]);
                string sForceCauseBefore = Convert.ToString(dvUnit[0]["sForceCauseBefore"]);
                string nCheckSignAfter = Convert.ToString(dvUnit[0]["nCheckSignAfter"]);
                string bIsCheckForceAfter = Convert.ToString(dvUnit[0]["bIsCheckForceAfter"]);
                string sForceCauseAfter = Convert.ToString(dvUnit[0]["sForceCauseAfter"]);
                string nRoundSign = Convert.ToString(dvUnit[0]["nRoundSign"]);
                string nBalanceSign = Convert.ToString(dvUnit[0]["nBalanceSign"]);

                this.strSql = "Exec SetStatusForLoadData '" + SqlText(sTaskCode) + "','" + SqlText(sUnitCode) + "','','" + SqlText(sPeriodID) + "'," + jc;
                cmd.CommandText = strSql;
                cmd.ExecuteNonQuery();

                // SqlNumber throws on empty text, so a unit whose imported signs are blank makes
                // the whole call return 0 before ForceCheck is touched.
                this.strSql = " Update Status " + "   Set nCheckSignBefore =" + SqlNumber(nCheckSignBefore) + ",bIsCheckForceBefore =" + SqlNumber(bIsCheckForceBefore) + ",    nRoundSign = " + SqlNumber(nRoundSign) + ",nBalanceSign = " + SqlNumber(nBalanceSign)
                    + ",       nCheckSignAfter = " + SqlNumber(nCheckSignAfter) + ",bIsCheckForceAfter = " + SqlNumber(bIsCheckForceAfter)
                    + " WHERE sTaskCode = '" + SqlText(sTaskCode) + "' AND sUnitCode = '" + SqlText(sUnitCode) + "'" + "        AND sPeriodId='" + SqlText(sPeriodID) + "' AND nLevel = " + jc;
                cmd.CommandText = strSql;
                cmd.ExecuteNonQuery();

                // The unit's force checks for this period and level are cleared first, so the
                // inserts below replace rather than add to them.
                this.strSql = " DELETE FROM ForceCheck " + " WHERE sTaskCode = '" + SqlText(sTaskCode) + "' AND sUnitCode = '" + SqlText(sUnitCode) + "'" + "        AND sPeriodId='" + SqlText(sPeriodID) + "' AND nSampleLevel = " + jc;
                cmd.CommandText = strSql;
                cmd.ExecuteNonQuery();

                if (sForceCauseBefore != "")
                {
                    // Splits the packed string from WriteUnitsFile on char 3 into records, then
                    // each record on char 2. "S1\x02F\x02R\x02C" becomes one ForceCheck row with
                    // nRoundSign 0; empty pieces and records without exactly four fields are
                    // skipped.
                    string[] dt = sForceCauseBefore.Split((char)3);
                    for (int i = 0; i < dt.Length; i++)
                    {
                        if (dt[i] != "")
                        {
                            string[] dt2 = dt[i].Split((char)2);
                            if (dt2.Length == 4)
                            {
                                this.strSql = "Insert ForceCheck(sTaskCode,sUnitCode,sPeriodId,nSampleLevel,nRoundSign,            sSampleCode,sFormulaCheck,sCheckResult,sForceCause) VALUES('" + SqlText(sTaskCode) +
                                    "','" + SqlText(sUnitCode) + "','" + SqlText(sPeriodID) + "'," + jc + ",0, '" + dt2[0].Replace("'", "''") + "','" + dt2[1].Replace("'", "''") + "','" + dt2[2].Replace("'", "''") + "','" + dt2[3].Replace("'", "''") + "')";

                                cmd.CommandText = strSql;
                                cmd.ExecuteNonQuery();
                            }
                        }
                    }
                }

                if (sForceCauseAfter != "")
                {
                    string[] dt = sForceCauseAfter.Split((char)3);
                    for (int i = 0; i < dt.Length; i++)
                    {
                        if (dt[i] != "")
                        {
                            string[] dt2 = dt[i].Split((char)2);
                            if (dt2.Length == 4)
                            {
                                // After-review causes are stored with nRoundSign 1, matching the
                                // split used when they were written.
                                this.strSql = "Insert ForceCheck(sTaskCode,sUnitCode,sPeriodId,nSampleLevel,nRoundSign,            sSampleCode,sFormulaCheck,sCheckResult,sForceCause) VALUES('" + SqlText(sTaskCode) +
                                    "','" + SqlText(sUnitCode) + "','" + SqlText(sPeriodID) + "'," + jc + ",1, '" + dt2[0].Replace("'", "''") + "','" + dt2[1].Replace("'", "''") + "','" + dt2[2].Replace("'", "''") + "','" + dt2[3].Replace("'", "''") + "')";
                                cmd.CommandText = strSql;
                                cmd.ExecuteNonQuery();
                            }
                        }
                    }

                }
                return 1;
            }
            catch
            {
                return 0;
            }
        }
        /// <summary>
        /// Inserts comparison rows into one named table, one INSERT per DataRow. A table that does
        /// not exist, checked through sysobjects, is treated as success and returns 1. Any other
        /// failure, including a key field SqlNumber rejects, returns 0.
        /// </summary>
        public int LoadUnitsDataForComp(DataRow[] rows, string sTaskCode, string sPeriodID, int jc, string sUnitCode, OleDbConnection cn, OleDbCommand cmd, string strTableName, int nColCount)
        {
            string strValue = "";
            try
            {
                bool bIsNum = false;
                this.strSql = " IF (EXISTS(SELECT * FROM dbo.sysobjects where id = object_id(N'" + SqlText(strTableName) + "') and OBJECTPROPERTY(id, N'IsUserTable') = 1))  SELECT 1 ELSE SELECT 0";
                cmd.CommandText = strSql;
                if (Convert.ToInt16(cmd.ExecuteScalar().ToString()) == 0)
                    return 1;

                // bIsNum is set for tables whose name contains DATACHAR, and it selects the quoted
                // text path below; other tables get numeric values through SqlNumber.
                if (strTableName.ToUpper().IndexOf("DATACHAR") >= 0)
                    bIsNum = true;


                foreach (DataRow row in rows)
                {
                    strSql = " INSERT INTO " + strTableName + "(sPeriodID,sUnitCode,nRow,nRowFloat,nFloatLevel";

                    strValue = " VALUES('" + SqlText(sPeriodID) + "','" + SqlText(sUnitCode) + "'," + SqlNumber(row["nRow"].ToString()) + "," + SqlNumber(row["nRowFloat"].ToString()) + "," + SqlNumber(row["nFloatLevel"].ToString());

                    // Only non-empty cells are listed. A row with values in C1 and C3 becomes
                    // "INSERT INTO t(sPeriodID,sUnitCode,nRow,nRowFloat,nFloatLevel,C1,C3)
                    // VALUES('p','u',r,f,l,v1,v3)".
                    for (int j = 1; j <= nColCount; j++)
                    {
                        if (row["C" + j].ToString() != "")
                        {
                            strSql = strSql + ",C" + j;
                            if (bIsNum)
                            {
                                strValue = strValue + ",'" + row["C" + j].ToString().Replace("'", "''") + "'";
                            }
                            else
                            {
                                strValue = strValue + "," + SqlNumber(row["C" + j].ToString());
                            }
                        }
                    }
                    strSql += ")";
                    strValue += ")";
                    strSql = strSql + " " + strValue;
                    cmd.CommandText = strSql;
                    cmd.ExecuteNonQuery();
                }
                return 1;
            }
            catch
            {
                return 0;
            }

        }

        public int LoadUnitsDataNew(DataRow[] rows, string sTaskCode, string sPeriodID, int jc, string sUnitCode, OleDbConnection cn, OleDbCommand cmd, DataView dvUnit)
        {
            OleDbDataAdapter adapter = new OleDbDataAdapter("SELECT CategoryID, CategoryName FROM Categories", cn);

            adapter.UpdateCommand = new OleDbCommand("UPDATE Categories SET CategoryName = ? WHERE CategoryID = ?", cn);

            adapter.UpdateCommand.Parameters.Add("@CategoryName", OleDbType.VarChar, 15, "CategoryName");
            OleDbParameter parameter = adapter.UpdateCommand.Parameters.Add("@CategoryID", OleDbType.Integer);
            parameter.SourceColumn = "CategoryID";
            parameter.SourceVersion = System.Data.DataRowVersion.Original;
            DataSet ds = new DataSet();
            adapter.Fill(ds, "Categories");

            DataRow drw = ds.Tables["Categories"].Rows[0];
            drw["CategoryName"] = "New Category";
            adapter.Update(ds);


            return 1;
        }
        /// <summary>
        /// Loads one unit's status, force checks and cell data for a period. Status handling
        /// matches InsertUnitOtherInfo. Cell rows are then turned into one INSERT per table row:
        /// consecutive cells with the same sample, content group, nRow, nRowFloat and nFloatLevel
        /// are merged into a single statement. The rows must therefore arrive grouped in that
        /// order, or one table row is split into several inserts. Returns 0 on any failure and 1
        /// otherwise.
        /// </summary>
        public int LoadUnitsData(DataRow[] rows, string sTaskCode, string sPeriodID, int jc, string sUnitCode, OleDbConnection cn, OleDbCommand cmd, DataView dvUnit)
        {
            string sSampleCodeBefore = "";
            string sSql;
            try
            {
                this.strSql = "EXECUTE NewPeriod '" + SqlText(sTaskCode) + "','" + SqlText(GetPeriodNameFromId(sPeriodID)) + "'," + jc;
                cmd.CommandText = strSql;
                cmd.ExecuteNonQuery();


                //判断表式是否用指标，如果用，添加后缀,
                strSql = "select bUseTarget from SampleTableVts where sPeriodId='" + SqlText(sPeriodID) + "' and sTaskCode='" + SqlText(sTaskCode) + "' and bIsBaseSample=1";
                cmd.CommandText = strSql;
                // Only the first matching row is read. No row gives 0 through
                // Convert.ToInt16(null), and a NULL value throws from the DBNull conversion.
                int bUseTarget = Convert.ToInt16(cmd.ExecuteScalar());
                string Stmp = "";
                if (bUseTarget == 1)
                {
                    Stmp = "_" + sPeriodID.Substring(0, 4);
                }
                else
                {
                    Stmp = "";
                }


                //加载其他信息
                dvUnit.RowFilter = "sUnitCode ='" + sUnitCode + "'";
                if (dvUnit.Count == 0)
                {
                    return 0;
                }

                string nCheckSignBefore = Convert.ToString(dvUnit[0]["nCheckSignBefore"]);
                string bIsCheckForceBefore = Convert.ToString(dvUnit[0]["bIsCheckForceBefore"]);
                string sForceCauseBefore = Convert.ToString(dvUnit[0]["sForceCauseBefore"]);
                string nCheckSignAfter = Convert.ToString(dvUnit[0]["nCheckSignAfter"]);
                string bIsCheckForceAfter = Convert.ToString(dvUnit[0]["bIsCheckForceAfter"]);
                string sForceCauseAfter = Convert.ToString(dvUnit[0]["sForceCauseAfter"]);
                string nRoundSign = Convert.ToString(dvUnit[0]["nRoundSign"]);
                string nBalanceSign = Convert.ToString(dvUnit[0]["nBalanceSign"]);

                strSql = "Exec SetStatusForLoadData '" + SqlText(sTaskCode) + "','" + SqlText(sUnitCode) + "','','" + SqlText(sPeriodID) + "'," + jc;
                cmd.CommandText = strSql;
                cmd.ExecuteNonQuery();
                strSql = " Update Status " + "   Set nCheckSignBefore =" + SqlNumber(nCheckSignBefore) + ",bIsCheckForceBefore =" + SqlNumber(bIsCheckForceBefore) + ",    nRoundSign = " + SqlNumber(nRoundSign) + ",nBalanceSign = " + SqlNumber(nBalanceSign)
                    + ",       nCheckSignAfter = " + SqlNumber(nCheckSignAfter) + ",bIsCheckForceAfter = " + SqlNumber(bIsCheckForceAfter)
                    + " WHERE sTaskCode = '" + SqlText(sTaskCode) + "' AND sUnitCode = '" + SqlText(sUnitCode) + "'" + "        AND sPeriodId='" + SqlText(sPeriodID) + "' AND nLevel = " + jc;
                cmd.CommandText = strSql;
                cmd.ExecuteNonQuery();

                strSql = "DELETE FROM ForceCheck  WHERE sTaskCode='" + SqlText(sTaskCode) + "' AND sUnitCode='" + SqlText(sUnitCode) + "' AND sPeriodId='" + SqlText(sPeriodID) + "' AND nSampleLevel=" + jc;
                cmd.CommandText = strSql;
                cmd.ExecuteNonQuery();

                if (sForceCauseBefore != "")
                {
                    // Same char 3 / char 2 unpacking as InsertUnitOtherInfo, with nRoundSign 0 for
                    // before-review causes and 1 below for after-review ones.
                    string[] dt = sForceCauseBefore.Split((char)3);
                    for (int i = 0; i < dt.Length; i++)
                    {
                        if (dt[i] != "")
                        {
                            string[] dt2 = dt[i].Split((char)2);
                            if (dt2.Length == 4)
                            {
                                strSql = "Insert ForceCheck(sTaskCode,sUnitCode,sPeriodId,nSampleLevel,nRoundSign,sSampleCode,sFormulaCheck,sCheckResult,sForceCause) VALUES('" + SqlText(sTaskCode) +
                                    "','" + SqlText(sUnitCode) + "','" + SqlText(sPeriodID) + "'," + jc + ",0, '" + dt2[0].Replace("'", "''") + "','" + dt2[1].Replace("'", "''") + "','" + dt2[2].Replace("'", "''") + "','" + dt2[3].Replace("'", "''") + "')";

                                cmd.CommandText = strSql;
                                cmd.ExecuteNonQuery();
                            }
                        }
                    }
                }

                if (sForceCauseAfter != "")
                {
                    string[] dt = sForceCauseAfter.Split((char)3);
                    for (int i = 0; i < dt.Length; i++)
                    {
                        if (dt[i] != "")
                        {
                            string[] dt2 = dt[i].Split((char)2);
                            if (dt2.Length == 4)
                            {
                                strSql = "Insert ForceCheck(sTaskCode,sUnitCode,sPeriodId,nSampleLevel,nRoundSign,            sSampleCode,sFormulaCheck,sCheckResult,sForceCause) VALUES('" + SqlText(sTaskCode) +
                                    "','" + SqlText(sUnitCode) + "','" + SqlText(sPeriodID) + "'," + jc + ",1, '" + dt2[0].Replace("'", "''") + "','" + dt2[1].Replace("'", "''") + "','" + dt2[2].Replace("'", "''") + "','" + dt2[3].Replace("'", "''") + "')";
                                cmd.CommandText = strSql;
                                cmd.ExecuteNonQuery();
                            }
                        }
                    }


                }

                //开始装载数据
                //如果是第一次装载或上次相等，不清空子表，增量装入子表
                bool bIsSampleExist = true;
                // "-1" is a sentinel that no real key equals, so the first cell after a reset
                // always starts a fresh INSERT.
                string nRow = "-1";
                string nRowFloat = "-1";
                string nFloatLevel = "-1";
                string nContentType = "-1";
                // Each target table has a column-list buffer and a VALUES buffer plus a ready
                // flag. The flag is set only once a cell has been appended, so a statement with no
                // data columns is never run.
                bool bReadyForLoadForData = false;
                bool bReadyForLoadForRound = false;
                bool bReadyForLoadForBalance = false;
                bool bReadyForLoadForChar = false;
                string strBufferForData = "";
                string strBufferForData1 = "";
                string strBufferForRound = "";
                string strBufferForRound1 = "";
                string strBufferForBalance = "";
                string strBufferForBalance1 = "";
                string strBufferForChar = "";
                string strBufferForChar1 = "";

                int j=0;
                foreach (DataRow row in rows)
                {
                    j++;
                    // A new sample code resets the row-key sentinels and re-checks that the sample
                    // exists; a missing sample is skipped together with all of its following rows.
                    if (sSampleCodeBefore != row["sSampleCode"].ToString())
                    {
                        sSampleCodeBefore = row["sSampleCode"].ToString();
                        //表样是否存在
                        strSql = "SELECT COUNT(*) FROM PeriodTable WHERE sTaskCode='" + SqlText(sTaskCode) + "' and nSampleLevel=" + jc + " and sPeriodID='" + SqlText(sPeriodID) + "'";
                        cmd.CommandText = strSql;
                        if (Convert.ToInt16(cmd.ExecuteScalar().ToString()) > 0)
                        {
                            //表样是按期排列
                            strSql = "SELECT COUNT(*) FROM PeriodTable WHERE sTaskCode='" + SqlText(sTaskCode) + "' and nSampleLevel=" + jc + " and sPeriodID='" + SqlText(sPeriodID) + "' and sSampleCode='" + SqlText(sSampleCodeBefore) + "'";
                        }
                        else
                        {
                            //表样不是按期排列
                            strSql = "SELECT COUNT(*) FROM PeriodTable WHERE sTaskCode='" + SqlText(sTaskCode) + "' and nSampleLevel=" + jc + " and sPeriodID='' and sSampleCode='" + SqlText(sSampleCodeBefore) + "'";
                        }
                        cmd.CommandText = strSql;
                        if (Convert.ToInt16(cmd.ExecuteScalar().ToString()) == 0)
                        {
                            bIsSampleExist = false;
                        }
                        else
                        {
                            bIsSampleExist = true;
                        }
                        if (!bIsSampleExist)
                        {
                            continue;
                        }
                        // The unit code used in the VALUES text is taken from the row at each
                        // sample change, replacing the parameter value.
                        sUnitCode = row["sUnitCode"].ToString();

                        //清空临时行、列变量

                        nRow = "-1";
                        nRowFloat = "-1";
                        nFloatLevel = "-1";
                        nContentType = "-1";
                    }

                    if (bIsSampleExist)
                    {

                        string nCol = row["nCol"].ToString();
                        //表头有变化，执行数据加载
                        if (nContentType == "-1" || (nContentType == "3" && row["nContentType"].ToString() != "3") || ((nContentType == "1" || nContentType == "2") && (row["nContentType"].ToString() != "1" && row["nContentType"].ToString() != "2")))
                        {
                            if (bReadyForLoadForChar && (strBufferForChar != "") && (strBufferForChar1 != ""))
                            {
                                sSql = strBufferForChar + ")" + strBufferForChar1 + ")";
                                ExcuteSqlVoid(sSql, cn, cmd);
                                strBufferForChar = "";
                                strBufferForChar1 = "";
                                bReadyForLoadForChar = false;
                            }
                            if (bReadyForLoadForData && (strBufferForData != "") && (strBufferForData1 != ""))
                            {
                                sSql = strBufferForData + ")" + strBufferForData1 + ")";
                                ExcuteSqlVoid(sSql, cn, cmd);
                                strBufferForData = "";
                                strBufferForData1 = "";
                                bReadyForLoadForData = false;
                            }
                            // Round and balance rows are written only when the unit's imported
                            // nRoundSign is "1"; otherwise their buffers are still built but never
                            // executed.
                            if (nRoundSign == "1")
                            {
                                if (bReadyForLoadForRound && (strBufferForRound != "") && (strBufferForRound1 != ""))
                                {
                                    sSql = strBufferForRound + ")" + strBufferForRound1 + ")";
                                    ExcuteSqlVoid(sSql, cn, cmd);
                                    strBufferForRound = "";
                                    strBufferForRound1 = "";
                                    bReadyForLoadForRound = false;
                                }
                            }
                            if (nRoundSign == "1")
                            {
                                if (bReadyForLoadForBalance && (strBufferForBalance != "") && (strBufferForBalance1 != ""))
                                {
                                    sSql = strBufferForBalance + ")" + strBufferForBalance1 + ")";
                                    ExcuteSqlVoid(sSql, cn, cmd);
                                    strBufferForBalance = "";
                                    strBufferForBalance1 = "";
                                    bReadyForLoadForBalance = false;
                                }
                            }
                            nContentType = row["nContentType"].ToString();
                            nRow = "-1";
                            nRowFloat = "-1";
                            nFloatLevel = "-1";
                        }


                        if (nContentType == "1" || nContentType == "2")
                        {
                            if (nRow != row["nRow"].ToString() || nRowFloat != row["nRowFloat"].ToString() || nFloatLevel != row["nFloatLevel"].ToString())
                            {
                                if (bReadyForLoadForChar && (strBufferForChar != "") && (strBufferForChar1 != ""))
                                {
                                    sSql = strBufferForChar + ")" + strBufferForChar1 + ")";
                                    ExcuteSqlVoid(sSql, cn, cmd);
                                    strBufferForChar = "";
                                    strBufferForChar1 = "";
                                    bReadyForLoadForChar = false;
                                }
                                // Starts a text row for the DataChar table of this sample and
                                // level, with the target suffix. Cells in columns 1 and 2 of row 3
                                // end as "INSERT INTO [DataCharT_S_0](…,nFloatLevel,C1,C2)
                                // VALUES('p','u',3,f,l,'a','b')".
                                strBufferForChar = "INSERT INTO " + QuoteName("DataChar"
                                    + sTaskCode + "_"
                                    + row["sSampleCode"].ToString() + "_"
                                    + jc.ToString() + Stmp)
                                    + "(sPeriodID,sUnitCode,nRow,nRowFloat,nFloatLevel";
                                strBufferForChar1 = " VALUES('" + SqlText(sPeriodID) + "','" + SqlText(sUnitCode) + "'," + SqlNumber(row["nRow"].ToString())
                                    + "," + SqlNumber(row["nRowFloat"].ToString())
                                    + "," + SqlNumber(row["nFloatLevel"].ToString());

                                nRow = row["nRow"].ToString();
                                nRowFloat = row["nRowFloat"].ToString();
                                nFloatLevel = row["nFloatLevel"].ToString();
                            }

                            strBufferForChar = strBufferForChar + ",C" + SqlNumber(nCol);
                            strBufferForChar1 = strBufferForChar1 + ",'" + row["sDataChar"].ToString().Replace("'", "''") + "'";
                            bReadyForLoadForChar = true;
                        }
                        else
                        {
                            // A new numeric row key flushes all three numeric buffers and restarts
                            // the DataNum, DataRound and DataBalance statements together, so their
                            // column lists stay aligned row by row.
                            if (nRow != row["nRow"].ToString() || nRowFloat != row["nRowFloat"].ToString() || nFloatLevel != row["nFloatLevel"].ToString())
                            {
                                if (bReadyForLoadForData && (strBufferForData != "") && (strBufferForData1 != ""))
                                {
                                    sSql = strBufferForData + ")" + strBufferForData1 + ")";
                                    ExcuteSqlVoid(sSql, cn, cmd);
                                    strBufferForData = "";
                                    strBufferForData1 = "";
                                    bReadyForLoadForData = false;
                                }
                                if (nRoundSign == "1")
                                {
                                    if (bReadyForLoadForRound && (strBufferForRound != "") && (strBufferForRound1 != ""))
                                    {
                                        sSql = strBufferForRound + ")" + strBufferForRound1 + ")";
                                        ExcuteSqlVoid(sSql, cn, cmd);
                                        strBufferForRound = "";
                                        strBufferForRound1 = "";
                                        bReadyForLoadForRound = false;
                                    }
                                }
                                if (nRoundSign == "1")
                                {
                                    if (bReadyForLoadForBalance && (strBufferForBalance != "") && (strBufferForBalance1 != ""))
                                    {
                                        sSql = strBufferForBalance + ")" + strBufferForBalance1 + ")";
                                        ExcuteSqlVoid(sSql, cn, cmd);
                                        strBufferForBalance = "";
                                        strBufferForBalance1 = "";
                                        bReadyForLoadForBalance = false;
                                    }
                                }

                                nRow = row["nRow"].ToString();
                                nRowFloat = row["nRowFloat"].ToString();
                                nFloatLevel = row["nFloatLevel"].ToString();
                                strBufferForData = " INSERT INTO " + QuoteName("DataNum"
                                    + sTaskCode + "_"
                                    + row["sSampleCode"].ToString() + "_"
                                    + jc.ToString() + Stmp)
                                    + "(sPeriodID,sUnitCode,nRow,nRowFloat,nFloatLevel";
                                strBufferForData1 = " VALUES('" + SqlText(sPeriodID) + "','" + SqlText(sUnitCode) + "'," + SqlNumber(row["nRow"].ToString())
                                    + "," + SqlNumber(row["nRowFloat"].ToString())
                                    + "," + SqlNumber(row["nFloatLevel"].ToString());

                                strBufferForRound = " INSERT INTO " + QuoteName("DataRound"
                                    + sTaskCode + "_"
                                    + row["sSampleCode"].ToString() + "_"
                                    + jc.ToString() + Stmp)
                                    + "(sPeriodID,sUnitCode,nRow,nRowFloat,nFloatLevel";
                                strBufferForRound1 = " VALUES('" + SqlText(sPeriodID) + "','" + SqlText(sUnitCode) + "'," + SqlNumber(row["nRow"].ToString())
                                    + "," + SqlNumber(row["nRowFloat"].ToString())
                                    + "," + SqlNumber(row["nFloatLevel"].ToString());

                                strBufferForBalance = " INSERT INTO " + QuoteName("DataBalance"
                                    + sTaskCode + "_"
                                    + row["sSampleCode"].ToString() + "_"
                                    + jc.ToString() + Stmp)
                                    + "(sPeriodID,sUnitCode,nRow,nRowFloat,nFloatLevel";
                                strBufferForBalance1 = " VALUES('" + SqlText(sPeriodID) + "','" + SqlText(sUnitCode) + "'," + SqlNumber(row["nRow"].ToString())
                                    + "," + SqlNumber(row["nRowFloat"].ToString())
                                    + "," + SqlNumber(row["nFloatLevel"].ToString());
                            }
                            //如果nData或sRoundData为空,忽略，不覆盖以前数据
                            if (row["sData"] != null && row["sData"].ToString() != "")
                            {
                                strBufferForData = strBufferForData + ",C" + SqlNumber(nCol);
                                strBufferForData1 = strBufferForData1 + "," + SqlNumber(row["sData"].ToString());
                                bReadyForLoadForData = true;
                            }
                            if (row["sRoundData"] != null && row["sRoundData"].ToString() != "")
                            {
                                strBufferForRound = strBufferForRound + ",C" + SqlNumber(nCol);
                                strBufferForRound1 = strBufferForRound1 + "," + SqlNumber(row["sRoundData"].ToString());
                                bReadyForLoadForRound = true;
                            }
                            if (row["sBalanceData"] != null && row["sBalanceData"].ToString() != "")
                            {
                                strBufferForBalance = strBufferForBalance + ",C" + SqlNumber(nCol);
                                strBufferForBalance1 = strBufferForBalance1 + "," + SqlNumber(row["sBalanceData"].ToString());
                                bReadyForLoadForBalance = true;
                            }
                        }
                    }
                }
                //加载最后几行
                if (bReadyForLoadForChar && (strBufferForChar != "") && (strBufferForChar1 != ""))
                {
                    sSql = strBufferForChar + ")" + strBufferForChar1 + ")";
                    ExcuteSqlVoid(sSql, cn, cmd);
                }
                if (bReadyForLoadForData && (strBufferForData != "") && (strBufferForData1 != ""))
                {
                    sSql = strBufferForData + ")" + strBufferForData1 + ")";
                    ExcuteSqlVoid(sSql, cn, cmd);
                }
                if (nRoundSign == "1")
                {
                    if (bReadyForLoadForRound && (strBufferForRound != "") && (strBufferForRound1 != ""))
                    {
                        sSql = strBufferForRound + ")" + strBufferForRound1 + ")";
                        ExcuteSqlVoid(sSql, cn, cmd);
                    }
                }
                if (nRoundSign == "1")
                {
                    if (bReadyForLoadForBalance && (strBufferForBalance != "") && (strBufferForBalance1 != ""))
                    {
                        sSql = strBufferForBalance + ")" + strBufferForBalance1 + ")";
                        ExcuteSqlVoid(sSql, cn, cmd);
                    }
                }
                return 1;
            }
            catch
            {
                return 0;
            }
        }

        public int WriteUpDataList(string strTaskCode, string strPeriodId, string strUnitCode, OleDbConnection cn, OleDbCommand cmd)
        {
            string sSql;
            // The upload time is formatted as "yyyy-MM-dd HH:mm:ss" regardless of culture, and the
            // client name is "手动加载：" followed by the operator name.
            sSql = " INSERT INTO UpDataList(sTaskCode,sPeriodID,sUnitCode,dUpTime,sClientUserName)" +
                    "  VALUES('" + SqlText(strTaskCode) + "','" + SqlText(strPeriodId) + "','" + SqlText(strUnitCode) + "','" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "','手动加载：" + SqlText(GlobalVariable.sOperatorName) + "')";
            try
            {
                ExcuteSqlVoid(sSql, cn, cmd);
                return 1;
            }
            catch
            {
                return 0;
            }
        }
        /// <summary>
        /// Turns a period ID into a readable name, keyed on its last character. The year is always
        /// the first four characters. 'Q' reads the quarter from character 5 and 'M' the month from
        /// characters 4–5, keeping any leading zero. 'W' reads the week from character 5 when
        /// character 4 is '0', so "07" gives week 7 and "12" gives week 12. 'X' picks the ten-day
        /// part from character 6. Any other ending is read as month 4–5 plus day 6–7. IDs shorter
        /// than the positions read throw.
        /// </summary>
        public static string GetPeriodNameFromId(string strPeriodId)
        {
            switch (strPeriodId.Substring(strPeriodId.Length - 1, 1))
            {
                case "N":
                    {
                        return strPeriodId.Substring(0, 4) + "年";
                    }
                case "Q":
                    {
                        return strPeriodId.Substring(0, 4) + "年第" + strPeriodId.Substring(5, 1) + "季度";
                    }
                case "M":
                    {
                        return strPeriodId.Substring(0, 4) + "年" + strPeriodId.Substring(4, 2) + "月";
                    }
                case "W":
                    {
                        if ("0" == strPeriodId.Substring(4, 1))
                        {
                            return strPeriodId.Substring(0, 4) + "年第" + strPeriodId.Substring(5, 1) + "周";
                        }
                        else
                        {
                            return strPeriodId.Substring(0, 4) + "年第" + strPeriodId.Substring(4, 2) + "周";
                        }
                    }
                case "X":
                    {
                        switch (strPeriodId[6])
                        {
                            case 'S':
                                {
                                    return strPeriodId.Substring(0, 4) + "年" + strPeriodId.Substring(4, 2) + "月上旬";
                                }
                            case 'Z':
                                {
                                    return strPeriodId.Substring(0, 4) + "年" + strPeriodId.Substring(4, 2) + "月中旬";
                                }
                            default:
                                {
                                    return strPeriodId.Substring(0, 4) + "年" + strPeriodId.Substring(4, 2) + "月下旬";
                                }
                        }

                    }
                default:
                    {
                        return
                            strPeriodId.Substring(0, 4) + "年" +
                            strPeriodId.Substring(4, 2) + "月" +
                            strPeriodId.Substring(6, 2) + "日";
                    }
            }
        }

        public void ExcuteSqlVoid(string sql)
        {
            // Runs a statement through the shared DBAccess and lets any exception propagate.
            dbAccess.ExecuteNonQuery(true, OrganizeUnitType.None, CommandType.Text, sql);
        }
        public void ExcuteSqlVoid(string sql, OleDbConnection cn, OleDbCommand cmd)
        {
            // Overwrites cmd.CommandText and lets any exception propagate; callers such as
            // LoadUnitsData rely on that to reach their own catch.
            cmd.CommandText = sql;
            cmd.ExecuteNonQuery();
        }
        /// <summary>
        /// Null becomes empty text and single quotes are doubled, so "O'Neil" is spliced as
        /// 'O''Neil'.
        /// </summary>
        private static string SqlText(string strValue)
        {
            return (strValue ?? string.Empty).Replace("'", "''");
        }
        /// <summary>
        /// Checks that the text is a finite number under invariant culture with NumberStyles.Float
        /// and then returns the original text unchanged. "1.5e3" and "-2" pass; "", "1,5", "NaN"
        /// and "Infinity" throw FormatException.
        /// </summary>
        private static string SqlNumber(string strValue)
        {
            double dValue;
            if (!double.TryParse(strValue, NumberStyles.Float, CultureInfo.InvariantCulture, out dValue) || double.IsNaN(dValue) || double.IsInfinity(dValue))
            {
                throw new FormatException("数值格式不正确：" + strValue);
            }
            return strValue;
        }
        private static string QuoteName(string strName)
        {
            // Wraps a name in brackets and doubles any closing bracket, so "a]b" becomes "[a]]b]".
            return "[" + strName.Replace("]", "]]") + "]";
        }
        /// <summary>
        /// 写单位表式基础数据文件，不含数据项，以及在网络上加载时使用
        /// </summary>
        /// <param name="fileWriter"></param>
        /// <param name="sbText"></param>
        /// <param name="dvTaskAllInfo"></param>
        /// <param name="bSendRoundAfterToBefore"></param>
        public void WriteUnitsDataFile(StreamWriter fileWriter, StringBuilder sbText, DataView dvTaskAllInfo, bool bSendRoundAfterToBefore)
        {
            // Section markers are '[' plus a letter plus the character 0xFF, which
            // WriteLineAndClean writes as one raw byte.
            char cStr = '\xff';
            string ssUnit = "[U" + cStr.ToString();
            string ssSample = "[S" + cStr.ToString();
            string ssCell = "[C" + cStr.ToString();
            string strUnitCode = "";
            string strSampleCode = "";
            // An empty view writes nothing at all, not even the unit header. Otherwise the header
            // uses the first row's unit code for every row, so the view is expected to hold a
            // single unit.
            if (dvTaskAllInfo.Count > 0)
            {
                strUnitCode = dvTaskAllInfo[0]["sUnitCode"].ToString();
                sbText.Append(ssUnit);
                sbText.Append(strUnitCode);
                sbText.Append("]");
                strSampleCode = "";
                WriteLineAndClean(fileWriter, sbText);
            }
            else
            {
                return;
            }
            for (int i = 0; i < dvTaskAllInfo.Count; i++)
            {
                // A sample header is written each time the sample code changes, so rows must be
                // grouped by sample or the same header repeats.
                if (dvTaskAllInfo[i]["sSampleCode"].ToString() != strSampleCode)
                {
                    sbText.Append(ssSample);
                    strSampleCode = dvTaskAllInfo[i]["sSampleCode"].ToString();
                    sbText.Append(strSampleCode);
                    sbText.Append("]");
                    WriteLineAndClean(fileWriter, sbText);
                }
                //发送数据格式内容
                if (Convert.ToInt16(dvTaskAllInfo[i]["nContentType"].ToString()) < 3 && Convert.ToString(dvTaskAllInfo[i]["sDataChar"]) != "")
                {
                    sbText.Append(ssCell);
                    sbText.Append(Convert.ToString(dvTaskAllInfo[i]["nRow"]));
                    sbText.Append(",");
                    sbText.Append(Convert.ToString(dvTaskAllInfo[i]["nRowFloat"]));
                    sbText.Append(",");
                    sbText.Append(Convert.ToString(dvTaskAllInfo[i]["nCol"]));
                    sbText.Append(",1,");
                    sbText.Append("C]");
                    WriteLineAndClean(fileWriter, sbText);
                    sbText.Append(dvTaskAllInfo[i]["nContentType"].ToString());
                    sbText.Append(",");
                    sbText.Append(Convert.ToString(dvTaskAllInfo[i]["sEnumClsCode"]));
                    sbText.Append(",");
                    sbText.Append(Convert.ToString(dvTaskAllInfo[i]["sEnumCode"]));
                    WriteLineAndClean(fileWriter, sbText);
                    sbText.Append(Convert.ToString(dvTaskAllInfo[i]["sDataChar"]));
                    WriteLineAndClean(fileWriter, sbText);
                    continue;
                }
                // Numeric cells take two lines: the "[C<0xFF>…,1,N]" header, then
                // "type,data,round,balance". With the flag set this becomes "type,balance,0,0", so
                // the balance value is sent as the data value.
                if (dvTaskAllInfo[i]["sData"].ToString() != "")
                {
                    sbText.Append(ssCell);
                    sbText.Append(Convert.ToString(dvTaskAllInfo[i]["nRow"]));
                    sbText.Append(",");
                    sbText.Append(Convert.ToString(dvTaskAllInfo[i]["nRowFloat"]));
                    sbText.Append(",");
                    sbText.Append(Convert.ToString(dvTaskAllInfo[i]["nCol"]));
                    sbText.Append(",1,");
                    sbText.Append("N]");
                    WriteLineAndClean(fileWriter, sbText);
                    sbText.Append(dvTaskAllInfo[i]["nContentType"].ToString());
                    sbText.Append(",");
                    if (bSendRoundAfterToBefore)
                    {
                        sbText.Append(dvTaskAllInfo[i]["sBalanceData"].ToString());
                        sbText.Append(",");
                        sbText.Append("0");
                        sbText.Append(",");
                        sbText.Append("0");
                    }
                    else
                    {
                        sbText.Append(dvTaskAllInfo[i]["sData"].ToString());
                        sbText.Append(",");
                        sbText.Append(dvTaskAllInfo[i]["sRoundData"].ToString());
                        sbText.Append(",");
                        sbText.Append(dvTaskAllInfo[i]["sBalanceData"].ToString());
                    }
                    
                    WriteLineAndClean(fileWriter, sbText);
                    continue;
                }
            }
        }

        /// <summary>
        /// 写单位表式数据文件(发送下级之用)，写文件，带数据文件
        /// </summary>
        /// <param name="fileWriter"></param>
        /// <param name="sbText"></param>
        /// <param name="nSuperUnitLevel">上级单位层级</param>
        /// <param name="TaskCode">任务代码</param>
        /// <param name="PeriodID">时间期</param>
        /// <param name="UnitCode">单位代码</param>
        /// <param name="iHasData">是否有该单位数据，如在树型上选择"无"，则该单位填写基础信息时没有选是否有数据，为二级汇总为固有数据，但无（System.DBNull.Value）值，则不下发固有数据</param>
        /// <param name="bSendRoundAfterToBefore">是否把复审后的数据下发上报前数据</param>
        /// <param name="bHaveSoftDog">是否安装了加密狗，未安装时为功能演示版</param>
        public void WriteUnitsDataFile(StreamWriter fileWriter, StringBuilder sbText, int nSuperUnitLevel, string TaskCode, string PeriodID, string UnitCode, int iHasData,bool bSendRoundAfterToBefore,bool bHaveSoftDog)
        {
            char cStr = '\xff';
            string ssUnit = "[U" + cStr.ToString();
            string ssSample = "[S" + cStr.ToString();
            string ssCell = "[C" + cStr.ToString();
            string strUnitCode = UnitCode;
            string strSampleCode = "";

            sbText.Append(ssUnit);
            sbText.Append(strUnitCode);
            sbText.Append("]");
            strSampleCode = "";
            WriteLineAndClean(fileWriter, sbText);
            string strSql;
            string strTableName;
            string strTableSuffix;
            int nColCount;
            string strTemp1 = "";
            string strTemp2 = "";
            DataTable dtSampleTable;

            //判断当前时间期是否有用款型文本，如有，加入后缀
            strSql = " SELECT MAX(bUseTarget) bUseTarget FROM SampleTableVts WHERE (sPeriodId = '" + PeriodID + "') AND (sTaskCode = '" + TaskCode + "')";
            dtSampleTable = dbAccess.ExecuteDataset(true, OrganizeUnitType.None, CommandType.Text, strSql).Tables[0];
            strTableSuffix = "_" + PeriodID.Substring(0, 4);
            if (dtSampleTable.Rows.Count > 0)
            {
                int bHasTarget=1;
                if(!dtSampleTable.Rows[0].IsNull("bUseTarget"))
                {
                    bHasTarget= Convert.ToInt16(dtSampleTable.Rows[0]["bUseTarget"].ToString());
                }

                if (bHasTarget != 1)
                {
                    strTableSuffix = "";
                }
            }


            strSql = "SELECT bIsGradeBaseTable "+
                    " FROM Task WHERE sTaskCode='" + TaskCode + "'";
            bool bIsGradeBase = Convert.ToBoolean(dbAccess.ExecuteScalar(true, OrganizeUnitType.None, CommandType.Text, strSql).ToString());
            int nSuperUnitLevel1;
            if (bIsGradeBase)
            {
                nSuperUnitLevel1 = nSuperUnitLevel;
            }
            else
            {
                nSuperUnitLevel1 = 0;
            }
            // A graded task with iHasData other than 1 writes only the unit header line and no
            // samples.
            if (!bIsGradeBase||iHasData==1)
            {
                strSql = "SELECT * FROM PeriodTable WHERE sPeriodID='" + PeriodID + "' AND sTaskCode='" + TaskCode + "' AND nSampleLevel=" + nSuperUnitLevel1 + " AND bIsBaseSample=1 order by sSampleCode";
                DataTable dtTempSample = dbAccess.ExecuteDataset(true, OrganizeUnitType.None, CommandType.Text, strSql).Tables[0];
                foreach (DataRow drwSample in dtTempSample.Rows)
                {
                    //求数据项列数
                    strTableName = "DataNum" + TaskCode + "_" + drwSample["sSampleCode"].ToString() + "_" + nSuperUnitLevel1 + strTableSuffix;
                    // The five fixed columns (sPeriodID, sUnitCode, nRow, nRowFloat, nFloatLevel)
                    // are subtracted, so a 15-column table gives C1 to C10. A missing table counts
                    // no rows, giving -5, and the cell loops then do not run. The same count is
                    // also used for the DataChar table.
                    strSql = "SELECT Count(*)-5 as ColCount FROM dbo.syscolumns where id = object_id(N'" + strTableName + "') and OBJECTPROPERTY(id, N'IsUserTable') = 1";
                    nColCount = Convert.ToInt16(dbAccess.ExecuteScalar(true, OrganizeUnitType.None, CommandType.Text, strSql).ToString());
                    if (drwSample["sSampleCode"].ToString() != strSampleCode)
                    {
                        sbText.Append(ssSample);
                        strSampleCode = drwSample["sSampleCode"].ToString();
                        sbText.Append(strSampleCode);
                        sbText.Append("]");
                        WriteLineAndClean(fileWriter, sbText);
                    }

                    //字符数据
                    strTableName = "DataChar"
                        + TaskCode + "_"
                        + drwSample["sSampleCode"].ToString() + "_"
                        + nSuperUnitLevel1
                        + strTableSuffix;
                    strSql = "SELECT * FROM " + strTableName
                        + " WHERE sPeriodID='" + PeriodID
                        + "' AND sUnitCode='" + UnitCode
                        + "'";
                    DataTable dtCharDataBase = dbAccess.ExecuteDataset(true, OrganizeUnitType.None, CommandType.Text, strSql).Tables[0];
                    foreach (DataRow drwCharDataBase in dtCharDataBase.Rows)
                    {
                        for (int i = 1; i <= nColCount; i++)
                        {
                            if (drwCharDataBase["C" + i.ToString()].ToString() != "")
                            {
                                sbText.Append(ssCell);
                                sbText.Append(Convert.ToString(drwCharDataBase["nRow"]));
                                sbText.Append(",");
                                sbText.Append(Convert.ToString(drwCharDataBase["nRowFloat"]));
                                sbText.Append(",");
                                sbText.Append(Convert.ToString(i.ToString()));
                                sbText.Append(",1,");
                                sbText.Append("C]");
                                WriteLineAndClean(fileWriter, sbText);
                                // Stored text cells are always written as type 2 with empty enum
                                // fields, since the data tables keep only the text.
                                sbText.Append("2");
                                sbText.Append(",");
                                sbText.Append("");
                                sbText.Append(",");
                                sbText.Append("");
                                WriteLineAndClean(fileWriter, sbText);
                                sbText.Append(Convert.ToString(drwCharDataBase["C" + i.ToString()]));
                                WriteLineAndClean(fileWriter, sbText);
                                continue;
                            }
                        }
                    }

                    //数字数据
                    strTableName = "DataNum"
                        + TaskCode + "_"
                        + drwSample["sSampleCode"].ToString() + "_"
                        + nSuperUnitLevel1
                        + strTableSuffix;
                    strSql = "SELECT * FROM " + strTableName
                        + " WHERE sPeriodID='" + PeriodID
                        + "' AND sUnitCode='" + UnitCode
                        + "'";
                    DataTable dtNumTemp = dbAccess.ExecuteDataset(true, OrganizeUnitType.None, CommandType.Text, strSql).Tables[0];

                    strTableName = "DataBalance"
                        + TaskCode + "_"
                        + drwSample["sSampleCode"].ToString() + "_"
                        + nSuperUnitLevel1
                        + strTableSuffix;
                    strSql = "SELECT * FROM " + strTableName
                        + " WHERE sPeriodID='" + PeriodID
                        + "' AND sUnitCode='" + UnitCode
                        + "'";
                    DataTable dtBalanceTemp = dbAccess.ExecuteDataset(true, OrganizeUnitType.None, CommandType.Text, strSql).Tables[0];

                    strTableName = "DataRound"
                        + TaskCode + "_"
                        + drwSample["sSampleCode"].ToString() + "_"
                        + nSuperUnitLevel1
                        + strTableSuffix;
                    strSql = "SELECT * FROM " + strTableName
                        + " WHERE  sPeriodID='" + PeriodID
                        + "' AND sUnitCode='" + UnitCode
                        + "'";
                    DataTable dtRoundTemp = dbAccess.ExecuteDataset(true, OrganizeUnitType.None, CommandType.Text, strSql).Tables[0];
                    foreach (DataRow drwNumTemp in dtNumTemp.Rows)
                    {
                        // Finds the round and balance rows for the same period, unit, nRow and
                        // nRowFloat as the number row; if none is found, those values are written
                        // as empty.
                        string strFilter = "nRowFloat=" + drwNumTemp["nRowFloat"].ToString()
                            + " AND sPeriodID='" + drwNumTemp["sPeriodID"].ToString()
                            + "' AND sUnitCode='" + drwNumTemp["sUnitCode"].ToString()
                            + "' AND nRow=" + drwNumTemp["nRow"].ToString();
                        DataRow[] drwBalanceData = dtBalanceTemp.Select(strFilter, "nRow");
                        DataRow[] drwRoundData = dtRoundTemp.Select(strFilter, "nRow");

                        for (int i = 1; i <= nColCount; i++)
                        {
                            if (drwNumTemp["C" + i.ToString()].ToString() != "")
                            {
                                sbText.Append(ssCell);
                                sbText.Append(Convert.ToString(drwNumTemp["nRow"]));
                                sbText.Append(",");
                                sbText.Append(Convert.ToString(drwNumTemp["nRowFloat"]));
                                sbText.Append(",");
                                sbText.Append(Convert.ToString(i.ToString()));
                                sbText.Append(",1,");
                                sbText.Append("N]");
                                WriteLineAndClean(fileWriter, sbText);
                                // Stored numeric cells are always written as type 3, followed by
                                // data, round and balance, or by balance, 0 and 0 when
                                // bSendRoundAfterToBefore is set.
                                sbText.Append("3");//数据项的类型
                                sbText.Append(",");
                                strTemp1 = strTemp2 = "";
                                if (drwBalanceData.Length > 0)
                                {
                                    if (drwBalanceData[0].IsNull("C" + i.ToString()))
                                    {
                                        strTemp1 = "";
                                    }
                                    else
                                    {
                                        strTemp1 = drwBalanceData[0]["C" + i.ToString()].ToString();
                                    }
                                }

                                if (bHaveSoftDog)
                                {
                                    if (bSendRoundAfterToBefore)
                                    {
                                        sbText.Append(strTemp1);
                                        sbText.Append(",");
                                        sbText.Append("0");
                                        sbText.Append(",");
                                        sbText.Append("0");
                                    }
                                    else
                                    {
                                        sbText.Append(drwNumTemp["C" + i.ToString()].ToString());
                                        sbText.Append(",");
                                        if (drwRoundData.Length > 0)
                                        {
                                            if (drwRoundData[0].IsNull("C" + i.ToString()))
                                            {
                                                strTemp2 = "";
                                            }
                                            else
                                            {
                                                strTemp2 = drwRoundData[0]["C" + i.ToString()].ToString();
                                            }
                                        }
                                        sbText.Append(strTemp2);
                                        sbText.Append(",");
                                        sbText.Append(strTemp1);
                                    }
                                }
                                else
                                {
                                    // A new Random is seeded from the clock for each cell, so
                                    // cells handled within the same tick get the same factor.
                                    // r.Next(1, 100) gives a factor from 1 to 99.
                                    Random r = new Random((int)DateTime.Now.Ticks);
                                    decimal d = (decimal)r.Next(1, 100);

                                    if (bSendRoundAfterToBefore)
                                    {
                                        if (strTemp1 != "")
                                        {
                                            strTemp1 = Convert.ToString(Convert.ToDecimal(strTemp1) * d);
                                        }
                                        sbText.Append(strTemp1);
                                        sbText.Append(",");
                                        sbText.Append("0");
                                        sbText.Append(",");
                                        sbText.Append("0");
                                    }
                                    else
                                    {
                                        // The stored number and round value are both multiplied by
                                        // the factor; in this branch the balance value is appended
                                        // as read. With the flag set, the balance value is the one
                                        // multiplied.
                                        decimal d1 = Convert.ToDecimal(drwNumTemp["C" + i.ToString()]) * d;
                                       
                                        sbText.Append(d1.ToString());
                                        sbText.Append(",");
                                        if (drwRoundData.Length > 0)
                                        {
                                            if (drwRoundData[0].IsNull("C" + i.ToString()))
                                            {
                                                strTemp2 = "";
                                            }
                                            else
                                            {
                                                strTemp2 = drwRoundData[0]["C" + i.ToString()].ToString();
                                                strTemp2 = Convert.ToString(Convert.ToDecimal(strTemp2) * d);
                                            }
                                        }
                                        sbText.Append(strTemp2);
                                        sbText.Append(",");
                                        sbText.Append(strTemp1);
                                    }
                                }

                                WriteLineAndClean(fileWriter, sbText);
                                continue;
                            }
                        }
                    }

                }
            }
        }
        /// <summary>
        /// Generates data for each lower-level unit listed in strXj through the GetSelecteDwData
        /// procedure. For graded tasks the level is that of the superior unit strSj; otherwise it
        /// is 0.
        /// </summary>
        public void GenerateData(string sPeriodID, string sTaskCode, string strSj, string strXj)
        {
            this.strSql = "select bIsGradeBaseTable from Task where sTaskCode='" + sTaskCode + "'";
            bool bIsGradeBase = Convert.ToBoolean(dbAccess.ExecuteScalar(true, OrganizeUnitType.None, CommandType.Text, strSql).ToString());
            int nSuperUnitLevel;
            if (!bIsGradeBase)
            {
                nSuperUnitLevel = 0;
            }
            else
            {
                strSql = " SELECT nLevel FROM UnitClsAndUnit A ,Task B WHERE a.sUnitClsCode=b.sUnitClsCode and sUnitCode='" + strSj + "' AND b.sTaskCode='" + sTaskCode + "'";
                nSuperUnitLevel = Convert.ToInt16(dbAccess.ExecuteScalar(true, OrganizeUnitType.None, CommandType.Text, strSql).ToString());
            }
            char[] sep = { ',' };
            // Split keeps empty entries, so "A,,B" or a trailing comma also passes an empty unit
            // code to the procedures.
            string[] strArray = strXj.Split(sep); //分割
            DataTable dtReturnMsg = new DataTable();
            string strReturnMsg = "";
            for (int i = 0; i < strArray.Length; i++)
            {
                if (bIsGradeBase)
                {
                    //需要加级控制
                    this.strSql = "Execute HasDwJc '" + strArray[i] + "','" + sTaskCode + "','" + sPeriodID + "'," + nSuperUnitLevel;
                    // When HasDwJc reports existing data, a modal Yes/No prompt is shown per unit.
                    // Yes calls GetSelecteDwData with last argument 0, the same value used for
                    // units without data; No passes 1.
                    if (Convert.ToInt16(dbAccess.ExecuteScalar(true, OrganizeUnitType.None, CommandType.Text, strSql).ToString()) > 0)
                    {
                        //如果已有数据，就提示重新生成数据，选是就往右走，不选走到else去
                        strReturnMsg = GetUnitName(sTaskCode, strArray[i]) + "数据已经存在，是否重新生成";
                        if (SysUtil.YesNoMsg(strReturnMsg) == DialogResult.Yes)
                        {
                            this.strSql = "Execute GetSelecteDwData '" + strArray[i] + "','" + sTaskCode + "','" + sPeriodID + "'," + nSuperUnitLevel + ",0";
                            dbAccess.ExecuteNonQuery(true, OrganizeUnitType.None, CommandType.Text, strSql);
                        }
                        else
                        {
                            this.strSql = "Execute GetSelecteDwData '" + strArray[i] + "','" + sTaskCode + "','" + sPeriodID + "'," + nSuperUnitLevel + ",1";
                            dbAccess.ExecuteNonQuery(true, OrganizeUnitType.None, CommandType.Text, strSql);
                        }
                    }
                    else
                    {
                        this.strSql = "Execute GetSelecteDwData '" + strArray[i] + "','" + sTaskCode + "','" + sPeriodID + "'," + nSuperUnitLevel + ",0";
                        dbAccess.ExecuteNonQuery(true, OrganizeUnitType.None, CommandType.Text, strSql);
                    }
                }
                else
                {
                    this.strSql = "Execute GetSelecteDwData '" + strArray[i] + "','" + sTaskCode + "','" + sPeriodID + "'," + nSuperUnitLevel + ",0";
                    dbAccess.ExecuteNonQuery(true, OrganizeUnitType.None, CommandType.Text, strSql);
                }
            }
        }

        public string GetLevelName(string sTaskCode, int iLevel)
        {
            try
            {
                // Returns the level's name with its one-based number for graded tasks; iLevel 0
                // named "X" gives "X[1级]". Tasks that are not graded always give "不分级". No
                // LevelName row, or any error, gives empty text.
                strSql = @"SELECT A.sLevelName,A.nLevel,B.bIsGradeBaseTable FROM LevelName A 
		INNER JOIN Task B ON A.sTaskCode = B.sTaskCode WHERE B.sTaskCode ='" + sTaskCode + "' AND A.nLevel = " + iLevel;
                DataTable dtLevel = dbAccess.ExecuteDataset(true, OrganizeUnitType.None, CommandType.Text, strSql).Tables[0];
                string strLevelName;
                if (dtLevel.Rows.Count > 0)
                {
                    if (Convert.ToInt32(dtLevel.Rows[0]["bIsGradeBaseTable"]) == 1)
                    {
                        strLevelName = dtLevel.Rows[0]["sLevelName"].ToString() + "[" + (iLevel + 1) + "级]";
                    }
                    else
                    {
                        strLevelName = "不分级";
                    }
                }
                else
                {
                    strLevelName = "";
                }
                dtLevel.Dispose();
                return strLevelName;
            }
            catch
            {
                return "";
            }
        }
        public bool TaskIsExists(string sTaskCode)
        {
            try
            {
                // True when at least one Task row has this code; any query failure is reported as
                // false.
                this.strSql = "SELECT * FROM Task  WHERE sTaskCode ='" + sTaskCode + "'";
                DataTable dtIsExist = dbAccess.ExecuteDataset(true, OrganizeUnitType.None, CommandType.Text, strSql).Tables[0];
                bool bReturn;
                if (dtIsExist.Rows.Count == 0)
                {
                    bReturn = false;
                }
                else
                {
                    bReturn = true;
                }
                dtIsExist.Dispose();
                return bReturn;
            }
            catch
            {
                return false;
            }
        }
        public bool TaskLevelIsExists(string sTaskCode, int iLevel)
        {
            try
            {
                // True when the task has a base sample at this level for any period; errors give
                // false.
                this.strSql = "SELECT * FROM PeriodTable WHERE sTaskCode ='" + sTaskCode + "' AND  bIsBaseSample = 1 AND nSampleLevel =" + iLevel;
                DataTable dtIsExist = dbAccess.ExecuteDataset(true, OrganizeUnitType.None, CommandType.Text, strSql).Tables[0];
                bool bReturn;
                if (dtIsExist.Rows.Count == 0)
                {
                    bReturn = false;
                }
                else
                {
                    bReturn = true;
                }
                dtIsExist.Dispose();
                return bReturn;
            }
            catch
            {
                return false;
            }
        }
        public bool IsNewPeriod(string sTaskCode, int iLevel, string strPeriodId)
        {
            try
            {
                // True when the task has no base sample for this level and period yet. A query
                // failure returns false, which reads the same as "period already exists".
                this.strSql = "SELECT * FROM PeriodTable WHERE sTaskCode ='" + sTaskCode + "' AND  bIsBaseSample = 1 AND nSampleLevel =" + iLevel + " AND sPeriodId = '" + strPeriodId + "'";
                DataTable dtIsExist = dbAccess.ExecuteDataset(true, OrganizeUnitType.None, CommandType.Text, strSql).Tables[0];
                bool bReturn;
                if (dtIsExist.Rows.Count == 0)
                {
                    bReturn = true;
                }
                else
                {
                    bReturn = false;
                }
                dtIsExist.Dispose();
                return bReturn;
            }
            catch
            {
                return false;
            }
        }
        public DataTable GetUnitAppendTableStructFromTask(string strTaskCode)
        {
            // Returns null when the task is unknown; otherwise it hands the task's unit class on
            // to GetUnitAppendTableStruct.
            this.strSql = "Select sUnitClsCode From Task WHERE sTaskCode ='" + strTaskCode + "'";
            DataTable dtClsCode = dbAccess.ExecuteDataset(true, OrganizeUnitType.None, CommandType.Text, strSql).Tables[0];
            if (dtClsCode.Rows.Count == 0)
            {
                return null;
            }
            else
            {
                string strClsCode = dtClsCode.Rows[0]["sUnitClsCode"].ToString();
                return GetUnitAppendTableStruct(strClsCode);
            }
        }
        private DataTable GetUnitAppendTableStruct(string strUnitClsCode)
        {
            DataTable dt = new DataTable();
            // TOP 0 returns only the column schema of UA<class>. A class without such a table
            // makes the query throw, and null is returned.
            strSql = "SELECT TOP 0 * FROM UA" + strUnitClsCode;
            try
            {
                dt = dbAccess.ExecuteDataset(true, OrganizeUnitType.None, CommandType.Text, strSql).Tables[0];
            }
            catch
            {
                return null;
            }
            dt.Rows.Clear();
            return dt;
        }
        public bool IsSampleTableExists(string sTaskCode, string sSampleCode, int nSampleLevel, string sPeriodID)
        {


            // Uses the same rule as LoadUnitsData: if any PeriodTable row exists for this period
            // and level, the sample must exist under that period, otherwise under an empty period
            // ID.
            this.strSql = "SELECT COUNT(*) FROM PeriodTable WHERE sTaskCode='" +
                sTaskCode + "' and nSampleLevel=" + nSampleLevel + " and sPeriodID='" + sPeriodID + "'";
            if (Convert.ToInt16(dbAccess.ExecuteScalar(true, OrganizeUnitType.None, CommandType.Text, strSql)) > 0)
            {
                //表样是按期排列
                this.strSql = "SELECT COUNT(*) FROM PeriodTable WHERE sTaskCode='" +
                    sTaskCode + "' and nSampleLevel=" + nSampleLevel + " and sPeriodID='" + sPeriodID + "' and sSampleCode='" + sSampleCode + "'";
            }
            else
            {
                //表样不是按期排列
                this.strSql = "SELECT COUNT(*) FROM PeriodTable WHERE sTaskCode='" +
                    sTaskCode + "' and nSampleLevel=" + nSampleLevel + " and sPeriodID='' and sSampleCode='" + sSampleCode + "'";
            }

            if (Convert.ToInt16(dbAccess.ExecuteScalar(true, OrganizeUnitType.None, CommandType.Text, strSql)) == 0)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
        public DataTable GetTableFromSql(string strSql)
        {
            // Runs arbitrary SQL and returns its first table, or null when the query throws.
            try
            {
                DataTable dt = dbAccess.ExecuteDataset(true, OrganizeUnitType.None, CommandType.Text, strSql).Tables[0];
                return dt;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// 检查任务和时间期是否有要汇总的指标，没有的话返回False
        /// </summary>
        /// <param name="strTaskCode"></param>
        /// <param name="strPeriodID"></param>
        /// <returns></returns>
        public bool CheckTaskPerioidHaveTarget(string strTaskCode, string strPeriodID)
        {
            // Defaults to true, including when no SampleTableVts row matches. Only the first row's
            // first column is read, and it must show exactly "0" to give false.
            bool bCanUsePeriod = true;
            string sqlStr = "select bUseTarget from SampleTableVts where sPeriodId='" + strPeriodID + "' and sTaskCode='" + strTaskCode + "'";
            DataTable dt = dbAccess.ExecuteDataset(true, OrganizeUnitType.None, CommandType.Text, sqlStr).Tables[0];
            if (dt.Rows.Count > 0)
            {
                if (dt.Rows[0][0].ToString() == "0")
                {
                    bCanUsePeriod = false;
                }
                else
                {
                    bCanUsePeriod = true;
                }
            }

            return bCanUsePeriod;
        }
        #endregion
        #endregion
    }
}

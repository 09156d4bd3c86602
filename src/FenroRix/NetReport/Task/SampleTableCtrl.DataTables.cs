/*
 * Maintains period-bound statistics data for survey tasks. It rewrites stored cell values when an
 * indicator's row and column differ between two periods, and it wraps the queries and stored
 * procedures that list periods, levels, sample codes, attached fields and data tables. The private
 * helpers are the conversion steps. IsMustRefreshSampleCode and GetNeedRefreshSampleCodes pick
 * sample codes whose layouts differ, and GetNeedRefreshDataTable and AddTableName turn them into
 * data table names holding destination-period rows. UpdatePeriodTableData rebuilds one such table
 * using GetSampleCode, GetTargetCodes and InsertRowToResult. String values placed inside quoted
 * SQL literals pass through QuoteSqlValue, and methods taking an OleDb connection and transaction
 * run their statements on that caller-owned transaction.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.OleDb;

using FenroRix.NetReport.Component;
using Common.DatabaseAccess;
using Common.Business;
using Common.BaseService;
using System.Windows.Forms;
using Business.BCommProj;

namespace FenroRix.NetReport.Task
{
	/// <summary>
	/// 该类用于配置指标表，基本统计表和统计范围表的数据维护。
	/// 主要支持：1、上级和下级进行统计关联关系的转换；2.所有统计表的维护。
	/// 3、代码输出。
	/// </summary>
    public partial class SampleTableCtrl
    {
        /// <summary>
        /// 增加使用某个字段匹配的方法。
        /// </summary>
        private bool UpdatePeriodTableData(DBAccess dbAccess, string sTableName, DataTable dtTargetTable,
                                           string sSrcPeriodID, String sDstPeriodID,
                                           String sTaskCode, int nSampleLevel, DataTable dtTarget, OleDbConnection oleCon, OleDbTransaction oleTs)
        {
            // The flag only feeds GetTargetCodes, where it switches the indicator data type filter
            // from 0 to 1.
            bool bIsDataCharTable = sTableName.StartsWith("DataChar");

            //从数据表的名称，抽取取样物体代码。
            String sSampleCode = GetSampleCode(sTableName);

            //原时期的指标视图，按指标代码排序。
            DataView dvSrcTable = new DataView(dtTargetTable,
                                               string.Format("sPeriodID='{0}' AND sSampleCode='{1}'", sSrcPeriodID, sSampleCode),
                                               "sTargetCode",
                                               DataViewRowState.CurrentRows);

            //注意，下面按照目标列进行数据视图排序，这样才能快速找到行列值对应的指标。
            DataView dvDstTable = new DataView(dtTargetTable,
                                               string.Format("sPeriodID='{0}' AND sSampleCode='{1}'", sDstPeriodID, sSampleCode),
                                               "nRow",
                                               DataViewRowState.CurrentRows);

            //下面的指标代码列表，是由在各期关联情况下所处的指标决定的。
            //因为本方法的数据已经按照目标时期过滤，则当前指标列表所处的时期均应当与其相有。
            String[] asCodeList = GetTargetCodes(dbAccess, sSrcPeriodID, sTaskCode, nSampleLevel, sSampleCode, bIsDataCharTable);

            // The code list only gates the work: when the source period has no indicators of the
            // matching data type for this sample, GetTargetCodes returns null, the table is left
            // untouched and the method still reports true.
            if (asCodeList != null)
            {
                //目标指标的行。
                int nDstRow;

                //查找指标在数据表中所处的位置。
                int nDstTable = 0;

                DataTable dtSrcTable;
                DataRow aDataRow;

                // Loads the destination period's rows of the data table; these are the values that
                // get re-laid out, and they must be read before the DELETE below removes them.
                dtSrcTable = dbAccess.ExecuteDataset(true, OrganizeUnitType.DistrictClass, CommandType.Text,
                                                     string.Format("SELECT * FROM {0} WHERE sPeriodID='{1}'", sTableName, QuoteSqlValue(sDstPeriodID))).Tables[0];

                //目标时期中没有数据就直接返回。
                if (dtSrcTable.Rows.Count == 0)
                {
                    // Nothing to move, so the DELETE and insert steps are skipped and the table
                    // keeps its state.
                    return true;
                }

                // The adapter's SELECT is never used to fill anything; it only gives the command
                // builder the table schema from which it derives the INSERT statement.
                OleDbDataAdapter oleDBAdapter =
                                 new OleDbDataAdapter(String.Format("SELECT * FROM {0} WHERE sPeriodID='{1}'", sTableName, QuoteSqlValue(sDstPeriodID)), ApplicationConfiguration.ConnectString);

                OleDbCommandBuilder dbComBuilder = new OleDbCommandBuilder(oleDBAdapter);

                // Only an insert command is needed because every row handed to Update is a newly
                // added row.
                oleDBAdapter.InsertCommand = dbComBuilder.GetInsertCommand();
                //使用当前的事务和连接进行操作。
                oleDBAdapter.InsertCommand.Connection = oleCon;
                oleDBAdapter.InsertCommand.Transaction = oleTs;

                // Clone copies columns and constraints but no rows, so the rebuilt rows all start
                // in the Added state and Update issues one INSERT per row.
                DataTable dtDst = dtSrcTable.Clone();
                DataRowView[] aDataRowViews;
                DataRow[] aDataRows;

                //下面需要处理的行和浮动层。
                int nRow, nRowFloat;
                string sUnitCode, sCol, sDstCol;
                // Each stored row is re-laid out cell by cell. Example: indicator T1 sits at row
                // 3, column 2 in the destination-period mapping and at row 5, column 4 in the
                // source-period mapping; a stored row with nRow 3 and C2 = 100 yields a result row
                // with nRow 5, the same nRowFloat and sUnitCode, and C4 = 100.
                foreach (DataRow oRow in dtSrcTable.Rows)
                {
                    nRow = (int)oRow["nRow"];
                    nRowFloat = (int)oRow["nRowFloat"];
                    sUnitCode = oRow["sUnitCode"].ToString();

                    // FindRows relies on the nRow sort of dvDstTable and returns every indicator
                    // placed on this row in the destination layout; a row with no indicators
                    // contributes nothing to the result.
                    aDataRowViews = dvDstTable.FindRows(nRow);
                    if (aDataRowViews.Length > 0)
                    {
                        foreach (DataRowView oDataRowView in aDataRowViews)
                        {
                            sDstCol = oDataRowView["nCol"].ToString();

                            // Find relies on the sTargetCode sort of dvSrcTable and returns -1
                            // when the indicator has no place in the source layout, in which case
                            // that cell is dropped from the rebuilt data.
                            nDstTable = dvSrcTable.Find(oDataRowView["sTargetCode"].ToString());

                            //找到之后计算指标信息。
                            if (nDstTable != -1)
                            {
                                DataRowView drTarget = dvSrcTable[nDstTable];

                                //目标指标的行列信息。
                                nDstRow = (int)drTarget["nRow"];
                                sCol = drTarget["nCol"].ToString();

                                aDataRow = null;
                                //查找结果表中已有的对应行。
                                aDataRows = dtDst.Select("nRow=" + nDstRow + " AND nRowFloat=" + nRowFloat + " AND sUnitCode='" + sUnitCode + "'");
                                // Cells from different stored rows that land on the same row,
                                // float row and unit share one result row, so each key is inserted
                                // only once.
                                if (aDataRows.Length == 0)
                                {
                                    aDataRow = this.InsertRowToResult(dtDst, sDstPeriodID, sUnitCode, nDstRow, nRowFloat);
                                }
                                else
                                {
                                    aDataRow = aDataRows[0];
                                }

                                // Copies the value from the destination-layout column into the
                                // source-layout column; a later match for the same result cell
                                // overwrites the earlier value.
                                aDataRow["C" + sCol] = oRow["C" + sDstCol];
                            }
                        }
                    }
                }

                // The old rows are deleted and the rebuilt ones inserted on the same connection
                // and transaction, so a rollback by the caller restores the original rows. Stored
                // rows none of whose cells matched are not reinserted.
                String sSQL1 = String.Format("DELETE FROM {0} WHERE sPeriodID='{1}'", sTableName, QuoteSqlValue(sDstPeriodID));
                OleDbCommand oleCmd = oleCon.CreateCommand();
                oleCmd.Transaction = oleTs;
                oleCmd.CommandText = sSQL1;
                oleCmd.ExecuteNonQuery();

                oleDBAdapter.Update(dtDst);
            }
            // Every path that returns normally returns true; failures surface only as exceptions.
            return true;
        }


        /// <summary>
        /// 插入中间指标结果数据行。
        /// </summary>
        /// <param name="dtResult">结果数据表。</param>
        /// <param name="sPeriodID">时期。</param>
        /// <param name="sUnitCode">单位代码。</param>
        /// <param name="iRowValueOfResult">数据行。</param>
        /// <param name="nRowFloat">浮动行。</param>
        /// <returns></returns>
        private DataRow InsertRowToResult(DataTable dtResult, String sPeriodID, string sUnitCode, int iRowValueOfResult, int nRowFloat)
        {
            // Fills only the key columns; the C columns keep their column defaults until the
            // caller assigns them. The row is added to the table before it is returned, so the
            // caller's later Select calls find it instead of inserting a duplicate.
            DataRow aDataRow = dtResult.NewRow();

            aDataRow["sPeriodID"] = sPeriodID;
            aDataRow["sUnitCode"] = sUnitCode;
            aDataRow["nRow"] = iRowValueOfResult;
            aDataRow["nRowFloat"] = nRowFloat;

            aDataRow["nFloatLevel"] = 1;

            dtResult.Rows.Add(aDataRow);

            return aDataRow;
        }

        /// <summary>
        /// 得到原时期中指定取样代码的指标代码列表。
        /// </summary>
        /// <param name="dbAccess"></param>
        /// <param name="sSrcPeriodID"></param>
        /// <param name="sTaskCode"></param>
        /// <param name="nSampleLevel"></param>
        /// <param name="sSampleCode"></param>
        /// <param name="bIsDataCharTable"></param>
        /// <returns></returns>
        private String[] GetTargetCodes(DBAccess dbAccess, string sSrcPeriodID, string sTaskCode, int nSampleLevel, string sSampleCode, Boolean bIsDataCharTable)
        {
            // Chooses the indicator data type to match: 1 for DataChar tables, 0 for all others.
            string sDataType = "0";
            if (bIsDataCharTable)
            {
                sDataType = "1";
            }
            // Placeholders: {0} task code, {1} period, {2} sample level, {3} sample code, {4} data
            // type. Because the WHERE tests Target.nDataType, source indicators with no matching
            // Target row give null there and are excluded; the indicator class comes from the
            // first Task row for the task.
            String sSQL = @"SELECT src.sTargetCode FROM 
										(SELECT * FROM TargetTable
										where sPeriodID='{1}' and sTaskCode='{0}' and 
										nSampleLevel={2} and sSampleCode='{3}') as src
										left outer join 
										(SELECT * FROM Target WHERE bIsTarget=1 AND sTargetClsCode=
										(SELECT TOP 1 sTargetClsCode FROM Task WHERE sTaskCode='{0}')) as Target
										on src.sTargetCode=Target.sTargetCode
										where Target.nDataType={4}";

            String sPreSQL = String.Format(sSQL, QuoteSqlValue(sTaskCode), QuoteSqlValue(sSrcPeriodID), nSampleLevel, QuoteSqlValue(sSampleCode), sDataType);

            DataTable dtCodes = dbAccess.ExecuteDataset(true, OrganizeUnitType.DistrictClass, CommandType.Text, sPreSQL).Tables[0];

            int col, iLength;

            iLength = dtCodes.Rows.Count;
            // An empty result gives null rather than an empty array, which is what
            // UpdatePeriodTableData tests for.
            if (iLength > 0)
            {
                String[] asCodeList = new String[iLength];
                for (col = 0; col < iLength; col++)
                {
                    asCodeList[col] = dtCodes.Rows[col]["sTargetCode"].ToString();
                }
                return asCodeList;
            }
            return null;
        }

        /// <summary>
        /// 得到需要更新的取样代码。
        /// </summary>
        /// <returns></returns>
        private ArrayList GetNeedRefreshSampleCodes(String sTaskCode, DataTable dtTable, int nSampleLevel, String sSrcPeriodID, String sDstPeriodID)
        {
            string sSampleCode;
            
            ArrayList aSampleCodes = new ArrayList();

            //创建数据库操作。
            DBAccess dbAccess = new DBAccess();
            // Column 0 of each row is taken as the sample code, so the caller's table must put it
            // first; a sample is kept only when IsMustRefreshSampleCode finds a layout difference.
            foreach (DataRow oDataRow in dtTable.Rows)
            {
                sSampleCode = oDataRow[0].ToString();

                if (this.IsMustRefreshSampleCode(dbAccess, sSrcPeriodID, sDstPeriodID, sTaskCode, nSampleLevel, sSampleCode))
                {
                    aSampleCodes.Add(sSampleCode);
                }
            }

            return aSampleCodes;
        }

        /// <summary>
        /// Builds candidate data table names for each sample code and keeps those holding rows for
        /// the destination period. Example: task T01, sample S1, level 2 and year Y1 give the
        /// suffix T01_S1_2_Y1, checked as DataNumT01_S1_2_Y1, DataCharT01_S1_2_Y1,
        /// DataBalanceT01_S1_2_Y1 and DataRoundT01_S1_2_Y1.
        /// </summary>
        private ArrayList GetNeedRefreshDataTable(String sTaskCode, String[] arSampleCodes, int nSampleLevel, String sYear, String sDstPeriodID)
        {
            ArrayList alTableNames = new ArrayList();

            String sTableCodeDepart;

            //创建数据库操作。
            DBAccess dbAccess = new DBAccess();

            foreach (String sSampleCode in arSampleCodes)
            {
                //附加数据表的后缀。
                sTableCodeDepart = String.Format("{0}_{1}_{2}_{3}", sTaskCode, sSampleCode, nSampleLevel, sYear);

                // Each call queries the table directly, so all four tables must exist for every
                // sample code or the query fails.
                alTableNames = this.AddTableName(alTableNames, dbAccess, "DataNum", sTableCodeDepart, sDstPeriodID);
                alTableNames = this.AddTableName(alTableNames, dbAccess, "DataChar", sTableCodeDepart, sDstPeriodID);
                alTableNames = this.AddTableName(alTableNames, dbAccess, "DataBalance", sTableCodeDepart, sDstPeriodID);
                alTableNames = this.AddTableName(alTableNames, dbAccess, "DataRound", sTableCodeDepart, sDstPeriodID);
            }

            return alTableNames;
        }


        /// <summary>
        /// 为指定时期的指定取样代码判定是否从原时期相同取样代码将数据转换到目标时期。
        /// </summary>
        /// <param name="dbAccess"></param>
        /// <param name="sSrcPeriodID"></param>
        /// <param name="sDstPeriodID"></param>
        /// <param name="sTaskCode"></param>
        /// <param name="nSampleLevel"></param>
        /// <param name="sSampleCode"></param>
        /// <returns></returns>
        private bool IsMustRefreshSampleCode(DBAccess dbAccess, string sSrcPeriodID, String sDstPeriodID, String sTaskCode, int nSampleLevel, String sSampleCode)
        {
            string sSQL;
            int nCount;
            // The alias src holds the destination period ({2}) and dst the source period ({1}).
            // Each destination indicator whose row or column differs in the source period is
            // counted. Indicators missing from the source period yield null columns, so the
            // inequality is not true and they are not counted.
            sSQL = @"select count(*) from 
										(SELECT * FROM TargetTable
										where sPeriodID='{2}' and sTaskCode='{0}' and 
										nSampleLevel={3} and sSampleCode='{4}') as src
										left outer join 
										(SELECT * FROM TargetTable
										where sPeriodID='{1}' and sTaskCode='{0}' and 
										nSampleLevel={3} and sSampleCode='{4}') as dst
										on src.sTargetCode=dst.sTargetCode
										where src.nRow<>dst.nRow or src.nCol<>dst.nCol";
            sSQL = string.Format(sSQL, QuoteSqlValue(sTaskCode), QuoteSqlValue(sSrcPeriodID), QuoteSqlValue(sDstPeriodID), nSampleLevel, QuoteSqlValue(sSampleCode));

            object oResult = dbAccess.ExecuteScalar(true, OrganizeUnitType.DistrictClass, CommandType.Text, sSQL, null);

            // The unboxing cast requires the scalar to be exactly an Int32; any other numeric type
            // throws InvalidCastException.
            nCount = (Int32)oResult;

            if (nCount > 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Appends prefix plus suffix when that table has rows for the period and returns the same
        /// list instance it was given. The table name goes into the SQL unquoted, so the table must
        /// exist.
        /// </summary>
        private System.Collections.ArrayList AddTableName(System.Collections.ArrayList alTableNames, DBAccess dbAccess, String sTableNamePrefix, String sTableCodeDepart, String sDstPeriodID)
        {
            String sCheckSQL = String.Format("SELECT COUNT(*) FROM {0}{1} WHERE sPeriodID='{2}'", sTableNamePrefix, sTableCodeDepart,
                                                                                                    QuoteSqlValue(sDstPeriodID));
            int nCount = (Int32)dbAccess.ExecuteScalar(true, OrganizeUnitType.DistrictClass, CommandType.Text, sCheckSQL, null);

            if (nCount > 0)
            {
                alTableNames.Add(sTableNamePrefix + sTableCodeDepart);
            }

            return alTableNames;
        }

        /// <summary>
        /// Returns the text between the first and second underscores. Example: DataNumT01_S1_2_Y1
        /// gives S1. With fewer than two underscores, the length passed to Substring is negative
        /// and it throws ArgumentOutOfRangeException. An underscore inside the task code shifts the
        /// result to the next piece.
        /// </summary>
        private String GetSampleCode(String sTableName)
        {
            int nPos1 = sTableName.IndexOf("_") + 1;
            int nPos2 = sTableName.IndexOf("_", nPos1);

            return sTableName.Substring(nPos1, nPos2 - nPos1);
        }

        /// <summary>
        /// Counts destination-period indicators for the sample that do not appear in the source
        /// period. Conversion is allowed only when that count is zero, so every destination
        /// indicator needs a source placement; an empty destination period also yields true.
        /// </summary>
        private Boolean IsCanConvertData(DBAccess dbAccess, String sSrcPeriodID, String sDstPeriodID, String sTaskCode, int nSampleLevel, String sSampleCode)
        {
            String sCheckSQL = @"SELECT COUNT(*) FROM TargetTable
										WHERE sPeriodID='{0}' AND sTaskCode='{1}' AND 
										nSampleLevel={2} AND sSampleCode='{3}'
										AND sTargetCode NOT IN(SELECT sTargetCode FROM TargetTable
										WHERE sPeriodID='{4}' AND sTaskCode='{1}' AND 
										nSampleLevel={2} AND sSampleCode='{3}')";

            // Argument order here: {0} destination period, {1} task, {2} level, {3} sample, {4}
            // source period.
            string sSQL = String.Format(sCheckSQL, QuoteSqlValue(sDstPeriodID), QuoteSqlValue(sTaskCode), nSampleLevel, QuoteSqlValue(sSampleCode), QuoteSqlValue(sSrcPeriodID));

            int nCount = (Int32)dbAccess.ExecuteScalar(true, OrganizeUnitType.DistrictClass, CommandType.Text, sSQL, null);

            if (nCount > 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// 将字符串值转换为可放入SQL单引号中的文本。
        /// </summary>
        /// <param name="sValue"></param>
        /// <returns></returns>
        private static string QuoteSqlValue(string sValue)
        {
            // Null becomes an empty string so the surrounding quoted literal is still well formed.
            if (sValue == null)
            {
                return string.Empty;
            }

            // Doubles each single quote, e.g. O'K becomes O''K, so the value stays inside one SQL
            // string literal.
            return sValue.Replace("'", "''");
        }

        //------------------------------------
        /// <summary>
        /// 得到调查任务的时期。
        /// </summary>
        /// <param name="sTaskCode"></param>
        /// <param name="nSampleLevel"></param>
        /// <param name="bAll"></param>
        /// <returns></returns>
        public DataSet QueryPeriodOfTask(string sTaskCode, int nSampleLevel, Boolean bAll)
        {
            try
            {
                // OleDb binds stored procedure parameters by position, not by name, so the array
                // order must match the procedure's parameter order.
                OleDbParameter[] oleDBParmList =
                {
                      new OleDbParameter ("@sTaskCode", OleDbType.VarChar, 50),
                      new OleDbParameter ("@nSampleLevel",OleDbType.SmallInt),
                      new OleDbParameter ("@nSampleLevel",OleDbType.SmallInt),
                };
                oleDBParmList[0].Value = sTaskCode;
                oleDBParmList[1].Value = nSampleLevel;
                // bAll is passed as 1 for true and 0 for false.
                oleDBParmList[2].Value = System.Convert.ToInt16(bAll);

                DataSet ds = dbAccess.ExecuteDataset(true, OrganizeUnitType.DistrictClass, CommandType.StoredProcedure, "spQueryPeriodOfTask", oleDBParmList);
                return ds;

            }
            catch (Exception ex)
            {
                throw ex;
            }

        }

        //------------------------------------
        /// <summary>
        /// 得到导出样式。
        /// </summary>
        /// <param name="strTaskCode"></param>
        /// <param name="strPeriodID"></param>
        /// <returns></returns>
        public DataSet QueryExportPattern(string strTaskCode, int nSampleLevel, int nSampleTableType, string strPeriodID)
        {
            try
            {
                OleDbParameter[] oleDBParmList =
                {
                      new OleDbParameter ("@sTaskCode", OleDbType.VarChar, 50),
                      new OleDbParameter ("@nSampleLevel",OleDbType.SmallInt),
                      new OleDbParameter ("@bIsBaseSample", OleDbType.Integer ),
                      new OleDbParameter ("@sPeriodID", OleDbType.VarChar , 10),
                };
                oleDBParmList[0].Value = strTaskCode;
                oleDBParmList[1].Value = nSampleLevel;
                // The table type value goes into the parameter named @bIsBaseSample.
                oleDBParmList[2].Value = nSampleTableType;
                oleDBParmList[3].Value = strPeriodID;

                DataSet ds = dbAccess.ExecuteDataset(true, OrganizeUnitType.DistrictClass, CommandType.StoredProcedure, "spQueryExport", oleDBParmList);
                return ds;

            }
            catch (Exception ex)
            {
                throw ex;
            }

        }

        /// <summary>
        /// 查询调查任务有效统计级别。
        /// </summary>
        /// <param name="strTaskCode"></param>
        /// <param name="strPeriodID"></param>
        /// <returns></returns>
        public DataSet QueryAvailableUnitLevel(string strTaskCode, string strPeriodID)
        {
            try
            {
                OleDbParameter[] oleDBParmList =
                {
                      new OleDbParameter ("@sTaskCode", OleDbType.VarChar, 50),
                      new OleDbParameter ("@sPeriodID",OleDbType.VarChar,10),
                };
                oleDBParmList[0].Value = strTaskCode;
                oleDBParmList[1].Value = strPeriodID;

                // Task code and period are bound in that order to spQueryAvailableUnitLevel.
                DataSet ds = dbAccess.ExecuteDataset(true, OrganizeUnitType.DistrictClass, CommandType.StoredProcedure, "spQueryAvailableUnitLevel", oleDBParmList);
                return ds;

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        /// <summary>
        /// 查询调查任务对应的统计层次。
        /// </summary>
        /// <param name="strTaskCode"></param>
        /// <param name="strPeriodID"></param>
        /// <returns></returns>
        public DataSet QueryAvailLevel(string strTaskCode, string strPeriodID)
        {
            try
            {
                OleDbParameter[] oleDBParmList =
                {
                      new OleDbParameter ("@sTaskCode", OleDbType.VarChar, 50),
                      new OleDbParameter ("@sPeriodID",OleDbType.VarChar,10),
                };
                oleDBParmList[0].Value = strTaskCode;
                oleDBParmList[1].Value = strPeriodID;

                // Calls the same procedure with the same arguments as QueryAvailableUnitLevel, so
                // the two return the same result set.
                DataSet ds = dbAccess.ExecuteDataset(true, OrganizeUnitType.DistrictClass, CommandType.StoredProcedure, "spQueryAvailableUnitLevel", oleDBParmList);
                return ds;

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 只得到有效的级别而已。
        /// </summary>
        /// <param name="strTaskCode"></param>
        /// <param name="strPeriodID"></param>
        /// <returns></returns>
        public DataSet QueryAvailTableLevel(string strTaskCode, string strPeriodID)
        {
            try
            {
                // SQLBuilder is a member shared across calls; clearing it first keeps text from an
                // earlier call out of this query.
                SQLBuilder.Remove(0, SQLBuilder.Length);

                // DISTINCT returns each sample level registered in PeriodTable for the task and
                // period once.
                SQLBuilder.Append("select distinct(nSampleLevel) ")
                    .Append("from PeriodTable ")
                    .Append("where sTaskCode='").Append(QuoteSqlValue(strTaskCode)).Append("' and ")
                    .Append("sPeriodID='").Append(QuoteSqlValue(strPeriodID)).Append("'");


                return dbAccess.ExecuteDataset(true, OrganizeUnitType.DistrictClass, CommandType.Text,
                                                SQLBuilder.ToString());
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 给优化函数调用而已。
        /// </summary>
        /// <param name="strTaskCode"></param>
        /// <param name="strPeriodID"></param>
        /// <param name="nSampleLevel"></param>
        /// <param name="strOldSheetName"></param>
        /// <param name="strNewSheetName"></param>
        /// <returns></returns>
        public int ModifyStatFormula(string strTaskCode, string strPeriodID, int nSampleLevel, string strOldSheetName, string strNewSheetName)
        { 

            // Returns 0 without touching the database, whatever the arguments.
            return 0;
        }

        /// <summary>
        /// 查询调查任务对应的统计层次。
        /// </summary>
        /// <param name="sTaskCode"></param>
        /// <returns></returns>
        public DataSet QueryUnitLevel(string sTaskCode)
        {
            try
            {
                OleDbParameter[] oleDBParmList =
                {
                      new OleDbParameter ("@sTaskCode", OleDbType.VarChar, 50),
                };

                oleDBParmList[0].Value = sTaskCode;

                // Only the task code is passed; the procedure returns the levels for the task
                // across periods.
                DataSet ds = dbAccess.ExecuteDataset(true, OrganizeUnitType.DistrictClass, CommandType.StoredProcedure,
                                                     "spQueryUnitLevel", oleDBParmList);
                return ds;

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        //---------------------------
        public DataSet QuerySampleInfo(string sTaskCode, string sPeriodID, OleDbConnection oleCon, OleDbTransaction oleTs)
        {
            // Lists only base samples (bIsBaseSample=1), ordered by level and then by sample code,
            // and runs on the caller's connection and transaction.
            String sSelSQL = "select sSampleCode,nSampleLevel,sDataCellsRange from PeriodTable where " +
                     "sTaskCode='" + QuoteSqlValue(sTaskCode) + "' and sPeriodID='" + QuoteSqlValue(sPeriodID) + "' and bIsBaseSample=1 " +
                     "order by nSampleLevel,sSampleCode";

            try
            {
                return dbAccess.ExecuteDataset(true, OrganizeUnitType.DistrictClass, oleCon, oleTs, CommandType.Text,
                                                sSelSQL);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        /// <summary>
        /// 获取空时期的取样物体代码。
        /// </summary>
        /// <param name="sTaskCode"></param>
        /// <returns></returns>
        public DataSet QuerySampleInfo(string sTaskCode)
        {
            // Same columns, filter and ordering as the other overloads, but with the period fixed
            // in the SQL text and run outside any caller transaction.
            String sSelSQL = "select sSampleCode,nSampleLevel,sDataCellsRange from PeriodTable where " +
                  "sTaskCode='" + QuoteSqlValue(sTaskCode) + "' and sPeriodID='' and bIsBaseSample=1 " +
                  "order by nSampleLevel,sSampleCode";
            try
            {
                return dbAccess.ExecuteDataset(true, OrganizeUnitType.DistrictClass, CommandType.Text,
                                                sSelSQL);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }




        //----------------------------
        /// <summary>
        /// 根据行政区划级别、单位类别、行政区划代码取得行政区划的级次
        /// </summary>
        /// <param name="strConn"></param>
        /// <param name="strUnitClsCode"></param>
        /// <param name="strDeptCode"></param>
        /// <returns></returns>
        public int GetDeptLevelByCode(string strConn, string strUnitClsCode, string strDeptCode)
        {
            // Opens its own connection from strConn instead of going through dbAccess.
            int inLevel = 0;
            string strSQL, strConnString;
            OleDbConnection Conn;
            OleDbCommand Cmd;

            strSQL = "SELECT nLevel FROM UnitClsAndUnit WHERE sUnitClsCode='" + QuoteSqlValue(strUnitClsCode) +
                 "' AND sUnitCode='" + QuoteSqlValue(strDeptCode) + "'";

            strConnString = strConn;
            Conn = new OleDbConnection(strConnString);
            try
            {
                Conn.Open();
                Cmd = new OleDbCommand(strSQL, Conn);
                // Convert.ToInt32 turns a null scalar (no matching row) into 0, so an unknown unit
                // reports level 0. A DBNull level throws InvalidCastException.
                inLevel = Convert.ToInt32(Cmd.ExecuteScalar());
                Conn.Close();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return inLevel;
        }


        /// <summary>
        /// 获得有附属字段枚举分类
        /// </summary>
        /// <param name="strEnumBigClsCode"></param>
        /// <returns></returns>
        public DataTable GetEnumClsHaveAppend(string strEnumBigClsCode)
        {
            DataSet ds;
            // Returns the distinct enum class pairs in the big class that have some attached field
            // besides sEnumCode; the last condition keeps rows with an empty big class code out.
            String strSQL = @" SELECT DISTINCT A.sEnumBigClsCode,A.sEnumClsCode
			  FROM EnumClsFieldStruct A
			  WHERE A.sEnumBigClsCode ='" + QuoteSqlValue(strEnumBigClsCode) + "'" + " AND sFieldName <> 'sEnumCode'" +
                              " AND A.sEnumBigClsCode <>''";

            try
            {
                ds = dbAccess.ExecuteDataset(true, OrganizeUnitType.DistrictClass, CommandType.Text, strSQL);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return ds.Tables[0];
        }


        /// <summary>
        /// 枚举附属字段的得到
        /// </summary>
        /// <param name="strEnumBigClsCode"></param>
        /// <returns></returns>
        public DataTable GetEnumClsAppendField(string strEnumBigClsCode)
        {
            DataSet ds;
            String strSQL = @" SELECT A.*
			  FROM EnumClsFieldStruct A
			  WHERE A.sEnumBigClsCode ='" + QuoteSqlValue(strEnumBigClsCode) + "'";

            try
            {
                ds = dbAccess.ExecuteDataset(true, OrganizeUnitType.DistrictClass, CommandType.Text, strSQL);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return ds.Tables[0];
        }

        /// <summary>
        /// 得到调查单元附属字段(不包含ID列)
        /// </summary>
        /// <param name="strTaskCode"></param>
        /// <returns></returns>
        public DataTable GetUnitClsAppendField(string strTaskCode)
        {
            DataSet ds;
            // Joins through Task so the fields come from the unit class assigned to the task; a
            // task code with no Task row gives an empty table.
            String strSQL = @" SELECT A.*
			  FROM UnitFieldStruct A
					INNER JOIN Task B ON B.sUnitClsCode = A.sUnitClsCode
			  WHERE B.sTaskCode ='" + QuoteSqlValue(strTaskCode) + "'";
            try
            {
                ds = dbAccess.ExecuteDataset(true, OrganizeUnitType.DistrictClass, CommandType.Text, strSQL);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return ds.Tables[0];
        }

        /// <summary>
        /// 得到指标附属字段
        /// </summary>
        /// <param name="strTaskCode"></param>
        /// <returns></returns>
        public DataTable GetTargetClsAppendField(string strTaskCode)
        {
            DataSet ds;
            // Joins through Task so the fields come from the indicator class assigned to the task;
            // a task code with no Task row gives an empty table.
            String strSQL = @" SELECT A.*
			  FROM TargetFieldStruct A
					INNER JOIN Task B ON B.sTargetClsCode = A.sTargetClsCode
			  WHERE B.sTaskCode ='" + QuoteSqlValue(strTaskCode) + "'";
            try
            {
                ds = dbAccess.ExecuteDataset(true, OrganizeUnitType.DistrictClass, CommandType.Text, strSQL);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return ds.Tables[0];
        }




        //---------------------------------
        /// <summary>
        ///  查询数据表
        /// </summary>
        /// <param name="strTableName"></param>
        /// <returns></returns>
        public DataTable GetTable(string strTableName)
        {
            DataSet ds;
            try
            {
                // strTableName goes into the FROM clause as is, so it may carry further SQL such
                // as a WHERE clause, which ExistDataTable relies on.
                string strSQL = "SELECT * FROM " + strTableName;
                // Names starting with EA in any letter case are ordered by sEnumCode; other tables
                // come back in whatever order the database returns.
                if (strTableName.ToUpper().StartsWith("EA"))
                {
                    strSQL = strSQL + " order by sEnumCode";
                }
                ds = dbAccess.ExecuteDataset(true, OrganizeUnitType.DistrictClass, CommandType.Text, strSQL);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return ds.Tables[0];

        }


        //---------------------------
        public int ModifyDataTable(string sTaskCode, string sSampleLevel, string sSampleCode, int nDataMaxCol, string strTargetYear)
        {
            try
            {
                OleDbParameter[] oleDBParmList =
                    {
                          new OleDbParameter ("@sTaskCode", OleDbType.VarChar, 50),
                          new OleDbParameter ("@sSampleLevel",OleDbType.VarChar , 10),
                          new OleDbParameter ("@sSampleCode", OleDbType.VarChar, 255),
                          new OleDbParameter ("@nDataMaxCol", OleDbType.Integer),
                          new OleDbParameter ("@sTargetYear", OleDbType.VarChar, 10),
                    };

                oleDBParmList[0].Value = sTaskCode;
                oleDBParmList[1].Value = sSampleLevel;
                oleDBParmList[2].Value = sSampleCode;
                oleDBParmList[3].Value = nDataMaxCol;
                // strTargetYear fills the @sTargetYear parameter, and the five values are bound by
                // position to CreateDataTable.
                oleDBParmList[4].Value = strTargetYear;
                int nRes = dbAccess.ExecuteNonQuery(true, OrganizeUnitType.DistrictClass, CommandType.StoredProcedure, "CreateDataTable", oleDBParmList);

                return nRes;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        //---------------------------
        public DataSet QuerySampleInfo(string sTaskCode, int nSampleLevel, string sPeriodID, OleDbConnection oleCon, OleDbTransaction oleTs)
        {
            // Narrows the base-sample query to one sample level; the level is an int, so it is
            // placed in the SQL unquoted.
            String sSelSQL = "select sSampleCode,nSampleLevel,sDataCellsRange from PeriodTable where " +
                     "sTaskCode='" + QuoteSqlValue(sTaskCode) +
                      "' and nSampleLevel=" + nSampleLevel.ToString() +
                      " and sPeriodID='" + QuoteSqlValue(sPeriodID) +
                     "' and bIsBaseSample=1 " +
                     "order by nSampleLevel,sSampleCode";
            try
            {
                return dbAccess.ExecuteDataset(true, OrganizeUnitType.DistrictClass, oleCon, oleTs, CommandType.Text,
                                                sSelSQL);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public DataSet QuerySampleInfo(string sTaskCode, string sPeriodID)
        {
            // Delegates to the transactional overload with no connection or transaction.
            return QuerySampleInfo(sTaskCode, sPeriodID, null, null);
        }

        public virtual bool ExistDataTable(string sTaskCode, string nSampleLevel)
        {
            bool bIsSuccess;
            string sSQl;

            // The text starts with the table name because GetTable prefixes SELECT * FROM, giving
            // a query over user tables in sysobjects (xtype 'U'). In LIKE, '_' matches any one
            // character and '%' any run, so for task T01 and level 2 the pattern matches names
            // like DataNumT01_S1_2. The leading space keeps GetTable's EA ordering from applying.
            sSQl = " sysobjects" +
                   "	where xtype = 'U' " +
                   "and name like 'DataNum" + QuoteSqlValue(sTaskCode) + "_%_" + QuoteSqlValue(nSampleLevel) + "'";

            DataTable dt = GetTable(sSQl);

            // Any match is enough; how many tables matched is not used.
            if (dt.Rows.Count > 0)
            {
                bIsSuccess = true;
            }
            else
            {
                bIsSuccess = false;
            }

            return bIsSuccess;
        }

        public virtual bool ExistDataTable(string sTaskCode, string nSampleLevel, string sTargetYear)
        {
            bool bIsSuccess;
            string sSQl;

            // Same check with the year appended, so for year Y1 a name like DataNumT01_S1_2_Y1
            // matches.
            sSQl = " sysobjects" +
                   "	where xtype = 'U' " +
                   "and name like 'DataNum" + QuoteSqlValue(sTaskCode) + "_%_" + QuoteSqlValue(nSampleLevel) + "_" + QuoteSqlValue(sTargetYear) + "'";

            DataTable dt = GetTable(sSQl);

            if (dt.Rows.Count > 0)
            {
                bIsSuccess = true;
            }
            else
            {
                bIsSuccess = false;
            }

            return bIsSuccess;
        }

        /// <summary>
        /// 修改表名。
        /// </summary>
        /// <param name="sTaskCode"></param>
        /// <param name="sSampleLevel"></param>
        /// <param name="sSampleCode"></param>
        /// <returns></returns>
        public int AlterDataTableName(string sTaskCode, string sSampleLevel, string sSampleCode, OleDbConnection oleCon, OleDbTransaction oleTs)
        {
            try
            {
                OleDbParameter[] oleDBParmList =
                {
                      new OleDbParameter ("@sTaskCode", OleDbType.VarChar, 50),
                      new OleDbParameter ("@sSampleLevel",OleDbType.VarChar , 10),
                      new OleDbParameter ("@sSampleCode", OleDbType.VarChar, 255),
                      new OleDbParameter ("@sTargetYear", OleDbType.VarChar, 10),
				};

                oleDBParmList[0].Value = sTaskCode;
                oleDBParmList[1].Value = sSampleLevel;
                oleDBParmList[2].Value = sSampleCode;
                // The year comes from the global current target year rather than from a parameter.
                oleDBParmList[3].Value = Convert.ToString(GlobalVariable.sCurrentTargetYear);

                // Runs on the caller's connection and transaction, so the rename is committed or
                // rolled back with the caller's other work.
                int nRes = dbAccess.ExecuteNonQuery(true, OrganizeUnitType.DistrictClass, oleCon, oleTs, CommandType.StoredProcedure, "AlterDataTableName", oleDBParmList);

                return nRes;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public int ModifyDataTable(string sTaskCode, string sSampleLevel, string sSampleCode, int nDataMaxCol, string sPeriodID,
                                    OleDbConnection oleCon, OleDbTransaction oleTs)
        {
            try
            {
                OleDbParameter[] oleDBParmList =
                {
                      new OleDbParameter ("@sTaskCode", OleDbType.VarChar, 50),
                      new OleDbParameter ("@sSampleLevel",OleDbType.VarChar , 10),
                      new OleDbParameter ("@sSampleCode", OleDbType.VarChar, 255),
                      new OleDbParameter ("@nDataMaxCol", OleDbType.Integer),
                      new OleDbParameter ("@sTargetYear", OleDbType.VarChar, 10),
                };

                oleDBParmList[0].Value = sTaskCode;
                oleDBParmList[1].Value = sSampleLevel;
                oleDBParmList[2].Value = sSampleCode;
                oleDBParmList[3].Value = nDataMaxCol;
                // sPeriodID is passed in the @sTargetYear slot of CreateDataTable.
                oleDBParmList[4].Value = sPeriodID;

                // Runs on the caller's connection and transaction, unlike the overload that takes
                // only the five values.
                int nRes = dbAccess.ExecuteNonQuery(true, OrganizeUnitType.DistrictClass, oleCon, oleTs, CommandType.StoredProcedure, "CreateDataTable", oleDBParmList);

                return nRes;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

    }
}

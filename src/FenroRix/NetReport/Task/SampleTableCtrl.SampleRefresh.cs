/*
 * Saves, deletes and refreshes sample-table rows in PeriodTable and related rows in Formulas and
 * TargetTable over OleDb, mostly through the shared dbAccess helper. The modify methods convert a
 * Hashtable of column values into a positional parameter array and call a stored procedure inside
 * the caller's connection and transaction. The text-SQL deletes build their statements in the
 * shared SQLBuilder, clearing it first, so two of them must not run at the same time on one
 * instance. UpdatePeriodTableStyleAndData asks the user to confirm and finds the destination
 * period's sample rows. It then migrates data for each affected data table and runs
 * spUpdatePeriodTable, all in one transaction that commits at the end or rolls back on any
 * exception.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Collections;
using System.Collections.Generic;
using Common.BaseService;
using Common.Business;
using Common.Controls;
using Common.DatabaseAccess;
using System.Windows.Forms;


namespace FenroRix.NetReport.Task
{
	public partial class SampleTableCtrl
	{
		#region 修改样表
		/// <summary>
		/// 修改样表表
		/// </summary>
		public int ModifyPeriodTable(Hashtable data,OleDbConnection con,OleDbTransaction ts)
		{
			//存储过程参数
			OleDbParameter[] parms = {
										 new OleDbParameter("@sPeriodID",OleDbType.VarChar,10),
										 new OleDbParameter("@sTaskCode",OleDbType.VarChar,50),
										 new OleDbParameter("@sSampleCode",OleDbType.VarChar,50),
										 new OleDbParameter("@nSampleLevel",OleDbType.SmallInt),
										 new OleDbParameter("@nSampleType",OleDbType.SmallInt),
										 new OleDbParameter("@nSheetOrder",OleDbType.Integer),
										 new OleDbParameter("@sDataCellsRange",OleDbType.VarChar,4000),
										 new OleDbParameter("@nDecimalNum",OleDbType.SmallInt),
										 new OleDbParameter("@sFloatRows",OleDbType.VarChar,4000),
										 new OleDbParameter("@sFloatCols",OleDbType.VarChar,4000),
										 new OleDbParameter("@nFixRows",OleDbType.Integer),
										 new OleDbParameter("@nFixCols",OleDbType.Integer),
										 new OleDbParameter("@nMaxRow",OleDbType.Integer),
										 new OleDbParameter("@nMaxCol",OleDbType.Integer),
										 new OleDbParameter("@bIsVertical",OleDbType.Integer),
										 new OleDbParameter("@sScale",OleDbType.VarChar,10),
										 new OleDbParameter("@sPageSize",OleDbType.VarChar,100),
										 new OleDbParameter("@iPageNumType",OleDbType.SmallInt),
										 new OleDbParameter("@nTopMargin",OleDbType.Double),
										 new OleDbParameter("@nBottomMargin",OleDbType.Double),
										 new OleDbParameter("@nLeftMargin",OleDbType.Double),
										 new OleDbParameter("@nRightMargin",OleDbType.Double),
										 new OleDbParameter("@sPageHeader",OleDbType.VarChar,255),
										 new OleDbParameter("@sPageFooter",OleDbType.VarChar,255),
										 new OleDbParameter("@bIsMiddle",OleDbType.Integer),
										 new OleDbParameter("@sPrintCaption",OleDbType.VarChar,4000),
										 new OleDbParameter("@sEndNotes",OleDbType.VarChar,4000),
										 new OleDbParameter("@sPrintArea",OleDbType.VarChar,4000),
										 new OleDbParameter("@bPrintCaption",OleDbType.Integer),
										 new OleDbParameter("@bPrintGrid",OleDbType.Integer),
										 new OleDbParameter("@bPrintColor",OleDbType.Integer),
										 new OleDbParameter("@bPrintRowMark",OleDbType.Integer),
										 new OleDbParameter("@bPrintColMark",OleDbType.Integer),
										 new OleDbParameter("@nPrintOrder",OleDbType.Numeric,1),
										 new OleDbParameter("@nShowScale",OleDbType.SmallInt),
										 new OleDbParameter("@bIsShowGridLine",OleDbType.Integer),
										 new OleDbParameter("@bIsShowRowHeader",OleDbType.Integer),
							 			 new OleDbParameter("@bIsShowColHeader",OleDbType.Integer),
							 			 new OleDbParameter("@bIsShowEditBar",OleDbType.Integer),
							 			 new OleDbParameter("@bIsShowCalc",OleDbType.Integer),
							 			 new OleDbParameter("@bIsShowZero",OleDbType.Integer),
							 			 new OleDbParameter("@bIsShowCellType",OleDbType.Integer),
						 				 new OleDbParameter("@bIsReturnDown",OleDbType.Integer),
										new OleDbParameter("@sSampleName",OleDbType.VarChar,60),
										new OleDbParameter("@sSampleAlias",OleDbType.VarChar,60),
										new OleDbParameter("@bIsBaseSample",OleDbType.Boolean),
										new OleDbParameter("@bIsSuper",OleDbType.Boolean),
										new OleDbParameter("@sSampleRelease",OleDbType.VarChar,50),
										 new OleDbParameter("@bFitpages",OleDbType.Boolean),
										 new OleDbParameter("@nPagesWidth",OleDbType.Integer),
										 new OleDbParameter("@nPagesTall",OleDbType.Integer),
										 new OleDbParameter("@nHeaderMargin",OleDbType.Double),
										 new OleDbParameter("@nFooterMargin",OleDbType.Double),
										 new OleDbParameter("@bCenterHoriz",OleDbType.Boolean),
										 new OleDbParameter("@bCenterVert",OleDbType.Boolean),
										 new OleDbParameter("@nFirstPageNumber",OleDbType.Integer),
										 new OleDbParameter("@bAutoPageNumber",OleDbType.Boolean),
										new OleDbParameter("@sOther1",OleDbType.VarChar,4000),
										new OleDbParameter("@sOther2",OleDbType.VarChar,4000),
										new OleDbParameter("@sOther3",OleDbType.VarChar,4000)
									 };
			
			//赋参数值
			parms[0].Value = Convert.ToString(data["sPeriodID"]);
			parms[1].Value = Convert.ToString(data["sTaskCode"]);
			parms[2].Value = Convert.ToString(data["sSampleCode"]);
			parms[3].Value = Convert.ToInt32(data["nSampleLevel"]);
			parms[4].Value = Convert.ToInt32(data["nSampleType"]);
			parms[5].Value = Convert.ToInt32(data["nSheetOrder"]);
			parms[6].Value = Convert.ToString(data["sDataCellsRange"]);
			parms[7].Value = Convert.ToInt32(data["nDecimalNum"]);
			parms[8].Value = Convert.ToString(data["sFloatRows"]);
			parms[9].Value = Convert.ToString(data["sFloatCols"]);
			parms[10].Value = Convert.ToInt32(data["nFixRows"]);
			parms[11].Value = Convert.ToInt32(data["nFixCols"]);
			parms[12].Value = Convert.ToInt32(data["nMaxRow"]);
			parms[13].Value = Convert.ToInt32(data["nMaxCol"]);
			parms[14].Value = Convert.ToInt32(data["bIsVertical"]);
			parms[15].Value = Convert.ToString(data["sScale"]);
			parms[16].Value = Convert.ToString(data["sPageSize"]);
			parms[17].Value = Convert.ToInt32(data["iPageNumType"]);
			parms[18].Value = Convert.ToDouble(data["nTopMargin"]);
			parms[19].Value = Convert.ToDouble(data["nBottomMargin"]);
			parms[20].Value = Convert.ToDouble(data["nLeftMargin"]);
			parms[21].Value = Convert.ToDouble(data["nRightMargin"]);
			parms[22].Value = Convert.ToString(data["sPageHeader"]);
			parms[23].Value = Convert.ToString(data["sPageFooter"]);
			parms[24].Value = Convert.ToInt32(data["bIsMiddle"]);
			parms[25].Value = Convert.ToString(data["sPrintCaption"]);
			parms[26].Value = Convert.ToString(data["sEndNotes"]);
			parms[27].Value = Convert.ToString(data["sPrintArea"]);
			parms[28].Value = Convert.ToInt32(data["bPrintCaption"]);
			parms[29].Value = Convert.ToInt32(data["bPrintGrid"]);
			parms[30].Value = Convert.ToInt32(data["bPrintColor"]);
			parms[31].Value = Convert.ToInt32(data["bPrintRowMark"]);
			parms[32].Value = Convert.ToInt32(data["bPrintColMark"]);
			parms[33].Value = Convert.ToInt32(data["nPrintOrder"]);
			parms[34].Value = Convert.ToInt16(data["nShowScale"]);
			parms[35].Value = Convert.ToInt32(data["bIsShowGridLine"]);
			parms[36].Value = Convert.ToInt32(data["bIsShowRowHeader"]);
			parms[37].Value = Convert.ToInt32(data["bIsShowColHeader"]);
			parms[38].Value = Convert.ToInt32(data["bIsShowEditBar"]);
			parms[39].Value = Convert.ToInt32(data["bIsShowCalc"]);
			parms[40].Value = Convert.ToInt32(data["bIsShowZero"]);
			parms[41].Value = Convert.ToInt32(data["bIsShowCellType"]);
			parms[42].Value = Convert.ToInt32(data["bIsReturnDown"]);
			parms[43].Value = Convert.ToString(data["sSampleName"]);
			parms[44].Value = Convert.ToString(data["sSampleAlias"]);
			parms[45].Value = Convert.ToInt32(data["bIsBaseSample"]);
			parms[46].Value = Convert.ToInt32(data["bIsSuper"]);
			parms[47].Value = Convert.ToString(data["sSampleRelease"]);
			// Convert.ToBoolean gives false for a missing key and parses "True"/"False" strings.
			// Any other string throws FormatException before the procedure runs.
			parms[48].Value = Convert.ToBoolean(data["bFitpages"]);
			parms[49].Value = Convert.ToInt32(data["nPagesWidth"]);
			parms[50].Value = Convert.ToInt32(data["nPagesTall"]);
			parms[51].Value = Convert.ToDouble(data["nHeaderMargin"]);
			parms[52].Value = Convert.ToDouble(data["nFooterMargin"]);
			parms[53].Value = Convert.ToBoolean(data["bCenterHoriz"]);
			parms[54].Value = Convert.ToBoolean(data["bCenterVert"]);
			parms[55].Value = Convert.ToInt32(data["nFirstPageNumber"]);
			parms[56].Value = Convert.ToInt32(data["bAutoPageNumber"]);
			parms[57].Value = Convert.ToString(data["sOther1"]);
			parms[58].Value = Convert.ToString(data["sOther2"]);
			parms[59].Value = Convert.ToString(data["sOther3"]);
			//返回结果
			int nRes = 0;

			// The catch only rethrows, so the caller owns the transaction and must roll it back
			// when this fails.
			try
			{
				// Runs on the caller's connection and transaction, so the change becomes permanent
				// only when the caller commits. The result is the affected-row count reported for
				// the procedure call.
				nRes = dbAccess.ExecuteNonQuery(true,OrganizeUnitType.系统级,con,ts,CommandType.StoredProcedure,"spModifyPeriodTable",parms);
			}
			catch(Exception ex)
			{
				throw ex;
			}
			return nRes;
		}
		/// <summary>
		/// 修改非表样中自动月份指标的相应列
		/// </summary>
		public int ModifyCharCellOfPeriodTable(Hashtable data,OleDbConnection con,OleDbTransaction ts)
		{
			//存储过程参数
			OleDbParameter[] parms = {
										 new OleDbParameter("@sPeriodID",OleDbType.VarChar,10),
										 new OleDbParameter("@sTaskCode",OleDbType.VarChar,50),
										 new OleDbParameter("@sSampleCode",OleDbType.VarChar,50),
										 new OleDbParameter("@nSampleLevel",OleDbType.SmallInt),
										 new OleDbParameter("@nRow",OleDbType.Integer),
										 new OleDbParameter("@nCol",OleDbType.Integer),
										 new OleDbParameter("@bIsAdd",OleDbType.SmallInt)
									 };
			
			//赋参数值
			parms[0].Value = Convert.ToString(data["sPeriodID"]);
			// Only the sample key and one cell position are sent. They identify which column of
			// the period table the procedure changes.
			parms[1].Value = Convert.ToString(data["sTaskCode"]);
			parms[2].Value = Convert.ToString(data["sSampleCode"]);
			parms[3].Value = Convert.ToInt32(data["nSampleLevel"]);
			parms[4].Value = Convert.ToInt32(data["nRow"]);
			parms[5].Value = Convert.ToInt32(data["nCol"]);
			// The flag is read from the key "nIsAdd" and sent as @bIsAdd. Convert.ToInt16 throws
			// OverflowException for values outside -32768..32767.
			parms[6].Value = Convert.ToInt16(data["nIsAdd"]);
			//返回结果
			int nRes = 0;

			try
			{
				nRes = dbAccess.ExecuteNonQuery(true,OrganizeUnitType.系统级,con,ts,CommandType.StoredProcedure,"spModifyCharCellOfPeriodTable",parms);
			}
			catch(Exception ex)
			{
				throw ex;
			}
			// Returns the affected-row count from the procedure, 0 if it reports none.
			return nRes;
		}

		#endregion

		#region 删除样表
		/// <summary>
		/// 删除样表中数据表数据
		/// </summary>
		public int DeletePeriodTable(Hashtable data)
		{
			//存储过程参数
			OleDbParameter[] parms = {
										 new OleDbParameter("@sPeriodID",OleDbType.VarChar,10),
										 new OleDbParameter("@sTaskCode",OleDbType.VarChar,50),
										 new OleDbParameter("@sSampleCode",OleDbType.VarChar,50),
										 new OleDbParameter("@nSampleLevel",OleDbType.SmallInt)
									 };
			
			//赋参数值
			parms[0].Value = Convert.ToString(data["sPeriodID"]);
			parms[1].Value = Convert.ToString(data["sTaskCode"]);
			parms[2].Value = Convert.ToString(data["sSampleCode"]);
			parms[3].Value = Convert.ToInt32(data["nSampleLevel"]);

			int nRes = 0;

			try
			{
				// No connection or transaction is passed, so this delete is not part of any
				// caller's transaction.
				nRes = dbAccess.ExecuteNonQuery(true,OrganizeUnitType.系统级,CommandType.StoredProcedure,"spDeletePeriodTable",parms);
			}
			catch(Exception ex)
			{
				throw ex;
			}
			return nRes;
		}

		public void DeleteCurrentLevelPeriodTable(OleDbConnection oleCon,OleDbTransaction oleTs,Hashtable data)
		{
			// SQLBuilder is shared by the class, so it is emptied before a new statement is built.
			// Leftover text would otherwise be prefixed to this DELETE.
			SQLBuilder.Remove(0,SQLBuilder.Length);
			string strPeriodID	 = Convert.ToString(data["sPeriodID"]);
			string strTaskCode = Convert.ToString(data["sTaskCode"]);
			int nLevel = Convert.ToInt32(data["nSampleLevel"]);
			int nSampleType = Convert.ToInt32(data["nSampleType"]);

			// Only period and task go in as ? placeholders, matched by position to parms[0] and
			// parms[1]. Level and sample type are ints appended as literals. Example: level 2,
			// type 1 gives "... and nSampleLevel=2 and bIsBaseSample=1 and bIsSuper=0".
			SQLBuilder.Append("Delete From PeriodTable Where sPeriodID=?");
			SQLBuilder.Append(" and sTaskCode=?");
			SQLBuilder.Append(" and nSampleLevel=");
			SQLBuilder.Append(nLevel);
			SQLBuilder.Append(" and bIsBaseSample=");
			SQLBuilder.Append(nSampleType);
			// Rows with bIsSuper set are left untouched. The sample code is not filtered, so every
			// matching sample at that level is removed.
			SQLBuilder.Append(" and bIsSuper=0");

			OleDbParameter[] parms = {
										 new OleDbParameter("@sPeriodID",OleDbType.VarChar,10),
										 new OleDbParameter("@sTaskCode",OleDbType.VarChar,50)
									 };
			parms[0].Value = strPeriodID;
			parms[1].Value = strTaskCode;

			try
			{
				dbAccess.ExecuteNonQuery(true,OrganizeUnitType.系统级,oleCon,oleTs,CommandType.Text,SQLBuilder.ToString(),parms);
			}
			catch(Exception ex)
			{
				throw ex;
			}
		}

		/// <summary>
		/// Removes one sample's rows from PeriodTable, then Formulas, then TargetTable, all on the
		/// caller's transaction. The returned count comes only from the TargetTable delete.
		/// </summary>
		public int DeletePeriodTable(OleDbConnection oleCon,OleDbTransaction oleTs,Hashtable data)
		{
			SQLBuilder.Remove(0,SQLBuilder.Length);
			string strPeriodID	 = Convert.ToString(data["sPeriodID"]);
			string strTaskCode = Convert.ToString(data["sTaskCode"]);
			string strSampleCode = Convert.ToString(data["sSampleCode"]);
			int nLevel = Convert.ToInt32(data["nSampleLevel"]);

			SQLBuilder.Append("Delete From PeriodTable Where sPeriodID=?");
			SQLBuilder.Append(" and sTaskCode=?");
			SQLBuilder.Append(" and sSampleCode=?");
			SQLBuilder.Append(" and nSampleLevel=");
			SQLBuilder.Append(nLevel);

			try
			{
				// A new parameter array is built for each command rather than reused. An
				// OleDbParameter can belong to only one command's parameter collection at a time.
				dbAccess.ExecuteNonQuery(true,OrganizeUnitType.系统级,oleCon,oleTs,CommandType.Text,SQLBuilder.ToString(),CreateSampleKeyParms(strPeriodID,strTaskCode,strSampleCode));
			}
			catch(Exception ex)
			{
				throw ex;
			}

			//删除公式表中公式记录
			SQLBuilder.Remove(0,SQLBuilder.Length);
			// Same key and level filter as the PeriodTable delete, so the sample's formulas are
			// removed with it.
			SQLBuilder.Append("Delete From Formulas Where sPeriodID=?");
			SQLBuilder.Append(" and sTaskCode=?");
			SQLBuilder.Append(" and sSampleCode=?");
			SQLBuilder.Append(" and nSampleLevel=");
			SQLBuilder.Append(nLevel);
			try
			{
				dbAccess.ExecuteNonQuery(true,OrganizeUnitType.系统级,oleCon,oleTs,CommandType.Text,SQLBuilder.ToString(),CreateSampleKeyParms(strPeriodID,strTaskCode,strSampleCode));
			}
			catch(Exception ex)
			{
				throw ex;
			}

			//删除指标表中记录
			SQLBuilder.Remove(0,SQLBuilder.Length);
			SQLBuilder.Append("Delete From TargetTable Where sPeriodID=?");
			SQLBuilder.Append(" and sTaskCode=?");
			SQLBuilder.Append(" and sSampleCode=?");
			SQLBuilder.Append(" and nSampleLevel=");
			SQLBuilder.Append(nLevel);
			try
			{
				// Only this last count is returned. The counts from the earlier two deletes are
				// discarded.
				return dbAccess.ExecuteNonQuery(true,OrganizeUnitType.系统级,oleCon,oleTs,CommandType.Text,SQLBuilder.ToString(),CreateSampleKeyParms(strPeriodID,strTaskCode,strSampleCode));
			}
			catch(Exception ex)
			{
				throw ex;
			}
		}

		/// <summary>
		/// 生成期间、任务、样表代码查询参数
		/// </summary>
		private OleDbParameter[] CreateSampleKeyParms(string strPeriodID,string strTaskCode,string strSampleCode)
		{
			// The order period, task, sample code matches the three ? placeholders in the DELETE
			// statements that use this array.
			OleDbParameter[] parms = {
										 new OleDbParameter("@sPeriodID",OleDbType.VarChar,10),
										 new OleDbParameter("@sTaskCode",OleDbType.VarChar,50),
										 new OleDbParameter("@sSampleCode",OleDbType.VarChar,50)
									 };
			parms[0].Value = strPeriodID;
			parms[1].Value = strTaskCode;
			parms[2].Value = strSampleCode;
			return parms;
		}
		#endregion

		#region 更新非表样
		/// <summary>
		/// 更新样表模板样式及数据
		/// </summary>
		/// <param name="sSrcPeriodID">源期间</param>
		/// <param name="sDstPeriodID">目标期间</param>
		/// <param name="sTaskCode">任务代码</param>
		/// <param name="nSampleLevel">样表级别</param>
		public int UpdatePeriodTable(string sSrcPeriodID,string sDstPeriodID,string sTaskCode,int nSampleLevel, int nSampleType)
		{
			// Runs the same procedure as the last step of UpdatePeriodTableStyleAndData, but with
			// no prompt, no data migration and no caller transaction.
			OleDbParameter[] parm = {
										new OleDbParameter("@sSrcPeriodID",OleDbType.VarChar,10),
										new OleDbParameter("@sDstPeriodID",OleDbType.VarChar,10),
										new OleDbParameter("@sTaskCode",OleDbType.VarChar,50),
										new OleDbParameter("@nSampleLevel",OleDbType.SmallInt),
										new OleDbParameter("@nSampleType",OleDbType.SmallInt)
									};

			parm[0].Value = sSrcPeriodID;
			parm[1].Value = sDstPeriodID;
			parm[2].Value = sTaskCode;
			parm[3].Value = nSampleLevel;
			parm[4].Value = nSampleType;

			try
			{
				// Returns the procedure's affected-row count directly. The catch only rethrows.
				return dbAccess.ExecuteNonQuery(true,OrganizeUnitType.系统级,CommandType.StoredProcedure,"spUpdatePeriodTable",parm);
			}
			catch(Exception ex)
			{
				throw ex;
			}			
		}

		/// <summary>
		/// 更新样表模板样式及数据
		/// </summary>
		/// <param name="sSrcPeriodID">源期间</param>
		/// <param name="sDstPeriodID">目标期间</param>
		/// <param name="sTaskCode">任务代码</param>
		/// <param name="nSampleLevel">样表级别</param>
		public bool UpdatePeriodTableStyleAndData(string sSrcPeriodID,string sDstPeriodID,string sTaskCode,int nSampleLevel, int nSampleType)
		{
			#region 刷新前询问
			// Button2 (Cancel) is the default button, so pressing Enter does not start the
			// refresh.
			DialogResult dr = MessageBox.Show(string.Format("刷新数据前请您确认{0}样表模板的数据单元格都定义了指标，否则将会造成数据丢失！\n您确认要刷新此样表及数据吗？",sDstPeriodID)
				,"警告",MessageBoxButtons.OKCancel,MessageBoxIcon.Warning,MessageBoxDefaultButton.Button2);
			if(dr == DialogResult.Cancel)
			{
				// Nothing has been opened yet, so returning here needs no cleanup.
				return false;
			}
			#endregion

			#region 判断数据库表是否存在，如果存在进行数据导入，如不存在直接更新样式

			Application.DoEvents();
			// The first progress window is advanced during analysis. It is closed either at the
			// confirmation step, before the data update, or at the end when no data update
			// happens.
			WaitPorcess wp = new WaitPorcess(5);
			wp.setAllLabel("正在分析样表格式及数据,请稍候......");
			wp.Show();
			wp.wPBarIncStep();

			// The first four characters of the destination period are taken as the year and passed
			// to GetNeedRefreshDataTable. Substring throws ArgumentOutOfRangeException if the
			// period is shorter than four characters.
			string strYear = sDstPeriodID.Substring(0,4);
			#endregion

			#region 判断数据表是否已经存在，如 8102E，8102EH。
			string strCheckTableSQL = @"select sSampleCode from PeriodTable where sPeriodID=? and 
										sTaskCode=? and nSampleLevel={0} and bIsBaseSample={1}";
			// Level and sample type are formatted in as numbers; period and task stay as ?
			// parameters. Example: level 1, type 0 gives "nSampleLevel=1 and bIsBaseSample=0".
			strCheckTableSQL = string.Format(strCheckTableSQL,nSampleLevel,nSampleType);

			OleDbParameter[] parmsCheck = {
											  new OleDbParameter("@sPeriodID",OleDbType.VarChar,10),
											  new OleDbParameter("@sTaskCode",OleDbType.VarChar,50)
										  };
			parmsCheck[0].Value = sDstPeriodID;
			parmsCheck[1].Value = sTaskCode;

			// This separate DBAccess instance is passed to the conversion check, to each data
			// update and to the final procedure call.
			DBAccess thisDBAccess = new DBAccess();
			// QueryTable opens its own connection, so this check runs before and outside the
			// transaction started below.
			DataTable dtCheckSampleCode = QueryTable(strCheckTableSQL,parmsCheck);
			wp.wPBarIncStep();
			#endregion
			
			OleDbConnection oleCon = new OleDbConnection(ApplicationConfiguration.ConnectString);
			oleCon.Open();
			// Data migration and the style update share this one transaction, so they take effect
			// together or not at all.
			OleDbTransaction oleTs = oleCon.BeginTransaction();
			// Set once the first progress window has been replaced by the data-update window. That
			// window is closed inside the loop branch, so the final close is skipped.
			bool bWaitReplaced = false;
			try
			{

			// When the destination period has no matching sample rows, data migration is skipped
			// and only the style procedure runs.
			if(dtCheckSampleCode.Rows.Count > 0)
			{
				//更新数据的操作

				Cursor.Current = Cursors.WaitCursor;

				#region 获取需要刷新的样表集合，刷新的样表非原始数据的为
				ArrayList itemsRefresh = GetNeedRefreshSampleCodes(sTaskCode,dtCheckSampleCode,nSampleLevel,sSrcPeriodID,sDstPeriodID);
				wp.wPBarIncStep();
				#endregion

				if(itemsRefresh.Count > 0)
				{
					string strSampleCode;
					
					#region 获取集团末级所有数据的汇总样表代码
					string[] strArraySampleCode = (string[])itemsRefresh.ToArray(typeof(string));
					ArrayList arrayLstByGroup = GetNeedRefreshDataTable(sTaskCode,strArraySampleCode,nSampleLevel,strYear,sDstPeriodID);
					wp.wPBarIncStep();
					#endregion

					// When data tables are found, the refresh list is rebuilt from their names.
					// Duplicates are skipped, so several tables that map to one sample code are
					// checked once.
					if(arrayLstByGroup.Count>0)
					{
						//根据所有数据数据表的样表代码重新获取需要刷新的样表代码集合
						itemsRefresh.Clear();
						foreach(string strTableName in arrayLstByGroup)
						{
							strSampleCode = GetSampleCode(strTableName);
							if(!itemsRefresh.Contains(strSampleCode))
							{
								itemsRefresh.Add(strSampleCode);
							}
						}
						strArraySampleCode =(string[])itemsRefresh.ToArray(typeof(string));

						#region 检查是否需要刷新该期间所有机构样表，如果要刷新用户做出提示
						foreach(string strCode in strArraySampleCode)
						{
							// The loop stops at the first sample code that fails the check. "No"
							// rolls back and returns false. "Yes" breaks, so the remaining codes
							// are not checked.
							if(!IsCanConvertData(thisDBAccess,sSrcPeriodID,sDstPeriodID,sTaskCode,nSampleLevel,strCode))
							{
								DialogResult drConvert = MessageBox.Show(string.Format("{0}期间{1}样表指标不能完全对应当前样表指标，刷新将造成数据丢失！\n您是否要继续？"
									,sDstPeriodID,strCode),"警告",MessageBoxButtons.YesNo,MessageBoxIcon.Warning,MessageBoxDefaultButton.Button2);
								if(drConvert == DialogResult.No)
								{
									// This return bypasses both the commit and the catch, so the
									// transaction, connection, progress window and cursor are all
									// released here.
									oleTs.Rollback();
									oleCon.Close();
									wp.wPBarClose();
									Cursor.Current = Cursors.Default;
									return false;
								}
								else
								{
									break;
								}
							}
						}
						#endregion				

						wp.wPBarClose();
						#region 获取该任务指标表及样表数据各需要处理机构、指标信息
						// TargetTable rows for the task and level are not filtered by period. They
						// are loaded once and shared by every UpdatePeriodTableData call.
						string strTarget = string.Format("SELECT * FROM TargetTable WHERE sTaskCode=? AND nSampleLevel={0}",nSampleLevel);
						OleDbParameter parmTarget = new OleDbParameter("@sTaskCode",OleDbType.VarChar,50);
						parmTarget.Value = sTaskCode;
						DataTable dtTargetTable = QueryTable(strTarget,parmTarget);

						// Reads the Target rows flagged bIsTarget=1 whose class matches the task's
						// class. TOP 1 picks a single class if several Task rows share the code.
						// The embedded line break and tabs are only whitespace inside the SQL.
						string strTarInfo = 
							"SELECT * FROM Target WHERE bIsTarget=1 AND sTargetClsCode=\r\n\t\t\t\t\t\t\t\t\t\t(SELECT TOP 1 sTargetClsCode FROM Task WHERE sTaskCode=?)";
						OleDbParameter parmTarInfo = new OleDbParameter("@sTaskCode",OleDbType.VarChar,50);
						parmTarInfo.Value = sTaskCode;

						DataTable dtTarget = QueryTable(strTarInfo,parmTarInfo);
						#endregion

						string[] arrayLstDataSampleCodes = (string[])arrayLstByGroup.ToArray(typeof(string));

						//显示进度条
						wp = new WaitPorcess(arrayLstDataSampleCodes.Length * 5);
						bWaitReplaced = true;
						wp.setAllLabel("正在更新数据,请稍候......");
						wp.Show();

						foreach(string strDataName in arrayLstDataSampleCodes)
						{
							wp.wPBarIncStep();
							// Each data table is migrated on the open connection and transaction,
							// so a failure in any table rolls back the whole refresh.
							UpdatePeriodTableData(thisDBAccess,strDataName,dtTargetTable,sSrcPeriodID,sDstPeriodID,sTaskCode,nSampleLevel,dtTarget,oleCon,oleTs);	
						}
						wp.wPBarClose();
						
					}
				}
			}

			OleDbParameter[] parm = {
										new OleDbParameter("@sSrcPeriodID",OleDbType.VarChar,10),
										new OleDbParameter("@sDstPeriodID",OleDbType.VarChar,10),
										new OleDbParameter("@sTaskCode",OleDbType.VarChar,50),
										new OleDbParameter("@nSampleLevel",OleDbType.SmallInt),
										new OleDbParameter("@nSampleType",OleDbType.SmallInt)
									};
			
			parm[0].Value = sSrcPeriodID;
			parm[1].Value = sDstPeriodID;
			parm[2].Value = sTaskCode;
			parm[3].Value = nSampleLevel;
			parm[4].Value = nSampleType;

			// The style update runs after the data migration on the same transaction. It runs
			// whether or not any data was migrated.
			thisDBAccess.ExecuteNonQuery(true,OrganizeUnitType.系统级,oleCon,oleTs,CommandType.StoredProcedure,"spUpdatePeriodTable",parm);

			if(!bWaitReplaced)
			{
				// Closes the first progress window when it was never replaced, covering every path
				// where no data tables were found.
				wp.wPBarClose();
			}
			Cursor.Current = Cursors.Default;
			// The commit is reached only after every migration and the procedure have succeeded.
			oleTs.Commit();
			oleCon.Close();
			}
			catch(Exception)
			{
				// Any exception in the try block undoes all changes made in this transaction. The
				// bare throw keeps the original stack trace for the caller.
				oleTs.Rollback();
				oleCon.Close();
				throw;
			}

			// True is returned both after a full refresh and after a style-only update.
			return true;
		}

		/// <summary>
		/// 执行带参数的查询并返回结果表
		/// </summary>
		private DataTable QueryTable(string strSQL,params OleDbParameter[] parms)
		{
			// A new connection is used per query and disposed afterwards. Fill opens and closes
			// it, so results never see this class's open transaction.
			using(OleDbConnection con = new OleDbConnection(ApplicationConfiguration.ConnectString))
			using(OleDbCommand cmd = new OleDbCommand(strSQL,con))
			{
				// The parameters are added to this command's collection. Callers therefore pass
				// newly created parameter objects each time, and a single parameter can be passed
				// without an array.
				cmd.Parameters.AddRange(parms);
				DataTable dt = new DataTable();
				using(OleDbDataAdapter da = new OleDbDataAdapter(cmd))
				{
					da.Fill(dt);
				}
				return dt;
			}
		}
		#endregion
	}
}

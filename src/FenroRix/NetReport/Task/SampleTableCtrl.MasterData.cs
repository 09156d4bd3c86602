/*
 * Reads and writes sample-survey master data: trades, districts, unit classes, units, target
 * relations, formulas, target cells and period table layouts. Every method passes its work to the
 * shared dbAccess object with OrganizeUnitType.Root. The work is sent either as a named stored
 * procedure with a typed OleDbParameter array, or as SQL text built in the shared SQLBuilder
 * field, with most string values passed through EscapeSql. Methods that take an OleDbConnection
 * and OleDbTransaction hand both to dbAccess, so several calls can share one transaction that the
 * caller opens and ends; the others pass none. Hashtable overloads unpack their keys with Convert
 * and call the typed overloads, and caught exceptions are rethrown to the caller.
 */
using System;
using System.Text;
using System.Data;
using System.Data.OleDb;
using System.Collections;
using Common.DatabaseAccess;
using Common.Business;

namespace FenroRix.NetReport.Task
{
	/// <summary>
	/// 抽样调查表
	/// </summary>
	public partial class SampleTableCtrl
	{

		/// <summary>
		/// 重新生成数据表
		/// </summary>
		/// <param name="sTaskCode">任务代码</param>
		/// <param name="sSampleLevel">抽样级别</param>
		/// <param name="sSampleCode">抽样调查代码</param>
		/// <param name="nDataMaxCol">抽样调查最大列数</param>
		/// <param name="oleCon">Ole连接对象</param>
		/// <param name="oleTs">Ole事物对象</param>
		/// <returns></returns>
		public int ModifyDataTable(string sTaskCode , string sSampleLevel , string sSampleCode , int nDataMaxCol , OleDbConnection oleCon , OleDbTransaction oleTs)
		{
			// n starts at -1 but is returned only after ExecuteNonQuery assigns it, and any
			// failure is rethrown, so callers get the procedure's reported count or an exception.
			int n = -1; 
			try
			{
				// OleDb binds stored-procedure parameters by position, so this order and these
				// sizes (50, 10 and 255 characters, an integer, 10 characters) must line up with
				// CreateDataTable's own parameter list.
				OleDbParameter[] Para = new OleDbParameter[5];
				Para[0] = new OleDbParameter("@sTaskCode" , OleDbType.VarChar , 50);
				Para[1] = new OleDbParameter("@sSampleLevel" , OleDbType.VarChar , 10);
				Para[2] = new OleDbParameter("@sSampleCode" , OleDbType.VarChar , 255);
				Para[3] = new OleDbParameter("@nDataMaxCol" , OleDbType.Integer);
				Para[4] = new OleDbParameter("@sTargetYear" , OleDbType.VarChar,10);
				Para[0].Value = sTaskCode;
				Para[1].Value = sSampleLevel;
				Para[2].Value = sSampleCode;
				Para[3].Value = nDataMaxCol;
				// The target year is not an argument: it is read from
				// GlobalVariable.sCurrentTargetYear at call time, so that global must hold the
				// intended year before this method runs.
				Para[4].Value = Convert.ToString(GlobalVariable.sCurrentTargetYear);
				n = dbAccess.ExecuteNonQuery(true , OrganizeUnitType.Root , oleCon , oleTs , CommandType.StoredProcedure , "CreateDataTable" ,Para);
			}
			catch(Exception ex)
			{
				throw ex;
			}
			return n;
		}

		/// <summary>
		/// 通过公式ID删除公式
		/// </summary>
		/// <param name="nFormulaID">公式id</param>
		/// <returns></returns>
		public int DeleteFormulas(int nFormulaID)
		{
			// The ID is an int, so the text can hold only digits and a sign; for nFormulaID 42 the
			// statement is "Delete From Formulas Where nFormulaID=42".
			StringBuilder sbDelSql = new StringBuilder();
			sbDelSql.Append("Delete From Formulas Where nFormulaID=");
			sbDelSql.Append(nFormulaID);	
			try
			{
				// No connection or transaction is passed here, so this delete does not join any
				// transaction the caller holds; the value returned is what ExecuteNonQuery
				// reports.
				return this.dbAccess.ExecuteNonQuery(true , OrganizeUnitType.Root , CommandType.Text ,sbDelSql.ToString());
			}
			catch(Exception e)
			{
				throw e;
			}
		}

		/// <summary>
		/// 修改行业概念
		/// </summary>
		/// <param name="sTradeCode"></param>
		/// <param name="nLevel"></param>
		/// <param name="sParentCode"></param>
		/// <param name="sTradeName"></param>
		/// <param name="sAssistant"></param>
		/// <param name="bIsSuper"></param>
		/// <param name="con"></param>
		/// <param name="ts"></param>
		/// <returns></returns>
		public int ModifyTrade(string sTradeCode,
			int nLevel,
			string sParentCode,
			string sTradeName,
			string sAssistant,
			int bIsSuper,
			OleDbConnection con,
			OleDbTransaction ts)
		{
			try
			{
				// There are six positional parameters for spModifyTrade; the trade and parent
				// codes are sized at 50 characters, and the name and assistant text at 100.
				OleDbParameter[] p =new OleDbParameter[6];
				p[0]=new OleDbParameter("@sTradeCode",OleDbType.VarChar,50);
				p[1]=new OleDbParameter("@nLevel",OleDbType.Integer);
				p[2]=new OleDbParameter("@sParentCode",OleDbType.VarChar,50);
				p[3]=new OleDbParameter("@sTradeName",OleDbType.VarChar,100);
				p[4]=new OleDbParameter("@sAssistant",OleDbType.VarChar,100);
				p[5]=new OleDbParameter("@bIsSuper",OleDbType.SmallInt);
				p[0].Value=sTradeCode;
				p[1].Value=nLevel;
				// Only the empty string becomes DBNull, which marks a trade with no parent; a null
				// reference is not equal to string.Empty and is assigned unchanged.
				if(sParentCode==string.Empty)
				{
					p[2].Value=DBNull.Value;
				}
				else
				{
					p[2].Value=sParentCode;
				}
				p[3].Value=sTradeName;
				p[4].Value=sAssistant;
				p[5].Value=bIsSuper;
				// The procedure's row count is discarded, and the method returns 0 whenever this
				// call does not throw.
				dbAccess.ExecuteNonQuery(true,OrganizeUnitType.Root,con,ts,
					CommandType.StoredProcedure,"spModifyTrade",p);
			}
			catch(Exception e)
			{
				throw e;				
			}
			return 0;
		}

		/// <summary>
		/// 修改辖区概念
		/// </summary>
		/// <param name="sDistrictCode"></param>
		/// <param name="nLevel"></param>
		/// <param name="sParentCode"></param>
		/// <param name="sDistrictName"></param>
		/// <param name="sAssistant"></param>
		/// <param name="bIsSuper"></param>
		/// <param name="con"></param>
		/// <param name="ts"></param>
		/// <returns></returns>
		public int ModifyDistrict(string sDistrictCode,
			int nLevel,
			string sParentCode,
			string sDistrictName,
			string sAssistant,
			int bIsSuper,
			OleDbConnection con,
			OleDbTransaction ts)
		{
			try
			{
				OleDbParameter[] p =new OleDbParameter[6];
				// District and parent codes are both declared at 6 characters, unlike the
				// 50-character codes used for trades.
				p[0]=new OleDbParameter("@sDistrictCode",OleDbType.VarChar,6);
				p[1]=new OleDbParameter("@nLevel",OleDbType.Integer);
				p[2]=new OleDbParameter("@sParentCode",OleDbType.VarChar,6);
				p[3]=new OleDbParameter("@sDistrictName",OleDbType.VarChar,100);
				p[4]=new OleDbParameter("@sAssistant",OleDbType.VarChar,100);
				p[5]=new OleDbParameter("@bIsSuper",OleDbType.SmallInt);
				p[0].Value=sDistrictCode;
				p[1].Value=nLevel;
				// An empty parent code becomes DBNull, the same rule that ModifyTrade applies; any
				// other value is passed as it is.
				if(sParentCode==string.Empty)
				{
					p[2].Value=DBNull.Value;
				}
				else
				{
					p[2].Value=sParentCode;
				}
				p[3].Value=sDistrictName;
				p[4].Value=sAssistant;
				p[5].Value=bIsSuper;
				// 0 is returned whenever spModifyDistrict completes, whatever the number of rows
				// affected.
				dbAccess.ExecuteNonQuery(true,OrganizeUnitType.Root,con,ts,CommandType.StoredProcedure,"spModifyDistrict",p);
			}
			catch(Exception e)
			{				
				throw e;
			}
			return 0;
		}

		/// <summary>
		/// 修改目标值关系
		/// </summary>
		/// <param name="nID"></param>
		/// <param name="strTargetClsCode"></param>
		/// <param name="strTargetYear"></param>
		/// <param name="strTargetCode"></param>
		/// <param name="strPreTargetCode"></param>
		/// <param name="strValue"></param>
		/// <param name="con"></param>
		/// <param name="ts"></param>
		/// <returns></returns>
		public int ModifyTargetRelation(int nID,
			string strTargetClsCode,
			string strTargetYear,
			string strTargetCode,
			string strPreTargetCode,
			string strValue,
			OleDbConnection con,
			OleDbTransaction ts)
		{
			try
			{
				// All six values go to spModifyTargetRelation as given, with no empty-to-DBNull
				// mapping; the year travels as text of up to 10 characters.
				OleDbParameter[] p =new OleDbParameter[6];
				p[0]=new OleDbParameter("@nID",OleDbType.Integer);
				p[1]=new OleDbParameter("@sTargetClsCode",OleDbType.VarChar,50);
				p[2]=new OleDbParameter("@sTargetYear",OleDbType.VarChar,10);
				p[3]=new OleDbParameter("@sTargetCode",OleDbType.VarChar,50);
				p[4]=new OleDbParameter("@sPreTargetCode",OleDbType.VarChar,50);
				p[5]=new OleDbParameter("@sValue",OleDbType.VarChar,50);
				p[0].Value=nID;
				p[1].Value=strTargetClsCode;
				p[2].Value=strTargetYear;
				p[3].Value=strTargetCode;
				p[4].Value=strPreTargetCode;
				p[5].Value=strValue;
				dbAccess.ExecuteNonQuery(true,OrganizeUnitType.Root,con,ts,CommandType.StoredProcedure,
					"spModifyTargetRelation",p);	
				
			}
			catch(Exception e)
			{				
				throw e;
			}
			// 0 is returned whenever the procedure does not throw.
			return 0;
		}

		/// <summary>
		/// 修改单位类别
		/// </summary>
		/// <param name="sUnitClsCode"></param>
		/// <param name="sUnitClsName"></param>
		/// <param name="sUnitCodeRule"></param>
		/// <param name="sRemark"></param>
		/// <param name="bIsSuper"></param>
		/// <param name="con"></param>
		/// <param name="ts"></param>
		/// <param name="strEnumBigClsCode"></param>
		/// <returns></returns>
		public int ModifyUnitCls(string sUnitClsCode , string sUnitClsName , string sUnitCodeRule ,
			string sRemark , int bIsSuper , OleDbConnection con , OleDbTransaction ts ,string strEnumBigClsCode)
		{
			try
			{
				// strEnumBigClsCode is the last method argument, after con and ts, but here it
				// fills array slot 5; the array order, not the argument order, is what the
				// procedure receives.
				OleDbParameter[] Para = new OleDbParameter[6];
				Para[0] = new OleDbParameter("@sUnitClsCode" , OleDbType.VarChar , 50);
				Para[1] = new OleDbParameter("@sUnitClsName" , OleDbType.VarChar , 255);
				Para[2] = new OleDbParameter("@sUnitCodeRule" , OleDbType.VarChar , 100);
				Para[3] = new OleDbParameter("@sRemark" ,  OleDbType.VarChar , 4000);
				Para[4] = new OleDbParameter("@bIsSuper" , OleDbType.SmallInt);
				Para[5]=new OleDbParameter("@sEnumBigClsCode",OleDbType.VarChar,50);
				Para[0].Value = sUnitClsCode;
				Para[1].Value =sUnitClsName;
				Para[2].Value =sUnitCodeRule;
				Para[3].Value =sRemark;
				Para[4].Value =bIsSuper;
				Para[5].Value=strEnumBigClsCode;
				// The affected-row count is dropped and 0 is returned.
				dbAccess.ExecuteNonQuery(true , OrganizeUnitType.Root , con , ts , CommandType.StoredProcedure , "spModifyUnitCls" , Para);
			}
			catch(Exception ex)
			{				
				throw ex;
			}
			return 0;
		}

		/// <summary>
		/// 修改统计单位和机构类别包含的单位
		/// </summary>
		/// <param name="nUnitID"></param>
		/// <param name="sUnitClsCode"></param>
		/// <param name="sUnitCode"></param>
		/// <param name="sParentCode"></param>
		/// <param name="nLevel"></param>
		/// <param name="bIsStop"></param>
		/// <param name="con"></param>
		/// <param name="ts"></param>
		/// <returns></returns>
		public int ModifyUnitClsAndUnit(int  nUnitID , string sUnitClsCode , string sUnitCode , string sParentCode , int nLevel , int bIsStop , OleDbConnection con , OleDbTransaction ts)
		{
			try
			{
				OleDbParameter[] Para = new OleDbParameter[6];
				Para[0] = new OleDbParameter("@nUnitID" , OleDbType.VarChar , 50);
				Para[1] = new OleDbParameter("@sUnitClsCode" , OleDbType.VarChar , 255);
				Para[2] = new OleDbParameter("@sUnitCode" , OleDbType.VarChar , 100);
				Para[3] = new OleDbParameter("@sParentCode" , OleDbType.VarChar , 4000);
				Para[4] = new OleDbParameter("@nLevel" , OleDbType.Integer );
				Para[5] = new OleDbParameter("@bIsSuper" , OleDbType.SmallInt);
				Para[0].Value = nUnitID;
				Para[1].Value = sUnitClsCode;
				Para[2].Value = sUnitCode;
				// An empty parent code maps to DBNull, as in ModifyTrade and ModifyDistrict.
				if(sParentCode == string.Empty)
				{
					Para[3].Value = DBNull.Value;
				}
				else
				{
					Para[3].Value = sParentCode;
				}
				Para[4].Value = nLevel;
				Para[5].Value = bIsStop;
				dbAccess.ExecuteNonQuery(true , OrganizeUnitType.Root , con , ts , CommandType.StoredProcedure , "spModifyUnitClsAndUnit"  , Para);
			}
			catch(Exception ex)
			{				
				throw ex;
			}
			// 0 is returned on completion; the procedure's row count is not surfaced.
			return 0;
		}

		/// <summary>
		/// 修改统计单位
		/// </summary>
		/// <param name="nUnitID"></param>
		/// <param name="sUnitName"></param>
		/// <param name="bIsCurUnit"></param>
		/// <param name="sTeleNumber"></param>
		/// <param name="sEmail"></param>
		/// <param name="sDistrictCode"></param>
		/// <param name="sTradeCode"></param>
		/// <param name="sAssistant"></param>
		/// <param name="bHaveData"></param>
		/// <param name="con"></param>
		/// <param name="ts"></param>
		/// <param name="strUnitNameForShort"></param>
		/// <returns></returns>
		public int ModifyUnit(int nUnitID , string sUnitName , int bIsCurUnit , 
			string sTeleNumber , string sEmail , string sDistrictCode ,
			string sTradeCode , string sAssistant , int bHaveData , OleDbConnection con , OleDbTransaction ts, string strUnitNameForShort)
		{
			try
			{
				// There are ten positional parameters for spModifyUnit; phone and e-mail are sized
				// at 30 characters, and the district code at 6, the same width ModifyDistrict
				// uses.
				OleDbParameter[] Para = new OleDbParameter[10];
				Para[0] = new OleDbParameter("@nUnitID" , OleDbType.Numeric, 10);
				Para[1] = new OleDbParameter("@sUnitName" , OleDbType.VarChar , 200);
				Para[2] = new OleDbParameter("@bIsCurUnit" , OleDbType.SmallInt);
				Para[3] = new OleDbParameter("@sTeleNumber" , OleDbType.VarChar , 30);
				Para[4] = new OleDbParameter("@sEmail" , OleDbType.VarChar , 30);
				Para[5] = new OleDbParameter("@sDistrictCode" , OleDbType.VarChar , 6);
				Para[6] = new OleDbParameter("@sTradeCode" , OleDbType.VarChar , 50);
				Para[7] = new OleDbParameter("@sAssistant" , OleDbType.VarChar , 200);
				Para[8] = new OleDbParameter("@bHaveData" , OleDbType.SmallInt);
				Para[9]=new OleDbParameter("@sUnitNameForShort",OleDbType.VarChar,200);
				Para[0].Value = nUnitID;
				Para[1].Value = sUnitName;
				Para[2].Value = bIsCurUnit;
				Para[3].Value = sTeleNumber;
				Para[4].Value = sEmail;
				Para[5].Value = sDistrictCode;
				Para[6].Value = sTradeCode;
				Para[7].Value = sAssistant;
				Para[8].Value = bHaveData;
				Para[9].Value=strUnitNameForShort;
				// District and trade codes are passed unchanged, so an empty string is sent as
				// empty text, not DBNull, unlike the parent codes in the methods above.
				dbAccess.ExecuteNonQuery(true, OrganizeUnitType.Root , con , ts , CommandType.StoredProcedure , "spModifyUnit"  , Para);
			}
			catch(Exception ex)
			{				
				throw ex;
			}
			return 0;
		}

		/// <summary>
		/// 抽样调查表复制到下级
		/// </summary>
		/// <param name="sPeriodID">源期次</param>
		/// <param name="strPeriodYear"></param>
		/// <param name="sTaskCode">任务代码</param>
		/// <param name="nHighLevel">上级</param>
		/// <param name="nLowLevel">下级</param>
		/// <param name="ts">OleDb事务</param>
		/// <param name="con">OleDb连接</param>
		/// <returns></returns>
		public int CopySampleTableToLowLevel(string sPeriodID , string strPeriodYear, string sTaskCode , int nHighLevel , int nLowLevel , OleDbTransaction ts ,OleDbConnection con)
		{
			try
			{
				// One parameter array serves both calls to spCopyHignLevelSampleTableInfo;
				// strPeriodYear fills the @sDstPeriodID slot, and @nSampleType selects which part
				// is copied.
				OleDbParameter[] Para=new OleDbParameter[6];
				Para[0]=new OleDbParameter("@sPeriodID" , OleDbType.VarChar , 10);
				Para[1]=new OleDbParameter("@sDstPeriodID" , OleDbType.VarChar , 10);
				Para[2]=new OleDbParameter("@sTaskCode" , OleDbType.VarChar , 50);
				Para[3]=new OleDbParameter("@nHighLevel" , OleDbType.SmallInt);
				Para[4]=new OleDbParameter("@nLowLevel" , OleDbType.SmallInt);
				Para[5]= new OleDbParameter("@nSampleType" , OleDbType.SmallInt);
				Para[0].Value = sPeriodID;
				Para[1].Value = strPeriodYear;
				Para[2].Value = sTaskCode;
				Para[3].Value = nHighLevel;
				Para[4].Value = nLowLevel;
				// The first pass, with @nSampleType 1, copies the main table.
				Para[5].Value = 1;
				//复制主表 
				dbAccess.ExecuteNonQuery(true , OrganizeUnitType.Root , con , ts , CommandType.StoredProcedure , "spCopyHignLevelSampleTableInfo" , Para);
				// The values are set again before the second call, but only @nSampleType changes,
				// from 1 to 0, so the second pass copies the sub-table; both passes get the
				// caller's con and ts.
				Para[0].Value = sPeriodID;
				Para[1].Value = strPeriodYear;
				Para[2].Value = sTaskCode;
				Para[3].Value = nHighLevel;
				Para[4].Value = nLowLevel;
				Para[5].Value = 0;
				//复制子表
				dbAccess.ExecuteNonQuery(true , OrganizeUnitType.Root , con , ts , CommandType.StoredProcedure , "spCopyHignLevelSampleTableInfo" , Para);		
			}
			catch(Exception e){throw e;}
			// 0 is returned after both passes finish; a failure in either pass is rethrown, so the
			// main-table pass may already have run when the sub-table pass fails.
			return 0;
		}

		/// <summary>
		/// 抽样调查表复制到下级
		/// </summary>
		/// <param name="sPeriodID">源期次</param>
		/// <param name="strPeriodYear"></param>
		/// <param name="sTaskCode">任务代码</param>
		/// <param name="nHighLevel">上级</param>
		/// <param name="nLowLevel">下级</param>
		/// <param name="nTableType">1</param>
		/// <returns></returns>
		public int CopySampleTableToLowLevel(string sPeriodID , string strPeriodYear, string sTaskCode , int nHighLevel , int nLowLevel , int nTableType)
		{
			try
			{
				// In this single-pass form the caller picks @nSampleType (1 for the main table, 0
				// for the sub-table, as in the overload above), and no connection or transaction
				// is passed.
				OleDbParameter[] Para=new OleDbParameter[6];
				Para[0]=new OleDbParameter("@sPeriodID" , OleDbType.VarChar , 10);
				Para[1]=new OleDbParameter("@sDstPeriodID" , OleDbType.VarChar , 10);
				Para[2]=new OleDbParameter("@sTaskCode" , OleDbType.VarChar , 50);
				Para[3]=new OleDbParameter("@nHighLevel" , OleDbType.SmallInt);
				Para[4]=new OleDbParameter("@nLowLevel" , OleDbType.SmallInt);
				Para[5]= new OleDbParameter("@nSampleType" , OleDbType.SmallInt);
				Para[0].Value = sPeriodID;
				Para[1].Value = strPeriodYear;
				Para[2].Value = sTaskCode;
				Para[3].Value = nHighLevel;
				Para[4].Value = nLowLevel;
				// For example, calling with nTableType 1 and then 0 repeats the two passes of the
				// transactional overload, but as two separate executions that share no
				// transaction.
				Para[5].Value = nTableType;
				dbAccess.ExecuteNonQuery(true , OrganizeUnitType.Root , CommandType.StoredProcedure , "spCopyHignLevelSampleTableInfo" , Para);		
			}
			catch(Exception e){throw e;}
			return 0;
		}

		/// <summary>
		/// 查询任务指标信息
		/// </summary>
		/// <param name="sTaskCode">任务代码</param>
		/// <param name="sPeriodID">期次标识</param>
		/// <param name="nSampleLevel">抽样级别</param>
		/// <returns></returns>
		public DataSet QuerySampleTable(string sTaskCode , string sPeriodID , int nSampleLevel)
		{
			try
			{
				// The array order is task code, sample level, then period ID, which differs from
				// the method's argument order; the procedure reads them by position in this array
				// order.
				OleDbParameter[] Para=new OleDbParameter[3];
				Para[0]=new OleDbParameter("@sTaskCode" , OleDbType.VarChar , 50);
				Para[1]=new OleDbParameter("@nSampleLevel" , OleDbType.SmallInt);
				Para[2]=new OleDbParameter("@sPeriodID" , OleDbType.VarChar , 10);
				Para[0].Value=sTaskCode;
				Para[1].Value=nSampleLevel;
				Para[2].Value=sPeriodID;
				// The procedure's result sets come back as a DataSet.
				return dbAccess.ExecuteDataset(true , OrganizeUnitType.Root , CommandType.StoredProcedure , "spQuerySampleTable" , Para);
			}
			catch(Exception e)
			{
				throw e;
			}		
		}

		/// <summary>
		/// 查询任务类别信息
		/// </summary>
		/// <returns></returns>
		public DataSet QueryTaskInfo()
		{
			try
			{
				// The name spQueryTaskInfo is sent as command text with no parameters, and
				// whatever it returns comes back as a DataSet.
				return dbAccess.ExecuteDataset(true , OrganizeUnitType.Root , CommandType.Text , "spQueryTaskInfo");
			}
			catch(Exception e)
			{
				throw e;
			}
		}

		/// <summary>
		/// 查询枚举类别
		/// </summary>
		/// <returns></returns>
		public DataSet QueryEnumBigClsInfo()
		{
			try
			{
				// There are no parameters; the whole result of spQueryEnumBigClsInfo is returned
				// as a DataSet.
				return dbAccess.ExecuteDataset(true , OrganizeUnitType.Root , CommandType.StoredProcedure , "spQueryEnumBigClsInfo");
			}
			catch(Exception e)
			{
				throw e;
			}
		}

		/// <summary>
		/// 查询目标值类别
		/// </summary>
		/// <returns></returns>
		public DataSet QueryTargetClsInfo()
		{
			try
			{
				// This follows the same pattern as QueryEnumBigClsInfo but calls
				// spQueryTargetClsInfo.
				return dbAccess.ExecuteDataset(true , OrganizeUnitType.Root , CommandType.StoredProcedure , "spQueryTargetClsInfo");
			}
			catch(Exception e)
			{
				throw e;
			}
		}


		/// <summary>
		/// Runs DeleteTaskTableInfo as a text command with positional arguments built in
		/// SQLBuilder, passing the caller's connection and transaction, and returns the result sets
		/// it produces as a DataSet.
		/// </summary>
		public DataSet DeleteTaskTableInfo(string strTaskCode , string strPeriodID , int nSampleLevel , OleDbConnection con , OleDbTransaction ts)
		{
			// SQLBuilder is shared by every text-building method in this class, so it is emptied
			// first; otherwise text left from an earlier call would come before this statement.
			SQLBuilder.Remove(0 , SQLBuilder.Length);
			// For example, task "T01", period "P1" and level 2 give DeleteTaskTableInfo
			// 'T01','P1',2, with the two codes quoted and the level left bare.
			SQLBuilder.Append("DeleteTaskTableInfo '");
			SQLBuilder.Append(EscapeSql(strTaskCode));
			SQLBuilder.Append("','");
			SQLBuilder.Append(EscapeSql(strPeriodID));
			SQLBuilder.Append("',");
			SQLBuilder.Append(nSampleLevel);
			try
			{
				return dbAccess.ExecuteDataset(true , OrganizeUnitType.Root , con , ts , CommandType.Text , SQLBuilder.ToString());
			}
			catch(Exception ex)
			{
				throw ex;
			}
		}

		/// <summary>
		/// 查询统计单位是否存在
		/// </summary>
		/// <param name="strUnitClsCode"></param>
		/// <param name="strUnitCode"></param>
		/// <param name="con"></param>
		/// <param name="ts"></param>
		/// <returns></returns>
		public object QueryExistedUnit(string strUnitClsCode , string strUnitCode , OleDbConnection con , OleDbTransaction ts)
		{
			// After the shared builder is cleared, a unit is matched on both its class code and
			// its unit code.
			SQLBuilder.Remove(0 , SQLBuilder.Length);
			SQLBuilder.Append("select nUnitID from UnitClsAndUnit where sUnitClsCode='");
			SQLBuilder.Append(EscapeSql(strUnitClsCode));
			SQLBuilder.Append("' and sUnitCode='");
			SQLBuilder.Append(EscapeSql(strUnitCode));
			SQLBuilder.Append("'");
			// ExecuteScalar hands back the first column of the first row, which is nUnitID, as an
			// object; callers test that value to learn whether the unit exists.
			try{return dbAccess.ExecuteScalar(true , OrganizeUnitType.Root , con , ts , CommandType.Text , SQLBuilder.ToString());}
			catch(Exception ex){throw ex;}
		}

		/// <summary>
		/// 更新目标值等级
		/// </summary>
		/// <param name="data"></param>
		/// <returns></returns>
		public int UpdateTargetGrade(Hashtable data)
		{
			int result;
			OleDbParameter[] Para=new OleDbParameter[4];
			Para[0]=new OleDbParameter("@sTaskCode" , OleDbType.VarChar , 50);;
			Para[1]=new OleDbParameter("@nSampleLevel",OleDbType.SmallInt);
			Para[2]=new OleDbParameter("@sSrcPeriodID",OleDbType.VarChar,10);
			Para[3]=new OleDbParameter("@sDstPeriodID" , OleDbType.VarChar , 10);
			// A missing Hashtable key gives null, which Convert.ToString turns into an empty
			// string and Convert.ToInt16 into 0; an nSampleLevel outside -32768 to 32767 throws
			// OverflowException before the database is reached.
			Para[0].Value=Convert.ToString(data["sTaskCode"]);
			Para[1].Value=Convert.ToInt16(data["nSampleLevel"]);
			Para[2].Value=Convert.ToString(data["sSrcPeriodID"]);
			Para[3].Value=Convert.ToString(data["sDstPeriodID"]);
			try
			{
				// Unlike the Modify methods, this returns the count that ExecuteNonQuery reports;
				// no connection or transaction is passed.
				result=dbAccess.ExecuteNonQuery(true , OrganizeUnitType.Root , CommandType.StoredProcedure ,  "spUpdateTargetGrade" , Para);
			}
			catch(Exception ex)
			{
				throw ex;
			}
			return result;
		}

		/// <summary>
		/// 更新公式表fromula的FormulaSQL字段
		/// </summary>
		/// <param name="con">与数据库的Connection连接符</param>
		/// <param name="ts">数据库的事务</param>
		/// <param name="nFormulaID">Formulas表中的公式ID号</param>
		/// <param name="sFormulaSQL">Formulas表中的公式SQL</param>
		/// <returns>> 0 成功 ; == 0 失败</returns>
		public int UpdateFormulassFormulaSQL(OleDbConnection con,OleDbTransaction ts,int nFormulaID,string sFormulaSQL)
		{
			// The shared builder is emptied so that only this update statement is sent.
			SQLBuilder.Remove(0,SQLBuilder.Length);
			// The formula text goes between single quotes after EscapeSql, and the ID is appended
			// bare, so nFormulaID 7 ends the statement with "where nFormulaID=7".
			SQLBuilder.Append("update Formulas set sFormulaSQL='").Append(EscapeSql(sFormulaSQL)).Append("' where nFormulaID=").Append(nFormulaID);
			try
			{
				// An empty parameter array is passed because every value is already in the text;
				// the returned row count counts as success when it is above 0, per the summary.
				return dbAccess.ExecuteNonQuery(true, OrganizeUnitType.Root , con , ts , CommandType.Text , SQLBuilder.ToString() , new OleDbParameter[] {});
			}
			catch(Exception e)
			{
				throw e;
			}
		}

		/// <summary>
		/// 更新公式表fromula的FormulaSQL字段
		/// </summary>
		/// <param name="con">与数据库的Connection连接符</param>
		/// <param name="ts">数据库的事务</param>
		/// <param name="data">内容：nFormulaID，sFormulaSQL</param>
		/// <returns>> 0 成功 ; == 0 失败</returns>
		public int UpdateFormulassFormulaSQL(OleDbConnection con ,OleDbTransaction ts , Hashtable data)
		{
			int nFormulaID;
			string sFormulaSQL;
			int nReturn;
			// Missing keys give 0 and an empty string, so a Hashtable without nFormulaID updates
			// the rows whose ID is 0; a non-numeric string value throws FormatException before any
			// SQL is built.
			nFormulaID=Convert.ToInt32(data["nFormulaID"]);
			sFormulaSQL=Convert.ToString(data["sFormulaSQL"]);
			try
			{
				// The call goes to the typed overload, which builds the SQL text in the shared
				// builder.
				nReturn=UpdateFormulassFormulaSQL(con, ts, nFormulaID, sFormulaSQL);
			}
			catch(Exception e)
			{
				throw e;
			}
			return nReturn;
		}

		/// <summary>
		/// 向表PeriodTableModen中插入记录
		/// </summary>
		/// <param name="con">与数据库的Connection连接符</param>
		/// <param name="ts">数据库的事务</param>
		/// <param name="sPeriodID">期次ID号</param>
		/// <param name="sTaskCode">任务代码</param>
		/// <param name="sSampleCode">调查代码</param>
		/// <param name="nSampleLevel">抽样级别</param>
		/// <param name="nRow">行</param>
		/// <param name="nCol">列</param>
		/// <param name="nContentType">单元格类型,目前还只支持固定单元格，不含枚举单元格</param>
		/// <param name="sContent">单元格内容</param>
		/// <returns></returns>
		public int InsertPeriodTableModenContentTypesContent(OleDbConnection con,OleDbTransaction ts,
			string sPeriodID,string sTaskCode,string sSampleCode,int nSampleLevel,int nRow,int nCol,
			int nContentType,string sContent)
		{
			// The shared builder is reset before the insert text is assembled.
			SQLBuilder.Remove(0,SQLBuilder.Length);
			SQLBuilder.Append("insert into PeriodTableMode ");
			SQLBuilder.Append("(sPeriodID,sTaskCode,sSampleCode,nSampleLevel,nRow,nCol,nContentType,sContent)");
			// Text columns are escaped and quoted, and numeric ones appended bare; level 2, row 3,
			// column 4 and type 1 give values ('<period>','<task>','<sample>',2,3,4,1,'<content>')
			// in the column order listed above.
			SQLBuilder.Append(" values ('").Append(EscapeSql(sPeriodID)).Append("','").Append(EscapeSql(sTaskCode)).Append("','").Append(EscapeSql(sSampleCode))
				.Append("',").Append(nSampleLevel).Append(",").Append(nRow).Append(",").Append(nCol)
				.Append(",").Append(nContentType).Append(",'").Append(EscapeSql(sContent)).Append("')");
			try
			{
				// The inserted row count from ExecuteNonQuery is returned, using the caller's
				// connection and transaction.
				return dbAccess.ExecuteNonQuery(true, OrganizeUnitType.Root , con , ts , CommandType.Text ,SQLBuilder.ToString(), new OleDbParameter[]{});
			}
			catch(Exception e)
			{
				throw e;
			}
		}

		/// <summary>
		/// 向表PeriodTableModen中插入记录
		/// </summary>
		/// <param name="con">与数据库的Connection连接符</param>
		/// <param name="ts">数据库的事务</param>
		/// <param name="data">内容：sPeriodID，sTaskCode，sSampleCode，nSampleLevel，nRow，nCol，
		/// nContentType，sContent</param>
		/// <returns></returns>
		public int InsertPeriodTableModenContentTypesContent(OleDbConnection con,OleDbTransaction ts
			,Hashtable data)
		{
			int nReturn;
			string sPeriodID;
			string sTaskCode;
			string sSampleCode;
			int nSampleLevel;
			int nRow;
			int nCol;
			int nContentType;
			string sContent;
			// Missing keys become an empty string for text columns and 0 for numeric ones, so an
			// incomplete Hashtable still inserts a row; a value that cannot be read as an int
			// throws first.
			sPeriodID=Convert.ToString(data["sPeriodID"]);
			sTaskCode=Convert.ToString(data["sTaskCode"]);
			sSampleCode=Convert.ToString(data["sSampleCode"]);
			nSampleLevel=Convert.ToInt32(data["nSampleLevel"]);
			nRow=Convert.ToInt32(data["nRow"]);
			nCol=Convert.ToInt32(data["nCol"]);
			nContentType=Convert.ToInt32(data["nContentType"]);
			sContent=Convert.ToString(data["sContent"]);
			try
			{
				// The call goes to the typed overload, which builds and runs the insert.
				nReturn=InsertPeriodTableModenContentTypesContent(con
					,ts,sPeriodID,sTaskCode,sSampleCode,nSampleLevel,nRow,nCol,nContentType,sContent);
			}
			catch(Exception e)
			{
				throw e;
			}
			return nReturn;
		}


		/// <summary>
		/// 删除所有被删除的公式
		/// </summary>
		/// <param name="con">与数据库的Connection连接符</param>
		/// <param name="ts">数据库的事务</param>
		/// <param name="strFormulaIDs">公式ID的字符串集，如（1，2，3，4）这类字符串</param>
		/// <returns></returns>
		public int DeleteAllDeletedFormula(OleDbConnection con,OleDbTransaction ts,string strFormulaIDs)
		{
			int nReturn=0;
			// Characters are filtered, not escaped: only digits, commas, spaces and minus signs
			// are kept, and the result goes into the IN clause as it stands.
			StringBuilder sbIDs = new StringBuilder();
			if(strFormulaIDs != null)
			{
				// A null list is not iterated and leaves sbIDs empty, so nothing is deleted.
				foreach(char c in strFormulaIDs)
				{
					// For example, "(1,2,3)" keeps "1,2,3"; the parentheses are dropped because
					// the statement adds its own.
					if((c >= '0' && c <= '9') || c == ',' || c == ' ' || c == '-')
					{
						sbIDs.Append(c);
					}
				}
			}
			// Trimming spaces and commas removes leading and trailing separators, so " ,5,6, "
			// becomes "5,6".
			string sIDs = sbIDs.ToString().Trim(' ', ',');
			if(sIDs.Length == 0)
			{
				// Input with no usable characters returns 0 without touching the database.
				return nReturn;
			}
			SQLBuilder.Remove(0,SQLBuilder.Length);
			SQLBuilder.Append("delete Formulas from Formulas where nFormulaID in (").Append(sIDs).Append(")");
			try
			{
				// The number of formula rows deleted is returned, within the caller's transaction.
				nReturn=dbAccess.ExecuteNonQuery(true , OrganizeUnitType.Root , con , ts , CommandType.Text ,SQLBuilder.ToString(), new OleDbParameter[]{});
			}
			catch(Exception e)
			{
				throw e;
			}
			return nReturn;
		}


		/// <summary>
		/// 删除特定的目标值
		/// </summary>
		/// <param name="con">与数据库的Connection连接符</param>
		/// <param name="ts">数据库的事务</param>
		/// <param name="sPeriodID">期次id</param>
		/// <param name="sTaskCode">任务代码</param>
		/// <param name="sSampleCode">调查表代码</param>
		/// <param name="nSampleLevel">抽样级别</param>
		/// <param name="nRow">行代码</param>
		/// <param name="nCol">列代码</param>
		/// <returns>> 0 删除成功 ; == 0 删除失败</returns>
		public int DeleteAllDeletedTarget(OleDbConnection con,OleDbTransaction ts,
			string sPeriodID,string sTaskCode,string sSampleCode,int nSampleLevel,int nRow , int nCol)
		{
			// Only the target cell that matches all six keys is deleted; text keys are escaped and
			// quoted, and numeric keys appended bare.
			int nReturn=0;
			SQLBuilder.Remove(0,SQLBuilder.Length);
			// For example, level 2, row 3 and column 4 end the condition with "nSampleLevel=2 and
			// nRow=3 and nCol=4"; a row that differs in any key is kept.
			SQLBuilder.Append("delete TargetTable from TargetTable where ")
				.Append("sPeriodID='").Append(EscapeSql(sPeriodID)).Append("' and ")
				.Append("sTaskCode='").Append(EscapeSql(sTaskCode)).Append("' and ")
				.Append("sSampleCode='").Append(EscapeSql(sSampleCode)).Append("' and ")
				.Append("nSampleLevel=").Append(nSampleLevel).Append(" and ")
				.Append("nRow=").Append(nRow).Append(" and ")
				.Append("nCol=").Append(nCol);
			try
			{
				// The affected-row count is returned, and 0 means no row matched, per the summary.
				nReturn=dbAccess.ExecuteNonQuery(true , OrganizeUnitType.Root , con , ts , CommandType.Text ,SQLBuilder.ToString(), new OleDbParameter[]{});
			}
			catch(Exception e)
			{
				throw e;
			}
			return nReturn;
		}
	}
}

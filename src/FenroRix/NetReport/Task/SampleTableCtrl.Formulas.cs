/*
 * Reads and writes report-task data through dbAccess: tasks, target definitions, per-sample target
 * records, unit append tables, formula groups and formulas. The read methods either build text SQL
 * with positional ? placeholders, filled through CreateQueryParameter, or call stored procedures
 * with typed OleDbParameter arrays whose order matches the procedure. The write methods call
 * spModifyFormulaGroup and spModifyFormulasAll. Every call passes OrganizeUnitType.GroupUnit, and
 * most methods catch and rethrow whatever dbAccess throws. The formula queries rebuild the
 * class-level SQLBuilder field on each call, and both ModifyFormulas overloads run inside a
 * connection and transaction supplied by the caller.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.OleDb;
using System.Text;
using Common.Business;
using Common.DatabaseAccess;
using Common.Utility;

namespace FenroRix.NetReport.Task
{
	/// <summary>
	/// Summary description for SampleTableCtrl.
	/// </summary>
	public partial class SampleTableCtrl
	{

		#region //修改计算公式关系
		/// <summary>
		/// Writes one formula-to-group link through spModifyFormulaGroup and returns the count that
		/// dbAccess reports from ExecuteNonQuery; the row and column locate the formula's cell and
		/// nGroup is the target group.
		/// </summary>
		public int ModifyFormulaGroup(int nFormulaID, string strPeriodID,string strTaskCode,string strSampleCode,int nSampleLevel,int nFormulaType,int nRow,int nCol,int nGroup)
		{
			try 
			{
				// OleDb binds stored-procedure parameters by position, so this array must follow
				// the procedure's declared parameter order; the names only help readability.
				OleDbParameter[] oleParms = new OleDbParameter[]{	new OleDbParameter("@nFormulaID",OleDbType.Numeric,10),
																	 new OleDbParameter("@sPeriodID", OleDbType.VarChar, 10),
																	 new OleDbParameter("@sTaskCode", OleDbType.VarChar, 50),
																	 new OleDbParameter("@sSampleCode",OleDbType.VarChar ,50),
																	 new OleDbParameter("@nSampleLevel", OleDbType.SmallInt),
																	 new OleDbParameter("@nFormulaType", OleDbType.SmallInt),
																	 new OleDbParameter("@nRow", OleDbType.Integer),
																	 new OleDbParameter("@nCol", OleDbType.Integer),
																	 new OleDbParameter("@nGroup", OleDbType.Integer)
																 };
				oleParms[0].Value=nFormulaID;
				oleParms[1].Value=strPeriodID;
				oleParms[2].Value=strTaskCode;
				oleParms[3].Value=strSampleCode;
				oleParms[4].Value=nSampleLevel;
				oleParms[5].Value=nFormulaType;
				oleParms[6].Value=nRow;
				oleParms[7].Value=nCol;
				oleParms[8].Value=nGroup;
				int iret=dbAccess.ExecuteNonQuery(true,OrganizeUnitType.GroupUnit, System.Data.CommandType.StoredProcedure, "spModifyFormulaGroup",oleParms);
				return iret;
			}
			catch (Exception ex) 
			{
				throw ex;
			}


		}
		#endregion

		#region //查询 指标定义
		/// <summary>
		/// Runs a three-statement batch for one task and year: the task's targets, target-record
		/// counts per target, period and sample, then the task's rows with bIsTarget = 0. The
		/// result sets come back in that order.
		/// </summary>
		public virtual DataSet QueryTarget(string sTaskCode,string sTargetYear)
		{		
			StringBuilder SQLBuilder = new StringBuilder();
			// Task links to Target through the shared target class code, so the task's targets are
			// every Target row in the task's class.
			SQLBuilder.Append("select A.* from Target A inner join Task B on A.sTargetClsCode=B.sTargetClsCode where B.sTaskCode=?");
			SQLBuilder.Append(" AND A.sTargetYear=?");
			SQLBuilder.Append(" order by A.sTargetClsCode,A.sTargetCode");
			SQLBuilder.Append("\n");
			// Groups targetTable rows by target, period and sample; TargetCount counts the rows in
			// each group and SampleLevel keeps the lowest level among them.
			SQLBuilder.Append("select count(*) as TargetCount,sTargetCode,sPeriodID,sSampleCode,min(nSampleLevel) as SampleLevel from targetTable where sTaskCode = ?");
			SQLBuilder.Append(" group by sTargetCode,sPeriodID,sSampleCode");
			SQLBuilder.Append("\n");
			SQLBuilder.Append("select A.* from Target A inner join Task B on A.sTargetClsCode=B.sTargetClsCode where B.sTaskCode=?");
			SQLBuilder.Append(" and bIsTarget = 0");
			// The ? placeholders are positional, so this array must mirror their order in the
			// batch: task, year, task, task. Reordering the selects means reordering this array.
			OleDbParameter[] oleParms = new OleDbParameter[]{	CreateQueryParameter("@sTaskCode", sTaskCode),
																 CreateQueryParameter("@sTargetYear", sTargetYear),
																 CreateQueryParameter("@sTaskCode", sTaskCode),
																 CreateQueryParameter("@sTaskCode", sTaskCode)
															 };
				
			try
			{
				return dbAccess.ExecuteDataset(true, OrganizeUnitType.GroupUnit,System.Data.CommandType.Text, SQLBuilder.ToString(), oleParms);;
			}
			catch(Exception ex)
			{
				throw ex;
			}

		}
		/// <summary>
		/// Same three-statement batch as the overload above, but without the year filter, so
		/// targets of every sTargetYear in the task's class are returned.
		/// </summary>
		public virtual DataSet QueryTarget(string sTaskCode)
		{		
			StringBuilder SQLBuilder = new StringBuilder();
			SQLBuilder.Append("select A.* from Target A inner join Task B on A.sTargetClsCode=B.sTargetClsCode where B.sTaskCode=?");
			SQLBuilder.Append(" order by A.sTargetClsCode,A.sTargetCode");
			SQLBuilder.Append("\n");
			SQLBuilder.Append("select count(*) as TargetCount,sTargetCode,sPeriodID,sSampleCode,min(nSampleLevel) as SampleLevel from targetTable where sTaskCode = ?");
			SQLBuilder.Append(" group by sTargetCode,sPeriodID,sSampleCode");
			SQLBuilder.Append("\n");
			SQLBuilder.Append("select A.* from Target A inner join Task B on A.sTargetClsCode=B.sTargetClsCode where B.sTaskCode=?");
			SQLBuilder.Append(" and bIsTarget = 0");
			// Three task parameters for the three ? placeholders; no year placeholder is present
			// in this batch.
			OleDbParameter[] oleParms = new OleDbParameter[]{	CreateQueryParameter("@sTaskCode", sTaskCode),
																 CreateQueryParameter("@sTaskCode", sTaskCode),
																 CreateQueryParameter("@sTaskCode", sTaskCode)
															 };
				
			try
			{
				return dbAccess.ExecuteDataset(true, OrganizeUnitType.GroupUnit,System.Data.CommandType.Text, SQLBuilder.ToString(), oleParms);;
			}
			catch(Exception ex)
			{
				throw ex;
			}

		}
		#endregion

		#region //查询 任务表
		/// <summary>
		/// Returns every row of Task with no filter.
		/// </summary>
		public DataSet QueryTask()
		{
			StringBuilder SQLBuilder = new StringBuilder();
			SQLBuilder.Append("select * from Task");
			try
			{
				return dbAccess.ExecuteDataset(true,OrganizeUnitType.GroupUnit, System.Data.CommandType.Text, SQLBuilder.ToString());;
			}
			catch(Exception ex)
			{
				throw ex;
			}
		}
		
		/// <summary>
		/// Returns the Task row for one code; a null code becomes an empty string in
		/// CreateQueryParameter, so it matches a blank code rather than a NULL one.
		/// </summary>
		public DataSet QueryTask(string sTaskCode)
		{
			StringBuilder SQLBuilder = new StringBuilder();
			SQLBuilder.Append("select * from Task where sTaskCode=?");
			OleDbParameter[] oleParms = new OleDbParameter[]{ CreateQueryParameter("@sTaskCode", sTaskCode) };
			try
			{
				return dbAccess.ExecuteDataset(true,OrganizeUnitType.GroupUnit, System.Data.CommandType.Text, SQLBuilder.ToString(), oleParms);;
			}
			catch(Exception ex)
			{
				throw ex;
			}
		}
		
		#endregion

		#region //查询单位扩展表
		/// <summary>
		/// Reads the append-table row of one unit, where each unit class has its own table named
		/// "UA" followed by the class code.
		/// </summary>
		public DataSet QueryUnitAppend(string sUnitCode, string sUnitClsCode)
		{
			try 
			{
				// The class code becomes part of a bracketed identifier, and any ']' is doubled so
				// that it stays inside the brackets: "A1" gives [UAA1], "x]y" gives [UAx]]y], and
				// null gives [UA].
				string sTableName = "[UA" + (sUnitClsCode == null ? string.Empty : sUnitClsCode).Replace("]", "]]") + "]";
				return dbAccess.ExecuteDataset(true,OrganizeUnitType.GroupUnit,CommandType.Text,"select * from "+ sTableName +" where sUnitCode=?", new OleDbParameter[]{ CreateQueryParameter("@sUnitCode", sUnitCode) });

			}
			catch (Exception ex) 
			{
				throw ex;
			}
			
		}
		#endregion


		#region 查询计算公式组的数量
		/// <summary>
		/// Returns one row per distinct nGroup in FormulaGroup rather than a count; the number of
		/// groups is the row count of the returned table.
		/// </summary>
		public DataSet QueryFormulaGroupCount()
		{
			StringBuilder SQLBuilder = new StringBuilder();
			SQLBuilder.Append("select distinct(nGroup) from FormulaGroup");
			try 
			{
				return dbAccess.ExecuteDataset(true,OrganizeUnitType.GroupUnit, System.Data.CommandType.Text, SQLBuilder.ToString());
				
			}
			catch (Exception ex) 
			{
				throw ex;
			}
		}
		#endregion

		#region //查询本任务指标记录单位目录表
		/// <summary>
		/// Returns the target records of one period for every task, since no task filter is
		/// applied, sorted by sample code.
		/// </summary>
		public System.Data.DataSet QueryTargetTable(string sPeriodID)
		{
			try 
			{

				return dbAccess.ExecuteDataset(true,OrganizeUnitType.GroupUnit,CommandType.Text,"select * from TargetTable where sPeriodID=? order by sSampleCode", new OleDbParameter[]{ CreateQueryParameter("@sPeriodID", sPeriodID) });
			
			}
			catch (Exception ex) 
			{
				throw ex;
			}
		}
		#endregion

		#region //查询本任务 某指标的 指标记录单位目录表
		/// <summary>
		/// Narrows the target records to one task, period and target; the array order follows the
		/// three placeholders.
		/// </summary>
		public DataSet QueryTargetTable(string sTaskCode, string sPeriodID, string sTargetCode)
		{
			try 
			{
				OleDbParameter[] oleParms = new OleDbParameter[]{	CreateQueryParameter("@sTaskCode", sTaskCode),
																	 CreateQueryParameter("@sPeriodID", sPeriodID),
																	 CreateQueryParameter("@sTargetCode", sTargetCode)
																 };
				return dbAccess.ExecuteDataset(true,OrganizeUnitType.GroupUnit,CommandType.Text,"select * from TargetTable where sTaskCode=? and sPeriodID=? and sTargetCode=?", oleParms);
			}
			catch (Exception ex) 
			{
				throw ex;
			}
		}				
		#endregion

		#region 测试存储过程
		public void Test()
		{
			short x=0;
			OleDbParameter[] oleParms = new OleDbParameter[]{
																 new OleDbParameter("@nTest", OleDbType.SmallInt)};
			oleParms[0].Value=x;
	     	dbAccess.ExecuteNonQuery(true,OrganizeUnitType.GroupUnit, CommandType.StoredProcedure, "Test",oleParms);
		}
		#endregion

		//-------------------------------------------------//		
		#region//查询任务明细表
		public DataSet QuerySampleOfTask(string sTaskCode,string sPeriodID,int nSampleLevel,int nSampleTableType)
		{
			// Parameters for spQuerySampleOfTask, sized and typed to match the procedure, and
			// bound by position.
			OleDbParameter[] oleParms = new OleDbParameter[]{
																 new OleDbParameter("@sTaskCode", OleDbType.VarChar, 50),
																 new OleDbParameter("@sPeriodID", OleDbType.VarChar, 10),
																 new OleDbParameter("@nSampleLevel", OleDbType.SmallInt),
																 new OleDbParameter("@bIsBaseSample", OleDbType.SmallInt)
															 };
			oleParms[0].Value=sTaskCode;
			oleParms[1].Value=sPeriodID;
									
			oleParms[2].Value=nSampleLevel;
			// The sample table type is sent as @bIsBaseSample, so the caller's value is passed
			// through as-is to the procedure's flag.
			oleParms[3].Value=nSampleTableType;
			DataSet dsResult;
			try
			{
				      
					 dsResult=dbAccess.ExecuteDataset(true,OrganizeUnitType.GroupUnit, CommandType.StoredProcedure, "spQuerySampleOfTask",oleParms);
				
			}
			catch(Exception ex)
			{
				throw ex;
			}
			return dsResult;
		}
		#endregion 
//---------------------------------------------
		#region//查询任务子表样式
		public DataSet QuerySheetPatternOfTask(uint sTaskCode,int sSampleCode,bool bIsBaseSample)
		{
			// Both codes are sent as unsigned integers here, unlike the VarChar codes used
			// elsewhere in this class.
			OleDbParameter[] oleParams=new OleDbParameter[]{
															   new OleDbParameter("@sTaskCode",OleDbType.UnsignedInt),
															   new OleDbParameter("@sSampleCode",OleDbType.UnsignedInt),
															   new OleDbParameter("@bIsBaseSample",OleDbType.SmallInt)
														   };
			oleParams[0].Value=sTaskCode;
			oleParams[1].Value=sSampleCode;
			// The boolean is mapped to the SmallInt flag the procedure expects: true becomes 1 and
			// false becomes 0.
			if(bIsBaseSample)
			{
				oleParams[2].Value=1;
			}
			else
			{
				oleParams[2].Value=0;
			}

			DataSet dsResult;
			try
			{
				dsResult=dbAccess.ExecuteDataset(true, OrganizeUnitType.GroupUnit,CommandType.StoredProcedure, "spQuerySheetPatternOfTask",oleParams);
			}
			catch(Exception ex)
			{
				throw ex;
			}
			return dsResult;
		}
		#endregion

//-----------------------------------------------

		#region 已重载   // 查询  单任务  解析公式方式为等号后的查询--利用Formulas表
		/// <summary>
		/// 已重载
		/// </summary>
		/// <param name="strTaskCode"></param>
		/// <param name="nSampleLevel"></param>
		/// <param name="nFormulaType"></param>
		/// <param name="strPeriodID"></param>
		/// <returns></returns>
		public DataSet QueryFormulas(string strTaskCode, int nSampleLevel, string strPeriodID,int[] nFormulaType)
		{
			// Replaces the shared SQLBuilder field with a fresh builder, so text from an earlier
			// query never leaks into this one.
			SQLBuilder=new StringBuilder(1024);
			string nFormulaType_List = string.Empty;
			// An empty type list returns null before any SQL runs, so callers must handle a null
			// DataSet; a null array throws when Length is read.
			if (nFormulaType.Length < 1)
			{
				return null;
			}
			else
			{
				for (int i = 0; i < nFormulaType.Length; i++)
				{
					// Builds a comma list with a trailing comma, for example {1, 3} gives "1,3,";
					// the comma is cut off when the list is appended.
					nFormulaType_List = nFormulaType_List + nFormulaType[i] + ",";						
				}
			}		
			
			SQLBuilder.Append("select * from Formulas where sTaskCode=?");
			SQLBuilder.Append(" and nSampleLevel=");
			// The sample level is an int, so it is written straight into the SQL text as digits
			// instead of being bound as a parameter.
			SQLBuilder.Append(nSampleLevel);
			SQLBuilder.Append(" and sPeriodID=?");
			SQLBuilder.Append(" and nFormulaType in (");
			// Drops the trailing comma so that the IN list reads, for example, (1,3); this relies
			// on the list never being empty, which the check above ensures.
			SQLBuilder.Append(nFormulaType_List.Substring(0, nFormulaType_List.Length - 1));
			SQLBuilder.Append(")");
			OleDbParameter[] oleParms = new OleDbParameter[]{	CreateQueryParameter("@sTaskCode", strTaskCode),
																 CreateQueryParameter("@sPeriodID", strPeriodID)
															 };
			
			try
			{					
				return dbAccess.ExecuteDataset(true,OrganizeUnitType.GroupUnit, System.Data.CommandType.Text, SQLBuilder.ToString(), oleParms);
			}
			catch(Exception ex)
			{
				throw ex;
			}
		}
		#endregion

		#region // 查询公式及其所属公式组--利用Formulas表和FormulaGroup表
		/// <summary>
		/// Same filters as QueryFormulas, but each formula row also carries the nGroup of its
		/// formula group.
		/// </summary>
		public DataSet QueryFormulasAndFormulaGroup(string strTaskCode, int nSampleLevel, string strPeriodID,int[] nFormulaType)
		{
			SQLBuilder=new StringBuilder(1024);
			string nFormulaType_List = string.Empty;
			if (nFormulaType.Length < 1)
			{
				return null;
			}
			else
			{
				for (int i = 0; i < nFormulaType.Length; i++)
				{
					nFormulaType_List = nFormulaType_List + nFormulaType[i] + ",";						
				}
			}		
			
			// The right outer join keeps every matching formula: a formula with no group row gets
			// a null nGroup, and one in two groups appears twice.
			SQLBuilder.Append("select A.nGroup,B.* from FormulaGroup A right outer join Formulas B on A.nFormulaID=B.nFormulaID where B.sTaskCode=?");
			SQLBuilder.Append(" and B.nSampleLevel=");
			SQLBuilder.Append(nSampleLevel);
			SQLBuilder.Append(" and B.sPeriodID=?");
			SQLBuilder.Append(" and B.nFormulaType in (");
			SQLBuilder.Append(nFormulaType_List.Substring(0, nFormulaType_List.Length - 1));
			SQLBuilder.Append(")");
			OleDbParameter[] oleParms = new OleDbParameter[]{	CreateQueryParameter("@sTaskCode", strTaskCode),
																 CreateQueryParameter("@sPeriodID", strPeriodID)
															 };
			
			try
			{					
				return dbAccess.ExecuteDataset(true,OrganizeUnitType.GroupUnit, System.Data.CommandType.Text, SQLBuilder.ToString(), oleParms);
			}
			catch(Exception ex)
			{
				throw ex;
			}
		}

		/// <summary>
		/// Adds a sample-code filter to the overload above; the extra ? comes after the period
		/// placeholder, so its parameter is third in the array.
		/// </summary>
		public DataSet QueryFormulasAndFormulaGroup(string strTaskCode, int nSampleLevel, string strPeriodID, string strSampleCode, int[] nFormulaType)
		{
			SQLBuilder=new StringBuilder(1024);
			string nFormulaType_List = string.Empty;
			if (nFormulaType.Length < 1)
			{
				return null;
			}
			else
			{
				for (int i = 0; i < nFormulaType.Length; i++)
				{
					nFormulaType_List = nFormulaType_List + nFormulaType[i] + ",";						
				}
			}		
			
			SQLBuilder.Append("select A.nGroup,B.* from FormulaGroup A right outer join Formulas B on A.nFormulaID=B.nFormulaID where B.sTaskCode=?");
			SQLBuilder.Append(" and B.nSampleLevel=");
			SQLBuilder.Append(nSampleLevel);
			SQLBuilder.Append(" and B.sPeriodID=?");
			SQLBuilder.Append(" and B.sSampleCode=?");
			SQLBuilder.Append(" and B.nFormulaType in (");
			SQLBuilder.Append(nFormulaType_List.Substring(0, nFormulaType_List.Length - 1));
			SQLBuilder.Append(")");
			// The order is task, period, sample, matching the placeholders; the sample level and
			// type list are in the SQL text and are not bound here.
			OleDbParameter[] oleParms = new OleDbParameter[]{	CreateQueryParameter("@sTaskCode", strTaskCode),
																 CreateQueryParameter("@sPeriodID", strPeriodID),
																 CreateQueryParameter("@sSampleCode", strSampleCode)
															 };
			
			try
			{					
				return dbAccess.ExecuteDataset(true,OrganizeUnitType.GroupUnit, System.Data.CommandType.Text, SQLBuilder.ToString(), oleParms);
			}
			catch(Exception ex)
			{
				throw ex;
			}
		}
		#endregion

		#region // 查询任务的全部公式
		public DataSet QueryaFormulasOfTask(string strTaskCode, string sSampleCode, int nSampleLevel, int nFormulaType, int nTableType, string strPeriodID)
		{
			// The array order differs from the method's argument order (type, table flag, then
			// level), because it must follow the procedure's parameter order.
			OleDbParameter[] oleParms = new OleDbParameter[]{
																 new OleDbParameter("@sTaskCode", OleDbType.VarChar, 50),
																 new OleDbParameter("@sSampleCode", OleDbType.VarChar, 50),
																 new OleDbParameter("@nFormulaType", OleDbType.SmallInt),
																 new OleDbParameter("@bIsBaseSample", OleDbType.SmallInt),
																 new OleDbParameter("@nSampleLevel", OleDbType.SmallInt),
																 new OleDbParameter("@sPeriodID", OleDbType.VarChar, 10)
															 };
			oleParms[0].Value=strTaskCode;
			oleParms[1].Value=sSampleCode;
			oleParms[2].Value=nFormulaType;
			oleParms[3].Value=nTableType;
			oleParms[4].Value=nSampleLevel;
			oleParms[5].Value=strPeriodID;
			DataSet dsResult;
			try
			{
				dsResult=dbAccess.ExecuteDataset(true,OrganizeUnitType.GroupUnit, CommandType.StoredProcedure, "spQueryAllFormulasOfTask",oleParms);
			}
			catch(Exception ex)
			{
				throw ex;
			}
			return dsResult;
		}
		#endregion

		#region // 查询任务的某类公式
		/// <summary>
		/// Calls spQueryOneTypeFormulaOfTask with no sample code or level, so the filter covers the
		/// task, the formula type, the table flag and the period.
		/// </summary>
		public DataSet QueryFormulaOfTask(string strTaskCode, int nFormulaType, int nTableType, string strPeriodID)
		{
			OleDbParameter[] oleParms = new OleDbParameter[]{
																 new OleDbParameter("@sTaskCode", OleDbType.VarChar, 50),
																 new OleDbParameter("@nFormulaType", OleDbType.SmallInt),
																 new OleDbParameter("@bIsBaseSample", OleDbType.SmallInt),
																 new OleDbParameter("@sPeriodID", OleDbType.VarChar, 10)
															 };
			oleParms[0].Value=strTaskCode;
			oleParms[1].Value=nFormulaType;
			oleParms[2].Value=nTableType;
			oleParms[3].Value=strPeriodID;
			DataSet dsResult;
			try
			{
				dsResult=dbAccess.ExecuteDataset(true,OrganizeUnitType.GroupUnit, CommandType.StoredProcedure, "spQueryOneTypeFormulaOfTask",oleParms);
			}
			catch(Exception ex)
			{
				throw ex;
			}
			return dsResult;
		}
		#endregion

		#region // 查询指标分类
		public DataSet QueryTargetCls()
		{
			// The empty DataSet is replaced by the query result; it is returned only if no query
			// result is assigned.
			DataSet dsResult = new DataSet();
			try
			{
				dsResult=dbAccess.ExecuteDataset(true,OrganizeUnitType.GroupUnit, CommandType.Text, "Select * From TargetCls");
			}
			catch(Exception ex)
			{
				throw ex;
			}
			return dsResult;
		}
		#endregion

		#region //spModifyFormulasAll 逐个传参数
		/// <summary>
		/// 公式写入数据表Formulas
		/// </summary>
		public int ModifyFormulas(int nFormulaID, string sPeriodID, string sTaskCode, string sSampleCode, int nSampleLevel, int nFormulaType, int nRow, int nCol, string sTargetCode, int nMotherID, string sFormula, string sFormulaRemark, string sFormulaExplain, string sGetDLL, string sGetFormula, string sGetParameter, int nOldID, int nOperator, string sFormulaSQL, int nSuperFormulaID, int nFormulaOrder, string sFormulaCode, OleDbConnection con, OleDbTransaction ts)
		{
			// Writes one formula row through spModifyFormulasAll, using the caller's connection
			// and transaction; this method neither commits nor rolls back. The 22 parameters must
			// stay in the procedure's positional order.
			OleDbParameter[] oleParms = new OleDbParameter[]{new OleDbParameter("@nFormulaID",OleDbType.Numeric,10),
																 new OleDbParameter("@sPeriodID", OleDbType.VarChar, 10),
																 new OleDbParameter("@sTaskCode", OleDbType.VarChar, 50),
																 new OleDbParameter("@sSampleCode",OleDbType.VarChar ,50),
																 new OleDbParameter("@nSampleLevel", OleDbType.SmallInt),
																 new OleDbParameter("@nFormulaType", OleDbType.SmallInt),
																 new OleDbParameter("@nRow", OleDbType.Integer),
																 new OleDbParameter("@nCol", OleDbType.Integer),
																 new OleDbParameter("@sTargetCode", OleDbType.VarChar, 50),
																 new OleDbParameter("@nMotherID", OleDbType.Numeric,10),
																 new OleDbParameter("@sFormula", OleDbType.VarChar, 4000),
																 new OleDbParameter("@sFormulaRemark", OleDbType.VarChar, 4000),
																 new OleDbParameter("@sFormulaExplain", OleDbType.VarChar, 4000),
																 new OleDbParameter("@sGetDLL", OleDbType.VarChar, 100),
																 new OleDbParameter("@sGetFormula", OleDbType.VarChar, 100),
																 new OleDbParameter("@sGetParameter", OleDbType.VarChar, 255),
																 new OleDbParameter("@nOldID",OleDbType.Numeric,10),
																 new OleDbParameter("@nOperator",OleDbType.Integer),
																 new OleDbParameter("@sFormulaSQL",OleDbType.LongVarChar),
																 new OleDbParameter("@nSuperFormulaID",OleDbType.Numeric,10),
																 new OleDbParameter("@nFormulaOrder",OleDbType.Integer),
																 new OleDbParameter("@sFormulaCode", OleDbType.VarChar, 100)
															 };
			oleParms[0].Value=nFormulaID;
			oleParms[1].Value=sPeriodID;
			oleParms[2].Value=sTaskCode;
			oleParms[3].Value=sSampleCode;
			oleParms[4].Value=nSampleLevel;
			oleParms[5].Value=nFormulaType;
			oleParms[6].Value=nRow;
			oleParms[7].Value=nCol;
			// An empty target code is stored as NULL rather than as an empty string, for formulas
			// not tied to a target.
			if (sTargetCode==string.Empty)
			{
				oleParms[8].Value=DBNull.Value;
			}
			else
			{
				oleParms[8].Value=sTargetCode;
			}
			oleParms[9].Value=nMotherID;
			oleParms[10].Value=sFormula;
			oleParms[11].Value=sFormulaRemark;
			oleParms[12].Value=sFormulaExplain;
			oleParms[13].Value=sGetDLL;
			oleParms[14].Value=sGetFormula;
			oleParms[15].Value=sGetParameter;
			// Zero or negative old IDs are sent as NULL, so 0 and -1 both mean that there is no
			// previous formula.
			if(nOldID<=0)
			{
				oleParms[16].Value=DBNull.Value;
			}
			else 
			{
				oleParms[16].Value=nOldID;
			}
			oleParms[17].Value=nOperator;
			// An empty formula SQL is sent as NULL; any other text goes into the LongVarChar
			// parameter, which has no size limit set here.
			if(sFormulaSQL!=string.Empty)
			{
				oleParms[18].Value=sFormulaSQL;
			} 
			else 
			{
				oleParms[18].Value=DBNull.Value;
			}
			oleParms[19].Value=nSuperFormulaID;
			oleParms[20].Value=nFormulaOrder;
			oleParms[21].Value=sFormulaCode;

			int iRet;
			try 
			{
				// Passes con and ts through, so this write joins whatever transaction the caller
				// opened and is committed or rolled back with it.
				iRet = dbAccess.ExecuteNonQuery(true,OrganizeUnitType.GroupUnit,con,ts,System.Data.CommandType.StoredProcedure, "spModifyFormulasAll",oleParms);
			}
			catch (Exception ex) 
			{
				throw ex;
			}
			return iRet;
		}
		#endregion

		#region //spModifyFormulasAll 用Hashtable 存参数
		/// <summary>
		/// 公式写入数据表Formulas
		/// </summary>
		/// <param name="data">Hashtable方式的参数集</param>
		/// <param name="oleCon"></param>
		/// <param name="oleTs"></param>
		/// <returns></returns>
		public int ModifyFormulas(Hashtable data,OleDbConnection oleCon, OleDbTransaction oleTs)
		{
			try 
			{
				// Same write as the overload above, but the values come from a Hashtable keyed by
				// column name. A missing key reads as null, so it follows the defaults set below.
				OleDbParameter[] oleParms = new OleDbParameter[]{new OleDbParameter("@nFormulaID",OleDbType.Numeric,10),
																	 new OleDbParameter("@sPeriodID", OleDbType.VarChar, 10),
																	 new OleDbParameter("@sTaskCode", OleDbType.VarChar, 50),
																	 new OleDbParameter("@sSampleCode",OleDbType.VarChar ,50),
																	 new OleDbParameter("@nSampleLevel", OleDbType.SmallInt),
																	 new OleDbParameter("@nFormulaType", OleDbType.SmallInt),
																	 new OleDbParameter("@nRow", OleDbType.Integer),
																	 new OleDbParameter("@nCol", OleDbType.Integer),
																	 new OleDbParameter("@sTargetCode", OleDbType.VarChar, 50),
																	 new OleDbParameter("@nMotherID", OleDbType.Numeric,10),
																	 new OleDbParameter("@sFormula", OleDbType.VarChar, 4000),
																	 new OleDbParameter("@sFormulaRemark", OleDbType.VarChar, 4000),
																	 new OleDbParameter("@sFormulaExplain", OleDbType.VarChar, 4000),
																	 new OleDbParameter("@sGetDLL", OleDbType.VarChar, 100),
																	 new OleDbParameter("@sGetFormula", OleDbType.VarChar, 100),
																	 new OleDbParameter("@sGetParameter", OleDbType.VarChar, 255),
																	 new OleDbParameter("@nOldID",OleDbType.Numeric,10),
																	 new OleDbParameter("@nOperator",OleDbType.Integer),
																	 new OleDbParameter("@sFormulaSQL",OleDbType.LongVarChar),
																	 new OleDbParameter("@nSuperFormulaId",OleDbType.Numeric,10),
																	 new OleDbParameter("@nFormulaOrder",OleDbType.Integer),
																	 new OleDbParameter("@sFormulaCode", OleDbType.VarChar, 100)
																 };				
				
				// Convert.ToInt32 of a missing key gives 0 and Convert.ToString gives an empty
				// string, so absent IDs, levels and positions are sent as 0 and absent text as "".
				oleParms[0].Value=Convert.ToInt32(data["nFormulaID"]);
				oleParms[1].Value=Convert.ToString(data["sPeriodID"]);
				oleParms[2].Value=Convert.ToString(data["sTaskCode"]);
				oleParms[3].Value=Convert.ToString(data["sSampleCode"]);
				oleParms[4].Value=Convert.ToInt32(data["nSampleLevel"]);
				oleParms[5].Value=Convert.ToInt32(data["nFormulaType"]);
				oleParms[6].Value=Convert.ToInt32(data["nRow"]);
				oleParms[7].Value=Convert.ToInt32(data["nCol"]);
				// A missing or empty target code is sent as NULL, the same as in the other
				// overload.
				if (Convert.ToString(data["sTargetCode"])==string.Empty)
				{
					oleParms[8].Value= DBNull.Value;;
				}
				else
				{
					oleParms[8].Value=Convert.ToString(data["sTargetCode"]);
				}
				oleParms[9].Value=Convert.ToInt32(data["nMotherID"]);
				oleParms[10].Value=Convert.ToString(data["sFormula"]);
				oleParms[11].Value=Convert.ToString(data["sFormulaRemark"]);
				oleParms[12].Value=Convert.ToString(data["sFormulaExplain"]);
				oleParms[13].Value=Convert.ToString(data["sGetDLL"]);
				oleParms[14].Value=Convert.ToString(data["sGetFormula"]);
				oleParms[15].Value=Convert.ToString(data["sGetParameter"]);
				// A missing nOldID converts to 0 and is sent as NULL; only positive IDs are passed
				// on.
				if(Convert.ToInt32(data["nOldID"])<=0)
				{
					oleParms[16].Value =DBNull.Value;
				}
				else 
				{
					oleParms[16].Value= Convert.ToInt32(data["nOldID"]);
				}

				// A missing operator is sent as NULL; when present, it is converted by
				// SysUtil.SafeConvertInteger with -1 given as the fallback.
				if(data["nOperator"] == null)
				{
					oleParms[17].Value = DBNull.Value;
				} 
				else 
				{
					oleParms[17].Value=SysUtil.SafeConvertInteger(data["nOperator"],-1);
				}
				
				if(Convert.ToString(data["sFormulaSQL"])!=string.Empty)
				{
					oleParms[18].Value=Convert.ToString(data["sFormulaSQL"]);
				} 
				else 
				{
					oleParms[18].Value=DBNull.Value;
				}
				
				// Unlike the other overload, which always sends an integer, a missing
				// super-formula ID is sent here as NULL.
				if (data["nSuperFormulaID"] == null) 
				{
					oleParms[19].Value = DBNull.Value;
				} 
				else 
				{
					oleParms[19].Value = Convert.ToInt32(data["nSuperFormulaID"]);
				}
				
				// A missing order is sent as -1, so rows written without an order carry -1 instead
				// of NULL.
				if (data["nFormulaOrder"] == null) 
				{
					oleParms[20].Value = -1;
				} 
				else 
				{
					oleParms[20].Value = Convert.ToInt32(data["nFormulaOrder"]);
				}

				oleParms[21].Value = Convert.ToString(data["sFormulaCode"]);

				int iRet = dbAccess.ExecuteNonQuery(true,OrganizeUnitType.GroupUnit,oleCon,oleTs,System.Data.CommandType.StoredProcedure, "spModifyFormulasAll",oleParms);
				return iRet;
			}
			catch (Exception ex) 
			{
				throw ex;
			}
		}
		#endregion

		/// <summary>
		/// Makes an untyped-length VarChar parameter for the ? placeholders; only the position of
		/// the parameter in the array matters to OleDb, not its name.
		/// </summary>
		private static OleDbParameter CreateQueryParameter(string strName, string strValue)
		{
			OleDbParameter oleParm = new OleDbParameter(strName, OleDbType.VarChar);
			// Null becomes an empty string, so a null filter value compares with '' instead of
			// being sent as NULL.
			oleParm.Value = strValue == null ? string.Empty : strValue;
			return oleParm;
		}
	}
}

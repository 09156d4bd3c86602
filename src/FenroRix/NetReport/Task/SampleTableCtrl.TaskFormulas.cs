/*
 * Data-access helpers for report tasks that run SQL text or stored procedures through the dbAccess
 * member against the NetReport unit, returning a DataSet or an affected-row count. Most text
 * statements are assembled in the shared SQLBuilder member, which each such method clears first.
 * Integer arguments are concatenated into the text, while caller strings go through TextParam as
 * positional ? parameters. Methods taking a connection and transaction let a caller group several
 * deletes into one unit of work, such as removing formulas of base, statistical and dropped
 * sub-tables; the other methods call dbAccess without them. Most methods rethrow failures, but a
 * few show a message or return null or -1 instead.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.OleDb;
using System.Text;

using Common.Utility;
using Common.Business;
using Common.DatabaseAccess;

namespace FenroRix.NetReport.Task
{
	/// <summary>
	/// 处理项目子表格信息
	/// </summary>
	public partial class SampleTableCtrl
	{

		/// <summary>
		/// Wraps any value as a VarChar parameter holding its Convert.ToString form. OLE DB text
		/// commands bind ? markers by position, so callers must list these parameters in the same
		/// order as the markers in their SQL; the name given here is only a label.
		/// </summary>
		private static OleDbParameter TextParam(string name,object value)
		{
			OleDbParameter param=new OleDbParameter(name,OleDbType.VarChar);
			param.Value=Convert.ToString(value);
			return param;
		}

		public DataSet QueryFormulaID(int nSuperFormulaID,OleDbConnection con,OleDbTransaction ts)
		{
			// Clears the shared builder so text from an earlier call on this instance is not
			// carried into this query. The integer is then appended as digits, and the query
			// returns the nFormulaID of every formula whose nSuperFormulaID matches.
			SQLBuilder.Remove(0,SQLBuilder.Length);	
			SQLBuilder.Append("select nFormulaID from Formulas where nSuperFormulaID="); 
			SQLBuilder.Append(nSuperFormulaID);
			try
			{
				return dbAccess.ExecuteDataset(true,OrganizeUnitType.NetReport,con,ts,CommandType.Text,SQLBuilder.ToString());
			}
			catch(Exception Error)
			{
				throw Error;
			}

		}

		//删除子表计算公式
		public int  DeleteFormulasOfTask(string strTaskCode,OleDbConnection con,OleDbTransaction ts)
		{
			SQLBuilder.Remove(0,SQLBuilder.Length);
			// Deletes every formula row of the task whatever its level, period or sub-table. It
			// runs on the caller's connection and transaction so it can be part of a larger
			// change, and returns the row count reported by dbAccess.
			SQLBuilder.Append("delete Formulas where sTaskCode=?");
			OleDbParameter[] parms={TextParam("@sTaskCode",strTaskCode)};
			try
			{
				return dbAccess.ExecuteNonQuery(true,OrganizeUnitType.NetReport,con ,ts ,CommandType.Text,SQLBuilder.ToString(),parms);
			}
			catch(Exception Error)
			{
				throw Error;
			}
		}

		//删除基础子表计算公式
		public int DeleteBaseFormulasOfTask(string strTaskCode,int nSampleLevel,string strPeriodID,OleDbConnection oleCon,OleDbTransaction oleTs)
		{
			SQLBuilder.Remove(0,SQLBuilder.Length);
			// Joining to PeriodTable limits the delete to formulas whose sub-table has a row for
			// the same task, level and period with bIsBaseSample=1 and bIsSuper=0. Formulas with
			// no matching PeriodTable row are kept.
			SQLBuilder.Append("delete Formulas from Formulas A inner join PeriodTable B ");
			SQLBuilder.Append("on A.sTaskCode=B.sTaskCode and A.sSampleCode=B.sSampleCode and A.nSampleLevel=B.nSampleLevel and A.sPeriodID=B.sPeriodID ");
			SQLBuilder.Append("where A.sTaskCode=?");
			SQLBuilder.Append(" and A.nSampleLevel=");
			SQLBuilder.Append(nSampleLevel);
			SQLBuilder.Append(" and A.sPeriodID=?");
			SQLBuilder.Append(" and B.bIsBaseSample=1 and B.bIsSuper=0");
			// Parameter order follows the two ? markers: task code first, then period.
			OleDbParameter[] parms={TextParam("@sTaskCode",strTaskCode),TextParam("@sPeriodID",strPeriodID)};
			try
			{
				return dbAccess.ExecuteNonQuery(true,OrganizeUnitType.NetReport,oleCon ,oleTs ,CommandType.Text,SQLBuilder.ToString(),parms);
			}
			catch(Exception Error)
			{
				throw Error;
			}
		}

		//删除不存在列表树中的子表对应的计算公式
		public int  DeleteFormulasOutOfTask(string strTaskCode,int nSampleLevel,string strPeriodID,OleDbConnection oleCon ,OleDbTransaction oleTs)
		{
			//取得所有有效子表
			SQLBuilder.Remove(0,SQLBuilder.Length);
			// Collects the sub-tables that still count for this task, level and period. These are
			// every non-super row, plus super rows when the task's bIsGradeBaseTable column equals
			// the text '0'.
			SQLBuilder.Append("select sSampleCode from PeriodTable A,Task B where A.sTaskCode=?");
			SQLBuilder.Append(" and A.nSampleLevel="); 
			SQLBuilder.Append(nSampleLevel);
			SQLBuilder.Append(" and A.sPeriodID=?");
			SQLBuilder.Append(" and B.staskcode=A.staskcode ");
			SQLBuilder.Append(" and (A.bIsSuper=0 or (A.bIsSuper=1 and B.bIsGradeBaseTable='0'))");
			OleDbParameter[] parms={TextParam("@sTaskCode",strTaskCode),TextParam("@sPeriodID",strPeriodID)};
			DataTable Table;
			try
			{
				// Only the first result table is read; a task, level or period with no matching
				// rows is handled just below.
				Table=dbAccess.ExecuteDataset(true,OrganizeUnitType.NetReport,oleCon ,oleTs ,CommandType.Text,SQLBuilder.ToString(),parms).Tables[0];
			}
			catch(Exception Error)
			{
				throw Error;
			}

			// With no valid sub-tables the method deletes nothing and returns 0. This also keeps
			// the trailing-comma removal from running on an empty builder, where Length-1 would be
			// -1 and Remove would throw.
			if(Table.Rows.Count<1)
				return 0;

			int i;
			StringBuilder sbSampleCode=new StringBuilder(256);
			
			// Builds a quoted, comma-separated list for the NOT IN clause. For codes A01 and B'2
			// the loop yields 'A01','B''2', and the final comma is cut off afterwards.
			for(i=0;i<Table.Rows.Count;i++)
			{
				sbSampleCode.Append("'");
				// Doubling each apostrophe keeps a code that contains one inside a single SQL
				// string literal.
				sbSampleCode.Append(Convert.ToString(Table.Rows[i]["sSampleCode"]).Replace("'","''"));
				sbSampleCode.Append("',");
			}
			// Drops the final comma so the list ends with a closing quote.
			sbSampleCode.Remove( sbSampleCode.Length-1, 1 );

			//构造sql语句
			SQLBuilder.Remove(0,SQLBuilder.Length);
			// Deletes the formulas of this level and period whose sample code is not in the list,
			// so formulas of still-valid sub-tables stay. The result is the number of rows
			// removed.
			SQLBuilder.Append("delete Formulas from Formulas where sTaskCode=?");
			SQLBuilder.Append(" and nSampleLevel=");
			SQLBuilder.Append(nSampleLevel);
			SQLBuilder.Append(" and sPeriodID=?");
			SQLBuilder.Append(" and sSampleCode not in (");
			SQLBuilder.Append(sbSampleCode.ToString());
			SQLBuilder.Append(")");
			// New parameter objects are created for the second statement, again task code first
			// and period second, to match its markers.
			parms=new OleDbParameter[]{TextParam("@sTaskCode",strTaskCode),TextParam("@sPeriodID",strPeriodID)};
			
			try
			{
				return dbAccess.ExecuteNonQuery(true,OrganizeUnitType.NetReport,oleCon,oleTs ,CommandType.Text,SQLBuilder.ToString(),parms);
			}
			catch(Exception Error)
			{
				throw Error;
			}
		}

		//删除统计子表计算公式
		public int DeleteStatFormulasOfTask(string strTaskCode,int nSampleLevel,string strPeriodID,OleDbConnection oleCon,OleDbTransaction oleTs)
		{
			SQLBuilder.Remove(0,SQLBuilder.Length);
			// Only formulas of statistical, non-super sub-tables are removed. This join matches
			// task, sample code, level and period.
			SQLBuilder.Append("delete Formulas from Formulas A inner join PeriodTable B ");
			SQLBuilder.Append("on A.sTaskCode=B.sTaskCode and A.sSampleCode=B.sSampleCode and A.nSampleLevel=B.nSampleLevel and A.sPeriodID=B.sPeriodID ");
			SQLBuilder.Append("where A.sTaskCode=?");
			SQLBuilder.Append(" and A.nSampleLevel=");
			SQLBuilder.Append(nSampleLevel);
			SQLBuilder.Append(" and A.sPeriodID=?");
			// The flag test here is bIsBaseSample=0, the opposite of DeleteBaseFormulasOfTask.
			// Calling both removes the formulas of every non-super sub-table whose flag is 0 or 1.
			SQLBuilder.Append(" and B.bIsBaseSample=0 and B.bIsSuper=0");
			OleDbParameter[] parms={TextParam("@sTaskCode",strTaskCode),TextParam("@sPeriodID",strPeriodID)};
			try
			{
				return dbAccess.ExecuteNonQuery(true,OrganizeUnitType.NetReport,oleCon ,oleTs ,CommandType.Text,SQLBuilder.ToString(),parms);
			}
			catch(Exception Error)
			{
				throw Error;
			}
		}

		public int  ModifyTaskbIsRelease(string strTaskCode,int bIsRelease,DateTime dtRelease)
		{
			// A local builder shadows the shared SQLBuilder member, so this method leaves that
			// member's contents alone. It also runs without a caller transaction.
			StringBuilder SQLBuilder=new StringBuilder(256);
			SQLBuilder.Append("update Task set bIsRelease=");
			SQLBuilder.Append(bIsRelease);
			SQLBuilder.Append(",dTaskRelease='");
			// The release time is written as a quoted literal in year-month-day hour:minute:second
			// form with a 24-hour clock, while the task code stays a ? parameter.
			SQLBuilder.Append(dtRelease.ToString("yyyy-MM-dd HH:mm:ss"));
			SQLBuilder.Append("' where sTaskCode=?");
			OleDbParameter[] parms={TextParam("@sTaskCode",strTaskCode)};
			try
			{
				return dbAccess.ExecuteNonQuery(true,OrganizeUnitType.NetReport,CommandType.Text,SQLBuilder.ToString(),parms);
			}
			catch(Exception Error)
			{
				throw Error;
			}
		}

		//删除指定时间段的公式
		public int DeleteFormulas(Hashtable data)
		{
			//参数
			OleDbParameter[] ParamArray={
										new OleDbParameter("@sTaskCode",OleDbType.VarChar,50),
										new OleDbParameter("@sPeriodID" ,OleDbType.VarChar,10),
										new OleDbParameter("@nSampleLevel",OleDbType.SmallInt),
										new OleDbParameter("@nFormulaType",OleDbType.SmallInt)										
									   };
			// Hashtable entries are read by key. A missing entry becomes an empty string or 0
			// through Convert, and a numeric entry that cannot be parsed makes Convert throw
			// before the procedure runs.
			ParamArray[0].Value = Convert.ToString(data["sTaskCode"]);
			ParamArray[1].Value = Convert.ToString(data["sPeriodID"]);
			ParamArray[2].Value = Convert.ToInt32(data["nSampleLevel"]);
			ParamArray[3].Value = Convert.ToInt32(data["nFormulaType"]);

			int i;
			try
			{
				// spDeleteFormula receives the values in the order task code, period, level,
				// formula type. OLE DB passes them by position, so this array order is what the
				// procedure sees.
				i = dbAccess.ExecuteNonQuery(true,OrganizeUnitType.NetReport,CommandType.StoredProcedure,"spDeleteFormula",ParamArray);
			}
			catch(Exception Error)
			{
				throw Error;
			}
			return i;
		}

		//取得目标交办部门
		public DataSet QueryDeptOfTask(string sTaskCode)
		{
			OleDbParameter[] ParamArray = new OleDbParameter[]{
																  new OleDbParameter("@sTaskCode",OleDbType.VarChar,50)										
															  };
			ParamArray[0].Value = sTaskCode;
			try
			{
				return dbAccess.ExecuteDataset(true,OrganizeUnitType.NetReport,CommandType.StoredProcedure,"spQueryDeptOfTask",ParamArray);
			}
			catch(Exception Error)
			{
				// Failures are shown through SysUtil.SeriousMsg and turned into a null result, so
				// callers must check for null rather than catch.
				SysUtil.SeriousMsg(Error.Message);
				return null;
			}
		}
		
		//查询任务信息
		public DataSet QueryTaskAllInfo(string sTaskCode,string sPeriodID,int nSampleLevel)
		{
			OleDbParameter[] ParamArray={
											new OleDbParameter("@sTaskCode",OleDbType.VarChar,50),
											new OleDbParameter("@sPeriodID",OleDbType.VarChar,10),
											new OleDbParameter("@nSampleLevel",OleDbType.SmallInt)
										};
			ParamArray[0].Value = sTaskCode;
			ParamArray[1].Value = sPeriodID;
			ParamArray[2].Value = nSampleLevel;
			try
			{
				return dbAccess.ExecuteDataset(true,OrganizeUnitType.NetReport,CommandType.StoredProcedure,"spQueryTaskAllInfo",ParamArray);
			}
			catch(Exception Error)
			{
				// Same failure handling as QueryDeptOfTask: a message is shown and null is
				// returned.
				SysUtil.SeriousMsg(Error.Message);
				return null;
			}
		}

		//删除统计等级
		public int DeleteTargetGrade(int nTargetGradeID,string sPeriodID,string sTaskCode,int nSampleLevel)
		{
			int i=0;
			// The grade ID and level are integers concatenated into the text. Period and task code
			// are bound to the two ? markers in that order.
			StringBuilder sbSql=new StringBuilder("Delete From TargetGrade Where nTargetGradeID=");
			sbSql.Append(nTargetGradeID.ToString());
			sbSql.Append(" and sPeriodID=?");
			sbSql.Append(" and sTaskCode=?");
			sbSql.Append(" and nSampleLevel=");
			sbSql.Append(nSampleLevel.ToString());
			OleDbParameter[] parms={TextParam("@sPeriodID",sPeriodID),TextParam("@sTaskCode",sTaskCode)};
			
			try
			{
				i=dbAccess.ExecuteNonQuery(true,OrganizeUnitType.NetReport,CommandType.Text,sbSql.ToString(),parms);
			}
			catch
			{
				// Any failure is swallowed and reported as -1, which callers can tell apart from
				// 0, meaning no row matched.
				return -1;
			}
			return i;

		}


		//查询统计等级
		public DataSet QueryTargetGrade()
		{
			DataSet tmpDS = null;
			// Reads the whole TargetGrade table; on failure it returns null without showing a
			// message.
			string sSql="Select * From TargetGrade";
			try
			{
				 tmpDS=dbAccess.ExecuteDataset(true,OrganizeUnitType.NetReport,CommandType.Text,sSql);
			}
			catch
			{
				return null;
			}
			return tmpDS;

		}

		//查询统计等级
		public DataSet QueryTargetGrade(int nSampleLevel,string sPeriodID,string sTaskCode)
		{
			SQLBuilder.Remove(0,SQLBuilder.Length);
			// Rows for one task, period and level come back sorted by nTargetGradeID ascending.
			// Here the parameters go task code first, unlike DeleteTargetGrade, to follow this
			// statement's marker order.
			SQLBuilder.Append("select * from TargetGrade where sTaskCode=?");
			SQLBuilder.Append(" and sPeriodID=?");
			SQLBuilder.Append(" and nSampleLevel="); 
			SQLBuilder.Append(nSampleLevel);
            SQLBuilder.Append(" order by nTargetGradeID asc");
			OleDbParameter[] parms={TextParam("@sTaskCode",sTaskCode),TextParam("@sPeriodID",sPeriodID)};
			try
			{
				return dbAccess.ExecuteDataset(true,OrganizeUnitType.NetReport,CommandType.Text,SQLBuilder.ToString(),parms);
			}
			catch(Exception Error)
			{
				throw Error;
			}
		}

		//修改统计分组公式名称
		public int ModifyTargetGrade(Hashtable data)
		{
			OleDbParameter[] parms = {
										 new OleDbParameter("@nTargetGradeID", OleDbType.Numeric,10),
										 new OleDbParameter("@sPeriodID",OleDbType.VarChar,10),
										 new OleDbParameter("@sTaskCode",OleDbType.VarChar,50),
										 new OleDbParameter("@nSampleLevel",OleDbType.SmallInt),
										 new OleDbParameter("@sFormulaLeft", OleDbType.VarChar, 4000),
										 new OleDbParameter("@sFormulaRight", OleDbType.VarChar, 4000),
										 new OleDbParameter("@sRemark", OleDbType.VarChar, 4000)
									 };
			// Convert.ToUInt32 throws OverflowException for a negative ID, and Convert.ToInt16
			// does the same for a level above 32767, so such input fails before the procedure
			// call.
			parms[0].Value = Convert.ToUInt32(data["nTargetGradeID"]);
			parms[1].Value = Convert.ToString(data["sPeriodID"]);
			parms[2].Value = Convert.ToString(data["sTaskCode"]);
			parms[3].Value = Convert.ToInt16(data["nSampleLevel"]);
			parms[4].Value = Convert.ToString(data["sFormulaLeft"]);
			parms[5].Value = Convert.ToString(data["sFormulaRight"]);
			parms[6].Value = Convert.ToString(data["sRemark"]);
			
			int result;
			try
			{
				result = this.dbAccess.ExecuteNonQuery(true,OrganizeUnitType.NetReport,CommandType.StoredProcedure,"spModifyTargetGrade",parms);				
			}
			catch(Exception E)
			{
				throw E;
			}
			return result;
		}

		//取得子表涉及的时间期
		public DataSet GetModelPeriod(string sTaskCode,int SampleLevel,int nTableType)
		{
			// nTableType fills the procedure's bIsBaseSample parameter. It is passed by position
			// after task code and level.
			OleDbParameter[] param = {
										new OleDbParameter("@sTaskCode",OleDbType.VarChar,50),
										new OleDbParameter("@SampleLevel",OleDbType.SmallInt),
										new OleDbParameter("@bIsBaseSample",OleDbType.SmallInt)
									};
			param[0].Value = sTaskCode;
			param[1].Value = SampleLevel;
			param[2].Value = nTableType;
			try
			{
				return dbAccess.ExecuteDataset(true,OrganizeUnitType.NetReport,CommandType.StoredProcedure,"GetSampleTableModelPeriod",param);
			}
			catch(Exception Error)
			{
				throw Error;
			}
		}
		
		//指定时间期
		public DataSet SelectPeriod(string sTaskCode,int SampleLevel,int nTableType,
			string sPeriodID)
		{
			// Same inputs as GetModelPeriod plus a period ID, which is bound third, between level
			// and the table-type flag.
			OleDbParameter[] param = {
										new OleDbParameter("@sTaskCode",OleDbType.VarChar,50),
										new OleDbParameter("@SampleLevel",OleDbType.SmallInt),
										new OleDbParameter("@sPeriodID",OleDbType.VarChar,10),
										new OleDbParameter("@bIsBaseSample",OleDbType.SmallInt)
									};
			param[0].Value = sTaskCode;
			param[1].Value = SampleLevel;
			param[2].Value = sPeriodID;
			param[3].Value = nTableType;
			try
			{
				return dbAccess.ExecuteDataset(true,OrganizeUnitType.NetReport,CommandType.StoredProcedure,"SelectPeriod",param);
			}
			catch(Exception Error)
			{
				throw Error;
			}
		}
		
		//取得子表所属项目的第1张子表
		public DataSet Query1STSampleTableOfTask(string sTaskCode,string sPeriodID,int nTableType)
		{
			// nTableType again fills bIsBaseSample; the procedure receives task code, period and
			// that flag in this order.
			OleDbParameter[] parms = {
										 new OleDbParameter("@sTaskCode", OleDbType.VarChar, 50),
										 new OleDbParameter("@sPeriodID", OleDbType.VarChar, 10),
										 new OleDbParameter("@bIsBaseSample",OleDbType.SmallInt)
									};
			parms[0].Value = sTaskCode;
			parms[1].Value = sPeriodID;
			parms[2].Value = nTableType;

			try
			{
				return dbAccess.ExecuteDataset(true,OrganizeUnitType.NetReport,CommandType.StoredProcedure,"spQuery1STSampleTableOfTask",parms);
			}
			catch(Exception Error)
			{
				throw Error;
			}
		}

		//删除公式
		public int DeleteSampleTableFormula(int nFormulaID)
		{
			int i;
			// Uses its own local builder instead of the shared member. The ID is concatenated as
			// digits, so only formula rows with that nFormulaID are deleted, and their count is
			// returned.
			StringBuilder SQLBuilder=new StringBuilder();
			SQLBuilder.Append("Delete From Formulas Where nFormulaID=");
			SQLBuilder.Append(nFormulaID.ToString());
			
			try
			{
				i=dbAccess.ExecuteNonQuery(true,OrganizeUnitType.NetReport,CommandType.Text,SQLBuilder.ToString());
			}
			catch(Exception Error)
			{
				throw Error;
			}
			return i;

		}
		
		//查询子表的所有表间公式
		public DataSet QuerySampleTableAllFormula(string sTaskCode,string sPeriodID,int nTableType,int nSampleLevel)
		{
			// This call sends no formula type. The table type fills bIsBaseSample and is bound
			// before the level.
			OleDbParameter[] parms = {
										 new OleDbParameter("@sTaskCode", OleDbType.VarChar, 50),
										 new OleDbParameter("@sPeriodID", OleDbType.VarChar, 10),
										 new OleDbParameter("@bIsBaseSample",OleDbType.SmallInt),
										 new OleDbParameter("@nSampleLevel",OleDbType.SmallInt)
									};
			parms[0].Value = sTaskCode;
			parms[1].Value = sPeriodID;
			parms[2].Value = nTableType;
			parms[3].Value = nSampleLevel;
			
			try
			{
				return dbAccess.ExecuteDataset(true,OrganizeUnitType.NetReport,CommandType.StoredProcedure,"spQuerySampleTableAllFormula",parms);
			}
			catch(Exception Error)
			{
				throw Error;
			}
		}

		//查询子表的特定表间公式
		public DataSet QuerySampleTableFormula(string sTaskCode,string sPeriodID,int nTableType,int nFormulaType,int nSampleLevel)
		{
			// Adds nFormulaType between the table-type flag and the level; the five values are
			// passed by position in this order.
			OleDbParameter[] parms = {
										 new OleDbParameter("@sTaskCode", OleDbType.VarChar, 50),
										 new OleDbParameter("@sPeriodID", OleDbType.VarChar, 10),
										 new OleDbParameter("@bIsBaseSample",OleDbType.SmallInt),
										 new OleDbParameter("@nFormulaType",OleDbType.SmallInt),
										 new OleDbParameter("@nSampleLevel",OleDbType.SmallInt)
									};
			parms[0].Value = sTaskCode;
			parms[1].Value = sPeriodID;
			parms[2].Value = nTableType;
			parms[3].Value = nFormulaType;
			parms[4].Value = nSampleLevel;
			
			try
			{
				return dbAccess.ExecuteDataset(true,OrganizeUnitType.NetReport,CommandType.StoredProcedure,"spQuerySampleTableFormula",parms);
			}
			catch(Exception Error)
			{
				throw Error;
			}
		}

		

		//查询表的表间公式的数量
		public DataSet QuerySampleTableTargetTable(string sTaskCode,string sPeriodID,int nSampleLevel,bool bIsBaseSample)
		{
			OleDbParameter[] parms = {
										 new OleDbParameter("@sTaskCode", OleDbType.VarChar, 50),
										 new OleDbParameter("@sPeriodID", OleDbType.VarChar, 10),
										 new OleDbParameter("@nSampleLevel",OleDbType.SmallInt),
										 new OleDbParameter("@bIsBaseSample",OleDbType.SmallInt)
									};
			parms[0].Value = sTaskCode;
			parms[1].Value = sPeriodID;
			parms[2].Value = nSampleLevel;
			// The bool is sent as the SmallInt 1 for true and 0 for false.
			if(bIsBaseSample)
				parms[3].Value = 1;
			else
				parms[3].Value = 0;
			
			try
			{  
				return dbAccess.ExecuteDataset(true,OrganizeUnitType.NetReport,CommandType.StoredProcedure,"spQuerySampleTableTargetTableCount",parms);
			}
			catch(Exception Error)
			{
				throw Error;
			}
		}


		#region 添加基础子表（特殊子表），录入和统计子表不用调用这个接口
		/// <summary>
		/// 保存子表信息
		/// </summary>
		public int 
			SaveSampleTableInfo(int sTaskCode,string sSampleCode,string sSampleName,
			int nSampleLevel,int nParentID,bool bIsChange,bool bIsBaseSample,
			bool bIsStop,bool bIsSupper,int SampleType)
		{

			try
			{
				OleDbParameter[] parms={
										   new OleDbParameter("@sSampleCode",OleDbType.Numeric,10),
										   new OleDbParameter("@sTaskCode",OleDbType.Numeric,10),
										   new OleDbParameter("@sSampleCode",OleDbType.VarChar,50),
										   new OleDbParameter("@sSampleName",OleDbType.VarChar,60),
										   new OleDbParameter("@nSampleLevel",OleDbType.SmallInt),
										   new OleDbParameter("@nParentID",OleDbType.Numeric,10),
										   new OleDbParameter("@bIsChange",OleDbType.Integer),
										   new OleDbParameter("@bIsBaseSample",OleDbType.Integer),
										   new OleDbParameter("@bIsStop",OleDbType.Integer),
										   new OleDbParameter("@bIsSupper",OleDbType.Integer)
									   };
				// A new key is fetched from DBAccess.GetNewID for the sSampleCode column of
				// SampleTable before the insert, and bound as the first parameter.
				parms[0].Value=DBAccess.GetNewID("SampleTable","sSampleCode");;
				parms[1].Value=sTaskCode;
				parms[2].Value=sSampleCode;
				parms[3].Value=sSampleName;
				parms[4].Value=nSampleLevel;
				parms[5].Value=nParentID;
				parms[6].Value=bIsChange;
				parms[7].Value=bIsBaseSample;
				parms[8].Value=bIsStop;
				parms[9].Value=bIsSupper;

				dbAccess.ExecuteNonQuery(true,OrganizeUnitType.NetReport,CommandType.StoredProcedure,
					"spAddNewBaseSampleTableInfo",parms);
			}
			catch(Exception Error)
			{
				throw Error;
			}
			return ErrorID;
		}
		#endregion


		#region 任务管理-项目设置-基础子表录入
		#region 基础子表设置
		//设置子表修改
		public DataSet QuerySampleTableInfo(string strTaskCode,int nSampleLevel,int nTableType,string strPeriodID)
		{
			OleDbParameter[] param = null;
			try
			{
				param  = new OleDbParameter[]{
												 new OleDbParameter("@sTaskCode",OleDbType.VarChar,50),
												 new OleDbParameter("@nSampleLevel",OleDbType.SmallInt),
												 new OleDbParameter("@bIsBaseSample",OleDbType.SmallInt),
												 new OleDbParameter("@sPeriodID",OleDbType.VarChar,10)
											 };
				// The table type fills bIsBaseSample, and the period is bound last, after level
				// and flag.
				param[0].Value = strTaskCode;
				param[1].Value = nSampleLevel;
				param[2].Value = nTableType;
				param[3].Value = strPeriodID;
				return dbAccess.ExecuteDataset(true,OrganizeUnitType.NetReport,CommandType.StoredProcedure,"spQuerySampleTableInfo",param);
			}
			catch (Exception error)
			{
				throw error;
			}
		}
		#endregion 基础子表设置
		#endregion 任务管理-项目设置-基础子表录入

		#region 任务管理-项目设置-项目结构-行浮动子表增加子表
		//行浮动子表获取最大行
		public DataSet QueryRowFloatTable(int sPeriodID,int sSampleCode)
		{
			OleDbParameter[] param = new OleDbParameter[]{
															 new OleDbParameter("@sPeriodID",OleDbType.Numeric,10),
															 new OleDbParameter("@sSampleCode",OleDbType.Numeric,10),
															 new OleDbParameter("@nSampleType",OleDbType.SmallInt)
														 };
			param[0].Value = sPeriodID;
			param[1].Value = sSampleCode;
			// The sample-type parameter is fixed at 1 for every call, so only the period and
			// sample code vary.
			param[2].Value = 1;
			try
			{
				return dbAccess.ExecuteDataset(true,OrganizeUnitType.NetReport,CommandType.StoredProcedure,"spQueryRowFloatSampleTableInfo",param);
			}
			catch (Exception error)
			{
				throw error;
			}
		}
		#endregion 任务管理-项目设置-项目结构-行浮动子表增加子表

		#region 任务管理-项目设置-项目菜单-录入员名称设置
		//查询界于sTaskCode和sTaskCode+3之间的datacell中的赋予权限的值
		public DataSet QueryDataCell(int sTaskCode)
		{
			// The integer task code is bound as a Numeric parameter of precision 10 and passed to
			// spQuerySampleTableDataCell.
			OleDbParameter[] parms = {new OleDbParameter("@sTaskCode", OleDbType.Numeric, 10)};
			parms[0].Value = sTaskCode;
			try
			{
				return dbAccess.ExecuteDataset(true,OrganizeUnitType.NetReport,CommandType.StoredProcedure,"spQuerySampleTableDataCell",parms);
			}
			catch(Exception Error)
			{
				throw Error;
			}
		}
		#endregion 任务管理-项目设置-项目菜单-录入员名称设置

		//移动子表页删除公式
		public int DeletePeriodTableMode(OleDbConnection oleCon,OleDbTransaction oleTs,string sPeriodID,string sTaskCode,string sSampleCode,int nSampleLevel)
		{
			// Clears the shared builder. The three string keys are bound to the ? markers in the
			// order period, task code, sample code, and the level is concatenated as digits.
			SQLBuilder.Remove(0,SQLBuilder.Length);	
			SQLBuilder.Append("delete PeriodTableMode ");
			SQLBuilder.Append("where sPeriodID=?");
			SQLBuilder.Append(" and sTaskCode=?");
			SQLBuilder.Append(" and sSampleCode=?");
			SQLBuilder.Append(" and nSampleLevel="); 
			SQLBuilder.Append(nSampleLevel);
			OleDbParameter[] parms={TextParam("@sPeriodID",sPeriodID),TextParam("@sTaskCode",sTaskCode),TextParam("@sSampleCode",sSampleCode)};
			try
			{
				// Returns the number of PeriodTableMode rows removed for that sub-table in that
				// period and level.
				return dbAccess.ExecuteNonQuery(true,OrganizeUnitType.NetReport,oleCon,oleTs,
					CommandType.Text,SQLBuilder.ToString(),parms);
			}
			catch(Exception Error)
			{
				throw Error;
			}
		}

        //删除同时显示表的关系
        public int DeletePeriodTableMode(string sPeriodID,string sTaskCode,string sSampleCode,int nSampleLevel)
        {
            // Forwards to the transactional overload with a null connection and transaction, which
            // leaves their handling to dbAccess.
            return DeletePeriodTableMode(null,null,sPeriodID,sTaskCode,sSampleCode,nSampleLevel);
        }
	}
}

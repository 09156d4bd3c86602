/*
 * Data-access methods for a reporting system: each one builds a SQL statement or fills
 * stored-procedure parameters, sends it through the shared dbAccess field, and returns a DataSet,
 * a DataTable, an affected-row count or nothing. Text values are inlined as quoted literals after
 * EscapeSql doubles their single quotes, and bracketed database names go through EscapeSqlName.
 * The SQLBuilder field is shared state that each method either replaces with a new builder or
 * clears before appending, so calls on one instance must not overlap. Methods that take an
 * OleDbConnection and OleDbTransaction run inside the caller's transaction; the rest let dbAccess
 * supply the connection. The folder import in ModifyPeriodTableDoc matches each .doc file to a
 * unit and a sample table, then stores its bytes through the per-file overload.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Data.OleDb;
using Common.Business;
using Common.Utility;
using Common.DatabaseAccess;
using System.IO;

namespace FenroRix.NetReport.Task
{
	public partial class SampleTableCtrl
	{
		private int ErrorID;
		/// <summary>
		/// Runs every statement in this class; each call passes true and OrganizeUnitType.Hainan
		/// ahead of the command type and text.
		/// </summary>
		private DBAccess dbAccess;
		/// <summary>
		/// Shared statement buffer; a method either assigns a new builder or calls Remove(0,
		/// Length) on the existing one before appending, so no text carries over from an earlier
		/// call.
		/// </summary>
		private StringBuilder SQLBuilder;

		/// <summary>
		/// Doubles each single quote so the value can sit inside a '...' literal, e.g. ab'c becomes
		/// ab''c; null stays null, and StringBuilder.Append(null) appends nothing.
		/// </summary>
		private static string EscapeSql(string value)
		{
			return value == null ? null : value.Replace("'", "''");
		}

		/// <summary>
		/// Doubles each closing bracket so a name placed inside [...] ends only at the bracket the
		/// caller writes, e.g. a]b becomes a]]b.
		/// </summary>
		private static string EscapeSqlName(string value)
		{
			return value == null ? null : value.Replace("]", "]]");
		}

		#region 样表级次配置表项查询修改删除

		#region 删除集成报告关联层级信息
		/// <summary>
		/// Removes every association row for this task and department level and returns the
		/// affected-row count, which is 0 when nothing matched; it starts a fresh builder, so it
		/// does not depend on earlier calls.
		/// </summary>
		public int DeleteSampleAndDeptLevel(string strTaskCode,int nDeptLevel)
		{
			this.SQLBuilder = new StringBuilder(1024);
			this.SQLBuilder.Append("delete from SampleAndDeptLevel where sTaskCode='")
				.Append(EscapeSql(strTaskCode))
				.Append("' and nDeptLevel=")
                .Append(nDeptLevel);

			try
			{
				return dbAccess.ExecuteNonQuery (true,OrganizeUnitType.Hainan,
					CommandType.Text,
					this.SQLBuilder.ToString());
			}
			catch(Exception ex)
			{
				throw ex;
			}
			
		}
		#endregion

		#region 修改样表级次与部门级次关联
		/// <summary>
		/// Passes a null connection and transaction, which sends the update down the branch that
		/// lets dbAccess open its own connection.
		/// </summary>
		public int ModifySampleAndDeptLevel(string strTaskCode,int nSampleLevel,int nDeptLevel)
		{
			return this.ModifySampleAndDeptLevel (strTaskCode,nSampleLevel,nDeptLevel,null,null);
		}
		/// <summary>
		/// Sends the task code (VarChar up to 50) and both levels (SmallInt) to the stored
		/// procedure spModifySampleAndDeptLevel and returns its affected-row count.
		/// </summary>
		public int ModifySampleAndDeptLevel(string strTaskCode,int nSampleLevel,int nDeptLevel,
			OleDbConnection oleCon,OleDbTransaction oleTs)
		{
            OleDbParameter[] parms = new OleDbParameter[]
				{
					new OleDbParameter("@sTaskCode", OleDbType.VarChar, 50),
					new OleDbParameter("@nSampleLevel", OleDbType.SmallInt),
					new OleDbParameter("@nDeptLevel", OleDbType.SmallInt)
				};
						
			parms[0].Value=strTaskCode;
			parms[1].Value=nSampleLevel;
			parms[2].Value=nDeptLevel;

			try
			{
				// With no connection the update runs on its own; with one, the caller's connection
				// and transaction are used, so the update commits or rolls back together with the
				// caller's other work.
				if(oleCon == null)
				{
                    return dbAccess.ExecuteNonQuery(true, OrganizeUnitType.Hainan,
                        CommandType.StoredProcedure, "spModifySampleAndDeptLevel", parms);                    
				}
				else
				{
                    return dbAccess.ExecuteNonQuery(true, OrganizeUnitType.Hainan,
                        oleCon, oleTs, CommandType.StoredProcedure,
                        "spModifySampleAndDeptLevel", parms);
				}
			}
			catch(Exception ex)
			{
				throw ex;
			}
		}
		#endregion

		#region 增删改查样表级次与部门级次关联
		#region 查询关联,按Levelname关联级次名称原样表名称2004-07-02

		/// <summary>
		/// 查询关联
		/// </summary>
		/// <param name="strTaskCode"></param>
		/// <returns></returns>
		public DataSet QuerySampleAndDeptLevel(string strTaskCode)
		{
			// Clears the existing builder in place rather than creating a new one.
			this.SQLBuilder.Remove (0,this.SQLBuilder.Length);
            // The inner join keeps only association rows whose sample level has a LevelName row
            // for the same task, and adds that level's sLevelName to each row; results are sorted
            // by sample level, then department level.
            this.SQLBuilder.Append("select A.*,B.sLevelName from SampleAndDeptLevel A inner join LevelName B on A.sTaskCode=B.sTaskCode and A.nSampleLevel=B.nLevel where A.sTaskCode='")
				.Append(EscapeSql(strTaskCode))
				.Append("' order by A.nSampleLevel,A.nDeptLevel");
			
			try
			{
				return dbAccess.ExecuteDataset(true,OrganizeUnitType.Hainan,CommandType.Text,this.SQLBuilder.ToString());
			}
			catch(Exception ex)
			{
				throw ex;
			}
		}
		#endregion

        #region 判断当前样表是否为顶层样表
        /// <summary>
        /// 判断当前样表是否为顶层样表
        /// </summary>
        /// <param name="strTaskCode">任务编码</param>
        /// <param name="nSampleLevel">样表级次</param>
        /// <returns>是true,否false</returns>
        public bool IsSuperLevel(string strTaskCode, int nSampleLevel)
        {
            // Counts rows of this task and sample level flagged bIsSuper = 1 under the sPeriodId
            // condition; the tab characters are only whitespace inside the SQL text.
            string sql = " SELECT COUNT(*) FROM PeriodTable  Where sTaskCode ='" + EscapeSql(strTaskCode)
                + "' AND sPeriodId = '' " 
                + "\t\tAND nSampleLevel =" + nSampleLevel
                + " AND bIsSuper = 1";

            // COUNT(*) returns a single scalar, which is converted to int here.
            int iCount = Convert.ToInt32(this.dbAccess.ExecuteScalar(true,
                OrganizeUnitType.Hainan, CommandType.Text, sql, null));

            // Any positive count gives true, so duplicate flagged rows still count as top level;
            // zero rows gives false.
            if (iCount > 0)
            {
                return true;
            }
            return false;
        }
        #endregion 

		/// <summary>
		/// 按样表级次查询(得到比指定级次小的级别)
		/// </summary>
		/// <param name="strTaskCode"></param>
		/// <param name="nLevel"></param>
		/// <returns></returns>
		public DataSet QuerySuperiorSampleAndDeptLevel(string strTaskCode,int nLevel,
			bool bIsSampleLevel)
		{
			this.SQLBuilder.Remove (0,this.SQLBuilder.Length);
			this.SQLBuilder.Append("select * from SampleAndDeptLevel where sTaskCode='")
				.Append(EscapeSql(strTaskCode));
			// The flag picks the column used by both the filter and the ORDER BY. For example,
			// nLevel = 3 with true gives "nSampleLevel<3 order by nSampleLevel", which returns
			// levels 1 and 2 in ascending order. The closing quote of the task code is appended
			// together with the comparison.
			if(bIsSampleLevel)
				this.SQLBuilder.Append("' and nSampleLevel<");
			else
				this.SQLBuilder.Append("' and nDeptLevel<");
			this.SQLBuilder.Append(nLevel).Append(" order by ");
			if(bIsSampleLevel)
				this.SQLBuilder.Append("nSampleLevel");
			else
				this.SQLBuilder.Append("nDeptLevel");

			try
			{
				return dbAccess.ExecuteDataset(true,OrganizeUnitType.Hainan,
					CommandType.Text,this.SQLBuilder.ToString());
			}
			catch(Exception ex)
			{
				throw ex;
			}
		}

		/// <summary>
		/// 按样表级次查询(得到比指定级次大的级别)
		/// </summary>
		/// <param name="strTaskCode"></param>
		/// <param name="nLevel"></param>
		/// <returns></returns>
		public DataSet QueryJuniorSampleAndDeptLevel(string strTaskCode,int nLevel,
			bool bIsSampleLevel)
		{
			this.SQLBuilder.Remove (0,this.SQLBuilder.Length);
			this.SQLBuilder.Append("select * from SampleAndDeptLevel where sTaskCode='")
				.Append(EscapeSql(strTaskCode));
			// Mirror of the superior query using ">". For example, nLevel = 3 with false gives
			// "nDeptLevel>3 order by nDeptLevel", so only deeper department levels come back, in
			// ascending order.
			if(bIsSampleLevel)
				this.SQLBuilder.Append("' and nSampleLevel>");
			else
				this.SQLBuilder.Append("' and nDeptLevel>");
			this.SQLBuilder.Append(nLevel).Append(" order by ");
			if(bIsSampleLevel)
				this.SQLBuilder.Append("nSampleLevel");
			else
				this.SQLBuilder.Append("nDeptLevel");

			try
			{
				return dbAccess.ExecuteDataset(true,OrganizeUnitType.Hainan,
					CommandType.Text,this.SQLBuilder.ToString());
			}
			catch(Exception ex)
			{
				throw ex;
			}
		}

		/// <summary>
		/// 按样表级次查询(得到指定级次的级别)
		/// </summary>
		/// <param name="strTaskCode"></param>
		/// <param name="nLevel"></param>
		/// <param name="bIsSampleLevel">查询样表级次还是部门级次</param>
		/// <returns></returns>
		public DataSet QuerySampleAndDeptLevel(string strTaskCode,int nLevel,bool bIsSampleLevel)
		{
			this.SQLBuilder.Remove (0,this.SQLBuilder.Length);
			this.SQLBuilder.Append("select * from SampleAndDeptLevel where sTaskCode='")
				.Append(EscapeSql(strTaskCode));
			// Exact-level match with no ORDER BY, so the database decides the row order.
			if(bIsSampleLevel)
				this.SQLBuilder.Append("' and nSampleLevel=");
			else
				this.SQLBuilder.Append("' and nDeptLevel=");
			this.SQLBuilder.Append(nLevel);

			try
			{
				return dbAccess.ExecuteDataset(true,OrganizeUnitType.Hainan,
					CommandType.Text,this.SQLBuilder.ToString());
			}
			catch(Exception ex)
			{
				throw ex;
			}
		}

		/// <summary>
		/// 查询单位
		/// </summary>
		/// <param name="strTaskCode"></param>
		/// <param name="strUnitCode"></param>
		/// <returns></returns>
		public DataSet QueryUnit(string strTaskCode,string strUnitCode)
		{
			// Resolves the unit in three lookups: the task gives its unit class code, the class
			// code together with the unit code gives nUnitID, and the id then selects the Unit
			// row.
			this.SQLBuilder=new StringBuilder(1024);

			//先查询任务对应的单位分类
			DataRow dtRow=this.QueryTask(strTaskCode).Tables[0].Rows[0];
			if(SysUtil.IsDBNull(dtRow) || SysUtil.IsNull(dtRow))
			{
				throw new Exception("任务编码对应的任务不存在");
			}

			// The same unit code is matched together with the task's unit class in UnitClsAndUnit,
			// so the class found here narrows the next lookup.
			string strUnitClsCode=Convert.ToString(dtRow["sUnitClsCode"]);

			dtRow=this.QueryUnitClsAndUnit(strUnitClsCode,strUnitCode).Tables[0].Rows[0];
			if(SysUtil.IsDBNull(dtRow) || SysUtil.IsNull(dtRow))
			{
				throw new Exception("单位编码对应的单位不存在");
			}

			// This id is the only key used by the final Unit query.
			int nUnitID=Convert.ToInt32(dtRow["nUnitID"]);

			return this.QueryUnit(nUnitID);
		}
		
		/// <summary>
		/// Selects Unit rows by numeric id; the integer is appended without quotes.
		/// </summary>
		public DataSet QueryUnit(int nUnitID)
		{
			this.SQLBuilder=new StringBuilder(1024);

			this.SQLBuilder.Append("select * from Unit where nUnitID=").Append(nUnitID);

			try
			{
				return dbAccess.ExecuteDataset(true,OrganizeUnitType.Hainan,
					CommandType.Text,this.SQLBuilder.ToString());
			}
			catch(Exception ex)
			{
				throw ex;
			}
		}

		/// <summary>
		/// Returns the UnitClsAndUnit rows that pair this class code with this unit code; both
		/// values are escaped before inlining.
		/// </summary>
		public DataSet QueryUnitClsAndUnit(string sUnitClsCode,string sUnitCode)
		{
			this.SQLBuilder=new StringBuilder(1024);

			this.SQLBuilder.Append("select * from UnitClsAndUnit where sUnitClsCode='")
				.Append(EscapeSql(sUnitClsCode))
				.Append("' and sUnitCode='")
                .Append(EscapeSql(sUnitCode))
				.Append("'");

			try
			{
				return dbAccess.ExecuteDataset(true,OrganizeUnitType.Hainan,
					CommandType.Text,this.SQLBuilder.ToString());
			}
			catch(Exception ex)
			{
				throw ex;
			}
		}
		#endregion

		#endregion

		#region 初始菜单数据
		//查询操作员
		public DataSet QueryOperator(string sOperatorName)
		{
			// Returns Operator rows whose name matches exactly, or an empty table when none match.
			this.SQLBuilder=new StringBuilder(1024);

			this.SQLBuilder.Append("select * from Operator where sOperatorName='")
                .Append(EscapeSql(sOperatorName)).Append("'");

			try
			{
				return dbAccess.ExecuteDataset(true,OrganizeUnitType.Hainan,
					CommandType.Text,this.SQLBuilder.ToString());
			}
			catch(Exception ex)
			{
				throw ex;
			}
		}
		#endregion

		#region 样表合计建模相关

		#region 得到目标主分类名称，附加结构

		public int QueryTargetTable(string strTargetClsCode,
			string strTargetCode,int nSampleLevel,bool bIsSuperior)
		{
			return 0;
		}
		#endregion

		#region 更改公式定义的SQL
		/// <summary>
		/// 更改公式定义的SQL
		/// </summary>
		/// <param name="oleCon"></param>
		/// <param name="oleTs"></param>
		/// <param name="nFormulaID">公式ID</param>
		/// <param name="sFormulaSQL">公式SQL</param>
		/// <param name="nFormulaOrder">公式顺序</param>
		/// <returns></returns>
		public int UpdateFormulasSQL(OleDbConnection oleCon,OleDbTransaction oleTs,
			int nFormulaID,string sFormulaSQL,int nFormulaOrder)
		{
			// The formula's SQL is stored as data inside a string literal. EscapeSql doubles its
			// quotes, so the column receives the original text unchanged. Every value is inlined,
			// which is why an empty parameter array is passed. The update runs in the caller's
			// transaction and returns 0 when nFormulaID matches no row.
			this.SQLBuilder=new StringBuilder(1024);
			this.SQLBuilder.Append("update Formulas set sFormulaSQL='")
				.Append(EscapeSql(sFormulaSQL)).Append("',nFormulaOrder=").Append(nFormulaOrder)
				.Append(" where nFormulaID=").Append(nFormulaID);

			try
			{
				return this.dbAccess.ExecuteNonQuery(true,OrganizeUnitType.Hainan,
					oleCon,oleTs,CommandType.Text,this.SQLBuilder.ToString(),
					new OleDbParameter[0]);
			}
			catch(Exception ex)
			{
				throw ex;
			}
		}
		#endregion

		#region 维护入口
		/// <summary>
		/// 恢复数据库
		/// </summary>
		/// <param name="strDBName">数据库名称</param>
		/// <param name="strRestoreFile">备份文件路径</param>
		/// <param name="strMDF">主数据库中原始文件名</param>
		/// <param name="strMDFPath">主数据库存放路径</param>
		/// <param name="strLDF">日志数据库中原始文件名</param>        
		/// <param name="strLDFPath">日志数据库存放路径</param>
		public void RestoreSQLServerDB(string strDBName,string strRestoreFile,
			string strMDF,string strMDFPath,string strLDF,string strLDFPath)
		{
			// Builds RESTORE DATABASE ... WITH MOVE. Each MOVE relocates a logical file recorded
			// in the backup (strMDF for data, strLDF for the log) to a new physical path on the
			// server. The logical names can be read with QueryRestoreFile.
			this.SQLBuilder=new StringBuilder(1024);
            SQLBuilder.Append("RESTORE DATABASE [").Append(EscapeSqlName(strDBName)).Append("] FROM DISK='")
					.Append(EscapeSql(strRestoreFile)).Append("' WITH MOVE '").Append(EscapeSql(strMDF)).Append("' TO '")
					.Append(EscapeSql(strMDFPath)).Append("',MOVE '").Append(EscapeSql(strLDF)).Append("' TO '")
					.Append(EscapeSql(strLDFPath)).Append("'");

            try
			{
				// The affected-row count is discarded because the method returns nothing; failures
				// reach the caller as exceptions.
				this.dbAccess.ExecuteNonQuery(true,
					OrganizeUnitType.Hainan,CommandType.Text,
                    this.SQLBuilder.ToString());
			}
			catch(Exception ex)
			{
				throw ex;
			}
		}

		public DataSet QueryRestoreFile(string strFilePath)
		{
			this.SQLBuilder=new StringBuilder(1024);
			// RESTORE FILELISTONLY reads the backup without restoring it and returns one row per
			// contained file, including its logical name, which is what the MOVE clauses in
			// RestoreSQLServerDB need.
			this.SQLBuilder.Append("RESTORE FILELISTONLY FROM DISK='")
				.Append(EscapeSql(strFilePath)).Append("'");

			try
			{
				return this.dbAccess.ExecuteDataset(true,
					OrganizeUnitType.Hainan,CommandType.Text,
					this.SQLBuilder.ToString());

			}
			catch(Exception ex)
			{
				throw ex;
			}
		}

		/// <summary>
		/// 查询远程目录
		/// </summary>
		/// <returns></returns>
		public DataSet QueryRemoteFixedDrives()
		{
			this.SQLBuilder=new StringBuilder(1024);
			// xp_fixeddrives reports the fixed drives of the database server, with free space in
			// MB, not those of the calling machine.
			this.SQLBuilder.Append("EXEC master..xp_fixeddrives");

			try
			{
				return this.dbAccess.ExecuteDataset(true,OrganizeUnitType.Hainan,
					CommandType.Text,this.SQLBuilder.ToString());

			}
			catch(Exception ex)
			{
				throw ex;
			}
		}

		/// <summary>
		/// 查询远程子目录
		/// </summary>
		/// <param name="strDirCommand"></param>
		/// <returns></returns>
		public DataSet QueryRemoteSubContent(string strDirCommand)
		{
			this.SQLBuilder=new StringBuilder(1024);

			DataSet ds=null;
			try
			{
				this.SQLBuilder.Append("exec master..xp_cmdshell ").Append(strDirCommand);

                ds = this.dbAccess.ExecuteDataset(true, OrganizeUnitType.Hainan,
					CommandType.Text,this.SQLBuilder.ToString());
			}
			catch(Exception ex)
			{
                throw ex;
			}

			return ds;
		}

		/// <summary>
		/// 备份数据库
		/// </summary>
		/// <param name="strDBName">数据库名</param>
		/// <param name="strFilePath">备份文件路径和名称</param>
		public void BackupSQLServerDB(string strDBName,string strFilePath)
		{
			this.SQLBuilder=new StringBuilder(1024);
            // WITH INIT overwrites the backup sets already in the target file instead of
            // appending, so afterward the file holds only this backup.
            this.SQLBuilder.Append("Backup Database [").Append(EscapeSqlName(strDBName)).Append("] to disk = '")
                .Append(EscapeSql(strFilePath)).Append("' with init");
            try
			{
                this.dbAccess.ExecuteNonQuery(true,
                    OrganizeUnitType.Hainan,CommandType.Text,
                    this.SQLBuilder.ToString());
			}
			catch(Exception ex)
			{
				throw ex;
			}
		}
		#endregion
		#region 查询原始和临时汇总文件的信息
		/// <summary>
		/// 查询原始和临时汇总文件的信息
		/// </summary>
		/// <param name="nFileID">原始汇总文件ID</param>
		/// <returns></returns>
		public DataSet QuerySummaryTempAndFile(int nFileID)
		{
			this.SQLBuilder=new StringBuilder();
			// The inner join pairs each file with its temp record on nTempID and returns the
			// columns of both tables; a file without a matching temp row is left out.
			this.SQLBuilder.Append("select A.*,B.* from SummaryReportTemp A inner join ")
				.Append("SummaryReportFile B ").Append("on A.nTempID=B.nTempID ")
				.Append("where nFileID=").Append(nFileID);
			try
			{
				return dbAccess.ExecuteDataset(true,OrganizeUnitType.Hainan,
					CommandType.Text,this.SQLBuilder.ToString());
			}
			catch(Exception ex)
			{
				throw ex;
			}
		}
		#endregion

		#region 查询原始汇总文件的信息
		/// <summary>
		/// 查询原始汇总文件的信息
		/// </summary>
		/// <param name="nFileID">原始汇总文件ID</param>
		/// <returns></returns>
		public DataSet QuerySummaryReportFile(int nFileID)
		{
			this.SQLBuilder=new StringBuilder();
			// Returns the file row with this id, or an empty table when the id does not exist.
			this.SQLBuilder.Append("select * from SummaryReportFile where nFileID=")
				.Append(nFileID);
			try
			{
				return dbAccess.ExecuteDataset(true,OrganizeUnitType.Hainan,
					CommandType.Text,this.SQLBuilder.ToString());
			}
			catch(Exception ex)
			{
				throw ex;
			}
		}
		#endregion

		#region 删除源文件记录
		/// <summary>
		/// 删除源文件记录
		/// </summary>
		/// <param name="nFileID">原始汇总文件ID</param>
		/// <returns></returns>
		public int DeleteSummaryReportFile(int nFileID)
		{
			this.SQLBuilder=new StringBuilder();
			// Uses the T-SQL DELETE ... FROM form; the returned count is 0 when the id does not
			// exist.
			this.SQLBuilder.Append("delete SummaryReportFile from SummaryReportFile where nFileID=")
				.Append(nFileID);
			try
			{
				return dbAccess.ExecuteNonQuery(true,OrganizeUnitType.Hainan,
					CommandType.Text,this.SQLBuilder.ToString());
			}
			catch(Exception ex)
			{
				throw ex;
			}
		}
		#endregion

		
		#region 权限首次加载数据

		#region 按组查询权限
		public DataSet QueryOperGroupAndPopedom(int nOperGroupID,string sTaskCode,
            int nPopedomID)
		{
			this.SQLBuilder=new StringBuilder();
			// Returns the group's permission rows for this task and permission id, or an empty
			// table when no such row exists.
			this.SQLBuilder.Append("select * from OperGroupAndPopedom where nOperGroupID=")
				.Append(nOperGroupID)
				.Append(" and sTaskCode='")
				.Append(EscapeSql(sTaskCode)).Append("' ")
				.Append("and nPopedomID=").Append(nPopedomID);

			try
			{
				return dbAccess.ExecuteDataset(true,OrganizeUnitType.Hainan,
					CommandType.Text,this.SQLBuilder.ToString());
			}
			catch(Exception ex)
			{
				throw ex;
			}
		}
		#endregion

		#region 按操作员查询权限
		public DataSet QueryOperAndPopedom(int nOperatorID,string sTaskCode,
            int nPopedomID,bool bIsAdd)
		{
			this.SQLBuilder=new StringBuilder();
			// bIsAdd is written as 1 or 0 because appending a bool directly would insert the text
			// True or False into the SQL.
			this.SQLBuilder.Append("select * from OperAndPopedom where nOperatorID=")
				.Append(nOperatorID)
				.Append(" and sTaskCode='")
				.Append(EscapeSql(sTaskCode)).Append("' ")
				.Append("and nPopedomID=").Append(nPopedomID)
				.Append(" and bIsAdd=").Append(bIsAdd ? 1 : 0);

			try
			{
				return dbAccess.ExecuteDataset(true,OrganizeUnitType.Hainan,
					CommandType.Text,this.SQLBuilder.ToString());
			}
			catch(Exception ex)
			{
				throw ex;
			}
		}
		#endregion
		#endregion

		#region 自动汇总
		#region 最大样表
		/// <summary>
		/// 最大样表
		/// </summary>
		/// <param name="strTaskCode"></param>
		/// <param name="bIsBaseSample">是否为基层样表</param>
		/// <returns>最大样表</returns>
		public DataSet QueryMaxSampleTable(string strTaskCode,bool bIsBaseSample)
		{
			this.SQLBuilder=new StringBuilder();
			// SysUtil.ShowSampleName decides whether the real name or sSampleAlias is returned;
			// the alias is renamed to sSampleName, so callers read the same column either way.
			if(SysUtil.ShowSampleName())
				this.SQLBuilder.Append("select distinct A.sSampleCode,sSampleName,nSampleLevel,sPeriodId from PeriodTable A inner join ");
			else
				this.SQLBuilder.Append("select distinct A.sSampleCode,sSampleName=sSampleAlias,nSampleLevel,sPeriodId from PeriodTable A inner join ");
			// The subquery collects the distinct sample codes of this task that have the given
			// base-sample flag. The outer query then returns every distinct code, name, level and
			// period row of those samples in the task, ordered by level, code and period.
			this.SQLBuilder.Append("(select distinct(sSampleCode) from PeriodTable where sTaskCode='")
				.Append(EscapeSql(strTaskCode)).Append("' and bIsBaseSample=")
				.Append(bIsBaseSample ? 1 : 0).Append(") B ")
				.Append("on A.sSampleCode=B.sSampleCode ")
				.Append("where A.sTaskCode='")
				.Append(EscapeSql(strTaskCode)).Append("' order by nSampleLevel,A.sSampleCOde,sPeriodId");
			try
			{
				return dbAccess.ExecuteDataset(true,OrganizeUnitType.Hainan,
					CommandType.Text,this.SQLBuilder.ToString());
			}
			catch(Exception ex)
			{
				throw ex;
			}
		}
		
		/// <summary>
		/// 将向导文件导入到数据库
		/// </summary>
		/// <param name="sTaskCode"></param>
		/// <param name="sPeriodId"></param>
		/// <param name="nSampleLevel"></param>
		/// <param name="strFullPath"></param>
		/// <param name="oleCon"></param>
		/// <param name="oleTs"></param>
		/// <param name="bIsClient"></param>
		/// <param name="dtUnit"></param>
		/// <param name="strLoadUnitCode"></param>
		public void ModifyPeriodTableDoc(string sTaskCode,string sPeriodId,int nSampleLevel,
			string strFullPath,OleDbConnection oleCon,OleDbTransaction oleTs, int bIsClient,
			DataTable dtUnit,string strLoadUnitCode )
		{
			// Only files whose upper-cased extension equals this value are imported, so .doc and
			// .DOC both pass; the same length is used to strip the suffix.
			string strExtension=".DOC";
			//获取任务名称 ID
			int ID;
			string sSql = "select sTaskName from Task where sTaskCode='" +  EscapeSql(sTaskCode)+"'";
			// The task name is read once, inside the caller's transaction, and becomes the stored
			// name of every file imported in this run.
			string sDocName = (this.dbAccess.ExecuteScalar(true,
				OrganizeUnitType.Hainan, oleCon, oleTs, CommandType.Text, sSql)).ToString();
			//取出该目录路径下所有文件
			DirectoryInfo dInfo=new  DirectoryInfo(strFullPath);
			// GetFiles lists only the folder's own files, not those in subfolders.
			FileInfo[] filesInfo=dInfo.GetFiles();
			string fileName;
			int vReadBz;
			string sampleCode;
			int iStart;//左括号开始位置
			int iEnd;  //右括号位置
			string sUnitCode;
			DataView dv=dtUnit.DefaultView;
			for (int i=0;i<filesInfo.Length;i++)
			{	
				sUnitCode="";
				//检查是否是word文档
				if (filesInfo[i].Extension.ToUpper() != strExtension) 
					continue;
				fileName = filesInfo[i].Name;
				//去掉.doc后缀
				fileName = fileName.Substring(0,fileName.Length - strExtension.Length);
				// In client mode every file is tied to the first row of dtUnit. The file is
				// skipped when the table is empty, when a load unit code is given and differs from
				// that row's code, or when either bHaveThisUnit or bSameUnitName is "0".
				if(bIsClient==1)//客户端
				{
					if(dtUnit.Rows.Count<=0)
						continue;
					if(strLoadUnitCode!=""&&dtUnit.Rows[0]["sUnitCode"].ToString() !=strLoadUnitCode)
						continue;
					if(dtUnit.Rows[0]["bHaveThisUnit"].ToString()=="0" || dtUnit.Rows[0]["bSameUnitName"].ToString()=="0")
						continue;
					sUnitCode=dtUnit.Rows[0]["sUnitCode"].ToString();
				}
				else//客户端管理端
				{
					// Otherwise the name must start with a bracketed unit code. For example,
					// "[A01]Report(S1)" gives iStart 0 and iEnd 4, so sUnitCode is "A01" and the
					// rest is "Report(S1)". The test iEnd<=1 rejects "[]", and iEnd>=Length-1
					// rejects a name with nothing after the bracket.
					iStart=fileName.IndexOf("[");
					if(iStart!=0)
						continue;
					iEnd=fileName.IndexOf("]");
					if(iEnd<=1||iEnd>=fileName.Length-1)
						continue;
					sUnitCode=fileName.Substring(1,iEnd-1);
					if(strLoadUnitCode!=""&&sUnitCode !=strLoadUnitCode)
						continue;
					fileName=fileName.Substring(iEnd+1);

					
					// Setting RowFilter on dtUnit.DefaultView changes that shared view, and the
					// filter is still set on it after this method returns; quotes are doubled here
					// just as in SQL literals.
					dv.RowFilter="sUnitCode ='"+EscapeSql(sUnitCode)+"'";
					if(dv.Count==0|| dv[0]["bHaveThisUnit"].ToString()=="0" || dv[0]["bSameUnitName"].ToString()=="0")
						continue;

				}
				

				// A trailing "(code)" holds the sample code. For "Report(S1)", LastIndexOf gives 6
				// and the length is 10, so Substring(7, 10-6-2) yields "S1". Only the last opening
				// parenthesis counts.
				vReadBz = fileName.LastIndexOf("(");
				if(fileName.EndsWith(")")&& vReadBz > -1)
				{
					sampleCode =fileName.Substring(vReadBz+1,fileName.Length - vReadBz - 2);
					string sSampleTableName=this.GetSampleTableNameFromCode(sTaskCode,
						sampleCode,sPeriodId,nSampleLevel,oleCon,oleTs);
					// A sample code that yields no table name causes the file to be skipped.
					if(sSampleTableName=="")
						continue;
					// The stored name becomes the task name followed by the sample table name in
					// parentheses; a file with no code suffix is stored under the bare task name.
					fileName=sDocName + "(" + sSampleTableName+")";
				}
				else
				{
					sampleCode=string.Empty;
					fileName=sDocName;
				}

				// A new PeriodTableDoc id is drawn on the same connection and transaction before
				// each file is written.
				ID=DBAccess.GetNewID("PeriodTableDoc",
					"ID",oleCon,oleTs);
				this.ModifyPeriodTableDoc(ID,sTaskCode, sPeriodId, nSampleLevel,
					sampleCode,sUnitCode,fileName,filesInfo[i].FullName,	
					oleCon,oleTs);
			}
		}
		/// <summary>
		/// 将文件导入到数据库
		/// </summary>
		/// <param name="ID"></param>
		/// <param name="sTaskCode"></param>
		/// <param name="sPeriodId"></param>
		/// <param name="nSampleLevel"></param>
		/// <param name="sSampleCode"></param>
		/// <param name="sUnitCode"></param>
		/// <param name="sDocName"></param>
		/// <param name="strDocPath"></param>
		/// <param name="oleCon"></param>
		/// <param name="oleTs"></param>
		public void ModifyPeriodTableDoc(int ID,string sTaskCode,string sPeriodId,
			int nSampleLevel,string sSampleCode,string sUnitCode,string sDocName, 
			string strDocPath, OleDbConnection oleCon,OleDbTransaction oleTs)
		{
			// Reads the whole file into a byte array sized to its length and closes the file
			// before any database work starts.
			FileStream docFile=File.Open(strDocPath,FileMode.Open); 
			byte[] docBinary=new byte [docFile.Length]; 
			docFile.Read(docBinary,0,(int)docFile.Length); 
			docFile.Close();
			// Period id is limited to 10 characters, document name to 255, and the binary
			// parameter is sized to the exact file length.
			OleDbParameter[] parms = new OleDbParameter[]
					{
						new OleDbParameter("@sTaskCode", OleDbType.VarChar,50),
                        new OleDbParameter("@sPeriodId", OleDbType.VarChar,10),
                        new OleDbParameter("@nSampleLevel", OleDbType.Integer),
                        new OleDbParameter("@sSampleCode", OleDbType.VarChar,50),
                        new OleDbParameter("@sUnitCode", OleDbType.VarChar,50),
						new OleDbParameter("@sDocName", OleDbType.VarChar,255),
						new OleDbParameter("@oleDocument", OleDbType.VarBinary,docBinary.Length)
					};

			parms[0].Value=sTaskCode;
			parms[1].Value=sPeriodId;
			parms[2].Value=nSampleLevel;
			parms[3].Value=sSampleCode;
			parms[4].Value=sUnitCode;
			parms[5].Value=sDocName;
			parms[6].Value=docBinary;
			try
			{
                DataSet oDs = this.dbAccess.ExecuteDataset(true,
					OrganizeUnitType.Hainan,
					oleCon,oleTs,CommandType.StoredProcedure,
					"ModifyPeriodTableDoc",parms);

                // The procedure must return at least one row. A ReturnBz of "-1", or an empty
                // result, raises "写入文件失败"; any other ReturnBz value counts as success.
                if (oDs.Tables[0].Rows.Count > 0)
                {
                    if (oDs.Tables[0].Rows[0]["ReturnBz"].ToString() == "-1")
                    {
                        throw new Exception("写入文件失败");
                    }
                }
                else
                {
                    throw new Exception("写入文件失败");
                }
			}
			catch(Exception ex)
			{
				throw ex;
			}
		}

		#endregion

		/// <summary>
		/// 按任务编码，期间ID，单位编码，样表级次查询
		/// </summary>
		/// <param name="strTaskCode"></param>
		/// <param name="strPeriodID"></param>
		/// <param name="strUnitCode"></param>
		/// <param name="nSampleLevel"></param>
		/// <returns></returns>
		public DataSet QueryAutoReportTemp(string strTaskCode,string strPeriodID,
			string strUnitCode,int nSampleLevel)
		{
			// Exact match on task, period, unit and sample level; strings are escaped and the
			// level is inlined as a number.
			this.SQLBuilder=new StringBuilder();
			this.SQLBuilder.Append("select * from AutoReportTemp where sTaskCode='")
				.Append(EscapeSql(strTaskCode)).Append("' and sPeriodID='")
				.Append(EscapeSql(strPeriodID)).Append("' and sUnitCode='")
				.Append(EscapeSql(strUnitCode)).Append("' and nSampleLevel=")
				.Append(nSampleLevel);

			try
			{
				return dbAccess.ExecuteDataset(true,OrganizeUnitType.Hainan,
					CommandType.Text,this.SQLBuilder.ToString());
			}
			catch(Exception ex)
			{
				throw ex;
			}
		}
		#endregion
	
		#region 查询目标临时汇总文件
		//查询任务所用的所有期间临时文件名称
		public DataSet QuerySummaryReportTemp(string strTaskCode,
			string strUnitCode,int nSampleLevel)
		{
			// Covers every period of the task, since sPeriodID is not filtered; rows come back in
			// nTempID order.
			this.SQLBuilder=new StringBuilder();
			this.SQLBuilder.Append("select * from SummaryReportTemp where sTaskCode='")
				.Append(EscapeSql(strTaskCode)).Append("' and sUnitCode='")
				.Append(EscapeSql(strUnitCode)).Append("' and nSampleLevel=")
				.Append(nSampleLevel)
				.Append(" order by nTempID");

			try
			{
				return dbAccess.ExecuteDataset(true,OrganizeUnitType.Hainan,
					CommandType.Text,this.SQLBuilder.ToString());
			}
			catch(Exception ex)
			{
				throw ex;
			}
		}
		#endregion

		#region 查询原始汇总文件
		/// <summary>
		/// 查询原始汇总文件
		/// </summary>
		/// <param name="strTaskCode"></param>
		/// <param name="strPeriodID"></param>
		/// <param name="strUnitCode"></param>
		/// <param name="nSampleLevel"></param>
		/// <returns></returns>
		public DataSet QuerySummaryReportFile(string strTaskCode,string strPeriodID,
			string strUnitCode,int nSampleLevel)
		{
			this.SQLBuilder=new StringBuilder();
			// Unlike the single-id overload, this returns every file for the task, period, unit
			// and level combination, in nFileID order.
			this.SQLBuilder.Append("select * from SummaryReportFile where sTaskCode='")
				.Append(EscapeSql(strTaskCode)).Append("' and sPeriodID='")
				.Append(EscapeSql(strPeriodID)).Append("' and sUnitCode='")
				.Append(EscapeSql(strUnitCode)).Append("' and nSampleLevel=")
				.Append(nSampleLevel)
				.Append(" order by nFileID");
			try
			{
				return dbAccess.ExecuteDataset(true,OrganizeUnitType.Hainan,
					CommandType.Text,this.SQLBuilder.ToString());
			}
			catch(Exception ex)
			{
				throw ex;
			}
		}
		#endregion		

		#region 机构主分类定义，和附加结构
		/// <summary>
		/// 查询机构分类
		/// </summary>
		/// <returns>机构分类</returns>
		public DataSet QueryUnitCls()
		{
			// Returns every unit class with no filter.
			string sSql = "SELECT * FROM UnitCls";
			try
			{
				return dbAccess.ExecuteDataset(true, OrganizeUnitType.Hainan, 
					CommandType.Text, sSql);
			}
			catch (Exception exp)
			{
				throw exp;
			}			
		}

		/// <summary>
		/// 查询机构分类
		/// </summary>
		/// <param name="sUnitClsCode">机构分类编码</param>
		/// <returns>有特定机构分类编码的机构分类</returns> 
		public DataSet QueryUnitCls(string sUnitClsCode)
		{
			string sSql = " SELECT * FROM UnitCls where sUnitClsCode='" + EscapeSql(sUnitClsCode) + "'";
			try
			{
				return dbAccess.ExecuteDataset(true, OrganizeUnitType.Hainan, 
					CommandType.Text, sSql);
			}
			catch (Exception exp)
			{
				throw exp;
			}
		}

		/// <summary>
		/// 查询机构分类的附加结构
		/// </summary>
		/// <param name="sUnitClsCode">机构分类编码</param>
		/// <returns>机构分类的附加结构</returns> 
		public DataSet QueryUnitFieldStruct(string sUnitClsCode)
		{
			// Ordering by nFieldNum returns the append fields in their defined sequence.
			string sSql = " SELECT * FROM UnitFieldStruct where sUnitClsCode='" + 
				EscapeSql(sUnitClsCode) + "' order by nFieldNum";
			try
			{
				return dbAccess.ExecuteDataset(true, OrganizeUnitType.Hainan, 
					CommandType.Text, sSql);
			}
			catch (Exception exp)
			{
				throw exp;
			}
		}
		#endregion

		#region 字典相关
		/// <summary>
		/// 查询字典大类 
		/// </summary>
		/// <returns></returns>
		public DataSet QueryEnumBigCls()
		{
			// Returns every dictionary major class with no filter.
			string sSql = " SELECT * FROM EnumBigCls";
			try
			{
				return dbAccess.ExecuteDataset(true, OrganizeUnitType.Hainan, 
					CommandType.Text, sSql);
			}
			catch (Exception exp)
			{
				throw exp;
			}
		}
		/// <summary>
		/// 查询字典大类 
		/// </summary>
		/// <returns></returns>
		public DataSet QueryEnumBigCls(string sEnumBigClsCode)
		{
			string sSql = " SELECT * FROM EnumBigCls where sEnumBigClsCode='" +  
				EscapeSql(sEnumBigClsCode)  + "'";
			try
			{
				return dbAccess.ExecuteDataset(true, OrganizeUnitType.Hainan, 
					CommandType.Text, sSql);
			}
			catch (Exception exp)
			{
				throw exp;
			}
		}
		
		/// <summary>
		/// 查询字典小类 
		/// </summary>
		/// <returns></returns>
		public DataSet QueryEnumCls(string sEnumBigClsCode)
		{
			// Returns all minor classes under one major class.
			string sSql = " SELECT * FROM EnumCls where sEnumBigClsCode='" 
				+ EscapeSql(sEnumBigClsCode) + "'";
			try
			{
				return dbAccess.ExecuteDataset(true, OrganizeUnitType.Hainan, 
					CommandType.Text, sSql);
			}
			catch (Exception exp)
			{
				throw exp;
			}
		}

		/// <summary>
		/// 查询字典的字典项 
		/// </summary>
		/// <returns></returns>
		public DataSet QueryEnum(string sEnumBigClsCode)
		{
			// Filters by major class only, so items from every minor class of that major class
			// come back together.
			string sSql = " SELECT * FROM Enum where sEnumBigClsCode='" + EscapeSql(sEnumBigClsCode) + "'";
			try
			{
				return dbAccess.ExecuteDataset(true, OrganizeUnitType.Hainan, 
					CommandType.Text, sSql);
			}
			catch (Exception exp)
			{
				throw exp;
			}
		}
		
		/// <summary>
		/// 查询字典小类的附加结构 
		/// </summary>
		/// <returns></returns>
		public DataSet QueryEnumClsFieldStruct(string sEnumBigClsCode, string sEnumClsCode)
		{
			// Both class codes must match; rows are ordered by nFieldNum.
			string sSql = " SELECT * FROM EnumClsFieldStruct where sEnumBigClsCode='" 
				+ EscapeSql(sEnumBigClsCode) + "' and sEnumClsCode='" + EscapeSql(sEnumClsCode) + "' order by nFieldNum";
			try
			{
				return dbAccess.ExecuteDataset(true, OrganizeUnitType.Hainan, 
					CommandType.Text, sSql);
			}
			catch (Exception exp)
			{
				throw exp;
			}
		}
		#endregion

		#region 机构新增,修改，删除，查询
		/// <summary>
		/// 查询单位分类的附加字段
		/// </summary>
		/// <param name="strUnitClsCode">单位分类编码</param>
		/// <param name="con">数据库连接</param>
		/// <param name="ts">事务</param>
		/// <returns>特定单位分类的附加字段</returns>
		public DataTable QueryUnitClsAppendField(string strUnitClsCode, 
			OleDbConnection con, OleDbTransaction ts)
		{
			// Runs in the caller's transaction and returns the first table directly; unlike
			// QueryUnitFieldStruct, it applies no ORDER BY.
			string sSql = " SELECT * FROM UnitFieldStruct WHERE sUnitClsCode = '" 
				+ EscapeSql(strUnitClsCode) + "'";
			try
			{
				return (dbAccess.ExecuteDataset(true, OrganizeUnitType.Hainan, 
					con, ts, CommandType.Text, sSql)).Tables[0];
			}
			catch (Exception exp)
			{
				throw exp;
			}
		}

		/// <summary>
		/// 查询指标分类的附加字段
		/// </summary>
		/// <param name="strTargetClsCode">指标分类编码</param>
		/// <param name="con">数据库连接</param>
		/// <param name="ts">事务</param>
		/// <returns>特定指标分类的附加字段</returns>
		public DataTable QueryTargetClsAppendField(string strTargetClsCode, 
			OleDbConnection con, OleDbTransaction ts)
		{
			// Same pattern as the unit-class version, applied to TargetFieldStruct within the
			// caller's transaction.
			string sSql = " SELECT * FROM TargetFieldStruct WHERE sTargetClsCode = '" 
				+ EscapeSql(strTargetClsCode) + "'";
			try
			{
				return (dbAccess.ExecuteDataset(true, OrganizeUnitType.Hainan, 
					con, ts, CommandType.Text, sSql)).Tables[0];
			}
			catch (Exception exp)
			{
				throw exp;
			}
		}

		#endregion


		/// <summary>
		/// 查询期间样表对应关系
		/// </summary>
		/// <returns></returns>
		public DataSet QueryPeriodTable(string sTaskCode, string sPeriodID, 
			int nSampleLevel)
		{
			try
			{
				// The statement is built inside the try block, so an error while building it also
				// passes through the catch.
				this.SQLBuilder = new StringBuilder(1024);
				this.SQLBuilder.Append("select * from PeriodTable where sTaskCode='")
					.Append(EscapeSql(sTaskCode)).Append("' and sPeriodID='")
					.Append(EscapeSql(sPeriodID)).Append("' and nSampleLevel=")
					.Append(nSampleLevel);
				return dbAccess.ExecuteDataset(true, OrganizeUnitType.Hainan, 
					CommandType.Text, this.SQLBuilder.ToString());
			}
			catch(Exception exp)
			{
				throw exp;
			}
		}
		#endregion
		
	}
}

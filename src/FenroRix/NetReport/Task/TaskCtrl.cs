/*
 * Creates, deletes, stops, restarts and edits report tasks kept in the Task table, along with the
 * rows other tables hold for each task. Each method builds its own SQL text, runs it and reports
 * the outcome as an integer code; no state is shared between calls. Text values pass through
 * SqlText before they are embedded, and the task code passes through LikeText when it is used in a
 * LIKE pattern. Single statements go through DBAccess. Multi-step deletes run on one OleDb
 * connection inside a single transaction, so they either all commit or are all rolled back.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Data;
using System.Data.OleDb;

using Common.DatabaseAccess;
using Common.Business;
using Common.Utility;


namespace FenroRix.NetReport.Task
{
	/// <summary>
	/// TaskCtrol 修改加入任务级次
	/// </summary>
	public class TaskCtrl
	{

		//新建任务的函数 
		/// <summary>
		/// 必须传入下列值
		/// sTaskCode
		/// sTaskName
		/// sDescription
		/// sDeployUnitName
		/// bIsCheckUp
		/// sUnitClsCode
		/// sTargetClsCode
		/// sTaskPeriodType
		/// bIsGradeBaseTable
		/// bIsGradeStatTable
		/// nBegin
		/// nEnd
		/// sEnumBigClsCode
		/// 
		/// </summary>
		/// <param name="data"></param>
		/// <returns></returns>
		/// 
		public int AddTaskInfo(Hashtable data)
		{
			// Returns 1 if the code is already used, 2 if the name is already used, and 0
			// otherwise. Missing keys do not throw: Convert.ToString gives "", Convert.ToBoolean
			// gives false and Convert.ToInt32 gives 0.
			int retVal = 0;
			string taskCode = (string)data["sTaskCode"];
			string taskName = (string)data["sTaskName"];
			// If the description is null, SqlText returns null, and string concatenation renders
			// that as empty, so the column is stored as ''.
			string Desc = SqlText((string)data["sDescription"]);
			string organ = SqlText((string)data["sDeployUnitName"]);
			bool check = Convert.ToBoolean(data["bIsCheckUp"]);
			string unityclscode = SqlText(Convert.ToString(data["sUnitClsCode"]));
			string targetclscode = SqlText(Convert.ToString(data["sTargetClsCode"]));
			string enumbig = SqlText(Convert.ToString(data["sEnumBigClsCode"]));
			bool baseisrelation = Convert.ToBoolean(data["bIsGradeBaseTable"]);
			bool gradeisrelation = Convert.ToBoolean(data["bIsGradeStatTable"]);
            int nbegin = Convert.ToInt32(data["nBegin"]);
            int nend = Convert.ToInt32(data["nEnd"]);
		    string strPeriodType = SqlText(Convert.ToString(data["sTaskPeriodType"] ));
			string strSql;
					
			// The whole table is read once and serves two purposes: finding the next order number
			// and checking for duplicates.
			strSql = "select * from Task";		//先取考核任务表中的所有任务信息
			DBAccess dbc = new DBAccess();
			DataSet datas = (DataSet)dbc.ExecuteDataset(true,OrganizeUnitType.TxdbServer, CommandType.Text, strSql);

			DataTable tables = datas.Tables[0];
			// The new task goes after the highest existing order. For example, orders 1, 2 and 5
			// give 6, and an empty table gives 1.
			int TaskOrder;
			
			//得到当前任务数，task表中nTaskOrder最大的值加1
			if(tables.Rows.Count == 0)
				TaskOrder = 1;
			else
				TaskOrder = Convert.ToInt32(tables.Compute("max(nTaskOrder)",""))+1;

			
			bool tCodeIsExist = false;			//任务编码是否存在
			bool tNameIsExist = false;			//任务名称是否存在

			// The raw, unescaped values are compared because the stored text is unescaped. "it's"
			// matches a stored "it's", but an escaped "it''s" would not. The C# == operator is
			// case-sensitive, so "abc" and "ABC" are treated as different.
			foreach(DataRow dr in tables.Rows)
			{
				if((string)dr["sTaskCode"] == taskCode)
				{
					tCodeIsExist = true;
				}
				if((string)dr["sTaskName"] == taskName)
				{
					tNameIsExist = true;
				}

			}

			// The code is checked before the name, so when both are duplicates the result is 1.
			if(tCodeIsExist)
			{
				retVal = 1;
				return retVal;
			}
			if(tNameIsExist)
			{
				retVal = 2;
				return retVal;
			}

			// Quotes are escaped only after the comparisons, just before the values are put into
			// SQL.
			taskCode = SqlText(taskCode);
			taskName = SqlText(taskName);

			// The flags are written as 0 or 1, because a C# bool would otherwise be written into
			// the SQL as True or False.
			int bIsCheckUp = 0;
			int bIsGradeBaseTable = 0;
			int bIsGradeStatTable = 0;

			if(baseisrelation == true)
				bIsGradeBaseTable = 1;

			if(check == true)
				bIsCheckUp = 1;

			if(gradeisrelation == true)
				bIsGradeStatTable = 1;
		    string strCheckCode;
		    string strSqls ;
			// sCheckCode is optional, and its column is listed only when the key is present. A
			// present key needs a non-null value, because ToString is called on it.
			if(data.Contains("sCheckCode") )
			{
				strCheckCode = SqlText(data["sCheckCode"].ToString ());

				// bIsRelease is inserted as 0, so every new task starts unreleased.
				strSqls = "insert into task(sTaskCode,sTaskName,sDescription,bIsRelease,sDeployUnitName,bIsCheckUp,";
				strSqls += "sUnitClsCode,sTargetClsCode,bIsGradeBaseTable,bIsGradeStatTable,sEnumBigClsCode,nTaskOrder,nBegin,nEnd,sPeriodType,sCheckCode) ";
				strSqls += "values('" +taskCode +"','" + taskName+"','"+Desc+"',0,'"+organ +"'," ;
				strSqls += bIsCheckUp+",'"+unityclscode+"','"+targetclscode+"',";
				strSqls += bIsGradeBaseTable+","+bIsGradeStatTable+",'"+enumbig+"',"+TaskOrder+","+ nbegin+","+nend+",'"+strPeriodType +"','"+strCheckCode +"')";
			
			}
			else
			{
				strSqls = "insert into task(sTaskCode,sTaskName,sDescription,bIsRelease,sDeployUnitName,bIsCheckUp,";
				strSqls += "sUnitClsCode,sTargetClsCode,bIsGradeBaseTable,bIsGradeStatTable,sEnumBigClsCode,nTaskOrder,nBegin,nEnd,sPeriodType) ";
				strSqls += "values('" +taskCode +"','" + taskName+"','"+Desc+"',0,'"+organ +"'," ;
				strSqls += bIsCheckUp+",'"+unityclscode+"','"+targetclscode+"',";
				strSqls += bIsGradeBaseTable+","+bIsGradeStatTable+",'"+enumbig+"',"+TaskOrder+","+ nbegin+","+nend+",'"+strPeriodType +"')";
			}

			int retInt = dbc.ExecuteNonQuery(true, OrganizeUnitType.TxdbServer, CommandType.Text, strSqls);
			if(retInt == 1)
				retVal = 0;

			return retVal;
		}

		//删除任务的函数
		public int DeleteTaskInfo(Hashtable data)
		{
			// Returns 8 if the user cancels, 4 if any statement fails (after the rollback), and 0
			// on success.
			int ret = 0;
	
			string taskCode = SqlText(Convert.ToString(data["sTaskCode"]));

			//判断是否已经发布过
			DBAccess dbc = new DBAccess();

			string strSqlStat = "select bIsRelease,bIsSuper from Task where sTaskCode='" + taskCode+"'";
			DataSet dsStat = (DataSet)dbc.ExecuteDataset(true, OrganizeUnitType.TxdbServer,CommandType.Text, strSqlStat);
		
			// Column 0 is bIsRelease. The task row must exist, because Rows[0] is read without
			// checking.
			short nStat = Convert.ToInt16(dsStat.Tables[0].Rows[0][0]);
			
			//任务已经发布过
			if(nStat == (short)1)
			{
				// The confirmation dialog appears only for released tasks. Cancel returns before
				// any table is changed.
				if(SysUtil.InfomationMsg("任务已经发布过，仍然要删除吗？")==DialogResult.Cancel)
				{				
					return 8;
				}
			}



			// A dedicated connection and transaction group all the drops and deletes, so either
			// they all commit or none of them do.
			OleDbConnection myConnection = new OleDbConnection(ConfigManager.GetDefaultConnectonString());
			myConnection.Open();
			OleDbCommand cmd = new OleDbCommand();
			OleDbTransaction myTran = myConnection.BeginTransaction(IsolationLevel.ReadCommitted);
			cmd.Connection = myConnection;
			cmd.Transaction = myTran;

			try
			{
				
				DataSet ds= new DataSet();
				string likeCode = LikeText(taskCode);
				// Finds the per-task data tables by name prefix plus the task code plus an
				// underscore. The escaped code and the "[_]" (an underscore, not a wildcard) keep
				// code "A" from matching tables of task "AB".
				cmd.CommandText = "SELECT name FROM  dbo.sysobjects WHERE name like 'DataNum"+likeCode+"[_]%' "+
					"UNION ALL "+
					"SELECT name FROM  dbo.sysobjects WHERE name like 'DataRound"+likeCode+"[_]%' "+
					"UNION ALL "+
					"SELECT name FROM  dbo.sysobjects WHERE name like 'DataBalance"+likeCode+"[_]%' "+
					"UNION ALL "+
					"SELECT name FROM  dbo.sysobjects WHERE name like 'DataChar"+likeCode+"[_]%' "+
					"UNION ALL "+
					"SELECT name FROM  dbo.sysobjects WHERE name like 'DE"+likeCode+"[_]%'";
				
				OleDbDataAdapter myDA = new OleDbDataAdapter(cmd);
				myDA.Fill(ds, "Sample");
				// Each drop has its own empty catch. A table that fails to drop is skipped, and
				// the remaining drops and deletes still run.
				foreach(DataRow myDataRow in ds.Tables[0].Rows)
				{
					try
					{
						cmd.CommandText = "drop table "+Convert.ToString(myDataRow["name"]);
						cmd.ExecuteNonQuery();
					}
					catch{}
				}

				// The later deletes all use the same escaped code in an exact-match WHERE clause,
				// not in a LIKE pattern.
				cmd.CommandText = "delete from AutoReportTemp where sTaskCode='"+taskCode+"'";
				cmd.ExecuteNonQuery();

				cmd.CommandText = "delete from CheckError where sTaskCode='"+taskCode+"'";
				cmd.ExecuteNonQuery();

				cmd.CommandText = "delete from DownTaskList where sTaskCode='"+taskCode+"'";
				cmd.ExecuteNonQuery();
				
				cmd.CommandText = "delete from DunReport where sTaskCode='"+taskCode+"'";
				cmd.ExecuteNonQuery();
				
				// DynamicTarget rows are found through the task's DynamicTemplate rows. This
				// delete must run before DynamicTemplate is cleared, or the subquery would find
				// nothing.
				cmd.CommandText = "delete from DynamicTarget WHERE nTemplateId in (select nTemplateId from DynamicTemplate where sTaskCode ='"+taskCode+"')";
				cmd.ExecuteNonQuery();
				
				cmd.CommandText = "delete from DynamicTemplate where sTaskCode='"+taskCode+"'";
				cmd.ExecuteNonQuery();

				cmd.CommandText = "delete from Formulas where sTaskCode='"+taskCode+"'";
				cmd.ExecuteNonQuery();

				cmd.CommandText = "delete from forcecheck where sTaskCode='"+taskCode+"'";
				cmd.ExecuteNonQuery();

				cmd.CommandText = "delete from LevelName where sTaskCode='"+taskCode+"'";
				cmd.ExecuteNonQuery();

				cmd.CommandText = "delete from OperGroupAndPopedom where sTaskCode='"+taskCode+"'";
				cmd.ExecuteNonQuery();
				cmd.CommandText = "delete from OperAndPopedom where sTaskCode='"+taskCode+"'";
				cmd.ExecuteNonQuery();

				cmd.CommandText = "delete from PeriodTable where sTaskCode='"+taskCode+"'";
				cmd.ExecuteNonQuery();

				cmd.CommandText = "delete from PeriodTableMode where sTaskCode='"+taskCode+"'";
				cmd.ExecuteNonQuery();

				cmd.CommandText = "delete from PeriodTableDoc where sTaskCode='"+taskCode+"'";
				cmd.ExecuteNonQuery();

				cmd.CommandText = "delete from SampleTableVts where sTaskCode='"+taskCode+"'";
				cmd.ExecuteNonQuery();

				cmd.CommandText = "delete from Status where sTaskCode='"+taskCode+"'";
				cmd.ExecuteNonQuery();

				cmd.CommandText = "delete from SampleAndDeptLevel where sTaskCode='"+taskCode+"'";
				cmd.ExecuteNonQuery();

				cmd.CommandText = "delete from SummaryReportTemp where sTaskCode='"+taskCode+"'";
				cmd.ExecuteNonQuery();

				cmd.CommandText = "delete from SummaryReportFile where sTaskCode='"+taskCode+"'";
				cmd.ExecuteNonQuery();

				cmd.CommandText = "delete from SystemLock where sTaskCode='"+taskCode+"'";
				cmd.ExecuteNonQuery();

				cmd.CommandText = "delete from TargetRatio where sTaskCode='"+taskCode+"'";
				cmd.ExecuteNonQuery();

				cmd.CommandText = "delete from TargetBase where sTaskCode='"+taskCode+"'";
				cmd.ExecuteNonQuery();

				cmd.CommandText = "delete from TargetFormula where sTaskCode='"+taskCode+"'";
				cmd.ExecuteNonQuery();

				cmd.CommandText = "delete from TargetData where sTaskCode='"+taskCode+"'";
				cmd.ExecuteNonQuery();
				
				cmd.CommandText = "delete from TargetGrade where sTaskCode='"+taskCode+"'";
				cmd.ExecuteNonQuery();

				cmd.CommandText = "delete from TargetTable where sTaskCode='"+taskCode+"'";
				cmd.ExecuteNonQuery();

				// templatecell rows are found through the template rows in the same way, so this
				// delete has to come before the delete from template.
				cmd.CommandText = "delete from templatecell where nTemplateID in (select nTemplateID from template where sTaskCode='"+taskCode+"')";
				cmd.ExecuteNonQuery();

				cmd.CommandText = "delete from template where sTaskCode='"+taskCode+"'";
				cmd.ExecuteNonQuery();
				
				cmd.CommandText = "delete from TargetStatTemplate where sTaskCode='"+taskCode+"'";
				cmd.ExecuteNonQuery();

				cmd.CommandText = "delete from TargetInModes where sTaskCode='"+taskCode+"'";
				cmd.ExecuteNonQuery();

				cmd.CommandText = "delete from TargetInMode where sTaskCode='"+taskCode+"'";
				cmd.ExecuteNonQuery();

				cmd.CommandText = "delete from TargetRelation where sTaskCode='"+taskCode+"'";
				cmd.ExecuteNonQuery();

				cmd.CommandText = "delete from TargetStatus where sTaskCode='"+taskCode+"'";
				cmd.ExecuteNonQuery();

				cmd.CommandText = "delete from TxfxTemplate where sTaskCode='"+taskCode+"'";
				cmd.ExecuteNonQuery();

				cmd.CommandText = "delete from UnitForReload where sTaskCode='"+taskCode+"'";
				cmd.ExecuteNonQuery();

				cmd.CommandText = "delete from UpDataList where sTaskCode='"+taskCode+"'";
				cmd.ExecuteNonQuery();

				// The Task row is removed last, after every table that refers to its code.
				cmd.CommandText = "delete from Task where sTaskCode='"+taskCode+"'";
				cmd.ExecuteNonQuery();
				
				// Commit runs only if every delete above succeeded; the first exception skips to
				// the catch block.
				myTran.Commit();
				ret = 0;

			}
			catch(Exception error)
			{
				// The rollback undoes the work done so far, the message is logged and code 4 is
				// returned.
				myTran.Rollback();

				Tracing.Log(this, error.Message);
				ret = 4;
			}
			finally
			{
				// The connection is closed on both the success path and the failure path.
				myConnection.Close();
			}
		
			return ret;
		}
	

		//停止任务的函数
		public int StopTaskInfo(Hashtable data)
		{
			// Column 1 of the select is bIsStop, despite the variable's name. Returns 6 if the
			// task is already stopped; otherwise it sets the flag and returns 0. The row count of
			// the update is not checked.
			string taskCode = SqlText(Convert.ToString(data["sTaskCode"]));

			string strSqlStat = "select bIsSuper,bIsStop from Task where sTaskCode='" + taskCode+"'";
			DBAccess dbc = new DBAccess();

			DataSet ds = (DataSet)dbc.ExecuteDataset(true, OrganizeUnitType.TxdbServer, CommandType.Text, strSqlStat);
			short SuperType = Convert.ToInt16(ds.Tables[0].Rows[0][1]);

			if(SuperType == 1)
			{
				return 6;
			}

			string strSql2 = "Update Task set bIsStop=1 where sTaskCode='" + taskCode+"'";
			dbc.ExecuteNonQuery(true, OrganizeUnitType.TxdbServer, CommandType.Text, strSql2);
				
			return 0;
		}
		//恢复任务的函数
		public int RestartTaskInfo(Hashtable data)
		{
			// This mirrors StopTaskInfo. It returns 6 if bIsStop is already 0, and otherwise
			// clears the flag and returns 0.
			string taskCode = SqlText(Convert.ToString(data["sTaskCode"]));
			
			string strSqlStat = "select bIsSuper,bIsStop from Task where sTaskCode='" + taskCode+"'";
			DBAccess dbc = new DBAccess();
			DataSet ds = (DataSet)dbc.ExecuteDataset(true, OrganizeUnitType.TxdbServer,CommandType.Text, strSqlStat);
			short SuperType = Convert.ToInt16(ds.Tables[0].Rows[0][1]);

			if(SuperType == 0)
			{
				return 6;
			}

			string strSql2 = "Update Task set bIsStop=0 where sTaskCode='" + taskCode+"'";
			dbc.ExecuteNonQuery(true, OrganizeUnitType.TxdbServer,CommandType.Text, strSql2);
				
			return 0;
		}

		//修改任务基本信息
		public int ModifyTaskInfo(Hashtable data)
		{
			// Returns 0 on success, 2 if another task already has the name, and 7 if the cleanup
			// transaction fails.
			int retVal = 0;
			string taskCode = SqlText((string)data["sTaskCode"]);
			string taskName = (string)data["sTaskName"];
			string Desc = SqlText((string)data["sDescription"]);
			string organ = SqlText((string)data["sDeployUnitName"]);
			bool check = Convert.ToBoolean(data["bIsCheckUp"]);
			string unityclscode = SqlText(Convert.ToString(data["sUnitClsCode"]));
			string targetclscode = SqlText(Convert.ToString(data["sTargetClsCode"]));
			string enumbig = SqlText(Convert.ToString(data["sEnumBigClsCode"]));
			bool baseisrelation = Convert.ToBoolean(data["bIsGradeBaseTable"]);
			bool gradeisrelation = Convert.ToBoolean(data["bIsGradeStatTable"]);
			// These two flags choose which cleanup branch runs. A missing key converts to 0.
			short nChangeGrade = Convert.ToInt16(data["changeGrade"]);//级次是否修改
			short nChangeTarget = Convert.ToInt16(data["changeTarget"]);//指标是否变动

			int bIsCheckUp = 0;
			int bIsGradeBaseTable = 0;
			int bIsGradeStatTable = 0;
            int nbegin = Convert.ToInt32( data["nBegin"]);
            int nend = Convert.ToInt32(data["nEnd"]);
		    string strPeriodType = SqlText(Convert.ToString(data["sTaskPeriodType"] ));

			//判断是否已生成基础表，如果已生成基础表，任务级次不能修改
			string strSql;
			strSql = "select bIsSuper from Task where sTaskCode='" + taskCode+"'";
			DBAccess dbc = new DBAccess();
			// When bIsSuper is 1, only nBegin and nEnd are written. The name, the flags and the
			// duplicate-name check are all skipped.
			short bIsSuper = Convert.ToInt16(dbc.ExecuteScalar(true,OrganizeUnitType.TxdbServer, CommandType.Text, strSql));


            if (bIsSuper == 1)
            {
                //只能修改起始年月
                string myStrSql ="Update task set nBegin = "+ nbegin+",nEnd = "+ nend+" where sTaskCode='" + taskCode + "'";
                int myretInt = dbc.ExecuteNonQuery(true, OrganizeUnitType.TxdbServer, 
                    CommandType.Text, myStrSql);
                if(myretInt  == 1)
					retVal = 0;

                return retVal;
            }
			
			//判断新的任务名称是否已存在
			strSql = "select * from Task where sTaskCode<>'" + taskCode+"'";
			DataSet ds = (DataSet)dbc.ExecuteDataset(true, OrganizeUnitType.TxdbServer, CommandType.Text, strSql);
			DataTable tbs = ds.Tables[0];
			bool tNameIsExist = false;			//任务名称是否存在

			foreach(DataRow dr in tbs.Rows)
			{
				// As in AddTaskInfo, the raw name is compared, and it is escaped only afterwards.
				if((string)dr["sTaskName"] == taskName)
				{
					tNameIsExist = true;
				}

			}

			if(tNameIsExist)
			{
				retVal = 2;
				return retVal;
			}

			taskName = SqlText(taskName);

			//任务级次不变
			string strSqls ="";

			// When neither flag is set, a single plain update runs without a transaction and
			// without deleting anything.
			if(nChangeGrade == 0 && nChangeTarget == 0)
			{
				if(baseisrelation == true)
					bIsGradeBaseTable = 1;

				if(check == true)
					bIsCheckUp = 1;

				if(gradeisrelation == true)
					bIsGradeStatTable = 1;

				string strCheckCode;
				if(data.Contains("sCheckCode") )
				{
					strCheckCode = SqlText(data["sCheckCode"].ToString ());
					
					strSqls = "Update task set sTaskName='" + taskName+"',sDescription='" + Desc+"'";
					strSqls += ",sDeployUnitName='" + organ;
					strSqls += "',bIsCheckUp=" + bIsCheckUp+",sUnitClsCode='" + unityclscode;
					strSqls += "',sTargetClsCode='" + targetclscode;
					strSqls += "',bIsGradeBaseTable=" + bIsGradeBaseTable+",bIsGradeStatTable=" + bIsGradeStatTable;
					strSqls += ",sEnumBigClsCode='" + enumbig;
					strSqls += "',nBegin = " + nbegin+",nEnd = " + nend;
					strSqls += ",sPeriodType ='" + strPeriodType+ "', sCheckCode='" +strCheckCode+"'";
					strSqls += " where sTaskCode='" + taskCode+"'";
				}
				else
				{
					strSqls = "Update task set sTaskName='" + taskName+"',sDescription='" + Desc+"'";
					strSqls += ",sDeployUnitName='" + organ;
					strSqls += "',bIsCheckUp=" + bIsCheckUp+",sUnitClsCode='" + unityclscode;
					strSqls += "',sTargetClsCode='" + targetclscode;
					strSqls += "',bIsGradeBaseTable=" + bIsGradeBaseTable+",bIsGradeStatTable=" + bIsGradeStatTable;
					strSqls += ",sEnumBigClsCode='" + enumbig;
					strSqls += "',nBegin = " + nbegin+",nEnd = " + nend;
					strSqls += ",sPeriodType ='" + strPeriodType;
					strSqls += "'  where sTaskCode='" + taskCode+"'";
				}

				int retInt = dbc.ExecuteNonQuery(true, OrganizeUnitType.TxdbServer, CommandType.Text, strSqls);
				if(retInt == 1)
					retVal = 0;
			}
			//修改任务级次，删除相应的数据
			else
			{

				// For the other flag combinations, the dependent deletes and the Task update share
				// one transaction.
				OleDbConnection myConnection = new OleDbConnection(ConfigManager.GetDefaultConnectonString());
				myConnection.Open();
				OleDbCommand cmd = new OleDbCommand();
				OleDbTransaction myTran = myConnection.BeginTransaction(IsolationLevel.ReadCommitted);
				cmd.Connection = myConnection;
				cmd.Transaction = myTran;

				//修改分类级次的情况下，从高级次数据往低级次数据进行转换
				//如果把低级次修改为高级次的，，只清楚相关表格的是最低级的。
				if(nChangeGrade == 1 && nChangeTarget == 0)
				{
					// Grade change only: rows with a nonzero nSampleLevel are removed from nine
					// tables, and the rows at level 0 are kept.
					try
					{
						cmd.CommandText = "delete from PeriodTable where sTaskCode='"+taskCode+"' and nSampleLevel<>0";
						cmd.ExecuteNonQuery();

						cmd.CommandText = "delete from PeriodTableMode where sTaskCode='"+taskCode+"' and nSampleLevel<>0";
						cmd.ExecuteNonQuery();

						cmd.CommandText = "delete from Formulas where sTaskCode='"+taskCode+"' and nSampleLevel<>0";
						cmd.ExecuteNonQuery();

						cmd.CommandText = "delete from TargetGrade where sTaskCode='"+taskCode+"' and nSampleLevel<>0";
						cmd.ExecuteNonQuery();

						cmd.CommandText = "delete from TargetTable where sTaskCode='"+taskCode+"' and nSampleLevel<>0";
						cmd.ExecuteNonQuery();

						cmd.CommandText = "delete from forcecheck where sTaskCode='"+taskCode+"' and nSampleLevel<>0";
						cmd.ExecuteNonQuery();

						// LevelName keeps its level in nLevel, not in nSampleLevel.
						cmd.CommandText = "delete from LevelName where sTaskCode='"+taskCode+"' and nLevel<>0";
						cmd.ExecuteNonQuery();

						cmd.CommandText = "delete from SampleTableVts where sTaskCode='"+taskCode+"' and nSampleLevel<>0";
						cmd.ExecuteNonQuery();
						
						cmd.CommandText = "delete from PeriodTableDoc where sTaskCode='"+taskCode+"' and nSampleLevel<>0";
						cmd.ExecuteNonQuery();


						if(baseisrelation == true)
							bIsGradeBaseTable = 1;

						if(check == true)
							bIsCheckUp = 1;

						if(gradeisrelation == true)
							bIsGradeStatTable = 1;
				
						string cs = "";
						string co = "";
						// The CheckCode setter is added only when the key is present; otherwise
						// sCheckCode keeps its stored value.
						if(data.Contains("sCheckCode") )
						{
							cs = SqlText(data["sCheckCode"].ToString ());
							co = "', sCheckCode='";

							cmd.CommandText = "Update task set sTaskName='" + taskName+"',sDescription='" + Desc+"'"+
								",sDeployUnitName='" + organ +
								"',bIsCheckUp=" + bIsCheckUp+",sUnitClsCode='" + unityclscode +
								"',sTargetClsCode='" + targetclscode +
								 "',bIsGradeBaseTable=" + bIsGradeBaseTable+",bIsGradeStatTable=" + bIsGradeStatTable +
								",sEnumBigClsCode='" + enumbig +
								"',nBegin = " + nbegin+",nEnd = " + nend+
								",sPeriodType ='" + strPeriodType +co +cs+"' where sTaskCode='" + taskCode+"'";

						}						
						else
						{
							cmd.CommandText = "Update task set sTaskName='" + taskName+"',sDescription='" + Desc+"'"+
								",sDeployUnitName='" + organ +
								"',bIsCheckUp=" + bIsCheckUp+",sUnitClsCode='" + unityclscode +
								"',sTargetClsCode='" + targetclscode +
								 "',bIsGradeBaseTable=" + bIsGradeBaseTable+",bIsGradeStatTable=" + bIsGradeStatTable +
								",sEnumBigClsCode='" + enumbig +
								"',nBegin = " + nbegin+",nEnd = " + nend+
								",sPeriodType ='" + strPeriodType +"'  where sTaskCode='" + taskCode+"'";
						}
						cmd.ExecuteNonQuery();
							
						myTran.Commit();
						retVal = 0;
					}
					catch(Exception error)
					{
						myTran.Rollback();

						Tracing.Log(this, error.Message);


						// Any failure rolls back all the deletes and the update, and returns code
						// 7.
						retVal = 7;
					}
					finally
					{
						myConnection.Close();
					}
				}


				//修改指标为低性别的情况下，从低级次数据往高级次数据进行转换
				else if(nChangeGrade == 0 && nChangeTarget == 1)
				{					
					try
					{
						// Target change only: formulas of types 4, 5, 6 and 10 are removed at
						// every level, along with the nonzero-level rows of LevelName and
						// SampleTableVts. PeriodTable and TargetTable are left as they are.
						cmd.CommandText = "delete from Formulas where sTaskCode='"+taskCode+"' and (nFormulaType=4 or nFormulaType=5 or nFormulaType=6 or nFormulaType=10)";
						cmd.ExecuteNonQuery();
						
						cmd.CommandText = "delete from LevelName where sTaskCode='"+taskCode+"' and nLevel<>0";
						cmd.ExecuteNonQuery();

						cmd.CommandText = "delete from SampleTableVts where sTaskCode='"+taskCode+"' and nSampleLevel<>0";
						cmd.ExecuteNonQuery();

						if(baseisrelation == true)
							bIsGradeBaseTable = 1;

						if(check == true)
							bIsCheckUp = 1;

						if(gradeisrelation == true)
							bIsGradeStatTable = 1;
				
						string cs = "";
						string co = "";
						if(data.Contains("sCheckCode") )
						{
							cs = SqlText(data["sCheckCode"].ToString ());
							co = "',sCheckCode='";
							cmd.CommandText = "Update task set sTaskName='" + taskName+"',sDescription='" + Desc+"'"+
								",sDeployUnitName='" + organ +
								"',bIsCheckUp=" + bIsCheckUp+",sUnitClsCode='" + unityclscode +
								"',sTargetClsCode='" + targetclscode +
								 "',bIsGradeBaseTable=" + bIsGradeBaseTable+",bIsGradeStatTable=" + bIsGradeStatTable +
								",sEnumBigClsCode='" + enumbig +
								"',nBegin = " + nbegin+",nEnd = " + nend+
								",sPeriodType ='" + strPeriodType +co+cs+
								"' where sTaskCode='" + taskCode+"'";   //单独修改指标的话应该把值保存下来
						}
						else
						{
							cmd.CommandText = "Update task set sTaskName='" + taskName+"',sDescription='" + Desc+"'"+
								",sDeployUnitName='" + organ +
								"',bIsCheckUp=" + bIsCheckUp+",sUnitClsCode='" + unityclscode +
								"',sTargetClsCode='" + targetclscode +
								 "',bIsGradeBaseTable=" + bIsGradeBaseTable+",bIsGradeStatTable=" + bIsGradeStatTable +
								",sEnumBigClsCode='" + enumbig +
								"',nBegin = " + nbegin+",nEnd = " + nend+
								",sPeriodType ='" + strPeriodType +
								"'  where sTaskCode='" + taskCode+"'";
						}
						
						cmd.ExecuteNonQuery();
							
						myTran.Commit();
						retVal = 0;
					}
					catch(Exception error)
					{
						myTran.Rollback();

						Tracing.Log(this, error.Message);

						retVal = 7;
					}
					finally
					{
						myConnection.Close();
					}
				}

				else
				{
					// Every other combination falls here, for example (1,1) or (2,0). It runs the
					// grade-change deletes and the formula-type deletes together.
					try
					{
						cmd.CommandText = "delete from PeriodTable where sTaskCode='"+taskCode+"' and nSampleLevel<>0";
						cmd.ExecuteNonQuery();

						cmd.CommandText = "delete from PeriodTableMode where sTaskCode='"+taskCode+"' and nSampleLevel<>0";
						cmd.ExecuteNonQuery();

						cmd.CommandText = "delete from Formulas where sTaskCode='"+taskCode+"' and nSampleLevel<>0";
						cmd.ExecuteNonQuery();

						cmd.CommandText = "delete from TargetGrade where sTaskCode='"+taskCode+"' and nSampleLevel<>0";
						cmd.ExecuteNonQuery();

						cmd.CommandText = "delete from Formulas where sTaskCode='"+taskCode+"' and (nFormulaType=4 or nFormulaType=5 or nFormulaType=6 or nFormulaType=10)";
						cmd.ExecuteNonQuery();


						// Unlike the grade-only branch, this delete has no level filter and
						// removes all of the task's TargetTable rows.
						cmd.CommandText = "delete from TargetTable where sTaskCode='"+taskCode+"'";
						cmd.ExecuteNonQuery();

						cmd.CommandText = "delete from forcecheck where sTaskCode='"+taskCode+"' and nSampleLevel<>0";
						cmd.ExecuteNonQuery();

						cmd.CommandText = "delete from LevelName where sTaskCode='"+taskCode+"' and nLevel<>0";
						cmd.ExecuteNonQuery();

						cmd.CommandText = "delete from SampleTableVts where sTaskCode='"+taskCode+"' and nSampleLevel<>0";
						cmd.ExecuteNonQuery();

						cmd.CommandText = "delete from PeriodTableDoc where sTaskCode='"+taskCode+"' and nSampleLevel<>0";
						cmd.ExecuteNonQuery();


						if(baseisrelation == true)
							bIsGradeBaseTable = 1;

						if(check == true)
							bIsCheckUp = 1;

						if(gradeisrelation == true)
							bIsGradeStatTable = 1;

						// co and cs stay empty when sCheckCode is missing. For period type X, the
						// text then ends "sPeriodType ='X'  where"; with code C it ends
						// "sPeriodType ='X',sCheckCode='C'  where".
						string cs = "";
						string co = "";
						if(data.Contains("sCheckCode") )
						{
							cs = SqlText(data["sCheckCode"].ToString ());
							co = "',sCheckCode='";
						}
						cmd.CommandText = "Update task set sTaskName='" + taskName+"',sDescription='" + Desc+"'"+
							",sDeployUnitName='" + organ +
							"',bIsCheckUp=" + bIsCheckUp+",sUnitClsCode='" + unityclscode +
							"',sTargetClsCode='" + targetclscode +
							 "',bIsGradeBaseTable=" + bIsGradeBaseTable+",bIsGradeStatTable=" + bIsGradeStatTable +
							",sEnumBigClsCode='" + enumbig +
							"',nBegin = " + nbegin+",nEnd = " + nend+
							",sPeriodType ='" + strPeriodType +co+cs+
							"'  where sTaskCode='" + taskCode+"'";

						cmd.ExecuteNonQuery();
							
						myTran.Commit();
						retVal = 0;
					}
					catch(Exception error)
					{
						myTran.Rollback();

						Tracing.Log(this, error.Message);


						retVal = 7;
					}
					finally
					{
						myConnection.Close();
					}
				}

			}
			
			// The code paths that return 0 all reach this line.
			return retVal;
		}

		//任务排序的函数
		public void SaveTaskOrder(string strTaskCode,int nOrder)
		{
			string strSql;
			// Nothing here checks that the order is unique, so two tasks can share a value.
			// AddTaskInfo only uses the maximum.
			strSql = "update task set nTaskOrder = " + nOrder+" where sTaskCode ='" +SqlText(strTaskCode)+"'";
			DBAccess dbc = new DBAccess();
			dbc.ExecuteNonQuery(true,OrganizeUnitType.TxdbServer, CommandType.Text, strSql);
		}
		/// <summary>
		/// 读系统参数获得上报发布的标志
		/// </summary>
		/// <returns></returns>
		public static short GetSign(string strSql)
		{
			DBAccess Dbc = new DBAccess();

			// Runs whatever SQL the caller passes in and converts the first column of the first
			// row to a short.
			short nSetup = Convert.ToInt16(Dbc.ExecuteScalar(true,OrganizeUnitType.TxdbServer, CommandType.Text, strSql));

			return nSetup;
		}

		/// <summary>
		/// 获得字典表中内容
		/// </summary>
		/// <param name="strSql"></param>
		/// <returns></returns>
		public static string ExecScalar(string strSql)
		{
			DBAccess Dbc = new DBAccess();

			// Returns the scalar result as text, using its ToString form.
			string strSetup =Dbc.ExecuteScalar(true,OrganizeUnitType.TxdbServer, CommandType.Text, strSql).ToString();

			return strSetup;
		}

		public static int GetUsedTargetCount(string sTaskCode)
		{
			DBAccess Dbc = new DBAccess();

			// Counts the task's TargetTable rows. The code is escaped because it is embedded in
			// the SQL.
			int t = Convert.ToInt32(Dbc.ExecuteScalar(true,OrganizeUnitType.TxdbServer, CommandType.Text, 
				"Select count(*) from TargetTable where sTaskCode='" +SqlText(sTaskCode)  + "'"));
			return t;
		}

		//转义SQL字符串中的单引号
		private static string SqlText(string value)
		{
			// Doubles each single quote so the value stays inside a quoted SQL literal; for
			// example, a'b becomes a''b. Null is passed through unchanged.
			return value == null ? null : value.Replace("'", "''");
		}

		//转义LIKE模式中的通配符
		private static string LikeText(string value)
		{
			// "[" is replaced first so that the brackets added by the later replacements are not
			// escaped again. For example, A_1 becomes A[_]1; if "[" were replaced last, the result
			// would be A[[]_]1.
			return value == null ? null : value.Replace("[", "[[]").Replace("%", "[%]").Replace("_", "[_]");
		}

	}
}

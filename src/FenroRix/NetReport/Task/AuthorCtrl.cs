/*
 * Reads and writes operators, operator groups, client users, permissions, unit classes, DunReport
 * reminder rows, SysSetup values and the log table. Each method builds one or a few SQL statements
 * or stored-procedure calls and runs them through the class's single DBAccess instance. String
 * inputs are usually bound through TextParams as positional ? parameters, while integer ids and
 * values taken from GlobalVariable are concatenated into the SQL text. Many methods read
 * GlobalVariable.nOperatorID and GlobalVariable.sLoginUnitClsCode when they are called, so login
 * state must be set first. An operator id of 0 skips their unit-class filtering or permission
 * lookup. Results come back as DataTables, strings, or int codes in which 1 usually means success
 * or "available".
 */
using System;
using System.Data;
using System.Data.OleDb;
using Common.Business;
using Common.Utility;
using DataPersitent;
using Common.DatabaseAccess;

namespace FenroRix.NetReport.Task
{
	/// <summary>
	/// Keeps no state beyond its DBAccess instance, so calls are independent of each other and only
	/// share whatever GlobalVariable holds at the time of each call.
	/// </summary>
	public class AuthorCtrl
	{
		/// <summary>
		/// Every query in the class goes through this one instance, and each call passes it the
		/// same true and OrganizeUnitType.SingleUnit arguments.
		/// </summary>
		private DBAccess dbAccess = new DBAccess();
		public AuthorCtrl()
		{
		}

		/// <summary>
		/// Turns plain strings into OleDb parameters for SQL text that uses ? placeholders, one
		/// parameter per value and in the same order.
		/// </summary>
		private static OleDbParameter[] TextParams(params string[] values)
		{
			OleDbParameter[] parms = new OleDbParameter[values.Length];
			for(int i=0;i<values.Length;i++)
			{
				// OleDb binds text-command parameters by position, so the names @p0, @p1 are only
				// labels. The order of values must match the order of the ? marks in the SQL.
				parms[i] = new OleDbParameter("@p" + i, OleDbType.VarWChar);
				// A null becomes an empty string rather than a database NULL. For example,
				// TextParams(null, "A") binds "" and "A", so a missing value is compared as an
				// empty string.
				parms[i].Value = values[i] == null ? "" : values[i];
			}
			return parms;
		}

		#region 删模版

		/// <summary>
		/// Must run before DeleteTemplateByOperatorID. The join on Template is what locates the
		/// cells, so once the operator's Template rows are gone this statement matches nothing.
		/// Returns the row count that ExecuteNonQuery reports.
		/// </summary>
		public int DeleteTemplateCellByOperatorID(int nOperatorID)
		{
			String strTxt="delete TemplateCell from TemplateCell A inner join Template B on A.nTemplateID=B.nTemplateID where B.nOperatorID="+nOperatorID;			
			return dbAccess.ExecuteNonQuery(true,OrganizeUnitType.SingleUnit,CommandType.Text,strTxt);
		}

		/// <summary>
		/// Removes the operator's template headers. It is meant to be called after its cells have
		/// been removed by DeleteTemplateCellByOperatorID.
		/// </summary>
		public int DeleteTemplateByOperatorID(int nOperatorID)
		{
			String strTxt="delete from Template where nOperatorID="+nOperatorID;			
			return dbAccess.ExecuteNonQuery(true,OrganizeUnitType.SingleUnit,CommandType.Text,strTxt);
		}

		#endregion

		/// <summary>
		/// Returns an OR-joined filter over the task codes of one unit class, ready to be placed
		/// inside a larger WHERE clause.
		/// </summary>
		public String GetTaskInUnitCls(String sUnitClsCode)
		{
			String strSql="select sTaskCode from task where sUnitClsCode=?";
			DataSet myDS=dbAccess.ExecuteDataset(true,OrganizeUnitType.SingleUnit,CommandType.Text,strSql,TextParams(sUnitClsCode));
			// strSql is reused as the result buffer, and its emptiness marks the first row.
			strSql="";
			// For tasks A and B the loop yields "sTaskCode='A' or sTaskCode='B'". With no tasks in
			// the class the result stays an empty string, so callers must handle an empty filter.
			for(int i=0;i<myDS.Tables[0].Rows.Count;i++)
			{
				if (strSql=="")
				{
					strSql="sTaskCode='"+myDS.Tables[0].Rows[i][0].ToString()+"'";
				}
				else
				{
					strSql=strSql+" or sTaskCode='"+myDS.Tables[0].Rows[i][0].ToString()+"'";
				}
			}
			return strSql;
		}

		public String GetUnitClsName(String sUnitClsCode)
		{
			// "无" is the placeholder that IntialOperList writes into operator 0's sUnitClsCode, so
			// it maps straight back to itself without a query.
			if(sUnitClsCode=="无")
			{
				return "无";
			}

			String strSql="select sUnitClsName from UnitCls where sUnitClsCode=?";
			try
			{
				// If no class matches, calling ToString on the scalar throws, and the empty catch
				// below turns that, like any other failure, into an empty string.
				return dbAccess.ExecuteScalar(true,OrganizeUnitType.SingleUnit,CommandType.Text,strSql,TextParams(sUnitClsCode)).ToString();
			}
			catch
			{
			}
			return "";
		}

		/// <summary>
		/// 查询权限
		/// </summary>
		/// <param name="nOperID">要查询的操作员</param>
		/// <param name="nPopeID">要查询的权限</param>
		/// <returns>1--有，0--没有</returns>
		public int HasPop(int nOperID,int nPopeID,String sTaskCode)
		{
            //由于查询程序目前还是跑在评分服务器上的，而评分服务器没有登录操作员，
            //导致提示无权限查询，故此作此改动

            if(nOperID==0)//这是超级用户
			{
				return 1;
			}
			// The operator and permission ids are written into the text, and the task code is
			// bound as the third, positional argument of HasPopeDom.
			String strSql="Execute HasPopeDom " +nOperID+","+nPopeID+",?";
			// The procedure's scalar is parsed as a number, so a non-numeric or missing result
			// throws instead of returning 0.
			return System.Convert.ToInt32(dbAccess.ExecuteScalar(true,OrganizeUnitType.SingleUnit,CommandType.Text,strSql,TextParams(sTaskCode)).ToString());
		}

		/// <summary>
		/// 判断操作员是否具有某一类权限，不区分任务，应用此方法前先要调用程序
		/// </summary>
		/// <param name="nOperatorId"></param>
        /// <param name="nPopedomId"></param>
        /// <returns></returns>
        public int HasPopForAnyTask(int nOperatorId,int nPopedomId)
        {
            // Operator 0 is granted every permission without touching the database.
            if (nOperatorId == 0)
            {
                return 1;
            }
            // Fetches every permission row the procedure returns for this operator, across all
            // tasks. The filtering is then done in memory rather than in SQL.
            string strSql = "Execute GetOperPrePope " + nOperatorId;
            DataTable dTablePopedom = dbAccess.ExecuteDataset(true, OrganizeUnitType.SingleUnit, CommandType.Text, strSql).Tables[0];
            DataView dViewPopedom = dTablePopedom.DefaultView;
            // The DataView filter keeps rows whose nPopedomId equals the requested id. Any match,
            // for any task, means the operator has the permission.
            dViewPopedom.RowFilter = "nPopedomId = " + nPopedomId;
            if (dViewPopedom.Count > 0)
            {
                return 1;
            }
            return 0;
        }

		/// <summary>
		/// 用于查询填报单位权限
		/// </summary>
		/// <param name="strTaskCode"></param>
		/// <param name="nOperID"></param>
		/// <param name="nPopeID"></param>
		/// <returns></returns>
		public int HasPop_UnitCls(String strTaskCode,int nOperID,int nPopeID)
		{
            //由于查询程序目前还是跑在评分服务器上的，而评分服务器没有登录操作员，
            //导致提示无权限查询，故此作此改动
            if (nOperID == 0)//这是超级用户
            {
                return 1;
            }
            // Here the task code is the first positional argument and the two ids follow it, which
            // is a different order from HasPopeDom.
            String strSql="Execute HasPopeDom_UnitCls ?," + nOperID + "," + nPopeID;
			return System.Convert.ToInt32(dbAccess.ExecuteScalar(true,OrganizeUnitType.SingleUnit,CommandType.Text,strSql,TextParams(strTaskCode)).ToString());
		}

		/// <summary>
		/// 删除操作员
		/// </summary>
		/// <param name="nOperID"></param>
		/// <returns>1--全正确</returns>
		public int DeleteOper(int nOperID)
		{
			// Calls the GetOperDelete procedure with the operator id as its only integer
			// parameter.
			OleDbParameter[] parmFormatter = new OleDbParameter[]
				                                 {
					                                 new OleDbParameter("@nOperPre",OleDbType.Integer)
				                                 };
			parmFormatter[0].Value=nOperID;
			dbAccess.ExecuteNonQuery(true,OrganizeUnitType.SingleUnit,CommandType.StoredProcedure,"GetOperDelete",parmFormatter);
			// Returns 1 no matter what the procedure did. A failure reaches the caller only as an
			// exception from ExecuteNonQuery.
			return 1;
		}

		/// <summary>
		/// 删除普通用户
		/// </summary>
		/// <param name="nOperID"></param>
		/// <returns></returns>
		public int DeleteJuniorOper(int nOperID)
		{
			// Client users are removed by their nClientUserId. As with DeleteOper, the 1 returned
			// below does not depend on the row count.
			String strTxt="delete from ClientUser where nClientUserId="+nOperID;			
			dbAccess.ExecuteNonQuery(true,OrganizeUnitType.SingleUnit,CommandType.Text,strTxt);
			return 1;
		}

		/// <summary>
		/// 删除未完成信息表对应的数据
		/// </summary>
		/// <param name="sTaskCode"></param>
		/// <param name="sPeriodID"></param>
		/// <returns></returns>
		public int DeleteDumInfo(string sTaskCode, string sPeriodID)
		{
			int bBoolean;

			// Both task code and period are bound, so only the reminder row for that exact task
			// and period pair is removed.
			string strSql = "delete from DunReport where sTaskCode=? and sPeriodID=?";

			try
			{ 
				dbAccess.ExecuteNonQuery(true,OrganizeUnitType.SingleUnit,CommandType.Text,strSql,TextParams(sTaskCode, sPeriodID));
				bBoolean = 1;
			}
			catch
			{
				// Any database error is swallowed and reported as 0, and 1 means the statement
				// ran.
				bBoolean = 0;
			}
			return bBoolean;
		}

		/// <summary>
		/// 删除操作员组
		/// </summary>
		/// <param name="nOperGroupId"></param>
		/// <param name="nCurOperId"></param>
		/// <returns></returns>
		public int DeleteGrp(int nOperGroupId,int nCurOperId)
		{
			// GetGrpDelete takes the group id and the current operator id, in that order, and
			// returns its own status as a result set.
			OleDbParameter[] parmFormatter = new OleDbParameter[]
				                                 {
					                                 new OleDbParameter("@nOperPre",OleDbType.Integer),
					                                 new OleDbParameter("@nCurOperId",OleDbType.Integer)
				                                 };
			parmFormatter[0].Value=nOperGroupId;
			parmFormatter[1].Value=nCurOperId;
			DataSet myDS=dbAccess.ExecuteDataset(true,OrganizeUnitType.SingleUnit,CommandType.StoredProcedure,"GetGrpDelete",parmFormatter);
			// The status is the first column of the first row. An empty result set throws here
			// instead of returning a code.
			int bBool=System.Convert.ToInt32(myDS.Tables[0].Rows[0][0].ToString());
			return bBool;
		}

		/// <summary>
		/// 判断操作员组名是否已经存在
		/// </summary>
		/// <param name="mch"></param>
		/// <returns></returns>
		public int JustifyGrpName(String mch)
		{
			// Returns 0 when some group already uses the name and 1 when it is free. The Justify
			// methods below follow the same convention.
			String strSql="Select * from OperGroup where sOperGroupName=?";
			DataSet myDS=dbAccess.ExecuteDataset(true,OrganizeUnitType.SingleUnit,CommandType.Text,strSql,TextParams(mch));
			if(myDS.Tables[0].Rows.Count!=0)
			{
				return 0;
			}
			return 1;
		}

		/// <summary>
		/// 判断操作员名是否已经存在
		/// </summary>
		/// <param name="mch"></param>
		/// <returns></returns>
		public int JustifyOperName(String mch)
		{
			String strSql="Select * from Operator where sOperatorName=?";
			DataSet myDS=dbAccess.ExecuteDataset(true,OrganizeUnitType.SingleUnit,CommandType.Text,strSql,TextParams(mch));
			if(myDS.Tables[0].Rows.Count!=0)
			{
				return 0;
			}
			return 1;
		}

		/// <summary>
		/// 判断单位内操作员名是否已经存在
		/// </summary>
		/// <param name="strOperatorName"></param>
		/// <param name="nUnitID"></param>
		/// <returns></returns>
		public int JustifyOperName(String strOperatorName,int nUnitID)
		{
			// Narrows the check to one unit, so the same operator name can exist in different
			// units. The unit id is concatenated into the text, and the name is bound as the only
			// ?.
			String strSql="Select * from Operator where sOperatorName=? and nUnitID="+nUnitID;
			DataSet myDS=dbAccess.ExecuteDataset(true,OrganizeUnitType.SingleUnit,CommandType.Text,strSql,TextParams(strOperatorName));
			if(myDS.Tables[0].Rows.Count!=0)
			{
				return 0;
			}
			return 1;
		}

		/// <summary>
		/// 判断访问用户名是否可用
		/// </summary>
		/// <param name="mch"></param>
		/// <returns></returns>
		public int JustifyJuniorOperName(String mch,String sUnitClsCode)
		{
			// A client user name only has to be unique within its unit class, so both values are
			// bound in that order.
			String strSql="Select * from ClientUser where ClientUserName=? and sUnitClsCode=?";
			DataSet myDS=dbAccess.ExecuteDataset(true,OrganizeUnitType.SingleUnit,CommandType.Text,strSql,TextParams(mch, sUnitClsCode));
			if(myDS.Tables[0].Rows.Count!=0)
			{
				return 0;
			}
			return 1;
		}
		
		/// <summary>
		/// 判断未完成信息详细表的数据是否存在
		/// </summary>
		/// <param name="sTaskCode"></param>
		/// <param name="sPeriodID"></param>
		/// <returns></returns>
		public int JustifyDunDetail(String sTaskCode,String sPeriodID)
		{
			// Returns 0 when a reminder row for the task and period already exists. Callers can
			// use this to choose between InsertDunDetail and ModifyDunDetail.
			string strSql = "Select * from DunReport where sTaskCode=? and sPeriodID=?";
			DataSet myDS = dbAccess.ExecuteDataset(true,OrganizeUnitType.SingleUnit,CommandType.Text,strSql,TextParams(sTaskCode, sPeriodID));
			if(myDS.Tables[0].Rows.Count!=0)
			{
				return 0;
			}
			return 1;
		}
		
		/// <summary>
		/// 追加未完成信息表的数据
		/// </summary>
		/// <param name="sTaskCode"></param>
		/// <param name="sPeriodID"></param>
		/// <param name="sMessage"></param>
		/// <param name="sEndDate"></param>
		/// <returns></returns>
		public int InsertDunDetail(string sTaskCode, string sPeriodID, string sMessage, string sEndDate)
		{
			int bBoolean = 1;
									
			// The four ? marks receive task code, period, message and end date in that order
			// through TextParams.
			string strSql = "Execute GetDunDetailInsert ?,?,?,?";				
			try
			{
				// The procedure's scalar is read as a 16-bit number. A missing scalar or any
				// database error is caught and returned as 0.
				bBoolean = System.Convert.ToInt16(dbAccess.ExecuteScalar(true,OrganizeUnitType.SingleUnit,CommandType.Text,strSql,TextParams(sTaskCode, sPeriodID, sMessage, sEndDate)).ToString());
			}
			catch
			{
				bBoolean = 0;
			}
			return bBoolean;
		}
		
		/// <summary>
		/// 修改未完成表的数据
		/// </summary>
		/// <param name="sTaskCode"></param>
		/// <param name="sPeriodID"></param>
		/// <param name="sMessage"></param>
		/// <param name="sEndDate"></param>
		/// <returns></returns>
		public int ModifyDunDetail(string sTaskCode, string sPeriodID, string sMessage, string sEndDate)
		{
			int bBoolean = 1;
						
			string strSql = "Execute GetDunDetailModify ?,?,?,?";			
			try
			{
				// Same contract as InsertDunDetail: the procedure's own numeric result, or 0 when
				// the call fails.
				bBoolean = System.Convert.ToInt16(dbAccess.ExecuteScalar(true,OrganizeUnitType.SingleUnit,CommandType.Text,strSql,TextParams(sTaskCode, sPeriodID, sMessage, sEndDate)).ToString());
			}
			catch
			{
				bBoolean = 0;
			}
			return bBoolean;
		}

		/// <summary>
		/// 插入操作员组
		/// </summary>
		/// <param name="mch"></param>
		/// <param name="bz"></param>
		/// <param name="popdome"></param>
		/// <param name="sUnitClsCode"></param>
		/// <returns></returns>
		public int InsertGrp(String mch,String bz,String popdome,String sUnitClsCode)
		{
			// Stored-procedure parameters are also matched by position. Here mch fills the first
			// slot, bz the second, the permission string the third, the current operator id the
			// fourth and the unit class the fifth.
			OleDbParameter[] parmFormatter = new OleDbParameter[]
				                                 {
					                                 new OleDbParameter("@nOperatorName",OleDbType.VarChar),
					                                 new OleDbParameter("@nOperatorpwd",OleDbType.VarChar),
					                                 new OleDbParameter("@sPopID",OleDbType.VarChar),
					                                 new OleDbParameter("@nOperPre",OleDbType.Integer),
					                                 new OleDbParameter("@sUnitClsCode",OleDbType.VarChar)
				                                 };
			parmFormatter[0].Value=mch;
			parmFormatter[1].Value=bz;
			parmFormatter[2].Value=popdome;
			// The creating operator is taken from the logged-in operator at call time, not from an
			// argument.
			parmFormatter[3].Value=GlobalVariable.nOperatorID;
			parmFormatter[4].Value=sUnitClsCode;
			dbAccess.ExecuteNonQuery(true,OrganizeUnitType.SingleUnit,CommandType.StoredProcedure,"GetGrpInsert",parmFormatter);
			return 1;
		}

		/// <summary>
		/// 插入操作员
		/// </summary>
		/// <param name="mch"></param>
		/// <param name="nDwID"></param>
		/// <param name="grpID"></param>
		/// <param name="popdome"></param>
		/// <param name="sUnitClsCode"></param>
		/// <param name="pwd"></param>
		/// <returns></returns>
		public int InsertOper(String mch,int nDwID,String grpID,String popdome,String sUnitClsCode,String pwd)
		{
			// The array order differs from the method's signature: pwd goes second and nDwID
			// third. Keep this order in step with GetOperInsert's parameter list.
			OleDbParameter[] parmFormatter = new OleDbParameter[]
				                                 {
					                                 new OleDbParameter("@nOperatorName",OleDbType.VarChar),
					                                 new OleDbParameter("@nOperatorpwd",OleDbType.VarChar),
					                                 new OleDbParameter("@nUnitID",OleDbType.Integer),
					                                 new OleDbParameter("@sOperatGroupID",OleDbType.VarChar),
					                                 new OleDbParameter("@sPopID",OleDbType.VarChar),
					                                 new OleDbParameter("@sUnitClsCode",OleDbType.VarChar)
				                                 };
			parmFormatter[0].Value=mch;
			parmFormatter[1].Value=pwd;
			parmFormatter[2].Value=nDwID;
			parmFormatter[3].Value=grpID;
			parmFormatter[4].Value=popdome;
			parmFormatter[5].Value=sUnitClsCode;
			dbAccess.ExecuteNonQuery(true,OrganizeUnitType.SingleUnit,CommandType.StoredProcedure,"GetOperInsert",parmFormatter);
			return 1;
		}

		/// <summary>
		/// 插入普通用户
		/// </summary>
		/// <param name="mch"></param>
		/// <param name="pwd"></param>
		/// <param name="nUnitID"></param>
		/// <param name="sUnitClsCode"></param>
		/// <param name="sIsValid"></param>
		/// <returns></returns>
		public int InsertJuniorOper(String mch, String pwd, String nUnitID,String sUnitClsCode,String sIsValid)
		{
			// The text comparison ignores case. "true" or "TRUE" stores 0 in bIsStop, and any
			// other text stores 1. A null sIsValid throws here before anything is inserted.
			if((sIsValid.ToUpper() == "TRUE"))
			{
				sIsValid = "0";
			}
			else
			{
				sIsValid = "1";
			}
			OleDbParameter[] parmFormatter = new OleDbParameter[]
				                                 {
					                                 new OleDbParameter("@nOperatorName",OleDbType.VarChar),
					                                 new OleDbParameter("@nOperatorpwd",OleDbType.VarChar),
					                                 new OleDbParameter("@sUnitCode",OleDbType.VarChar),
					                                 new OleDbParameter("@sUnitClsCode",OleDbType.VarChar),
					                                 new OleDbParameter("@bIsStop",OleDbType.Integer)
				                                 };
			parmFormatter[0].Value=mch;
			parmFormatter[1].Value=pwd;
			parmFormatter[2].Value=nUnitID;
			parmFormatter[3].Value=sUnitClsCode;
			parmFormatter[4].Value=sIsValid;
			dbAccess.ExecuteNonQuery(true,OrganizeUnitType.SingleUnit,CommandType.StoredProcedure,"GetJuniorOperInsert",parmFormatter);
			return 1;
		}

		/// <summary>
		/// 根据操作员组ID查询操作员组权限
		/// </summary>
		/// <param name="groups"></param>
		/// <returns></returns>
		public DataTable GroupsPope(String groups)
		{
			// Passes the group string unchanged to GetGroupPope. The DataSet created just before
			// is replaced by the one ExecuteDataset returns.
			String strSql="EXECUTE GetGroupPope ?";
			DataSet myDS=new DataSet();
			myDS=dbAccess.ExecuteDataset(true,OrganizeUnitType.SingleUnit,CommandType.Text,strSql,TextParams(groups));
			return myDS.Tables[0];
		}

		/// <summary>
		/// 系统设置，IsRe--是否重置（只在没有报表存在下才允许）
		/// </summary>
		/// <param name="path"></param>
		/// <param name="IsRe"></param>
		/// <returns></returns>
		public int SysSetUp(String path,Boolean IsRe,String tpath,String port)
        {
			int i;
			// The Boolean becomes the literal 1 or 0 in the SQL text, the procedure's second
			// argument. path, tpath and port fill the three ? marks in that order.
			if(IsRe)
			{
				i=1;
			}
			else
			{
				i=0;
			}
			string strSql="Execute SysSetting ?," + i + ",?,?";
			// The procedure's scalar is parsed as Int16, so a value outside -32768..32767 or a
			// non-numeric result throws.
			return System.Convert.ToInt16(dbAccess.ExecuteScalar(true,OrganizeUnitType.SingleUnit,CommandType.Text,strSql,TextParams(path, tpath, port)).ToString());
		}

		/// <summary>
		/// 初始化系统设置
		/// </summary>
		/// <returns></returns>
		public string InitialSysSetting()
		{
			//取得设置值
			String strSql="select SChar from SysSetup where nSetupID=1";
			// The same query runs twice, once to test for null and once to read the value. A
			// missing row gives an empty string.
			if(dbAccess.ExecuteScalar(true,OrganizeUnitType.SingleUnit,CommandType.Text,strSql)!=null)
			{
				// A row whose SChar is NULL comes back as DBNull, which is not null, and its
				// ToString also yields an empty string.
				strSql=dbAccess.ExecuteScalar(true,OrganizeUnitType.SingleUnit,CommandType.Text,strSql).ToString();
			}
			else
			{
				strSql="";
			}
			return strSql;
		}

		/// <summary>
		/// Same pattern as InitialSysSetting, reading the SChar of the SysSetup row with nSetupID
		/// 3.
		/// </summary>
		public string InitialSysPathSetting()
		{
			//取得设置值
			string strSql="select SChar from SysSetup where nSetupID=3";
			if(dbAccess.ExecuteScalar(true,OrganizeUnitType.SingleUnit,CommandType.Text,strSql)!=null)
			{
				strSql=dbAccess.ExecuteScalar(true,OrganizeUnitType.SingleUnit,CommandType.Text,strSql).ToString();
			}
			else
			{
				strSql="";
			}
			return strSql;
		}

        public int GetSysSettingLength()
        {
            // The procedure name is passed as CommandType.StoredProcedure with no parameters, and
            // its scalar is parsed as Int16.
            String strSql = "BianMaChangDu_SysSetting";
            return System.Convert.ToInt16(dbAccess.ExecuteScalar(true, OrganizeUnitType.SingleUnit, CommandType.StoredProcedure, strSql).ToString());
        }

		/// <summary>
		/// Reads the numeric nNum column rather than SChar and returns it as text, or an empty
		/// string when there is no row.
		/// </summary>
		public string InitialSysPort()
		{
			//取得设置值
			string strSql="select nNum from SysSetup where nSetupID=4";
			if(dbAccess.ExecuteScalar(true,OrganizeUnitType.SingleUnit,CommandType.Text,strSql)!=null)
			{
				strSql=dbAccess.ExecuteScalar(true,OrganizeUnitType.SingleUnit,CommandType.Text,strSql).ToString();
			}
			else
			{
				strSql="";
			}
			return strSql;
		}

		/// <summary>
		/// Reads SChar of the row with nSetupID 5 with the same null handling as the other Initial
		/// settings readers.
		/// </summary>
		public string InitialSysPwdSetting()
		{
			//取得设置值
			string strSql="select SChar from SysSetup where nSetupID=5";
			if(dbAccess.ExecuteScalar(true,OrganizeUnitType.SingleUnit,CommandType.Text,strSql)!=null)
			{
				strSql=dbAccess.ExecuteScalar(true,OrganizeUnitType.SingleUnit,CommandType.Text,strSql).ToString();
			}
			else
			{
				strSql="";
			}
			return strSql;
		}

		/// <summary>
		/// Reads the bBool column of the row with nSetupID 2 and returns its text form, or an empty
		/// string when the row is absent.
		/// </summary>
		public string InitialSysSettingBool()
		{
			//取得设置值
			string strSql="select bBool from SysSetup where nSetupID=2";
			if(dbAccess.ExecuteScalar(true,OrganizeUnitType.SingleUnit,CommandType.Text,strSql)!=null)
			{
				strSql=dbAccess.ExecuteScalar(true,OrganizeUnitType.SingleUnit,CommandType.Text,strSql).ToString();
			}
			else
			{
				strSql="";
			}
			return strSql;
		}

		/// <summary>
		/// 更新操作员
		/// </summary>
		/// <param name="name"></param>
		/// <param name="nUnitID"></param>
		/// <param name="sOperatGroupID"></param>
		/// <param name="sPopID"></param>
		/// <param name="nOperatorID"></param>
		/// <param name="pwd"></param>
		/// <param name="sUnitClsCode"></param>
		/// <returns></returns>
		public int UpdateOper(String name,int nUnitID,String sOperatGroupID,String sPopID,int nOperatorID,String pwd,String sUnitClsCode)
		{
			// Seven positional parameters for GetOperUpdateForWin. The operator id is in the fifth
			// slot and the password in the sixth, so the array order must follow the procedure
			// rather than the method signature.
			OleDbParameter[] parmFormatter = new OleDbParameter[]
				                                 {
					                                 new OleDbParameter("@nOperatorName",OleDbType.VarChar),
					                                 new OleDbParameter("@nUnitID",OleDbType.Integer),
					                                 new OleDbParameter("@sOperatGroupID",OleDbType.VarChar),
					                                 new OleDbParameter("@sPopID",OleDbType.VarChar),
					                                 new OleDbParameter("@nOperatorID",OleDbType.Integer),
					                                 new OleDbParameter("@pwd",OleDbType.VarChar),
					                                 new OleDbParameter("@sUnitClsCode",OleDbType.VarChar)
				                                 };
			parmFormatter[0].Value=name;
			parmFormatter[1].Value=nUnitID;
			parmFormatter[2].Value=sOperatGroupID;
			parmFormatter[3].Value=sPopID;
			parmFormatter[4].Value=nOperatorID;
			parmFormatter[5].Value=pwd;
			parmFormatter[6].Value=sUnitClsCode;
			dbAccess.ExecuteNonQuery(true,OrganizeUnitType.SingleUnit,CommandType.StoredProcedure,"GetOperUpdateForWin",parmFormatter);
			return 1;
		}

		/// <summary>
		/// 更新普通用户
		/// </summary>
		/// <param name="mch"></param>
		/// <param name="pwd"></param>
		/// <param name="nUnitID"></param>
		/// <param name="sUnitClsCode"></param>
		/// <param name="nOperatorID"></param>
		/// <param name="sIsStop"></param>
		/// <returns></returns>
		public int UpdateJuniorOper(String mch,String pwd,String nUnitID,String sUnitClsCode,int nOperatorID,String sIsStop)
		{
			// Only five values are sent to GetJuniorOperUpdate. The client user id is fourth and
			// the stop flag last.
			OleDbParameter[] parmFormatter = new OleDbParameter[]
				                                 {
					                                 new OleDbParameter("@nOperatorName",OleDbType.VarChar),
					                                 new OleDbParameter("@nOperatorpwd",OleDbType.VarChar),
					                                 new OleDbParameter("@sUnitCode",OleDbType.VarChar),
					                                 new OleDbParameter("@nOperatorID",OleDbType.Integer),
					                                 new OleDbParameter("@bIsStop",OleDbType.Integer)
				                                 };
			String sStop = "";

			// Same mapping as InsertJuniorOper: "TRUE" in any case becomes "0" and everything else
			// "1". A null sIsStop throws before the update.
			if((sIsStop.ToUpper() == "TRUE"))
			{
				sStop = "0";
			}
			else
			{
				sStop = "1";
			}
			parmFormatter[0].Value=mch;
			parmFormatter[1].Value=pwd;
			parmFormatter[2].Value=nUnitID;
			parmFormatter[3].Value=nOperatorID;
			parmFormatter[4].Value=sStop;

			dbAccess.ExecuteNonQuery(true,OrganizeUnitType.SingleUnit,CommandType.StoredProcedure,"GetJuniorOperUpdate",parmFormatter);
			return 1;
		}

		/// <summary>
		/// 更新操作员组
		/// </summary>
		/// <param name="mch"></param>
		/// <param name="bz"></param>
		/// <param name="popdome"></param>
		/// <param name="nOperGrpID"></param>
		/// <param name="strUnitClsCode"></param>
		/// <returns></returns>
		public int UpdateGrp(String mch,String bz,String popdome,decimal nOperGrpID,String strUnitClsCode)
		{
			// The group id is sent as a Numeric parameter because it arrives as a decimal.
			OleDbParameter[] parmFormatter = new OleDbParameter[]
				                                 {
					                                 new OleDbParameter("@nOperatorName",OleDbType.VarChar),
					                                 new OleDbParameter("@nOperatorpwd",OleDbType.VarChar),
					                                 new OleDbParameter("@sPopID",OleDbType.VarChar),
					                                 new OleDbParameter("@nOperGrpID",OleDbType.Numeric),
					                                 new OleDbParameter("@sUnitClsCode",OleDbType.VarChar)
				                                 };
			parmFormatter[0].Value=mch;
			parmFormatter[1].Value=bz;
			parmFormatter[2].Value=popdome;
			parmFormatter[3].Value=nOperGrpID;
			parmFormatter[4].Value=strUnitClsCode;
			this.dbAccess.ExecuteNonQuery(true,OrganizeUnitType.SingleUnit,CommandType.StoredProcedure,"GetGrpUpdate",parmFormatter);
			return 1;
		}

		/// <summary>
		/// 初始化未完成信息
		/// </summary>
		/// <returns></returns>
		public DataTable InitialDunReport()
		{
            //初始化显示
            String strSql = "select sTaskName,C.sTaskCode,C.sPeriodID,sMessage,sEndDate from Task A,DunReport C where A.sTaskCode=C.sTaskCode ";
            // Operators other than 0 see only reminders for tasks in their login unit class for
            // which HasPopeDom_task returns them with permission 33. Operator 0 sees all
            // reminders.
            if (GlobalVariable.nOperatorID != 0)
            {
                strSql += " and A.sUnitClsCode='" + GlobalVariable.sLoginUnitClsCode + "' and (";
                DataTable dt = new DataTable();
                String str = "Execute HasPopeDom_task " + GlobalVariable.nOperatorID + ",33";
                dt = dbAccess.ExecuteDataset(true, OrganizeUnitType.SingleUnit, CommandType.Text, str).Tables[0];
                for (int i = 0;i<dt.Rows.Count;i++)
                {
                    // For task codes T1 and T2 the loop builds "(C.sTaskCode='T1' or
                    // C.sTaskCode='T1' or C.sTaskCode='T2')", because the first code is written
                    // both by the i==0 branch and by the line after it.
                    if (i==0)
                    {
                        strSql += "C.sTaskCode='" + dt.Rows[i]["sTaskCode"].ToString() + "'";
                    }
                    strSql += " or C.sTaskCode='" + dt.Rows[i]["sTaskCode"].ToString() + "'";
                }
                // With no permitted tasks the group becomes "(1<0)", which is always false, so the
                // query returns no rows instead of failing on an empty parenthesis.
                strSql += dt.Rows.Count == 0 ? "1<0)" : ")";
            }
			DataSet myDS=dbAccess.ExecuteDataset(true,OrganizeUnitType.SingleUnit,CommandType.Text,strSql);
			return myDS.Tables[0];
		}



        public int DeleteAll()
        {
            String strSql = "Delete from Log";
            int RetValue = 0;
            try
            {
                // The delete is sent through ExecuteDataset rather than ExecuteNonQuery. 1 means
                // it ran and 0 means it threw.
                dbAccess.ExecuteDataset(true, OrganizeUnitType.SingleUnit, CommandType.Text, strSql);   
                RetValue = 1;
            }
            catch
            {
                RetValue = 0;
                   
            }
            return RetValue;

        }

        public int DeleteSelectedItem(String item)
        {
            // A null list is treated as empty. Each comma-separated id is trimmed and bound as its
            // own ?, so "3, 7" produces "in (?,?)" with "3" and "7".
            String[] ids = (item == null ? "" : item).Split(',');
            String[] placeholders = new String[ids.Length];
            for (int i = 0; i < ids.Length; i++)
            {
                ids[i] = ids[i].Trim();
                placeholders[i] = "?";
            }
            String strSql = "DELETE FROM DBO.Log WHERE id in (" + String.Join(",", placeholders) + ")";
            int RetValue = 0;
            try
            {
                // An empty input still yields one empty-string id and one ?. Any database error
                // gives 0 rather than an exception.
                dbAccess.ExecuteNonQuery(true, OrganizeUnitType.SingleUnit, CommandType.Text, strSql, TextParams(ids));
                RetValue = 1;
            }
            catch
            {
                RetValue = 0;
            }
            return RetValue;

        }

		/// <summary>
		/// 初始化日志信息
		/// </summary>
		/// <returns></returns>
		public DataTable InitialLog()
		{
            // Delegates with an empty filter, which leaves out the where clause, so every log row
            // is returned.
            return InitialLog("");
		}

		public DataTable InitialLog(string strFilter)
		{
            // bIsSuccess equal to 1 is shown as 成功. Every other value, including NULL, falls to
            // the ELSE branch and shows 不成功.
            String strSql = " select Id,dWorkTime,sUserName,sContent,sComputer,\t\t sIsSuccess = (CASE WHEN bIsSuccess = 1 THEN '成功' ELSE '不成功' END),nType" +
                            "  from log ";
            // The filter text is appended as is after "where " only when SysUtil.IsValidString
            // accepts it, so it must already be a complete condition in SQL.
            if(Common.Utility.SysUtil.IsValidString(strFilter))
            {
                strSql += "where " + strFilter;
            }
            // The newest entries come first.
            strSql += " order by dWorkTime desc";
			DataSet myDS=dbAccess.ExecuteDataset(true,OrganizeUnitType.SingleUnit,CommandType.Text,strSql);
			return myDS.Tables[0];
		}

		public DataTable InitialLogDetail(string nlogId)
		{
			// Returns the same columns as InitialLog for a single log id bound as text.
			String strSql = " select Id,dWorkTime,sUserName,sContent,sComputer,\t\t sIsSuccess = (CASE WHEN bIsSuccess = 1 THEN '成功' ELSE '不成功' END),nType" +
				"  from log where id =?";
			DataSet myDS=dbAccess.ExecuteDataset(true,OrganizeUnitType.SingleUnit,CommandType.Text,strSql,TextParams(nlogId));
			return myDS.Tables[0];
		}


		/// <summary>
		/// 初始化填报期
		/// </summary>
		/// <param name="sTaskCode"></param>
		/// <returns></returns>
		public DataTable InitialPeriodList(string sTaskCode)
		{
			// Lists each period once that the task has in PeriodTable, leaving out rows whose
			// sPeriodID is empty or '-1'.
			String strSql="select distinct(A.sPeriodID),A.sPeriodName from Period A,PeriodTable B where A.sPeriodID=B.sPeriodID AND sTaskCode=? and B.sPeriodID<>'' and B.sPeriodID<>'-1'";
			DataSet myDS=dbAccess.ExecuteDataset(true,OrganizeUnitType.SingleUnit,CommandType.Text,strSql,TextParams(sTaskCode));
			return myDS.Tables[0];
		}

		/// <summary>
		/// 初始化任务
		/// </summary>
		/// <returns></returns>
		public DataTable InitialTaskList()
        {
            String strSql = "select sTaskName,sTaskCode from Task";
            // Operators other than 0 only see the tasks of their login unit class.
            if (GlobalVariable.nOperatorID != 0)
            {
                strSql += " where sUnitClsCode='" + GlobalVariable.sLoginUnitClsCode + "'";
            }
			DataSet myDS=dbAccess.ExecuteDataset(true,OrganizeUnitType.SingleUnit,CommandType.Text,strSql);
			return myDS.Tables[0];
		}



        /// <summary>
        /// 初始化未完成任务
        /// </summary>
        /// <returns></returns>
        public DataTable InitialTaskList_DunReport()
        {
            String strSql = "select sTaskName,sTaskCode from Task";
            // Builds the same task filter as InitialDunReport, using HasPopeDom_task with
            // permission 33. The first code appears twice, and an empty result becomes "(1<0)", so
            // no task is listed.
            if (GlobalVariable.nOperatorID != 0)
            {
                strSql += " where sUnitClsCode='" + GlobalVariable.sLoginUnitClsCode + "' and (";
                DataTable dt = new DataTable();
                String str = "Execute HasPopeDom_task " + GlobalVariable.nOperatorID + ",33";
                dt = dbAccess.ExecuteDataset(true, OrganizeUnitType.SingleUnit, CommandType.Text, str).Tables[0];
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    if (i == 0)
                    {
                        strSql += "sTaskCode='" + dt.Rows[i]["sTaskCode"].ToString() + "'";
                    }
                    strSql += " or sTaskCode='" + dt.Rows[i]["sTaskCode"].ToString() + "'";
                }
                strSql += dt.Rows.Count == 0 ? "1<0)" : ")";
            }
            DataSet myDS = dbAccess.ExecuteDataset(true, OrganizeUnitType.SingleUnit, CommandType.Text, strSql);
            return myDS.Tables[0];
        }

		/// <summary>
		/// 初始化操作员列表
		/// </summary>
		/// <returns></returns>
		public DataTable IntialOperList()
		{
			String sUnitClsCode=GlobalVariable.sLoginUnitClsCode ;
			String strSql;
            DataSet myDS = new DataSet();

			// A non-zero operator sees operators whose unit sits in the login unit class at the
			// same or a larger nLevel than the operator's own unit.
			if(GlobalVariable.nOperatorID!=0)
			{

                // Reads the nLevel of the logged-in operator's unit within the login class. If no
                // such row exists, the ToString on the next line throws.
                String str="select nLevel from UnitClsAndUnit where sUnitClsCode='" + sUnitClsCode + "' and nUnitID=(select nUnitID from Operator where nOperatorID=" + GlobalVariable.nOperatorID + ")";
				String strUnitCode=dbAccess.ExecuteScalar(true,OrganizeUnitType.SingleUnit,CommandType.Text,str).ToString();
				// With the operator's level 2, the subquery keeps units of level 2, 3 and higher
				// in that class, and it is used as an IN list.
				strSql="(select nUnitID from UnitClsAndUnit where sUnitClsCode='" + sUnitClsCode + "' and nLevel>=" + strUnitCode +")";
				strSql="select * From Operator,Unit where Operator.nUnitID=Unit.nUnitID and Operator.nUnitID in " + strSql;
                myDS = dbAccess.ExecuteDataset(true, OrganizeUnitType.SingleUnit, CommandType.Text, strSql);
                myDS.Tables[0].Columns.Add("sIsStop");
			}
			else
			{
				strSql="select * From Operator,Unit where Operator.nUnitID=Unit.nUnitID";
                myDS = dbAccess.ExecuteDataset(true, OrganizeUnitType.SingleUnit, CommandType.Text, strSql);
                // Making nOperatorID the primary key is what lets Rows.Find look up operator 0
                // directly.
                DataColumn[] PrimaryKey = new DataColumn[1];
                PrimaryKey[0] = myDS.Tables[0].Columns["nOperatorID"];
                object[] nOperID = new object[1];
                nOperID[0] = 0;
                myDS.Tables[0].PrimaryKey = PrimaryKey;			
                DataRow dr = myDS.Tables[0].Rows.Find(nOperID);
                // Operator 0's unit class is displayed as "无", the value that GetUnitClsName
                // returns unchanged.
                dr["sUnitClsCode"] = "无";
                myDS.Tables[0].Columns.Add("sIsStop");
			}
            // sIsStop is a display column added after the fill. A true bIsStop shows 是 and false
            // shows 否, and Convert.ToBoolean needs the text form "True" or "False".
            foreach (DataRow mydr in myDS.Tables[0].Rows)
            {
                if (Convert.ToBoolean(mydr["bIsStop"].ToString()))
                {
                    mydr["sIsStop"] = "是";
                }
                else
                {
                    mydr["sIsStop"] = "否";
                }
            }
			return myDS.Tables[0];
		}

		/// <summary>
		/// 初始化普通用户列表
		/// </summary>
		/// <returns></returns>
		public DataTable IntialJuniorOperList()
        {
			String sUnitClsCode=GlobalVariable.sLoginUnitClsCode ;
			String strSql;
            DataSet myDS = new DataSet();
			// Operator 0 lists client users of every unit class. Others are limited to the login
			// class. Rows come from the join of ClientUser, Unit and UnitClsAndUnit on class and
			// unit code.
			if(GlobalVariable.nOperatorID == 0)
			{
				 strSql = "select distinct(nClientUserID), * From ClientUser A ,Unit B,UnitClsAndUnit C where C.nUnitID=B.nUnitID and C.sUnitClsCode=A.sUnitClsCode and C.sUnitCode=A.sUnitCode";
			}
			else
			{
				 strSql = "select distinct(nClientUserID),* From ClientUser A,Unit B,UnitClsAndUnit C where C.nUnitID=B.nUnitID and C.sUnitClsCode=A.sUnitClsCode and C.sUnitCode=A.sUnitCode and C.sUnitClsCode='" + sUnitClsCode + "'";
			}
            myDS = dbAccess.ExecuteDataset(true,OrganizeUnitType.SingleUnit,CommandType.Text,strSql);
            myDS.Tables[0].Columns.Add("sIsStop");
            foreach (DataRow mydr in myDS.Tables[0].Rows)
            {
                if (Convert.ToBoolean(mydr["bIsStop"].ToString()))
                {
                    mydr["sIsStop"] = "是";
                }
                else
                {
                    mydr["sIsStop"] = "否";
                }
            }
			return myDS.Tables[0];
		}

		public DataTable IntialJuniorOperListOther()
		{
			String sUnitClsCode=GlobalVariable.sLoginUnitClsCode ;
			String strSql;
			// The client users of every unit, the super operator's list
			String strAllUnitsSql = "select nClientUserID From ClientUser A ,Unit B,UnitClsAndUnit C where C.nUnitID=B.nUnitID and C.sUnitClsCode=A.sUnitClsCode and C.sUnitCode=A.sUnitCode";
			DataSet myDS = new DataSet();
			if(GlobalVariable.nOperatorID == 0)
			{
				strSql = strAllUnitsSql;
			}
			else
			{
				strSql = "select nClientUserID From ClientUser A,Unit B,UnitClsAndUnit C where C.nUnitID=B.nUnitID and C.sUnitClsCode=A.sUnitClsCode and C.sUnitCode=A.sUnitCode and C.sUnitClsCode='" + sUnitClsCode + "'";
			}
			// Only client users without a unit are stopped, whichever operator lists them.
			string strUpdate="update ClientUSer set bIsStop=1 where nClientUserID not in ("+strAllUnitsSql+")";
			// Runs before the select below, so users stopped here already show bIsStop 1 and 是 in
			// the returned table.
			dbAccess.ExecuteNonQuery(true,OrganizeUnitType.SingleUnit,CommandType.Text,strUpdate);

			// The result is the complement of the scope list. For operator 0 these are client
			// users with no matching unit. For others it also includes every client user outside
			// the login unit class.
			strSql = "SELECT * from ClientUser where nClientUserID not in ("+strSql+")";
			myDS = dbAccess.ExecuteDataset(true,OrganizeUnitType.SingleUnit,CommandType.Text,strSql);
			myDS.Tables[0].Columns.Add("sIsStop");
			foreach (DataRow mydr in myDS.Tables[0].Rows)
			{
				if (Convert.ToBoolean(mydr["bIsStop"].ToString()))
				{
					mydr["sIsStop"] = "是";
				}
				else
				{
					mydr["sIsStop"] = "否";
				}
			}
			return myDS.Tables[0];
		}


		/// <summary>
		/// 停用或启用操作员
		/// </summary>
		/// <param name="isStopOrStart"></param>
		/// <param name="OperID"></param>
		/// <returns></returns>
		public int  StopOper(int isStopOrStart, int OperID)
		{
			// isStopOrStart is written into bIsStop exactly as given. Returns 1 without checking
			// whether any row matched.
			string strSql = "update Operator set bIsStop=" + isStopOrStart + " where nOperatorID=" + OperID;
			dbAccess.ExecuteNonQuery(true,OrganizeUnitType.SingleUnit,CommandType.Text,strSql);
			return 1;
		}

		/// <summary>
		/// 停用或启用普通用户
		/// </summary>
		/// <param name="isStopOrStart"></param>
		/// <param name="OperID"></param>
		/// <returns></returns>
		public int StopJuniorOper(int isStopOrStart, int OperID)
		{
			// Same as StopOper but for ClientUser rows keyed by nClientUserId.
			string strSql = "update ClientUser set bIsStop=" + isStopOrStart + " where nClientUserId=" + OperID;
			dbAccess.ExecuteNonQuery(true,OrganizeUnitType.SingleUnit,CommandType.Text,strSql);
			return 1;
		}

		/// <summary>
		/// 获取普通用户编码信息
		/// </summary>
		/// <returns></returns>
		public DataTable GetClientUserLength()
		{
			// Runs the BianMaChangDu_YC procedure and returns its first result table whole.
			string strSql="BianMaChangDu_YC";
			DataSet myDS=new DataSet();
			myDS=dbAccess.ExecuteDataset(true,OrganizeUnitType.SingleUnit,CommandType.StoredProcedure,strSql);
			return myDS.Tables[0];
		}


		/// <summary>
		/// 获取操作员详细信息
		/// </summary>
		/// <param name="curOper"></param>
		/// <returns></returns>
		public DataTable IntialOperDetail(int curOper)
		{
            string strSql;
            // A non-zero id uses LEFT JOINs, so the operator is returned even without a matching
            // unit class or unit. Id 0 uses an inner join with Unit and needs a unit row.
            if (curOper != 0)
            {
                strSql = " SELECT * ,C.sUnitClsCode as code \tFROM Operator A \t\t LEFT JOIN UnitCls C ON C.sUnitClsCode = A.sUnitClsCode \t\t LEFT JOIN Unit B ON A.nUnitId = B.nUnitId \tWHERE nOperatorID="+curOper;
            }
            else
            {
                strSql = "select * from Operator,Unit where Unit.nUnitID=Operator.nUnitID and nOperatorID=" + curOper;
            }

            DataSet myDS = new DataSet();
            myDS = dbAccess.ExecuteDataset(true, OrganizeUnitType.SingleUnit, CommandType.Text, strSql);
            return myDS.Tables[0];

		}

		public string GetOperGroupBzLength()
		{
			String strSql = "";
			// Reads the declared length of OperGroup.sRemark from the SQL Server catalog view
			// SYSCOLUMNS.
			strSql = "SELECT length FROM SYSCOLUMNS WHERE  id = object_id(N'OperGroup') and OBJECTPROPERTY(id, N'IsUserTable') = 1 and name='sRemark'";
			// Convert.ToString turns a missing column, a null scalar, into an empty string instead
			// of throwing.
			string strReturn = Convert.ToString(dbAccess.ExecuteScalar(true, OrganizeUnitType.SingleUnit, CommandType.Text, strSql));

			return strReturn;
		}


        public string GetPwdLength()
        {
            String strSql = "";
            // Same catalog lookup for the declared length of Operator.sPassword.
            strSql = "SELECT length FROM SYSCOLUMNS WHERE  id = object_id(N'Operator') and OBJECTPROPERTY(id, N'IsUserTable') = 1 and name='sPassword'";
            string strReturn = Convert.ToString(dbAccess.ExecuteScalar(true, OrganizeUnitType.SingleUnit, CommandType.Text, strSql));

            return strReturn;
        }

        /// <summary>
        /// 根据操作员ID,取得上级用户的权限
        /// </summary>
        /// <param name="strCurOper"></param>
        /// <returns></returns>
        public DataTable GetOperPrePope(String strCurOper)
        {
            String strSql;
            DataSet myDS = new DataSet();
            // Runs GetOperPrePope as text with the operator id bound as a string. IntialPopeTree
            // calls the same procedure as a stored procedure with an integer parameter.
            strSql = "Exec dbo.GetOperPrePope ?";

            myDS = dbAccess.ExecuteDataset(true, OrganizeUnitType.SingleUnit, CommandType.Text, strSql, TextParams(strCurOper));
            // Returns null when the procedure produces no result set, so callers must check before
            // using the table.
            if (myDS.Tables.Count > 0)
            {
                return myDS.Tables[0];
            }
            else
            {
                return null;
            }
        }



        /// <summary>
        /// 获取组权限
        /// </summary>
        /// <param name="nOperGroupId"></param>
        /// <returns></returns>
        public DataTable GetOperGroupPopedom(Int32 nOperGroupId)
        {
            string StrSql;
            DataSet myDS = new DataSet();

            // Group 0 lists all permissions. Types 10 and above get empty task fields, and types
            // below 10 are paired with every Task row, because no condition joins Popedom to Task.
            // The list is ordered by task code and then permission id.
            if (nOperGroupId == 0)
            {
                StrSql = "  SELECT nPopedomId,sPopedomName,sTaskCode ='' ,sTaskName = '',sSampleExcluded= ''  FROM Popedom \tWHERE nPopedomType >= 10   union all   SELECT Popedom.nPopedomId,sPopedomName,sTaskCode,sTaskName ,sSampleExcluded= ''  FROM Popedom,Task   WHERE nPopedomType < 10   ORDER BY sTaskCode,nPopedomId  ";
            }
            else
            {
                // Other groups list their assigned permissions. Missing task names and
                // sSampleExcluded values become empty strings through ISNULL.
                StrSql = " SELECT A.nPopedomId,C.sPopedomName,A.sTaskCode,sTaskName =ISNULL(B.sTaskName,''),sSampleExcluded = ISNULL(sSampleExcluded,'')  FROM OperGroupAndPopedom A \t\tINNER JOIN Popedom C ON A.nPopedomId= C.nPopedomId \t\tLEFT JOIN Task B ON A.sTaskCode = B.sTaskCode  WHERE nOperGroupID = " + nOperGroupId;
            }
            myDS = this.dbAccess.ExecuteDataset(true, OrganizeUnitType.SingleUnit, CommandType.Text, StrSql);
            if (myDS.Tables.Count > 0)
            {
                return myDS.Tables[0];
            }
            else
            {
                return null;
            }
        }



        /// <summary>
        /// 初始化普通用户详细信息
        /// </summary>
        /// <param name="curOper"></param>
        /// <returns></returns>
        public DataTable IntialJuniorOperDetail(int curOper)
		{
			// Only client users whose class and unit code resolve through UnitClsAndUnit are
			// returned. IntialJuniorOperDetailAdd reads ClientUser alone and has no such
			// condition.
			string strSql="Select * From ClientUser A,Unit B,UnitClsAndUnit C Where C.nUnitID=B.nUnitID and C.sUnitClsCode=A.sUnitClsCode and C.sUnitCode=A.sUnitCode and nClientUserId="+curOper;			
			DataSet myDS=new DataSet();
			myDS=dbAccess.ExecuteDataset(true,OrganizeUnitType.SingleUnit,CommandType.Text,strSql);
			return myDS.Tables[0];
		}

		/// <summary>
		/// 添加普通用户详细信息
		/// </summary>
		/// <param name="curOper"></param>
		/// <returns></returns>
		public DataTable IntialJuniorOperDetailAdd(int curOper)
		{
			string strSql="Select * From ClientUser where  nClientUserId="+curOper;			
			DataSet myDS=new DataSet();
			myDS=dbAccess.ExecuteDataset(true,OrganizeUnitType.SingleUnit,CommandType.Text,strSql);
			return myDS.Tables[0];
		}

		public DataTable DunReportDetail(string sTaskCode, string sPeriodID)
		{
			// Returns the message and end date stored for one task and period pair.
			string strSql = "Select sMessage,sEndDate From DunReport where sTaskCode=? and  sPeriodID=?";			
			DataSet myDS = new DataSet();
			myDS = dbAccess.ExecuteDataset(true,OrganizeUnitType.SingleUnit,CommandType.Text,strSql,TextParams(sTaskCode, sPeriodID));
			return myDS.Tables[0];
		}
		
		#region IntialUnitClsCode
		//填报单位类别代码
		public DataTable IntialUnitClsCode()
		{
			string strSql=String.Empty;
			
			if(GlobalVariable.nOperatorID == 0)
			{
                // Shows each class as "Name[Code]". Operators other than 0 only get their login
                // class.
                strSql = "select sUnitClsName= sUnitClsName + '[' + sUnitClsCode + ']',sUnitClsCode from UnitCls";
			}
			else
			{
                strSql = "select sUnitClsName= sUnitClsName + '[' + sUnitClsCode + ']',sUnitClsCode from UnitCls where sUnitClsCode='" + GlobalVariable.sLoginUnitClsCode + "'";
			}
			DataSet myDS=dbAccess.ExecuteDataset(true,OrganizeUnitType.SingleUnit,CommandType.Text,strSql);
			return myDS.Tables[0];
		}

		/// <summary>
		/// 取得单位类别
		/// </summary>
		/// <returns></returns>
		public DataTable GetUnitCls()
		{
			string strSql=String.Empty;
			// Puts an empty entry ahead of all unit classes through UNION ALL.
			strSql=" select sUnitClsName= '',sUnitClsCode = ''  UNION ALL  select sUnitClsName= sUnitClsName + '[' + sUnitClsCode + ']',sUnitClsCode from UnitCls";

			DataSet myDS=dbAccess.ExecuteDataset(true,OrganizeUnitType.SingleUnit,CommandType.Text,strSql);
			return myDS.Tables[0];
		}

		//普通用户填报单位类别代码
		public DataTable IntialJuniorUnitClsCode()
		{
			// Returns every UnitCls column without any filter by operator.
			string strSql="select * from UnitCls";			
			DataSet myDS=dbAccess.ExecuteDataset(true,OrganizeUnitType.SingleUnit,CommandType.Text,strSql);
			return myDS.Tables[0];
		}
		#endregion

		#region IntialDw

		public DataTable IntialOperDw(bool isSuperOer,string strUnitClsCode)
		{
			String sSql="";
			OleDbParameter[] parms;
			// A super operator sees every unit of the class. Others are limited by a code prefix.
			if(isSuperOer)
			{
                sSql = " SELECT sUnitName = B.sUnitName + '[' + A.sUnitCode + ']' ,B.nUnitId  FROM UnitClsAndUnit A \t  INNER JOIN Unit B ON A.nUnitId = B.nUnitId  WHERE A.sUnitClsCode = ?";
                parms = TextParams(strUnitClsCode);
			}
			else
			{
                sSql = " SELECT sUnitName = B.sUnitName + '[' + A.sUnitCode + ']' ,B.nUnitId  FROM UnitClsAndUnit A \t  INNER JOIN Unit B ON A.nUnitId = B.nUnitId  WHERE A.sUnitClsCode = ? AND A.sUnitCode like ? ";
                // With GlobalVariable.sUnitCode "01", the LIKE pattern "01%" matches units "01"
                // and "0102" but not "02".
                parms = TextParams(strUnitClsCode, GlobalVariable.sUnitCode + "%");
			}
			DataSet myDS=new DataSet();
			myDS=dbAccess.ExecuteDataset(true,OrganizeUnitType.SingleUnit,CommandType.Text,sSql,parms);
			return myDS.Tables[0];
		}

		
		public DataTable IntialJuniorOperDw(string strUnitClsCode)
		{
			String sSql="";
			// Lists all Unit columns for units linked to the class, with the class code bound as
			// the only ?.
			sSql="select * From Unit where nUnitID in (select nUnitID from UnitClsAndUnit where sUnitClsCode=?)";
			DataSet myDS=new DataSet();
			myDS=dbAccess.ExecuteDataset(true,OrganizeUnitType.SingleUnit,CommandType.Text,sSql,TextParams(strUnitClsCode));
			return myDS.Tables[0];
		}
		#endregion
	
		public Int32 GetOperatorPwdLength()
		{
			string strSql = "BianMaChangDu_OperPwd";
			// The procedure's scalar is parsed as Int16 and widened to Int32. The two methods
			// below read their lengths the same way.
			return System.Convert.ToInt16(dbAccess.ExecuteScalar(true,OrganizeUnitType.SingleUnit,CommandType.StoredProcedure,strSql).ToString());
		}

        public Int32 GetOperatorNameLength()
        {
            string strSql = "BianMaChangDu_OperName ";
            return System.Convert.ToInt16(dbAccess.ExecuteScalar(true,OrganizeUnitType.SingleUnit,CommandType.StoredProcedure, strSql).ToString());
        }
        public Int32 GetOperGroupNameLength()
        {
            string strSql = "BianMaChangDu_OperGrpName ";
            return System.Convert.ToInt16(dbAccess.ExecuteScalar(true,OrganizeUnitType.SingleUnit,CommandType.StoredProcedure, strSql).ToString());
        }


        /// <summary>
        /// 修改操作员密码
        /// </summary>
        /// <param name="oldPwd"></param>
        /// <param name="newPwd"></param>
        /// <returns></returns>
        public int ChangePwd(String oldPwd, string newPwd)
        {
            // The old and new passwords fill the two ? marks, and the logged-in operator id is
            // written into the text.
            String strSql = "Execute ChangePwd ?,?," + GlobalVariable.nOperatorID;
            String strReturn = dbAccess.ExecuteScalar(true,OrganizeUnitType.SingleUnit,CommandType.Text,strSql,TextParams(oldPwd, newPwd)).ToString();
            // int.Parse throws if the procedure returns text that is not a number.
            return int.Parse(strReturn);
        }

		public DataTable RefreshSelect(String Group,int OperID)
		{
			// Passes the operator id and the group string, in that order, to GetOperGroupChange
			// and returns its first table.
			OleDbParameter[] parmFormatter = new OleDbParameter[]
				                                 {
					                                 new OleDbParameter("@nOperatorID",OleDbType.Integer),
					                                 new OleDbParameter("@GroupID",OleDbType.VarChar)
				                                 };
			parmFormatter[0].Value=OperID;
			parmFormatter[1].Value=Group;
			DataSet myDS=new DataSet();
			myDS=dbAccess.ExecuteDataset(true,OrganizeUnitType.SingleUnit,CommandType.StoredProcedure,"GetOperGroupChange",parmFormatter);
			return myDS.Tables[0];
		}

		/// <summary>
		/// 初始化权限树
		/// </summary>
		/// <param name="nOperID"></param>
		/// <returns></returns>
		public DataTable IntialPopeTree(int nOperID)
		{
			// Calls GetOperPrePope for one operator id as an integer parameter.
			OleDbParameter[] parmFormatter = new OleDbParameter[]
				                                 {
					                                 new OleDbParameter("@nOperatorID",OleDbType.Integer)
				                                 };
			parmFormatter[0].Value=nOperID;
			DataSet myDS=new DataSet();
			myDS=dbAccess.ExecuteDataset(true,OrganizeUnitType.SingleUnit,CommandType.StoredProcedure,"GetOperPrePope",parmFormatter);
			return myDS.Tables[0];
		}

		/// <summary>
		/// 初始化操作员组
		/// </summary>
		/// <returns></returns>
		public DataTable IntialOperGrp(bool isSuperOper,string sUnitClsCode)
		{
			// The logged-in operator's comma-separated group list is read first, even when the
			// super branch then ignores it. A missing operator row throws on ToString.
			string strSql="select sOperGroupID from Operator where nOperatorID="+GlobalVariable.nOperatorID;
			String strTemp = dbAccess.ExecuteScalar(true,OrganizeUnitType.SingleUnit,CommandType.Text,strSql).ToString();
			char[] delimiter = { ',' };
			if(!isSuperOper)
			{
				//使用临时sql字符串作为列表取出
				DataTable myDT=new DataTable();
				myDT.Columns.Add("nOperGroupID");
				myDT.Columns.Add("sOperGroupName");
				// For "2,5" the loop builds two rows, with each group name found through its own
				// query. An id with no matching group throws on ToString.
				String[] str=strTemp.Split(delimiter);
				for(int i=0;i<str.Length;i++)
				{
					DataRow myDR=myDT.NewRow();
					myDR["nOperGroupID"]=str[i];
					strSql="select sOperGroupName from OperGroup where nOperGroupID="+str[i];
					myDR["sOperGroupName"]=dbAccess.ExecuteScalar(true,OrganizeUnitType.SingleUnit,CommandType.Text,strSql).ToString();
					myDT.Rows.Add(myDR);
				}
				return myDT;
			
			}
			else
			{
				// The super branch lists every group of the given class except group 0.
				strSql="select * From OperGroup where nOperGroupID !=0 and sUnitClsCode=?";
				DataSet myDS=dbAccess.ExecuteDataset(true,OrganizeUnitType.SingleUnit,CommandType.Text,strSql,TextParams(sUnitClsCode));
				return myDS.Tables[0];
			}
		}

        
        public DataTable IntialOperGrp(string strOperGroups)
        {
            //使用临时sql字符串作为列表取出
            char[] delimiter = { ',' };

            DataTable myDT = new DataTable();
            myDT.Columns.Add("nOperGroupID");
            myDT.Columns.Add("sOperGroupName");
            // Same split and per-id name lookup as the non-super branch above, but for a
            // caller-supplied list, with each id bound as a parameter.
            String[] str = strOperGroups.Split(delimiter);
            for (int i = 0; i < str.Length; i++)
            {
                DataRow myDR = myDT.NewRow();
                myDR["nOperGroupID"] = str[i];
                String strSql = "select sOperGroupName from OperGroup where nOperGroupID=?";
                myDR["sOperGroupName"] = dbAccess.ExecuteScalar(true, OrganizeUnitType.SingleUnit, CommandType.Text, strSql, TextParams(str[i])).ToString();
                myDT.Rows.Add(myDR);
            }
            return myDT;
        }

	
		public DataTable AllowModiOperDetail(int curOperId,  out String strCurOperGroups)
		{
			string strSql;
			DataSet myDS = new DataSet();
            DataTable curOper;
            DataTable myDT;
            String strCurUnitClsCode;
            String strCurUnitCode;
            String[] strArrCurOpeGr;
            String strTemp;
            Int32 i;
            DataRow myDR;
            Int32 j;
            DataTable myDTOperGroup;

			// For a non-zero operator, the result lists operators in the same unit class and under
			// the same unit code prefix who share at least one group with that operator.
			if(curOperId != 0)
			{
                myDT = new DataTable();
                myDT.Columns.Add("nOperatorId", typeof(Int32));
                myDT.Columns.Add("sOperatorName", typeof(String));
                myDT.Columns.Add("sUnitClsName", typeof(String));
                myDT.Columns.Add("sUnitName", typeof(String));
				myDT.Columns.Add("bIsStop",typeof(Boolean));

                strSql = " SELECT A.*,B.sUnitCode  FROM operator A \t\tINNER JOIN UnitClsAndUnit B ON A.sUnitClsCode = B.sUnitClsCode AND A.nUnitId = B.nUnitId  WHERE nOperatorId = " + curOperId;
                curOper = this.dbAccess.ExecuteDataset(true,OrganizeUnitType.SingleUnit,CommandType.Text,strSql).Tables[0];
                // An unknown operator, or one whose class and unit do not resolve in
                // UnitClsAndUnit, gets an empty table with the five columns and an empty group
                // list.
                if (curOper.Rows.Count == 0)
                {
                    strCurOperGroups = "";
                    return myDT;
                }
                strCurUnitClsCode = curOper.Rows[0]["sUnitClsCode"].ToString();
                strCurUnitCode = curOper.Rows[0]["sUnitCode"].ToString();
                // The out parameter returns this operator's group list unchanged, and it is also
                // split below for matching.
                strCurOperGroups = curOper.Rows[0]["sOperGroupID"].ToString();

                strArrCurOpeGr = strCurOperGroups.Split(new char[] { ',' });

                // The LIKE prefix keeps operators whose unit code starts with the current unit
                // code. Operator 0 is always excluded.
                strSql = " SELECT A.nOperatorId,A.sOperatorName, sUnitClsName = D.sUnitClsName + '[' + B.sUnitClsCode + ']',\t\t  sUnitName = C.sUnitName + '[' + B.sUnitCode + ']',A.bIsStop,A.sOperGroupID FROM operator A \t\tINNER JOIN UnitClsAndUnit B ON A.sUnitClsCode = B.sUnitClsCode AND A.nUnitId = B.nUnitId \t\tINNER JOIN Unit C ON A.nUnitId = C.nUnitId\t\tINNER JOIN UnitCls D ON D.sUnitClsCode = A.sUnitClsCode  WHERE  nOperatorId <> 0 AND A.sUnitClsCode = '" + strCurUnitClsCode + "' AND B.sUnitCode LIKE '" + strCurUnitCode + "%' ";


                curOper = this.dbAccess.ExecuteDataset(true,OrganizeUnitType.SingleUnit,CommandType.Text,strSql).Tables[0];

				for(i = 0;i < curOper.Rows.Count;i ++)
				{
					strTemp = curOper.Rows[i]["sOperGroupID"].ToString();
					if(strTemp != "")
					{
						// Wrapping in commas makes the match exact. For example, ",2,15," contains
						// ",15," but not ",5,", so group 5 does not match group 15.
						strTemp = "," + strTemp + ",";
                    
						for(j= 0;j < strArrCurOpeGr.Length ;j ++)
						{
							if(strTemp.IndexOf("," + strArrCurOpeGr[j] + ",") >= 0)
							{
                                myDR = myDT.NewRow();
                                myDR["nOperatorId"] = Convert.ToInt32(curOper.Rows[i]["nOperatorId"]);
                                myDR["sOperatorName"] = curOper.Rows[i]["sOperatorName"].ToString();//for bug 3106
                                myDR["sUnitClsName"] = curOper.Rows[i]["sUnitClsName"].ToString();
                                myDR["sUnitName"] = curOper.Rows[i]["sUnitName"].ToString();
                                myDR["bIsStop"] = curOper.Rows[i]["bIsStop"].ToString();
                                myDT.Rows.Add(myDR);
								// Stops after the first shared group, so an operator sharing
								// several groups is added only once.
								break;
							}
						}
					}
				}


				return myDT;
			}

            // Operator 0 gets every other operator. The LEFT JOINs keep operators without a
            // resolved class or unit, and their display names come out NULL.
            strSql = " SELECT A.nOperatorId,A.sOperatorName,sUnitClsName = D.sUnitClsName + '[' + B.sUnitClsCode + ']',sUnitName = C.sUnitName + '[' + B.sUnitCode + ']',A.bIsStop  FROM operator A \t\tLEFT JOIN UnitClsAndUnit B ON A.sUnitClsCode = B.sUnitClsCode AND A.nUnitId = B.nUnitId \t\tLEFT JOIN Unit C ON A.nUnitId = C.nUnitId\t\tLEFT JOIN UnitCls D ON D.sUnitClsCode = A.sUnitClsCode  WHERE nOperatorId <> 0";
            


			myDS = this.dbAccess.ExecuteDataset(true,OrganizeUnitType.SingleUnit,CommandType.Text,strSql);


			strSql = " SELECT * FROM OperGroup WHERE nOperGroupId <> 0";
            myDTOperGroup = dbAccess.ExecuteDataset(true, OrganizeUnitType.SingleUnit,CommandType.Text,strSql).Tables[0];
            strCurOperGroups = "";
            // For operator 0 the out parameter becomes every group id except 0, joined with
            // commas, for example "1,2,7".
            for (i = 0; i < myDTOperGroup.Rows.Count; i++)
            {
                if (strCurOperGroups != "")
                {
                    strCurOperGroups += ",";
                }
                strCurOperGroups += myDTOperGroup.Rows[i]["nOperGroupId"].ToString();
            }

			return myDS.Tables[0];
		}

        public bool HasOper( String strOperGroupId)
        {
            // The comma wrapping matches whole ids. Group "5" matches an operator with "2,5" but
            // not one with "15", and operator 0 is never counted.
            String strSql = " SELECT * FROM Operator  WHERE ','+sOperGroupId+',' like '%,' + ? + ',%'  AND nOperatorId <>  0";
            DataTable dt = dbAccess.ExecuteDataset(true,OrganizeUnitType.SingleUnit,CommandType.Text,strSql,TextParams(strOperGroupId)).Tables[0];

            if (dt.Rows.Count == 0)
            {
                return false;
            }
            return true;
        }

    }
}

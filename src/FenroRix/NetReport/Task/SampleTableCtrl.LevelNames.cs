/*
 * Wraps stored procedures and ad-hoc SQL that read and change level names, periods, formulas,
 * target and period-table rows and unit lists, all run through dbAccess against
 * OrganizeUnitType.Main. Methods that take an OleDbConnection and OleDbTransaction hand both to
 * dbAccess, so a caller can group several of these calls in one transaction; the others use
 * dbAccess overloads that take no connection. Ad-hoc SQL is assembled in the shared instance field
 * SQLBuilder, which each method clears first, so calls on one instance must not overlap.
 * GetDTCELLFormulaExplainSQL alone opens and closes its own connection from the application
 * connect string.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.OleDb;
using Common.DatabaseAccess;
using Common.Business;

namespace FenroRix.NetReport.Task
{
	public partial class SampleTableCtrl
	{
		/// <summary>
		/// Builds a text parameter whose type is inferred from the string value;
		/// Convert.ToString(object) turns a null argument into an empty string, so a null code is
		/// sent as "" rather than as DBNull.
		/// </summary>
		private static OleDbParameter TextParameter(string name, object value)
		{
			// Convert.ToString also lets the Hashtable-based DeleteAllPeriodTable overload pass
			// boxed values straight through.
			return new OleDbParameter(name, Convert.ToString(value));
		}
		
		public int TargetStatusActivated(OleDbConnection oleCon,OleDbTransaction oleTs,string sTargetClsCode,string strTaskCode,string sTargetYear)
		{
			// Three fixed-size VarChar parameters for the TargetStatusActivated procedure, run on
			// the caller's connection and transaction.
			OleDbParameter[] parameters = new OleDbParameter[]{
																   new OleDbParameter("@sTargetClsCode", OleDbType.VarChar, 50),
																   new OleDbParameter("@sTaskCode",OleDbType.VarChar,50),
																   new OleDbParameter("@sTargetYear",OleDbType.VarChar,10)
															   };
			parameters[0].Value = sTargetClsCode;
			parameters[1].Value = strTaskCode;
			parameters[2].Value = sTargetYear;
			
			int iRetVal = 0;
			try
			{
				// The returned count is whatever dbAccess reports for the procedure; it is passed
				// back to the caller unchanged.
				iRetVal = dbAccess.ExecuteNonQuery(true ,OrganizeUnitType.Main,oleCon,oleTs,CommandType.StoredProcedure,"TargetStatusActivated",parameters);
			}
			catch(Exception exp)
			{
				throw exp;
			}
			return iRetVal;
		}
		
		public int HasTargets(OleDbConnection oleCon,OleDbTransaction oleTs,string sTargetYear)
		{
			OleDbParameter[] parameters = new OleDbParameter[]{
																  new OleDbParameter("@sTargetYear", OleDbType.VarChar, 10)
															  };
			// The procedure receives the year with the letter N appended, so a year passed as "Y"
			// is sent as "YN"; the parameter's declared size is 10.
			parameters[0].Value = sTargetYear+"N";;
			
			int iRetVal = 0;
			try
			{
				// Despite the name, the result is the non-query count from spHasTarget, not a
				// boolean.
				iRetVal = dbAccess.ExecuteNonQuery(true ,OrganizeUnitType.Main,oleCon,oleTs,CommandType.StoredProcedure,"spHasTarget",parameters);
			}
			catch(Exception exp)
			{
				throw exp;
			}
			return iRetVal;
		}
		
		public int CreateNewYearTarget(OleDbConnection oleCon,OleDbTransaction oleTs,string sTaskCode,string sTargetYear,int nSampleLevel,int nbn)
		{
			// nSampleLevel is declared SmallInt, so a caller's int must fit in the 16-bit range
			// the procedure expects.
			OleDbParameter[] parameters = new OleDbParameter[]{
																   new OleDbParameter("@sTaskCode", OleDbType.VarChar, 50),
																   new OleDbParameter("@sTargetYear", OleDbType.VarChar, 10)	,
																   new OleDbParameter("@nSampleLevel", OleDbType.SmallInt),
																   new OleDbParameter("@nbn",OleDbType.Integer)
															   };
			parameters[0].Value = sTaskCode;
			parameters[1].Value = sTargetYear;
			parameters[2].Value = nSampleLevel;
			parameters[3].Value = nbn;
			
			int iRetVal = 0;
			try
			{
				iRetVal = dbAccess.ExecuteNonQuery(true ,OrganizeUnitType.Main,oleCon,oleTs,CommandType.StoredProcedure,"CreateNewYearTarget",parameters);
			}
			catch(Exception exp)
			{
				throw exp;
			}
			return iRetVal;
		}
		
		public int ModifyBaseCheckFormula(Hashtable data)
		{
			// The nineteen parameters are matched to spModifyFormulas by position, so this order
			// must match the procedure's parameter list.
			OleDbParameter[] parameters = new OleDbParameter[]{
																  new OleDbParameter("@nFormulaID", OleDbType.Numeric, 10),
																  new OleDbParameter("@sPeriodID", OleDbType.VarChar, 10),
																  new OleDbParameter("@sTaskCode", OleDbType.VarChar, 50),
																  new OleDbParameter("@sSampleCode", OleDbType.VarChar, 50),
																  new OleDbParameter("@nSampleLevel",OleDbType.SmallInt),
																  new OleDbParameter("@nFormulaType",OleDbType.SmallInt),
																  new OleDbParameter("@nRow",OleDbType.Integer),
																  new OleDbParameter("@nCol",OleDbType.Integer),
																  new OleDbParameter("@sTargetCode", OleDbType.VarChar, 50),
																  new OleDbParameter("@nMotherID", OleDbType.Numeric, 10),
																  new OleDbParameter("@sFormula", OleDbType.VarChar, 4000),
																  new OleDbParameter("@sFormulaRemark", OleDbType.VarChar, 4000),
																  new OleDbParameter("@sFormulaExplain", OleDbType.VarChar, 4000),
																  new OleDbParameter("@sGetDLL", OleDbType.VarChar, 100),
																  new OleDbParameter("@sGetFormula", OleDbType.VarChar, 100),
																  new OleDbParameter("@sGetParameter", OleDbType.VarChar, 255),
																  new OleDbParameter("@nOldID", OleDbType.Numeric, 10),
																  new OleDbParameter("@sFormulaSQL", OleDbType.LongVarChar),
																  new OleDbParameter("@nFormulaOrder", OleDbType.Integer)
															  };
			// A missing key yields null from the Hashtable and Convert.ToInt32(null) gives 0, so
			// absent numeric entries are sent as 0; a DBNull entry would throw
			// InvalidCastException instead.
			parameters[0].Value = Convert.ToInt32(data["nFormulaID"]);
			parameters[1].Value = Convert.ToString(data["sPeriodID"]);
			parameters[2].Value = Convert.ToString(data["sTaskCode"]);
			parameters[3].Value = Convert.ToString(data["sSampleCode"]);
			parameters[4].Value = Convert.ToInt32(data["nSampleLevel"]);
			parameters[5].Value = Convert.ToInt32(data["nFormulaType"]);
			parameters[6].Value = Convert.ToInt32(data["nRow"]);
			parameters[7].Value = Convert.ToInt32(data["nCol"]);
			// A missing or empty sTargetCode is stored as NULL rather than as an empty string.
			if(Convert.ToString(data["sTargetCode"]) == string.Empty)
				parameters[8].Value = System.DBNull.Value;
			else
				parameters[8].Value = Convert.ToString(data["sTargetCode"]);
			
			parameters[9].Value = Convert.ToInt32(data["nMotherID"]);
			parameters[10].Value = Convert.ToString(data["sFormula"]);
			parameters[11].Value = Convert.ToString(data["sFormulaRemark"]);
			parameters[12].Value = Convert.ToString(data["sFormulaExplain"]);
			
			parameters[13].Value = Convert.ToString(data["sGetDLL"]);
			parameters[14].Value = Convert.ToString(data["sGetFormula"]);
			parameters[15].Value = Convert.ToString(data["sGetParameter"]);
			// nOldID of zero or less, including a missing key that converts to 0, becomes NULL;
			// only positive IDs are sent.
			if(Convert.ToInt32(data["nOldID"]) <= 0)
				parameters[16].Value = System.DBNull.Value;
			else
				parameters[16].Value = Convert.ToInt32(data["nOldID"]);
			// An empty formula SQL becomes NULL; the parameter is LongVarChar so it carries no
			// 4000-character limit like the other formula texts.
			if(Convert.ToString(data["sFormulaSQL"]) != string.Empty)
				parameters[17].Value = Convert.ToString(data["sFormulaSQL"]);
			else
				parameters[17].Value = System.DBNull.Value;
			
			// Only a missing key (null) gets the -1 order; an entry that is present is converted,
			// so 0 stays 0.
			if(data["nFormulaOrder"] == null)
				parameters[18].Value = -1;
			else
				parameters[18].Value = Convert.ToInt32(data["nFormulaOrder"]);
			
			int iRetVal = 0;
			try
			{
				// Runs without a caller-supplied connection or transaction.
				iRetVal = dbAccess.ExecuteNonQuery(true,OrganizeUnitType.Main,CommandType.StoredProcedure,"spModifyFormulas",parameters);
			}
			catch(Exception exp)
			{
				throw exp;
			}
			return iRetVal;
		}
		
		public int ModifyLevelName(string strTaskCode,int nLevel,string strLevelName)
		{
			// Level names are declared at 60 characters here; GetLevelNameLength reads the size
			// from the table itself.
			OleDbParameter[] parameters = new OleDbParameter[]{
																  new OleDbParameter("@sTaskCode", OleDbType.VarChar, 50),
																  new OleDbParameter("@nLevel", OleDbType.SmallInt),
																  new OleDbParameter("@sLevelName", OleDbType.VarChar, 60)
															  };
			parameters[0].Value = strTaskCode;
			parameters[1].Value = nLevel;
			parameters[2].Value = strLevelName;
			
			int iRetVal = 0;
			try
			{
				iRetVal = dbAccess.ExecuteNonQuery(true,OrganizeUnitType.Main,CommandType.StoredProcedure,"spModifyLevelName",parameters);
			}
			catch(Exception exp)
			{
				throw exp;
			}
			return iRetVal;
		}
		
		/// <summary>
		/// Calls spModifyLevelNameAll, which unlike spModifyLevelName also takes nDeptLevel and
		/// runs on the caller's connection and transaction.
		/// </summary>
		public int ModifyLevelName(string strTaskCode,int nLevel,string strLevelName,int nDeptLevel,OleDbConnection oleCon,OleDbTransaction oleTs)
		{
			OleDbParameter[] parameters = new OleDbParameter[]{
																  new OleDbParameter("@sTaskCode", OleDbType.VarChar, 50),
																  new OleDbParameter("@nLevel", OleDbType.SmallInt),
																  new OleDbParameter("@sLevelName", OleDbType.VarChar, 60),
																  new OleDbParameter("@nDeptLevel", OleDbType.SmallInt)
															  };
			parameters[0].Value = strTaskCode;
			parameters[1].Value = nLevel;
			parameters[2].Value = strLevelName;
			parameters[3].Value = nDeptLevel;
			
			int iRetVal = 0;
			try
			{
				iRetVal = dbAccess.ExecuteNonQuery(true,OrganizeUnitType.Main,oleCon,oleTs,CommandType.StoredProcedure,"spModifyLevelNameAll",parameters);
			}
			catch(Exception exp)
			{
				throw exp;
			}
			return iRetVal;
		}
		
		public int ModifyLevelName(string strTaskCode,int nLevel,string strLevelName,int nDeptLevel)
		{
			// Passes null for both connection and transaction; what dbAccess does with them
			// decides how this call is run.
			return ModifyLevelName(strTaskCode, nLevel, strLevelName,nDeptLevel, null, null);
		}
		
		public DataSet QueryLevelName(string strTaskCode)
		{
			OleDbParameter[] parameters = new OleDbParameter[]{
																  new OleDbParameter("@sTaskCode", OleDbType.VarChar, 50)
															  };
			parameters[0].Value = strTaskCode;
			
			DataSet dsResult = null;			
			
			try
			{
				// Returns the DataSet from spQueryLevelName; null is only returned if dbAccess
				// itself returns null.
				dsResult = dbAccess.ExecuteDataset(true,OrganizeUnitType.Main,CommandType.StoredProcedure,"spQueryLevelName",parameters);
			}
			catch(Exception exp)
			{
				throw exp;
			}
			return dsResult;
		}
		
		public DataSet QueryPeriodYear(string strTaskCode,int sampleLevel)
		{
			// Same task code plus a SmallInt sample level for spQueryPeriodYear.
			OleDbParameter[] parameters = new OleDbParameter[]{
																  new OleDbParameter("@sTaskCode", OleDbType.VarChar, 50),
																  new OleDbParameter("@nSampleLevel", OleDbType.SmallInt)
															  };
			parameters[0].Value = strTaskCode;
			parameters[1].Value = sampleLevel;
			DataSet dsResult = null;			
			
			try
			{
				dsResult = dbAccess.ExecuteDataset(true,OrganizeUnitType.Main,CommandType.StoredProcedure,"spQueryPeriodYear",parameters);
			}
			catch(Exception exp)
			{
				throw exp;
			}
			return dsResult;
		}
		
		/// <summary>
		/// Calls spQueryPeriodYear1 with only the task code, while QueryPeriodYears below calls
		/// spQueryPeriodYears.
		/// </summary>
		public DataSet QueryPeriodYearss(string strTaskCode)
		{
			OleDbParameter[] parameters = new OleDbParameter[]{
																  new OleDbParameter("@sTaskCode", OleDbType.VarChar, 50)
															  };
			parameters[0].Value = strTaskCode;
			DataSet dsResult = null;			
			
			try
			{
				dsResult = dbAccess.ExecuteDataset(true,OrganizeUnitType.Main,CommandType.StoredProcedure,"spQueryPeriodYear1",parameters);
			}
			catch(Exception exp)
			{
				throw exp;
			}
			return dsResult;
		}
		
		public DataSet QueryPeriodYears(string strTaskCode)
		{
			OleDbParameter[] parameters = new OleDbParameter[]{
																  new OleDbParameter("@sTaskCode", OleDbType.VarChar, 50)
															  };
			parameters[0].Value = strTaskCode;
			DataSet dsResult = null;			
			
			try
			{
				dsResult = dbAccess.ExecuteDataset(true,OrganizeUnitType.Main,CommandType.StoredProcedure,"spQueryPeriodYears",parameters);
			}
			catch(Exception exp)
			{
				throw exp;
			}
			return dsResult;
		}
		
		public DataSet QueryLevelName(string strTaskCode,int nLevel,bool bIsSampleLevel)
		{
			// Clears the shared buffer before building; leftover text from an earlier call would
			// otherwise be prepended.
			SQLBuilder.Remove(0,SQLBuilder.Length);
			SQLBuilder.Append("select * from LevelName where sTaskCode=?");
			// The flag picks which column nLevel is compared to: true matches nLevel, false
			// matches nDeptLevel.
			if(bIsSampleLevel)
				SQLBuilder.Append(" and nLevel=");
			else
				SQLBuilder.Append(" and nDeptLevel=");
			// The integer is written into the SQL text directly, so only sTaskCode goes through
			// the positional ? parameter.
			SQLBuilder.Append(nLevel);

			// OLE DB text commands bind parameters by position, not by name, so this array's order
			// must follow the ? markers.
			OleDbParameter[] parameters = new OleDbParameter[]{
																  TextParameter("@sTaskCode", strTaskCode)
															  };

			DataSet dsResult = null;			
			try
			{
				dsResult = dbAccess.ExecuteDataset(true,OrganizeUnitType.Main,CommandType.Text,SQLBuilder.ToString(),parameters);
			}
			catch(Exception exp)
			{
				throw exp;
			}
			return dsResult;
		}
		
		public DataSet QueryLevelName(string strTaskCode,int nSampleLevel)
		{
			// Treats the number as a sample level, giving the same result as the three-argument
			// overload with true.
			return QueryLevelName(strTaskCode, nSampleLevel,true);
		}
		
		public int GetLevelNameLength()
		{
			OleDbParameter[] parameters = new OleDbParameter[] {};
			// Reads the declared length of LevelName.sLevelName from SQL Server's SYSCOLUMNS
			// catalog, which records it in bytes.
			string strSQL = "SELECT length FROM SYSCOLUMNS WHERE  id = object_id(N'LevelName') and OBJECTPROPERTY(id, N'IsUserTable') = 1 and name='sLevelName'";
			object result;
			
			try
			{
				result = dbAccess.ExecuteScalar(true,OrganizeUnitType.Main,CommandType.Text,strSQL,parameters);
				// A null result converts to 0; a DBNull result would make Convert.ToInt32 throw.
				return Convert.ToInt32(result);
			}
			catch(Exception exp)
			{
				throw exp;
			}
		}

		public int DeleteAllPeriodTable(string strPeriodID,string strTaskCode, int nSampleLevel,int nSampleType)
		{
			// Casts the nulls so the call resolves to the object-typed overload with connection
			// and transaction.
			return DeleteAllPeriodTable((OleDbConnection)null,(OleDbTransaction)null,
				strPeriodID, strTaskCode,nSampleLevel,nSampleType);
		}

		public int DeleteAllPeriodTable(OleDbConnection oleCon,OleDbTransaction oleTs,Hashtable data)
		{
			// Missing Hashtable keys arrive as null; TextParameter turns null codes into "", while
			// null level or type values go into untyped parameters as they are.
			return DeleteAllPeriodTable(oleCon,oleTs,
				data["sPeriodID"], data["sTaskCode"],data["nSampleLevel"],data["nSampleType"]);
		}

		public int DeleteAllPeriodTable(Hashtable data)
		{
			return DeleteAllPeriodTable((OleDbConnection)null,(OleDbTransaction)null,
				data["sPeriodID"], data["sTaskCode"],data["nSampleLevel"],data["nSampleType"]);
		}

		public int DeleteAllPeriodTable(OleDbConnection oleCon,OleDbTransaction oleTs,object strPeriodID,object strTaskCode,object nSampleLevel,object nSampleType)
		{
			SQLBuilder.Remove(0,SQLBuilder.Length);
			SQLBuilder.Append("delete from PeriodTable where sPeriodID=?");
			SQLBuilder.Append(" and sTaskCode=?");
			SQLBuilder.Append(" and nSampleLevel=?");
			SQLBuilder.Append(" and bIsBaseSample=?");

			// The two code values go through TextParameter; the level and type keep whatever
			// runtime type the caller passed, which sets the inferred OLE DB type.
			OleDbParameter[] parameters = new OleDbParameter[]{
																  TextParameter("@sPeriodID", strPeriodID),
																  TextParameter("@sTaskCode", strTaskCode),
																  new OleDbParameter("@nSampleLevel", nSampleLevel),
																  new OleDbParameter("@nSampleType", nSampleType)
															  };
			
			try
			{
				// Returns the number of PeriodTable rows deleted as reported by dbAccess.
				return dbAccess.ExecuteNonQuery(true, OrganizeUnitType.Main,oleCon,oleTs,CommandType.Text,SQLBuilder.ToString(),parameters);
			}
			catch(Exception exp)
			{
				throw exp;
			}
		}
		
		public int DeleteFormulaBySampleCode(string strTaskCode, string strPeriodID, int nSampleLevel, string strSampleCode, int nFormulaType,OleDbConnection oleCon, System.Data.OleDb.OleDbTransaction oleTs)
		{
			SQLBuilder.Remove(0,SQLBuilder.Length);
			
			// The level and formula type are written into the text as integers; the three ?
			// markers take task, period and sample code in that order.
			SQLBuilder.Append("delete Formulas from Formulas where sTaskCode=?");
			SQLBuilder.Append(" and sPeriodID=?");
			SQLBuilder.Append(" and nSampleLevel=");
			SQLBuilder.Append(nSampleLevel);
			SQLBuilder.Append(" and sSampleCode=?");
			SQLBuilder.Append(" and nFormulaType=");
			SQLBuilder.Append(nFormulaType);

			// This order must stay task, period, sample code to line up with the markers above.
			OleDbParameter[] parameters = new OleDbParameter[]{
																  TextParameter("@sTaskCode", strTaskCode),
																  TextParameter("@sPeriodID", strPeriodID),
																  TextParameter("@sSampleCode", strSampleCode)
															  };
			try
			{
				return dbAccess.ExecuteNonQuery(true, OrganizeUnitType.Main,oleCon,oleTs,CommandType.Text,SQLBuilder.ToString(),parameters);
			}
			catch(Exception exp)
			{
				throw exp;
			}
		}
		
		public int DeleteTaskTargetInfo(string strTaskCode,string strPeriodID,int nSampleLevel,System.Data.OleDb.OleDbConnection con,System.Data.OleDb.OleDbTransaction ts)
		{
			SQLBuilder.Remove(0,SQLBuilder.Length);
			
			// Removes every TargetTable row for the task, period and sample level; no sample code
			// narrows it.
			SQLBuilder.Append("DELETE TargetTable FROM TargetTable WHERE sTaskCode=?");
			SQLBuilder.Append(" and sPeriodID=?");
			SQLBuilder.Append(" and nSampleLevel=");
			SQLBuilder.Append(nSampleLevel);

			OleDbParameter[] parameters = new OleDbParameter[]{
																  TextParameter("@sTaskCode", strTaskCode),
																  TextParameter("@sPeriodID", strPeriodID)
															  };
			
			try
			{
				return dbAccess.ExecuteNonQuery(true, OrganizeUnitType.Main,con, ts, CommandType.Text,SQLBuilder.ToString(),parameters);
			}
			catch(Exception exp)
			{
				throw exp;
			}
		}

		/// <summary>
		/// With an empty symbol IndexOf returns 0 and the result is ""; with a missing symbol
		/// IndexOf returns -1 and Substring(0,-1) throws ArgumentOutOfRangeException.
		/// </summary>
		public static string GetStringBeforeSymbol(string strSrc,string strSymbol)
		{
			int iIndex;
			iIndex = strSrc.IndexOf(strSymbol);
			// Example: "ab=cd" with "=" finds index 2 and returns "ab"; only the first occurrence
			// counts.
			return strSrc.Substring(0,iIndex);
		}

		public static string GetStringAfterSymbol(string strSrc,string strSymbol)
		{
			int iIndex;
			iIndex = strSrc.IndexOf(strSymbol);
			// Example: "ab=cd" with "=" gives index 2 and returns "cd". When the symbol is absent,
			// the start becomes strSymbol.Length - 1, so a one-character symbol returns the whole
			// string.
			return strSrc.Substring(iIndex+strSymbol.Length);
		}

		public string GetDTCELLFormulaExplainSQL(string strStatFormula,string strTaskCode)
		{
			// Calls the database function GetDTCELLFormulaExplainSQL with two positional ?
			// arguments and reads back its scalar text.
			string sSql = "";
			sSql += "SElECT DBO.GetDTCELLFormulaExplainSQL(?,?)";
			// Uses its own connection from ApplicationConfiguration rather than dbAccess, so it
			// never joins a caller's transaction.
			System.Data.OleDb.OleDbConnection con=new OleDbConnection(Common.BaseService.ApplicationConfiguration.ConnectString);
			con.Open();

			System.Data.OleDb.OleDbCommand conmmand=new OleDbCommand();
			conmmand.Connection=con;
			conmmand.CommandText=sSql;
			conmmand.Parameters.Add(TextParameter("@sStatFormula", strStatFormula));
			conmmand.Parameters.Add(TextParameter("@sTaskCode", strTaskCode));
			OleDbDataReader oleDbDataReader = null;
			try
			{
				// SingleRow asks the provider for at most one row, since only the first value is
				// needed.
				oleDbDataReader= conmmand.ExecuteReader(System.Data.CommandBehavior.SingleRow);
				if (oleDbDataReader.Read())
				{
					conmmand.Dispose();
					// Returns the first column as text; a DBNull value becomes "" through
					// ToString.
					return oleDbDataReader[0].ToString();
				}
				else
				{
					conmmand.Dispose();
					return string.Empty;
				}
			}
			catch(Exception exp)
			{
				conmmand.Dispose();
				throw exp;
			}
			finally
			{
				// The finally block closes the reader and connection on every path, including the
				// rethrow; the command is disposed separately in each branch.
				if (oleDbDataReader != null)
					oleDbDataReader.Close();
				con.Close();
			}
		}
		
		
		public DataSet QuerySysSetup()
		{
			SQLBuilder.Remove(0,SQLBuilder.Length);
			
			SQLBuilder.Append("select * from SysSetup");
			DataSet dsResult = null;			

			try
			{
				// No parameters, so the overload without a parameter array is used and every
				// SysSetup row and column comes back.
				dsResult = dbAccess.ExecuteDataset(true,OrganizeUnitType.Main,CommandType.Text,SQLBuilder.ToString());
			}
			catch(Exception exp)
			{
				throw exp;
			}
			return dsResult;
		}
		
		/// <summary>
		/// Note the order: this method takes the transaction before the connection, but dbAccess is
		/// called with connection first.
		/// </summary>
		public int ReplaceTableStatus(string sTaskCode,int nSampleLevel,System.Data.OleDb.OleDbTransaction ts,System.Data.OleDb.OleDbConnection con)
		{
			OleDbParameter[] parameters = new OleDbParameter[]{
																  new OleDbParameter("@sTaskCode", OleDbType.VarChar, 50),
																  new OleDbParameter("@nSampleLevel", OleDbType.SmallInt)
															  };
			parameters[0].Value = sTaskCode;
			parameters[1].Value = nSampleLevel;
			
			int iRetVal = 0;
			try
			{
				iRetVal = dbAccess.ExecuteNonQuery(true ,OrganizeUnitType.Main,con,ts,CommandType.StoredProcedure,"spReplaceTableStatus",parameters);
			}
			catch(Exception exp)
			{
				throw exp;
			}
			return iRetVal;
		}
		
		public int DeleteTableInfo(string sTaskCode,string sSampleCode,int nSampleLevel,bool bIsBaseSample,System.Data.OleDb.OleDbTransaction ts,System.Data.OleDb.OleDbConnection con)
		{
			// bIsBaseSample travels as an OLE DB Boolean; the other three identify the table info
			// rows for spDeleteTableInfo.
			OleDbParameter[] parameters = new OleDbParameter[]{
																  new OleDbParameter("@sTaskCode", OleDbType.VarChar, 50),
																  new OleDbParameter("@sSampleCode",OleDbType.VarChar,50),
																  new OleDbParameter("@nSampleLevel",OleDbType.SmallInt),
																  new OleDbParameter("@bIsBaseSample",OleDbType.Boolean)
															  };
			parameters[0].Value = sTaskCode;
			parameters[1].Value = sSampleCode;
			parameters[2].Value = nSampleLevel;
			parameters[3].Value = bIsBaseSample;
			
			int iRetVal = 0;
			try
			{
				iRetVal = dbAccess.ExecuteNonQuery(true ,OrganizeUnitType.Main,con,ts,CommandType.StoredProcedure,"spDeleteTableInfo",parameters);
			}
			catch(Exception exp)
			{
				throw exp;
			}
			return iRetVal;
		}
		
		/// <summary>
		/// Period IDs are up to 10 characters and names up to 20, as declared for spModifyPeriod.
		/// </summary>
		public int ModifyPeriod(string strPeriodID, int nPeriodType, string strPeriodName)
		{
			OleDbParameter[] parameters = new OleDbParameter[]{
																  new OleDbParameter("@sPeriodID", OleDbType.VarChar, 10),
																  new OleDbParameter("@nPeriodType", OleDbType.Integer),
																  new OleDbParameter("@sPeriodName", OleDbType.VarChar, 20)
															  };
			parameters[0].Value = strPeriodID;
			parameters[1].Value = nPeriodType;
			parameters[2].Value = strPeriodName;
			
			int iRetVal = 0;			
			
			try
			{
				iRetVal = dbAccess.ExecuteNonQuery(true,OrganizeUnitType.Main,CommandType.StoredProcedure,"spModifyPeriod",parameters);
			}
			catch(Exception exp)
			{
				throw exp;
			}
			return iRetVal;
		}
		
		public int DeleteFormulaByRow(string strPeriodID,string strTaskCode,string strSampleCode,string strSampleName,int nSampleLevel, int nRow,int nCol, string strCol)
		{
			// Builds a delete over one period, task and sample level. A formula row goes if it
			// belongs to strSampleCode and either sits on nRow or mentions the cell reference, or
			// if any sample's formula or explanation mentions the sample-qualified reference.
			SQLBuilder.Remove(0,SQLBuilder.Length);
			
			SQLBuilder.Append("delete Formulas ");
			SQLBuilder.Append("where sPeriodID=?");
			SQLBuilder.Append(" and sTaskCode=?");
			SQLBuilder.Append(" and nSampleLevel=");
			SQLBuilder.Append(nSampleLevel);
			SQLBuilder.Append(" and ((sSampleCode=?");
			SQLBuilder.Append(" and ((nRow=");
			SQLBuilder.Append(nRow);
			// Each LIKE wraps its ? in % on both sides, so the reference matches anywhere in the
			// text.
			SQLBuilder.Append(") or (sFormula like '%'+?+'%')");
			SQLBuilder.Append(" or (sFormulaExplain like '%'+?+'%'))) or (sFormula like '%'+?+'%')");
			SQLBuilder.Append(" or (sFormulaExplain like '%'+?+'%'))");

			// Seven parameters fill seven markers in order. Example: strCol "B", nRow 3,
			// strSampleName "S1" give the plain reference "B3" and the qualified reference
			// "S1!B3".
			OleDbParameter[] parameters = new OleDbParameter[]{
																  TextParameter("@sPeriodID", strPeriodID),
																  TextParameter("@sTaskCode", strTaskCode),
																  TextParameter("@sSampleCode", strSampleCode),
																  TextParameter("@sFormula", strCol + nRow),
																  TextParameter("@sFormulaExplain", strCol + nRow),
																  TextParameter("@sSampleFormula", strSampleName + "!" + strCol + nRow),
																  TextParameter("@sSampleFormulaExplain", strSampleName + "!" + strCol + nRow)
															  };

			try
			{
				// Runs outside any caller transaction and returns the number of formulas deleted.
				return dbAccess.ExecuteNonQuery(true, OrganizeUnitType.Main,CommandType.Text,SQLBuilder.ToString(),parameters);
			}
			catch(Exception exp)
			{
				throw exp;
			}
		}
		
		/// <summary>
		/// Same delete shape as DeleteFormulaByRow, except the direct match is nCol= instead of
		/// nRow=.
		/// </summary>
		public int DeleteFormulaByCol(string strPeriondID,string strTaskCode,string strSampleCode,string strSampleName,int nSampleLevel, int nRow, int nCol, string strCol)
		{
			SQLBuilder.Remove(0,SQLBuilder.Length);
			
			SQLBuilder.Append("delete Formulas ");
			SQLBuilder.Append("where sPeriodID=?");
			SQLBuilder.Append(" and sTaskCode=?");
			SQLBuilder.Append(" and nSampleLevel=");
			SQLBuilder.Append(nSampleLevel);
			SQLBuilder.Append(" and ((sSampleCode=?");
			SQLBuilder.Append(" and ((nCol=");
			SQLBuilder.Append(nCol);
			SQLBuilder.Append(") or (sFormula like '%'+?+'%')");
			SQLBuilder.Append(" or (sFormulaExplain like '%'+?+'%'))) or (sFormula like '%'+?+'%')");
			SQLBuilder.Append(" or (sFormulaExplain like '%'+?+'%'))");

			// The text references are built as strCol followed by nRow, exactly as in
			// DeleteFormulaByRow.
			OleDbParameter[] parameters = new OleDbParameter[]{
																  TextParameter("@sPeriodID", strPeriondID),
																  TextParameter("@sTaskCode", strTaskCode),
																  TextParameter("@sSampleCode", strSampleCode),
																  TextParameter("@sFormula", strCol + nRow),
																  TextParameter("@sFormulaExplain", strCol + nRow),
																  TextParameter("@sSampleFormula", strSampleName + "!" + strCol + nRow),
																  TextParameter("@sSampleFormulaExplain", strSampleName + "!" + strCol + nRow)
															  };

			try
			{
				return dbAccess.ExecuteNonQuery(true, OrganizeUnitType.Main,CommandType.Text,SQLBuilder.ToString(),parameters);
			}
			catch(Exception exp)
			{
				throw exp;
			}
		}
		
		public DataSet QueryUnit(string strUnitClsCode)
		{
			SQLBuilder.Remove(0,SQLBuilder.Length);
			
			// Joins each unit to its class link; both A.* and B.* carry an nUnitID column, so the
			// result has that column twice.
			SQLBuilder.Append("select A.*,B.* ");
			SQLBuilder.Append("from Unit A inner join UnitClsAndUnit B on A.nUnitID=B.nUnitID ");
			SQLBuilder.Append("where B.sUnitClsCode=?");

			// Only the unit class code is parameterized; it fills the single ? marker.
			OleDbParameter[] parameters = new OleDbParameter[]{
																  TextParameter("@sUnitClsCode", strUnitClsCode)
															  };
			try
			{
				return dbAccess.ExecuteDataset(true, OrganizeUnitType.Main,CommandType.Text,SQLBuilder.ToString(),parameters);
			}
			catch(Exception exp)
			{
				throw exp;
			}
		}
	}
}

/*
 * Holds SampleTableCtrl's data-access helpers that save formula rows and that read or delete
 * period, target and target-table rows. Formulas are saved in three ways: stored procedures fed 23
 * OleDb parameters taken from a Hashtable, a literal INSERT built from typed arguments, and an
 * Access-style INSERT plus an ALTER TABLE that adds the bIsSupper column. Formula writes take the
 * caller's connection and transaction, so several writes can share one transaction that the caller
 * commits or rolls back. The queries and most deletes pass no connection or transaction to
 * dbAccess. Text values are put into literal SQL by doubling the quote character that wraps them.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Text;
using System.Collections;
using Common.Business;
using Common.DatabaseAccess;
using Common.Utility;

namespace FenroRix.NetReport.Task
{
	public partial class SampleTableCtrl
	{
		#region 将公式插入数据库
		/// <summary>
		/// 将公式插入数据库
		/// </summary>
		/// <param name="data"></param>
		/// <param name="oleCon"></param>
		/// <param name="oleTs"></param>
		/// <returns></returns>
		public int InsertFormulas(Hashtable data,OleDbConnection oleCon,OleDbTransaction oleTs)
		{
			// OleDb binds parameters by position, not by their @ names, so this array's order has
			// to follow the procedure's parameter list. UpdateFormulas builds the same 23-entry
			// array, so add any new field at the same index in both methods.
			OleDbParameter[] FormulasParm=new OleDbParameter[23];
			FormulasParm[0]=new OleDbParameter("@nFormulaID",OleDbType.Numeric,10);
			FormulasParm[1]=new OleDbParameter("@sPeriodID",OleDbType.VarChar,10);
			FormulasParm[2]=new OleDbParameter("@sTaskCode",OleDbType.VarChar,50);
			FormulasParm[3]=new OleDbParameter("@sSampleCode",OleDbType.VarChar,50);
			FormulasParm[4]=new OleDbParameter("@nSampleLevel",OleDbType.SmallInt);
			FormulasParm[5]=new OleDbParameter("@nFormulaType",OleDbType.SmallInt);
			FormulasParm[6]=new OleDbParameter("@nRow",OleDbType.Integer);
			FormulasParm[7]=new OleDbParameter("@nCol",OleDbType.Integer);
			FormulasParm[8]=new OleDbParameter("@sTargetCode",OleDbType.VarChar,50);
			FormulasParm[9]=new OleDbParameter("@nMotherID",OleDbType.Numeric,10);
			FormulasParm[10]=new OleDbParameter("@sFormula",OleDbType.VarChar,4000);
			FormulasParm[11]=new OleDbParameter("@sFormulaRemark",OleDbType.VarChar,4000);
			FormulasParm[12]=new OleDbParameter("@sFormulaExplain",OleDbType.VarChar,4000);
			FormulasParm[13]=new OleDbParameter("@sGetDLL",OleDbType.VarChar,100);
			FormulasParm[14]=new OleDbParameter("@sGetFormula",OleDbType.VarChar,100);
			FormulasParm[15]=new OleDbParameter("@sGetParameter",OleDbType.VarChar,255);
			FormulasParm[16]=new OleDbParameter("@nOldID",OleDbType.Numeric,10);
			FormulasParm[17]=new OleDbParameter("@nOperator",OleDbType.Integer);
			FormulasParm[18]=new OleDbParameter("@sFormulaSQL",OleDbType.LongVarChar);
			FormulasParm[19]=new OleDbParameter("@nSuperFormulaId",OleDbType.Numeric,10);
			FormulasParm[20]=new OleDbParameter("@nFormulaOrder",OleDbType.Integer);
			FormulasParm[21]=new OleDbParameter("@sFormulaCode",OleDbType.VarChar,100);
			FormulasParm[22]=new OleDbParameter("@sScope",OleDbType.VarChar,4000);

			// Values are read from the Hashtable by key, and a missing key gives null.
			// Convert.ToInt32 turns null into 0 and Convert.ToString turns it into an empty
			// string, so absent fields are sent as 0 or empty text rather than failing. A
			// non-numeric string in a numeric slot throws a FormatException.
			FormulasParm[0].Value=Convert.ToInt32(data["nFormulaID"]);
			FormulasParm[1].Value=Convert.ToString(data["sPeriodID"]);
			FormulasParm[2].Value=Convert.ToString(data["sTaskCode"]);
			FormulasParm[3].Value=Convert.ToString(data["sSampleCode"]);
			FormulasParm[4].Value=Convert.ToInt32(data["nSampleLevel"]);
			FormulasParm[5].Value=Convert.ToInt32(data["nFormulaType"]);
			FormulasParm[6].Value=Convert.ToInt32(data["nRow"]);
			FormulasParm[7].Value=Convert.ToInt32(data["nCol"]);
			// An empty or missing target code is stored as database NULL, not as an empty string.
			if(Convert.ToString(data["sTargetCode"])==string.Empty)
			{
				FormulasParm[8].Value=System.DBNull.Value;
			}
			else  
			{
				FormulasParm[8].Value=Convert.ToString(data["sTargetCode"]);
			}
			FormulasParm[9].Value=Convert.ToInt32(data["nMotherID"]);
			FormulasParm[10].Value=Convert.ToString(data["sFormula"]);
			FormulasParm[11].Value=Convert.ToString(data["sFormulaRemark"]);
			FormulasParm[12].Value=Convert.ToString(data["sFormulaExplain"]);
			FormulasParm[13].Value=Convert.ToString(data["sGetDLL"]);
			FormulasParm[14].Value=Convert.ToString(data["sGetFormula"]);
			FormulasParm[15].Value=Convert.ToString(data["sGetParameter"]);
			// An nOldID of zero or less is sent as NULL, and a missing key counts as 0. For
			// example, 0 gives NULL and 15 gives 15.
			if(Convert.ToInt32(data["nOldID"])<=0)
			{
				FormulasParm[16].Value=System.DBNull.Value;
			}
			else FormulasParm[16].Value=Convert.ToInt32(data["nOldID"]);
			// Only an absent or null entry gives NULL here. Any other value goes through
			// SysUtil.SafeConvertInteger, with -1 as its second argument.
			if(data["nOperator"]==null)
				FormulasParm[17].Value=System.DBNull.Value;
			else
				FormulasParm[17].Value=SysUtil.SafeConvertInteger(data["nOperator"],-1);
			// An empty or missing SQL text is stored as NULL. Non-empty text is sent whole as
			// LongVarChar.
			if(Convert.ToString(data["sFormulaSQL"])!=string.Empty)
			{
				FormulasParm[18].Value=Convert.ToString(data["sFormulaSQL"]);
			}
			else
				FormulasParm[18].Value=System.DBNull.Value;
			// The Hashtable key is spelled nSuperFormulaID, while the parameter is
			// @nSuperFormulaId. Callers must use the key's spelling, or the entry reads as null
			// and NULL is sent.
			if(data["nSuperFormulaID"]==null)
				FormulasParm[19].Value=System.DBNull.Value;
			else
				FormulasParm[19].Value=Convert.ToInt32(data["nSuperFormulaID"]);
			// A missing order is sent as -1 rather than NULL, unlike the optional fields around
			// it.
			if(data["nFormulaOrder"]==null)
				FormulasParm[20].Value=-1;
			else
				FormulasParm[20].Value=Convert.ToInt32(data["nFormulaOrder"]);
			FormulasParm[21].Value=Convert.ToString(data["sFormulaCode"]);
			FormulasParm[22].Value=Convert.ToString(data["sScope"]);
			try
			{
				// Runs spInsertFormulas on the caller's connection and transaction and returns
				// ExecuteNonQuery's count. Any failure is thrown on to the caller, who decides on
				// rollback.
				return dbAccess.ExecuteNonQuery(true,OrganizeUnitType.Enterprise,oleCon,oleTs,System.Data.CommandType.StoredProcedure, "spInsertFormulas",FormulasParm);
			}
			catch(Exception ero)
			{
				throw ero;
			}
		}

		/// <summary>
		/// This overload writes a literal INSERT and also fills bIsSupper, which the parameter
		/// array above does not carry. sFormula through sScope must not be null, because Replace is
		/// called on them directly. Only the first three codes and sTargetCode fall back to an
		/// empty string. Unlike the Hashtable path, an empty sTargetCode is stored as '' and nOldID
		/// is inserted as given, even when it is zero or less.
		/// </summary>
		public int InsertFormulas(int nFormulaID, string sPeriodID, string sTaskCode, string sSampleCode, int nSampleLevel, 
			int nFormulaType, int nRow, int nCol, string sTargetCode, int nMotherID, string sFormula, string sFormulaRemark, string sFormulaExplain, 
			string sGetDLL, string sGetFormula, string sGetParameter, int nOldID, int nOperator, string sFormulaSQL,int nSuperFormulaID,int nFormulaOrder, string sFormulaCode, string sScope, bool bIsSupper,
            OleDbConnection con, OleDbTransaction ts) 
		{
			// Each text value is wrapped in single quotes with its own single quotes doubled, so
			// a'b becomes 'a''b'. Numbers are joined in as they are, and bIsSupper becomes 1 or 0.
			// The column list and the VALUES list must stay in the same order.
			string Formulas = 
				" INSERT INTO Formulas " +
				"	(" +
				"	nFormulaID,sPeriodID,sTaskCode,sSampleCode,nSampleLevel,nRow,nCol,nFormulaType,sTargetCode,nMotherID,"+
				"		sFormula,sFormulaRemark,sFormulaExplain,sGetDLL,sGetFormula,sGetParameter,nOldID,nOperator,sFormulaSQL," +
				"       nSuperFormulaId,nFormulaOrder,sFormulaCode,sScope,bIsSupper) "+
				" VALUES (" 
				+nFormulaID
				+",'"+(sPeriodID??string.Empty).Replace("'","''")+"','"+(sTaskCode??string.Empty).Replace("'","''")+"','"+(sSampleCode??string.Empty).Replace("'","''")+"'," 
				+nSampleLevel+","+nRow+","+nCol+","+nFormulaType+",'"+(sTargetCode??string.Empty).Replace("'","''")+"',"+nMotherID+",'"+sFormula.Replace("'","''")+"','"+sFormulaRemark.Replace("'","''")+"','"+sFormulaExplain.Replace("'","''")+"','"+sGetDLL.Replace("'","''")+"','"+sGetFormula.Replace("'","''")+"','"+sGetParameter.Replace("'","''")+"',"+nOldID+","+nOperator+",'"+sFormulaSQL.Replace("'","''")+"'," 
				+nSuperFormulaID +"," +nFormulaOrder + ",'" + sFormulaCode.Replace("'","''")+"'," + "'" + sScope.Replace("'","''")+"',"+(bIsSupper?1:0)+
				")";
			try
			{
				// Runs as a plain text command on the caller's connection and transaction.
				return dbAccess.ExecuteNonQuery(true,OrganizeUnitType.Enterprise,con,ts,System.Data.CommandType.Text,Formulas);
			}
			catch(Exception er)
			{
				throw er;
			}
		}
		#endregion

		#region 更新公式
		/// <summary>
		/// 更新公式
		/// </summary>
		/// <param name="data"></param>
		/// <param name="oleCon"></param>
		/// <param name="oleTs"></param>
		/// <returns></returns>
		public int UpdateFormulas(Hashtable data,OleDbConnection oleCon,OleDbTransaction oleTs)
		{
			// Uses the same 23-parameter layout and the same null, empty and -1 mapping as the
			// Hashtable InsertFormulas, so the two must be changed together.
			OleDbParameter[] FormulasParm=new OleDbParameter[23];
			FormulasParm[0]=new OleDbParameter("@nFormulaID",OleDbType.Numeric,10);
			FormulasParm[1]=new OleDbParameter("@sPeriodID",OleDbType.VarChar,10);
			FormulasParm[2]=new OleDbParameter("@sTaskCode",OleDbType.VarChar,50);
			FormulasParm[3]=new OleDbParameter("@sSampleCode",OleDbType.VarChar,50);
			FormulasParm[4]=new OleDbParameter("@nSampleLevel",OleDbType.SmallInt);
			FormulasParm[5]=new OleDbParameter("@nFormulaType",OleDbType.SmallInt);
			FormulasParm[6]=new OleDbParameter("@nRow",OleDbType.Integer);
			FormulasParm[7]=new OleDbParameter("@nCol",OleDbType.Integer);
			FormulasParm[8]=new OleDbParameter("@sTargetCode",OleDbType.VarChar,50);
			FormulasParm[9]=new OleDbParameter("@nMotherID",OleDbType.Numeric,10);
			FormulasParm[10]=new OleDbParameter("@sFormula",OleDbType.VarChar,4000);
			FormulasParm[11]=new OleDbParameter("@sFormulaRemark",OleDbType.VarChar,4000);
			FormulasParm[12]=new OleDbParameter("@sFormulaExplain",OleDbType.VarChar,4000);
			FormulasParm[13]=new OleDbParameter("@sGetDLL",OleDbType.VarChar,100);
			FormulasParm[14]=new OleDbParameter("@sGetFormula",OleDbType.VarChar,100);
			FormulasParm[15]=new OleDbParameter("@sGetParameter",OleDbType.VarChar,255);
			FormulasParm[16]=new OleDbParameter("@nOldID",OleDbType.Numeric,10);
			FormulasParm[17]=new OleDbParameter("@nOperator",OleDbType.Integer);
			FormulasParm[18]=new OleDbParameter("@sFormulaSQL",OleDbType.LongVarChar);
			FormulasParm[19]=new OleDbParameter("@nSuperFormulaId",OleDbType.Numeric,10);
			FormulasParm[20]=new OleDbParameter("@nFormulaOrder",OleDbType.Integer);
			FormulasParm[21]=new OleDbParameter("@sFormulaCode",OleDbType.VarChar,100);
			FormulasParm[22]=new OleDbParameter("@sScope",OleDbType.VarChar,4000);

			FormulasParm[0].Value=Convert.ToInt32(data["nFormulaID"]);
			FormulasParm[1].Value=Convert.ToString(data["sPeriodID"]);
			FormulasParm[2].Value=Convert.ToString(data["sTaskCode"]);
			FormulasParm[3].Value=Convert.ToString(data["sSampleCode"]);
			FormulasParm[4].Value=Convert.ToInt32(data["nSampleLevel"]);
			FormulasParm[5].Value=Convert.ToInt32(data["nFormulaType"]);
			FormulasParm[6].Value=Convert.ToInt32(data["nRow"]);
			FormulasParm[7].Value=Convert.ToInt32(data["nCol"]);
			if(Convert.ToString(data["sTargetCode"])==string.Empty)
			{
				FormulasParm[8].Value=System.DBNull.Value;
			}
			else  
			{
				FormulasParm[8].Value=Convert.ToString(data["sTargetCode"]);
			}
			FormulasParm[9].Value=Convert.ToInt32(data["nMotherID"]);
			FormulasParm[10].Value=Convert.ToString(data["sFormula"]);
			FormulasParm[11].Value=Convert.ToString(data["sFormulaRemark"]);
			FormulasParm[12].Value=Convert.ToString(data["sFormulaExplain"]);
			FormulasParm[13].Value=Convert.ToString(data["sGetDLL"]);
			FormulasParm[14].Value=Convert.ToString(data["sGetFormula"]);
			FormulasParm[15].Value=Convert.ToString(data["sGetParameter"]);
			if(Convert.ToInt32(data["nOldID"])<=0)
			{
				FormulasParm[16].Value=System.DBNull.Value;
			}
			else FormulasParm[16].Value=Convert.ToInt32(data["nOldID"]);
			if(data["nOperator"]==null)
				FormulasParm[17].Value=System.DBNull.Value;
			else
				FormulasParm[17].Value=SysUtil.SafeConvertInteger(data["nOperator"],-1);
			if(Convert.ToString(data["sFormulaSQL"])!=string.Empty)
			{
				FormulasParm[18].Value=Convert.ToString(data["sFormulaSQL"]);
			}
			else
				FormulasParm[18].Value=System.DBNull.Value;
			if(data["nSuperFormulaID"]==null)
				FormulasParm[19].Value=System.DBNull.Value;
			else
				FormulasParm[19].Value=Convert.ToInt32(data["nSuperFormulaID"]);
			if(data["nFormulaOrder"]==null)
				FormulasParm[20].Value=-1;
			else
				FormulasParm[20].Value=Convert.ToInt32(data["nFormulaOrder"]);
			FormulasParm[21].Value=Convert.ToString(data["sFormulaCode"]);
			FormulasParm[22].Value=Convert.ToString(data["sScope"]);
			try
			{
				// Sends the array to spUpdateFormulas on the caller's transaction and returns
				// ExecuteNonQuery's count.
				return dbAccess.ExecuteNonQuery(true,OrganizeUnitType.Enterprise,oleCon,oleTs,System.Data.CommandType.StoredProcedure, "spUpdateFormulas",FormulasParm);
			}
			catch(Exception ero)
			{
				throw ero;
			}
		}

		#endregion

		#region 将公式修改数据转到ACCESS数据库
		/// <summary>
		/// 将公式修改数据转到ACCESS数据库
		/// </summary>
		/// <param name="data"></param>
		/// <param name="oleCon"></param>
		/// <param name="oleTs"></param>
		/// <returns></returns>
		public int ModifyFormulasInAccess(Hashtable data,OleDbConnection oleCon,OleDbTransaction oleTs)
		{
			// Builds an INSERT for an Access copy of Formulas. SQLBuilder is an instance member
			// that each call replaces with a fresh builder. The column list differs from the other
			// paths: sScope follows sFormula and there is no bIsSupper. Each appended value has to
			// follow this column order.
			SQLBuilder=new StringBuilder(1024);
			SQLBuilder.Append("insert into Formulas\t" +
				"(nFormulaID,sPeriodID,sTaskCode,sSampleCode,nSampleLevel,nRow,nCol,nFormulaType,sTargetCode,nMotherID,"+
				"sFormula,sScope,sFormulaRemark,sFormulaExplain,sGetDLL,sGetFormula,sGetParameter,nOldID,nOperator,sFormulaSQL,nSuperFormulaId,nFormulaOrder,sFormulaCode) "+
				"values\t(");
			// Each Append closes the quote of the previous value and opens the quote of the next.
			// Changing how one value is quoted therefore means editing the line after it too.
			SQLBuilder.Append(Convert.ToInt32(data["nFormulaID"]));
			SQLBuilder.Append(",'" + Convert.ToString(data["sPeriodID"]).Replace("'","''"));
			SQLBuilder.Append("','" + Convert.ToString(data["sTaskCode"]).Replace("'","''"));
			SQLBuilder.Append("','" + Convert.ToString(data["sSampleCode"]).Replace("'","''"));
			SQLBuilder.Append("'," + Convert.ToInt32(data["nSampleLevel"]));
			SQLBuilder.Append("," + Convert.ToInt32(data["nRow"]));
			SQLBuilder.Append("," + Convert.ToInt32(data["nCol"]));
			SQLBuilder.Append("," + Convert.ToInt32(data["nFormulaType"]));
			SQLBuilder.Append(",'" + (Convert.ToString(data["sTargetCode"])==string.Empty?"NULL":Convert.ToString(data["sTargetCode"]).Replace("'","''")));
			SQLBuilder.Append("'," + Convert.ToInt32(data["nMotherID"]));
			// Formula, scope, remark and explain are written as double-quoted literals, which
			// Access SQL accepts, with any double quotes inside them doubled. For example, say "x"
			// becomes "say ""x""". Single quotes inside formula text then need no escaping.
			SQLBuilder.Append(",\"" + Convert.ToString(data["sFormula"]).Replace("\"","\"\""));
			SQLBuilder.Append("\",\"" + Convert.ToString(data["sScope"]).Replace("\"","\"\""));
			SQLBuilder.Append("\",\"" + Convert.ToString(data["sFormulaRemark"]).Replace("\"","\"\""));
			SQLBuilder.Append("\",\"" + Convert.ToString(data["sFormulaExplain"]).Replace("\"","\"\""));
			SQLBuilder.Append("\",'" + Convert.ToString(data["sGetDLL"]).Replace("'","''"));
			SQLBuilder.Append("','" + Convert.ToString(data["sGetFormula"]).Replace("'","''"));
			SQLBuilder.Append("','" + Convert.ToString(data["sGetParameter"]).Replace("'","''"));
			// An nOldID of zero or less, or a missing one, is written as -1 here, where the
			// stored-procedure path sends NULL.
			SQLBuilder.Append("'," + (Convert.ToInt32(data["nOldID"])<=0?-1:Convert.ToInt32(data["nOldID"])));
			SQLBuilder.Append(",");
			// A null operator is written as an unquoted NULL keyword. Any other value is written
			// as the integer that SysUtil.SafeConvertInteger returns.
			if(data["nOperator"]==null)
				SQLBuilder.Append("NULL");
			else
				SQLBuilder.Append(SysUtil.SafeConvertInteger(data["nOperator"],-1));
			SQLBuilder.Append(",\"" + (Convert.ToString(data["sFormulaSQL"])==string.Empty?"NULL":Convert.ToString(data["sFormulaSQL"]).Replace("\"","\"\"")));
			// nSuperFormulaId is written as NULL whatever the data holds; its Hashtable entry is
			// never read on this path.
			SQLBuilder.Append("\",NULL");
			// A missing order becomes -1, as in the parameter-based paths.
			SQLBuilder.Append("," + (data["nFormulaOrder"] == null ? -1 : Convert.ToInt32 (data["nFormulaOrder"])));
			// Closes the sFormulaCode literal and the VALUES list.
			SQLBuilder.Append(",'" + Convert.ToString(data["sFormulaCode"]).Replace("'","''")+"')");
			try
			{
				return dbAccess.ExecuteNonQuery(true,OrganizeUnitType.Enterprise,oleCon,oleTs,System.Data.CommandType.Text,SQLBuilder.ToString());
			}
			catch(Exception er)
			{
				throw er;
			}
		}

		/// <summary>
		/// Adds a bIsSupper bit column to Formulas on the caller's connection and transaction. Any
		/// exception is caught and its message shown through SysUtil.OnlyInfomationMsg, and the
		/// method then returns normally. The caller's transaction goes on, and nothing tells the
		/// caller whether the column was added.
		/// </summary>
		public void ModifyFormulasInAccess(OleDbConnection oleCon,OleDbTransaction oleTs,bool bIsSupper)
		{
			SQLBuilder=new StringBuilder(1024);
			int isSupper = bIsSupper?1:0;
			// The appended flag becomes the column default, e.g. bIsSupper=true gives "Alter Table
			// Formulas Add bIsSupper bit Default 1".
			SQLBuilder.Append("Alter Table Formulas Add bIsSupper bit Default ");
			SQLBuilder.Append(isSupper.ToString());
			try
			{
				dbAccess.ExecuteNonQuery(true,OrganizeUnitType.Enterprise,oleCon,oleTs,System.Data.CommandType.Text,SQLBuilder.ToString());
			}
			catch(Exception er)
			{
				SysUtil.OnlyInfomationMsg(er.Message);
			}
		}
		#endregion

		#region 取得样表中的目标
		/// <summary>
		/// 取得样表中的目标
		/// </summary>
		/// <param name="sTaskCode"></param>
		/// <param name="sPeriodID"></param>
		/// <returns></returns>
		public DataSet QuerySampleTableTarget(string sTaskCode,string sPeriodID,int nSampleLevel)
		{
			// The three parameters follow spQueryTargetTableOfTask's order. This call passes no
			// connection or transaction.
			OleDbParameter[] queryPar=new OleDbParameter[3];
			queryPar[0]=new OleDbParameter("@sTaskCode",OleDbType.VarChar,50);
			queryPar[1]=new OleDbParameter("@sPeriodID",OleDbType.VarChar,10);
			queryPar[2]=new OleDbParameter("@nSampleLevel",OleDbType.SmallInt);
			
			queryPar[0].Value= sTaskCode;
			queryPar[1].Value= sPeriodID;
			queryPar[2].Value= nSampleLevel;
			try
			{
				return dbAccess.ExecuteDataset(true,OrganizeUnitType.Enterprise,System.Data.CommandType.StoredProcedure,"spQueryTargetTableOfTask",queryPar); 
			}
			catch(Exception er)
			{
				throw er;
			}
		}

		/// <summary>
		/// Runs the same lookup without the sample-level parameter, through a separate all-level
		/// procedure.
		/// </summary>
		public DataSet QuerySampleTableTargetAllLevel(string sTaskCode,string sPeriodID)
		{
			OleDbParameter[] queryPar=new OleDbParameter[2];
			queryPar[0]=new OleDbParameter("@sTaskCode",OleDbType.VarChar,50);
			queryPar[1]=new OleDbParameter("@sPeriodID",OleDbType.VarChar,10);
			
			queryPar[0].Value= sTaskCode;
			queryPar[1].Value= sPeriodID;
			try
			{
				return dbAccess.ExecuteDataset(true,OrganizeUnitType.Enterprise,System.Data.CommandType.StoredProcedure,"spQueryTargetTableOfTaskAllLevel",queryPar); 
			}
			catch(Exception er)
			{
				throw er;
			}
		}
		#endregion

		#region 查询样表公式
		/// <summary>
		/// 查询样表公式
		/// </summary>
		/// <param name="sTaskCode"></param>
		/// <param name="sPeriodID"></param>
		/// <returns></returns>
		public DataSet QuerySampleTableFormula(uint sTaskCode,int sPeriodID,bool bIsBaseSample)
		{
			// Maps the flag to 1 or 0, which is compared with sampletable.bisbasesample below.
			int base_sample;
			if(bIsBaseSample)
			{
				base_sample = 1;
			}
			else
			{
				base_sample = 0;
			}

			StringBuilder str = new StringBuilder();
			// The inner join keeps only formulas whose sample code exists in sampletable for the
			// given task. A formula whose sample code has no sampletable row is left out.
			str.Append("select a.*");
			str.Append(" from formulas a inner join sampletable b on a.sSampleCode=b.sSampleCode");
			// Period and task arrive as numbers and are appended unquoted. For example, period 7,
			// task 3 and a base sample give "where a.sPeriodID=7 and b.sTaskCode=3 and
			// b.bisbasesample=1".
			str.Append(" where a.sPeriodID=");
			str.Append(sPeriodID.ToString());
			str.Append(" and b.sTaskCode=");
			str.Append(sTaskCode.ToString());
			str.Append(" and b.bisbasesample=");
			str.Append(base_sample.ToString()); //是否是基本样表
			try
			{
				return dbAccess.ExecuteDataset(true,OrganizeUnitType.Enterprise,System.Data.CommandType.Text,str.ToString());    
			}
			catch(Exception er)
			{
				throw er;
			}
		}
		#endregion

		#region 查询可用期间
		/// <summary>
		/// 查询可用期间
		/// </summary>
		/// <returns></returns>
		public DataSet QueryPeriod()
		{
			StringBuilder SQLString=new StringBuilder();
			// Lists each period used in TargetTable once, with its name and type from Period. Rows
			// with an empty sPeriodID are left out, and so are periods that no TargetTable row
			// uses.
			SQLString.Append("select distinct A.sPeriodID,B.sPeriodName,B.nPeriodType");
			SQLString.Append(" from TargetTable A inner join Period B on A.sPeriodID=B.sPeriodID");
			SQLString.Append(" where A.sPeriodID<>''");
			try
			{
				return dbAccess.ExecuteDataset(true,OrganizeUnitType.Enterprise,System.Data.CommandType.Text,SQLString.ToString());  
			}
			
			catch(Exception er)
			{
				throw er;
			}
		}
		#endregion

		#region 查询全部期间
		/// <summary>
		/// 查询全部期间
		/// </summary>
		/// <returns></returns>
		public DataSet QueryAllPeriod()
		{
			// Returns every Period column for every row except the one whose sPeriodID matches the
			// unquoted literal -1.
			StringBuilder SQLString=new StringBuilder("Select * From Period Where sPeriodID<>-1");
			try
			{
				return dbAccess.ExecuteDataset(true,OrganizeUnitType.Enterprise,System.Data.CommandType.Text,SQLString.ToString());  
			}
			
			catch(Exception er)
			{
				throw er;
			}
		}
		#endregion

		#region 根据任务编号查询可用的期间
		/// <summary>
		/// 根据任务编号查询可用的期间
		/// </summary>
		/// <returns></returns>
		public DataSet QueryAllAvailPeriod(string strTaskCode)
		{
			// Returns the periods linked to the task in PeriodTable, keeping only ids at least
			// four characters long. For example, an id of AB12 is kept and X1 is dropped. A null
			// task code matches only rows whose sTaskCode is empty.
			StringBuilder SQLStr=new StringBuilder("select distinct B.sPeriodID,B.sPeriodName from PeriodTable A inner join Period B on A.sPeriodID=B.sPeriodID where sTaskCode='");
			SQLStr.Append((strTaskCode??string.Empty).Replace("'","''")+"' and LEN(a.sPeriodID)>=4 ").Append(" order by B.sPeriodID asc");
			try
			{
				return dbAccess.ExecuteDataset(true,OrganizeUnitType.Enterprise,System.Data.CommandType.Text,SQLStr.ToString());  		
			}	
			catch(Exception er)
			{
				throw er;
			}
		}
		#endregion

		/// <summary>
		/// This overload also filters by sample level. It takes distinct period ids in a subquery
		/// first, then joins them to Period, so every Period column comes back. It has no length
		/// filter, unlike the overload above.
		/// </summary>
		public DataSet QueryAllAvailPeriod(string strTaskCode,int nSampleLevel)
		{
			StringBuilder SQLStr=new StringBuilder("select B.* from (select distinct(sPeriodID) from PeriodTable where sTaskCode='");
			SQLStr.Append((strTaskCode??string.Empty).Replace("'","''")).Append("' and nSampleLevel=" + nSampleLevel + ")  A inner join Period B on A.sPeriodID=B.sPeriodID order by B.sPeriodID asc");
			try
			{
				return dbAccess.ExecuteDataset(true,OrganizeUnitType.Enterprise,System.Data.CommandType.Text,SQLStr.ToString());  		
			}	
			catch(Exception er)
			{
				throw er;
			}
		}

		#region 目标方面的存储过程
		/// <summary>
		/// 根据目标分类删除目标
		/// </summary>
		/// <param name="strTargetClsCode"></param>
		/// <returns></returns>
		public int DeleteTargetByTargetClsCode(string strTargetClsCode)
		{
			// Deletes every Target row in the class, using the form without FROM. This overload
			// passes no connection or transaction, while the next one runs the same statement on
			// the caller's transaction.
			StringBuilder SQLString=new StringBuilder() ;
			SQLString.Append("Delete Target ");
			SQLString.Append("Where sTargetClsCode='");
			SQLString.Append((strTargetClsCode??string.Empty).Replace("'","''"));
			SQLString.Append("'");
			return dbAccess.ExecuteNonQuery(true,OrganizeUnitType.Enterprise,System.Data.CommandType.Text,SQLString.ToString()); 
		}

		public int DeleteTargetByTargetClsCode(string strTargetClsCode,OleDbConnection oleCon,OleDbTransaction oleTs)
		{
			StringBuilder SQLString=new StringBuilder() ;
			SQLString.Append("Delete Target ");
			SQLString.Append("Where sTargetClsCode='");
			SQLString.Append((strTargetClsCode??string.Empty).Replace("'","''"));
			SQLString.Append("'");
			return dbAccess.ExecuteNonQuery(true,OrganizeUnitType.Enterprise,oleCon,oleTs,System.Data.CommandType.Text,SQLString.ToString()); 
		}
		/// <summary>
		/// 目标分类下按父目标编号删除记录
		/// </summary>
		/// <param name="strTargetClsCode"></param>
		/// <param name="strTargetCode"></param>
		/// <returns></returns>
		public int DeleteTargetByParentCode(string strTargetClsCode,string strTargetCode)
		{
			// Deletes only direct children whose sParentCode matches and only where bIsSuper=0.
			// Deeper descendants and super targets stay.
			StringBuilder SQLString=new StringBuilder() ;
			SQLString.Append("Delete Target ")
				.Append("From Target ")
				.Append("Where sTargetClsCode='").Append((strTargetClsCode??string.Empty).Replace("'","''"))
				.Append("' and sParentCode='").Append((strTargetCode??string.Empty).Replace("'","''"))
				.Append("' and bIsSuper=0");
			return dbAccess.ExecuteNonQuery(true,OrganizeUnitType.Enterprise,System.Data.CommandType.Text,SQLString.ToString());
		}
		/// <summary>
		/// 目标分类下按目标编号删除记录
		/// </summary>
		/// <param name="strTargetClsCode"></param>
		/// <param name="strTargetCode"></param>
		/// <returns></returns>
		public int DeleteTargetByTargetCode(string strTargetClsCode,string strTargetCode)
		{
			// Deletes the target with this code inside the class, whatever its bIsSuper value.
			StringBuilder SQLString=new StringBuilder() ;
			SQLString.Append("Delete Target ")
				.Append("From Target ")
				.Append("Where sTargetClsCode='").Append((strTargetClsCode??string.Empty).Replace("'","''"))
				.Append("' and sTargetCode='").Append((strTargetCode??string.Empty).Replace("'","''")).Append("'");
			return dbAccess.ExecuteNonQuery(true,OrganizeUnitType.Enterprise,System.Data.CommandType.Text,SQLString.ToString());
		}

		/// <summary>
		/// 根据目标分类ID删除目标数据
		/// </summary>
		/// <param name="strTargetClsID"></param>
		/// <returns></returns>
		public int DeleteTargetTableByTargetClsID(int strTargetClsID)
		{
			// Removes the TargetTable rows whose target belongs to the class id; the Target rows
			// themselves stay. The argument is an int despite its name and is appended as a
			// number.
			StringBuilder SQLString=new StringBuilder() ;
			SQLString.Append("Delete TargetTable ");
			SQLString.Append("From TargetTable A Inner Join Target B On A.sTargetCode=B.sTargetCode ");
			SQLString.Append("Where B.nTargetClsID=");
			SQLString.Append(strTargetClsID);
			return dbAccess.ExecuteNonQuery(true,OrganizeUnitType.Enterprise,System.Data.CommandType.Text,SQLString.ToString()); 
		}

		/// <summary>
		/// 根据目标分类名称删除目标数据
		/// </summary>
		/// <param name="strTargetClsName"></param>
		/// <returns></returns>
		public int DeleteTargetTableByTargetClsName(string strTargetClsName)
		{
			// Matches the class by name through TargetCls. If several classes share the name,
			// their target data is deleted together.
			StringBuilder SQLString=new StringBuilder() ;
			SQLString.Append("Delete TargetTable ");
			SQLString.Append("From TargetTable A Inner Join Target B On A.sTargetCode=B.sTargetCode ");
			SQLString.Append("Inner Join TargetCls C On B.nTargetClsID=C.nTargetClsID ");
			SQLString.Append("Where C.sTargetClsName='");
			SQLString.Append((strTargetClsName??string.Empty).Replace("'","''"));
			SQLString.Append("'");
			return dbAccess.ExecuteNonQuery(true,OrganizeUnitType.Enterprise,System.Data.CommandType.Text,SQLString.ToString()); 
		}
		#endregion

		#region 根据样表取得目标数据
		public DataSet QueryTargetTableBySampleTable(string sPeriodID,string sTaskCode,string sSampleCode,int nSampleLevel)
		{
			// The argument order differs from the order of the WHERE clause, and all four
			// conditions must match. A null code becomes '' and then matches only rows whose value
			// is empty. This method has no try block, so errors reach the caller straight from
			// ExecuteDataset.
			StringBuilder SQLString=new StringBuilder() ;
			SQLString.Append("Select * ");
			SQLString.Append("From TargetTable ");
			SQLString.Append("Where sPeriodID='");
			SQLString.Append((sPeriodID??string.Empty).Replace("'","''"));
			SQLString.Append("' And sSampleCode='");
			SQLString.Append((sSampleCode??string.Empty).Replace("'","''"));
			SQLString.Append("' And sTaskCode='");
			SQLString.Append((sTaskCode??string.Empty).Replace("'","''"));
			SQLString.Append("' And nSampleLevel=");
			SQLString.Append(nSampleLevel);
			return dbAccess.ExecuteDataset(true,OrganizeUnitType.Enterprise,System.Data.CommandType.Text,SQLString.ToString()); 	
		}
		#endregion
	}
}

/*
 * Writes sample-table records for a task to the central database through dbAccess. The
 * Hashtable-based methods read their values by keys named after the table's columns. The
 * period-table row is written in one of two ways: as typed OleDbParameter values passed to the
 * stored procedure spModifyPeriodTable, or as a literal INSERT statement built in the shared
 * SQLBuilder field. Deletion goes through spDeleteSampleTable, and the sOther1 update goes through
 * spUpdatePeriodTablesOther1. Methods that take an OleDbConnection and OleDbTransaction pass both
 * on to dbAccess, so a caller can group several of these writes under one transaction.
 */
using System;
using System.Data ;
using System.Data.OleDb ;
using System.Collections ;
using System.Text ;
using System.Windows.Forms;
using FenroRix.NetReport;
using FenroRix.NetReport.share;
using FenroRix.NetReport.Cellreport2008;
using FenroRix.NetReport.Cellreport3.Export;
using FenroRix.ShareLib.DateFunction;
using FenroRix.NetReport.Task;
using FenroRix.NetReport.Sample;
using FenroRix.NetReport.Function;
using FenroRix.NetReport.FMLEdit;
using FenroRix.NetReport.Function.QueryTableProc;
using FenroRix.NetReport.Function.QueryTableEdit;
using FenroRix.NetReport.DataModel;
using FenroRix.NetReport.DataModel.Management.DataModelTreeView;
using FenroRix.NetReport.SystemOption;
using FenroRix.NetReport.report;

using TTF160;
using Common.Business ;
using Common.DatabaseAccess ;
using FenroRix.NetReport.compute ;
using FenroRix.NetReport.FunctionModule;
using FenroRix.ShareLib.IntegrateParser;
using FenroRix.ShareLib.General.Parser;
using FenroRix.NetReport.Sample.Management;
using FenroRix.ShareLib.IntegrateParser.Grammar;

namespace FenroRix.NetReport.Task
{
	public partial class SampleTableCtrl
	{
		/// <summary>
		/// 删除表样
		/// </summary>
		public int DeleteSampleTable(Hashtable data)
		{
			// The three keys sTaskCode, sSampleCode and nSampleLevel identify the sample table
			// handed to spDeleteSampleTable; their declared order is the order in which the values
			// are filled in below.
			OleDbParameter[] parameters ={
											 new OleDbParameter("@sTaskCode",OleDbType.VarChar,50),
											 new OleDbParameter("@sSampleCode",OleDbType.VarChar,50),
											 new OleDbParameter("@nSampleLevel",OleDbType.SmallInt)
			};	
			
			int result ;

			// Convert.ToString turns a missing key (a null lookup) into an empty string rather
			// than null, so the procedure receives "" instead of DBNull for an absent code.
			parameters[0].Value = Convert.ToString(data["sTaskCode"]);
			parameters[1].Value = Convert.ToString(data["sSampleCode"]);
			// A missing nSampleLevel becomes 0 through Convert.ToInt32(null), while a non-numeric
			// string such as "a" throws a FormatException here, before any database call is made.
			parameters[2].Value = Convert.ToInt32(data["nSampleLevel"]);

			try
			{
				// Runs with no caller-supplied connection or transaction, and returns whatever
				// count dbAccess.ExecuteNonQuery reports for the procedure.
				result = dbAccess.ExecuteNonQuery(true,OrganizeUnitType.Center,CommandType.StoredProcedure,"spDeleteSampleTable",parameters);
			}
			catch (System.Exception ex)
			{
				// Any database failure is passed on to the caller unchanged in type, so the method
				// never returns a partial or default result.
				throw ex;
			}
			return result ;
		}

		/// <summary>
		/// 修改任务表样
		/// </summary>
		public int ModifyPeriodTable(string sPeriodID,string sTaskCode,string sSampleCode,
			int nSampleLevel, int nSampleType, int nSheetOrder,string sDataCellsRange,
			int nDecimalNum, string sFloatRows, string sFloatCols, int nFixRows, 
			int nFixCols, int nMaxRow, int nMaxCol, int bIsVertical,string sScale,
			string sPageSize, int iPageNumType, double nTopMargin, double nBottomMargin, 
			double nLeftMargin, double nRightMargin, string sPageHeader, string sPageFooter, 
			int bIsMiddle,string sPrintCaption, string sEndNotes, string sPrintArea,
			int bPrintCaption, int bPrintGrid, int bPrintColor, int bPrintRowMark, 
			int bPrintColMark,int nPrintOrder, short nShowScale, int bIsShowGridLine, 
			int bIsShowRowHeader, int bIsShowColHeader, int bIsShowEditBar,int bIsShowCalc,
			int bIsShowZero, int bIsShowCellType, int bIsReturnDown,string sSampleName, 
			string sSampleAlias, bool bIsBaseSample, bool bIsSuper,string sSampleRelease,
			bool bFitpages, int nPagesWidth, int nPagesTall, double nHeaderMargin,
			double nFooterMargin, bool bCenterHoriz, bool bCenterVert, int nFirstPageNumber,
			bool bAutoPageNumber, string sOther1, string sOther2, string sOther3,OleDbConnection con,
			OleDbTransaction ts)
		{
			// The sixty parameters are declared in the order the stored procedure expects them,
			// and index i here must stay paired with parameters[i].Value below. Inserting or
			// removing one entry shifts every later value into the wrong slot, so changes must be
			// made at the same index in both lists.
			OleDbParameter[] parameters ={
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
											 new OleDbParameter("@nFixRows",OleDbType.VarChar,4000),
											 new OleDbParameter("@nFixCols",OleDbType.VarChar,4000),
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
			// result is only assigned inside the try block; because the catch always rethrows, the
			// return below is reached only after a successful call.
			int result ;
			try
			{
				// Values are assigned by fixed index, from parameters[0] (sPeriodID) through
				// parameters[59] (sOther3), in the same order as the method's own argument list.
				parameters[0].Value = sPeriodID ;
				parameters[1].Value = sTaskCode ;
				parameters[2].Value = sSampleCode ;
				parameters[3].Value = nSampleLevel ;
				parameters[4].Value = nSampleType ;
				parameters[5].Value = nSheetOrder ;
				parameters[6].Value = sDataCellsRange ;
				parameters[7].Value = nDecimalNum ;
				parameters[8].Value = sFloatRows ;
				parameters[9].Value = sFloatCols ;
				parameters[10].Value = nFixRows ;
				parameters[11].Value = nFixCols ;
				parameters[12].Value = nMaxRow ;
				parameters[13].Value = nMaxCol ;
				parameters[14].Value = bIsVertical ;
				parameters[15].Value = sScale;
				parameters[16].Value = sPageSize ;
				parameters[17].Value = iPageNumType ;
				parameters[18].Value =nTopMargin;
				parameters[19].Value =nBottomMargin ;
				parameters[20].Value = nLeftMargin ;
				parameters[21].Value = nRightMargin ;
				parameters[22].Value = sPageHeader ;
				parameters[23].Value =sPageFooter ;
				parameters[24].Value = bIsMiddle ;
				parameters[25].Value = sPrintCaption;
				parameters[26].Value = sEndNotes ;
				parameters[27].Value = sPrintArea ;
				parameters[28].Value = bPrintCaption ;
				parameters[29].Value = bPrintGrid ;
				parameters[30].Value = bPrintColor ;
				parameters[31].Value = bPrintRowMark ;
				parameters[32].Value = bPrintColMark ;
				parameters[33].Value = nPrintOrder ;
				parameters[34].Value = nShowScale;
				parameters[35].Value = bIsShowGridLine ;
				parameters[36].Value = bIsShowRowHeader ;
				parameters[37].Value = bIsShowColHeader ;
				parameters[38].Value = bIsShowEditBar ;
				parameters[39].Value = bIsShowCalc ;
				parameters[40].Value = bIsShowZero ;
				parameters[41].Value = bIsShowCellType ;
				parameters[42].Value = bIsReturnDown ;
				parameters[43].Value = sSampleName ;
				parameters[44].Value = sSampleAlias ;
				// bIsBaseSample, bIsSuper and the other bool arguments are sent as Boolean
				// parameters, whereas the int arguments named b... (such as bPrintGrid) go out as
				// Integer flags.
				parameters[45].Value = bIsBaseSample ;
				parameters[46].Value = bIsSuper ;
				parameters[47].Value = sSampleRelease ;
				parameters[48].Value =bFitpages ;
				parameters[49].Value = nPagesWidth ;
				parameters[50].Value = nPagesTall ;
				parameters[51].Value =nHeaderMargin ;
				parameters[52].Value = nFooterMargin ;
				parameters[53].Value = bCenterHoriz ;
				parameters[54].Value = bCenterVert ;
				parameters[55].Value = nFirstPageNumber ;
				parameters[56].Value =bAutoPageNumber ;
				parameters[57].Value = sOther1 ;
				parameters[58].Value = sOther2 ;
				parameters[59].Value = sOther3 ;
				
				// Unlike DeleteSampleTable, this call passes the caller's con and ts on to
				// dbAccess, so the write can take part in a transaction that the caller commits or
				// rolls back.
				result = dbAccess.ExecuteNonQuery(true,OrganizeUnitType.Center, con, ts, CommandType.StoredProcedure,"spModifyPeriodTable",parameters);
			}
			catch (System.Exception ex)
			{
				throw ex;
			}
			return result ;
		}

		/// <summary>
		/// 修改任务表样
		/// </summary>
		/// <param name="data">表样数据</param>
		public int ModifyPeriodTable(Hashtable data)
		{
			// Passes null for both the connection and the transaction, which selects the
			// three-argument Hashtable overload with no caller-owned transaction.
			return ModifyPeriodTable(data, null, null);
		}

		/// <summary>
		/// Inserts one PeriodTable row from the Hashtable using a literal SQL statement rather than
		/// parameters. Text values are quoted and escaped with EscapeSqlText, numbers are appended
		/// bare, and bool values become 1 or 0 through Convert.ToInt32 (true gives 1). A missing
		/// text key becomes '' and a missing numeric key becomes 0. Each conversion runs before the
		/// database is touched, so a bad value throws without any partial insert.
		/// </summary>
		public int ModifyPeriodTableInAccess(Hashtable data, OleDbConnection con, OleDbTransaction ts)
		{
			// SQLBuilder is a field and is replaced on every call, so the statement text held
			// there after the call belongs to the most recent insert only.
			SQLBuilder = new StringBuilder(1024);
			// The column list and the values list are matched purely by position. Adding a column
			// means adding its value at the same place below, or every later value lands in the
			// wrong column. Every quote opened by a ',' or (' fragment is closed by the next '
			// fragment.
			SQLBuilder.Append("insert into PeriodTable (sPeriodID,sTaskCode,sSampleCode,nSampleLevel,nSampleType,nSheetOrder,sDataCellsRange," )
				.Append("nDecimalNum,sFloatRows,sFloatCols,nFixRows,nFixCols,nMaxRow,nMaxCol,bIsVertical,sScale,")
				.Append("sPageSize,iPageNumType,nTopMargin,nBottomMargin,nLeftMargin,nRightMargin,")
				.Append("sPageHeader,sPageFooter,bIsMiddle,sPrintCaption,sEndNotes,sPrintArea,")
				.Append("bPrintCaption,bPrintGrid,bPrintColor,bPrintRowMark,bPrintColMark,nPrintOrder,nShowScale,")
				.Append("bIsShowGridLine,bIsShowRowHeader,bIsShowColHeader,bIsShowEditBar,bIsShowCalc,bIsShowZero,")
				.Append("bIsShowCellType,bIsReturnDown,sSampleName,sSampleAlias,bIsBaseSample,bIsSuper,sSampleRelease,")
				.Append("bFitPages,nPagesWidth,nPagesTall,nHeaderMargin,nFooterMargin,bCenterHoriz,bCenterVert,")
				.Append("nFirstPageNumber,bAutoPageNumber,sOther1,sOther2,sOther3) ")
				.Append("values\t('")
				.Append(EscapeSqlText(Convert.ToString(data["sPeriodID"]))).Append("','")
				.Append(EscapeSqlText(Convert.ToString(data["sTaskCode"]))).Append("','")
				.Append(EscapeSqlText(Convert.ToString(data["sSampleCode"]))).Append("',")
				.Append(Convert.ToInt32(data["nSampleLevel"])).Append(",")
				.Append(Convert.ToInt32(data["nSampleType"])).Append(",")
				.Append(Convert.ToInt32(data["nSheetOrder"])).Append(",'")
				.Append(EscapeSqlText(Convert.ToString(data["sDataCellsRange"]))).Append("',") 
				.Append(Convert.ToInt32(data["nDecimalNum"])).Append(",'")
				.Append(EscapeSqlText(Convert.ToString(data["sFloatRows"]))).Append("','")
				.Append(EscapeSqlText(Convert.ToString(data["sFloatCols"]))).Append("',") 
				.Append(Convert.ToInt32(data["nFixRows"])).Append(",")
				.Append(Convert.ToInt32(data["nFixCols"])).Append(",")
				.Append(Convert.ToInt16(data["nMaxRow"])).Append(",")
				.Append(Convert.ToInt16(data["nMaxCol"])).Append(",")
				.Append(Convert.ToInt32(data["bIsVertical"])).Append(",'")
				.Append(EscapeSqlText(Convert.ToString(data["sScale"]))).Append("','")
				.Append(EscapeSqlText(Convert.ToString(data["sPageSize"]))).Append("',") 
				.Append(Convert.ToInt32(data["iPageNumType"])).Append(",")
				.Append(Convert.ToDouble(data["nTopMargin"])).Append(",")
				.Append(Convert.ToDouble(data["nBottomMargin"])).Append(",")
				.Append(Convert.ToDouble(data["nLeftMargin"])).Append(",")
				.Append(Convert.ToDouble(data["nRightMargin"])).Append(",'")
				.Append(EscapeSqlText(Convert.ToString(data["sPageHeader"]))).Append("','")
				.Append(EscapeSqlText(Convert.ToString(data["sPageFooter"]))).Append("',") 
				.Append(Convert.ToInt32(data["bIsMiddle"])).Append(",'")
				.Append(EscapeSqlText(Convert.ToString(data["sPrintCaption"]))).Append("','")
				.Append(EscapeSqlText(Convert.ToString(data["sEndNotes"]))).Append("','")
				.Append(EscapeSqlText(Convert.ToString(data["sPrintArea"]))).Append("',") 
				.Append(Convert.ToInt32(data["bPrintCaption"])).Append(",")
				.Append(Convert.ToInt32(data["bPrintGrid"])).Append(",")
				.Append(Convert.ToInt32(data["bPrintColor"])).Append(",")
				.Append(Convert.ToInt32(data["bPrintRowMark"])).Append(",")
				.Append(Convert.ToInt32(data["bPrintColMark"])).Append(",")
				.Append(Convert.ToInt32(data["nPrintOrder"])).Append(",")
				.Append(Convert.ToInt16(data["nShowScale"])).Append(",") 
				.Append(Convert.ToInt32(data["bIsShowGridLine"])).Append(",")
				.Append(Convert.ToInt32(data["bIsShowRowHeader"])).Append(",")
				.Append(Convert.ToInt32(data["bIsShowColHeader"])).Append(",") 
				.Append(Convert.ToInt32(data["bIsShowEditBar"])).Append(",")
				.Append(Convert.ToInt32(data["bIsShowCalc"])).Append(",") 
				.Append(Convert.ToInt32(data["bIsShowZero"])).Append(",") 
				.Append(Convert.ToInt32(data["bIsShowCellType"])).Append(",") 
				.Append(Convert.ToInt32(data["bIsReturnDown"])).Append(",'") 
				.Append(EscapeSqlText(Convert.ToString(data["sSampleName"]))).Append("','") 
				.Append(EscapeSqlText(Convert.ToString(data["sSampleAlias"]))).Append("',") 
				.Append(Convert.ToInt32(data["bIsBaseSample"])).Append(",") 
				.Append(Convert.ToInt32(data["bIsSuper"])).Append(",'") 
				.Append(EscapeSqlText(Convert.ToString(data["sSampleRelease"]))).Append("',")
				.Append(Convert.ToInt32(data["bFitpages"])).Append(",")
				.Append(Convert.ToInt32(data["nPagesWidth"])).Append(",") 
				.Append(Convert.ToInt32(data["nPagesTall"])).Append(",") 
				.Append(Convert.ToDouble(data["nHeaderMargin"])).Append(",") 
				.Append(Convert.ToDouble(data["nFooterMargin"])).Append(",") 
				.Append(Convert.ToInt32(data["bCenterHoriz"])).Append(",") 
				.Append(Convert.ToInt32(data["bCenterVert"])).Append(",") 
				.Append(Convert.ToInt32(data["nFirstPageNumber"])).Append(",") 
				.Append(Convert.ToInt32(data["bAutoPageNumber"])).Append(",'") 
				.Append(EscapeSqlText(Convert.ToString(data["sOther1"]))).Append("','") 
				.Append(EscapeSqlText(Convert.ToString(data["sOther2"]))).Append("','") 
				.Append(EscapeSqlText(Convert.ToString(data["sOther3"]))).Append("')");
			// The statement is sent as CommandType.Text within the caller's connection and
			// transaction, and the row count from dbAccess is returned directly.
			try
			{
				return dbAccess.ExecuteNonQuery(true, OrganizeUnitType.Center, con, ts,
					CommandType.Text, SQLBuilder.ToString());
			}
			catch (System.Exception ex)
			{
				throw ex;
			}
		}

		/// <summary>
		/// Makes a value fit inside a single-quoted SQL literal by doubling each embedded quote.
		/// For example, O'Neil becomes O''Neil, which is written into the INSERT as 'O''Neil' and
		/// stored as O'Neil. A null value is returned unchanged as null. In this file that case
		/// never arises, because Convert.ToString has already turned missing values into "".
		/// </summary>
		private static string EscapeSqlText(string value)
		{
			// Replace changes every occurrence, so a value made of two quotes (four characters
			// once escaped) still keeps each literal balanced.
			return value == null ? value : value.Replace("'", "''");
		}

		/// <summary>
		/// Sends the four key fields and the sOther1 text to spUpdatePeriodTablesOther1 within the
		/// caller's connection and transaction.
		/// </summary>
		public int UpdatePeriodTable(Hashtable data, OleDbConnection con, OleDbTransaction ts)
		{
			// This array orders the keys differently from ModifyPeriodTable (sTaskCode,
			// nSampleLevel, sPeriodID, sSampleCode, then sOther1), and the assignments below
			// follow this order, not the other method's.
			OleDbParameter[] parameters = 
			   {
				   new OleDbParameter("@sTaskCode", OleDbType.VarChar, 50),
				   new OleDbParameter("@nSampleLevel", OleDbType.SmallInt),
				   new OleDbParameter("@sPeriodID", OleDbType.VarChar, 10),
				   new OleDbParameter("@sSampleCode", OleDbType.VarChar, 50),
				   new OleDbParameter("@sOther1", OleDbType.VarChar, 4000)
			   };
			int result;

			// A missing key becomes "" for the text fields and 0 for nSampleLevel, so an absent
			// sOther1 is sent as an empty string rather than as a database null.
			parameters[0].Value = Convert.ToString(data["sTaskCode"]);
			parameters[1].Value = Convert.ToInt32(data["nSampleLevel"]);
			parameters[2].Value = Convert.ToString(data["sPeriodID"]);
			parameters[3].Value = Convert.ToString(data["sSampleCode"]);
			parameters[4].Value = Convert.ToString(data["sOther1"]);

			try
			{
				// Returns the count reported by dbAccess. Any exception goes back to the caller,
				// which then owns the decision to roll back ts.
				result = dbAccess.ExecuteNonQuery(true, OrganizeUnitType.Center, con, ts,
					CommandType.StoredProcedure, "spUpdatePeriodTablesOther1", parameters);
			}
			catch (System.Exception ex)
			{
				throw ex;
			}
			return result;
		}
	}
}

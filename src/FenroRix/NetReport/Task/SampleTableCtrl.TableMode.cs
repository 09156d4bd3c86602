/*
 * Stores and removes PeriodTableMode rows, each holding a cell position (nRow, nCol) within a
 * sample table for a period, task code, sample code and sample level, together with its content
 * and its font, border, colour, size and merge settings. Deletes select rows by period, task and
 * level, and can add a filter through a join to PeriodTable. Rows are written in three ways:
 * through a command the caller has already prepared, through the spModifyPeriodTableMode stored
 * procedure, or through a literal INSERT statement built for Access. The other methods each wrap
 * one stored procedure that works on period IDs or targets. Every database call goes through the
 * dbAccess member, which receives the caller's connection and transaction, so a caller can group
 * several of these calls in one transaction. The text-SQL methods build their statements in the
 * shared SQLBuilder field.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.OleDb;
using System.Text;
using System.Windows.Forms;
using FenroRix.NetReport;
using FenroRix.NetReport.Task;
using Common.DataBase;
using Common.DatabaseAccess;
using Common.Business;
using System.Collections.Generic;

namespace FenroRix.NetReport.Task
{
	/// <summary>
	/// 功能：样表模式维护
	/// </summary>
	public partial class SampleTableCtrl
	{
        /// <summary>
        /// 功能：清除样表模式信息
        /// 参数：sPeriodID：样表期次，aTaskCode：任务名，nSampleLevel：样表级别
        /// </summary>
        /// <param name="sPeriodID"></param>
        /// <param name="sTaskCode"></param>
        /// <param name="nSampleLevel"></param>
        public int DeletePeriodTableMode(OleDbConnection oleCon, OleDbTransaction oleTs, string sPeriodID, string sTaskCode, int nSampleLevel) {
            // Clears the shared SQLBuilder in place, so text left over from an earlier statement
            // built on the same field cannot leak into this delete.
            SQLBuilder.Remove(0, SQLBuilder.Length);
            SQLBuilder.Append("delete PeriodTableMode ");
            // OLE DB text commands match "?" markers by position, not by parameter name, so
            // deleteParams must keep the same order as the markers: period first, then task code.
            SQLBuilder.Append("where sPeriodID=?");
            SQLBuilder.Append(" and sTaskCode=?");
            // nSampleLevel is an int, so it goes into the text as a literal and is not bound;
            // level 2 gives "delete PeriodTableMode where sPeriodID=? and sTaskCode=? and
            // nSampleLevel=2".
            SQLBuilder.Append(" and nSampleLevel=");
            SQLBuilder.Append(nSampleLevel);

            // A null period or task code is sent as DBNull, and in SQL a comparison with NULL is
            // never true under standard null handling, so a null argument matches no rows.
            OleDbParameter[] deleteParams = {
                                                new OleDbParameter("@sPeriodID", (object)sPeriodID ?? DBNull.Value),
                                                new OleDbParameter("@sTaskCode", (object)sTaskCode ?? DBNull.Value)
            };

            try {
                // oleCon and oleTs are passed through so the delete runs inside any transaction
                // the caller has opened. The return value is whatever dbAccess.ExecuteNonQuery
                // reports.
                return dbAccess.ExecuteNonQuery(true, OrganizeUnitType.Unit, oleCon, oleTs, CommandType.Text, SQLBuilder.ToString(), deleteParams);
            }
            catch(Exception e) {
               // Any failure propagates to the caller, and nothing is rolled back here, so the
               // owner of oleTs decides whether to roll back.
               throw e;
            }
        }

        /// <summary>
        /// 功能：清除样表模式信息
        /// 参数：sPeriodID：样表期次，aTaskCode：任务名，nSampleLevel：样表级别
        /// </summary>
        /// <param name="sPeriodID">样表期次</param>
        /// <param name="sTaskCode">任务编码</param>
        /// <param name="nSampleLevel">样表级别</param>
        public int DeletePeriodTableMode(OleDbConnection oleCon, OleDbTransaction oleTs, string sPeriodID, string sTaskCode, int nSampleLevel, int nSampleType){
            SQLBuilder.Remove(0,SQLBuilder.Length);
            // A mode row is removed only when a PeriodTable row matches it on all four key columns
            // (period, task, level and sample code), so this overload leaves alone any mode whose
            // sample has no PeriodTable row.
            SQLBuilder.Append("delete PeriodTableMode from PeriodTableMode A inner join PeriodTable B on A.sPeriodID=B.sPeriodID and A.sTaskCode=B.sTaskCode and A.nSampleLevel=B.nSampleLevel and A.sSampleCode=B.sSampleCode ");
            SQLBuilder.Append("where A.sPeriodID=?");
            SQLBuilder.Append(" and A.sTaskCode=?");
            SQLBuilder.Append(" and A.nSampleLevel=");
            SQLBuilder.Append(nSampleLevel);
            // nSampleType is compared with B.bIsBaseSample. Level 1 with type 0 appends "and
            // A.nSampleLevel=1 and B.bIsBaseSample=0", which removes only modes whose PeriodTable
            // row has bIsBaseSample 0. The overload above removes every sample at that level.
            SQLBuilder.Append(" and B.bIsBaseSample=" );
            SQLBuilder.Append(nSampleType);

            OleDbParameter[] deleteParams = {
                                                new OleDbParameter("@sPeriodID", (object)sPeriodID ?? DBNull.Value),
                                                new OleDbParameter("@sTaskCode", (object)sTaskCode ?? DBNull.Value)
            };

            // The same two positional markers as before are bound, in period-then-task order, and
            // both integers are already part of the text.
            try{
                return dbAccess.ExecuteNonQuery(true, OrganizeUnitType.Unit, oleCon, oleTs, CommandType.Text, SQLBuilder.ToString(), deleteParams);
            }
            catch(Exception e){
                throw e;
            }
        }

		/// <summary>
		/// 功能：清除样表模式信息
		/// 参数：sPeriodID：样表期次，aTaskCode：任务名，nSampleLevel：样表级别
		/// </summary>
		public int DeletePeriodTableMode(string sPeriodID, string sTaskCode, int nSampleLevel)
		{
            // Forwards null for both connection and transaction, and calls the overload that has
            // no sample-type filter.
            return DeletePeriodTableMode(null, null, sPeriodID, sTaskCode, nSampleLevel);
		}

        /// <summary>
        /// 功能：修改样表模式信息
        /// 参数：样表模式数据
        /// </summary>
        public int ModifyPeriodTableMode(OleDbConnection cnn, OleDbCommand cmd, OleDbTransaction ts, string sPeriodID, string sTaskCode, string sSampleCode, 
				int nSampleLevel, int nRow, int nCol, int nContentType, string sContent, int nHorizontalAlign, int nVerticalAlign, int bIsAutoWrap, string sFontName, int sFontCharSet, int nFontSize,
				int bIsBold, int bIsItalic, int bIsUnderline, int bIsStrikeout, int nFontColor, int nFontOutline, int bIsFontShadow,
				int nLeftBorder, int nRightBorder, int nTopBorder, int nBottomBorder, int nBorderShadow, int nLeftBorderColor, int nRightBorderColor,
				int nTopBorderColor, int nBottomBorderColor, int nPattern, int nForeColor, int nBackColor,  string sNumStyle, int nColWidth,
				int nRowHeight, int nColSpan, int nRowSpan, string sUniteArea, int nMergeWidth, int nMergeHeight, string sBorder, string sSelection)
        {
            try
            {
				// cmd belongs to the caller. Its text and connection are not set here, so they
				// must be set beforehand; this method only attaches ts, binds values and executes.
				cmd.Transaction = ts;
				// AddWithValue infers each OLE DB type from the CLR value, so the ints go as
				// integers and the strings as text, without the explicit sizes used in the
				// stored-procedure overload below. OLE DB matches parameters by position, so these
				// 43 calls must follow the order expected by cmd's text.
				cmd.Parameters.AddWithValue("sPeriodID", sPeriodID);
				cmd.Parameters.AddWithValue("sTaskCode", sTaskCode);
				cmd.Parameters.AddWithValue("sSampleCode", sSampleCode);
				cmd.Parameters.AddWithValue("nSampleLevel", nSampleLevel);
				cmd.Parameters.AddWithValue("nRow", nRow);
				cmd.Parameters.AddWithValue("nCol", nCol);
				cmd.Parameters.AddWithValue("nContentType", nContentType);
				cmd.Parameters.AddWithValue("sContent", sContent);
				cmd.Parameters.AddWithValue("nHorizontalAlign", nHorizontalAlign);
				cmd.Parameters.AddWithValue("nVerticalAlign", nVerticalAlign);
				cmd.Parameters.AddWithValue("bIsAutoWrap", bIsAutoWrap);
				cmd.Parameters.AddWithValue("sFontName", sFontName);
				cmd.Parameters.AddWithValue("sFontCharSet", sFontCharSet);
				cmd.Parameters.AddWithValue("nFontSize", nFontSize);
				cmd.Parameters.AddWithValue("bIsBold", bIsBold);
				cmd.Parameters.AddWithValue("bIsItalic", bIsItalic);
				cmd.Parameters.AddWithValue("bIsUnderline", bIsUnderline);
				cmd.Parameters.AddWithValue("bIsStrikeout", bIsStrikeout);
				cmd.Parameters.AddWithValue("nFontColor", nFontColor);
				cmd.Parameters.AddWithValue("nFontOutline", nFontOutline);
				cmd.Parameters.AddWithValue("bIsFontShadow", bIsFontShadow);
				cmd.Parameters.AddWithValue("nLeftBorder", nLeftBorder);
				cmd.Parameters.AddWithValue("nRightBorder", nRightBorder);
				cmd.Parameters.AddWithValue("nTopBorder", nTopBorder);
				cmd.Parameters.AddWithValue("nBottomBorder", nBottomBorder);
				cmd.Parameters.AddWithValue("nBorderShadow", nBorderShadow);
				cmd.Parameters.AddWithValue("nLeftBorderColor", nLeftBorderColor);
				cmd.Parameters.AddWithValue("nRightBorderColor", nRightBorderColor);
				cmd.Parameters.AddWithValue("nTopBorderColor", nTopBorderColor);
				cmd.Parameters.AddWithValue("nBottomBorderColor", nBottomBorderColor);
				cmd.Parameters.AddWithValue("nPattern", nPattern);
				cmd.Parameters.AddWithValue("nForeColor", nForeColor);
				cmd.Parameters.AddWithValue("nBackColor", nBackColor);
				cmd.Parameters.AddWithValue("sNumStyle", sNumStyle);
				cmd.Parameters.AddWithValue("nColWidth", nColWidth);
				cmd.Parameters.AddWithValue("nRowHeight", nRowHeight);
				cmd.Parameters.AddWithValue("nColSpan", nColSpan);
				cmd.Parameters.AddWithValue("nRowSpan", nRowSpan);
				cmd.Parameters.AddWithValue("sUniteArea", sUniteArea);
				cmd.Parameters.AddWithValue("nMergeWidth", nMergeWidth);
				cmd.Parameters.AddWithValue("nMergeHeight", nMergeHeight);
				cmd.Parameters.AddWithValue("sBorder", sBorder);
				cmd.Parameters.AddWithValue("sSelection", sSelection);
				// The statement runs once for this single set of values.
				cmd.ExecuteNonQuery();
				// Clearing lets the caller reuse the same cmd for the next row. This runs only
				// after a successful execute, so if ExecuteNonQuery throws, the bound values stay
				// on cmd.
				cmd.Parameters.Clear();
                // Returns 0 on every success, whatever number of rows the statement touched.
                // Failures reach the caller as exceptions, not as return codes.
                return 0;
            }
            catch (Exception ex)
            {
				throw ex;
            }
        }
        
		/// <summary>
		/// 功能：修改样表模式信息
		/// 参数：样表模式数据
		/// </summary>
		public int ModifyPeriodTableMode(string sPeriodID, string sTaskCode, string sSampleCode, 
				int nSampleLevel, int nRow, int nCol, int nContentType, string sContent, int nHorizontalAlign, int nVerticalAlign, int bIsAutoWrap, string sFontName, int sFontCharSet, int nFontSize,
				int bIsBold, int bIsItalic, int bIsUnderline, int bIsStrikeout, int nFontColor, int nFontOutline, int bIsFontShadow,
				int nLeftBorder, int nRightBorder, int nTopBorder, int nBottomBorder, int nBorderShadow, int nLeftBorderColor, int nRightBorderColor,
				int nTopBorderColor, int nBottomBorderColor, int nPattern, int nForeColor, int nBackColor,  string sNumStyle, int nColWidth,
				int nRowHeight, int nColSpan, int nRowSpan, string sUniteArea, int nMergeWidth, int nMergeHeight, string sBorder, string sSelection,OleDbConnection con, OleDbTransaction ts)
        {
			// The parameters carry explicit OLE DB types and sizes. For example, sPeriodID is
			// VarChar of size 10 and sContent is VarChar of size 4000. spModifyPeriodTableMode
			// receives them by position, so the order of this array must match the order of the
			// procedure's parameters.
			OleDbParameter[] PeriodTableParams = {
													new OleDbParameter("@sPeriodID", OleDbType.VarChar,10),
													new OleDbParameter("@sTaskCode", OleDbType.VarChar,50),
													new OleDbParameter("@sSampleCode", OleDbType.VarChar,50),
													new OleDbParameter("@nSampleLevel", OleDbType.SmallInt),
													new OleDbParameter("@nRow", OleDbType.Integer),
													new OleDbParameter("@nCol", OleDbType.Integer),
													new OleDbParameter("@nContentType", OleDbType.SmallInt),
													new OleDbParameter("@sContent", OleDbType.VarChar,4000),
													new OleDbParameter("@nHorizontalAlign", OleDbType.Numeric,1),
													new OleDbParameter("@nVerticalAlign", OleDbType.Numeric,1),
													new OleDbParameter("@bIsAutoWrap", OleDbType.Integer),
													new OleDbParameter("@sFontName", OleDbType.VarChar,20),
													new OleDbParameter("@sFontCharSet", OleDbType.Integer),
													new OleDbParameter("@nFontSize", OleDbType.Numeric,3),
													new OleDbParameter("@bIsBold", OleDbType.Integer),
													new OleDbParameter("@bIsItalic", OleDbType.Integer),
													new OleDbParameter("@bIsUnderline", OleDbType.Integer),
													new OleDbParameter("@bIsStrikeout", OleDbType.Integer),
													new OleDbParameter("@nFontColor", OleDbType.Integer),
													new OleDbParameter("@nFontOutline", OleDbType.Integer),
													new OleDbParameter("@bIsFontShadow", OleDbType.Integer),
													new OleDbParameter("@nLeftBorder", OleDbType.SmallInt),
													new OleDbParameter("@nRightBorder", OleDbType.SmallInt),
													new OleDbParameter("@nTopBorder", OleDbType.SmallInt),
													new OleDbParameter("@nBottomBorder", OleDbType.SmallInt),
													new OleDbParameter("@nBorderShadow", OleDbType.Integer),
													new OleDbParameter("@nLeftBorderColor", OleDbType.Integer),
													new OleDbParameter("@nRightBorderColor", OleDbType.Integer),
													new OleDbParameter("@nTopBorderColor", OleDbType.Integer),
													new OleDbParameter("@nBottomBorderColor", OleDbType.Integer),
													new OleDbParameter("@nPattern", OleDbType.Numeric,2),
													new OleDbParameter("@nForeColor", OleDbType.Integer),
													new OleDbParameter("@nBackColor", OleDbType.Integer),
													new OleDbParameter("@sNumStyle", OleDbType.VarChar,255),
													new OleDbParameter("@nColWidth", OleDbType.Numeric,8),
													new OleDbParameter("@nRowHeight", OleDbType.Numeric,8),
													new OleDbParameter("@nColSpan", OleDbType.Numeric,3),
													new OleDbParameter("@nRowSpan", OleDbType.Numeric,3),
													new OleDbParameter("@sUniteArea", OleDbType.VarChar,4000),
													new OleDbParameter("@nMergeWidth", OleDbType.Integer),
													new OleDbParameter("@nMergeHeight", OleDbType.Integer),
													new OleDbParameter("@sBorder", OleDbType.Char,4),
													new OleDbParameter("@sSelection", OleDbType.VarChar,4000)
				};

			// Values are assigned by index, so adding or removing an entry in the array above
			// means renumbering every later assignment; index 42 is sSelection, the last of the
			// 43.
			PeriodTableParams[0].Value = sPeriodID;
			PeriodTableParams[1].Value = sTaskCode;
			PeriodTableParams[2].Value = sSampleCode;
			PeriodTableParams[3].Value = nSampleLevel;
			PeriodTableParams[4].Value = nRow;
			PeriodTableParams[5].Value = nCol;
			PeriodTableParams[6].Value = nContentType;
			PeriodTableParams[7].Value = sContent;
			PeriodTableParams[8].Value = nHorizontalAlign;
			PeriodTableParams[9].Value = nVerticalAlign;
			PeriodTableParams[10].Value = bIsAutoWrap;
			PeriodTableParams[11].Value = sFontName;
			PeriodTableParams[12].Value = sFontCharSet;
			PeriodTableParams[13].Value = nFontSize;
			PeriodTableParams[14].Value = bIsBold;
			PeriodTableParams[15].Value = bIsItalic;
			PeriodTableParams[16].Value = bIsUnderline;
			PeriodTableParams[17].Value = bIsStrikeout;
			PeriodTableParams[18].Value = nFontColor;
			PeriodTableParams[19].Value = nFontOutline;
			PeriodTableParams[20].Value = bIsFontShadow;
			PeriodTableParams[21].Value = nLeftBorder;
			PeriodTableParams[22].Value = nRightBorder;
			PeriodTableParams[23].Value = nTopBorder;
			PeriodTableParams[24].Value = nBottomBorder;
			PeriodTableParams[25].Value = nBorderShadow;
			PeriodTableParams[26].Value = nLeftBorderColor;
			PeriodTableParams[27].Value = nRightBorderColor;
			PeriodTableParams[28].Value = nTopBorderColor;
			PeriodTableParams[29].Value = nBottomBorderColor;
			PeriodTableParams[30].Value = nPattern;
			PeriodTableParams[31].Value = nForeColor;
			PeriodTableParams[32].Value = nBackColor;
			PeriodTableParams[33].Value = sNumStyle;
			PeriodTableParams[34].Value = nColWidth;
			PeriodTableParams[35].Value = nRowHeight;
			PeriodTableParams[36].Value = nColSpan;
			PeriodTableParams[37].Value = nRowSpan;
			PeriodTableParams[38].Value = sUniteArea;
			PeriodTableParams[39].Value = nMergeWidth;
			PeriodTableParams[40].Value = nMergeHeight;
			PeriodTableParams[41].Value = sBorder;
			PeriodTableParams[42].Value = sSelection;

			int result;
			
			try
			{
				// Runs as a stored procedure on the caller's connection and transaction. Because
				// the catch rethrows, result is returned only when the call succeeds.
				result = dbAccess.ExecuteNonQuery(true, OrganizeUnitType.Unit, con, ts, CommandType.StoredProcedure, "spModifyPeriodTableMode", PeriodTableParams);
			}
			catch(Exception e){
				throw e;
			}

			return result;
        }

        /// <summary>
        /// 用来在Access数据库下修改值
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public int ModifyPeriodTableModeInAccess(OleDbConnection con, OleDbTransaction ts, Hashtable data) {
            // Creates a new builder and assigns it to the shared SQLBuilder field instead of
            // clearing the old one; the other text-SQL methods then clear this new instance.
            SQLBuilder = new StringBuilder(1024);
            List<OleDbParameter> accessParams = new List<OleDbParameter>();

            // The nine string columns are bound as "?" parameters, and every numeric column is
            // written into the text as a literal. accessParams must therefore be filled in the
            // same order in which the "?" markers appear.
            SQLBuilder.Append("insert into PeriodTableMode (sPeriodID,sTaskCode,sSampleCode,nSampleLevel,nRow,nCol,nContentType,sContent,nHorizontalAlign,");
            SQLBuilder.Append("nVerticalAlign,bIsAutoWrap,sFontName,sFontCharSet,nFontSize,bIsBold,bIsItalic,");
            SQLBuilder.Append("bIsUnderline,bIsStrikeout,nFontColor,nFontOutline,bIsFontShadow,nLeftBorder,");
            SQLBuilder.Append("nRightBorder,nTopBorder,nBottomBorder,nBorderShadow,nLeftBorderColor,");
            SQLBuilder.Append("nRightBorderColor,nTopBorderColor,nBottomBorderColor,nPattern,nForeColor,");
            SQLBuilder.Append("nBackColor,sNumStyle,nColWidth,nRowHeight,nColSpan,nRowSpan,sUniteArea,nMergeWidth,");
            SQLBuilder.Append("nMergeHeight,sBorder,sSelection) ");
            SQLBuilder.Append("values\t(?,?,?,");
            // A Hashtable returns null for a missing key. Convert.ToString of a null object gives
            // an empty string and Convert.ToInt32 gives 0, so a missing key inserts "" or 0
            // without an error. A present value that is not numeric throws FormatException.
            accessParams.Add(new OleDbParameter("@sPeriodID", Convert.ToString(data["sPeriodID"])));
            accessParams.Add(new OleDbParameter("@sTaskCode", Convert.ToString(data["sTaskCode"])));
            accessParams.Add(new OleDbParameter("@sSampleCode", Convert.ToString(data["sSampleCode"])));
            // With nSampleLevel 1, nRow 3, nCol 4 and nContentType 0, the text continues as
            // "values\t(?,?,?,1,3,4,0,?,", and the fourth "?" is bound to sContent.
            SQLBuilder.Append(Convert.ToInt32(data["nSampleLevel"])); SQLBuilder.Append(",");
            SQLBuilder.Append(Convert.ToInt32(data["nRow"])); SQLBuilder.Append(",");
            SQLBuilder.Append(Convert.ToInt32(data["nCol"])); SQLBuilder.Append(",");
            SQLBuilder.Append(Convert.ToInt32(data["nContentType"])); SQLBuilder.Append(",?,");
            accessParams.Add(new OleDbParameter("@sContent", Convert.ToString(data["sContent"])));
            SQLBuilder.Append(Convert.ToInt32(data["nHorizontalAlign"])); SQLBuilder.Append(",");
            SQLBuilder.Append(Convert.ToInt32(data["nVerticalAlign"])); SQLBuilder.Append(",");
            SQLBuilder.Append(Convert.ToInt32(data["bIsAutoWrap"])); SQLBuilder.Append(",?,");
            // The fifth marker, opened by the append above, takes sFontName, so this Add must stay
            // between the bIsAutoWrap literal and the sFontCharSet literal.
            accessParams.Add(new OleDbParameter("@sFontName", Convert.ToString(data["sFontName"])));
            SQLBuilder.Append(Convert.ToInt32(data["sFontCharSet"])); SQLBuilder.Append(",");
            SQLBuilder.Append(Convert.ToInt32(data["nFontSize"])); SQLBuilder.Append(",");
            SQLBuilder.Append(Convert.ToInt32(data["bIsBold"])); SQLBuilder.Append(",");
            SQLBuilder.Append(Convert.ToInt32(data["bIsItalic"])); SQLBuilder.Append(",");
            SQLBuilder.Append(Convert.ToInt32(data["bIsUnderline"])); SQLBuilder.Append(",");
            SQLBuilder.Append(Convert.ToInt32(data["bIsStrikeout"])); SQLBuilder.Append(",");
            SQLBuilder.Append(Convert.ToInt32(data["nFontColor"])); SQLBuilder.Append(",");
            SQLBuilder.Append(Convert.ToInt32(data["nFontOutline"])); SQLBuilder.Append(",");
            SQLBuilder.Append(Convert.ToInt32(data["bIsFontShadow"])); SQLBuilder.Append(",");
            // The border styles go through Convert.ToInt16, so a value outside -32768..32767
            // throws OverflowException before any SQL is sent.
            SQLBuilder.Append(Convert.ToInt16(data["nLeftBorder"])); SQLBuilder.Append(",");
            SQLBuilder.Append(Convert.ToInt16(data["nRightBorder"])); SQLBuilder.Append(",");
            SQLBuilder.Append(Convert.ToInt16(data["nTopBorder"])); SQLBuilder.Append(",");
            // The text after nBottomBorder ends with a single quote, so nBorderShadow is written
            // as a quoted literal; a value of 2 becomes ,'2', unlike its numeric neighbours.
            SQLBuilder.Append(Convert.ToInt16(data["nBottomBorder"])); SQLBuilder.Append(",'");
            SQLBuilder.Append(Convert.ToInt32(data["nBorderShadow"])); SQLBuilder.Append("',");
            SQLBuilder.Append(Convert.ToInt32(data["nLeftBorderColor"])); SQLBuilder.Append(",");
            SQLBuilder.Append(Convert.ToInt32(data["nRightBorderColor"])); SQLBuilder.Append(",");
            SQLBuilder.Append(Convert.ToInt32(data["nTopBorderColor"])); SQLBuilder.Append(",");
            SQLBuilder.Append(Convert.ToInt32(data["nBottomBorderColor"])); SQLBuilder.Append(",");
            SQLBuilder.Append(Convert.ToInt32(data["nPattern"])); SQLBuilder.Append(",");
            SQLBuilder.Append(Convert.ToInt32(data["nForeColor"])); SQLBuilder.Append(",");
            SQLBuilder.Append(Convert.ToInt32(data["nBackColor"])); SQLBuilder.Append(",?,");
            // The sNumStyle column is filled from the hashtable key "strNumStyle", not
            // "sNumStyle", so callers must store the number style under that key.
            accessParams.Add(new OleDbParameter("@sNumStyle", Convert.ToString(data["strNumStyle"])));
            SQLBuilder.Append(Convert.ToInt32(data["nColWidth"])); SQLBuilder.Append(",");
            SQLBuilder.Append(Convert.ToInt32(data["nRowHeight"])); SQLBuilder.Append(",");
            SQLBuilder.Append(Convert.ToInt32(data["nColSpan"])); SQLBuilder.Append(",");
            SQLBuilder.Append(Convert.ToInt32(data["nRowSpan"])); SQLBuilder.Append(",?,");
            accessParams.Add(new OleDbParameter("@sUniteArea", Convert.ToString(data["sUniteArea"])));
            SQLBuilder.Append(Convert.ToInt32(data["nMergeWidth"])); SQLBuilder.Append(",");
            // Closes the values list with the last two markers. There are nine markers in all,
            // bound in order: sPeriodID, sTaskCode, sSampleCode, sContent, sFontName, sNumStyle,
            // sUniteArea, sBorder, sSelection.
            SQLBuilder.Append(Convert.ToInt32(data["nMergeHeight"])); SQLBuilder.Append(",?,?)");
            accessParams.Add(new OleDbParameter("@sBorder", Convert.ToString(data["sBorder"])));
            accessParams.Add(new OleDbParameter("@sSelection", Convert.ToString(data["sSelection"])));

            try {
                // ToArray keeps the order in which the parameters were added, which is what
                // matches them to the markers.
                return dbAccess.ExecuteNonQuery(true, OrganizeUnitType.Unit, con, ts, CommandType.Text, SQLBuilder.ToString(), accessParams.ToArray());
            }
            catch(Exception e) {
                throw e;
            }
        }


		/// <summary>
		/// Runs the UpdatePeriodID stored procedure with the new period, task code and level, bound
		/// by position in that order. The rows it changes are defined by the procedure in the
		/// database.
		/// </summary>
		public int ModifyPeriodID(string newPeriodID, string taskCode, int sampleLevel, OleDbConnection cnn, OleDbTransaction ts){
			OleDbParameter[] para;
			int result;

			try{
				OleDbParameter[] periodIDParams = {
													  new OleDbParameter("@newPeriodID", OleDbType.VarChar,10),
													  new OleDbParameter("@sTaskCode", OleDbType.VarChar,50),
													  new OleDbParameter("@SampleLevel", OleDbType.SmallInt)
				};

				periodIDParams[0].Value = newPeriodID;
				periodIDParams[1].Value = taskCode;
				periodIDParams[2].Value = sampleLevel;

				// para only points to the same array. result is assigned inside the try block, and
				// the catch rethrows, so the return is reached only on success.
				para = periodIDParams;
				result = dbAccess.ExecuteNonQuery(true, OrganizeUnitType.Unit, cnn, ts, CommandType.StoredProcedure, "UpdatePeriodID", para);
			}
			catch(Exception e){
				throw e;
			}
			return result;
		}

        /// <summary>
        /// 1.先调用复制过程UpdatePeriodIDModel复制前期模式到现有期次
        /// 2.调用过程---读取当前期次与前期数据，但不对当前期次进行修改
        /// </summary>
        /// <param name="newPeriodID"></param>
        /// <param name="oldPeriodID"></param>
        /// <param name="sTaskCode"></param>
        /// <param name="nSampleLevel"></param>
        /// <param name="nSampleType"></param>
        /// <param name="cnn"></param>
        /// <param name="ts"></param>
        /// <returns></returns>
        public int CreateRefreshPeriod(string newPeriodID, string oldPeriodID, string sTaskCode, int nSampleLevel, int nSampleType, OleDbConnection cnn, OleDbTransaction ts) {
            OleDbParameter[] para;
            int result;

            try {
                // Executes AddPeriodIDModel with five positional parameters: new period, old
                // period, task code, sample level and sample type. This order must match the order
                // of the procedure's parameters.
                OleDbParameter[] periodIDParams = {
													  new OleDbParameter("@newPeriodID", OleDbType.VarChar,10),
													  new OleDbParameter("@oldPeriodID", OleDbType.VarChar,10),
													  new OleDbParameter("@sTaskCode", OleDbType.VarChar,50),
													  new OleDbParameter("@nSampleLevel", OleDbType.SmallInt),
                                                      new OleDbParameter("@nSampleType", OleDbType.SmallInt)
				};

                periodIDParams[0].Value = newPeriodID;
                periodIDParams[1].Value = oldPeriodID;
                periodIDParams[2].Value = sTaskCode;
                periodIDParams[3].Value = nSampleLevel;
                periodIDParams[4].Value = nSampleType;

                para = periodIDParams;
                // Runs under the caller's connection and transaction, so its work commits or rolls
                // back with the caller's other steps. The method returns the dbAccess result
                // unchanged.
                result = dbAccess.ExecuteNonQuery(true, OrganizeUnitType.Unit, cnn, ts, CommandType.StoredProcedure, "AddPeriodIDModel", para);
            }
            catch (Exception e) {
                throw e;
            }
            return result;
        }

        /// <summary>
        /// Runs the IfExistTarget stored procedure with period, task code and level, and returns
        /// the dbAccess result unchanged. The arguments are not checked here, so any values, null
        /// included, reach the procedure as given.
        /// </summary>
        public int ModifyIsUseTarget(string sPeriodID, string taskCode, int sampleLevel, OleDbConnection cnn, OleDbTransaction ts) {
            OleDbParameter[] para;
            int result;

            try {
                // Unlike the other wrappers, this array is named for period IDs even though it
                // carries the target query's period, task and level. Only the position of each
                // parameter matters to the procedure.
                OleDbParameter[] periodIDParams = {
													  new OleDbParameter("@sPeriodID", OleDbType.VarChar,10),
													  new OleDbParameter("@sTaskCode", OleDbType.VarChar,50),
													  new OleDbParameter("@nSampleLevel", OleDbType.SmallInt)
				};

                periodIDParams[0].Value = sPeriodID;
                periodIDParams[1].Value = taskCode;
                periodIDParams[2].Value = sampleLevel;

                para = periodIDParams;
                result = dbAccess.ExecuteNonQuery(true, OrganizeUnitType.Unit, cnn, ts, CommandType.StoredProcedure, "IfExistTarget", para);
            }
            catch (Exception e) {
                throw e;
            }
            return result;
        }

        /// <summary>
        /// Runs the VirtualTarget stored procedure with the same three positional parameters as
        /// ModifyIsUseTarget; only the procedure name differs.
        /// </summary>
        public int VirtualTarget(string sPeriodID, string taskCode, int sampleLevel, OleDbConnection cnn, OleDbTransaction ts) {
            OleDbParameter[] para;
            int result;

            try {
                OleDbParameter[] periodIDParams = {
													  new OleDbParameter("@sPeriodID", OleDbType.VarChar,10),
													  new OleDbParameter("@sTaskCode", OleDbType.VarChar,50),
													  new OleDbParameter("@nSampleLevel", OleDbType.SmallInt)
				};

                periodIDParams[0].Value = sPeriodID;
                periodIDParams[1].Value = taskCode;
                periodIDParams[2].Value = sampleLevel;

                para = periodIDParams;
                // Executes within ts when one is supplied, so a failure here propagates to the
                // caller, who decides what happens to earlier steps in the same transaction.
                result = dbAccess.ExecuteNonQuery(true, OrganizeUnitType.Unit, cnn, ts, CommandType.StoredProcedure, "VirtualTarget", para);
            }
            catch (Exception e) {
                throw e;
            }
            return result;
        }
	}
}

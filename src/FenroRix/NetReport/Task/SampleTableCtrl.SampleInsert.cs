/*
 * Reads and writes the records that make up a sample sheet for one task, period and sample level.
 * These are the PeriodTable sheet settings, the TargetTable links from cells to indicators, the
 * PeriodTableMode cell formats and the SampleTableVts style stream, plus lookups in Period, Unit
 * and EnumCLs. Text-mode methods build SQL in the shared SQLBuilder field and splice values in
 * after doubling single quotes. Stored-procedure methods pass OleDbParameter arrays instead. Every
 * statement goes through dbAccess with OrganizeUnitType.POLICY_BANK. Write methods take the
 * caller's OleDbConnection and OleDbTransaction, so several writes can share one transaction that
 * the caller commits or rolls back.
 */
using System;
using System.Data.OleDb;
using System.Text;
using System.Data;
using System.Collections;
using Common.Business;
using Common.DatabaseAccess;
using FenroRix.NetReport.Task;

namespace FenroRix.NetReport.Task
{
	/// <summary>
	/// 样表控制类
	/// </summary>
	public partial class SampleTableCtrl
	{
		/// <summary>
		/// 查询周期指标表数据
		/// </summary>
		public DataSet QueryPeriodTable(string sTaskCode,string sPeriodID,int nSampleLevel,string sSampleCode)
		{
			try
			{
				// A fresh builder with an initial capacity of 1024 characters replaces the shared
				// field, so text left by an earlier call cannot leak into this query. The capacity
				// is only a starting size and grows as needed.
				SQLBuilder=new StringBuilder(1024);

				// Each string key has its single quotes doubled, and a null becomes an empty
				// string. For example, sSampleCode A'1 is written as 'A''1'. nSampleLevel is an
				// int and is appended unquoted as its decimal text.
				SQLBuilder.Append("select * from PeriodTable")
						  .Append(" where sTaskCode='")
						  .Append((sTaskCode ?? "").Replace("'","''"))
						  .Append("' and sPeriodID='")
						  .Append((sPeriodID ?? "").Replace("'","''"))
						  .Append("' and nSampleLevel=")
						  .Append(nSampleLevel)
						  .Append(" and sSampleCode='")
						  .Append((sSampleCode ?? "").Replace("'","''"))
						  .Append("'");
				// Takes no connection or transaction argument, unlike the insert methods below.
				return this.dbAccess.ExecuteDataset(true,OrganizeUnitType.POLICY_BANK,CommandType.Text,SQLBuilder.ToString());
			}
			catch(Exception e)
			{
				throw e;
			}
		}

		/// <summary>
		/// 查询周期指标表数据
		/// </summary>
		public DataSet QueryPeriodTable(string sTaskName,int nSampleLevel,string sPeriodID,string sSampleName)
		{
			try
			{
				SQLBuilder = new StringBuilder(1024);
				// This overload finds the sheet by task name and sample name instead of by codes.
				// Its parameter types run (string,int,string,string), while the code overload runs
				// (string,string,int,string); that difference is what lets the compiler choose
				// between them. select * over the join returns the columns of both PeriodTable and
				// Task, so sTaskCode appears twice in the result.
				SQLBuilder.Append("select * from PeriodTable A")
					.Append(" inner join Task B")
					.Append(" on A.sTaskCode=B.sTaskCode where B.sTaskName='")
					.Append((sTaskName ?? "").Replace("'","''"))
					.Append("' and A.sPeriodID='")
					.Append((sPeriodID ?? "").Replace("'","''"))
					.Append("' and A.nSampleLevel=")
					.Append(nSampleLevel)
					.Append(" and A.sSampleName='")
					.Append((sSampleName ?? "").Replace("'","''"))
					.Append("'");
				return this.dbAccess.ExecuteDataset(true,OrganizeUnitType.POLICY_BANK,CommandType.Text,SQLBuilder.ToString());
			}
			catch(Exception e)
			{
				throw e;
			}
		}

		/// <summary>
		/// 插入目标指标表
		/// </summary>
		public int InsertTargetTable(Hashtable data,OleDbConnection con,OleDbTransaction ts)
		{
			try
			{
				SQLBuilder = new StringBuilder(1024);

				// Values are read from the Hashtable by column name. A missing key yields null,
				// which Convert.ToString turns into an empty string and Convert.ToInt32 into 0, so
				// an absent entry writes '' or 0 instead of failing. A non-numeric string under an
				// int key throws FormatException. The column list and the VALUES list must stay in
				// the same order.
				SQLBuilder.Append(" INSERT INTO TargetTable(sPeriodID,sTaskCode,sSampleCode,nSampleLevel,nRow,nCol,sTargetCode,")
						  .Append("nMoneyUnit,nDecimalNum,sDisplayFormat,nEnumDispStyle,nSumType) ")
						  .Append("VALUES(")
						  .Append("'"+Convert.ToString(data["sPeriodID"]).Replace("'","''")+"',")
						  .Append("'"+Convert.ToString(data["sTaskCode"]).Replace("'","''")+"',")
						  .Append("'"+Convert.ToString(data["sSampleCode"]).Replace("'","''")+"',")
						  .Append(Convert.ToInt32(data["nSampleLevel"])+",")
						  .Append(Convert.ToInt32(data["nRow"])+",")
						  .Append(Convert.ToInt32(data["nCol"])+",'")
						  .Append(Convert.ToString(data["sTargetCode"]).Replace("'","''")+"',")
						  .Append(Convert.ToInt32(data["nMoneyUnit"])+",")
						  .Append(Convert.ToInt32(data["nDecimalNum"])+",'")
						  .Append(Convert.ToString(data["sDisplayFormat"]).Replace("'","''")+"',")
						  .Append(Convert.ToInt32(data["nEnumDispStyle"])+",")
						  .Append(Convert.ToInt32(data["nSumType"])+")");

				// Runs on the caller's connection and transaction and returns the row count
				// reported by dbAccess.
				return this.dbAccess.ExecuteNonQuery(true,OrganizeUnitType.POLICY_BANK,con,ts,CommandType.Text,SQLBuilder.ToString());
			}
			catch(Exception e)
			{
				throw e;
			}
		}

		/// <summary>
		/// 插入样表视图属性
		/// </summary>
		public int InsertPeriodTable(Hashtable data,OleDbConnection con,OleDbTransaction ts)
		{
			int nRet = -1;
			try
			{
				SQLBuilder = new StringBuilder(1024);

				SQLBuilder.Append("if not exists(select * from PeriodTable where speriodID='"+Convert.ToString(data["sPeriodID"]).Replace("'","''")+"' AND sTaskCode='"+Convert.ToString(data["sTaskCode"]).Replace("'","''")+"' and nSampleLevel="+Convert.ToInt32(data["nSampleLevel"])+" and sSampleCode='"+Convert.ToString(data["sSampleCode"]).Replace("'","''")+"' )")
						  .Append(" INSERT INTO PeriodTable ")
						  .Append("(sPeriodID,sTaskCode,sSampleCode,nSampleLevel,nSampleType,nSheetOrder,sDataCellsRange,")
						  .Append("nDecimalNum,sFloatRows,sFloatCols,nFixRows,nFixCols,nMaxRow,nMaxCol,bIsVertical,sScale,")
						  .Append("sPageSize,iPageNumType,nTopMargin,nBottomMargin,nLeftMargin,nRightMargin,")
						  .Append("sPageHeader,sPageFooter,bIsMiddle,sPrintCaption,sEndNotes,sPrintArea,")
						  .Append("bPrintCaption,bPrintGrid,bPrintColor,bPrintRowMark,bPrintColMark,nPrintOrder,nShowScale,")
						  .Append("bIsShowGridLine,bIsShowRowHeader,bIsShowColHeader,bIsShowEditBar,bIsShowCalc,bIsShowZero,")
						  .Append("bIsShowCellType,bIsReturnDown,sSampleName,bIsBaseSample,bIsSuper,sSampleRelease,")
						  .Append("bFitPages,nPagesWidth,nPagesTall,nHeaderMargin,nFooterMargin,bCenterHoriz,bCenterVert,")
						  .Append("nFirstPageNumber,bAutoPageNumber,sOther1,sOther2,sOther3,sSampleAlias)")
						  .Append("VALUES(")
						  .Append("'"+Convert.ToString(data["sPeriodID"]).Replace("'","''")+"'")
						  .Append(",'"+Convert.ToString(data["sTaskCode"]).Replace("'","''")+"'")
						  .Append(",'"+Convert.ToString(data["sSampleCode"]).Replace("'","''")+"'")
						  .Append(","+Convert.ToInt32(data["nSampleLevel"]))
						  .Append(","+Convert.ToInt32(data["nSampleType"]))
						  .Append(","+Convert.ToInt32(data["nSheetOrder"]))
						  .Append(",'"+Convert.ToString(data["sDataCellsRange"]).Replace("'","''")+"'")
						  .Append(","+Convert.ToInt32(data["nDecimalNum"]))
						  .Append(",'"+Convert.ToString(data["sFloatRows"]).Replace("'","''")+"'")
						  .Append(",'"+Convert.ToString(data["sFloatCols"]).Replace("'","''")+"'")
						  .Append(","+Convert.ToInt32(data["nFixRows"]))
						  .Append(","+Convert.ToInt32(data["nFixCols"]))
						  .Append(","+Convert.ToInt32(data["nMaxRow"]))
						  .Append(","+Convert.ToInt32(data["nMaxCol"]))
						  .Append(","+Convert.ToInt32(data["bIsVertical"]))
						  .Append(",?")
						  .Append(",'"+Convert.ToString(data["sPageSize"]).Replace("'","''")+"'")
						  .Append(","+Convert.ToInt32(data["iPageNumType"]))
						  .Append(","+Convert.ToDouble(data["nTopMargin"]))
						  .Append(","+Convert.ToDouble(data["nBottomMargin"]))
						  .Append(","+Convert.ToDouble(data["nLeftMargin"]))
						  .Append(","+Convert.ToDouble(data["nRightMargin"]))
						  .Append(",'"+Convert.ToString(data["sPageHeader"]).Replace("'","''")+"'")
						  .Append(",'"+Convert.ToString(data["sPageFooter"]).Replace("'","''")+"'")
						  .Append(","+Convert.ToInt32(data["bIsMiddle"]))
						  .Append(",'"+Convert.ToString(data["sPrintCaption"]).Replace("'","''")+"'")
						  .Append(",'"+Convert.ToString(data["sEndNotes"]).Replace("'","''")+"'")
						  .Append(",'"+Convert.ToString(data["sPrintArea"]).Replace("'","''")+"'")
						  .Append(","+Convert.ToInt32(data["bPrintCaption"]))
						  .Append(","+Convert.ToInt32(data["bPrintGrid"]))
						  .Append(","+Convert.ToInt32(data["bPrintColor"]))
						  .Append(","+Convert.ToInt32(data["bPrintRowMark"]))
						  .Append(","+Convert.ToInt32(data["bPrintColMark"]))
						  .Append(","+Convert.ToInt32(data["nPrintOrder"]))
						  .Append(","+Convert.ToInt16(data["nShowScale"]))
						  .Append(","+Convert.ToInt32(data["bIsShowGridLine"]))
						  .Append(","+Convert.ToInt32(data["bIsShowRowHeader"]))
						  .Append(","+Convert.ToInt32(data["bIsShowColHeader"]))
						  .Append(","+Convert.ToInt32(data["bIsShowEditBar"]))
						  .Append(","+Convert.ToInt32(data["bIsShowCalc"]))
						  .Append(","+Convert.ToInt32(data["bIsShowZero"]))
						  .Append(","+Convert.ToInt32(data["bIsShowCellType"]))
						  .Append(","+Convert.ToInt32(data["bIsReturnDown"]))
						  .Append(",'"+Convert.ToString(data["sSampleName"]).Replace("'","''")+"'")
						  .Append(","+Convert.ToInt32(data["bIsBaseSample"]))
						  .Append(","+Convert.ToInt32(data["bIsSuper"]))
						  .Append(",'"+Convert.ToString(data["sSampleRelease"]).Replace("'","''")+"'")
						  .Append(","+Convert.ToInt32(data["bFitpages"]))
						  .Append(","+Convert.ToInt32(data["nPagesWidth"]))
						  .Append(","+Convert.ToInt32(data["nPagesTall"]))
						  .Append(","+Convert.ToDouble(data["nHeaderMargin"]))
						  .Append(","+Convert.ToDouble(data["nFooterMargin"]))
						  .Append(","+Convert.ToInt32(data["bCenterHoriz"]))
						  .Append(","+Convert.ToInt32(data["bCenterVert"]))
						  .Append(","+Convert.ToInt32(data["nFirstPageNumber"]))
						  .Append(","+Convert.ToInt32(data["bAutoPageNumber"]))
						  .Append(",'"+Convert.ToString(data["sOther1"]).Replace("'","''")+"'")
						  .Append(",'"+Convert.ToString(data["sOther2"]).Replace("'","''")+"'")
						  .Append(",'"+Convert.ToString(data["sOther3"]).Replace("'","''")+"'")
						  .Append(",'"+Convert.ToString(data["sSampleAlias"]).Replace("'","''")+"'")
						  .Append(")");

				// sScale is the only value not spliced into the text: the single ? marker in the
				// VALUES list, at the sScale column position, receives this parameter. OLE DB
				// binds ? markers by position, so the @sScale name plays no part in matching.
				// Adding another ? would need a parameter at the matching index of this array.
				OleDbParameter[] arrOleParams = new OleDbParameter[1];
				arrOleParams[0] = new OleDbParameter("@sScale",OleDbType.VarChar);
				// A missing sScale key gives an empty string here, not DBNull.
				arrOleParams[0].Value = Convert.ToString(data["sScale"]);

				// The parameter array goes with the text command, on the caller's connection and
				// transaction.
				nRet = dbAccess.ExecuteNonQuery(true,OrganizeUnitType.POLICY_BANK,con,ts,CommandType.Text,SQLBuilder.ToString(),arrOleParams);
			}
			catch(Exception e)
			{
				throw e;
			}
			return nRet;
		}

		/// <summary>
		/// 插入样表显示格式
		/// </summary>
		public int InsertPeriodTableMode(string sPeriodID,string sTaskCode,string sSampleCode,int nSampleLevel,int nRow,
			int nCol,int nContentType,string sContent,int nHorizontalAlign,int nVerticalAlign,
			int bIsAutoWrap,string sFontName,int sFontCharSet,int nFontSize,int bIsBold,
			int bIsItalic,int bIsUnderline,int bIsStrikeout,int nFontColor,int nFontOutline,int bIsFontShadow,
			int nLeftBorder,int nRightBorder,int nTopBorder,int nBottomBorder,int nBorderShadow,
			int nLeftBorderColor,int nRightBorderColor,int nTopBorderColor,int nBottomBorderColor,
			int nPattern,int nForeColor,int nBackColor,string sNumStyle,int nColWidth,
			int nRowHeight,int nColSpan,int nRowSpan,string sUniteArea,int nMergeWidth,
			int nMergeHeight,string sBorder,string sSelection,OleDbConnection con,
			OleDbTransaction ts)
		{
			try
			{
				SQLBuilder = new StringBuilder(1024);

				// Inserts one row per cell format, keyed by the sheet's four key values plus nRow
				// and nCol. Int arguments are appended unquoted, except sFontCharSet, which is
				// wrapped in quotes, so 134 becomes '134'. Null string arguments are written as
				// empty strings after quote doubling. There is no existence check, so each call
				// adds a row.
				SQLBuilder.Append("INSERT INTO PeriodTableMode ")
						  .Append("(sPeriodID,sTaskCode,sSampleCode,nSampleLevel,nRow,nCol,nContentType,sContent,nHorizontalAlign,")
						  .Append("nVerticalAlign,bIsAutoWrap,sFontName,sFontCharSet,nFontSize,bIsBold,bIsItalic,")
						  .Append("bIsUnderline,bIsStrikeout,nFontColor,nFontOutline,bIsFontShadow,nLeftBorder,")
						  .Append("nRightBorder,nTopBorder,nBottomBorder,nBorderShadow,nLeftBorderColor,")
						  .Append("nRightBorderColor,nTopBorderColor,nBottomBorderColor,nPattern,nForeColor,")
						  .Append("nBackColor,sNumStyle,nColWidth,nRowHeight,nColSpan,nRowSpan,sUniteArea,nMergeWidth,")
						  .Append("nMergeHeight,sBorder,sSelection)")
						  .Append("VALUES	(")
						  .Append("'"+(sPeriodID ?? "").Replace("'","''")+"'")
						  .Append(",'"+(sTaskCode ?? "").Replace("'","''")+"'")
						  .Append(",'"+(sSampleCode ?? "").Replace("'","''")+"'")
						  .Append(","+nSampleLevel)
						  .Append(","+nRow)
						  .Append(","+nCol)
						  .Append(","+nContentType)
						  .Append(",'"+(sContent ?? "").Replace("'","''")+"'")
						  .Append(","+nHorizontalAlign)
						  .Append(","+nVerticalAlign)
						  .Append(","+bIsAutoWrap)
						  .Append(",'"+(sFontName ?? "").Replace("'","''")+"'")
						  .Append(",'"+sFontCharSet+"'")
						  .Append(","+nFontSize)
						  .Append(","+bIsBold)
						  .Append(","+bIsItalic)
						  .Append(","+bIsUnderline)
						  .Append(","+bIsStrikeout)
						  .Append(","+nFontColor)
						  .Append(","+nFontOutline)
						  .Append(","+bIsFontShadow)
						  .Append(","+nLeftBorder)
						  .Append(","+nRightBorder)
						  .Append(","+nTopBorder)
						  .Append(","+nBottomBorder)
						  .Append(","+nBorderShadow)
						  .Append(","+nLeftBorderColor)
						  .Append(","+nRightBorderColor)
						  .Append(","+nTopBorderColor)
						  .Append(","+nBottomBorderColor)
						  .Append(","+nPattern)
						  .Append(","+nForeColor)
						  .Append(","+nBackColor)
						  .Append(",'"+(sNumStyle ?? "").Replace("'","''")+"'")
						  .Append(","+nColWidth)
						  .Append(","+nRowHeight)
						  .Append(","+nColSpan)
						  .Append(","+nRowSpan)
						  .Append(",'"+(sUniteArea ?? "").Replace("'","''")+"'")
						  .Append(","+nMergeWidth)
						  .Append(","+nMergeHeight)
						  .Append(",'"+(sBorder ?? "").Replace("'","''")+"'")
						  .Append(",'"+(sSelection ?? "").Replace("'","''")+"'")
						  .Append(")");
				// Returns the row count from dbAccess, executed inside the caller's transaction.
				return this.dbAccess.ExecuteNonQuery(true,OrganizeUnitType.POLICY_BANK,con,ts,CommandType.Text,SQLBuilder.ToString());
			}
			catch(Exception e)
			{
				throw e;
			}
		}

		/// <summary>
		/// 查询周期记录
		/// </summary>
		/// <param name="strPeriodID">周期ID</param>
		public DataSet QueryPeriod(string strPeriodID)
		{
			// Unlike the methods above, this clears the existing SQLBuilder instead of allocating
			// one. The field must already refer to a builder when this runs, or Remove throws
			// NullReferenceException.
			SQLBuilder.Remove(0,SQLBuilder.Length);
			SQLBuilder.Append("select * from Period where sPeriodID='");
			SQLBuilder.Append((strPeriodID ?? "").Replace("'","''"));
			SQLBuilder.Append("'");
			try
			{
				return this.dbAccess.ExecuteDataset(true,OrganizeUnitType.POLICY_BANK,CommandType.Text,SQLBuilder.ToString());
			}
			catch(Exception e)
			{
				throw e;
			}
		}

		/// <summary>
		/// 根据单位名称查询单位ID
		/// </summary>
		/// <param name="strUnitName">单位名称</param>
		/// <param name="ts">事务处理</param>
		public object GetUnitIdFromName(string strUnitName,OleDbConnection con,OleDbTransaction ts)
		{
			// Reuses the shared builder in the same way as QueryPeriod, with the same precondition
			// that the field is already assigned.
			SQLBuilder.Remove(0,SQLBuilder.Length);
			SQLBuilder.Append("select nUnitID from Unit where sUnitName='");
			SQLBuilder.Append((strUnitName ?? "").Replace("'","''"));
			SQLBuilder.Append("'");
			try
			{
				// Returns the scalar result as an object with no conversion, and the caller casts
				// it. Unit names are matched as exact text after quote doubling, so a name that is
				// spelled differently finds no ID.
				return this.dbAccess.ExecuteScalar(true,OrganizeUnitType.POLICY_BANK,con,ts,CommandType.Text,SQLBuilder.ToString());
			}
			catch(Exception e)
			{
				throw e;
			}
		}

		/// <summary>
		/// 查询枚举分类
		/// </summary>
		/// <param name="strEnumBigClsCode">枚举大类</param>
		/// <param name="strEnumClsCode">枚举小类</param>
		public DataSet QueryIsExistEnumCls(string strEnumBigClsCode,string strEnumClsCode)
		{
			SQLBuilder.Remove(0,SQLBuilder.Length);
			// Used as an existence check: the caller tests whether the returned table has rows.
			// Both codes must match, each is quote-escaped, and a null code becomes an empty
			// string.
			SQLBuilder.Append("select * from EnumCLs where sEnumBigClsCode='");
			SQLBuilder.Append((strEnumBigClsCode ?? "").Replace("'","''"));
			SQLBuilder.Append("' and sEnumClsCode='");
			SQLBuilder.Append((strEnumClsCode ?? "").Replace("'","''"));
			SQLBuilder.Append("'");
			try
			{
				return this.dbAccess.ExecuteDataset(true,OrganizeUnitType.POLICY_BANK,CommandType.Text,SQLBuilder.ToString());
			}
			catch(Exception e)
			{
				throw e;
			}
		}

		/// <summary>
		/// 复制已有样表(周期下的样表)到临时样表
		/// </summary>
		public void CopySampleToTemp(string strTaskCodeTmp, int nSampleLevelTmp, string strPeriodYear, OleDbConnection oleCon, OleDbTransaction oleTs) 
		{
			try
			{
				// Under OLE DB, stored-procedure parameters are bound by position. This array's
				// order (task code, sample level, period year) must therefore match the
				// procedure's parameter order. The declared lengths are 50 for the task code and
				// 10 for the year.
				OleDbParameter[] arrOleParams = new OleDbParameter[3];
				arrOleParams[0] = new OleDbParameter("@sTaskCode",OleDbType.VarChar,50);
				arrOleParams[1] = new OleDbParameter("@nSampleLevel",OleDbType.Integer);
				arrOleParams[2] = new  OleDbParameter("@sPeriodYear",OleDbType.VarChar,10);

				//赋值
				arrOleParams[0].Value = strTaskCodeTmp;
				arrOleParams[1].Value = nSampleLevelTmp;
				arrOleParams[2].Value = strPeriodYear;

				// The count returned by the procedure call is discarded, so failures reach the
				// caller only as exceptions.
				dbAccess.ExecuteNonQuery(true,OrganizeUnitType.POLICY_BANK,oleCon,oleTs,CommandType.StoredProcedure,"CopySampleToTemp",arrOleParams);
			}
			catch(Exception e)
			{
				throw e;
			}
		}
		

		/// <summary>
		/// 查询指标分析使用的基表级次
		/// </summary>
		public DataTable QueryAvailLevel(string strTaskCode,string strPeriodID,int nIsBaseSample)
		{
			try
			{
				// The order must match the procedure's positional parameters. nIsBaseSample is
				// sent as a SmallInt flag.
				OleDbParameter[] oleParams = new OleDbParameter[3];
				oleParams[0] = new OleDbParameter("@sTaskCode",OleDbType.VarChar,50);
				oleParams[1] = new OleDbParameter("@sPeriodID",OleDbType.VarChar,10);
				oleParams[2] = new OleDbParameter("@bIsBaseSample",OleDbType.SmallInt);

				oleParams[0].Value = strTaskCode;
				oleParams[1].Value = strPeriodID;
				oleParams[2].Value = nIsBaseSample;

				// Only the first result table is returned. If the procedure produces no result
				// set, Tables[0] throws IndexOutOfRangeException, which the catch rethrows.
				DataTable tb = this.dbAccess.ExecuteDataset(true,OrganizeUnitType.POLICY_BANK,CommandType.StoredProcedure,"spQueryAvailableBaseSampleLevel",oleParams).Tables[0];
				return tb;
			}
			catch(Exception e)
			{
				throw e;
			}
		}



		/// <summary>
		/// 删除样表字段值描述Vts流
		/// </summary>
		public void DeleteVts(string strTaskCode, string sPeriodId, int nSampleLevel,int iIsBaseSample,OleDbConnection oleCon,OleDbTransaction oleTs) 
		{
			string strSql;


			// Removes every stored style stream for the task, period, level and base-sample flag.
			// The condition has no sample code, so the streams for all sheets at that level are
			// deleted together. The period and task values are quote-escaped, and null becomes an
			// empty string.
			strSql = " DELETE FROM SampleTableVts WHERE sPeriodId ='"+ (sPeriodId ?? "").Replace("'","''") + "' AND sTaskCode = '" + (strTaskCode ?? "").Replace("'","''") + "' AND nSampleLevel = " + nSampleLevel 
				+ " AND bIsBaseSample = " + iIsBaseSample ;

			// There is no try block, so exceptions reach the caller directly. null is passed as
			// the parameter array because every value is inline in the text.
			dbAccess.ExecuteNonQuery(true,OrganizeUnitType.POLICY_BANK,oleCon,oleTs,CommandType.Text,strSql,null);
		}


		/// <summary>
		/// 保存样表字段值描述Vts流
		/// </summary>
		/// <param name="nUseTarget">是否使用指标体系（服务于动态指标库新增的转换）</param>
		public bool SaveVtsToRecordset(string strTaskCode,string sPeriodId,int iLevel,int iIsBaseSample,int nUseTarget,byte[] by,OleDbConnection oleCon,OleDbTransaction oleTs) 
		{
			// The byte array is sent as a VarBinary input parameter whose size is by.Length. A
			// null array throws NullReferenceException here, outside the try, so that case does
			// not become the generic message below.
			OleDbParameter[] arrOleParams = new OleDbParameter[6];
			arrOleParams[0] = new  OleDbParameter("@sTaskCode",OleDbType.VarChar,50);
			arrOleParams[1] = new OleDbParameter("@sPeriodID",OleDbType.VarChar,10);
			arrOleParams[2] = new OleDbParameter("@nSampleLevel",OleDbType.SmallInt);
			arrOleParams[3] = new OleDbParameter("@oleVts",OleDbType.VarBinary,by.Length,ParameterDirection.Input,false,(byte)0,(byte)0,null,DataRowVersion.Current,by);
			arrOleParams[4] = new OleDbParameter("@bIsBaseSample",OleDbType.SmallInt);
			arrOleParams[5] = new OleDbParameter("@bUseTarget",OleDbType.SmallInt);

			//赋值
			arrOleParams[0].Value = strTaskCode;
			arrOleParams[1].Value = sPeriodId;
			arrOleParams[2].Value = iLevel;
			arrOleParams[4].Value = iIsBaseSample;
			arrOleParams[5].Value = nUseTarget;

			try
			{
				//添加记录
				DataSet dsRet = dbAccess.ExecuteDataset(true,OrganizeUnitType.POLICY_BANK,oleCon,oleTs,CommandType.StoredProcedure,"ConvertVTs",arrOleParams);
				// ConvertVTs reports its outcome in a ReturnBz column of its first row, not
				// through a row count. The text -1 means failure; any other value, including an
				// empty one, counts as success and returns true.
				if(dsRet.Tables[0].Rows.Count>0)
				{
					if(dsRet.Tables[0].Rows[0]["ReturnBz"].ToString()=="-1")
					{
						throw new Exception("写入样表样式失败");
					}
					else
					{
						return true;
					}
				}
				else
				{
					// An empty first table also counts as failure.
					throw new Exception("写入样表样式失败");
				}
			}
			catch
			{
				// Every exception inside the try ends as a new Exception with the same message and
				// no inner exception. That includes the two thrown above, database errors and a
				// missing ReturnBz column, so the original cause is not carried to the caller.
				throw new Exception("写入样表样式失败");
			}
		}



		
		/// <summary>
		/// 将临时目标拷贝到生产区
		/// </summary>
		public int CopyTempSampleToActive(OleDbConnection oleCon,OleDbTransaction oleTs,string strTaskCode,int nSampleLevel,string strSrcPeriodID,string strDstPeriodID,int nSampleType)
		{
			int iRet;

			try
			{
				// The array order must match the procedure's positional parameters. The
				// nSampleLevel argument is sent as @nLowLevel, and nSampleType is sent as
				// @bIsBaseSample, so the procedure reads the sample type value as its base-sample
				// flag. The source and destination period IDs are passed separately.
				OleDbParameter[] arrOleParams = new OleDbParameter[5];
				arrOleParams[0] = new OleDbParameter("@sTaskCode",OleDbType.VarChar,50);
				arrOleParams[1] = new OleDbParameter("@nLowLevel",OleDbType.SmallInt);
				arrOleParams[2] = new OleDbParameter("@sSrcPeriodID",OleDbType.VarChar,10);
				arrOleParams[3] = new OleDbParameter("@sDstPeriodID",OleDbType.VarChar,10);
				arrOleParams[4] = new OleDbParameter("@bIsBaseSample",OleDbType.SmallInt);

				arrOleParams[0].Value = strTaskCode;
				arrOleParams[1].Value = nSampleLevel;
				arrOleParams[2].Value = strSrcPeriodID;
				arrOleParams[3].Value = strDstPeriodID;
				arrOleParams[4].Value = nSampleType;

				iRet = dbAccess.ExecuteNonQuery(true,OrganizeUnitType.POLICY_BANK,oleCon,oleTs,CommandType.StoredProcedure,"spCopyTempSampleToActive",arrOleParams);
			}
			catch(Exception e)
			{
				throw e;
			}
			
			// Returns the count that ExecuteNonQuery reports for the procedure call. Any exception
			// is rethrown before this line.
			return iRet;
		}

		/// <summary>
		/// 修改样表数据，增加/插入行
		/// </summary>
		public int AddRowForPeriodTable(OleDbConnection oleCon,OleDbTransaction oleTs,string sPeriodId,string sTaskCode,string sSampleCode,
			int nSampleLevel, int nRow, int nRowCount, string sNumberCols, string sNumberValues, string sCharCols) 
		{
			try
			{
				// All nine values are sent as parameters in the procedure's positional order.
				// Unlike the text-mode methods, no quote escaping is needed. The three string
				// lists are declared with a length of 1000, and the period ID with a length of 10.
				OleDbParameter[] arrOleParam = new OleDbParameter[9];
				arrOleParam[0] = new OleDbParameter("@sPeriodId",OleDbType.VarChar,10);
				arrOleParam[1] = new OleDbParameter("@sTaskCode",OleDbType.VarChar,50);
				arrOleParam[2] = new OleDbParameter("@sSampleCode",OleDbType.VarChar,50);
				arrOleParam[3] = new OleDbParameter("@nSampleLevel",OleDbType.Integer);
				arrOleParam[4] = new OleDbParameter("@nRow",OleDbType.Integer);
				arrOleParam[5] = new OleDbParameter("@nRowCount",OleDbType.Integer);
				arrOleParam[6] = new OleDbParameter("@sNumberCols",OleDbType.VarChar,1000);
				arrOleParam[7] = new OleDbParameter("@sNumberValues",OleDbType.VarChar,1000);
				arrOleParam[8] = new OleDbParameter("@sCharCols",OleDbType.VarChar,1000);

				//赋值
				arrOleParam[0].Value = sPeriodId;
				arrOleParam[1].Value = sTaskCode;
				arrOleParam[2].Value = sSampleCode;
				arrOleParam[3].Value = nSampleLevel;
				arrOleParam[4].Value = nRow;
				arrOleParam[5].Value = nRowCount;
				arrOleParam[6].Value = sNumberCols;
				arrOleParam[7].Value = sNumberValues;
				arrOleParam[8].Value = sCharCols;

				// Returns the row count reported for the procedure, inside the caller's
				// transaction.
				return dbAccess.ExecuteNonQuery(true,OrganizeUnitType.POLICY_BANK,oleCon,oleTs,CommandType.StoredProcedure,"AddRowForPeriodTable",arrOleParam);
			}
			catch(Exception e)
			{
				throw e;
			}

		}

		/// <summary>
		/// 修改样表数据，删除行
		/// </summary>
		public int DelRowForPeriodTable(OleDbConnection oleCon,OleDbTransaction oleTs,string sPeriodId,string sTaskCode,string sSampleCode,
			int nSampleLevel, int nRow)
		{
			try
			{
				// Uses the same five key parameters as the add-row call, without the count and the
				// column lists. The procedure called is DeleteRowForPeriodTable, a name that
				// differs from this method's name.
				OleDbParameter[] arrOleParam = new OleDbParameter[5];
				arrOleParam[0] = new OleDbParameter("@sPeriodId",OleDbType.VarChar,10);
				arrOleParam[1] = new OleDbParameter("@sTaskCode",OleDbType.VarChar,50);
				arrOleParam[2] = new OleDbParameter("@sSampleCode",OleDbType.VarChar,50);
				arrOleParam[3] = new OleDbParameter("@nSampleLevel",OleDbType.Integer);
				arrOleParam[4] = new OleDbParameter("@nRow",OleDbType.Integer);

				//赋值
				arrOleParam[0].Value = sPeriodId;
				arrOleParam[1].Value = sTaskCode;
				arrOleParam[2].Value = sSampleCode;
				arrOleParam[3].Value = nSampleLevel;
				arrOleParam[4].Value = nRow;

				return dbAccess.ExecuteNonQuery(true,OrganizeUnitType.POLICY_BANK,oleCon,oleTs,CommandType.StoredProcedure,"DeleteRowForPeriodTable",arrOleParam);
			}
			catch(Exception e)
			{
				throw e;
			}
		}
	}
}

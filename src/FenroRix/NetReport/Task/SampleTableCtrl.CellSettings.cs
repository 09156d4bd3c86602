/*
 * Saves report cell formatting, task records and target-table entries to an OLE DB database. Each
 * method reads named keys from a Hashtable, converts each value to the type its parameter needs,
 * and runs a stored procedure or a text command. Most methods run through the dbAccess member,
 * cast to BasePersistenObject; the second ModifyPeriodTableMode overload runs on a command the
 * caller supplies. Overloads that take a connection and transaction pass them straight through, so
 * a caller can group several writes under one transaction. Every method rethrows any exception
 * unchanged. ModifyTargetTableInAccess also overwrites the shared SQLBuilder field on each call.
 */
using System;
using System.Text;
using System.Data;
using System.Data.Odbc;
using System.Data.OleDb;
using System.Collections;
using Common.DatabaseAccess;
using Common.Business;
namespace FenroRix.NetReport.Task
{	
    #region SQLBuilder
	public partial class SampleTableCtrl
	{
        /// <summary>
        /// Writes every formatting property of one cell, found by period, task, sample, level, row
        /// and column, with the stored procedure spModifyPeriodTableMode. It returns the count that
        /// ExecuteNonQuery reports. The 43 parameters are bound by position, so their order must
        /// match the procedure's declared order.
        /// </summary>
        public int ModifyPeriodTableMode(OleDbConnection cnn, OleDbTransaction ts, Hashtable data)
        {
            try
            {
                // The parms indexes used below depend on this order: 0–10 are cell identity,
                // content and alignment, 11–20 are font, 21–29 are borders, 30–33 are fill and
                // number style, 34–38 are sizes and spans, and 39–42 are merge and selection.
                OleDbParameter[] parms = new OleDbParameter[43] {	
																	 new OleDbParameter("@sPeriodID", OleDbType.VarChar, 10),
																	 new OleDbParameter("@sTaskCode", OleDbType.VarChar, 50),
																	 new OleDbParameter("@sSampleCode", OleDbType.VarChar, 50),
																	 new OleDbParameter("@nSampleLevel", OleDbType.SmallInt),
																	 new OleDbParameter("@nRow", OleDbType.Integer),
																	 new OleDbParameter("@nCol", OleDbType.Integer),
																	 new OleDbParameter("@nContentType", OleDbType.SmallInt),
																	 new OleDbParameter("@sContent", OleDbType.VarChar,4000),
																	 new OleDbParameter("@nHorizontalAlign", OleDbType.Numeric,1),
																	 new OleDbParameter("@nVerticalAlign", OleDbType.Numeric,1),
																	 new OleDbParameter("@bIsAutoWrap", OleDbType.Integer),
															 
																	 new OleDbParameter("@sFontName", OleDbType.VarChar,20),
																	 new OleDbParameter("@sFontCharSet", OleDbType.VarChar,20),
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
																	 new OleDbParameter("@sUniteArea",OleDbType.VarChar,4000),

																	 new OleDbParameter("@nMergeWidth", OleDbType.Integer),
																	 new OleDbParameter("@nMergeHeight", OleDbType.Integer),
																	 new OleDbParameter("@sBorder", OleDbType.Char,4),														 
																	 new OleDbParameter("@sSelection", OleDbType.VarChar,4000)};
			
  
				// Convert.ToString turns a missing key (null) into an empty string, and
				// Convert.ToInt32 turns it into 0, so missing keys do not throw here. A DBNull
				// value, however, makes Convert.ToInt32 throw InvalidCastException.
				parms[0].Value = Convert.ToString(data["sPeriodID"]);
				parms[1].Value = Convert.ToString(data["sTaskCode"]);
				parms[2].Value = Convert.ToString(data["sSampleCode"]);
				// Convert.ToInt32 parses strings, so a value of "3" becomes 3. A value like "abc"
				// throws FormatException.
				parms[3].Value = Convert.ToInt32(data["nSampleLevel"]);
				parms[4].Value = Convert.ToInt32(data["nRow"]);
				parms[5].Value = Convert.ToInt32(data["nCol"]);
				parms[6].Value = Convert.ToInt32(data["nContentType"]);
				parms[7].Value = Convert.ToString(data["sContent"]);
				parms[8].Value = Convert.ToInt32(data["nHorizontalAlign"]);
				parms[9].Value = Convert.ToInt32(data["nVerticalAlign"]);
				parms[10].Value  = Convert.ToInt32(data["bIsAutoWrap"]);
				
				parms[11].Value = Convert.ToString(data["sFontName"]);
				// sFontCharSet is converted to an int even though its key starts with s. The
				// Hashtable must hold a number or numeric text here, such as "134", or
				// FormatException is thrown.
				parms[12].Value = Convert.ToInt32(data["sFontCharSet"]);
				parms[13].Value = Convert.ToInt32(data["nFontSize"]);
				parms[14].Value = Convert.ToInt32(data["bIsBold"]);
				parms[15].Value = Convert.ToInt32(data["bIsItalic"]);
				parms[16].Value = Convert.ToInt32(data["bIsUnderline"]);
				parms[17].Value = Convert.ToInt32(data["bIsStrikeout"]);
				parms[18].Value = Convert.ToInt32(data["nFontColor"]);
				parms[19].Value = Convert.ToInt32(data["nFontOutline"]);
				parms[20].Value = Convert.ToInt32(data["bIsFontShadow"]);
				
				// The four border widths use Convert.ToInt16 to match SmallInt. A value outside
				// −32768 to 32767, such as 40000, throws OverflowException.
				parms[21].Value = Convert.ToInt16(data["nLeftBorder"]);
				parms[22].Value = Convert.ToInt16(data["nRightBorder"]);
				parms[23].Value = Convert.ToInt16(data["nTopBorder"]);
				parms[24].Value = Convert.ToInt16(data["nBottomBorder"]);
				parms[25].Value = Convert.ToInt32(data["nBorderShadow"]);
				parms[26].Value = Convert.ToInt32(data["nLeftBorderColor"]);
				parms[27].Value = Convert.ToInt32(data["nRightBorderColor"]);
				parms[28].Value = Convert.ToInt32(data["nTopBorderColor"]);
				parms[29].Value = Convert.ToInt32(data["nBottomBorderColor"]);
 
				parms[30].Value = Convert.ToInt32(data["nPattern"]);
				parms[31].Value = Convert.ToInt32(data["nForeColor"]);
				parms[32].Value = Convert.ToInt32(data["nBackColor"]);
				parms[33].Value = Convert.ToString(data["sNumStyle"]);

                parms[34].Value = Convert.ToInt32(data["nColWidth"]);
                parms[35].Value = Convert.ToInt32(data["nRowHeight"]);
                parms[36].Value = Convert.ToInt32(data["nColSpan"]);
                parms[37].Value = Convert.ToInt32(data["nRowSpan"]);
                parms[38].Value = Convert.ToString(data["sUniteArea"]);

				parms[39].Value = Convert.ToInt32(data["nMergeWidth"]);
				parms[40].Value = Convert.ToInt32(data["nMergeHeight"]);
				parms[41].Value = Convert.ToString(data["sBorder"]);
				parms[42].Value = Convert.ToString(data["sSelection"]);


				// The connection and transaction come from the caller, so this write commits or
				// rolls back with the caller's other work on ts.
				int n = ((BasePersistenObject)dbAccess).ExecuteNonQuery(true, OrganizeUnitType.Unit, cnn, ts, CommandType.StoredProcedure, "spModifyPeriodTableMode", parms);
				return n;
			}
			catch(Exception ee)
			{
				// The exception goes back to the caller unchanged in type, so the caller decides
				// whether to roll back ts.
				throw ee;
			}
		}

        /// <summary>
        /// Writes the same cell properties on a command the caller has already prepared, and always
        /// returns 0 rather than a row count. Some keys differ from the other overload:
        /// sLeftBorder, sRightBorder, sTopBorder, sBottomBorder, sBorderShadow, sPattern and
        /// strNumStyle. Callers must fill those keys, not the n-prefixed ones.
        /// </summary>
        public int ModifyPeriodTableMode(OleDbConnection cnn, OleDbCommand cmd, Hashtable data)
        {
            try
            {
                // OLE DB binds parameters by position, not by name, so these AddWithValue calls
                // must stay in the order the command expects. Their names carry no @ and do not
                // affect binding. AddWithValue infers the OLE DB type from the .NET value: strings
                // from ToString and ints from Convert.ToInt32.
                cmd.Parameters.AddWithValue("sPeriodID", data["sPeriodID"].ToString());
                cmd.Parameters.AddWithValue("sTaskCode",data["sTaskCode"].ToString());
				cmd.Parameters.AddWithValue("sSampleCode",data["sSampleCode"].ToString());
				cmd.Parameters.AddWithValue("nSampleLevel",Convert.ToInt32(data["nSampleLevel"]));
				cmd.Parameters.AddWithValue("nRow",Convert.ToInt32(data["nRow"]));
				cmd.Parameters.AddWithValue("nCol",Convert.ToInt32(data["nCol"]));
				cmd.Parameters.AddWithValue("nContentType",Convert.ToInt32(data["nContentType"]));
				// data[key].ToString() throws NullReferenceException when a key is missing. This
				// differs from Convert.ToString in the first overload, which yields an empty
				// string.
				cmd.Parameters.AddWithValue("sContent",data["sContent"].ToString());
				cmd.Parameters.AddWithValue("nHorizontalAlign",Convert.ToInt32(data["nHorizontalAlign"]));
				cmd.Parameters.AddWithValue("nVerticalAlign",Convert.ToInt32(data["nVerticalAlign"]));
				cmd.Parameters.AddWithValue("bIsAutoWrap",Convert.ToInt32(data["bIsAutoWrap"]));
				
				cmd.Parameters.AddWithValue("sFontName",data["sFontName"].ToString());
				cmd.Parameters.AddWithValue("sFontCharSet",Convert.ToInt32(data["sFontCharSet"]));
				cmd.Parameters.AddWithValue("nFontSize",Convert.ToInt32(data["nFontSize"]));
				cmd.Parameters.AddWithValue("bIsBold",Convert.ToInt32(data["bIsBold"]));
				cmd.Parameters.AddWithValue("bIsItalic",Convert.ToInt32(data["bIsItalic"]));
				cmd.Parameters.AddWithValue("bIsUnderline",Convert.ToInt32(data["bIsUnderline"]));
				cmd.Parameters.AddWithValue("bIsStrikeout",Convert.ToInt32(data["bIsStrikeout"]));
				cmd.Parameters.AddWithValue("nFontColor",Convert.ToInt32(data["nFontColor"]));
				cmd.Parameters.AddWithValue("nFontOutline",Convert.ToInt32(data["nFontOutline"]));
				cmd.Parameters.AddWithValue("bIsFontShadow",Convert.ToInt32(data["bIsFontShadow"]));
				
				// The value is read from an s-prefixed key but sent under the n-prefixed name.
				// Convert.ToInt32 gives 0 if the key is absent.
				cmd.Parameters.AddWithValue("nLeftBorder",Convert.ToInt32(data["sLeftBorder"]));
				cmd.Parameters.AddWithValue("nRightBorder",Convert.ToInt32(data["sRightBorder"]));
				cmd.Parameters.AddWithValue("nTopBorder",Convert.ToInt32(data["sTopBorder"]));
				cmd.Parameters.AddWithValue("nBottomBorder",Convert.ToInt32(data["sBottomBorder"]));
				cmd.Parameters.AddWithValue("nBorderShadow",Convert.ToInt32(data["sBorderShadow"]));
				cmd.Parameters.AddWithValue("nLeftBorderColor",Convert.ToInt32(data["nLeftBorderColor"]));
				cmd.Parameters.AddWithValue("nRightBorderColor",Convert.ToInt32(data["nRightBorderColor"]));
				cmd.Parameters.AddWithValue("nTopBorderColor",Convert.ToInt32(data["nTopBorderColor"]));
				cmd.Parameters.AddWithValue("nBottomBorderColor",Convert.ToInt32(data["nBottomBorderColor"]));
 
				cmd.Parameters.AddWithValue("nPattern",Convert.ToInt32(data["sPattern"]));
				cmd.Parameters.AddWithValue("nForeColor",Convert.ToInt32(data["nForeColor"]));
				cmd.Parameters.AddWithValue("nBackColor",Convert.ToInt32(data["nBackColor"]));


                // The number style is read from the key strNumStyle, which must be present or
                // ToString throws.
                cmd.Parameters.AddWithValue("sNumStyle",data["strNumStyle"].ToString());

                cmd.Parameters.AddWithValue("nColWidth", Convert.ToInt32(data["nColWidth"]));
                cmd.Parameters.AddWithValue("nRowHeight", Convert.ToInt32(data["nRowHeight"]));
                cmd.Parameters.AddWithValue("nColSpan", Convert.ToInt32(data["nColSpan"]));
                cmd.Parameters.AddWithValue("nRowSpan", Convert.ToInt32(data["nRowSpan"]));
                cmd.Parameters.AddWithValue("sUniteArea", data["sUniteArea"].ToString());

				cmd.Parameters.AddWithValue("nMergeWidth",Convert.ToInt32(data["nMergeWidth"]));
				cmd.Parameters.AddWithValue("nMergeHeight",Convert.ToInt32(data["nMergeHeight"]));
				cmd.Parameters.AddWithValue("sBorder",data["sBorder"].ToString());
				cmd.Parameters.AddWithValue("sSelection",data["sSelection"].ToString());

				// The command's text, type, connection and any transaction are set by the caller
				// before this call.
				cmd.ExecuteNonQuery();
                // Clearing empties the parameter collection so the same cmd can be reused for the
                // next cell without stacking parameters. This runs only after a successful
                // execute; on an exception the parameters stay on cmd.
                cmd.Parameters.Clear();

				return 0;
			}
			catch(Exception ee)
			{
				throw ee;
			}
        }

		/// <summary>
		/// Updates one task's settings with spModifyTask inside the caller's transaction, and
		/// returns the reported count.
		/// </summary>
		public int ModifyTask(Hashtable data, OleDbConnection con, OleDbTransaction ts)
		{

			try
			{
				// Seventeen parameters are bound by position; indexes 14 (release date) and 16
				// (check code) get special null handling below.
				OleDbParameter[] parms = new OleDbParameter[17]{
																 new OleDbParameter("@sTaskCode", OleDbType.VarChar, 50),
																 new OleDbParameter("@sTaskName", OleDbType.VarChar, 255),
																 new OleDbParameter("@sDeployUnitName", OleDbType.VarChar, 255),
																 new OleDbParameter("@bIsCheckUp", OleDbType.SmallInt),
																 new OleDbParameter("@sUnitClsCode", OleDbType.VarChar, 50),
																 new OleDbParameter("@sTargetClsCode", OleDbType.VarChar, 50),																 
																 new OleDbParameter("@bIsGradeBaseTable", OleDbType.SmallInt),
																 new OleDbParameter("@bIsGradeStatTable", OleDbType.SmallInt),
																 new OleDbParameter("@bIsStop", OleDbType.SmallInt),
																 new OleDbParameter("@sDescription", OleDbType.VarChar, 255),
																 new OleDbParameter("@bIsRelease", OleDbType.SmallInt),
																 new OleDbParameter("@sRemark", OleDbType.VarChar, 4000),
																 new OleDbParameter("@sEnumBigClsCode", OleDbType.VarChar, 50),
																 new OleDbParameter("@bIsSuper", OleDbType.SmallInt),
                                                                 new OleDbParameter("@dTaskRelease", OleDbType.Date),
                                                                 new OleDbParameter("@sPeriodType",OleDbType.VarChar,10),
                                                                 new OleDbParameter("@sCheckCode", OleDbType.VarChar, 200)
															   };

				parms[0].Value = Convert.ToString(data["sTaskCode"]);
				parms[1].Value = Convert.ToString(data["sTaskName"]);
				parms[2].Value = Convert.ToString(data["sDeployUnitName"]);
				// bIsCheckUp is passed as a string although its parameter is SmallInt, so the
				// provider converts it, for example "1" to 1.
				parms[3].Value = Convert.ToString(data["bIsCheckUp"]);
				parms[4].Value = Convert.ToString(data["sUnitClsCode"]);
				parms[5].Value = Convert.ToString(data["sTargetClsCode"]);
				parms[6].Value = Convert.ToInt16(data["bIsGradeBaseTable"]);
				parms[7].Value = Convert.ToInt16(data["bIsGradeStatTable"]);
				parms[8].Value = Convert.ToInt16(data["bIsStop"]);
				parms[9].Value = Convert.ToString(data["sDescription"]);
				parms[10].Value = Convert.ToInt16(data["bIsRelease"]);
				parms[11].Value = Convert.ToString(data["sRemark"]);
				parms[12].Value = Convert.ToString(data["sEnumBigClsCode"]);
				parms[13].Value = Convert.ToInt16(data["bIsSuper"]);
                // Only a stored DBNull.Value counts as "no date" here. A missing key gives null,
                // which is not DBNull, so control falls to Convert.ToDateTime, which turns null
                // into DateTime.MinValue.
                if (data["dTaskRelease"] == System.DBNull.Value)
                {
                    parms[14].Value = System.DBNull.Value;
                }
                else
                {
				    // A string value is parsed with the current culture. Text that is not a date
				    // throws FormatException.
				    parms[14].Value = Convert.ToDateTime(data["dTaskRelease"]);
                }
                parms[15].Value = Convert.ToString(data["sPeriodType"]);

                // A missing key sends DBNull. A key that is present but holds null sends an empty
                // string through Convert.ToString.
                if (data.ContainsKey("sCheckCode"))
                {
                    parms[16].Value = Convert.ToString(data["sCheckCode"]);
                }
                else 
                {
                    parms[16].Value = System.DBNull.Value;
                }
			    // The write runs on the caller's connection and transaction, like
			    // ModifyPeriodTableMode.
			    int n = ((BasePersistenObject)dbAccess).ExecuteNonQuery(true, OrganizeUnitType.Unit, con, ts, CommandType.StoredProcedure, "spModifyTask", parms);
				return n;
			}
			catch(Exception ee)
			{
				throw ee;
			}
		}
        /// <summary>
        /// Inserts one TargetTable row with a text INSERT rather than a stored procedure, on the
        /// caller's connection and transaction. It returns the count from ExecuteNonQuery.
        /// </summary>
        public int ModifyTargetTableInAccess(Hashtable data, OleDbConnection oleCon, OleDbTransaction oleTs)
        {
            // A new 1024-character builder replaces the shared SQLBuilder field on each call. Two
            // calls running at once on one instance would overwrite each other's SQL.
            SQLBuilder= new StringBuilder(1024);
            // The six numeric columns are written into the SQL text after Convert.ToInt32, so only
            // integer digits are inlined. For example, nRow "7" and nCol "2" produce
            // "...,?,?,?,<level>,7,2,?,...". The five ? placeholders take the string columns.
            SQLBuilder.Append("insert into TargetTable (sPeriodID,sTaskCode,sSampleCode,nSampleLevel,nRow,nCol,sTargetCode,nMoneyUnit,nDecimalNum,sDisplayFormat,")
                      .Append("nEnumDispStyle,nSumType) ")
                      .Append("values	(?,?,?,")
                      .Append(Convert.ToInt32(data["nSampleLevel"])).Append(",")
                      .Append(Convert.ToInt32(data["nRow"])).Append(",")
                      .Append(Convert.ToInt32(data["nCol"])).Append(",?,")
                      .Append(Convert.ToInt32(data["nMoneyUnit"])).Append(",")
                      .Append(Convert.ToInt32(data["nDecimalNum"])).Append(",?,")
                      .Append(Convert.ToInt32(data["nEnumDispStyle"])).Append(",")
                      .Append(Convert.ToInt32(data["nSumType"])).Append(")");
            // These five parameters fill the ? marks strictly by position: period, task and sample
            // for the first three, then target code, then display format. Reordering either the
            // array or the SQL misaligns the values.
            OleDbParameter[] parms = new OleDbParameter[5]{
                                                           new OleDbParameter("@sPeriodID", Convert.ToString(data["sPeriodID"])),
                                                           new OleDbParameter("@sTaskCode", Convert.ToString(data["sTaskCode"])),
                                                           new OleDbParameter("@sSampleCode", Convert.ToString(data["sSampleCode"])),
                                                           new OleDbParameter("@sTargetCode", Convert.ToString(data["sTargetCode"])),
                                                           new OleDbParameter("@sDisplayFormat", Convert.ToString(data["sDisplayFormat"]))
                                                       };
            try
            {
                // CommandType.Text makes the built INSERT string run as-is with the positional
                // parameters.
                return ((BasePersistenObject)dbAccess).ExecuteNonQuery(true, OrganizeUnitType.Unit, oleCon, oleTs, CommandType.Text, SQLBuilder.ToString(), parms);
            }
            catch (Exception ee)
            {
                throw ee;
            }
        }
        /// <summary>
        /// Updates one cell's target binding with spModifyTargetTable inside the caller's
        /// transaction, and returns the reported count.
        /// </summary>
        public int ModifyTargetTable(Hashtable data, OleDbConnection con, OleDbTransaction ts)
		{

			try
			{
				// The twelve parameters are positional and shared in layout with the
				// no-transaction overload below. Changing the procedure's signature means editing
				// both arrays.
				OleDbParameter[] parms = new OleDbParameter[12]{
															   new OleDbParameter("@sPeriodID", OleDbType.VarChar, 10),
															   new OleDbParameter("@sTaskCode", OleDbType.VarChar, 50),
															   new OleDbParameter("@sSampleCode", OleDbType.VarChar, 50),
															   new OleDbParameter("@nSampleLevel", OleDbType.SmallInt),
															   new OleDbParameter("@nRow", OleDbType.Integer),
															   new OleDbParameter("@nCol", OleDbType.Integer),
															   new OleDbParameter("@sTargetCode", OleDbType.VarChar, 50),
															   new OleDbParameter("@nMoneyUnit", OleDbType.SmallInt),
															   new OleDbParameter("@nDecimalNum", OleDbType.SmallInt),
															   new OleDbParameter("@sDisplayFormat", OleDbType.VarChar, 40),
															   new OleDbParameter("@nEnumDispStyle", OleDbType.SmallInt),
															   new OleDbParameter("@nSumType", OleDbType.SmallInt)
														   };
                // data["sPeriodID"].ToString() throws NullReferenceException when the key is
                // missing, before any parameter is set.
                string tm = data["sPeriodID"].ToString() ;
				parms[0].Value = Convert.ToString(data["sPeriodID"]);
				parms[1].Value = Convert.ToString(data["sTaskCode"]);
				parms[2].Value = Convert.ToString(data["sSampleCode"]);
				parms[3].Value = Convert.ToInt32(data["nSampleLevel"]);
				parms[4].Value = Convert.ToInt32(data["nRow"]);
				parms[5].Value = Convert.ToInt32(data["nCol"]);
				parms[6].Value = Convert.ToString(data["sTargetCode"]);
				parms[7].Value = Convert.ToInt32(data["nMoneyUnit"]);
				parms[8].Value = Convert.ToInt32(data["nDecimalNum"]);
				parms[9].Value = Convert.ToString(data["sDisplayFormat"]);
				parms[10].Value = Convert.ToInt32(data["nEnumDispStyle"]);
				parms[11].Value = Convert.ToInt32(data["nSumType"]);
                
                // Runs on the caller's connection and transaction, so the update is part of that
                // unit of work.
                int n = ((BasePersistenObject)dbAccess).ExecuteNonQuery(true, OrganizeUnitType.Unit, con, ts, CommandType.StoredProcedure, "spModifyTargetTable", parms);
				return n;
			}
			catch(Exception ee)
			{
				throw ee;
			}
		}

		/// <summary>
		/// Same update as the overload above, but no connection or transaction is passed in. The
		/// call is made through the dbAccess overload that takes neither.
		/// </summary>
		public int ModifyTargetTable(Hashtable data)
		{
			try
			{
				OleDbParameter[] parms = new OleDbParameter[12]{
																   new OleDbParameter("@sPeriodID", OleDbType.VarChar, 10),
																   new OleDbParameter("@sTaskCode", OleDbType.VarChar, 50),
																   new OleDbParameter("@sSampleCode", OleDbType.VarChar, 50),
																   new OleDbParameter("@nSampleLevel", OleDbType.SmallInt),
																   new OleDbParameter("@nRow", OleDbType.Integer),
																   new OleDbParameter("@nCol", OleDbType.Integer),
																   new OleDbParameter("@sTargetCode", OleDbType.VarChar, 50),
																   new OleDbParameter("@nMoneyUnit", OleDbType.SmallInt),
																   new OleDbParameter("@nDecimalNum", OleDbType.SmallInt),
																   new OleDbParameter("@sDisplayFormat", OleDbType.VarChar, 40),
																   new OleDbParameter("@nEnumDispStyle", OleDbType.SmallInt),
																   new OleDbParameter("@nSumType", OleDbType.SmallInt)
															   };
				string tm = data["sPeriodID"].ToString() ;
				parms[0].Value = Convert.ToString(data["sPeriodID"]);
				parms[1].Value = Convert.ToString(data["sTaskCode"]);
				parms[2].Value = Convert.ToString(data["sSampleCode"]);
				parms[3].Value = Convert.ToInt32(data["nSampleLevel"]);
				parms[4].Value = Convert.ToInt32(data["nRow"]);
				parms[5].Value = Convert.ToInt32(data["nCol"]);
				parms[6].Value = Convert.ToString(data["sTargetCode"]);
				parms[7].Value = Convert.ToInt32(data["nMoneyUnit"]);
				parms[8].Value = Convert.ToInt32(data["nDecimalNum"]);
				parms[9].Value = Convert.ToString(data["sDisplayFormat"]);
				parms[10].Value = Convert.ToInt32(data["nEnumDispStyle"]);
				parms[11].Value = Convert.ToInt32(data["nSumType"]);

                // Without a connection argument, this write cannot join a transaction the caller
                // holds through these arguments.
                int n = ((BasePersistenObject)dbAccess).ExecuteNonQuery(true, OrganizeUnitType.Unit, CommandType.StoredProcedure, "spModifyTargetTable", parms);
				
				return n;
			}
			catch(Exception ee)
			{
				throw ee;
			}
        }
        /// <summary>
        /// Deletes the target binding of one cell, found by period, task, sample, level, row and
        /// column, with spDeleteTargetTable. It returns the reported count.
        /// </summary>
        public int DeleteTargetTable(Hashtable data)
        {
            try
            {
                OleDbParameter[] parms = new OleDbParameter[6] { 
															   new OleDbParameter("@sPeriodID", OleDbType.VarChar, 50),
															   new OleDbParameter("@sTaskCode", OleDbType.VarChar, 50),
															   new OleDbParameter("@sSampleCode", OleDbType.VarChar, 50),
															   new OleDbParameter("@nSampleLevel", OleDbType.SmallInt),
															   new OleDbParameter("@nRow", OleDbType.Integer),
															   new OleDbParameter("@nCol", OleDbType.Integer)
														   };

                parms[0].Value = Convert.ToString(data["sPeriodID"]);
                parms[1].Value = Convert.ToString(data["sTaskCode"]);
                parms[2].Value = Convert.ToString(data["sSampleCode"]);
                // The level is converted with Convert.ToInt16 here, unlike the Int32 conversions
                // elsewhere. A level above 32767 throws OverflowException before the procedure
                // runs.
                parms[3].Value = Convert.ToInt16(data["nSampleLevel"]);
                parms[4].Value = Convert.ToInt32(data["nRow"]);
                parms[5].Value = Convert.ToInt32(data["nCol"]);
                // Like the Hashtable-only ModifyTargetTable, this passes no connection or
                // transaction, so the delete runs outside any caller transaction given through
                // these arguments.
                int n = ((BasePersistenObject)dbAccess).ExecuteNonQuery(true, OrganizeUnitType.Unit, CommandType.StoredProcedure, "spDeleteTargetTable", parms);
                return n;
            }
            catch (Exception ee)
            {
                throw ee;
            }
        }
	}
	#endregion
}

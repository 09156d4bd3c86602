/*
 * Looks up a stored SQL text for a table in T_SYS_SQLTEXT, runs it and returns the resulting
 * DataSet. The brief variant runs the stored text unchanged. The detail variant treats it as a
 * composite format string and fills its placeholders with caller values, with quotes doubled
 * first.
 */
using System;
using System.Data;
using Evvenex.DataAccess;

namespace Evvenex.Business
{
	/// <summary>
	/// DataGridView 的摘要说明。
	/// </summary>
	public class DataGridView
	{
		/// <summary>
		/// Holds the DataSet from the most recent call; each call replaces it.
		/// </summary>
		private	DataSet ds;

		public DataGridView()
		{}
		/// <summary>
		/// 获得列表的简要SQL语句
		/// </summary>
		/// <param name="strTableName"></param>
		/// <returns>返回资料集</returns>
		public DataSet ReturnDataView(string strTableName)
		{
			string strSQL = "SELECT BRIEF_SQL FROM T_SYS_SQLTEXT WHERE TABLE_NAME = '" + QuoteValue(strTableName) + "'";
			object objString = OracleClient.ResultSaler(strSQL);
			ds = OracleClient.ResultDataSet(objString.ToString());
			return ds;
		}
		/// <summary>
		/// 返回指定参数的详细的SQL语句
		/// </summary>
		/// <param name="strTableName"></param>
		/// <param name="strParameter"></param>
		/// <returns>返回指定参数的详细的SQL语句</returns>
		public DataSet ReturnDataParticularInfo(string strTableName,string[] strParameter)
		{
			string strSQL = "SELECT DETAIL_SQL FROM T_SYS_SQLTEXT WHERE TABLE_NAME = '" + QuoteValue(strTableName) + "'";
			object objString = OracleClient.ResultSaler(strSQL);
			string[] quotedParameter = strParameter;
			if(strParameter != null)
			{
				quotedParameter = new string[strParameter.Length];
				for(int i = 0; i < strParameter.Length; i++)
				{
					quotedParameter[i] = QuoteValue(strParameter[i]);
				}
			}
			// Example: stored text "... WHERE ID = '{0}'" with parameter "O'Neil" becomes "...
			// WHERE ID = 'O''Neil'".
			string strSql=string.Format(objString.ToString(),quotedParameter);
            ds = OracleClient.ResultDataSet(strSql);
			return ds;
		}

		private static string QuoteValue(string value)
		{
			// Doubling single quotes lets a value sit inside a single-quoted SQL literal; null is
			// returned as is.
			return value == null ? value : value.Replace("'", "''");
		}
	}
}

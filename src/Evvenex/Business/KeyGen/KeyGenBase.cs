/*
 * Base for the key generators. It builds a yyyyMMdd date prefix and reads a table's current
 * maximum key from the database. The maximum can be taken over the whole column, over values that
 * start with today's date, or over values that are a given prefix plus two characters. Overloads
 * without a column name first query the Oracle dictionary views for the table's primary key
 * column, then use that column in a MAX query. Subclasses turn the returned scalar into their next
 * key.
 */
using System;
using Evvenex.DataAccess;

namespace Evvenex.Business.KeyGen
{
	/// <summary>
	/// KeyGenBase: 部分ID产生基类。
	/// </summary>
	public abstract class KeyGenBase
	{
		/// <summary>
		/// Set to today by some lookups but not read in this class.
		/// </summary>
		protected DateTime objDateTime;
		/// <summary>
		/// KeyGenBase: 部分ID产生基类。
		/// </summary>
		public KeyGenBase()
		{}
		/// <summary>
		/// 加上日期组织成ID的前部分。
		/// </summary>
		/// <returns>加上日期组织成ID的前部分。</returns>
		protected virtual string MakeDate()
		{
			DateTime objDate = DateTime.Now;
			// Month 3 and day 5 become "03" and "05", so a four-digit year always gives an
			// eight-character prefix that subclasses can cut with Substring(8).
			string month = objDate.Month.ToString().PadLeft(2,'0');
			string day = objDate.Day.ToString().PadLeft(2,'0');
			string year=objDate.Year.ToString();
		
			return year + month + day;


		}
		
		///<summary>
		///得到有日期型主键的表的最大主键
		///</summary>
		///<param name="tableName">查询的主键所在表的表名</param>
		///<returns>最大主键</returns>
		protected virtual object GetMaxDatePK(string tableName)
		{
			objDateTime = DateTime.Today;
			// Finds the column of the table's primary key constraint (type 'P') by joining the
			// constraint-column and constraint views on constraint name and owner.
			string strTmp = "Select a.column_name From user_cons_columns a "+
							", User_Constraints b Where a.constraint_name = "+
							"b.constraint_name " +
							"And b.constraint_type='P' " +
							"And a.owner= b.owner and b.table_name =  '" + tableName + "'";
			object objPK = OracleClient.ResultSaler(strTmp);
			
			
			// LIKE 'yyyyMMdd%' limits MAX to keys that begin with today's date; with no such rows
			// MAX yields NULL, which the subclasses test against DBNull.Value.
			strTmp="select max(" + objPK.ToString() + ") from " + tableName +
				" where " + objPK.ToString() + " like '" + MakeDate() +"%'";
			objPK = OracleClient.ResultSaler(strTmp);

			return  objPK;
		}
		protected virtual object GetMaxDatePK(string tableName,string columnName)
		{
		
			// Same as the other date overload, but the caller names the column, so no dictionary
			// lookup is made.
			string strTmp="select max(" + columnName.ToString() + ") from " + tableName +
				" where " + columnName.ToString() + " like '" + MakeDate() +"%'";
			object objPK = OracleClient.ResultSaler(strTmp);

			return  objPK;
		}

		/// <summary>
		/// 得到表的最大主键值。
		/// </summary>
		/// <param name="tableName">表名。</param>
		/// <returns></returns>
		protected virtual object GetMaxPK(string tableName)
		{
			objDateTime = DateTime.Today;
			string strTmp = "Select a.column_name From user_cons_columns a "+
				", User_Constraints b Where a.constraint_name = "+
				"b.constraint_name " +
				"And b.constraint_type='P' " +
				"And a.owner= b.owner and b.table_name =  '" + tableName + "'";
			object objPK = OracleClient.ResultSaler(strTmp);
			
			// The maximum covers every row, whatever its prefix.
			strTmp="select max(" + objPK.ToString() + ") from " + tableName;
			objPK = OracleClient.ResultSaler(strTmp);

			return objPK;
		}
		protected virtual object GetMaxPK(string tableName ,string columnName)
		{
			string strTmp ="select max(" + columnName.ToString() + ") from " + tableName;
			object objPK = OracleClient.ResultSaler(strTmp);

			return objPK;
		}
		/// <summary>
		/// 得到有DepId型主键的表的最大主键
		/// 00000版本号，支行ID，和TABLE名字无关，所以有这个函数
		/// </summary>
		/// <param name="tableName">查询的主键所在表的表名</param>
		/// <returns>最大主键</returns>
		protected virtual object GetMaxDepIDPK(string tableName,string depID)
		{
			string strTmp = "Select a.column_name From user_cons_columns a "+
				", User_Constraints b Where a.constraint_name = "+
				"b.constraint_name " +
				"And b.constraint_type='P' " +
				"And a.owner= b.owner and b.table_name =  '" + tableName + "'";
			object objPK = OracleClient.ResultSaler(strTmp);
			
			
			// Each underscore in LIKE matches exactly one character, so with depID "12345" the
			// value "1234507" counts, but "123450" and "12345001" do not.
			strTmp="select max(" + objPK.ToString() + ") from " + tableName +
				" where " + objPK.ToString() + " like '" + depID +"__'";
			objPK = OracleClient.ResultSaler(strTmp);

			return  objPK;
		}
	}
}

/*
 * Builds keys from the fixed six-character prefix "063000", today's yyyyMMdd and the next database
 * sequence value from PrimaryKeys.PrimaryKeyAuto. Every GetKey call reads the sequence, so keys
 * depend on neither table contents nor earlier calls. The date-bound table maximum is looked up
 * with the same fixed prefix in front of the date, and the counter part starts after the fourteen
 * prefix characters.
 */
using System;
using Evvenex.DataAccess;

namespace Evvenex.Business.KeyGen
{
	/// <summary>
	/// 带日期五位标识的ID。
	/// 如:2005101200001
	/// </summary>
	public class KeyGenPostalcodeDateFive: KeyGenBase, IKeyGen
	{
		private string maxValue = string.Empty;
		private string strTableName = string.Empty;

		/// <summary>
		/// 带日期五位标识的ID。
		/// </summary>
		/// <param name="tableName">表名。</param>
		public KeyGenPostalcodeDateFive(string tableName)
		{
			this.strTableName = tableName;
		}

		public string GetKey()
		{
			// maxValue only keeps the last key handed out.
			maxValue = ReturnPkValue();		
			return maxValue.ToString();
		}

		/// <summary>
		/// 组织成主键。
		/// </summary>
		/// <param name="strTmp">字符串值。</param>
		/// <returns>返回主键。</returns>
		private string ReturnPkValue(string strTmp)
		{
			string strPk = string.Empty;
	
			// Example: counter "00041" becomes 42, giving "063000", the date, then "00042".
			int tmpPK = Int32.Parse(strTmp) + 1;

			//"063000"为6位postalcode
			strPk = "063000" + this.MakeDate()  + tmpPK.ToString().PadLeft(5, '0');
		
			return strPk;
		}
		/// <summary>
		/// 还回主键值
		/// </summary>
		/// <returns>返回主键</returns>
		private string ReturnPkValue()
		{
			string strPk=string.Empty;

			// Six prefix characters, eight date characters and the six-character padded sequence
			// value give a 20-character key.
			strPk="063000"+this.MakeDate() +PrimaryKeys.PrimaryKeyAuto();
			return strPk;
		}

		/// <summary>
		/// 组成主键
		/// </summary>
		/// <param name="tableName"></param>
		/// <returns>返回主键</returns>
		private string MakePk(string tableName)
		{
			object objMaxPK = this.GetMaxDatePK(tableName);
			
			uint tmpPk = 0;

			if(objMaxPK != DBNull.Value) 
				tmpPk = UInt32.Parse( objMaxPK.ToString().ToString().Substring(14) );
			
			return tmpPk.ToString();
		}

		/// <summary>
		/// 得到带日期的主键最大值。
		/// </summary>
		/// <returns>主键。</returns>
		protected override object GetMaxDatePK(string tableName)
		{
			objDateTime = DateTime.Today;
			string strTmp = "Select a.column_name From user_cons_columns a "+
							", User_Constraints b Where a.constraint_name = "+
							"b.constraint_name " +	"And b.constraint_type='P' " +
							"And a.owner= b.owner and b.table_name =  '" + tableName + "'";
			
			object objPK = OracleClient.ResultSaler(strTmp);
			
			strTmp="select max(" + objPK.ToString() + ") from " + tableName +
				" where " + objPK.ToString() + " like '063000" + MakeDate() +"%'";
			objPK = OracleClient.ResultSaler(strTmp);

			return  objPK;
		}
	}
}

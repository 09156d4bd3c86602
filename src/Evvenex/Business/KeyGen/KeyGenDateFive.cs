/*
 * Hands out keys made of today's yyyyMMdd prefix followed by PrimaryKeys.PrimaryKeyAuto, which
 * reads the next value of a database sequence, left-padded to six characters. Every GetKey call
 * reads the sequence, so a key depends on neither table contents nor earlier calls.
 */
using System;
using Evvenex.DataAccess;

namespace Evvenex.Business.KeyGen
{
	/// <summary>
	/// 带日期五位标识的ID。
	/// 如:2005101200001
	/// </summary>
	public class KeyGenDateFive: KeyGenBase, IKeyGen
	{
		private string maxValue = string.Empty;
		private string strTableName = string.Empty;
		
	
		public KeyGenDateFive(string tableName)
		{
			this.strTableName = tableName;
		}

		public string GetKey()
		{
			// maxValue only records the last key handed out; it does not feed the next one.
			maxValue = ReturnPkValue();		
			return maxValue.ToString();
		}

		private string ReturnPkValue(string strTmp)
		{
			string strPk = string.Empty;
	
			// Example: "00041" parses to 41, giving the date prefix followed by "00042".
			int tmpPK = Int32.Parse(strTmp) + 1;
	
		
			strPk = this.MakeDate()  + tmpPK.ToString().PadLeft(5, '0');
		
			return strPk;
		}
		private string ReturnPkValue()
		{
			string strPk=string.Empty;

			strPk=this.MakeDate() +PrimaryKeys.PrimaryKeyAuto();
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
				tmpPk = UInt32.Parse( objMaxPK.ToString().ToString().Substring(8).PadRight(5, '0') );
			
			return tmpPk.ToString();
		}
	}
}

/*
 * Generates four-digit, zero-padded sequential keys. The first call reads the MAX of the table's
 * primary key; later calls add one to the cached value in memory without going to the database.
 */
using System;
using Evvenex.DataAccess;

namespace Evvenex.Business.KeyGen
{
	/// <summary>
	/// 不带日期四位标识的ID。
	/// 如:0001
	/// </summary>
	public class KeyGenNoDateFour: KeyGenBase, IKeyGen
	{
		private string maxValue = "";
		private string strTableName = "";
	
		public KeyGenNoDateFour(string tableName)
		{
			this.strTableName = tableName;
		}

		public string GetKey()
		{
			if(maxValue == "")
				maxValue = ReturnPkValue(MakePk( strTableName ));
			else
				maxValue = ReturnPkValue(maxValue );
		
			return maxValue.ToString();
		}

		private string ReturnPkValue(string strTmp)
		{
			string strPk = string.Empty;
		
	
			// "0009" parses to 9 and becomes "0010"; past 9999 the result has five digits, because
			// PadLeft never truncates.
			strPk = (Int32.Parse(strTmp) + 1).ToString().PadLeft(4, '0');
	
		
			return strPk;
		}

		/// <summary>
		/// 组织成主键。
		/// </summary>
		/// <param name="tableName"></param>
		/// <returns>返回主键</returns>
		private string MakePk(string tableName)
		{
			object objMaxPK = this.GetMaxPK(tableName);
			
			uint tmpPk = 0;

			// An empty table gives NULL, so the counter starts from 0 and the first key is "0001".
			if(objMaxPK != DBNull.Value) 
				tmpPk = UInt32.Parse( objMaxPK.ToString() );
			
			return tmpPk.ToString();
		}

	}
}

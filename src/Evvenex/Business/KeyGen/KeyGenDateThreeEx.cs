/*
 * Produces keys of today's yyyyMMdd prefix plus a three-digit counter. The table maximum is read
 * only when nothing is cached yet or the date has changed; after that the counter rises in memory.
 * The key column comes from the constructor rather than from the dictionary views.
 */
using System;
using Evvenex.DataAccess;

namespace Evvenex.Business.KeyGen
{
	///<summary>
	/// 带日期三位标识的ID（自定义主键列名）。
	///</summary>
	public class KeyGenDateThreeEx: KeyGenBase, IKeyGen
	{
		private string maxValue = string.Empty;
		private string strTableName = string.Empty;
		private string strPkColName = string.Empty;


		public KeyGenDateThreeEx(string tableName,string pkcolName)
		{
			this.strTableName = tableName;
			this.strPkColName = pkcolName;
		}

		public string GetKey()
		{
			// Cached "<today>007" takes the else branch: Substring(8) gives "007", which becomes
			// "<today>008". After midnight the prefix no longer matches, so the table is queried
			// again.
			if(maxValue == string.Empty || this.MakeDate() != maxValue.Substring(0,8))
				maxValue = ReturnPkValue(MakePk( strTableName ));
			else
				maxValue = ReturnPkValue(maxValue.Substring(8) );
			return maxValue.ToString();
		}

		private string ReturnPkValue(string strTmp)
		{
			string strPk = string.Empty;
	
			int tmpPK = Int32.Parse(strTmp) + 1;

			
			// PadLeft only pads and never cuts, so counter 1000 yields four digits.
			strPk = this.MakeDate()  + tmpPK.ToString().PadLeft(3, '0');
	
			return strPk;
		}

		protected override object GetMaxDatePK(string tableName)
		{
			objDateTime = DateTime.Today;
			// The column name from the constructor replaces the base class's primary key lookup.
			object objPK = this.strPkColName;
			
			string strTmp="select max(" + objPK.ToString() + ") from " + tableName +
				" where " + objPK.ToString() + " like '" + this.MakeDate() +"%'";
			objPK = OracleClient.ResultSaler(strTmp);

			return  objPK;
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

			// With no key for today, MAX is NULL, the counter starts at 0 and the first key ends
			// in "001".
			if(objMaxPK != DBNull.Value) 
				tmpPk = UInt32.Parse( objMaxPK.ToString().ToString().Substring(8) );
			
			return tmpPk.ToString();
		}
	}
}

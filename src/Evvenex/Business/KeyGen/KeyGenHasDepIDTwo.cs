/*
 * Issues keys made of a department ID followed by a sequence number padded to at least two digits,
 * and caches the last key it returned. GetKey reads the current maximum through MakePk and
 * GetMaxDepIDPK only on the first call or when MakeDate's result changes; otherwise it increments
 * the cached key in memory.
 */
using System;
using Evvenex.DataAccess;

namespace Evvenex.Business.KeyGen
{
	///<summary><para>
	/// 带支行代码两位标识的ID。
	/// 如:200501012B01
	///</para><para>
	///两位标识是按类分--如02：新客户；而新增03：贵宾客户；01：老客户。但查询时首先要按客户类别分
	///分好类后就是流水号的查询范畴（批次--如果是二位应该够用，都能找到max的流水号；进一步优解决
	///不了），也可以将code和typeID联合起来形成整个单据的DocCode，但从目前需求分析来看，可搜索的
	///bp只有一条的可能性较大，所以先这样处理。
	///</para></summary>
	public class KeyGenHasDepIDTwo: KeyGenBase, IKeyGen
	{
		
		/// <summary>
		/// Last key returned, with the department prefix; empty means no key has been loaded yet.
		/// </summary>
		private string maxValue = string.Empty;
		private string strTableName = string.Empty;
		private string strDepID = string.Empty;
		/// <summary>
		/// MakeDate's result at the last database load; a different value forces a reload.
		/// </summary>
		private string strMaxDate = string.Empty;


		public KeyGenHasDepIDTwo(string tableName,string DepID)
		{
			this.strTableName = tableName;
			this.strDepID = DepID;
		}

		public string GetKey()
		{
			if(maxValue == string.Empty || this.MakeDate() != strMaxDate)
			{
				strMaxDate = this.MakeDate();
				maxValue = ReturnPkValue(MakePk(strTableName,strDepID));
			}
			else
				maxValue = ReturnPkValue(maxValue.Substring(strDepID.Length));
			return maxValue.ToString();
		}

		/// <summary>
		/// 1、主键格式两位表示法：
		/// 2、主键格式：20010102B-30-20+99当天流水
		/// 3、支行代码都是5位，第1位表示法人代码，第2至第5位表示支行代码
		/// </summary>
		/// <param name="strTmp">查询条件值</param>
		/// <returns>返回PK</returns>
		private string ReturnPkValue(string strTmp)
		{
			string strPk = string.Empty;
			// The suffix must be numeric or Int32.Parse throws; PadLeft pads to at least two
			// digits and leaves longer numbers as they are.
			int tmpPK = Int32.Parse(strTmp) + 1;
		
			strPk = strDepID + tmpPK.ToString().PadLeft(2, '0');
		
			return strPk;
		}

		/// <summary>
		/// 组成主键
		/// </summary>
		/// <param name="tableName"></param>
		/// <param name="depID"></param>
		/// <returns>返回主键</returns>
		private string MakePk(string tableName,string depID)
		{
			object objMaxPK = this.GetMaxDepIDPK(tableName,depID);
			
			uint tmpPk = 0;

			// With no existing key the count starts at "0", so the first key is depID + "01";
			// otherwise the part after depID's length is parsed.
			if(objMaxPK != DBNull.Value) 
				tmpPk = UInt32.Parse( objMaxPK.ToString().ToString().Substring(depID.Length) );
			
			return tmpPk.ToString();
		}
	}
}

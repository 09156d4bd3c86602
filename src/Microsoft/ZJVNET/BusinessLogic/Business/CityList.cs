/*
 * Caches CityId-to-CityName pairs from a DataSet's first table in a hashtable; unknown ids return
 * null, and duplicate ids make construction throw.
 */
using System.Data;



namespace Microsoft.ZJVNET.BusinessLogic.Business
{
	/// <summary>
	/// CityList 的摘要说明。
	/// </summary>
	public sealed class CityList
	{
		private System.Collections.Hashtable cityTable = new System.Collections.Hashtable();//存储全部城市ID－城市名称记录


		public CityList(DataSet cityDataSet)
		{
			foreach(DataRow r in cityDataSet.Tables[0].Rows)
			cityTable.Add(r["CityId"],r["CityName"]);
		}
		public string GetCityName(string cityId)
		{
			return (string)cityTable[cityId];
		}
	}
}

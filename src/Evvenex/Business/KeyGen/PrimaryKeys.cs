using System.Configuration;
using Evvenex.DataAccess;

namespace Evvenex.Business.KeyGen
{
	/// <summary>
	/// PrimaryKey 的摘要说明。
	/// </summary>
	public class PrimaryKeys
	{	
		public PrimaryKeys()
		{
	
		}	
		//每次得到序列的下一个值
		/// <summary>
		/// 从数据库序列中得到顺序递增的下一个值
		/// </summary>
		/// <param name="sequenceName">序列的名字</param>
		/// <returns></returns>
		public static string CreatePrimayKey(string sequenceName)
		{
			// LPAD zero-pads to 6 characters and truncates longer values to 6, so 42 becomes
			// 000042. Each call consumes one sequence value, even if the key is never used.
			string queryString="SELECT LPAD("+sequenceName+".NEXTVAL,6,'0') FROM DUAL";
			string result=Evvenex.DataAccess.OracleClient.ResultDataSet(queryString).Tables[0].Rows[0][0].ToString();
			return result;
		}

		/// <summary>
		/// 得到平常数据包括支行倒底翻天流水的序号名:web.config
		/// </summary>
		/// <returns></returns>
		private static string GetSequenceName()
		{
			// The OracleSequenceName setting must be present. If it is missing, ToString on null
			// throws.
			return ConfigurationSettings.AppSettings["OracleSequenceName"].ToString();
		}
		//自动生成序列号操做
		/// <summary>
		/// 得到oracle的主键
		/// </summary>
		/// <returns>主键字符串</returns>
		public static string PrimaryKeyAuto()
		{
			return CreatePrimayKey(GetSequenceName());
		}
		
	}
}

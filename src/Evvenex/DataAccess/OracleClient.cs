using System;
using System.Configuration;
using System.Data;
using System.Data.OracleClient;

namespace Evvenex.DataAccess
{
	/// <summary>The Oracle data access of the pages: one connection a call, string SQL (appSetting ConnectionString).</summary>
	public static class OracleClient
	{
		static OracleConnection Connect()
		{
			var c = new OracleConnection(ConfigurationSettings.AppSettings["ConnectionString"]);
			c.Open();
			return c;
		}

		/// <summary>First column of the first row; DBNull.Value for NULL or no row.</summary>
		public static object ResultSaler(string sql)
		{
			using (OracleConnection c = Connect())
				return new OracleCommand(sql, c).ExecuteScalar() ?? DBNull.Value;
		}

		public static DataSet ResultDataSet(string sql)
		{
			var ds = new DataSet();
			using (OracleConnection c = Connect())
				new OracleDataAdapter(new OracleCommand(sql, c)).Fill(ds);
			return ds;
		}

		public static int ExecuteNonQuery(string sql)
		{
			using (OracleConnection c = Connect())
				return new OracleCommand(sql, c).ExecuteNonQuery();
		}
	}
}

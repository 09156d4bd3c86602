/*
 * Looks up a user's profile by account name and account type through a stored procedure and
 * returns the rows as a DataTable. The connection string comes from the DBConnectionStr
 * application setting, which is read once into a static field before the first query runs.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;

namespace Microsoft.ZJVNET.BusinessLogic.Business
{
	public class CustomerService
	{
		public CustomerService()
		{
		}
		/// <summary>
		/// 查询个人用户资料
		/// </summary>
		/// <param name="UserAccount">VNET帐号名(MSISDN/Email)</param>		
		/// <returns>用户资料信息DataTable</returns>
		public static DataTable QueryUserInfoDetails(string UserAccount,string AccountType)
		{
			// Any failure while opening, running or filling returns null rather than throwing, so
			// callers must test for null. An account with no matching rows gives an empty table
			// instead.
			DataTable mydt = new DataTable();
			SqlDataAdapter myda = new SqlDataAdapter();
			SqlConnection conn = new SqlConnection(strDbCon);
			SqlCommand cmd = new SqlCommand();
			try
			{
				cmd.Connection = conn;
				conn.Open();
				cmd.CommandType = CommandType.StoredProcedure;
				cmd.CommandText = "up_zjvnet_CustomerService";
				SqlParameter paru = cmd.Parameters.Add("@VnetAccount",SqlDbType.VarChar,65);
				paru.Value = UserAccount;
				SqlParameter parrn = cmd.Parameters.Add("@AccountType",SqlDbType.VarChar,2);
				parrn.Value = AccountType;
				myda.SelectCommand = cmd;
				myda.Fill(mydt);
				return mydt;
			}
			catch(Exception ex)
			{
				string x = ex.Message;
				return null;
			}
			finally
			{
				// Closing in finally releases the connection on both the success path and the
				// null-returning path.
				if(conn!=null)
					if(conn.State!=ConnectionState.Closed)
					conn.Close();
			}
		}
		/// <summary>
		/// This is initialised when the class is first used, so a changed setting is not picked up
		/// until the process restarts.
		/// </summary>
		private static string strDbCon = ConfigurationSettings.AppSettings["DBConnectionStr"];
	}
}

/*
 * Looks up billed transactions and provider keys for reverse queries. TransactionQuery reads from
 * a per-period detail table in the settlement database, chosen from the deal time. GetSPKEYFromDB
 * calls a stored procedure on the main database. The Result, ErrorDescription, UserID,
 * TransactionTime, IsSucess, Fee and ServiceItemID properties are set to defaults by the
 * constructor and are neither read nor written by either method.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Microsoft.ApplicationBlocks.MCSChina.DataAccess;
using Microsoft.ZJVNET.CommonFunction.ErrorHandling;

namespace Microsoft.ZJVNET.BusinessLogic.Business
{
	/// <summary>
	/// 交易查询
	/// </summary>
	public class Transaction
	{
		private string ErrorDescriptionValue;
		private string UserIDValue;
		private string TransactionTimeValue;
		private string ServiceItemIDValue;
		private int ResultValue;
		private int IsSucessValue;
		private int FeeValue;

		/// <summary>
		/// strDbCon (SettlementConnectionStr) serves TransactionQuery, and strDbCon1
		/// (DBConnectionStr) serves GetSPKEYFromDB.
		/// </summary>
		private string strDbCon = System.Configuration.ConfigurationSettings.AppSettings["SettlementConnectionStr"];		
		private string strDbCon1 = System.Configuration.ConfigurationSettings.AppSettings["DBConnectionStr"];
		/// <summary>
		/// 构造函数
		/// </summary>
		public Transaction()
		{
			Result =0;
			ErrorDescription="";
			UserID="";
			TransactionTime="";
            IsSucess = 0;
			Fee = 0;
			ServiceItemID="";
		}

		/// <summary>
		/// 执行结果
		/// </summary>
		public int Result
		{
			get
			{
				return  ResultValue;
			}
			set
			{
				ResultValue = value;
			}
		}

		/// <summary>
		/// 错误描述
		/// </summary>
		public string ErrorDescription
		{
			get
			{
				return  ErrorDescriptionValue ;
			}
			set
			{
				ErrorDescriptionValue = value;
			}
		}

		/// <summary>
		/// UserID
		/// </summary>
		public  string UserID
		{
			get
			{
				return UserIDValue;
			}
			set
			{
				UserIDValue = value;
			}
		}

		/// <summary>
		/// 客户发生时间
		/// </summary>
		public string TransactionTime
		{
			get
			{
				return TransactionTimeValue;
			}
			set
			{
				TransactionTimeValue = value;
			}
		}

		/// <summary>
		/// 是否成功
		/// </summary>
		public  int IsSucess
		{
			get
			{
				return IsSucessValue;
			}
			set
			{
				IsSucessValue = value;
			}
		}

		/// <summary>
		/// 金额
		/// </summary>
		public  int Fee
		{
			get
			{
				return FeeValue;
			}
			set
			{
				FeeValue = value;
			}
		}

		/// <summary>
		/// 服务资费标识
		/// </summary>
		public  string ServiceItemID
		{
			get
			{
				return ServiceItemIDValue;
			}
			set
			{
				ServiceItemIDValue = value;
			}
		}

		/// <summary>
		/// 反向交易查询
		/// </summary>
		/// <param name="transactionid">唯一标识</param>
		/// <param name="dealtime">交易时间</param>
		/// <returns>数据集</returns>
		public DataSet TransactionQuery(String transactionid, string dealtime)
		{
			// The table suffix is characters 5 to 8 of dealtime, so "20030621122002" gives
			// bil_user_det_0621. This Substring runs before the try, so a null dealtime or one
			// shorter than 8 characters throws to the caller instead of being logged.
			string detTbName="bil_user_det_"+dealtime.Substring(4,4);
			try
			{
				// The suffix is concatenated into the SQL text, so it must be four digits.
				// Anything else throws inside the try and ends as a logged null result.
				foreach (char c in dealtime.Substring(4,4))
				{
					if (!char.IsDigit(c))
						throw new ArgumentException("dealtime");
				}
                string sqlstr = "SELECT user_id,stamp_time,finaldet_fee,service_item_id FROM " +	detTbName	+ " where  transaction_id = @transactionid ";
				
				SqlParameter[] p = new SqlParameter[1];
				p[0] = new SqlParameter("@transactionid", SqlDbType.NVarChar, 36);
				p[0].Value = transactionid;
				return SqlHelper.ExecuteDataset(strDbCon,CommandType.Text, sqlstr,p);
			}
			catch(Exception exp)
			{
				// Errors are logged through AdmExceptionHandling, and the method returns null,
				// which callers must check.
				AdmExceptionHandling.ExceptionHandling("系统发生异常,请联络系统管理员",exp.Message.ToString());
				return null;
			}
		}	

		/// <summary>
		/// 从数据库中读取SPKEY
		/// </summary>
		/// <returns></returns>
		public string GetSPKEYFromDB(string spid)
		{
			string _spkey = "";
			SqlDataReader dr = null;
			SqlConnection conn = new SqlConnection(strDbCon1);
			SqlCommand cmd = new SqlCommand("up_get_spkeyfromdb_forcollectfee");
			cmd.CommandType = CommandType.StoredProcedure;
			cmd.Connection = conn;
			try
			{
				conn.Open();
				SqlParameter param = cmd.Parameters.Add("@p_spid",SqlDbType.NVarChar,11);
				param.Value = spid;
				dr = cmd.ExecuteReader();
				// Keeps the first column of the last row read. Unlike QuerySerivce.GetSPKEYFromDB,
				// finding no rows yields an empty string instead of an exception.
				while(dr.Read())
				{
					_spkey = dr.GetString(0);
				}
				return _spkey;
			}
			catch(Exception)
			{
				throw new Exception("取SPKEY错误");
			}
			finally
			{
				// The reader and then the connection are closed on every path.
				if (dr!=null && !(dr.IsClosed))
				{
					dr.Close();
				}
				if (conn.State!=System.Data.ConnectionState.Closed)
				{
					conn.Close();
				}
			}
		}

	}
}

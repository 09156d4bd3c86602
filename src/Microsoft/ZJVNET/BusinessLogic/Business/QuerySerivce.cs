/*
 * Queries subscription data for reverse lookups using the DBConnectionStr connection string.
 * PackageServiceQuery returns a user's subscriptions to one service and tariff item whose
 * floor-to-ceiling window contains a given timestamp. GetSPKEYFromDB fetches a provider key
 * through a stored procedure. The Result, ErrorDescription, StartTime, EndTime and IsPackage
 * properties are only initialised by the constructor, and neither query method reads or sets them.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Microsoft.ApplicationBlocks.MCSChina.DataAccess;
using Microsoft.ZJVNET.CommonFunction.ErrorHandling;

namespace Microsoft.ZJVNET.BusinessLogic.Business
{
	/// <summary>
	/// 反向查询服务
	/// </summary>
	public class QuerySerivce
	{
		private string ErrorDescriptionValue;
		private string StartTimeValue;
		private string EndTimeValue;
		private int ResultValue;
		private int IsPackageValue;

		private string strDbCon = System.Configuration.ConfigurationSettings.AppSettings["DBConnectionStr"];
		/// <summary>
		/// 构造函数
		/// </summary>
		public QuerySerivce()
		{
			Result = 0;
			ErrorDescription="";
			StartTime="";
			EndTime="";
			IsPackage=0;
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
		/// 开始时间
		/// </summary>
		public string  StartTime
		{
			get
			{
				return StartTimeValue;
			}
			set
			{
				StartTimeValue = value;
			}
		}
		/// <summary>
		/// 结束时间
		/// </summary>
		public string  EndTime
		{
			get
			{
				return EndTimeValue;
			}
			set
			{
				EndTimeValue = value;
			}
		}
		/// <summary>
		/// 是否资费包
		/// </summary>
		public int  IsPackage
		{
			get
			{
				return IsPackageValue;
			}
			set
			{
				IsPackageValue = value;
			}
		}

		/// <summary>
		/// 查询套餐服务
		/// </summary>
		/// <param name="userid">手机号码</param>
		/// <param name="serviceid">Whisper提供的服务编号</param>
		/// <param name="serviceitemid">Whisper提供的服务资费编号</param>
		/// <param name="timestamp">当前日期</param>
		/// <returns></returns>
		public DataSet PackageServiceQuery(String userid, string serviceid, string serviceitemid, string timestamp)
		{
			string timeNew = timestamp;

			// The same @timestamp value bounds both sides, so a row matches only when
			// ThresholdFloor <= timestamp <= ThresholdCeil, and several overlapping rows can all
			// be returned.
			string sqlstr = "SELECT ThresholdFloor,ThresholdCeil,TxID "
							+" FROM servicesubscription"
							+" where UserID =@userid " 
							+" and ServiceID = @serviceid "
							+" and ServiceItemID = @serviceitemid "
							+" and ThresholdFloor <= @timestamp "
							+" and ThresholdCeil >=@timestamp";

           
			// Declared lengths are 11 for the phone number, 16 for the service ID, 36 for the
			// tariff item ID and 19 for the timestamp.
			SqlParameter[] p = new SqlParameter[4];
			p[0] = new SqlParameter("@userid", SqlDbType.NVarChar, 11);
			p[0].Value = userid;
			p[1] = new SqlParameter("@serviceid", SqlDbType.NVarChar, 16);
			p[1].Value = serviceid;
			p[2] = new SqlParameter("@serviceitemid", SqlDbType.NVarChar, 36);
			p[2].Value = serviceitemid;
			p[3] = new SqlParameter("@timestamp", SqlDbType.NVarChar, 19);
			p[3].Value = timeNew;

			try
			{
				return SqlHelper.ExecuteDataset(strDbCon,CommandType.Text, sqlstr,p);
			}
			catch(Exception exp)
			{
				// Failures are logged through AdmExceptionHandling and not rethrown, so callers
				// get null rather than an exception and must check for it.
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
			SqlConnection conn = new SqlConnection(strDbCon);
			SqlCommand cmd = new SqlCommand("up_get_spkeyfromdb_forcollectfee");
			cmd.CommandType = CommandType.StoredProcedure;
			cmd.Connection = conn;
			try
			{
				conn.Open();
				SqlParameter param = cmd.Parameters.Add("@p_spid",SqlDbType.NVarChar,11);
				param.Value = spid;
				dr = cmd.ExecuteReader();
				// With several rows, the last row's first column wins; with none, _spkey stays
				// empty.
				while(dr.Read())
				{
					_spkey = dr.GetString(0);
				}
				// An empty key is treated as a failure, so this method never returns an empty
				// string.
				if (_spkey.Equals(""))
					throw new Exception("取SPKEY错误");
				return _spkey;
			}
			catch(Exception)
			{
				// Every failure, including the empty-key throw above, surfaces as a new Exception
				// with this same message and no inner exception.
				throw new Exception("取SPKEY错误");
			}
			finally
			{
				// The reader is closed before the connection, on both the success and the failure
				// paths.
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

/*
 * Supports two lookups: whether a user holds a subscription window for a given service and item at
 * a given time, and which key is stored for a service provider ID. The subscription query reports
 * failures through AdmExceptionHandling and returns null, while the key lookup throws its own
 * exception. Result, ErrorDescription, StartTime, EndTime and IsPackage are initialized by the
 * constructor and are not set by either method here.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using System.Security.Cryptography;

using Microsoft.ApplicationBlocks.MCSChina.DataAccess;
using Microsoft.ZJVNET.CommonFunction.ErrorHandling;
using Microsoft.ZJVNET.CommonFunction.CommonUtil;

namespace Microsoft.ZJVNET.BusinessLogic.Business
{
	//Designed For ISMG's video server,to query the service provided by packeted internet
	public class QueryPacketService
	{
		private string ErrorDescriptionValue;
		private string StartTimeValue;
		private string EndTimeValue;
		private int ResultValue;
		private int IsPackageValue;
		
		string strDbCon = ConfigurationSettings.AppSettings["DBConnectionStr"];

		public QueryPacketService()
		{
			Result = 0;
			ErrorDescription = "";
			StartTime = "";
			// Assigns the backing field directly, which has the same effect as the EndTime setter.
			EndTimeValue = "";
			IsPackage = 0;
		}

		public int Result
		{
			get {return ResultValue;}
			set {ResultValue = value;}
		}
		public string ErrorDescription
		{
			get {return ErrorDescriptionValue;}
			set {ErrorDescriptionValue = value;}
		}
		public string StartTime
		{
			get {return StartTimeValue;}
			set {StartTimeValue = value;}
		}
		public string EndTime
		{
			get {return EndTimeValue;}
			set {EndTimeValue = value;}
		}
		public int IsPackage
		{
			get {return IsPackageValue;}
			set {IsPackageValue = value;}
		}


		public DataSet PackageServiceQuery(string userid, string serviceid, 
			string serviceitemid, string timestamp)
		{			
			try
			{
				// Returns the subscription windows that contain the timestamp, with both bounds
				// inclusive. The timestamp is sent as a string of up to 19 characters, the length
				// of a "yyyy-MM-dd HH:mm:ss" value.
				string sql="SELECT ThresholdFloor,ThresholdCeil,TxID FROM servicesubscription ";
				sql+="where UserID =@userid ";
				sql+=" and ServiceID = @serviceid and ServiceItemID = @serviceitemid ";
				sql+="and ThresholdFloor <= @timestamp and ThresholdCeil >=@timestamp";

				SqlParameter[] sqlParams=
					{
						new SqlParameter("@userid",SqlDbType.NVarChar,11),
						new SqlParameter("@serviceid",SqlDbType.NVarChar,16),
						new SqlParameter("@serviceitemid",SqlDbType.NVarChar,36),
						new SqlParameter("@timestamp",SqlDbType.NVarChar,19)
				};
				sqlParams[0].Value = userid;
				sqlParams[1].Value = serviceid;
				sqlParams[2].Value = serviceitemid;
				sqlParams[3].Value = timestamp;

				return SqlHelper.ExecuteDataset(strDbCon, CommandType.Text, sql,sqlParams);
			}
			catch (Exception ex)
			{
				// Any failure is reported through AdmExceptionHandling and turned into a null
				// result, so callers must check for null rather than catch an exception.
				AdmExceptionHandling.ExceptionHandling("系统发生异常,请联络系统管理员",ex.Message);
				return null;
			}
		}

		//从数据库中取得SPKEY字段
		public string GetSPKEYFromDB(string spid)
		{
			// Stays empty if the procedure returns no rows.
			string spkey="";
			SqlDataReader dr=null;
			SqlConnection cn = new SqlConnection(strDbCon);
			SqlCommand cm = new SqlCommand("up_get_spkeyfromdb_forcollectfee");
			cm.CommandType=CommandType.StoredProcedure;
			cm.Connection = cn;
			try
			{
				cn.Open();
				SqlParameter myParameter = cm.Parameters.Add("@p_spid",SqlDbType.NVarChar,11);
				myParameter.Value=spid;

				dr = cm.ExecuteReader();
				// Every row is read and each one overwrites spkey, so with several rows the first
				// column of the last row is returned.
				while(dr.Read())
					spkey=dr.GetString(0);
				return spkey;
			}
			catch(Exception)
			{
				// Any failure surfaces as this generic exception without the original, including a
				// NULL key column rejected by GetString.
				throw new Exception("取SPKEY错误");
			}
			finally
			{
				// Runs on success and failure alike, closing the reader before its connection.
				if (dr != null && !dr.IsClosed) dr.Close();
				if (cn.State != ConnectionState.Closed) cn.Close();
			}			
			
		}
	}

}

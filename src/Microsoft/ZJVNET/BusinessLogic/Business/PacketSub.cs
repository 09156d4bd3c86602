/*
 * Reads a user's packet subscriptions and the service lists attached to them. The three loader
 * methods call stored procedures and copy the first returned row into this object's private
 * fields, returning 0; when nothing comes back they return -1 and leave the fields untouched.
 * Cancel times are stored as "yyyy-MM-dd HH:mm:ss" strings, or as empty strings when the column is
 * NULL. GetCurPacketSubDisplayCancelTimeByUserID depends on that state and loads the current
 * subscription only while subscriptionID is not positive. The remaining methods return DataSets,
 * booleans or a date straight from a query and do not change the fields.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Microsoft.ApplicationBlocks.MCSChina.DataAccess;
using System.Configuration;

namespace Microsoft.ZJVNET.BusinessLogic.Business
{
	/// <summary>
	/// PacketSub 的摘要说明。
	/// </summary>
	public class PacketSub
	{
		/// <summary>
		/// Read when each instance is constructed, and used by every query method on that instance.
		/// </summary>
		string strDbCon = System.Configuration.ConfigurationSettings.AppSettings["DBConnectionStr"];

		public PacketSub()
		{
		}
		
		//**************成员属性*************
		private int subscriptionID = -1;
		public int SubscriptionID
		{
			get{ return subscriptionID;}
			set{subscriptionID=value;}
		}
		
		private string cityID = "";
		public string CityID
		{
			get{ return cityID;}
			set{cityID=value;}
		}
		
		private string userID = "";		

		public string UserID
		{
			get{ return userID;}
			set{userID=value;}
		}

		private string packetID="";
		public string PacketID
		{
			get{ return packetID;}
			set{packetID=value;}
		}
		private string autoContinue = "";
		public string AutoContinue
		{
			get{ return autoContinue;}
			set{autoContinue=value;}		
		}
		

		private int fee = -1;
		public int Fee
		{
			get{ return fee;}
			set{fee=value;}
		}
		private string flag="";		
		public string Flag
		{
			get{ return flag;}
			set{flag=value;}
		}
		private DateTime createTime;
		public DateTime CreateTime
		{
			get{ return createTime;}
			set{createTime=value;}
		}

		private DateTime expireTime;
		public DateTime ExpireTime
		{
			get{ return expireTime;}
			set{expireTime=value;}
		}

		private DateTime updateTime;
		public DateTime UpdateTime
		{
			get{ return updateTime;}
			set{updateTime=value;}
		}
		/// <summary>
		/// Holds a formatted date string rather than a DateTime. It is null until a loader runs,
		/// and a loader sets it to an empty string when the column is NULL.
		/// </summary>
		private string cancelTime;
		public string CancelTime
		{
			get{ return cancelTime;}
			set{cancelTime=value;}
		}
		private string userCancelTime;
		public string UserCancelTime
		{
			get{ return userCancelTime;}
			set{userCancelTime=value;}
		}

		private int freeMonth=0;
		public int FreeMonth
		{
			get{ return freeMonth;}
			set{freeMonth=value;}
		}
		
		//*************上网包月*************
		public int GetCurPacketSubByUserID(string userID)
		{
			string sql ="up_packet_GetCurPacketSubByUserID_new";
			try
			{
				SqlParameter[] sqlParams={new SqlParameter("@UserID",SqlDbType.NVarChar,11)};
				sqlParams[0].Value = userID;
		
				DataSet ds = SqlHelper.ExecuteDataset(strDbCon, CommandType.StoredProcedure, sql,sqlParams);
				if(ds==null || ds.Tables[0]==null || ds.Tables[0].Rows.Count==0)	return -1;

				DataRow dr = ds.Tables[0].Rows[0];
				subscriptionID = Convert.ToInt32(dr["subscriptionID"]);
				cityID = dr["cityID"].ToString();
				this.userID = dr["userID"].ToString();
				packetID = dr["packetID"].ToString();
				autoContinue = dr["autoContinue"].ToString();
                fee = Convert.ToInt32(dr["fee"]);
				flag = dr["flag"].ToString();
				createTime = Convert.ToDateTime(dr["createTime"]);
				expireTime = Convert.ToDateTime(dr["expireTime"]);
				updateTime = Convert.ToDateTime(dr["updateTime"]);

				// The fixed pattern lets the display method parse the string back with
				// Convert.ToDateTime and compare the two cancel times.
				cancelTime = (Convert.IsDBNull(dr["canceltime"])) ? "":Convert.ToDateTime(dr["canceltime"]).ToString("yyyy-MM-dd HH:mm:ss");
				userCancelTime = (Convert.IsDBNull(dr["usercanceltime"])) ? "":Convert.ToDateTime(dr["usercanceltime"]).ToString("yyyy-MM-dd HH:mm:ss");
				// A NULL FreeMonth is read as 0.
				freeMonth = Convert.IsDBNull(dr["FreeMonth"])?0:Convert.ToInt32(dr["FreeMonth"]);
			}
			catch(Exception e)
			{
				throw e;
			}
			return 0;
		}
		/// <summary>
		/// Uses the same mapping and return codes as GetCurPacketSubByUserID; only the stored
		/// procedure differs. Its result must therefore carry the same column names.
		/// </summary>
		public int GetCurPacketSubByUserID_2(string userID)
		{
			string sql ="up_packet_GetCurPacketSubByUserID_new_2";
			try
			{
				SqlParameter[] sqlParams={new SqlParameter("@UserID",SqlDbType.NVarChar,11)};
				sqlParams[0].Value = userID;
		
				DataSet ds = SqlHelper.ExecuteDataset(strDbCon, CommandType.StoredProcedure, sql,sqlParams);
				if(ds==null || ds.Tables[0]==null || ds.Tables[0].Rows.Count==0)	return -1;

				DataRow dr = ds.Tables[0].Rows[0];
				subscriptionID = Convert.ToInt32(dr["subscriptionID"]);
				cityID = dr["cityID"].ToString();
				this.userID = dr["userID"].ToString();
				packetID = dr["packetID"].ToString();
				autoContinue = dr["autoContinue"].ToString();
				fee = Convert.ToInt32(dr["fee"]);
				flag = dr["flag"].ToString();
				createTime = Convert.ToDateTime(dr["createTime"]);
				expireTime = Convert.ToDateTime(dr["expireTime"]);
				updateTime = Convert.ToDateTime(dr["updateTime"]);

				cancelTime = (Convert.IsDBNull(dr["canceltime"])) ? "":Convert.ToDateTime(dr["canceltime"]).ToString("yyyy-MM-dd HH:mm:ss");
				userCancelTime = (Convert.IsDBNull(dr["usercanceltime"])) ? "":Convert.ToDateTime(dr["usercanceltime"]).ToString("yyyy-MM-dd HH:mm:ss");
				freeMonth = Convert.IsDBNull(dr["FreeMonth"])?0:Convert.ToInt32(dr["FreeMonth"]);
			}
			catch(Exception e)
			{
				throw e;
			}
			return 0;
		}
		
		/// <summary>
		/// 根据用户的UserID判断该用户是否有效的开户后付费包月用户
		/// </summary>
		/// <param name="userID">用户名</param>
		/// <returns>真,该用户是开户后付费用户;假,该用户不是开户后付费包月用户</returns>
		public bool GetIsAfterPaymentByUserID(string userID)
		{
			// Only whether a matching row exists matters; the columns returned are discarded.
			string sql="select * from [user] where userid=@userID and usertype='02' and paymenttype='03'";

			try
			{
				SqlParameter[] sqlParams = {new SqlParameter("@UserID",SqlDbType.NVarChar,11)};
				sqlParams[0].Value = userID;

				DataSet ds = SqlHelper.ExecuteDataset(strDbCon, CommandType.Text,sql,sqlParams);
				if(ds==null || ds.Tables[0]==null || ds.Tables[0].Rows.Count==0)
					return false;
			}
			catch(Exception e)
			{
				throw e;
			}
			return true;
		}

		/// <summary>
		/// Reads the queued subscription through up_packet_GetQueuePacketSubByUserID, with the same
		/// row mapping and return codes as GetCurPacketSubByUserID.
		/// </summary>
		public int GetQueuePacketSubByUserID(string userID)
		{
			string sql ="up_packet_GetQueuePacketSubByUserID";
			try
			{
				SqlParameter[] sqlParams={new SqlParameter("@UserID",SqlDbType.NVarChar,11)};
				sqlParams[0].Value = userID;
		
				DataSet ds = SqlHelper.ExecuteDataset(strDbCon, CommandType.StoredProcedure, sql,sqlParams);
				if(ds==null || ds.Tables[0]==null || ds.Tables[0].Rows.Count==0)	return -1;
		
				DataRow dr = ds.Tables[0].Rows[0];
				subscriptionID = Convert.ToInt32(dr["subscriptionID"]);
				cityID = dr["cityID"].ToString();
				this.userID = dr["userID"].ToString();
				packetID = dr["packetID"].ToString();
				autoContinue = dr["autoContinue"].ToString();
				fee =  Convert.ToInt32(dr["fee"]);
				flag = dr["flag"].ToString();
				createTime = Convert.ToDateTime(dr["createTime"]);
				expireTime = Convert.ToDateTime(dr["expireTime"]);
				updateTime = Convert.ToDateTime(dr["updateTime"]);

				cancelTime = (Convert.IsDBNull(dr["canceltime"])) ? "":Convert.ToDateTime(dr["canceltime"]).ToString("yyyy-MM-dd HH:mm:ss");
				userCancelTime = (Convert.IsDBNull(dr["usercanceltime"])) ? "":Convert.ToDateTime(dr["usercanceltime"]).ToString("yyyy-MM-dd HH:mm:ss");
				freeMonth = Convert.IsDBNull(dr["FreeMonth"])?0:Convert.ToInt32(dr["FreeMonth"]);
			}
			catch(Exception e)
			{
				throw e;
			}
			return 0;
		}

		/// <summary>
		/// Returns the earlier of the two cancel times when both are set, and whichever one is set
		/// otherwise. It returns an empty string when neither is set or when no current
		/// subscription can be loaded.
		/// </summary>
		public string GetCurPacketSubDisplayCancelTimeByUserID(string userID)
		{
			try
			{
				// The userID argument is used only when nothing has been loaded yet. Once
				// subscriptionID is positive, the subscription already in the fields is used
				// whatever userID is passed.
				if(subscriptionID<=0)
				{//如果没有初始化过
					int ret = this.GetCurPacketSubByUserID(userID);
					if(ret!=0) return "";	//没有取到
				}

				//求最小时间值
				if(cancelTime!="" && userCancelTime!="")
				{
					// If the system cancel time is later than the user's, the user's is returned.
					// When the two times are equal, the system cancel time is returned.
					if(Convert.ToDateTime(cancelTime)>Convert.ToDateTime(userCancelTime))
						return userCancelTime;
					else
						return cancelTime;
				}

				if(cancelTime!="" && userCancelTime=="")
					return cancelTime;
				if(cancelTime=="" && userCancelTime!="")
					return userCancelTime;
				if(cancelTime=="" && userCancelTime=="")
					return "";
				return "";
			}
			catch(Exception e)
			{
				throw e;
			}
		}

		/// <summary>
		/// Runs the same procedure as GetQueuePacketSubByUserID but only reports whether it
		/// returned a row. The fields stay unchanged.
		/// </summary>
		public bool IsExistsQueuePacketByUserID(string userID)
		{
			string sql ="up_packet_GetQueuePacketSubByUserID";
			try
			{
				SqlParameter[] sqlParams={new SqlParameter("@UserID",SqlDbType.NVarChar,11)};
				sqlParams[0].Value = userID;
		
				DataSet ds = SqlHelper.ExecuteDataset(strDbCon, CommandType.StoredProcedure, sql,sqlParams);
				if(ds==null || ds.Tables[0]==null || ds.Tables[0].Rows.Count==0)	return false;
			}
			catch(Exception e)
			{
				throw e;
			}
			return true;
		}

		/// <summary>
		/// True when the user has at least one row in servicepacketsubscriptionhistory.
		/// </summary>
		public bool IsExistsHistoryPacketByUserID(string userID)
		{
		   	//sql语句
			string sql ="select * from servicepacketsubscriptionhistory where userID=@userID";
			try
			{
				SqlParameter[] sqlParams  ={ new SqlParameter("@UserID",SqlDbType.NVarChar,11)};
			
				sqlParams[0].Value = userID;
				DataSet ds = SqlHelper.ExecuteDataset(strDbCon, CommandType.Text, sql,sqlParams);
				if(ds==null || ds.Tables[0]==null || ds.Tables[0].Rows.Count==0)	return false;
			}
			catch(Exception e)
			{
				throw e;
			}
			return true;
		}

		public DataSet GetHistoryPacketByUserID(string userID)
		{
		   	//sql语句
			string sql ="select b.packetname,a.fee/100 as fee,a.createtime,a.canceltime "+
				" from servicepacketsubscriptionhistory a,t_servicepacket b"+
				" where a.packetid=b.packetid and  a.userid=@userID order by a.createtime desc ";	

			try
			{
				SqlParameter[] sqlParams  ={ new SqlParameter("@UserID",SqlDbType.NVarChar,11)};
				sqlParams[0].Value = userID;

				return SqlHelper.ExecuteDataset(strDbCon, CommandType.Text, sql,sqlParams);
			}
			catch(Exception e)
			{
				throw e;
			}
		}

		/// <summary>
		/// Lists the services the user currently holds under the packet: superset rows whose
		/// thresholdfloor and thresholdceil strictly bracket the database's current time. The left
		/// join keeps superset rows with no matching service; those come back with NULL name, fee
		/// and URL and an empty type label. Item IDs are compared directly, so a T_PacketService
		/// row with a NULL ServiceItemID never matches here.
		/// </summary>
		public DataSet GetPacketSubServiceByUserIDAndPacketID(string userID,string packetID)
		{
			//sql部分
			string sql ="  Select T_PacketService.ServiceName,ServiceType = case T_PacketService.ServiceType when '00' then '包月' when '01' then '按次' else '' end,T_PacketService.ServiceFee / 100  as ServiceFee,T_PacketService.ServiceURL "+ 
				 " from servicesubscriptionsuperset left join T_PacketService on T_PacketService.ServiceID = servicesubscriptionsuperset.ServiceID and T_PacketService.ServiceItemID = servicesubscriptionsuperset.serviceitemid "+
				 " where servicesubscriptionsuperset.userID =@UserID and servicesubscriptionsuperset.ownerid = @PacketID and servicesubscriptionsuperset.thresholdfloor < getdate() and servicesubscriptionsuperset.thresholdceil > getdate() "; 
			
			try
			{
				SqlParameter[] sqlParams  ={
													new SqlParameter("@UserID",SqlDbType.NVarChar,11),
													new SqlParameter("@PacketID",SqlDbType.NVarChar,10)
					
							};
			
				
				sqlParams[0].Value = userID;
				sqlParams[1].Value = packetID;
				return SqlHelper.ExecuteDataset(strDbCon, CommandType.Text, sql,sqlParams);
			}
			catch(Exception e)
			{
				throw e;
			}
		}

		/// <summary>
		/// Like GetPacketSubServiceByUserIDAndPacketID, but it also returns ServiceID and omits
		/// ServiceURL. It treats a NULL ServiceItemID in T_PacketService as an empty string, so
		/// such a service matches superset rows whose item ID is empty.
		/// </summary>
		public DataSet GetPacketSubServiceID(string userID,string packetID)
		{
			//sql部分
			string sql ="  Select T_PacketService.ServiceID as ServiceID,T_PacketService.ServiceName,ServiceType = case T_PacketService.ServiceType when '00' then '包月' when '01' then '按次' else '' end,T_PacketService.ServiceFee / 100  as ServiceFee"+ 
				 " from servicesubscriptionsuperset left join T_PacketService on T_PacketService.ServiceID = servicesubscriptionsuperset.ServiceID and ISNULL(T_PacketService.ServiceItemID,'') = servicesubscriptionsuperset.serviceitemid "+
				 " where servicesubscriptionsuperset.userID =@UserID and servicesubscriptionsuperset.ownerid = @PacketID and servicesubscriptionsuperset.thresholdfloor < getdate() and servicesubscriptionsuperset.thresholdceil > getdate() "; 
			
			try
			{
				SqlParameter[] sqlParams  ={
											   new SqlParameter("@UserID",SqlDbType.NVarChar,11),
											   new SqlParameter("@PacketID",SqlDbType.NVarChar,10)
					
										   };
			
				
				sqlParams[0].Value = userID;
				sqlParams[1].Value = packetID;
				return SqlHelper.ExecuteDataset(strDbCon, CommandType.Text, sql,sqlParams);
			}
			catch(Exception e)
			{
				throw e;
			}
		}


		/// <summary>
		/// 取处于下个月的业务
		/// </summary>
		/// <param name="userID"></param>
		/// <param name="packetID"></param>
		/// <returns></returns>
		public DataSet GetPacketSubNextServiceByUserIDAndPacketID(string userID,string packetID)
		{
			//sql部分
			string sql =" Select T_PacketService.ServiceName,ServiceType = case T_PacketService.ServiceType when '00' then '包月' when '01' then '按次' else '' end,T_PacketService.ServiceFee / 100  as ServiceFee,T_PacketService.ServiceURL "+
				" from servicepacketdetail inner join T_PacketService on T_PacketService.ServiceID = servicepacketdetail.ServiceID and ISNULL(T_PacketService.ServiceItemID,'') = servicepacketdetail.serviceitemid "+ 
				" where servicepacketdetail.userID =@UserID and servicepacketdetail.Packetid = @PacketID  "; 						
			
			// Reads from servicepacketdetail without any time window. The inner join drops detail
			// rows that have no matching service, and a NULL ServiceItemID is matched as an empty
			// string.
			try
			{
				SqlParameter[] sqlParams  ={	new SqlParameter("@UserID",SqlDbType.NVarChar,11),
											   new SqlParameter("@PacketID",SqlDbType.NVarChar,10)};
			
				
				sqlParams[0].Value = userID;
				sqlParams[1].Value = packetID;
				return SqlHelper.ExecuteDataset(strDbCon, CommandType.Text, sql,sqlParams);
			}
			catch(Exception e)
			{
				throw e;
			}
		}

		/// <summary>
		/// Returns the Expiretime of one subscription row for the user and packet, and throws when
		/// there is none. A NULL Expiretime also makes Convert throw.
		/// </summary>
		public DateTime GetSubPacketRealExpiretimeByUserIDandPacketID(string userID,string packetID)
		{
			string sql ="  select top 1 Expiretime from servicepacketsubscription where userid=@userID and PacketID=@PacketID ";
			try
			{
				SqlParameter[] sqlParams  ={ 
											   new SqlParameter("@UserID",SqlDbType.NVarChar,11),
											   new SqlParameter("@PacketID",SqlDbType.NVarChar,10)
										   };
			
				
				sqlParams[0].Value = userID;
				sqlParams[1].Value = packetID;
				DataSet ds = SqlHelper.ExecuteDataset(strDbCon, CommandType.Text, sql,sqlParams);
				// With top 1 the count can only be 0 or 1, so this test means a row was found.
				if(ds!=null && ds.Tables[0].Rows.Count==1)
					return Convert.ToDateTime(ds.Tables[0].Rows[0]["Expiretime"]);
				else
					throw new Exception("Not Get the Expiretime about the Packet");
			}
			catch(Exception e)
			{
				throw e;
			}
		}
		/// <summary>
		/// Runs usp_packet_JudgeExistFreePacket and returns 0, with FeeEndDate taken from the
		/// procedure's first row. It returns -1 when the procedure returns no row.
		/// </summary>
		public int JudgeExistFreePacket(string UserId,string PacketId,string CityId, out DateTime FeeEndDate)
		{
			string sql ="usp_packet_JudgeExistFreePacket";

			// An out parameter must be assigned on every path. This default, one hour from now, is
			// what the caller receives when -1 is returned.
			FeeEndDate = DateTime.Now.AddHours(1);
			SqlParameter[] sqlParams;
			DataSet ds;
			DataRow dr;
			try
			{
				SqlParameter[] sqlParam={
							new SqlParameter("@UserId",SqlDbType.NVarChar,11),
							new SqlParameter("@PacketId",SqlDbType.NVarChar,10),
							new SqlParameter("@CityId",SqlDbType.NVarChar,5)
						};
				sqlParams=sqlParam;
				sqlParams[0].Value=UserId;
				sqlParams[1].Value=PacketId;
				sqlParams[2].Value=CityId;
				ds = SqlHelper.ExecuteDataset(strDbCon,CommandType.StoredProcedure,sql,sqlParams);
				if(ds==null || ds.Tables[0]==null || ds.Tables[0].Rows.Count==0)
					return -1;
				dr = ds.Tables[0].Rows[0];
				FeeEndDate = Convert.ToDateTime(dr["FeeEndDate"]);
			}
			catch(Exception ex)
			{
				throw ex;
			}
			return 0;
		}
	}		
}

/*
 * Reads packet service records from the T_PacketService table, using the connection string held in
 * the DBConnectionStr application setting. The two list methods return DataSets of active rows
 * (Status '01'), highest PriorLevel first, with ServiceType turned into a display label and both
 * fees divided by 100. The packet-specific overload falls back to the full active list when the
 * packet has no linked services. The two single-record loaders instead copy one matching row into
 * this object's fields, leaving fees undivided, and report success through their return code.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Microsoft.ApplicationBlocks.MCSChina.DataAccess;
using System.Configuration;

namespace Microsoft.ZJVNET.BusinessLogic.Business
{
	/// <summary>
	/// PService 的摘要说明。
	/// </summary>
public class PService
{
	/// <summary>
	/// Read when each instance is constructed, and used by every query method on that instance.
	/// </summary>
	string strDbCon = System.Configuration.ConfigurationSettings.AppSettings["DBConnectionStr"];
	public PService()
	{
	}
	
	//**************成员属性*************
	public int sID=-1;
	public int SID
	{
		get{ return sID;}
		set{sID=value;}
	}
	public string serviceID="";
	public string ServiceID
	{
		get{ return serviceID;}
		set{serviceID=value;}
	}
	public string serviceItemID="";
	public string ServiceItemID
	{
		get{ return serviceItemID;}
		set{serviceItemID=value;}
	}
	public string serviceName="";
	public string ServiceName
	{
		get{ return serviceName;}
		set{serviceName=value;}
	}
	public string serviceType="";
	public string ServiceType
	{
		get{ return serviceType;}
		set{serviceType=value;}
	}
	public int serviceFee=0;
	public int ServiceFee
	{
		get{ return serviceFee;}
		set{serviceFee=value;}
	}
	
	public int costFee=0;
	public int CostFee
	{
		get{ return costFee;}
		set{costFee=value;}
	}
	
	public string status="";
	public string Status
	{
		get{ return status;}
		set{status=value;}
	}
	public int priorLevel=-1;
	public int PriorLevel
	{
		get{ return priorLevel;}
		set{priorLevel=value;}
	}
	/// <summary>
	/// Holds the construction time until a loader overwrites it from the row.
	/// </summary>
	public DateTime updateTime = System.DateTime.Now;
	public DateTime UpdateTime
	{
		get{ return updateTime;}
		set{updateTime=value;}
	}
	
	public string serviceDes="";
	public string ServiceDes
	{
		get{ return serviceDes;}
		set{serviceDes=value;}
	}
	
	public DataSet GetListPServices()
	{
		// The CASE turns ServiceType '00' and '01' into their display labels and any other code
		// into an empty string. Both fees come back divided by 100, so a stored 500 is listed as
		// 5.
		string sql = " Select SID,ServiceID,ServiceItemID,ServiceName,ServiceType = case ServiceType when '00' then '包月' when '01' then '按次' else '' end,ServiceFee / 100 as ServiceFee,CostFee/100 as CostFee,Status,PriorLevel,UpdateTime,ServiceDes from T_PacketService where Status = '01' order by PriorLevel desc ";
		try
		{
			return SqlHelper.ExecuteDataset(strDbCon, CommandType.Text, sql);
		}
		catch(Exception e)
		{
			throw e;
		}
	}

	 //根据用户入口专用的方法
	public DataSet GetListPServices(string packetID,out bool isLimitData)
	{
		// Set to true first and cleared only on the fallback path below. True tells the caller
		// that the list is limited to the packet's own services.
		isLimitData=true;
		// A null ID, or one whose length is not exactly 10, is rejected before any query runs; 10
		// is also the size given to the @PacketID parameter.
		if(packetID == null || packetID.Length != 10)
			throw new Exception("System Error,Not Get the PacketID");

		// Uses the same columns, filter and ordering as the parameterless overload, restricted to
		// services linked to the packet through PacketServiceContainer.
		string sql = " Select t1.SID,t1.ServiceID,t1.ServiceItemID,t1.ServiceName,ServiceType = case t1.ServiceType when '00' then '包月' when '01' then '按次' else '' end,t1.ServiceFee / 100 as ServiceFee,t1.CostFee/100 as CostFee,t1.Status,t1.PriorLevel,t1.UpdateTime,t1.ServiceDes from T_PacketService t1 inner join PacketServiceContainer t2 on t1.SID = t2.SID where t1.Status = '01' and t2.PacketID=@PacketID order by t1.PriorLevel desc  ";
		try
		{
			SqlParameter[] sqlParams=
				{
					new SqlParameter("@PacketID",SqlDbType.NVarChar,10)
				};
			sqlParams[0].Value = packetID;

			DataSet ds = SqlHelper.ExecuteDataset(strDbCon, CommandType.Text, sql,sqlParams);
			// An empty result means the packet has no active linked services. In that case the
			// unfiltered active list is returned instead and isLimitData becomes false.
			if(ds==null || ds.Tables[0]==null || ds.Tables[0].Rows.Count==0)
			{//如果为空,则进行全局的查询
				isLimitData=false;
				return this.GetListPServices();
			}
			else
				return ds;
		}
		catch(Exception e)
		{
			throw e;
		}
	}

	/// <summary>
	/// Loads the first active row matching both IDs into this object and returns 0. When nothing
	/// matches it returns -1 and leaves every field untouched. Unlike the list queries, ServiceFee
	/// and CostFee keep their stored values and are not divided by 100.
	/// </summary>
	public int GetServicebyServiceID(string serviceID,string serivceItemID)
	{
		//1.参数校验
		//2.sql语句
		//3.数据取到后,初始化本对象

		//sql部分
		string sql = " Select top 1 * from T_PacketService where Status = '01' and ServiceID =@ServiceID and ServiceItemID =@ServiceItemID"; 


		try
		{   
			SqlParameter[] sqlParams ={	new SqlParameter("@ServiceID",SqlDbType.NVarChar,16), 
									   new SqlParameter("@ServiceItemID",SqlDbType.NVarChar,36)};
			sqlParams[0].Value = serviceID;
			sqlParams[1].Value = serivceItemID;
			
			DataSet ds = SqlHelper.ExecuteDataset(strDbCon, CommandType.Text, sql,sqlParams);
			
			if(ds==null || ds.Tables[0]==null || ds.Tables[0].Rows.Count==0) return -1;

			DataRow dr = ds.Tables[0].Rows[0];
			sID=Convert.ToInt32(dr["SID"]);
			this.serviceID = dr["ServiceID"].ToString();
			// Only ServiceItemID and ServiceDes map NULL to an empty string. A NULL in SID, the
			// fee columns, PriorLevel or UpdateTime makes Convert throw.
			serviceItemID = (Convert.IsDBNull(dr["ServiceItemID"])) ? "":dr["ServiceItemID"].ToString();
			serviceName = dr["ServiceName"].ToString();
			serviceType = dr["ServiceType"].ToString();
			serviceFee = Convert.ToInt32(dr["ServiceFee"]);
			costFee = Convert.ToInt32(dr["CostFee"]);
			status = dr["Status"].ToString();
			priorLevel = Convert.ToInt32(dr["PriorLevel"]);
			updateTime = Convert.ToDateTime(dr["UpdateTime"]);
			serviceDes = (Convert.IsDBNull(dr["ServiceDes"])) ? "":dr["ServiceDes"].ToString();
		}
		catch(Exception e)
		{
			throw e;
		}
		return 0;
	}

	/// <summary>
	/// Works like GetServicebyServiceID but is keyed on SID. The parameter shadows the field, so
	/// the field is assigned through this.sID.
	/// </summary>
	public int GetServicebySID(int sID)
	{
		//1.参数校验
		//2.sql语句
		//3.数据取到后,初始化本对象

		//sql部分
		string sql = " Select top 1 * from T_PacketService where Status = '01' and sID =@SID "; 


		try
		{   
			SqlParameter[] sqlParams ={	new SqlParameter("@SID",SqlDbType.Int,4) };
			sqlParams[0].Value = sID;
			
			DataSet ds = SqlHelper.ExecuteDataset(strDbCon, CommandType.Text, sql,sqlParams);
			
			if(ds==null || ds.Tables[0]==null || ds.Tables[0].Rows.Count==0) return -1;

			DataRow dr = ds.Tables[0].Rows[0];
			this.sID=Convert.ToInt32(dr["SID"]);
			serviceID = dr["ServiceID"].ToString();
			serviceItemID = (Convert.IsDBNull(dr["ServiceItemID"])) ? "":dr["ServiceItemID"].ToString();
			serviceName = dr["ServiceName"].ToString();
			serviceType = dr["ServiceType"].ToString();
			serviceFee = Convert.ToInt32(dr["ServiceFee"]);
			costFee = Convert.ToInt32(dr["CostFee"]);
			status = dr["Status"].ToString();
			priorLevel = Convert.ToInt32(dr["PriorLevel"]);
			updateTime = Convert.ToDateTime(dr["UpdateTime"]);
			serviceDes = (Convert.IsDBNull(dr["ServiceDes"])) ? "":dr["ServiceDes"].ToString();
		}
		catch(Exception e)
		{
			throw e;
		}
		return 0;
	}

}
}

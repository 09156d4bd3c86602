/*
 * Copies one record of a SQL Server Compact table between twelve fields (eleven double values and
 * an int key) and DataRow objects passed to a Qtbl_super_jiblightAccess instance. The add methods
 * build a new row from the properties and read the generated key back into id. The load methods
 * fill every property from the first matching row, and the modify and delete methods fetch the row
 * for a key, change or mark it, and hand the whole data set back to the access object. Connection
 * and transaction are shared with the access object, and only a connection this object opened
 * itself is disposed here.
 */
using System;
using System.Data;
using System.Data.SqlServerCe;
using PRIVENIX.DataAccess;
using PRIVENIX.Common.Data;
using PRIVENIX.Common;


namespace PRIVENIX.BusinessRules
{
	/// <summary>
	/// Qtbl_super_jiblightRules的摘要说明。
	/// </summary>
	public class Qtbl_super_jiblightRules:IDisposable
	{
		/// <summary>
		/// Chains with selfConn false: no connection is opened and the access object gets none
		/// until the Connection property is set.
		/// </summary>
		public Qtbl_super_jiblightRules():this(false){}

		#region 属性

		//成员变量
		private double r_30 = 0;
		private double boomlength = 0;
		private double jiblength = 0;
		private double r_10 = 0;
		private double rearweight = 0;
		private double bodywork = 0;
		private double angle_10 = 0;
		/// <summary>
		/// The only int field and the record key. It is read back after an insert and when a row is
		/// loaded, used as the lookup key by Modify and ModifyByIdentity, and never written into a
		/// row.
		/// </summary>
		private int id = 0;
		private double superweight = 0;
		private double range = 0;
		private double superradius = 0;
		/// <summary>
		/// All eleven double fields start at 0, so a property that is never set is stored as 0 by
		/// Add, Insert and the modify methods.
		/// </summary>
		private double angle_30 = 0;

		public double R_30 
		{
			set { r_30 = value;}
			get { return r_30;}
		}
		public double BoomLength 
		{
			set { boomlength = value;}
			get { return boomlength;}
		}
		public double JibLength 
		{
			set { jiblength = value;}
			get { return jiblength;}
		}
		public double R_10 
		{
			set { r_10 = value;}
			get { return r_10;}
		}
		public double RearWeight 
		{
			set { rearweight = value;}
			get { return rearweight;}
		}
		public double BodyWork 
		{
			set { bodywork = value;}
			get { return bodywork;}
		}
		public double Angle_10 
		{
			set { angle_10 = value;}
			get { return angle_10;}
		}
		public int ID 
		{
			set { id = value;}
			get { return id;}
		}
		public double SuperWeight 
		{
			set { superweight = value;}
			get { return superweight;}
		}
		public double Range 
		{
			set { range = value;}
			get { return range;}
		}
		public double SuperRadius 
		{
			set { superradius = value;}
			get { return superradius;}
		}
		public double Angle_30 
		{
			set { angle_30 = value;}
			get { return angle_30;}
		}

		#endregion

		//数据访问层对象
		private 	Qtbl_super_jiblightAccess qtbl_super_jiblightAccess = null;
		//数据库连接
		private	 SqlCeConnection connection = null;
		//数据库事务
		private	SqlCeTransaction transaction = null;
		//是否自行维护连接
		private	bool selfConn = false;
		//析构状态
		private	bool disposed = false;


		/// <summary>
		/// selfConn true makes this object open a connection from AppConfiguration.ConnectionString
		/// and take ownership of it; Dispose then disposes it. With false no connection is created.
		/// </summary>
		public Qtbl_super_jiblightRules(bool selfConn)
		{
			qtbl_super_jiblightAccess = new Qtbl_super_jiblightAccess();
			this.selfConn = selfConn;
			if(this.selfConn)
			{
				this.connection = new SqlCeConnection(AppConfiguration.ConnectionString);
				this.connection.Open();//自行连接的打开连接
				qtbl_super_jiblightAccess.Connection = this.connection;
			}
		}

		/// <summary>
		/// A connection passed in here is not owned: selfConn stays false, so Dispose never closes
		/// it and the caller must.
		/// </summary>
		public Qtbl_super_jiblightRules(SqlCeConnection connection)
		{
			qtbl_super_jiblightAccess = new Qtbl_super_jiblightAccess();
			this.connection = connection;
			qtbl_super_jiblightAccess.Connection = this.connection;
		}

		/// <summary>
		/// The connection constructor runs first and creates the access object, which the
		/// transaction is then attached to; reversing this order would touch an access object that
		/// does not exist yet.
		/// </summary>
		public Qtbl_super_jiblightRules(SqlCeConnection connection,SqlCeTransaction transaction):this(connection)
		{
			this.transaction = transaction;
			qtbl_super_jiblightAccess.Transaction = this.transaction;
		}
			
		/// <summary>
		/// 设置 连接对象
		/// </summary>
		public SqlCeConnection Connection
		{
			set 
			{
				// Updates this object and the access object together so both always use the same
				// connection. selfConn is unchanged, so a connection assigned here is disposed by
				// Dispose whenever selfConn is true.
				this.connection = value;
				qtbl_super_jiblightAccess.Connection = this.connection;
			}
		}

		/// <summary>
		/// 设置 连接事务
		/// </summary>
		public SqlCeTransaction Transaction
		{
			set
			{
				// The transaction is only forwarded; commit and rollback stay with whoever created
				// it.
				this.transaction = value;
				qtbl_super_jiblightAccess.Transaction = this.transaction;
			}
		}

		/// <summary>
		/// 实现资源释放接口
		/// </summary>
		public void  Dispose()
		{
			Dispose(true);
			// After an explicit Dispose the finalizer has nothing left to do, so it is suppressed.
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// 资源释放方法
		/// </summary>
		/// <param name="disposing">True，同时释放数据访问对象，False，仅释放自行维护的连接</param>
		private void Dispose(bool disposing)
		{
			// The disposed flag makes repeated calls harmless. With disposing false, as from the
			// finalizer, the access object is skipped and only a self-opened connection is
			// disposed.
			if(!this.disposed){
				if(disposing){
					this.qtbl_super_jiblightAccess.Dispose();
				}
				if(this.selfConn && this.connection != null){
					this.connection.Dispose();
				}
			}
			this.disposed = true;;
		}

		/// <summary>
		/// 对象析构函数
		/// </summary>
		~Qtbl_super_jiblightRules()
		{
			Dispose(false);
		}	
		/// <summary>
		/// 添加一条数据库记录
		/// </summary>
		/// <returns>bool</returns>
		public bool Add()
		{
			bool result = false;
			Qtbl_super_jiblightData qtbl_super_jiblightData = new Qtbl_super_jiblightData();
			try
			{
				// NewRow takes its columns from table 0 of a fresh data set. The eleven value
				// columns are set below; ID is left for the database to generate.
				DataRow row = qtbl_super_jiblightData.Tables[0].NewRow();
				row["R_30"]=this.r_30;
				row["BoomLength"]=this.boomlength;
				row["JibLength"]=this.jiblength;
				row["R_10"]=this.r_10;
				row["RearWeight"]=this.rearweight;
				row["BodyWork"]=this.bodywork;
				row["Angle_10"]=this.angle_10;
				row["SuperWeight"]=this.superweight;
				row["Range"]=this.range;
				row["SuperRadius"]=this.superradius;
				row["Angle_30"]=this.angle_30;
				
				qtbl_super_jiblightData.Tables[0].Rows.Add(row);
				qtbl_super_jiblightAccess.Insert(qtbl_super_jiblightData);
				// Works only if the Insert call writes the generated key back into this row; a
				// DBNull ID makes Convert.ToInt32 throw InvalidCastException, and id keeps its old
				// value.
				this.id = System.Convert.ToInt32(row["ID"]);//访问最后添加的标识
				result = true;
			}
			catch(Exception e)
			{
				throw(e);
			}
			// The catch rethrows, so this method either returns true or throws; false is never
			// returned.
			return result;
		}
		/// <summary>
		/// 添加一条数据库记录
		/// </summary>
		/// <returns>bool</returns>
		public bool Insert()
		{
			bool result = false;
			Qtbl_super_jiblightData qtbl_super_jiblightData = new Qtbl_super_jiblightData();
			try
			{
				DataRow row = qtbl_super_jiblightData.Tables[0].NewRow();
				row["R_30"]=this.r_30;
				row["BoomLength"]=this.boomlength;
				row["JibLength"]=this.jiblength;
				row["R_10"]=this.r_10;
				row["RearWeight"]=this.rearweight;
				row["BodyWork"]=this.bodywork;
				row["Angle_10"]=this.angle_10;
				row["SuperWeight"]=this.superweight;
				row["Range"]=this.range;
				row["SuperRadius"]=this.superradius;
				row["Angle_30"]=this.angle_30;
				
				qtbl_super_jiblightData.Tables[0].Rows.Add(row);
				// The row is filled exactly as in Add, but it is handed to InsertDefault instead
				// of Insert, and the key is read back the same way.
				qtbl_super_jiblightAccess.InsertDefault(qtbl_super_jiblightData);
				this.id = System.Convert.ToInt32(row["ID"]);//访问最后添加的标识
				result = true;
			}
			catch(Exception e)
			{
				throw(e);
			}
			return result;
		}
		/// <summary>
		/// 提取所有的记录
		/// </summary>
		public Qtbl_super_jiblightData GetRowAll()
		{
			try
			{
				// Empty top count, condition and order strings are passed to the three-argument
				// lookup.
				Qtbl_super_jiblightData qtbl_super_jiblightData =  qtbl_super_jiblightAccess.GetRowAll("","","");
				// No rows gives null instead of an empty data set; callers must check for null
				// before using Tables[0].
				if(qtbl_super_jiblightData.Tables[0].Rows.Count > 0)
				   return   	qtbl_super_jiblightData;
				else			
				return null;
			}
			catch(Exception e)
			{
				throw(e);
			}
		}
		/// <summary>
		/// 读取所有行
		/// </summary>
		/// <param name="topcount">顶部记录数,当为 0 时获取满足条件的所有记录</param>
		/// <param name="whereList">查询条件(为空无条件)</param>
		/// <param name="orderList">序列(为空无序列)</param>
		/// <returns>满足条件的记录集</returns>
		public Qtbl_super_jiblightData GetRowAll(string topcount, string whereList, string orderList)
		{
			try
			{
				// whereList and orderList are passed to the access layer unchanged as text; this
				// class adds no checks of its own.
				Qtbl_super_jiblightData qtbl_super_jiblightData =  qtbl_super_jiblightAccess.GetRowAll(topcount,whereList,orderList);
				if(qtbl_super_jiblightData.Tables[0].Rows.Count > 0)
					return   qtbl_super_jiblightData;
				else
					return null;
			}
			catch(Exception e)
			{
				throw(e);
			}
		}
		/// <summary>
		/// 读取所需sql的数据库
		/// </summary>
		/// <param name="strSQL">查询的sql条件</param>
		/// <returns>返回数据datast</returns>
		public DataSet GetRowAll(string strSQL)
		{
			try
			{
				// The SQL text goes to the access layer as given. Only Tables[0] is counted, so an
				// empty first table returns null whatever later tables hold.
				DataSet ds =  qtbl_super_jiblightAccess.GetRowAll(strSQL);
				if(ds.Tables[0].Rows.Count > 0)
					return   ds;
				else
					return null;
			}
			catch(Exception e)
			{
				throw(e);
			}
		}
		/// <summary>
		/// 读取一条记录
		/// </summary>
		/// <param name="ID"></param>
		/// <returns></returns>
		public bool GetRow(int ID)
		{
			bool result = false;
			try
			{
				Qtbl_super_jiblightData qtbl_super_jiblightData = qtbl_super_jiblightAccess.GetRow(ID);
				// With no matching row the method returns false and all twelve fields keep their
				// earlier values, so stale data can remain after a failed lookup.
				if(qtbl_super_jiblightData.Tables[0].Rows.Count > 0)
				{
					DataRow row = qtbl_super_jiblightData.Tables[0].Rows[0];
					// Each NULL column becomes 0: a row with R_30 NULL and JibLength 8 gives r_30
					// = 0 and jiblength = 8, and a later Modify stores 0 where NULL was.
					if(row["R_30"]==System.DBNull.Value) this.r_30=0;else this.r_30=System.Convert.ToDouble(row["R_30"]);
					if(row["BoomLength"]==System.DBNull.Value) this.boomlength=0;else this.boomlength=System.Convert.ToDouble(row["BoomLength"]);
					if(row["JibLength"]==System.DBNull.Value) this.jiblength=0;else this.jiblength=System.Convert.ToDouble(row["JibLength"]);
					if(row["R_10"]==System.DBNull.Value) this.r_10=0;else this.r_10=System.Convert.ToDouble(row["R_10"]);
					if(row["RearWeight"]==System.DBNull.Value) this.rearweight=0;else this.rearweight=System.Convert.ToDouble(row["RearWeight"]);
					if(row["BodyWork"]==System.DBNull.Value) this.bodywork=0;else this.bodywork=System.Convert.ToDouble(row["BodyWork"]);
					if(row["Angle_10"]==System.DBNull.Value) this.angle_10=0;else this.angle_10=System.Convert.ToDouble(row["Angle_10"]);
					if(row["ID"]==System.DBNull.Value) this.id=0;else this.id=System.Convert.ToInt32(row["ID"]);
					if(row["SuperWeight"]==System.DBNull.Value) this.superweight=0;else this.superweight=System.Convert.ToDouble(row["SuperWeight"]);
					if(row["Range"]==System.DBNull.Value) this.range=0;else this.range=System.Convert.ToDouble(row["Range"]);
					if(row["SuperRadius"]==System.DBNull.Value) this.superradius=0;else this.superradius=System.Convert.ToDouble(row["SuperRadius"]);
					if(row["Angle_30"]==System.DBNull.Value) this.angle_30=0;else this.angle_30=System.Convert.ToDouble(row["Angle_30"]);
					
					result = true;
				}
			}
			catch(Exception e)
			{
				throw(e);
			}
			return result;
		}
		/// <summary>
		/// 修改一条数据库记录
		/// </summary>
		/// <returns></returns>
		public bool Modify()
		{
			bool result = false;
			try
			{
				// The lookup uses the id already held, which must come from an add, a load or the
				// ID property; an id with no matching row leads to the exception below.
				Qtbl_super_jiblightData qtbl_super_jiblightData = qtbl_super_jiblightAccess.GetRow(this.id);
				if(qtbl_super_jiblightData.Tables[0].Rows.Count > 0)
				{
					DataRow row = qtbl_super_jiblightData.Tables[0].Rows[0];
					// BeginEdit and EndEdit apply all eleven assignments as one edit, leaving the
					// row Modified for Update; ID is not touched, so the key stays unchanged.
					row.BeginEdit();
					row["R_30"]=this.r_30;
					row["BoomLength"]=this.boomlength;
					row["JibLength"]=this.jiblength;
					row["R_10"]=this.r_10;
					row["RearWeight"]=this.rearweight;
					row["BodyWork"]=this.bodywork;
					row["Angle_10"]=this.angle_10;
					row["SuperWeight"]=this.superweight;
					row["Range"]=this.range;
					row["SuperRadius"]=this.superradius;
					row["Angle_30"]=this.angle_30;
					row.EndEdit();
					
					qtbl_super_jiblightAccess.Update(qtbl_super_jiblightData);
					result = true;
				}
				else
				{
					// Rethrown by the catch below, so a missing record reaches the caller as an
					// exception rather than a false result.
					throw(new Exception("该条记录不存在！"));
				}
			}
			catch(Exception e)
			{
				throw(e);
			}
			return result;
		}
		/// <summary>
		/// 删除一条记录
		/// </summary>
		/// <param name="ID"></param>
		/// <returns></returns>
		public bool Delete(int ID)
		{
			bool result=false;
			try
			{
				Qtbl_super_jiblightData qtbl_super_jiblightData = qtbl_super_jiblightAccess.GetRow(ID);
				if(qtbl_super_jiblightData.Tables[0].Rows.Count > 0)
				{
					DataRow row = qtbl_super_jiblightData.Tables[0].Rows[0];
					// Delete only marks the fetched row as Deleted inside the data set; the access
					// object's Delete then takes that change to the database.
					row.Delete();
					
					qtbl_super_jiblightAccess.Delete(qtbl_super_jiblightData);
					result = true;
				}
				else
				{
					throw(new Exception("该条记录不存在！"));
				}
			}
			catch(Exception e)
			{
				throw(e);
			}
			return result;
		}
		/// <summary>
		/// 读取一条记录
		/// </summary>
		/// <param name="ID"></param>
		/// <returns></returns>
		public bool GetRowByIdentity(int ID)
		{
			bool result = false;
			try
			{
				// Loads all twelve fields as GetRow does, but the row is found through the access
				// layer's GetRowByIdentity lookup.
				Qtbl_super_jiblightData qtbl_super_jiblightData = qtbl_super_jiblightAccess.GetRowByIdentity(ID);
				if(qtbl_super_jiblightData.Tables[0].Rows.Count > 0)
				{
					DataRow row = qtbl_super_jiblightData.Tables[0].Rows[0];
					if(row["R_30"]==System.DBNull.Value) this.r_30=0;else this.r_30=System.Convert.ToDouble(row["R_30"]);
					if(row["BoomLength"]==System.DBNull.Value) this.boomlength=0;else this.boomlength=System.Convert.ToDouble(row["BoomLength"]);
					if(row["JibLength"]==System.DBNull.Value) this.jiblength=0;else this.jiblength=System.Convert.ToDouble(row["JibLength"]);
					if(row["R_10"]==System.DBNull.Value) this.r_10=0;else this.r_10=System.Convert.ToDouble(row["R_10"]);
					if(row["RearWeight"]==System.DBNull.Value) this.rearweight=0;else this.rearweight=System.Convert.ToDouble(row["RearWeight"]);
					if(row["BodyWork"]==System.DBNull.Value) this.bodywork=0;else this.bodywork=System.Convert.ToDouble(row["BodyWork"]);
					if(row["Angle_10"]==System.DBNull.Value) this.angle_10=0;else this.angle_10=System.Convert.ToDouble(row["Angle_10"]);
					if(row["ID"]==System.DBNull.Value) this.id=0;else this.id=System.Convert.ToInt32(row["ID"]);
					if(row["SuperWeight"]==System.DBNull.Value) this.superweight=0;else this.superweight=System.Convert.ToDouble(row["SuperWeight"]);
					if(row["Range"]==System.DBNull.Value) this.range=0;else this.range=System.Convert.ToDouble(row["Range"]);
					if(row["SuperRadius"]==System.DBNull.Value) this.superradius=0;else this.superradius=System.Convert.ToDouble(row["SuperRadius"]);
					if(row["Angle_30"]==System.DBNull.Value) this.angle_30=0;else this.angle_30=System.Convert.ToDouble(row["Angle_30"]);
					
					result = true;
				}
			}
			catch(Exception e)
			{
				throw(e);
			}
			return result;
		}
		/// <summary>
		/// 修改一条数据库记录
		/// </summary>
		/// <returns></returns>
		public bool ModifyByIdentity()
		{
			bool result = false;
			try
			{
				// Pairs GetRowByIdentity with UpdateByIdentity, just as Modify pairs GetRow with
				// Update; the values written are the same eleven columns.
				Qtbl_super_jiblightData qtbl_super_jiblightData = qtbl_super_jiblightAccess.GetRowByIdentity(this.id);
				if(qtbl_super_jiblightData.Tables[0].Rows.Count > 0)
				{
					DataRow row = qtbl_super_jiblightData.Tables[0].Rows[0];
					row.BeginEdit();
					row["R_30"]=this.r_30;
					row["BoomLength"]=this.boomlength;
					row["JibLength"]=this.jiblength;
					row["R_10"]=this.r_10;
					row["RearWeight"]=this.rearweight;
					row["BodyWork"]=this.bodywork;
					row["Angle_10"]=this.angle_10;
					row["SuperWeight"]=this.superweight;
					row["Range"]=this.range;
					row["SuperRadius"]=this.superradius;
					row["Angle_30"]=this.angle_30;
					row.EndEdit();
					
					qtbl_super_jiblightAccess.UpdateByIdentity(qtbl_super_jiblightData);
					result = true;
				}
				else
				{
					throw(new Exception("该条记录不存在！"));
				}
			}
			catch(Exception e)
			{
				throw(e);
			}
			return result;
		}
		/// <summary>
		/// 删除一条记录
		/// </summary>
		/// <param name="ID"></param>
		/// <returns></returns>
		public bool DeleteByIdentity(int ID)
		{
			bool result=false;
			try
			{
				Qtbl_super_jiblightData qtbl_super_jiblightData = qtbl_super_jiblightAccess.GetRowByIdentity(ID);
				if(qtbl_super_jiblightData.Tables[0].Rows.Count > 0)
				{
					DataRow row = qtbl_super_jiblightData.Tables[0].Rows[0];
					// Marking the row Deleted before DeleteByIdentity gives the access object the
					// pending deletion it works on; an unmatched ID throws before anything is
					// marked.
					row.Delete();
					qtbl_super_jiblightAccess.DeleteByIdentity(qtbl_super_jiblightData);
					result = true;
				}
				else
				{
					throw(new Exception("该条记录不存在！"));
				}
			}
			catch(Exception e)
			{
				throw(e);
			}
			return result;
		}
	}
}

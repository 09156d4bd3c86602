/*
 * Copies one record of a SQL Server Compact table between five public properties and DataRow
 * objects handed to a Qtbl_boomlightAccess instance. A caller either sets the properties and calls
 * Add or Insert, or loads a record with GetRow or GetRowByIdentity, changes properties and saves
 * with Modify or ModifyByIdentity. The id field carries state between these calls: the add and
 * load methods fill it, and the modify methods use it to find the row again. The connection and
 * optional transaction are passed on to the access object, and the connection is closed here only
 * when this object opened it itself.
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
	/// Qtbl_boomlightRules的摘要说明。
	/// </summary>
	public class Qtbl_boomlightRules:IDisposable
	{
		/// <summary>
		/// Chains with selfConn false, so no connection is opened and none is handed to the access
		/// object; one can be supplied later through the Connection property.
		/// </summary>
		public Qtbl_boomlightRules():this(false){}

		#region 属性

		//成员变量
		private double q = 0;
		private double boomlength = 0;
		/// <summary>
		/// Record key. Add, Insert, GetRow and GetRowByIdentity fill it and the modify methods read
		/// it, but no write method copies it into a row.
		/// </summary>
		private int id = 0;
		private double rangedefault = 0;
		private double range = 0;

		public double Q 
		{
			set { q = value;}
			get { return q;}
		}
		public double BoomLength 
		{
			set { boomlength = value;}
			get { return boomlength;}
		}
		public int ID 
		{
			set { id = value;}
			get { return id;}
		}
		public double RangeDefault 
		{
			set { rangedefault = value;}
			get { return rangedefault;}
		}
		public double Range 
		{
			set { range = value;}
			get { return range;}
		}

		#endregion

		//数据访问层对象
		private 	Qtbl_boomlightAccess qtbl_boomlightAccess = null;
		//数据库连接
		private	 SqlCeConnection connection = null;
		//数据库事务
		private	SqlCeTransaction transaction = null;
		//是否自行维护连接
		private	bool selfConn = false;
		//析构状态
		private	bool disposed = false;


		/// <summary>
		/// With selfConn true this object opens its own connection from
		/// AppConfiguration.ConnectionString and owns it, so Dispose disposes it; with false
		/// nothing is opened here.
		/// </summary>
		public Qtbl_boomlightRules(bool selfConn)
		{
			qtbl_boomlightAccess = new Qtbl_boomlightAccess();
			this.selfConn = selfConn;
			if(this.selfConn)
			{
				this.connection = new SqlCeConnection(AppConfiguration.ConnectionString);
				this.connection.Open();//自行连接的打开连接
				qtbl_boomlightAccess.Connection = this.connection;
			}
		}

		/// <summary>
		/// The connection stays the caller's: selfConn keeps its default false, so Dispose leaves
		/// this connection alone.
		/// </summary>
		public Qtbl_boomlightRules(SqlCeConnection connection)
		{
			qtbl_boomlightAccess = new Qtbl_boomlightAccess();
			this.connection = connection;
			qtbl_boomlightAccess.Connection = this.connection;
		}

		/// <summary>
		/// Chaining to the connection constructor first creates the access object, which must exist
		/// before the transaction can be attached to it.
		/// </summary>
		public Qtbl_boomlightRules(SqlCeConnection connection,SqlCeTransaction transaction):this(connection)
		{
			this.transaction = transaction;
			qtbl_boomlightAccess.Transaction = this.transaction;
		}
			
		/// <summary>
		/// 设置 连接对象
		/// </summary>
		public SqlCeConnection Connection
		{
			// Replaces the connection on both this object and the access object without touching
			// selfConn, so when selfConn is true Dispose disposes whichever connection is held at
			// that moment.
			set 
			{
				this.connection = value;
				qtbl_boomlightAccess.Connection = this.connection;
			}
		}

		/// <summary>
		/// 设置 连接事务
		/// </summary>
		public SqlCeTransaction Transaction
		{
			// Only passes the transaction on; committing or rolling it back is left to the caller.
			set
			{
				this.transaction = value;
				qtbl_boomlightAccess.Transaction = this.transaction;
			}
		}

		/// <summary>
		/// 实现资源释放接口
		/// </summary>
		public void  Dispose()
		{
			Dispose(true);
			// Keeps the finalizer from running Dispose(false) again after an explicit Dispose.
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// 资源释放方法
		/// </summary>
		/// <param name="disposing">True，同时释放数据访问对象，False，仅释放自行维护的连接</param>
		private void Dispose(bool disposing)
		{
			// The disposed flag turns a second call into a no-op. From the finalizer (disposing
			// false) the access object is left alone and only an owned connection is disposed.
			if(!this.disposed){
				if(disposing){
					this.qtbl_boomlightAccess.Dispose();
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
		~Qtbl_boomlightRules()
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
			Qtbl_boomlightData qtbl_boomlightData = new Qtbl_boomlightData();
			try
			{
				// The row is built from the schema of table 0 in a fresh data set; ID is left
				// unset so the database can supply it.
				DataRow row = qtbl_boomlightData.Tables[0].NewRow();
				row["Q"]=this.q;
				row["BoomLength"]=this.boomlength;
				row["RangeDefault"]=this.rangedefault;
				row["Range"]=this.range;
				qtbl_boomlightData.Tables[0].Rows.Add(row);
				qtbl_boomlightAccess.Insert(qtbl_boomlightData);
				// This depends on the Insert call writing the generated key back into this same
				// row; if ID is still DBNull, Convert.ToInt32 throws InvalidCastException and id
				// keeps its old value.
				this.id = System.Convert.ToInt32(row["ID"]);//访问最后添加的标识
				result = true;
			}
			catch(Exception e)
			{
				throw(e);
			}
			// Every path either reaches this with true or throws, so false is never returned.
			return result;
		}
		/// <summary>
		/// 添加一条数据库记录
		/// </summary>
		/// <returns>bool</returns>
		public bool Insert()
		{
			bool result = false;
			Qtbl_boomlightData qtbl_boomlightData = new Qtbl_boomlightData();
			try
			{
				DataRow row = qtbl_boomlightData.Tables[0].NewRow();
				row["Q"]=this.q;
				row["BoomLength"]=this.boomlength;
				row["RangeDefault"]=this.rangedefault;
				row["Range"]=this.range;
				qtbl_boomlightData.Tables[0].Rows.Add(row);
				// Fills the row exactly as Add does; the only difference is that the row goes to
				// InsertDefault instead of Insert.
				qtbl_boomlightAccess.InsertDefault(qtbl_boomlightData);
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
		public Qtbl_boomlightData GetRowAll()
		{
			try
			{
				// Calls the three-argument lookup with empty top count, condition and order
				// strings.
				Qtbl_boomlightData qtbl_boomlightData =  qtbl_boomlightAccess.GetRowAll("","","");
				// An empty table gives null rather than an empty data set, so callers must test
				// for null before reading Tables[0].
				if(qtbl_boomlightData.Tables[0].Rows.Count > 0)
				   return   	qtbl_boomlightData;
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
		public Qtbl_boomlightData GetRowAll(string topcount, string whereList, string orderList)
		{
			try
			{
				// whereList and orderList go to the access layer unchanged as text.
				Qtbl_boomlightData qtbl_boomlightData =  qtbl_boomlightAccess.GetRowAll(topcount,whereList,orderList);
				if(qtbl_boomlightData.Tables[0].Rows.Count > 0)
					return   qtbl_boomlightData;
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
				DataSet ds =  qtbl_boomlightAccess.GetRowAll(strSQL);
				// Only Tables[0] is counted; a result whose first table is empty yields null even
				// if later tables hold rows.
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
				Qtbl_boomlightData qtbl_boomlightData = qtbl_boomlightAccess.GetRow(ID);
				// When no row matches, the method returns false and every property keeps its
				// previous value.
				if(qtbl_boomlightData.Tables[0].Rows.Count > 0)
				{
					DataRow row = qtbl_boomlightData.Tables[0].Rows[0];
					// A NULL column is read as 0: a row with Q NULL and BoomLength 12.5 gives q =
					// 0 and boomlength = 12.5, and a later Modify writes that 0 back instead of
					// NULL.
					if(row["Q"]==System.DBNull.Value) this.q=0;else this.q=System.Convert.ToDouble(row["Q"]);
					if(row["BoomLength"]==System.DBNull.Value) this.boomlength=0;else this.boomlength=System.Convert.ToDouble(row["BoomLength"]);
					if(row["ID"]==System.DBNull.Value) this.id=0;else this.id=System.Convert.ToInt32(row["ID"]);
					if(row["RangeDefault"]==System.DBNull.Value) this.rangedefault=0;else this.rangedefault=System.Convert.ToDouble(row["RangeDefault"]);
					if(row["Range"]==System.DBNull.Value) this.range=0;else this.range=System.Convert.ToDouble(row["Range"]);
					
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
				// Finds the record by the current id, so load or add it first, or set ID; an id
				// that matches no row ends in the exception below.
				Qtbl_boomlightData qtbl_boomlightData = qtbl_boomlightAccess.GetRow(this.id);
				if(qtbl_boomlightData.Tables[0].Rows.Count > 0)
				{
					DataRow row = qtbl_boomlightData.Tables[0].Rows[0];
					// BeginEdit and EndEdit apply the four assignments as one edit, leaving the
					// row marked Modified for Update.
					row.BeginEdit();
					row["Q"]=this.q;
					row["BoomLength"]=this.boomlength;
					row["RangeDefault"]=this.rangedefault;
					row["Range"]=this.range;
					row.EndEdit();
					
					qtbl_boomlightAccess.Update(qtbl_boomlightData);
					result = true;
				}
				else
				{
					// The catch below rethrows this, so a missing record reaches the caller as an
					// exception, not as false.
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
				Qtbl_boomlightData qtbl_boomlightData = qtbl_boomlightAccess.GetRow(ID);
				if(qtbl_boomlightData.Tables[0].Rows.Count > 0)
				{
					DataRow row = qtbl_boomlightData.Tables[0].Rows[0];
					// Delete only marks the row as Deleted in the data set; the access object's
					// Delete is what carries the removal to the database.
					row.Delete();
					
					qtbl_boomlightAccess.Delete(qtbl_boomlightData);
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
				// Loads the same fields as GetRow, but the row is found through the access layer's
				// GetRowByIdentity lookup.
				Qtbl_boomlightData qtbl_boomlightData = qtbl_boomlightAccess.GetRowByIdentity(ID);
				if(qtbl_boomlightData.Tables[0].Rows.Count > 0)
				{
					DataRow row = qtbl_boomlightData.Tables[0].Rows[0];
					if(row["Q"]==System.DBNull.Value) this.q=0;else this.q=System.Convert.ToDouble(row["Q"]);
					if(row["BoomLength"]==System.DBNull.Value) this.boomlength=0;else this.boomlength=System.Convert.ToDouble(row["BoomLength"]);
					if(row["ID"]==System.DBNull.Value) this.id=0;else this.id=System.Convert.ToInt32(row["ID"]);
					if(row["RangeDefault"]==System.DBNull.Value) this.rangedefault=0;else this.rangedefault=System.Convert.ToDouble(row["RangeDefault"]);
					if(row["Range"]==System.DBNull.Value) this.range=0;else this.range=System.Convert.ToDouble(row["Range"]);
					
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
				// Looks the current id up through GetRowByIdentity and saves through
				// UpdateByIdentity, so this pair is used instead of GetRow and Update.
				Qtbl_boomlightData qtbl_boomlightData = qtbl_boomlightAccess.GetRowByIdentity(this.id);
				if(qtbl_boomlightData.Tables[0].Rows.Count > 0)
				{
					DataRow row = qtbl_boomlightData.Tables[0].Rows[0];
					row.BeginEdit();
					row["Q"]=this.q;
					row["BoomLength"]=this.boomlength;
					row["RangeDefault"]=this.rangedefault;
					row["Range"]=this.range;
					row.EndEdit();
					
					qtbl_boomlightAccess.UpdateByIdentity(qtbl_boomlightData);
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
				Qtbl_boomlightData qtbl_boomlightData = qtbl_boomlightAccess.GetRowByIdentity(ID);
				if(qtbl_boomlightData.Tables[0].Rows.Count > 0)
				{
					DataRow row = qtbl_boomlightData.Tables[0].Rows[0];
					// The row must be marked Deleted before DeleteByIdentity is called; an
					// unmarked row gives the access object no pending deletion to send.
					row.Delete();
					qtbl_boomlightAccess.DeleteByIdentity(qtbl_boomlightData);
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

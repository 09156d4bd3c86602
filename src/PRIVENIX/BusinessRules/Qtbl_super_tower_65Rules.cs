/*
 * Holds one Qtbl_super_tower_65 record as fourteen double fields plus an integer ID, and moves it
 * between those fields and the database through a Qtbl_super_tower_65Access object. The write
 * methods copy the fields into a DataRow of a Qtbl_super_tower_65Data set and pass the set to the
 * access object. The read methods copy the first returned row back into the fields. The id field
 * links the calls: inserts and reads set it, and the Modify methods use it as the key, so a row
 * must be loaded or inserted before it is modified. The connection is either opened and owned
 * here, or supplied by the caller with an optional transaction, and only an owned connection is
 * disposed here.
 */
namespace PRIVENIX.BusinessRules
{
using System;
using System.Data;
using System.Data.SqlServerCe;
using PRIVENIX.Common;
    using PRIVENIX.Common.Data;
    using PRIVENIX.DataAccess;
    /// <summary>
    /// Summary description for Qtbl_super_tower_65.
    /// </summary>
    public class Qtbl_super_tower_65Rules:IDisposable
	{
		#region fields
		/// <summary> 80米148米变幅起重机起重特性表差值W120; </summary>
		private double w120 = 0 ;
        /// <summary>
        /// Each property is a plain pass-through to its backing field; nothing reaches the database
        /// until one of the methods below is called.
        /// </summary>
        public double W120
        {
            get { return this.w120; }
            set { this.w120 = value; }
        }
		/// <summary> 臂长; </summary>
		private double boomlength = 0 ;
        public double BoomLength
        {
            get { return this.boomlength; }
            set { this.boomlength = value; }
        }
		/// <summary> 0度土方量; </summary>
		private double w0 = 0 ;
        public double W0
        {
            get { return this.w0; }
            set { this.w0 = value; }
        }
		/// <summary> 0度土方差值; </summary>
		private double w0_range = 0 ;
        public double W0_Range
        {
            get { return this.w0_range; }
            set { this.w0_range = value; }
        }
		/// <summary> 180度土方差值; </summary>
		private double w180_range = 0 ;
        public double W180_Range
        {
            get { return this.w180_range; }
            set { this.w180_range = value; }
        }
		/// <summary> 后拉板配重; </summary>
		private double rearweight = 0 ;
        public double RearWeight
        {
            get { return this.rearweight; }
            set { this.rearweight = value; }
        }
		/// <summary> 变幅最大; </summary>
		private double bodywork = 0 ;
        public double BodyWork
        {
            get { return this.bodywork; }
            set { this.bodywork = value; }
        }
		/// <summary> 120度土方差值; </summary>
		private double w120_range = 0 ;
        public double W120_Range
        {
            get { return this.w120_range; }
            set { this.w120_range = value; }
        }
		/// <summary> 60度土方量; </summary>
		private double w60 = 0 ;
        public double W60
        {
            get { return this.w60; }
            set { this.w60 = value; }
        }
		/// <summary> 编号; </summary>
		private int id = 0 ;
        /// <summary>
        /// Set by Add, Insert, AddIdentity, GetRow and GetRowByIdentity, and read by Modify and
        /// ModifyByIdentity to pick the row to update; Delete and DeleteByIdentity take their key
        /// as a parameter instead.
        /// </summary>
        public int ID
        {
            get { return this.id; }
            set { this.id = value; }
        }
		/// <summary> 60度土方差值; </summary>
		private double w60_range = 0 ;
        public double W60_Range
        {
            get { return this.w60_range; }
            set { this.w60_range = value; }
        }
		/// <summary> 塔身高; </summary>
		private double towerlength = 0 ;
        public double TowerLength
        {
            get { return this.towerlength; }
            set { this.towerlength = value; }
        }
		/// <summary> 幅度; </summary>
		private double range = 0 ;
        public double Range
        {
            get { return this.range; }
            set { this.range = value; }
        }
		/// <summary> 超起回转半径; </summary>
		private double superradius = 0 ;
        public double SuperRadius
        {
            get { return this.superradius; }
            set { this.superradius = value; }
        }
		/// <summary> 180度土方; </summary>
		private double w180 = 0 ;
        public double W180
        {
            get { return this.w180; }
            set { this.w180 = value; }
        }
		#endregion

		#region 定义数据连接属性
		/// <summary>
		/// Created in every constructor, so the Connection and Transaction setters can forward to
		/// it without a null check.
		/// </summary>
		private Qtbl_super_tower_65Access qtbl_super_tower_65Access=null;
		/// <summary>
		/// Either opened by the selfConn constructor or handed in by the caller; only the first
		/// kind is disposed by this class.
		/// </summary>
		private SqlCeConnection connection = null;

        /// <summary>
        /// Write-only: the value is stored and passed straight to the access object, so later
        /// database calls run on it.
        /// </summary>
        public System.Data.SqlServerCe.SqlCeConnection Connection
        {
            set
            {
                connection = value;
                qtbl_super_tower_65Access.Connection = connection;
            }
        }

		private SqlCeTransaction transaction = null;

        /// <summary>
        /// Write-only like Connection; forwarding it to the access object is what lets the insert,
        /// update and delete calls run inside the caller's transaction.
        /// </summary>
        public System.Data.SqlServerCe.SqlCeTransaction Transaction
        {
            set
            {
                transaction = value;
                qtbl_super_tower_65Access.Transaction = transaction;
            }
        }
		
		/// <summary>
		/// True only when the bool constructor was given true; Dispose uses it to decide whether
		/// the connection belongs to this object.
		/// </summary>
		private bool selfConn = false;
		/// <summary>
		/// Guards Dispose(bool) so the access object and connection are released at most once, even
		/// if Dispose is called again or the finalizer runs.
		/// </summary>
		private bool disposed = false;
        #endregion

		#region 构造函数
		/// <summary>
		/// 构造函数
		/// </summary>
		public Qtbl_super_tower_65Rules():this(false)
		{
		}

		/// <summary>
		/// 构造函数
		/// </summary>
		/// <param name="selfConn">当selfConn为TRUE时，不能创建事务</param>
		public Qtbl_super_tower_65Rules(bool selfConn)
		{		
			// The parameterless constructor passes false here, so by default no connection is
			// opened and the access object gets none from this class unless Connection is set.
			qtbl_super_tower_65Access=new PRIVENIX.DataAccess.Qtbl_super_tower_65Access();
			
			this.selfConn=selfConn;
			if (this.selfConn)
			{
				//建立访问数据库连接对象
				connection = new SqlCeConnection(AppConfiguration.ConnectionString);
				// Opened once and kept open for the object's lifetime; it is disposed in Dispose
				// because selfConn is true.
				connection.Open();
				qtbl_super_tower_65Access.Connection=connection;
			}
		}
		
		/// <summary>
		/// 构造函数
		/// </summary>
		/// <param name="connection"></param>
		public Qtbl_super_tower_65Rules(SqlCeConnection connection)
		{
			qtbl_super_tower_65Access=new PRIVENIX.DataAccess.Qtbl_super_tower_65Access();
			// A caller-supplied connection leaves selfConn false, so Dispose here does not dispose
			// it and the caller keeps ownership.
			this.connection = connection;
			qtbl_super_tower_65Access.Connection=this.connection;
		}

		
		/// <summary>
		/// 构造函数
		/// </summary>
		/// <param name="connection"></param>
		/// <param name="transaction"></param>
		public Qtbl_super_tower_65Rules(SqlCeConnection connection,SqlCeTransaction transaction):this(connection)
		{
			// Runs after the connection constructor, so the access object already has its
			// connection when the transaction is attached.
			this.transaction = transaction;
			qtbl_super_tower_65Access.Transaction=this.transaction;
		}
		#endregion

		#region Dispose
		/// <summary>
		/// 方法Dispose的描述
		/// 该方法提供了释放资源的功能 
        /// 释放对象全部资源，参照MSDN的标准模式
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			// The finalizer only exists to call Dispose(false); once cleanup has run explicitly it
			// is no longer needed.
			GC.SuppressFinalize(this);
		}
		
		/// <summary>
		/// disposing is true from Dispose() and false from the finalizer; on the finalizer path the
		/// access object is skipped, but a connection this object opened is still disposed.
		/// </summary>
		private void Dispose(bool disposing)
		{
            //确保Dispose方法只被调用一次
            if (!disposed)
            {
                //需要清理其他的托管资源
                if (disposing)
                {
                    this.qtbl_super_tower_65Access.Dispose();
                }

                //自行创建的数据库连接才可以在这里释放，否则不能释放连接
                if (selfConn && connection != null)
                {
                    connection.Dispose();
                }
            }
			
			// Set on every call, so any later call falls through the guard above.
			disposed=true;
		}

		~Qtbl_super_tower_65Rules(){
			Dispose(false);
		}
		#endregion

		#region 插入新行
		/// <summary>
		/// 方法Add的描述
		/// 插入新行,返回true表示操作成功，反之失败
		/// </summary>
		public bool Add()
		{
			// Builds a fresh, empty Qtbl_super_tower_65Data, fills one new row from the fourteen
			// value fields and passes the set to Insert on the access object; the ID column is not
			// written here.
			bool res = false;
			Qtbl_super_tower_65Data dataCount=new Qtbl_super_tower_65Data();
			try
			{	
				DataRow dr = dataCount.Tables[0].NewRow();
				dr["W120"]=w120;
				dr["BoomLength"]=boomlength;
				dr["W0"]=w0;
				dr["W0_Range"]=w0_range;
				dr["W180_Range"]=w180_range;
				dr["RearWeight"]=rearweight;
				dr["BodyWork"]=bodywork;
				dr["W120_Range"]=w120_range;
				dr["W60"]=w60;
				dr["W60_Range"]=w60_range;
				dr["TowerLength"]=towerlength;
				dr["Range"]=range;
				dr["SuperRadius"]=superradius;
				dr["W180"]=w180;

				dataCount.Tables[0].Rows.Add(dr);
				qtbl_super_tower_65Access.Insert(dataCount);
				
				// The ID is read back from the same DataRow after the insert, so this depends on
				// the access layer writing the key into the row; if the column is still DBNull,
				// Convert.ToInt32 throws InvalidCastException.
				id = Convert.ToInt32(dr["ID"]);
				// The method never returns false: it either returns true or lets the exception
				// propagate.
				res =true;
				
				return res;
			}
			catch(Exception e)
			{
				throw e;
			}
		}
		
		/// <summary>
		/// 方法Insert的描述
		/// 插入新行(自动产生自增标识类型的主健值),返回true表示操作成功，反之失败
		/// </summary>
		public bool Insert()
		{
			// Same row-building steps as Add; the only difference is that the set goes to
			// InsertDefault instead of Insert.
			bool res = false;
			Qtbl_super_tower_65Data dataCount=new Qtbl_super_tower_65Data();
			try
			{	
				DataRow dr = dataCount.Tables[0].NewRow();
                dr["W120"] = w120;
                dr["BoomLength"] = boomlength;
                dr["W0"] = w0;
                dr["W0_Range"] = w0_range;
                dr["W180_Range"] = w180_range;
                dr["RearWeight"] = rearweight;
                dr["BodyWork"] = bodywork;
                dr["W120_Range"] = w120_range;
                dr["W60"] = w60;
                dr["W60_Range"] = w60_range;
                dr["TowerLength"] = towerlength;
                dr["Range"] = range;
                dr["SuperRadius"] = superradius;
                dr["W180"] = w180;

                dataCount.Tables[0].Rows.Add(dr);
				qtbl_super_tower_65Access.InsertDefault(dataCount);
				
				id = Convert.ToInt32(dr["ID"]);
				res =true;
				return res;
			}
			catch(Exception e)
			{
				throw e;
			}
		}
		#endregion

		#region Get方法
		/// <summary>
		/// 方法GetRowAll的描述
		/// 获取所有记录的集合
		/// </summary>
		public Qtbl_super_tower_65Data GetRowAll()
		{		
			try
			{
				// Passes empty strings for the count, where and order arguments; what they mean to
				// the query is decided by the access layer.
				Qtbl_super_tower_65Data dataCount=qtbl_super_tower_65Access.GetRowAll("","","");
				// An empty result comes back as null, not as an empty set, so callers must check
				// for null before reading Tables[0].
				if (dataCount.Tables[0].Rows.Count > 0)
					return dataCount;
				else
					return null;
			}
			catch(Exception e)
			{
				throw e;
			}
		}

		/// <summary>
		/// 方法GetRowAll的描述
		/// 获取记录的集合
		/// </summary>
		/// <param name="topcount">选择的记录数</param>
		/// <param name="whereList">where结构</param>
		/// <param name="orderList">order by结构</param>
		public Qtbl_super_tower_65Data GetRowAll(string topcount,string whereList,string orderList)
		{		
			try
			{
				Qtbl_super_tower_65Data dataCount=qtbl_super_tower_65Access.GetRowAll(topcount, whereList, orderList);
				if (dataCount.Tables[0].Rows.Count > 0)
					return dataCount;
				else
					return null;
			}
			catch(Exception e)
			{
				throw e;
			}
		}
	
		/// <summary>
		/// 方法GetRowAll的描述
		/// 获取记录的集合
		/// </summary>
		/// <param name="strSQL">SQL语句</param>
		public DataSet GetRowAll(string strSQL)
		{		
			try
			{
				// Returns a plain DataSet rather than a typed Qtbl_super_tower_65Data, and like
				// the other overloads turns zero rows into null.
				DataSet dataCount=qtbl_super_tower_65Access.GetRowAll(strSQL);
				if (dataCount.Tables[0].Rows.Count > 0)
					return dataCount;
				else
					return null;
			}
			catch(Exception e)
			{
				throw e;
			}
		}
	
		/// <summary>
		/// 方法GetRow的描述
		/// 根据主键获取记录
		/// </summary>
		public bool GetRow(int ID)
		{
			bool res=false;
			try
			{
				// Only the first row is used, even if the lookup returns more than one.
				Qtbl_super_tower_65Data dataCount=qtbl_super_tower_65Access.GetRow(ID);
				if (dataCount.Tables[0].Rows.Count > 0)
				{
					DataRow dr=dataCount.Tables[0].Rows[0];
					
					// Every column maps DBNull to 0, so a stored null and a stored zero look the
					// same afterwards; for example a row with Range NULL and W60 12.5 leaves range
					// at 0 and w60 at 12.5.
					if(dr["W120"] == System.DBNull.Value) this.w120=0; else this.w120=Convert.ToDouble(dr["W120"]);					
					if(dr["BoomLength"] == System.DBNull.Value) this.boomlength=0; else this.boomlength=Convert.ToDouble(dr["BoomLength"]);					
					if(dr["W0"] == System.DBNull.Value) this.w0=0; else this.w0=Convert.ToDouble(dr["W0"]);					
					if(dr["W0_Range"] == System.DBNull.Value) this.w0_range=0; else this.w0_range=Convert.ToDouble(dr["W0_Range"]);					
					if(dr["W180_Range"] == System.DBNull.Value) this.w180_range=0; else this.w180_range=Convert.ToDouble(dr["W180_Range"]);					
					if(dr["RearWeight"] == System.DBNull.Value) this.rearweight=0; else this.rearweight=Convert.ToDouble(dr["RearWeight"]);					
					if(dr["BodyWork"] == System.DBNull.Value) this.bodywork=0; else this.bodywork=Convert.ToDouble(dr["BodyWork"]);					
					if(dr["W120_Range"] == System.DBNull.Value) this.w120_range=0; else this.w120_range=Convert.ToDouble(dr["W120_Range"]);					
					if(dr["W60"] == System.DBNull.Value) this.w60=0; else this.w60=Convert.ToDouble(dr["W60"]);					
					// id is overwritten from the row as well, so a later Modify targets the row
					// just loaded.
					if(dr["ID"] == System.DBNull.Value) this.id=0; else this.id=Convert.ToInt32(dr["ID"]);					
					if(dr["W60_Range"] == System.DBNull.Value) this.w60_range=0; else this.w60_range=Convert.ToDouble(dr["W60_Range"]);					
					if(dr["TowerLength"] == System.DBNull.Value) this.towerlength=0; else this.towerlength=Convert.ToDouble(dr["TowerLength"]);					
					if(dr["Range"] == System.DBNull.Value) this.range=0; else this.range=Convert.ToDouble(dr["Range"]);					
					if(dr["SuperRadius"] == System.DBNull.Value) this.superradius=0; else this.superradius=Convert.ToDouble(dr["SuperRadius"]);					
					if(dr["W180"] == System.DBNull.Value) this.w180=0; else this.w180=Convert.ToDouble(dr["W180"]);					
					res =true;
				}
				// False means no row matched; in that case no field was touched and each keeps its
				// earlier value.
				return res;
			}
			catch(Exception e)
			{
				throw e;
			}
		}
		#endregion

		#region 修改
		/// <summary>
		/// 方法Modify的描述
		/// 根据主键条件更新数据库中的数据
		/// 返回true表示操作成功，反之失败
		/// </summary>
		public bool Modify()
		{
			bool res = false;
			try
			{
				// The key comes from the id field, not a parameter, so a read, an insert or the ID
				// setter must have set it first; with id still 0 the lookup uses key 0.
				Qtbl_super_tower_65Data dataCount=qtbl_super_tower_65Access.GetRow(id);
				if (dataCount.Tables[0].Rows.Count > 0)
				{
					DataRow dr = dataCount.Tables[0].Rows[0];
					// BeginEdit and EndEdit wrap all fourteen assignments so the row changes as
					// one edit before Update sees it; the ID column is left as loaded.
					dr.BeginEdit();
					dr["W120"]=w120;
					dr["BoomLength"]=boomlength;
					dr["W0"]=w0;
					dr["W0_Range"]=w0_range;
					dr["W180_Range"]=w180_range;
					dr["RearWeight"]=rearweight;
					dr["BodyWork"]=bodywork;
					dr["W120_Range"]=w120_range;
					dr["W60"]=w60;
					dr["W60_Range"]=w60_range;
					dr["TowerLength"]=towerlength;
					dr["Range"]=range;
					dr["SuperRadius"]=superradius;
					dr["W180"]=w180;
					dr.EndEdit();
					
					// Every column is written back even if only one field changed; after GetRow(5)
					// and setting Range to 30, all fourteen values of row 5 are sent, thirteen of
					// them unchanged.
					qtbl_super_tower_65Access.Update(dataCount);
					res =true;
					return res;
				}
				else
				{
					// A missing row is reported by throwing rather than returning false, so a
					// caller sees true or an exception.
					throw new Exception("该条记录不存在！");
				}
			}
			catch(Exception e)
			{
				throw e;
			}
		}
		#endregion

		#region Delete
		/// <summary>
		/// 方法Delete的描述
		/// 根据主键删除数据库中的数据
		/// 返回true表示操作成功，反之失败
		/// </summary>
		public bool Delete(int ID)
		{
			bool res = false;
			try
			{
				// The row is re-read by the given key before removal, so this works from the
				// parameter alone and leaves this object's fields unchanged.
				Qtbl_super_tower_65Data dataCount=qtbl_super_tower_65Access.GetRow(ID);
				if (dataCount.Tables[0].Rows.Count > 0)
				{
					DataRow dr = dataCount.Tables[0].Rows[0];
					// Delete marks the row as deleted in the DataTable; the database row is
					// removed only when the set reaches the access object on the next line.
					dr.Delete();
					qtbl_super_tower_65Access.Delete(dataCount);
					res =true;
					return res;
				}
				else
				{
					throw new Exception("该条记录不存在！");
				}
			}
			catch(Exception e)
			{
				throw e;
			}
		}
		#endregion


		#region 插入新行
		/// <summary>
		/// 方法AddIdentity的描述
		/// 插入新行,返回true表示操作成功，反之失败
		/// </summary>
		public bool AddIdentity()
		{
			// Same row-building steps as Add, but the set goes to InsertIdentity.
			bool res = false;
			Qtbl_super_tower_65Data dataCount=new Qtbl_super_tower_65Data();
			try
			{	
				DataRow dr = dataCount.Tables[0].NewRow();
				dr["W120"]=w120;
				dr["BoomLength"]=boomlength;
				dr["W0"]=w0;
				dr["W0_Range"]=w0_range;
				dr["W180_Range"]=w180_range;
				dr["RearWeight"]=rearweight;
				dr["BodyWork"]=bodywork;
				dr["W120_Range"]=w120_range;
				dr["W60"]=w60;
				dr["W60_Range"]=w60_range;
				dr["TowerLength"]=towerlength;
				dr["Range"]=range;
				dr["SuperRadius"]=superradius;
				dr["W180"]=w180;

				dataCount.Tables[0].Rows.Add(dr);
				qtbl_super_tower_65Access.InsertIdentity(dataCount);
				
				id = Convert.ToInt32(dr["ID"]);
				res =true;
				return res;
			}
			catch(Exception e)
			{
				throw e;
			}
		}
		#endregion


		#region Get方法
        /// <summary>
        /// 方法GetRowByIdentity的描述
        /// 根据主键获取记录
        /// </summary>
		public bool GetRowByIdentity(int ID)
		{
			bool res=false;
			try
			{
				// Follows GetRow step for step except that the lookup goes through
				// GetRowByIdentity; the same first-row rule and DBNull-to-zero mapping apply.
				Qtbl_super_tower_65Data dataCount=qtbl_super_tower_65Access.GetRowByIdentity(ID);
				if (dataCount.Tables[0].Rows.Count > 0)
				{
					DataRow dr=dataCount.Tables[0].Rows[0];
					
					if(dr["W120"] == System.DBNull.Value) this.w120=0; else this.w120=Convert.ToDouble(dr["W120"]);					
					if(dr["BoomLength"] == System.DBNull.Value) this.boomlength=0; else this.boomlength=Convert.ToDouble(dr["BoomLength"]);					
					if(dr["W0"] == System.DBNull.Value) this.w0=0; else this.w0=Convert.ToDouble(dr["W0"]);					
					if(dr["W0_Range"] == System.DBNull.Value) this.w0_range=0; else this.w0_range=Convert.ToDouble(dr["W0_Range"]);					
					if(dr["W180_Range"] == System.DBNull.Value) this.w180_range=0; else this.w180_range=Convert.ToDouble(dr["W180_Range"]);					
					if(dr["RearWeight"] == System.DBNull.Value) this.rearweight=0; else this.rearweight=Convert.ToDouble(dr["RearWeight"]);					
					if(dr["BodyWork"] == System.DBNull.Value) this.bodywork=0; else this.bodywork=Convert.ToDouble(dr["BodyWork"]);					
					if(dr["W120_Range"] == System.DBNull.Value) this.w120_range=0; else this.w120_range=Convert.ToDouble(dr["W120_Range"]);					
					if(dr["W60"] == System.DBNull.Value) this.w60=0; else this.w60=Convert.ToDouble(dr["W60"]);					
					if(dr["ID"] == System.DBNull.Value) this.id=0; else this.id=Convert.ToInt32(dr["ID"]);					
					if(dr["W60_Range"] == System.DBNull.Value) this.w60_range=0; else this.w60_range=Convert.ToDouble(dr["W60_Range"]);					
					if(dr["TowerLength"] == System.DBNull.Value) this.towerlength=0; else this.towerlength=Convert.ToDouble(dr["TowerLength"]);					
					if(dr["Range"] == System.DBNull.Value) this.range=0; else this.range=Convert.ToDouble(dr["Range"]);					
					if(dr["SuperRadius"] == System.DBNull.Value) this.superradius=0; else this.superradius=Convert.ToDouble(dr["SuperRadius"]);					
					if(dr["W180"] == System.DBNull.Value) this.w180=0; else this.w180=Convert.ToDouble(dr["W180"]);					
					res =true;
				}
				return res;
			}
			catch (Exception e)
			{
				throw e;
			}
		}
		#endregion

		#region 修改
        /// <summary>
        /// 方法ModifyByIdentity的描述
        /// 根据主键条件更新数据库中的数据
        /// 返回true表示操作成功，反之失败
        /// </summary>
		public bool ModifyByIdentity()
		{
			bool res=false;
			try 
			{
				// Like Modify, the key is the id field, here looked up with GetRowByIdentity and
				// saved with UpdateByIdentity; a missing row throws.
				Qtbl_super_tower_65Data dataCount=qtbl_super_tower_65Access.GetRowByIdentity(id);
				if( dataCount.Tables[0].Rows.Count > 0 )
				{
					DataRow dr=dataCount.Tables[0].Rows[0];
					dr.BeginEdit();
					dr["W120"]=w120;
					dr["BoomLength"]=boomlength;
					dr["W0"]=w0;
					dr["W0_Range"]=w0_range;
					dr["W180_Range"]=w180_range;
					dr["RearWeight"]=rearweight;
					dr["BodyWork"]=bodywork;
					dr["W120_Range"]=w120_range;
					dr["W60"]=w60;
					dr["W60_Range"]=w60_range;
					dr["TowerLength"]=towerlength;
					dr["Range"]=range;
					dr["SuperRadius"]=superradius;
					dr["W180"]=w180;
					dr.EndEdit();
					
					qtbl_super_tower_65Access.UpdateByIdentity(dataCount);
					res =true;
					return res;
				}
				else
				{
					throw new Exception("该条记录不存在！");
				}
			}
			catch (Exception e)
			{
				throw e;
			}
		}
		#endregion

		#region Delete
		/// <summary>
		/// 方法DeleteByIdentity的描述
		/// 根据主键删除数据库中的数据
		/// 返回true表示操作成功，反之失败
		/// </summary>
		public bool DeleteByIdentity(int ID)
		{
			bool res = false;
			try
			{
				// Like Delete, the row is fetched by the given key and marked deleted before
				// DeleteByIdentity is called; a missing row throws.
				Qtbl_super_tower_65Data dataCount=qtbl_super_tower_65Access.GetRowByIdentity(ID);
				if (dataCount.Tables[0].Rows.Count > 0)
				{
					DataRow dr = dataCount.Tables[0].Rows[0];
					dr.Delete();
					qtbl_super_tower_65Access.DeleteByIdentity(dataCount);
					res =true;
					return res;
				}
				else
				{
					throw new Exception("该条记录不存在！");
				}
			}
			catch(Exception e)
			{
				throw e;
			}
		}
		#endregion
	}
}

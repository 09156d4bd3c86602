/*
 * Holds one record of a SQL Server Compact table in memory and moves it to and from the database
 * through a Qtbl_super_tower_85Access object. To write a new row, callers fill the properties and
 * call Add or Insert. To load a row into the fields, they call GetRow or GetRowByIdentity. To
 * change a row, they edit the loaded fields and call Modify or ModifyByIdentity, which find the
 * stored row by the current id. The connection is either opened by the instance or supplied by the
 * caller, optionally with a transaction, and is handed to the access object so every call uses it.
 */
using System;
using System.Data;
using System.Data.SqlServerCe;
using PRIVENIX.Common;
using PRIVENIX.Common.Data;
using PRIVENIX.DataAccess;

namespace PRIVENIX.BusinessRules
{
	/// <summary>
	/// The instance keeps a single set of column values in private fields. Each load method
	/// overwrites all of them, so loading a second row discards any unsaved edits to the first.
	/// </summary>
	public class Qtbl_super_tower_85Rules : IDisposable
	{
		#region EntityProperty
		/// <summary>
		/// Each property only reads or writes its backing field and does no checking. Values reach
		/// the database only when one of the add or modify methods copies the fields into a data
		/// row.
		/// </summary>
		public double W120 
		{
			get
			{ 
				return w120;
			}
			set
			{
				w120 = value;
			}
		}
		public double BoomLength 
		{
			get
			{ 
				return boomlength;
			}
			set
			{
				boomlength = value;
			}
		}
		public double W0 
		{
			get
			{ 
				return w0;
			}
			set
			{
				w0 = value;
			}
		}
		public double W0_Range 
		{
			get
			{ 
				return w0_range;
			}
			set
			{
				w0_range = value;
			}
		}
		public double W180_Range 
		{
			get
			{ 
				return w180_range;
			}
			set
			{
				w180_range = value;
			}
		}
		public double RearWeight 
		{
			get
			{ 
				return rearweight;
			}
			set
			{
				rearweight = value;
			}
		}
		public double BodyWork 
		{
			get
			{ 
				return bodywork;
			}
			set
			{
				bodywork = value;
			}
		}
		public double W120_Range 
		{
			get
			{ 
				return w120_range;
			}
			set
			{
				w120_range = value;
			}
		}
		public double W60 
		{
			get
			{ 
				return w60;
			}
			set
			{
				w60 = value;
			}
		}
		/// <summary>
		/// Add, Insert and both load methods overwrite this value. Modify and ModifyByIdentity use
		/// it to look up the row they update, so setting it by hand changes which record gets
		/// written.
		/// </summary>
		public int ID 
		{
			get
			{ 
				return id;
			}
			set
			{
				id = value;
			}
		}
		public double W60_Range 
		{
			get
			{ 
				return w60_range;
			}
			set
			{
				w60_range = value;
			}
		}
		public double TowerLength 
		{
			get
			{ 
				return towerlength;
			}
			set
			{
				towerlength = value;
			}
		}
		public double Range 
		{
			get
			{ 
				return range;
			}
			set
			{
				range = value;
			}
		}
		public double SuperRadius 
		{
			get
			{ 
				return superradius;
			}
			set
			{
				superradius = value;
			}
		}
		public double W180 
		{
			get
			{ 
				return w180;
			}
			set
			{
				w180 = value;
			}
		}

		#endregion EntityProperty
		/// <summary>
		/// Every field starts at 0, so inserting a fresh instance without setting any properties
		/// writes 0 into every column.
		/// </summary>
		private double w120 = 0;
		private double boomlength = 0;
		private double w0 = 0;
		private double w0_range = 0;
		private double w180_range = 0;
		private double rearweight = 0;
		private double bodywork = 0;
		private double w120_range = 0;
		private double w60 = 0;
		private int id = 0;
		private double w60_range = 0;
		private double towerlength = 0;
		private double range = 0;
		private double superradius = 0;
		private double w180 = 0;

		/// <summary>
		/// Every constructor creates this object. The Connection and Transaction setters write
		/// straight through to it, which is safe only because it already exists when they run.
		/// </summary>
		private Qtbl_super_tower_85Access qtbl_super_tower_85Access = null;
		private SqlCeConnection connection = null;
		private SqlCeTransaction transaction = null;
		private bool selfConn = false;//true---表示自己创建连接，自己释放，不用外部传入；false----表示使用外部传入的连接
		/// <summary>
		/// Guards against running the release logic twice when Dispose is called more than once.
		/// </summary>
		private bool disposed = false;

		/// <summary>
		/// This property is write-only. It replaces the connection used for all later data calls.
		/// </summary>
		public SqlCeConnection Connection
		{
			set
			{
				connection = value;
				qtbl_super_tower_85Access.Connection = connection;
			}
		}
	 
		public SqlCeTransaction Transaction
		{
			set
			{
				transaction = value;
				qtbl_super_tower_85Access.Transaction = transaction;
			}
		}

		#region Constructor
		/// <summary>
		/// Passes false, so no connection is opened here. The caller must assign Connection before
		/// any data method runs.
		/// </summary>
		public Qtbl_super_tower_85Rules() : this(false)
		{
		}
		/// <summary>
		/// When selfConn is true, the constructor opens its own connection from the configured
		/// connection string. Dispose later releases that connection.
		/// </summary>
		public Qtbl_super_tower_85Rules(bool selfConn)
		{
            qtbl_super_tower_85Access = new Qtbl_super_tower_85Access();
			this.selfConn = selfConn;
			if (this.selfConn)
			{
				connection = new SqlCeConnection(AppConfiguration.ConnectionString);
				connection.Open();
				qtbl_super_tower_85Access.Connection = connection;
			}
		}
		/// <summary>
		/// Uses the caller's connection exactly as given. Dispose leaves this connection alone
		/// because selfConn stays false.
		/// </summary>
		public Qtbl_super_tower_85Rules(SqlCeConnection connection)
		{
            qtbl_super_tower_85Access = new Qtbl_super_tower_85Access();
			this.connection = connection;
			qtbl_super_tower_85Access.Connection = this.connection;
		}
		/// <summary>
		/// Chains to the connection constructor first, so the access object exists before the
		/// transaction is assigned to it.
		/// </summary>
		public Qtbl_super_tower_85Rules(SqlCeConnection connection,SqlCeTransaction transaction) : this(connection)
		{
			this.transaction = transaction;
			qtbl_super_tower_85Access.Transaction = this.transaction;
		}

		#endregion Constructor

		#region IDisposable成员

		public void Dispose()
		{
			Dispose(true);
			// Dispose(true) has already released everything, so the finalizer is suppressed and
			// the cleanup does not run again.
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// A true argument means the call came from Dispose() and also releases the access object.
		/// A false argument comes from the finalizer and skips the access object.
		/// </summary>
		private void Dispose(bool disposing)
		{
			if (!this.disposed)
			{
				if (disposing)
				{
					qtbl_super_tower_85Access.Dispose();
				}

				// Only a connection this instance opened itself is released here. A connection
				// supplied by the caller is left for the caller to close.
				if (selfConn && null != connection)
				{
					connection.Dispose();
				}
			}
			disposed = true;
		}


		/// <summary>
		/// Runs only if Dispose() was never called, because Dispose() suppresses finalization.
		/// </summary>
		~Qtbl_super_tower_85Rules() 
		{
			Dispose(false);
		}
		#endregion IDisposable成员

		#region 添加和修改记录

		/// <summary>
		/// Builds a new row from every field except id, adds it to the table, and passes the whole
		/// data set to the access layer's Insert. The method either returns true or throws; it
		/// never returns false.
		/// </summary>
		public bool Add()
		{
			bool success = false;
			Qtbl_super_tower_85Data qtbl_super_tower_85Data = new Qtbl_super_tower_85Data();
			try
			{
				DataRow dataRow = qtbl_super_tower_85Data.Tables[0].NewRow();
				dataRow["W120"] = w120;
				dataRow["BoomLength"] = boomlength;
				dataRow["W0"] = w0;
				dataRow["W0_Range"] = w0_range;
				dataRow["W180_Range"] = w180_range;
				dataRow["RearWeight"] = rearweight;
				dataRow["BodyWork"] = bodywork;
				dataRow["W120_Range"] = w120_range;
				dataRow["W60"] = w60;
				dataRow["W60_Range"] = w60_range;
				dataRow["TowerLength"] = towerlength;
				dataRow["Range"] = range;
				dataRow["SuperRadius"] = superradius;
				dataRow["W180"] = w180;
				// The row must be in the table before the insert call so that the access layer
				// receives it as part of the data set's rows.
				qtbl_super_tower_85Data.Tables[0].Rows.Add(dataRow);

				qtbl_super_tower_85Access.Insert(qtbl_super_tower_85Data);
				// The new key is read back from the same DataRow after the insert. That means id
				// is only updated if the insert call writes the key into this row.
				id = Convert.ToInt32(dataRow["ID"]);
				success = true;
			}
			catch(Exception e)
			{
				throw e;
			}
			return success;
		}

		/// <summary>
		/// Identical to Add except that it calls the access layer's InsertDefault instead of
		/// Insert.
		/// </summary>
		public bool Insert()
		{
			bool success = false;
			Qtbl_super_tower_85Data qtbl_super_tower_85Data = new Qtbl_super_tower_85Data();
			try
			{
				DataRow dataRow = qtbl_super_tower_85Data.Tables[0].NewRow();
				dataRow["W120"] = w120;
				dataRow["BoomLength"] = boomlength;
				dataRow["W0"] = w0;
				dataRow["W0_Range"] = w0_range;
				dataRow["W180_Range"] = w180_range;
				dataRow["RearWeight"] = rearweight;
				dataRow["BodyWork"] = bodywork;
				dataRow["W120_Range"] = w120_range;
				dataRow["W60"] = w60;
				dataRow["W60_Range"] = w60_range;
				dataRow["TowerLength"] = towerlength;
				dataRow["Range"] = range;
				dataRow["SuperRadius"] = superradius;
				dataRow["W180"] = w180;
				qtbl_super_tower_85Data.Tables[0].Rows.Add(dataRow);

				qtbl_super_tower_85Access.InsertDefault(qtbl_super_tower_85Data);    // InsertDefault
				id = Convert.ToInt32(dataRow["ID"]);
				success = true;
			}
			catch(Exception e)
			{
				throw e;
			}
			return success;
		}

		#endregion 添加和修改记录

		#region  查询记录
		/// <summary>
		/// Forwards three empty strings to the access layer. If no rows come back, the method
		/// returns null rather than an empty data set, so callers must check for null.
		/// </summary>
		public Qtbl_super_tower_85Data GetRowAll()
		{
			try
			{
				Qtbl_super_tower_85Data qtbl_super_tower_85Data = qtbl_super_tower_85Access.GetRowAll("","","");
				if(qtbl_super_tower_85Data.Tables[0].Rows.Count > 0)
					return qtbl_super_tower_85Data;
				return null;
			}
			catch(Exception e)
			{
				throw e;
			}
		}
		/// <summary>
		/// The three strings are passed through to the access layer unchanged. As with the
		/// parameterless overload, an empty result becomes null.
		/// </summary>
		public Qtbl_super_tower_85Data GetRowAll(string topcount,string whereList,string orderList)
		{
			try
			{
				Qtbl_super_tower_85Data qtbl_super_tower_85Data = qtbl_super_tower_85Access.GetRowAll(topcount,whereList,orderList);
				if(qtbl_super_tower_85Data.Tables[0].Rows.Count > 0)
					return qtbl_super_tower_85Data;
				return null;
			}
			catch(Exception e)
			{
				throw e;
			}
		}
		/// <summary>
		/// The SQL text is handed straight to the access layer. Only the first table of the
		/// returned DataSet is checked for rows, and if it has none the method returns null.
		/// </summary>
		public DataSet GetRowAll(string strSQL)
		{
			try
			{
				DataSet dtst = qtbl_super_tower_85Access.GetRowAll(strSQL);
				if(dtst.Tables[0].Rows.Count > 0)
					return dtst;
				return null;
			}
			catch(Exception e)
			{
				throw e;
			}
		}
		/// <summary>
		/// Returns false when no row matches ID and leaves every field untouched in that case. When
		/// a row matches, all fields are overwritten from its first row.
		/// </summary>
		public bool GetRow(int ID)
		{
			bool success = false;
			try
			{
				Qtbl_super_tower_85Data qtbl_super_tower_85Data = qtbl_super_tower_85Access.GetRow(ID);
				if(qtbl_super_tower_85Data.Tables[0].Rows.Count > 0)
				{
					DataRow dataRow = qtbl_super_tower_85Data.Tables[0].Rows[0];
					// A database NULL becomes 0, so a stored NULL and a stored 0.0 load the same.
					// For example, a NULL W120 gives W120 == 0, and a later Modify writes 0 back
					// to that column.
					if(dataRow["W120"]==System.DBNull.Value) w120 = 0; else w120 = Convert.ToDouble(dataRow["W120"]);
					if(dataRow["BoomLength"]==System.DBNull.Value) boomlength = 0; else boomlength = Convert.ToDouble(dataRow["BoomLength"]);
					if(dataRow["W0"]==System.DBNull.Value) w0 = 0; else w0 = Convert.ToDouble(dataRow["W0"]);
					if(dataRow["W0_Range"]==System.DBNull.Value) w0_range = 0; else w0_range = Convert.ToDouble(dataRow["W0_Range"]);
					if(dataRow["W180_Range"]==System.DBNull.Value) w180_range = 0; else w180_range = Convert.ToDouble(dataRow["W180_Range"]);
					if(dataRow["RearWeight"]==System.DBNull.Value) rearweight = 0; else rearweight = Convert.ToDouble(dataRow["RearWeight"]);
					if(dataRow["BodyWork"]==System.DBNull.Value) bodywork = 0; else bodywork = Convert.ToDouble(dataRow["BodyWork"]);
					if(dataRow["W120_Range"]==System.DBNull.Value) w120_range = 0; else w120_range = Convert.ToDouble(dataRow["W120_Range"]);
					if(dataRow["W60"]==System.DBNull.Value) w60 = 0; else w60 = Convert.ToDouble(dataRow["W60"]);
					if(dataRow["ID"]==System.DBNull.Value) id = 0; else id = Convert.ToInt32(dataRow["ID"]);
					if(dataRow["W60_Range"]==System.DBNull.Value) w60_range = 0; else w60_range = Convert.ToDouble(dataRow["W60_Range"]);
					if(dataRow["TowerLength"]==System.DBNull.Value) towerlength = 0; else towerlength = Convert.ToDouble(dataRow["TowerLength"]);
					if(dataRow["Range"]==System.DBNull.Value) range = 0; else range = Convert.ToDouble(dataRow["Range"]);
					if(dataRow["SuperRadius"]==System.DBNull.Value) superradius = 0; else superradius = Convert.ToDouble(dataRow["SuperRadius"]);
					if(dataRow["W180"]==System.DBNull.Value) w180 = 0; else w180 = Convert.ToDouble(dataRow["W180"]);
					success = true;
				}
			}
			catch(Exception e)
			{
				throw e;
			}
			return success;
		}
		#endregion  查询记录

		#region  修改记录
		/// <summary>
		/// Re-reads the stored row by the current id, copies every field except id onto it, and
		/// sends it to Update. If no row is found it throws, so the method returns true or throws
		/// and never returns false.
		/// </summary>
		public bool Modify()
		{
			bool success = false;
			try
			{
				Qtbl_super_tower_85Data qtbl_super_tower_85Data = qtbl_super_tower_85Access.GetRow(id);
				if(qtbl_super_tower_85Data.Tables[0].Rows.Count > 0)
				{
					DataRow dataRow = qtbl_super_tower_85Data.Tables[0].Rows[0];
					// BeginEdit and EndEdit wrap all the column assignments, so the row takes the
					// new values as one edit before the data set is passed to Update.
					dataRow.BeginEdit();
					dataRow["W120"] = w120;
					dataRow["BoomLength"] = boomlength;
					dataRow["W0"] = w0;
					dataRow["W0_Range"] = w0_range;
					dataRow["W180_Range"] = w180_range;
					dataRow["RearWeight"] = rearweight;
					dataRow["BodyWork"] = bodywork;
					dataRow["W120_Range"] = w120_range;
					dataRow["W60"] = w60;
					dataRow["W60_Range"] = w60_range;
					dataRow["TowerLength"] = towerlength;
					dataRow["Range"] = range;
					dataRow["SuperRadius"] = superradius;
					dataRow["W180"] = w180;
					dataRow.EndEdit();
					qtbl_super_tower_85Access.Update(qtbl_super_tower_85Data);
					success = true;
				}
				else
				{
					// A missing record is reported by throwing an exception with this not-found
					// message instead of returning false.
					throw new Exception("该条记录不存在！");
				}
			}
			catch(Exception e)
			{
				throw e;
			}
			return success;
		}
		#endregion  修改记录

		#region 删除记录
		/// <summary>
		/// The row is fetched first so that it can be marked deleted inside a data set, which is
		/// then passed to the access layer's Delete.
		/// </summary>
		public bool Delete(int ID)
		{
			bool success = false;
			try
			{
				Qtbl_super_tower_85Data qtbl_super_tower_85Data = qtbl_super_tower_85Access.GetRow(ID);
				if(qtbl_super_tower_85Data.Tables[0].Rows.Count > 0)
				{
					DataRow dataRow = qtbl_super_tower_85Data.Tables[0].Rows[0];
					// For a row loaded from the database, DataRow.Delete sets its state to Deleted
					// instead of removing it, so the row stays in the data set that is passed on.
					dataRow.Delete();
					qtbl_super_tower_85Access.Delete(qtbl_super_tower_85Data);
					success = true;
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
			return success;
		}
		#endregion 删除记录

		#region SQLServerCe主键为自增类型时的方法
		/// <summary>
		/// Works the same way as GetRow, including mapping NULL to 0 and returning false when no
		/// row is found, but it fetches the row through the access layer's identity lookup.
		/// </summary>
		public bool GetRowByIdentity(int ID)
		{
			bool success = false;
			try
			{
				Qtbl_super_tower_85Data qtbl_super_tower_85Data = qtbl_super_tower_85Access.GetRowByIdentity(ID);
				if(qtbl_super_tower_85Data.Tables[0].Rows.Count > 0)
				{
					DataRow dataRow = qtbl_super_tower_85Data.Tables[0].Rows[0];
					if(dataRow["W120"]==System.DBNull.Value) w120 = 0; else w120 = Convert.ToDouble(dataRow["W120"]);
					if(dataRow["BoomLength"]==System.DBNull.Value) boomlength = 0; else boomlength = Convert.ToDouble(dataRow["BoomLength"]);
					if(dataRow["W0"]==System.DBNull.Value) w0 = 0; else w0 = Convert.ToDouble(dataRow["W0"]);
					if(dataRow["W0_Range"]==System.DBNull.Value) w0_range = 0; else w0_range = Convert.ToDouble(dataRow["W0_Range"]);
					if(dataRow["W180_Range"]==System.DBNull.Value) w180_range = 0; else w180_range = Convert.ToDouble(dataRow["W180_Range"]);
					if(dataRow["RearWeight"]==System.DBNull.Value) rearweight = 0; else rearweight = Convert.ToDouble(dataRow["RearWeight"]);
					if(dataRow["BodyWork"]==System.DBNull.Value) bodywork = 0; else bodywork = Convert.ToDouble(dataRow["BodyWork"]);
					if(dataRow["W120_Range"]==System.DBNull.Value) w120_range = 0; else w120_range = Convert.ToDouble(dataRow["W120_Range"]);
					if(dataRow["W60"]==System.DBNull.Value) w60 = 0; else w60 = Convert.ToDouble(dataRow["W60"]);
					if(dataRow["ID"]==System.DBNull.Value) id = 0; else id = Convert.ToInt32(dataRow["ID"]);
					if(dataRow["W60_Range"]==System.DBNull.Value) w60_range = 0; else w60_range = Convert.ToDouble(dataRow["W60_Range"]);
					if(dataRow["TowerLength"]==System.DBNull.Value) towerlength = 0; else towerlength = Convert.ToDouble(dataRow["TowerLength"]);
					if(dataRow["Range"]==System.DBNull.Value) range = 0; else range = Convert.ToDouble(dataRow["Range"]);
					if(dataRow["SuperRadius"]==System.DBNull.Value) superradius = 0; else superradius = Convert.ToDouble(dataRow["SuperRadius"]);
					if(dataRow["W180"]==System.DBNull.Value) w180 = 0; else w180 = Convert.ToDouble(dataRow["W180"]);
					success = true;
				}
			}
			catch(Exception e)
			{
				throw e;
			}
			return success;
		}
		/// <summary>
		/// Works the same way as Modify, but both the lookup by the current id and the update use
		/// the access layer's identity-based calls.
		/// </summary>
		public bool ModifyByIdentity()
		{
			bool success = false;
			try
			{
				Qtbl_super_tower_85Data qtbl_super_tower_85Data = qtbl_super_tower_85Access.GetRowByIdentity(id);
				if(qtbl_super_tower_85Data.Tables[0].Rows.Count > 0)
				{
					DataRow dataRow = qtbl_super_tower_85Data.Tables[0].Rows[0];
					dataRow.BeginEdit();
					dataRow["W120"] = w120;
					dataRow["BoomLength"] = boomlength;
					dataRow["W0"] = w0;
					dataRow["W0_Range"] = w0_range;
					dataRow["W180_Range"] = w180_range;
					dataRow["RearWeight"] = rearweight;
					dataRow["BodyWork"] = bodywork;
					dataRow["W120_Range"] = w120_range;
					dataRow["W60"] = w60;
					dataRow["W60_Range"] = w60_range;
					dataRow["TowerLength"] = towerlength;
					dataRow["Range"] = range;
					dataRow["SuperRadius"] = superradius;
					dataRow["W180"] = w180;
					dataRow.EndEdit();
					qtbl_super_tower_85Access.UpdateByIdentity(qtbl_super_tower_85Data);
					success = true;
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
			return success;
		}
		/// <summary>
		/// Works the same way as Delete, but the lookup and the delete use the identity-based
		/// access calls. A missing ID throws the same not-found exception.
		/// </summary>
		public bool DeleteByIdentity(int ID)
		{
			bool success = false;
			try
			{
				Qtbl_super_tower_85Data qtbl_super_tower_85Data = qtbl_super_tower_85Access.GetRowByIdentity(ID);
				if(qtbl_super_tower_85Data.Tables[0].Rows.Count > 0)
				{
					DataRow dataRow = qtbl_super_tower_85Data.Tables[0].Rows[0];
					dataRow.Delete();
					qtbl_super_tower_85Access.DeleteByIdentity(qtbl_super_tower_85Data);
					success = true;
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
			return success;
		}
		#endregion
	}
}

/*
 * Holds one table row as fifteen double fields plus an integer ID, and copies them to and from a
 * Qtbl_super_boomlightData dataset through a Qtbl_super_boomlightAccess object. A caller fills the
 * properties and calls Add or Insert, which store a new row and read its generated ID back into
 * the id field. GetRow and GetRowByIdentity load a stored row into the fields. Modify,
 * ModifyByIdentity, Delete and DeleteByIdentity fetch a row by key before changing it, and throw
 * when it is missing. Connection ownership follows the constructor used: selfConn opens and later
 * disposes its own connection, while a passed-in connection stays with the caller.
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
	/// Instances are stateful: each data method reads or writes the same field set, so one instance
	/// stands for one row at a time.
	/// </summary>
	public class Qtbl_super_boomlightRules : IDisposable
	{
		#region 字段

		/// <summary>
		/// Every value field starts at 0.0, which is also what a DBNull column becomes when a row
		/// is loaded.
		/// </summary>
		private double w120 = 0.0;
		private double length = 0.0;
		private double w0 = 0.0;
		private double w0_range = 0.0;
		private double w180_range = 0.0;
		private double rearweight = 0.0;
		private double bodywork = 0.0;
		private double w120_range = 0.0;
		private double w60 = 0.0;
		/// <summary>
		/// Key used by Modify and ModifyByIdentity; it is set by Add, Insert, GetRow,
		/// GetRowByIdentity or the ID property.
		/// </summary>
		private int id = 0;
		private double w230 = 0.0;
		private double w60_range = 0.0;
		private double range = 0.0;
		private double w230_range = 0.0;
		private double superradius = 0.0;
		private double w180 = 0.0;

		/// <summary>
		/// Built in every constructor before anything else, so the setters and data methods below
		/// can rely on it.
		/// </summary>
		private Qtbl_super_boomlightAccess qtbl_super_boomlightAccess = null;
		private SqlCeConnection connection = null;
		private SqlCeTransaction transaction = null;
		/// <summary>
		/// Decides whether Dispose closes the connection: only true when this instance opened it
		/// itself.
		/// </summary>
		private bool selfConn = false;
		/// <summary>
		/// Makes Dispose idempotent; it is set even on the first call, after the cleanup runs.
		/// </summary>
		private bool disposed = false;

		#endregion

		#region 属性

		public double W120
		{
			get{ return w120; }
			set{ w120 = value; }
		}

		public double Length
		{
			get{ return length; }
			set{ length = value; }
		}

		public double W0
		{
			get{ return w0; }
			set{ w0 = value; }
		}

		public double W0_Range
		{
			get{ return w0_range; }
			set{ w0_range = value; }
		}

		public double W180_Range
		{
			get{ return w180_range; }
			set{ w180_range = value; }
		}

		public double RearWeight
		{
			get{ return rearweight; }
			set{ rearweight = value; }
		}

		public double BodyWork
		{
			get{ return bodywork; }
			set{ bodywork = value; }
		}

		public double W120_Range
		{
			get{ return w120_range; }
			set{ w120_range = value; }
		}

		public double W60
		{
			get{ return w60; }
			set{ w60 = value; }
		}

		public int ID
		{
			get{ return id; }
			set{ id = value; }
		}

		public double W230
		{
			get{ return w230; }
			set{ w230 = value; }
		}

		public double W60_Range
		{
			get{ return w60_range; }
			set{ w60_range = value; }
		}

		public double Range
		{
			get{ return range; }
			set{ range = value; }
		}

		public double W230_Range
		{
			get{ return w230_range; }
			set{ w230_range = value; }
		}

		public double SuperRadius
		{
			get{ return superradius; }
			set{ superradius = value; }
		}

		public double W180
		{
			get{ return w180; }
			set{ w180 = value; }
		}

		/// <summary>
		/// Write-only; forwards the connection to the access object. With selfConn true, Dispose
		/// disposes whichever connection is held at that time, including one assigned here.
		/// </summary>
		public SqlCeConnection Connection
		{
			set
			{
				connection = value;
				qtbl_super_boomlightAccess.Connection = connection;
			}
		}

		/// <summary>
		/// Write-only; forwards the transaction to the access object so later calls run inside it.
		/// </summary>
		public SqlCeTransaction Transaction
		{
			set
			{
				transaction = value;
				qtbl_super_boomlightAccess.Transaction = transaction;
			}
		}

		#endregion

		#region 构造函数

		public Qtbl_super_boomlightRules() : this(false)
		{
		}

		/// <summary>
		/// Passing true opens a connection from AppConfiguration.ConnectionString immediately, so
		/// construction can throw if the database cannot be opened; false leaves the connection
		/// unset.
		/// </summary>
		public Qtbl_super_boomlightRules(bool selfConn)
		{
			qtbl_super_boomlightAccess = new Qtbl_super_boomlightAccess();
			this.selfConn = selfConn;

			if (this.selfConn)
			{
				connection = new SqlCeConnection(AppConfiguration.ConnectionString);
				connection.Open();
				qtbl_super_boomlightAccess.Connection = connection;
			}
		}

		/// <summary>
		/// The caller owns this connection; selfConn stays false, so Dispose will not close it.
		/// </summary>
		public Qtbl_super_boomlightRules(SqlCeConnection connection)
		{
			qtbl_super_boomlightAccess = new Qtbl_super_boomlightAccess();
			this.connection = connection;
			qtbl_super_boomlightAccess.Connection = this.connection;
		}

		/// <summary>
		/// Runs the connection constructor first, so the access object exists before the
		/// transaction is given to it.
		/// </summary>
		public Qtbl_super_boomlightRules(
			SqlCeConnection connection,
			SqlCeTransaction transaction
			) : this(connection)
		{
			this.transaction = transaction;
			qtbl_super_boomlightAccess.Transaction = this.transaction;
		}

		#endregion

		#region IDisposable 成员

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// On the finalizer path (disposing false) the access object is not touched, but an owned
		/// connection is still disposed.
		/// </summary>
		private void Dispose(bool disposing)
		{
			if (!this.disposed)
			{
				if (disposing)
				{
					qtbl_super_boomlightAccess.Dispose();
				}

				if (selfConn && connection != null)
				{
					connection.Dispose();
				}
			}
			this.disposed = true;
		}

		~Qtbl_super_boomlightRules()
		{
			Dispose(false);
		}

		#endregion

		#region 本类主方法

		/// <summary>
		/// Copies all fifteen value fields into a new row of a fresh dataset and passes it to the
		/// access object's Insert; ID is not set here. Returns true or throws.
		/// </summary>
		public bool Add()
		{
			bool ret = false;
			Qtbl_super_boomlightData ds = new Qtbl_super_boomlightData();

			try
			{
				DataRow dr = ds.Tables[0].NewRow();
				
				dr["W120"] = w120;
				dr["Length"] = length;
				dr["W0"] = w0;
				dr["W0_Range"] = w0_range;
				dr["W180_Range"] = w180_range;
				dr["RearWeight"] = rearweight;
				dr["BodyWork"] = bodywork;
				dr["W120_Range"] = w120_range;
				dr["W60"] = w60;
				dr["W230"] = w230;
				dr["W60_Range"] = w60_range;
				dr["Range"] = range;
				dr["W230_Range"] = w230_range;
				dr["SuperRadius"] = superradius;
				dr["W180"] = w180;
				
				// The row must be added to the table before the insert so the access object sees
				// it in the dataset.
				ds.Tables[0].Rows.Add(dr);
				qtbl_super_boomlightAccess.Insert(ds);
				
				// Reads the generated key back from the same DataRow; if it is still DBNull,
				// Convert.ToInt32 throws InvalidCastException.
				id = Convert.ToInt32(dr["ID"]);
				
				ret = true;
			}
			catch(Exception ex)
			{
				throw ex;
			}

			return ret;
		}
		
		/// <summary>
		/// Identical to Add except that the dataset is passed to InsertDefault instead of Insert.
		/// </summary>
		public bool Insert()
		{
			bool ret = false;
			Qtbl_super_boomlightData ds = new Qtbl_super_boomlightData();

			try
			{
				DataRow dr = ds.Tables[0].NewRow();
				
				dr["W120"] = w120;
				dr["Length"] = length;
				dr["W0"] = w0;
				dr["W0_Range"] = w0_range;
				dr["W180_Range"] = w180_range;
				dr["RearWeight"] = rearweight;
				dr["BodyWork"] = bodywork;
				dr["W120_Range"] = w120_range;
				dr["W60"] = w60;
				dr["W230"] = w230;
				dr["W60_Range"] = w60_range;
				dr["Range"] = range;
				dr["W230_Range"] = w230_range;
				dr["SuperRadius"] = superradius;
				dr["W180"] = w180;
				
				ds.Tables[0].Rows.Add(dr);
				qtbl_super_boomlightAccess.InsertDefault(ds);
				
				id = Convert.ToInt32(dr["ID"]);
				
				ret = true;
			}
			catch(Exception ex)
			{
				throw ex;
			}

			return ret;
		}
		
		/// <summary>
		/// Passes empty strings for all three filters; like the other overloads it returns null,
		/// not an empty dataset, when there are no rows.
		/// </summary>
		public Qtbl_super_boomlightData GetRowAll()
		{
			try
			{
				Qtbl_super_boomlightData ds = qtbl_super_boomlightAccess.GetRowAll("","","");
				
				if(ds.Tables[0].Rows.Count > 0)
					return ds;
				else
					return null;
			}
			catch(Exception ex)
			{
				throw ex;
			}
		}
		
		/// <summary>
		/// Hands the three strings unchanged to the access object and returns null on zero rows.
		/// </summary>
		public Qtbl_super_boomlightData GetRowAll(string topcount, string whereList, string orderList)
		{
			try
			{
				Qtbl_super_boomlightData ds = qtbl_super_boomlightAccess.GetRowAll(topcount, whereList, orderList);
				
				if(ds.Tables[0].Rows.Count > 0)
					return ds;
				else
					return null;
			}
			catch(Exception ex)
			{
				throw ex;
			}
		}
		
		/// <summary>
		/// Runs caller-supplied SQL text through the access object; only the first table's row
		/// count decides between the dataset and null.
		/// </summary>
		public DataSet GetRowAll(string strSQL)
		{
			try
			{
				DataSet ds = qtbl_super_boomlightAccess.GetRowAll(strSQL);

				if(ds.Tables[0].Rows.Count > 0)
					return ds;
				else
					return null;
			}
			catch(Exception ex)
			{
				throw ex;
			}
		}
		
		/// <summary>
		/// Loads the first matching row into the fields and returns true; with no row it returns
		/// false and leaves every field as it was.
		/// </summary>
		public bool GetRow(int ID)
		{
			bool ret = false;
			
			try
			{
				Qtbl_super_boomlightData qtbl_super_boomlightData = qtbl_super_boomlightAccess.GetRow(ID);
				
				if(qtbl_super_boomlightData.Tables[0].Rows.Count > 0)
				{
					DataRow dataRow = qtbl_super_boomlightData.Tables[0].Rows[0];
					
					// Each column is tested for DBNull separately, so a row whose W60 is DBNull
					// and Range is 12.5 sets w60 to 0 and range to 12.5.
					if(dataRow["W120"] == DBNull.Value)
						w120 = 0;
					else
						w120 = Convert.ToDouble(dataRow["W120"]);

					if(dataRow["Length"] == DBNull.Value)
						length = 0;
					else
						length = Convert.ToDouble(dataRow["Length"]);

					if(dataRow["W0"] == DBNull.Value)
						w0 = 0;
					else
						w0 = Convert.ToDouble(dataRow["W0"]);

					if(dataRow["W0_Range"] == DBNull.Value)
						w0_range = 0;
					else
						w0_range = Convert.ToDouble(dataRow["W0_Range"]);

					if(dataRow["W180_Range"] == DBNull.Value)
						w180_range = 0;
					else
						w180_range = Convert.ToDouble(dataRow["W180_Range"]);

					if(dataRow["RearWeight"] == DBNull.Value)
						rearweight = 0;
					else
						rearweight = Convert.ToDouble(dataRow["RearWeight"]);

					if(dataRow["BodyWork"] == DBNull.Value)
						bodywork = 0;
					else
						bodywork = Convert.ToDouble(dataRow["BodyWork"]);

					if(dataRow["W120_Range"] == DBNull.Value)
						w120_range = 0;
					else
						w120_range = Convert.ToDouble(dataRow["W120_Range"]);

					if(dataRow["W60"] == DBNull.Value)
						w60 = 0;
					else
						w60 = Convert.ToDouble(dataRow["W60"]);

					// The key itself is also reloaded, so a later Modify targets the row just
					// read.
					if(dataRow["ID"] == DBNull.Value)
						id = 0;
					else
						id = Convert.ToInt32(dataRow["ID"]);

					if(dataRow["W230"] == DBNull.Value)
						w230 = 0;
					else
						w230 = Convert.ToDouble(dataRow["W230"]);

					if(dataRow["W60_Range"] == DBNull.Value)
						w60_range = 0;
					else
						w60_range = Convert.ToDouble(dataRow["W60_Range"]);

					if(dataRow["Range"] == DBNull.Value)
						range = 0;
					else
						range = Convert.ToDouble(dataRow["Range"]);

					if(dataRow["W230_Range"] == DBNull.Value)
						w230_range = 0;
					else
						w230_range = Convert.ToDouble(dataRow["W230_Range"]);

					if(dataRow["SuperRadius"] == DBNull.Value)
						superradius = 0;
					else
						superradius = Convert.ToDouble(dataRow["SuperRadius"]);

					if(dataRow["W180"] == DBNull.Value)
						w180 = 0;
					else
						w180 = Convert.ToDouble(dataRow["W180"]);

					ret = true;
				}
			}
			catch(Exception ex)
			{
				throw ex;
			}
			
			return ret;
		}
		
		/// <summary>
		/// Re-reads the row keyed by the current id, overwrites all fifteen values from the fields
		/// and sends it to Update; a missing row throws, so the method never returns false.
		/// </summary>
		public bool Modify()
		{
			bool ret = false;
			
			try
			{
				Qtbl_super_boomlightData qtbl_super_boomlightData = qtbl_super_boomlightAccess.GetRow(id);
				
				if(qtbl_super_boomlightData.Tables[0].Rows.Count > 0)
				{
					DataRow dataRow = qtbl_super_boomlightData.Tables[0].Rows[0];
					
					// BeginEdit and EndEdit group the fifteen assignments into one edit of the row
					// before it is handed to Update.
					dataRow.BeginEdit();
						
					dataRow["W120"] = w120;
					dataRow["Length"] = length;
					dataRow["W0"] = w0;
					dataRow["W0_Range"] = w0_range;
					dataRow["W180_Range"] = w180_range;
					dataRow["RearWeight"] = rearweight;
					dataRow["BodyWork"] = bodywork;
					dataRow["W120_Range"] = w120_range;
					dataRow["W60"] = w60;
					dataRow["W230"] = w230;
					dataRow["W60_Range"] = w60_range;
					dataRow["Range"] = range;
					dataRow["W230_Range"] = w230_range;
					dataRow["SuperRadius"] = superradius;
					dataRow["W180"] = w180;
				
					dataRow.EndEdit();
					qtbl_super_boomlightAccess.Update(qtbl_super_boomlightData);

					ret = true;
				}
				else
				{
					throw(new Exception("该条记录不存在！"));
				}
			}
			catch(Exception ex)
			{
				throw ex;
			}
			
			return ret;
		}
		
		/// <summary>
		/// Fetches the row first so the dataset holds it; a missing row throws.
		/// </summary>
		public bool Delete(int ID)
		{
			bool ret = false;
			
			try
			{
				Qtbl_super_boomlightData qtbl_super_boomlightData = qtbl_super_boomlightAccess.GetRow(ID);
				
				if(qtbl_super_boomlightData.Tables[0].Rows.Count > 0)
				{
					DataRow dataRow = qtbl_super_boomlightData.Tables[0].Rows[0];
					// Delete only marks the row as deleted in the dataset; the access object's
					// Delete call is what acts on the stored row.
					dataRow.Delete();
					qtbl_super_boomlightAccess.Delete(qtbl_super_boomlightData);

					ret = true;
				}
				else
				{
					throw(new Exception("该条记录不存在！"));
				}
			}
			catch(Exception ex)
			{
				throw ex;
			}
			
			return ret;
		}
		
		/// <summary>
		/// Same field loading as GetRow, but the row comes from the access object's
		/// GetRowByIdentity.
		/// </summary>
		public bool GetRowByIdentity(int ID)
		{
			bool ret = false;
			
			try
			{
				Qtbl_super_boomlightData qtbl_super_boomlightData = qtbl_super_boomlightAccess.GetRowByIdentity(ID);
				
				if(qtbl_super_boomlightData.Tables[0].Rows.Count > 0)
				{
					DataRow dataRow = qtbl_super_boomlightData.Tables[0].Rows[0];
					
					if(dataRow["W120"] == DBNull.Value)
						w120 = 0;
					else
						w120 = Convert.ToDouble(dataRow["W120"]);

					if(dataRow["Length"] == DBNull.Value)
						length = 0;
					else
						length = Convert.ToDouble(dataRow["Length"]);

					if(dataRow["W0"] == DBNull.Value)
						w0 = 0;
					else
						w0 = Convert.ToDouble(dataRow["W0"]);

					if(dataRow["W0_Range"] == DBNull.Value)
						w0_range = 0;
					else
						w0_range = Convert.ToDouble(dataRow["W0_Range"]);

					if(dataRow["W180_Range"] == DBNull.Value)
						w180_range = 0;
					else
						w180_range = Convert.ToDouble(dataRow["W180_Range"]);

					if(dataRow["RearWeight"] == DBNull.Value)
						rearweight = 0;
					else
						rearweight = Convert.ToDouble(dataRow["RearWeight"]);

					if(dataRow["BodyWork"] == DBNull.Value)
						bodywork = 0;
					else
						bodywork = Convert.ToDouble(dataRow["BodyWork"]);

					if(dataRow["W120_Range"] == DBNull.Value)
						w120_range = 0;
					else
						w120_range = Convert.ToDouble(dataRow["W120_Range"]);

					if(dataRow["W60"] == DBNull.Value)
						w60 = 0;
					else
						w60 = Convert.ToDouble(dataRow["W60"]);

					if(dataRow["ID"] == DBNull.Value)
						id = 0;
					else
						id = Convert.ToInt32(dataRow["ID"]);

					if(dataRow["W230"] == DBNull.Value)
						w230 = 0;
					else
						w230 = Convert.ToDouble(dataRow["W230"]);

					if(dataRow["W60_Range"] == DBNull.Value)
						w60_range = 0;
					else
						w60_range = Convert.ToDouble(dataRow["W60_Range"]);

					if(dataRow["Range"] == DBNull.Value)
						range = 0;
					else
						range = Convert.ToDouble(dataRow["Range"]);

					if(dataRow["W230_Range"] == DBNull.Value)
						w230_range = 0;
					else
						w230_range = Convert.ToDouble(dataRow["W230_Range"]);

					if(dataRow["SuperRadius"] == DBNull.Value)
						superradius = 0;
					else
						superradius = Convert.ToDouble(dataRow["SuperRadius"]);

					if(dataRow["W180"] == DBNull.Value)
						w180 = 0;
					else
						w180 = Convert.ToDouble(dataRow["W180"]);

					ret = true;
				}
			}
			catch(Exception ex)
			{
				throw ex;
			}
			
			return ret;
		}
		
		/// <summary>
		/// Same steps as Modify, but it fetches with GetRowByIdentity and saves with
		/// UpdateByIdentity, still keyed by the id field.
		/// </summary>
		public bool ModifyByIdentity()
		{
			bool ret = false;
			
			try
			{
				Qtbl_super_boomlightData qtbl_super_boomlightData = qtbl_super_boomlightAccess.GetRowByIdentity(id);
				
				if(qtbl_super_boomlightData.Tables[0].Rows.Count > 0)
				{
					DataRow dataRow = qtbl_super_boomlightData.Tables[0].Rows[0];
					
					dataRow.BeginEdit();
						
					dataRow["W120"] = w120;
					dataRow["Length"] = length;
					dataRow["W0"] = w0;
					dataRow["W0_Range"] = w0_range;
					dataRow["W180_Range"] = w180_range;
					dataRow["RearWeight"] = rearweight;
					dataRow["BodyWork"] = bodywork;
					dataRow["W120_Range"] = w120_range;
					dataRow["W60"] = w60;
					dataRow["W230"] = w230;
					dataRow["W60_Range"] = w60_range;
					dataRow["Range"] = range;
					dataRow["W230_Range"] = w230_range;
					dataRow["SuperRadius"] = superradius;
					dataRow["W180"] = w180;
				
					dataRow.EndEdit();
					qtbl_super_boomlightAccess.UpdateByIdentity(qtbl_super_boomlightData);

					ret = true;
				}
				else
				{
					throw(new Exception("该条记录不存在！"));
				}
			}
			catch(Exception ex)
			{
				throw ex;
			}
			
			return ret;
		}
		
		/// <summary>
		/// Same steps as Delete, using GetRowByIdentity to fetch and DeleteByIdentity to remove; a
		/// missing row throws.
		/// </summary>
		public bool DeleteByIdentity(int ID)
		{
			bool ret = false;
			
			try
			{
				Qtbl_super_boomlightData qtbl_super_boomlightData = qtbl_super_boomlightAccess.GetRowByIdentity(ID);
				
				if(qtbl_super_boomlightData.Tables[0].Rows.Count > 0)
				{
					DataRow dataRow = qtbl_super_boomlightData.Tables[0].Rows[0];
					dataRow.Delete();
					qtbl_super_boomlightAccess.DeleteByIdentity(qtbl_super_boomlightData);

					ret = true;
				}
				else
				{
					throw(new Exception("该条记录不存在！"));
				}
			}
			catch(Exception ex)
			{
				throw ex;
			}
			
			return ret;
		}
	
		#endregion
	}
}

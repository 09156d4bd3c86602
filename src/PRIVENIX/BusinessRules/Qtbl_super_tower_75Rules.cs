/*
 * Wraps one row of a table with fourteen double columns and an integer ID, holding it in private
 * fields and moving it to and from a Qtbl_super_tower_75Data set through a
 * Qtbl_super_tower_75Access object. Callers set properties and then call Add or Insert, or load a
 * row with GetRow or GetRowByIdentity and then call Modify or ModifyByIdentity. Those two write
 * back to the row whose key is in the id field. The Delete methods and GetRowAll overloads work
 * from their arguments alone and leave the fields as they are. The connection and optional
 * transaction reach the access object through the constructors or setters, and Dispose disposes
 * the connection only when this object opened it.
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
	/// Instances keep state: field values persist between calls, so one instance acts as the buffer
	/// for a read, edit and write cycle on a single row.
	/// </summary>
	public class Qtbl_super_tower_75Rules:IDisposable
	{
		#region IDisposable 成员
		public void Dispose()
		{
			// Clean up all memory resource that use .Dispose method
			Dispose(true);
		    //协助垃圾回收程序（GC）
			GC.SuppressFinalize(this);

		}
		/// <summary>
		/// disposing is true when called from Dispose and false from the finalizer. Only the true
		/// path disposes the access object, while an owned connection is disposed on either path.
		/// Setting the disposed flag makes any later call do nothing.
		/// </summary>
		private void Dispose(bool disposing)
		{
			if(!disposed)
			{
				if(disposing)
				{
					// Clean up all memory resource that use .Dispose method
					qtbl_super_tower_75Access.Dispose();
				}
				// Clean up all unmanaged memory resource
				if(selfConn && connection!=null)
				{
					connection.Dispose();
				}
			}
			disposed = true;
		}

		// Applied when isn't disposed the component
		~Qtbl_super_tower_75Rules()
		{
			// Passes false so the access object is not touched from the finalizer.
			Dispose(false);
		}
		#endregion

		#region public Property
		public double W120
		{
			get{ return w120;}
			set{ w120 = value;}
		}
		public double BoomLength
		{
			get{ return boomlength;}
			set{ boomlength = value;}
		}
		public double W0
		{
			get{ return w0;}
			set{ w0 = value;}
		}
		public double W0_Range
		{
			get{ return w0_range;}
			set{ w0_range = value;}
		}
		public double W180_Range
		{
			get{ return w180_range;}
			set{ w180_range = value;}
		}
		public double RearWeight
		{
			get{ return rearweight;}
			set{ rearweight = value;}
		}
		public double BodyWork
		{
			get{ return bodywork;}
			set{ bodywork = value;}
		}
		public double W120_Range
		{
			get{ return w120_range;}
			set{ w120_range = value;}
		}
		public double W60
		{
			get{ return w60;}
			set{ w60 = value;}
		}
		/// <summary>
		/// Setting ID before Modify or ModifyByIdentity picks which stored row they overwrite. Add
		/// and Insert replace it with the key read back from the new row.
		/// </summary>
		public int ID
		{
			get{ return id;}
			set{ id = value;}
		}
		public double W60_Range
		{
			get{ return w60_range;}
			set{ w60_range = value;}
		}
		public double TowerLength
		{
			get{ return towerlength;}
			set{ towerlength = value;}
		}
		public double Range
		{
			get{ return range;}
			set{ range = value;}
		}
		public double SuperRadius
		{
			get{ return superradius;}
			set{ superradius = value;}
		}
		public double W180
		{
			get{ return w180;}
			set{ w180 = value;}
		}
		#endregion

		#region Variable

		private double w120 = 0;
		private double boomlength = 0;
		private double w0 = 0;
		private double w0_range = 0;
		private double w180_range = 0;
		private double rearweight = 0;
		private double bodywork = 0;
		private double w120_range = 0;
		private double w60 = 0;
		/// <summary>
		/// Key of the current row. It is 0 until Add, Insert, GetRow, GetRowByIdentity or the ID
		/// setter fills it, and it is the key Modify and ModifyByIdentity look up.
		/// </summary>
		private int id = 0;
		private double w60_range = 0;
		private double towerlength = 0;
		private double range = 0;
		private double superradius = 0;
		private double w180 = 0;
		private Qtbl_super_tower_75Access qtbl_super_tower_75Access = null;
		private System.Data.SqlServerCe.SqlCeConnection connection = null;
		private System.Data.SqlServerCe.SqlCeTransaction transaction = null;
		/// <summary>
		/// True only when the bool constructor was asked to open its own connection. Dispose uses
		/// it to decide whether this object owns, and so disposes, the connection.
		/// </summary>
		private bool selfConn = false;
		private bool disposed = false;

		#endregion

		#region Constructor
		public Qtbl_super_tower_75Rules():this(false)
		{
		}
		/// <summary>
		/// With selfConn true, opens a connection from AppConfiguration.ConnectionString at once
		/// and hands it to the access object. With false, no connection is created or assigned
		/// here, so one can be supplied later through the Connection property.
		/// </summary>
		public Qtbl_super_tower_75Rules(bool selfConn)
		{
			qtbl_super_tower_75Access = new Qtbl_super_tower_75Access();
			this.selfConn = selfConn;
			if(this.selfConn)
			{
				connection = new System.Data.SqlServerCe.SqlCeConnection(AppConfiguration.ConnectionString);
				connection.Open();
				qtbl_super_tower_75Access.Connection = connection;
			}
		}
		/// <summary>
		/// Uses the caller's connection. selfConn stays false, so Dispose leaves that connection
		/// for the caller to dispose.
		/// </summary>
		public Qtbl_super_tower_75Rules(System.Data.SqlServerCe.SqlCeConnection connection)
		{
			qtbl_super_tower_75Access = new Qtbl_super_tower_75Access();
			this.connection = connection;
			qtbl_super_tower_75Access.Connection = this.connection;
		}
		/// <summary>
		/// Chains to the connection constructor first, so the access object already has its
		/// connection when the transaction is assigned.
		/// </summary>
		public Qtbl_super_tower_75Rules(System.Data.SqlServerCe.SqlCeConnection connection,System.Data.SqlServerCe.SqlCeTransaction transaction):
			this(connection)
		{
			this.transaction = transaction;
			qtbl_super_tower_75Access.Transaction = this.transaction;
		}
		/// <summary>
		/// Write-only. The setter stores the value and forwards it to the access object so both
		/// refer to the same connection; the Transaction setter below works the same way.
		/// </summary>
		public System.Data.SqlServerCe.SqlCeConnection Connection
		{
			set
			{
				connection = value;
				qtbl_super_tower_75Access.Connection = connection;
			}
		}
		public System.Data.SqlServerCe.SqlCeTransaction Transaction
		{
			set
			{
				transaction = value;
				qtbl_super_tower_75Access.Transaction = transaction;
			}
		}
		#endregion

		#region Add qtbl_super_tower_75
		// add new qtbl_super_tower_75
		public bool Add()
		{
			bool ret = false;		
			PRIVENIX.Common.Data.Qtbl_super_tower_75Data tQtbl_super_tower_75Data = new Qtbl_super_tower_75Data();
			try
			{			
				// Builds a one-row set from the current fields. ID is never written here, so the
				// new row's key comes from the table or the insert.
				DataRow nr = tQtbl_super_tower_75Data.Tables[0].NewRow();
				nr["W120"] = w120;
				nr["BoomLength"] = boomlength;
				nr["W0"] = w0;
				nr["W0_Range"] = w0_range;
				nr["W180_Range"] = w180_range;
				nr["RearWeight"] = rearweight;
				nr["BodyWork"] = bodywork;
				nr["W120_Range"] = w120_range;
				nr["W60"] = w60;
				nr["W60_Range"] = w60_range;
				nr["TowerLength"] = towerlength;
				nr["Range"] = range;
				nr["SuperRadius"] = superradius;
				nr["W180"] = w180;
				tQtbl_super_tower_75Data.Tables[0].Rows.Add(nr);
				qtbl_super_tower_75Access.Insert(tQtbl_super_tower_75Data);
				// Reads the key from the same row after the insert. This yields the new key only
				// if the access layer filled that row's ID column; Convert.ToInt32 throws on
				// DBNull.
				id = Convert.ToInt32(nr["ID"]);
				ret =  true;
			}
			catch( Exception e )
			{
				throw e;
			}
			return ret;
		}
		/// <summary>
		/// Builds the row exactly as Add does, but hands the set to InsertDefault instead of Insert
		/// on the access object.
		/// </summary>
		public bool Insert()
		{
			bool ret = false;		
			PRIVENIX.Common.Data.Qtbl_super_tower_75Data tQtbl_super_tower_75Data = new Qtbl_super_tower_75Data();
			try
			{			
				DataRow nr = tQtbl_super_tower_75Data.Tables[0].NewRow();
				nr["W120"] = w120;
				nr["BoomLength"] = boomlength;
				nr["W0"] = w0;
				nr["W0_Range"] = w0_range;
				nr["W180_Range"] = w180_range;
				nr["RearWeight"] = rearweight;
				nr["BodyWork"] = bodywork;
				nr["W120_Range"] = w120_range;
				nr["W60"] = w60;
				nr["W60_Range"] = w60_range;
				nr["TowerLength"] = towerlength;
				nr["Range"] = range;
				nr["SuperRadius"] = superradius;
				nr["W180"] = w180;
				tQtbl_super_tower_75Data.Tables[0].Rows.Add(nr);
				qtbl_super_tower_75Access.InsertDefault(tQtbl_super_tower_75Data);
				id = Convert.ToInt32(nr["ID"]);
				ret =  true;
			}
			catch( Exception e )
			{
				throw e;
			}
			return ret;
		}
		/// <summary>
		/// Fetches with empty top, where and order arguments. It returns null rather than an empty
		/// set when no rows come back, so callers must check for null before reading Tables[0].
		/// </summary>
		public Qtbl_super_tower_75Data GetRowAll()
		{
			try
			{
				Qtbl_super_tower_75Data tQtbl_super_tower_75Data = qtbl_super_tower_75Access.GetRowAll("","","");		
				if  (tQtbl_super_tower_75Data.Tables[0].Rows.Count >0 )
				{
					return tQtbl_super_tower_75Data;
				}
				return null;
			}
			catch(Exception e)
			{
				throw e;
			}
		}

		/// <summary>
		/// Passes topcount, whereList and orderList unchanged to the access layer, with the same
		/// null-on-zero-rows rule.
		/// </summary>
		public Qtbl_super_tower_75Data GetRowAll(string topcount,string whereList, string orderList)
		{
			try
			{
				Qtbl_super_tower_75Data tQtbl_super_tower_75Data = qtbl_super_tower_75Access.GetRowAll(topcount,whereList, orderList);
				if  (tQtbl_super_tower_75Data.Tables[0].Rows.Count >0 )
					{
					return tQtbl_super_tower_75Data;
					}
				return null;
			}
			catch(Exception e)
			{
				throw e;
			}
		}

		/// <summary>
		/// Runs strSQL through the access layer and returns a plain DataSet, or null when its first
		/// table has no rows.
		/// </summary>
		public DataSet GetRowAll(string strSQL)
		{
			try
			{
				DataSet tQtbl_super_tower_75Data = qtbl_super_tower_75Access.GetRowAll(strSQL);
				if  (tQtbl_super_tower_75Data.Tables[0].Rows.Count >0 )
				{
					return tQtbl_super_tower_75Data;
				}
				return null;
			}
			catch(Exception e)
			{
				throw e;
			}
		}
		#endregion

		#region Query qtbl_super_tower_75
		// query a qtbl_super_tower_75 row.
		public bool GetRow(int ID)
		{
			// Returns false and leaves every field unchanged when no row matches ID. Otherwise it
			// copies the first row into the fields and returns true.
			bool ret = false;
			try
			{
				Qtbl_super_tower_75Data tQtbl_super_tower_75Data = qtbl_super_tower_75Access.GetRow(ID);
				if(tQtbl_super_tower_75Data.Tables[0].Rows.Count>0)
				{
					// Each DBNull column becomes 0 in its field, so a stored null and a stored 0
					// load alike. For example, BoomLength null and W60 12.5 give boomlength 0 and
					// w60 12.5.
					DataRow dr = tQtbl_super_tower_75Data.Tables[0].Rows[0];
					//w120
					if(dr["W120"]==System.DBNull.Value)
					w120 = 0;
					else
					w120 = Convert.ToDouble(dr["W120"]);
					//boomlength
					if(dr["BoomLength"]==System.DBNull.Value)
					boomlength = 0;
					else
					boomlength = Convert.ToDouble(dr["BoomLength"]);
					//w0
					if(dr["W0"]==System.DBNull.Value)
					w0 = 0;
					else
					w0 = Convert.ToDouble(dr["W0"]);
					//w0_range
					if(dr["W0_Range"]==System.DBNull.Value)
					w0_range = 0;
					else
					w0_range = Convert.ToDouble(dr["W0_Range"]);
					//w180_range
					if(dr["W180_Range"]==System.DBNull.Value)
					w180_range = 0;
					else
					w180_range = Convert.ToDouble(dr["W180_Range"]);
					//rearweight
					if(dr["RearWeight"]==System.DBNull.Value)
					rearweight = 0;
					else
					rearweight = Convert.ToDouble(dr["RearWeight"]);
					//bodywork
					if(dr["BodyWork"]==System.DBNull.Value)
					bodywork = 0;
					else
					bodywork = Convert.ToDouble(dr["BodyWork"]);
					//w120_range
					if(dr["W120_Range"]==System.DBNull.Value)
					w120_range = 0;
					else
					w120_range = Convert.ToDouble(dr["W120_Range"]);
					//w60
					if(dr["W60"]==System.DBNull.Value)
					w60 = 0;
					else
					w60 = Convert.ToDouble(dr["W60"]);
					//id
					if(dr["ID"]==System.DBNull.Value)
					id = 0;
					else
					id = Convert.ToInt32(dr["ID"]);
					//w60_range
					if(dr["W60_Range"]==System.DBNull.Value)
					w60_range = 0;
					else
					w60_range = Convert.ToDouble(dr["W60_Range"]);
					//towerlength
					if(dr["TowerLength"]==System.DBNull.Value)
					towerlength = 0;
					else
					towerlength = Convert.ToDouble(dr["TowerLength"]);
					//range
					if(dr["Range"]==System.DBNull.Value)
					range = 0;
					else
					range = Convert.ToDouble(dr["Range"]);
					//superradius
					if(dr["SuperRadius"]==System.DBNull.Value)
					superradius = 0;
					else
					superradius = Convert.ToDouble(dr["SuperRadius"]);
					//w180
					if(dr["W180"]==System.DBNull.Value)
					w180 = 0;
					else
					w180 = Convert.ToDouble(dr["W180"]);
					ret = true;
				}
			}
			catch( Exception e )
			{
				throw e;
			}
			return ret;
		}
		#endregion

		#region Modify qtbl_super_tower_75
		/// <summary>
		/// Looks the row up by the id field, not by an argument, so GetRow, Add or the ID setter
		/// must have set it first. The method either updates and returns true or throws, so it
		/// never returns false.
		/// </summary>
		public bool Modify()
		{
			bool ret = false;
			try
			{	
				Qtbl_super_tower_75Data tQtbl_super_tower_75Data = qtbl_super_tower_75Access.GetRow(id);		
				if(tQtbl_super_tower_75Data.Tables[0].Rows.Count>0)
				{
					DataRow nr = tQtbl_super_tower_75Data.Tables[0].Rows[0];
					// Fields are written into the fetched row between BeginEdit and EndEdit, and
					// then the whole set goes to Update. ID is not written, so the row keeps the
					// key it was fetched with.
					nr.BeginEdit();
					nr["W120"] = w120;
					nr["BoomLength"] = boomlength;
					nr["W0"] = w0;
					nr["W0_Range"] = w0_range;
					nr["W180_Range"] = w180_range;
					nr["RearWeight"] = rearweight;
					nr["BodyWork"] = bodywork;
					nr["W120_Range"] = w120_range;
					nr["W60"] = w60;
					nr["W60_Range"] = w60_range;
					nr["TowerLength"] = towerlength;
					nr["Range"] = range;
					nr["SuperRadius"] = superradius;
					nr["W180"] = w180;
					nr.EndEdit();
					qtbl_super_tower_75Access.Update(tQtbl_super_tower_75Data);
					ret =  true;
				}
				else
				{
					// A missing row is reported as a plain Exception whose message says the record
					// does not exist.
					throw new System.Exception("该条记录不存在！");
				}
			}
			catch( Exception e )
			{
				throw e;
			}
			return ret;
		}
		#endregion

		#region Delete qtbl_super_tower_75
		/// <summary>
		/// Fetches by the ID argument, marks the row deleted in its DataTable, then passes the set
		/// to the access layer's Delete. It returns true or throws, never false, and this object's
		/// fields, id included, stay unchanged.
		/// </summary>
		public bool Delete(int ID)
		{
			bool ret = false;
			try
			{
				Qtbl_super_tower_75Data tQtbl_super_tower_75Data = qtbl_super_tower_75Access.GetRow(ID);		
				if(tQtbl_super_tower_75Data.Tables[0].Rows.Count>0)
				{
					DataRow dr = tQtbl_super_tower_75Data.Tables[0].Rows[0];
					dr.Delete();
					qtbl_super_tower_75Access.Delete(tQtbl_super_tower_75Data);	
					ret = true;
				}
				else
				{
					throw new System.Exception("该条记录不存在！");
				}
			}
			catch( Exception e )
			{
				throw e;
			}
			return ret;
		}
		#endregion
		
		#region ByIdentity
		#region Query qtbl_super_tower_75
		// query a qtbl_super_tower_75 row.
		public bool GetRowByIdentity(int ID)
		{
			bool ret = false;
			try
			{
				// Copies fields as GetRow does, but fetches through GetRowByIdentity. DBNull
				// columns again become 0, and no match returns false with the fields untouched.
				Qtbl_super_tower_75Data tQtbl_super_tower_75Data = qtbl_super_tower_75Access.GetRowByIdentity(ID);
				if(tQtbl_super_tower_75Data.Tables[0].Rows.Count>0)
				{
					DataRow dr = tQtbl_super_tower_75Data.Tables[0].Rows[0];
					//w120
					if(dr["W120"]==System.DBNull.Value)
					w120 = 0;
					else
					w120 = Convert.ToDouble(dr["W120"]);
					//boomlength
					if(dr["BoomLength"]==System.DBNull.Value)
					boomlength = 0;
					else
					boomlength = Convert.ToDouble(dr["BoomLength"]);
					//w0
					if(dr["W0"]==System.DBNull.Value)
					w0 = 0;
					else
					w0 = Convert.ToDouble(dr["W0"]);
					//w0_range
					if(dr["W0_Range"]==System.DBNull.Value)
					w0_range = 0;
					else
					w0_range = Convert.ToDouble(dr["W0_Range"]);
					//w180_range
					if(dr["W180_Range"]==System.DBNull.Value)
					w180_range = 0;
					else
					w180_range = Convert.ToDouble(dr["W180_Range"]);
					//rearweight
					if(dr["RearWeight"]==System.DBNull.Value)
					rearweight = 0;
					else
					rearweight = Convert.ToDouble(dr["RearWeight"]);
					//bodywork
					if(dr["BodyWork"]==System.DBNull.Value)
					bodywork = 0;
					else
					bodywork = Convert.ToDouble(dr["BodyWork"]);
					//w120_range
					if(dr["W120_Range"]==System.DBNull.Value)
					w120_range = 0;
					else
					w120_range = Convert.ToDouble(dr["W120_Range"]);
					//w60
					if(dr["W60"]==System.DBNull.Value)
					w60 = 0;
					else
					w60 = Convert.ToDouble(dr["W60"]);
					//id
					if(dr["ID"]==System.DBNull.Value)
					id = 0;
					else
					id = Convert.ToInt32(dr["ID"]);
					//w60_range
					if(dr["W60_Range"]==System.DBNull.Value)
					w60_range = 0;
					else
					w60_range = Convert.ToDouble(dr["W60_Range"]);
					//towerlength
					if(dr["TowerLength"]==System.DBNull.Value)
					towerlength = 0;
					else
					towerlength = Convert.ToDouble(dr["TowerLength"]);
					//range
					if(dr["Range"]==System.DBNull.Value)
					range = 0;
					else
					range = Convert.ToDouble(dr["Range"]);
					//superradius
					if(dr["SuperRadius"]==System.DBNull.Value)
					superradius = 0;
					else
					superradius = Convert.ToDouble(dr["SuperRadius"]);
					//w180
					if(dr["W180"]==System.DBNull.Value)
					w180 = 0;
					else
					w180 = Convert.ToDouble(dr["W180"]);
					ret = true;
				}
			}
			catch( Exception e )
			{
				throw e;
			}
			return ret;
		}
		#endregion

		#region Modify qtbl_super_tower_75
		public bool ModifyByIdentity()
		{
			bool ret = false;
			try
			{	
				// Like Modify it is keyed by the id field and returns true or throws, but both the
				// lookup and the write go through the ByIdentity access methods.
				Qtbl_super_tower_75Data tQtbl_super_tower_75Data = qtbl_super_tower_75Access.GetRowByIdentity(id);		
				if(tQtbl_super_tower_75Data.Tables[0].Rows.Count>0)
				{
					DataRow nr = tQtbl_super_tower_75Data.Tables[0].Rows[0];
					nr.BeginEdit();
					nr["W120"] = w120;
					nr["BoomLength"] = boomlength;
					nr["W0"] = w0;
					nr["W0_Range"] = w0_range;
					nr["W180_Range"] = w180_range;
					nr["RearWeight"] = rearweight;
					nr["BodyWork"] = bodywork;
					nr["W120_Range"] = w120_range;
					nr["W60"] = w60;
					nr["W60_Range"] = w60_range;
					nr["TowerLength"] = towerlength;
					nr["Range"] = range;
					nr["SuperRadius"] = superradius;
					nr["W180"] = w180;
					nr.EndEdit();
					qtbl_super_tower_75Access.UpdateByIdentity(tQtbl_super_tower_75Data);
					ret =  true;
				}
				else
				{
					throw new System.Exception("该条记录不存在！");
				}
			}
			catch( Exception e )
			{
				throw e;
			}
			return ret;
		}
		#endregion

		#region Delete qtbl_super_tower_75
		public bool DeleteByIdentity(int ID)
		{
			bool ret = false;
			try
			{
				// Like Delete, but the row is fetched and removed through the ByIdentity access
				// methods.
				Qtbl_super_tower_75Data tQtbl_super_tower_75Data = qtbl_super_tower_75Access.GetRowByIdentity(ID);		
				if(tQtbl_super_tower_75Data.Tables[0].Rows.Count>0)
				{
					DataRow dr = tQtbl_super_tower_75Data.Tables[0].Rows[0];
					dr.Delete();
					qtbl_super_tower_75Access.DeleteByIdentity(tQtbl_super_tower_75Data);	
					ret = true;
				}
				else
				{
					throw new System.Exception("该条记录不存在！");
				}
			}
			catch( Exception e )
			{
				throw e;
			}
			return ret;
		}
		#endregion
		#endregion
	}
}

/*
 * Holds one row with an integer ID and an integer Type in two fields and moves it to and from a
 * SlanguageData set through a SlanguageAccess object. Add or Insert writes Type as a new row and
 * reads the key back into id. GetRow or GetRowByIdentity fills both fields from a stored row,
 * after which Modify or ModifyByIdentity writes Type back to the row keyed by id. The Delete
 * methods and GetRowAll overloads work from their arguments alone. Dispose disposes the connection
 * only when this object opened it.
 */
using System;
using System.Data;
using System.Data.SqlServerCe;
using PRIVENIX.DataAccess;
using PRIVENIX.Common.Data;
using PRIVENIX.Common;

namespace PRIVENIX.BusinessRules
{
	public class SlanguageRules:IDisposable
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
		/// Only the call from Dispose disposes slanguageAccess. An owned connection is disposed on
		/// either path, and the disposed flag turns later calls into no-ops.
		/// </summary>
		private void Dispose(bool disposing)
		{
			if(!disposed)
			{
				if(disposing)
				{
					// Clean up all memory resource that use .Dispose method
					slanguageAccess.Dispose();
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
		~SlanguageRules()
		{
			Dispose(false);
		}
		#endregion

		#region public Property
		public int ID
		{
			get{ return id;}
			set{ id = value;}
		}
		public int Type
		{
			get{ return type;}
			set{ type = value;}
		}
		#endregion

		#region Variable

		/// <summary>
		/// Key of the current row, and the key that Modify and ModifyByIdentity look up. It stays 0
		/// until a load, an insert or the ID setter fills it.
		/// </summary>
		private int id = 0;
		private int type = 0;
		private SlanguageAccess slanguageAccess = null;
		private System.Data.SqlServerCe.SqlCeConnection connection = null;
		private System.Data.SqlServerCe.SqlCeTransaction transaction = null;
		/// <summary>
		/// Set only by the bool constructor. When true, this object opened the connection and
		/// Dispose disposes it.
		/// </summary>
		private bool selfConn = false;
		private bool disposed = false;

		#endregion

		#region Constructor
		public SlanguageRules():this(false)
		{
		}
		/// <summary>
		/// With true, opens and assigns a connection built from AppConfiguration.ConnectionString.
		/// With false, nothing is assigned until the Connection setter is used.
		/// </summary>
		public SlanguageRules(bool selfConn)
		{
			slanguageAccess = new SlanguageAccess();
			this.selfConn = selfConn;
			if(this.selfConn)
			{
				connection = new System.Data.SqlServerCe.SqlCeConnection(AppConfiguration.ConnectionString);
				connection.Open();
				slanguageAccess.Connection = connection;
			}
		}
		/// <summary>
		/// The connection stays the caller's to dispose, because selfConn remains false.
		/// </summary>
		public SlanguageRules(System.Data.SqlServerCe.SqlCeConnection connection)
		{
			slanguageAccess = new SlanguageAccess();
			this.connection = connection;
			slanguageAccess.Connection = this.connection;
		}
		/// <summary>
		/// Chains to the connection constructor so the connection is set before the transaction.
		/// </summary>
		public SlanguageRules(System.Data.SqlServerCe.SqlCeConnection connection,System.Data.SqlServerCe.SqlCeTransaction transaction):
			this(connection)
		{
			this.transaction = transaction;
			slanguageAccess.Transaction = this.transaction;
		}
		public System.Data.SqlServerCe.SqlCeConnection Connection
		{
			set
			{
				connection = value;
				slanguageAccess.Connection = connection;
			}
		}
		public System.Data.SqlServerCe.SqlCeTransaction Transaction
		{
			set
			{
				transaction = value;
				slanguageAccess.Transaction = transaction;
			}
		}
		#endregion

		#region Add slanguage
		// add new slanguage
		public bool Add()
		{
			bool ret = false;		
			PRIVENIX.Common.Data.SlanguageData tSlanguageData = new SlanguageData();
			try
			{			
				DataRow nr = tSlanguageData.Tables[0].NewRow();
				nr["Type"] = type;
				tSlanguageData.Tables[0].Rows.Add(nr);
				slanguageAccess.Insert(tSlanguageData);
				// Only Type was written. The key is read back from the same row and becomes a
				// value only if the insert filled ID; Convert.ToInt32 throws on DBNull.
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
		/// Same as Add except that the set goes to InsertDefault.
		/// </summary>
		public bool Insert()
		{
			bool ret = false;		
			PRIVENIX.Common.Data.SlanguageData tSlanguageData = new SlanguageData();
			try
			{			
				DataRow nr = tSlanguageData.Tables[0].NewRow();
				nr["Type"] = type;
				tSlanguageData.Tables[0].Rows.Add(nr);
				slanguageAccess.InsertDefault(tSlanguageData);
				id = Convert.ToInt32(nr["ID"]);
				ret =  true;
			}
			catch( Exception e )
			{
				throw e;
			}
			return ret;
		}
		public SlanguageData GetRowAll()
		{
			try
			{
				SlanguageData tSlanguageData = slanguageAccess.GetRowAll("","","");		
				// An empty result becomes null rather than an empty set, in all three overloads.
				if  (tSlanguageData.Tables[0].Rows.Count >0 )
				{
					return tSlanguageData;
				}
				return null;
			}
			catch(Exception e)
			{
				throw e;
			}
		}

		public SlanguageData GetRowAll(string topcount,string whereList, string orderList)
		{
			try
			{
				SlanguageData tSlanguageData = slanguageAccess.GetRowAll(topcount,whereList, orderList);
				if  (tSlanguageData.Tables[0].Rows.Count >0 )
					{
					return tSlanguageData;
					}
				return null;
			}
			catch(Exception e)
			{
				throw e;
			}
		}

		public DataSet GetRowAll(string strSQL)
		{
			try
			{
				DataSet tSlanguageData = slanguageAccess.GetRowAll(strSQL);
				if  (tSlanguageData.Tables[0].Rows.Count >0 )
				{
					return tSlanguageData;
				}
				return null;
			}
			catch(Exception e)
			{
				throw e;
			}
		}
		#endregion

		#region Query slanguage
		// query a slanguage row.
		public bool GetRow(int ID)
		{
			// Returns false with both fields unchanged when no row matches. A DBNull column loads
			// as 0, so a row with Type null gives type 0, the same as a stored 0.
			bool ret = false;
			try
			{
				SlanguageData tSlanguageData = slanguageAccess.GetRow(ID);
				if(tSlanguageData.Tables[0].Rows.Count>0)
				{
					DataRow dr = tSlanguageData.Tables[0].Rows[0];
					//id
					if(dr["ID"]==System.DBNull.Value)
					id = 0;
					else
					id = Convert.ToInt32(dr["ID"]);
					//type
					if(dr["Type"]==System.DBNull.Value)
					type = 0;
					else
					type = Convert.ToInt32(dr["Type"]);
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

		#region Modify slanguage
		/// <summary>
		/// Keyed by the id field, which a prior load, insert or ID setter must supply. It writes
		/// only Type, then either returns true or throws when the row is missing.
		/// </summary>
		public bool Modify()
		{
			bool ret = false;
			try
			{	
				SlanguageData tSlanguageData = slanguageAccess.GetRow(id);		
				if(tSlanguageData.Tables[0].Rows.Count>0)
				{
					DataRow nr = tSlanguageData.Tables[0].Rows[0];
					nr.BeginEdit();
					nr["Type"] = type;
					nr.EndEdit();
					slanguageAccess.Update(tSlanguageData);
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

		#region Delete slanguage
		/// <summary>
		/// Uses the ID argument and leaves the fields alone. The row is marked deleted before the
		/// set goes to the access layer, and the method returns true or throws.
		/// </summary>
		public bool Delete(int ID)
		{
			bool ret = false;
			try
			{
				SlanguageData tSlanguageData = slanguageAccess.GetRow(ID);		
				if(tSlanguageData.Tables[0].Rows.Count>0)
				{
					DataRow dr = tSlanguageData.Tables[0].Rows[0];
					dr.Delete();
					slanguageAccess.Delete(tSlanguageData);	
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
		#region Query slanguage
		// query a slanguage row.
		public bool GetRowByIdentity(int ID)
		{
			bool ret = false;
			try
			{
				// Same loading as GetRow, fetched through GetRowByIdentity.
				SlanguageData tSlanguageData = slanguageAccess.GetRowByIdentity(ID);
				if(tSlanguageData.Tables[0].Rows.Count>0)
				{
					DataRow dr = tSlanguageData.Tables[0].Rows[0];
					//id
					if(dr["ID"]==System.DBNull.Value)
					id = 0;
					else
					id = Convert.ToInt32(dr["ID"]);
					//type
					if(dr["Type"]==System.DBNull.Value)
					type = 0;
					else
					type = Convert.ToInt32(dr["Type"]);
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

		#region Modify slanguage
		public bool ModifyByIdentity()
		{
			bool ret = false;
			try
			{	
				// Same as Modify, through the ByIdentity lookup and update.
				SlanguageData tSlanguageData = slanguageAccess.GetRowByIdentity(id);		
				if(tSlanguageData.Tables[0].Rows.Count>0)
				{
					DataRow nr = tSlanguageData.Tables[0].Rows[0];
					nr.BeginEdit();
					nr["Type"] = type;
					nr.EndEdit();
					slanguageAccess.UpdateByIdentity(tSlanguageData);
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

		#region Delete slanguage
		public bool DeleteByIdentity(int ID)
		{
			bool ret = false;
			try
			{
				// Same as Delete, through the ByIdentity lookup and delete.
				SlanguageData tSlanguageData = slanguageAccess.GetRowByIdentity(ID);		
				if(tSlanguageData.Tables[0].Rows.Count>0)
				{
					DataRow dr = tSlanguageData.Tables[0].Rows[0];
					dr.Delete();
					slanguageAccess.DeleteByIdentity(tSlanguageData);	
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

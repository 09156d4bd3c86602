/*
 * Holds one WorkIndex row as eight fields (seven double columns and an integer ID) and moves it to
 * and from the database through a private WorkIndexAccess object, using one-row WorkIndexData
 * sets. Callers either set the properties and call Add or Insert, or load a row with GetRow or
 * GetRowByIdentity. Modify and ModifyByIdentity then write the fields back to the row whose key is
 * in the id field. The connection either comes from the caller, through a constructor or the
 * Connection property, or is opened here when the bool constructor gets true. Only that
 * self-opened connection is closed on Dispose.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlServerCe;
using PRIVENIX.Common;
using PRIVENIX.Common.Data;
using PRIVENIX.DataAccess;

namespace PRIVENIX.BusinessRules
{
	public class WorkIndexRules : IDisposable 
	{
		public double WorkType
		{
			set{ worktype = value; }
			get{ return worktype; }
		}
		public double BoomLength
		{
			set{ boomlength = value; }
			get{ return boomlength; }
		}
		public double JibAngle
		{
			set{ jibangle = value; }
			get{ return jibangle; }
		}
		public double W0
		{
			set{ w0 = value; }
			get{ return w0; }
		}
		public double JibLength
		{
			set{ jiblength = value; }
			get{ return jiblength; }
		}
		public int ID
		{
			set{ id = value; }
			get{ return id; }
		}
		public double TowerLength
		{
			set{ towerlength = value; }
			get{ return towerlength; }
		}
		public double TowerAngle
		{
			set{ towerangle = value; }
			get{ return towerangle; }
		}
		/// <summary>
		/// Write-only: each set is passed straight on to the access object. selfConn is left
		/// unchanged, so a connection given here is never disposed by this object.
		/// </summary>
		public SqlCeConnection Connection
		{
			set 
			{ 
				connection = value; 
				workIndexAccess.Connection = connection;
			}
		}
		/// <summary>
		/// Write-only like Connection; the transaction is only forwarded to the access object and
		/// is neither committed nor disposed here.
		/// </summary>
		public SqlCeTransaction Transaction
		{
			set 
			{ 
				transaction = value; 
				workIndexAccess.Transaction = transaction;
			}
		}

		private double worktype = 0;
		private double boomlength = 0;
		private double jibangle = 0;
		private double w0 = 0;
		private double jiblength = 0;
		private int id = 0;
		private double towerlength = 0;
		private double towerangle = 0;
	
		/// <summary>
		/// Created in every constructor and disposed by Dispose(true); all database work in this
		/// class goes through it.
		/// </summary>
		private WorkIndexAccess workIndexAccess = null;
		
		private SqlCeConnection connection = null;
		private SqlCeTransaction transaction = null;
		/// <summary>
		/// True only when the bool constructor got true and opened its own connection; it decides
		/// whether Dispose closes the connection.
		/// </summary>
		private bool selfConn = false;
		private bool disposed = false;

		/// <summary>
		/// Leaves the access object without a connection, so one has to be supplied through the
		/// Connection property before any data call.
		/// </summary>
		public WorkIndexRules():this(false)
		{
		}
		public WorkIndexRules(bool selfConn)
		{
			workIndexAccess = new WorkIndexAccess();
			this.selfConn = selfConn;
			if(this.selfConn)
			{
				// Opened from the application-wide connection string and owned by this object
				// until Dispose.
				connection = new SqlCeConnection(AppConfiguration.ConnectionString);
				connection.Open();
				workIndexAccess.Connection = connection;
			}
		}
		
		/// <summary>
		/// The caller keeps ownership of this connection: selfConn stays false, so Dispose does not
		/// close it.
		/// </summary>
		public WorkIndexRules(SqlCeConnection connection)
		{
			workIndexAccess = new WorkIndexAccess();
			this.connection = connection;
			workIndexAccess.Connection = this.connection;
		}
		public WorkIndexRules(SqlCeConnection connection, SqlCeTransaction transaction):this(connection)
		{
			this.transaction = transaction;
			workIndexAccess.Transaction = this.transaction;
		}

		#region IDisposable 成员
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		/// <summary>
		/// On the finalizer path (disposing false) the access object is skipped, but an owned
		/// connection is still disposed. The disposed flag makes repeat calls do nothing.
		/// </summary>
		private void Dispose(bool disposing)
		{
			if(!disposed)
			{
				if(disposing)
				{
					workIndexAccess.Dispose();
				}
				if(selfConn && (connection != null))
				{
					connection.Dispose();
				}
			}
			disposed = true;
		}
		#endregion

		~WorkIndexRules()
		{
			Dispose(false);
		}

		/// <summary>
		/// 插入数据
		/// </summary>
		/// <returns></returns>
		public bool Add()
		{
			bool returnValue = false;
			WorkIndexData objData = new WorkIndexData();
			try
			{
				DataRow dataRow;
				
				// The row takes its columns from the typed set's first table; the ID column is not
				// written here.
				dataRow = objData.Tables[0].NewRow();
				dataRow["WorkType"] = worktype;
				dataRow["BoomLength"] = boomlength;
				dataRow["JibAngle"] = jibangle;
				dataRow["W0"] = w0;
				dataRow["JibLength"] = jiblength;
				dataRow["TowerLength"] = towerlength;
				dataRow["TowerAngle"] = towerangle;

				objData.Tables[0].Rows.Add(dataRow);
				
				workIndexAccess.Insert(objData);
				// The ID is read back from the same row object after the access call, so whatever
				// that call or the table schema put there becomes the id field. If the column is
				// still DBNull, Convert.ToInt32 throws.
				id = Convert.ToInt32(dataRow["ID"]);
				// Errors surface only as exceptions, so this method returns true or throws and
				// never returns false.
				returnValue = true;

			}
			catch (Exception exc)
			{
				throw exc;
			}
			return returnValue;
		}

		/// <summary>
		/// 插入数据Insert
		/// </summary>
		/// <returns></returns>
		public bool Insert()
		{
			bool returnValue = false;
			WorkIndexData objData = new WorkIndexData();
			try
			{
				DataRow dataRow;
				
				dataRow = objData.Tables[0].NewRow();
				dataRow["WorkType"] = worktype;
				dataRow["BoomLength"] = boomlength;
				dataRow["JibAngle"] = jibangle;
				dataRow["W0"] = w0;
				dataRow["JibLength"] = jiblength;
				dataRow["TowerLength"] = towerlength;
				dataRow["TowerAngle"] = towerangle;
				objData.Tables[0].Rows.Add(dataRow);
				
				// Same steps as Add, except the row goes through InsertDefault instead of Insert.
				workIndexAccess.InsertDefault(objData);
				id = Convert.ToInt32(dataRow["ID"]);
				returnValue = true;
			}
			catch (Exception exc)
			{
				throw exc;
			}
			return returnValue;
		}
	
		/// <summary>
		/// 获取GetRowAll
		/// </summary>
		/// <returns></returns>
		public WorkIndexData GetRowAll()
		{
			try
			{
				// Passes empty strings for top count, filter and order. An empty result comes back
				// as null rather than as an empty set, so callers must check for null.
				WorkIndexData objData = workIndexAccess.GetRowAll("", "", "");
				if(objData.Tables[0].Rows.Count > 0) return objData; else return null;
			}
			catch (Exception exc)
			{
				throw exc;
			}
		}
		/// <summary>
		/// 获取GetRowAll
		/// </summary>
		/// <returns></returns>
		public WorkIndexData GetRowAll(string topcount,string whereList,string orderList)
		{
			try
			{
				WorkIndexData objData = workIndexAccess.GetRowAll(topcount,whereList,orderList);
				if(objData.Tables[0].Rows.Count > 0) return objData; else return null;
			}
			catch (Exception exc)
			{
				throw exc;
			}
		}
		/// <summary>
		/// 获取查询
		/// </summary>
		/// <returns></returns>
		public DataSet GetRowAll(string strSQL)
		{
			try
			{
				// Only the first table's row count decides between returning the set and returning
				// null.
				DataSet objData = workIndexAccess.GetRowAll(strSQL);
				if(objData.Tables[0].Rows.Count > 0) return objData; else return null;
			}
			catch (Exception exc)
			{
				throw exc;
			}
		}

		/// <summary>
		/// 根据一个ID获取数据
		/// </summary>
		/// <param name="ID"></param>
		/// <returns></returns>
		public bool GetRow(int ID)
		{
			bool returnValue = false;

			try
			{
				// A matching row overwrites every field, id included. If nothing matches, the
				// fields keep their old values and false is returned.
				WorkIndexData objData = workIndexAccess.GetRow(ID);
				if(objData.Tables[0].Rows.Count > 0)
				{
					DataRow dataRow=objData.Tables[0].Rows[0];
		
					// A DBNull column becomes 0, so a null and a stored 0 look the same
					// afterwards. For example, a row with W0 DBNull and BoomLength 12.5 leaves w0
					// at 0 and boomlength at 12.5.
					if (dataRow["WorkType"] == DBNull.Value ) 
						worktype = 0;
					else 
						worktype =Convert.ToDouble(dataRow["WorkType"]);
					if (dataRow["BoomLength"] == DBNull.Value ) 
						boomlength = 0;
					else 
						boomlength =Convert.ToDouble(dataRow["BoomLength"]);
					if (dataRow["JibAngle"] == DBNull.Value ) 
						jibangle = 0;
					else 
						jibangle =Convert.ToDouble(dataRow["JibAngle"]);
					if (dataRow["W0"] == DBNull.Value ) 
						w0 = 0;
					else 
						w0 =Convert.ToDouble(dataRow["W0"]);
					if (dataRow["JibLength"] == DBNull.Value ) 
						jiblength = 0;
					else 
						jiblength =Convert.ToDouble(dataRow["JibLength"]);
					if (dataRow["ID"] == DBNull.Value ) 
						id = 0;
					else 
						id =Convert.ToInt32(dataRow["ID"]);
					if (dataRow["TowerLength"] == DBNull.Value ) 
						towerlength = 0;
					else 
						towerlength =Convert.ToDouble(dataRow["TowerLength"]);
					if (dataRow["TowerAngle"] == DBNull.Value ) 
						towerangle = 0;
					else 
						towerangle =Convert.ToDouble(dataRow["TowerAngle"]);

					returnValue = true;

				}
			}
			catch (Exception exc)
			{
				throw exc;
			}
			return returnValue;
		}
		/// <summary>
		/// 修改数据
		/// </summary>
		/// <returns></returns>
		public bool Modify()
		{
			bool returnValue = false;
			try
			{
				// The lookup uses the id field rather than a parameter, so id must first be set by
				// Add, Insert, GetRow or the ID property.
				WorkIndexData objData = workIndexAccess.GetRow(id);
				if(objData.Tables[0].Rows.Count > 0)
				{
					DataRow dataRow=objData.Tables[0].Rows[0];
					// BeginEdit and EndEdit wrap the seven column writes as one edit; the ID
					// column keeps its fetched value.
					dataRow.BeginEdit();
					dataRow["WorkType"] = worktype;
					dataRow["BoomLength"] = boomlength;
					dataRow["JibAngle"] = jibangle;
					dataRow["W0"] = w0;
					dataRow["JibLength"] = jiblength;
					dataRow["TowerLength"] = towerlength;
					dataRow["TowerAngle"] = towerangle;
					dataRow.EndEdit();
					
					workIndexAccess.Update(objData);
					returnValue = true;
				}
				else
				{
					// Throws a plain Exception whose message says the record does not exist.
					throw new Exception("该条记录不存在！");
				}
				
			}
			catch (Exception exc)
			{
				throw exc;
			}
			return returnValue;
		}

		/// <summary>
		/// 根据一个ID删除数据 
		/// </summary>
		/// <param name="ID"></param>
		/// <returns></returns>
		public bool Delete(int ID)
		{
			bool returnValue = false;
			try
			{
				// The record is fetched first so that its own set can carry the deletion. A
				// missing ID throws instead of returning false, and this object's fields are not
				// cleared.
				WorkIndexData objData = workIndexAccess.GetRow(ID);
				if(objData.Tables[0].Rows.Count > 0)
				{
					DataRow dataRow=objData.Tables[0].Rows[0];
					dataRow.Delete();
					
					workIndexAccess.Delete(objData);
					returnValue = true;
				}
				else
				{
					throw new Exception("该条记录不存在！");
				}
			}
			catch (Exception exc)
			{
				throw exc;
			}
			return returnValue;
		}


		/// <summary>
		/// 根据一个ID获取数据
		/// </summary>
		/// <param name="ID"></param>
		/// <returns></returns>
		public bool GetRowByIdentity(int ID)
		{
			bool returnValue = false;

			try
			{
				// Loads the fields the same way as GetRow, but the lookup goes through
				// GetRowByIdentity.
				WorkIndexData objData = workIndexAccess.GetRowByIdentity(ID);
				if(objData.Tables[0].Rows.Count > 0)
				{
					DataRow dataRow=objData.Tables[0].Rows[0];
		
					if (dataRow["WorkType"] == DBNull.Value ) 
						worktype = 0;
					else 
						worktype =Convert.ToDouble(dataRow["WorkType"]);
					if (dataRow["BoomLength"] == DBNull.Value ) 
						boomlength = 0;
					else 
						boomlength =Convert.ToDouble(dataRow["BoomLength"]);
					if (dataRow["JibAngle"] == DBNull.Value ) 
						jibangle = 0;
					else 
						jibangle =Convert.ToDouble(dataRow["JibAngle"]);
					if (dataRow["W0"] == DBNull.Value ) 
						w0 = 0;
					else 
						w0 =Convert.ToDouble(dataRow["W0"]);
					if (dataRow["JibLength"] == DBNull.Value ) 
						jiblength = 0;
					else 
						jiblength =Convert.ToDouble(dataRow["JibLength"]);
					if (dataRow["ID"] == DBNull.Value ) 
						id = 0;
					else 
						id =Convert.ToInt32(dataRow["ID"]);
					if (dataRow["TowerLength"] == DBNull.Value ) 
						towerlength = 0;
					else 
						towerlength =Convert.ToDouble(dataRow["TowerLength"]);
					if (dataRow["TowerAngle"] == DBNull.Value ) 
						towerangle = 0;
					else 
						towerangle =Convert.ToDouble(dataRow["TowerAngle"]);

					returnValue = true;

				}
			}
			catch (Exception exc)
			{
				throw exc;
			}
			return returnValue;
		}

		/// <summary>
		/// 修改数据
		/// </summary>
		/// <returns></returns>
		public bool ModifyByIdentity()
		{
			bool returnValue = false;
			try
			{
				// Same flow as Modify, still keyed by the id field, but reading and writing
				// through the ByIdentity access methods.
				WorkIndexData objData = workIndexAccess.GetRowByIdentity(id);
				if(objData.Tables[0].Rows.Count > 0)
				{
					DataRow dataRow=objData.Tables[0].Rows[0];
					dataRow.BeginEdit();
					dataRow["WorkType"] = worktype;
					dataRow["BoomLength"] = boomlength;
					dataRow["JibAngle"] = jibangle;
					dataRow["W0"] = w0;
					dataRow["JibLength"] = jiblength;
					dataRow["TowerLength"] = towerlength;
					dataRow["TowerAngle"] = towerangle;
					dataRow.EndEdit();
					
					workIndexAccess.UpdateByIdentity(objData);
					returnValue = true;
				}
				else
				{
					throw new Exception("该条记录不存在！");
				}
				
			}
			catch (Exception exc)
			{
				throw exc;
			}
			return returnValue;
		}

		/// <summary>
		/// 根据一个ID删除数据 
		/// </summary>
		/// <param name="ID"></param>
		/// <returns></returns>
		public bool DeleteByIdentity(int ID)
		{
			bool returnValue = false;
			try
			{
				// Same as Delete, but the row is fetched and removed through the ByIdentity access
				// methods.
				WorkIndexData objData = workIndexAccess.GetRowByIdentity(ID);
				if(objData.Tables[0].Rows.Count > 0)
				{
					DataRow dataRow=objData.Tables[0].Rows[0];
					dataRow.Delete();
					
					workIndexAccess.DeleteByIdentity(objData);
					returnValue = true;
				}
				else
				{
					throw new Exception("该条记录不存在！");
				}
			}
			catch (Exception exc)
			{
				throw exc;
			}
			return returnValue;
		}
	}
}

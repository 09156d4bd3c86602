/*
 * Holds one Qtbl_jibheavy row as eight fields (seven double columns and an integer ID) and moves
 * it to and from the database through a private Qtbl_jibheavyAccess object, using one-row
 * Qtbl_jibheavyData sets. Callers either set the properties and call Add or Insert, or load a row
 * with GetRow or GetRowByIdentity. Modify and ModifyByIdentity then write the fields back to the
 * row whose key is in the id field. The connection either comes from the caller or is opened here
 * when the bool constructor gets true. Only that self-opened connection is closed on Dispose.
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
	public class Qtbl_jibheavyRules : IDisposable 
	{
		public double R_30
		{
			set{ r_30 = value; }
			get{ return r_30; }
		}
		public double BoomLength
		{
			set{ boomlength = value; }
			get{ return boomlength; }
		}
		public double JibLength
		{
			set{ jiblength = value; }
			get{ return jiblength; }
		}
		public double R_10
		{
			set{ r_10 = value; }
			get{ return r_10; }
		}
		public double Angle_10
		{
			set{ angle_10 = value; }
			get{ return angle_10; }
		}
		public int ID
		{
			set{ id = value; }
			get{ return id; }
		}
		public double Range
		{
			set{ range = value; }
			get{ return range; }
		}
		public double Angle_30
		{
			set{ angle_30 = value; }
			get{ return angle_30; }
		}
		/// <summary>
		/// Write-only; the value is forwarded to the access object. selfConn is not changed, so
		/// this object never disposes a connection set here.
		/// </summary>
		public SqlCeConnection Connection
		{
			set 
			{ 
				connection = value; 
				qtbl_jibheavyAccess.Connection = connection;
			}
		}
		/// <summary>
		/// Only forwarded to the access object; this class neither commits nor disposes the
		/// transaction.
		/// </summary>
		public SqlCeTransaction Transaction
		{
			set 
			{ 
				transaction = value; 
				qtbl_jibheavyAccess.Transaction = transaction;
			}
		}

		private double r_30 = 0;
		private double boomlength = 0;
		private double jiblength = 0;
		private double r_10 = 0;
		private double angle_10 = 0;
		private int id = 0;
		private double range = 0;
		private double angle_30 = 0;
	
		/// <summary>
		/// Built in every constructor and released by Dispose(true); every read and write in this
		/// class goes through it.
		/// </summary>
		private Qtbl_jibheavyAccess qtbl_jibheavyAccess = null;
		
		private SqlCeConnection connection = null;
		private SqlCeTransaction transaction = null;
		/// <summary>
		/// Set only by the bool constructor; when true, the connection was opened here and Dispose
		/// closes it.
		/// </summary>
		private bool selfConn = false;
		private bool disposed = false;

		/// <summary>
		/// No connection is attached, so one must be set through the Connection property before
		/// calling a data method.
		/// </summary>
		public Qtbl_jibheavyRules():this(false)
		{
		}
		public Qtbl_jibheavyRules(bool selfConn)
		{
			qtbl_jibheavyAccess = new Qtbl_jibheavyAccess();
			this.selfConn = selfConn;
			if(this.selfConn)
			{
				// Uses AppConfiguration.ConnectionString; this object owns the opened connection
				// until Dispose.
				connection = new SqlCeConnection(AppConfiguration.ConnectionString);
				connection.Open();
				qtbl_jibheavyAccess.Connection = connection;
			}
		}
		
		/// <summary>
		/// Stays owned by the caller: selfConn remains false, so Dispose leaves this connection
		/// alone.
		/// </summary>
		public Qtbl_jibheavyRules(SqlCeConnection connection)
		{
			qtbl_jibheavyAccess = new Qtbl_jibheavyAccess();
			this.connection = connection;
			qtbl_jibheavyAccess.Connection = this.connection;
		}
		public Qtbl_jibheavyRules(SqlCeConnection connection, SqlCeTransaction transaction):this(connection)
		{
			this.transaction = transaction;
			qtbl_jibheavyAccess.Transaction = this.transaction;
		}

		#region IDisposable 成员
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		/// <summary>
		/// The finalizer path (disposing false) skips the access object but still disposes an owned
		/// connection. After the first call, the disposed flag turns later calls into no-ops.
		/// </summary>
		private void Dispose(bool disposing)
		{
			if(!disposed)
			{
				if(disposing)
				{
					qtbl_jibheavyAccess.Dispose();
				}
				if(selfConn && (connection != null))
				{
					connection.Dispose();
				}
			}
			disposed = true;
		}
		#endregion

		~Qtbl_jibheavyRules()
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
			Qtbl_jibheavyData objData = new Qtbl_jibheavyData();
			try
			{
				DataRow dataRow;
				
				// A new row from the typed set's first table; ID is not assigned, so its value
				// comes from the schema or the access call.
				dataRow = objData.Tables[0].NewRow();
				dataRow["R_30"] = r_30;
				dataRow["BoomLength"] = boomlength;
				dataRow["JibLength"] = jiblength;
				dataRow["R_10"] = r_10;
				dataRow["Angle_10"] = angle_10;
				dataRow["Range"] = range;
				dataRow["Angle_30"] = angle_30;

				objData.Tables[0].Rows.Add(dataRow);
				
				qtbl_jibheavyAccess.Insert(objData);
				// Reads ID from the same row after Insert, so the id field reflects what the
				// insert left there. A DBNull ID makes Convert.ToInt32 throw.
				id = Convert.ToInt32(dataRow["ID"]);
				// This method returns true or throws; false is never returned.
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
			Qtbl_jibheavyData objData = new Qtbl_jibheavyData();
			try
			{
				DataRow dataRow;
				
				dataRow = objData.Tables[0].NewRow();
				dataRow["R_30"] = r_30;
				dataRow["BoomLength"] = boomlength;
				dataRow["JibLength"] = jiblength;
				dataRow["R_10"] = r_10;
				dataRow["Angle_10"] = angle_10;
				dataRow["Range"] = range;
				dataRow["Angle_30"] = angle_30;
				objData.Tables[0].Rows.Add(dataRow);
				
				// Identical to Add apart from calling InsertDefault on the access object.
				qtbl_jibheavyAccess.InsertDefault(objData);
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
		public Qtbl_jibheavyData GetRowAll()
		{
			try
			{
				// Empty top count, filter and order strings are passed. No rows yields null, not
				// an empty set.
				Qtbl_jibheavyData objData = qtbl_jibheavyAccess.GetRowAll("", "", "");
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
		public Qtbl_jibheavyData GetRowAll(string topcount,string whereList,string orderList)
		{
			try
			{
				Qtbl_jibheavyData objData = qtbl_jibheavyAccess.GetRowAll(topcount,whereList,orderList);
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
				// Returns null when the first table is empty, even if the set has other tables.
				DataSet objData = qtbl_jibheavyAccess.GetRowAll(strSQL);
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
				// When a row matches, all eight fields are replaced, including id. With no match,
				// false is returned and the fields stay as they were.
				Qtbl_jibheavyData objData = qtbl_jibheavyAccess.GetRow(ID);
				if(objData.Tables[0].Rows.Count > 0)
				{
					DataRow dataRow=objData.Tables[0].Rows[0];
		
					// DBNull turns into 0 for every column. For example, R_10 DBNull and Range 8
					// give r_10 = 0 and range = 8, so a stored 0 cannot be told apart from a
					// missing value.
					if (dataRow["R_30"] == DBNull.Value ) 
						r_30 = 0;
					else 
						r_30 =Convert.ToDouble(dataRow["R_30"]);
					if (dataRow["BoomLength"] == DBNull.Value ) 
						boomlength = 0;
					else 
						boomlength =Convert.ToDouble(dataRow["BoomLength"]);
					if (dataRow["JibLength"] == DBNull.Value ) 
						jiblength = 0;
					else 
						jiblength =Convert.ToDouble(dataRow["JibLength"]);
					if (dataRow["R_10"] == DBNull.Value ) 
						r_10 = 0;
					else 
						r_10 =Convert.ToDouble(dataRow["R_10"]);
					if (dataRow["Angle_10"] == DBNull.Value ) 
						angle_10 = 0;
					else 
						angle_10 =Convert.ToDouble(dataRow["Angle_10"]);
					if (dataRow["ID"] == DBNull.Value ) 
						id = 0;
					else 
						id =Convert.ToInt32(dataRow["ID"]);
					if (dataRow["Range"] == DBNull.Value ) 
						range = 0;
					else 
						range =Convert.ToDouble(dataRow["Range"]);
					if (dataRow["Angle_30"] == DBNull.Value ) 
						angle_30 = 0;
					else 
						angle_30 =Convert.ToDouble(dataRow["Angle_30"]);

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
				// Keyed by the id field, which Add, Insert, GetRow or the ID property must set
				// beforehand.
				Qtbl_jibheavyData objData = qtbl_jibheavyAccess.GetRow(id);
				if(objData.Tables[0].Rows.Count > 0)
				{
					DataRow dataRow=objData.Tables[0].Rows[0];
					// The seven column writes sit between BeginEdit and EndEdit; ID is left as
					// fetched.
					dataRow.BeginEdit();
					dataRow["R_30"] = r_30;
					dataRow["BoomLength"] = boomlength;
					dataRow["JibLength"] = jiblength;
					dataRow["R_10"] = r_10;
					dataRow["Angle_10"] = angle_10;
					dataRow["Range"] = range;
					dataRow["Angle_30"] = angle_30;
					dataRow.EndEdit();
					
					qtbl_jibheavyAccess.Update(objData);
					returnValue = true;
				}
				else
				{
					// A missing row throws an Exception whose message says the record does not
					// exist.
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
				// The row is fetched so it can be marked Deleted within its own set. A missing ID
				// throws, and the fields keep their values.
				Qtbl_jibheavyData objData = qtbl_jibheavyAccess.GetRow(ID);
				if(objData.Tables[0].Rows.Count > 0)
				{
					DataRow dataRow=objData.Tables[0].Rows[0];
					dataRow.Delete();
					
					qtbl_jibheavyAccess.Delete(objData);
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
				// Same field loading as GetRow, via GetRowByIdentity.
				Qtbl_jibheavyData objData = qtbl_jibheavyAccess.GetRowByIdentity(ID);
				if(objData.Tables[0].Rows.Count > 0)
				{
					DataRow dataRow=objData.Tables[0].Rows[0];
		
					if (dataRow["R_30"] == DBNull.Value ) 
						r_30 = 0;
					else 
						r_30 =Convert.ToDouble(dataRow["R_30"]);
					if (dataRow["BoomLength"] == DBNull.Value ) 
						boomlength = 0;
					else 
						boomlength =Convert.ToDouble(dataRow["BoomLength"]);
					if (dataRow["JibLength"] == DBNull.Value ) 
						jiblength = 0;
					else 
						jiblength =Convert.ToDouble(dataRow["JibLength"]);
					if (dataRow["R_10"] == DBNull.Value ) 
						r_10 = 0;
					else 
						r_10 =Convert.ToDouble(dataRow["R_10"]);
					if (dataRow["Angle_10"] == DBNull.Value ) 
						angle_10 = 0;
					else 
						angle_10 =Convert.ToDouble(dataRow["Angle_10"]);
					if (dataRow["ID"] == DBNull.Value ) 
						id = 0;
					else 
						id =Convert.ToInt32(dataRow["ID"]);
					if (dataRow["Range"] == DBNull.Value ) 
						range = 0;
					else 
						range =Convert.ToDouble(dataRow["Range"]);
					if (dataRow["Angle_30"] == DBNull.Value ) 
						angle_30 = 0;
					else 
						angle_30 =Convert.ToDouble(dataRow["Angle_30"]);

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
				// Modify's flow, still keyed by id, but using GetRowByIdentity and
				// UpdateByIdentity.
				Qtbl_jibheavyData objData = qtbl_jibheavyAccess.GetRowByIdentity(id);
				if(objData.Tables[0].Rows.Count > 0)
				{
					DataRow dataRow=objData.Tables[0].Rows[0];
					dataRow.BeginEdit();
					dataRow["R_30"] = r_30;
					dataRow["BoomLength"] = boomlength;
					dataRow["JibLength"] = jiblength;
					dataRow["R_10"] = r_10;
					dataRow["Angle_10"] = angle_10;
					dataRow["Range"] = range;
					dataRow["Angle_30"] = angle_30;
					dataRow.EndEdit();
					
					qtbl_jibheavyAccess.UpdateByIdentity(objData);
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
				// Delete's flow through GetRowByIdentity and DeleteByIdentity.
				Qtbl_jibheavyData objData = qtbl_jibheavyAccess.GetRowByIdentity(ID);
				if(objData.Tables[0].Rows.Count > 0)
				{
					DataRow dataRow=objData.Tables[0].Rows[0];
					dataRow.Delete();
					
					qtbl_jibheavyAccess.DeleteByIdentity(objData);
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

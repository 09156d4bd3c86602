/*
 * Holds one table row as five double fields plus an integer ID, and moves those values between the
 * fields and a Data_2Data dataset through a Data_2Access object. Callers set the properties and
 * call Add or Insert to create a row. GetRow or GetRowByIdentity loads a row into the fields, and
 * Modify or ModifyByIdentity writes the fields back to the row keyed by the current ID. The access
 * object is created in every constructor. The connection is either opened and owned by this
 * instance, or supplied by the caller and left open on Dispose.
 */
using System;
using System.Data;
using System.Data.SqlServerCe;
using PRIVENIX.Common;
using PRIVENIX.Common.Data;
using PRIVENIX.DataAccess;

namespace PRIVENIX.BusinessRules
{
	public class Data_2Rules : IDisposable
	{
		#region 字段

		private double α1 = 0.0;
		private double α0 = 0.0;
		private double w1 = 0.0;
		private int id = 0;
		private double f0 = 0.0;
		private double f1 = 0.0;

		/// <summary>
		/// Created in every constructor, so the Connection and Transaction setters and every data
		/// method can use it without a null check.
		/// </summary>
		private Data_2Access data_2Access = null;
		private SqlCeConnection connection = null;
		private SqlCeTransaction transaction = null;
		/// <summary>
		/// True only when the bool constructor was given true; then Dispose also disposes the
		/// connection, otherwise the caller keeps ownership of it.
		/// </summary>
		private bool selfConn = false;
		/// <summary>
		/// Set at the end of Dispose so a second call, including the finalizer's, skips all the
		/// work.
		/// </summary>
		private bool disposed = false;

		#endregion

		#region 属性

		public double Α1
		{
			get{ return α1; }
			set{ α1 = value; }
		}

		public double Α0
		{
			get{ return α0; }
			set{ α0 = value; }
		}

		public double W1
		{
			get{ return w1; }
			set{ w1 = value; }
		}

		public int ID
		{
			get{ return id; }
			set{ id = value; }
		}

		public double F0
		{
			get{ return f0; }
			set{ f0 = value; }
		}

		public double F1
		{
			get{ return f1; }
			set{ f1 = value; }
		}

		/// <summary>
		/// Write-only; it also hands the connection to the access object. With selfConn true,
		/// Dispose disposes whichever connection is current then, including one assigned here.
		/// </summary>
		public SqlCeConnection Connection
		{
			set
			{
				connection = value;
				data_2Access.Connection = connection;
			}
		}

		public SqlCeTransaction Transaction
		{
			set
			{
				transaction = value;
				data_2Access.Transaction = transaction;
			}
		}

		#endregion

		#region 构造函数

		public Data_2Rules() : this(false)
		{
		}

		/// <summary>
		/// With true, opens a new connection from AppConfiguration.ConnectionString at once; with
		/// false, no connection is set here, so the Connection property is left as the way to
		/// supply one.
		/// </summary>
		public Data_2Rules(bool selfConn)
		{
			data_2Access = new Data_2Access();
			this.selfConn = selfConn;

			if (this.selfConn)
			{
				connection = new SqlCeConnection(AppConfiguration.ConnectionString);
				connection.Open();
				data_2Access.Connection = connection;
			}
		}

		public Data_2Rules(SqlCeConnection connection)
		{
			data_2Access = new Data_2Access();
			this.connection = connection;
			data_2Access.Connection = this.connection;
		}

		/// <summary>
		/// Chains to the connection constructor first, so the access object already exists when the
		/// transaction is assigned to it.
		/// </summary>
		public Data_2Rules(
			SqlCeConnection connection,
			SqlCeTransaction transaction
			) : this(connection)
		{
			this.transaction = transaction;
			data_2Access.Transaction = this.transaction;
		}

		#endregion

		#region IDisposable 成员

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// The access object is disposed only on an explicit Dispose, not from the finalizer; an
		/// owned connection is disposed on both paths.
		/// </summary>
		private void Dispose(bool disposing)
		{
			if (!this.disposed)
			{
				if (disposing)
				{
					data_2Access.Dispose();
				}

				if (selfConn && connection != null)
				{
					connection.Dispose();
				}
			}
			this.disposed = true;
		}

		~Data_2Rules()
		{
			Dispose(false);
		}

		#endregion

		#region 本类主方法

		/// <summary>
		/// Builds a one-row dataset from the fields, leaving ID for the access object's Insert to
		/// fill in; returns true or throws, never false.
		/// </summary>
		public bool Add()
		{
			bool ret = false;
			Data_2Data ds = new Data_2Data();

			try
			{
				DataRow dr = ds.Tables[0].NewRow();
				
				dr["α1"] = α1;
				dr["α0"] = α0;
				dr["W1"] = w1;
				dr["F0"] = f0;
				dr["F1"] = f1;
				
				ds.Tables[0].Rows.Add(dr);
				data_2Access.Insert(ds);
				
				// Reads the key back from the same row after the insert; if it is still DBNull,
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
		/// Same as Add, but the row goes through the access object's InsertDefault.
		/// </summary>
		public bool Insert()
		{
			bool ret = false;
			Data_2Data ds = new Data_2Data();

			try
			{
				DataRow dr = ds.Tables[0].NewRow();
				
				dr["α1"] = α1;
				dr["α0"] = α0;
				dr["W1"] = w1;
				dr["F0"] = f0;
				dr["F1"] = f1;
				
				ds.Tables[0].Rows.Add(dr);
				data_2Access.InsertDefault(ds);
				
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
		/// Returns null rather than an empty dataset when nothing matches, so callers must test for
		/// null.
		/// </summary>
		public Data_2Data GetRowAll()
		{
			try
			{
				Data_2Data ds = data_2Access.GetRowAll("","","");
				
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
		
		public Data_2Data GetRowAll(string topcount, string whereList, string orderList)
		{
			try
			{
				Data_2Data ds = data_2Access.GetRowAll(topcount, whereList, orderList);
				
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
		/// Runs the caller's SQL text through the access object; only the first table's row count
		/// decides between the dataset and null.
		/// </summary>
		public DataSet GetRowAll(string strSQL)
		{
			try
			{
				DataSet ds = data_2Access.GetRowAll(strSQL);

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
		/// Copies the first matching row into the fields, mapping each DBNull column to 0, and
		/// returns true; with no match it returns false and leaves the fields as they were.
		/// </summary>
		public bool GetRow(int ID)
		{
			bool ret = false;
			
			try
			{
				Data_2Data data_2Data = data_2Access.GetRow(ID);
				
				if(data_2Data.Tables[0].Rows.Count > 0)
				{
					DataRow dataRow = data_2Data.Tables[0].Rows[0];
					
					if(dataRow["α1"] == DBNull.Value)
						α1 = 0;
					else
						α1 = Convert.ToDouble(dataRow["α1"]);

					if(dataRow["α0"] == DBNull.Value)
						α0 = 0;
					else
						α0 = Convert.ToDouble(dataRow["α0"]);

					if(dataRow["W1"] == DBNull.Value)
						w1 = 0;
					else
						w1 = Convert.ToDouble(dataRow["W1"]);

					if(dataRow["ID"] == DBNull.Value)
						id = 0;
					else
						id = Convert.ToInt32(dataRow["ID"]);

					if(dataRow["F0"] == DBNull.Value)
						f0 = 0;
					else
						f0 = Convert.ToDouble(dataRow["F0"]);

					if(dataRow["F1"] == DBNull.Value)
						f1 = 0;
					else
						f1 = Convert.ToDouble(dataRow["F1"]);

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
		/// Looks up by the current ID field, so GetRow, Add or the ID property must set it first;
		/// the fetched row is overwritten from the fields and passed to Update, and a missing row
		/// throws instead of returning false.
		/// </summary>
		public bool Modify()
		{
			bool ret = false;
			
			try
			{
				Data_2Data data_2Data = data_2Access.GetRow(id);
				
				if(data_2Data.Tables[0].Rows.Count > 0)
				{
					DataRow dataRow = data_2Data.Tables[0].Rows[0];
					
					dataRow.BeginEdit();
						
					dataRow["α1"] = α1;
					dataRow["α0"] = α0;
					dataRow["W1"] = w1;
					dataRow["F0"] = f0;
					dataRow["F1"] = f1;
				
					dataRow.EndEdit();
					data_2Access.Update(data_2Data);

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
		/// Marks the fetched row deleted before handing the dataset to the access object's Delete;
		/// a missing row throws.
		/// </summary>
		public bool Delete(int ID)
		{
			bool ret = false;
			
			try
			{
				Data_2Data data_2Data = data_2Access.GetRow(ID);
				
				if(data_2Data.Tables[0].Rows.Count > 0)
				{
					DataRow dataRow = data_2Data.Tables[0].Rows[0];
					dataRow.Delete();
					data_2Access.Delete(data_2Data);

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
				Data_2Data data_2Data = data_2Access.GetRowByIdentity(ID);
				
				if(data_2Data.Tables[0].Rows.Count > 0)
				{
					DataRow dataRow = data_2Data.Tables[0].Rows[0];
					
					if(dataRow["α1"] == DBNull.Value)
						α1 = 0;
					else
						α1 = Convert.ToDouble(dataRow["α1"]);

					if(dataRow["α0"] == DBNull.Value)
						α0 = 0;
					else
						α0 = Convert.ToDouble(dataRow["α0"]);

					if(dataRow["W1"] == DBNull.Value)
						w1 = 0;
					else
						w1 = Convert.ToDouble(dataRow["W1"]);

					if(dataRow["ID"] == DBNull.Value)
						id = 0;
					else
						id = Convert.ToInt32(dataRow["ID"]);

					if(dataRow["F0"] == DBNull.Value)
						f0 = 0;
					else
						f0 = Convert.ToDouble(dataRow["F0"]);

					if(dataRow["F1"] == DBNull.Value)
						f1 = 0;
					else
						f1 = Convert.ToDouble(dataRow["F1"]);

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
		/// Same as Modify, but fetches and writes through the identity-based access methods.
		/// </summary>
		public bool ModifyByIdentity()
		{
			bool ret = false;
			
			try
			{
				Data_2Data data_2Data = data_2Access.GetRowByIdentity(id);
				
				if(data_2Data.Tables[0].Rows.Count > 0)
				{
					DataRow dataRow = data_2Data.Tables[0].Rows[0];
					
					dataRow.BeginEdit();
						
					dataRow["α1"] = α1;
					dataRow["α0"] = α0;
					dataRow["W1"] = w1;
					dataRow["F0"] = f0;
					dataRow["F1"] = f1;
				
					dataRow.EndEdit();
					data_2Access.UpdateByIdentity(data_2Data);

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
		/// Same as Delete, using GetRowByIdentity and DeleteByIdentity.
		/// </summary>
		public bool DeleteByIdentity(int ID)
		{
			bool ret = false;
			
			try
			{
				Data_2Data data_2Data = data_2Access.GetRowByIdentity(ID);
				
				if(data_2Data.Tables[0].Rows.Count > 0)
				{
					DataRow dataRow = data_2Data.Tables[0].Rows[0];
					dataRow.Delete();
					data_2Access.DeleteByIdentity(data_2Data);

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

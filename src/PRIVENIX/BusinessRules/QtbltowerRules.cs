using System;
using System.Data;
using System.Data.SqlServerCe;
using PRIVENIX.Common;
using PRIVENIX.Common.Data;
using PRIVENIX.DataAccess;

namespace PRIVENIX.BusinessRules
{
	/// <summary>
	/// Holds one tower-jib record: boom length, jib length, a default range, and a Q and Range pair
	/// for each of the 65, 75 and 87 columns. Each method copies these fields to or from the access
	/// object's row set. Add, Insert, Modify and Delete return true or throw; only the GetRow
	/// lookups can return false.
	/// </summary>
	public class QtbltowerRules : IDisposable
	{
		//**********************************属性
	#region

		public double Q65
		{
			get{return q65;}
			set{q65=value;}
		}
		public double Q87
		{
			get{return q87;}
			set{q87=value;}
		}
		public double BoomLength
		{
			get{return boomlength;}
			set{boomlength=value;}
		}
		public double Q75
		{
			get{return q75;}
			set{q75=value;}
		}
		public double Range87
		{
			get{return range87;}
			set{range87=value;}
		}
		public double Range65
		{
			get{return range65;}
			set{range65=value;}
		}
		public double JibLength
		{
			get{return jiblength;}
			set{jiblength=value;}
		}
		public double Range75
		{
			get{return range75;}
			set{range75=value;}
		}
		public int ID
		{
			get{return id;}
			set{id=value;}
		}
		public double RangeDefault
		{
			get{return rangedefault;}
			set{rangedefault=value;}
		}
		/// <summary>
		/// Write-only. It rebinds the access object, which runs every query of this class. On a
		/// self-connected instance, the connection set last is the one Dispose disposes.
		/// </summary>
		public SqlCeConnection Connection
		{
			set
			{
				connection = value;
				qtbltowerAccess.Connection = connection;
			}	
	
		}

		public SqlCeTransaction Transaction
		{
			set
			{
				transaction = value;
				qtbltowerAccess.Transaction = transaction;
			}
		}

		#endregion
	
		//**********************************私有变量
	
		#region

		private double q65=0;
		private double q87=0;
		private double boomlength=0;
		private double q75=0;
		private double range87=0;
		private double range65=0;
		private double jiblength=0;
		private double range75=0;
		private int id=0;
		private double rangedefault=0;
		

		private QtbltowerAccess qtbltowerAccess=null;

		private SqlCeConnection connection=null;
		private SqlCeTransaction transaction=null;

		//Track whether Dispose has been called.
		private bool selfConn=false;
		private bool disposed = false;

		#endregion


		public  QtbltowerRules():this(false)
		{

		}


		public QtbltowerRules(bool selfConn)
		{
			qtbltowerAccess=new QtbltowerAccess();

			this.selfConn=selfConn;

			// Only a self-connected instance opens a connection here and disposes it later. The
			// parameterless constructor leaves the access object without a connection until
			// Connection is set.
			if (this.selfConn)
			{
				connection = new SqlCeConnection(AppConfiguration.ConnectionString);
				connection.Open();

				qtbltowerAccess.Connection = connection;

			}
		
		}

		public QtbltowerRules(SqlCeConnection connection)
		{
			qtbltowerAccess=new QtbltowerAccess();
			// The caller keeps ownership of this connection. Because selfConn stays false, Dispose
			// leaves it open.
			this.connection = connection;

			qtbltowerAccess.Connection = this.connection;
		}

		public QtbltowerRules(SqlCeConnection connection,SqlCeTransaction transaction):this(connection)
		{
			// The chained constructor has already handed the connection to the access object, so
			// the transaction is attached second.
			this.transaction = transaction;
			qtbltowerAccess.Transaction = this.transaction;		
		}
	
		//*******************************************************
		///<summary>
		///
		/// Implement IDisposable.
		/// Do not make this method virtual.
		/// A derived class should not be able to override this method.
		///</summary>
		public void Dispose()
		{
			Dispose(true);
			// Take yourself off of the finalization queue 
			// to prevent finalization code for this object
			// from executing a second time.
			GC.SuppressFinalize(this);
		}

		///<summary>
		///
		/// Dispose(bool disposing) executes in two distinct scenarios.
		/// If disposing equals true, the method has been called directly
		/// or indirectly by a user's code. Managed and unmanaged resources
		/// can be disposed.
		/// If disposing equals false, the method has been called by the
		/// runtime from inside the finalizer and you should not reference
		/// other objects. Only unmanaged resources can be disposed.
		///</summary>
		private void Dispose(bool disposing)
		{
			// Check to see if Dispose has already been called.
			if(!this.disposed)
			{
				// If disposing equals true, dispose all managed
				// and unmanaged resources.
				if(disposing)
				{
					qtbltowerAccess.Dispose();
				}

				//Release self conn
				if(selfConn && connection != null)
				{
					connection.Dispose();
				}
			}
			disposed = true;         
		}

		///<summary>
		///
		/// Because executing a destructor results in at least two garbage collections,
		/// always implement Dispose() inside your classes. In cases when Dispose() isn't
		/// called in an application's source code (which might be presumed to be "bad code"),
		/// you can cover your bases by calling Dispose() somewhere in your class should
		/// the object become eligible for garbage collection. .NET guarantees that an object's
		/// destructor will be called before garbage collection; in the destructor you can
		/// in turn call Dispose(), or you can place cleanup code in the destructor.
		///
		/// Note that you don't know when (or if) the garbage collection process will occur.
		/// You also don't know what order in which multiple objects will be destructed.
		///
		///</summary>
		~QtbltowerRules()
		{
			//Object will be cleand up by calling Dispose
			//Do not provide destructors in types derived from this class
			Dispose(false);
		}

		/// <summary>
		/// 插入一行数据
		/// </summary>
		public bool Add()
		{
			bool isOk=false;
			QtbltowerData qtbltowerData=new QtbltowerData();

			try
			{
				DataRow row= qtbltowerData.Tables[0].NewRow();
				
				row["Q65"]=q65;
				row["Q87"]=q87;
				row["BoomLength"]=boomlength;
				row["Q75"]=q75;
				row["Range87"]=range87;
				row["Range65"]=range65;
				row["JibLength"]=jiblength;
				row["Range75"]=range75;
				row["RangeDefault"]=rangedefault;
				qtbltowerData.Tables[0].Rows.Add(row);
				qtbltowerAccess.Insert(qtbltowerData);
				// The new key is taken from the row after the insert, because ID is never assigned
				// before it. A row still holding DBNull makes this conversion throw after the
				// insert call has returned.
				id = Convert.ToInt32(row["ID"]);
				
				isOk=true;
			}
			catch(Exception ex)
			{
				throw ex;
			}
			
			return isOk;
		}

		/// <summary>
		/// 插入一行数据,允许IDENTITY列为默认方式
		/// </summary>
		public bool Insert()
		{
			bool isOk=false;
			QtbltowerData qtbltowerData=new QtbltowerData();

			try
			{
				DataRow row= qtbltowerData.Tables[0].NewRow();
				
				row["Q65"]=q65;
				row["Q87"]=q87;
				row["BoomLength"]=boomlength;
				row["Q75"]=q75;
				row["Range87"]=range87;
				row["Range65"]=range65;
				row["JibLength"]=jiblength;
				row["Range75"]=range75;
				row["RangeDefault"]=rangedefault;
				qtbltowerData.Tables[0].Rows.Add(row);
				// Differs from Add only in calling InsertDefault.
				qtbltowerAccess.InsertDefault(qtbltowerData);
				id = Convert.ToInt32(row["ID"]);
				
				isOk=true;
			}
			catch(Exception ex)
			{
				throw ex;
			}
			
			return isOk;
		}


        public QtbltowerData GetRowAll()
        {
            try
            {
                QtbltowerData qtbltowerData=qtbltowerAccess.GetRowAll("","","");
                
                // No rows yields null instead of an empty set, so check for null before reading
                // Tables.
                if(qtbltowerData.Tables[0].Rows.Count>0)
                   return qtbltowerData;
                else
                    return null;
            }
            catch(Exception ex)
            {
               throw ex;
            }
        }


        public QtbltowerData GetRowAll(string topcount,string whereList,string orderList)
        {
            try
            {
                QtbltowerData qtbltowerData=qtbltowerAccess.GetRowAll(topcount,whereList,orderList);
                
                if(qtbltowerData.Tables[0].Rows.Count>0)
                   return qtbltowerData;
                else
                    return null;
            }
            catch(Exception ex)
            {
               throw ex;
            }
        }

        public DataSet GetRowAll(string strSQL)
        {
            try
            {
                // The SQL text is passed to the access object as given and comes back as an
                // untyped DataSet, which is also null when it is empty.
                DataSet dataSet=qtbltowerAccess.GetRowAll(strSQL);
                
                if(dataSet.Tables[0].Rows.Count>0)
                   return dataSet;
                else
                    return null;
            }
            catch(Exception ex)
            {
               throw ex;
            }
        }

	
		public bool GetRow(int ID)
		{

			bool isOk=false;
			
			try
			{
				QtbltowerData qtbltowerData=qtbltowerAccess.GetRow(ID);
				
				if(qtbltowerData.Tables[0].Rows.Count>0)
				{
					DataRow row= qtbltowerData.Tables[0].Rows[0];
					// Every DBNull column becomes 0, so a null and a real zero cannot be told
					// apart after loading. The fields are overwritten only when a row is found;
					// otherwise false is returned and the old values stay.
					if (row["Q65"]==DBNull.Value)
						q65 = 0;
					else
						q65=Convert.ToDouble(row["Q65"]);	
					if (row["Q87"]==DBNull.Value)
						q87 = 0;
					else
						q87=Convert.ToDouble(row["Q87"]);	
					if (row["BoomLength"]==DBNull.Value)
						boomlength = 0;
					else
						boomlength=Convert.ToDouble(row["BoomLength"]);	
					if (row["Q75"]==DBNull.Value)
						q75 = 0;
					else
						q75=Convert.ToDouble(row["Q75"]);	
					if (row["Range87"]==DBNull.Value)
						range87 = 0;
					else
						range87=Convert.ToDouble(row["Range87"]);	
					if (row["Range65"]==DBNull.Value)
						range65 = 0;
					else
						range65=Convert.ToDouble(row["Range65"]);	
					if (row["JibLength"]==DBNull.Value)
						jiblength = 0;
					else
						jiblength=Convert.ToDouble(row["JibLength"]);	
					if (row["Range75"]==DBNull.Value)
						range75 = 0;
					else
						range75=Convert.ToDouble(row["Range75"]);	
					if (row["ID"]==DBNull.Value)
						id = 0;
					else
						id=Convert.ToInt32(row["ID"]);	
					if (row["RangeDefault"]==DBNull.Value)
						rangedefault = 0;
					else
						rangedefault=Convert.ToDouble(row["RangeDefault"]);	
					isOk=true;
				}
			}
			catch(Exception ex)
			{
				throw ex;
			}

			return isOk;
		}
		
		public bool Modify()
		
		{

			bool isOk=false;
			
			try
			{
				// The update targets the record whose key is in the id field, so that field must
				// be loaded or set first. Unlike GetRow, a missing record throws here.
				QtbltowerData qtbltowerData=qtbltowerAccess.GetRow(id);
				
				if(qtbltowerData.Tables[0].Rows.Count>0)
				{
					DataRow row= qtbltowerData.Tables[0].Rows[0];
					row.BeginEdit();
					
					row["Q65"]=q65;
					row["Q87"]=q87;
					row["BoomLength"]=boomlength;
					row["Q75"]=q75;
					row["Range87"]=range87;
					row["Range65"]=range65;
					row["JibLength"]=jiblength;
					row["Range75"]=range75;
					row["RangeDefault"]=rangedefault;
					
					// EndEdit commits the nine assignments, so the row reaches Update in Modified
					// state. The key column keeps the value read from the table.
					row.EndEdit();
					qtbltowerAccess.Update(qtbltowerData);
					isOk=true;
				}
				else
				{
					throw new Exception("该条记录不存在！");
				}

			}
			catch(Exception ex)
			{
				throw ex;
			}


			return isOk;
		}
		
		public bool Delete(int ID)
		{
			bool isOk=false;

			try
			{
				QtbltowerData qtbltowerData=qtbltowerAccess.GetRow(ID);

				if(qtbltowerData.Tables[0].Rows.Count>0)
				{
					DataRow row= qtbltowerData.Tables[0].Rows[0];
					// The access call receives the row marked Deleted. The instance fields are not
					// cleared, so a later Add would write the same values again.
					row.Delete();
					qtbltowerAccess.Delete(qtbltowerData);
					isOk=true;
				}
				else
				{
					throw new Exception("该条记录不存在！");
				}
			}
			catch(Exception ex)
			{
				throw ex;
			}

			return isOk;
		
		}

		
		public bool GetRowByIdentity(int ID)
		{

			bool isOk=false;
			
			try
			{
				QtbltowerData qtbltowerData=qtbltowerAccess.GetRowByIdentity(ID);
				
				if(qtbltowerData.Tables[0].Rows.Count>0)
				{
					DataRow row= qtbltowerData.Tables[0].Rows[0];
					if (row["Q65"]==DBNull.Value)
						q65 = 0;
					else
						q65=Convert.ToDouble(row["Q65"]);	
					if (row["Q87"]==DBNull.Value)
						q87 = 0;
					else
						q87=Convert.ToDouble(row["Q87"]);	
					if (row["BoomLength"]==DBNull.Value)
						boomlength = 0;
					else
						boomlength=Convert.ToDouble(row["BoomLength"]);	
					if (row["Q75"]==DBNull.Value)
						q75 = 0;
					else
						q75=Convert.ToDouble(row["Q75"]);	
					if (row["Range87"]==DBNull.Value)
						range87 = 0;
					else
						range87=Convert.ToDouble(row["Range87"]);	
					if (row["Range65"]==DBNull.Value)
						range65 = 0;
					else
						range65=Convert.ToDouble(row["Range65"]);	
					if (row["JibLength"]==DBNull.Value)
						jiblength = 0;
					else
						jiblength=Convert.ToDouble(row["JibLength"]);	
					if (row["Range75"]==DBNull.Value)
						range75 = 0;
					else
						range75=Convert.ToDouble(row["Range75"]);	
					if (row["ID"]==DBNull.Value)
						id = 0;
					else
						id=Convert.ToInt32(row["ID"]);	
					if (row["RangeDefault"]==DBNull.Value)
						rangedefault = 0;
					else
						rangedefault=Convert.ToDouble(row["RangeDefault"]);	
					isOk=true;
				}
			}
			catch(Exception ex)
			{
				throw ex;
			}

			return isOk;
		}
		
		public bool ModifyByIdentity()
		
		{

			bool isOk=false;
			
			try
			{
				// Same as Modify, but the record is found and written through the identity-based
				// access methods.
				QtbltowerData qtbltowerData=qtbltowerAccess.GetRowByIdentity(id);
				
				if(qtbltowerData.Tables[0].Rows.Count>0)
				{
					DataRow row= qtbltowerData.Tables[0].Rows[0];
					row.BeginEdit();
					
					row["Q65"]=q65;
					row["Q87"]=q87;
					row["BoomLength"]=boomlength;
					row["Q75"]=q75;
					row["Range87"]=range87;
					row["Range65"]=range65;
					row["JibLength"]=jiblength;
					row["Range75"]=range75;
					row["RangeDefault"]=rangedefault;
					
					row.EndEdit();
					qtbltowerAccess.UpdateByIdentity(qtbltowerData);
					isOk=true;
				}
				else
				{
					throw new Exception("该条记录不存在！");
				}

			}
			catch(Exception ex)
			{
				throw ex;
			}


			return isOk;
		}
		
		public bool DeleteByIdentity(int ID)
		{
			bool isOk=false;

			try
			{
				QtbltowerData qtbltowerData=qtbltowerAccess.GetRowByIdentity(ID);

				if(qtbltowerData.Tables[0].Rows.Count>0)
				{
					DataRow row= qtbltowerData.Tables[0].Rows[0];
					row.Delete();
					qtbltowerAccess.DeleteByIdentity(qtbltowerData);
					isOk=true;
				}
				else
				{
					throw new Exception("该条记录不存在！");
				}
			}
			catch(Exception ex)
			{
				throw ex;
			}

			return isOk;
		
		}

	}
}

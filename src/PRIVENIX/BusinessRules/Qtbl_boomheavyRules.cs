using System;
using System.Data;
using System.Data.SqlServerCe;
using PRIVENIX.Common;
using PRIVENIX.Common.Data;
using PRIVENIX.DataAccess;

namespace PRIVENIX.BusinessRules
{
	/// <summary>
	/// Holds one boom-capacity record in its fields and copies them to and from the row set of the
	/// access object. Add, Insert, Modify and Delete either return true or rethrow, so they never
	/// return false; only the GetRow lookups can return false.
	/// </summary>
	public class Qtbl_boomheavyRules : IDisposable
	{
		//**********************************属性
	#region

		public double Q
		{
			get{return q;}
			set{q=value;}
		}
		public double BoomLength
		{
			get{return boomlength;}
			set{boomlength=value;}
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
		public double Range
		{
			get{return range;}
			set{range=value;}
		}
		/// <summary>
		/// Write-only. The value is forwarded to the access object, which runs every query of this
		/// class. On a self-connected instance, Dispose disposes whichever connection was set last.
		/// </summary>
		public SqlCeConnection Connection
		{
			set
			{
				connection = value;
				qtbl_boomheavyAccess.Connection = connection;
			}	
	
		}

		public SqlCeTransaction Transaction
		{
			set
			{
				transaction = value;
				qtbl_boomheavyAccess.Transaction = transaction;
			}
		}

		#endregion
	
		//**********************************私有变量
	
		#region

		private double q=0;
		private double boomlength=0;
		private int id=0;
		private double rangedefault=0;
		private double range=0;

		private Qtbl_boomheavyAccess qtbl_boomheavyAccess=null;

		private SqlCeConnection connection=null;
		private SqlCeTransaction transaction=null;

		//Track whether Dispose has been called.
		private bool selfConn=false;
		private bool disposed = false;

		#endregion


		public  Qtbl_boomheavyRules():this(false)
		{

		}


		public Qtbl_boomheavyRules(bool selfConn)
		{
			qtbl_boomheavyAccess=new Qtbl_boomheavyAccess();

			this.selfConn=selfConn;

			// With selfConn true this instance opens its own connection from AppConfiguration, and
			// Dispose later disposes it. With false, the access object has no connection until one
			// is assigned through Connection.
			if (this.selfConn)
			{
				connection = new SqlCeConnection(AppConfiguration.ConnectionString);
				connection.Open();

				qtbl_boomheavyAccess.Connection = connection;

			}
		
		}

		public Qtbl_boomheavyRules(SqlCeConnection connection)
		{
			qtbl_boomheavyAccess=new Qtbl_boomheavyAccess();
			// The caller keeps ownership of a connection passed in here. Dispose never disposes
			// it, because selfConn stays false.
			this.connection = connection;

			qtbl_boomheavyAccess.Connection = this.connection;
		}

		public Qtbl_boomheavyRules(SqlCeConnection connection,SqlCeTransaction transaction):this(connection)
		{
			this.transaction = transaction;
			qtbl_boomheavyAccess.Transaction = this.transaction;		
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
					qtbl_boomheavyAccess.Dispose();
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
		~Qtbl_boomheavyRules()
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
			Qtbl_boomheavyData qtbl_boomheavyData=new Qtbl_boomheavyData();

			try
			{
				DataRow row= qtbl_boomheavyData.Tables[0].NewRow();
				
				row["Q"]=q;
				row["BoomLength"]=boomlength;
				row["RangeDefault"]=rangedefault;
				row["Range"]=range;
				qtbl_boomheavyData.Tables[0].Rows.Add(row);
				qtbl_boomheavyAccess.Insert(qtbl_boomheavyData);
				// The key is read back from the same row after the insert, because the ID column
				// is never assigned before it. If the row still holds DBNull here, Convert.ToInt32
				// throws after the insert call has already returned.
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
			Qtbl_boomheavyData qtbl_boomheavyData=new Qtbl_boomheavyData();

			try
			{
				DataRow row= qtbl_boomheavyData.Tables[0].NewRow();
				
				row["Q"]=q;
				row["BoomLength"]=boomlength;
				row["RangeDefault"]=rangedefault;
				row["Range"]=range;
				qtbl_boomheavyData.Tables[0].Rows.Add(row);
				// Same as Add, except that InsertDefault is called.
				qtbl_boomheavyAccess.InsertDefault(qtbl_boomheavyData);
				id = Convert.ToInt32(row["ID"]);
				
				isOk=true;
			}
			catch(Exception ex)
			{
				throw ex;
			}
			
			return isOk;
		}


        public Qtbl_boomheavyData GetRowAll()
        {
            try
            {
                // The three empty strings are passed as the top count, where list and order list.
                Qtbl_boomheavyData qtbl_boomheavyData=qtbl_boomheavyAccess.GetRowAll("","","");
                
                // An empty result comes back as null, not as an empty set, so callers must test
                // for null before reading Tables.
                if(qtbl_boomheavyData.Tables[0].Rows.Count>0)
                   return qtbl_boomheavyData;
                else
                    return null;
            }
            catch(Exception ex)
            {
               throw ex;
            }
        }


        public Qtbl_boomheavyData GetRowAll(string topcount,string whereList,string orderList)
        {
            try
            {
                Qtbl_boomheavyData qtbl_boomheavyData=qtbl_boomheavyAccess.GetRowAll(topcount,whereList,orderList);
                
                if(qtbl_boomheavyData.Tables[0].Rows.Count>0)
                   return qtbl_boomheavyData;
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
                DataSet dataSet=qtbl_boomheavyAccess.GetRowAll(strSQL);
                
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
				Qtbl_boomheavyData qtbl_boomheavyData=qtbl_boomheavyAccess.GetRow(ID);
				
				if(qtbl_boomheavyData.Tables[0].Rows.Count>0)
				{
					DataRow row= qtbl_boomheavyData.Tables[0].Rows[0];
					// A DBNull column is read as 0, so a stored null and a stored zero look the
					// same afterwards. When no row matches, the method returns false and leaves
					// every field as it was.
					if (row["Q"]==DBNull.Value)
						q = 0;
					else
						q=Convert.ToDouble(row["Q"]);	
					if (row["BoomLength"]==DBNull.Value)
						boomlength = 0;
					else
						boomlength=Convert.ToDouble(row["BoomLength"]);	
					if (row["ID"]==DBNull.Value)
						id = 0;
					else
						id=Convert.ToInt32(row["ID"]);	
					if (row["RangeDefault"]==DBNull.Value)
						rangedefault = 0;
					else
						rangedefault=Convert.ToDouble(row["RangeDefault"]);	
					if (row["Range"]==DBNull.Value)
						range = 0;
					else
						range=Convert.ToDouble(row["Range"]);	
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
				// The row is found by the current id field, so GetRow, Add or the ID setter must
				// have set it first. A missing row throws here, whereas GetRow returns false.
				Qtbl_boomheavyData qtbl_boomheavyData=qtbl_boomheavyAccess.GetRow(id);
				
				if(qtbl_boomheavyData.Tables[0].Rows.Count>0)
				{
					DataRow row= qtbl_boomheavyData.Tables[0].Rows[0];
					row.BeginEdit();
					
					row["Q"]=q;
					row["BoomLength"]=boomlength;
					row["RangeDefault"]=rangedefault;
					row["Range"]=range;
					
					// EndEdit commits the pending values, so the row reaches Update in Modified
					// state. The ID column keeps the value that was read.
					row.EndEdit();
					qtbl_boomheavyAccess.Update(qtbl_boomheavyData);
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
				Qtbl_boomheavyData qtbl_boomheavyData=qtbl_boomheavyAccess.GetRow(ID);

				if(qtbl_boomheavyData.Tables[0].Rows.Count>0)
				{
					DataRow row= qtbl_boomheavyData.Tables[0].Rows[0];
					// The access call receives the row in Deleted state. The fields of this
					// instance keep their values.
					row.Delete();
					qtbl_boomheavyAccess.Delete(qtbl_boomheavyData);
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
				// Same as GetRow, except that the lookup goes through GetRowByIdentity.
				Qtbl_boomheavyData qtbl_boomheavyData=qtbl_boomheavyAccess.GetRowByIdentity(ID);
				
				if(qtbl_boomheavyData.Tables[0].Rows.Count>0)
				{
					DataRow row= qtbl_boomheavyData.Tables[0].Rows[0];
					if (row["Q"]==DBNull.Value)
						q = 0;
					else
						q=Convert.ToDouble(row["Q"]);	
					if (row["BoomLength"]==DBNull.Value)
						boomlength = 0;
					else
						boomlength=Convert.ToDouble(row["BoomLength"]);	
					if (row["ID"]==DBNull.Value)
						id = 0;
					else
						id=Convert.ToInt32(row["ID"]);	
					if (row["RangeDefault"]==DBNull.Value)
						rangedefault = 0;
					else
						rangedefault=Convert.ToDouble(row["RangeDefault"]);	
					if (row["Range"]==DBNull.Value)
						range = 0;
					else
						range=Convert.ToDouble(row["Range"]);	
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
				Qtbl_boomheavyData qtbl_boomheavyData=qtbl_boomheavyAccess.GetRowByIdentity(id);
				
				if(qtbl_boomheavyData.Tables[0].Rows.Count>0)
				{
					DataRow row= qtbl_boomheavyData.Tables[0].Rows[0];
					row.BeginEdit();
					
					row["Q"]=q;
					row["BoomLength"]=boomlength;
					row["RangeDefault"]=rangedefault;
					row["Range"]=range;
					
					row.EndEdit();
					qtbl_boomheavyAccess.UpdateByIdentity(qtbl_boomheavyData);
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
				Qtbl_boomheavyData qtbl_boomheavyData=qtbl_boomheavyAccess.GetRowByIdentity(ID);

				if(qtbl_boomheavyData.Tables[0].Rows.Count>0)
				{
					DataRow row= qtbl_boomheavyData.Tables[0].Rows[0];
					row.Delete();
					qtbl_boomheavyAccess.DeleteByIdentity(qtbl_boomheavyData);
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

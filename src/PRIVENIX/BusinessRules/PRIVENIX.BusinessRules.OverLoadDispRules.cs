/*
 * Keeps one record of crane lifting data in private fields exposed as properties, and copies those
 * fields to and from a row of an OverLoadDispData data set that the OverLoadDispAccess object
 * reads and writes over SQL Server Compact. Typical use is to set the properties and call Add or
 * Insert, or to call GetRow or GetRowByIdentity to load fields and then Modify, ModifyByIdentity
 * or the delete methods. The connection and transaction are shared with the access object through
 * the constructors or the write-only setters. When the class opens its own connection, Dispose
 * closes it.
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
	/// PRIVENIX.BusinessRules.OverLoadDispRules
	/// </summary>
	public class OverLoadDispRules
        : IDisposable
	{


/// <summary>
/// Each backing field below maps one-to-one onto a same-named column; all numeric fields default to
/// 0, which is also the value a DBNull column is loaded as.
/// </summary>
private double worknum=0;
public double WorkNum 
{
	get {return this.worknum;}
	set {worknum=value;}
}


private double q=0;
/// <summary>
/// 荷重 
/// </summary>
public double Q 
{
	get {return this.q;}
	set {q=value;}
}


private double w=0;
/// <summary>
/// 重量 
/// </summary>
public double W 
{
	get {return this.w;}
	set {w=value;}
}


private double perc=0;
/// <summary>
/// 吊装载荷百分比 
/// </summary>
public double Perc 
{
	get {return this.perc;}
	set {perc=value;}
}


private double boomlength=0;
/// <summary>
/// 主臂长度 
/// </summary>
public double BoomLength 
{
	get {return this.boomlength;}
	set {boomlength=value;}
}


private double boomangle=0;
/// <summary>
/// 主臂角度 
/// </summary>
public double BoomAngle 
{
	get {return this.boomangle;}
	set {boomangle=value;}
}


private double jiblength=0;
/// <summary>
/// 副臂长度 
/// </summary>
public double JibLength 
{
	get {return this.jiblength;}
	set {jiblength=value;}
}


private double installangle=0;
/// <summary>
/// 副臂安装角度 
/// </summary>
public double InstallAngle 
{
	get {return this.installangle;}
	set {installangle=value;}
}


/// <summary>
/// Holds the row key: Add and Insert set it from the new row, the GetRow methods load it, and the
/// Modify methods look up the row by it.
/// </summary>
private int id=0;
public int ID 
{
	get {return this.id;}
	set {id=value;}
}


private double superweight=0;
/// <summary>
/// 超起平台的重量 
/// </summary>
public double SuperWeight 
{
	get {return this.superweight;}
	set {superweight=value;}
}


private double radius=0;
/// <summary>
/// 半径 
/// </summary>
public double Radius 
{
	get {return this.radius;}
	set {radius=value;}
}


private double swerveweight=0;
/// <summary>
/// 吊装回转下车重量 
/// </summary>
public double SwerveWeight 
{
	get {return this.swerveweight;}
	set {swerveweight=value;}
}


/// <summary>
/// Kept as a string, so it goes to the column unchanged on save, and a DBNull column loads as an
/// empty string through Convert.ToString.
/// </summary>
private string createtime="";
/// <summary>
/// 可不指定 
/// </summary>
public string CreateTime 
{
	get {return this.createtime;}
	set {createtime=value;}
}


private double towerangle=0;
/// <summary>
/// 塔式角度 
/// </summary>
public double TowerAngle 
{
	get {return this.towerangle;}
	set {towerangle=value;}
}


private double superradius=0;
/// <summary>
/// 超起平台半径 
/// </summary>
public double SuperRadius 
{
	get {return this.superradius;}
	set {superradius=value;}
}


private double bodyweight=0;
/// <summary>
/// 机身重量 
/// </summary>
public double BodyWeight 
{
	get {return this.bodyweight;}
	set {bodyweight=value;}
}



		//数据接口
		private OverLoadDispAccess overLoadDispAccess=null;
		private SqlCeConnection connection=null;
		private SqlCeTransaction transaction=null;
		/// <summary>
		/// True only when the bool constructor opened the connection itself; Dispose disposes the
		/// connection only in that case, so a connection passed in by a caller is left open.
		/// </summary>
		private bool selfConn=false;


		/// <summary>
		/// Set once Dispose has run, so a second Dispose call or the finalizer skips the cleanup.
		/// </summary>
		private bool disposed=false;


		/// <summary>
		/// Write-only; the value is forwarded to the access object at once so that this class and
		/// the access object always refer to the same connection.
		/// </summary>
		public SqlCeConnection Connection
		{
		  set
		  {
				connection=value;
				overLoadDispAccess.Connection=connection;
		  }

		}

		/// <summary>
		/// Forwards the transaction to the access object, so later reads and writes run inside it;
		/// this assumes the transaction belongs to the connection already set.
		/// </summary>
		public SqlCeTransaction Transaction
		{
		  set
		  {
				transaction=value;
				overLoadDispAccess.Transaction=transaction;
		  }
		}



		/// <summary>
		/// Parameterless construction opens no connection, so the caller has to supply one through
		/// the Connection setter before calling a data method.
		/// </summary>
		public OverLoadDispRules() : this(false)
		{
		}


		/// <summary>
		/// 构造函数实现一个数据库连接实例
		/// </summary>
		public OverLoadDispRules(bool selfConn)
		{
			overLoadDispAccess=new OverLoadDispAccess();
			this.selfConn=selfConn;
			if(this.selfConn)
			{
			  // Reads the connection string from AppConfiguration and opens the connection right
			  // away; an open failure propagates out of the constructor.
			  connection=new SqlCeConnection(AppConfiguration.ConnectionString);
			  connection.Open();
			  overLoadDispAccess.Connection=connection;
			}

		}

		/// <summary>
		/// Uses a caller-owned connection; selfConn stays false, so Dispose will not close it.
		/// </summary>
		public OverLoadDispRules(SqlCeConnection connection)
		{
			overLoadDispAccess=new OverLoadDispAccess();
			this.connection=connection;
			overLoadDispAccess.Connection=this.connection;
		}

		/// <summary>
		/// Chains to the connection constructor first, so the access object has its connection
		/// before the transaction is attached.
		/// </summary>
		public OverLoadDispRules(SqlCeConnection connection,SqlCeTransaction transaction):this(connection)
		{
			this.transaction=transaction;
			overLoadDispAccess.Transaction=this.transaction;
		}


        /// <summary>
        /// Standard dispose pattern: cleans up managed members, then suppresses the finalizer
        /// because nothing is left for it to do.
        /// </summary>
        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// With disposing true, both the access object and an owned connection are released; from
        /// the finalizer only the owned connection is touched.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
				{
				    //mannulay dispose
					overLoadDispAccess.Dispose();
				}
				
				if(selfConn && connection!=null)
				  connection.Dispose();
				
            }
            disposed = true;
        }

		/// <summary>
		/// Runs only if Dispose was never called, and passes false so the access object is not
		/// disposed from the finalizer thread.
		/// </summary>
		~OverLoadDispRules()
		{
            Dispose(false);
		}


		/// <summary>
		/// 增加一条数据
		/// </summary>
		public  bool Add()
		{
			// Returns true or throws; there is no path that returns false.
			bool flag=false;
            // A fresh data set supplies the table schema for the new row, so this instance keeps
            // no data between calls.
            OverLoadDispData overLoadDispData = new OverLoadDispData();
			try
			{
				DataRow row=overLoadDispData.Tables[0].NewRow();
				
				row["WorkNum"]=worknum;
				row["Q"]=q;
				row["W"]=w;
				row["Perc"]=perc;
				row["BoomLength"]=boomlength;
				row["BoomAngle"]=boomangle;
				row["JibLength"]=jiblength;
				row["InstallAngle"]=installangle;
				row["SuperWeight"]=superweight;
				row["Radius"]=radius;
				row["SwerveWeight"]=swerveweight;
				row["CreateTime"]=createtime;
				row["TowerAngle"]=towerangle;
				row["SuperRadius"]=superradius;
				row["BodyWeight"]=bodyweight;
				overLoadDispData.Tables[0].Rows.Add(row);
				overLoadDispAccess.Insert(overLoadDispData);
				// Reads back the key from the row after the insert; if the ID column is still
				// DBNull here, Convert.ToInt32 throws and the exception leaves the method.
				id=Convert.ToInt32(row["ID"]);
				flag=true;
			}
			catch(Exception ex)
			{
			 throw ex;
			}

			return flag;
		}

		/// <summary>
		/// 增加一条数据，使用默认值插入
		/// </summary>
		public  bool Insert()
		{
			// Same as Add except that the row goes through InsertDefault instead of Insert; it
			// also sets id from the row afterwards.
			bool flag=false;
            OverLoadDispData overLoadDispData = new OverLoadDispData();
			try
			{
				DataRow row=overLoadDispData.Tables[0].NewRow();
				
				row["WorkNum"]=worknum;
				row["Q"]=q;
				row["W"]=w;
				row["Perc"]=perc;
				row["BoomLength"]=boomlength;
				row["BoomAngle"]=boomangle;
				row["JibLength"]=jiblength;
				row["InstallAngle"]=installangle;
				row["SuperWeight"]=superweight;
				row["Radius"]=radius;
				row["SwerveWeight"]=swerveweight;
				row["CreateTime"]=createtime;
				row["TowerAngle"]=towerangle;
				row["SuperRadius"]=superradius;
				row["BodyWeight"]=bodyweight;
				overLoadDispData.Tables[0].Rows.Add(row);
				overLoadDispAccess.InsertDefault(overLoadDispData);
				id=Convert.ToInt32(row["ID"]);
				flag=true;
			}
			catch(Exception ex)
			{
			 throw ex;
			}

			return flag;
		}
		/// <summary>
		/// 获得数据列表
		/// </summary>
		public OverLoadDispData GetRowAll()
		{
			try
			{
				// Empty strings for count, filter and order are passed through, so this overload
				// returns whatever the access layer gives for no limit, filter or ordering.
				OverLoadDispData ds= overLoadDispAccess.GetRowAll("","","");
				// An empty result is turned into null, so callers must check for null rather than
				// for zero rows.
				if(ds.Tables[0].Rows.Count>0)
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
		/// 获得前几行数据
		/// </summary>
		public OverLoadDispData GetRowAll(string topcount,string whereList,string orderList)
		{
			try
			{
				// The three strings go unchanged to the access layer, which builds the query from
				// them.
				OverLoadDispData ds= overLoadDispAccess.GetRowAll(topcount,whereList,orderList);
				if(ds.Tables[0].Rows.Count>0)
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
		/// 通过SQL得到集合
		/// </summary>
		public DataSet GetRowAll(String strSQL)
		{
			try
			{
				// Runs the given SQL text through the access layer; as with the other overloads,
				// zero rows in the first table give null.
				DataSet ds = overLoadDispAccess.GetRowAll(strSQL);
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
		/// 得到一个对象
		/// </summary>
		public bool GetRow(int ID)
		{
			bool flag=false;
			try
			{
				// Loads by key; on zero rows it returns false and leaves every field as it was.
				OverLoadDispData overLoadDispData = overLoadDispAccess.GetRow(ID);
				if(overLoadDispData.Tables[0].Rows.Count > 0)
				{
					DataRow row=overLoadDispData.Tables[0].Rows[0];
					if(row["WorkNum"]==DBNull.Value) worknum = 0; else worknum=Convert.ToDouble(row["WorkNum"]);
					if(row["Q"]==DBNull.Value) q = 0; else q=Convert.ToDouble(row["Q"]);
					if(row["W"]==DBNull.Value) w = 0; else w=Convert.ToDouble(row["W"]);
					if(row["Perc"]==DBNull.Value) perc = 0; else perc=Convert.ToDouble(row["Perc"]);
					if(row["BoomLength"]==DBNull.Value) boomlength = 0; else boomlength=Convert.ToDouble(row["BoomLength"]);
					if(row["BoomAngle"]==DBNull.Value) boomangle = 0; else boomangle=Convert.ToDouble(row["BoomAngle"]);
					if(row["JibLength"]==DBNull.Value) jiblength = 0; else jiblength=Convert.ToDouble(row["JibLength"]);
					if(row["InstallAngle"]==DBNull.Value) installangle = 0; else installangle=Convert.ToDouble(row["InstallAngle"]);
					// Also overwrites the id field with the stored key, which the Modify methods
					// later use.
					if(row["ID"]==DBNull.Value) id = 0; else id=Convert.ToInt32(row["ID"]);
					if(row["SuperWeight"]==DBNull.Value) superweight = 0; else superweight=Convert.ToDouble(row["SuperWeight"]);
					if(row["Radius"]==DBNull.Value) radius = 0; else radius=Convert.ToDouble(row["Radius"]);
					if(row["SwerveWeight"]==DBNull.Value) swerveweight = 0; else swerveweight=Convert.ToDouble(row["SwerveWeight"]);
					createtime=Convert.ToString(row["CreateTime"]);
					if(row["TowerAngle"]==DBNull.Value) towerangle = 0; else towerangle=Convert.ToDouble(row["TowerAngle"]);
					if(row["SuperRadius"]==DBNull.Value) superradius = 0; else superradius=Convert.ToDouble(row["SuperRadius"]);
					if(row["BodyWeight"]==DBNull.Value) bodyweight = 0; else bodyweight=Convert.ToDouble(row["BodyWeight"]);
					flag=true;
				}
			}
			catch(Exception ex)
			{
				throw ex;
			}
			return flag;

		}

		/// <summary>
		/// 修改一个对象
		/// </summary>
		public bool Modify()
		{
			bool flag=false;
			try
			{
				// Looks up by the id field rather than a parameter, so id must already be set by
				// GetRow, Add, Insert or the ID property.
				OverLoadDispData overLoadDispData=overLoadDispAccess.GetRow(id);
				if(overLoadDispData.Tables[0].Rows.Count > 0)
				{
					DataRow row=overLoadDispData.Tables[0].Rows[0];
					// BeginEdit and EndEdit group the column writes into one edit, so the row is
					// marked modified once before Update sends it.
					row.BeginEdit();
					// Every field is written back, including ones never loaded, so a field that is
					// still 0 or empty overwrites the stored value.
					row["WorkNum"]=worknum;
					row["Q"]=q;
					row["W"]=w;
					row["Perc"]=perc;
					row["BoomLength"]=boomlength;
					row["BoomAngle"]=boomangle;
					row["JibLength"]=jiblength;
					row["InstallAngle"]=installangle;
					row["SuperWeight"]=superweight;
					row["Radius"]=radius;
					row["SwerveWeight"]=swerveweight;
					row["CreateTime"]=createtime;
					row["TowerAngle"]=towerangle;
					row["SuperRadius"]=superradius;
					row["BodyWeight"]=bodyweight;
					row.EndEdit();
					overLoadDispAccess.Update(overLoadDispData);
					flag=true;
				}
				else
				{
                    // A missing row is reported by throwing, so Modify returns true or throws and
                    // never returns false.
                    throw new Exception("该条记录不存在！");
				}
			}
			catch(Exception ex)
			{
				throw ex;
			}
			return flag;
		}

		/// <summary>
		/// 删除一个对象
		/// </summary>
		public bool Delete(int ID)
		{
			bool flag=false;
			try
			{
				// The row is fetched first so the delete can go through a DataRow in the data set
				// rather than a separate command.
				OverLoadDispData overLoadDispData=overLoadDispAccess.GetRow(ID);
				if(overLoadDispData.Tables[0].Rows.Count > 0)
				{
					DataRow row=overLoadDispData.Tables[0].Rows[0];
					// Delete only marks the row as deleted in the data set; the access layer's
					// Delete has to pick up that row state to remove it from the table.
					row.Delete();
					overLoadDispAccess.Delete(overLoadDispData);
					flag = true;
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
			return flag;

		}



		/// <summary>
		/// 得到一个对象
		/// </summary>
		public bool GetRowByIdentity(int ID)
		{
			bool flag=false;
			try
			{
				// Same loading logic as GetRow, but the lookup goes through GetRowByIdentity; zero
				// rows return false and leave the fields unchanged.
				OverLoadDispData overLoadDispData = overLoadDispAccess.GetRowByIdentity(ID);
				if(overLoadDispData.Tables[0].Rows.Count > 0)
				{
					DataRow row=overLoadDispData.Tables[0].Rows[0];
					if(row["WorkNum"]==DBNull.Value) worknum = 0; else worknum=Convert.ToDouble(row["WorkNum"]);
					if(row["Q"]==DBNull.Value) q = 0; else q=Convert.ToDouble(row["Q"]);
					if(row["W"]==DBNull.Value) w = 0; else w=Convert.ToDouble(row["W"]);
					if(row["Perc"]==DBNull.Value) perc = 0; else perc=Convert.ToDouble(row["Perc"]);
					if(row["BoomLength"]==DBNull.Value) boomlength = 0; else boomlength=Convert.ToDouble(row["BoomLength"]);
					if(row["BoomAngle"]==DBNull.Value) boomangle = 0; else boomangle=Convert.ToDouble(row["BoomAngle"]);
					if(row["JibLength"]==DBNull.Value) jiblength = 0; else jiblength=Convert.ToDouble(row["JibLength"]);
					if(row["InstallAngle"]==DBNull.Value) installangle = 0; else installangle=Convert.ToDouble(row["InstallAngle"]);
					if(row["ID"]==DBNull.Value) id = 0; else id=Convert.ToInt32(row["ID"]);
					if(row["SuperWeight"]==DBNull.Value) superweight = 0; else superweight=Convert.ToDouble(row["SuperWeight"]);
					if(row["Radius"]==DBNull.Value) radius = 0; else radius=Convert.ToDouble(row["Radius"]);
					if(row["SwerveWeight"]==DBNull.Value) swerveweight = 0; else swerveweight=Convert.ToDouble(row["SwerveWeight"]);
					createtime=Convert.ToString(row["CreateTime"]);
					if(row["TowerAngle"]==DBNull.Value) towerangle = 0; else towerangle=Convert.ToDouble(row["TowerAngle"]);
					if(row["SuperRadius"]==DBNull.Value) superradius = 0; else superradius=Convert.ToDouble(row["SuperRadius"]);
					if(row["BodyWeight"]==DBNull.Value) bodyweight = 0; else bodyweight=Convert.ToDouble(row["BodyWeight"]);
					flag=true;
				}
			}
			catch(Exception ex)
			{
				throw ex;
			}
			return flag;

		}

		/// <summary>
		/// 修改一个对象
		/// </summary>
		public bool ModifyByIdentity()
		{
			bool flag=false;
			try
			{
				// Looks up through GetRowByIdentity using the id field, so id must hold the key of
				// an existing row before the call.
				OverLoadDispData overLoadDispData=overLoadDispAccess.GetRowByIdentity(id);
				if(overLoadDispData.Tables[0].Rows.Count > 0)
				{
					DataRow row=overLoadDispData.Tables[0].Rows[0];
					row.BeginEdit();
					row["WorkNum"]=worknum;
					row["Q"]=q;
					row["W"]=w;
					row["Perc"]=perc;
					row["BoomLength"]=boomlength;
					row["BoomAngle"]=boomangle;
					row["JibLength"]=jiblength;
					row["InstallAngle"]=installangle;
					row["SuperWeight"]=superweight;
					row["Radius"]=radius;
					row["SwerveWeight"]=swerveweight;
					row["CreateTime"]=createtime;
					row["TowerAngle"]=towerangle;
					row["SuperRadius"]=superradius;
					row["BodyWeight"]=bodyweight;
					row.EndEdit();
					// Saves through UpdateByIdentity, which goes with the GetRowByIdentity lookup
					// above.
					overLoadDispAccess.UpdateByIdentity(overLoadDispData);
					flag=true;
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
			return flag;
		}

		/// <summary>
		/// 删除一个对象
		/// </summary>
		public bool DeleteByIdentity(int ID)
		{
			bool flag=false;
			try
			{
				// Deletes the row found by GetRowByIdentity; an unknown ID throws instead of
				// returning false.
				OverLoadDispData overLoadDispData=overLoadDispAccess.GetRowByIdentity(ID);
				if(overLoadDispData.Tables[0].Rows.Count > 0)
				{
					DataRow row=overLoadDispData.Tables[0].Rows[0];
					row.Delete();
					overLoadDispAccess.DeleteByIdentity(overLoadDispData);
					flag = true;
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
			return flag;

		}


	}
}

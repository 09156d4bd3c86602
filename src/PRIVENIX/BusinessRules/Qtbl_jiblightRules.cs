/*
 * Wraps one record of a jib table as a mutable object. Callers set the seven double properties,
 * and Add or Insert write them through Qtbl_jiblightAccess; GetRow and GetRowByIdentity copy a
 * stored row back into the same properties. Every data method builds or fetches a
 * Qtbl_jiblightData and works on its first table, so the access object needs a connection before
 * any call. That connection can be opened here (selfConn), passed in, or set through the
 * Connection property. Modify and Delete re-read the row by key and edit that fetched copy, so
 * they throw when the key matches nothing.
 */
using System;
using System.Data;
using PRIVENIX.Common;
using PRIVENIX.DataAccess;
using System.Data.SqlServerCe;
namespace PRIVENIX.BusinessRules

///<summary>
///qtbl_jiblightRules 的摘要说明。
///</summary>
{
public class Qtbl_jiblightRules:IDisposable
{
	
	/// <summary>
	/// Every data method delegates to this one access object; the constructors and setters keep its
	/// Connection and Transaction in step with the fields below.
	/// </summary>
	private PRIVENIX.DataAccess.Qtbl_jiblightAccess qtbl_jiblightAccess = null;
	/// <summary>
	/// Either opened by this instance or supplied by the caller; selfConn records which.
	/// </summary>
	private SqlCeConnection connection = null;
	private SqlCeTransaction transaction = null;
	/// <summary>
	/// Set only by the bool constructor; Dispose closes the connection only when this is true, so a
	/// connection passed to a constructor is left for the caller to close.
	/// </summary>
	private bool selfConn = false;
	/// <summary>
	/// Stops a second Dispose call from disposing the access object again.
	/// </summary>
	private bool disposed = false;

		/// <summary>
		/// qtbl_jiblightRules
		/// </summary>
	public Qtbl_jiblightRules() : this ( false )
	{
	}

		/// <summary>
		/// qtbl_jiblightRules
		/// Connection
		/// </summary>
	public Qtbl_jiblightRules( bool selfConn )
	{
		qtbl_jiblightAccess = new Qtbl_jiblightAccess();
		this.selfConn = selfConn;
		// With selfConn false, as from the parameterless constructor, no connection is opened, and
		// the access object has none until the Connection setter is used.
		if( this.selfConn )
		{
			connection = new SqlCeConnection( AppConfiguration.ConnectionString );
			connection.Open();
			qtbl_jiblightAccess.Connection = connection;
		}
	}



		/// <summary>
		/// qtbl_jiblightRules
		/// Connection
		/// </summary>
	public Qtbl_jiblightRules( SqlCeConnection connection )
	{
		// The supplied connection is used as is and is not opened here; selfConn stays false.
		qtbl_jiblightAccess = new Qtbl_jiblightAccess();
		this.connection = connection;
		qtbl_jiblightAccess.Connection = this.connection;
	}

		/// <summary>
		/// qtbl_jiblightRules
		/// Connection
		/// Transaction
		/// </summary>
	public Qtbl_jiblightRules( SqlCeConnection connection , SqlCeTransaction transaction ) : this ( connection )
	{
		// Runs after the chained constructor has set the connection, so the access object ends up
		// with both the connection and the transaction.
		this.transaction = transaction;
		qtbl_jiblightAccess.Transaction = this.transaction;
	}

		/// <summary>
		/// 释放数据库连接
		/// </summary>
	public void Dispose()
	{
		Dispose( true );
		// Dispose(true) has already released everything, so the finalizer is suppressed.
		GC.SuppressFinalize( this );
	}
	private void Dispose( bool disposing )
	{
		if( !this.disposed )
		{
			if( disposing )
			{
				qtbl_jiblightAccess.Dispose();
			}
			// Reached on both the explicit path and the finalizer path, but acts only on a
			// connection this instance opened.
			if( selfConn && connection != null )
			{
				connection.Dispose();
			}
		}
		this.disposed = true;
	}
		/// <summary>
		/// 析构函数
		/// </summary>
	~Qtbl_jiblightRules()
	{
		// Passing false skips disposing the access object; only a self-opened connection is
		// released on this path.
		Dispose( false );
	}

    private double r_30 = 0;
    /// <summary>
    ///R_30
    /// </summary>
    public double R_30 { get { return r_30; } set { r_30 = value; } }
    private double boomlength = 0;
    /// <summary>
    ///BoomLength
    /// </summary>
    public double BoomLength { get { return boomlength; } set { boomlength = value; } }
    private double jiblength = 0;
    /// <summary>
    ///JibLength
    /// </summary>
    public double JibLength { get { return jiblength; } set { jiblength = value; } }
    private double r_10 = 0;
    /// <summary>
    ///R_10
    /// </summary>
    public double R_10 { get { return r_10; } set { r_10 = value; } }
    private double angle_10 = 0;
    /// <summary>
    ///Angle_10
    /// </summary>
    public double Angle_10 { get { return angle_10; } set { angle_10 = value; } }
    /// <summary>
    /// Add and Insert overwrite this from the inserted row, and it is the key that Modify and
    /// ModifyByIdentity look up; none of the write methods store it as a column value.
    /// </summary>
    private int id = 0;
    /// <summary>
    ///ID
    /// </summary>
    public int ID { get { return id; } set { id = value; } }
    private double range = 0;
    /// <summary>
    ///Range
    /// </summary>
    public double Range { get { return range; } set { range = value; } }
    private double angle_30 = 0;
    /// <summary>
    ///Angle_30
    /// </summary>
    public double Angle_30 { get { return angle_30; } set { angle_30 = value; } }

    /// <summary>
    ///Connection
    /// </summary>
    public SqlCeConnection Connection { set { connection = value; qtbl_jiblightAccess.Connection = connection; } }
    /// <summary>
    ///Transaction
    /// </summary>
    public SqlCeTransaction Transaction { set { transaction = value; qtbl_jiblightAccess.Transaction = transaction; } }


    	/// <summary>
	/// 新增一条记录
	/// </summary>
	/// <returns>bool</returns>
	public bool Add()
	{
		bool ret = false;
		PRIVENIX.Common.Data.Qtbl_jiblightData qtbl_jiblightData = new PRIVENIX.Common.Data.Qtbl_jiblightData();
		try
		{
			// The new row takes the typed dataset's schema; only the seven value columns are
			// filled, and ID is left to the insert.
			DataRow dr = qtbl_jiblightData.Tables[0].NewRow();
			dr["R_30"] = this.R_30;
			dr["BoomLength"] = this.BoomLength;
			dr["JibLength"] = this.JibLength;
			dr["R_10"] = this.R_10;
			dr["Angle_10"] = this.Angle_10;
			dr["Range"] = this.Range;
			dr["Angle_30"] = this.Angle_30;
			qtbl_jiblightData.Tables[0].Rows.Add(dr);
			qtbl_jiblightAccess.Insert(qtbl_jiblightData);
			// ID is read back from the same DataRow after the insert, so it reflects the stored
			// key only if the access layer filled that row; Convert.ToInt32 throws if the column
			// is still DBNull.
			this.ID = Convert.ToInt32(dr["ID"]);
			ret = true;
		}
		catch(Exception ex)
		{
			throw ex;
		}
		// Failures are rethrown, so the method either returns true or throws; it never returns
		// false.
		return ret;
	}





	/// <summary>
	/// 新增一条记录，ID自行赋值
	/// </summary>
	/// <returns>bool</returns>
	public bool Insert()
	{
		bool ret = false;
		PRIVENIX.Common.Data.Qtbl_jiblightData qtbl_jiblightData = new PRIVENIX.Common.Data.Qtbl_jiblightData();
		try
		{
			DataRow dr = qtbl_jiblightData.Tables[0].NewRow();
			dr["R_30"] = this.R_30;
			dr["BoomLength"] = this.BoomLength;
			dr["JibLength"] = this.JibLength;
			dr["R_10"] = this.R_10;
			dr["Angle_10"] = this.Angle_10;
			dr["Range"] = this.Range;
			dr["Angle_30"] = this.Angle_30;
			qtbl_jiblightData.Tables[0].Rows.Add(dr);
			// Same steps as Add, but the row goes through InsertDefault instead of Insert; ID is
			// read back the same way.
			qtbl_jiblightAccess.InsertDefault(qtbl_jiblightData);
			this.ID = Convert.ToInt32(dr["ID"]);
			ret = true;
		}
		catch(Exception ex)
		{
			throw ex;
		}
		return ret;
	}


		/// <summary>
		/// 全レコードを取得する
		/// </summary>
		/// <returns>全レコード、無ければnull</returns>
	public PRIVENIX.Common.Data.Qtbl_jiblightData GetRowAll()
	{
		try
		{
			// Empty strings for the top count, where list and order list are passed through
			// unchanged to the access layer.
			PRIVENIX.Common.Data.Qtbl_jiblightData qtbl_jiblightData = qtbl_jiblightAccess.GetRowAll("" , "" ,""); 
			// An empty result becomes null, so callers must test for null rather than for zero
			// rows.
			if( qtbl_jiblightData.Tables[0].Rows.Count > 0 )
			return qtbl_jiblightData;
			else
			return null;
		}
		catch(Exception ex)
		{
			throw ex;
		}
	}

		/// <summary>
		/// 条件でレコードを取得する
		/// </summary>
	public PRIVENIX.Common.Data.Qtbl_jiblightData GetRowAll( string topcount , string whereList , string orderList )
	{
		try
		{
			PRIVENIX.Common.Data.Qtbl_jiblightData qtbl_jiblightData = qtbl_jiblightAccess.GetRowAll(topcount , whereList , orderList); 
			if( qtbl_jiblightData.Tables[0].Rows.Count > 0 )
			return qtbl_jiblightData;
			else
			return null;
		}
		catch(Exception ex)
		{
			throw ex;
		}
	}


		/// <summary>
		/// カスタムなＳＱＬで情報を取得する
		/// </summary>
	public DataSet  GetRowAll( string strSQL )
	{
		try
		{
			// strSQL goes to the access layer unchanged, and the result is a plain DataSet, not
			// the typed Qtbl_jiblightData; it is null when the first table is empty.
			DataSet ds = qtbl_jiblightAccess.GetRowAll( strSQL ); 
			if( ds.Tables[0].Rows.Count > 0 )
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
	/// 主キーでレコードを取得する
	/// </summary>
	/// <param name="ID">主キー</param>
	/// <returns>bool</returns>
	public bool GetRow( int ID )
	{
		bool ret = false;
		try
		{
			// When no row matches, the properties keep their previous values and false is
			// returned.
			PRIVENIX.Common.Data.Qtbl_jiblightData qtbl_jiblightData = qtbl_jiblightAccess.GetRow(ID); 
			if(qtbl_jiblightData.Tables[0].Rows.Count > 0 )
			{
				DataRow dr = qtbl_jiblightData.Tables[0].Rows[0];
				// Each DBNull column becomes 0. For example, a null R_10 is read as R_10 = 0, and
				// a later Modify writes 0 back.
				if( dr["R_30"] == System.DBNull.Value )
				this.R_30 = 0;
				else
				this.R_30 = Convert.ToDouble(dr["R_30"]);
				if( dr["BoomLength"] == System.DBNull.Value )
				this.BoomLength = 0;
				else
				this.BoomLength = Convert.ToDouble(dr["BoomLength"]);
				if( dr["JibLength"] == System.DBNull.Value )
				this.JibLength = 0;
				else
				this.JibLength = Convert.ToDouble(dr["JibLength"]);
				if( dr["R_10"] == System.DBNull.Value )
				this.R_10 = 0;
				else
				this.R_10 = Convert.ToDouble(dr["R_10"]);
				if( dr["Angle_10"] == System.DBNull.Value )
				this.Angle_10 = 0;
				else
				this.Angle_10 = Convert.ToDouble(dr["Angle_10"]);
				// ID is also taken from the row, so after a match it equals the stored key.
				if( dr["ID"] == System.DBNull.Value )
				this.ID = 0;
				else
				this.ID = Convert.ToInt32(dr["ID"]);
				if( dr["Range"] == System.DBNull.Value )
				this.Range = 0;
				else
				this.Range = Convert.ToDouble(dr["Range"]);
				if( dr["Angle_30"] == System.DBNull.Value )
				this.Angle_30 = 0;
				else
				this.Angle_30 = Convert.ToDouble(dr["Angle_30"]);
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
	/// レコードを更新する
	/// </summary>
	/// <returns>bool</returns>
	public bool Modify()
	{
		bool ret = false;
		try
		{
			// Looks up the stored row by the ID property, so ID must be set first, through GetRow,
			// Add, Insert or the setter.
			PRIVENIX.Common.Data.Qtbl_jiblightData qtbl_jiblightData = qtbl_jiblightAccess.GetRow(this.ID); 
			if(qtbl_jiblightData.Tables[0].Rows.Count > 0 )
			{
				DataRow dr = qtbl_jiblightData.Tables[0].Rows[0];
				// The seven value columns are overwritten between BeginEdit and EndEdit; ID is
				// not, so the fetched row keeps its key.
				dr.BeginEdit();
				dr["R_30"] = this.R_30;
				dr["BoomLength"] = this.BoomLength;
				dr["JibLength"] = this.JibLength;
				dr["R_10"] = this.R_10;
				dr["Angle_10"] = this.Angle_10;
				dr["Range"] = this.Range;
				dr["Angle_30"] = this.Angle_30;
				dr.EndEdit();
				qtbl_jiblightAccess.Update(qtbl_jiblightData);
				ret = true;
			}
			else
			{
				// A missing row throws instead of returning false, and the catch rethrows it, so
				// Modify never returns false.
				throw new Exception("该条记录不存在！");
			}
		}
		catch(Exception ex)
		{
			throw ex;
		}
		return ret;
	}

	/// <summary>
	/// レコードを削除する
	/// </summary>
	/// <param name="ID">主キー</param>
	/// <returns>bool</returns>
	public bool Delete(int ID)
	{
		bool ret = false;
		try
		{
			// The ID parameter hides the ID property; Delete neither reads nor changes the
			// property.
			PRIVENIX.Common.Data.Qtbl_jiblightData qtbl_jiblightData = qtbl_jiblightAccess.GetRow(ID); 
			if(qtbl_jiblightData.Tables[0].Rows.Count > 0 )
			{
				DataRow dr = qtbl_jiblightData.Tables[0].Rows[0];
				// The row is fetched first so that an unknown key throws below, and the fetched
				// row is then marked Deleted before it is handed to the access Delete call.
				dr.Delete();
				qtbl_jiblightAccess.Delete(qtbl_jiblightData);
				ret = true;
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
		return ret;
	}







    /// <summary>
	/// IDでレコードを取得する
	/// </summary>
    public bool GetRowByIdentity(int ID)
    {
        bool ret = false;
        try
        {
			// Same DBNull-to-0 mapping as GetRow, but the row is found through the access layer's
			// GetRowByIdentity.
			PRIVENIX.Common.Data.Qtbl_jiblightData qtbl_jiblightData = qtbl_jiblightAccess.GetRowByIdentity(ID); 
			if(qtbl_jiblightData.Tables[0].Rows.Count > 0 )
			{
				DataRow dr = qtbl_jiblightData.Tables[0].Rows[0];
				if( dr["R_30"] == System.DBNull.Value )
				this.R_30 = 0;
				else
				this.R_30 = Convert.ToDouble(dr["R_30"]);
				if( dr["BoomLength"] == System.DBNull.Value )
				this.BoomLength = 0;
				else
				this.BoomLength = Convert.ToDouble(dr["BoomLength"]);
				if( dr["JibLength"] == System.DBNull.Value )
				this.JibLength = 0;
				else
				this.JibLength = Convert.ToDouble(dr["JibLength"]);
				if( dr["R_10"] == System.DBNull.Value )
				this.R_10 = 0;
				else
				this.R_10 = Convert.ToDouble(dr["R_10"]);
				if( dr["Angle_10"] == System.DBNull.Value )
				this.Angle_10 = 0;
				else
				this.Angle_10 = Convert.ToDouble(dr["Angle_10"]);
				if( dr["ID"] == System.DBNull.Value )
				this.ID = 0;
				else
				this.ID = Convert.ToInt32(dr["ID"]);
				if( dr["Range"] == System.DBNull.Value )
				this.Range = 0;
				else
				this.Range = Convert.ToDouble(dr["Range"]);
				if( dr["Angle_30"] == System.DBNull.Value )
				this.Angle_30 = 0;
				else
				this.Angle_30 = Convert.ToDouble(dr["Angle_30"]);
				ret = true;
			}
        }
        catch (Exception ex)
        {
            throw ex;
        }
        return ret;
    }


    /// <summary>
	/// IDでレコードを更新する
	/// </summary>
    public bool ModifyByIdentity()
    {
        bool ret = false;
        try
        {
			// Like Modify, keyed on the ID property, but both the lookup and the write use the
			// ByIdentity access methods.
			PRIVENIX.Common.Data.Qtbl_jiblightData qtbl_jiblightData = qtbl_jiblightAccess.GetRowByIdentity(this.ID); 
			if(qtbl_jiblightData.Tables[0].Rows.Count > 0 )
			{
				DataRow dr = qtbl_jiblightData.Tables[0].Rows[0];
				dr.BeginEdit();
				dr["R_30"] = this.R_30;
				dr["BoomLength"] = this.BoomLength;
				dr["JibLength"] = this.JibLength;
				dr["R_10"] = this.R_10;
				dr["Angle_10"] = this.Angle_10;
				dr["Range"] = this.Range;
				dr["Angle_30"] = this.Angle_30;
				dr.EndEdit();
				qtbl_jiblightAccess.UpdateByIdentity(qtbl_jiblightData);
				ret = true;
			}
			else
			{
				throw new Exception("该条记录不存在！");
			}
        }
        catch (Exception ex)
        {
            throw ex;
        }
        return ret;
    }
    /// <summary>
	/// IDでレコードを削除する
	/// </summary>
    public bool DeleteByIdentity(int ID)
    {
        bool ret = false;
        try
        {
			// Same fetch, mark and delete sequence as Delete, using the ByIdentity lookup and
			// delete.
			PRIVENIX.Common.Data.Qtbl_jiblightData qtbl_jiblightData = qtbl_jiblightAccess.GetRowByIdentity(ID); 
			if(qtbl_jiblightData.Tables[0].Rows.Count > 0 )
			{
				DataRow dr = qtbl_jiblightData.Tables[0].Rows[0];
				dr.Delete();
				qtbl_jiblightAccess.DeleteByIdentity(qtbl_jiblightData);
				ret = true;
			}
			else
			{
				throw new Exception("该条记录不存在！");
			}
        }
        catch (Exception ex)
        {
            throw ex;
        }
        return ret;
    }
}
}

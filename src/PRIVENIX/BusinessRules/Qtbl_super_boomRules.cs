/*
 * Maps one record of a super-boom table onto fourteen double properties plus an integer ID, and
 * moves it to and from storage through Qtbl_super_boomAccess. The write methods (Add and Insert)
 * copy the fourteen properties into a new row of a Qtbl_super_boomData, hand it to the access
 * object, and read the ID back from that row. GetRow and GetRowByIdentity do the reverse, filling
 * every property from the first matching row. Modify, Delete and their ByIdentity forms fetch the
 * current row by key, change or mark that copy, and pass it back. A connection must reach the
 * access object before any of these calls, through the constructors or the Connection setter.
 * Dispose releases the access object and, only when this instance opened it, the connection.
 */
using System;
using System.Data;
using PRIVENIX.Common;
using PRIVENIX.DataAccess;
using System.Data.SqlServerCe;
namespace PRIVENIX.BusinessRules

///<summary>
///qtbl_super_boomRules 的摘要说明。
///</summary>
{
public class Qtbl_super_boomRules:IDisposable
{
	
	/// <summary>
	/// Single access object shared by every method; its Connection and Transaction are replaced
	/// whenever the matching fields are set through a constructor or setter.
	/// </summary>
	private PRIVENIX.DataAccess.Qtbl_super_boomAccess qtbl_super_boomAccess = null;
	/// <summary>
	/// Opened here when selfConn is true; otherwise supplied by the caller and only borrowed.
	/// </summary>
	private SqlCeConnection connection = null;
	private SqlCeTransaction transaction = null;
	/// <summary>
	/// Decides ownership: Dispose closes the connection only when this flag is true, so one
	/// supplied through a constructor stays open for the caller.
	/// </summary>
	private bool selfConn = false;
	/// <summary>
	/// Set at the end of Dispose(bool), so a second call skips disposing the access object.
	/// </summary>
	private bool disposed = false;

		/// <summary>
		/// qtbl_super_boomRules
		/// </summary>
	public Qtbl_super_boomRules() : this ( false )
	{
	}

		/// <summary>
		/// qtbl_super_boomRules
		/// Connection
		/// </summary>
	public Qtbl_super_boomRules( bool selfConn )
	{
		qtbl_super_boomAccess = new Qtbl_super_boomAccess();
		this.selfConn = selfConn;
		// The parameterless constructor passes false, so it opens nothing; the access object then
		// has no connection until Connection is set.
		if( this.selfConn )
		{
			connection = new SqlCeConnection( AppConfiguration.ConnectionString );
			connection.Open();
			qtbl_super_boomAccess.Connection = connection;
		}
	}



		/// <summary>
		/// qtbl_super_boomRules
		/// Connection
		/// </summary>
	public Qtbl_super_boomRules( SqlCeConnection connection )
	{
		qtbl_super_boomAccess = new Qtbl_super_boomAccess();
		// The caller's connection is stored and passed on without being opened; selfConn keeps its
		// default of false.
		this.connection = connection;
		qtbl_super_boomAccess.Connection = this.connection;
	}

		/// <summary>
		/// qtbl_super_boomRules
		/// Connection
		/// Transaction
		/// </summary>
	public Qtbl_super_boomRules( SqlCeConnection connection , SqlCeTransaction transaction ) : this ( connection )
	{
		// The chained constructor has already set the connection, so the transaction is added on
		// top of it for the same access object.
		this.transaction = transaction;
		qtbl_super_boomAccess.Transaction = this.transaction;
	}

		/// <summary>
		/// 释放数据库连接
		/// </summary>
	public void Dispose()
	{
		Dispose( true );
		// Everything was released by Dispose(true), so the finalizer is suppressed and will not
		// repeat the work.
		GC.SuppressFinalize( this );
	}
	private void Dispose( bool disposing )
	{
		if( !this.disposed )
		{
			if( disposing )
			{
				qtbl_super_boomAccess.Dispose();
			}
			// Checked on both the explicit and the finalizer path; a connection that came from the
			// caller is skipped here.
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
	~Qtbl_super_boomRules()
	{
		// With false, the access object is left alone, and only a connection this instance opened
		// is disposed.
		Dispose( false );
	}

    private double w300_range = 0;
    /// <summary>
    ///W300_Range
    /// </summary>
    public double W300_Range { get { return w300_range; } set { w300_range = value; } }
    private double w150 = 0;
    /// <summary>
    ///W150
    /// </summary>
    public double W150 { get { return w150; } set { w150 = value; } }
    /// <summary>
    /// Stored under the lowercase column name "length" in every read and write below, unlike the
    /// other properties, whose names match their columns.
    /// </summary>
    private double length = 0;
    /// <summary>
    ///length
    /// </summary>
    public double Length { get { return length; } set { length = value; } }
    private double w0 = 0;
    /// <summary>
    ///W0
    /// </summary>
    public double W0 { get { return w0; } set { w0 = value; } }
    private double w0_range = 0;
    /// <summary>
    ///W0_Range
    /// </summary>
    public double W0_Range { get { return w0_range; } set { w0_range = value; } }
    private double w100_range = 0;
    /// <summary>
    ///W100_Range
    /// </summary>
    public double W100_Range { get { return w100_range; } set { w100_range = value; } }
    private double w50 = 0;
    /// <summary>
    ///W50
    /// </summary>
    public double W50 { get { return w50; } set { w50 = value; } }
    private double w50_range = 0;
    /// <summary>
    ///W50_Range
    /// </summary>
    public double W50_Range { get { return w50_range; } set { w50_range = value; } }
    private double w100 = 0;
    /// <summary>
    ///W100
    /// </summary>
    public double W100 { get { return w100; } set { w100 = value; } }
    /// <summary>
    /// Not written as a column by any write method; Add and Insert set it from the inserted row,
    /// and Modify and ModifyByIdentity use it as the lookup key.
    /// </summary>
    private int id = 0;
    /// <summary>
    ///ID
    /// </summary>
    public int ID { get { return id; } set { id = value; } }
    private double w200 = 0;
    /// <summary>
    ///W200
    /// </summary>
    public double W200 { get { return w200; } set { w200 = value; } }
    private double range = 0;
    /// <summary>
    ///Range
    /// </summary>
    public double Range { get { return range; } set { range = value; } }
    private double w150_range = 0;
    /// <summary>
    ///W150_Range
    /// </summary>
    public double W150_Range { get { return w150_range; } set { w150_range = value; } }
    private double w300 = 0;
    /// <summary>
    ///W300
    /// </summary>
    public double W300 { get { return w300; } set { w300 = value; } }
    private double w200_range = 0;
    /// <summary>
    ///W200_Range
    /// </summary>
    public double W200_Range { get { return w200_range; } set { w200_range = value; } }

    /// <summary>
    ///Connection
    /// </summary>
    public SqlCeConnection Connection { set { connection = value; qtbl_super_boomAccess.Connection = connection; } }
    /// <summary>
    ///Transaction
    /// </summary>
    public SqlCeTransaction Transaction { set { transaction = value; qtbl_super_boomAccess.Transaction = transaction; } }


    	/// <summary>
	/// 新增一条记录
	/// </summary>
	/// <returns>bool</returns>
	public bool Add()
	{
		bool ret = false;
		PRIVENIX.Common.Data.Qtbl_super_boomData qtbl_super_boomData = new PRIVENIX.Common.Data.Qtbl_super_boomData();
		try
		{
			// A blank row from the typed dataset's schema; the fourteen value columns are filled
			// from the properties, and ID is not set here.
			DataRow dr = qtbl_super_boomData.Tables[0].NewRow();
			dr["W300_Range"] = this.W300_Range;
			dr["W150"] = this.W150;
			dr["length"] = this.Length;
			dr["W0"] = this.W0;
			dr["W0_Range"] = this.W0_Range;
			dr["W100_Range"] = this.W100_Range;
			dr["W50"] = this.W50;
			dr["W50_Range"] = this.W50_Range;
			dr["W100"] = this.W100;
			dr["W200"] = this.W200;
			dr["Range"] = this.Range;
			dr["W150_Range"] = this.W150_Range;
			dr["W300"] = this.W300;
			dr["W200_Range"] = this.W200_Range;
			qtbl_super_boomData.Tables[0].Rows.Add(dr);
			qtbl_super_boomAccess.Insert(qtbl_super_boomData);
			// The key is read from the same DataRow once Insert returns, so it is correct only if
			// the access layer filled that row; a still-DBNull ID makes Convert.ToInt32 throw.
			this.ID = Convert.ToInt32(dr["ID"]);
			ret = true;
		}
		catch(Exception ex)
		{
			throw ex;
		}
		// Every failure is rethrown by the catch, so this returns true or throws, never false.
		return ret;
	}





	/// <summary>
	/// 新增一条记录，ID自行赋值
	/// </summary>
	/// <returns>bool</returns>
	public bool Insert()
	{
		bool ret = false;
		PRIVENIX.Common.Data.Qtbl_super_boomData qtbl_super_boomData = new PRIVENIX.Common.Data.Qtbl_super_boomData();
		try
		{
			DataRow dr = qtbl_super_boomData.Tables[0].NewRow();
			dr["W300_Range"] = this.W300_Range;
			dr["W150"] = this.W150;
			dr["length"] = this.Length;
			dr["W0"] = this.W0;
			dr["W0_Range"] = this.W0_Range;
			dr["W100_Range"] = this.W100_Range;
			dr["W50"] = this.W50;
			dr["W50_Range"] = this.W50_Range;
			dr["W100"] = this.W100;
			dr["W200"] = this.W200;
			dr["Range"] = this.Range;
			dr["W150_Range"] = this.W150_Range;
			dr["W300"] = this.W300;
			dr["W200_Range"] = this.W200_Range;
			qtbl_super_boomData.Tables[0].Rows.Add(dr);
			// Identical to Add except that the row goes to InsertDefault; ID is read back from the
			// row afterwards in the same way.
			qtbl_super_boomAccess.InsertDefault(qtbl_super_boomData);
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
	public PRIVENIX.Common.Data.Qtbl_super_boomData GetRowAll()
	{
		try
		{
			// Passes empty strings for the top count, where list and order list, so the access
			// layer applies no filter, limit or order of its own from this call.
			PRIVENIX.Common.Data.Qtbl_super_boomData qtbl_super_boomData = qtbl_super_boomAccess.GetRowAll("" , "" ,""); 
			// Zero rows is reported as null, not as an empty dataset, so callers must null-check
			// the result.
			if( qtbl_super_boomData.Tables[0].Rows.Count > 0 )
			return qtbl_super_boomData;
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
	public PRIVENIX.Common.Data.Qtbl_super_boomData GetRowAll( string topcount , string whereList , string orderList )
	{
		try
		{
			// All three strings go to the access layer unchanged; the result is null when nothing
			// matches, as in the parameterless overload.
			PRIVENIX.Common.Data.Qtbl_super_boomData qtbl_super_boomData = qtbl_super_boomAccess.GetRowAll(topcount , whereList , orderList); 
			if( qtbl_super_boomData.Tables[0].Rows.Count > 0 )
			return qtbl_super_boomData;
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
			// strSQL is forwarded as is and the result is an untyped DataSet; only its first table
			// is checked, and an empty one yields null.
			DataSet ds = qtbl_super_boomAccess.GetRowAll( strSQL ); 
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
			// If the key matches nothing, false is returned and every property keeps its earlier
			// value.
			PRIVENIX.Common.Data.Qtbl_super_boomData qtbl_super_boomData = qtbl_super_boomAccess.GetRow(ID); 
			if(qtbl_super_boomData.Tables[0].Rows.Count > 0 )
			{
				DataRow dr = qtbl_super_boomData.Tables[0].Rows[0];
				if( dr["W300_Range"] == System.DBNull.Value )
				this.W300_Range = 0;
				else
				this.W300_Range = Convert.ToDouble(dr["W300_Range"]);
				if( dr["W150"] == System.DBNull.Value )
				this.W150 = 0;
				else
				this.W150 = Convert.ToDouble(dr["W150"]);
				// Like every column here, DBNull becomes 0. For example, a null W0 leaves W0 = 0,
				// and a Modify after that stores 0 rather than null.
				if( dr["length"] == System.DBNull.Value )
				this.Length = 0;
				else
				this.Length = Convert.ToDouble(dr["length"]);
				if( dr["W0"] == System.DBNull.Value )
				this.W0 = 0;
				else
				this.W0 = Convert.ToDouble(dr["W0"]);
				if( dr["W0_Range"] == System.DBNull.Value )
				this.W0_Range = 0;
				else
				this.W0_Range = Convert.ToDouble(dr["W0_Range"]);
				if( dr["W100_Range"] == System.DBNull.Value )
				this.W100_Range = 0;
				else
				this.W100_Range = Convert.ToDouble(dr["W100_Range"]);
				if( dr["W50"] == System.DBNull.Value )
				this.W50 = 0;
				else
				this.W50 = Convert.ToDouble(dr["W50"]);
				if( dr["W50_Range"] == System.DBNull.Value )
				this.W50_Range = 0;
				else
				this.W50_Range = Convert.ToDouble(dr["W50_Range"]);
				if( dr["W100"] == System.DBNull.Value )
				this.W100 = 0;
				else
				this.W100 = Convert.ToDouble(dr["W100"]);
				// ID is refreshed from the row too, so a later Modify targets the same key.
				if( dr["ID"] == System.DBNull.Value )
				this.ID = 0;
				else
				this.ID = Convert.ToInt32(dr["ID"]);
				if( dr["W200"] == System.DBNull.Value )
				this.W200 = 0;
				else
				this.W200 = Convert.ToDouble(dr["W200"]);
				if( dr["Range"] == System.DBNull.Value )
				this.Range = 0;
				else
				this.Range = Convert.ToDouble(dr["Range"]);
				if( dr["W150_Range"] == System.DBNull.Value )
				this.W150_Range = 0;
				else
				this.W150_Range = Convert.ToDouble(dr["W150_Range"]);
				if( dr["W300"] == System.DBNull.Value )
				this.W300 = 0;
				else
				this.W300 = Convert.ToDouble(dr["W300"]);
				if( dr["W200_Range"] == System.DBNull.Value )
				this.W200_Range = 0;
				else
				this.W200_Range = Convert.ToDouble(dr["W200_Range"]);
				// Reached only after all fifteen columns have been copied; an exception from any
				// Convert call leaves the properties partly updated and is rethrown.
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
			// The update is keyed on the current ID property; leaving it at its default of 0 looks
			// up key 0.
			PRIVENIX.Common.Data.Qtbl_super_boomData qtbl_super_boomData = qtbl_super_boomAccess.GetRow(this.ID); 
			if(qtbl_super_boomData.Tables[0].Rows.Count > 0 )
			{
				DataRow dr = qtbl_super_boomData.Tables[0].Rows[0];
				// Every value column is rewritten between BeginEdit and EndEdit, including
				// unchanged ones; ID is not touched, so the fetched key is kept.
				dr.BeginEdit();
				dr["W300_Range"] = this.W300_Range;
				dr["W150"] = this.W150;
				dr["length"] = this.Length;
				dr["W0"] = this.W0;
				dr["W0_Range"] = this.W0_Range;
				dr["W100_Range"] = this.W100_Range;
				dr["W50"] = this.W50;
				dr["W50_Range"] = this.W50_Range;
				dr["W100"] = this.W100;
				dr["W200"] = this.W200;
				dr["Range"] = this.Range;
				dr["W150_Range"] = this.W150_Range;
				dr["W300"] = this.W300;
				dr["W200_Range"] = this.W200_Range;
				dr.EndEdit();
				qtbl_super_boomAccess.Update(qtbl_super_boomData);
				ret = true;
			}
			else
			{
				// An unknown key throws, and the catch rethrows it, so Modify returns true or
				// throws.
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
			// The ID parameter hides the property of the same name; the property is not used or
			// changed by Delete.
			PRIVENIX.Common.Data.Qtbl_super_boomData qtbl_super_boomData = qtbl_super_boomAccess.GetRow(ID); 
			if(qtbl_super_boomData.Tables[0].Rows.Count > 0 )
			{
				DataRow dr = qtbl_super_boomData.Tables[0].Rows[0];
				// The row is fetched first so that a missing key throws below, and the fetched row
				// is marked Deleted before it goes to the access Delete call.
				dr.Delete();
				qtbl_super_boomAccess.Delete(qtbl_super_boomData);
				ret = true;
			}
			else
			{
				// Same rule as Modify: no matching row means an exception, not a false result.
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
			// Fills the properties exactly as GetRow does, DBNull to 0 column by column, but the
			// row comes from GetRowByIdentity.
			PRIVENIX.Common.Data.Qtbl_super_boomData qtbl_super_boomData = qtbl_super_boomAccess.GetRowByIdentity(ID); 
			if(qtbl_super_boomData.Tables[0].Rows.Count > 0 )
			{
				DataRow dr = qtbl_super_boomData.Tables[0].Rows[0];
				if( dr["W300_Range"] == System.DBNull.Value )
				this.W300_Range = 0;
				else
				this.W300_Range = Convert.ToDouble(dr["W300_Range"]);
				if( dr["W150"] == System.DBNull.Value )
				this.W150 = 0;
				else
				this.W150 = Convert.ToDouble(dr["W150"]);
				if( dr["length"] == System.DBNull.Value )
				this.Length = 0;
				else
				this.Length = Convert.ToDouble(dr["length"]);
				if( dr["W0"] == System.DBNull.Value )
				this.W0 = 0;
				else
				this.W0 = Convert.ToDouble(dr["W0"]);
				if( dr["W0_Range"] == System.DBNull.Value )
				this.W0_Range = 0;
				else
				this.W0_Range = Convert.ToDouble(dr["W0_Range"]);
				if( dr["W100_Range"] == System.DBNull.Value )
				this.W100_Range = 0;
				else
				this.W100_Range = Convert.ToDouble(dr["W100_Range"]);
				if( dr["W50"] == System.DBNull.Value )
				this.W50 = 0;
				else
				this.W50 = Convert.ToDouble(dr["W50"]);
				if( dr["W50_Range"] == System.DBNull.Value )
				this.W50_Range = 0;
				else
				this.W50_Range = Convert.ToDouble(dr["W50_Range"]);
				if( dr["W100"] == System.DBNull.Value )
				this.W100 = 0;
				else
				this.W100 = Convert.ToDouble(dr["W100"]);
				// The stored key replaces the ID property, as in GetRow.
				if( dr["ID"] == System.DBNull.Value )
				this.ID = 0;
				else
				this.ID = Convert.ToInt32(dr["ID"]);
				if( dr["W200"] == System.DBNull.Value )
				this.W200 = 0;
				else
				this.W200 = Convert.ToDouble(dr["W200"]);
				if( dr["Range"] == System.DBNull.Value )
				this.Range = 0;
				else
				this.Range = Convert.ToDouble(dr["Range"]);
				if( dr["W150_Range"] == System.DBNull.Value )
				this.W150_Range = 0;
				else
				this.W150_Range = Convert.ToDouble(dr["W150_Range"]);
				if( dr["W300"] == System.DBNull.Value )
				this.W300 = 0;
				else
				this.W300 = Convert.ToDouble(dr["W300"]);
				if( dr["W200_Range"] == System.DBNull.Value )
				this.W200_Range = 0;
				else
				this.W200_Range = Convert.ToDouble(dr["W200_Range"]);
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
			// Same flow as Modify on the ID property, with both the lookup and the write going
			// through the ByIdentity access methods.
			PRIVENIX.Common.Data.Qtbl_super_boomData qtbl_super_boomData = qtbl_super_boomAccess.GetRowByIdentity(this.ID); 
			if(qtbl_super_boomData.Tables[0].Rows.Count > 0 )
			{
				DataRow dr = qtbl_super_boomData.Tables[0].Rows[0];
				dr.BeginEdit();
				dr["W300_Range"] = this.W300_Range;
				dr["W150"] = this.W150;
				dr["length"] = this.Length;
				dr["W0"] = this.W0;
				dr["W0_Range"] = this.W0_Range;
				dr["W100_Range"] = this.W100_Range;
				dr["W50"] = this.W50;
				dr["W50_Range"] = this.W50_Range;
				dr["W100"] = this.W100;
				dr["W200"] = this.W200;
				dr["Range"] = this.Range;
				dr["W150_Range"] = this.W150_Range;
				dr["W300"] = this.W300;
				dr["W200_Range"] = this.W200_Range;
				dr.EndEdit();
				qtbl_super_boomAccess.UpdateByIdentity(qtbl_super_boomData);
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
			// Fetch, mark Deleted and hand back, as in Delete, but through GetRowByIdentity and
			// DeleteByIdentity.
			PRIVENIX.Common.Data.Qtbl_super_boomData qtbl_super_boomData = qtbl_super_boomAccess.GetRowByIdentity(ID); 
			if(qtbl_super_boomData.Tables[0].Rows.Count > 0 )
			{
				DataRow dr = qtbl_super_boomData.Tables[0].Rows[0];
				dr.Delete();
				qtbl_super_boomAccess.DeleteByIdentity(qtbl_super_boomData);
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
        // Reached with true only after the access call returns; a missing row or any failure
        // leaves through the rethrow.
        return ret;
    }
}
}

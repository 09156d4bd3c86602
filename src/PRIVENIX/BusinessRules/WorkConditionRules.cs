/*
 * Keeps one work-condition record as a set of numeric fields and moves it to and from the database
 * through a WorkConditionAccess object. Callers set the fields through properties and call Add or
 * Insert, which build a new DataRow, hand it to the data layer and read the generated ID back into
 * the id field. GetRow and GetRowByIdentity go the other way, copying the first matching row into
 * the fields. Modify and ModifyByIdentity reload the row named by the current id and write the
 * fields over it. The class opens and later disposes its own connection only when built with
 * selfConn true; otherwise the caller owns the connection and transaction it passes in.
 */
using System;
using System.Data;
using PRIVENIX.Common;
using PRIVENIX.DataAccess;
using PRIVENIX.Common.Data;
using System.Data.SqlServerCe;

namespace PRIVENIX.BusinessRules
{
	/// <summary>
	///WorkConditionRules 的摘要说明 
	/// </summary>
	public class WorkConditionRules : IDisposable
	{
		#region ==================== 字  段 ====================
		/// <summary>
		/// Each of these fields mirrors one column of the same name. All start at 0, which is also
		/// the value GetRow and GetRowByIdentity store when a column is NULL.
		/// </summary>
		private double      anglemuplimit            = 0;            //主臂最大角度
		private double      jibtype                  = 0;            //主臂种类
		private double      superr                   = 0;            //超起半径
		private double      singlewirepullforce      = 0;            //单次张力
		private double      anglemupmax              = 0;            //主臂倾角上限
		private double      lengtha                  = 0;            //副臂长度
		private double      workcondition            = 0;            //额定起重量
		private double      w0                       = 0;            //额定起重量工况
		private double      lengtht                  = 0;            //塔机臂长度
		private double      lengthm                  = 0;            //主臂长度
		private double      rearweight               = 0;            //后配重
		private double      angletupmax              = 0;            //幅度最大角度
		private double      fixweight                = 0;            //固定配重
		private double      w0_ability               = 0;            //能力额定起重量工况
		/// <summary>
		/// Key that Modify and ModifyByIdentity use to find the row to overwrite. It is set by Add,
		/// Insert, GetRow, GetRowByIdentity or the ID property, so one of these must run before an
		/// update.
		/// </summary>
		private int         id                       = 0;            //自动编号
		private double      angletuplimit            = 0;            //幅度上限角度
		private double      bodyworkweight           = 0;            //塔身重量
		private double      angletdownlimit          = 0;            //幅度下限角度
		private double      anglemdownlimit          = 0;            //主臂倾角下限
		private double      anglet                   = 0;            //幅度角度
		private double      fall                     = 0;            //承载钢丝绳
		
		/// <summary>
		/// Created in every constructor, so the property setters and all data methods can use it
		/// without a null check.
		/// </summary>
		private WorkConditionAccess workConditionAccess = null;
		private SqlCeConnection connection = null;
		private SqlCeTransaction transaction = null;
		/// <summary>
		/// True only when the constructor opened the connection itself. Dispose checks it to decide
		/// whether the connection belongs to this object. The Connection setter does not change it.
		/// </summary>
		private bool            selfConn = false;
		private bool disposed = false;
		#endregion
		
		#region ==================== CI  ====================
		/// <summary>
		/// Passes false, so no connection is opened here and the data-access object gets none. The
		/// Connection property can supply one later.
		/// </summary>
		public WorkConditionRules() : this(false){ }
		public WorkConditionRules(bool selfConn)
		{
			workConditionAccess = new WorkConditionAccess();
			this.selfConn = selfConn;
			if (this.selfConn)
			{
				// Opened right away and kept open for the life of this object, then released in
				// Dispose because selfConn is true.
				connection = new SqlCeConnection(AppConfiguration.ConnectionString);
				connection.Open();
				workConditionAccess.Connection = connection;
			}
		}
		/// <summary>
		/// The caller keeps ownership of this connection: selfConn stays false, so Dispose leaves
		/// it open.
		/// </summary>
		public WorkConditionRules(SqlCeConnection connection)
		{
			workConditionAccess = new WorkConditionAccess();
			this.connection = connection;
			workConditionAccess.Connection = this.connection;
		}
		/// <summary>
		/// Chaining to the connection constructor first creates workConditionAccess, which must
		/// exist before its Transaction can be set below.
		/// </summary>
		public WorkConditionRules(SqlCeConnection connection,SqlCeTransaction transaction):this(connection)
		{
			this.transaction = transaction;
			workConditionAccess.Transaction = this.transaction;
		}
		
		#endregion
		
		#region ==================== IDisposable  ====================
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		
		/// <summary>
		/// When disposing is false, as from the finalizer, only the data-access object is skipped.
		/// The self-opened connection is disposed on both paths. The disposed flag makes a second
		/// call do nothing.
		/// </summary>
		private void Dispose(bool disposing)
		{
			if(!this.disposed)
			{
				if(disposing)
				{
					workConditionAccess.Dispose();
				}
				if (this.selfConn && this.connection != null)
				{
					this.connection.Dispose();
				}
			}
			
			this.disposed = true;
		}
		~WorkConditionRules()
		{
			this.Dispose(false);
		}
		
		#endregion
		
		#region ==================== 自定义属性  ====================
		public double AngleMUpLimit
		{
			get{return this.anglemuplimit;}
			set{this.anglemuplimit = value;}
		}
		public double JibType
		{
			get{return this.jibtype;}
			set{this.jibtype = value;}
		}
		public double SuperR
		{
			get{return this.superr;}
			set{this.superr = value;}
		}
		public double SingleWirePullForce
		{
			get{return this.singlewirepullforce;}
			set{this.singlewirepullforce = value;}
		}
		public double AngleMUpMax
		{
			get{return this.anglemupmax;}
			set{this.anglemupmax = value;}
		}
		public double LengthA
		{
			get{return this.lengtha;}
			set{this.lengtha = value;}
		}
		public double WorkCondition
		{
			get{return this.workcondition;}
			set{this.workcondition = value;}
		}
		public double W0
		{
			get{return this.w0;}
			set{this.w0 = value;}
		}
		public double LengthT
		{
			get{return this.lengtht;}
			set{this.lengtht = value;}
		}
		public double LengthM
		{
			get{return this.lengthm;}
			set{this.lengthm = value;}
		}
		public double RearWeight
		{
			get{return this.rearweight;}
			set{this.rearweight = value;}
		}
		public double AngleTUpMax
		{
			get{return this.angletupmax;}
			set{this.angletupmax = value;}
		}
		public double FixWeight
		{
			get{return this.fixweight;}
			set{this.fixweight = value;}
		}
		public double W0_Ability
		{
			get{return this.w0_ability;}
			set{this.w0_ability = value;}
		}
		public int ID
		{
			get{return this.id;}
			set{this.id = value;}
		}
		public double AngleTUpLimit
		{
			get{return this.angletuplimit;}
			set{this.angletuplimit = value;}
		}
		public double BodyworkWeight
		{
			get{return this.bodyworkweight;}
			set{this.bodyworkweight = value;}
		}
		public double AngleTDownLimit
		{
			get{return this.angletdownlimit;}
			set{this.angletdownlimit = value;}
		}
		public double AngleMDownLimit
		{
			get{return this.anglemdownlimit;}
			set{this.anglemdownlimit = value;}
		}
		public double AngleT
		{
			get{return this.anglet;}
			set{this.anglet = value;}
		}
		public double Fall
		{
			get{return this.fall;}
			set{this.fall = value;}
		}

		/// <summary>
		/// Both setters are write-only and forward the value straight to the data-access object, so
		/// later calls run on the new connection or transaction.
		/// </summary>
		public SqlCeConnection Connection
		{
			set
			{
				connection = value;
				workConditionAccess.Connection = connection;
			}
		}
		public SqlCeTransaction Transaction
		{
			set
			{
				transaction = value;
				workConditionAccess.Transaction = transaction;
			}
		}
		#endregion
		
		#region ==================== 公共方法  ====================
		/// <summary>
		///自动增加一条记录
		/// </summary>
		/// <returns>bool(true成功，false失败)</returns>
		public bool Add()
		{
			// Stays false only until the insert finishes. Any failure comes out as an exception,
			// so a caller never actually sees false.
			bool result = false;
			// A fresh typed DataSet whose first table supplies the column layout for the new row.
			WorkConditionData workConditionData = new WorkConditionData();
			try
			{
				
				DataRow dr = workConditionData.Tables[0].NewRow();
				dr["AngleMUpLimit"] = anglemuplimit;
				dr["JibType"] = jibtype;
				dr["SuperR"] = superr;
				dr["SingleWirePullForce"] = singlewirepullforce;
				dr["AngleMUpMax"] = anglemupmax;
				dr["LengthA"] = lengtha;
				dr["WorkCondition"] = workcondition;
				dr["W0"] = w0;
				dr["LengthT"] = lengtht;
				// The lower-case name still finds the LengthM column, because a
				// DataColumnCollection lookup falls back to a case-insensitive match when there is
				// no exact one.
				dr["lengthM"] = lengthm;
				dr["RearWeight"] = rearweight;
				dr["AngleTUpMax"] = angletupmax;
				dr["FixWeight"] = fixweight;
				dr["W0_Ability"] = w0_ability;
				dr["AngleTUpLimit"] = angletuplimit;
				dr["BodyworkWeight"] = bodyworkweight;
				dr["AngleTDownLimit"] = angletdownlimit;
				dr["AngleMDownLimit"] = anglemdownlimit;
				dr["AngleT"] = anglet;
				dr["Fall"] = fall;
				dr["RearWeight"] = rearweight;
				dr["SuperR"] = superr;
				// The row has to be in the table before the insert, because the data layer
				// receives the whole DataSet rather than the row.
				workConditionData.Tables[0].Rows.Add(dr);
				workConditionAccess.Insert(workConditionData);
				// Reads the key from the same row after the insert, so it depends on the data
				// layer writing the generated value back into it. If ID is still DBNull here,
				// Convert.ToInt32 throws.
				id = Convert.ToInt32(dr["ID"]);
				result = true;
			}
			catch(Exception e)
			{
				// Rethrows the same exception, so failures in the data layer reach the caller
				// instead of turning into a false result.
				throw e;
			}
			
			return result;
		}
		/// <summary>
		/// Builds the row exactly as Add does. The only difference is that it calls InsertDefault
		/// instead of Insert on the data layer.
		/// </summary>
		public bool Insert()
		{
			bool result = false;
			WorkConditionData workConditionData = new WorkConditionData();
			try
			{
				
				DataRow dr = workConditionData.Tables[0].NewRow();
				dr["AngleMUpLimit"] = anglemuplimit;
				dr["JibType"] = jibtype;
				dr["SuperR"] = superr;
				dr["SingleWirePullForce"] = singlewirepullforce;
				dr["AngleMUpMax"] = anglemupmax;
				dr["LengthA"] = lengtha;
				dr["WorkCondition"] = workcondition;
				dr["W0"] = w0;
				dr["LengthT"] = lengtht;
				dr["lengthM"] = lengthm;
				dr["RearWeight"] = rearweight;
				dr["AngleTUpMax"] = angletupmax;
				dr["FixWeight"] = fixweight;
				dr["W0_Ability"] = w0_ability;
				dr["AngleTUpLimit"] = angletuplimit;
				dr["BodyworkWeight"] = bodyworkweight;
				dr["AngleTDownLimit"] = angletdownlimit;
				dr["AngleMDownLimit"] = anglemdownlimit;
				dr["AngleT"] = anglet;
				dr["Fall"] = fall;
				dr["RearWeight"] = rearweight;
				dr["SuperR"] = superr;
				workConditionData.Tables[0].Rows.Add(dr);
				workConditionAccess.InsertDefault(workConditionData);
				id = Convert.ToInt32(dr["ID"]);
				result = true;
			}
			catch(Exception e)
			{
				throw e;
			}
			
			return result;
		}
		/// <summary>
		/// Passes three empty strings for the top count, filter and ordering.
		/// </summary>
		public WorkConditionData GetRowAll()
		{
			try
			{
				WorkConditionData workConditionData = workConditionAccess.GetRowAll("","","");
				// A result with no rows comes back as null, not as an empty DataSet, so callers
				// must check for null before reading Tables.
				if(workConditionData.Tables[0].Rows.Count > 0)
					return workConditionData;
				else 
					return null;
			}
			catch(Exception e)
			{
				throw e;
			}
		}
		/// <summary>
		/// The three strings are passed to the data layer unchanged, and the same null-on-empty
		/// rule applies.
		/// </summary>
		public WorkConditionData GetRowAll(string topcount,string whereList,string orderList)
		{
			try
			{
				WorkConditionData workConditionData = workConditionAccess.GetRowAll(topcount,whereList,orderList);
				if(workConditionData.Tables[0].Rows.Count > 0)
					return workConditionData;
				else 
					return null;
			}
			catch(Exception e)
			{
				throw e;
			}
		}
		/// <summary>
		/// Runs a caller-supplied SQL string through the data layer. It returns an untyped DataSet,
		/// or null when the first table is empty.
		/// </summary>
		public DataSet GetRowAll(string strSQL)
		{
			try
			{
				DataSet ds = workConditionAccess.GetRowAll(strSQL);
				if(ds.Tables[0].Rows.Count > 0)
					return ds;
				else 
					return null;
			}
			catch(Exception e)
			{
				throw e;
			}
		}
		/// <summary>
		/// 根据ID得到一条记录
		/// </summary>
		/// <returns>bool(true成功，false失败)</returns>
		public bool GetRow(int ID)
		{
			// Stays false when no row matches. In that case no field is touched, and the object
			// keeps whatever values it had before.
			bool result = false;
			try
			{
				WorkConditionData workConditionData = workConditionAccess.GetRow(ID);
				if(workConditionData.Tables[0].Rows.Count > 0)
				{
					// Only the first row is read, even if the lookup returns more than one.
					DataRow dr = workConditionData.Tables[0].Rows[0];
					// Every column maps DBNull to 0, so a NULL in the table cannot be told apart
					// from a stored 0. For example, a row with ID 7 and Fall NULL leaves id = 7
					// and fall = 0.
					if(dr["AngleMUpLimit"] == System.DBNull.Value) anglemuplimit = 0; else anglemuplimit = Convert.ToDouble(dr["AngleMUpLimit"]);
					if(dr["JibType"] == System.DBNull.Value) jibtype = 0; else jibtype = Convert.ToDouble(dr["JibType"]);
					if(dr["SuperR"] == System.DBNull.Value) superr = 0; else superr = Convert.ToDouble(dr["SuperR"]);
					if(dr["SingleWirePullForce"] == System.DBNull.Value) singlewirepullforce = 0; else singlewirepullforce = Convert.ToDouble(dr["SingleWirePullForce"]);
					if(dr["AngleMUpMax"] == System.DBNull.Value) anglemupmax = 0; else anglemupmax = Convert.ToDouble(dr["AngleMUpMax"]);
					if(dr["LengthA"] == System.DBNull.Value) lengtha = 0; else lengtha = Convert.ToDouble(dr["LengthA"]);
					if(dr["WorkCondition"] == System.DBNull.Value) workcondition = 0; else workcondition = Convert.ToDouble(dr["WorkCondition"]);
					if(dr["W0"] == System.DBNull.Value) w0 = 0; else w0 = Convert.ToDouble(dr["W0"]);
					if(dr["LengthT"] == System.DBNull.Value) lengtht = 0; else lengtht = Convert.ToDouble(dr["LengthT"]);
					if(dr["lengthM"] == System.DBNull.Value) lengthm = 0; else lengthm = Convert.ToDouble(dr["lengthM"]);
					if(dr["RearWeight"] == System.DBNull.Value) rearweight = 0; else rearweight = Convert.ToDouble(dr["RearWeight"]);
					if(dr["AngleTUpMax"] == System.DBNull.Value) angletupmax = 0; else angletupmax = Convert.ToDouble(dr["AngleTUpMax"]);
					if(dr["FixWeight"] == System.DBNull.Value) fixweight = 0; else fixweight = Convert.ToDouble(dr["FixWeight"]);
					if(dr["W0_Ability"] == System.DBNull.Value) w0_ability = 0; else w0_ability = Convert.ToDouble(dr["W0_Ability"]);
					// Overwrites id from the row, which sets the key that a following Modify will
					// update.
					if(dr["ID"] == System.DBNull.Value) id = 0; else id = Convert.ToInt32(dr["ID"]);
					if(dr["AngleTUpLimit"] == System.DBNull.Value) angletuplimit = 0; else angletuplimit = Convert.ToDouble(dr["AngleTUpLimit"]);
					if(dr["BodyworkWeight"] == System.DBNull.Value) bodyworkweight = 0; else bodyworkweight = Convert.ToDouble(dr["BodyworkWeight"]);
					if(dr["AngleTDownLimit"] == System.DBNull.Value) angletdownlimit = 0; else angletdownlimit = Convert.ToDouble(dr["AngleTDownLimit"]);
					if(dr["AngleMDownLimit"] == System.DBNull.Value) anglemdownlimit = 0; else anglemdownlimit = Convert.ToDouble(dr["AngleMDownLimit"]);
					if(dr["AngleT"] == System.DBNull.Value) anglet = 0; else anglet = Convert.ToDouble(dr["AngleT"]);
					if(dr["Fall"] == System.DBNull.Value) fall = 0; else fall = Convert.ToDouble(dr["Fall"]);
					if(dr["SuperR"] == System.DBNull.Value) superr = 0; else superr = Convert.ToDouble(dr["SuperR"]);
					if(dr["RearWeight"] == System.DBNull.Value) rearweight = 0; else rearweight = Convert.ToDouble(dr["RearWeight"]);
				
					result = true;
				}
			}
			catch(Exception e)
			{
				throw e;
			}
			
			return result;
		}
		/// <summary>
		/// 更新一条记录
		/// </summary>
		/// <returns>bool(true成功，false失败)</returns>
		public bool Modify()
		{
			bool result = false;
			try
			{
				// Looks up the row by the id field, not by a parameter, so the record to change is
				// whichever one id currently names.
				WorkConditionData workConditionData = workConditionAccess.GetRow(id);
				if(workConditionData.Tables[0].Rows.Count > 0)
				{
					DataRow dr = workConditionData.Tables[0].Rows[0];
					// BeginEdit and EndEdit wrap all the assignments as one edit of the loaded
					// row. EndEdit commits the new values into the row's current version before
					// Update sends it.
					dr.BeginEdit();
					dr["AngleMUpLimit"] = anglemuplimit;
					dr["JibType"] = jibtype;
					dr["SuperR"] = superr;
					dr["SingleWirePullForce"] = singlewirepullforce;
					dr["AngleMUpMax"] = anglemupmax;
					dr["LengthA"] = lengtha;
					dr["WorkCondition"] = workcondition;
					dr["W0"] = w0;
					dr["LengthT"] = lengtht;
					dr["lengthM"] = lengthm;
					dr["RearWeight"] = rearweight;
					dr["AngleTUpMax"] = angletupmax;
					dr["FixWeight"] = fixweight;
					dr["W0_Ability"] = w0_ability;
					dr["AngleTUpLimit"] = angletuplimit;
					dr["BodyworkWeight"] = bodyworkweight;
					dr["AngleTDownLimit"] = angletdownlimit;
					dr["AngleMDownLimit"] = anglemdownlimit;
					dr["AngleT"] = anglet;
					dr["Fall"] = fall;
					dr["RearWeight"] = rearweight;
					dr["SuperR"] = superr;
					dr.EndEdit();
					
					workConditionAccess.Update(workConditionData);
					result = true;
				}
				else 
				{
					// A missing row is reported as an exception rather than a false result. The
					// catch below passes it straight on to the caller.
					throw new  Exception("该条记录不存在！");
				}
			}
			catch(Exception e)
			{
				throw e;
			}
			
			return result;
		}
		/// <summary>
		/// 根据ID号删除一条记录
		/// </summary>
		/// <returns>bool(true成功，false失败)</returns>
		public bool Delete(int ID)
		{
			// As in Modify, the method either returns true or throws. An unknown ID raises the
			// "record does not exist" exception.
			bool result = false;
			
			try
			{
				// The row is loaded first because the data layer deletes by processing a DataSet
				// whose row is marked deleted, not by a bare key.
				WorkConditionData workConditionData = workConditionAccess.GetRow(ID);
				if(workConditionData.Tables[0].Rows.Count > 0)
				{
					DataRow dr = workConditionData.Tables[0].Rows[0];
					// Marks the loaded row as Deleted without removing it from the table, so the
					// DataSet handed on still carries it.
					dr.Delete();
					workConditionAccess.Delete(workConditionData);
					result = true;
				}
				else 
				{
					throw new  Exception("该条记录不存在！");
				}
			}
			catch(Exception e)
			{
				throw e;
			}
			
			return result;
		}
		/// <summary>
		/// 根据ID得到一条记录
		/// </summary>
		/// <returns>bool(true成功，false失败)</returns>
		public bool GetRowByIdentity(int ID)
		{
			bool result = false;
			try
			{
				// Same field copy as GetRow, but the row is found through GetRowByIdentity on the
				// data layer.
				WorkConditionData workConditionData = workConditionAccess.GetRowByIdentity(ID);
				if(workConditionData.Tables[0].Rows.Count > 0)
				{
					DataRow dr = workConditionData.Tables[0].Rows[0];
					if(dr["AngleMUpLimit"] == System.DBNull.Value) anglemuplimit = 0; else anglemuplimit = Convert.ToDouble(dr["AngleMUpLimit"]);
					if(dr["JibType"] == System.DBNull.Value) jibtype = 0; else jibtype = Convert.ToDouble(dr["JibType"]);
					if(dr["SuperR"] == System.DBNull.Value) superr = 0; else superr = Convert.ToDouble(dr["SuperR"]);
					if(dr["SingleWirePullForce"] == System.DBNull.Value) singlewirepullforce = 0; else singlewirepullforce = Convert.ToDouble(dr["SingleWirePullForce"]);
					if(dr["AngleMUpMax"] == System.DBNull.Value) anglemupmax = 0; else anglemupmax = Convert.ToDouble(dr["AngleMUpMax"]);
					if(dr["LengthA"] == System.DBNull.Value) lengtha = 0; else lengtha = Convert.ToDouble(dr["LengthA"]);
					if(dr["WorkCondition"] == System.DBNull.Value) workcondition = 0; else workcondition = Convert.ToDouble(dr["WorkCondition"]);
					if(dr["W0"] == System.DBNull.Value) w0 = 0; else w0 = Convert.ToDouble(dr["W0"]);
					if(dr["LengthT"] == System.DBNull.Value) lengtht = 0; else lengtht = Convert.ToDouble(dr["LengthT"]);
					if(dr["lengthM"] == System.DBNull.Value) lengthm = 0; else lengthm = Convert.ToDouble(dr["lengthM"]);
					if(dr["RearWeight"] == System.DBNull.Value) rearweight = 0; else rearweight = Convert.ToDouble(dr["RearWeight"]);
					if(dr["AngleTUpMax"] == System.DBNull.Value) angletupmax = 0; else angletupmax = Convert.ToDouble(dr["AngleTUpMax"]);
					if(dr["FixWeight"] == System.DBNull.Value) fixweight = 0; else fixweight = Convert.ToDouble(dr["FixWeight"]);
					if(dr["W0_Ability"] == System.DBNull.Value) w0_ability = 0; else w0_ability = Convert.ToDouble(dr["W0_Ability"]);
					// As in GetRow, this resets id from the loaded row, so ModifyByIdentity will
					// target this record afterwards.
					if(dr["ID"] == System.DBNull.Value) id = 0; else id = Convert.ToInt32(dr["ID"]);
					if(dr["AngleTUpLimit"] == System.DBNull.Value) angletuplimit = 0; else angletuplimit = Convert.ToDouble(dr["AngleTUpLimit"]);
					if(dr["BodyworkWeight"] == System.DBNull.Value) bodyworkweight = 0; else bodyworkweight = Convert.ToDouble(dr["BodyworkWeight"]);
					if(dr["AngleTDownLimit"] == System.DBNull.Value) angletdownlimit = 0; else angletdownlimit = Convert.ToDouble(dr["AngleTDownLimit"]);
					if(dr["AngleMDownLimit"] == System.DBNull.Value) anglemdownlimit = 0; else anglemdownlimit = Convert.ToDouble(dr["AngleMDownLimit"]);
					if(dr["AngleT"] == System.DBNull.Value) anglet = 0; else anglet = Convert.ToDouble(dr["AngleT"]);
					if(dr["Fall"] == System.DBNull.Value) fall = 0; else fall = Convert.ToDouble(dr["Fall"]);
					if(dr["SuperR"] == System.DBNull.Value) superr = 0; else superr = Convert.ToDouble(dr["SuperR"]);
					if(dr["RearWeight"] == System.DBNull.Value) rearweight = 0; else rearweight = Convert.ToDouble(dr["RearWeight"]);
				
					result = true;
				}
			}
			catch(Exception e)
			{
				throw e;
			}
			
			return result;
		}
		/// <summary>
		/// 更新一条记录
		/// </summary>
		/// <returns>bool(true成功，false失败)</returns>
		public bool ModifyByIdentity()
		{
			bool result = false;
			try
			{
				// Uses the current id with the identity lookup. Pair it with GetRowByIdentity or
				// an ID set directly.
				WorkConditionData workConditionData = workConditionAccess.GetRowByIdentity(id);
				if(workConditionData.Tables[0].Rows.Count > 0)
				{
					DataRow dr = workConditionData.Tables[0].Rows[0];
					// As in Modify, the assignments form one edit. Every column is written from
					// the fields, not just the ones changed since loading.
					dr.BeginEdit();
					dr["AngleMUpLimit"] = anglemuplimit;
					dr["JibType"] = jibtype;
					dr["SuperR"] = superr;
					dr["SingleWirePullForce"] = singlewirepullforce;
					dr["AngleMUpMax"] = anglemupmax;
					dr["LengthA"] = lengtha;
					dr["WorkCondition"] = workcondition;
					dr["W0"] = w0;
					dr["LengthT"] = lengtht;
					dr["lengthM"] = lengthm;
					dr["RearWeight"] = rearweight;
					dr["AngleTUpMax"] = angletupmax;
					dr["FixWeight"] = fixweight;
					dr["W0_Ability"] = w0_ability;
					dr["AngleTUpLimit"] = angletuplimit;
					dr["BodyworkWeight"] = bodyworkweight;
					dr["AngleTDownLimit"] = angletdownlimit;
					dr["AngleMDownLimit"] = anglemdownlimit;
					dr["AngleT"] = anglet;
					dr["Fall"] = fall;
					dr["RearWeight"] = rearweight;
					dr["SuperR"] = superr;
					dr.EndEdit();
					
					// Sends the edited DataSet through UpdateByIdentity rather than Update. That
					// is the only difference from Modify once the row is found.
					workConditionAccess.UpdateByIdentity(workConditionData);
					result = true;
				}
				else 
				{
					// Thrown when no row matches the current id. This includes id still at its
					// default of 0 if nothing has set it yet.
					throw new  Exception("该条记录不存在！");
				}
			}
			catch(Exception e)
			{
				throw e;
			}
			
			return result;
		}
		/// <summary>
		/// 根据自动增量ID号删除一条记录
		/// </summary>
		/// <returns>bool(true成功，false失败)</returns>
		public bool DeleteByIdentity(int ID)
		{
			bool result = false;
			
			try
			{
				// Loads by identity before deleting, so an unknown ID throws instead of quietly
				// doing nothing.
				WorkConditionData workConditionData = workConditionAccess.GetRowByIdentity(ID);
				if(workConditionData.Tables[0].Rows.Count > 0)
				{
					DataRow dr = workConditionData.Tables[0].Rows[0];
					dr.Delete();
					// Uses the identity-based delete on the data layer, matching the identity
					// lookup above.
					workConditionAccess.DeleteByIdentity(workConditionData);
					result = true;
				}
				else 
				{
					throw new  Exception("该条记录不存在！");
				}
			}
			catch(Exception e)
			{
				throw e;
			}
			
			return result;
		}   
		
		#endregion
	} // END WorkConditionRules
} // END PRIVENIX.BusinessRules

/*
 * Holds one record as fields (Length, LengthM, Angle, ID and Deta1 to Deta20) and moves it to and
 * from a SQL Server Compact table through a Deta_DownAccess object. Add and Insert copy the fields
 * into a new row of a Deta_DownData set, hand it to the access layer, then read the new ID back
 * from that row. GetRow and GetRowByIdentity do the reverse, loading one row into the fields.
 * Modify, ModifyByIdentity and the two Delete methods first fetch the row by key, then change it
 * and send it back. The connection and transaction are either passed in or, with selfConn, opened
 * here and released by Dispose.
 */
using System;
using System.Data;
using System.Data.SqlServerCe;
using PRIVENIX.DataAccess;
using PRIVENIX.Common;
using PRIVENIX.Common.Data;

namespace PRIVENIX.BusinessRules
{
	public class Deta_DownRules:IDisposable
	{
		#region 成员变量

		/// <summary>
		/// Each double field backs the property and the table column of the same name. All start at
		/// 0, which is also the value the GetRow methods store when a column holds DBNull.
		/// </summary>
		private double length=0;

		private double lengthm=0;

		private double deta19=0;

		private double deta18=0;

		private double deta17=0;

		private double deta16=0;

		private double deta15=0;

		private double deta14=0;

		private double deta13=0;

		private double deta12=0;

		private double angle=0;

		private double deta10=0;

		private double deta8=0;

		private double deta9=0;

		private double deta6=0;

		private double deta7=0;

		private double deta4=0;

		private double deta5=0;

		private double deta2=0;

		private double deta3=0;

		private double deta1=0;

		/// <summary>
		/// Row key. Add and Insert overwrite it with the ID read back after the insert, and Modify
		/// and ModifyByIdentity use it to find the row to update.
		/// </summary>
		private int id=0;

		private double deta20=0;

		private double deta11=0;
		#endregion

		#region 属性
		/// <summary>
		/// The properties only get or set the fields; nothing reaches the database until Add,
		/// Insert, Modify or ModifyByIdentity runs.
		/// </summary>
		public double Length
		{
			get
			{
				return length;
			}
			set
			{
				length= value;
			}
		}
		public double LengthM
		{
			get
			{
				return lengthm;
			}
			set
			{
				lengthm= value;
			}
		}
		public double Deta19
		{
			get
			{
				return deta19;
			}
			set
			{
				deta19= value;
			}
		}
		public double Deta18
		{
			get
			{
				return deta18;
			}
			set
			{
				deta18= value;
			}
		}
		public double Deta17
		{
			get
			{
				return deta17;
			}
			set
			{
				deta17= value;
			}
		}
		public double Deta16
		{
			get
			{
				return deta16;
			}
			set
			{
				deta16= value;
			}
		}
		public double Deta15
		{
			get
			{
				return deta15;
			}
			set
			{
				deta15= value;
			}
		}
		public double Deta14
		{
			get
			{
				return deta14;
			}
			set
			{
				deta14= value;
			}
		}
		public double Deta13
		{
			get
			{
				return deta13;
			}
			set
			{
				deta13= value;
			}
		}
		public double Deta12
		{
			get
			{
				return deta12;
			}
			set
			{
				deta12= value;
			}
		}
		public double Angle
		{
			get
			{
				return angle;
			}
			set
			{
				angle= value;
			}
		}
		public double Deta10
		{
			get
			{
				return deta10;
			}
			set
			{
				deta10= value;
			}
		}
		public double Deta8
		{
			get
			{
				return deta8;
			}
			set
			{
				deta8= value;
			}
		}
		public double Deta9
		{
			get
			{
				return deta9;
			}
			set
			{
				deta9= value;
			}
		}
		public double Deta6
		{
			get
			{
				return deta6;
			}
			set
			{
				deta6= value;
			}
		}
		public double Deta7
		{
			get
			{
				return deta7;
			}
			set
			{
				deta7= value;
			}
		}
		public double Deta4
		{
			get
			{
				return deta4;
			}
			set
			{
				deta4= value;
			}
		}
		public double Deta5
		{
			get
			{
				return deta5;
			}
			set
			{
				deta5= value;
			}
		}
		public double Deta2
		{
			get
			{
				return deta2;
			}
			set
			{
				deta2= value;
			}
		}
		public double Deta3
		{
			get
			{
				return deta3;
			}
			set
			{
				deta3= value;
			}
		}
		public double Deta1
		{
			get
			{
				return deta1;
			}
			set
			{
				deta1= value;
			}
		}
		public int ID
		{
			get
			{
				return id;
			}
			set
			{
				id= value;
			}
		}
		public double Deta20
		{
			get
			{
				return deta20;
			}
			set
			{
				deta20= value;
			}
		}
		public double Deta11
		{
			get
			{
				return deta11;
			}
			set
			{
				deta11= value;
			}
		}
		#endregion

		#region Deta_DownAccess 对象

		/// <summary>
		/// 设置 Connection
		/// </summary>
		public SqlCeConnection Connection
		{
			// Write-only. The value is passed straight on to the access object, so later data
			// calls use it. When selfConn is true, Dispose disposes whatever connection this field
			// holds, including one assigned here.
			set
			{
				connection = value;
				deta_DownAccess.Connection = connection;
			}
		}

		/// <summary>
		/// 设置 Transaction
		/// </summary>
		public SqlCeTransaction Transaction
		{
			// Write-only. Like Connection, the value is forwarded to the access object; this class
			// never commits, rolls back or disposes it.
			set
			{
				transaction = value;
				deta_DownAccess.Transaction = transaction;
			}
		}

		/// <summary>
		/// Created in every constructor and used by every data method; Dispose(true) disposes it.
		/// </summary>
		private Deta_DownAccess deta_DownAccess=null;

		private SqlCeConnection connection=null;
		private SqlCeTransaction transaction=null;

		/// <summary>
		/// True only when the bool constructor was given true. It decides whether Dispose also
		/// disposes the connection.
		/// </summary>
		private bool selfConn = false;		// 建立该类的连接
		#endregion

		#region 构造函数
		/// <summary>
		/// Same as passing false, so no connection is created here and none is given to the access
		/// object by this class.
		/// </summary>
		public Deta_DownRules():this(false)
		{
		}

		/// <summary>
		/// 构造 Deta_DownRules
		/// </summary>
		/// <param name="selfConn">是否创建新的 Connection</param>
		public Deta_DownRules(bool selfConn)
		{
			deta_DownAccess = new Deta_DownAccess();

			this.selfConn = selfConn;
			if (this.selfConn)
			{
				// The connection is opened at once from AppConfiguration.ConnectionString, so a
				// bad string or an unreachable file throws from the constructor.
				connection = new SqlCeConnection(AppConfiguration.ConnectionString);
				connection.Open();

				deta_DownAccess.Connection = connection;
			}
		}

		/// <summary>
		/// 构造器1
		/// </summary>
		public Deta_DownRules(SqlCeConnection connection)
		{
			deta_DownAccess = new Deta_DownAccess();

			// A borrowed connection: selfConn stays false, so Dispose leaves it open for its
			// owner.
			this.connection = connection;
			deta_DownAccess.Connection = this.connection;
		}

		/// <summary>
		/// 构造器2
		/// </summary>
		public Deta_DownRules(SqlCeConnection connection, SqlCeTransaction transaction):this(connection)
		{
			// The chained constructor runs first, so deta_DownAccess already exists when the
			// transaction is assigned to it.
			this.transaction = transaction;
			deta_DownAccess.Transaction = this.transaction;
		}

		#endregion

		#region IDisposable 成员

		public void Dispose()
		{
			Dispose(true);
			// Cleanup is already done, so the finalizer is not needed for this object.
			GC.SuppressFinalize(this);
		}

		#endregion

		private bool disposed = false;
		/// <summary>
		/// With disposing true, both the access object and, if owned, the connection are disposed.
		/// From the finalizer (false) only the owned connection is disposed. The disposed flag
		/// makes any later call a no-op.
		/// </summary>
		private void Dispose(bool disposing)
		{
			if(!this.disposed)
			{
				if(disposing)
				{
					deta_DownAccess.Dispose();
				}
				if(selfConn && connection!=null)
				{
					connection.Dispose();
				}
			}
			this.disposed=true;
		}

		~Deta_DownRules()
		{
			// Passes false so managed objects that may already be finalized are not touched.
			Dispose(false);
		}

		#region 以下是除根据索引字段进行的数据操作
		/// <summary>
		/// 新增记录
		/// </summary>
		/// <returns>新增是否成功</returns>
		public bool Add()
		{
			// Builds a new row from all 23 non-key fields, adds it to Tables[0] and calls Insert.
			// It then reads ID from the same DataRow, relying on the access layer to write the
			// generated key back. For example, if the insert yields ID 42, id becomes 42 and a
			// following Modify targets that row. It either returns true or throws.
			bool result = false;
			Deta_DownData deta_DownData = new Deta_DownData();
			try
			{
				DataRow dr=deta_DownData.Tables[0].NewRow();
				dr["Length"] = length;
				dr["LengthM"] = lengthm;
				dr["Deta19"] = deta19;
				dr["Deta18"] = deta18;
				dr["Deta17"] = deta17;
				dr["Deta16"] = deta16;
				dr["Deta15"] = deta15;
				dr["Deta14"] = deta14;
				dr["Deta13"] = deta13;
				dr["Deta12"] = deta12;
				dr["Angle"] = angle;
				dr["Deta10"] = deta10;
				dr["Deta8"] = deta8;
				dr["Deta9"] = deta9;
				dr["Deta6"] = deta6;
				dr["Deta7"] = deta7;
				dr["Deta4"] = deta4;
				dr["Deta5"] = deta5;
				dr["Deta2"] = deta2;
				dr["Deta3"] = deta3;
				dr["Deta1"] = deta1;
				dr["Deta20"] = deta20;
				dr["Deta11"] = deta11;
				deta_DownData.Tables[0].Rows.Add(dr);
				deta_DownAccess.Insert(deta_DownData);

				id=System.Convert.ToInt32(dr["ID"]);
				result = true;
			}
			catch(Exception e)
			{
				throw e;
			}

			return result;
		}

		/// <summary>
		/// 新增记录
		/// </summary>
		/// <returns>新增是否成功</returns>
		public bool Insert()
		{
			// Same as Add except that the row goes to InsertDefault; the ID is again read back
			// from the row afterwards.
			bool result = false;
			Deta_DownData deta_DownData = new Deta_DownData();
			try
			{
				DataRow dr=deta_DownData.Tables[0].NewRow();
				dr["Length"] = length;
				dr["LengthM"] = lengthm;
				dr["Deta19"] = deta19;
				dr["Deta18"] = deta18;
				dr["Deta17"] = deta17;
				dr["Deta16"] = deta16;
				dr["Deta15"] = deta15;
				dr["Deta14"] = deta14;
				dr["Deta13"] = deta13;
				dr["Deta12"] = deta12;
				dr["Angle"] = angle;
				dr["Deta10"] = deta10;
				dr["Deta8"] = deta8;
				dr["Deta9"] = deta9;
				dr["Deta6"] = deta6;
				dr["Deta7"] = deta7;
				dr["Deta4"] = deta4;
				dr["Deta5"] = deta5;
				dr["Deta2"] = deta2;
				dr["Deta3"] = deta3;
				dr["Deta1"] = deta1;
				dr["Deta20"] = deta20;
				dr["Deta11"] = deta11;
				deta_DownData.Tables[0].Rows.Add(dr);
				deta_DownAccess.InsertDefault(deta_DownData);

				id=System.Convert.ToInt32(dr["ID"]);
				result = true;
			}
			catch(Exception e)
			{
				throw e;
			}

			return result;
		}

		/// <summary>
		/// 获取结果集中的所有记录
		/// </summary>
		/// <returns>结果集</returns>
		public Deta_DownData GetRowAll()
		{
			// Passes three empty strings, so no top count, filter or ordering is given. A result
			// with zero rows comes back as null, not as an empty set, so callers must test for
			// null.
			try
			{
				Deta_DownData deta_DownData = deta_DownAccess.GetRowAll("", "", "");
				if(deta_DownData.Tables[0].Rows.Count > 0)
					return deta_DownData;
				else
					return null;
			}
			catch(Exception e)
			{
				throw e;
			}
		}

		/// <summary>
		/// 获取结果集中的所有记录
		/// </summary>
		/// <returns>结果集</returns>
		public Deta_DownData GetRowAll(string topcount, string whereList, string orderList)
		{
			try
			{
				// The arguments are handed to the access layer unchanged; as with the overload
				// without arguments, an empty result becomes null.
				Deta_DownData deta_DownData = deta_DownAccess.GetRowAll(topcount, whereList, orderList);
				if(deta_DownData.Tables[0].Rows.Count > 0)
					return deta_DownData;
				else
					return null;
			}
			catch(Exception e)
			{
				throw e;
			}
		}

		/// <summary>
		/// 获取结果集中的所有记录
		/// </summary>
		/// <returns>结果集</returns>
		public DataSet GetRowAll(string strSQL)
		{
			try
			{
				// Runs the given SQL text through the access layer and returns a plain DataSet.
				// Only Tables[0] is checked for rows, and zero rows gives null.
				DataSet oDS = deta_DownAccess.GetRowAll(strSQL);
				if(oDS.Tables[0].Rows.Count > 0)
					return oDS;
				else
					return  null;
			}
			catch(Exception e)
			{
				throw e;
			}
		}

		/// <summary>
		/// 通过索引返回记录
		/// </summary>
		/// <returns>获取是否成功</returns>
		public bool GetRow(int ID)
		{
			// Returns false and leaves every field unchanged when no row matches. Otherwise only
			// the first row is copied, with each DBNull column stored as 0; for example, a NULL
			// Angle becomes Angle 0. id is also overwritten from the row.
			bool result = false;
			try
			{
				Deta_DownData deta_DownData = deta_DownAccess.GetRow(ID);
				if(deta_DownData.Tables[0].Rows.Count > 0)
				{
					DataRow dr = deta_DownData.Tables[0].Rows[0];
					length=(dr["Length"]==System.DBNull.Value)?0:System.Convert.ToDouble(dr["Length"]);
					lengthm=(dr["LengthM"]==System.DBNull.Value)?0:System.Convert.ToDouble(dr["LengthM"]);
					deta19=(dr["Deta19"]==System.DBNull.Value)?0:System.Convert.ToDouble(dr["Deta19"]);
					deta18=(dr["Deta18"]==System.DBNull.Value)?0:System.Convert.ToDouble(dr["Deta18"]);
					deta17=(dr["Deta17"]==System.DBNull.Value)?0:System.Convert.ToDouble(dr["Deta17"]);
					deta16=(dr["Deta16"]==System.DBNull.Value)?0:System.Convert.ToDouble(dr["Deta16"]);
					deta15=(dr["Deta15"]==System.DBNull.Value)?0:System.Convert.ToDouble(dr["Deta15"]);
					deta14=(dr["Deta14"]==System.DBNull.Value)?0:System.Convert.ToDouble(dr["Deta14"]);
					deta13=(dr["Deta13"]==System.DBNull.Value)?0:System.Convert.ToDouble(dr["Deta13"]);
					deta12=(dr["Deta12"]==System.DBNull.Value)?0:System.Convert.ToDouble(dr["Deta12"]);
					angle=(dr["Angle"]==System.DBNull.Value)?0:System.Convert.ToDouble(dr["Angle"]);
					deta10=(dr["Deta10"]==System.DBNull.Value)?0:System.Convert.ToDouble(dr["Deta10"]);
					deta8=(dr["Deta8"]==System.DBNull.Value)?0:System.Convert.ToDouble(dr["Deta8"]);
					deta9=(dr["Deta9"]==System.DBNull.Value)?0:System.Convert.ToDouble(dr["Deta9"]);
					deta6=(dr["Deta6"]==System.DBNull.Value)?0:System.Convert.ToDouble(dr["Deta6"]);
					deta7=(dr["Deta7"]==System.DBNull.Value)?0:System.Convert.ToDouble(dr["Deta7"]);
					deta4=(dr["Deta4"]==System.DBNull.Value)?0:System.Convert.ToDouble(dr["Deta4"]);
					deta5=(dr["Deta5"]==System.DBNull.Value)?0:System.Convert.ToDouble(dr["Deta5"]);
					deta2=(dr["Deta2"]==System.DBNull.Value)?0:System.Convert.ToDouble(dr["Deta2"]);
					deta3=(dr["Deta3"]==System.DBNull.Value)?0:System.Convert.ToDouble(dr["Deta3"]);
					deta1=(dr["Deta1"]==System.DBNull.Value)?0:System.Convert.ToDouble(dr["Deta1"]);
					id=(dr["ID"]==System.DBNull.Value)?0:System.Convert.ToInt32(dr["ID"]);
					deta20=(dr["Deta20"]==System.DBNull.Value)?0:System.Convert.ToDouble(dr["Deta20"]);
					deta11=(dr["Deta11"]==System.DBNull.Value)?0:System.Convert.ToDouble(dr["Deta11"]);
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
		/// 修改记录
		/// </summary>
		/// <returns>修改是否成功</returns>
		public bool Modify()
		{
			bool result = false;
			try
			{
				// The row is found by the current id field, so ID must be set, or GetRow or Add
				// called, before Modify.
				Deta_DownData deta_DownData = deta_DownAccess.GetRow(id);
				if(deta_DownData.Tables[0].Rows.Count > 0)
				{
					DataRow dr = deta_DownData.Tables[0].Rows[0];
					// All 23 value columns are overwritten from the fields between BeginEdit and
					// EndEdit, so a field never loaded or set writes 0 over the stored value.
					dr.BeginEdit();
					dr["Length"] = length;
					dr["LengthM"] = lengthm;
					dr["Deta19"] = deta19;
					dr["Deta18"] = deta18;
					dr["Deta17"] = deta17;
					dr["Deta16"] = deta16;
					dr["Deta15"] = deta15;
					dr["Deta14"] = deta14;
					dr["Deta13"] = deta13;
					dr["Deta12"] = deta12;
					dr["Angle"] = angle;
					dr["Deta10"] = deta10;
					dr["Deta8"] = deta8;
					dr["Deta9"] = deta9;
					dr["Deta6"] = deta6;
					dr["Deta7"] = deta7;
					dr["Deta4"] = deta4;
					dr["Deta5"] = deta5;
					dr["Deta2"] = deta2;
					dr["Deta3"] = deta3;
					dr["Deta1"] = deta1;
					dr["Deta20"] = deta20;
					dr["Deta11"] = deta11;
					dr.EndEdit();
					// Only after this call does the change reach the database; the earlier edits
					// touch the local copy only.
					deta_DownAccess.Update(deta_DownData);

					result = true;
				}
				else
				{
					// A missing row throws instead of returning false, so Modify never returns
					// false.
					throw new Exception("该条记录不存在！");
				}
				
			}
			catch(Exception e)
			{
				throw e;
			}

			return result;
		}

		/// <summary>
		/// 删除记录
		/// </summary>
		/// <returns>删除是否成功</returns>
		public bool Delete(int ID)
		{
			bool result = false;
			try
			{
				// The row is fetched first because the access layer's Delete works from a DataRow
				// marked as deleted, not from a bare key.
				Deta_DownData deta_DownData = deta_DownAccess.GetRow(ID);
				if(deta_DownData.Tables[0].Rows.Count > 0)
				{
					DataRow dr = deta_DownData.Tables[0].Rows[0];
					// Marks the row deleted; the following call sends that deletion to the table.
					// The fields, including id, keep their values afterwards.
					dr.Delete();
					deta_DownAccess.Delete(deta_DownData);

					result = true;
				}
				else
				{
					// As in Modify, a missing row throws, so the method either returns true or
					// raises an exception.
					throw new Exception("该条记录不存在！");
				}
			}
			catch(Exception e)
			{
				throw e;
			}

			return result;
		}
		#endregion

		#region 以下是根据索引字段进行的数据操作
		/// <summary>
		/// 通过索引返回记录
		/// </summary>
		/// <returns>获取是否成功</returns>
		public bool GetRowByIdentity(int ID)
		{
			bool result = false;
			try
			{
				// Same mapping as GetRow, with the lookup done through the access layer's
				// GetRowByIdentity.
				Deta_DownData deta_DownData = deta_DownAccess.GetRowByIdentity(ID);
				if(deta_DownData.Tables[0].Rows.Count > 0)
				{
					DataRow dr = deta_DownData.Tables[0].Rows[0];
					length=(dr["Length"]==System.DBNull.Value)?0:System.Convert.ToDouble(dr["Length"]);
					lengthm=(dr["LengthM"]==System.DBNull.Value)?0:System.Convert.ToDouble(dr["LengthM"]);
					deta19=(dr["Deta19"]==System.DBNull.Value)?0:System.Convert.ToDouble(dr["Deta19"]);
					deta18=(dr["Deta18"]==System.DBNull.Value)?0:System.Convert.ToDouble(dr["Deta18"]);
					deta17=(dr["Deta17"]==System.DBNull.Value)?0:System.Convert.ToDouble(dr["Deta17"]);
					deta16=(dr["Deta16"]==System.DBNull.Value)?0:System.Convert.ToDouble(dr["Deta16"]);
					deta15=(dr["Deta15"]==System.DBNull.Value)?0:System.Convert.ToDouble(dr["Deta15"]);
					deta14=(dr["Deta14"]==System.DBNull.Value)?0:System.Convert.ToDouble(dr["Deta14"]);
					deta13=(dr["Deta13"]==System.DBNull.Value)?0:System.Convert.ToDouble(dr["Deta13"]);
					deta12=(dr["Deta12"]==System.DBNull.Value)?0:System.Convert.ToDouble(dr["Deta12"]);
					angle=(dr["Angle"]==System.DBNull.Value)?0:System.Convert.ToDouble(dr["Angle"]);
					deta10=(dr["Deta10"]==System.DBNull.Value)?0:System.Convert.ToDouble(dr["Deta10"]);
					deta8=(dr["Deta8"]==System.DBNull.Value)?0:System.Convert.ToDouble(dr["Deta8"]);
					deta9=(dr["Deta9"]==System.DBNull.Value)?0:System.Convert.ToDouble(dr["Deta9"]);
					deta6=(dr["Deta6"]==System.DBNull.Value)?0:System.Convert.ToDouble(dr["Deta6"]);
					deta7=(dr["Deta7"]==System.DBNull.Value)?0:System.Convert.ToDouble(dr["Deta7"]);
					deta4=(dr["Deta4"]==System.DBNull.Value)?0:System.Convert.ToDouble(dr["Deta4"]);
					deta5=(dr["Deta5"]==System.DBNull.Value)?0:System.Convert.ToDouble(dr["Deta5"]);
					deta2=(dr["Deta2"]==System.DBNull.Value)?0:System.Convert.ToDouble(dr["Deta2"]);
					deta3=(dr["Deta3"]==System.DBNull.Value)?0:System.Convert.ToDouble(dr["Deta3"]);
					deta1=(dr["Deta1"]==System.DBNull.Value)?0:System.Convert.ToDouble(dr["Deta1"]);
					id=(dr["ID"]==System.DBNull.Value)?0:System.Convert.ToInt32(dr["ID"]);
					deta20=(dr["Deta20"]==System.DBNull.Value)?0:System.Convert.ToDouble(dr["Deta20"]);
					deta11=(dr["Deta11"]==System.DBNull.Value)?0:System.Convert.ToDouble(dr["Deta11"]);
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
		/// 修改记录
		/// </summary>
		/// <returns>修改是否成功</returns>
		public bool ModifyByIdentity()
		{
			bool result = false;
			try
			{
				// Uses the current id field like Modify, but both the lookup and the write go
				// through the identity-based access methods, so this pairs with GetRowByIdentity.
				Deta_DownData deta_DownData = deta_DownAccess.GetRowByIdentity(id);
				if(deta_DownData.Tables[0].Rows.Count > 0)
				{
					DataRow dr = deta_DownData.Tables[0].Rows[0];
					dr.BeginEdit();
					dr["Length"] = length;
					dr["LengthM"] = lengthm;
					dr["Deta19"] = deta19;
					dr["Deta18"] = deta18;
					dr["Deta17"] = deta17;
					dr["Deta16"] = deta16;
					dr["Deta15"] = deta15;
					dr["Deta14"] = deta14;
					dr["Deta13"] = deta13;
					dr["Deta12"] = deta12;
					dr["Angle"] = angle;
					dr["Deta10"] = deta10;
					dr["Deta8"] = deta8;
					dr["Deta9"] = deta9;
					dr["Deta6"] = deta6;
					dr["Deta7"] = deta7;
					dr["Deta4"] = deta4;
					dr["Deta5"] = deta5;
					dr["Deta2"] = deta2;
					dr["Deta3"] = deta3;
					dr["Deta1"] = deta1;
					dr["Deta20"] = deta20;
					dr["Deta11"] = deta11;
					dr.EndEdit();
					// Sends the edited row through UpdateByIdentity; the column copy above is the
					// same as in Modify.
					deta_DownAccess.UpdateByIdentity(deta_DownData);

					result = true;
				}
				else
				{
					throw new Exception("该条记录不存在！");
				}
				
			}
			catch(Exception e)
			{
				throw e;
			}

			return result;
		}

		/// <summary>
		/// 删除记录
		/// </summary>
		/// <returns>删除是否成功</returns>
		public bool DeleteByIdentity(int ID)
		{
			bool result = false;
			try
			{
				// Fetched by GetRowByIdentity, then marked deleted and passed to DeleteByIdentity;
				// a missing row throws as in Delete.
				Deta_DownData deta_DownData = deta_DownAccess.GetRowByIdentity(ID);
				if(deta_DownData.Tables[0].Rows.Count > 0)
				{
					DataRow dr = deta_DownData.Tables[0].Rows[0];
					dr.Delete();
					deta_DownAccess.DeleteByIdentity(deta_DownData);

					result = true;
				}
				else
				{
					throw new Exception("该条记录不存在！");
				}
			}
			catch(Exception e)
			{
				throw e;
			}

			return result;
		}
		#endregion
	}
}

/*
 * Holds one record's values (23 doubles plus an integer key) in fields and copies them to and from
 * a single-table Deta_UpData dataset through a Deta_UpAccess object. Callers set the properties
 * and call Add or Insert to create a row and receive its key. Or they call GetRow or
 * GetRowByIdentity to load the fields, change them, and call Modify or ModifyByIdentity, which
 * find the row by the id field. The connection and transaction reach the access object through the
 * constructors or the write-only setters. Dispose disposes the connection only when the bool
 * constructor opened it.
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
	/// Deta_UpRules 的摘要说明。
	/// </summary>
	public class Deta_UpRules:IDisposable
	{
        #region 成员变量
        /// <summary>
        /// Each double field below feeds the column of the same name in Deta_UpData. Every field
        /// starts at 0, and GetRow/GetRowByIdentity also set a field to 0 when its column is
        /// DBNull, so a loaded 0 cannot be told apart from a stored NULL.
        /// </summary>
        private double length = 0d;
        private double lengthm = 0d;
        private double deta19 = 0d;
        private double deta18 = 0d;
        private double deta17 = 0d;
        private double deta16 = 0d;
        private double deta15 = 0d;
        private double deta14 = 0d;
        private double deta13 = 0d;
        private double deta12 = 0d;
        private double angle = 0d;
        private double deta10 = 0d;
        private double deta8 = 0d;
        private double deta9 = 0d;
        private double deta6 = 0d;
        private double deta7 = 0d;
        private double deta4 = 0d;
        private double deta5 = 0d;
        private double deta2 = 0d;
        private double deta3 = 0d;
        private double deta1 = 0d;
        /// <summary>
        /// Record key. It is filled by Add/Insert from the inserted row and by the GetRow methods,
        /// and it is the only thing Modify and ModifyByIdentity use to choose the row to update. No
        /// write method copies it into a row.
        /// </summary>
        private int id = 0;
        private double deta20 = 0d;
        private double deta11 = 0d;
        /// <summary>
        /// Created first in every constructor, so the Connection and Transaction setters and
        /// Dispose can use it without a null check.
        /// </summary>
        private Deta_UpAccess deta_UpAccess = null;
        private SqlCeConnection connection = null;
        private SqlCeTransaction transaction = null;
        /// <summary>
        /// True only when the bool constructor was given true and opened its own connection.
        /// Dispose disposes the connection only in that case.
        /// </summary>
        private bool selfConn = false;
        /// <summary>
        /// Lets Dispose run its release steps once, whether reached from Dispose() or the
        /// finalizer.
        /// </summary>
        private bool disposed = false;
        #endregion

        #region 属性变量
        /// <summary>
		/// 属性字段: 整体长
		/// </summary>
		public double Length
		{
			get{ return length; }
			set{ length = value;}
		}

		/// <summary>
		/// 属性字段: 整体长M
		/// </summary>
		public double LengthM
		{
			get{ return lengthm; }
			set{ lengthm = value;}
		}

		/// <summary>
		/// 属性字段: 边宽
		/// </summary>
		public double Deta19
		{
			get{ return deta19; }
			set{ deta19 = value;}
		}

		/// <summary>
		/// 属性字段: 边高
		/// </summary>
		public double Deta18
		{
			get{ return deta18; }
			set{ deta18 = value;}
		}

		/// <summary>
		/// 属性字段: U宽
		/// </summary>
		public double Deta17
		{
			get{ return deta17; }
			set{ deta17 = value;}
		}

		/// <summary>
		/// 属性字段: U高
		/// </summary>
		public double Deta16
		{
			get{ return deta16; }
			set{ deta16 = value;}
		}

		/// <summary>
		/// 属性字段: 门宽
		/// </summary>
		public double Deta15
		{
			get{ return deta15; }
			set{ deta15 = value;}
		}

		/// <summary>
		/// 属性字段: 门高
		/// </summary>
		public double Deta14
		{
			get{ return deta14; }
			set{ deta14 = value;}
		}

		/// <summary>
		/// 属性字段: 三宽
		/// </summary>
		public double Deta13
		{
			get{ return deta13; }
			set{ deta13 = value;}
		}

		/// <summary>
		/// 属性字段: 三高
		/// </summary>
		public double Deta12
		{
			get{ return deta12; }
			set{ deta12 = value;}
		}

		/// <summary>
		/// 属性字段: 角度
		/// </summary>
		public double Angle
		{
			get{ return angle; }
			set{ angle = value;}
		}

		/// <summary>
		/// 属性字段: 尺棒
		/// </summary>
		public double Deta10
		{
			get{ return deta10; }
			set{ deta10 = value;}
		}

		/// <summary>
		/// 属性字段: P型面高
		/// </summary>
		public double Deta8
		{
			get{ return deta8; }
			set{ deta8 = value;}
		}

		/// <summary>
		/// 属性字段: P型片宽
		/// </summary>
		public double Deta9
		{
			get{ return deta9; }
			set{ deta9 = value;}
		}

		/// <summary>
		/// 属性字段: 腿高
		/// </summary>
		public double Deta6
		{
			get{ return deta6; }
			set{ deta6 = value;}
		}

		/// <summary>
		/// 属性字段: 腿宽
		/// </summary>
		public double Deta7
		{
			get{ return deta7; }
			set{ deta7 = value;}
		}

		/// <summary>
		/// 属性字段: 桥高
		/// </summary>
		public double Deta4
		{
			get{ return deta4; }
			set{ deta4 = value;}
		}

		/// <summary>
		/// 属性字段: 桥宽
		/// </summary>
		public double Deta5
		{
			get{ return deta5; }
			set{ deta5 = value;}
		}

		/// <summary>
		/// 属性字段: 方宽
		/// </summary>
		public double Deta2
		{
			get{ return deta2; }
			set{ deta2 = value;}
		}

		/// <summary>
		/// 属性字段: Deta3
		/// </summary>
		public double Deta3
		{
			get{ return deta3; }
			set{ deta3 = value;}
		}

		/// <summary>
		/// 属性字段: 方高
		/// </summary>
		public double Deta1
		{
			get{ return deta1; }
			set{ deta1 = value;}
		}

		/// <summary>
		/// 属性字段: 型码
		/// </summary>
		public int ID
		{
			// Assigning ID before Modify or ModifyByIdentity targets that record without loading
			// it. Any field not set since construction is then written as 0.
			get{ return id; }
			set{ id = value;}
		}

		/// <summary>
		/// 属性字段: Ｖ孔距
		/// </summary>
		public double Deta20
		{
			get{ return deta20; }
			set{ deta20 = value;}
		}

		/// <summary>
		/// 属性字段: 水高
		/// </summary>
		public double Deta11
		{
			get{ return deta11; }
			set{ deta11 = value;}
		}
            
        /// <summary>
        /// SqlCe数据连接
        /// </summary>
        public SqlCeConnection Connection
        {
            // Write-only; the value goes straight to the access object. selfConn is not changed,
            // so Dispose disposes whichever connection is held last only if this object was built
            // with selfConn true.
            set
            {
                connection = value;
                deta_UpAccess.Connection = connection;
            }
        }

        /// <summary>
        /// SqlCe事务处理
        /// </summary>
        public SqlCeTransaction Transaction
        {
            // Write-only; the value is forwarded to the access object. Nothing here checks that it
            // belongs to the current connection.
            set
            {
                transaction = value;
                deta_UpAccess.Transaction = transaction;
            }
        }

		#endregion

        #region 构造与析构
        /// <summary>
        /// 构造函数
        /// </summary>
        public Deta_UpRules()
            : this(false)
        {
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public Deta_UpRules(bool selfConn)
        {
            // The access object must exist before the selfConn branch hands it the connection.
            deta_UpAccess = new Deta_UpAccess();
            this.selfConn = selfConn;
            if (this.selfConn)
            {
                // With selfConn true, the connection comes from AppConfiguration.ConnectionString
                // and is opened here, so it is ready before any data method. With false, the
                // access object has no connection until the Connection property is assigned.
                this.connection = new SqlCeConnection(AppConfiguration.ConnectionString);
                this.connection.Open();
                deta_UpAccess.Connection = connection;
            }
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="connection"></param>
        public Deta_UpRules(SqlCeConnection connection)
        {
            // The caller's connection is used as given: it is not opened here, and because
            // selfConn stays false, Dispose does not dispose it.
            deta_UpAccess = new Deta_UpAccess();
            this.connection = connection;
            deta_UpAccess.Connection = this.connection;
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="transaction"></param>
        public Deta_UpRules(SqlCeConnection connection, SqlCeTransaction transaction)
            : this(connection)
        {
            // The chained connection constructor has already created the access object, so the
            // transaction can be passed on at once.
            this.transaction = transaction;
            deta_UpAccess.Transaction = this.transaction;
        }

        /// <summary>
        /// Dispose 方法
        /// </summary>
        public void Dispose()
        {
            // 必须为 true
            Dispose(true);
            // 通知垃圾回收器不再调用终结器
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// 执行与释放或重置非托管资源相关的应用程序定义的任务。
        /// </summary>
        /// <param name="disposing"></param>
        private void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                // The access object is disposed only on the explicit Dispose path. From the
                // finalizer (disposing false) it is not touched.
                if (disposing)
                {
                    deta_UpAccess.Dispose();
                }
                // A connection this object opened is disposed on both paths. A connection supplied
                // from outside is left alone.
                if (selfConn && null != connection)
                {
                    connection.Dispose();
                }
            }
            // Set whether or not the block ran, so a second call does nothing.
            disposed = true;
        }

        /// <summary>
        /// finalize
        /// </summary>
        ~Deta_UpRules()
        {
            // Runs only if Dispose() was never called, since Dispose() suppresses finalization.
            Dispose(false);
        }

        #endregion

        #region Add|Insert方法

        /// <summary>
        /// 增加记录 自增长
        /// </summary>
        /// <returns></returns>
        public bool Add()
        {
            bool ret = false;
            // A new Deta_UpData is built on each call, so the dataset carries just this one row
            // into Insert.
            Deta_UpData data = new Deta_UpData();
            try
            {
                DataRow row = data.Tables[0].NewRow();
                // All 23 value columns are copied from the fields. ID is left unset for the insert
                // to supply.
                row["Length"] = length;
                row["LengthM"] = lengthm;
                row["Deta19"] = deta19;
                row["Deta18"] = deta18;
                row["Deta17"] = deta17;
                row["Deta16"] = deta16;
                row["Deta15"] = deta15;
                row["Deta14"] = deta14;
                row["Deta13"] = deta13;
                row["Deta12"] = deta12;
                row["Angle"] = angle;
                row["Deta10"] = deta10;
                row["Deta8"] = deta8;
                row["Deta9"] = deta9;
                row["Deta6"] = deta6;
                row["Deta7"] = deta7;
                row["Deta4"] = deta4;
                row["Deta5"] = deta5;
                row["Deta2"] = deta2;
                row["Deta3"] = deta3;
                row["Deta1"] = deta1;
                row["Deta20"] = deta20;
                row["Deta11"] = deta11;
                // Adding the row to its table gives it state Added, which is the state the dataset
                // carries into Insert.
                data.Tables[0].Rows.Add(row);
                deta_UpAccess.Insert(data);
                // The key is read back from the same DataRow after the insert, so it is only
                // correct if Insert wrote the generated ID into this row. If ID is still DBNull,
                // Convert.ToInt32 throws.
                id = Convert.ToInt32(row["ID"]);
                // The catch rethrows, so Add either returns true or throws; false is never
                // returned.
                ret = true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return ret;
        }

		/// <summary>
		/// 增加记录 覆盖
		/// </summary>
		/// <returns></returns>
		public bool Insert()
		{
			// Same steps as Add, except the dataset goes to InsertDefault instead of Insert. ID is
			// again read back from the row, and the method returns true or throws.
			bool ret=false;
			Deta_UpData data=new Deta_UpData();
			try
			{
				DataRow row=data.Tables[0].NewRow();
				row["Length"] = length;
				row["LengthM"] = lengthm;
				row["Deta19"] = deta19;
				row["Deta18"] = deta18;
				row["Deta17"] = deta17;
				row["Deta16"] = deta16;
				row["Deta15"] = deta15;
				row["Deta14"] = deta14;
				row["Deta13"] = deta13;
				row["Deta12"] = deta12;
				row["Angle"] = angle;
				row["Deta10"] = deta10;
				row["Deta8"] = deta8;
				row["Deta9"] = deta9;
				row["Deta6"] = deta6;
				row["Deta7"] = deta7;
				row["Deta4"] = deta4;
				row["Deta5"] = deta5;
				row["Deta2"] = deta2;
				row["Deta3"] = deta3;
				row["Deta1"] = deta1;
				row["Deta20"] = deta20;
				row["Deta11"] = deta11;
				data.Tables[0].Rows.Add(row);
				deta_UpAccess.InsertDefault(data);
				id = Convert.ToInt32(row["ID"]);
				ret=true;
			}
			catch (Exception ex)
			{
				throw ex;
			}
			return ret;
		}

		#endregion

		#region GetRowAll方法

		/// <summary>
		/// 获取所有数据
		/// </summary>
		/// <returns></returns>
		public Deta_UpData GetRowAll()
		{
			try
			{
				// Passes empty strings for top count, filter and ordering. This matches calling
				// the three-argument overload with three empty strings.
				Deta_UpData data=deta_UpAccess.GetRowAll("","","");
				// An empty result becomes null, so callers must test for null rather than for zero
				// rows.
				if (data.Tables[0].Rows.Count>0)
					return data;
				else
					return null;
				
			}
			catch(Exception e)
			{
				throw e;
			}
		}

		/// <summary>
		/// 获取所有数据
		/// </summary>
		/// <param name="topcount">需要取用的前几条记录 为空时默认为所有记录</param>
		/// <param name="whereList">条件where子句 没有where关键字</param>
		/// <param name="orderList">排序orderby子句 没有orderby关键字</param>
		/// <returns>Deta_UpData</returns>
		public Deta_UpData GetRowAll(string topcount,string whereList,string orderList)
		{
			try
			{
				// whereList and orderList reach the access object exactly as given; this method
				// adds no keywords and no checks.
				Deta_UpData data = deta_UpAccess.GetRowAll(topcount,whereList,orderList);
				if (data.Tables[0].Rows.Count>0)
					return data;
				else
					return null;
				
			}
			catch(Exception e)
			{
				throw e;
			}
		}

		/// <summary>
		/// 获取所有数据
		/// </summary>
		/// <param name="strSQL"></param>
		/// <returns></returns>
		public DataSet GetRowAll(string strSQL)
		{
			try
			{
				// The access object's DataSet is returned unchanged when its first table has rows.
				// If the set has no table at all, indexing Tables[0] throws before the
				// null-on-empty rule applies.
				DataSet data = deta_UpAccess.GetRowAll(strSQL);
				if (data.Tables[0].Rows.Count>0)
					return data;
				else
					return null;
				
			}
			catch(Exception e)
			{
				throw e;
			}
		}	 
		#endregion
         
        #region GetRow|Modify  方法

        /// <summary>
        /// 根据ID获取数据
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        public bool GetRow(int ID)
        {
            // When no row matches, the method returns false and leaves every field as it was.
            // Fields are overwritten only after a row is found.
            bool ret = false;
            try
            {
                Deta_UpData data = deta_UpAccess.GetRow(ID);
                if (data.Tables[0].Rows.Count > 0)
                {
                    // Only the first returned row is read; any further rows are ignored.
                    DataRow row = data.Tables[0].Rows[0];
                    if (row["Length"] == DBNull.Value)
                        length = 0;
                    else length = Convert.ToDouble(row["Length"]);
                    if (row["LengthM"] == DBNull.Value)
                        lengthm = 0;
                    else lengthm = Convert.ToDouble(row["LengthM"]);
                    if (row["Deta19"] == DBNull.Value)
                        deta19 = 0;
                    else deta19 = Convert.ToDouble(row["Deta19"]);
                    if (row["Deta18"] == DBNull.Value)
                        deta18 = 0;
                    else deta18 = Convert.ToDouble(row["Deta18"]);
                    if (row["Deta17"] == DBNull.Value)
                        deta17 = 0;
                    else deta17 = Convert.ToDouble(row["Deta17"]);
                    if (row["Deta16"] == DBNull.Value)
                        deta16 = 0;
                    else deta16 = Convert.ToDouble(row["Deta16"]);
                    if (row["Deta15"] == DBNull.Value)
                        deta15 = 0;
                    else deta15 = Convert.ToDouble(row["Deta15"]);
                    if (row["Deta14"] == DBNull.Value)
                        deta14 = 0;
                    else deta14 = Convert.ToDouble(row["Deta14"]);
                    if (row["Deta13"] == DBNull.Value)
                        deta13 = 0;
                    else deta13 = Convert.ToDouble(row["Deta13"]);
                    if (row["Deta12"] == DBNull.Value)
                        deta12 = 0;
                    else deta12 = Convert.ToDouble(row["Deta12"]);
                    if (row["Angle"] == DBNull.Value)
                        angle = 0;
                    else angle = Convert.ToDouble(row["Angle"]);
                    if (row["Deta10"] == DBNull.Value)
                        deta10 = 0;
                    else deta10 = Convert.ToDouble(row["Deta10"]);
                    if (row["Deta8"] == DBNull.Value)
                        deta8 = 0;
                    else deta8 = Convert.ToDouble(row["Deta8"]);
                    if (row["Deta9"] == DBNull.Value)
                        deta9 = 0;
                    else deta9 = Convert.ToDouble(row["Deta9"]);
                    if (row["Deta6"] == DBNull.Value)
                        deta6 = 0;
                    else deta6 = Convert.ToDouble(row["Deta6"]);
                    if (row["Deta7"] == DBNull.Value)
                        deta7 = 0;
                    else deta7 = Convert.ToDouble(row["Deta7"]);
                    if (row["Deta4"] == DBNull.Value)
                        deta4 = 0;
                    else deta4 = Convert.ToDouble(row["Deta4"]);
                    if (row["Deta5"] == DBNull.Value)
                        deta5 = 0;
                    else deta5 = Convert.ToDouble(row["Deta5"]);
                    if (row["Deta2"] == DBNull.Value)
                        deta2 = 0;
                    else deta2 = Convert.ToDouble(row["Deta2"]);
                    if (row["Deta3"] == DBNull.Value)
                        deta3 = 0;
                    else deta3 = Convert.ToDouble(row["Deta3"]);
                    if (row["Deta1"] == DBNull.Value)
                        deta1 = 0;
                    else deta1 = Convert.ToDouble(row["Deta1"]);
                    // id is reloaded from the row too, so afterwards it holds the key Modify will
                    // use.
                    if (row["ID"] == DBNull.Value)
                        id = 0;
                    else id = Convert.ToInt32(row["ID"]);
                    if (row["Deta20"] == DBNull.Value)
                        deta20 = 0;
                    else deta20 = Convert.ToDouble(row["Deta20"]);
                    if (row["Deta11"] == DBNull.Value)
                        deta11 = 0;
                    else deta11 = Convert.ToDouble(row["Deta11"]);
                    ret = true;
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            return ret;
        }

        /// <summary>
        /// 修改记录
        /// </summary>
        /// <returns></returns>
        public bool Modify()
        {
            bool ret = false;
            try
            {
                // The row is found by the id field, not by a parameter. id must already name the
                // record, whether set through ID, a prior GetRow or Add.
                Deta_UpData data = deta_UpAccess.GetRow(id);
                if (data.Tables[0].Rows.Count > 0)
                {
                    DataRow row = data.Tables[0].Rows[0];
                    // BeginEdit and EndEdit wrap the assignments as one edit, so the row reaches
                    // Update in Modified state with all 23 new values current.
                    row.BeginEdit();
                    // Every column is overwritten from the fields, so a property left at its
                    // initial value writes 0 over the stored value.
                    row["Length"] = length;
                    row["LengthM"] = lengthm;
                    row["Deta19"] = deta19;
                    row["Deta18"] = deta18;
                    row["Deta17"] = deta17;
                    row["Deta16"] = deta16;
                    row["Deta15"] = deta15;
                    row["Deta14"] = deta14;
                    row["Deta13"] = deta13;
                    row["Deta12"] = deta12;
                    row["Angle"] = angle;
                    row["Deta10"] = deta10;
                    row["Deta8"] = deta8;
                    row["Deta9"] = deta9;
                    row["Deta6"] = deta6;
                    row["Deta7"] = deta7;
                    row["Deta4"] = deta4;
                    row["Deta5"] = deta5;
                    row["Deta2"] = deta2;
                    row["Deta3"] = deta3;
                    row["Deta1"] = deta1;
                    row["Deta20"] = deta20;
                    row["Deta11"] = deta11;
                    row.EndEdit();
                    deta_UpAccess.Update(data);
                    ret = true;
                }
                else
                {
                    // A missing record is reported by exception here, unlike GetRow, which returns
                    // false.
                    throw new Exception("该条记录不存在！");
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            return ret;
        }

        #endregion

        #region Delete 方法

        /// <summary>
        /// 删除记录 参数为ID
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        public bool Delete(int ID)
        {
            bool ret = false;
            try
            {
                // The row is fetched first so it can be marked deleted. If the key is not found,
                // the else branch throws and nothing is removed.
                Deta_UpData data = deta_UpAccess.GetRow(ID);
                if (data.Tables[0].Rows.Count > 0)
                {
                    DataRow row = data.Tables[0].Rows[0];
                    // DataRow.Delete only marks the row Deleted inside the dataset. The access
                    // object's Delete then receives the dataset with that row state. The fields,
                    // including id, keep their values.
                    row.Delete();
                    deta_UpAccess.Delete(data);
                    ret = true;
                }
                else
                {
                    throw new Exception("该条记录不存在！");
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            return ret;
        }
        #endregion

        #region 主键自增长GetRowByIdentity|Modify|Delete方法

        /// <summary>
        /// 根据ID获取数据 主键自增长
        /// </summary>
        /// <param name="ID">主键ID</param>
        /// <returns></returns>
        public bool GetRowByIdentity(int ID)
        {
            // Follows the same loading rules as GetRow (false with fields untouched on no match,
            // DBNull mapped to 0), but the lookup goes through the access object's
            // GetRowByIdentity.
            bool ret = false;
            try
            {
                Deta_UpData data = deta_UpAccess.GetRowByIdentity(ID);
                if (data.Tables[0].Rows.Count > 0)
                {
                    DataRow row = data.Tables[0].Rows[0];
                    if (row["Length"] == DBNull.Value)
                        length = 0;
                    else length = Convert.ToDouble(row["Length"]);
                    if (row["LengthM"] == DBNull.Value)
                        lengthm = 0;
                    else lengthm = Convert.ToDouble(row["LengthM"]);
                    if (row["Deta19"] == DBNull.Value)
                        deta19 = 0;
                    else deta19 = Convert.ToDouble(row["Deta19"]);
                    if (row["Deta18"] == DBNull.Value)
                        deta18 = 0;
                    else deta18 = Convert.ToDouble(row["Deta18"]);
                    if (row["Deta17"] == DBNull.Value)
                        deta17 = 0;
                    else deta17 = Convert.ToDouble(row["Deta17"]);
                    if (row["Deta16"] == DBNull.Value)
                        deta16 = 0;
                    else deta16 = Convert.ToDouble(row["Deta16"]);
                    if (row["Deta15"] == DBNull.Value)
                        deta15 = 0;
                    else deta15 = Convert.ToDouble(row["Deta15"]);
                    if (row["Deta14"] == DBNull.Value)
                        deta14 = 0;
                    else deta14 = Convert.ToDouble(row["Deta14"]);
                    if (row["Deta13"] == DBNull.Value)
                        deta13 = 0;
                    else deta13 = Convert.ToDouble(row["Deta13"]);
                    if (row["Deta12"] == DBNull.Value)
                        deta12 = 0;
                    else deta12 = Convert.ToDouble(row["Deta12"]);
                    if (row["Angle"] == DBNull.Value)
                        angle = 0;
                    else angle = Convert.ToDouble(row["Angle"]);
                    if (row["Deta10"] == DBNull.Value)
                        deta10 = 0;
                    else deta10 = Convert.ToDouble(row["Deta10"]);
                    if (row["Deta8"] == DBNull.Value)
                        deta8 = 0;
                    else deta8 = Convert.ToDouble(row["Deta8"]);
                    if (row["Deta9"] == DBNull.Value)
                        deta9 = 0;
                    else deta9 = Convert.ToDouble(row["Deta9"]);
                    if (row["Deta6"] == DBNull.Value)
                        deta6 = 0;
                    else deta6 = Convert.ToDouble(row["Deta6"]);
                    if (row["Deta7"] == DBNull.Value)
                        deta7 = 0;
                    else deta7 = Convert.ToDouble(row["Deta7"]);
                    if (row["Deta4"] == DBNull.Value)
                        deta4 = 0;
                    else deta4 = Convert.ToDouble(row["Deta4"]);
                    if (row["Deta5"] == DBNull.Value)
                        deta5 = 0;
                    else deta5 = Convert.ToDouble(row["Deta5"]);
                    if (row["Deta2"] == DBNull.Value)
                        deta2 = 0;
                    else deta2 = Convert.ToDouble(row["Deta2"]);
                    if (row["Deta3"] == DBNull.Value)
                        deta3 = 0;
                    else deta3 = Convert.ToDouble(row["Deta3"]);
                    if (row["Deta1"] == DBNull.Value)
                        deta1 = 0;
                    else deta1 = Convert.ToDouble(row["Deta1"]);
                    if (row["ID"] == DBNull.Value)
                        id = 0;
                    else id = Convert.ToInt32(row["ID"]);
                    if (row["Deta20"] == DBNull.Value)
                        deta20 = 0;
                    else deta20 = Convert.ToDouble(row["Deta20"]);
                    if (row["Deta11"] == DBNull.Value)
                        deta11 = 0;
                    else deta11 = Convert.ToDouble(row["Deta11"]);
                    ret = true;
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            return ret;
        }

        /// <summary>
        /// 修改记录
        /// </summary>
        /// <returns></returns>
        public bool ModifyByIdentity()
        {
            bool ret = false;
            try
            {
                // Mirrors Modify, but both the lookup and the save use the identity methods of the
                // access object. id still selects the row, and a missing row throws.
                Deta_UpData data = deta_UpAccess.GetRowByIdentity(id);
                if (data.Tables[0].Rows.Count > 0)
                {
                    DataRow row = data.Tables[0].Rows[0];
                    row.BeginEdit();
                    row["Length"] = length;
                    row["LengthM"] = lengthm;
                    row["Deta19"] = deta19;
                    row["Deta18"] = deta18;
                    row["Deta17"] = deta17;
                    row["Deta16"] = deta16;
                    row["Deta15"] = deta15;
                    row["Deta14"] = deta14;
                    row["Deta13"] = deta13;
                    row["Deta12"] = deta12;
                    row["Angle"] = angle;
                    row["Deta10"] = deta10;
                    row["Deta8"] = deta8;
                    row["Deta9"] = deta9;
                    row["Deta6"] = deta6;
                    row["Deta7"] = deta7;
                    row["Deta4"] = deta4;
                    row["Deta5"] = deta5;
                    row["Deta2"] = deta2;
                    row["Deta3"] = deta3;
                    row["Deta1"] = deta1;
                    row["Deta20"] = deta20;
                    row["Deta11"] = deta11;
                    row.EndEdit();
                    deta_UpAccess.UpdateByIdentity(data);
                    ret = true;
                }
                else
                {
                    throw new Exception("该条记录不存在！");
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            return ret;
        }

        /// <summary>
        /// 删除记录 参数为ID 主键自增长
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        public bool DeleteByIdentity(int ID)
        {
            bool ret = false;
            try
            {
                // Mirrors Delete through GetRowByIdentity and DeleteByIdentity. The fields,
                // including id, are left as they were after the row is removed.
                Deta_UpData data = deta_UpAccess.GetRowByIdentity(ID);
                if (data.Tables[0].Rows.Count > 0)
                {
                    DataRow row = data.Tables[0].Rows[0];
                    row.Delete();
                    deta_UpAccess.DeleteByIdentity(data);
                    ret = true;
                }
                else
                {
                    throw new Exception("该条记录不存在！");
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            return ret;
        }
        #endregion
	}
}

/*
 * Keeps one double value and an integer key in fields and copies them to and from a single-table
 * W2Data dataset through a W2Access object. The call pattern matches Deta_UpRules. Set W2 and call
 * Add or Insert to create a row and read back its ID. Or call GetRow/GetRowByIdentity to load the
 * fields, then Modify/ModifyByIdentity, which find the row by the id field. The connection either
 * comes from the caller or is opened by the bool constructor, and Dispose disposes it only in the
 * second case.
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
	/// W2Rules 的摘要说明。
	/// </summary>
	public class W2Rules:IDisposable
	{
        #region 成员变量
        /// <summary>
        /// Starts at 0. GetRow and GetRowByIdentity also set it to 0 when the W2 column is DBNull.
        /// </summary>
        private double w2 = 0d;
        /// <summary>
        /// Target key for Modify and ModifyByIdentity. It is filled by Add/Insert from the inserted
        /// row and by the GetRow methods.
        /// </summary>
        private int id = 0;
        private W2Access w2Access = null;
        private SqlCeConnection connection = null;
        private SqlCeTransaction transaction = null;
        /// <summary>
        /// True only when this object opened the connection itself, which is the one case in which
        /// Dispose disposes it.
        /// </summary>
        private bool selfConn = false;
        private bool disposed = false;
        #endregion

        #region 属性变量
        /// <summary>
		/// 属性字段: 顶层支撑架
		/// </summary>
		public double W2
		{
			get{ return w2; }
			set{ w2 = value;}
		}

		/// <summary>
		/// 属性字段: 型码
		/// </summary>
		public int ID
		{
			// Setting ID and W2 and then calling Modify updates that record without loading it
			// first.
			get{ return id; }
			set{ id = value;}
		}
            
        /// <summary>
        /// SqlCe数据连接
        /// </summary>
        public SqlCeConnection Connection
        {
            // Write-only; the value is forwarded to the access object. selfConn is not changed, so
            // Dispose disposes whichever connection is held last only when this object was built
            // with selfConn true.
            set
            {
                connection = value;
                w2Access.Connection = connection;
            }
        }

        /// <summary>
        /// SqlCe事务处理
        /// </summary>
        public SqlCeTransaction Transaction
        {
            set
            {
                // Forwarded to the access object unchecked against the current connection.
                transaction = value;
                w2Access.Transaction = transaction;
            }
        }

		#endregion

        #region 构造与析构
        /// <summary>
        /// 构造函数
        /// </summary>
        public W2Rules()
            : this(false)
        {
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public W2Rules(bool selfConn)
        {
            w2Access = new W2Access();
            this.selfConn = selfConn;
            if (this.selfConn)
            {
                // Opened at once from AppConfiguration.ConnectionString. With selfConn false, no
                // connection exists until one is assigned.
                this.connection = new SqlCeConnection(AppConfiguration.ConnectionString);
                this.connection.Open();
                w2Access.Connection = connection;
            }
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="connection"></param>
        public W2Rules(SqlCeConnection connection)
        {
            // The supplied connection is stored as given. It is never opened here, and Dispose
            // does not dispose it.
            w2Access = new W2Access();
            this.connection = connection;
            w2Access.Connection = this.connection;
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="transaction"></param>
        public W2Rules(SqlCeConnection connection, SqlCeTransaction transaction)
            : this(connection)
        {
            // The chained constructor has already created the access object, so the transaction is
            // passed on directly.
            this.transaction = transaction;
            w2Access.Transaction = this.transaction;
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
                // The access object is disposed only on the explicit Dispose path. An owned
                // connection is disposed on both paths.
                if (disposing)
                {
                    w2Access.Dispose();
                }
                if (selfConn && null != connection)
                {
                    connection.Dispose();
                }
            }
            // Set unconditionally, so repeated calls do nothing more.
            disposed = true;
        }

        /// <summary>
        /// finalize
        /// </summary>
        ~W2Rules()
        {
            // Runs only if Dispose() was never called, because Dispose() suppresses finalization.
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
            W2Data data = new W2Data();
            try
            {
                DataRow row = data.Tables[0].NewRow();
                // Only W2 is written; ID is left for the insert to fill. ID is read back from this
                // same row afterwards, and if it is still DBNull, Convert.ToInt32 throws.
                row["W2"] = w2;
                data.Tables[0].Rows.Add(row);
                w2Access.Insert(data);
                id = Convert.ToInt32(row["ID"]);
                // The catch rethrows, so the method returns true or throws; false never comes
                // back.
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
			bool ret=false;
			W2Data data=new W2Data();
			try
			{
				DataRow row=data.Tables[0].NewRow();
				row["W2"] = w2;
				data.Tables[0].Rows.Add(row);
				// The only difference from Add is that the dataset goes to InsertDefault.
				w2Access.InsertDefault(data);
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
		public W2Data GetRowAll()
		{
			try
			{
				W2Data data=w2Access.GetRowAll("","","");
				// An empty table yields null rather than an empty W2Data.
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
        /// <returns>W2Data</returns>
		public W2Data GetRowAll(string topcount,string whereList,string orderList)
		{
			try
			{
				// The arguments pass through untouched. Empty strings make this the same call as
				// the parameterless overload.
				W2Data data = w2Access.GetRowAll(topcount,whereList,orderList);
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
				// Tables[0] must exist in the returned set, or this check throws before null can
				// be returned.
				DataSet data = w2Access.GetRowAll(strSQL);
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
            bool ret = false;
            try
            {
                W2Data data = w2Access.GetRow(ID);
                // No match returns false with w2 and id unchanged. On a match, DBNull maps to 0: a
                // stored NULL W2 loads as 0, while a stored 3.5 loads as 3.5.
                if (data.Tables[0].Rows.Count > 0)
                {
                    DataRow row = data.Tables[0].Rows[0];
                    if (row["W2"] == DBNull.Value)
                        w2 = 0;
                    else w2 = Convert.ToDouble(row["W2"]);
                    if (row["ID"] == DBNull.Value)
                        id = 0;
                    else id = Convert.ToInt32(row["ID"]);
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
                // The row is looked up by the id field, so id must name an existing record;
                // otherwise the else branch throws.
                W2Data data = w2Access.GetRow(id);
                if (data.Tables[0].Rows.Count > 0)
                {
                    DataRow row = data.Tables[0].Rows[0];
                    row.BeginEdit();
                    // w2 overwrites the stored value even if W2 was never set, in which case 0 is
                    // written.
                    row["W2"] = w2;
                    row.EndEdit();
                    w2Access.Update(data);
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
                W2Data data = w2Access.GetRow(ID);
                if (data.Tables[0].Rows.Count > 0)
                {
                    DataRow row = data.Tables[0].Rows[0];
                    // Marks the row Deleted so the access object's Delete receives a deleted row.
                    // A missing key throws instead.
                    row.Delete();
                    w2Access.Delete(data);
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
            bool ret = false;
            try
            {
                // Uses the same loading rules as GetRow, through the identity lookup.
                W2Data data = w2Access.GetRowByIdentity(ID);
                if (data.Tables[0].Rows.Count > 0)
                {
                    DataRow row = data.Tables[0].Rows[0];
                    if (row["W2"] == DBNull.Value)
                        w2 = 0;
                    else w2 = Convert.ToDouble(row["W2"]);
                    if (row["ID"] == DBNull.Value)
                        id = 0;
                    else id = Convert.ToInt32(row["ID"]);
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
                // Identity variant of Modify: looks the row up by id, then saves through
                // UpdateByIdentity. A missing row throws.
                W2Data data = w2Access.GetRowByIdentity(id);
                if (data.Tables[0].Rows.Count > 0)
                {
                    DataRow row = data.Tables[0].Rows[0];
                    row.BeginEdit();
                    row["W2"] = w2;
                    row.EndEdit();
                    w2Access.UpdateByIdentity(data);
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
                // Identity variant of Delete. w2 and id keep their values after the row is
                // removed.
                W2Data data = w2Access.GetRowByIdentity(ID);
                if (data.Tables[0].Rows.Count > 0)
                {
                    DataRow row = data.Tables[0].Rows[0];
                    row.Delete();
                    w2Access.DeleteByIdentity(data);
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

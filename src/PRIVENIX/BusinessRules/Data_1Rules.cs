/*
 * Holds one record, five double columns plus an integer ID, in mutable fields, and moves it
 * between those fields and a typed data set through a data-access object. A caller sets the fields
 * and calls Add or Insert to create a row, after which ID is read back from that row. GetRow or
 * GetRowByIdentity fill the fields from a stored row, and Modify or ModifyByIdentity write the
 * current fields back to the row keyed by the ID field. The access object gets the connection and
 * optional transaction chosen at construction or through the setters. Dispose releases the access
 * object, and also the connection when this object opened it.
 */
using System;
using System.Data.SqlServerCe;
using System.Data;
using PRIVENIX.Common;
using PRIVENIX.Common.Data;
using PRIVENIX.DataAccess;

namespace PRIVENIX.BusinessRules
{
    /// <summary>
    /// Data_1Rules 的摘要说明
    /// </summary>
    public class Data_1Rules : IDisposable
    {
        #region 私有字段-属性-构造
        /// <summary>
        /// These values mirror the table columns of the same names; they stay 0 until the caller
        /// sets them or a row is loaded into them.
        /// </summary>
        private double α1 = 0;    /* α1 */
        private double α0 = 0;    /* α0 */
        private double w1 = 0;    /* W1 */
        /// <summary>
        /// Key of the current record; Add and Insert overwrite it after inserting, and Modify and
        /// ModifyByIdentity use it to find the row to change.
        /// </summary>
        private int id = 0;    /* ID */
        private double f0 = 0;    /* F0 */
        private double f1 = 0;    /* F1 */
        /// <summary>
        /// Every constructor creates this object, so the Connection and Transaction setters can use
        /// it without a null check.
        /// </summary>
        private Data_1Access data_1Access = null;
        private SqlCeConnection connection = null;
        private SqlCeTransaction transaction = null;
        /// <summary>
        /// True when this object opened the connection itself; Dispose disposes the connection only
        /// in that case, so a connection passed in stays with its owner.
        /// </summary>
        private bool selfConn = false;
        /// <summary>
        /// Set after the first Dispose(bool) call so that later calls skip the release steps.
        /// </summary>
        private bool disposed = false;
        //α1 α1
        public double Α1
        {
            get { return α1; }
            set { α1 = value; }
        }
        //α1 α0
        public double Α0
        {
            get { return α0; }
            set { α0 = value; }
        }
        //α1 W1
        public double W1
        {
            get { return w1; }
            set { w1 = value; }
        }
        //α1 ID
        public int ID
        {
            get { return id; }
            set { id = value; }
        }
        //α1 F0
        public double F0
        {
            get { return f0; }
            set { f0 = value; }
        }
        //α1 F1
        public double F1
        {
            get { return f1; }
            set { f1 = value; }
        }
        /// <summary>
        /// 数据库连接对象SqlCeConnection
        /// </summary>
        public SqlCeConnection Connection
        {
            set
            {
                connection = value;
                // Forwarded at once so later data calls on the access object use the new
                // connection.
                data_1Access.Connection = connection;
            }
        }
        /// <summary>
        /// 数据库连接对象SqlCeTransaction
        /// </summary>
        public SqlCeTransaction Transaction
        {
            set
            {
                transaction = value;
                // Forwarded so statements issued by the access object join this transaction.
                data_1Access.Transaction = transaction;
            }
        }
        /// <summary>
        /// 无参数构造函数
        /// </summary>
        public Data_1Rules() : this(false) { }
        /// <summary>
        /// 选择参数构造函数
        /// </summary>
        /// <param name="selfConn">是否自行维护数据库连接</param>
        public Data_1Rules(bool selfConn)
        {
            data_1Access = new Data_1Access();
            this.selfConn = selfConn;

            // With selfConn true, the connection is built from the configured connection string
            // and opened here, ready for queries. With false, no connection is attached until the
            // Connection setter is used.
            if (this.selfConn)
            {
                connection = new SqlCeConnection(AppConfiguration.ConnectionString);
                connection.Open();
                data_1Access.Connection = connection;
            }
        }
        /// <summary>
        /// SqlCeConnection构造函数
        /// </summary>
        /// <param name="connection">SqlCeConnection对象</param>
        public Data_1Rules(SqlCeConnection connection)
        {
            data_1Access = new Data_1Access();
            this.connection = connection;
            this.data_1Access.Connection = this.connection;
        }
        /// <summary>
        /// 事务构造函数
        /// </summary>
        /// <param name="transaction">事务对象</param>
        public Data_1Rules(SqlCeConnection connection, SqlCeTransaction transaction): this(connection)
        {
            // The connection constructor has already run, so the access object holds the
            // connection before the transaction is attached to it.
            this.transaction = transaction;
            this.data_1Access.Transaction = this.transaction;
        }
        /// <summary>
        /// 清理资源 
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // After an explicit dispose, the finalizer no longer needs to run Dispose(false).
            System.GC.SuppressFinalize(this);
        }
        private void Dispose(Boolean disposing)
        {
            if (!disposed)
            {
                // The access object is released only on the explicit Dispose path, not from the
                // finalizer.
                if (disposing)
                {
                    if (this.data_1Access != null)
                    {
                        this.data_1Access.Dispose();
                    }
                }
                // Runs on both the explicit and the finalizer path whenever the connection was
                // opened by this object.
                if (selfConn && (connection != null))
                {
                    connection.Dispose();
                }
            }
            disposed = true;
        }
        ~Data_1Rules()
        {
            Dispose(false);
        }
        #endregion
        #region 方法
        /// <summary>
        /// 添加一条新记录
        /// </summary>
        public bool Add()
        {
            bool returnValue = false;
            // A new, empty data set supplies the table schema for the row built below.
            Data_1Data data_1Data = new Data_1Data();
            try
            {
                //添加结构
                DataRow nRow = data_1Data.Tables[0].NewRow();
                //给Row各属性赋值
                nRow["α1"] = α1;
                // ID is not assigned here; its value is read back from the row after the insert.
                nRow["α0"] = α0;
                nRow["W1"] = w1;
                nRow["F0"] = f0;
                nRow["F1"] = f1;
                //Row添加到表结构里
                data_1Data.Tables[0].Rows.Add(nRow);
                // The next line reads ID from this same row object after the insert. A DBNull
                // there would make Convert.ToInt32 throw, and the record would then be stored
                // without this object learning its ID.
                data_1Access.Insert(data_1Data);
                id = Convert.ToInt32(nRow["ID"]);

                returnValue = true;
            }
            catch (Exception  ex)
            {
                // Every failure propagates, so the method either returns true or throws; it cannot
                // return false.
                throw ex;
            }
            return returnValue;
        }
        /// <summary>
        /// 添加一条新记录–系统数据（不区别分部门数据库）
        /// </summary>
        public bool Insert()
        {
            bool returnValue = false;
            Data_1Data data_1Data = new Data_1Data();
            try
            {
                //添加结构
                DataRow nRow = data_1Data.Tables[0].NewRow();
                //给Row各属性赋值
                nRow["α1"] = α1;
                nRow["α0"] = α0;
                nRow["W1"] = w1;
                nRow["F0"] = f0;
                nRow["F1"] = f1;
                //Row添加到表结构里
                data_1Data.Tables[0].Rows.Add(nRow);
                // Apart from calling InsertDefault instead of Insert, the steps are the same as in
                // Add, including reading ID back from the row.
                data_1Access.InsertDefault(data_1Data);
                id = Convert.ToInt32(nRow["ID"]);

                returnValue = true;
            }
            catch (Exception  ex)
            {
                throw ex;
            }
            return returnValue;
        }
        /// <summary>
        /// 得到Data_1数据集
        /// </summary>
        public Data_1Data GetRowAll()
        {
            try
            {
                // Empty strings are passed for the top count, filter and ordering. A result with
                // no rows is returned as null, not as an empty data set, so callers must test for
                // null.
                Data_1Data data_1Data = data_1Access.GetRowAll("", "", "");
                if (data_1Data.Tables[0].Rows.Count > 0) { return data_1Data; }
                else { return null; }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// 得到Data_1数据集
        /// </summary>
        public Data_1Data GetRowAll(string topcount, string whereList, string orderList)
        {
            try
            {
                // The three strings go to the access object unchanged; as in the parameterless
                // overload, zero rows yields null.
                Data_1Data data_1Data = data_1Access.GetRowAll(topcount, whereList, orderList);
                if (data_1Data.Tables[0].Rows.Count > 0) { return data_1Data; }
                else { return null; }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        public DataSet GetRowAll(string strSQL)
        {
            try
            {
                // The caller's SQL text is passed straight to the access object. Only the row
                // count of the first table decides between returning the set and returning null.
                DataSet ds = data_1Access.GetRowAll(strSQL);
                if (ds.Tables[0].Rows.Count > 0) { return ds; }
                else { return null; }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 根据ID得到一条记录
        /// </summary>
        /// <returns>true：得到记录；false：没有记录</returns>
        public bool GetRow(int ID)
        {
            bool returnValue = false;
            try
            {
                // With no matching row, the fields keep their previous values and false is
                // returned.
                Data_1Data data_1Data = data_1Access.GetRow(ID);

                if (data_1Data.Tables[0].Rows.Count > 0)
                {
                    DataRow row = data_1Data.Tables[0].Rows[0];
                    
                    // A DBNull column is loaded as 0, so a stored null and a stored zero cannot be
                    // told apart afterwards; a later Modify writes that 0 back.
                    if(row["α1"] == DBNull.Value) α1 = 0; else α1 = Convert.ToDouble(row["α1"]);    /* α1 */
                    if(row["α0"] == DBNull.Value) α0 = 0; else α0 = Convert.ToDouble(row["α0"]);    /* α0 */
                    if(row["W1"] == DBNull.Value) w1 = 0; else w1 = Convert.ToDouble(row["W1"]);    /* W1 */
                    if(row["ID"] == DBNull.Value) id = 0; else id = Convert.ToInt32(row["ID"]);    /* ID */
                    if(row["F0"] == DBNull.Value) f0 = 0; else f0 = Convert.ToDouble(row["F0"]);    /* F0 */
                    if(row["F1"] == DBNull.Value) f1 = 0; else f1 = Convert.ToDouble(row["F1"]);    /* F1 */


                    // True only when a row was found and copied into the fields.
                    returnValue = true;
                }


            }
            catch (Exception ex)
            {
                throw ex;
            }
            return returnValue;
        }
        /// <summary>
        /// 修改记录
        /// </summary>
        public bool Modify()
        {
            bool returnValue = false;
            try
            {
                // The lookup uses the current ID field, so ID must already hold an existing key,
                // for example after Add or GetRow.
                Data_1Data data_1Data = data_1Access.GetRow(this.id);
                if (data_1Data.Tables[0].Rows.Count > 0)
                {
                    DataRow row = data_1Data.Tables[0].Rows[0];

                    //更新记录
                    row.BeginEdit();
                    row["α1"] = α1;
                    row["α0"] = α0;
                    row["W1"] = w1;
                    row["F0"] = f0;
                    row["F1"] = f1;
                    // Ending the edit commits the new values to the row before Update is given the
                    // data set.
                    row.EndEdit();
                    // The data set holds just the one row fetched above, so only the record whose
                    // key matches ID is changed.
                    data_1Access.Update(data_1Data);
                    returnValue = true;
                }
                else
                {
                    // A missing record is reported by an exception, not by a false return; the
                    // catch below rethrows it.
                    throw new Exception("该条记录不存在！");
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return returnValue;
        }
        /// <summary>
        /// 删除数据记录
        /// </summary>
        /// <returns>true:删除成功</returns>
        public bool Delete(int ID)
        {
            bool returnValue = false;
            try
            {
                // Unlike GetRow, an ID with no matching row throws here instead of returning
                // false.
                Data_1Data data_1Data = data_1Access.GetRow(ID);
                if (data_1Data.Tables[0].Rows.Count > 0)
                {
                    DataRow row = data_1Data.Tables[0].Rows[0];
                    // This only marks the row as deleted inside the data set; the access object's
                    // Delete call is then given the marked set. The fields of this object are left
                    // unchanged.
                    row.Delete();
                    data_1Access.Delete(data_1Data);
                    returnValue = true;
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
            return returnValue;
        }
        /// <summary>
        /// 根据ID得到一条记录
        /// </summary>
        /// <returns>true：得到记录；false：没有记录</returns>
        public bool GetRowByIdentity(int ID)
        {
            bool returnValue = false;
            try
            {
                // Loads the fields exactly as GetRow does; the only difference is that the lookup
                // goes through GetRowByIdentity.
                Data_1Data data_1Data = data_1Access.GetRowByIdentity(ID);

                if (data_1Data.Tables[0].Rows.Count > 0)
                {
                    DataRow row = data_1Data.Tables[0].Rows[0];
                    
                    if(row["α1"] == DBNull.Value) α1 = 0; else α1 = Convert.ToDouble(row["α1"]);    /* α1 */
                    if(row["α0"] == DBNull.Value) α0 = 0; else α0 = Convert.ToDouble(row["α0"]);    /* α0 */
                    if(row["W1"] == DBNull.Value) w1 = 0; else w1 = Convert.ToDouble(row["W1"]);    /* W1 */
                    if(row["ID"] == DBNull.Value) id = 0; else id = Convert.ToInt32(row["ID"]);    /* ID */
                    if(row["F0"] == DBNull.Value) f0 = 0; else f0 = Convert.ToDouble(row["F0"]);    /* F0 */
                    if(row["F1"] == DBNull.Value) f1 = 0; else f1 = Convert.ToDouble(row["F1"]);    /* F1 */


                    returnValue = true;
                }


            }
            catch (Exception ex)
            {
                throw ex;
            }
            return returnValue;
        }
        /// <summary>
        /// 修改记录
        /// </summary>
        public bool ModifyByIdentity()
        {
            bool returnValue = false;
            try
            {
                // Uses the current ID field, as Modify does, but looks up and saves through the
                // identity-based access methods.
                Data_1Data data_1Data = data_1Access.GetRowByIdentity(this.id);
                if (data_1Data.Tables[0].Rows.Count > 0)
                {
                    DataRow row = data_1Data.Tables[0].Rows[0];

                    //更新记录
                    row.BeginEdit();
                    row["α1"] = α1;
                    row["α0"] = α0;
                    row["W1"] = w1;
                    row["F0"] = f0;
                    row["F1"] = f1;
                    row.EndEdit();
                    // The row was fetched with GetRowByIdentity, and it is saved back through the
                    // matching UpdateByIdentity call.
                    data_1Access.UpdateByIdentity(data_1Data);
                    returnValue = true;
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
            return returnValue;
        }
        /// <summary>
        /// 删除数据记录
        /// </summary>
        /// <returns>true:删除成功</returns>
        public bool DeleteByIdentity(int ID)
        {
            bool returnValue = false;
            try
            {
                // A missing ID throws below, as in Delete.
                Data_1Data data_1Data = data_1Access.GetRowByIdentity(ID);
                if (data_1Data.Tables[0].Rows.Count > 0)
                {
                    DataRow row = data_1Data.Tables[0].Rows[0];
                    row.Delete();
                    // Receives the data set with its single row marked as deleted by the preceding
                    // line.
                    data_1Access.DeleteByIdentity(data_1Data);
                    returnValue = true;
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
            return returnValue;
        }

        #endregion
    }
}

/*
 * Holds one record of the R0 table in memory as a set of numeric fields and moves it to and from
 * the database through an R0_TableAccess object. To store a record, a caller fills the properties
 * and calls Add or Insert; each builds a row in a fresh R0_TableData, passes it to the access
 * object and reads the ID back. GetRow and GetRowByIdentity do the reverse and copy a fetched row
 * into the fields. Modify, Delete and their ByIdentity forms first fetch the stored row by key,
 * then change or mark it and hand it back. A connection and transaction can be opened here, passed
 * to a constructor or set later, and whichever one is supplied is forwarded to the access object.
 */
using System;
using System.Data;
using System.Data.SqlServerCe;

using PRIVENIX;
using PRIVENIX.DataAccess;
using PRIVENIX.Common;
using PRIVENIX.Common.Data;

namespace PRIVENIX.BusinessRules
{
	/// <summary>
	/// Each instance stands for a single record plus the access object and connection used to
	/// persist it, so one instance should not be used for two records at once without reloading.
	/// </summary>
	public class R0_TableRules : IDisposable
	{       
        #region - 属性 -
        public Double R0_7
        {
            get
            {
                return r0_7;
            }
            set
            {
                r0_7 = value;
            }
        }
        public Double R0_6
        {
            get
            {
                return r0_6;
            }
            set
            {
                r0_6 = value;
            }
        }
        public Double R0_5
        {
            get
            {
                return r0_5;
            }
            set
            {
                r0_5 = value;
            }
        }
        public Double R0_4
        {
            get
            {
                return r0_4;
            }
            set
            {
                r0_4 = value;
            }
        }
        public Double R0_3
        {
            get
            {
                return r0_3;
            }
            set
            {
                r0_3 = value;
            }
        }
        public Double R0_2
        {
            get
            {
                return r0_2;
            }
            set
            {
                r0_2 = value;
            }
        }
        public Double R0_1
        {
            get
            {
                return r0_1;
            }
            set
            {
                r0_1 = value;
            }
        }
        public Double R0_9
        {
            get
            {
                return r0_9;
            }
            set
            {
                r0_9 = value;
            }
        }
        public Double R0_8
        {
            get
            {
                return r0_8;
            }
            set
            {
                r0_8 = value;
            }
        }
        public Double LengthM
        {
            get
            {
                return lengthm;
            }
            set
            {
                lengthm = value;
            }
        }
        public Double LengthT
        {
            get
            {
                return lengtht;
            }
            set
            {
                lengtht = value;
            }
        }
        public Double Angle
        {
            get
            {
                return angle;
            }
            set
            {
                angle = value;
            }
        }
        public Double R0_16
        {
            get
            {
                return r0_16;
            }
            set
            {
                r0_16 = value;
            }
        }
        public Double R0_17
        {
            get
            {
                return r0_17;
            }
            set
            {
                r0_17 = value;
            }
        }
        public Double R0_14
        {
            get
            {
                return r0_14;
            }
            set
            {
                r0_14 = value;
            }
        }
        public Double R0_15
        {
            get
            {
                return r0_15;
            }
            set
            {
                r0_15 = value;
            }
        }
        public Double R0_12
        {
            get
            {
                return r0_12;
            }
            set
            {
                r0_12 = value;
            }
        }
        public Double R0_13
        {
            get
            {
                return r0_13;
            }
            set
            {
                r0_13 = value;
            }
        }
        public Double R0_10
        {
            get
            {
                return r0_10;
            }
            set
            {
                r0_10 = value;
            }
        }
        public Double R0_11
        {
            get
            {
                return r0_11;
            }
            set
            {
                r0_11 = value;
            }
        }
        public Double R0_18
        {
            get
            {
                return r0_18;
            }
            set
            {
                r0_18 = value;
            }
        }
        public Double R0_19
        {
            get
            {
                return r0_19;
            }
            set
            {
                r0_19 = value;
            }
        }
        /// <summary>
        /// Key of the record; Modify and ModifyByIdentity look the stored row up by this value, so
        /// it must be set first, by Add, Insert, GetRow, GetRowByIdentity or this setter.
        /// </summary>
        public Int32 ID
        {
            get
            {
                return id;
            }
            set
            {
                id = value;
            }
        }
        public Double R0_20
        {
            get
            {
                return r0_20;
            }
            set
            {
                r0_20 = value;
            }
        }
        #endregion

        #region - 域 -

		/// <summary>
		/// In-memory copy of one record's columns, all starting at 0; GetRow also writes 0 here for
		/// any column that holds DBNull, so a stored null and a stored zero look the same after
		/// loading.
		/// </summary>
		private Double r0_7 = 0;
		private Double r0_6 = 0;
		private Double r0_5 = 0;
		private Double r0_4 = 0;
		private Double r0_3 = 0;
		private Double r0_2 = 0;
		private Double r0_1 = 0;
		private Double r0_9 = 0;
		private Double r0_8 = 0;
		private Double lengthm = 0;
		private Double lengtht = 0;
		private Double angle = 0;
		private Double r0_16 = 0;
		private Double r0_17 = 0;
		private Double r0_14 = 0;
		private Double r0_15 = 0;
		private Double r0_12 = 0;
		private Double r0_13 = 0;
		private Double r0_10 = 0;
		private Double r0_11 = 0;
		private Double r0_18 = 0;
		private Double r0_19 = 0;
		private Int32 id = 0;
		private Double r0_20 = 0;

        /// <summary>
        /// Created anew in every constructor, so it is never null once construction finishes; every
        /// database call in this class goes through it.
        /// </summary>
        private R0_TableAccess r0_TableAccess = null;
        
        /// <summary>
        /// Either opened by this class or supplied by the caller; only the first case makes this
        /// instance responsible for disposing it.
        /// </summary>
        private SqlCeConnection connection = null;
        private SqlCeTransaction transaction = null;

        /// <summary>
        /// True only when the selfConn constructor opened its own connection; Dispose checks this
        /// so a caller-supplied connection is left for the caller to close.
        /// </summary>
        private Boolean selfConn = false;
        private Boolean disposed = false;
        #endregion 
        #region - 方法 -
        /// <summary>
        /// Builds an instance without opening a connection, so a connection must be supplied
        /// through the Connection property before any database call.
        /// </summary>
        public R0_TableRules() : this(false)
        {

        }
        /// <summary>
        /// With selfConn true, opens a connection from AppConfiguration.ConnectionString
        /// immediately and hands it to the access object; with false, leaves both without a
        /// connection.
        /// </summary>
        public R0_TableRules(Boolean selfConn)
        {
            this.r0_TableAccess = new R0_TableAccess();
            this.selfConn = selfConn;
            if (selfConn)
            {
                // Open happens in the constructor, so a bad connection string or an unreachable
                // database fails here rather than at the first query.
                this.connection = new SqlCeConnection(AppConfiguration.ConnectionString);
                this.connection.Open();
                this.r0_TableAccess.Connection = this.connection;
            }

        }
        /// <summary>
        /// Uses the caller's connection, which this instance will not dispose because selfConn
        /// stays false.
        /// </summary>
        public R0_TableRules(SqlCeConnection connection)
        {
            this.r0_TableAccess = new R0_TableAccess();
            this.connection = connection;
            this.r0_TableAccess.Connection = this.connection;
        }
        /// <summary>
        /// Chains to the connection constructor first so the access object exists and has its
        /// connection before the transaction is attached to it.
        /// </summary>
        public R0_TableRules(SqlCeConnection connection, SqlCeTransaction transaction)
            : this(connection)
        {
            this.transaction = transaction;
            this.r0_TableAccess.Transaction = transaction;
        }
        /// <summary>
        /// 设置连接对象
        /// </summary>
        public SqlCeConnection Connection
        {
            // Updates both the local field and the access object so the two never point at
            // different connections.
            set
            {
                this.connection = value;
                this.r0_TableAccess.Connection = this.connection;
            }
        }
        /// <summary>
        /// 设置事务对象
        /// </summary>
        public SqlCeTransaction Transaction
        {
            // Like Connection, keeps the access object's transaction in step with the local field;
            // it has no getter.
            set 
            { 
                this.transaction = value;  
                this.r0_TableAccess.Transaction = this.transaction;
            }
        }



        /// <summary>
        /// IDisposable method
        /// </summary>
        public void Dispose()
        {
            // Passes true so the access object is disposed too; the finalizer passes false and
            // skips that step.
            Dispose(true);
            // After an explicit Dispose the finalizer has nothing left to do, so it is removed
            // from the finalization queue.
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// IDisposable method
        /// </summary>
        /// <param name="disposing"></param>
        private void Dispose(Boolean disposing)
        {
            // The disposed flag makes repeated Dispose calls do nothing after the first.
            if (!this.disposed)
            {
                if (disposing)
                {
                    this.r0_TableAccess.Dispose();
                }
                // Releases the connection only if this instance opened it, checked through
                // selfConn.
                if (this.selfConn && this.connection != null)
                {
                    this.connection.Dispose();
                }
            }
            this.disposed = true;
        }
        /// <summary>
        /// Destructor
        /// </summary>
        ~R0_TableRules()
        {
            // Runs only if Dispose was never called; the access object is not touched from this
            // path.
            Dispose(false);
        }


        /// <summary>
        /// 插入一条记录
        /// </summary>
        public Boolean Add()
        {
            // Stays false only if an exception escapes, and every exception is rethrown, so a
            // normal return is always true.
            Boolean bOk = false;
            // A new, empty data set is created for each insert, so the single row added below is
            // the only row passed to the access object.
            R0_TableData r0_TableData = new R0_TableData();
            try
            {
                // NewRow gives a detached row with the table's schema; ID is not assigned here and
                // is read back after the insert.
                DataRow row=r0_TableData.Tables[0].NewRow();
                row["R0_7"]=this.r0_7;
	            row["R0_6"]=this.r0_6;
	            row["R0_5"]=this.r0_5;
	            row["R0_4"]=this.r0_4;
	            row["R0_3"]=this.r0_3;
	            row["R0_2"]=this.r0_2;
	            row["R0_1"]=this.r0_1;
	            row["R0_9"]=this.r0_9;
	            row["R0_8"]=this.r0_8;
	            row["LengthM"]=this.lengthm;
	            row["LengthT"]=this.lengtht;
	            row["Angle"]=this.angle;
	            row["R0_16"]=this.r0_16;
	            row["R0_17"]=this.r0_17;
	            row["R0_14"]=this.r0_14;
	            row["R0_15"]=this.r0_15;
	            row["R0_12"]=this.r0_12;
	            row["R0_13"]=this.r0_13;
	            row["R0_10"]=this.r0_10;
	            row["R0_11"]=this.r0_11;
	            row["R0_18"]=this.r0_18;
	            row["R0_19"]=this.r0_19;
	            row["R0_20"]=this.r0_20;
                // The row must be attached to the table before the insert call, otherwise the data
                // set passed on would contain no rows.
                r0_TableData.Tables[0].Rows.Add(row);
                // Add and Insert differ only in this call: Add uses Insert on the access object,
                // while the other uses InsertDefault.
                this.r0_TableAccess.Insert(r0_TableData);
                // Reads the key from the same row object after the access call, so the new ID is
                // expected to be written back into the row by that call; it becomes this
                // instance's ID for later Modify calls.
                this.id = Convert.ToInt32(row["ID"]);
                bOk = true;
            }
            catch (Exception ex)
            {
                // Every catch in this class rethrows, so callers see the original exception type
                // and message and no method here reports failure through its return value alone.
                throw ex;
            }
            return bOk;      
        }
		/// <summary>
		/// Same steps as Add, but the row is stored through InsertDefault on the access object.
		/// </summary>
		public Boolean Insert()
        {
			Boolean bOk = false;
            R0_TableData r0_TableData = new R0_TableData();
            try
            {
                DataRow row=r0_TableData.Tables[0].NewRow();
                row["R0_7"]=this.r0_7;
	            row["R0_6"]=this.r0_6;
	            row["R0_5"]=this.r0_5;
	            row["R0_4"]=this.r0_4;
	            row["R0_3"]=this.r0_3;
	            row["R0_2"]=this.r0_2;
	            row["R0_1"]=this.r0_1;
	            row["R0_9"]=this.r0_9;
	            row["R0_8"]=this.r0_8;
	            row["LengthM"]=this.lengthm;
	            row["LengthT"]=this.lengtht;
	            row["Angle"]=this.angle;
	            row["R0_16"]=this.r0_16;
	            row["R0_17"]=this.r0_17;
	            row["R0_14"]=this.r0_14;
	            row["R0_15"]=this.r0_15;
	            row["R0_12"]=this.r0_12;
	            row["R0_13"]=this.r0_13;
	            row["R0_10"]=this.r0_10;
	            row["R0_11"]=this.r0_11;
	            row["R0_18"]=this.r0_18;
	            row["R0_19"]=this.r0_19;
	            row["R0_20"]=this.r0_20;
                r0_TableData.Tables[0].Rows.Add(row);
                this.r0_TableAccess.InsertDefault(r0_TableData);
                this.id = Convert.ToInt32(row["ID"]);
                bOk = true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return bOk;        
        }
		/// <summary>
		/// Passes empty strings for the count, filter and order arguments of the three-argument
		/// access call.
		/// </summary>
		public R0_TableData GetRowAll()
        {
            try
            {
                R0_TableData r0_TableData=this.r0_TableAccess.GetRowAll("", "", "");  
                // An empty result comes back as null, not as an empty data set, so callers must
                // check for null before reading Tables.
                if (r0_TableData.Tables[0].Rows.Count > 0)
                {
                    return r0_TableData;
                }
                return null;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// The three strings go unchanged to the access object; whether and how they are checked is
        /// left to that layer.
        /// </summary>
        public R0_TableData GetRowAll(String topcount, String whereList, String orderList)
        {
            try
            {
                R0_TableData r0_TableData = this.r0_TableAccess.GetRowAll(topcount, whereList, orderList);  
                if (r0_TableData.Tables[0].Rows.Count > 0)
                {
                    return r0_TableData;
                }
                return null;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Runs the given SQL text through the access object and, as the other overloads do,
        /// returns null when the first table has no rows.
        /// </summary>
        public DataSet GetRowAll(string strSQL)
        {
            try
            {
                DataSet dataSet = r0_TableAccess.GetRowAll(strSQL);
                if (dataSet.Tables[0].Rows.Count > 0)
                {
                    return dataSet;
                }
                return null;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 查询得到一条数据记录
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        public Boolean GetRow(Int32 ID)
        {
            // Returns false with every field unchanged when no row matches; on a match every
            // field, ID included, is overwritten from the row.
            Boolean bOk = false;
            try
            {
                // Only the first row is read, so if the lookup returns several rows, any after the
                // first are ignored.
                R0_TableData r0_TableData = r0_TableAccess.GetRow(ID);
                if (r0_TableData.Tables[0].Rows.Count > 0)
                {
                    DataRow row = r0_TableData.Tables[0].Rows[0];
                    if(row["R0_7"]==DBNull.Value)
                        this.r0_7=0;
                    else
                        this.r0_7=Convert.ToDouble(row["R0_7"]);
                    if(row["R0_6"]==DBNull.Value)
                        this.r0_6=0;
                    else
                        this.r0_6=Convert.ToDouble(row["R0_6"]);
                    if(row["R0_5"]==DBNull.Value)
                        this.r0_5=0;
                    else
                        this.r0_5=Convert.ToDouble(row["R0_5"]);
                    if(row["R0_4"]==DBNull.Value)
                        this.r0_4=0;
                    else
                        this.r0_4=Convert.ToDouble(row["R0_4"]);
                    if(row["R0_3"]==DBNull.Value)
                        this.r0_3=0;
                    else
                        this.r0_3=Convert.ToDouble(row["R0_3"]);
                    if(row["R0_2"]==DBNull.Value)
                        this.r0_2=0;
                    else
                        this.r0_2=Convert.ToDouble(row["R0_2"]);
                    if(row["R0_1"]==DBNull.Value)
                        this.r0_1=0;
                    else
                        this.r0_1=Convert.ToDouble(row["R0_1"]);
                    if(row["R0_9"]==DBNull.Value)
                        this.r0_9=0;
                    else
                        this.r0_9=Convert.ToDouble(row["R0_9"]);
                    if(row["R0_8"]==DBNull.Value)
                        this.r0_8=0;
                    else
                        this.r0_8=Convert.ToDouble(row["R0_8"]);
                    if(row["LengthM"]==DBNull.Value)
                        this.lengthm=0;
                    else
                        this.lengthm=Convert.ToDouble(row["LengthM"]);
                    if(row["LengthT"]==DBNull.Value)
                        this.lengtht=0;
                    else
                        this.lengtht=Convert.ToDouble(row["LengthT"]);
                    if(row["Angle"]==DBNull.Value)
                        this.angle=0;
                    else
                        this.angle=Convert.ToDouble(row["Angle"]);
                    if(row["R0_16"]==DBNull.Value)
                        this.r0_16=0;
                    else
                        this.r0_16=Convert.ToDouble(row["R0_16"]);
                    if(row["R0_17"]==DBNull.Value)
                        this.r0_17=0;
                    else
                        this.r0_17=Convert.ToDouble(row["R0_17"]);
                    if(row["R0_14"]==DBNull.Value)
                        this.r0_14=0;
                    else
                        this.r0_14=Convert.ToDouble(row["R0_14"]);
                    if(row["R0_15"]==DBNull.Value)
                        this.r0_15=0;
                    else
                        this.r0_15=Convert.ToDouble(row["R0_15"]);
                    if(row["R0_12"]==DBNull.Value)
                        this.r0_12=0;
                    else
                        this.r0_12=Convert.ToDouble(row["R0_12"]);
                    if(row["R0_13"]==DBNull.Value)
                        this.r0_13=0;
                    else
                        this.r0_13=Convert.ToDouble(row["R0_13"]);
                    if(row["R0_10"]==DBNull.Value)
                        this.r0_10=0;
                    else
                        this.r0_10=Convert.ToDouble(row["R0_10"]);
                    if(row["R0_11"]==DBNull.Value)
                        this.r0_11=0;
                    else
                        this.r0_11=Convert.ToDouble(row["R0_11"]);
                    if(row["R0_18"]==DBNull.Value)
                        this.r0_18=0;
                    else
                        this.r0_18=Convert.ToDouble(row["R0_18"]);
                    if(row["R0_19"]==DBNull.Value)
                        this.r0_19=0;
                    else
                        this.r0_19=Convert.ToDouble(row["R0_19"]);
                    if(row["ID"]==DBNull.Value)
                        this.id=0;
                    else
                        this.id=Convert.ToInt32(row["ID"]);
                    if(row["R0_20"]==DBNull.Value)
                        this.r0_20=0;
                    else
                        this.r0_20=Convert.ToDouble(row["R0_20"]);
                    // Set only after all columns are copied, so an exception from any conversion
                    // can leave some fields updated and others not.
                    bOk = true;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return bOk;
        }

        /// <summary>
        /// 修改数据库中的一条记录
        /// </summary>
        public Boolean Modify()
        {
            // Unlike GetRow, a missing record is reported by an exception, not by returning false.
            Boolean bOk = false;
            try
            {
                // The current stored row is fetched first so the update works on an existing row
                // rather than on a new one.
                R0_TableData r0_TableData = r0_TableAccess.GetRow(this.id);
                if (r0_TableData.Tables[0].Rows.Count > 0)
                {				
                    DataRow row = r0_TableData.Tables[0].Rows[0];
                    // Edits between BeginEdit and EndEdit are applied together; after EndEdit the
                    // row's state in the data set is Modified.
                    row.BeginEdit();
					row["R0_7"] = this.r0_7;
					row["R0_6"] = this.r0_6;
					row["R0_5"] = this.r0_5;
					row["R0_4"] = this.r0_4;
					row["R0_3"] = this.r0_3;
					row["R0_2"] = this.r0_2;
					row["R0_1"] = this.r0_1;
					row["R0_9"] = this.r0_9;
					row["R0_8"] = this.r0_8;
					row["LengthM"] = this.lengthm;
					row["LengthT"] = this.lengtht;
					row["Angle"] = this.angle;
					row["R0_16"] = this.r0_16;
					row["R0_17"] = this.r0_17;
					row["R0_14"] = this.r0_14;
					row["R0_15"] = this.r0_15;
					row["R0_12"] = this.r0_12;
					row["R0_13"] = this.r0_13;
					row["R0_10"] = this.r0_10;
					row["R0_11"] = this.r0_11;
					row["R0_18"] = this.r0_18;
					row["R0_19"] = this.r0_19;
					row["R0_20"] = this.r0_20;
                    // ID is not written, since it is the key used to find the row.
                    row.EndEdit();
                    // The whole fetched data set, with its one edited row, goes to the access
                    // object.
                    r0_TableAccess.Update(r0_TableData);
                    bOk = true;
                }
                else
                {
                    // Thrown inside the try, so it passes through the catch below and reaches the
                    // caller.
                    throw new Exception("该条记录不存在！");
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return bOk;
        }

        /// <summary>
        /// 根据主键值删除数据库中的一条记录
        /// </summary>
        public Boolean Delete(Int32 ID)
        {
            // Deletes by the ID argument, not by this instance's ID field, and leaves every
            // in-memory field unchanged.
            Boolean bOk = false;
            try
            {
                R0_TableData r0_TableData =r0_TableAccess.GetRow(ID);
                if (r0_TableData.Tables[0].Rows.Count > 0)
                {
                    DataRow row = r0_TableData.Tables[0].Rows[0];
                    // Marks the row as Deleted in the data set only; the stored record is removed
                    // by the access call that follows.
                    row.Delete();
                    // Must come after row.Delete so the data set passed in carries the row in its
                    // Deleted state.
                    r0_TableAccess.Delete(r0_TableData);
                    bOk = true;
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
            return bOk;
        }

        /// <summary>
        /// 查询得到一条数据记录
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        public Boolean GetRowByIdentity(Int32 ID)
        {
            // Same mapping as GetRow, but the row is fetched through GetRowByIdentity on the
            // access object.
            Boolean bOk = false;
            try
            {
                // Returns false and leaves the fields unchanged when this lookup finds no row.
                R0_TableData r0_TableData = r0_TableAccess.GetRowByIdentity(ID);
                if (r0_TableData.Tables[0].Rows.Count > 0)
                {
                    DataRow row = r0_TableData.Tables[0].Rows[0];
				    if(row["R0_7"]==DBNull.Value)
                        this.r0_7=0;
                    else
                        this.r0_7=Convert.ToDouble(row["R0_7"]);
                    if(row["R0_6"]==DBNull.Value)
                        this.r0_6=0;
                    else
                        this.r0_6=Convert.ToDouble(row["R0_6"]);
                    if(row["R0_5"]==DBNull.Value)
                        this.r0_5=0;
                    else
                        this.r0_5=Convert.ToDouble(row["R0_5"]);
                    if(row["R0_4"]==DBNull.Value)
                        this.r0_4=0;
                    else
                        this.r0_4=Convert.ToDouble(row["R0_4"]);
                    if(row["R0_3"]==DBNull.Value)
                        this.r0_3=0;
                    else
                        this.r0_3=Convert.ToDouble(row["R0_3"]);
                    if(row["R0_2"]==DBNull.Value)
                        this.r0_2=0;
                    else
                        this.r0_2=Convert.ToDouble(row["R0_2"]);
                    if(row["R0_1"]==DBNull.Value)
                        this.r0_1=0;
                    else
                        this.r0_1=Convert.ToDouble(row["R0_1"]);
                    if(row["R0_9"]==DBNull.Value)
                        this.r0_9=0;
                    else
                        this.r0_9=Convert.ToDouble(row["R0_9"]);
                    if(row["R0_8"]==DBNull.Value)
                        this.r0_8=0;
                    else
                        this.r0_8=Convert.ToDouble(row["R0_8"]);
                    if(row["LengthM"]==DBNull.Value)
                        this.lengthm=0;
                    else
                        this.lengthm=Convert.ToDouble(row["LengthM"]);
                    if(row["LengthT"]==DBNull.Value)
                        this.lengtht=0;
                    else
                        this.lengtht=Convert.ToDouble(row["LengthT"]);
                    if(row["Angle"]==DBNull.Value)
                        this.angle=0;
                    else
                        this.angle=Convert.ToDouble(row["Angle"]);
                    if(row["R0_16"]==DBNull.Value)
                        this.r0_16=0;
                    else
                        this.r0_16=Convert.ToDouble(row["R0_16"]);
                    if(row["R0_17"]==DBNull.Value)
                        this.r0_17=0;
                    else
                        this.r0_17=Convert.ToDouble(row["R0_17"]);
                    if(row["R0_14"]==DBNull.Value)
                        this.r0_14=0;
                    else
                        this.r0_14=Convert.ToDouble(row["R0_14"]);
                    if(row["R0_15"]==DBNull.Value)
                        this.r0_15=0;
                    else
                        this.r0_15=Convert.ToDouble(row["R0_15"]);
                    if(row["R0_12"]==DBNull.Value)
                        this.r0_12=0;
                    else
                        this.r0_12=Convert.ToDouble(row["R0_12"]);
                    if(row["R0_13"]==DBNull.Value)
                        this.r0_13=0;
                    else
                        this.r0_13=Convert.ToDouble(row["R0_13"]);
                    if(row["R0_10"]==DBNull.Value)
                        this.r0_10=0;
                    else
                        this.r0_10=Convert.ToDouble(row["R0_10"]);
                    if(row["R0_11"]==DBNull.Value)
                        this.r0_11=0;
                    else
                        this.r0_11=Convert.ToDouble(row["R0_11"]);
                    if(row["R0_18"]==DBNull.Value)
                        this.r0_18=0;
                    else
                        this.r0_18=Convert.ToDouble(row["R0_18"]);
                    if(row["R0_19"]==DBNull.Value)
                        this.r0_19=0;
                    else
                        this.r0_19=Convert.ToDouble(row["R0_19"]);
                    if(row["ID"]==DBNull.Value)
                        this.id=0;
                    else
                        this.id=Convert.ToInt32(row["ID"]);
                    if(row["R0_20"]==DBNull.Value)
                        this.r0_20=0;
                    else
                        this.r0_20=Convert.ToDouble(row["R0_20"]);
                    
                    bOk = true;
               }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return bOk;
        }

        /// <summary>
        /// 修改数据库中的一条记录
        /// </summary>
        public Boolean ModifyByIdentity()
        {
            // Same steps as Modify, but both the lookup and the update go through the ByIdentity
            // access methods.
            Boolean bOk = false;
            try
            {
                // Looks the row up by this.id, so ID must already hold the key of an existing
                // record.
                R0_TableData r0_TableData = r0_TableAccess.GetRowByIdentity(this.id);
                if (r0_TableData.Tables[0].Rows.Count > 0)
                {				
                    DataRow row = r0_TableData.Tables[0].Rows[0];
                    row.BeginEdit();
					row["R0_7"] = this.r0_7;
					row["R0_6"] = this.r0_6;
					row["R0_5"] = this.r0_5;
					row["R0_4"] = this.r0_4;
					row["R0_3"] = this.r0_3;
					row["R0_2"] = this.r0_2;
					row["R0_1"] = this.r0_1;
					row["R0_9"] = this.r0_9;
					row["R0_8"] = this.r0_8;
					row["LengthM"] = this.lengthm;
					row["LengthT"] = this.lengtht;
					row["Angle"] = this.angle;
					row["R0_16"] = this.r0_16;
					row["R0_17"] = this.r0_17;
					row["R0_14"] = this.r0_14;
					row["R0_15"] = this.r0_15;
					row["R0_12"] = this.r0_12;
					row["R0_13"] = this.r0_13;
					row["R0_10"] = this.r0_10;
					row["R0_11"] = this.r0_11;
					row["R0_18"] = this.r0_18;
					row["R0_19"] = this.r0_19;
					row["R0_20"] = this.r0_20;
                    
                    row.EndEdit();
                    // The fetched data set goes back through UpdateByIdentity, the counterpart of
                    // the lookup above.
                    r0_TableAccess.UpdateByIdentity(r0_TableData);
                    bOk = true;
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
            return bOk;
        }

        /// <summary>
        /// 根据主键值删除数据库中的一条记录
        /// </summary>
        public Boolean DeleteByIdentity(Int32 ID)
        {
            // Same steps as Delete, with the lookup and the delete both going through the
            // ByIdentity access methods.
            Boolean bOk = false;
            try
            {
                R0_TableData r0_TableData = r0_TableAccess.GetRowByIdentity(ID);
                if (r0_TableData.Tables[0].Rows.Count > 0)
                {
                    DataRow row = r0_TableData.Tables[0].Rows[0];
                    row.Delete();
                    // Called after row.Delete, so the row passed in is already marked Deleted.
                    r0_TableAccess.DeleteByIdentity(r0_TableData);
                    bOk = true;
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
            return bOk;
        }
        
        #endregion

	}
}

/*
 * Keeps one record of a table with three text columns and an integer ID in a stateful object.
 * Callers set the properties and then call Add or Insert to create a row, GetRow or
 * GetRowByIdentity to load a row into the fields, Modify or ModifyByIdentity to write the fields
 * back to the row that matches the current id, or a Delete method to remove a row. Every data
 * method goes through the single PWAccess object that each constructor creates. That object also
 * receives whatever connection and transaction are given to this class. The instance owns its
 * connection, and closes it on Dispose, only when it opened that connection itself.
 */
namespace PRIVENIX.BusinessRules
{
	/// <summary>
	/// Description:业务逻辑
	/// </summary>
	public class PWRules : System.IDisposable
	{
        /// <summary>
        /// Starts as an empty string, as do the other two text fields, so Add stores an empty
        /// string rather than DBNull for a property that was never set.
        /// </summary>
        private string overload = "";
        /// <summary>
        /// 简写:TZ/备注:起重范围
        /// 类型：String    长度：673     可空：是
        /// </summary>
        public string OverLoad
        {
            set
            { 
                overload = value;
            }
            get
            {
                return overload;
            }
        }

        private string system = "";
        /// <summary>
        /// 简写:XT/备注:系统表
        /// 类型：String    长度：92     可空：是
        /// </summary>
        public string System
        {
            set
            { 
                system = value;
            }
            get
            {
                return system;
            }
        }

        private string fastcalibration = "";
        /// <summary>
        /// 简写:KT/备注:快调表
        /// 类型：String    长度：13309     可空：是
        /// </summary>
        public string FastCalibration
        {
            set
            { 
                fastcalibration = value;
            }
            get
            {
                return fastcalibration;
            }
        }

        /// <summary>
        /// Holds the key of the row last loaded or inserted. Modify and ModifyByIdentity look the
        /// row up by this value, so it must be loaded, inserted or set before either is called.
        /// </summary>
        private int id = 0;
        /// <summary>
        /// 类型：Int    长度：10     可空：否
        /// </summary>
        public int ID
        {
            set
            { 
                id = value;
            }
            get
            {
                return id;
            }
        }

        /// <summary>
        /// Every constructor assigns this before anything else, so the Connection and Transaction
        /// setters and all data methods can use it without a null check.
        /// </summary>
        private PRIVENIX.DataAccess.PWAccess pWAccess=null;
        /// <summary>
        /// 数据库连接对象
        /// </summary>
        public System.Data.SqlServerCe.SqlCeConnection Connection
        {
            set
            {
                // The setter is write-only and passes the value straight on to the access object.
                // It does not change selfConn, so Dispose closes a connection assigned here only
                // if the instance was built with selfConn true.
                connection = value;
                pWAccess.Connection = connection;
            }
        }
        /// <summary>
        /// 数据库事务对象
        /// </summary>
        public System.Data.SqlServerCe.SqlCeTransaction Transaction
        {
            set
            {
                // The transaction is handed on to the access object so its later calls can use it;
                // nothing in this class commits it or rolls it back.
                transaction = value;
                pWAccess.Transaction = transaction;
            }
        }
        private System.Data.SqlServerCe.SqlCeConnection connection = null;
        private System.Data.SqlServerCe.SqlCeTransaction transaction = null;
        /// <summary>
        /// True only when the bool constructor opened the connection itself. Dispose releases the
        /// connection only in that case, so a connection passed in from outside stays open for its
        /// owner.
        /// </summary>
        private bool selfConn = false;
        /// <summary>
        /// Set after the first Dispose call so that a second call, or the finalizer, skips the
        /// release steps.
        /// </summary>
        private bool disposed = false;

		/// <summary>
		/// PRIVENIX_Quavazo.BusinessRules.PWRules 的构造函数
		/// </summary>
        public PWRules():this(false)
        {
        }
        /// <summary>
        /// PRIVENIX_Quavazo.BusinessRules.PWRules 的构造函数
        /// </summary>
        /// <param name="selfConn">false表示使用默认数据库连接，true表示使用自己的数据库连接</param>
        public PWRules(bool selfConn)
		{
            pWAccess = new PRIVENIX.DataAccess.PWAccess();
            this.selfConn = selfConn;
            // With selfConn false, no connection is handed to the access object here.
            if (this.selfConn)
            {
                connection = new System.Data.SqlServerCe.SqlCeConnection(PRIVENIX.Common.AppConfiguration.ConnectionString);
                // The connection is opened at construction and stays open until Dispose or the
                // finalizer releases it.
                connection.Open();
                pWAccess.Connection = connection;
            }
		}
        /// <summary>
        /// PRIVENIX_Quavazo.BusinessRules.PWRules 的构造函数
        /// </summary>
        /// <param name="connection">数据库连接</param>
        public PWRules(System.Data.SqlServerCe.SqlCeConnection connection)
        {
            pWAccess = new PRIVENIX.DataAccess.PWAccess();
            this.connection = connection;
            // The caller keeps ownership: selfConn stays false, so Dispose leaves this connection
            // alone.
            pWAccess.Connection = this.connection;
        }
        /// <summary>
        /// PRIVENIX_Quavazo.BusinessRules.PWRules 的构造函数
        /// </summary>
        /// <param name="connection">数据库连接</param>
        /// <param name="transaction">数据库事务对象</param>
        public PWRules(System.Data.SqlServerCe.SqlCeConnection connection, System.Data.SqlServerCe.SqlCeTransaction transaction)
            :this(connection)
        {
            // The call chains to the connection constructor first, so the access object already
            // exists and holds the connection before the transaction is attached.
            this.transaction = transaction;
            pWAccess.Transaction = this.transaction;
        }
        /// <summary>
        /// 释放其占用的非托管资源，显式调用
        /// </summary>
        public void Dispose()
        {
            // Releases the access object and any self-opened connection; the finalizer is then
            // suppressed because nothing is left for it to release.
            Dispose(true);
            // 通知垃圾回收机制不再调用终结器（析构器）  
            global::System.GC.SuppressFinalize(this);
        }
        /// <summary>
        /// 释放资源，隐式调用
        /// </summary>
        /// <param name="disposing">是否释放托管资源</param>
        private void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                {
                    // The access object is disposed only on an explicit Dispose, because during
                    // finalization it may already have been finalized.
                    pWAccess.Dispose();
                }
                // This check runs on both the Dispose and the finalizer path, so a self-opened
                // connection is released even if Dispose is never called.
                if (this.selfConn && this.connection != null)
                {
                    connection.Dispose();
                }
            }
            disposed = true;
        }
        /// <summary>
        /// 析构函数，强制隐式调用
        /// </summary>
        ~PWRules()
        {
            // 必须为false
            Dispose(false);
        }

        /// <summary>
        /// Description:新增一条数据
        /// </summary>
        public bool Add()
        {
            bool result = false;
            PRIVENIX.Common.Data.PWData dataInfo = new PRIVENIX.Common.Data.PWData();
            try
            {
                // The new row is built from the first table of a new PWData dataset, so the
                // columns named below must exist in that table, or the DataRow indexer throws.
                System.Data.DataRow insertRow = dataInfo.Tables[0].NewRow();
                insertRow["OverLoad"] = this.overload;
                insertRow["System"] = this.system;
                insertRow["FastCalibration"] = this.fastcalibration;
                // The row is added to its table before the access call, so it is in the Added
                // state when the dataset is passed on.
                dataInfo.Tables[0].Rows.Add(insertRow);
                this.pWAccess.Insert(dataInfo);
                // The id is read back from the same row after the access call, so it holds
                // whatever that call left in the ID column; a DBNull there makes Convert.ToInt32
                // throw.
                this.id = global::System.Convert.ToInt32(insertRow["ID"]);
                result = true;
            }
            catch (System.Exception ee)
            {                 
                throw ee;
            }
            // Add either returns true or throws; it has no false return.
            return result;
        }

        /// <summary>
        /// Description:新增一条数据
        /// </summary>
        public bool Insert()
        {
            bool result = false;
            PRIVENIX.Common.Data.PWData dataInfo = new PRIVENIX.Common.Data.PWData();
            try
            {
                System.Data.DataRow insertRow = dataInfo.Tables[0].NewRow();
                insertRow["OverLoad"] = this.overload;
                insertRow["System"] = this.system;
                insertRow["FastCalibration"] = this.fastcalibration;
                dataInfo.Tables[0].Rows.Add(insertRow);
                // Same steps as Add, except the dataset goes through InsertDefault instead of
                // Insert on the access object.
                this.pWAccess.InsertDefault(dataInfo);
                this.id = global::System.Convert.ToInt32(insertRow["ID"]);
                result = true;
            }
            catch (System.Exception ee)
            {                 
                throw ee;
            }
            return result;
        }
        /// <summary>
        /// Description:获得所有对象
        /// </summary>
        public PRIVENIX.Common.Data.PWData GetRowAll()
        {
            try
            {
                // Equivalent to the three-argument overload with all three strings empty.
                PRIVENIX.Common.Data.PWData dataInfo = this.pWAccess.GetRowAll("", "", "");
                // An empty result comes back as null rather than as an empty dataset, so callers
                // must check for null before touching Tables.
                if (dataInfo.Tables[0].Rows.Count > 0)
                {
                    return dataInfo;
                }
                else
                {
                    return null;
                }
            }
            catch (System.Exception ee)
            {                 
                throw ee;
            }
        }


        /// <summary>
        /// Description:根据限制条件获得所有对象
        /// </summary>
        /// <param name="topcount">返回的前多少行记录，类似SQL语法的TOP N</param>
        /// <param name="whereList">限制性名称(不含where),如 name='abc' and age>5</param>
        /// <param name="orderList">排序(不含order by关键字),如 id desc</param>
        public PRIVENIX.Common.Data.PWData GetRowAll(string topcount, string whereList, string orderList)
        {
            try
            {
                // The top count, filter and sort strings are passed to the access layer unchanged;
                // this method does not check them.
                PRIVENIX.Common.Data.PWData dataInfo = this.pWAccess.GetRowAll(topcount, whereList, orderList);
                if (dataInfo.Tables[0].Rows.Count > 0)
                {
                    return dataInfo;
                }
                else
                {
                    return null;
                }
            }
            catch (System.Exception ee)
            {                 
                throw ee;
            }
        }
        /// <summary>
        /// Description:根据查询语句返回记录集
        /// </summary>
        /// <param name="strSQL">用于填充数据集的Select语句</param>
        public System.Data.DataSet GetRowAll(string strSQL)
        {
            try
            {
                // The whole select statement is passed through as given, and the result is
                // returned as a plain DataSet rather than as PWData.
                System.Data.DataSet dataInfo = this.pWAccess.GetRowAll(strSQL);
                if (dataInfo.Tables[0].Rows.Count > 0)
                {
                    return dataInfo;
                }
                else
                {
                    return null;
                }
            }
            catch (System.Exception ee)
            {                 
                throw ee;
            }
        }
        /// <summary>
        /// Description: 根据ID获得数据
        /// </summary>
        public bool GetRow(int ID)
        {
            bool result = false;            
            try
            {
                PRIVENIX.Common.Data.PWData dataInfo = this.pWAccess.GetRow(ID);
                // When no row matches, the method returns false and leaves every field, including
                // id, as it was.
                if (dataInfo.Tables[0].Rows.Count > 0)
                {
                    System.Data.DataRow row = dataInfo.Tables[0].Rows[0];
                    // Convert.ToString turns a DBNull column into an empty string, so a NULL and
                    // an empty text column load the same way.
                    this.overload = global::System.Convert.ToString(row["OverLoad"]);
                    this.system = global::System.Convert.ToString(row["System"]);
                    this.fastcalibration = global::System.Convert.ToString(row["FastCalibration"]);
                    if (global::System.Convert.IsDBNull(row["ID"]))
                    {
                         this.id = 0;
                    }
                    else
                    {
                         this.id = global::System.Convert.ToInt32(row["ID"]);
                    }
                    result = true;
                }
            }
            catch (System.Exception ee)
            {                 
                throw ee;
            }
            return result;
        }
        /// <summary>
        /// Description:修改一条数据
        /// </summary>
        public bool Modify()
        {
            bool result = false;
            try
            {
                // The row is looked up by the id field rather than by a parameter, so GetRow, Add
                // or the ID setter must run first.
                PRIVENIX.Common.Data.PWData dataInfo = this.pWAccess.GetRow(id);
                if (dataInfo.Tables[0].Rows.Count > 0)
                {
                    System.Data.DataRow updateRow = dataInfo.Tables[0].Rows[0];
                    // Editing the fetched row marks it Modified before it goes to Update. All
                    // three columns are overwritten, including ones the caller did not change.
                    updateRow.BeginEdit();
                    updateRow["OverLoad"] = this.overload;
                    updateRow["System"] = this.system;
                    updateRow["FastCalibration"] = this.fastcalibration;
                    updateRow.EndEdit();
                    this.pWAccess.Update(dataInfo);
                    result = true;
                }
                else
                {
                    // A missing row raises an exception here, unlike GetRow, which returns false.
                    throw new System.Exception("该条记录不存在！");
                }

            }
            catch (System.Exception ee)
            {                 
                throw ee;
            }
            return result;
        }

        /// <summary>
        /// Description: 根据ID删除数据
        /// </summary>
        public bool Delete(int ID)
        {
            bool result = false;
            try
            {
                PRIVENIX.Common.Data.PWData dataInfo = this.pWAccess.GetRow(ID);
                if (dataInfo.Tables[0].Rows.Count > 0)
                {
                    System.Data.DataRow deleteRow = dataInfo.Tables[0].Rows[0];
                    // Delete only marks the row as Deleted in the dataset, which is then passed to
                    // the access layer.
                    deleteRow.Delete();
                    this.pWAccess.Delete(dataInfo);
                    result = true;
                }
                else
                {
                    throw new System.Exception("该条记录不存在！");
                }

            }
            catch (System.Exception ee)
            {                 
                throw ee;
            }
            return result;
        }
                /// <summary>
        /// Description: 根据ID获得数据
        /// </summary>
        public bool GetRowByIdentity(int ID)
        {
            bool result = false;            
            try
            {
                // Uses the same field mapping as GetRow, but fetches the row through
                // GetRowByIdentity on the access object.
                PRIVENIX.Common.Data.PWData dataInfo = this.pWAccess.GetRowByIdentity(ID);
                if (dataInfo.Tables[0].Rows.Count > 0)
                {
                    System.Data.DataRow row = dataInfo.Tables[0].Rows[0];
                    this.overload = global::System.Convert.ToString(row["OverLoad"]);
                    this.system = global::System.Convert.ToString(row["System"]);
                    this.fastcalibration = global::System.Convert.ToString(row["FastCalibration"]);
                    if (global::System.Convert.IsDBNull(row["ID"]))
                    {
                         this.id = 0;
                    }
                    else
                    {
                         this.id = global::System.Convert.ToInt32(row["ID"]);
                    }
                    result = true;
                }
            }
            catch (System.Exception ee)
            {                 
                throw ee;
            }
            return result;
        }
        /// <summary>
        /// Description:修改一条数据
        /// </summary>
        public bool ModifyByIdentity()
        {
            bool result = false;
            try
            {
                // Uses the by-identity pair on the access object: the lookup goes through
                // GetRowByIdentity and the save through UpdateByIdentity.
                PRIVENIX.Common.Data.PWData dataInfo = this.pWAccess.GetRowByIdentity(id);
                if (dataInfo.Tables[0].Rows.Count > 0)
                {
                    System.Data.DataRow updateRow = dataInfo.Tables[0].Rows[0];
                    updateRow.BeginEdit();
                    updateRow["OverLoad"] = this.overload;
                    updateRow["System"] = this.system;
                    updateRow["FastCalibration"] = this.fastcalibration;
                    updateRow.EndEdit();
                    this.pWAccess.UpdateByIdentity(dataInfo);
                    result = true;
                }
                else
                {
                    throw new System.Exception("该条记录不存在！");
                }

            }
            catch (System.Exception ee)
            {                 
                throw ee;
            }
            return result;
        }

        /// <summary>
        /// Description: 根据ID删除数据
        /// </summary>
        public bool DeleteByIdentity(int ID)
        {
            bool result = false;
            try
            {
                // Same steps as Delete, but the lookup and the delete call go through the
                // by-identity methods of the access object.
                PRIVENIX.Common.Data.PWData dataInfo = this.pWAccess.GetRowByIdentity(ID);
                if (dataInfo.Tables[0].Rows.Count > 0)
                {
                    System.Data.DataRow deleteRow = dataInfo.Tables[0].Rows[0];
                    deleteRow.Delete();
                    this.pWAccess.DeleteByIdentity(dataInfo);
                    result = true;
                }
                else
                {
                    throw new System.Exception("该条记录不存在！");
                }

            }
            catch (System.Exception ee)
            {                 
                throw ee;
            }
            return result;
        }
	}
}

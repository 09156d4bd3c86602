/*
 * Keeps one record of a table with fifteen double columns and an integer ID in a stateful object.
 * Callers set the properties and then call Add or Insert to create a row, GetRow or
 * GetRowByIdentity to copy a row into the fields, Modify or ModifyByIdentity to write all fifteen
 * fields back to the row that matches the current id, or a Delete method to remove a row. Every
 * data method goes through the one Qtbl_super_boomheavyAccess object that each constructor
 * creates. That object also receives any connection and transaction given to this class. Loading
 * turns each NULL column into 0, so loading a row and saving it back stores 0 wherever a column
 * was NULL.
 */
namespace PRIVENIX.BusinessRules
{
	/// <summary>
	/// Description:业务逻辑
	/// </summary>
	public class Qtbl_super_boomheavyRules : System.IDisposable
	{
        /// <summary>
        /// All fifteen numeric fields start at 0, and Add and Insert write them as they stand, so a
        /// property that was never set is stored as 0, never as DBNull.
        /// </summary>
        private double w120 = 0;
        /// <summary>
        /// 简写:WST/备注:车体弯矩120吨
        /// 类型：Double    长度：53     可空：是
        /// </summary>
        public double W120
        {
            set
            { 
                w120 = value;
            }
            get
            {
                return w120;
            }
        }

        private double length = 0;
        /// <summary>
        /// 简写:GCT/备注:直臂绝对长度
        /// 类型：Double    长度：53     可空：是
        /// </summary>
        public double Length
        {
            set
            { 
                length = value;
            }
            get
            {
                return length;
            }
        }

        private double w0 = 0;
        /// <summary>
        /// 简写:0T/备注:0T自重时的车体弯矩
        /// 类型：Double    长度：53     可空：是
        /// </summary>
        public double W0
        {
            set
            { 
                w0 = value;
            }
            get
            {
                return w0;
            }
        }

        private double w0_range = 0;
        /// <summary>
        /// 简写:0TT/备注:0T车体弯矩为0时的前臂单位变化量
        /// 类型：Double    长度：53     可空：是
        /// </summary>
        public double W0_Range
        {
            set
            { 
                w0_range = value;
            }
            get
            {
                return w0_range;
            }
        }

        private double w180_range = 0;
        /// <summary>
        /// 简写:180TT/备注:180T车体弯矩为0时的前臂单位变化量
        /// 类型：Double    长度：53     可空：是
        /// </summary>
        public double W180_Range
        {
            set
            { 
                w180_range = value;
            }
            get
            {
                return w180_range;
            }
        }

        private double rearweight = 0;
        /// <summary>
        /// 简写:WZJ/备注:后臂重量
        /// 类型：Double    长度：53     可空：是
        /// </summary>
        public double RearWeight
        {
            set
            { 
                rearweight = value;
            }
            get
            {
                return rearweight;
            }
        }

        private double bodywork = 0;
        /// <summary>
        /// 简写:WCT/备注:车体弯矩
        /// 类型：Double    长度：53     可空：是
        /// </summary>
        public double BodyWork
        {
            set
            { 
                bodywork = value;
            }
            get
            {
                return bodywork;
            }
        }

        private double w120_range = 0;
        /// <summary>
        /// 简写:120TT/备注:120T车体弯矩为0时的前臂单位变化量
        /// 类型：Double    长度：53     可空：是
        /// </summary>
        public double W120_Range
        {
            set
            { 
                w120_range = value;
            }
            get
            {
                return w120_range;
            }
        }

        private double w60 = 0;
        /// <summary>
        /// 简写:60T/备注:60T车体弯矩
        /// 类型：Double    长度：53     可空：是
        /// </summary>
        public double W60
        {
            set
            { 
                w60 = value;
            }
            get
            {
                return w60;
            }
        }

        /// <summary>
        /// Holds the key of the row last loaded or inserted. Modify and ModifyByIdentity find their
        /// row by this value, so it must be set, loaded or produced by an insert before either is
        /// called; a fresh instance has 0.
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

        private double w230 = 0;
        /// <summary>
        /// 简写:230T/备注:230T车体弯矩
        /// 类型：Double    长度：53     可空：是
        /// </summary>
        public double W230
        {
            set
            { 
                w230 = value;
            }
            get
            {
                return w230;
            }
        }

        private double w60_range = 0;
        /// <summary>
        /// 简写:60TT/备注:60T车体弯矩为0时的前臂单位变化量
        /// 类型：Double    长度：53     可空：是
        /// </summary>
        public double W60_Range
        {
            set
            { 
                w60_range = value;
            }
            get
            {
                return w60_range;
            }
        }

        private double range = 0;
        /// <summary>
        /// 简写:FW/备注:二级系统工作幅度
        /// 类型：Double    长度：53     可空：是
        /// </summary>
        public double Range
        {
            set
            { 
                range = value;
            }
            get
            {
                return range;
            }
        }

        private double w230_range = 0;
        /// <summary>
        /// 简写:230TT/备注:230T车体弯矩为0时的前臂单位变化量
        /// 类型：Double    长度：53     可空：是
        /// </summary>
        public double W230_Range
        {
            set
            { 
                w230_range = value;
            }
            get
            {
                return w230_range;
            }
        }

        private double superradius = 0;
        /// <summary>
        /// 简写:SSR/备注:二级系统等效半径
        /// 类型：Double    长度：53     可空：是
        /// </summary>
        public double SuperRadius
        {
            set
            { 
                superradius = value;
            }
            get
            {
                return superradius;
            }
        }

        private double w180 = 0;
        /// <summary>
        /// 简写:180T/备注:180T车体弯矩
        /// 类型：Double    长度：53     可空：是
        /// </summary>
        public double W180
        {
            set
            { 
                w180 = value;
            }
            get
            {
                return w180;
            }
        }

        /// <summary>
        /// Every constructor creates this object before anything else. The Connection and
        /// Transaction setters and every data method dereference it without a null check, so it
        /// must never be left null.
        /// </summary>
        private PRIVENIX.DataAccess.Qtbl_super_boomheavyAccess qtbl_super_boomheavyAccess=null;
        /// <summary>
        /// 数据库连接对象
        /// </summary>
        public System.Data.SqlServerCe.SqlCeConnection Connection
        {
            set
            {
                // The setter is write-only: the connection is stored for Dispose and passed
                // straight on to the access object. It does not change selfConn, so Dispose
                // releases a connection assigned here only if the instance was built with selfConn
                // true.
                connection = value;
                qtbl_super_boomheavyAccess.Connection = connection;
            }
        }
        /// <summary>
        /// 数据库事务对象
        /// </summary>
        public System.Data.SqlServerCe.SqlCeTransaction Transaction
        {
            set
            {
                // The transaction is handed on to the access object so its later calls can use it.
                // Nothing in this class commits it or rolls it back; that stays with whoever
                // started it.
                transaction = value;
                qtbl_super_boomheavyAccess.Transaction = transaction;
            }
        }
        private System.Data.SqlServerCe.SqlCeConnection connection = null;
        private System.Data.SqlServerCe.SqlCeTransaction transaction = null;
        /// <summary>
        /// True only when the bool constructor opened the connection itself. Dispose releases the
        /// connection only in that case, so a connection handed in from outside stays open for its
        /// owner.
        /// </summary>
        private bool selfConn = false;
        /// <summary>
        /// Set at the end of the first Dispose call, so a second explicit call or a later finalizer
        /// run skips the release steps.
        /// </summary>
        private bool disposed = false;

		/// <summary>
		/// PRIVENIX_Quavazo.BusinessRules.Qtbl_super_boomheavyRules 的构造函数
		/// </summary>
        public Qtbl_super_boomheavyRules():this(false)
        {
        }
        /// <summary>
        /// PRIVENIX_Quavazo.BusinessRules.Qtbl_super_boomheavyRules 的构造函数
        /// </summary>
        /// <param name="selfConn">false表示使用默认数据库连接，true表示使用自己的数据库连接</param>
        public Qtbl_super_boomheavyRules(bool selfConn)
		{
            qtbl_super_boomheavyAccess = new PRIVENIX.DataAccess.Qtbl_super_boomheavyAccess();
            this.selfConn = selfConn;
            // With selfConn false, this constructor gives the access object no connection at all;
            // only the true branch creates and opens one from the configured connection string.
            if (this.selfConn)
            {
                connection = new System.Data.SqlServerCe.SqlCeConnection(PRIVENIX.Common.AppConfiguration.ConnectionString);
                // The connection is opened here and stays open for the life of the instance, until
                // Dispose or the finalizer releases it.
                connection.Open();
                // The access object receives the connection only after Open has succeeded; if Open
                // throws, the constructor fails and no instance is returned.
                qtbl_super_boomheavyAccess.Connection = connection;
            }
		}
        /// <summary>
        /// PRIVENIX_Quavazo.BusinessRules.Qtbl_super_boomheavyRules 的构造函数
        /// </summary>
        /// <param name="connection">数据库连接</param>
        public Qtbl_super_boomheavyRules(System.Data.SqlServerCe.SqlCeConnection connection)
        {
            qtbl_super_boomheavyAccess = new PRIVENIX.DataAccess.Qtbl_super_boomheavyAccess();
            // The caller keeps ownership of this connection: selfConn stays false, so Dispose
            // leaves it open.
            this.connection = connection;
            qtbl_super_boomheavyAccess.Connection = this.connection;
        }
        /// <summary>
        /// PRIVENIX_Quavazo.BusinessRules.Qtbl_super_boomheavyRules 的构造函数
        /// </summary>
        /// <param name="connection">数据库连接</param>
        /// <param name="transaction">数据库事务对象</param>
        public Qtbl_super_boomheavyRules(System.Data.SqlServerCe.SqlCeConnection connection, System.Data.SqlServerCe.SqlCeTransaction transaction)
            :this(connection)
        {
            // The call chains to the connection constructor first, so the access object exists and
            // already holds the connection when the transaction is attached to it.
            this.transaction = transaction;
            qtbl_super_boomheavyAccess.Transaction = this.transaction;
        }
        /// <summary>
        /// 释放其占用的非托管资源，显式调用
        /// </summary>
        public void Dispose()
        {
            // Releases the access object and any self-opened connection, then suppresses the
            // finalizer because nothing is left for it to release.
            Dispose(true);
            // 通知垃圾回收机制不再调用终结器（析构器）  
            System.GC.SuppressFinalize(this);
        }
        /// <summary>
        /// 释放资源，隐式调用
        /// </summary>
        /// <param name="disposing">是否释放托管资源</param>
        private void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                // The access object is disposed only on an explicit Dispose, because when the
                // finalizer runs it may already have been finalized.
                if (disposing)
                {
                    qtbl_super_boomheavyAccess.Dispose();
                }
                // This check runs on both the Dispose and the finalizer path, so a self-opened
                // connection is still released if Dispose is never called.
                if (this.selfConn && this.connection != null)
                {
                    connection.Dispose();
                }
            }
            // The flag is set after the block on every call, so even a finalizer-only run counts
            // as disposed.
            disposed = true;
        }
        /// <summary>
        /// 析构函数，强制隐式调用
        /// </summary>
        ~Qtbl_super_boomheavyRules()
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
            PRIVENIX.Common.Data.Qtbl_super_boomheavyData dataInfo = new PRIVENIX.Common.Data.Qtbl_super_boomheavyData();
            try
            {
                // The row comes from the first table of a new Qtbl_super_boomheavyData dataset, so
                // it carries that table's column set and defaults before the assignments below.
                System.Data.DataRow insertRow = dataInfo.Tables[0].NewRow();
                // Columns are filled by name. If any of these fifteen names were missing from the
                // table, the DataRow indexer would throw before the row is added, and nothing
                // would reach the access layer.
                insertRow["W120"] = this.w120;
                insertRow["Length"] = this.length;
                insertRow["W0"] = this.w0;
                insertRow["W0_Range"] = this.w0_range;
                insertRow["W180_Range"] = this.w180_range;
                insertRow["RearWeight"] = this.rearweight;
                insertRow["BodyWork"] = this.bodywork;
                insertRow["W120_Range"] = this.w120_range;
                insertRow["W60"] = this.w60;
                insertRow["W230"] = this.w230;
                insertRow["W60_Range"] = this.w60_range;
                insertRow["Range"] = this.range;
                insertRow["W230_Range"] = this.w230_range;
                insertRow["SuperRadius"] = this.superradius;
                insertRow["W180"] = this.w180;
                // The row is added to its table before the access call, so it is in the Added
                // state when the dataset is handed over.
                dataInfo.Tables[0].Rows.Add(insertRow);
                this.qtbl_super_boomheavyAccess.Insert(dataInfo);
                // The id is read back from the same row after the access call, so it holds
                // whatever that call left in the ID column. If it is still DBNull, Convert.ToInt32
                // throws and id keeps its old value.
                this.id = System.Convert.ToInt32(insertRow["ID"]);
                result = true;
            }
            catch (System.Exception ee)
            {                 
                throw ee;
            }
            // Add either returns true or throws; there is no path that returns false.
            return result;
        }

        /// <summary>
        /// Description:新增一条数据
        /// </summary>
        public bool Insert()
        {
            bool result = false;
            PRIVENIX.Common.Data.Qtbl_super_boomheavyData dataInfo = new PRIVENIX.Common.Data.Qtbl_super_boomheavyData();
            try
            {
                System.Data.DataRow insertRow = dataInfo.Tables[0].NewRow();
                insertRow["W120"] = this.w120;
                insertRow["Length"] = this.length;
                insertRow["W0"] = this.w0;
                insertRow["W0_Range"] = this.w0_range;
                insertRow["W180_Range"] = this.w180_range;
                insertRow["RearWeight"] = this.rearweight;
                insertRow["BodyWork"] = this.bodywork;
                insertRow["W120_Range"] = this.w120_range;
                insertRow["W60"] = this.w60;
                insertRow["W230"] = this.w230;
                insertRow["W60_Range"] = this.w60_range;
                insertRow["Range"] = this.range;
                insertRow["W230_Range"] = this.w230_range;
                insertRow["SuperRadius"] = this.superradius;
                insertRow["W180"] = this.w180;
                dataInfo.Tables[0].Rows.Add(insertRow);
                // Same fifteen columns as Add, but the dataset goes through InsertDefault instead
                // of Insert, and the id is read back in the same way.
                this.qtbl_super_boomheavyAccess.InsertDefault(dataInfo);
                this.id = System.Convert.ToInt32(insertRow["ID"]);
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
        public PRIVENIX.Common.Data.Qtbl_super_boomheavyData GetRowAll()
        {
            try
            {
                // Equivalent to calling the three-argument overload with all three strings empty.
                PRIVENIX.Common.Data.Qtbl_super_boomheavyData dataInfo = this.qtbl_super_boomheavyAccess.GetRowAll("", "", "");
                // An empty table is returned as null rather than as an empty dataset, so callers
                // must check for null before reading Tables or Rows.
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
        public PRIVENIX.Common.Data.Qtbl_super_boomheavyData GetRowAll(string topcount, string whereList, string orderList)
        {
            try
            {
                // The top count, filter and sort strings are passed to the access layer as given;
                // nothing here trims, checks or combines them.
                PRIVENIX.Common.Data.Qtbl_super_boomheavyData dataInfo = this.qtbl_super_boomheavyAccess.GetRowAll(topcount, whereList, orderList);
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
                // The whole select statement is passed through unchanged. The result is a plain
                // DataSet rather than the typed dataset, but the same null-on-empty rule applies.
                System.Data.DataSet dataInfo = this.qtbl_super_boomheavyAccess.GetRowAll(strSQL);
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
                PRIVENIX.Common.Data.Qtbl_super_boomheavyData dataInfo = this.qtbl_super_boomheavyAccess.GetRow(ID);
                // If no row matches, the method returns false and leaves all sixteen fields as
                // they were. If a conversion throws partway, the fields assigned before it keep
                // their new values while the later ones keep their old values.
                if (dataInfo.Tables[0].Rows.Count > 0)
                {
                    System.Data.DataRow row = dataInfo.Tables[0].Rows[0];
                    if (System.Convert.IsDBNull(row["W120"]))
                    {
                         this.w120 = 0;
                    }
                    else
                    {
                         this.w120 = System.Convert.ToDouble(row["W120"]);
                    }
                    if (System.Convert.IsDBNull(row["Length"]))
                    {
                         this.length = 0;
                    }
                    else
                    {
                         this.length = System.Convert.ToDouble(row["Length"]);
                    }
                    if (System.Convert.IsDBNull(row["W0"]))
                    {
                         this.w0 = 0;
                    }
                    else
                    {
                         this.w0 = System.Convert.ToDouble(row["W0"]);
                    }
                    if (System.Convert.IsDBNull(row["W0_Range"]))
                    {
                         this.w0_range = 0;
                    }
                    else
                    {
                         this.w0_range = System.Convert.ToDouble(row["W0_Range"]);
                    }
                    if (System.Convert.IsDBNull(row["W180_Range"]))
                    {
                         this.w180_range = 0;
                    }
                    else
                    {
                         this.w180_range = System.Convert.ToDouble(row["W180_Range"]);
                    }
                    if (System.Convert.IsDBNull(row["RearWeight"]))
                    {
                         this.rearweight = 0;
                    }
                    else
                    {
                         this.rearweight = System.Convert.ToDouble(row["RearWeight"]);
                    }
                    if (System.Convert.IsDBNull(row["BodyWork"]))
                    {
                         this.bodywork = 0;
                    }
                    else
                    {
                         this.bodywork = System.Convert.ToDouble(row["BodyWork"]);
                    }
                    if (System.Convert.IsDBNull(row["W120_Range"]))
                    {
                         this.w120_range = 0;
                    }
                    else
                    {
                         this.w120_range = System.Convert.ToDouble(row["W120_Range"]);
                    }
                    if (System.Convert.IsDBNull(row["W60"]))
                    {
                         this.w60 = 0;
                    }
                    else
                    {
                         this.w60 = System.Convert.ToDouble(row["W60"]);
                    }
                    // ID is read in the middle of the columns. The order of these assignments has
                    // no effect, because each one writes a separate field.
                    if (System.Convert.IsDBNull(row["ID"]))
                    {
                         this.id = 0;
                    }
                    else
                    {
                         this.id = System.Convert.ToInt32(row["ID"]);
                    }
                    if (System.Convert.IsDBNull(row["W230"]))
                    {
                         this.w230 = 0;
                    }
                    else
                    {
                         this.w230 = System.Convert.ToDouble(row["W230"]);
                    }
                    if (System.Convert.IsDBNull(row["W60_Range"]))
                    {
                         this.w60_range = 0;
                    }
                    else
                    {
                         this.w60_range = System.Convert.ToDouble(row["W60_Range"]);
                    }
                    if (System.Convert.IsDBNull(row["Range"]))
                    {
                         this.range = 0;
                    }
                    else
                    {
                         this.range = System.Convert.ToDouble(row["Range"]);
                    }
                    if (System.Convert.IsDBNull(row["W230_Range"]))
                    {
                         this.w230_range = 0;
                    }
                    else
                    {
                         this.w230_range = System.Convert.ToDouble(row["W230_Range"]);
                    }
                    if (System.Convert.IsDBNull(row["SuperRadius"]))
                    {
                         this.superradius = 0;
                    }
                    else
                    {
                         this.superradius = System.Convert.ToDouble(row["SuperRadius"]);
                    }
                    if (System.Convert.IsDBNull(row["W180"]))
                    {
                         this.w180 = 0;
                    }
                    else
                    {
                         this.w180 = System.Convert.ToDouble(row["W180"]);
                    }
                    // Only the first row is used. If the lookup returned more than one row, the
                    // others are ignored.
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
                // The row is found by the id field rather than by a parameter, so the instance
                // must first be loaded, inserted or given an ID.
                PRIVENIX.Common.Data.Qtbl_super_boomheavyData dataInfo = this.qtbl_super_boomheavyAccess.GetRow(id);
                if (dataInfo.Tables[0].Rows.Count > 0)
                {
                    System.Data.DataRow updateRow = dataInfo.Tables[0].Rows[0];
                    // Editing the fetched row marks it Modified before Update receives it. All
                    // fifteen columns are overwritten from the fields, so a column that loaded as
                    // NULL is saved back as 0; for example, W60 NULL is loaded as 0 and then
                    // stored as 0.
                    updateRow.BeginEdit();
                    updateRow["W120"] = this.w120;
                    updateRow["Length"] = this.length;
                    updateRow["W0"] = this.w0;
                    updateRow["W0_Range"] = this.w0_range;
                    updateRow["W180_Range"] = this.w180_range;
                    updateRow["RearWeight"] = this.rearweight;
                    updateRow["BodyWork"] = this.bodywork;
                    updateRow["W120_Range"] = this.w120_range;
                    updateRow["W60"] = this.w60;
                    updateRow["W230"] = this.w230;
                    updateRow["W60_Range"] = this.w60_range;
                    updateRow["Range"] = this.range;
                    updateRow["W230_Range"] = this.w230_range;
                    updateRow["SuperRadius"] = this.superradius;
                    updateRow["W180"] = this.w180;
                    updateRow.EndEdit();
                    this.qtbl_super_boomheavyAccess.Update(dataInfo);
                    result = true;
                }
                else
                {
                    // A missing row raises an exception here, while GetRow reports the same case
                    // by returning false.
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
                PRIVENIX.Common.Data.Qtbl_super_boomheavyData dataInfo = this.qtbl_super_boomheavyAccess.GetRow(ID);
                if (dataInfo.Tables[0].Rows.Count > 0)
                {
                    System.Data.DataRow deleteRow = dataInfo.Tables[0].Rows[0];
                    // Delete only marks the fetched row as Deleted in the dataset, which is then
                    // passed to the access layer. The fields of this instance, including id, are
                    // left unchanged.
                    deleteRow.Delete();
                    this.qtbl_super_boomheavyAccess.Delete(dataInfo);
                    result = true;
                }
                else
                {
                    // A missing ID is an exception here rather than a false return, so callers
                    // that expect absent rows must catch it.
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
                // Uses the same DBNull-to-0 mapping as GetRow, but fetches the row through
                // GetRowByIdentity on the access object.
                PRIVENIX.Common.Data.Qtbl_super_boomheavyData dataInfo = this.qtbl_super_boomheavyAccess.GetRowByIdentity(ID);
                if (dataInfo.Tables[0].Rows.Count > 0)
                {
                    System.Data.DataRow row = dataInfo.Tables[0].Rows[0];
                    if (System.Convert.IsDBNull(row["W120"]))
                    {
                         this.w120 = 0;
                    }
                    else
                    {
                         this.w120 = System.Convert.ToDouble(row["W120"]);
                    }
                    if (System.Convert.IsDBNull(row["Length"]))
                    {
                         this.length = 0;
                    }
                    else
                    {
                         this.length = System.Convert.ToDouble(row["Length"]);
                    }
                    if (System.Convert.IsDBNull(row["W0"]))
                    {
                         this.w0 = 0;
                    }
                    else
                    {
                         this.w0 = System.Convert.ToDouble(row["W0"]);
                    }
                    if (System.Convert.IsDBNull(row["W0_Range"]))
                    {
                         this.w0_range = 0;
                    }
                    else
                    {
                         this.w0_range = System.Convert.ToDouble(row["W0_Range"]);
                    }
                    if (System.Convert.IsDBNull(row["W180_Range"]))
                    {
                         this.w180_range = 0;
                    }
                    else
                    {
                         this.w180_range = System.Convert.ToDouble(row["W180_Range"]);
                    }
                    if (System.Convert.IsDBNull(row["RearWeight"]))
                    {
                         this.rearweight = 0;
                    }
                    else
                    {
                         this.rearweight = System.Convert.ToDouble(row["RearWeight"]);
                    }
                    if (System.Convert.IsDBNull(row["BodyWork"]))
                    {
                         this.bodywork = 0;
                    }
                    else
                    {
                         this.bodywork = System.Convert.ToDouble(row["BodyWork"]);
                    }
                    if (System.Convert.IsDBNull(row["W120_Range"]))
                    {
                         this.w120_range = 0;
                    }
                    else
                    {
                         this.w120_range = System.Convert.ToDouble(row["W120_Range"]);
                    }
                    if (System.Convert.IsDBNull(row["W60"]))
                    {
                         this.w60 = 0;
                    }
                    else
                    {
                         this.w60 = System.Convert.ToDouble(row["W60"]);
                    }
                    // As in GetRow, a DBNull ID loads as 0, which is also the value a fresh
                    // instance starts with.
                    if (System.Convert.IsDBNull(row["ID"]))
                    {
                         this.id = 0;
                    }
                    else
                    {
                         this.id = System.Convert.ToInt32(row["ID"]);
                    }
                    if (System.Convert.IsDBNull(row["W230"]))
                    {
                         this.w230 = 0;
                    }
                    else
                    {
                         this.w230 = System.Convert.ToDouble(row["W230"]);
                    }
                    if (System.Convert.IsDBNull(row["W60_Range"]))
                    {
                         this.w60_range = 0;
                    }
                    else
                    {
                         this.w60_range = System.Convert.ToDouble(row["W60_Range"]);
                    }
                    if (System.Convert.IsDBNull(row["Range"]))
                    {
                         this.range = 0;
                    }
                    else
                    {
                         this.range = System.Convert.ToDouble(row["Range"]);
                    }
                    if (System.Convert.IsDBNull(row["W230_Range"]))
                    {
                         this.w230_range = 0;
                    }
                    else
                    {
                         this.w230_range = System.Convert.ToDouble(row["W230_Range"]);
                    }
                    if (System.Convert.IsDBNull(row["SuperRadius"]))
                    {
                         this.superradius = 0;
                    }
                    else
                    {
                         this.superradius = System.Convert.ToDouble(row["SuperRadius"]);
                    }
                    if (System.Convert.IsDBNull(row["W180"]))
                    {
                         this.w180 = 0;
                    }
                    else
                    {
                         this.w180 = System.Convert.ToDouble(row["W180"]);
                    }
                    // Returns true only after all sixteen fields have been copied from the first
                    // row.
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
                // The by-identity pair works together: the row is found with GetRowByIdentity and
                // saved with UpdateByIdentity, so both use the id field of this instance.
                PRIVENIX.Common.Data.Qtbl_super_boomheavyData dataInfo = this.qtbl_super_boomheavyAccess.GetRowByIdentity(id);
                if (dataInfo.Tables[0].Rows.Count > 0)
                {
                    System.Data.DataRow updateRow = dataInfo.Tables[0].Rows[0];
                    // As in Modify, all fifteen columns are overwritten, including any the caller
                    // did not change since loading.
                    updateRow.BeginEdit();
                    updateRow["W120"] = this.w120;
                    updateRow["Length"] = this.length;
                    updateRow["W0"] = this.w0;
                    updateRow["W0_Range"] = this.w0_range;
                    updateRow["W180_Range"] = this.w180_range;
                    updateRow["RearWeight"] = this.rearweight;
                    updateRow["BodyWork"] = this.bodywork;
                    updateRow["W120_Range"] = this.w120_range;
                    updateRow["W60"] = this.w60;
                    updateRow["W230"] = this.w230;
                    updateRow["W60_Range"] = this.w60_range;
                    updateRow["Range"] = this.range;
                    updateRow["W230_Range"] = this.w230_range;
                    updateRow["SuperRadius"] = this.superradius;
                    updateRow["W180"] = this.w180;
                    updateRow.EndEdit();
                    this.qtbl_super_boomheavyAccess.UpdateByIdentity(dataInfo);
                    result = true;
                }
                else
                {
                    // Raises the same exception as Modify when no row matches the id.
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
                // Same steps as Delete, but the lookup and the delete call both go through the
                // by-identity methods of the access object.
                PRIVENIX.Common.Data.Qtbl_super_boomheavyData dataInfo = this.qtbl_super_boomheavyAccess.GetRowByIdentity(ID);
                if (dataInfo.Tables[0].Rows.Count > 0)
                {
                    System.Data.DataRow deleteRow = dataInfo.Tables[0].Rows[0];
                    // Marks the row as Deleted in the dataset before it is passed to
                    // DeleteByIdentity.
                    deleteRow.Delete();
                    this.qtbl_super_boomheavyAccess.DeleteByIdentity(dataInfo);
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

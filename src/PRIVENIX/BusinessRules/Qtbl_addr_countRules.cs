/*
 * Keeps one table row as in-memory numeric fields and moves it to and from the database through a
 * Qtbl_addr_countAccess instance. Add and Insert copy the fields into a new DataRow. GetRow and
 * GetRowByIdentity load a row by ID into the fields. Modify and ModifyByIdentity write the fields
 * back over the row whose ID is in the id field, and the Delete methods remove a row by ID. The
 * connection and optional transaction are shared with the access object, either opened here or
 * handed in by the caller. Dispose releases the access object and disposes only a connection this
 * class opened itself.
 */
using System;
using System.Data;
using System.Data.SqlServerCe;
using PRIVENIX.Common ;
using PRIVENIX.Common.Data;
using PRIVENIX.DataAccess ;
namespace PRIVENIX.BusinessRules
{
    /// <summary>
    /// Instances hold state between calls: a load changes the fields that a later Modify writes.
    /// Calls on one instance therefore depend on their order, and concurrent callers on one
    /// instance would overwrite each other's fields.
    /// </summary>
    public class Qtbl_addr_countRules : IDisposable
    {
        /// <summary>
        /// Each of the fourteen double fields below mirrors the column of the same name in every
        /// read and write method. All start at 0, and the load methods also set a field to 0 when
        /// its column holds DBNull, so after a load a stored 0 and a NULL look the same.
        /// </summary>
        private double worktype = 0;
        public  double WorkType 
        { 
            get
            {
                return worktype;
            }
            set
            {
                worktype = value;            
            }
        }
        private double boomlength = 0;
        public  double BoomLength 
        { 
            get
            {
                return boomlength;
            }
            set
            {
                boomlength = value;            
            }
        }
        private double jibangle = 0;
        public  double JibAngle 
        { 
            get
            {
                return jibangle;
            }
            set
            {
                jibangle = value;            
            }
        }
        private double datacount = 0;
        public  double DataCount 
        { 
            get
            {
                return datacount;
            }
            set
            {
                datacount = value;            
            }
        }
        private double w0 = 0;
        public  double W0 
        { 
            get
            {
                return w0;
            }
            set
            {
                w0 = value;            
            }
        }
        private double jiblength = 0;
        public  double JibLength 
        { 
            get
            {
                return jiblength;
            }
            set
            {
                jiblength = value;            
            }
        }
        private double startaddress = 0;
        public  double StartAddress 
        { 
            get
            {
                return startaddress;
            }
            set
            {
                startaddress = value;            
            }
        }
        /// <summary>
        /// Add and Insert never write id into the new row; they read it back from the row
        /// afterwards. Modify and ModifyByIdentity use it to find the row to overwrite, so
        /// assigning ID by hand redirects the next Modify to that row.
        /// </summary>
        private int id = 0;
        public int ID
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
        private double bodyworkweight = 0;
        public  double BodyworkWeight 
        { 
            get
            {
                return bodyworkweight;
            }
            set
            {
                bodyworkweight = value;            
            }
        }
        private double towerlength = 0;
        public  double TowerLength 
        { 
            get
            {
                return towerlength;
            }
            set
            {
                towerlength = value;            
            }
        }
        private double swerveweight = 0;
        public  double SwerveWeight 
        { 
            get
            {
                return swerveweight;
            }
            set
            {
                swerveweight = value;            
            }
        }
        private double fixweight = 0;
        public  double FixWeight 
        { 
            get
            {
                return fixweight;
            }
            set
            {
                fixweight = value;            
            }
        }
        private double fall = 0;
        public  double Fall 
        { 
            get
            {
                return fall;
            }
            set
            {
                fall = value;            
            }
        }
        private double towerangle = 0;
        public  double TowerAngle 
        { 
            get
            {
                return towerangle;
            }
            set
            {
                towerangle = value;            
            }
        }
        private double superradius = 0;
        public  double SuperRadius 
        { 
            get
            {
                return superradius;
            }
            set
            {
                superradius = value;            
            }
        }
        // 数据操作层类实例
        private Qtbl_addr_countAccess qtbl_addr_countAccess = null;
        //数据库的连接实例，和数据库的事务实例
        private SqlCeConnection connection = null;
        /// <summary>
        /// Write-only. Every assignment is forwarded to the access object, so this class and the
        /// access object keep using the same connection.
        /// </summary>
        public SqlCeConnection Connection
        {
            set
            {
                connection = value;
                qtbl_addr_countAccess.Connection = connection;
            }
        }
        private SqlCeTransaction transaction = null;
        /// <summary>
        /// Forwarded to the access object in the same way as Connection; nothing here checks that
        /// the transaction belongs to the current connection.
        /// </summary>
        public SqlCeTransaction Transaction
        {
            set
            {
                transaction = value;
                qtbl_addr_countAccess.Transaction = transaction;
            }
        }
        //是否是独立的连接来访问数据库
        private bool selfConn = false;
        /// <summary>
        /// Chains to the bool constructor with false, so no connection is opened or handed to the
        /// access object. Connection must be assigned before any data method is called.
        /// </summary>
        public Qtbl_addr_countRules():this(false)
        {
        }
        //带参数的构造函数
        public Qtbl_addr_countRules(bool selfConn)
        {
            qtbl_addr_countAccess = new Qtbl_addr_countAccess();
            //是否是独立的数据库连接
            this.selfConn = selfConn;
            //是独立的连接实例
            if (this.selfConn == true)
            {
                // The connection is opened from the application setting. If Open throws,
                // construction fails, and the access object created above is left without a
                // connection. Because selfConn is true, Dispose will dispose this connection
                // later.
                connection = new SqlCeConnection(AppConfiguration.ConnectionString);
                connection.Open();
                qtbl_addr_countAccess.Connection = connection;
            }
        }
        //带参数的构造函数
        public Qtbl_addr_countRules(SqlCeConnection connection)
        {
            // The caller keeps ownership of this connection: selfConn stays false, so Dispose
            // never disposes it.
            qtbl_addr_countAccess = new Qtbl_addr_countAccess();
            this.connection = connection;
            qtbl_addr_countAccess.Connection = this.connection;
        }
        //带参数的构造函数。
        public Qtbl_addr_countRules(SqlCeConnection connection, SqlCeTransaction transaction)
            : this(connection)
        {
            // Runs after the chained constructor has created the access object and given it the
            // connection, so the transaction is attached to an already wired access object.
            this.transaction = transaction;
            qtbl_addr_countAccess.Transaction = this.transaction;
        }
        /// <summary>
        /// 执行与释放或重置非托管资源相关的应用程序定义的任务。
        /// </summary>
        public void Dispose()
        {
            // 必须为 true
            Dispose(true);
            // 通知垃圾回收器已经手动调用了 Dispose 方法，
            // 不必再使用析构函数清理非托管资源了。
            GC.SuppressFinalize(this);
        }
        //指示 Dispose 方法是被用户代码显式调用还是被系统内存管理垃圾回收器的终结器隐式调用。
        //如果是被显式调用的，托管和非托管资源可以被释放。
        //如果是被隐式调用的，只有非托管的资源可以被释放。
        private bool disposed = false;
        /// <summary>
        /// The disposed flag makes repeated calls do nothing further, so the access object and any
        /// self-opened connection are released at most once. The flag is set even when neither
        /// release happens.
        /// </summary>
        private void Dispose(bool disposing)
        {
            // 检查是否已经 Dispose 过了
            if (!this.disposed)
            {
                //如果是被显式调用，则释放托管和非托管的资源。
                if (disposing)
                {
                    // Only on an explicit Dispose; on the finalizer path the access object is left
                    // alone.
                    qtbl_addr_countAccess.Dispose();
                }
                //释放非托管的资源
                //如果有连接，则释放连接资源
                if (selfConn && connection != null)
                    connection.Dispose();
            }
            //表示 Dispose 方法是否已经被调用过
            disposed = true;
        }
        /// <summary>
        /// Runs only if Dispose was never called, since Dispose suppresses finalization. It passes
        /// false so the access object is not touched.
        /// </summary>
        ~Qtbl_addr_countRules()
        {
            Dispose(false);
        }
        //增加记录
        public bool Add()
        {
            // Builds a fresh typed dataset, fills one new row from all fourteen fields and hands
            // it to the access object's Insert. Any exception is rethrown, so the method returns
            // true or throws, never false.
            bool boolReturn = false;
            Qtbl_addr_countData dsInsert = new PRIVENIX.Common.Data.Qtbl_addr_countData();
            try
            {
                // Only Tables[0] is used; NewRow gives the row that table's schema and any column
                // default values before the fields overwrite them.
                DataRow drNew = dsInsert.Tables[0].NewRow();
                drNew["WorkType"] = worktype;
                drNew["BoomLength"] = boomlength;
                drNew["JibAngle"] = jibangle;
                drNew["DataCount"] = datacount;
                drNew["W0"] = w0;
                drNew["JibLength"] = jiblength;
                drNew["StartAddress"] = startaddress;
                drNew["BodyworkWeight"] = bodyworkweight;
                drNew["TowerLength"] = towerlength;
                drNew["SwerveWeight"] = swerveweight;
                drNew["FixWeight"] = fixweight;
                drNew["Fall"] = fall;
                drNew["TowerAngle"] = towerangle;
                drNew["SuperRadius"] = superradius;
                // Rows.Add puts the row in the Added state before the dataset is passed on.
                dsInsert.Tables[0].Rows.Add(drNew);
                // The ID is then read from drNew itself, not fetched by a new query, so it is
                // whatever that row object holds once Insert returns. If the column is still
                // DBNull, Convert.ToInt32 throws and the exception reaches the caller.
                qtbl_addr_countAccess.Insert(dsInsert);
                //得到自增的ID值
                id = Convert.ToInt32(drNew["ID"]);
                boolReturn = true;
            }
            catch (Exception ex)
            {
                throw (ex);
            }
            return boolReturn;
        }
        //添加记录，不用自动增长列，该列也要添加
        public bool Insert()
        {
            // Identical to Add except that the row goes to the access object's InsertDefault. The
            // copied fields and the ID read-back are the same, so any difference in behaviour lies
            // in that access method.
            bool boolReturn = false;
            Qtbl_addr_countData dsInsert = new PRIVENIX.Common.Data.Qtbl_addr_countData();
            try
            {
                DataRow drNew = dsInsert.Tables[0].NewRow();
                drNew["WorkType"] = worktype;
                drNew["BoomLength"] = boomlength;
                drNew["JibAngle"] = jibangle;
                drNew["DataCount"] = datacount;
                drNew["W0"] = w0;
                drNew["JibLength"] = jiblength;
                drNew["StartAddress"] = startaddress;
                drNew["BodyworkWeight"] = bodyworkweight;
                drNew["TowerLength"] = towerlength;
                drNew["SwerveWeight"] = swerveweight;
                drNew["FixWeight"] = fixweight;
                drNew["Fall"] = fall;
                drNew["TowerAngle"] = towerangle;
                drNew["SuperRadius"] = superradius;
                dsInsert.Tables[0].Rows.Add(drNew);
                // As in Add, id is taken from drNew after this call returns, and a DBNull ID makes
                // the conversion throw.
                qtbl_addr_countAccess.InsertDefault(dsInsert);
                //得到自增的ID值
                id = Convert.ToInt32(drNew["ID"]);
                boolReturn = true;
            }
            catch (Exception ex)
            {
                throw (ex);
            }
            return boolReturn;
        }
        //获得全部记录
        public Qtbl_addr_countData GetRowAll()
        {
            // Delegates with three empty strings and returns null instead of an empty dataset when
            // no rows come back. Callers must check for null before reading Tables[0].
            try
            {
                Qtbl_addr_countData dsTemp = qtbl_addr_countAccess.GetRowAll("", "", "");
                if (dsTemp.Tables[0].Rows.Count > 0)
                    return dsTemp;
                else
                    return null;
            }
            catch (Exception ex)
            {
                throw (ex);
            }
        }
        //Qtbl_addr_count指定选列
        public Qtbl_addr_countData GetRowAll(string topcount, string whereList, string orderList)
        {
            // The three strings reach the access object unchanged; as with the other overloads,
            // zero rows yields null.
            try
            {
                Qtbl_addr_countData dsTemp;
                dsTemp = qtbl_addr_countAccess.GetRowAll(topcount, whereList, orderList);
                if (dsTemp.Tables[0].Rows.Count > 0)
                    return dsTemp;
                else
                    return null;
            }
            catch (Exception ex)
            {
                throw (ex);
            }
        }
        //Select语句得到的数据
        public DataSet GetRowAll(string strSQL)
        {
            // Takes a whole SQL statement and returns an untyped DataSet. Only the first table's
            // row count decides between returning the data and returning null.
            try
            {
                DataSet dsTemp;
                dsTemp = qtbl_addr_countAccess.GetRowAll(strSQL);
                if (dsTemp.Tables[0].Rows.Count > 0)
                    return dsTemp;
                else
                    return null;
            }
            catch (Exception ex)
            {
                throw (ex);
            }
        }
        //根据ID取得一行记录的信息
        public bool GetRow(int ID)
        {
            // Loads the row with the given ID into the fields and returns true. If no row is
            // found, it returns false and leaves every field, including id, as it was. Each column
            // is converted to double, and ID to int, with DBNull mapped to 0: a stored 2.5 gives
            // 2.5, a NULL gives 0.
            bool boolReturn = false;
            try
            {
                Qtbl_addr_countData dsTemp = qtbl_addr_countAccess.GetRow(ID);

                // Only the first returned row is read; any further rows are ignored.
                if (dsTemp.Tables[0].Rows.Count > 0)
                {
                    //取得该记录
                    DataRow drReturn = dsTemp.Tables[0].Rows[0];
                    if (drReturn["WorkType"] == System.DBNull.Value)
                        worktype = 0;
                    else
                        worktype = Convert.ToDouble(drReturn["WorkType"]);
                    if (drReturn["BoomLength"] == System.DBNull.Value)
                        boomlength = 0;
                    else
                        boomlength = Convert.ToDouble(drReturn["BoomLength"]);
                    if (drReturn["JibAngle"] == System.DBNull.Value)
                        jibangle = 0;
                    else
                        jibangle = Convert.ToDouble(drReturn["JibAngle"]);
                    if (drReturn["DataCount"] == System.DBNull.Value)
                        datacount = 0;
                    else
                        datacount = Convert.ToDouble(drReturn["DataCount"]);
                    if (drReturn["W0"] == System.DBNull.Value)
                        w0 = 0;
                    else
                        w0 = Convert.ToDouble(drReturn["W0"]);
                    if (drReturn["JibLength"] == System.DBNull.Value)
                        jiblength = 0;
                    else
                        jiblength = Convert.ToDouble(drReturn["JibLength"]);
                    if (drReturn["StartAddress"] == System.DBNull.Value)
                        startaddress = 0;
                    else
                        startaddress = Convert.ToDouble(drReturn["StartAddress"]);
                    // ID is read back too, so after a successful load the id field equals the
                    // stored ID. If that ID is 7, a following Modify() rewrites row 7.
                    if (drReturn["ID"] == System.DBNull.Value)
                        id = 0;
                    else
                        id = Convert.ToInt32(drReturn["ID"]);
                    if (drReturn["BodyworkWeight"] == System.DBNull.Value)
                        bodyworkweight = 0;
                    else
                        bodyworkweight = Convert.ToDouble(drReturn["BodyworkWeight"]);
                    if (drReturn["TowerLength"] == System.DBNull.Value)
                        towerlength = 0;
                    else
                        towerlength = Convert.ToDouble(drReturn["TowerLength"]);
                    if (drReturn["SwerveWeight"] == System.DBNull.Value)
                        swerveweight = 0;
                    else
                        swerveweight = Convert.ToDouble(drReturn["SwerveWeight"]);
                    if (drReturn["FixWeight"] == System.DBNull.Value)
                        fixweight = 0;
                    else
                        fixweight = Convert.ToDouble(drReturn["FixWeight"]);
                    if (drReturn["Fall"] == System.DBNull.Value)
                        fall = 0;
                    else
                        fall = Convert.ToDouble(drReturn["Fall"]);
                    if (drReturn["TowerAngle"] == System.DBNull.Value)
                        towerangle = 0;
                    else
                        towerangle = Convert.ToDouble(drReturn["TowerAngle"]);
                    if (drReturn["SuperRadius"] == System.DBNull.Value)
                        superradius = 0;
                    else
                        superradius = Convert.ToDouble(drReturn["SuperRadius"]);
                    boolReturn = true;
                }
            }
            catch (Exception ex)
            {
                throw (ex);
            }
            return boolReturn;
        }

        //修改记录
        public bool Modify()
        {
            // Re-reads the row whose ID is in the id field, overwrites all fourteen columns with
            // the current field values and passes the dataset to Update. Any field never loaded or
            // set is written as 0. If no row has that ID an exception is thrown, so the method
            // returns true or throws, never false.
            bool boolReturn = false;
            try
            {
                Qtbl_addr_countData dsTemp = qtbl_addr_countAccess.GetRow(id);

                if (dsTemp.Tables[0].Rows.Count > 0)
                {
                    //取得该记录
                    DataRow drModify = dsTemp.Tables[0].Rows[0];

                    // BeginEdit and EndEdit group the fourteen assignments, so they are committed
                    // together and the row moves to the Modified state once.
                    drModify.BeginEdit();
                    drModify["WorkType"] = worktype;
                    drModify["BoomLength"] = boomlength;
                    drModify["JibAngle"] = jibangle;
                    drModify["DataCount"] = datacount;
                    drModify["W0"] = w0;
                    drModify["JibLength"] = jiblength;
                    drModify["StartAddress"] = startaddress;
                    drModify["BodyworkWeight"] = bodyworkweight;
                    drModify["TowerLength"] = towerlength;
                    drModify["SwerveWeight"] = swerveweight;
                    drModify["FixWeight"] = fixweight;
                    drModify["Fall"] = fall;
                    drModify["TowerAngle"] = towerangle;
                    drModify["SuperRadius"] = superradius;
                    drModify.EndEdit();
                    // The dataset came from GetRow on the access object, so the row carries its
                    // original values alongside the new ones.
                    qtbl_addr_countAccess.Update(dsTemp);
                    boolReturn = true;
                }
                else
                {
                    throw new Exception("该条记录不存在！");
                }
            }
            catch (Exception ex)
            {
                throw (ex);
            }
            return boolReturn;
        }

        //删除记录
        public bool Delete(int ID)
        {
            // Uses the ID parameter, not the id field, and leaves all fields untouched. The row is
            // fetched, marked deleted in the dataset, then passed to the access object. A missing
            // ID throws instead of returning false.
            bool boolReturn = false;
            try
            {
                Qtbl_addr_countData dsTemp = qtbl_addr_countAccess.GetRow(ID);

                if (dsTemp.Tables[0].Rows.Count > 0)
                {
                    //取得该记录
                    DataRow drDelete = dsTemp.Tables[0].Rows[0];
                    // Delete() on a fetched row only flags it as Deleted inside the dataset; the
                    // following access call is what receives the flagged row.
                    drDelete.Delete();
                    qtbl_addr_countAccess.Delete(dsTemp);
                    boolReturn = true;
                }
                else
                {
                    throw new Exception("该条记录不存在！");
                }
            }
            catch (Exception ex)
            {
                throw (ex);
            }
            return boolReturn;
        }

        //根据ID取得一行记录的信息
        public bool GetRowByIdentity(int ID)
        {
            // Same field loading and DBNull-to-0 rules as GetRow, but the row comes from the
            // access object's GetRowByIdentity. Returns false with the fields unchanged when
            // nothing is found.
            bool boolReturn = false;
            try
            {
                Qtbl_addr_countData dsTemp = qtbl_addr_countAccess.GetRowByIdentity(ID);

                if (dsTemp.Tables[0].Rows.Count > 0)
                {
                    //取得该记录
                    DataRow drReturn = dsTemp.Tables[0].Rows[0];
                    if (drReturn["WorkType"] == System.DBNull.Value)
                        worktype = 0;
                    else
                        worktype = Convert.ToDouble(drReturn["WorkType"]);
                    if (drReturn["BoomLength"] == System.DBNull.Value)
                        boomlength = 0;
                    else
                        boomlength = Convert.ToDouble(drReturn["BoomLength"]);
                    if (drReturn["JibAngle"] == System.DBNull.Value)
                        jibangle = 0;
                    else
                        jibangle = Convert.ToDouble(drReturn["JibAngle"]);
                    if (drReturn["DataCount"] == System.DBNull.Value)
                        datacount = 0;
                    else
                        datacount = Convert.ToDouble(drReturn["DataCount"]);
                    if (drReturn["W0"] == System.DBNull.Value)
                        w0 = 0;
                    else
                        w0 = Convert.ToDouble(drReturn["W0"]);
                    if (drReturn["JibLength"] == System.DBNull.Value)
                        jiblength = 0;
                    else
                        jiblength = Convert.ToDouble(drReturn["JibLength"]);
                    if (drReturn["StartAddress"] == System.DBNull.Value)
                        startaddress = 0;
                    else
                        startaddress = Convert.ToDouble(drReturn["StartAddress"]);
                    if (drReturn["ID"] == System.DBNull.Value)
                        id = 0;
                    else
                        id = Convert.ToInt32(drReturn["ID"]);
                    if (drReturn["BodyworkWeight"] == System.DBNull.Value)
                        bodyworkweight = 0;
                    else
                        bodyworkweight = Convert.ToDouble(drReturn["BodyworkWeight"]);
                    if (drReturn["TowerLength"] == System.DBNull.Value)
                        towerlength = 0;
                    else
                        towerlength = Convert.ToDouble(drReturn["TowerLength"]);
                    if (drReturn["SwerveWeight"] == System.DBNull.Value)
                        swerveweight = 0;
                    else
                        swerveweight = Convert.ToDouble(drReturn["SwerveWeight"]);
                    if (drReturn["FixWeight"] == System.DBNull.Value)
                        fixweight = 0;
                    else
                        fixweight = Convert.ToDouble(drReturn["FixWeight"]);
                    if (drReturn["Fall"] == System.DBNull.Value)
                        fall = 0;
                    else
                        fall = Convert.ToDouble(drReturn["Fall"]);
                    if (drReturn["TowerAngle"] == System.DBNull.Value)
                        towerangle = 0;
                    else
                        towerangle = Convert.ToDouble(drReturn["TowerAngle"]);
                    if (drReturn["SuperRadius"] == System.DBNull.Value)
                        superradius = 0;
                    else
                        superradius = Convert.ToDouble(drReturn["SuperRadius"]);
                    boolReturn = true;
                }
            }
            catch (Exception ex)
            {
                throw (ex);
            }
            return boolReturn;
        }

        //修改记录
        public bool ModifyByIdentity()
        {
            // Same steps as Modify, paired with GetRowByIdentity and UpdateByIdentity. The target
            // row again comes from the id field, and a missing row throws.
            bool boolReturn = false;
            try
            {
                Qtbl_addr_countData dsTemp = qtbl_addr_countAccess.GetRowByIdentity(id);

                if (dsTemp.Tables[0].Rows.Count > 0)
                {
                    //取得该记录
                    DataRow drModify = dsTemp.Tables[0].Rows[0];

                    drModify.BeginEdit();
                    drModify["WorkType"] = worktype;
                    drModify["BoomLength"] = boomlength;
                    drModify["JibAngle"] = jibangle;
                    drModify["DataCount"] = datacount;
                    drModify["W0"] = w0;
                    drModify["JibLength"] = jiblength;
                    drModify["StartAddress"] = startaddress;
                    drModify["BodyworkWeight"] = bodyworkweight;
                    drModify["TowerLength"] = towerlength;
                    drModify["SwerveWeight"] = swerveweight;
                    drModify["FixWeight"] = fixweight;
                    drModify["Fall"] = fall;
                    drModify["TowerAngle"] = towerangle;
                    drModify["SuperRadius"] = superradius;
                    drModify.EndEdit();
                    qtbl_addr_countAccess.UpdateByIdentity(dsTemp);
                    boolReturn = true;
                }
                else
                {
                    throw new Exception("该条记录不存在！");
                }
            }
            catch (Exception ex)
            {
                throw (ex);
            }
            return boolReturn;
        }

        //删除记录
        public bool DeleteByIdentity(int ID)
        {
            // Mirrors Delete but uses the ByIdentity access methods. The ID parameter selects the
            // row, and the fields are not changed.
            bool boolReturn = false;
            try
            {
                Qtbl_addr_countData dsTemp = qtbl_addr_countAccess.GetRowByIdentity(ID);

                if (dsTemp.Tables[0].Rows.Count > 0)
                {
                    //取得该记录
                    DataRow drDelete = dsTemp.Tables[0].Rows[0];
                    drDelete.Delete();
                    qtbl_addr_countAccess.DeleteByIdentity(dsTemp);
                    boolReturn = true;
                }
                else
                {
                    throw new Exception("该条记录不存在！");
                }
            }
            catch (Exception ex)
            {
                throw (ex);
            }
            return boolReturn;
        }
    }
}

/*
 * Keeps one record of the Qtbl_super_jibheavy table in twelve private fields exposed as
 * properties, and moves it to and from the database through a Qtbl_super_jibheavyAccess object.
 * Add, Insert, Modify and ModifyByIdentity copy the eleven non-ID fields into a DataRow of a
 * Qtbl_super_jibheavyData set and hand that set to the access object. GetRow and GetRowByIdentity
 * copy the first returned row back into the fields, turning DBNull into 0. Modify and
 * ModifyByIdentity find their row by the current ID field, so a read or an Add normally has to set
 * ID first. The connection and optional transaction are passed on to the access object, and
 * Dispose releases that object plus a connection only when this class opened it.
 */
using System;
using System.Data;
using System.Data.SqlServerCe;

using PRIVENIX.DataAccess;
using PRIVENIX.Common;
using PRIVENIX.Common.Data;

namespace PRIVENIX.BusinessRules
{
    /// <summary>
    /// Qtbl_super_jibheavy的业务规则类。
    /// </summary>
    public class Qtbl_super_jibheavyRules : System.IDisposable
    {
        /// <summary>
        /// R_30属性。
        /// </summary>
        public double R_30 { get { return r_30; } set { r_30 = value; } }
        /// <summary>
        /// BoomLength属性。
        /// </summary>
        public double BoomLength { get { return boomlength; } set { boomlength = value; } }
        /// <summary>
        /// JibLength属性。
        /// </summary>
        public double JibLength { get { return jiblength; } set { jiblength = value; } }
        /// <summary>
        /// R_10属性。
        /// </summary>
        public double R_10 { get { return r_10; } set { r_10 = value; } }
        /// <summary>
        /// RearWeight属性。
        /// </summary>
        public double RearWeight { get { return rearweight; } set { rearweight = value; } }
        /// <summary>
        /// BodyWork属性。
        /// </summary>
        public double BodyWork { get { return bodywork; } set { bodywork = value; } }
        /// <summary>
        /// Angle_10属性。
        /// </summary>
        public double Angle_10 { get { return angle_10; } set { angle_10 = value; } }
        /// <summary>
        /// ID属性。
        /// </summary>
        public int ID { get { return id; } set { id = value; } }
        /// <summary>
        /// SuperWeight属性。
        /// </summary>
        public double SuperWeight { get { return superweight; } set { superweight = value; } }
        /// <summary>
        /// Range属性。
        /// </summary>
        public double Range { get { return range; } set { range = value; } }
        /// <summary>
        /// SuperRadius属性。
        /// </summary>
        public double SuperRadius { get { return superradius; } set { superradius = value; } }
        /// <summary>
        /// Angle_30属性。
        /// </summary>
        public double Angle_30 { get { return angle_30; } set { angle_30 = value; } }


        /// <summary>
        /// 数据库连接属性。
        /// </summary>
        public SqlCeConnection Connection
        {
            // Write-only: there is no getter, so callers cannot read back the connection through
            // this property.
            set
            {
                connection = value;
                // Forwarding is what makes the new connection take effect, because every database
                // call in this class goes through the access object rather than using the field
                // directly.
                qtbl_super_jibheavyAccess.Connection = connection;
            }
        }
        /// <summary>
        /// 数据库事务设置属性（当使用数据库事务时，需要在创建此类之后设置事务属性）。
        /// </summary>
        public SqlCeTransaction Transaction
        {
            set
            {
                // Set this after the connection, since the transaction is only forwarded here and
                // the access object needs both to run inside it.
                transaction = value;
                qtbl_super_jibheavyAccess.Transaction = transaction;
            }
        }


        // 数据成员
        private double r_30 = 0;
        /// <summary>
        /// These backing fields hold the current record; all of them start at 0 and are overwritten
        /// by GetRow, GetRowByIdentity or by the property setters.
        /// </summary>
        private double boomlength = 0;
        private double jiblength = 0;
        private double r_10 = 0;
        private double rearweight = 0;
        private double bodywork = 0;
        private double angle_10 = 0;
        /// <summary>
        /// Holds the key of the current record; Modify, ModifyByIdentity read it, and Add and
        /// Insert overwrite it with the value read back from the inserted row.
        /// </summary>
        private int id = 0;
        private double superweight = 0;
        private double range = 0;
        private double superradius = 0;
        private double angle_30 = 0;

        // 操作类
        private Qtbl_super_jibheavyAccess qtbl_super_jibheavyAccess = null;

        // 数据库连接
        private SqlCeConnection connection = null;
        private SqlCeTransaction transaction = null;
        /// <summary>
        /// True only when the constructor opened its own connection; Dispose uses it to decide
        /// whether the connection belongs to this object.
        /// </summary>
        private bool selfConn = false;

        // Track whether Dispose has been called.
        private bool disposed = false;


        #region 构造函数

        /// <summary>
        /// 子类的默认构造函数。
        /// </summary>
        public Qtbl_super_jibheavyRules() : this(false) { }
        /// <summary>
        /// 子类的默认构造函数。
        /// </summary>
        /// <param name="selfConn">是否自建连接。</param>
        public Qtbl_super_jibheavyRules(bool selfConn)
        {
            // The access object is created before any connection is set, so with selfConn false it
            // has no connection until the Connection property is assigned.
            qtbl_super_jibheavyAccess = new Qtbl_super_jibheavyAccess();
            this.selfConn = selfConn;
            if (this.selfConn)
            {
                // A self-created connection is opened immediately and stays open until Dispose, so
                // every later call on this object reuses it.
                connection = new SqlCeConnection(AppConfiguration.ConnectionString);

                connection.Open();
                qtbl_super_jibheavyAccess.Connection = connection;
            }
        }
        /// <summary>
        /// 子类的相应构造函数。
        /// </summary>
        public Qtbl_super_jibheavyRules(SqlCeConnection connection)
        {
            qtbl_super_jibheavyAccess = new Qtbl_super_jibheavyAccess();
            this.connection = connection;
            // A caller-supplied connection is used as it is, without being opened here, and is not
            // disposed by this class because selfConn stays false.
            qtbl_super_jibheavyAccess.Connection = this.connection;
        }
        /// <summary>
        /// 子类的相应构造函数。
        /// </summary>
        public Qtbl_super_jibheavyRules(SqlCeConnection connection, SqlCeTransaction transaction) : this(connection)
        {
            // Chains to the connection constructor first, so the access object already has its
            // connection when the transaction is attached.
            this.transaction = transaction;
            qtbl_super_jibheavyAccess.Transaction = this.transaction;
        }

        #endregion


        #region 释放资源

        ///<summary>
        ///执行与释放或重置非托管资源相关的应用程序定义的任务。
        ///</summary>
        public void Dispose()
        {
            // 必须为true
            Dispose(true);
            // 通知垃圾回收器不再调用终结器
            System.GC.SuppressFinalize(this);
        }

        ///<summary>
        /// 清理所用资源。
        ///</summary>
        ///<param name="disposing">释放非托管资源代码。</param>
        private void Dispose(bool disposing)
        {
            // The disposed flag makes a second Dispose call, or the finalizer after an explicit
            // Dispose, do nothing.
            if (!this.disposed)
            {
                // The access object is disposed only on the explicit Dispose path; from the
                // finalizer (disposing false) it is left alone.
                if (disposing)
                {
                    // Release managed resources
                    qtbl_super_jibheavyAccess.Dispose();
                }

                // Only a connection opened by this object is disposed; one passed into a
                // constructor stays open for its owner.
                if (selfConn && connection != null)  // 如果是自建连接
                {
                    // Release unmanaged resources.
                    connection.Dispose();
                }

            }
            this.disposed = true;
        }

        ///<summary>
        /// Use C# destructor syntax for finalization code.
        ///</summary>
        ///<remarks>
        /// This destructor will run only if the Dispose method 
        ///   does not get called.
        /// It gives your base class the opportunity to finalize.
        /// Do not provide destructors in types derived from this class.
        ///</remarks>
        ~Qtbl_super_jibheavyRules()
        {
            // Do not re-create Dispose clean-up code here.
            // Calling Dispose(false) is optimal for readability and maintainability.
            Dispose(false);
        }

        #endregion


        #region 数据处理及取值

        /// <summary>
        /// 增加一条记录。
        /// 原始的标识值被更改为新增记录的真实标识值。
        /// </summary>
        /// <returns>
        /// 成功返回true
        /// </returns>
        public bool Add()
        {
            bool actionResult = false;

            // A fresh typed data set is built per call; its first table supplies the column layout
            // for the new row.
            Qtbl_super_jibheavyData ds = new Qtbl_super_jibheavyData();
            try
            {
                // NewRow only creates a detached row with the table's columns; it is not part of
                // the table until Rows.Add below.
                DataRow workRow = ds.Tables[0].NewRow();

                // ID is not assigned here, so the column keeps whatever default the typed table
                // gives it until the insert fills it in.
                workRow["R_30"] = r_30;
                workRow["BoomLength"] = boomlength;
                workRow["JibLength"] = jiblength;
                workRow["R_10"] = r_10;
                workRow["RearWeight"] = rearweight;
                workRow["BodyWork"] = bodywork;
                workRow["Angle_10"] = angle_10;
                workRow["SuperWeight"] = superweight;
                workRow["Range"] = range;
                workRow["SuperRadius"] = superradius;
                workRow["Angle_30"] = angle_30;

                // Adding the row puts it in the Added state, which is what the access object's
                // insert works from.
                ds.Tables[0].Rows.Add(workRow);

                // The same DataRow instance is read after this call, so the identity can only come
                // back if the insert writes it into this row.
                qtbl_super_jibheavyAccess.Insert(ds);

                // 获取最新插入的标识。当Insert方法返回成功后，可以取此属性。
                id = Convert.ToInt32(workRow["ID"]);
                
                // The method either returns true or throws; any failure above ends up in the catch
                // and is rethrown.
                actionResult = true;
            }
            catch (Exception ex)
            {
                throw ex;		// 处理过的异常抛出来
            }

            return actionResult;
        }

        /// <summary>
        /// 根据主键插入一条记录。其中主键为预先指定的固定非空非零的数值。
        /// </summary>
        /// <returns></returns>
        public bool Insert()
        {
            bool actionResult = false;

            // Same steps as Add, including reading ID back from the row; the only difference is
            // that the set is handed to InsertDefault instead of Insert.
            Qtbl_super_jibheavyData ds = new Qtbl_super_jibheavyData();
            try
            {
                DataRow workRow = ds.Tables[0].NewRow();

                workRow["R_30"] = r_30;
                workRow["BoomLength"] = boomlength;
                workRow["JibLength"] = jiblength;
                workRow["R_10"] = r_10;
                workRow["RearWeight"] = rearweight;
                workRow["BodyWork"] = bodywork;
                workRow["Angle_10"] = angle_10;
                workRow["SuperWeight"] = superweight;
                workRow["Range"] = range;
                workRow["SuperRadius"] = superradius;
                workRow["Angle_30"] = angle_30;

                ds.Tables[0].Rows.Add(workRow);

                // After this call the ID field is replaced with the row's ID value, so it ends up
                // as whatever InsertDefault leaves in the row.
                qtbl_super_jibheavyAccess.InsertDefault(ds);

                // 获取最新插入的标识。当Insert方法返回成功后，可以取此属性。
                id = Convert.ToInt32(workRow["ID"]);
                
                actionResult = true;
            }
            catch (Exception ex)
            {
                throw ex;		// 处理过的异常抛出来
            }

            return actionResult;
        }

        /// <summary>
        /// 获取所有行。
        /// </summary>
        /// <returns>
        /// 有结果返回DataSet，无结果返回null
        /// </returns>
        public Qtbl_super_jibheavyData GetRowAll()
        {
            try
            {
                // Passing three empty strings means no row limit, no filter and no ordering, as
                // documented on the overload below.
                Qtbl_super_jibheavyData ds = qtbl_super_jibheavyAccess.GetRowAll("", "", "");
                // An empty result is reported as null rather than an empty set, so callers must
                // test for null before using Tables.
                if (ds.Tables[0].Rows.Count == 0)
                    return null;

                return ds;
            }
            catch (Exception ex)
            {
                throw ex;		// 处理过的异常抛出来
            }
        }

        /// <summary>
        /// 获取所有行。
        /// </summary>
        /// <param name="topcount">
        /// 只输出最前面几行数据。
        /// <br/>主信息
        /// <br/>{空字符串}表示输出所有行
        /// </param>
        /// <param name="whereList">
        /// 查询的条件。
        /// <br/>主信息
        /// <br/>{空字符串}表示无条件
        /// </param>
        /// <param name="orderList">
        /// 排序标识。
        /// <br/>主信息
        /// <br/>{空字符串}表示无排序要求
        /// </param>
        /// <returns>
        /// 有结果返回DataSet，无结果返回null
        /// </returns>
        public Qtbl_super_jibheavyData GetRowAll(string topcount, string whereList, string orderList)
        {
            try
            {
                // The three strings are passed straight to the access object; this method adds
                // nothing beyond the empty-result check.
                Qtbl_super_jibheavyData ds = qtbl_super_jibheavyAccess.GetRowAll(topcount, whereList, orderList);
                if (ds.Tables[0].Rows.Count == 0)
                    return null;

                return ds;
            }
            catch (Exception ex)
            {
                throw ex;		// 处理过的异常抛出来
            }
        }

        /// <summary>
        /// 获取所有行。
        /// </summary>
        /// <param name="strSQL">
        /// 查询语句。
        /// </param>
        /// <returns>
        /// 有结果返回DataSet，无结果返回null
        /// </returns>
        public DataSet GetRowAll(string strSQL)
        {
            try
            {
                // Takes a full query text and returns a plain DataSet rather than the typed set,
                // but applies the same null-on-empty rule.
                DataSet ds = qtbl_super_jibheavyAccess.GetRowAll(strSQL);
                if (ds.Tables[0].Rows.Count == 0)
                    return null;

                return ds;
            }
            catch (Exception ex)
            {
                throw ex;		// 处理过的异常抛出来
            }
        }

        /// <summary>
        /// 查询一条记录。
        /// </summary>
        /// <param name="ID">
        /// 查询条件。主键 ID是int型
        /// </param>
        /// <returns>
        /// 成功返回true
        /// </returns>
        public bool GetRow(int ID)
        {
            bool actionResult = false;

            try
            {
                // The parameter ID shadows the property of the same name; the lookup uses the
                // argument, and the field id is only set from the returned row.
                Qtbl_super_jibheavyData ds = qtbl_super_jibheavyAccess.GetRow(ID);
                // When no row matches, the method returns false and every field keeps its previous
                // value, so stale data from an earlier read remains.
                if (ds.Tables[0].Rows.Count > 0)
                {
                    // Only the first row is used even if the lookup returns more than one.
                    DataRow workRow = ds.Tables[0].Rows[0];

                    // Each column is mapped the same way: DBNull becomes 0, anything else goes
                    // through Convert; for example a stored RearWeight of 12.5 sets rearweight to
                    // 12.5, and a NULL R_30 sets r_30 to 0.
                    if (workRow["R_30"] == System.DBNull.Value)
						r_30 = 0;
					else r_30 = Convert.ToDouble(workRow["R_30"]);
					if (workRow["BoomLength"] == System.DBNull.Value)
						boomlength = 0;
					else boomlength = Convert.ToDouble(workRow["BoomLength"]);
					if (workRow["JibLength"] == System.DBNull.Value)
						jiblength = 0;
					else jiblength = Convert.ToDouble(workRow["JibLength"]);
					if (workRow["R_10"] == System.DBNull.Value)
						r_10 = 0;
					else r_10 = Convert.ToDouble(workRow["R_10"]);
					if (workRow["RearWeight"] == System.DBNull.Value)
						rearweight = 0;
					else rearweight = Convert.ToDouble(workRow["RearWeight"]);
					if (workRow["BodyWork"] == System.DBNull.Value)
						bodywork = 0;
					else bodywork = Convert.ToDouble(workRow["BodyWork"]);
					if (workRow["Angle_10"] == System.DBNull.Value)
						angle_10 = 0;
					else angle_10 = Convert.ToDouble(workRow["Angle_10"]);
					// ID is also read back from the row, so after a successful GetRow(7) the id
					// field is 7 and a later Modify targets that record.
					if (workRow["ID"] == System.DBNull.Value)
						id = 0;
					else id = Convert.ToInt32(workRow["ID"]);
					if (workRow["SuperWeight"] == System.DBNull.Value)
						superweight = 0;
					else superweight = Convert.ToDouble(workRow["SuperWeight"]);
					if (workRow["Range"] == System.DBNull.Value)
						range = 0;
					else range = Convert.ToDouble(workRow["Range"]);
					if (workRow["SuperRadius"] == System.DBNull.Value)
						superradius = 0;
					else superradius = Convert.ToDouble(workRow["SuperRadius"]);
					if (workRow["Angle_30"] == System.DBNull.Value)
						angle_30 = 0;
					else angle_30 = Convert.ToDouble(workRow["Angle_30"]);


                    actionResult = true;
                }
            }
            catch (Exception ex)
            {
                throw ex;		// 处理过的异常抛出来
            }

            return actionResult;
        }

        /// <summary>
        /// 修改一条记录。
        /// </summary>
        /// <returns>成功返回true</returns>
        public bool Modify()
        {
            bool actionResult = false;

            try
            {
                // The record is located by the id field, not by a parameter, so the fields must
                // already describe an existing record, for example after GetRow.
                Qtbl_super_jibheavyData ds = qtbl_super_jibheavyAccess.GetRow(id);
                if (ds.Tables[0].Rows.Count > 0)
                {
                    DataRow workRow = ds.Tables[0].Rows[0];

                    // BeginEdit and EndEdit group the eleven assignments into one edit, so the row
                    // moves to Modified once rather than per column.
                    workRow.BeginEdit();
                    // ID is not written, so the key of the fetched row is kept and only the data
                    // columns change.
                    workRow["R_30"] = r_30;
                    workRow["BoomLength"] = boomlength;
                    workRow["JibLength"] = jiblength;
                    workRow["R_10"] = r_10;
                    workRow["RearWeight"] = rearweight;
                    workRow["BodyWork"] = bodywork;
                    workRow["Angle_10"] = angle_10;
                    workRow["SuperWeight"] = superweight;
                    workRow["Range"] = range;
                    workRow["SuperRadius"] = superradius;
                    workRow["Angle_30"] = angle_30;
                    workRow.EndEdit();

                    // The whole fetched set, with its one modified row, is passed to the access
                    // object to write back.
                    qtbl_super_jibheavyAccess.Update(ds);

                    actionResult = true;
                }
                else
                {
                    // A missing record is turned into an exception, so this method never returns
                    // false; the message text is the one callers will see.
                    throw new System.Exception("该条记录不存在！");
                }
            }
            catch (Exception ex)
            {
                throw ex;		// 处理过的异常抛出来
            }

            return actionResult;
        }

        /// <summary>
        /// 删除一条记录。
        /// <br/>
        /// 先调用GetRow查询一条记录，再删除。
        /// </summary>
        /// <param name='ID'>删除条件。主键 ID是int型</param>
        /// <returns>成功返回true</returns>
        public bool Delete(int ID)
        {
            bool actionResult = false;

            try
            {
                // Delete uses its argument and ignores the id field, so the object's current
                // record is not needed and its fields are not changed.
                Qtbl_super_jibheavyData ds = qtbl_super_jibheavyAccess.GetRow(ID);
                if (ds.Tables[0].Rows.Count > 0)
                {
                    DataRow workRow = ds.Tables[0].Rows[0];

                    // Marks the fetched row as Deleted inside the data set only; nothing leaves
                    // the database until the access call on the next line.
                    workRow.Delete();

                    qtbl_super_jibheavyAccess.Delete(ds);			// 两次Delete遍历同一行，先时表格状态至为Deleted，再行物理删除

                    actionResult = true;
                }
                else
                {
                    // As in Modify, a missing row throws instead of returning false.
                    throw new System.Exception("该条记录不存在！");
                }
            }
            catch (Exception ex)
            {
                throw ex;		// 处理过的异常抛出来
            }

            return actionResult;
        }

        /// <summary>
        /// 根据标识的唯一值处理一条记录的查询。
        /// </summary>
        /// <param name="ID">
        /// 查询条件。
        /// </param>
        /// <returns>
        /// 成功返回true
        /// </returns>
        public bool GetRowByIdentity(int ID)
        {
            bool actionResult = false;

            try
            {
                // Identical to GetRow except that it asks the access object for GetRowByIdentity;
                // the column mapping and the false-on-missing rule are the same.
                Qtbl_super_jibheavyData ds = qtbl_super_jibheavyAccess.GetRowByIdentity(ID);
                if (ds.Tables[0].Rows.Count > 0)
                {
                    DataRow workRow = ds.Tables[0].Rows[0];

                    // DBNull maps to 0 and other values go through Convert, exactly as in GetRow,
                    // so a NULL column and a stored 0 are indistinguishable afterwards.
                    if (workRow["R_30"] == System.DBNull.Value)
						r_30 = 0;
					else r_30 = Convert.ToDouble(workRow["R_30"]);
					if (workRow["BoomLength"] == System.DBNull.Value)
						boomlength = 0;
					else boomlength = Convert.ToDouble(workRow["BoomLength"]);
					if (workRow["JibLength"] == System.DBNull.Value)
						jiblength = 0;
					else jiblength = Convert.ToDouble(workRow["JibLength"]);
					if (workRow["R_10"] == System.DBNull.Value)
						r_10 = 0;
					else r_10 = Convert.ToDouble(workRow["R_10"]);
					if (workRow["RearWeight"] == System.DBNull.Value)
						rearweight = 0;
					else rearweight = Convert.ToDouble(workRow["RearWeight"]);
					if (workRow["BodyWork"] == System.DBNull.Value)
						bodywork = 0;
					else bodywork = Convert.ToDouble(workRow["BodyWork"]);
					if (workRow["Angle_10"] == System.DBNull.Value)
						angle_10 = 0;
					else angle_10 = Convert.ToDouble(workRow["Angle_10"]);
					// The id field is refreshed from the row, so ModifyByIdentity can follow this
					// call without setting ID by hand.
					if (workRow["ID"] == System.DBNull.Value)
						id = 0;
					else id = Convert.ToInt32(workRow["ID"]);
					if (workRow["SuperWeight"] == System.DBNull.Value)
						superweight = 0;
					else superweight = Convert.ToDouble(workRow["SuperWeight"]);
					if (workRow["Range"] == System.DBNull.Value)
						range = 0;
					else range = Convert.ToDouble(workRow["Range"]);
					if (workRow["SuperRadius"] == System.DBNull.Value)
						superradius = 0;
					else superradius = Convert.ToDouble(workRow["SuperRadius"]);
					if (workRow["Angle_30"] == System.DBNull.Value)
						angle_30 = 0;
					else angle_30 = Convert.ToDouble(workRow["Angle_30"]);


                    actionResult = true;
                }
            }
            catch (Exception ex)
            {
                throw ex;		// 处理过的异常抛出来
            }

            return actionResult;
        }

        /// <summary>
        /// 根据标识的唯一值处理一条记录的修改。
        /// </summary>
        /// <returns>
        /// 成功返回true
        /// </returns>
        public bool ModifyByIdentity()
        {
            bool actionResult = false;

            try
            {
                // Like Modify, the lookup uses the id field, so call GetRowByIdentity or set ID
                // first.
                Qtbl_super_jibheavyData ds = qtbl_super_jibheavyAccess.GetRowByIdentity(id);
                if (ds.Tables[0].Rows.Count > 0)
                {
                    DataRow workRow = ds.Tables[0].Rows[0];

                    // The same eleven columns as in Modify are written inside one edit; ID stays
                    // as fetched.
                    workRow.BeginEdit();
                    workRow["R_30"] = r_30;
                    workRow["BoomLength"] = boomlength;
                    workRow["JibLength"] = jiblength;
                    workRow["R_10"] = r_10;
                    workRow["RearWeight"] = rearweight;
                    workRow["BodyWork"] = bodywork;
                    workRow["Angle_10"] = angle_10;
                    workRow["SuperWeight"] = superweight;
                    workRow["Range"] = range;
                    workRow["SuperRadius"] = superradius;
                    workRow["Angle_30"] = angle_30;
                    workRow.EndEdit();

                    // The update goes through UpdateByIdentity instead of Update; apart from that
                    // this method matches Modify step for step.
                    qtbl_super_jibheavyAccess.UpdateByIdentity(ds);

                    actionResult = true;
                }
                else
                {
                    // A missing record raises an exception, so the only normal return value is
                    // true.
                    throw new System.Exception("该条记录不存在！");
                }
            }
            catch (Exception ex)
            {
                throw ex;		// 处理过的异常抛出来
            }

            return actionResult;
        }

        /// <summary>
        /// 根据标识的唯一值删除一条记录。
        /// 先调用GetRowByIdentity查询一条记录，再删除。
        /// </summary>
        /// <param name='ID'>
        /// 要删除的行所在的唯一标识。主键 ID是int型
        /// </param>
        /// <returns>
        /// 成功返回true
        /// </returns>
        public bool DeleteByIdentity(int ID)
        {
            bool actionResult = false;

            try
            {
                // Uses the argument, not the id field, to find the row; the object's fields are
                // left untouched.
                Qtbl_super_jibheavyData ds = qtbl_super_jibheavyAccess.GetRowByIdentity(ID);
                if (ds.Tables[0].Rows.Count > 0)
                {
                    DataRow workRow = ds.Tables[0].Rows[0];

                    // The row is only marked Deleted here; the access call below performs the
                    // database delete.
                    workRow.Delete();

                    qtbl_super_jibheavyAccess.DeleteByIdentity(ds);			// 两次Delete遍历同一行，先时表格状态至为Deleted，再行物理删除

                    actionResult = true;
                }
                else
                {
                    // Throws when no row has the given identity, so false is never returned.
                    throw new System.Exception("该条记录不存在！");
                }
            }
            catch (Exception ex)
            {
                throw ex;		// 处理过的异常抛出来
            }

            return actionResult;
        }

        #endregion
    }
}

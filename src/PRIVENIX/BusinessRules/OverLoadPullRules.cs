/*
 * Holds one record's seventeen values in fields and exposes them as properties. It moves them
 * between those fields and an OverLoadPullData data set through an OverLoadPullAccess object. Add,
 * Insert and Modify copy the fields into a row and hand the set to the access object; GetRow
 * copies the first returned row back into the fields. So properties are set before a write and
 * read after GetRow. A connection and an optional transaction reach the access object through a
 * constructor or the write-only setters, and with selfConn true the object opens its own
 * connection and disposes it in Dispose.
 */
using System;
using System.Data;
using System.Data.SqlServerCe;

using PRIVENIX.Common;
using PRIVENIX.Common.Data;
using PRIVENIX.DataAccess;

namespace PRIVENIX.BusinessRules
{
	public class OverLoadPullRules : IDisposable
	{
        #region	Private properties

        /// <summary>
        /// Each of these fields backs one column of the same name; the write methods copy all of
        /// them into a row and GetRow overwrites all of them from one.
        /// </summary>
        private double boomangle = 0;
        private double installangle = 0;
        private double jiblength = 0;
        private string createtime = "";
        private double boomlength = 0;
        private double superweight = 0;
        private double swerveweight = 0;
        private double bodyweight = 0;
        private double towerangle = 0;
        private double q = 0;
        private double w = 0;
        private double worknum = 0;
        private double radius = 0;
        private double sfr = 0;
        private double perc = 0;
        private double superradius = 0;
        private double sfl = 0;

        #endregion

        #region	Protected properties
        /// <summary>
        /// Created in every constructor, so the Connection and Transaction setters and all data
        /// methods can rely on it being non-null until Dispose.
        /// </summary>
        private OverLoadPullAccess overLoadPullAccess = null;
		private SqlCeConnection connection = null;
        private SqlCeTransaction transaction = null;
		/// <summary>
		/// True only when the constructor opened the connection itself; Dispose uses it to decide
		/// whether the connection is disposed here or left to its owner.
		/// </summary>
		private bool selfConn = false;
		/// <summary>
		/// Guards Dispose so that a second call, or the finalizer after an explicit Dispose, does
		/// nothing.
		/// </summary>
		private bool disposed = false;
        #endregion

        #region	Public Properties

		/// <summary>
		/// The public properties are plain pass-throughs to the fields, with no validation or
		/// change tracking; values take effect only on the next Add, Insert or Modify.
		/// </summary>
		public double BoomAngle
		{
            get
            {
                return boomangle;
            }
            set
            {
                boomangle = value;
            }
        }
		public double InstallAngle
		{
            get
            {
                return installangle;
            }
            set
            {
                installangle = value;
            }
        }
		public double JibLength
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
		public string CreateTime
		{
            get
            {
                return createtime;
            }
            set
            {
                createtime = value;
            }
        }
		public double BoomLength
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
		public double SuperWeight
		{
            get
            {
                return superweight;
            }
            set
            {
                superweight = value;
            }
        }
		public double SwerveWeight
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
		public double BodyWeight
		{
            get
            {
                return bodyweight;
            }
            set
            {
                bodyweight = value;
            }
        }
		public double TowerAngle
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
		public double Q
		{
            get
            {
                return q;
            }
            set
            {
                q = value;
            }
        }
		public double W
		{
            get
            {
                return w;
            }
            set
            {
                w = value;
            }
        }
		public double WorkNum
		{
            get
            {
                return worknum;
            }
            set
            {
                worknum = value;
            }
        }
		public double Radius
		{
            get
            {
                return radius;
            }
            set
            {
                radius = value;
            }
        }
		public double SFR
		{
            get
            {
                return sfr;
            }
            set
            {
                sfr = value;
            }
        }
		public double Perc
		{
            get
            {
                return perc;
            }
            set
            {
                perc = value;
            }
        }
		public double SuperRadius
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
		public double SFL
		{
            get
            {
                return sfl;
            }
            set
            {
                sfl = value;
            }
        }
		/// <summary>
		/// Write-only; it stores the connection and forwards it at once to the access object, so
		/// both use the same connection. It does not change selfConn.
		/// </summary>
		public SqlCeConnection Connection
		{
            set
            {
                connection = value;
                overLoadPullAccess.Connection = connection;
            }
        }
        /// <summary>
        /// Write-only; the transaction is forwarded to the access object the same way as the
        /// connection.
        /// </summary>
        public SqlCeTransaction Transaction
        {
            set
            {
                transaction = value;
                overLoadPullAccess.Transaction = transaction;
            }
        }
        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Chains to the bool constructor with false, so no connection is opened; one can be
        /// supplied later through the Connection property.
        /// </summary>
        public OverLoadPullRules()
            : this(false)
        {
        }

        /// <summary>
        /// With selfConn true, a connection is built from AppConfiguration.ConnectionString, opened
        /// immediately and handed to the access object, and this instance then owns it.
        /// </summary>
        public OverLoadPullRules(bool selfConn)
		{
            overLoadPullAccess = new OverLoadPullAccess();

			this.selfConn = selfConn;
			if (this.selfConn)
			{
                connection = new SqlCeConnection(AppConfiguration.ConnectionString);
				connection.Open();
                overLoadPullAccess.Connection = connection;
			}
		}
        /// <summary>
        /// Uses a caller's connection; selfConn stays false, so Dispose leaves this connection open
        /// for its owner.
        /// </summary>
        public OverLoadPullRules(SqlCeConnection connection)
		{
            overLoadPullAccess = new OverLoadPullAccess();

            this.connection = connection;
            overLoadPullAccess.Connection = this.connection;
		}

        /// <summary>
        /// Reuses the connection constructor, then attaches the transaction to the access object so
        /// its calls run inside it.
        /// </summary>
        public OverLoadPullRules(SqlCeConnection connection, SqlCeTransaction transaction)
            : this(connection)
        {
            this.transaction = transaction;
            overLoadPullAccess.Transaction = this.transaction;
        }

		/// <summary>
		/// SuppressFinalize is called after cleanup so the finalizer does not repeat it.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		/// <summary>
		/// With disposing true the access object is disposed as well; the connection field is
		/// disposed only when selfConn is true, and the disposed flag is then set in every case so
		/// later calls skip all of it.
		/// </summary>
		private void Dispose(bool disposing)
		{
			if (!this.disposed)
			{
				if (disposing)
				{
                    overLoadPullAccess.Dispose();
				}

				if ((this.selfConn) && (connection!=null))
				{
                    connection.Dispose();
				}
			}
			this.disposed = true;
		}
		/// <summary>
		/// Runs only if Dispose was never called and passes false, so the access object is not
		/// touched from the finalizer.
		/// </summary>
		~OverLoadPullRules()
		{
			Dispose(false);
		}

        #endregion
        #region	Public methods

		/// <summary>
		/// Builds a new one-row OverLoadPullData from the seventeen fields and passes it to the
		/// access object's Insert. The result becomes true only after Insert returns, and any
		/// exception is rethrown, so false is never returned.
		/// </summary>
		public bool Add() 
		{
			bool result = false;

            OverLoadPullData overLoadPullData = new OverLoadPullData();

			try
			{
                DataRow newRow = overLoadPullData.Tables[0].NewRow();

                newRow["BoomAngle"] = boomangle;
                newRow["InstallAngle"] = installangle;
                newRow["JibLength"] = jiblength;
                newRow["CreateTime"] = createtime;
                newRow["BoomLength"] = boomlength;
                newRow["SuperWeight"] = superweight;
                newRow["SwerveWeight"] = swerveweight;
                newRow["BodyWeight"] = bodyweight;
                newRow["TowerAngle"] = towerangle;
                newRow["Q"] = q;
                newRow["W"] = w;
                newRow["WorkNum"] = worknum;
                newRow["Radius"] = radius;
                newRow["SFR"] = sfr;
                newRow["Perc"] = perc;
                newRow["SuperRadius"] = superradius;
                newRow["SFL"] = sfl;

                overLoadPullData.Tables[0].Rows.Add(newRow);
                overLoadPullAccess.Insert(overLoadPullData);
                result = true;
			}
			catch(Exception Ex)
			{
				throw Ex;
			}
			return result;
		}
		/// <summary>
		/// Fills the row exactly as Add does; the only difference is that the set goes to the
		/// access object's InsertDefault instead of Insert.
		/// </summary>
		public bool Insert()
		{
			bool result = false;

            OverLoadPullData overLoadPullData = new OverLoadPullData();
			try
			{
                DataRow newRow = overLoadPullData.Tables[0].NewRow();

                newRow["BoomAngle"] = boomangle;
                newRow["InstallAngle"] = installangle;
                newRow["JibLength"] = jiblength;
                newRow["CreateTime"] = createtime;
                newRow["BoomLength"] = boomlength;
                newRow["SuperWeight"] = superweight;
                newRow["SwerveWeight"] = swerveweight;
                newRow["BodyWeight"] = bodyweight;
                newRow["TowerAngle"] = towerangle;
                newRow["Q"] = q;
                newRow["W"] = w;
                newRow["WorkNum"] = worknum;
                newRow["Radius"] = radius;
                newRow["SFR"] = sfr;
                newRow["Perc"] = perc;
                newRow["SuperRadius"] = superradius;
                newRow["SFL"] = sfl;

                overLoadPullData.Tables[0].Rows.Add(newRow);
                overLoadPullAccess.InsertDefault(overLoadPullData);

                result = true;
			}
			catch(Exception Ex)
			{
				throw Ex;
			}
			return result;
		}
        /// <summary>
        /// 获取所有行
        /// </summary>
        /// <returns></returns>
        public OverLoadPullData GetRowAll()
        {
            // Delegates to the three-argument access call with empty arguments.
            try
            {
                OverLoadPullData overLoadPullData = overLoadPullAccess.GetRowAll("", "", "");
                // An empty result is turned into null rather than an empty set, so callers must
                // check for null before using Tables.
                if (overLoadPullData.Tables[0].Rows.Count > 0)
                    return overLoadPullData;
                else
                    return null;
            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }

        /// <summary>
        /// 获取所有行
        /// </summary>
        /// <returns></returns>
        public OverLoadPullData GetRowAll(string topcount, string whereList, string orderList)
        {
            try
            {
                // The top count, where and order strings are passed through unchanged to the
                // access object.
                OverLoadPullData overLoadPullData = overLoadPullAccess.GetRowAll(topcount, whereList, orderList);
                // As with the parameterless overload, null is returned when no rows come back.
                if (overLoadPullData.Tables[0].Rows.Count > 0)
                    return overLoadPullData;
                else
                    return null;
            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }

        /// <summary>
        /// 获取所有行
        /// </summary>
        /// <returns></returns>
        public DataSet GetRowAll(string strSQL)
        {
            try
            {
                // The SQL text goes straight to the access object, and the result is a plain
                // DataSet rather than an OverLoadPullData.
                DataSet ds = overLoadPullAccess.GetRowAll(strSQL);
                // A set with no rows in its first table yields null.
                if (ds.Tables[0].Rows.Count > 0)
                    return ds;
                else
                    return null;
            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }
		/// <summary>
		/// Fills the fields from the first row returned by the access object's GetRow and returns
		/// true. With no rows it returns false and leaves every field at its previous value.
		/// </summary>
		public bool GetRow()
		{
			bool result = false;

			try
			{
                OverLoadPullData overLoadPullData = overLoadPullAccess.GetRow();

                if (overLoadPullData.Tables[0].Rows.Count >0)
				{
                    DataRow newRow = overLoadPullData.Tables[0].Rows[0];

                    if (newRow["BoomAngle"] == DBNull.Value)
                        boomangle = 0;
                    else
                        boomangle = System.Convert.ToDouble(newRow["BoomAngle"]);
                    if (newRow["InstallAngle"] == DBNull.Value)
                        installangle = 0;
                    else
                        installangle = System.Convert.ToDouble(newRow["InstallAngle"]);
                    if (newRow["JibLength"] == DBNull.Value)
                        jiblength = 0;
                    else
                        jiblength = System.Convert.ToDouble(newRow["JibLength"]);
                    // Unlike the numeric columns, CreateTime is converted with Convert.ToString
                    // without a DBNull check.
                    createtime = System.Convert.ToString(newRow["CreateTime"]);
                    if (newRow["BoomLength"] == DBNull.Value)
                        boomlength = 0;
                    else
                        boomlength = System.Convert.ToDouble(newRow["BoomLength"]);
                    if (newRow["SuperWeight"] == DBNull.Value)
                        superweight = 0;
                    else
                        superweight = System.Convert.ToDouble(newRow["SuperWeight"]);
                    if (newRow["SwerveWeight"] == DBNull.Value)
                        swerveweight = 0;
                    else
                        swerveweight = System.Convert.ToDouble(newRow["SwerveWeight"]);
                    if (newRow["BodyWeight"] == DBNull.Value)
                        bodyweight = 0;
                    else
                        bodyweight = System.Convert.ToDouble(newRow["BodyWeight"]);
                    if (newRow["TowerAngle"] == DBNull.Value)
                        towerangle = 0;
                    else
                        towerangle = System.Convert.ToDouble(newRow["TowerAngle"]);
                    if (newRow["Q"] == DBNull.Value)
                        q = 0;
                    else
                        q = System.Convert.ToDouble(newRow["Q"]);
                    if (newRow["W"] == DBNull.Value)
                        w = 0;
                    else
                        w = System.Convert.ToDouble(newRow["W"]);
                    if (newRow["WorkNum"] == DBNull.Value)
                        worknum = 0;
                    else
                        worknum = System.Convert.ToDouble(newRow["WorkNum"]);
                    if (newRow["Radius"] == DBNull.Value)
                        radius = 0;
                    else
                        radius = System.Convert.ToDouble(newRow["Radius"]);
                    if (newRow["SFR"] == DBNull.Value)
                        sfr = 0;
                    else
                        sfr = System.Convert.ToDouble(newRow["SFR"]);
                    if (newRow["Perc"] == DBNull.Value)
                        perc = 0;
                    else
                        perc = System.Convert.ToDouble(newRow["Perc"]);
                    if (newRow["SuperRadius"] == DBNull.Value)
                        superradius = 0;
                    else
                        superradius = System.Convert.ToDouble(newRow["SuperRadius"]);
                    if (newRow["SFL"] == DBNull.Value)
                        sfl = 0;
                    else
                        sfl = System.Convert.ToDouble(newRow["SFL"]);

                    result = true;
				}
			}
			catch(Exception Ex)
			{
				throw Ex;
			}
			
			return result;
		}
		/// <summary>
		/// Reads the current row through the access object's GetRow and, if one exists, overwrites
		/// all seventeen columns of the first row with the field values before sending the set back
		/// through Update.
		/// </summary>
		public bool Modify()
		{
			bool result = false;

			try
			{
				// 检测该记录是否存在;
                OverLoadPullData overLoadPullData = overLoadPullAccess.GetRow();

                if (overLoadPullData.Tables[0].Rows.Count > 0)
				{
                    DataRow newRow = overLoadPullData.Tables[0].Rows[0];

                    // BeginEdit and EndEdit group the seventeen assignments into one edit, so the
                    // row's values are committed together and it ends up marked as modified for
                    // Update.
                    newRow.BeginEdit();
                    newRow["BoomAngle"] = boomangle;
                    newRow["InstallAngle"] = installangle;
                    newRow["JibLength"] = jiblength;
                    newRow["CreateTime"] = createtime;
                    newRow["BoomLength"] = boomlength;
                    newRow["SuperWeight"] = superweight;
                    newRow["SwerveWeight"] = swerveweight;
                    newRow["BodyWeight"] = bodyweight;
                    newRow["TowerAngle"] = towerangle;
                    newRow["Q"] = q;
                    newRow["W"] = w;
                    newRow["WorkNum"] = worknum;
                    newRow["Radius"] = radius;
                    newRow["SFR"] = sfr;
                    newRow["Perc"] = perc;
                    newRow["SuperRadius"] = superradius;
                    newRow["SFL"] = sfl;
                    newRow.EndEdit();

                    // Update receives the whole set, which holds the one edited row.
                    overLoadPullAccess.Update(overLoadPullData);

                    result = true;
				}
				else
				{
					// A missing record raises an exception instead of returning false, so callers
					// see failure only as an exception.
					throw new Exception("该条记录不存在！");
				}
			}
			catch(Exception Ex)
			{
				throw Ex;
			}
			return result;
		}
		/// <summary>
		/// Removes the first row returned by the access object's GetRow; like Modify, it throws
		/// when no row exists and otherwise returns true.
		/// </summary>
		public bool Delete()
		{
			bool result = false;
			try
			{
				// 检测该记录是否存在;
                OverLoadPullData overLoadPullData = overLoadPullAccess.GetRow();

                if (overLoadPullData.Tables[0].Rows.Count > 0)
				{
                    DataRow newRow = overLoadPullData.Tables[0].Rows[0];

                    // Delete marks the row as deleted inside the set rather than removing it from
                    // the collection, so the access object's Delete can still find the row it must
                    // remove.
                    newRow.Delete();

                    overLoadPullAccess.Delete(overLoadPullData);
                    result = true;
				}
				else
				{
					throw new Exception("该条记录不存在！");
				}
			}
			catch(Exception Ex)
			{
				throw Ex;
			}
			return result;
		}
        #endregion

	}
}

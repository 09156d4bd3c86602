/*
 * Manages lock records for paying phones in the DBConnectionStr database through stored
 * procedures. Two methods clear expired locks, one by paying phone and one by transaction id, and
 * return the procedure's @Result and @ErrMessage. Two others read a single lock record into a
 * LockRecord, one by phone and one by transaction id. RechargePreparer and RechargeInterface call
 * ClearTimeOutByPayPhone before QueryValideLockRecordByPayPhone, so the lookup runs after that
 * phone's expired locks have been cleared. Each method opens and closes its own connection.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using Microsoft.ApplicationBlocks.MCSChina.DataAccess;

namespace Microsoft.ZJVNET.BusinessLogic.Business
{
	/// <summary>
	/// LockOperator 的摘要说明。
	/// </summary>
	internal class LockOperator:ILockOperator
	{
        /// <summary>
        /// Read from configuration each time a LockOperator is created; if the setting is absent
        /// the value is null.
        /// </summary>
        string strDbCon = System.Configuration.ConfigurationSettings.AppSettings["DBConnectionStr"];

		public LockOperator()
		{
		}

        public int ClearTimeOutByPayPhone(string payPhone,out string errorMessage)
        {
            errorMessage = "";

            SqlConnection conn = new SqlConnection(strDbCon);
            try
            {
                conn.Open();
                string spSql = "Up_EBI_ClearTimeOutByPayPhone";
                SqlCommand cmdCall = new SqlCommand(spSql, conn);

                cmdCall.CommandType = CommandType.StoredProcedure;

                // The phone is sent as VarChar(20); SqlClient cuts longer input values to the
                // parameter size.
                cmdCall.Parameters.Add("@PayPhone", SqlDbType.VarChar, 20).Value = payPhone;
                cmdCall.Parameters.Add("@ErrMessage", SqlDbType.VarChar, 255);
                cmdCall.Parameters.Add("@Result", SqlDbType.Int);

                cmdCall.Parameters["@ErrMessage"].Direction = ParameterDirection.Output;
                cmdCall.Parameters["@Result"].Direction = ParameterDirection.Output;

                cmdCall.CommandTimeout = 50;
                cmdCall.ExecuteNonQuery();

                int result = Convert.IsDBNull(cmdCall.Parameters["@Result"].Value) ? -1 : Convert.ToInt32(cmdCall.Parameters["@Result"].Value);
                string eMessage = Convert.IsDBNull(cmdCall.Parameters["@ErrMessage"].Value) ? "" : cmdCall.Parameters["@ErrMessage"].Value.ToString();
                errorMessage = eMessage;

                return result;
                    
            }
            catch (System.Exception e)
            {
                throw e;
            }
            finally
            {
                // Closes the connection on every exit path, including when Open or ExecuteNonQuery
                // throws.
                if (conn.State == ConnectionState.Open)conn.Close();
            }
        
        }

        /// <summary>
        /// Returns null when the procedure yields no row or more than one row, and a filled
        /// LockRecord when exactly one row comes back. Callers treat null, or a Lockid of 0 or
        /// less, as no valid lock.
        /// </summary>
        public LockRecord QueryValideLockRecordByPayPhone(string payPhone)
        {
            LockRecord l = new LockRecord();
           
            //方法调用用的存储过程名字
            string spSql = "Up_EBI_QueryLockRecordByPayPhone";

            //存储过程参数
            SqlParameter[] psalesAd = 
            {
                new SqlParameter("@PayPhone",SqlDbType.VarChar,20)
            };
            psalesAd[0].Value = payPhone;

            try
            {
                DataSet ds = SqlHelper.ExecuteDataset(strDbCon, CommandType.StoredProcedure, spSql, psalesAd);
                // Only Tables[0] is checked. Two matching rows give null just as zero rows do.
                if (ds == null || ds.Tables[0].Rows.Count != 1) return null;

                // Lockid and payfee go through Convert.ToInt32 and the two times through
                // Convert.ToDateTime, so a DBNull in those columns throws. DBNull in the string
                // columns becomes empty text.
                l.Lockid = Convert.ToInt32(ds.Tables[0].Rows[0]["Lockid"]);
                l.Transactionid = ds.Tables[0].Rows[0]["transactionid"].ToString();
                l.Userid = ds.Tables[0].Rows[0]["Userid"].ToString();
                l.Payphone = ds.Tables[0].Rows[0]["payphone"].ToString();
                l.Paytype = ds.Tables[0].Rows[0]["Paytype"].ToString();
                l.Payfee = Convert.ToInt32(ds.Tables[0].Rows[0]["payfee"]);
                l.Paydes = ds.Tables[0].Rows[0]["Paydes"].ToString();
                l.Lockstatus = ds.Tables[0].Rows[0]["lockstatus"].ToString();
                l.Locktime =Convert.ToDateTime(ds.Tables[0].Rows[0]["locktime"]);
                l.Expiretime = Convert.ToDateTime(ds.Tables[0].Rows[0]["expiretime"]);
                l.Ipaddress = ds.Tables[0].Rows[0]["ipaddress"].ToString();
                l.Remark = ds.Tables[0].Rows[0]["remark"].ToString();
                l.Payphonecity = ds.Tables[0].Rows[0]["payphonecity"].ToString();

            }

            catch (System.Exception e)
            {
                throw e;
            }
            return l;
        }

        public int ClearTimeOutByTransactionid(string transactionid, out string errorMessage)
        {
            errorMessage = "";

            SqlConnection conn = new SqlConnection(strDbCon);
            try
            {
                conn.Open();
                string spSql = "Up_EBI_ClearTimeOutByTransactionid";
                SqlCommand cmdCall = new SqlCommand(spSql, conn);

                cmdCall.CommandType = CommandType.StoredProcedure;

                cmdCall.Parameters.Add("@Transactionid", SqlDbType.VarChar, 40).Value = transactionid;
                cmdCall.Parameters.Add("@ErrMessage", SqlDbType.VarChar, 255);
                cmdCall.Parameters.Add("@Result", SqlDbType.Int);

                cmdCall.Parameters["@ErrMessage"].Direction = ParameterDirection.Output;
                cmdCall.Parameters["@Result"].Direction = ParameterDirection.Output;

                cmdCall.CommandTimeout = 50;
                cmdCall.ExecuteNonQuery();

                int result = Convert.IsDBNull(cmdCall.Parameters["@Result"].Value) ? -1 : Convert.ToInt32(cmdCall.Parameters["@Result"].Value);
                string eMessage = Convert.IsDBNull(cmdCall.Parameters["@ErrMessage"].Value) ? "" : cmdCall.Parameters["@ErrMessage"].Value.ToString();
                errorMessage = eMessage;

                return result;

            }
            catch (System.Exception e)
            {
                throw e;
            }
            finally
            {
                if (conn.State == ConnectionState.Open) conn.Close();
            }
        }

        /// <summary>
        /// Reads the same columns as QueryValideLockRecordByPayPhone, but from
        /// Up_EBI_QueryLockRecordByTransactionid. It likewise returns null unless exactly one row
        /// comes back; RealTimeConBillManager reaches it through ChargeFactory.
        /// </summary>
        public LockRecord QueryLockRecordByTransactionid(string transactionid)
        {
            LockRecord l = new LockRecord();

            //方法调用用的存储过程名字
            string spSql = "Up_EBI_QueryLockRecordByTransactionid";

            //存储过程参数
            SqlParameter[] psalesAd = 
            {
                new SqlParameter("@Transactionid",SqlDbType.VarChar,40)
            };
            psalesAd[0].Value = transactionid;

            try
            {
                DataSet ds = SqlHelper.ExecuteDataset(strDbCon, CommandType.StoredProcedure, spSql, psalesAd);
                if (ds == null || ds.Tables[0].Rows.Count != 1) return null;

                l.Lockid = Convert.ToInt32(ds.Tables[0].Rows[0]["Lockid"]);
                l.Transactionid = ds.Tables[0].Rows[0]["transactionid"].ToString();
                l.Userid = ds.Tables[0].Rows[0]["Userid"].ToString();
                l.Payphone = ds.Tables[0].Rows[0]["payphone"].ToString();
                l.Paytype = ds.Tables[0].Rows[0]["Paytype"].ToString();
                l.Payfee = Convert.ToInt32(ds.Tables[0].Rows[0]["payfee"]);
                l.Paydes = ds.Tables[0].Rows[0]["Paydes"].ToString();
                l.Lockstatus = ds.Tables[0].Rows[0]["lockstatus"].ToString();
                l.Locktime = Convert.ToDateTime(ds.Tables[0].Rows[0]["locktime"]);
                l.Expiretime = Convert.ToDateTime(ds.Tables[0].Rows[0]["expiretime"]);
                l.Ipaddress = ds.Tables[0].Rows[0]["ipaddress"].ToString();
                l.Remark = ds.Tables[0].Rows[0]["remark"].ToString();
                l.Payphonecity = ds.Tables[0].Rows[0]["payphonecity"].ToString();

            }

            catch (System.Exception e)
            {
                throw e;
            }
            return l;
        }

    }
}

/*
 * Settles recharge transactions one at a time and looks up their records. DoConBillRealTime asks
 * the remoting bill server whether a transaction has a matching bill, and marks the recharge
 * successful only when there is a match. Otherwise it returns 1 and changes nothing.
 * GetLogRecordByTransactionid reads a record directly through Up_EBI_GetLogRecordByTransactionid.
 * QueryLockRecordByTransactionid hands the lookup to the lock operator created by ChargeFactory.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using Microsoft.ApplicationBlocks.MCSChina.DataAccess;

namespace Microsoft.ZJVNET.BusinessLogic.Business
{
	/// <summary>
	/// RealTimeConBillManager 的摘要说明。
	/// </summary>
	public class RealTimeConBillManager
    {

        private string strDbCon = System.Configuration.ConfigurationSettings.AppSettings["DBConnectionStr"];

		public RealTimeConBillManager()
		{
		}

        /// <summary>
        /// Fills a LockRecord from exactly one row, like the lock operator's queries, but from a
        /// separate procedure. Zero or several rows give null, and a DBNull in Lockid, payfee,
        /// locktime or expiretime throws.
        /// </summary>
        public LockRecord GetLogRecordByTransactionid(string transactionid)
        {
            LockRecord l = new LockRecord();

            //方法调用用的存储过程名字
            string spSql = "Up_EBI_GetLogRecordByTransactionid";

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

        /// <summary>
        /// Creates an ILockOperator through ChargeFactory and passes its result, including null,
        /// straight back.
        /// </summary>
        public LockRecord QueryLockRecordByTransactionid(string transactionid)
        {
            try
            {
                ILockOperator lockOp = ChargeFactory.CreateLockOperator();

                return lockOp.QueryLockRecordByTransactionid(transactionid);
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Never marks a failure. A match returns the status from SetRechargeSuccess; any other
        /// lookup result returns 1, with errmsg from the bill query.
        /// </summary>
        public int DoConBillRealTime(string transactionid, out string errmsg)
        {

            try
            {
                errmsg = "";
                IConBillOperator co = ChargeFactory.CreateConBillOperator();
                int result = co.ConBillQueryByTransactionid(transactionid, out errmsg);


                //进行进一步的充值处理
                IRechargeDealor irdealor =ChargeFactory.CreateRechargeDealor();

                int resultStatus = -1;
                // For example, a lookup result of 0 calls SetRechargeSuccess and returns its
                // result, while 2 or -1 skips the update.
                if (result == 0)//匹配水单，更新充值成功
                {
                    resultStatus = irdealor.SetRechargeSuccess(transactionid, out errmsg);     
                    return resultStatus;
                }

                // This fixed 1 for no match is distinct from the -1 that SetRechargeSuccess
                // returns when its @Result is DBNull.
                return 1;

            }

            catch (Exception e)
            {
                throw e;
            }

        }
    }
}

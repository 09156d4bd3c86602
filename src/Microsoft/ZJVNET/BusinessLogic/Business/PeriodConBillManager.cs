/*
 * Reconciles recharges against bills, using the DBConnectionStr database. It can list recharge
 * locks through Up_EBI_QueryRechargeLockReaded and clear every expired lock in one call. It also
 * settles one transaction: DoPeriodConBill asks the bill server, through the remoting
 * ConBillOperator, whether a matching bill exists. It then marks the recharge as succeeded or
 * failed through the recharge dealor created by ChargeFactory.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using Microsoft.ApplicationBlocks.MCSChina.DataAccess;

namespace Microsoft.ZJVNET.BusinessLogic.Business
{
	/// <summary>
	/// PeriodConBillManager 的摘要说明。
	/// </summary>
	public class PeriodConBillManager
    {

        private string strDbCon = System.Configuration.ConfigurationSettings.AppSettings["DBConnectionStr"];

		public PeriodConBillManager()
		{
		}

        /// <summary>
        /// Returns SqlHelper's DataSet as is, without checking for null or for empty tables;
        /// callers must handle both.
        /// </summary>
        public DataSet QueryRechargeLockReaded()
        {
            string spSql = "Up_EBI_QueryRechargeLockReaded";

            try
            {
                return SqlHelper.ExecuteDataset(strDbCon, CommandType.StoredProcedure, spSql);

            }
            catch (System.Exception e)
            {
                throw e;
            }
        }


        public int ClearAllTimeOut(out string errorMessage)
        {
            errorMessage = "";

            SqlConnection conn = new SqlConnection(strDbCon);
            try
            {
                conn.Open();
                string spSql = "Up_EBI_ClearAllTimeOut";
                SqlCommand cmdCall = new SqlCommand(spSql, conn);

                cmdCall.CommandType = CommandType.StoredProcedure;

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
        /// Unlike DoConBillRealTime, every outcome other than a match marks the recharge as failed.
        /// That includes -1 from a DBNull result and any error code from the server. The value
        /// returned is the status from whichever update ran.
        /// </summary>
        public int DoPeriodConBill(string transactionid, out string errmsg)
        {

            try
            {
                errmsg = "";
                IConBillOperator co = ChargeFactory.CreateConBillOperator();
                // The errmsg from this query is overwritten by the update call below, so only the
                // update's message reaches the caller.
                int result = co.ConBillQueryByTransactionid(transactionid, out errmsg);


                //进行进一步的充值处理
                IRechargeDealor irdealor = ChargeFactory.CreateRechargeDealor();

                int resultStatus = -1;
                // A lookup result of 0 counts as a matched bill. For example, 0 leads to
                // SetRechargeSuccess, while 1 or -1 leads to SetRecharegFaile.
                if (result == 0)//匹配水单，更新充值成功
                {
                    resultStatus = irdealor.SetRechargeSuccess(transactionid, out errmsg);
                    return resultStatus;
                }

                //充值失败，处理
                resultStatus = irdealor.SetRecharegFaile(transactionid, out errmsg);
                return resultStatus;

            }

            catch (Exception e)
            {
                throw e;
            }

        }
    }
}

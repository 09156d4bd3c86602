/*
 * Handles the two requests of the recharge interface: a query by paying phone and the confirmation
 * of a charge result. DealQueryRecord clears the phone's expired locks and finds its valid lock
 * record. It marks that record read and returns the transaction, amount and description in a
 * QueryResult. DealComfirmRecord marks a transaction successful only when the reported result is
 * 0. Exceptions inside the main steps of both methods become result codes, with the message placed
 * in the result object.
 */
using System;
using System.Data.SqlClient;
using CommonUtil;
using Microsoft.ApplicationBlocks.MCSChina.DataAccess;
using ErrorHandling;
using Microsoft.ZJVNET.BusinessLogic.Business;



namespace Microsoft.ZJVNET.BusinessLogic.Business
{
    public class RechargeInterface
    {

        /// <summary>
        /// Result codes: -1 for an empty phone, 1 when no valid lock exists, -3 when marking the
        /// record read fails, and -9 when an exception is caught. On success the code is 0 and the
        /// record's fields are copied in.
        /// </summary>
        public QueryResult DealQueryRecord(string payphone)
        {
            QueryResult qr = new QueryResult();

            if (payphone == "")
            {
                qr.Result = -1;
                return qr;
            }
       

            ILockOperator lockOp = ChargeFactory.CreateLockOperator();


            try
            {
                //清理过期锁
                string errmsg = "";
                // Errors while clearing are swallowed, so a failed cleanup does not stop the
                // query.
                lockOp.ClearTimeOutByPayPhone(payphone, out errmsg);
            }
            catch
            {

            }

            try
            {
                LockRecord lr = lockOp.QueryValideLockRecordByPayPhone(payphone);
                // A missing record, or one with a Lockid of 0 or less, means there is nothing to
                // report, so the result is 1.
                if (lr == null || lr.Lockid <= 0)
                {
                    qr.Result = 1;
                    return qr;
                }

                //找到记录，设置记录状态为已读
                IRechargeDealor rdealor = ChargeFactory.CreateRechargeDealor();
                int result = -1;
                string errorMessage="";
                // The record is marked read before its data is returned. If this fails, the caller
                // gets -3 and no transaction id.
                result = rdealor.SetRecharegReaded(lr.Transactionid, out errorMessage);
                if (result != 0)
                {
                    qr.Result = -3;
                    qr.PayDes = errorMessage;
                    return qr;
                }

                qr.Result = 0;
                qr.Transactionid = lr.Transactionid;
                qr.Payfee = lr.Payfee;
                qr.PayDes = lr.Paydes;

                return qr;


            }

            catch (Exception e)
            {
                // Any exception in the lookup or the update becomes -9, with the exception message
                // in PayDes instead of a description.
                qr.Result = -9;
                qr.PayDes = e.Message;
                return qr;

            }


        }

        /// <summary>
        /// Returns Result 0 only when chargeResult is 0 and SetRechargeSuccess returns 0. Every
        /// other case, including any non-zero chargeResult, gives 1.
        /// </summary>
        public ComfirmResult DealComfirmRecord(int chargeResult, string transactionid, string failMsg)
        {

            ComfirmResult cf = new ComfirmResult();



            try
            {
                IRechargeDealor rdealor = ChargeFactory.CreateRechargeDealor();

                string errorMessage = "";
                int result = -1;

                //根据渠道上传的对账结果，进行相应的处理
                if (chargeResult == 0)//渠道充值成功
                {
                    // Only a success is written back. For a non-zero chargeResult no procedure
                    // runs, result stays -1, and Errormsg stays empty.
                    result = rdealor.SetRechargeSuccess(transactionid, out errorMessage);
                }


                if (result == 0)
                {
                    cf.Result = 0;
                    cf.Errormsg = errorMessage;
                }

                else
                {
                    cf.Result = 1;
                    cf.Errormsg = errorMessage;
                }

                return cf;


            }

            catch (Exception e)
            {
                // An exception is reported as 1 with its message, the same code as a failed
                // update.
                cf.Result = 1;
                cf.Errormsg = e.Message;

                return cf;

            }


        }

 

    }	
}

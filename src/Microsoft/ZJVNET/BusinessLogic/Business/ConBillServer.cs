/*
 * Runs the transaction lookup against the charge middle database and holds the steps that check
 * and lock a paying phone before a recharge. ConBillServer derives from MarshalByRefObject, so
 * remoting callers such as ConBillOperator reach it by reference. Its one method calls a stored
 * procedure and maps the output parameters to an int and a message. RechargePreparer clears a
 * phone's expired locks and looks for a valid lock on it, inserts the recharge record through the
 * recharge dealor, and builds 36-character transaction ids.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using Microsoft.ApplicationBlocks.MCSChina.DataAccess;


namespace Microsoft.ZJVNET.BusinessLogic.Business
{
	/// <summary>
	/// ConBillServer 的摘要说明。
	/// </summary>
	public class ConBillServer : MarshalByRefObject, IConBillServer
	{
        /// <summary>
        /// Read from the ChargeMiddleDBConnectionStr setting when the object is created. This is a
        /// different database from the DBConnectionStr used by the lock and recharge classes.
        /// </summary>
        string strDbCon = System.Configuration.ConfigurationSettings.AppSettings["ChargeMiddleDBConnectionStr"];

		public ConBillServer()
		{
		}

        public int ConBillQueryByTransactionid(string transactionid, out string errorMessage)
        {
            errorMessage = "";

            SqlConnection conn = new SqlConnection(strDbCon);
            try
            {
                conn.Open();
                string spSql = "Up_EBI_ConBillQueryByTransactionid";
                SqlCommand cmdCall = new SqlCommand(spSql, conn);

                cmdCall.CommandType = CommandType.StoredProcedure;

                // The 40-character size matches the transaction id parameter in the other
                // procedures, so ids from getTransactionID (36 characters) fit.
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
                // Runs on success and when an exception is thrown, so the connection is closed
                // however the method exits.
                if (conn.State == ConnectionState.Open) conn.Close();
            }
        }
	}

	public class RechargePreparer
    {
    /// <summary>
    /// 验证号码
    /// </summary>
    /// <param name="payphone">输入的手机号</param>
    /// <returns>返回结果-1：--手机号为空或已被锁定；0：验证成功；</returns>
    public int ValidateCallerPhone(string payphone)
    {
        // Only the empty string is rejected here; a null phone goes on to the lock calls below.
        if (payphone == "") return -1;

        ILockOperator lockOp = ChargeFactory.CreateLockOperator();

        try
        {
            //清理过期锁
            string errmsg = "";
            // Expired locks are removed first so that an old lock does not block the phone. Any
            // failure here is ignored and the check goes on.
            lockOp.ClearTimeOutByPayPhone(payphone, out errmsg);
        }
        catch
        {

        }
        try
        {
            LockRecord lr = lockOp.QueryValideLockRecordByPayPhone(payphone);
            // No record, or a record whose Lockid is not positive, means the phone is free, so it
            // passes with 0.
            if (lr == null || lr.Lockid <= 0) return 0;
        }
        catch (Exception e)
        {
            throw e;
        }

        // Reached only when a record with a positive Lockid exists, so the phone is treated as
        // locked.
        return -1;
    }

    /// <summary>
    /// 验证通过后，加锁当前被叫号码
    /// </summary>
    /// <param name="lockRecord">加锁记录</param>
    /// <param name="errmsg">输出参数-加锁时失败的错误信息</param>
    /// <returns>返回0表示成功，-1表示失败 </returns>
    public int LockCallerPhone(LockRecord lockRecord,out string errmsg)
    {

     
        try
        {
            IRechargeDealor rdealor = ChargeFactory.CreateRechargeDealor();

            
            errmsg = "";

            // The insert's result and message from the recharge dealor are passed straight back.
            // The documented 0 and -1 come from the procedure's @Result, which becomes -1 when it
            // is DBNull.
            int result = rdealor.InsertRecharge(lockRecord, out errmsg);

            return result;
       
        }
        catch (Exception e)
        {
            throw e;
        }

    }

    public string getTransactionID(string SPID)
    {
        // Joins SPID, a fixed "555" and the value from Subscription.nextTicks, then forces the
        // result to exactly 36 characters.
        string id = SPID + "555" + Subscription.nextTicks().ToString();
        if (id == null) id = "";
        int j = id.Length;
        // Longer ids are cut to their first 36 characters, and shorter ones are padded with
        // trailing zeros. For example, a 2-character SPID plus 3 plus 18 tick digits gives 23
        // characters, so 13 zeros are appended.
        if (j > 36) id = id.Substring(0, 36);
        else
            if (j < 36)
            {
                string k = new string('0',36-j);
                id = id + k;
            }
        return id;
    }

    }	
}

/*
 * Writes recharge records and moves them through their states in the DBConnectionStr database.
 * InsertRecharge stores a new record built from a LockRecord. SetRecharegReaded marks a record as
 * read when a query finds it. SetRechargeSuccess or SetRecharegFaile settle it after the bill
 * check. Each method opens its own connection, calls one stored procedure, and returns @Result (-1
 * when it is DBNull) with @ErrMessage in the out parameter. Callers treat 0 as success.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using Microsoft.ApplicationBlocks.MCSChina.DataAccess;

namespace Microsoft.ZJVNET.BusinessLogic.Business
{
	/// <summary>
	/// RechargeDealor 的摘要说明。
	/// </summary>
	internal class RechargeDealor:IRechargeDealor
	{

        /// <summary>
        /// Read from the same DBConnectionStr setting as the lock operator each time a
        /// RechargeDealor is created.
        /// </summary>
        string strDbCon = System.Configuration.ConfigurationSettings.AppSettings["DBConnectionStr"];

		public RechargeDealor()
		{
		}

       /// <summary>
       /// lockRecord must not be null. Its fields become the procedure's inputs, and the
       /// procedure's result is returned as is.
       /// </summary>
       public int InsertRecharge(LockRecord lockRecord,out string errorMessage)
       {
           errorMessage = "";

           SqlConnection conn = new SqlConnection(strDbCon);
           try
           {
               conn.Open();
               string spSql = "Up_EBI_InsertRecharge";
               SqlCommand cmdCall = new SqlCommand(spSql, conn);

               cmdCall.CommandType = CommandType.StoredProcedure;

               cmdCall.Parameters.Add("@Transactionid", SqlDbType.VarChar, 40).Value = lockRecord.Transactionid;
               // Userid is sent as 11 characters, Payphone as 20 and Paytype as 2; SqlClient cuts
               // longer input values to these sizes.
               cmdCall.Parameters.Add("@Userid", SqlDbType.VarChar, 11).Value = lockRecord.Userid;
               cmdCall.Parameters.Add("@Payphone", SqlDbType.VarChar, 20).Value = lockRecord.Payphone;
               cmdCall.Parameters.Add("@Paytype", SqlDbType.VarChar, 2).Value = lockRecord.Paytype;
               // The size argument has no effect on a fixed-size Int parameter.
               cmdCall.Parameters.Add("@Payfee", SqlDbType.Int, 8).Value = lockRecord.Payfee;
               cmdCall.Parameters.Add("@Paydes", SqlDbType.VarChar, 150).Value = lockRecord.Paydes;             
               cmdCall.Parameters.Add("@Ipaddress", SqlDbType.VarChar, 30).Value = lockRecord.Ipaddress;
               cmdCall.Parameters.Add("@Remark", SqlDbType.VarChar, 250).Value = lockRecord.Remark;
               // Char(3) is fixed width, so a shorter city value is stored padded with spaces.
               cmdCall.Parameters.Add("@Payphonecity", SqlDbType.Char, 3).Value = lockRecord.Payphonecity;

               cmdCall.Parameters.Add("@ErrMessage", SqlDbType.VarChar, 255);
               cmdCall.Parameters.Add("@Result", SqlDbType.Int);

               cmdCall.Parameters["@ErrMessage"].Direction = ParameterDirection.Output;
               cmdCall.Parameters["@Result"].Direction = ParameterDirection.Output;

               cmdCall.CommandTimeout = 50;
               // The procedure reports its outcome through the two output parameters rather than a
               // result set, so ExecuteNonQuery is enough.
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
               // Closes the connection whether the insert succeeded or threw.
               if (conn.State == ConnectionState.Open) conn.Close();
           }

       }
        
       public int SetRechargeSuccess(string transactionid, out string errorMessage)
       {
           errorMessage = "";

           SqlConnection conn = new SqlConnection(strDbCon);
           try
           {
               conn.Open();
               string spSql = "Up_EBI_SetRechargeSuccess";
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
       /// Called by DoPeriodConBill for every transaction that does not match. Same parameters and
       /// result mapping as SetRechargeSuccess.
       /// </summary>
       public int SetRecharegFaile(string transactionid, out string errorMessage)
       {
           errorMessage = "";

           SqlConnection conn = new SqlConnection(strDbCon);
           try
           {
               conn.Open();
               string spSql = "Up_EBI_SetRecharegFaile";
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
       /// Called from DealQueryRecord once a valid lock is found. A non-zero result there makes the
       /// query report -3, with this method's message in PayDes.
       /// </summary>
       public int SetRecharegReaded(string transactionid, out string errorMessage)
       {
           errorMessage = "";

           SqlConnection conn = new SqlConnection(strDbCon);
           try
           {
               conn.Open();
               string spSql = "Up_EBI_SetRecharegReaded";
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
    }
}

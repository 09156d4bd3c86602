/*
 * Contract for lock records looked up by pay phone or transaction id. The clear methods return an
 * int with error text. The query methods return a LockRecord.
 */
using System.Data.SqlClient;
using Microsoft.ApplicationBlocks.MCSChina.DataAccess;


namespace Microsoft.ZJVNET.BusinessLogic.Business
{
	/// <summary>
	/// ILockOperator 的摘要说明。
	/// </summary>
	public interface ILockOperator
	{
	
		

		int ClearTimeOutByPayPhone(string payPhone,out string errorMessage);
		LockRecord QueryValideLockRecordByPayPhone(string payPhone);


		int ClearTimeOutByTransactionid(string transactionid, out string errorMessage);

		/// <summary>
		/// 根据TransactionID查询支付记录
		/// </summary>
		/// <param name="transactionid"></param>
		/// <returns></returns>
		LockRecord QueryLockRecordByTransactionid(string transactionid);
	}
}

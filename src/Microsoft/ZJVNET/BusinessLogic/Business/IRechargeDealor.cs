namespace Microsoft.ZJVNET.BusinessLogic.Business
{
	/// <summary>
	/// Moves a recharge record through its states: locked on insert, then read, success ('02') or
	/// failure ('03'). Success and failure also remove the lock entry.
	/// </summary>
	public interface IRechargeDealor
	{

		/// <summary>
		/// 锁定充值记录
		/// </summary>
		/// <param name="lockRecord">锁定定单</param>
		/// <param name="errorMessage">出错时候返回当前错误信息</param>
		/// <returns></returns>
		int InsertRecharge(LockRecord lockRecord, out string errorMessage);

		/// <summary>
		/// 充值成功，更改充值记录状态为THREE_ONE_*02*，并删除充值锁定表中的条目
		/// </summary>
		/// <param name="transactionid"></param>
		/// <param name="errorMessage">出错时候返回当前错误信息</param>
		/// <returns></returns>
		int SetRechargeSuccess(string transactionid, out string errorMessage);

		/// <summary>
		/// 充值失败，更改充值记录状态为THREE_ONE_*03*，并删除充值锁定表中的条目
		/// </summary>
		/// <param name="transactionid"></param>
		/// <param name="errorMessage">出错时候返回当前错误信息</param>
		/// <returns></returns>
		int SetRecharegFaile(string transactionid, out string errorMessage);

		/// <summary>
		/// 已读状态
		/// </summary>
		/// <param name="transactionid"></param>
		/// <param name="errorMessage">出错时候返回当前错误信息</param>
		/// <returns></returns>
		int SetRecharegReaded(string transactionid, out string errorMessage);
	}
}

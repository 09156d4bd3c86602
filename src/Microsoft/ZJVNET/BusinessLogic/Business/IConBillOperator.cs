/*
 * Declares one query by transaction id, returning an int plus error text.
 */
namespace Microsoft.ZJVNET.BusinessLogic.Business
{
	/// <summary>
	/// IConBillOperator 的摘要说明。
	/// </summary>
	public interface IConBillOperator
	{
		int ConBillQueryByTransactionid(string transactionid, out string errorMessage);
	}
}

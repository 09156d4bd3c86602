/*
 * Same contract shape: one transaction-id query returning an int and error text.
 */
namespace Microsoft.ZJVNET.BusinessLogic.Business
{
	/// <summary>
	/// IConBillServer 的摘要说明。
	/// </summary>
	public interface IConBillServer
	{
		int ConBillQueryByTransactionid(string transactionid, out string errorMessage);
	}
}

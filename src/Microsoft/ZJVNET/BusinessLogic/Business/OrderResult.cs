/*
 * Carries a platform call's outcome: Subscription sets Result to the call's return code, or -1999
 * on an exception, and ErrorDescription to the returned or exception text.
 */
namespace Microsoft.ZJVNET.BusinessLogic.Business
{
	/// <summary>
	/// 基础通信平台接口返回结果,与业务的对应关系见接口规范说明
	/// </summary>
	public class OrderResult
	{
		private int result;
		private string errorDescription;

		public OrderResult()
		{
		}

		/// <summary>
		/// 执行结果.
		/// </summary>
		public int Result
		{
			get{return result;}
			set{result = value;}
		}

		/// <summary>
		/// 错误描述.
		/// </summary>
		public string ErrorDescription
		{
			get{return errorDescription;}
			set{errorDescription = value;}
		}
	}
}

using Common;

namespace FenroRix.NetReport.Task
{
	/// <summary>
	/// MessageMethodCode 的摘要说明。
	/// </summary>
	public class MessageMethodCode
	{
		/// <summary>
		/// 调用消息方式
		/// </summary>
		public const int AddMessage = 1001;
		/// <summary>
		/// Numbered from 1001, clear of TargetErrorCode's 0 to 14.
		/// </summary>
		public const int EditMessage = 1002;
		public const int DelMessage = 1003;
		public const int StopMessage = 1004;
	}
}

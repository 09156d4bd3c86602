using System;

namespace Microsoft.ZJVNET.BusinessLogic.Business
{
	/// <summary>
	/// 正向订购时,平台传入的订购信息
	/// </summary>
	public class OrderDetail
	{
		/// <summary>
		/// Default sender and province codes. Callers override them only when they differ.
		/// </summary>
		private string senderID = "ZJ";
		private string provinceID = "12";
		private string transactionID;
		private string parentTransactionID;
		private string userID;
		private string spID;
		private string serviceID;
		private string serviceItemID;
		private string serviceName;
		/// <summary>
		/// Fee is in fen, so 100 means one yuan. This is unlike the divided-by-100 Fee column in
		/// the service list.
		/// </summary>
		private int fee;
		/// <summary>
		/// "0" means the order renews automatically and "1" means manual renewal. This matches the
		/// AutoContinue = 0 filter in the auto-renew query.
		/// </summary>
		private string autoContinue;
		private DateTime startDateTime;
		private DateTime endDateTime;
		private DateTime timeStamp;

		public OrderDetail()
		{
		}

		/// <summary>
		/// 发送方编码,基础通信平台定义 dbo.SenderID
		/// </summary>
		public string SenderID
		{
			get{return senderID;}
			set{senderID = value;}
		}

		/// <summary>
		/// 省份ID,基础通信平台定义 dbo.Provider
		/// </summary>
		public string ProvinceID
		{
			get{return provinceID;}
			set{provinceID = value;}
		}

		/// <summary>
		/// 贵阳传入的TransactionID,每次收费请求单独传一个，同一服务每次订购和续订的均不相同
		/// </summary>
		public string TransactionID
		{
			get{return transactionID;}
			set{transactionID = value;}
		}

		/// <summary>
		/// 父TransactionID,第一次订购不传,之后的每一次订购、续订、退订必须传此参数,为第一次订购的TransactionID
		/// </summary>
		public string ParentTransactionID
		{
			get{return parentTransactionID;}
			set{parentTransactionID = value;}
		}

		/// <summary>
		/// 用户手机号码 utf8
		/// </summary>
		public string UserID
		{
			get{return userID;}
			set{userID = value;}
		}

		/// <summary>
		/// Whisper分配给提供商的ID.
		/// </summary>
		public string SpID
		{
			get{return spID;}
			set{spID = value;}
		}

		/// <summary>
		/// Whisper提供的服务编号.例如:"123".
		/// </summary>
		public string ServiceID
		{
			get{return serviceID;}
			set{serviceID = value;}
		}

		/// <summary>
		/// Whisper提供的服务资费编号.例如:"455".
		/// </summary>
		public string ServiceItemID
		{
			get{return serviceItemID;}
			set{serviceItemID = value;}
		}

		/// <summary>
		/// 提供商提供的服务名称.例如:"动画旋铃".
		/// </summary>
		public string ServiceName
		{
			get{return serviceName;}
			set{serviceName = value;}
		}

		/// <summary>
		/// 功能费用,以分为单位.例如:100.
		/// </summary>
		public int Fee
		{
			get{return fee;}
			set{fee = value;}
		}

		/// <summary>
		/// 是否续定 0-自动续订 1－人工续订
		/// </summary>
		public string AutoContinue
		{
			get{return autoContinue;}
			set{autoContinue = value;}
		}

		/// <summary>
		/// 订购阶段的开始时间.
		/// </summary>
		public DateTime StartDateTime
		{
			get{return startDateTime;}
			set{startDateTime = value;}
		}

		/// <summary>
		/// 一个月(一个订购阶段)后的续订时间.
		/// </summary>
		public DateTime EndDateTime
		{
			get{return endDateTime;}
			set{endDateTime = value;}
		}

		/// <summary>
		/// 订购请求开始时间 格式:20030621122002
		/// </summary>
		public DateTime TimeStamp
		{
			get{return timeStamp;}
			set{timeStamp = value;}
		}

	}
}

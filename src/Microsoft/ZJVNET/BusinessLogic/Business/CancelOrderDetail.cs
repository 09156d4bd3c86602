using System;

namespace Microsoft.ZJVNET.BusinessLogic.Business
{
	/// <summary>
	/// 退订时,平台传入的退订(Cancel)信息.
	/// </summary>
	public class CancelOrderDetail
	{
		/// <summary>
		/// Same default sender and province codes as OrderDetail.
		/// </summary>
		private string senderID = "ZJ";
		private string provinceID = "12";
		private string transactionID;
		private string userID;
		private DateTime timeStamp;

		public CancelOrderDetail()
		{
		}

		/// <summary>
		/// 发送方编码,基础通信平台定义 dbo.SenderID.
		/// </summary>
		public string SenderID
		{
			get{return senderID;}
			set{senderID = value;}
		}

		/// <summary>
		/// 省份ID,基础通信平台定义 dbo.Provider.
		/// </summary>
		public string ProvinceID
		{
			get{return provinceID;}
			set{provinceID = value;}
		}

		/// <summary>
		/// 贵阳传入的TransactionID,每次收费请求单独传一个,同一服务每次订购或退定均不相同
		/// </summary>
		public string TransactionID
		{
			get{return transactionID;}
			set{transactionID = value;}
		}

		/// <summary>
		/// 用户手机号码
		/// </summary>
		public string UserID
		{
			get{return userID;}
			set{userID = value;}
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

namespace Microsoft.ZJVNET.BusinessLogic.Business
{
	/// <summary>
	/// CardData 的引要说明.
	/// </summary>
	public class CardData
	{
		public CardData()
		{
		}

		/// <summary>
		/// 确定充值卡的状态
		/// </summary>
		public const string CARD_STATUS_UNCHARGE	= "01";	//未充值 报装时用 异常状态
		public const string CARD_STATUS_CHARGEED 	= "02";	//已充值
		public const string CARD_STATUS_FROZEN		= "03";	//冻结
		public const string CARD_STATUS_INVALID		= "04";	//失效				
		public const string CARD_STATUS_CANCELL		= "05";	//已作废  初始化状态

		/// <summary>
		/// 充值单据的方式
		/// </summary>
		public const string CARD_CHARGETYPE_CARD	= "00";		//卡充值类型
		/// <summary>
		/// Charge types are also two-character codes, separate from the status codes.
		/// </summary>
		public const string CARD_CHARGETYPE_BANK	= "01";		//银行的充值方式
		public const string CARD_CHARGETYPE_201		= "02";		//201的充值方式 按告为单位 即充值单里面只存在一张单 无汇总功能
		public const string CARD_CHARGETYPE_PRESENT	= "03";  	//赠送类型		

	}
}

namespace Microsoft.ZJVNET.BusinessLogic.Business
{
	/// <summary>
	/// 说明: StatusChangeCheck 检查是否允许用户状态变更
	/// </summary>
	public class StatusChangeCheck
	{
		public StatusChangeCheck()
		{
		}

        /// <summary>
        /// 检查是否允许黑名单B类用户状态变更
        /// </summary>
        /// <param name="currentUserStatus"></param>
        /// <returns></returns>
        public static bool IsBlackListBTypeFrozenAllowed(string currentUserStatus)
        {
            // Only "00" and "01" allow the freeze. Every listed code and every unknown code,
            // including null, returns false.
            switch (currentUserStatus)
            {
                case "00":// 新装
                case "01"://正常
                {
                    return true;
                }
                case "03"://B类黑名单
                case "06"://渠道关闭
                case "02":// 用户单停
                case "07":// 渠道关闭
                case "05": // A类黑名单
                case "90": //其他
                {
                    return false;
                }
                default:
                {
                    return false;
                }

            }
        }

	}
}

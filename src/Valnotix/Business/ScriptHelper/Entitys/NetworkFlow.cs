namespace Valnotix.Business.ScriptHelper.Entitys
{
    /// <summary>
    /// 网络流量的封装
    /// </summary>
    public class NetworkFlow
    {
        /// <summary>
        /// 上传流量+ 下载流量 
        /// </summary>
        public long NetFlow { get; set; }

        /// <summary>
        /// 上传流量
        /// </summary>
        public long NetFlowUp { get; set; }

        /// <summary>
        /// 下载流量
        /// </summary>
        public long NetFlowDown { get; set; }

        /// <summary>
        /// 统计时间
        /// </summary>
        public long TimeStamp { get; set; }
    }
}

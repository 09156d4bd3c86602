namespace Valnotix.Business.JSONHelper.Entitys
{
    /// <summary>
    /// 设备心跳服务数据
    /// </summary>
    public class HeratbeatReqData : JsonObjectData
    {
        /// <summary>
        /// 设备标识
        /// </summary>
        public string imei { get; set; }

        /// <summary>
        /// 工作状态--1为工作中，0为空闲
        /// </summary>
        public int status { get; set; }
    }
}

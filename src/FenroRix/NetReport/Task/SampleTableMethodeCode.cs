namespace FenroRix.NetReport.Task
{
    /// <summary>
    /// 表样管理相关MethodeCode
    /// </summary>
    public class SampleTableMethodeCode
    {
        /// <summary>
        /// 表样信息保存
        /// </summary>
        public const int SAMPLETABLEINFO_SAVE = 1001;
        /// <summary>
        /// 表样信息查询
        /// </summary>
        public const int SAMPLETABLEINFO_QUERY = 1002;
        /// <summary>
        /// 查询行浮动表
        /// </summary>
        public const int SAMPLETABLEINFO_QUERYROWFLOATTABLE = 1003;
        /// <summary>
        /// 查询数据单元
        /// </summary>
        public const int SAMPLETABLEINFO_QUERYDATACELL = 1004;
        /// <summary>
        /// 保存时期表样
        /// </summary>
        public const int SAMPLETABLEINFO_SAVEPERIODTABLE = 1005;
    }
}

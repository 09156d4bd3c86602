namespace FenroRix.NetReport.Task
{
    /// <summary>
    /// Result codes returned by the code-editing controllers. Success is 0, and any other value
    /// names the reason for failure.
    /// </summary>
    public class CodeEditErrorCode
    {
        /// <summary>
        /// 执行成功后
        /// </summary>
        public const int ExecuteSuccessfully = 0;
        /// <summary>
        /// 编码重复
        /// </summary>
        public const int CodeNotUnique = 1;
        /// <summary>
        /// 名称重复
        /// </summary>
        public const int NameNotUnique = 2;
        /// <summary>
        /// 该编码不能被删除
        /// </summary>
        public const int CanNotDelete = 3;
        /// <summary>
        /// 删除失败
        /// </summary>
        public const int DeleteFailed = 4;
        /// <summary>
        /// 导出数据失败
        /// </summary>
        public const int ExportDataFailed = 5;
        /// <summary>
        /// 导入数据失败
        /// </summary>
        public const int ImportDataFailed = 6;

        /// <summary>
        /// 编辑失败
        /// </summary>
        public const int EditFailed = 7;
        /// <summary>
        /// 不能编辑
        /// </summary>
        public const int CanNotEdit = 8;
    }
}

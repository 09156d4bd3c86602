namespace FenroRix.NetReport.Task
{
    /// <summary>
    /// Result codes for file access. Zero means success.
    /// </summary>
    public class MessageErrorCode
    {
        /// <summary>
        /// 执行成功后
        /// </summary>
        public const int ExecuteSuccessfully = 0;

        /// <summary>
        /// 文件不存在
        /// </summary>
        public const int FileNotExist = 1;

        /// <summary>
        /// 文件不能访问(只读的文件不能访问)
        /// </summary>
        public const int FileCannotAccess = 2;

        
    }
}

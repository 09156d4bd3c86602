namespace FenroRix.NetReport.Task
{
    /// <summary>
    /// Task method codes form one block from 1001 to 1005. A new code needs a value not already
    /// used here.
    /// </summary>
    public class TaskMethodCode
    {
        /// <summary>
        /// 报表添加
        /// </summary>
        public const int TASK_Add = 1001;
        /// <summary>
        /// 报表删除
        /// </summary>
        public const int TASK_Delete = 1002;
        /// <summary>
        /// 报表修改
        ///  </summary>
        public const int TASK_Modify = 1003;
        /// <summary>
        /// 任务停止
        /// </summary>
        public const int TASK_Stop = 1004;
        /// <summary>
        /// 重新启动
        /// </summary>
        public const int TASK_Restart = 1005;

    }
}

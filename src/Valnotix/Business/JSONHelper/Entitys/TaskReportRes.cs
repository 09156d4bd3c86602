/*
 * Defines the task-report response, a HeadRes whose data payload carries a single integer result.
 */
namespace Valnotix.Business.JSONHelper.Entitys
{
    /// <summary>
    /// 任务上报返回结果
    /// </summary>
    public class TaskReportRes:HeadRes
    {
        /// <summary>
        /// 任务上报返回结果数据
        /// </summary>
        public TaskReportResData data { get; set; }

        public TaskReportRes()
        {
            // Creating the payload here means a newly constructed response never starts with null
            // data.
            this.data = new TaskReportResData();
        }
    }

    /// <summary>
    /// 任务上报返回结果数据
    /// </summary>
    public class TaskReportResData : JsonObjectData
    {
        public int result { get; set; }
    }
}

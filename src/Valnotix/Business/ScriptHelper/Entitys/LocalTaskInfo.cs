using System;

namespace Valnotix.Business.ScriptHelper.Entitys
{
    /// <summary>
    /// 本地任务文件的信息
    /// </summary>
    public class LocalTaskInfo
    {
        /// <summary>
        /// 任务计划的任务URL MD5
        /// </summary>
        public String TaskUrlMd5 { get; set; }

        /// <summary>
        /// 任务计划的TaskURL
        /// </summary>
        public String TaskRemoteUrl { get; set; }

        /// <summary>
        /// 任务计划的本地文件路径
        /// </summary>
        public String TaskLocalPath { get; set; }

        /// <summary>
        /// 应用URL的MD5
        /// </summary>
        public String AppUrlMd5 { get; set; }

        /// <summary>
        /// 应用的URL
        /// </summary>
        public String AppRemoteUrl { get; set; }

        /// <summary>
        /// 应用的本地文件路径
        /// </summary>
        public String AppLocalPath { get; set; }

        /// <summary>
        /// 任务下载状态
        /// </summary>
        public int TaskUrlStatus { get; set; }

        /// <summary>
        /// 应用下载状态
        /// </summary>
        public int AppUrlStatus { get; set; }

        /// <summary>
        /// 最后使用的时间戳
        /// </summary>
        public long LastUseTimestamp { get; set; }

    }
}

/*
 * Checks what already exists on disk and in memory for one task. DoChain looks in
 * GlobalVars.LocalTaskInfos for the first cached entry whose task and app URL hashes both match,
 * then records whether the task file and the app file exist. The other methods only report those
 * stored results, so DoChain must run first.
 */
using System;
using Valnotix.Business.Entitys;
using Valnotix.Business.ScriptHelper.Entitys;
using Valnotix.Business.Global;

namespace Valnotix.Business.ScriptHelper.Runner
{
    /// <summary>
    /// 文件生成器，主要处理已解压的app包文件和预置文件关系
    /// </summary>
    class TaskFiler
    {
        //已存在task.lua文件
        private bool bExistTaskFile;
        //App文件存在
        private bool bExistAppFile;
        //已存在本地任务信息
        private bool bExistLocalTaskInfo;
        //本地任务信息引用，主要用于构造task.lua内容
        private LocalTaskInfo localTaskInfo;

        /// <summary>
        /// 初始化
        /// </summary>
        public TaskFiler()
        {
            bExistTaskFile = false;
            bExistAppFile = false;
        }

        public void DoChain(TaskInfo taskInfo,string taskUrlMd5, string taskLocalPath, string appUrlMd5, string appLocalPath)
        {
            //寻找是否有已作过解压的App包缓存（正常情况，每个指向的任务文件都应该解压过Script辅助生成）
            foreach (LocalTaskInfo localTaskInfo in GlobalVars.LocalTaskInfos)
            {
                // Both hashes must match. The break keeps the first matching entry, even if later
                // entries also match.
                if (localTaskInfo.TaskUrlMd5.Equals(taskUrlMd5) && localTaskInfo.AppUrlMd5.Equals(appUrlMd5))
                {
                    // The loop variable hides the field of the same name, so this. is needed to
                    // store the match.
                    this.localTaskInfo = localTaskInfo;
                    bExistLocalTaskInfo = true;

                    break;

                }
            }
            //检查task.lua是否存在
            bExistTaskFile = System.IO.File.Exists(taskLocalPath);
            //检查App是否解压
            bExistAppFile = System.IO.File.Exists(appLocalPath);
        }

        public bool IsExistTaskFile() {
            return bExistTaskFile;
        }

        public bool IsExistAppFile() {
            return bExistAppFile;
        }

        public bool IsExistLocalTaskInfo() {
            return bExistLocalTaskInfo;
        }

        /// <summary>
        /// On a new instance where DoChain found no match, this returns null.
        /// </summary>
        public LocalTaskInfo GetLocalTaskInfo() {
            return localTaskInfo;
        }
    }
}

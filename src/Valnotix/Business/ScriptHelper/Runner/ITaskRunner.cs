/*
 * Contract to start a task from its info, stop it, check whether it is running and receive report
 * codes.
 */
using Valnotix.Business.Entitys;

namespace Valnotix.Business.ScriptHelper.Runner
{
    public interface ITaskRunner
    {
        void StartTask(TaskInfo taskInfo);
        void StopTask();
        bool IsRunningTask();

        void OnReceiveTaskReport(int errorCode);
    }
}

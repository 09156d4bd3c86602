/*
 * Contract for reporting a script's info and for receiving a task report's error code.
 */
using Valnotix.Business.ScriptHelper.Entitys;

namespace Valnotix.Business.ScriptHelper.Runner.Behavior
{
    public interface IReportBehavior
    {
        void Report(ScriptInfo scriptInfo);

        void OnReceiveTaskReport(int errorCode);
    }

}

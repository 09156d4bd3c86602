/*
 * Contract for running a script: execute it, stop it, check whether it is stopped, log with format
 * arguments, report script info and receive task report codes.
 */
using System;
using Valnotix.Business.ScriptHelper.Entitys;

namespace Valnotix.Business.ScriptHelper.Runner
{
    public interface IScriptRunner
    {
        void InsertLog(String format, params object[] args);

        void ExecScript(ScriptInfo scriptInfo);

        void StopScript();

        bool IsStopScript();

        void Report(ScriptInfo scriptInfo);

        void OnReceiveTaskReport(int errorCode);
    }
}

/*
 * Listener contract that receives an exit code and message, and exposes an error code and message
 * through getters.
 */
using System;
using Valnotix.Business.Entitys;

namespace Valnotix.Business.ScriptHelper.Runner
{
    public interface ITaskListener
    {
        void OnExit(int errorCode, String errorMessage);

        int GetErrorCode();

        String GetErrorMessage();

    }
}

/*
 * Filter contract whose DoChain takes one log line and returns a bool.
 */
using System;

namespace Valnotix.Business.ScriptHelper.Runner.Filter
{
    public interface ILogFilter
    {
        bool DoChain(String line);
    }
}

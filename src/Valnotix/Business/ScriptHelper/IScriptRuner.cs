/*
 * Contract for a script runner with a stop flag and a list of script images.
 */
using System.Collections.Generic;
using Valnotix.Business.Entitys;

namespace Valnotix.Business.ScriptHelper
{
    public interface IScriptRuner
    {
        bool IsStopRun  {get; set; }
        List<ScriptImageInfo> ImageList { get; set; }
    }
}

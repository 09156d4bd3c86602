/*
 * Pairs a package name with its process id, both kept as strings.
 */
using System;

namespace Valnotix.Business.ScriptHelper.Entitys
{
    public class ProcessInfo
    {
        public String PackageName { get; set; }
        public String Pid { get; set; }
    }
}

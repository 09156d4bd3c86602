// Stand-in for the PowerShell host (System.Management.Automation), which does not run here: a PowerShell object that
// takes scripts and, having no engine or COM to run them on, gives back no output objects; PSObject and its properties
// as the callers read them.
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace System.Management.Automation
{
    public class PSPropertyInfo
    {
        public object Value { get; set; }
    }

    public class PSMemberInfoCollection<T> : IEnumerable<T>
    {
        readonly List<T> items = new List<T>();
        public IEnumerator<T> GetEnumerator() { return items.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return items.GetEnumerator(); }
    }

    public class PSObject
    {
        public PSMemberInfoCollection<PSPropertyInfo> Properties { get; } = new PSMemberInfoCollection<PSPropertyInfo>();
    }

    public sealed class PowerShell : IDisposable
    {
        readonly List<string> scripts = new List<string>();
        PowerShell() { }

        public static PowerShell Create() { return new PowerShell(); }

        public PowerShell AddScript(string script) { scripts.Add(script); return this; }

        /// <summary>No PowerShell engine runs here: the scripts give no output objects.</summary>
        public Collection<PSObject> Invoke() { return new Collection<PSObject>(); }

        public void Dispose() { }
    }
}

// Stand-in for the PowerShell host (System.Management.Automation), which does not run here: a PowerShell object that
// takes scripts and, having no engine or COM to run them on, gives back no output objects, except for the Windows Update
// history query (QueryHistory(start,count) on Microsoft.Update.Searcher): its entries are the <updateHistory> entries,
// newest first, of the machine description the WMI stand-in reads, each a PSObject with its Date (UTC) as the one
// property; PSObject and its properties as the callers read them.
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Management;
using System.Text.RegularExpressions;
using System.Xml;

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
        public void Add(T item) { items.Add(item); }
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

        /// <summary>No PowerShell engine runs here: the scripts give no output objects, but for the update history query.</summary>
        public Collection<PSObject> Invoke()
        {
            var output = new Collection<PSObject>();
            Match q = Regex.Match(string.Join("\n", scripts), @"Microsoft\.Update\.Searcher[\s\S]*\.QueryHistory\((\d+),(\d+)\)");
            if (!q.Success) return output;
            var doc = new XmlDocument();
            doc.Load(ManagementObjectSearcher.MachineDescription);
            foreach (XmlElement e in doc.SelectNodes("/machine/updateHistory/entry").OfType<XmlElement>().Skip(int.Parse(q.Groups[1].Value)).Take(int.Parse(q.Groups[2].Value)))
                output.Add(new PSObject { Properties = { new PSPropertyInfo { Value = XmlConvert.ToDateTime(e.GetAttribute("Date"), XmlDateTimeSerializationMode.Utc) } } });
            return output;
        }

        public void Dispose() { }
    }
}

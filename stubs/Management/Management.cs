// Stand-in for WMI (System.Management), whose searcher throws NotImplementedException under Mono: it answers the WQL
// queries the dashboard sends (SELECT columns FROM class [WHERE p = 'v' / p LIKE 'pat' joined by AND]) from a machine
// description file: setting Management.MachineDescription (appSettings) or env WMI_MACHINE_DESCRIPTION, else machine.xml
// beside the program. The file holds <namespace path="root\CIMV2"> elements with one <Class prop="value" .../> per object.
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;

namespace System.Management
{
    public class ManagementException : SystemException
    {
        public ManagementException(string message) : base(message) { }
    }

    public class ManagementBaseObject
    {
        readonly Dictionary<string, object> properties;
        internal ManagementBaseObject(Dictionary<string, object> properties) { this.properties = properties; }

        public object this[string propertyName]
        {
            get
            {
                object v;
                if (!properties.TryGetValue(propertyName, out v)) throw new ManagementException("Not found");
                return v;
            }
        }
    }

    public class ManagementObject : ManagementBaseObject
    {
        internal ManagementObject(Dictionary<string, object> properties) : base(properties) { }
    }

    public class ManagementObjectCollection : IEnumerable, IDisposable
    {
        readonly List<ManagementObject> items;
        internal ManagementObjectCollection(List<ManagementObject> items) { this.items = items; }
        public int Count => items.Count;
        public IEnumerator GetEnumerator() { return items.GetEnumerator(); }
        public void Dispose() { }
    }

    public class ManagementObjectSearcher : IDisposable
    {
        readonly string scope, query;

        public ManagementObjectSearcher(string scope, string queryString) { this.scope = scope; query = queryString; }

        public static string MachineDescription
        {
            get
            {
                string f = ConfigurationManager.AppSettings["Management.MachineDescription"];
                if (string.IsNullOrEmpty(f)) f = Environment.GetEnvironmentVariable("WMI_MACHINE_DESCRIPTION");
                return string.IsNullOrEmpty(f) ? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "machine.xml") : f;
            }
        }

        public ManagementObjectCollection Get()
        {
            Match q = Regex.Match(query, @"^\s*SELECT\s+(?<cols>\*|[\w\s,]+?)\s+FROM\s+(?<cls>\w+)\s*(?:WHERE\s+(?<where>.+?))?\s*$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            if (!q.Success) throw new ManagementException("Invalid query");
            var conditions = new List<Func<Dictionary<string, object>, bool>>();
            if (q.Groups["where"].Success)
                foreach (string part in Regex.Split(q.Groups["where"].Value, @"\s+AND\s+", RegexOptions.IgnoreCase))
                {
                    // Only quoted string conditions joined by AND are accepted here. An unquoted
                    // number such as ProcessId = 4, or OR, NOT, IS NULL, < and >, all valid in
                    // WQL, throw Invalid query.
                    Match c = Regex.Match(part, @"^\s*(\w+)\s*(=|<>|!=|\bLIKE\b)\s*'((?:[^'\\]|\\.)*)'\s*$", RegexOptions.IgnoreCase);
                    if (!c.Success) throw new ManagementException("Invalid query");
                    string name = c.Groups[1].Value, op = c.Groups[2].Value.ToUpperInvariant(), value = Regex.Replace(c.Groups[3].Value, @"\\(.)", "$1");
                    var pattern = new Regex("^" + Regex.Escape(value).Replace("%", ".*").Replace("_", ".") + "$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
                    conditions.Add(p =>
                    {
                        object v;
                        if (!p.TryGetValue(name, out v)) throw new ManagementException("Invalid query");
                        string s = Convert.ToString(v);
                        return op == "LIKE" ? pattern.IsMatch(s) : string.Equals(s, value, StringComparison.OrdinalIgnoreCase) == (op == "=");
                    });
                }
            string[] columns = q.Groups["cols"].Value.Trim() == "*" ? null : q.Groups["cols"].Value.Split(',').Select(s => s.Trim()).ToArray();

            var doc = new XmlDocument();
            doc.Load(MachineDescription);
            XmlElement ns = doc.DocumentElement.ChildNodes.OfType<XmlElement>()
                .FirstOrDefault(e => string.Equals(e.GetAttribute("path"), scope, StringComparison.OrdinalIgnoreCase));
            if (ns == null) throw new ManagementException("Invalid namespace");
            var found = new List<ManagementObject>();
            // A class that is absent from the file yields an empty collection here, whereas WMI
            // reports an invalid class.
            foreach (XmlElement e in ns.ChildNodes.OfType<XmlElement>().Where(e => string.Equals(e.Name, q.Groups["cls"].Value, StringComparison.OrdinalIgnoreCase)))
            {
                var all = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
                // Every property comes back as a string, where WMI gives typed values such as
                // UInt32 or Boolean, so a cast like (uint)obj["ProcessId"] fails here.
                foreach (XmlAttribute a in e.Attributes) all[a.Name] = a.Value;
                if (!conditions.All(c => c(all))) continue;
                if (columns != null)
                {
                    foreach (string c in columns) if (!all.ContainsKey(c)) throw new ManagementException("Invalid query");
                    all = columns.ToDictionary(c => c, c => all[c], StringComparer.OrdinalIgnoreCase);
                }
                found.Add(new ManagementObject(all));
            }
            return new ManagementObjectCollection(found);
        }

        public void Dispose() { }
    }
}

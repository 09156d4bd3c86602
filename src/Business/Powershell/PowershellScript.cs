using System.Collections.ObjectModel;
using System.Management.Automation;

namespace Powershell
{
    /// <summary>Runs a PowerShell script in a PowerShell host and gives back its output objects.</summary>
    public class PowershellScript
    {
        readonly string script;

        public PowershellScript(string script) { this.script = script; }

        public Collection<PSObject> Run()
        {
            using (PowerShell shell = PowerShell.Create())
            {
                shell.AddScript(script);
                return shell.Invoke();
            }
        }
    }
}

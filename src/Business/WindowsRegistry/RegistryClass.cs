using System.Text.RegularExpressions;
using Microsoft.Win32;

namespace WindowsRegistry
{
    public static class RegistryClass
    {
        /// <summary>The HKEY_LOCAL_MACHINE key at the path (repeated and trailing separators allowed), read-only; null when it is absent.</summary>
        public static RegistryKey GetRegistry(string path)
        {
            return Registry.LocalMachine.OpenSubKey(Regex.Replace(path, @"\\+", @"\").Trim('\\'), false);
        }
    }
}

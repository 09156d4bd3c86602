// Example: the PC-health dashboard's antivirus, firewall and video card rows, read from the machine description
// (machine.xml beside the program, answered by the WMI stand-in) and Mono's registry.
using System;
using System.Collections.Generic;
using Business;
using Business.SystemInfo;
using Microsoft.Win32;

class Program
{
    static void Main()
    {
        // The Windows Firewall keeps its profile settings in the registry; the described machine has it on.
        foreach (string profile in new[] { "StandardProfile", "PublicProfile" })
        {
            RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SYSTEM\CurrentControlSet\services\SharedAccess\Parameters\FirewallPolicy\" + profile);
            if (key.GetValue("EnableFirewall") == null) key.SetValue("EnableFirewall", 1);
        }
        Print("Antivirus", AntiVirusBusiness.GetAntivirusesData());
        Print("Firewall", FirewallBusiness.GetFireWallData());
        Print("Video card", VideoCard.GetVideoCard());
    }

    static void Print(string title, List<Dictionary<string, string>> rows)
    {
        foreach (Dictionary<string, string> row in rows)
        {
            Console.Write(title + ":");
            foreach (KeyValuePair<string, string> v in row) if (v.Key != "DIV") Console.Write(" " + v.Key + "=" + v.Value);
            Console.WriteLine();
        }
    }
}

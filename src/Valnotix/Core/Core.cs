using System;
using System.Configuration;
using System.Net;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Valnotix.Tests")]

namespace Valnotix.Core
{
    /// <summary>Second logger of the client; writes through log4net like Log4.</summary>
    public static class Logger
    {
        public static void LogError(object src, string msg) => Valnotix.Business.Log4.LogError(src, msg);
    }

    public static class CommandHelper
    {
        public static bool CheckIP(string ip) => ip.Split('.').Length == 4 && IPAddress.TryParse(ip, out _);
        public static bool CheckPort(string port) => int.TryParse(port, out int p) && p > 0 && p < 65536;
    }

    public static class GlobalVarsDefine
    {
        /// <summary>Base address of the cloud API: appSetting or environment variable API_DOMAIN_URL.</summary>
        public static string API_DOMAIN_URL = (ConfigurationManager.AppSettings["API_DOMAIN_URL"]
            ?? Environment.GetEnvironmentVariable("API_DOMAIN_URL") ?? Valnotix.Business.Global.Constants.JSON_URL).TrimEnd('/');
    }
}

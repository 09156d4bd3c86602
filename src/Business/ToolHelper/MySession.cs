/*
 * Reads and writes string values in the current request's ASP.NET session; GetSession returns null
 * for a missing key.
 */
using System.Web;

namespace ToolHelper
{
    /// <summary>The session of the current request.</summary>
    public static class MySession
    {
        public static string GetSession(string key)
        {
            return HttpContext.Current.Session[key]?.ToString();
        }

        public static void SetSession(string key, string value)
        {
            HttpContext.Current.Session[key] = value;
        }
    }
}

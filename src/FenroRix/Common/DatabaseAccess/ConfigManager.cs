using System.Configuration;

namespace Common.DatabaseAccess
{
	public class ConfigManager
	{
		/// <summary>appSetting ConnectionString, else the NetReport database on this machine.</summary>
		public static string GetDefaultConnectonString()
		{
			return ConfigurationManager.AppSettings["ConnectionString"]
				?? "Provider=SQLOLEDB;Data Source=127.0.0.1;Initial Catalog=NetReport;Integrated Security=SSPI";
		}
	}
}

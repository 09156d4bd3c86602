namespace Common.BaseService
{
	public class ApplicationConfiguration
	{
		/// <summary>The OLE DB connection string of the reporting database.</summary>
		public static string ConnectString => Common.DatabaseAccess.ConfigManager.GetDefaultConnectonString();
	}
}

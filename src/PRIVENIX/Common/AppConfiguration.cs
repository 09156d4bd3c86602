/*
 * Builds the SQL Server Compact connection string that the rules classes use when they open their
 * own connection.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices.ComTypes;
using System.Data.SqlServerCe;

namespace PRIVENIX.Common
{
	public class AppConfiguration
	{
		public AppConfiguration()
		{}

		#region 过程处理

       
		/// <summary> Gets the connection string for the target machine </summary>  
		public static string ConnectionString
		{
			get
            {
               // Recomputed on every read from the executing assembly's code-base directory, where
               // the database file is expected.
               string strAppDir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetName().CodeBase);

               return "Persist Security Info = False; Data Source = '" + strAppDir + "\\PRIVENIX350.sdf';Password = ''; File Mode = 'shared read'; Max Database Size = 256; Max Buffer Size = 1024";
			}
		}

			#endregion

	}
}

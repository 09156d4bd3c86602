/*
 * Declares a P/Invoke binding to the native GetEditionInfo export, returning a string.
 */
namespace FenroRix.NetReport.Task
{
	using System.Runtime.InteropServices; 

	class  DllFuctions
	{
		[DllImport("Epcetie.dll",
			 EntryPoint = "GetEditionInfo")] 
		public static extern  string GetEditionInfo();
		public DllFuctions()
		{
		}
	}
}

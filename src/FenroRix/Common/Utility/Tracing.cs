using System;
using System.Diagnostics;

namespace Common.Utility
{
	public class Tracing
	{
		/// <summary>Writes the message, with the class that sent it, to the trace listeners.</summary>
		public static void Log(object sender, string msg)
		{
			Trace.WriteLine(DateTime.Now.ToString("s") + " " + (sender == null ? "" : sender.GetType().Name) + ": " + msg);
		}
	}
}

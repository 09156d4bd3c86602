/*
 * Declares static P/Invoke entry points for two functions in the native over.dll and for
 * DestroyIcon from user32.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Valnotix.Business.Global
{
	public class Win32Helper
	{
		[DllImport("over.dll")]
		public static extern StringBuilder GetProductName(StringBuilder AReqult);
		[DllImport("over.dll")]
		public static extern int GetProductFlag();
		/// <summary>
		/// Frees a native icon handle and returns false if the call fails.
		/// </summary>
		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		public static extern bool DestroyIcon(IntPtr handle);
	}
}

/*
 * Static helpers for the Windows client: null and empty checks on rows, strings and objects, a
 * config switch, and message boxes that all use the caption NetReport.
 */
using System;
using System.Configuration;
using System.Data;
using System.Windows.Forms;

namespace Common.Utility
{
	/// <summary>Small helpers of the client and its message boxes.</summary>
	public class SysUtil
	{
		const string Caption = "NetReport";

		public static bool IsNull(DataRow row) { return row == null; }

		/// <summary>Whether every value of the row is DBNull.</summary>
		public static bool IsDBNull(DataRow row)
		{
			// A null row counts as not all-DBNull; IsNull covers that case.
			if (row == null) return false;
			// Stops at the first value that is not DBNull, so a row with no columns returns true.
			foreach (object v in row.ItemArray) if (!(v is DBNull)) return false;
			return true;
		}

		/// <summary>
		/// Text that is only whitespace counts as not valid.
		/// </summary>
		public static bool IsValidString(string s) { return s != null && s.Trim().Length > 0; }

		public static int SafeConvertInteger(object o, int def)
		{
			int n;
			// Parses the object's string form: 12 or "12" give 12, while "12.5", "" and null give
			// def.
			return o != null && int.TryParse(Convert.ToString(o), out n) ? n : def;
		}

		/// <summary>Whether sheets are listed by name (appSetting ShowSampleName, default true) rather than by alias.</summary>
		public static bool ShowSampleName() { return ConfigurationManager.AppSettings["ShowSampleName"] != "false"; }

		public static void SeriousMsg(string msg) { MessageBox.Show(msg, Caption, MessageBoxButtons.OK, MessageBoxIcon.Error); }
		public static void WarningMsg(string msg) { MessageBox.Show(msg, Caption, MessageBoxButtons.OK, MessageBoxIcon.Warning); }
		public static void OnlyInfomationMsg(string msg) { MessageBox.Show(msg, Caption, MessageBoxButtons.OK, MessageBoxIcon.Information); }
		/// <summary>
		/// Returns OK or Cancel for the caller to branch on.
		/// </summary>
		public static DialogResult InfomationMsg(string msg) { return MessageBox.Show(msg, Caption, MessageBoxButtons.OKCancel, MessageBoxIcon.Information); }
		public static DialogResult YesNoMsg(string msg) { return MessageBox.Show(msg, Caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question); }
	}
}

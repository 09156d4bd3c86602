/*
 * Base class for the database tests: it picks a new SqlEngine data folder once, builds unique
 * codes, runs SQL through DBAccess, packs argument pairs into Hashtables and clicks dialog
 * buttons.
 */
using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Common.Business;
using Common.DatabaseAccess;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace FenroRix.Tests
{
	/// <summary>All tests share one fresh NetReport database in a temporary folder.</summary>
	public abstract class DbTest
	{
		static int n;
		static DbTest() { SqlEngine.Database.DataFolder = Path.Combine(Path.GetTempPath(), "fenrorix-" + Guid.NewGuid().ToString("N")); }

		/// <summary>
		/// A counter followed by the current minutes and seconds, so the third call at minute 05,
		/// second 12 gives T30512 for prefix T.
		/// </summary>
		protected static string Code(string prefix) => prefix + (++n) + DateTime.Now.ToString("mmss");
		protected static object Scalar(string sql) => new DBAccess().ExecuteScalar(true, OrganizeUnitType.None, CommandType.Text, sql);
		protected static int Count(string sql) => Convert.ToInt32(Scalar("select count(*) from " + sql));
		protected static void Exec(string sql) => new DBAccess().ExecuteNonQuery(true, OrganizeUnitType.None, CommandType.Text, sql);
		protected static Hashtable Data(params object[] kv)
		{
			var h = new Hashtable();
			// Arguments come as key, value pairs; an odd count throws at the missing value, and a
			// repeated key keeps its last value.
			for (int i = 0; i < kv.Length; i += 2) h[kv[i]] = kv[i + 1];
			return h;
		}

		/// <summary>Answers the next dialog shown on this thread by clicking its button with that text.</summary>
		protected static void Answer(string button)
		{
			var t = new Timer { Interval = 100 };
			t.Tick += (s, e) =>
			{
				// Only buttons placed directly on an open form are searched, with & removed from
				// their text; the timer keeps ticking every 100 ms until one matches.
				Button b = Application.OpenForms.Cast<Form>().SelectMany(f => f.Controls.OfType<Button>()).FirstOrDefault(x => x.Text.Replace("&", "") == button);
				if (b == null) return;
				t.Stop();
				b.PerformClick();
			};
			t.Start();
		}
	}
}

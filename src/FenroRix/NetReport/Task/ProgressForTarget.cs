/*
 * A progress dialog: the caller sets Maximum, updates Number and then calls RefreshProgressBar to
 * show the new value.
 */
using System.Windows.Forms;

namespace FenroRix.NetReport.Task
{
	/// <summary>Progress window of the target import and export.</summary>
	public class ProgressForTarget : Form
	{
		readonly ProgressBar bar = new ProgressBar { Dock = DockStyle.Fill };

		public ProgressForTarget()
		{
			Controls.Add(bar);
			ClientSize = new System.Drawing.Size(360, 30);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			ControlBox = false;
			StartPosition = FormStartPosition.CenterScreen;
			Text = "进度";
		}

		public int Maximum { set { bar.Maximum = value; } }
		public int Number { get; set; }
		/// <summary>
		/// Caps Number at the maximum, because a Value outside the bar's range throws: Number 120
		/// with Maximum 100 shows 100.
		/// </summary>
		public void RefreshProgressBar() { bar.Value = System.Math.Min(Number, bar.Maximum); Application.DoEvents(); }
	}
}

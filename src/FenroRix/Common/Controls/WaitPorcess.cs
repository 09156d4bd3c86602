/*
 * A fixed, centred dialog without a control box that shows a label above a progress bar; the step
 * count passed in becomes the bar's maximum.
 */
using System.Windows.Forms;

namespace Common.Controls
{
	/// <summary>Small window showing the progress of a long job in steps.</summary>
	public class WaitPorcess : Form
	{
		readonly Label label = new Label { Dock = DockStyle.Top, Height = 40 };
		readonly ProgressBar bar = new ProgressBar { Dock = DockStyle.Bottom, Step = 1 };

		public WaitPorcess(int steps)
		{
			bar.Maximum = steps;
			Controls.Add(label);
			Controls.Add(bar);
			ClientSize = new System.Drawing.Size(360, 70);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			ControlBox = false;
			StartPosition = FormStartPosition.CenterScreen;
			Text = "请稍候";
		}

		/// <summary>
		/// Refresh repaints at once, so the new text shows before the job goes on.
		/// </summary>
		public void setAllLabel(string text) { label.Text = text; Refresh(); }
		/// <summary>
		/// Each call advances the bar by one step; DoEvents lets the window repaint while the job
		/// runs on the UI thread.
		/// </summary>
		public void wPBarIncStep() { bar.PerformStep(); Application.DoEvents(); }
		public void wPBarClose() { Close(); }
	}
}

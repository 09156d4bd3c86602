/*
 * Asks the user what to do when a record with an already used code is found: overwrite it, skip
 * it, or overwrite or skip all such records. The caller passes the TargetCtrl to update and the
 * duplicate code to show. Each button stores its choice as a number in that control's
 * OperationType and closes the form, so the caller reads OperationType after the dialog closes.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace FenroRix.NetReport.Task
{
	/// <summary>
	/// Summary description for QueryOpeartion.
	/// </summary>
	public class QueryOpeartion : System.Windows.Forms.Form
	{
		private TargetCtrl targetCtrl;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button btnOverwriteAll;
		private System.Windows.Forms.Button btnSkipAll;
		private System.Windows.Forms.Button btnOverwrite;
		private System.Windows.Forms.Button btnSkip;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;		

		public QueryOpeartion(TargetCtrl currentCtrl, string lblText)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			targetCtrl = currentCtrl;
			// This replaces the generic prompt set in InitializeComponent with one that names the
			// duplicate code; it must run after InitializeComponent, which is what creates label1.
			label1.Text = "数据库中已经有了编码为"+lblText+"的记录，你希望覆盖，跳过，全部覆盖还是全部跳过这些记录？";
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(QueryOpeartion));
			this.btnOverwriteAll = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.btnSkipAll = new System.Windows.Forms.Button();
			this.btnOverwrite = new System.Windows.Forms.Button();
			this.btnSkip = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// btnOverwriteAll
			// 
			this.btnOverwriteAll.Location = new System.Drawing.Point(8, 80);
			this.btnOverwriteAll.Name = "btnOverwriteAll";
			this.btnOverwriteAll.TabIndex = 1;
			this.btnOverwriteAll.Text = "全部覆盖";
			this.btnOverwriteAll.Click += new System.EventHandler(this.btnOverwriteAll_Click);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(16, 16);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(320, 48);
			this.label1.TabIndex = 2;
			this.label1.Text = "数据库中已经有了编码相同的记录，你希望覆盖，跳过，全部覆盖，全部跳过这些记录？";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// btnSkipAll
			// 
			this.btnSkipAll.Location = new System.Drawing.Point(96, 80);
			this.btnSkipAll.Name = "btnSkipAll";
			this.btnSkipAll.TabIndex = 3;
			this.btnSkipAll.Text = "全部忽略";
			this.btnSkipAll.Click += new System.EventHandler(this.btnSkipAll_Click);
			// 
			// btnOverwrite
			// 
			this.btnOverwrite.Location = new System.Drawing.Point(184, 80);
			this.btnOverwrite.Name = "btnOverwrite";
			this.btnOverwrite.TabIndex = 4;
			this.btnOverwrite.Text = "覆盖";
			this.btnOverwrite.Click += new System.EventHandler(this.btnOverwrite_Click);
			// 
			// btnSkip
			// 
			this.btnSkip.Location = new System.Drawing.Point(272, 80);
			this.btnSkip.Name = "btnSkip";
			this.btnSkip.TabIndex = 5;
			this.btnSkip.Text = "忽略";
			this.btnSkip.Click += new System.EventHandler(this.btnSkip_Click);
			// 
			// QueryOpeartion
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.ClientSize = new System.Drawing.Size(362, 119);
			this.ControlBox = false;
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.btnSkip,
																		  this.btnOverwrite,
																		  this.btnSkipAll,
																		  this.label1,
																		  this.btnOverwriteAll});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "QueryOpeartion";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "询问";
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// The four handlers write 0 for overwrite all, 1 for skip all, 2 for overwrite and 3 for
		/// skip. With ControlBox turned off, these buttons are how the form records a choice and
		/// closes.
		/// </summary>
		private void btnOverwriteAll_Click(object sender, System.EventArgs e)
		{
			targetCtrl.OperationType=0;
			this.Close();
		}

		private void btnSkipAll_Click(object sender, System.EventArgs e)
		{
			targetCtrl.OperationType=1;
			this.Close();
		}

		private void btnOverwrite_Click(object sender, System.EventArgs e)
		{
			targetCtrl.OperationType=2;
			this.Close();
		}

		private void btnSkip_Click(object sender, System.EventArgs e)
		{
			targetCtrl.OperationType=3;
			this.Close();
		}
	}
}

using System;
using System.Windows.Forms;

namespace FenroRix.NetReport.Task
{
	/// <summary>Asks what to do with an imported code that the database already holds (the twin of QueryOpeartion):
	/// OperationType 0 overwrite all, 1 skip all, 2 overwrite this record, 3 skip this record.</summary>
	public class CodeEditQuery : Form
	{
		public CodeEditQuery(CodeEditCtrl ctrl, string code)
		{
			Controls.Add(new Label { Text = "数据库中已经有了编码为" + code + "的记录，你希望覆盖，跳过，全部覆盖还是全部跳过这些记录？", Left = 16, Top = 16, Width = 320, Height = 48 });
			string[] texts = { "全部覆盖", "全部忽略", "覆盖", "忽略" };
			for (short i = 0; i < 4; i++)
			{
				short type = i;
				Button b = new Button { Text = texts[i], Left = 8 + 88 * i, Top = 80, Width = 75 };
				b.Click += (s, e) => { ctrl.OperationType = type; Close(); };
				Controls.Add(b);
			}
			ClientSize = new System.Drawing.Size(362, 119);
			ControlBox = false;
			FormBorderStyle = FormBorderStyle.FixedSingle;
			StartPosition = FormStartPosition.CenterScreen;
			Text = "询问";
		}
	}
}

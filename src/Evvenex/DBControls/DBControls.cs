using System.Web.UI.WebControls;
using Evvenex.Common;

namespace Evvenex.DBControls
{
	/// <summary>A text box bound to one column; IsEmpty: may be left empty; CommentText: the label used in messages.</summary>
	public class DBTextBox : TextBox
	{
		public string FieldName { get; set; }
		public TableFieldType FieldType { get; set; }
		public int FieldSize { get; set; }
		public int DecimalDigits { get; set; }
		public bool IsEmpty { get; set; }
		public string CommentText { get; set; }
	}

	/// <summary>A drop-down bound to one column, filled from a code table (ValueField, TextField, filter Where).</summary>
	public class DBDropDownList : DropDownList
	{
		public string FieldName { get; set; }
		public string CodeTableName { get; set; }
		public string Where { get; set; }
		public string TextField { get; set; }
		public string ValueField { get; set; }
	}
}

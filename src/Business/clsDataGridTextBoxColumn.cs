/*
 * Lets a form pick each row's text color and font in a grid column: painting raises
 * CheckCellColor, then draws the cell's value with the color and font the handler left in the
 * event args.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Business
{
	public delegate void CellColorEventHandler(object sender,clsCellColorEventArgs e);

	public class clsDataGridTextBoxColumn: DataGridTextBoxColumn
	{
		public event CellColorEventHandler CheckCellColor;

		public clsDataGridTextBoxColumn()
		{
		}

		protected override void Paint(System.Drawing.Graphics g, System.Drawing.Rectangle bounds, System.Windows.Forms.CurrencyManager source, int rowNum, System.Drawing.Brush backBrush, System.Drawing.Brush foreBrush, bool alignToRight)
		{
			
			if(CheckCellColor!=null)
			{
				// The handler gets the row index and the owning grid's font, and may replace the
				// font.
				clsCellColorEventArgs e=new clsCellColorEventArgs(rowNum,this.DataGridTableStyle.DataGrid.Font);
				CheckCellColor(this,e);
				foreBrush = new SolidBrush(e.ForeColor);

				// The background is filled first so the text lands on a cleared cell, drawn from
				// the cell's top-left corner.
				g.FillRectangle(backBrush,bounds);
				g.DrawString(this.GetColumnValueAtRow(source,rowNum).ToString(),e.Font,foreBrush,bounds.X,bounds.Y);
			}
		}

		protected override void Edit (System.Windows.Forms.CurrencyManager source,int rowNum,System.Drawing.Rectangle bounds,bool readOnly,string instantText,bool cellIsVisible)
		{
			base.Edit (source,rowNum,bounds,readOnly,instantText,cellIsVisible);
		}
	}
	
}

/*
 * Carries a row number to cell-color handlers, which set the text color and may replace the font
 * used to paint that row's cell.
 */
using System;
using System.Drawing;

namespace Business
{
	public class clsCellColorEventArgs: EventArgs  
	{
		private int _row;
		private Color _forecolor;
		private Font _font;

		public clsCellColorEventArgs(int row,Font font) 
		{
			this._row = row;
			this._font = font;
		}
 
		public int Row 
		{
			get { return _row; }
			set { _row = value; }
		}
 
		/// <summary>
		/// Not set by the constructor, so it holds its default until a handler assigns it.
		/// </summary>
		public Color ForeColor 
		{
			get { return _forecolor; }
			set { _forecolor = value; }
		}
 
		public Font Font 
		{
			get { return _font; }
			set { _font = value; }
		}
 
	}		
} // end of namespace Business

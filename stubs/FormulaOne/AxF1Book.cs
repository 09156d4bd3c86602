// Stand-in for the Formula One ActiveX spreadsheet (Tidestone TTF160, AxTTF160.AxF1Book): a grid of text cells
// that reads and writes tab-separated text and Excel 97 .xls files (through NPOI). Only the members the code calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;

namespace TTF160
{
	public enum F1ClearTypeConstants { F1ClearDlg = 0, F1ClearAll = 1, F1ClearFormats = 2, F1ClearValues = 3 }
	public enum F1FileTypeConstants { F1FileFormulaOne = 1, F1FileTabbedText = 3, F1FileExcel97 = 11 }
	public enum F1ShiftTypeConstants { F1ShiftHorizontal = 0, F1ShiftVertical = 1, F1ShiftRows = 2, F1ShiftCols = 3 }
}

namespace AxTTF160
{
	public class AxF1Book
	{
		readonly SortedDictionary<(int, int), string> cells = new SortedDictionary<(int, int), string>();

		public int LastRow => cells.Count == 0 ? 0 : cells.Keys.Max(k => k.Item1);
		public int LastCol => cells.Count == 0 ? 0 : cells.Keys.Max(k => k.Item2);

		public string get_TextRC(int row, int col) { string s; return cells.TryGetValue((row, col), out s) ? s : ""; }

		public void set_TextRC(int row, int col, string text)
		{
			if (string.IsNullOrEmpty(text)) cells.Remove((row, col)); else cells[(row, col)] = text;
		}

		static bool In(int v, int a, int b) { return a == -1 || (v >= a && v <= b); }

		/// <summary>Clears the cells of the range; -1 as a row or column bound takes whole columns or rows.</summary>
		public void ClearRange(int r1, int c1, int r2, int c2, TTF160.F1ClearTypeConstants type)
		{
			foreach (var k in cells.Keys.Where(k => In(k.Item1, r1, r2) && In(k.Item2, c1, c2)).ToList()) cells.Remove(k);
		}

		/// <summary>Deletes the rows r1..r2 and moves the rows below up.</summary>
		public void DeleteRange(int r1, int c1, int r2, int c2, TTF160.F1ShiftTypeConstants shift)
		{
			var moved = cells.Where(p => !In(p.Key.Item1, r1, r2)).ToList();
			cells.Clear();
			foreach (var p in moved) cells[(p.Key.Item1 > r2 ? p.Key.Item1 - (r2 - r1 + 1) : p.Key.Item1, p.Key.Item2)] = p.Value;
		}

		/// <summary>Reads a .xls workbook (first sheet) or tab-separated text; status is the file type read.</summary>
		public void Read(string file, out short status)
		{
			cells.Clear();
			byte[] head = new byte[4];
			using (FileStream fs = File.OpenRead(file)) fs.Read(head, 0, 4);
			if (head[0] == 0xD0 && head[1] == 0xCF)
			{
				using (FileStream fs = File.OpenRead(file))
				{
					ISheet sheet = new HSSFWorkbook(fs).GetSheetAt(0);
					DataFormatter f = new DataFormatter();
					foreach (IRow r in sheet)
						foreach (ICell c in r) set_TextRC(r.RowNum + 1, c.ColumnIndex + 1, f.FormatCellValue(c));
				}
				status = (short)TTF160.F1FileTypeConstants.F1FileExcel97;
				return;
			}
			string[] lines = File.ReadAllLines(file, Encoding.Default);
			for (int i = 0; i < lines.Length; i++)
			{
				string[] v = lines[i].Split('\t');
				for (int j = 0; j < v.Length; j++) set_TextRC(i + 1, j + 1, v[j]);
			}
			status = (short)TTF160.F1FileTypeConstants.F1FileTabbedText;
		}

		public void ReadEx(string file) { short s; Read(file, out s); }

		/// <summary>Writes the grid as tab-separated text (3) or as an Excel 97 workbook (11).</summary>
		public void Write(string file, int type)
		{
			int rows = LastRow, cols = LastCol;
			if (type == (int)TTF160.F1FileTypeConstants.F1FileExcel97)
			{
				HSSFWorkbook wb = new HSSFWorkbook();
				ISheet sheet = wb.CreateSheet("Sheet1");
				foreach (var p in cells) (sheet.GetRow(p.Key.Item1 - 1) ?? sheet.CreateRow(p.Key.Item1 - 1)).CreateCell(p.Key.Item2 - 1).SetCellValue(p.Value);
				using (FileStream fs = File.Create(file)) wb.Write(fs);
				return;
			}
			StringBuilder sb = new StringBuilder();
			for (int r = 1; r <= rows; r++)
				sb.Append(string.Join("\t", Enumerable.Range(1, cols).Select(c => get_TextRC(r, c)))).Append("\r\n");
			File.WriteAllText(file, sb.ToString(), Encoding.Default);
		}

		public void WriteEx(string file, TTF160.F1FileTypeConstants type) { Write(file, (int)type); }
	}
}

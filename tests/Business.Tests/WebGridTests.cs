/*
 * Checks two helper classes without a database: clsStr splits and reformats strings, and
 * clsDataGridTextBoxColumn lets a CheckCellColor handler choose each cell's text colour, verified
 * by scanning a rendered bitmap for both colours.
 */
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Business;
using Xunit;

public class WebGridTests
{
    [Fact]
    public void TextIsSplitAndDatesShortened()
    {
        var s = new clsStr();
        // Full-width spaces around the text are trimmed before splitting, and the date loses its
        // time while month and day are zero-padded.
        Assert.Equal(new[] { "a", "b" }, s.Seperate("　a,b　", ','));
        Assert.Equal("2020.03.05", s.Format("2020/3/5 10:00", '.'));
    }

    [Fact]
    public void GridColumnPaintsEachCellInTheHandlersColour()
    {
        var t = new DataTable("t");
        t.Columns.Add("name");
        t.Rows.Add("WWWW");
        t.Rows.Add("WWWW");
        var col = new clsDataGridTextBoxColumn { MappingName = "name", Width = 100 };
        // Row 1 is painted red and row 0 blue, so the scan below must find a strongly red pixel
        // and a strongly blue one.
        col.CheckCellColor += (o, e) => e.ForeColor = e.Row == 1 ? Color.Red : Color.Blue;
        var style = new DataGridTableStyle { MappingName = "t" };
        style.GridColumnStyles.Add(col);
        using (var form = new Form { ClientSize = new Size(200, 120) })
        using (var grid = new DataGrid { Dock = DockStyle.Fill })
        using (var bmp = new Bitmap(200, 120))
        {
            form.Controls.Add(grid);
            grid.TableStyles.Add(style);
            grid.SetDataBinding(t, "");
            form.Show();
            grid.DrawToBitmap(bmp, new Rectangle(0, 0, 200, 120));
            var px = Enumerable.Range(0, 200).SelectMany(x => Enumerable.Range(0, 120).Select(y => bmp.GetPixel(x, y))).ToList();
            Assert.Contains(px, p => p.R > 200 && p.G < 60 && p.B < 60);
            Assert.Contains(px, p => p.B > 200 && p.G < 60 && p.R < 60);
        }
    }
}

// Example: stores a W2 value and one boom load-chart row in PRIVENIX350.sdf beside the program, then reads them back.
using System;
using System.Data;
using PRIVENIX.BusinessRules;
using PRIVENIX.Common.Data;

class Program
{
    static void Main()
    {
        using (var w2 = new W2Rules())
        {
            w2.W2 = 12.5;
            w2.Add();
            var back = new W2Rules();
            back.GetRow(w2.ID);
            Console.WriteLine("W2 #{0} = {1}", back.ID, back.W2);
        }
        using (var chart = new Qtbl_boomheavyRules())
        {
            chart.BoomLength = 30; chart.Range = 8; chart.Q = 120.5; chart.RangeDefault = 8;
            chart.Add();
        }
        Qtbl_boomheavyData rows = new Qtbl_boomheavyRules().GetRowAll("", "BoomLength = 30", "ID desc");
        foreach (DataRow r in rows.Tables[0].Rows)
            Console.WriteLine("boom heavy #{0}: length {1} m, range {2} m, load {3} t", r["ID"], r["BoomLength"], r["Range"], r["Q"]);
    }
}

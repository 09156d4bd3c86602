// The web shop's order job from its start (an emptied shop): a catalog, two products, one in the cart, the order placed, the
// order list printed. With the argument web [port] it serves the captcha page instead (WebHost.cs).
using System;
using System.Data;
using Business;

/// <summary>
/// Runs the shop's order steps in sequence on the data that Resetall leaves. Each step reads rows
/// that an earlier step wrote, so the order of the calls matters.
/// </summary>
class Program
{
    static void Main(string[] args)
    {
        // With "web" as the first argument, control goes to WebHost and Main returns, so the shop
        // data is never reset. The port is the second argument, or 8080 when there is none.
        if (args.Length > 0 && args[0] == "web") { WebHost.Run(args.Length > 1 ? int.Parse(args[1]) : 8080); return; }
        new Business.Common().Resetall();
        var catalogs = new ProductCatalog();
        string name = "Tea";
        catalogs.AddCatalog(name, 0, 0);
        // AddCatalog does not return the new ID. Instead, the catalog table for parent 0 is
        // filtered by the name just added, and the first match's CatalogID is used.
        int catalog = Convert.ToInt32(catalogs.GetCatalogTable(0).Select("CatalogName = '" + name + "'")[0]["CatalogID"]);
        var products = new Products();
        products.AddProductInfo("G-1", "Green tea", catalog, "", "", "Spring leaves", "12.5", "", "15", "1", "100", "green", "leaf", "12.5");
        products.AddProductInfo("B-1", "Black tea", catalog, "", "", "Smoked leaves", "20", "", "24", "1", "50", "black", "leaf", "20");
        DataTable list = products.GetProductList("", catalog, 1, 10, "ProductPrice", 0);
        foreach (DataRow p in list.Rows) Console.WriteLine("product {0} {1} {2} stock {3}", p["ID"], p["ProductID"], p["ProductName"], p["StockNumber"]);

        // The first row of the list built above is treated as the green tea. Its ID column, not
        // its ProductID, is what Add_Cart and UpdateStockNumber receive.
        DataRow green = list.Rows[0];
        var orders = new Orders();
        orders.Add_Cart("alice", "G-1", 2, 12.5, "", "gift wrap", green["ID"].ToString());
        // The stock change is a separate call with the same quantity, 2, that went into the cart.
        // The last line prints G-1's stock after it.
        orders.UpdateStockNumber(green["ID"].ToString(), 2);
        Console.WriteLine("cart: {0} line(s), sum {1}", orders.GetCartCount("alice"), orders.GetCartSum("alice"));
        Console.WriteLine("order placed: {0}", orders.AddOrders("alice"));
        foreach (DataRow o in orders.GetOrderList(1, 20, 0).Rows)
        {
            Console.WriteLine("order {0} user {1} state {2} sum {3}", o["OrderID"], o["UserID"], o["OrderState"], o["ProductSum"]);
            // Each order's lines are fetched by its OrderID, passed as text.
            foreach (DataRow d in orders.GetOrderInfoListUI(o["OrderID"].ToString()).Rows)
                Console.WriteLine("  {0} x{1} at {2} ({3})", d["ProductID"], d["Num"], d["ProductPrice"], d["mart"]);
        }
        Console.WriteLine("stock of G-1 now {0}", products.GetProductInfo("G-1").Rows[0]["StockNumber"]);
    }
}

/*
 * Drives the web shop's catalog, product and order classes against the database that WebDb
 * provides, and reads values straight from tables with One. Two helpers add a catalog or a product
 * through the business classes and then find the new row's id by name or code, so tests can link
 * parents and products. Each test builds its own rows and then checks counts, paging, tree text,
 * stock movement, and how bad input is refused.
 */
using System;
using System.Data;
using System.Linq;
using Business;
using Xunit;

public class WebShopTests : WebDb
{
    /// <summary>
    /// Adds a catalog under parent and returns its id by looking up the name. That lookup relies on
    /// the name being unique among the catalogs present.
    /// </summary>
    static int Catalog(string name, int parent, int showOrSale = 0)
    {
        new ProductCatalog().AddCatalog(name, parent, showOrSale);
        return Convert.ToInt32(One("select CatalogID from ProductCatalog where CatalogName = '" + name + "'"));
    }

    /// <summary>
    /// Passes price in three of AddProductInfo's slots and stock in one, as text because the method
    /// takes text, and asserts that the add reports 1. It then returns the row ID found by product
    /// code.
    /// </summary>
    static int Product(string code, string name, int catalog, string price = "10", string stock = "5")
    {
        Assert.Equal(1, new Products().AddProductInfo(code, name, catalog, "", "", "", price, "", price, "1", stock, "", "", price));
        return Convert.ToInt32(One("select ID from Products where ProductID = '" + code + "'"));
    }

    [Fact]
    public void ProductsAreListedPagedAndCounted()
    {
        int c = Catalog("tea", 0);
        // Prices run from 10 to 50, so P1 is the cheapest and P5 the dearest.
        for (int i = 1; i <= 5; i++) Product("P" + i, "tea " + i, c, price: (i * 10).ToString());
        var p = new Products();
        Assert.Equal(5, p.GetProductInfoCount("", c, 0));
        // Sorted by price descending, the order is P5, P4, P3, P2, P1, so page 2 with a page size
        // of 2 holds P3 then P2.
        DataTable page2 = p.GetProductList("", c, 2, 2, "ProductPrice desc", 0);
        Assert.Equal("ProductList", page2.TableName);
        Assert.Equal(new[] { "P3", "P2" }, page2.Rows.Cast<DataRow>().Select(r => (string)r["ProductID"]));
        // Five rows fill only three pages of two, so page 4 comes back as an empty table, not
        // null.
        Assert.Equal(0, p.GetProductList("", c, 4, 2, "ProductPrice", 0).Rows.Count);
        // An order expression that carries a second statement makes GetProductList return null
        // instead of a table.
        Assert.Null(p.GetProductList("", c, 1, 2, "ProductPrice; drop table Products", 0));
        // A price that is not a number, here ten, makes AddProductInfo return 0.
        Assert.Equal(0, p.AddProductInfo("X", "x", c, "", "", "", "ten", "", "1", "1", "1", "", "", "1"));
    }

    [Fact]
    public void CatalogTreeCoversAllLevels()
    {
        int root = Catalog("root", 0), child = Catalog("child", root), grand = Catalog("grand", child), other = Catalog("other", 0);
        Product("A", "a", child); Product("B", "b", grand); Product("C", "c", other); Product("R", "r", root);
        // The count under root also covers child and grand, giving A, B and R. C sits under other
        // and is left out.
        Assert.Equal(3, new Products().GetProductInfoCount("", root, 0));
        DataTable tree = new ProductCatalog().GetCatalogTableTree1();
        // Each level deeper adds two more > before the ├ marker, and top-level names carry no
        // prefix.
        Assert.Equal(new[] { "root", ">>├child", ">>>>├grand", "other" }, tree.Rows.Cast<DataRow>().Select(r => (string)r["CatalogName"]));
        var pc = new ProductCatalog();
        // Each entry reads id, depth, flag. In this data the flag is 1 only for root and child,
        // the two catalogs that have a child.
        Assert.Equal(new[] { root + ",0,1", child + ",1,1", grand + ",2,0", other + ",0,0" }, pc.GetLeverNamex(pc.GetCatalogTable(0), "0", 0));
        Assert.Equal("root", pc.GetRootCatalogName(grand));
    }

    [Fact]
    public void TreeAndIdCallsOnOneObjectStartAfresh()
    {
        int root = Catalog("root", 0), child = Catalog("child", root);
        var pc = new ProductCatalog();
        pc.GetCatalogTableTree1();
        // The first call's rows must not carry over, so two catalogs still give two rows on the
        // second call.
        Assert.Equal(2, pc.GetCatalogTableTree1().Rows.Count);
        // For root, the result is its one child's id followed by a comma.
        Assert.Equal(new[] { child + "," }, pc.GetBoardNameAndID(0, root));
        var news = new NewsCatalog();
        news.AddCatalogInfo("company", 0);
        news.GetCatalogTableTree();
        Assert.Single(news.GetCatalogTableTree().Rows);
    }

    [Fact]
    public void CartCheckoutMakesOrderAndMovesStock()
    {
        int id = Product("G1", "green", Catalog("tea", 0), price: "12.5", stock: "10");
        var o = new Orders();
        Assert.Equal(1, o.Add_Cart("amy", "G1", 2, 12.5, "", "wrap", id.ToString()));
        // Stock drops from 10 to 8 here.
        Assert.Equal(1, o.UpdateStockNumber(id.ToString(), 2));
        Assert.Equal(25m, o.GetCartSum("amy"));
        // Raising the cart line from 2 to 3 takes one more unit from stock, leaving 10 - 2 - 1 =
        // 7.
        Assert.Equal(1, o.UpdateCart(One("select ID from Cart").ToString(), 3, "wrap"));
        Assert.Equal(7, Convert.ToInt32(One("select StockNumber from Products")));
        // Turning the cart into an order empties the cart. The order total is 3 × 12.5 = 37.5, and
        // the product's order count becomes 1.
        Assert.Equal(1, o.AddOrders("amy"));
        Assert.Equal(0, o.GetCartCount("amy"));
        DataRow order = o.GetOrderList(1, 10, 0).Rows[0];
        Assert.Equal("1000242", order["OrderID"]);
        Assert.Equal(37.5m, order["ProductSum"]);
        Assert.Equal(37.5m, o.GetOrderInfoSumUI("1000242"));
        Assert.Equal(1, Convert.ToInt32(One("select ordercount from Products")));
        Assert.Equal(1, o.UpdateState("1000242"));
        // Report bounds use the yyyy-M-d form. A range covering today finds the order, and a range
        // in 2000 finds none.
        Assert.Equal(1, o.GetOrderReport(1, DateTime.Today.ToString("yyyy-M-d"), DateTime.Today.ToString("yyyy-M-d")).Rows.Count);
        Assert.Equal(0, o.GetOrderReport(1, "2000-1-1", "2000-1-2").Rows.Count);
        Assert.Equal(1, o.DeleteOrders("1000242"));
        // Deleting the order returns its 3 units, bringing stock back from 7 to 10.
        Assert.Equal(10, Convert.ToInt32(One("select StockNumber from Products")));
    }

    [Fact]
    public void LegacyOrderFlowMovesThroughStates()
    {
        var o = new Orders();
        // The status passed to GetOrderCount tracks the flow: 0 after Ordering, 2 after SendOrder
        // and 3 after EndOrder.
        Assert.Equal(1, o.Ordering("bob", "G1", 1, 5));
        Assert.Equal(1, o.GetOrderCount("bob", 0));
        Assert.Equal(1, o.SendOrder("bob"));
        Assert.Equal(1, o.GetOrderCount("bob", 2));
        Assert.Equal(1, o.EndOrder("bob"));
        Assert.Equal(1, o.GetOrderCount("bob", 3));
    }

    [Theory]
    [InlineData("O'Brien", 1)]
    [InlineData("'; delete from Products; --", 0)]
    public void KeywordQuotesAreEscaped(string keyword, int found)
    {
        // The product name holds an apostrophe, so O'Brien finds its one row only if the keyword
        // reaches the search as text. The second keyword matches nothing, and the products table
        // still has its single row afterwards.
        Product("Q1", "O'Brien tea", Catalog("tea", 0));
        Assert.Equal(found, new Products().GetProductList(keyword, -1, 10).Rows.Count);
        Assert.Equal(1, Convert.ToInt32(One("select count(*) from Products")));
    }

    [Fact]
    public void IdListsFilterBulkChanges()
    {
        int c = Catalog("tea", 0);
        int a = Product("A", "a", c), b = Product("B", "b", c), d = Product("D", "d", c);
        var p = new Products();
        // A comma list of ids flags both products in one call.
        Assert.Equal(1, p.HotProductInfo(a + "," + b, 1));
        // A list that is not plain ids is refused with 0. The sum of 2 below shows that d stayed
        // unflagged.
        Assert.Equal(0, p.HotProductInfo("1) or (1=1", 1));
        Assert.Equal(1, p.DeleteProductInfoF(b.ToString()));
        Assert.Equal(1, p.GetRecycleCount("", -1));
        Assert.Equal(1, p.DeleteRecycle(b.ToString()));
        // a and b each hold 1, so b's row is still present after DeleteRecycle.
        Assert.Equal(2, Convert.ToInt32(One("select sum(ProductHot) from Products")));
        // Ids rise a < b < d, and with b back in place, d and b are each other's neighbours.
        Assert.Equal(b.ToString(), p.GetProductPreviousInfo(d));
        Assert.Equal(d.ToString(), p.GetProductNextInfo(b));
        // An id past the last product gives an empty string from both lookups.
        Assert.Equal("", p.GetProductPreviousInfo(d + 100));
        Assert.Equal("", p.GetProductNextInfo(d + 100));
    }
}

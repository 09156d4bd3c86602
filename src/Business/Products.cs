/*
 * Reads and writes rows of the Products table by building SQL text and sending it through DB. A
 * ProductStatus of 1 marks a live product and 0 marks a product in the recycle bin. Text values
 * pass through SqlStr and are placed inside quoted literals. Numeric strings, id lists and sort
 * clauses are checked by IsNumber, IsIdList and IsSortList and then placed unquoted, and a failed
 * check returns 0 or null before any query runs. Many list and count methods first query
 * ProductCatalog for a catalog's direct children and build an in-list from the parent and child
 * ids. Most write methods return 1 on success and 0 when the database call throws.
 */
using System;
using System.Data;
using System.Text.RegularExpressions;
using DB_Class;

namespace Business
{
    /// <summary>
    /// 产品数据操作类
    /// </summary>
    public class Products
    {
        /// <summary>
        /// Every query in this class goes through this one DBC instance, which is created with each
        /// Products object.
        /// </summary>
        DBC DB = new DBC();

        #region 构造函数
        public Products()
        {
        }
        #endregion

        /// <summary>
        /// Doubles each single quote so the value can sit between quotes in a SQL literal, so
        /// O'Neil becomes O''Neil. Null stays null, and concatenating null adds nothing, so a null
        /// keyword yields like '%%'.
        /// </summary>
        private static string SqlStr(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Accepts only digits, commas and whitespace, with at least one character, as in "3,7,
        /// 12". The result goes unquoted into an in (...) clause, so letters, quotes and minus
        /// signs are refused.
        /// </summary>
        private static bool IsIdList(string ID)
        {
            return ID != null && Regex.IsMatch(ID, @"^[0-9,\s]+$");
        }

        /// <summary>
        /// Accepts an optional sign and either digits with an optional fraction or a leading-dot
        /// fraction, with whitespace around it. "12.5", " -3 " and ".5" pass, while "1e5", "" and
        /// "12a" fail. Callers place these strings unquoted in SQL.
        /// </summary>
        private static bool IsNumber(string value)
        {
            return value != null && Regex.IsMatch(value, @"^\s*[-+]?([0-9]+(\.[0-9]*)?|\.[0-9]+)\s*$");
        }

        /// <summary>
        /// Accepts one or more comma-separated terms. Each term is made of word characters and dots
        /// and may be followed by asc or desc in any case. "price desc, p.id" passes, while an
        /// empty string or any term with a space in a name, quotes or semicolons fails.
        /// </summary>
        private static bool IsSortList(string value)
        {
            return value != null && Regex.IsMatch(value, @"^\s*[\w\.]+(\s+(asc|desc))?(\s*,\s*[\w\.]+(\s+(asc|desc))?)*\s*$", RegexOptions.IgnoreCase);
        }

        #region 获得产品清单数目
        /// <summary>
        /// 获得产品清单数目
        /// </summary>
        /// <returns></returns>
        public int GetProductInfoCount(string keyword, int CatalogID, int showorsale)
        {
            // Counts live products, with an optional keyword filter and an optional catalog
            // filter.
            string strCom = "";
            string strWhere = "";
            // The returned strings are joined with no separator and CatalogID is appended
            // directly. Elements "3," and "4," with CatalogID 1 give "3,4,1", so each element has
            // to carry its own trailing comma for the in-list to parse.
            string[] BoardID = new ProductCatalog().GetBoardNameAndID(showorsale, CatalogID);
            string BoardIDStr = "";
            for (int i = 0; i < BoardID.Length; i++)
            {
                BoardIDStr = BoardIDStr + BoardID[i].ToString();
            }
            BoardIDStr = BoardIDStr + CatalogID.ToString();

            // A null keyword also takes this branch, because null differs from "". SqlStr then
            // returns null and the pattern becomes '%%'.
            if (keyword != "")
            {
                strWhere = " and (ProductName like '%" + SqlStr(keyword) + "%' or ProductID like '%" + SqlStr(keyword) + "%') ";
            }
            // The test here is >= 0, so CatalogID 0 still adds a catalog filter, whose list ends
            // in "0". Only a negative id counts across all catalogs.
            if (CatalogID >= 0) strCom = " and CatalogID in (" + BoardIDStr + ")";
            string sql = "select count(ID) from Products where Productstatus = 1 " + strWhere + strCom;
            DataTable dt = DB.ExecuteSqlDt(sql);
            // A count query returns a single row. This branch guards only against an empty result.
            if (dt.Rows.Count > 0)
            {
                return Convert.ToInt32(dt.Rows[0][0]);
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// 以下分页分类
        /// </summary>
        /// <param name="keyword"></param>
        /// <param name="CatalogID"></param>
        /// <param name="Current"></param>
        /// <param name="pagesize"></param>
        /// <param name="SortStr"></param>
        /// <param name="showorsale"></param>
        /// <returns></returns>
        public DataTable GetProductList(string keyword, int CatalogID, int Current, int pagesize, string SortStr, int showorsale)
        {
            // An unrecognized sort clause returns null before any query runs, so callers must
            // handle a null table.
            if (!IsSortList(SortStr)) return null;

            string strCom = "";
            string strWhere = "";
            string SortStr1 = "";
            string[] BoardID = (new ProductCatalog()).GetBoardNameAndID(showorsale, CatalogID);
            string BoardIDStr = "";
            for (int i = 0; i < BoardID.Length; i++)
            {
                BoardIDStr = BoardIDStr + BoardID[i].ToString();
            }
            BoardIDStr = BoardIDStr + CatalogID.ToString();

            if (keyword != "")
            {
                strWhere = " and (ProductName like '%" + SqlStr(keyword) + "%' or ProductID like '%" + SqlStr(keyword) + "%') ";
            }
            if (CatalogID >= 0) strCom = " and CatalogID in (" + BoardIDStr + ")";
            // The caller's sort terms come first, and ProductFlag desc then id desc break ties.
            // For example, "ProductPrice asc" gives order by ProductPrice asc ,ProductFlag desc,id
            // desc.
            SortStr1 = " order by " + SortStr + " ,ProductFlag desc,id desc";
            string sql = "select * from Products where Productstatus = 1 " + strWhere + strCom + SortStr1;

            // Current and pagesize are passed through to ExecuteSqlDs. The rows are read back by
            // the table name "ProductList", and a missing table or a null DataSet lands in the
            // catch and returns null.
            DataSet ds = DB.ExecuteSqlDs(sql, Current, pagesize, "ProductList");
            try
            {
                return ds.Tables["ProductList"];
            }
            catch
            {
                return null;
            }

        }

        /// <summary>
        /// 获取非热销产品
        /// </summary>
        /// <param name="keyword"></param>
        /// <param name="CatalogID"></param>
        /// <returns></returns>
        public int GetProductInfoCountA(string keyword, int CatalogID)
        {
            // Counts live products that have productflag 1, within CatalogID and its direct child
            // catalogs whose showorsale is 0. This method differs from GetProductInfoCountB only
            // in that showorsale value.
            string strCom = "";
            string strWhere = "";
            // Only one level is collected: a catalog's grandchildren are not included.
            string strsql = "select * from ProductCatalog where showorsale = 0 and CatalogParentId = " + CatalogID;
            DataTable dt = DB.ExecuteSqlDt(strsql);
            // The list starts with the parent id, and each child is appended after a comma. Parent
            // 5 with children 8 and 9 gives "5,8,9".
            string BoardIDStr = CatalogID.ToString();
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                BoardIDStr = BoardIDStr + "," + dt.Rows[i]["catalogid"].ToString();
            }

            if (keyword != "")
            {
                strWhere = " and (ProductName like '%" + SqlStr(keyword) + "%' or ProductID like '%" + SqlStr(keyword) + "%') ";
            }
            // Zero or negative ids skip the catalog filter and count across all catalogs, even
            // though the child query above still ran.
            if (CatalogID > 0) strCom = " and CatalogID in (" + BoardIDStr + ")";
            strsql = "select count(ID) from Products where Productstatus = 1 and productflag = 1 " + strWhere + " " + strCom;
            dt = DB.ExecuteSqlDt(strsql);
            if (dt.Rows.Count > 0)
            {
                return Convert.ToInt32(dt.Rows[0][0]);
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// 获取热销产品
        /// </summary>
        /// <param name="keyword"></param>
        /// <param name="CatalogID"></param>
        /// <returns></returns>
        public int GetProductInfoCountB(string keyword, int CatalogID)
        {
            // Same count as GetProductInfoCountA, but the child catalogs are those with showorsale
            // 1.
            string strCom = "";
            string strWhere = "";
            string strsql = "select * from ProductCatalog where showorsale = 1 and CatalogParentId = " + CatalogID;
            DataTable dt = DB.ExecuteSqlDt(strsql);
            string BoardIDStr = CatalogID.ToString();
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                BoardIDStr = BoardIDStr + "," + dt.Rows[i]["catalogid"].ToString();
            }

            if (keyword != "")
            {
                strWhere = " and (ProductName like '%" + SqlStr(keyword) + "%' or ProductID like '%" + SqlStr(keyword) + "%') ";
            }
            if (CatalogID > 0) strCom = " and CatalogID in (" + BoardIDStr + ")";
            strsql = "select count(ID) from Products where Productstatus = 1 and productflag = 1 " + strWhere + " " + strCom;
            dt = DB.ExecuteSqlDt(strsql);
            if (dt.Rows.Count > 0)
            {
                return Convert.ToInt32(dt.Rows[0][0]);
            }
            else
            {
                return 0;
            }
        }
        #endregion

        #region 获得产品清单数目
        /// <summary>
        /// 获得产品清单数目
        /// </summary>
        /// <returns></returns>
        public int GetProductInfoCount(string keyword, int CatalogID)
        {
            // Same count as the A and B variants, but it takes every direct child catalog whatever
            // its showorsale value.
            string strCom = "";
            string strWhere = "";
            string strsql = "select * from ProductCatalog where CatalogParentId = " + CatalogID;
            DataTable dt = DB.ExecuteSqlDt(strsql);
            string BoardIDStr = CatalogID.ToString();
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                BoardIDStr = BoardIDStr + "," + dt.Rows[i]["catalogid"].ToString();
            }

            if (keyword != "")
            {
                strWhere = " and (ProductName like '%" + SqlStr(keyword) + "%' or ProductID like '%" + SqlStr(keyword) + "%') ";
            }
            if (CatalogID > 0) strCom = " and CatalogID in (" + BoardIDStr + ")";
            strsql = "select count(ID) from Products where Productstatus = 1 and productflag = 1 " + strWhere + " " + strCom;
            dt = DB.ExecuteSqlDt(strsql);
            if (dt.Rows.Count > 0)
            {
                return Convert.ToInt32(dt.Rows[0][0]);
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Counts live products that have productflag 1, within CatalogID and its ShowOrSale 0
        /// children.
        /// </summary>
        public int GetProductInfoCountUIA(string keyword, int CatalogID)
        {
            string strCom = "";
            string strWhere = "";
            User u = new User();
            string strsql = "select * from ProductCatalog where CatalogParentId = " + CatalogID + " and ShowOrSale= 0";
            DataTable dt = DB.ExecuteSqlDt(strsql);
            string BoardIDStr = CatalogID.ToString();
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                BoardIDStr = BoardIDStr + "," + dt.Rows[i]["catalogid"].ToString();
            }

            if (keyword != "")
            {
                strWhere = " and (ProductName like '%" + SqlStr(keyword) + "%' or ProductID like '%" + SqlStr(keyword) + "%') ";
            }
            // When GetUserGroupStatic returns 1, the catalog filter applies even for CatalogID 0.
            // The list is then "0" plus the children whose parent id is 0.
            if (CatalogID > 0 || u.GetUserGroupStatic() == 1) strCom = " and CatalogID in (" + BoardIDStr + ")";
            strsql = "select count(*) from Products where Productstatus = 1 and productflag = 1 " + strWhere + strCom;
            dt = DB.ExecuteSqlDt(strsql);
            if (dt.Rows.Count > 0)
            {
                return Convert.ToInt32(dt.Rows[0][0]);
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Counts live products in ShowOrSale 1 catalogs, with no productflag condition.
        /// </summary>
        public int GetProductInfoCountUIB(string keyword, int CatalogID)
        {
            string strCom = "";
            string strWhere = "";
            User u = new User();
            string strsql = "";
            // For CatalogID 0, every ShowOrSale 1 catalog is taken rather than only the children
            // of catalog 0.
            if (CatalogID == 0)
                strsql = "select * from ProductCatalog where  ShowOrSale=1";
            else
                strsql = "select * from ProductCatalog where CatalogParentId = " + CatalogID + " and ShowOrSale=1";
            DataTable dt = DB.ExecuteSqlDt(strsql);
            string BoardIDStr = CatalogID.ToString();
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                BoardIDStr = BoardIDStr + "," + dt.Rows[i]["catalogid"].ToString();
            }

            if (keyword != "")
            {
                strWhere = " and (ProductName like '%" + SqlStr(keyword) + "%' or ProductID like '%" + SqlStr(keyword) + "%') ";
            }
            // The catalog filter here has no condition, so the count is always limited to the
            // listed ids. A list of only "0" matches products in catalog 0 alone.
            strCom = " and CatalogID in (" + BoardIDStr + ")";
            strsql = "select count(*) from Products where Productstatus = 1  " + strWhere + strCom;
            dt = DB.ExecuteSqlDt(strsql);
            if (dt.Rows.Count > 0)
            {
                return Convert.ToInt32(dt.Rows[0][0]);
            }
            else
            {
                return 0;
            }
        }
        #endregion

        #region 获得回收清单数目
        /// <summary>
        /// 获得回收清单数目
        /// </summary>
        /// <returns></returns>
        public int GetRecycleCount(string keyword, int CatalogID)
        {
            // Counts recycled products, meaning ProductStatus 0, using an exact CatalogID match
            // without child catalogs.
            string strCom = "";
            string strWhere = "";

            if (keyword != "")
            {
                strWhere = " and (productname like '%" + SqlStr(keyword) + "%' or productid like '%" + SqlStr(keyword) + "%') ";
            }
            if (CatalogID > 0) strCom = " and CatalogID = " + CatalogID;
            string sql = "select count(ID) from Products where Productstatus = 0 " + strWhere + " " + strCom;
            DataTable dt = DB.ExecuteSqlDt(sql);
            if (dt.Rows.Count > 0)
            {
                return Convert.ToInt32(dt.Rows[0][0]);
            }
            else
            {
                return 0;
            }
        }
        #endregion

        #region 取得最新产品的编号
        /// <summary>
        /// 取得最新产品的编号
        /// </summary>
        /// <returns></returns>
        public string GetTopProductID()
        {
            // Returns the highest id among live products as text.
            string sql = "select top 1 ID from Products where ProductStatus = 1 order by id desc";
            // An empty table makes Rows[0] throw. That failure and any query failure both give
            // "0".
            try
            {
                DataTable dt = DB.ExecuteSqlDt(sql);
                return dt.Rows[0][0].ToString();
            }
            catch
            {
                return "0";
            }
        }
        #endregion

        #region 取得单个产品的名称
        /// <summary>
        /// 取得单个产品的名称
        /// </summary>
        /// <returns></returns>
        public string GetProductName(string ProductID)
        {
            // Returns the name of the first row whose ProductID matches. It returns "" when there
            // is no match or the query fails.
            string sql = "select ProductName from Products where Productid = '" + SqlStr(ProductID) + "'";
            try
            {
                DataTable dt = DB.ExecuteSqlDt(sql);
                return dt.Rows[0][0].ToString();
            }
            catch
            {
                return "";
            }
        }
        #endregion

        #region 增加一个产品
        /// <summary>
        /// 增加一个产品
        /// </summary>
        /// <param name="ProductName"></param>
        /// <param name="CatalogID"></param>
        /// <param name="PicPath"></param>
        /// <param name="SPicPath"></param>
        /// <param name="ProductContent"></param>
        /// <returns></returns>
        public int AddProductInfo(string ProductName, int CatalogID, string PicPath, string SPicPath, string ProductContent)
        {
            // This shorter overload always stores ProductHot 0. It returns 1 on success and 2 on
            // failure, not 0 like the other write methods.
            string sql = "select ProductHot from products order by ProductHot desc";
            int Hot = 0;
            sql = "insert into Products(ProductName,CatalogID,PicPath,SPicPath,ProductContent,ProductHot) Values ('" + SqlStr(ProductName) + "'," + CatalogID + ",'" + SqlStr(PicPath) + "','" + SqlStr(SPicPath) + "','" + SqlStr(ProductContent) + "'," + Hot + ")";
            try
            {
                DB.ExecuteSql(sql);
                return 1;

            }
            catch
            {
                return 2;
            }
        }

        /// <summary>
        /// Inserts a full product row. Price, regie price, minimum number and stock go in unquoted
        /// and must pass IsNumber. yanse, chengfen and disprice are stored as quoted text without a
        /// numeric check.
        /// </summary>
        public int AddProductInfo(string ProductID, string ProductName, int CatalogID, string PicPath, string SPicPath,
            string ProductContent, string ProductPrice, string ProductPic, string ProductRegiePrice, string ProductMinNum
            , string Stock,string yanse,string chengfen,string disprice)
        {
            // Any failed numeric check returns 0, the same code as a database failure, so callers
            // cannot tell the two apart.
            if (!IsNumber(ProductPrice) || !IsNumber(ProductRegiePrice) || !IsNumber(ProductMinNum) || !IsNumber(Stock)) return 0;
            string sql = "select ProductHot from products order by ProductHot desc";
            int Hot = 0;
            // Ordering by ProductHot descending makes the first row the largest value. If the
            // table is empty, Hot keeps its default of 0.
            System.Data.DataTable dt = DB.ExecuteSqlDt(sql);
            if (dt.Rows.Count > 0)
                Hot = Convert.ToInt32(DB.ExecuteSqlDt(sql).Rows[0][0]);
            sql = "insert into Products(ProductID,ProductName,CatalogID,PicPath,SPicPath,ProductContent,ProductPrice,ProductHot,ProductPic,ProductRegiePrice,ProductMinNum,StockNumber,yanse,chengfen,disprice) Values ('" + SqlStr(ProductID) + "','" + SqlStr(ProductName) + "'," + CatalogID + ",'" + SqlStr(PicPath) + "','" + SqlStr(SPicPath) + "','" + SqlStr(ProductContent) + "'," + ProductPrice + "," + Hot + ",'" + SqlStr(ProductPic) + "'," + ProductRegiePrice + "," + ProductMinNum + "," + Stock + ",'" + SqlStr(yanse) + "','"+SqlStr(chengfen)+"','"+SqlStr(disprice)+"')";
            try
            {
                DB.ExecuteSql(sql);
                return 1;

            }
            catch
            {
                return 0;
            }
        }
        #endregion

        #region 更新一个产品
        /// <summary>
        /// 更新一个产品
        /// </summary>
        /// <param name="ProductName"></param>
        /// <param name="CatalogID"></param>
        /// <param name="PicPath"></param>
        /// <param name="SPicPath"></param>
        /// <param name="ProductContent"></param>
        /// <param name="ID"></param>
        /// <returns></returns>
        public int UpdateProductInfoA(string ProductName, int CatalogID, string PicPath, string SPicPath, string ProductContent, int ID)
        {
            string sql;
            // Updates only the name, catalog, picture paths and content of the row with this id.
            // Price, stock and the other columns keep their values.
            sql = "update Products set ProductName='" + SqlStr(ProductName) + "',CatalogID = " + CatalogID + ",PicPath='" + SqlStr(PicPath) + "',SPicPath='" + SqlStr(SPicPath) + "',ProductContent='" + SqlStr(ProductContent) + "' where id = " + ID;
            try
            {
                DB.ExecuteSql(sql);
                return 1;
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// Rewrites every editable column of the row with this id, with the same numeric checks as
        /// the matching AddProductInfo. A zero return can mean either a rejected number or a failed
        /// update.
        /// </summary>
        public int UpdateProductInfo(string ProductID, string ProductName, int CatalogID, string PicPath, string SPicPath, string ProductContent, string ProductPrice, string ProductPic, int ID, string ProductRegiePrice, string ProductMinNum, string Stock, string yanse, string chengfen, string disprice)
        {
            if (!IsNumber(ProductPrice) || !IsNumber(ProductRegiePrice) || !IsNumber(ProductMinNum) || !IsNumber(Stock)) return 0;
            string sql;
            sql = "update Products set ProductID='" + SqlStr(ProductID) + "',ProductName='" + SqlStr(ProductName) + "',CatalogID = " + CatalogID + ",PicPath='" + SqlStr(PicPath) + "',SPicPath='" + SqlStr(SPicPath) + "',ProductContent='" + SqlStr(ProductContent) + "',ProductPrice = " + ProductPrice + ",ProductPic = '" + SqlStr(ProductPic) + "',ProductRegiePrice=" + ProductRegiePrice + ",ProductMinNum=" + ProductMinNum + ",StockNumber=" + Stock +",yanse = '"+SqlStr(yanse)+"',chengfen='"+SqlStr(chengfen)+"',disprice='"+SqlStr(disprice)+"' where id = " + ID;
            try
            {
                DB.ExecuteSql(sql);
                return 1;
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// 增加一个产品
        /// </summary>
        /// <param name="ProductID"></param>
        /// <param name="ProductName"></param>
        /// <param name="CatalogID"></param>
        /// <param name="PicPath"></param>
        /// <param name="SPicPath"></param>
        /// <param name="ProductContent"></param>
        /// <param name="ProductPrice"></param>
        /// <param name="ProductPic"></param>
        /// <param name="ProductRegiePrice"></param>
        /// <param name="ProductMinNum"></param>
        /// <param name="Stock"></param>
        /// <param name="disprice"></param>
        /// <returns></returns>
        public int AddProductInfo(string ProductID, string ProductName, int CatalogID, string PicPath, string SPicPath, string ProductContent, string ProductPrice, string ProductPic, string ProductRegiePrice, string ProductMinNum,string Stock,string disprice)
        {
            // Overload without yanse and chengfen. Here Hot starts at 1, so on an empty table the
            // first product is stored with ProductHot 1 rather than 0.
            if (!IsNumber(ProductPrice) || !IsNumber(ProductRegiePrice) || !IsNumber(ProductMinNum) || !IsNumber(Stock)) return 0;
            string sql = "select ProductHot from products order by ProductHot desc";
            int Hot = 1;
            System.Data.DataTable dt = DB.ExecuteSqlDt(sql);
            // As in the other overload, the query runs a second time outside the try to fetch the
            // largest ProductHot.
            if (dt.Rows.Count > 0)
                Hot = Convert.ToInt32(DB.ExecuteSqlDt(sql).Rows[0][0]);
            sql = "insert into Products(ProductID,ProductName,CatalogID,PicPath,SPicPath,ProductContent,ProductPrice,ProductHot,ProductPic,ProductRegiePrice,ProductMinNum,StockNumber,disprice) Values ('" + SqlStr(ProductID) + "','" + SqlStr(ProductName) + "'," + CatalogID + ",'" + SqlStr(PicPath) + "','" + SqlStr(SPicPath) + "','" + SqlStr(ProductContent) + "'," + ProductPrice + "," + Hot + ",'" + SqlStr(ProductPic) + "'," + ProductRegiePrice + "," + ProductMinNum + "," +Stock+ ",'"+SqlStr(disprice)+"')";
            try
            {
                DB.ExecuteSql(sql);
                return 1;

            }
            catch
            {
                return 0;
            }
        }


        /// <summary>
        /// Same update as the longer overload, but without the yanse and chengfen columns.
        /// </summary>
        public int UpdateProductInfo(string ProductID, string ProductName, int CatalogID, string PicPath, string SPicPath, string ProductContent, string ProductPrice, string ProductPic, int ID, string ProductRegiePrice, string ProductMinNum, string Stock, string disprice)
        {
            if (!IsNumber(ProductPrice) || !IsNumber(ProductRegiePrice) || !IsNumber(ProductMinNum) || !IsNumber(Stock)) return 0;
            string sql;
            sql = "update Products set ProductID='" + SqlStr(ProductID) + "',ProductName='" + SqlStr(ProductName) + "',CatalogID = " + CatalogID + ",PicPath='" + SqlStr(PicPath) + "',SPicPath='" + SqlStr(SPicPath) + "',ProductContent='" + SqlStr(ProductContent) + "',ProductPrice = " + ProductPrice + ",ProductPic = '" + SqlStr(ProductPic) + "',ProductRegiePrice=" + ProductRegiePrice + ",ProductMinNum=" + ProductMinNum + ",StockNumber=" + Stock + ",disprice = '" + SqlStr(disprice) + "' where id = " + ID;
            try
            {
                DB.ExecuteSql(sql);
                return 1;
            }
            catch
            {
                return 0;
            }
        }
        #endregion

        #region 增加产品浏览量
        /// <summary>
        /// The increment is done inside the UPDATE statement, so no value is read back into C#
        /// first.
        /// </summary>
        public int UpdateProductReadCount(int ID)
        {
            string sql;
            sql = "update Products set ReadCount=ReadCount +1 where id = " + ID;
            try
            {
                DB.ExecuteSql(sql);
                return 1;
            }
            catch
            {
                return 0;
            }
        }
        #endregion

        #region 推荐产品
        /// <summary>
        /// 推荐产品
        /// </summary>
        /// <returns></returns>
        public int HotProductInfo(string ID, int s)
        {
            // ID is a comma-separated id list. s equal to 1 sets ProductHot to 1, and any other
            // value, such as 2 or -1, sets it to 0.
            if (!IsIdList(ID)) return 0;
            string sql = "";
            if (s == 1)
                sql = "update Products set ProductHot = 1 where id in(" + ID + ")";
            else
                sql = "update Products set ProductHot = 0 where id in(" + ID + ")";
            try
            {
                DB.ExecuteSql(sql);
                return 1;

            }
            catch
            {
                return 0;
            }
        }
        #endregion

        #region 设置产品标志
        /// <summary>
        /// 设置产品标志
        /// </summary>
        /// <returns></returns>
        public int FlagProductInfo(string ID, int s)
        {
            // s is written unchanged as the new ProductFlag of every id in the list. The list
            // views that filter on productflag = 1 show only rows where it is 1.
            if (!IsIdList(ID)) return 0;
            string sql;
            sql = "update Products set ProductFlag = " + s + " where id in(" + ID + ")";
            try
            {
                DB.ExecuteSql(sql);
                return 1;
            }
            catch
            {
                return 0;
            }

        }
        #endregion

        #region 增加产品数量
        /// <summary>
        /// Adds s to StockNumber for each listed id that exists, and a negative s lowers it. Ids
        /// with no row are skipped by the first select.
        /// </summary>
        public int AddProductCount(string ID, int s)
        {
            if (!IsIdList(ID)) return 0;
            try
            {
                // One UPDATE is issued per row. If a later update throws, the method returns 0,
                // but the updates already issued for earlier rows are not undone here.
                string sql = "select id from Products where id in (" + ID + ")";
                DataTable dt = DB.ExecuteSqlDt(sql);
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    sql = "update products set StockNumber = StockNumber + " + s + " where id = " + dt.Rows[i]["id"];
                    DB.ExecuteSql(sql);
                }
                return 1;
            }
            catch
            {
                return 0;
            }
        }
        #endregion

        #region 移动产品
        /// <summary>
        /// s is the target catalog id. Every listed product is moved there, and the target catalog
        /// is not checked for existence.
        /// </summary>
        public int MoveProductInfo(string ID, int s)
        {
            if (!IsIdList(ID)) return 0;
            string sql;
            sql = "update Products set CatalogID = " + s + " where id in(" + ID + ")";
            try
            {
                DB.ExecuteSql(sql);
                return 1;
            }
            catch
            {
                return 0;
            }
        }
        #endregion

        #region 更新产品栏目
        /// <summary>
        /// 更新产品栏目
        /// </summary>
        /// <returns></returns>
        public void UpdateProductCatalog(int CatalogID, int NewCatalogID)
        {
            // Moves all products of one catalog, whatever their status, into another catalog.
            // Errors are swallowed and nothing is returned, so the caller gets no sign of failure.
            string sql;
            sql = "update Products set CatalogID = " + NewCatalogID + " where CatalogID =" + CatalogID;
            try
            {
                DB.ExecuteSql(sql);
            }
            catch
            {
            }
        }
        #endregion

        #region 删除产品
        /// <summary>
        /// 删除产品
        /// </summary>
        /// <returns></returns>
        public int DeleteProductInfoF(string ID)
        {
            // Soft delete: sets ProductStatus to 0, which moves the products into the recycle bin
            // counted by GetRecycleCount. DeleteRecycle restores them.
            if (!IsIdList(ID)) return 0;
            string sql = "update Products set ProductStatus = 0 where id in(" + ID + ")";
            try
            {
                DB.ExecuteSql(sql);
                return 1;

            }
            catch
            {
                return 0;
            }
        }

        public int DeleteProductInfo(string ID)
        {
            if (!IsIdList(ID)) return 0;
            // Hard delete of the listed rows regardless of their status.
            string sql = "delete from Products where id in(" + ID + ")";
            try
            {
                DB.ExecuteSql(sql);
                return 1;

            }
            catch
            {
                return 0;
            }
        }
        #endregion

        #region 删除回收产品
        /// <summary>
        /// 还原回收产品
        /// </summary>
        /// <returns></returns>
        public int DeleteRecycle(string ID)
        {
            // Despite its name, this restores the listed products by setting ProductStatus back to
            // 1.
            if (!IsIdList(ID)) return 0;
            string sql = "update Products set ProductStatus = 1 where id in(" + ID + ")";
            try
            {
                DB.ExecuteSql(sql);
                return 1;

            }
            catch
            {
                return 0;
            }
        }
        #endregion

        #region 清空回收站
        /// <summary>
        /// 清空回收站
        /// </summary>
        /// <returns></returns>
        public int ClearRecycle()
        {
            // Permanently removes every product whose ProductStatus is 0.
            string sql = "delete from Products where ProductStatus = 0";
            try
            {
                DB.ExecuteSql(sql);
                return 1;

            }
            catch
            {
                return 0;
            }
        }
        #endregion

        #region 获得一个产品的信息
        /// <summary>
        /// 获得一个产品的信息
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        public DataTable GetProductInfo(int ID)
        {

            // The returned table may have zero rows. A failed query gives an empty table rather
            // than null.
            string sql = "select * from Products where id = " + ID;
            try
            {
                DataTable dt = DB.ExecuteSqlDt(sql);
                return dt;
            }
            catch
            {
                return new DataTable();
            }

        }

        /// <summary>
        /// 获得上一个产品ID
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        public string GetProductPreviousInfo(int ID)
        {
            // Finds the product's catalog, then the nearest lower id in that catalog.
            // ProductStatus is not checked, so recycled products can be returned.
            string sql = "select * from Products where id = " + ID;
            DataTable dt = DB.ExecuteSqlDt(sql);
            // An unknown id returns "" before the second query runs.
            if (dt.Rows.Count == 0)
                return "";
            string CatalogID = dt.Rows[0]["CatalogID"].ToString();
            sql = "select top 1 id from Products where Catalogid = " + CatalogID + " and id <" + ID + " order by id desc";
            dt = DB.ExecuteSqlDt(sql);
            try
            {
                // If there is no earlier product in the catalog, Rows[0] throws and "" is
                // returned.
                return dt.Rows[0][0].ToString();
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// 获得下一个产品ID
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        public string GetProductNextInfo(int ID)
        {
            // Counterpart of GetProductPreviousInfo that looks for a larger id. No order by is
            // given, so which larger id comes back is left to the database.
            string sql = "select * from Products where id = " + ID;
            DataTable dt = DB.ExecuteSqlDt(sql);
            if (dt.Rows.Count == 0)
                return "";
            string CatalogID = dt.Rows[0]["CatalogID"].ToString();
            sql = "select top 1 id from Products where Catalogid = " + CatalogID + " and id >" + ID;
            dt = DB.ExecuteSqlDt(sql);
            try
            {
                return dt.Rows[0][0].ToString();
            }
            catch
            {
                return "";
            }
        }
        #endregion

        #region 获得一个产品的信息通过ProductID
        /// <summary>
        /// 获得一个产品的信息通过ProductID
        /// </summary>
        /// <param name="ProductID"></param>
        /// <returns></returns>
        public DataTable GetProductInfo(string ProductID)
        {

            // Looks up by the ProductID text column rather than the numeric id. The result may
            // hold several rows or none.
            string sql = "select * from Products where ProductID = '" + SqlStr(ProductID) + "'";
            try
            {
                DataTable dt = DB.ExecuteSqlDt(sql);
                return dt;
            }
            catch
            {
                return new DataTable();
            }

        }
        #endregion

        /// <summary>
        /// 获得产品表内容
        /// </summary>
        /// <param name="keyword"></param>
        /// <param name="CatalogID"></param>
        /// <returns></returns>
        public DataTable GetProductList(string keyword, int CatalogID)
        {
            // Returns all matching live products without paging, with the hottest first and then
            // the newest id first. CatalogID must match exactly, and child catalogs are not
            // included.
            string strCom = "";
            string strWhere = "";
            if (keyword != "")
            {
                strWhere = " and (ProductName like '%" + SqlStr(keyword) + "%' or ProductID like '%" + SqlStr(keyword) + "%') ";
            }
            if (CatalogID > 0) strCom = " and CatalogID = " + CatalogID;
            string strOrder = " order by  ProductHot desc ,id desc";
            string sql = "select * from Products where Productstatus = 1 " + strWhere + strCom + strOrder;
            DataTable dt = DB.ExecuteSqlDt(sql);
            try
            {
                return dt;
            }
            catch
            {
                return null;
            }

        }

        /// <summary>
        /// Returns at most infocount live products whose name contains keyword, so an infocount of
        /// 0 gives no rows. Unlike the other lists, the keyword is always applied and is matched
        /// against ProductName only.
        /// </summary>
        public DataTable GetProductList(string keyword, int CatalogID, int infocount)
        {
            string strCom = "";
            if (CatalogID > 0) strCom = " and CatalogID = " + CatalogID;
            string strsql;
            strsql = "select top " + infocount + " * from Products where Productstatus = 1 and ProductName like '%" + SqlStr(keyword) + "%' " + strCom + "  order by ProductHot desc,ID desc";
            DataTable dtroom = DB.ExecuteSqlDt(strsql);
            try
            {
                return dtroom;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// 获得产品表内容
        /// </summary>
        /// <param name="keyword"></param>
        /// <param name="CatalogID"></param>
        /// <param name="Current"></param>
        /// <param name="pagesize"></param>
        /// <returns></returns>
        public DataTable GetProductList(string keyword, int CatalogID, int Current, int pagesize)
        {

            // Lists live products in CatalogID and its direct children, passing Current and
            // pagesize through to ExecuteSqlDs.
            string strCom = "";
            string strWhere = "";
            string strsql = "select * from ProductCatalog where CatalogParentId = " + CatalogID;
            DataTable dt = DB.ExecuteSqlDt(strsql);
            string BoardIDStr = CatalogID.ToString();
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                BoardIDStr = BoardIDStr + "," + dt.Rows[i]["catalogid"].ToString();
            }

            if (keyword != "")
            {
                strWhere = " and (ProductName like '%" + SqlStr(keyword) + "%' or ProductID like '%" + SqlStr(keyword) + "%') ";
            }
            // For zero or negative ids the in-list built above is ignored and all catalogs are
            // listed.
            if (CatalogID > 0) strCom = " and CatalogID in (" + BoardIDStr + ")";
            string strOrder = " order by ProductHot desc ,id desc";
            string sql = "select * from Products where Productstatus = 1  " + strWhere + strCom + strOrder;

            DataSet ds = DB.ExecuteSqlDs(sql, Current, pagesize, "Productlist");
            try
            {
                return ds.Tables["Productlist"];
            }
            catch
            {
                return null;
            }

        }

        public DataTable GetProductListSort(string keyword, int CatalogID, int Current, int pagesize, string SortStr)
        {
            // A sort clause that fails the check returns null before any query.
            if (!IsSortList(SortStr)) return null;

            string strCom = "";
            string strWhere = "";
            string strsql = "select * from ProductCatalog where CatalogParentId = " + CatalogID;
            DataTable dt = DB.ExecuteSqlDt(strsql);
            string BoardIDStr = CatalogID.ToString();
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                BoardIDStr = BoardIDStr + "," + dt.Rows[i]["catalogid"].ToString();
            }

            if (keyword != "")
            {
                strWhere = " and (ProductName like '%" + SqlStr(keyword) + "%' or ProductID like '%" + SqlStr(keyword) + "%') ";
            }
            if (CatalogID > 0) strCom = " and CatalogID in (" + BoardIDStr + ")";
            // " desc" is appended after the whole SortStr. For "a, b" that gives order by a, b
            // desc, so desc applies only to the last term.
            string strOrder = " order by " + SortStr + " desc";
            string sql = "select * from Products where Productstatus = 1 " + strWhere + strCom + strOrder;

            DataSet ds = DB.ExecuteSqlDs(sql, Current, pagesize, "Productlist");
            try
            {
                return ds.Tables["Productlist"];
            }
            catch
            {
                return null;
            }

        }
        #region  获取前台专用分类产品操作方法
        /// <summary>
        /// Storefront listing of live products with productflag 1, with no paging and no row limit.
        /// </summary>
        public DataTable GetProductListUI(string keyword, int CatalogID)
        {

            string strCom = "";
            string strWhere = "";
            string strsql = "select * from ProductCatalog where CatalogParentId = " + CatalogID;
            DataTable dt = DB.ExecuteSqlDt(strsql);
            string BoardIDStr = CatalogID.ToString();
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                BoardIDStr = BoardIDStr + "," + dt.Rows[i]["catalogid"].ToString();
            }

            if (keyword != "")
            {
                strWhere = " and (ProductName like '%" + SqlStr(keyword) + "%' or ProductID like '%" + SqlStr(keyword) + "%') ";
            }
            // When a keyword is given, the catalog filter is dropped, so the search covers every
            // catalog.
            if (CatalogID > 0 && keyword == "") strCom = " and CatalogID in (" + BoardIDStr + ")";
            string strOrder = " order by ProductHot desc ,id desc";
            string sql = "select * from Products where Productstatus = 1 and productflag = 1 " + strWhere + strCom + strOrder;
            dt = DB.ExecuteSqlDt(sql);

            try
            {
                return dt;
            }
            catch
            {
                return null;
            }

        }

        /// <summary>
        /// Returns the Dis column of one catalog row. An unknown id throws, because Rows[0] is read
        /// without a count check.
        /// </summary>
        public int GetCatalogDis(int CatalogID)
        {

            string strsql = "select * from ProductCatalog where CatalogId = " + CatalogID;
            DataTable dt = DB.ExecuteSqlDt(strsql);
            return Convert.ToInt32(dt.Rows[0]["Dis"]);
        }

        /// <summary>
        /// 获取限制数目产品表内容
        /// </summary>
        /// <param name="keyword"></param>
        /// <param name="CatalogID"></param>
        /// <param name="infocount"></param>
        /// <returns></returns>
        public DataTable GetProductListUI(string keyword, int CatalogID, int infocount)
        {

            // Storefront listing capped at infocount rows, with productflag 1.
            string strCom = "";
            string strWhere = "";
            User u = new User();
            string strsql;
            // When GetUserGroupStatic returns 1, the child catalogs are limited to those whose
            // UserLevel equals 1.
            if (u.GetUserGroupStatic() != 1)
                strsql = "select * from ProductCatalog where CatalogParentId = " + CatalogID;
            else
                strsql = "select * from ProductCatalog where CatalogParentId = " + CatalogID + " and UserLevel= " + u.GetUserGroupStatic();
            DataTable dt = DB.ExecuteSqlDt(strsql);
            string BoardIDStr = CatalogID.ToString();
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                BoardIDStr = BoardIDStr + "," + dt.Rows[i]["catalogid"].ToString();
            }

            if (keyword != "")
            {
                strWhere = " and (ProductName like '%" + SqlStr(keyword) + "%' or ProductID like '%" + SqlStr(keyword) + "%') ";
            }
            // && binds tighter than ||, so this reads (CatalogID > 0 and no keyword) or group 1.
            // With group 1, the filter applies even with a keyword or with CatalogID 0.
            if (CatalogID > 0 && keyword == "" || u.GetUserGroupStatic() == 1) strCom = " and CatalogID in (" + BoardIDStr + ")";
            string strOrder = " order by ProductHot desc ,id desc";
            strsql = "select top " + infocount + " * from Products where Productstatus = 1 and productflag = 1 " + strWhere + strCom + strOrder;
            dt = DB.ExecuteSqlDt(strsql);

            try
            {
                return dt;
            }
            catch
            {
                return null;
            }

        }

        /// <summary>
        /// Lists live products with productflag 1 from ShowOrSale 0 catalogs, ordered hottest first
        /// and then by id descending.
        /// </summary>
        public DataTable GetProductListUIA(string keyword, int CatalogID, int Current, int pagesize)
        {

            string strCom = "";
            string strWhere = "";
            string strsql = "";
            // For CatalogID 0, all ShowOrSale 0 catalogs are gathered, and the catalog filter
            // below is always applied.
            if (CatalogID == 0)
                strsql = "select * from ProductCatalog where  ShowOrSale=0";
            else
                strsql = "select * from ProductCatalog where CatalogParentId = " + CatalogID + " and ShowOrSale=0";
            DataTable dt = DB.ExecuteSqlDt(strsql);
            string BoardIDStr = CatalogID.ToString();
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                BoardIDStr = BoardIDStr + "," + dt.Rows[i]["catalogid"].ToString();
            }

            if (keyword != "")
            {
                strWhere = " and (ProductName like '%" + SqlStr(keyword) + "%' or ProductID like '%" + SqlStr(keyword) + "%') ";
            }
            strCom = " and CatalogID in (" + BoardIDStr + ")";
            string strOrder = " order by ProductHot desc ,id desc";
            strsql = "select distinct ProductName, * from Products where Productstatus = 1 and productflag = 1 " + strWhere + strCom + strOrder;
            DataSet ds = DB.ExecuteSqlDs(strsql, Current, pagesize, "ProductListUIA");
            try
            {
                return ds.Tables["ProductListUIA"];
            }
            catch
            {
                return null;
            }

        }

        /// <summary>
        /// 过滤相同产品名称
        /// </summary>
        /// <param name="keyword"></param>
        /// <param name="CatalogID"></param>
        /// <param name="Current"></param>
        /// <param name="pagesize"></param>
        /// <returns></returns>
        public DataTable Div_GetProductListUIA(string keyword, int CatalogID, int Current, int pagesize)
        {

            // Same query as GetProductListUIA except that ties on ProductHot are ordered by id
            // ascending, so older products come first.
            string strCom = "";
            string strWhere = "";
            string strsql = "";
            if (CatalogID == 0)
                strsql = "select * from ProductCatalog where  ShowOrSale=0";
            else
                strsql = "select * from ProductCatalog where CatalogParentId = " + CatalogID + " and ShowOrSale=0";
            DataTable dt = DB.ExecuteSqlDt(strsql);
            string BoardIDStr = CatalogID.ToString();
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                BoardIDStr = BoardIDStr + "," + dt.Rows[i]["catalogid"].ToString();
            }

            if (keyword != "")
            {
                strWhere = " and (ProductName like '%" + SqlStr(keyword) + "%' or ProductID like '%" + SqlStr(keyword) + "%') ";
            }
            strCom = " and CatalogID in (" + BoardIDStr + ")";
            string strOrder = " order by ProductHot desc ,id";
            strsql = "select distinct ProductName, * from Products where Productstatus = 1 and productflag = 1 " + strWhere + strCom + strOrder;
            DataSet ds = DB.ExecuteSqlDs(strsql, Current, pagesize, "ProductListUIA");
            try
            {
                return ds.Tables["ProductListUIA"];
            }
            catch
            {
                return null;
            }

        }


        /// <summary>
        /// Lists live products from ShowOrSale 1 catalogs, with no productflag condition, and is
        /// the listing counterpart of GetProductInfoCountUIB.
        /// </summary>
        public DataTable GetProductListUIB(string keyword, int CatalogID, int Current, int pagesize)
        {

            string strCom = "";
            string strWhere = "";
            string strsql = "";
            // For CatalogID 0, every ShowOrSale 1 catalog is included, and the catalog filter is
            // always applied.
            if (CatalogID == 0)
                strsql = "select * from ProductCatalog where  ShowOrSale=1";
            else
                strsql = "select * from ProductCatalog where CatalogParentId = " + CatalogID + " and ShowOrSale=1";
            DataTable dt = DB.ExecuteSqlDt(strsql);
            string BoardIDStr = CatalogID.ToString();
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                BoardIDStr = BoardIDStr + "," + dt.Rows[i]["catalogid"].ToString();
            }

            if (keyword != "")
            {
                strWhere = " and (ProductName like '%" + SqlStr(keyword) + "%' or ProductID like '%" + SqlStr(keyword) + "%') ";
            }
            strCom = " and CatalogID in (" + BoardIDStr + ")";
            string strOrder = " order by ProductHot desc ,id desc";
            strsql = "select distinct ProductName, * from Products where Productstatus = 1  " + strWhere + strCom + strOrder;
            DataSet ds = DB.ExecuteSqlDs(strsql, Current, pagesize, "ProductListUIB");
            try
            {
                return ds.Tables["ProductListUIB"];
            }
            catch
            {
                return null;
            }

        }
        #endregion

        #region 获得回收产品表内容
        /// <summary>
        /// 获得回收产品表内容
        /// </summary>
        /// <param name="keyword"></param>
        /// <param name="CatalogID"></param>
        /// <param name="Current"></param>
        /// <param name="pagesize"></param>
        /// <returns></returns>
        public DataTable GetRecycleList(string keyword, int CatalogID, int Current, int pagesize)
        {
            // Lists recycled products (status 0) with an exact catalog match. Unlike the other
            // paged lists, there is no try here, so a missing result table surfaces as an
            // exception.
            string strCom = "";
            string strWhere = "";
            if (keyword != "")
            {
                strWhere = " and (ProductName like '%" + SqlStr(keyword) + "%' or ProductID like '%" + SqlStr(keyword) + "%') ";
            }
            if (CatalogID > 0) strCom = " and CatalogID = " + CatalogID;
            string strOrder = " order by ProductHot desc ,id desc";
            string sql = "select * from Products where Productstatus = 0 " + strWhere + strCom + strOrder;

            DataSet ds = DB.ExecuteSqlDs(sql, Current, pagesize, "RecycleList");
            return ds.Tables["RecycleList"];

        }
        #endregion

        /// <summary>
        /// 检查产品名称是否有重复
        /// </summary>
        /// <param name="ProductName"></param>
        /// <param name="ID"></param>
        /// <returns></returns>
        public int ChkProductTitle(string ProductName, int ID)
        {
            // Only live products are checked. Returns 1 when the first row with this name has an
            // id other than ID, so passing ID 0 for a new product reports any existing match.
            string sql = "select id from Products where ProductName ='" + SqlStr(ProductName) + "' and ProductStatus = 1";
            DataTable dt = DB.ExecuteSqlDt(sql);
            // Only the first matching row is compared. If two live products share the name and the
            // first one is ID itself, the result is 0.
            if (dt.Rows.Count > 0 && Convert.ToInt32(dt.Rows[0][0]) != ID)
                return 1;
            else
                return 0;
        }

        public void pp()
        {
            // Rewrites picpath and spicpath on every product row, removing each occurrence of the
            // fixed path segment and writing the values back one row at a time.
            string sql = "select * from Products";
            DataTable dt = DB.ExecuteSqlDt(sql, "t");
            string a, b;
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // Replace removes every occurrence, so a second run finds nothing to remove and
                // writes the same values again.
                a = dt.Rows[i]["picpath"].ToString().Replace(@"\网站文件", "");
                b = dt.Rows[i]["spicpath"].ToString().Replace(@"\网站文件", "");
                DB.ExecuteSql("update products set picpath = '" + SqlStr(a) + "',spicpath = '" + SqlStr(b) + "' where id=" + dt.Rows[i]["id"].ToString());
            }
        }
    }
}

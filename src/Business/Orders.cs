/*
 * Manages one user's cart, the orders built from it with their OrderDetail lines, product stock,
 * and a separate Orders/orderinfo flow driven by a static column. Every method builds one or more
 * SQL strings and passes them to the DB field's ExecuteSql, ExecuteSqlDt or ExecuteSqlDs calls.
 * Text values go through SqlText, ids and id lists through SqlIds, and report dates through
 * SqlDate. Stock follows quantities: UpdateStockNumber and UpdateCart take from
 * Products.StockNumber, while DelCart, DeleteOrders, DeleteOrderInfo and UpdateOrderInfo put
 * quantities back. AddOrders turns a user's cart into one order under a shared lock and then
 * empties the cart, and most writers return 1 on success or 0 when an exception is caught.
 */
using System;
using System.Data;
using System.Text;
using System.Web.SessionState;
using DB_Class;

namespace Business
{
	public class Orders
	{			
		DBC DB = new DBC();
		/// <summary>
		/// Static, so one lock object is shared by every Orders instance in the process. AddOrders
		/// holds it from reading the highest orderid until the cart is cleared, so two AddOrders
		/// calls in this process cannot interleave picking the next id and inserting it.
		/// </summary>
		private static readonly object OrderIdLock = new object();
		public Orders()
		{
		}

		/// <summary>
		/// Doubles every single quote so the value can sit inside a '...' literal, e.g. O'Neil
		/// becomes O''Neil. Null stays null, which then concatenates as an empty string.
		/// </summary>
		private static string SqlText(string value)
		{
			return value == null ? null : value.Replace("'", "''");
		}

		/// <summary>
		/// Keeps only digits, commas and hyphens, so "12, 7;x-3" comes out as "12,7-3". It is used
		/// wherever an id or comma-separated id list goes into the SQL unquoted. Null returns null,
		/// and input with none of these characters returns an empty string.
		/// </summary>
		private static string SqlIds(string value)
		{
			if ( value == null )
			{
				return(null);
			}
			StringBuilder sb = new StringBuilder();
			foreach( char ch in value )
			{
				if ( char.IsDigit(ch) || ch == ',' || ch == '-' )
				{
					sb.Append(ch);
				}
			}
			return(sb.ToString());
		}

		/// <summary>
		/// Strips # characters, because GetOrderReport wraps the value in # date delimiters.
		/// </summary>
		private static string SqlDate(string value)
		{
			return value == null ? null : value.Replace("#", "");
		}
		
		/// <summary>
		/// Deletes every order whose ProductSum is 0 before listing, so orders made from an empty
		/// cart by AddOrders never show up. The remaining orders with the given OrderState come
		/// newest ID first, and the table named orderlist is read back from the returned DataSet.
		/// </summary>
		public DataTable GetOrderList(int Current, int pagesize,int state)
		{

			string strSql = "delete from [orders] where ProductSum=0";
                        DB.ExecuteSql( strSql );

			strSql = "select * from [Orders] where  OrderState = " + state + " order by ID desc";
			
			DataSet ds = DB.ExecuteSqlDs(strSql,Current,pagesize,"orderlist");
			return(ds.Tables["orderlist"]);
		}
		public DataTable GetOrderReport(int state,string sdate,string edate)
		{
			// The range runs from the start of sdate to the last second of edate, and both ends
			// are compared strictly. send_date is only filled in by UpdateState when an order
			// moves to state 1.
			string strSql = "select * from [Orders] where  OrderState = " + state + " and send_date > #" + SqlDate(sdate)+ " 0:00:00#" + " and send_date < #" + SqlDate(edate)+" 23:59:59#" + " order by ID desc";
			return(DB.ExecuteSqlDt(strSql, "report"));
			
		}
		public int GetOrderListCount(int state)
		{

			// Runs the same purge of zero-sum orders as GetOrderList, so this count matches what
			// that list shows for the state.
			string strSql = "delete from [orders] where ProductSum=0";
                        DB.ExecuteSql( strSql );

                        				//orderstate = 0 : 未发送订单 1: 已发送订单
			strSql = "select count(*) from [orders] where " + "OrderState = " + state ;
			DataTable dt =  DB.ExecuteSqlDt(strSql);
                        // count(*) always yields one row. Convert.ToInt16 throws OverflowException
                        // once the count passes 32767.
                        return(Convert.ToInt16( dt.Rows[0][0] ));
		}

               public DataTable GetCartList(string UserID)
		{
			// Returns the user's cart rows newest first. AddOrders copies ProductID, ProductPrice,
			// Num, ProductPic, mart and ProductIDtrue from these rows.
			string strSql = "select * from [Cart] where  UserID = '" + SqlText(UserID) + "' order by ID desc";
			
			DataTable dt = DB.ExecuteSqlDt(strSql);
			return(dt);
		}
		public int GetCartCount(string UserID)
		{
			string strSql = "select count(ID) from [Cart] where UserID = '" + SqlText(UserID) + "'";
			DataTable dt = DB.ExecuteSqlDt(strSql);
			// The aggregate returns a single row even for a user with no cart rows; in that case
			// the count itself is 0.
			if ( dt.Rows.Count > 0 )
			{
				return(Convert.ToInt32(dt.Rows[0][0]));
			}
			else
			{
				return(0);
			}
		}
		
		// del cart
		public int DelCart(string ID)
		{			
			string strSql = "";
			string temIDs = ID;
			// Each comma-separated id is handled on its own: its cart quantity is added back to
			// the stock of the product named in productIDtrue. This loop is outside the try, so an
			// id with no cart row makes Rows[0] throw out of the method.
			string[] s = temIDs.Split(',');
			foreach( string ii in s)
			{
				//ReturnStock
				strSql = "select num,productIDtrue from cart where id = " + SqlIds(ii);
				DataTable dtID = DB.ExecuteSqlDt( strSql );
				int Num = Convert.ToInt32( dtID.Rows[0]["num"] );
				strSql = "update Products set StockNumber = StockNumber+" + Num + " where ID =" + dtID.Rows[0]["productIDtrue"];
				DB.ExecuteSql(strSql);
			}
			
			
			// All the ids are then removed in one statement. The 1 or 0 returned reflects only
			// this delete, not the stock updates above.
			strSql = "delete from [Cart]  where id in(" + SqlIds(ID) + ")";
			DataTable dt = DB.ExecuteSqlDt(strSql);
			
			
			try
			{
				DB.ExecuteSql(strSql);
				return(1);
			}
			catch
			{
				return(0);
			}

		}		

		// add cart
		public int Add_Cart(string UserID,string ProductID,int Num,double price,string PP,string Mart,string productIDtrue)
		{
			
			try
			{
				string strSql = "";
                DataTable DT;
                strSql = "select Count(*) from [cart] where UserID = '"
                                + SqlText(UserID)
                                + "' and ProductID = '" + SqlText(ProductID) + "'";
                DT = DB.ExecuteSqlDt(strSql);

				// Every call inserts a new cart row. Num and price are written as bare numbers and
				// productIDtrue is written unquoted after SqlIds. Stock is not changed here, and
				// any exception returns 0.
				strSql = "insert into [Cart] (userid,productid,num,Productprice,productPic,mart,productIDtrue) values ('" 
					+ SqlText(UserID) + "','" 
					+ SqlText(ProductID) + "'," 
					+ Num + "," 
					+ price
					+ ",'" + SqlText(PP) + "','" + SqlText(Mart) + "'," + SqlIds(productIDtrue) + ")";
				DB.ExecuteSql(strSql);
				return(1);
			}
			catch
			{
				return(0);
			}


			
		}
		

		//updateStock
		public int UpdateStockNumber(string ProductID, int num)
		{
			try
			{
				string strSql = "";
				
				// num is subtracted exactly as given, so a negative num raises stock. Any
				// exception returns 0.
				strSql ="update Products set StockNumber = StockNumber - " + num + " where ID = " + SqlIds(ProductID);
				
				DB.ExecuteSql(strSql);
				return(1);
			}
			catch
			{
				return(0);
			}
		}


		//update cart
		public int UpdateCart(string ID,int num,string mart)
		{
			try
			{
				string strSql = "select num,productIDtrue from cart where id = " + SqlIds(ID);
				DataTable dtNum = DB.ExecuteSqlDt( strSql );
				int Num = Convert.ToInt32( dtNum.Rows[0]["num"] );
				int NNN;
				// Only the difference between the new and the stored quantity touches stock. For
				// example, going from 3 to 5 gives NNN = 2, which is taken off StockNumber, and
				// equal counts skip the stock update. A missing cart row throws at Rows[0], and
				// the method returns 0.
				if ( Num != num )
				{
					// update
					NNN = num - Num;
					strSql = "update Products set StockNumber = StockNumber-" + NNN + " where ID =" + dtNum.Rows[0]["productIDtrue"];
					DB.ExecuteSql(strSql);
				}
				// The cart row's num and mart are written whether or not stock changed.
				strSql = "update [cart] set num = " + num + ",mart = '" + SqlText(mart) + "'  where id = " + SqlIds(ID);
				
				DataTable foo = DB.ExecuteSqlDt(strSql);
				DB.ExecuteSql(strSql);
				return(1);
			}
			catch
			{
				return(0);
			}
		}


		//get sum value
		public decimal GetCartSum( string UserID )
		{
			string strSql = "select * from [cart] where UserID = '" + SqlText(UserID) + "'";
			DataTable dt = DB.ExecuteSqlDt(strSql);
			decimal sum = 0;
			for ( int i = 0; i < dt.Rows.Count; i++ )
			{
				// Adds price times quantity over all the user's cart rows, e.g. 9.5 × 2 plus 3 × 1
				// gives 22. An empty cart gives 0.
				sum +=Convert.ToDecimal( dt.Rows[i]["productprice"]) * Convert.ToDecimal( dt.Rows[i]["num"]);
			}
			return(sum);
		}


		//contract orders
		public int AddOrders(string UserID )
		{
			lock (OrderIdLock)
			try
			{
				 // Starting order id used only when the orders table has no rows. Otherwise the
				 // next id is the highest existing orderid plus 1, so 1000300 becomes 1000301.
				 double maxOrders = 1000242;
                                
                                 string strSql = "select top 1 orderid from orders order by orderid desc"; //get max id
				 DataTable Foo = DB.ExecuteSqlDt(strSql);

                                 if (Foo.Rows.Count > 0 )
                                 {
                                      maxOrders = Convert.ToDouble( Foo.Rows[0][0] )  + 1;
                                 }

                                 Foo=new DataTable();                   
				 // The cart and its total are both read before anything is written, so the
				 // header's ProductSum matches the detail lines inserted below.
				 Foo = this.GetCartList( UserID );
				 decimal sum = this.GetCartSum(UserID );
                   
			         for (int i = 0; i < Foo.Rows.Count; i++)
				{
					// Inserts one OrderDetail line per cart row, all under the same order id,
					// copying price, quantity, picture, mart and ProductIDtrue.
					strSql = "insert into [OrderDetail] (OrderID,UserID,ProductID,ProductPrice,Num,ProductPic,mart,ProductIDtrue) values ('" 
						      + maxOrders + "','"
						      + SqlText(UserID) + "','"
						      + SqlText(Foo.Rows[i]["ProductID"].ToString()) + "'," 
						      + Convert.ToDecimal( Foo.Rows[i]["ProductPrice"] )  + "," 
						      + Convert.ToDecimal( Foo.Rows[i]["Num"] )  + ",'" 
						      + SqlText(Foo.Rows[i]["ProductPic"].ToString()) + "','"
						      + SqlText(Foo.Rows[i]["mart"].ToString()) + "',"
						      + Foo.Rows[i]["ProductIDtrue"].ToString() 
						      + ")";
					
					DB.ExecuteSql(strSql);

					//saveordercount
					strSql = "update Products set ordercount = ordercount+1 where ProductID = '" + SqlText(Foo.Rows[i]["ProductID"].ToString()) + "'"; 
					DB.ExecuteSql(strSql);
					

				}
				
				
                                // The header row starts in OrderState 0 and holds the cart total.
                                // An empty cart yields ProductSum 0, which GetOrderList and
                                // GetOrderListCount later delete.
                                strSql = "Insert into [orders] (OrderID,UserID,OrderState,ProductSum) values ('"
                                              + maxOrders + "','"
                                              + SqlText(UserID) + "',0," 
                                              + sum 
                                              + ")";
                                              
                                DB.ExecuteSql(strSql);

				
				// The cart is cleared last, only after the detail and header inserts have run
				// without throwing.
				strSql = "Delete from [cart] where UserID = '" + SqlText(UserID) + "'";
				DB.ExecuteSql(strSql);
				
				return(1);
			
			}
			catch
			{
				return(0);
			}
		}



		// GetOrderList
		public DataTable GetOrderListUI( string UserID )
		{
			// Returns all of the user's orders newest first, with no paging and no state filter.
			string strSql = "select * from [orders] where userid = '" + SqlText(UserID) + "'order by ID desc";
			
			DataTable dt = DB.ExecuteSqlDt(strSql);
			return(dt);
		}
		// GetOrderInfoList
		public DataTable GetOrderInfoListUI( string OrderID )
		{
			string strSql = "select * from [OrderDetail]  where OrderID = '" + SqlText(OrderID) + "'";
			DataTable dt = DB.ExecuteSqlDt(strSql);
			
			return(dt);
		}

		// GetOrderInfoSum
		public decimal GetOrderInfoSumUI( string OrderID )
		{
			// Recomputes the total from the detail lines instead of reading ProductSum, so the
			// result includes later changes made by UpdateOrderInfo and DeleteOrderInfo.
			string strSql = "select ProductPrice,Num from [OrderDetail] where OrderID = '" + SqlText(OrderID) + "'";
			DataTable dt = DB.ExecuteSqlDt(strSql);
			decimal Sum = 0;
			for ( int i=0; i < dt.Rows.Count; i++ ) 
			{
				Sum += Convert.ToDecimal( dt.Rows[i][0] ) * Convert.ToInt32( dt.Rows[i][1] );
			}
			
			return(Sum);
		}


		// Update OrderMark
		public int UpdateOrderMart( string ID, string Mart )
		{
			// There is no try here, so a failure propagates to the caller; when nothing throws,
			// the method returns 1.
			string strSql = "update [orders] set mart = '" + SqlText(Mart) + "' where ID = " + SqlIds(ID) ;
			
			DB.ExecuteSql(strSql);
			
			return(1);
		}
		

		//get the order list .new
		public DataTable GetOrderInfoList()
		{
			string strSql = "select * from [orders] order by ID desc";
			DataTable dt = DB.ExecuteSqlDt(strSql);
			return(dt);


		}
		//get the order
		public DataTable GetOrders(string OrderID)
		{
			string strSql = "select * from [orders] where orderid = '" + SqlText(OrderID) + "'";
			DataTable dt = DB.ExecuteSqlDt(strSql);
			return(dt);

		}

		// delete the Orders
		public int DeleteOrders(string OrderID)
		{

			string strSql = "";
			try
			{
				strSql = "select * from OrderDetail where orderid= '" + SqlText(OrderID) + "'";
				DataTable dt = DB.ExecuteSqlDt( strSql );
				
				// Puts each detail line's quantity back on its product's stock before the header
				// and its lines are deleted.
				foreach( DataRow row in dt.Rows )
				{
					int rowproductnum = Convert.ToInt32( row["num"] );
					strSql = "update Products set StockNumber = StockNumber+" + rowproductnum + " where ID =" + row["productIDtrue"];
					DB.ExecuteSql(strSql);
				}
				
				strSql = "delete from [orders] where orderid = '" + SqlText(OrderID) + "'";
				DB.ExecuteSql(strSql);
				
				strSql = "delete from [OrderDetail] where orderid = '" + SqlText(OrderID) + "'";
				DB.ExecuteSql(strSql);
				return(1);
			}
			catch
			{
				return(0);
			}
		}

		public int DeleteOrdersf(string OrderID)
		{
			string strSql = "";
			try
			{
				// Unlike DeleteOrders, this only sets OrderState to -1. The rows stay, stock is
				// not restored, and the order drops out of the lists for states 0 and 1.
				strSql = "update [orders] set OrderState = -1 where orderid = '" + SqlText(OrderID) + "'";
				DB.ExecuteSql(strSql);
				return(1);
			}
			catch
			{
				return(0);
			}
		}

		// delete the OrderInfo
		public int DeleteOrderInfo(string ID)
		{
			string strSql = "";
			try
			{
				// get num
				strSql = "select num,productIDtrue from OrderDetail where id = " + SqlIds(ID);
				DataTable dt = DB.ExecuteSqlDt( strSql );
				int rowproductnum = Convert.ToInt32( dt.Rows[0]["num"] );
				
				strSql = "update Products set StockNumber = StockNumber+" + rowproductnum + " where ID =" + dt.Rows[0]["productIDtrue"];
				DB.ExecuteSql(strSql);
				
				strSql = "delete from [OrderDetail] where ID = " + SqlIds(ID);
				DB.ExecuteSql(strSql);
				return(1);
			}
			catch
			{
				return(0);
			}
		}


		// update the OrderInfo
		public int UpdateOrderInfo(string id,string newnum,string oldnum)
		{
			string strSql = "";
			try
			{
				// get num
				
				if(  Convert.ToInt32(newnum) - Convert.ToInt32(oldnum) != 0  ) 
				{
					strSql = "select num,productIDtrue from OrderDetail where id = " + SqlIds(id);
					DataTable dt = DB.ExecuteSqlDt( strSql );
					// The difference is old minus new and is added to stock: going from 4 down to
					// 1 puts 3 back, while going from 1 up to 4 adds -3. Non-numeric newnum or
					// oldnum makes Convert.ToInt32 throw, and the method returns 0.
					int rowproductnum = Convert.ToInt32( oldnum ) - Convert.ToInt32( newnum );
				
					strSql = "update Products set StockNumber = StockNumber+" + rowproductnum.ToString() + " where ID =" + dt.Rows[0]["productIDtrue"];
					DB.ExecuteSql(strSql);
				}
				
				strSql = "update [OrderDetail] set num=" + Convert.ToInt32(newnum) + " where ID = " + SqlIds(id);
				DB.ExecuteSql(strSql);
				return(1);
			}
			catch
			{
				return(0);
			}
		}


		// Update the order state
		public int UpdateState(string OrderID)
		{
			try
			{
				string strSql = "select orderstate from [orders] where orderid = '" + SqlText(OrderID) + "'";
				

				DataTable Foo = DB.ExecuteSqlDt(strSql);
				// Toggles the state. 0 becomes 1 and send_date gets the current local time as
				// DateTime.ToString formats it. Any other state, including -1, goes back to 0 with
				// send_date cleared.
				if ( Foo.Rows[0][0].ToString() == "0" )
				{
					strSql = "Update [orders] set orderstate = 1,send_date='" + System.DateTime.Now + "' where orderid = '" + SqlText(OrderID) + "'";
				}
				else
				{
					strSql = "Update [orders] set orderstate = 0 ,send_date=null where orderid = '" + SqlText(OrderID) + "'";
				}
								
				DB.ExecuteSql(strSql);

				return(1);
			}
			catch
			{
				return(0);
			}
		}
		
		// get User Info By OrderID
		public DataTable GetOrderUserInfo(string OrderID)
		{
			// The order's UserID is matched against users.UserName. An order id with no row throws
			// at Rows[0], and no try catches it.
			string strSql = "select top 1 UserID from [orders] where orderid = '" + SqlText(OrderID) + "'";
			DataTable dt = DB.ExecuteSqlDt(strSql);
			
			strSql = "select top 1 * from [users] where UserName ='" + SqlText(dt.Rows[0][0].ToString()) + "'";
			DataTable dt1 = DB.ExecuteSqlDt(strSql);
			return(dt1);
		}
		
				
		//获得订单列表
		public DataTable GetOrderList(string UserID,int Istatic,int Current, int pagesize)
		{
			// Filters on the static column, which UpOrder, SendOrder and EndOrder set, and not on
			// OrderState.
			string strSql = "select * from [Orders] where  UserID = '" + SqlText(UserID) + "' and static = " + Istatic + " order by ID desc";
			
			DataSet ds = DB.ExecuteSqlDs(strSql,Current,pagesize,"orderlist");
			return(ds.Tables["orderlist"]);
		}


		//获得订单总数
		public int GetOrderListCount()
		{
			// Loads every order and counts the rows in memory.
			string strSql = "select * from [orders] order by ID desc";
			
			DataTable dt = DB.ExecuteSqlDt(strSql);
			return(dt.Rows.Count);
		}
		
		//管理员用,已简单
		//获得订单列表
		public DataTable GetOrderList(int Current, int pagesize)
		{
			string strSql = "select * from [orders] order by ID desc";
			
			DataSet ds = DB.ExecuteSqlDs(strSql,Current,pagesize,"orders");
			return(ds.Tables["orders"]);
		}

		//获得订单列表(客户用)
		public DataTable GetOrderList(string UserID, int Current, int pagesize)
		{
			string strSql = "select * from [Orders] where  UserID = '" + SqlText(UserID) + "' order by ID desc";
			
			DataSet ds = DB.ExecuteSqlDs(strSql,Current,pagesize,"orderlist");
			return(ds.Tables["orderlist"]);
		}
		//获得某位客户的订单数量(static:订单状态)
		public int GetOrderCount(string UserID, int Istatic)
		{
			string strSql = "select count(ID) from [Orders] where static = " + Istatic + " and UserID = '" + SqlText(UserID) + "'";
			DataTable dt = DB.ExecuteSqlDt(strSql);
			if ( dt.Rows.Count > 0 )
			{
				return(Convert.ToInt32(dt.Rows[0][0]));

			}
			else
			{
				return(0);
			}
		}
		
		//获得订货单总数
		public int GetOrderInfoCount(string UserID)
		{
			// Counts every row in orderinfo.
			string strSql = "select count(ID) from orderinfo ";
			DataTable dt = DB.ExecuteSqlDt(strSql);
			if ( dt.Rows.Count > 0 )
			{
				return(Convert.ToInt32(dt.Rows[0][0]));
			}
			else
			{
				return(0);
			}
		}
		
		//获得某位客户的订单总数
		public int GetOrderCount(string UserID)
		{
			string strSql = "select count(ID) from [Orders] where  UserID = '" + SqlText(UserID) + "' ";
			DataTable dt = DB.ExecuteSqlDt(strSql);
			if ( dt.Rows.Count > 0 )
			{
				return(Convert.ToInt32(dt.Rows[0][0]));
			}
			else
			{
				return(0);
			}
		}
		
		//提交订单
		public int UpOrder(string ID,int Istatic)
		{
			// Sets static for every id in the comma-separated list in one statement.
			string strSql = "update [Orders] set static = " + Istatic + "  where id in(" + SqlIds(ID) + ")";
			
			DataTable dt = DB.ExecuteSqlDt(strSql);
			
			
			try
			{
				DB.ExecuteSql(strSql);
				
				return(1);
			}
			catch
			{
				return(0);
			}

		}

		
		//删除订单
		public int DelOrder(string ID)
		{
			string strSql = "delete from [Orders]  where id in(" + SqlIds(ID) + ")";
			
			DataTable dt = DB.ExecuteSqlDt(strSql);
			
			
			try
			{
				DB.ExecuteSql(strSql);
				return(1);
			}
			catch
			{
				return(0);
			}

		}
				
		//删除订货单
		public int DelOrderInfo(string ID)
		{
			string strSql = "delete from orderinfo  where id in(" + SqlIds(ID) + ")";
			
			try
			{
				DB.ExecuteSql(strSql);
				return(1);
			}
			catch
			{
				return(0);
			}
		}
		
		//向订单表插入生成的一条订单
		public int Ordering(string UserID,string ProductID,int Num,double price)
		{
			
			try
			{
				// These rows carry productid, num and price directly, and OrderSum multiplies
				// those columns.
				string strSql = "insert into [Orders] (userid,productid,num,price) values ('" 
						+ SqlText(UserID) + "','" 
						+ SqlText(ProductID) + "'," 
						+ Num + "," 
						+ price + ")";
				
				
				DB.ExecuteSql(strSql);
				return(1);
			}
			catch
			{
				return(0);
			}


			
		}
		
		//生成订货单
		public int SendOrder(string UserID)
		{
			
			try
			{
				// Adds one orderinfo row for the user and moves all of the user's Orders rows to
				// static 2. EndOrder later deletes those orderinfo rows and sets static to 3.
				string strSql = "insert into orderinfo (userid) values ('" 
					+ SqlText(UserID) + "')";
				DB.ExecuteSql(strSql);
				
				strSql = "update [Orders] set static = 2 where userid = '" + SqlText(UserID) + "'";
				
				DB.ExecuteSql(strSql);
				return(1);
			}
			catch
			{
				return(0);
			}


			
		}
		//结束订单
		public int EndOrder(string UserID)
		{
			
			try
			{
				string strSql = "delete from orderinfo where userid = '" 
					+ SqlText(UserID) + "'";
			
				DB.ExecuteSql(strSql);
				
				strSql = "update [Orders] set static = 3 where userid = '" + SqlText(UserID) + "'";
				DB.ExecuteSql(strSql);
				return(1);
			}
			catch
			{
				return(0);
			}


			
		}
		
		//订单汇总
		public double OrderSum(string UserID)
		{
			try
			{
				string strSql = "select * from [orders] where userid = '" + SqlText(UserID) + "'";
				DataTable dt = DB.ExecuteSqlDt(strSql);
				double sum = 0;
				double sum1 = 0;
				for ( int i = 0; i < dt.Rows.Count; i++ )
				{
					sum1 = Convert.ToDouble(dt.Rows[i]["Num"]) * Convert.ToDouble(dt.Rows[i]["price"]);
					sum += sum1;
				}
				return(sum);
			}
			catch
			{
				return(0);
			}
		}
		
		//获取一条订单信息
		public DataTable GetCartInfo(string ID)
		{
			// Returns the cart row with this id, after SqlIds has reduced the id to digits, commas
			// and hyphens.
			string strSql = "select * from [cart] where id = " + SqlIds(ID);
			
			DataTable dt = DB.ExecuteSqlDt(strSql);
			
			return(dt);
		}
		
		
		
	}
}

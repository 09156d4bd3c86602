/*
 * Lists subscribable services from the database and forwards subscribe and cancel requests to
 * remote payment services. The four query methods run SQL against servicesubscription or the
 * T_SubscriptCenter tables through the DBConnectionStr connection and return the DataSet from
 * SqlHelper, rethrowing any exception. SubscriptService and CancelSubscriptService take an
 * OrderDetail or CancelOrderDetail and call a remoting object whose URL comes from application
 * settings. They report through an OrderResult instead of throwing. getTransactionID builds
 * 36-character IDs from a provider ID and a process-wide, strictly increasing tick counter shared
 * by all instances.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Microsoft.ApplicationBlocks.MCSChina.DataAccess;
using SolreRen.ZJVNET.SimpleBilling.Interface;
using Microsoft.ZJVNET.CommonFunction.ErrorHandling;


namespace Microsoft.ZJVNET.BusinessLogic.Business
{
	/// <summary>
	/// Subscription 的摘要说明。
	/// </summary>
	public class Subscription
	{
		/// <summary>
		/// This is read from settings when each instance is constructed, and all four query methods
		/// use it.
		/// </summary>
		private string strDbCon = System.Configuration.ConfigurationSettings.AppSettings["DBConnectionStr"];
		public Subscription()
		{
		}

        /// <summary>
        /// 查询服务列表
        /// </summary>
        /// <returns></returns>
        public DataSet GetListServices()
        {
            // Only rows flagged ISDisplay 'Y' and status '0' are listed. The left joins keep
            // services that have no provider row or no ShowOrder row, and endUseTime is always
            // returned as an empty string column.
            string strSQL  = " Select t1.SID,t1.SPID,ServiceProvider.SPName as SPName,ServiceID,ServiceItemID,ServiceName,Fee,RegisterDiscount,BBDiscount,AfterDiscount,ServiceUrl,ISSupportAutoContinue,DiscountStartTime,DiscountEndTime,'' as endUseTime,CategoryName,IsAccMonth,IsNeedClient from T_SubscriptCenter t1 "
                             + " left join ServiceProvider on t1.spid = ServiceProvider.spid "
                             + " left join T_SubscriptCenter_ServiceOrder t2 on t1.sid=t2.sid "
                             + " where t1.ISDisplay ='Y' and t1.status='0' order by t2.ShowOrder ";
 
             try
            {
                return SqlHelper.ExecuteDataset(strDbCon,CommandType.Text, strSQL);
            }
            catch(Exception exp)
            {
                throw exp;
            }
        }

        /// <summary>
        /// 查询服务列表
        /// </summary>
        /// <param name="spid">广告必须要service列表添加广告的spid</param>
        /// <returns></returns>
        public DataSet GetListServices(string spid, string categorycode)
        {
            // This adds a filter on provider and category, turns a null Fee into 0 and divides it
            // by 100. It also returns servicedesc and UseUrl, which the parameterless overload
            // does not.
            string strSQL = " Select t1.SID as SID,t1.SPID as SPID,ServiceProvider.SPName as SPName,t1.ServiceDesc as servicedesc,ServiceID,ServiceItemID,ServiceName,ISNULL(Fee,0)/100 AS Fee,RegisterDiscount,BBDiscount,AfterDiscount,ServiceUrl,UseUrl,ISSupportAutoContinue,DiscountStartTime,DiscountEndTime,'' as endUseTime,CategoryName,IsAccMonth,IsNeedClient from T_SubscriptCenter t1 "
                         + " left join ServiceProvider on t1.spid = ServiceProvider.spid "
                         + " left join T_SubscriptCenter_ServiceOrder t2 on t1.sid=t2.sid"
                         + " where t1.ISDisplay ='Y' and t1.status='0' and t1.SPID=@spid and t1.categorycode=@categorycode order by t2.ShowOrder ";

            try
            {
                // Declared lengths are 8 for spid and 20 for categorycode.
                SqlParameter[] p ={
                                      new SqlParameter("@spid", SqlDbType.NVarChar,8),
                                      new SqlParameter("@categorycode", SqlDbType.NVarChar,20)
                                  };
                p[0].Value = spid;
                p[1].Value = categorycode;
                return SqlHelper.ExecuteDataset(strDbCon, CommandType.Text, strSQL, p);
            }
            catch (Exception exp)
            {
                throw exp;
            }
        }

        /// <summary>
        /// 查询服务列表
        /// </summary>
        /// <returns></returns>
        public DataSet GetListServicesForAdmin()
        {
            // These are the same columns as the parameterless GetListServices, but without the
            // ISDisplay filter, so services not marked for display are also listed as long as
            // their status is '0'.
            string strSQL = " Select t1.SID,t1.SPID,ServiceProvider.SPName as SPName,ServiceID,ServiceItemID,ServiceName,Fee,RegisterDiscount,BBDiscount,AfterDiscount,ServiceUrl,ISSupportAutoContinue,DiscountStartTime,DiscountEndTime,'' as endUseTime,CategoryName,IsAccMonth,IsNeedClient from T_SubscriptCenter t1 "
                             + " left join ServiceProvider on t1.spid = ServiceProvider.spid "
                             + " left join T_SubscriptCenter_ServiceOrder t2 on t1.sid=t2.sid "
                             + " where t1.status='0' order by t2.ShowOrder ";
            try
            {
                return SqlHelper.ExecuteDataset(strDbCon, CommandType.Text, strSQL);
            }
            catch (Exception exp)
            {
                throw exp;
            }
        }

        /// <summary>
        /// 获得用户已订制的服务
        /// </summary>
        /// <param name="userID">手机号码</param>
        /// <returns></returns>
        public DataSet GetSubscriptedServicesByUserID(string userID)
        {
            try
            {
                string strSQL = "";

                // Returns type '3' subscriptions and requires thresholdceil to be a date value
                // (ISDATE = 1) not earlier than GETDATE(). Rows are sorted by ServiceID, then by
                // latest ceiling first.
                strSQL = "select ServiceID,ServiceItemID,ThresholdFloor,thresholdceil,Status,autocontinue,TxID  "
                         + " from   servicesubscription"
                         + " where  userid = @userid and subscriptiontype = '3' and (isdate(thresholdceil)=1 and thresholdceil>= getdate()) "
                         + " order by ServiceID desc, thresholdceil desc ";


                SqlParameter[] p = {
                                       new SqlParameter("@Userid", SqlDbType.NVarChar, 11)
                                   };

                p[0].Value = userID;
                return SqlHelper.ExecuteDataset(strDbCon, CommandType.Text, strSQL, p);
            }
            catch (Exception exp)
            {
                throw exp;
            }
        }

        /// <summary>
        /// 获得用户已订制的服务
        /// </summary>
        /// <param name="userID">手机号码</param>
        /// <returns></returns>
        public DataSet GetAutocontinueSubscriptedServicesByUserID(string userID)
        {
            try
            {
                string strSQL = "";

                // Unlike GetSubscriptedServicesByUserID, this has no date filter: it returns every
                // type '3' subscription of the user with AutoContinue 0, expired ones included, in
                // the same order.
                strSQL = "select ServiceID,ServiceItemID,ThresholdFloor,thresholdceil,Status,autocontinue,TxID  "
                         + " from   servicesubscription"
                         + " where  userid = @userid and subscriptiontype = '3' and AutoContinue = 0  "
                         + " order by ServiceID desc, thresholdceil desc ";

                SqlParameter[] p ={
									  new SqlParameter("@Userid",SqlDbType.NVarChar,11)
								  };

                p[0].Value = userID;
                return SqlHelper.ExecuteDataset(strDbCon,CommandType.Text, strSQL, p);
            }
            catch(Exception exp)
            {
                throw exp;
            }
        }

        /// <summary>
        /// 订购服务
        /// </summary>
        /// <param name="orderDetail">请参考OrderDetail类</param>
        /// <returns>请参考OrderResult类</returns>
        public OrderResult SubscriptService(OrderDetail orderDetail)
        {
            OrderResult orderResult = new OrderResult();
            // The endpoint URL comes from the RemotingSubCenterSub setting. Activator.GetObject
            // only creates a proxy, so connection problems appear at the SubscriptionCenterPayment
            // call and land in the catch below.
            string urlString = System.Configuration.ConfigurationSettings.AppSettings["RemotingSubCenterSub"];
            try
            {
				string errDesc = "";
				
				ISubscriptionCenterPayment dealAction = 
					(ISubscriptionCenterPayment) Activator.GetObject(
					typeof (ISubscriptionCenterPayment),urlString);
				
				// Arguments go in the order the interface expects, with the fixed "02" placed
				// between Fee and AutoContinue. The remote side returns its text through errDesc
				// by reference.
				orderResult.Result = dealAction.SubscriptionCenterPayment(orderDetail.SenderID,orderDetail.ProvinceID,
					orderDetail.UserID,orderDetail.TransactionID,orderDetail.ParentTransactionID,
					orderDetail.SpID,orderDetail.ServiceID,orderDetail.ServiceItemID,orderDetail.ServiceName,
					orderDetail.Fee,"02",orderDetail.AutoContinue,orderDetail.StartDateTime,
					orderDetail.EndDateTime,orderDetail.TimeStamp,ref errDesc);

				orderResult.ErrorDescription = errDesc;
            }
            catch(Exception exp)
            {
                // Any exception, including a null orderDetail or a failed remote call, becomes
                // Result -1999 with the exception message, so the method returns a result rather
                // than throwing.
                orderResult.Result = -1999;
                orderResult.ErrorDescription = exp.Message;
            }
            return orderResult;
        }

        /// <summary>
        /// 退定服务
        /// </summary>
        /// <param name="cancelOrderDetail">请参考CancelOrderDetail类</param>
        /// <returns>请参考OrderResult类</returns>
        public OrderResult CancelSubscriptService(CancelOrderDetail cancelOrderDetail)
        {
            OrderResult orderResult = new OrderResult();
            // Cancellation uses its own endpoint from the RemotingCancelSub setting. It sends only
            // the sender, province, user, transaction ID, the fixed "02" and the timestamp.
            string urlString = System.Configuration.ConfigurationSettings.AppSettings["RemotingCancelSub"];
            try
            {
                string errDesc = "";

				ICancelSubscription dealAction = 
					(ICancelSubscription) Activator.GetObject(
					typeof (ICancelSubscription),urlString);

				orderResult.Result = dealAction.CancelSubscription(cancelOrderDetail.SenderID,cancelOrderDetail.ProvinceID,
					cancelOrderDetail.UserID,cancelOrderDetail.TransactionID,"02",cancelOrderDetail.TimeStamp,ref errDesc);

				orderResult.ErrorDescription = errDesc;
            }
            catch(Exception exp)
            {
                // As in SubscriptService, every exception maps to Result -1999 and its message.
                orderResult.Result = -1999;
                orderResult.ErrorDescription = exp.Message;
            }
            return orderResult;
        }

		/// <summary>
		/// 根据SPID生成TransactionID
		/// </summary>
		/// <param name="SPID"></param>
		/// <returns></returns>
        public string getTransactionID(string SPID)
        {
            // An ID is the SPID, then "555", then the current tick count, padded or cut to exactly
            // 36 characters. For example, "123" plus "555" plus 18 ticks digits makes 24
            // characters, and 12 zeros are added. A long SPID pushes ticks digits off the end, and
            // calls that read the same tick count are given successive tick values.
            string transactionID = SPID + "555" + nextTicks().ToString();
            if(transactionID == null) transactionID = "";
            int length = transactionID.Length;
            if(length > 36)
                transactionID = transactionID.Substring(0,36);
            else if(length < 36)
            {
                string zeroString = new string('0',36-length);
                transactionID = transactionID+zeroString;
            }
            return transactionID;
        }

        /// <summary>
        /// This is shared by every instance in the process, guarded by ticksLock, and holds the
        /// last tick value handed out.
        /// </summary>
        private static long lastTicks = 0;
        private static readonly object ticksLock = new object();

        /// <summary>
        /// Returns DateTime.Now.Ticks unless that is not greater than the last value issued, in
        /// which case it returns last + 1. For example, two calls reading 100 get 100 and 101, and
        /// a clock set back still yields increasing values.
        /// </summary>
        internal static long nextTicks()
        {
            lock (ticksLock)
            {
                long ticks = System.DateTime.Now.Ticks;
                if (ticks <= lastTicks) ticks = lastTicks + 1;
                lastTicks = ticks;
                return ticks;
            }
        }
	}
}

/*
 * Holds the result objects that recharge queries and confirmations return; each one can turn
 * itself into a '$'-separated string. QueryResult carries a result code, a transaction id, an
 * amount and a description. ComfirmResult carries a result code and an error message.
 * RechargeInterface fills both. Fields start at -1 or empty strings, so an object that is never
 * set reports -1.
 */
using System.Data.SqlClient;
using CommonUtil;
using Microsoft.ApplicationBlocks.MCSChina.DataAccess;
using ErrorHandling;
using Microsoft.ZJVNET.BusinessLogic.Business;

namespace Microsoft.ZJVNET.BusinessLogic.Business
{
    /// <summary>
    /// 含参数询求的Query对象
    /// </summary>
    public class QueryResult
    {
        /// <summary>
        /// Stays -1 unless a caller sets it; RechargeInterface uses -1, 1, -3, -9 and 0.
        /// </summary>
        private int _result = -1;
        /// <summary>
        /// 查询结果：0成功，非0失败
        /// </summary>
        public int Result
        {
            get { return this._result; }
            set { this._result = value; }
        }

        private string _transactionid = "";
        /// <summary>
        /// 查询到的交易流水
        /// </summary>
        public string Transactionid
        {
            get { return this._transactionid; }
            set { this._transactionid = value; }
        }

        private int _payfee = -1;
        /// <summary>
        /// 本次查询充值面值
        /// </summary>
        public int Payfee
        {
            get { return this._payfee; }
            set { this._payfee = value; }
        }


        private string _paydes = "";
        /// <summary>
        /// 本次查询充值描述
        /// </summary>
        public string PayDes
        {
            get { return this._paydes; }
            set { this._paydes = value; }
        }

        /// <summary>
        /// Joins the four fields with '$' and ends with a trailing '$'. For example, Result 0,
        /// Transactionid "T1", Payfee 50 and PayDes "ok" give "0$T1$50$ok$". A '$' inside a field
        /// is not escaped, so it adds an extra split point.
        /// </summary>
        public string GetQueryResultStr()
        {
            string strsplit = "$";

           string resultstr1 = this._result.ToString() + strsplit
                        + this._transactionid + strsplit
                        + this.Payfee.ToString() + strsplit 
                        + this.PayDes + strsplit;

            return resultstr1;


        }

    }

    /// <summary>
    /// 含有参数请求的Comfirm对象
    /// </summary>
    public class ComfirmResult
    {
        private int _result = -1;
        /// <summary>
        /// comfirm执行结果：0成功，非0失败
        /// </summary>
        public int Result
        {
            get { return this._result; }
            set { this._result = value; }
        }

        private string _errormsg = "";
        /// <summary>
        /// Comfirm出错信息
        /// </summary>
        public string Errormsg
        {
            get { return this._errormsg; }
            set { this._errormsg = value; }
        }



        /// <summary>
        /// Puts '$' after the code and after the message; for example, Result 1 with an empty
        /// message gives "1$$".
        /// </summary>
        public string GetComfirmResultStr()
        {

            string strsplit = "$";

            string resultstr1 = this._result.ToString() + strsplit
                               + this._errormsg + strsplit;


            return resultstr1;

        }

    }


}

/*
 * Calls a transaction-id bill lookup on a remote IConBillServer (such as ConBillServer) through
 * .NET Remoting, at the URL in the ConBillServerRemotingURL app setting, and returns its integer
 * result and error message unchanged.
 */
using System;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Configuration;


namespace Microsoft.ZJVNET.BusinessLogic.Business
{
	/// <summary>
	/// ConBillOperator 的摘要说明。
	/// </summary>
	internal class ConBillOperator:IConBillOperator
	{


		public ConBillOperator()
		{
		}

        public int ConBillQueryByTransactionid(string transactionid, out string errorMessage)
        {
            errorMessage = "";

            try
            {
                string url = System.Configuration.ConfigurationSettings.AppSettings["ConBillServerRemotingURL"];
                // Activator.GetObject only builds a proxy, so a wrong URL or an unreachable host
                // fails at the method call below, not here.
                IConBillServer s = (IConBillServer)Activator.GetObject(typeof(IConBillServer),url);

                int result = -1;

                try
                {
                    result = s.ConBillQueryByTransactionid(transactionid, out errorMessage);
                }
                catch (Exception e)
                {
                    throw e;
                }

                return result;
            }
            catch (Exception e)
            {
                throw e;
            }
        }
	}
}

/*
 * Routes data-preparation requests through BaseAdminFlow. Only method code 1001 is handled, by
 * calling InitialPeriod, and any other code returns the result of base.Execute.
 */
using System.Collections;
using Common.Business;
using Common.Task;
using Common.Task.Context;



namespace FenroRix.NetReport.Task
{
    public class DataPrepareFlow : BaseAdminFlow
    {
        private DataPrepareCtrl dataCtrl = new DataPrepareCtrl();

      

        public DataPrepareFlow()
            : base()
        {

        }

        public override int Execute(int methodID, Hashtable data)
        {
            int result = 0;
            result = base.Execute(methodID, data);
            int txNo = base.MethodID;
            switch (txNo)
            {
                case 1001:
                    result = this.InitialPeriod();
                    break;
                default:
                    break;
            }
            return result;
        }

        private int InitialPeriod()
        {
            // Returns the constant 1 without reading Data or dataCtrl, so code 1001 always yields
            // 1.
            return 1;
        }


    }
}

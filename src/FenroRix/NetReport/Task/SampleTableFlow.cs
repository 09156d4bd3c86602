/*
 * Dispatches sample-table requests after base.Execute, using the SampleTableMethodeCode constants.
 * The row-float query stores its DataSet in the shared static field GlobalVariable.queryDS and
 * returns 0, so callers read the data from that field after Execute returns.
 */
using System;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Collections;
using Common.Business;
using Common.Task;
using Common.Task.Context;

namespace FenroRix.NetReport.Task
{
    public class SampleTableFlow : BaseAdminFlow
    {
        #region ---------- Overrides members  -------------

        /// <summary>
        /// 根据方法编码执行不同的方法
        /// </summary>
        /// <param name="methodID">方法编码</param>
        /// <param name="data">数据</param>
        /// <returns>返回值代表不同的提示信息</returns>
        public override int Execute(int methodID, Hashtable data)
        {
            int result = 0;
            result = base.Execute(methodID, data);

            switch (base.MethodID)
            {
                case SampleTableMethodeCode.SAMPLETABLEINFO_QUERY:
                    result = this.QuerySampleTableInfo();
                    break;
                case SampleTableMethodeCode.SAMPLETABLEINFO_QUERYROWFLOATTABLE:
                    result = this.QueryRowFloatTable();
                    break;
                // SAVE has no body, so code 1001 returns the value from base.Execute. Codes 1004
                // and 1005 fall to default and give the same result.
                case SampleTableMethodeCode.SAMPLETABLEINFO_SAVE:
                    break;
                default:                    
                    break;
            }
            return result;
        }

        #endregion

        #region ----- private function here ------
        /// <summary>
        /// 查询表样信息
        /// </summary>
        private int QuerySampleTableInfo()
        {
            
            // Returns 0 without querying anything.
            return 0;
        }
        /// <summary>
        /// 查询行浮动表
        /// </summary>
        private int QueryRowFloatTable()
        {
            SampleTableCtrl sampleCtrl = new SampleTableCtrl();

            // Convert.ToInt32 on the raw objects turns a missing nPeriodID or nSampleID into 0.
            // The result replaces any DataSet left over from an earlier query.
            GlobalVariable.queryDS = sampleCtrl.QueryRowFloatTable(
                Convert.ToInt32(this.Data["nPeriodID"]),
                Convert.ToInt32(this.Data["nSampleID"]) );
            return 0;
        }
        #endregion
    }
}

using Common;
using Common.Business;
using System.Collections;
using System.Windows.Forms;

namespace FenroRix.NetReport.Task
{
	/// <summary>
	/// Administration flow for tasks.
	/// </summary>
	public class TaskAdminFlow : BaseAdminFlow //inherit the base administration flow clase
	{
        /// <summary>
		/// Execute methods by methodID
		/// </summary>
		/// <param name="methodID">Method id</param>
		/// <param name="data">User input data</param>
        public override int Execute(int methodID,Hashtable data)
		{
			// Starts at 0, then always replaced by the base result; ids 1001 to 1005 replace it
			// again with the TaskCtrl result.
			int iRet = 0;
			//invocation base function
			iRet = base.Execute(methodID, data);
			//execute extend methods.
			switch (base.MethodID)
			{
			    // The switch reads base.MethodID, not the methodID argument, so it only dispatches
			    // correctly if the base flow stores that argument there.
			    case 1001:
				    iRet = AddTaskInfo(data);
				    break;
                case 1002:
				    // The codes 1001 to 1005 are operation ids here, unrelated to
				    // TaskErrorCode.ERR_DATABASEEXECUTE, which also equals 1001.
				    iRet = DeleteTaskInfo(data);
				    break;
                case 1003:
				    iRet = ModifyTaskInfo(data);
				    break;
                case 1004:
                   iRet = StopTaskInfo(data);
                    break;
                case 1005:
                    iRet = RestartTaskInfo(data);
                    break;
			}
			// For an id outside 1001 to 1005, the base result is returned unchanged.
			return iRet;
	}
        #region Private method
        /// <summary>
		/// Add task info
		/// </summary>
		/// <param name="data">User input data</param>
		/// <returns>Operation result</returns>
		private int AddTaskInfo(Hashtable data)
		{
            // A new TaskCtrl is created per call, so no controller state carries over between
            // requests.
            TaskCtrl task = new TaskCtrl();
            // The controller's code is passed back as is; TaskErrorCode.ExecuteSuccessfully (0)
            // means success.
            int iRet = task.AddTaskInfo(data);
            return iRet;
        
		}
        /// <summary>
        /// Delete task info
        /// </summary>
        /// <param name="data">User input data</param>
        /// <returns>Operation result</returns>
        private int DeleteTaskInfo(Hashtable data)
        {
            TaskCtrl task = new TaskCtrl();
            int iRet = task.DeleteTaskInfo(data);
            return iRet;
        }
        /// <summary>
        /// Modify task info
        /// </summary>
        /// <param name="data">User input data</param>
        /// <returns>Operation result</returns>
        private int ModifyTaskInfo(Hashtable data)
        {
            TaskCtrl task = new TaskCtrl();
            int iRet = task.ModifyTaskInfo(data);
            return iRet;
        }
        /// <summary>
        /// Stop Task info
        /// </summary>
        /// <param name="data">User input data</param>
        /// <returns>Operation result</returns>
        private int StopTaskInfo(Hashtable data)
        {
            TaskCtrl task = new TaskCtrl();
            int iRet = task.StopTaskInfo(data);
            return iRet;
        }
         /// <summary>
        /// Restart Task Info
        /// </summary>
        /// <param name="data">User input data</param>
        /// <returns>Operation result</returns>
        private int RestartTaskInfo(Hashtable data)
        {
            TaskCtrl task = new TaskCtrl();
            int iRet = task.RestartTaskInfo(data);
            return iRet;
        }
        #endregion
    }
}

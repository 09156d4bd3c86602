namespace FenroRix.NetReport.Task
{
	/// <summary>
	/// Error codes of task operations.
	/// </summary>
	public class TaskErrorCode
	{
        //system error code
        /// <summary>
        /// OPERATION SUCCESSFULLY,ERROR CODE:0 
        /// </summary>
        public const int ExecuteSuccessfully    = 0;
        /// <summary>
        /// CODE IS NOT UNIQUE,ERROR CODE:1
        /// </summary>
        public const int CodeNotUnique = 1;
        /// <summary>
        /// NAME IS NOT UNIQUE,ERROR CODE:2
        /// </summary>
        public const int NameNotUnique = 2;
        /// <summary>
        /// CAN NOT BE DELETED.ERROR CODE:3
        /// </summary>
        public const int CanNotDelete = 3;
        /// <summary>
        /// DELETED UNSUCCESSFULLY,ERROR CODE:4
        /// </summary>
        public const int DeleteFailed = 4;
        /// <summary>
        /// CAN NOT BE EDITED.ERROR CODE:5
        /// </summary>
        public const int CanNotEdit = 5;
        /// <summary>
        /// ALREADY DONE,ERROR CODE:6
        /// </summary>
        public const int HasDone    = 6;
        /// <summary>
        /// EDITED UNSUCCESSFULLY,ERROR CODE:7
        /// </summary>
        public const int EditFailed = 7;
        /// <summary>
        /// NODE HAS RETURN NODE
        /// </summary>
        public const int HasReturn  = 8;
        /// <summary>
        /// Read data base operasts failure
        /// </summary>
        public const int ERR_DATABASEEXECUTE = 1001;
	}
}

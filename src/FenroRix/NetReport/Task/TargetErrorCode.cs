/*
 * Integer result codes for operations on indicator control objects. Zero means success, and 1 to
 * 14 each name a separate failure, such as a duplicate code or name, a failed delete, import,
 * export, edit or insert, or a reference from a clock control.
 */
namespace FenroRix.NetReport.Task
{
	///	<summary>
	///	TargetErrorCode 的摘要说明。
	///	</summary>
	public class TargetErrorCode
	{
		///	<summary>
		///	指标控管对象的错误码
		///	</summary>
		public const int ExecuteSuccessfully = 0;
		public const int CodeNotUnique = 1;
		public const int NameNotUnique = 2;
		public const int CanNotDelete = 3;
		public const int DeleteFailed = 4;
		public const int ExportDataFailed = 5;
		public const int ImportDataFailed = 6;
		public const int AbortEdit = 7;
		public const int EditFailed = 8;
		public const int InsertFailed = 9;
		public const int CanNotEdit = 10;
		public const int HasData = 11;
		//枚举值不存在
		public const int EnumNotExists = 12;
		//枚举的数据类型不等
		public const int EnumClsNotEqual = 13;
		//被钟表控件引用过
		public const int BeClock = 14;		
	}
}

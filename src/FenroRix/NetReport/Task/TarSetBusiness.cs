/*
 * Defines numeric method IDs for target operations, numbered 1001 to 1015 in the same style as the
 * IDs the admin flows switch on. Also defines CellTargetInfo, a per-cell record of which target a
 * sample table cell holds and how its data is formatted, enumerated and summed.
 * GlobalVariable.arCellTarget stores these records in a three-level jagged array.
 */
using System.Data.OleDb;

using Common;
using Common.WWFInterface;
using Common.DatabaseAccess;
using Common.Business;
using FenroRix.NetReport.Task.CalculateLib;
using FenroRix.NetReport.Freedom;
using FenroRix.NetReport.Task;

using AxTTF160;
using TTF160;
using MWA.Progress;
using System.Windows.Forms;

namespace FenroRix.NetReport.Task
{
	/// <summary>
	/// TarSetBusiness 的摘要说明。
	/// </summary>
	public class TargetMethodCode
	{

		public TargetMethodCode()
		{
		}

		/// <summary>
		/// const values are copied into the code that references them, so renumbering one requires
		/// rebuilding every caller. No instance is needed to read them.
		/// </summary>
		public const int	AddTargetCls = 1001;
		public const int	EditTargetCls = 1002;
		public const int	DeleteTargetCls = 1003;
		public const int    AddAppendInfo = 1004;
		public const int    DeleteAppendInfo = 1005;
		public const int    EditAppendInfo = 1006;
		public const int	AddTarget = 1007;
		public const int	EditTarget = 1008;
		public const int	DeleteTarget = 1009;
		public const int	ExportTargetData = 1010;
		public const int	ImportTargetData = 1011;
		public const int	PasteTarget = 1012;
		public const int    CanTargetClsBeEdit = 1013;
		public const int    CanTargetBeEdit = 1014;
		public const int	StopTarget = 1015;
	}

	public struct CellTargetInfo
	{
		public string   sPeriodID;
        public string   sTaskCode;
		public string   sSampleCode;
		public int	    nSampleLevel;
		/// <summary>
		/// nRow and nCol locate the cell within the sample table identified by sTaskCode,
		/// sSampleCode and sPeriodID.
		/// </summary>
		public int	    nRow;
		public int	    nCol;
		public string   sTarget;
		public string   sTargetName;
		public string   sTargetCompleteName;
		public string   sTargetCode;
		public int      nDecimalNum;
		public string   strDataFormat;
		public int      nEnumStyle;
		public int      nSumType;
		public bool     bIsDelete;
		/// <summary>
		/// bIsNew, bIsEdit and bIsDelete all start false in a default instance.
		/// </summary>
		public bool     bIsNew;
		public bool     bIsEdit;
		public bool     bIsTarget;
		public int      nDataType;
		public bool     bIsEnum;
		public bool		bIsSuper;
	}
}

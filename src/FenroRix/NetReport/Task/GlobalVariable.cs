/*
 * Holds process-wide state for the reporting task as public static fields: the logged-in operator
 * and unit, the current task, period and sample table, per-cell target and formula lookups, and
 * fixed tables of operators and punctuation. Any code in the process can read or overwrite these
 * fields, so a value set by one step stays visible to later steps until it is reassigned. Fields
 * with no initializer start at false, 0 or null, so the arrays and DataSets must be assigned
 * before use. The string fields that have an initializer start as empty strings.
 */
using System.Collections;
using Common;
using Common.Business;
using System.Data;

namespace FenroRix.NetReport.Task
{
	/// <summary>
	/// GlobalVariable 的摘要说明。
	/// </summary>
	public class GlobalVariable
	{
		
		
        static public bool bmitBase;
        static public bool bmitStat;
        static public bool btbbBase;
        static public bool btbbStat;
        static public bool bpicBase;
        static public bool bpicStat;
        static public string sCurrentDeptCode;
        static public string sCurrentDeptName;
        static public ArrayList arlExportSampleCode;//要导出的样表列表        
        static public string[] strBaseTableCodes;//存放基本样表样表编码的数组
        static public string[] strStatTableCodes;//存放统计样表样表编码的数组
        static public bool bIsImport;//用于在样表处理中标记导入还是导出
        static public int nSheetCount;//导入的Excel文件中的表的个数
        static public int[] nSheetIndexes;//导入的Execl表中表单的序号
        static public bool bIsOverWrite;//是否覆盖同名样表
        static public int nUnitID;

        static public string[][] RoundFormulaRange;
        static public short bIsGradeBaseTable;
        static public short bIsGradeStatTable;        
        //周期样表属性信息
        static public PeriodSampleTableInfo[] arPeriodSampleTableInfo;
        //统计表属性信息
        static public PeriodSampleTableInfo[] arStatTableInfo;

        static public int nCurrent1STSampleID;
        static public string sCurrent1STSampleCode;
        static public int nCurrentSampleID;
        static public string sCurrentSampleCode;
        static public int nCurrentPeriodID;
        static public string sCurrentPeriodID;
        static public string gCurrentEntry;


		static public string[] strFloatRows;        



		//用于储存表处理中当前Sheet的sheeindex。
        static public int nCurrentSampleLevel;

        //快速查询中查询动态区目标所返回的DataSet
		static public DataSet queryDS;
        
        
		#region 预警阀值程序中使用的变量
		//表格类型
		static public int nSampleTableType;
		//数据格式
		static public string strDataFormat;
		//编辑类型：A--增加，E――编辑。
		static public int nEditType;
		#endregion

        
		static public int iTryCount = 3;
		/// <summary>
		/// Eight characters, including the full-width exclamation mark alongside the ASCII one, so
		/// a check against this array catches both forms.
		/// </summary>
		static public char [] CHARDENIED = new char[]{'\'','{','}','[',']','!','@','！'};
		static public string sOperatorName = "";
		static public string sLoginUnitClsCode = "";
		static public string sUnitCode = "";
		static public string sUnitParentCode = "";
		static public string sUnitName = "";
		static public string ApplicationPath = "";
		static public string sTaskName = "";
		static public string sUnitClsCode = "";
		static public string sTargetClsCode = "";
		static public string sEnumBigClsCode = "";
		/// <summary>
		/// These flags are typed short, not bool, and start at 0.
		/// </summary>
		static public short bIsCheckUp = 0;
		static public short bIsStop = 0;
		static public short bIsRelease = 0;
		static public short bIsSuper = 0;
		static public string sDeployUnitName = "";
		static public string sTargetClsName = "";
		static public string sEnumBigClsName = "";
		static public string sLevelName = "";
		/// <summary>
		/// The DataView fields start null and must be assigned before their rows or filters are
		/// used.
		/// </summary>
		static public System.Data.DataView dvTargetCalculate = null;
		static public System.Data.DataView dvTargetCheck = null;
		static public System.Data.DataView dvTargetRound = null;
		static public System.Data.DataView dvTargetPeriod = null;
        /// <summary>
        /// Three-level jagged arrays are allocated one level at a time. The outer array and each
        /// inner array must all exist before an element such as bIsDataCell[i][j][k] can be read or
        /// set.
        /// </summary>
        static public bool[][][] bIsDataCell;
        static public uint[][][] uintFormulaID;
        static public uint[][][] uintTargetID;
        /// <summary>
        /// CellTargetInfo is a struct, so assigning arCellTarget[i][j][k].sTarget changes the
        /// stored element in place. Copying an element to a local and editing the local leaves the
        /// array unchanged.
        /// </summary>
        static public CellTargetInfo[][][] arCellTarget;
        static public CellFormulaInfo[][][] arCellFormula;
        static public CellFormulaInfo[][][] arCellFormulaTarget;
        static public CellFormulaInfo[][][] arCellCheckFormula;
        static public CellFormulaInfo[][][] arCellCheckFormulaTarget;
        static public CellFormulaInfo[][][] arCellRoundFormula;
        static public CellFormulaInfo[][][] arCellRoundFormulaTarget;
        static public CellFormulaInfo[][][] arCellPeriodFormula;
        static public CellFormulaInfo[][][] arCellStatFormula;
        static public CellFormulaInfo[][][] arCellFinanceFormula;
        static public DataSet dsTarget;
        static public DataSet dsSampleTableTarget;
        static public Hashtable hshTarget;



		/// <summary>
		/// The two-character operators "&gt;=", "&lt;=" and "&lt;&gt;" come before "&gt;", "&lt;"
		/// and "=". A search that stops at the first match in array order therefore finds "&gt;="
		/// in "a&gt;=b" rather than "&gt;".
		/// </summary>
		static public string[] strOperator = {"+","-","*","/",">=","<=","<>",">","<","="};
		/// <summary>
		/// Holds only the four arithmetic operators, as chars, so it suits char-based calls such as
		/// String.Split or IndexOfAny.
		/// </summary>
		static public char[] chrOperator = {'+','-','*','/'};
        static public int nCurrentNewSampleID = 0;
        static public int nCurrentNewFormulaID = 0;
        static public int nCurrentNewTargetID = 0;
		/// <summary>
		/// Holds the ASCII colon, comma and period, their full-width forms, and the enumeration
		/// comma "、", which has no ASCII form here.
		/// </summary>
		static public string[]  strSinglePunctuation = {":",
												  ",",
												  ".",
												  "：",
												  "，",
												  "。",
												  "、"};
		/// <summary>
		/// Each entry is a two-character string, opening bracket then closing bracket, so entry[0]
		/// and entry[1] give the pair.
		/// </summary>
		static public string[]  strPunctuationPair = {"()",
												 "[]",
												 "{}"};
		/// <summary>
		/// The three year fields start at -1 rather than 0 until a value is assigned.
		/// </summary>
		static public int sCurrentTargetYear = -1;
		static public int sOriginalTargetYear = -1;
		static public int sNewTargetYear = -1;
		static public bool bIsSelected = false;
		static public int nOriginalSheetNum = 1;
		static public bool bIsEditFormula = false;
		static public string sSheetGather = "";
		static public string sRowGather = "";
		static public string sColGather = "";

		static public uint nTaskID = 0;
		static public string sTaskCode = "";
		/// <summary>
		/// The period type is a string starting at "-1", unlike the year fields, which hold -1 as a
		/// number.
		/// </summary>
		static public string sPeriodType = "-1";
		static public CellFormulaInfo[][][] arCellEnumFormula;
		static public CellFormulaInfo[][][] arCellDwfFormula;
		static public int nOperatorID = 0;
		static public int nMaxDistrictLevel = 3;



	}
}

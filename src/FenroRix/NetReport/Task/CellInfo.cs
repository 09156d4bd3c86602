/*
 * Two value types describe a report cell's formula: edit-state flags, kind flags, IDs and order,
 * the formula text and scope, remarks, and strings naming a getter library, formula and parameter.
 * The second type holds the same data plus a sheet, row and column position and two old IDs. Each
 * Clone copies every field into a new instance, so the copy equals plain struct assignment.
 * Strings are shared by reference, but they cannot be changed in place.
 */
namespace FenroRix.NetReport.Task
{
    /// <summary>
    /// 报表数据单元定义信息
    /// </summary>
    public struct CellFormulaInfo : System.ICloneable
    {
        /// <summary>
        /// These three flags record what has happened to the entry: added, edited or deleted.
        /// Nothing here keeps them exclusive, so more than one can be true at once.
        /// </summary>
        public bool bIsNew;
        public bool bIsEdit;
        public bool bIsDelete;

        /// <summary>
        /// These flags describe what kind of entry this is. They are independent booleans, and none
        /// is derived from another.
        /// </summary>
        public bool bIsFormula;
        public bool bIsCheck;
        public bool bIsRound;
        public bool bIsPeriod;
        public bool bIsFinance;

        public int nFormulaID;
        public int nFormulaType;
        //Row|col
        public string sTargetCode;
        //母公式
        public int nMotherID;
        //[Sheet1]A1
        public string sFormula;
        public string sScope;
        public string sFormulaRemark;
        public string sFormulaExplain;
        public string sGetDLL;
        public string sGetFormula;
        public string sGetParameter;

        /// <summary>
        /// These hold an earlier ID and a sort position. Clone copies them unchanged, so a clone
        /// keeps the same ID and order as its source.
        /// </summary>
        public int nOldID;
        public int nFormulaOrder;

        public bool bIsSupper;

        /// <summary>
        /// Returns the copy boxed as object, so callers must cast it back. Any field added later
        /// must also go into this initializer, or clones will get that field's default value.
        /// </summary>
        public object Clone()
        {
            return new CellFormulaInfo()
            {
                bIsFinance = this.bIsFinance,
                nFormulaOrder = this.nFormulaOrder,
                bIsCheck = this.bIsCheck,
                bIsDelete = this.bIsDelete,
                bIsEdit = this.bIsEdit,
                bIsFormula = this.bIsFormula,
                bIsNew = this.bIsNew,
                bIsPeriod = this.bIsPeriod,
                bIsRound = this.bIsRound,
                nFormulaID = this.nFormulaID,
                nFormulaType = this.nFormulaType,
                nMotherID = this.nMotherID,
                nOldID = this.nOldID,
                sTargetCode = this.sTargetCode,
                sFormula = this.sFormula,
                sScope = this.sScope,
                sFormulaExplain = this.sFormulaExplain,
                sFormulaRemark = this.sFormulaRemark,
                sGetDLL = this.sGetDLL,
                sGetFormula = this.sGetFormula,
                sGetParameter = this.sGetParameter,
                bIsSupper = this.bIsSupper
            };
        }
    }


    public struct CellFormulaInfoWithSheetRowCol : System.ICloneable
    {
        /// <summary>
        /// This is the cell's position, which the first type does not carry. Clone copies all three
        /// values.
        /// </summary>
        public int nSheet;
        public int nRow;
        public int nCol;

        public bool bIsNew;
        public bool bIsEdit;
        public bool bIsDelete;

        public bool bIsFormula;
        public bool bIsCheck;
        public bool bIsRound;
        public bool bIsPeriod;
        public bool bIsFinance;

        public int nFormulaID;
        public int nFormulaType;
        //Row|col
        public string sTargetCode;
        //母公式
        public int nMotherID;
        //[Sheet1]A1
        public string sFormula;
        public string sScope;
        public string sFormulaRemark;
        public string sFormulaExplain;
        public string sGetDLL;
        public string sGetFormula;
        public string sGetParameter;

        public int nOldID;
        public int nFormulaOrder;

        /// <summary>
        /// These are two more old IDs that the first type lacks. Clone copies both unchanged.
        /// </summary>
        public int nOldFormulaID;
        public int nOldBaseCheckFormulaID;
        

        public bool bIsSupper;

        public object Clone()
        {
            // This lists all 27 fields, including the position and both old IDs, and it also
            // returns the copy boxed.
            return new CellFormulaInfoWithSheetRowCol()
            {
                nSheet = this.nSheet,
                nRow = this.nRow,
                nCol = this.nCol,
                bIsFinance = this.bIsFinance,
                nFormulaOrder = this.nFormulaOrder,
                nOldFormulaID = this.nOldFormulaID,
                nOldBaseCheckFormulaID = this.nOldBaseCheckFormulaID,
                bIsCheck = this.bIsCheck,
                bIsDelete = this.bIsDelete,
                bIsEdit = this.bIsEdit,
                bIsFormula = this.bIsFormula,
                bIsNew = this.bIsNew,
                bIsPeriod = this.bIsPeriod,
                bIsRound = this.bIsRound,
                nFormulaID = this.nFormulaID,
                nFormulaType = this.nFormulaType,
                nMotherID = this.nMotherID,
                nOldID = this.nOldID,
                sTargetCode = this.sTargetCode,
                sFormula = this.sFormula,
                sScope = this.sScope,
                sFormulaExplain = this.sFormulaExplain,
                sFormulaRemark = this.sFormulaRemark,
                sGetDLL = this.sGetDLL,
                sGetFormula = this.sGetFormula,
                sGetParameter = this.sGetParameter,
                bIsSupper = this.bIsSupper
            };
        }
    }
}

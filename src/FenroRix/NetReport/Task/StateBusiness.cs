/*
 * Declares value-type records used by the report task. The first captures per-cell formatting from
 * a spreadsheet cell. The second holds the working state for moving content between two F1Book
 * spreadsheet controls. The third holds the properties of a periodic sample table. Because they
 * are structs, they are copied on assignment. Code that edits an element of an array such as
 * GlobalVariable.arPeriodSampleTableInfo must index the array directly rather than change a local
 * copy.
 */
using System;
using System.Data.OleDb;
using System.Windows.Forms;



using AxTTF160;
using TTF160;
using MWA.Progress;
using Common;
using Common.WWFInterface;
using Common.DatabaseAccess;
using Common.Business;
using FenroRix.NetReport.Task.CalculateLib;
using FenroRix.NetReport.Freedom;
using FenroRix.NetReport.Task;

namespace FenroRix.NetReport.Task
{
    //单元格示例信息结构体
    public struct CellPatternInfo
    {
        public bool bIsNotNull;//单元格是否非空
        public int nContentType;//单元格内容类型
        public string sContent;//单元格内容
        public int nHorizontalAlign;//水平对齐方式
        public int nVerticalAlign;//垂直对齐方式
        /// <summary>
        /// bIsAutoWrap and the bIs flags after it are typed int, not bool. In a default instance
        /// they hold 0, while bIsNotNull is false.
        /// </summary>
        public int bIsAutoWrap;//是否自动换行
        public string sFontName;//字体名称
        /// <summary>
        /// Despite its s prefix, sFontCharSet is an int.
        /// </summary>
        public int sFontCharSet;//字符集；
        public int nFontSize;//字体大小
        public int bIsBold;//是否加粗
        public int bIsItalic;//是否具体
        public int bIsUnderline;//是否下划线
        public int bIsStrikeout;//是否删除线
        public int nFontColor;//字体颜色
        public int nFontOutline;//是否轮廓
        public int bIsFontShadow;//是否阴影
        public int nLeftBorder;//左边框类型
        public int nRightBorder;//右边框类型
        public int nTopBorder;//上边框类型
        public int nBottomBorder;//底边框类型
        public int nBorderShadow;//边框阴影类型
        public int nLeftBorderColor;//左边框颜色
        public int nRightBorderColor;//右边框颜色
        public int nTopBorderColor;//上边框颜色
        public int nBottomBorderColor;//底边框颜色
        public int nPattern;//单元格图案
        public int nForeColor;//单元格前景颜色
        public int nBackColor;//单元格底色
        public string sNumStyle;//单元格数字格式
        public int nColWidth;//列宽
        public int nRowHeight;//行高
        public int nColSpan;//列合并数
        public int nRowSpan;//行合并数
        public string sUniteArea;
        public int nMergeWidth;//合并列占用的宽度
        public int nMergeHeight;//合并行占用的高度
        public string sBorder;//边框类型
        public string sSelection;//选定数据
    }
    public struct F1BookState
    {
        /// <summary>
        /// These fields are references, so copying an F1BookState copies the references. Both
        /// copies then point at the same progress window, spreadsheet controls and form.
        /// </summary>
        public MWA.Progress.ProgressWindow progress;
        public AxF1Book dstF1book;
        public AxF1Book srcF1book;
        public System.Windows.Forms.Form form;
        public int nDecimalNum;
        public string strDataFormat;
        public int nEnumStyle;
        public int nSumType;
        public string strPeriodID;
        public string strFileName;
        /// <summary>
        /// bIsActive starts false in a default instance.
        /// </summary>
        public bool bIsActive;

    }
    public struct PeriodSampleTableInfo
    {

        public string sPeriodID;//周表周期ID
        public string sTaskCode;

        public string sSampleCode;//样表编码
        public int nSampleLevel;//样表等级，0：表示基础样表，1：表示统计样表
        public int nSampleType;//样表类别 （a-b）:a表格类型（公共：0,单据:1,普通:2）b填报类型

        public int nSheetOrder;//指在excel中的位置
        public string sDataCellsRange;//数据区范围
        public int nDecimalNum;//小数位数
        public string sFloatRows;//浮动区行数（含行）
        public string sFloatCols;//浮动区列数（含列）
        /// <summary>
        /// bIsDelete, bIsChange, bIsStop and the other bool fields all start false in a default
        /// instance.
        /// </summary>
        public bool bIsDelete;
        public string sSampleName;
        public bool bIsBaseSample;
        public bool bIsSuper;
        public bool bIsChange;
        public bool bIsStop;
        public string sSampleAlias;

        public string sOther1;
        public string sOther2;
        public string sOther3;

        public string sCharCells;
    }
}

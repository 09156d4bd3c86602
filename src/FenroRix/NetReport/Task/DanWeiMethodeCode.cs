namespace FenroRix.NetReport.Task
{
    /// <summary>
    /// 单位管理相关MethodeCode，来源于EnumInfo表，AuxEnum  1
    /// </summary>
    public class DanWeiMethodeCode
    {
        /// <summary>
        /// 单位基本信息及资产信息- 保存 检查编码，单位名称
        /// </summary>
        public const int DANWEIINFO_SAVE = 1001;
        /// <summary>
        /// 单位修改代码
        /// </summary>
        public const int DANWEDALEIIXIUGAI_JUSTIFY = 1002;
        /// <summary>
        /// 用于判断码制的长度和是不是以是'9'结尾 20130619 由单位代码检查修改为应填长度检查的方法
        /// </summary>
        public const int BIANMAGESHICHANGDU = 1003;
        /// <summary>
        /// 单位基本信息及资产信息- 单位增加
        /// </summary>
        public const int DANWEIINFO_INSERT = 1004;
        /// <summary>
        /// 单位基本信息及资产信息- 单位删除 AuxDunUnit2表 只删除指定行，用于删除单位，此时不需要同时删除单位来源说明表
        /// </summary>
        public const int DANWEIINFO_DELETE = 1005;
        /// <summary>
        /// 单位基本信息及资产信息- 单位删除 AuxDunUnit2表 批量删除，用于清空重选，此时不需要删除单位来源说明表
        /// </summary>
        public const int DANWEIINFO_DELETE2 = 1006;
        /// <summary>
        /// 单位基本信息及资产信息- 单位删除 AuxDunUnit2表和AuxDunDetailInfo，批量删除，用于清空重
        /// </summary>
        public const int DANWEIINFO_DELETE_TASK = 1007;
        /// <summary>
        /// 单位基本信息及资产信息-单位修改
        /// </summary>
        public const int DANWEIINF0_MODIFY = 1008;
        /// <summary>
        /// 单位增减变化分析- select AuxDunUnit2 表 and CorpBase表 and CodeAreaDwZone表 returns DataSet format {ds}
        /// </summary>
        public const int DANWEIZIDUAN_AND = 1009;
        /// <summary> 
        /// 单位文件修改
        /// </summary>
        public const int DANWEICHARU_JUSTIFY = 1010;
        /// <summary>
        /// 单位基本信息及资产信息-增加
        /// </summary>
        public const int DANWEI_INSERT = 1011;

        /// <summary>
        /// 单位基本信息及资产信息-单位修改
        /// </summary>
        public const int DANWEIZIDUAN_JUSTIFY = 1012;
        /// <summary>
        /// 单位基本信息及资产信息-修改
        /// </summary>
        public const int DANWEIZIDUAN_MODIFY = 1013;
        /// <summary>
        /// 单位基本信息及资产信息-删除
        /// </summary>
        public const int DANWEIZIDUAN_DELETE = 1014;
        /// <summary>
        /// 单位基本信息及资产信息-修改
        /// </summary>
        public const int DANWEI_UPDATE = 1015;
        /// <summary>
        /// 单位结构文件扫描
        /// </summary>
        public const int DANWEI_IMPORTJUSTIFY = 1016;
        /// <summary>
        /// 单位结构文件增加
        /// </summary>
        public const int DANWEI_IMPORT_INSERT = 1017;
        /// <summary>
        /// 查找
        /// </summary>
        public const int DANWEI_FILTER_JUSTIRY = 1018;
        /// <summary>
        /// 修改
        /// </summary>
        public const int DANWEI_XIUGAI_JUSTIFY = 1019;
        /// <summary>
        /// 单位停用启用
        /// </summary>
        public const int DANWEI_STOP = 1020;
        /// <summary>
        /// 单位大类删除前单位扫描
        /// </summary>
        public const int DANWEIDALEI_DELETE_UNIT = 1021;
        /// <summary>
        /// 单位大类删除
        /// </summary>
        public const int DANWEIDALEI_DELETE_JUSTIFY = 1022;

        /// <summary>
        /// 单位大类修改扫描
        /// </summary>
        public const int DANWEIDALEI_MODIFY_JUSTIFY = 1023;
    }
}

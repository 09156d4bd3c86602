namespace FenroRix.NetReport.Task
{
    /// <summary>
    /// Method codes for code-system operations. The numbers repeat values used by other flows' code
    /// sets, so each one means something only within its own flow.
    /// </summary>
    public class EnumMethodeCode
    {
        //用于判断码制的长度和是不是以是'9'结尾
        public const int BIANMAGESHICHANGDU = 1001;

        //码制修改的代码
        public const int ENUMXIUGAI_JUSTIFY = 1002;


        /// <summary>
        /// 码制类别表插入
        /// </summary>
        public const int ENUMCLS_INSERT = 1003;

        /// <summary>
        /// 码制类别表删除的扫描
        /// </summary>
        public const int ENUMCLS_DELETE_JUSTIFY = 1004;

        /// <summary>
        /// 码制类别表删除
        /// </summary>
        public const int ENUMCLS_DELETE = 1005;

        /// <summary>
        /// 码制表判断
        /// </summary>
        public const int ENUM_INSERT_JUSTIFY = 1006;

        /// <summary>
        /// 码制表插入
        /// </summary>
        public const int ENUM_INSERT = 1007;


        /// <summary>
        /// 码制表修改
        /// </summary>
        public const int ENUM_UPDATE = 1008;

        /// <summary>
        /// 在码制修改查找
        /// </summary>
        public const int ENUM_SELECT_FOR_UPDATE = 1009;


        /// <summary>
        /// 单位大类插入
        /// </summary>
        public const int ENUMBIGCLS_INSERT = 1010;


        /// <summary>
        /// 单位大类修改
        /// </summary>
        public const int ENUMBIGCLS_MODIFY = 1011;

        /// <summary>
        /// 单位大类删除
        /// </summary>
        public const int ENUMBIGCLS_DELETE = 1012;

        /// <summary>
        /// 码制类别修改
        /// </summary>
        public const int ENUMCLS_MODIFY = 1013;

        /// <summary>
        /// 码制类别插入修改判断
        /// </summary>
        public const int ENUMCLS_INSERT_MODIFY = 1014;

        /// <summary>
        /// 码制修改判断
        /// </summary>
        public const int ENUM_MODIFY_JUSTIFY = 1015;

        /// <summary>
        /// 单位大类删除判断
        /// </summary>
        public const int ENUMBIGCLS_DELETE_JUSTIFY = 1016;



    }
}

/*
 * Defines public integer constants 1001 through 1022, one per value with no gaps or repeats,
 * naming actions on operator groups, operators, junior operators, passwords, system setup and unit
 * master records. Because every value is distinct, each code stands for exactly one action.
 */
namespace FenroRix.NetReport.Task
{
    public class AuthorMethodCode
    {
        /// <summary>
        /// 一般操作員驗證組名稱
        /// </summary>
        public const int AUTHOR_JUSTIFYGRPNAME = 1001;

        /// <summary>
        /// 新增組别
        /// </summary>
        public const int AUTHOR_INSERTGRP = 1002;

        /// <summary>
        /// 修改組别
        /// </summary>
        public const int AUTHOR_UPDATEGRP = 1003;

        /// <summary>
        /// 删除組别
        /// </summary>
        public const int AUTHOR_DELETEGRP = 1004;

        /// <summary>
        /// 修改操作員密碼
        /// </summary>
        public const int AUTHOR_CHGPWD = 1005;

        /// <summary>
        /// 一般操作員註冊
        /// </summary>
        public const int AUTHOR_JUSTIFYOPERNAME = 1006;
        /// <summary>
        /// Codes 1007 to 1009 add, change and remove an operator, in the same order as the group
        /// codes 1002 to 1004.
        /// </summary>
        public const int AUTHOR_INSERTOPER = 1007;
        public const int AUTHOR_UPDATEOPER = 1008;
        public const int AUTHOR_DELETEOPER = 1009;

        public const int AUTHOR_STOPOPER = 1010;
        public const int AUTHOR_HASPOPDOME = 1011;

        public const int AUTHOR_JUNIORSTOPOPER = 1012;//權限大小錯誤；

        /// <summary>
        /// Junior operator codes 1013 to 1016 parallel operator codes 1006 to 1009, except that
        /// delete comes before update.
        /// </summary>
        public const int AUTHOR_JUSTIFYJUNIORNAME = 1013;

        public const int AUTHOR_INSERTJUNIOROPER = 1014;
        public const int AUTHOR_DELETEJUNIOROPER = 1015;

        public const int AUTHOR_UPDATEJUNIOROPER = 1016;//组下有操作员

        public const int AUTHOR_SYSSETUP = 1017;//系统登录

        public const int AUTHOR_DUMDELETE = 1018;//经办人刪除

        public const int AUTHOR_JUSTIFYDUN = 1019;//單位主檔
        public const int AUTHOR_INSERTDUN = 1020;//新增單位主檔
        public const int AUTHOR_MODIFYDUN = 1021;//修改單位主檔

        /// <summary>
        /// 1022 is the highest value, so a new code must fall outside 1001 to 1022 to stay unique.
        /// </summary>
        public const int AUTHOR_HASPOPDOME_UnitCls = 1022;//組下有操作員
    }
}

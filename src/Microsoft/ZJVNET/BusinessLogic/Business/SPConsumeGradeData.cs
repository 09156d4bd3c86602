/*
 * Defines an in-memory DataSet holding one empty table, SPConsumeGrade, with string columns for a
 * consumption grade, a service ID and a tariff item ID. The public constants give callers the
 * table and column names to fill and read rows by.
 */
using System;
using System.Data;

namespace Microsoft.ZJVNET.BusinessLogic.Business
{
	/// <summary>
	/// 服务消费档次与服务标识分隔表
	/// 说明：SPConsumeGradeData是一个在ADO.NET中用于存储SPConsumeGrade表结构的数据集对象。
	///       表有三个字段，分别为：用户消费档次、服务ID、服务资费标识。
	/// </summary>
	public class SPConsumeGradeData : DataSet
	{
        /// <summary>
        /// 表名
        /// </summary>
        public const string TABLE_Name = "SPConsumeGrade";
        /// <summary>
        /// 用户消费档次
        /// </summary>
        public const string FIELD_UserConsumeType="UserConsumeType";
        /// <summary>
        /// 服务ID
        /// </summary>
        public const string FIELD_ServiceID="ServiceID";
        /// <summary>
        /// 服务资费标识
        /// </summary>
        public const string FIELD_ServiceItemID="ServiceItemID";

        /// <summary>
        /// 构造函数表的构成语句
        /// </summary>
        public SPConsumeGradeData()
        {
            // The table is built here, so every new instance already has it at Tables[TABLE_Name],
            // with no rows.
            BuildSPConsumeGradeTable();
        }

        /// <summary>
        /// 表的内容构成
        /// </summary>
        private void BuildSPConsumeGradeTable()
        {
            DataTable SPConsumeGradeTable = new DataTable(TABLE_Name);

            // Type.GetType("System.String") resolves to string, so all three columns hold strings.
            SPConsumeGradeTable.Columns.Add(FIELD_UserConsumeType,Type.GetType("System.String"));
            SPConsumeGradeTable.Columns.Add(FIELD_ServiceID,Type.GetType("System.String"));
            SPConsumeGradeTable.Columns.Add(FIELD_ServiceItemID,Type.GetType("System.String"));
            this.Tables.Add(SPConsumeGradeTable);
        }
	}
}

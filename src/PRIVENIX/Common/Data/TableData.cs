/*
 * Declares one DataSet subclass per database table, each building its single DataTable from a
 * comma-separated column list given to the shared base constructor. Each entry is a name with an
 * optional ':int' or ':string' suffix, and a bare name becomes a double column. Several tables
 * share one column constant, so editing DetaColumns, JibColumns, SuperBoomColumns, SuperJibColumns
 * or TowerColumns changes every table that names it. The access classes read this Tables[0] for
 * the table name, the column order and whether an ID column exists.
 */
using System;
using System.Data;

namespace PRIVENIX.Common.Data
{
    /// <summary>
    /// The typed DataSets of the 26 tables: Tables[0] holds the table's columns (double unless typed ":string" or ":int";
    /// ID is the Int32 key, filled in by the database on insert).
    /// </summary>
    public abstract class TableData : DataSet
    {
        /// <summary>
        /// Column order follows the list, and that order becomes the order of the INSERT and UPDATE
        /// parameters built from it.
        /// </summary>
        protected TableData(string table, string columns)
        {
            DataTable t = Tables.Add(table);
            // The list is split on commas alone, so a space after a comma becomes part of the next
            // column's name.
            foreach (string c in columns.Split(','))
            {
                string[] nt = c.Split(':');
                // Worked through: 'ID:int' splits to ['ID','int'] and gives Int32,
                // 'CreateTime:string' gives String, and 'α1' has one part and gives Double. Any
                // suffix other than 'int' gives String, so 'x:bool' would also be a string column.
                Type type = nt.Length == 1 ? typeof(double) : nt[1] == "int" ? typeof(int) : typeof(string);
                // Names must be unique within the table, because a repeated name makes Columns.Add
                // throw DuplicateNameException.
                t.Columns.Add(nt[0], type);
            }
        }
    }

    public class Data_1Data : TableData { public Data_1Data() : base("Data_1", "ID:int,α1,α0,W1,F0,F1") { } }
    public class Data_2Data : TableData { public Data_2Data() : base("Data_2", "ID:int,α1,α0,W1,F0,F1") { } }
    /// <summary>
    /// DetaColumns is internal so that Deta_UpData can reuse it; both tables get ID, three geometry
    /// columns and twenty Deta columns.
    /// </summary>
    public class Deta_DownData : TableData { public Deta_DownData() : base("Deta_Down", DetaColumns) { } internal const string DetaColumns = "ID:int,Length,LengthM,Angle,Deta1,Deta2,Deta3,Deta4,Deta5,Deta6,Deta7,Deta8,Deta9,Deta10,Deta11,Deta12,Deta13,Deta14,Deta15,Deta16,Deta17,Deta18,Deta19,Deta20"; }
    public class Deta_UpData : TableData { public Deta_UpData() : base("Deta_Up", Deta_DownData.DetaColumns) { } }
    /// <summary>
    /// This is the only table here with no ID column, so TableAccess treats it as keyless and
    /// addresses a single row.
    /// </summary>
    public class OverLoadPullData : TableData { public OverLoadPullData() : base("OverLoadPull", "BoomAngle,InstallAngle,JibLength,CreateTime:string,BoomLength,SuperWeight,SwerveWeight,BodyWeight,TowerAngle,Q,W,WorkNum,Radius,SFR,Perc,SuperRadius,SFL") { } }
    public class OverLoadDispData : TableData { public OverLoadDispData() : base("OverLoadDisp", "ID:int,WorkNum,Q,W,Perc,BoomLength,BoomAngle,JibLength,InstallAngle,SuperWeight,Radius,SwerveWeight,CreateTime:string,TowerAngle,SuperRadius,BodyWeight") { } }
    /// <summary>
    /// The three flag columns are strings, not doubles.
    /// </summary>
    public class PWData : TableData { public PWData() : base("PW", "ID:int,OverLoad:string,System:string,FastCalibration:string") { } }
    public class Qtbl_addr_countData : TableData { public Qtbl_addr_countData() : base("Qtbl_addr_count", "ID:int,WorkType,BoomLength,JibAngle,DataCount,W0,JibLength,StartAddress,BodyworkWeight,TowerLength,SwerveWeight,FixWeight,Fall,TowerAngle,SuperRadius") { } }
    public class Qtbl_boomheavyData : TableData { public Qtbl_boomheavyData() : base("Qtbl_boomheavy", "ID:int,Q,BoomLength,RangeDefault,Range") { } }
    public class Qtbl_boomlightData : TableData { public Qtbl_boomlightData() : base("Qtbl_boomlight", "ID:int,Q,BoomLength,RangeDefault,Range") { } }
    public class Qtbl_jibheavyData : TableData { public Qtbl_jibheavyData() : base("Qtbl_jibheavy", JibColumns) { } internal const string JibColumns = "ID:int,R_30,BoomLength,JibLength,R_10,Angle_10,Range,Angle_30"; }
    public class Qtbl_jiblightData : TableData { public Qtbl_jiblightData() : base("Qtbl_jiblight", Qtbl_jibheavyData.JibColumns) { } }
    public class Qtbl_super_boomData : TableData { public Qtbl_super_boomData() : base("Qtbl_super_boom", "ID:int,W300_Range,W150,length,W0,W0_Range,W100_Range,W50,W50_Range,W100,W200,Range,W150_Range,W300,W200_Range") { } }
    public class Qtbl_super_boomheavyData : TableData { public Qtbl_super_boomheavyData() : base("Qtbl_super_boomheavy", SuperBoomColumns) { } internal const string SuperBoomColumns = "ID:int,W120,Length,W0,W0_Range,W180_Range,RearWeight,BodyWork,W120_Range,W60,W230,W60_Range,Range,W230_Range,SuperRadius,W180"; }
    public class Qtbl_super_boomlightData : TableData { public Qtbl_super_boomlightData() : base("Qtbl_super_boomlight", Qtbl_super_boomheavyData.SuperBoomColumns) { } }
    public class Qtbl_super_jibheavyData : TableData { public Qtbl_super_jibheavyData() : base("Qtbl_super_jibheavy", SuperJibColumns) { } internal const string SuperJibColumns = "ID:int,R_30,BoomLength,JibLength,R_10,RearWeight,BodyWork,Angle_10,SuperWeight,Range,SuperRadius,Angle_30"; }
    public class Qtbl_super_jiblightData : TableData { public Qtbl_super_jiblightData() : base("Qtbl_super_jiblight", Qtbl_super_jibheavyData.SuperJibColumns) { } }
    public class Qtbl_super_tower_65Data : TableData { public Qtbl_super_tower_65Data() : base("Qtbl_super_tower_65", TowerColumns) { } internal const string TowerColumns = "ID:int,W120,BoomLength,W0,W0_Range,W180_Range,RearWeight,BodyWork,W120_Range,W60,W60_Range,TowerLength,Range,SuperRadius,W180"; }
    public class Qtbl_super_tower_75Data : TableData { public Qtbl_super_tower_75Data() : base("Qtbl_super_tower_75", Qtbl_super_tower_65Data.TowerColumns) { } }
    public class Qtbl_super_tower_85Data : TableData { public Qtbl_super_tower_85Data() : base("Qtbl_super_tower_85", Qtbl_super_tower_65Data.TowerColumns) { } }
    public class QtbltowerData : TableData { public QtbltowerData() : base("Qtbltower", "ID:int,Q65,Q75,Q87,Range65,Range75,Range87,BoomLength,JibLength,RangeDefault") { } }
    public class R0_TableData : TableData { public R0_TableData() : base("R0_Table", "ID:int,LengthM,LengthT,Angle,R0_1,R0_2,R0_3,R0_4,R0_5,R0_6,R0_7,R0_8,R0_9,R0_10,R0_11,R0_12,R0_13,R0_14,R0_15,R0_16,R0_17,R0_18,R0_19,R0_20") { } }
    /// <summary>
    /// Both columns are Int32, so this table has no double column.
    /// </summary>
    public class SlanguageData : TableData { public SlanguageData() : base("Slanguage", "ID:int,Type:int") { } }
    public class W2Data : TableData { public W2Data() : base("W2", "ID:int,W2") { } }
    public class WorkConditionData : TableData { public WorkConditionData() : base("WorkCondition", "ID:int,AngleMUpLimit,AngleMUpMax,AngleMDownLimit,AngleT,AngleTUpLimit,AngleTUpMax,AngleTDownLimit,JibType,SuperR,SingleWirePullForce,LengthA,LengthT,LengthM,WorkCondition,W0,W0_Ability,RearWeight,FixWeight,BodyworkWeight,Fall") { } }
    public class WorkIndexData : TableData { public WorkIndexData() : base("WorkIndex", "ID:int,WorkType,BoomLength,JibAngle,W0,JibLength,TowerLength,TowerAngle") { } }
}

/*
 * Copies master-data and scheduling tables for a production planning system between
 * caller-supplied DataTables and a SQL Server database, using only the DATran handed to the
 * constructor. Most write methods follow one shape: clear the target data (the whole table, or
 * only one production date for the two dated calendar writers), then walk the DataTable row by
 * row, map named columns to stored-procedure parameters and add up what each insert call returns.
 * Each read method runs one procedure or SQL batch and returns the first table of the resulting
 * DataSet. Incoming rows must use the exact column captions written here, and where a cell is
 * unboxed with a cast it must already hold that CLR type.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using AutoDA;
namespace Business
{
    /// <summary>
    /// Holds no state besides the DATran, so every method of one instance goes through the same
    /// object. Any grouping of a delete and its inserts into one unit of work therefore depends on
    /// how that object was set up.
    /// </summary>
    public class BizBaseData
    {
        /// <summary>
        /// Set once in the constructor and used by every method. The class never opens, commits or
        /// disposes it, so its lifetime belongs to the caller.
        /// </summary>
        private DATran Tran;//事物

        public BizBaseData(DATran tran)
        {
            // No null check is made here; a null tran shows up as a NullReferenceException on the
            // first method call instead.
            this.Tran = tran;
        }

        /// <summary>
        /// 插入配置-源码对应表
        /// </summary>
        /// <param name="dtConfig"></param>
        /// <returns></returns>
        public int InsertConfig(DataTable dtConfig)
        {
            // The whole table is emptied before any row is added, so the DataTable passed in
            // becomes its complete new contents. An empty DataTable leaves the table empty and the
            // method returns 0.
            string sql = "delete from UDT_B_Config";
            sql = string.Format(sql);
            // The delete's own return value is dropped, so rtn counts only the per-row insert
            // calls.
            this.Tran.ExcuteSqlNonQuery(sql);
            int rtn = 0;
            // Rows are sent in DataTable order. If a row throws, the method exits after the delete
            // and any earlier inserts have already gone through Tran, and rolling them back is up
            // to whoever owns that object.
            for (int i = 0; i < dtConfig.Rows.Count; i++)
            {
                // Cells are read with ToString rather than a cast, so a DBNull cell is sent as an
                // empty string instead of throwing. InsertStyle and most of the other writers cast
                // and do not accept nulls.
                SqlParameter[] param ={
                    new SqlParameter("@ConfigCode", dtConfig.Rows[i]["编码"].ToString()),
                    new SqlParameter("@ConfigName", dtConfig.Rows[i]["配置"].ToString()),
                };
                // rtn adds up whatever ExcuteSPNonQuery reports for each row. For example, three
                // rows that each report 1 give a result of 3.
                rtn += this.Tran.ExcuteSPNonQuery("spLocal_B_BaseData_InsertConfig", param);
            }
            return rtn;
        }
        /// <summary>
        /// 获得整车生产配置-源码对应表
        /// </summary>
        /// <returns></returns>
        public DataTable GetConfig()
        {
            // The procedure takes no arguments, so an empty array is passed rather than null.
            SqlParameter[] param ={ };
            DataSet ds = this.Tran.ExcuteSP("spLocal_B_BaseData_SelectConfig", param);
            // If the DataSet holds no table, Tables[0] throws IndexOutOfRangeException instead of
            // returning an empty table. The returned table still belongs to ds, so adding it to
            // another DataSet throws unless it is copied or removed first.
            return ds.Tables[0];
        }
        /// <summary>
        /// 插入款式表
        /// </summary>
        /// <param name="style"></param>
        /// <returns></returns>
        public int InsertStyle(DataTable style)
        {
            // Same replace-all sequence as InsertConfig. Here both cells are cast with (string),
            // so a DBNull in 编码 or 款式 throws InvalidCastException after the delete has already
            // run.
            string sql = "delete from UDT_B_Style";
            sql = string.Format(sql);
            this.Tran.ExcuteSqlNonQuery(sql);
            int rtn = 0;
            for (int i = 0; i < style.Rows.Count; i++)
            {
                SqlParameter[] param ={
                    new SqlParameter("@StyleCode", ((string)style.Rows[i]["编码"])),
                    new SqlParameter("@StyleName",((string)style.Rows[i]["款式"])),
                };
                // Each iteration builds a fresh parameter array, so nothing from one row's call
                // carries into the next.
                rtn += this.Tran.ExcuteSPNonQuery("spLocal_B_BaseData_InsertStyle", param);
            }
            return rtn;
        }
        /// <summary>
        /// 获得款式表
        /// </summary>
        /// <returns></returns>
        public DataTable GetStyle()
        {
            SqlParameter[] param ={ };
            // Returns the rows that InsertStyle wrote. Their column names are whatever the
            // procedure selects, not necessarily the 编码 and 款式 captions InsertStyle reads.
            DataSet ds = this.Tran.ExcuteSP("spLocal_B_BaseData_SelectStyle", param);
            return ds.Tables[0];
        }
        /// <summary>
        /// 获得地板线信息
        /// </summary>
        /// <returns></returns>
        public DataTable GetGroundLineInfo()
        {
            SqlParameter[] param ={ };
            // The result's column names come from the procedure; nothing here renames them to the
            // captions that SetGroundLineInfo expects back.
            DataSet ds = this.Tran.ExcuteSP("spLocal_B_BaseData_SelectGroundLineInfo", param);
            return ds.Tables[0];
        }
        /// <summary>
        /// 插入地板线信息
        /// </summary>
        /// <param name="dtGroundLineInfo"></param>
        /// <returns></returns>
        public int SetGroundLineInfo(DataTable dtGroundLineInfo)
        {
            // Despite its Set name, this works like the Insert methods: an inline DELETE of the
            // whole table, then one insert call per row.
            string sql = "delete from UDT_B_GroundLineInfo";
            sql = string.Format(sql);
            this.Tran.ExcuteSqlNonQuery(sql);
            int rtn = 0;
            for (int i = 0; i < dtGroundLineInfo.Rows.Count; i++)
            {
                // 地板线节拍时间 and 地板线工位数 are unboxed with (int), so those columns must hold Int32
                // values. An Int64, decimal or string column throws InvalidCastException even when
                // the number would fit. 备注 is cast too, so a blank remark has to be an empty
                // string, not DBNull.
                SqlParameter[] param ={
                    new SqlParameter("@GroundLineCode", ((string)dtGroundLineInfo.Rows[i]["地板线编码"])),
                    new SqlParameter("@GroundLineName",((string)dtGroundLineInfo.Rows[i]["地板线名称"])),
                    new SqlParameter("@LineCode",((string)dtGroundLineInfo.Rows[i]["焊装线体编码"])),
                    new SqlParameter("@MainLineTap",((int)dtGroundLineInfo.Rows[i]["地板线节拍时间"])),
                    new SqlParameter("@WorkStationNum",((int)dtGroundLineInfo.Rows[i]["地板线工位数"])),
                    new SqlParameter("@Comment",((string)dtGroundLineInfo.Rows[i]["备注"]))
                };
                // Every row calls the same procedure; the six parameters must match its argument
                // names exactly.
                rtn += this.Tran.ExcuteSPNonQuery("spLocal_B_BaseData_InsertGroundLineInfo", param);
            }
            return rtn;
        }
        /// <summary>
        /// 插入车型对应版本的数据
        /// </summary>
        /// <param name="dtVersion"></param>
        /// <returns></returns>
        public int InsertVersion(DataTable dtVersion)
        {
            // Same replace-all sequence as the other inline-DELETE writers, with the model-version
            // table as target.
            string sql = "delete from UDT_B_ModelVersion";
            sql = string.Format(sql);
            this.Tran.ExcuteSqlNonQuery(sql);
            int rtn = 0;
            for (int i = 0; i < dtVersion.Rows.Count; i++)
            {
                // Unlike the other writers, the parameters are declared as char(12) before any
                // value is set, so the parameter type does not depend on the value.
                SqlParameter[] param ={
                    new SqlParameter("@VersionCode",SqlDbType.Char,12),
                    new SqlParameter("@Version",SqlDbType.Char,12),                                     
                };
                // Cells are read by position, not by caption: index 1 becomes @VersionCode, index
                // 2 becomes @Version, and column 0 is never read. A row whose second and third
                // cells hold "A01" and "V2" sends @VersionCode = "A01" and @Version = "V2".
                // Reordering the caller's columns silently changes the mapping.
                param[0].Value = dtVersion.Rows[i].ItemArray[1].ToString();
                param[1].Value = dtVersion.Rows[i].ItemArray[2].ToString();               
                // A DataTable with fewer than three columns makes ItemArray[2] throw
                // IndexOutOfRangeException. DBNull cells become empty strings through ToString.
                rtn += this.Tran.ExcuteSPNonQuery("SP_B_BaseData_SetVersion", param);
            }
            return rtn;
        }
        /// <summary>
        /// 获得车型对应版本的数据
        /// </summary>
        /// <returns></returns>
        public DataTable GetVersion()
        {
            SqlParameter[] param ={ };
            // Reads back what InsertVersion writes; the procedure, not this method, decides the
            // column layout.
            DataSet ds = this.Tran.ExcuteSP("SP_B_BaseData_GetVersion", param);
            return ds.Tables[0];
        }
        /// <summary>
        /// 插入天窗表
        /// </summary>
        /// <param name="dtSkylight"></param>
        /// <returns></returns>
        public int InsertSkylight(DataTable dtSkylight)
        {
            // Clears the whole skylight table before inserting, so partial updates are not
            // possible through this method.
            string sql = "delete from UDT_B_Skylight";
            sql = string.Format(sql);
            this.Tran.ExcuteSqlNonQuery(sql);
            int rtn = 0;
            for (int i = 0; i < dtSkylight.Rows.Count; i++)
            {
                // Both cells are cast with (string), so neither 编码 nor 天窗 may be DBNull.
                SqlParameter[] param ={
                    new SqlParameter("@SkylightCode", ((string)dtSkylight.Rows[i]["编码"])),
                    new SqlParameter("@Skylight",((string)dtSkylight.Rows[i]["天窗"])),
                };
                rtn += this.Tran.ExcuteSPNonQuery("spLocal_B_BaseData_InsertSkylight", param);
            }
            return rtn;
        }
        /// <summary>
        /// 获得天窗表
        /// </summary>
        /// <returns></returns>
        public DataTable GetSkylight()
        {
            SqlParameter[] param ={ };
            DataSet ds = this.Tran.ExcuteSP("spLocal_B_BaseData_SelectSkylight", param);
            // The first result set is returned as-is; any further result sets the procedure
            // produces are ignored.
            return ds.Tables[0];
        }
        /// <summary>
        /// 插入镀锌表
        /// </summary>
        /// <param name="dtGalvanization"></param>
        /// <returns></returns>
        public int InsertGalvanization(DataTable dtGalvanization)
        {
            // Same delete-then-insert sequence; an empty DataTable just clears the table and
            // returns 0.
            string sql = "delete from UDT_B_Galvanization";
            sql = string.Format(sql);
            this.Tran.ExcuteSqlNonQuery(sql);
            int rtn = 0;
            for (int i = 0; i < dtGalvanization.Rows.Count; i++)
            {
                // The 镀锌 cell is sent under @Galvanization and the 编码 cell under
                // @GalvanizationCode; both must be non-null strings.
                SqlParameter[] param ={
                    new SqlParameter("@GalvanizationCode", ((string)dtGalvanization.Rows[i]["编码"])),
                    new SqlParameter("@Galvanization",((string)dtGalvanization.Rows[i]["镀锌"])),
                };
                rtn += this.Tran.ExcuteSPNonQuery("spLocal_B_BaseData_InsertGalvanization", param);
            }
            return rtn;
        }
        /// <summary>
        /// 获得镀锌表
        /// </summary>
        /// <returns></returns>
        public DataTable GetGalvanization()
        {
            SqlParameter[] param ={ };
            DataSet ds = this.Tran.ExcuteSP("spLocal_B_BaseData_SelectGalvanization", param);
            return ds.Tables[0];
        }
        /// <summary>
        /// 插入颜色表
        /// </summary>
        /// <param name="dtColor"></param>
        /// <returns></returns>
        public int InsertColor(DataTable dtColor)
        {
            // Whole-table delete first, as in the sibling writers.
            string sql = "delete from UDT_B_Color";
            sql = string.Format(sql);
            this.Tran.ExcuteSqlNonQuery(sql);
            int rtn = 0;
            for (int i = 0; i < dtColor.Rows.Count; i++)
            {
                // Three text cells per row: 编码, 简码 and 颜色. Each is cast, so a missing short code
                // must be an empty string rather than DBNull.
                SqlParameter[] param ={
                    new SqlParameter("@ColorCode", ((string)dtColor.Rows[i]["编码"])),
                    new SqlParameter("@ShortCode", ((string)dtColor.Rows[i]["简码"])),
                    new SqlParameter("@Color",((string)dtColor.Rows[i]["颜色"])),
                };
                rtn += this.Tran.ExcuteSPNonQuery("spLocal_B_BaseData_InsertColor", param);
            }
            return rtn;
        }
        /// <summary>
        /// 获得颜色表
        /// </summary>
        /// <returns></returns>
        public DataTable GetColor()
        {
            SqlParameter[] param ={ };
            // Returns the first table of the colour procedure's result.
            DataSet ds = this.Tran.ExcuteSP("spLocal_B_BaseData_SelectColor", param);
            return ds.Tables[0];
        }
        /// <summary>
        /// 插入内饰颜色表
        /// </summary>
        /// <param name="dtInteriorColor"></param>
        /// <returns></returns>
        public int InsertInteriorColor(DataTable dtInteriorColor)
        {
            // Clears the interior colour table before the row loop.
            string sql = "delete from UDT_B_InteriorColor";
            sql = string.Format(sql);
            this.Tran.ExcuteSqlNonQuery(sql);
            int rtn = 0;
            for (int i = 0; i < dtInteriorColor.Rows.Count; i++)
            {
                // 编码 and 内饰颜色 are cast to string; a DBNull in either throws InvalidCastException
                // after the delete has run.
                SqlParameter[] param ={
                    new SqlParameter("@InteriorCode", ((string)dtInteriorColor.Rows[i]["编码"])),
                    new SqlParameter("@InteriorColor",((string)dtInteriorColor.Rows[i]["内饰颜色"])),
                };
                rtn += this.Tran.ExcuteSPNonQuery("spLocal_B_BaseData_InsertInteriorColor", param);
            }
            return rtn;
        }
        /// <summary>
        /// 获得内饰颜色表
        /// </summary>
        /// <returns></returns>
        public DataTable GetInteriorColor()
        {
            SqlParameter[] param ={ };
            DataSet ds = this.Tran.ExcuteSP("spLocal_B_BaseData_SelectInteriorColor", param);
            return ds.Tables[0];
        }
        /// <summary>
        /// 插入左右舵表
        /// </summary>
        /// <param name="dtRudder"></param>
        /// <returns></returns>
        public int InsertRudder(DataTable dtRudder)
        {
            // Whole-table delete, then one insert per row.
            string sql = "delete from UDT_B_Rudder";
            sql = string.Format(sql);
            this.Tran.ExcuteSqlNonQuery(sql);
            int rtn = 0;
            for (int i = 0; i < dtRudder.Rows.Count; i++)
            {
                // The 左右舵 text is sent as @RudderType alongside its code.
                SqlParameter[] param ={
                    new SqlParameter("@RudderCode", ((string)dtRudder.Rows[i]["编码"])),
                    new SqlParameter("@RudderType",((string)dtRudder.Rows[i]["左右舵"])),
                };
                rtn += this.Tran.ExcuteSPNonQuery("spLocal_B_BaseData_InsertRudder", param);
            }
            return rtn;
        }
        /// <summary>
        /// 获得左右舵表
        /// </summary>
        /// <returns></returns>
        public DataTable GetRudder()
        {
            SqlParameter[] param ={ };
            DataSet ds = this.Tran.ExcuteSP("spLocal_B_BaseData_SelectRudder", param);
            return ds.Tables[0];
        }
        /// <summary>
        /// 插入发动机表
        /// </summary>
        /// <param name="dtEngine"></param>
        /// <returns></returns>
        public int InsertEngine(DataTable dtEngine)
        {
            // Clears the engine table first; the returned count covers only the inserts.
            string sql = "delete from UDT_B_Engine";
            sql = string.Format(sql);
            this.Tran.ExcuteSqlNonQuery(sql);
            int rtn = 0;
            for (int i = 0; i < dtEngine.Rows.Count; i++)
            {
                // 编码 and 发动机型 are cast to string, so both columns need real string values in every
                // row.
                SqlParameter[] param ={
                    new SqlParameter("@EngineCode", ((string)dtEngine.Rows[i]["编码"])),
                    new SqlParameter("@EngineModel",((string)dtEngine.Rows[i]["发动机型"])),
                };
                rtn += this.Tran.ExcuteSPNonQuery("spLocal_B_BaseData_InsertEngine", param);
            }
            return rtn;
        }
        /// <summary>
        /// 获得发动机表
        /// </summary>
        /// <returns></returns>
        public DataTable GetEngine()
        {
            SqlParameter[] param ={ };
            DataSet ds = this.Tran.ExcuteSP("spLocal_B_BaseData_SelectEngine", param);
            return ds.Tables[0];
        }
        /// <summary>
        /// 10.18插入驱动表
        /// </summary>
        /// <param name="dtDriver"></param>
        /// <returns></returns>
        public int InsertDriver(DataTable dtDriver)
        {
            // Same replace-all sequence for the drive table.
            string sql = "delete from UDT_B_Driver";
            sql = string.Format(sql);
            this.Tran.ExcuteSqlNonQuery(sql);
            int rtn = 0;
            for (int i = 0; i < dtDriver.Rows.Count; i++)
            {
                // 驱动形式 is sent as @DriverType next to its code.
                SqlParameter[] param ={
                    new SqlParameter("@DriverCode", ((string)dtDriver.Rows[i]["编码"])),
                    new SqlParameter("@DriverType",((string)dtDriver.Rows[i]["驱动形式"])),
                };
                rtn += this.Tran.ExcuteSPNonQuery("spLocal_B_BaseData_InsertDriver", param);
            }
            return rtn;
        }
        /// <summary>
        /// 10.18获得驱动表
        /// </summary>
        /// <returns></returns>
        public DataTable GetDriver()
        {
            SqlParameter[] param ={ };
            DataSet ds = this.Tran.ExcuteSP("spLocal_B_BaseData_SelectDriver", param);
            return ds.Tables[0];
        }
        /// <summary>
        /// 10.26插入订单类型表
        /// </summary>
        /// <param name="dtOrderType"></param>
        /// <returns></returns>
        public int InsertOrderType(DataTable dtOrderType)
        {
            // Same replace-all sequence for the order-type table.
            string sql = "delete from UDT_B_OrderType";
            sql = string.Format(sql);
            this.Tran.ExcuteSqlNonQuery(sql);
            int rtn = 0;
            for (int i = 0; i < dtOrderType.Rows.Count; i++)
            {
                // Both cells are cast; a DataTable missing the 订单类型 column throws
                // ArgumentException when the column is looked up.
                SqlParameter[] param ={
                    new SqlParameter("@OrderTypeCode", ((string)dtOrderType.Rows[i]["编码"])),
                    new SqlParameter("@OrderType",((string)dtOrderType.Rows[i]["订单类型"])),
                };
                rtn += this.Tran.ExcuteSPNonQuery("spLocal_B_BaseData_InsertOrderType", param);
            }
            return rtn;
        }
        /// <summary>
        /// 10.26获得订单类型表
        /// </summary>
        /// <returns></returns>
        public DataTable GetOrderType()
        {
            SqlParameter[] param ={ };
            DataSet ds = this.Tran.ExcuteSP("spLocal_B_BaseData_SelectOrderType", param);
            return ds.Tables[0];
        }
        /// <summary>
        /// 插入整车品牌、车系、型号分类树
        /// </summary>
        /// <param name="dtVehicleCategoryTree"></param>
        /// <returns></returns>
        public int InsertVehicleCategoryTree(DataTable dtVehicleCategoryTree)
        {
            // Clears the whole category tree before inserting, so every brand, series and model
            // row must be present in the incoming DataTable.
            string sql = "delete from UDT_B_VehicleCategoryTree";
            sql = string.Format(sql);
            this.Tran.ExcuteSqlNonQuery(sql);
            int rtn = 0;
            for (int i = 0; i < dtVehicleCategoryTree.Rows.Count; i++)
            {
                // Each row is flat: brand, series, model and production configuration code are
                // sent together, and the tree shape exists only in the repeated brand and series
                // values. All four cells must be non-null strings.
                SqlParameter[] param ={
                    new SqlParameter("@VehicleBrand", ((string)dtVehicleCategoryTree.Rows[i]["品牌"])),
                    new SqlParameter("@VehicleSeries", ((string)dtVehicleCategoryTree.Rows[i]["车系"])),
                    new SqlParameter("@VehicleModel", ((string)dtVehicleCategoryTree.Rows[i]["整车型号"])),
                    new SqlParameter("@ProductConfigCode", ((string)dtVehicleCategoryTree.Rows[i]["生产配置代码"])),
                };
                rtn += this.Tran.ExcuteSPNonQuery("spLocal_B_BaseData_InsertVehicleCategoryTree", param);
            }
            return rtn;
        }
        /// <summary>
        /// 获得整车品牌、车系、型号分类树
        /// </summary>
        /// <returns></returns>
        public DataTable GetVehicleCategoryTree()
        {
            SqlParameter[] param ={ };
            DataSet ds = this.Tran.ExcuteSP("spLocal_B_BaseData_SelectVehicleCategoryTree", param);
            return ds.Tables[0];
        }
        /// <summary>
        /// 插入整车型号-源码对应关系
        /// </summary>
        /// <param name="dtConfigRelation"></param>
        /// <returns></returns>
        public int InsertConfigRelation(DataTable dtConfigRelation)
        {
            // Whole-table delete, then one insert per model-to-source-code pair.
            string sql = "delete from UDT_B_ConfigRelation";
            sql = string.Format(sql);
            this.Tran.ExcuteSqlNonQuery(sql);
            int rtn = 0;
            for (int i = 0; i < dtConfigRelation.Rows.Count; i++)
            {
                // The same 整车型号 may appear in several rows; this method adds no uniqueness check,
                // so duplicates reach the procedure unchanged.
                SqlParameter[] param ={
                    new SqlParameter("@VehicleModel", ((string)dtConfigRelation.Rows[i]["整车型号"])),
                    new SqlParameter("@SourceCode", ((string)dtConfigRelation.Rows[i]["源码"])),
                };
                rtn += this.Tran.ExcuteSPNonQuery("spLocal_B_BaseData_InsertConfigRelation", param);
            }
            return rtn;
        }
        /// <summary>
        /// 获得整车型号-源码对应关系
        /// </summary>
        /// <returns></returns>
        public DataTable GetConfigRelation()
        {
            SqlParameter[] param ={ };
            DataSet ds = this.Tran.ExcuteSP("spLocal_B_BaseData_SelectConfigRelation", param);
            return ds.Tables[0];
        }
        /// <summary>
        /// 插入文字编码对照表
        /// </summary>
        /// <param name="dtAssist"></param>
        /// <returns></returns>
        public int InsertAssistInfoRelation(DataTable dtAssist)
        {
            // Clears the relation table before the loop, like the other writers.
            string sql = "delete from UDT_B_AssistInfoRelation";
            sql = string.Format(sql);
            this.Tran.ExcuteSqlNonQuery(sql);
            int rtn = 0;
            for (int i = 0; i < dtAssist.Rows.Count; i++)
            {
                // Each row links one 整车型号 to five code cells, with 镀锌编码 sent as @Galvanization.
                // All six must be non-null strings.
                SqlParameter[] param ={
                    new SqlParameter("@VehicleModel", ((string)dtAssist.Rows[i]["整车型号"])),
                    new SqlParameter("@SkylightCode", ((string)dtAssist.Rows[i]["天窗编码"])),
                    new SqlParameter("@Galvanization", ((string)dtAssist.Rows[i]["镀锌编码"])),
                    new SqlParameter("@RudderCode", ((string)dtAssist.Rows[i]["左右舵编码"])),
                    new SqlParameter("@EngineCode", ((string)dtAssist.Rows[i]["发动机编码"])),
                    new SqlParameter("@DriverCode", ((string)dtAssist.Rows[i]["驱动编码"])),
                };
                rtn += this.Tran.ExcuteSPNonQuery("spLocal_B_BaseData_InsertAssistInfoRelation", param);
            }
            return rtn;
        }
        /// <summary>
        /// 获得文字编码对照表
        /// </summary>
        /// <returns></returns>
        public DataTable GetAssistInfoRelation()
        {
            SqlParameter[] param ={ };
            DataSet ds = this.Tran.ExcuteSP("spLocal_B_BaseData_SelectAssistInfoRelation", param);
            return ds.Tables[0];
        }
        /// <summary>
        /// 获得整车车间查询表
        /// </summary>
        /// <returns></returns>
        public DataTable GetFactoryCells()
        {
            SqlParameter[] param ={ };
            // Returns the first table produced by the factory cell procedure.
            DataSet ds = this.Tran.ExcuteSP("spLocal_B_BaseData_SelectFactoryCell", param);
            return ds.Tables[0];
        }
        /// <summary>
        /// 设置整车车间查询表中的数据
        /// </summary>
        /// <param name="dtFactoryCell"></param>
        /// <returns></returns>
        public int SetFactoryCells(DataTable dtFactoryCell)
        {
            // Unlike the writers above, clearing goes through a delete procedure rather than
            // inline SQL, so what gets removed is decided by that procedure.
            int rtn = 0;
            // The empty array is used only for the delete call; the loop assigns a new array to
            // param for every row.
            SqlParameter[] param = { };
            Tran.ExcuteSPNonQuery("spLocal_B_BaseData_DeleteFactoryCell", param);
            for (int i = 0; i < dtFactoryCell.Rows.Count; i++)
            {
                // 日产能 and 班次产能 are unboxed with (int), so those cells must be Int32. A DataTable
                // filled from a numeric text source needs its columns typed before this call.
                param = new SqlParameter[]
                {
                    new SqlParameter("@ShopCode", ((string)dtFactoryCell.Rows[i]["整车车间编码"])),
                    new SqlParameter("@ShopName", ((string)dtFactoryCell.Rows[i]["整车车间名称"])),
                    new SqlParameter("@DayCapacity", ((int)dtFactoryCell.Rows[i]["日产能"])),
                    new SqlParameter("@ShiftCapacity", ((int)dtFactoryCell.Rows[i]["班次产能"])),
                };
                rtn += this.Tran.ExcuteSPNonQuery("spLocal_B_BaseData_InsertFactoryCell", param);
            }
            return rtn;
        }
        /// <summary>
        /// 更新整车车间的日产能和班次产能
        /// </summary>
        /// <param name="strShopCode"></param>
        /// <param name="nDayCapacity"></param>
        /// <param name="nShiftCapacity"></param>
        /// <returns></returns>
        public int UpdateFactoryCell(string strShopCode, int nDayCapacity, int nShiftCapacity)
        {
            // The int arguments bind to the (string, object) SqlParameter constructor. A literal
            // constant 0 written in their place would bind to the (string, SqlDbType) overload
            // instead.
            SqlParameter[] param = new SqlParameter[]
                    {
                        new SqlParameter("@ShopCode",strShopCode ),
                        new SqlParameter("@DayCapacity",nDayCapacity ),
                        new SqlParameter("@ShiftCapacity",nShiftCapacity),
                    };
            // Returns the procedure call's result directly, with no delete step; this is the only
            // writer that changes a single shop in place.
            return Tran.ExcuteSPNonQuery("spLocal_B_BaseData_UpdateFactoryCell", param);
        }
        /// <summary>
        /// 获得整车线体查询表
        /// </summary>
        /// <returns></returns>
        public DataTable GetFactoryLines()
        {
            SqlParameter[] param ={ };
            // Returns the line table as produced by the procedure.
            DataSet ds = this.Tran.ExcuteSP("spLocal_B_BaseData_SelectFactoryLine", param);
            return ds.Tables[0];
        }
        /// <summary>
        /// 设置整车线体查询表
        /// </summary>
        /// <param name="dtFactoryLine"></param>
        /// <returns></returns>
        public int SetFactoryLines(DataTable dtFactoryLine)
        {
            int rtn = 0;
            SqlParameter[] param = { };
            // The delete procedure runs with no arguments before any insert, so the incoming
            // DataTable replaces all lines.
            Tran.ExcuteSPNonQuery("spLocal_B_BaseData_DeleteFactoryLine", param);
            for (int i = 0; i < dtFactoryLine.Rows.Count; i++)
            {
                // Three cells are unboxed as Int32: 主线体节拍时间, 主线体工位数 and 流经时间(分). The last caption
                // includes the parentheses and the character inside them literally, so a column
                // named without them throws ArgumentException.
                param = new SqlParameter[]
                {
                    new SqlParameter("@LineCode", ((string)dtFactoryLine.Rows[i]["整车线体编号"])),
                    new SqlParameter("@LineName", ((string)dtFactoryLine.Rows[i]["整车线体名称"])),
                    new SqlParameter("@ShopCode", ((string)dtFactoryLine.Rows[i]["所在车间编码"])),
                    new SqlParameter("@MainLineTap", ((int)dtFactoryLine.Rows[i]["主线体节拍时间"])),
                    new SqlParameter("@WorkStationNum", ((int)dtFactoryLine.Rows[i]["主线体工位数"])),
                    new SqlParameter("@FlowTime", ((int)dtFactoryLine.Rows[i]["流经时间(分)"])),
                    new SqlParameter("@Comment", ((string)dtFactoryLine.Rows[i]["备注"])),
                };
                rtn += this.Tran.ExcuteSPNonQuery("spLocal_B_BaseData_InsertFactoryLine", param);
            }
            return rtn;
        }
        /// <summary>
        /// 获得车间生产能力表
        /// </summary>
        /// <returns></returns>
        public DataTable GetModelCapacity()
        {
            SqlParameter[] param ={ };
            // Returns the first table of the capacity procedure.
            DataSet ds = this.Tran.ExcuteSP("spLocal_B_BaseData_SelectModelCapacity", param);
            return ds.Tables[0];
        }
        /// <summary>
        /// 设置车间生产能力表
        /// </summary>
        /// <param name="dtModelCapacity"></param>
        /// <returns></returns>
        public int SetModelCapacity(DataTable dtModelCapacity)
        {
            int rtn = 0;
            SqlParameter[] param = { };
            // Clears capacity data through its delete procedure before the loop.
            Tran.ExcuteSPNonQuery("spLocal_B_BaseData_DeleteModelCapacity", param);
            for (int i = 0; i < dtModelCapacity.Rows.Count; i++)
            {
                // 最大日产能 and 最大班次产能 must be Int32 cells. 车型 is sent as @VehicleBrandSeries and 备注
                // must be a string, not DBNull.
                param = new SqlParameter[]
                {
                    new SqlParameter("@VehicleBrandSeries", ((string)dtModelCapacity.Rows[i]["车型"])),
                    new SqlParameter("@ShopCode", ((string)dtModelCapacity.Rows[i]["车间编码"])),
                    new SqlParameter("@MaxDayCapacity", ((int)dtModelCapacity.Rows[i]["最大日产能"])),
                    new SqlParameter("@MaxShiftCapacity", ((int)dtModelCapacity.Rows[i]["最大班次产能"])),
                    new SqlParameter("@Comment", ((string)dtModelCapacity.Rows[i]["备注"])),
                };
                rtn += this.Tran.ExcuteSPNonQuery("spLocal_B_BaseData_InsertModelCapacity", param);
            }
            return rtn;
        }

        #region 线体的默认排产时间段
        /// <summary>
        /// 用于插入某一生产日期的线体排产时间段
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="ProductDate"></param>
        /// <returns></returns>
        public int SetWieldLineDefWorkTime_C(DataTable dt, DateTime ProductDate)
        {
            // rtn counts only the inserts; the date-scoped delete before the loop is not included.
            int rtn = 0;
            //删除原有的排产数据以备添加新的数据
            SqlParameter[] param = 
                {
                    new SqlParameter("@ProductDate",ProductDate)       
                };
            // The delete procedure gets only ProductDate, unlike the parameterless deletes
            // elsewhere, so what it clears is tied to that date.
            Tran.ExcuteSPNonQuery("spLocal_B_WieldLineWorkTime_C_Delete", param);
            //添加接收到的新数据
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // Both cells are unboxed as DateTime; a DBNull or text value throws
                // InvalidCastException.
                DateTime StartTime = (DateTime)dt.Rows[i]["开线时间"];
                DateTime EndTime = (DateTime)dt.Rows[i]["停线时间"];
                //以传入的时间为准
                StartTime = StartTime.AddYears(2000 - StartTime.Year);
                // The steps move the start to 1 January 2000 while keeping its time of day. For
                // example, 2023-06-15 08:30 becomes 2000-06-15 after AddYears(-23), 2000-01-15
                // after AddMonths(-5), and 2000-01-01 08:30 after AddDays(-14). The final
                // AddDays(1 - Day) always lands on the 1st, whatever the day was.
                StartTime = StartTime.AddMonths(1 - StartTime.Month);
                StartTime = StartTime.AddDays(1 - StartTime.Day);

                // The end is moved to January 2000 the same way before its day is chosen.
                EndTime = EndTime.AddYears(2000 - EndTime.Year);
                EndTime = EndTime.AddMonths(1 - EndTime.Month);
                // Only Hour, Minute and Millisecond are tested, not Second. An end of exactly
                // 00:00 moves to 2 January so it falls after a start on 1 January; 00:00:30 with
                // zero milliseconds also takes this branch.
                if (EndTime.Minute == 0 && EndTime.Hour == 0 && EndTime.Millisecond == 0)
                {
                    // For example, a 16:00 to 00:00 shift is stored as 2000-01-01 16:00 to
                    // 2000-01-02 00:00.
                    EndTime = EndTime.AddDays(2 - EndTime.Day);
                }
                else
                {
                    // Any other end stays on 1 January. An end earlier in the day than its start,
                    // such as 22:00 to 06:00, is therefore stored as 2000-01-01 22:00 and
                    // 2000-01-01 06:00.
                    EndTime = EndTime.AddDays(1 - EndTime.Day);
                }
                // The actual day travels only in @ProductDate, next to the normalized times. @ID
                // is taken from the row's ID cell, so IDs are not generated here.
                param = new SqlParameter[]
                {
                    new SqlParameter("@ID", ((int)dt.Rows[i]["ID"])),
                    new SqlParameter("@LineCode", ((string)dt.Rows[i]["地板线编码"])),
                    new SqlParameter("@ProductDate", ProductDate),
                    new SqlParameter("@StartTime", StartTime),
                    new SqlParameter("@EndTime", EndTime),
                    new SqlParameter("@ShiftCode",((string)dt.Rows[i]["班次"])),
                };
                // One insert per row, summed into rtn.
                rtn += this.Tran.ExcuteSPNonQuery("spLocal_B_WieldLineWorkTime_C_insert", param);
            }
            return rtn;
        }
        /// <summary>
        /// 用于获得某天线体的班次工作时间
        /// </summary>
        /// <returns></returns>
        public DataTable GetWieldLineWorkTime_C(DateTime curDay)
        {
            //读出已排好的班次表
            SqlParameter[] param ={  
                    new SqlParameter("@date",curDay)
                  };
            // @date is bound as a DateTime parameter, so no text formatting of the date is
            // involved.
            DataSet ds = this.Tran.ExcuteSP("spLocal_B_WieldLineWorkTime_C_Select", param);
            return ds.Tables[0];
        }
        /// <summary>
        /// 用于获得微调表目前的最大ID，按时间排
        /// </summary>
        /// <returns></returns>
        public DataTable GetWieldLineWorkTime_MAX_ID()
        {
            SqlParameter[] param ={ };
            // The result is a table rather than a scalar, so the caller reads the value from its
            // rows.
            DataSet ds = this.Tran.ExcuteSP("spLocal_B_WieldLineWorkTime_MAX_ID", param);
            return ds.Tables[0];
        }
        /// <summary>
        /// 用于显示所有的默认的线体的排产时间段
        /// </summary>
        /// <returns></returns>
        public DataTable GetWieldLineDefWorkTime_C()
        {
            SqlParameter[] param ={ };
            // Returns every default period; no date filter is applied.
            DataSet ds = this.Tran.ExcuteSP("spLocal_B_WieldLineDefWorkTime_C_SelectAll", param);
            return ds.Tables[0];
        }
        /// <summary>
        /// 用于插入默认的线体排产时间段
        /// </summary>
        /// <param name="dtTable"></param>
        /// <returns></returns>
        public int SetWieldLineDefWorkTime_C(DataTable dtTable)
        {
            // This overload has no date argument. It clears all default periods and stores times
            // exactly as read, date part included, without the 2000-01-01 normalization done by
            // the dated overload.
            int rtn = 0;
            SqlParameter[] param ={ };
            //删除原有的排产数据以备添加新的数据
            Tran.ExcuteSPNonQuery("spLocal_B_WieldLineDefWorkTime_C_DeleteAll", param);
            //添加接收到的新数据
            for (int i = 0; i < dtTable.Rows.Count; i++)
            {
                // 默认开线时间 and 默认停线时间 must be DateTime cells; 地板线编码 and 班次 must be strings.
                param = new SqlParameter[]
                {
                    new SqlParameter("@LineCode", ((string)dtTable.Rows[i]["地板线编码"])),
                    new SqlParameter("@ShiftCode", ((string)dtTable.Rows[i]["班次"])),
                    new SqlParameter("@StartTime", ((DateTime)dtTable.Rows[i]["默认开线时间"])),
                    new SqlParameter("@EndTime", ((DateTime)dtTable.Rows[i]["默认停线时间"])),
                };
                rtn += this.Tran.ExcuteSPNonQuery("spLocal_B_WieldLineDefWorkTime_C_insert", param);
            }
            return rtn;
        }
        /// <summary>
        /// 获得校正排产时间段所需的数据
        /// </summary>
        /// <param name="BeginTime"></param>
        /// <param name="EndTime"></param>
        /// <returns></returns>
        public DataTable GetWieldLineWorkTime(DateTime BeginTime, DateTime EndTime)
        {
            // Unlike the other reads, the dates are inlined as text. They are written in the ISO 8601
            // form, which the server parses the same way whatever its language or date format.
            string str = "exec spLocal_B_WieldLineWorkTime_Select '" + BeginTime.ToString("yyyy-MM-ddTHH:mm:ss.fff", CultureInfo.InvariantCulture) + "','" + EndTime.ToString("yyyy-MM-ddTHH:mm:ss.fff", CultureInfo.InvariantCulture) + "'";
            // ExcuteSql runs the text batch built above, and its first result set is returned. The
            // method does not check that BeginTime precedes EndTime.
            DataSet ds = this.Tran.ExcuteSql(str);
            return ds.Tables[0];
        }
        #endregion
        #region 冲压部分的助手类型配置
        /// <summary>
        /// 用于读出冲压件工序表的数据
        /// </summary>
        /// <returns></returns>
        public DataTable GetStampingPartsSeqence()
        {
            SqlParameter[] param = { };
            // Returns the process-sequence table that SetStampingPartsSeqence rewrites.
            DataSet ds = this.Tran.ExcuteSP("spLocal_B_StampingPartsSeqence_Select", param);
            return ds.Tables[0];
        }
        /// <summary>
        /// 用于读出冲压件编码数据
        /// </summary>
        /// <returns></returns>
        public DataTable GetStampingCode()
        {
            SqlParameter[] param = { };
            // Reads the part code table through its select procedure.
            DataSet ds = this.Tran.ExcuteSP("spLocal_B_StampingCode_Select", param);
            return ds.Tables[0];
        }
        /// <summary>
        /// 用于读出冲压线体编码数据
        /// </summary>
        /// <returns></returns>
        public DataTable GetLineInfo()
        {
            SqlParameter[] param = { };
            // Reads line codes; GetLineCode narrows the same kind of lookup to one name.
            DataSet ds = this.Tran.ExcuteSP("spLocal_B_LineInfo_Select", param);
            return ds.Tables[0];
        }
        /// <summary>
        /// 根据线体名称读出线体编码
        /// </summary>
        /// <returns></returns>
        public DataTable GetLineCode(string p)
        {
            // The name is sent unchanged as @LineName. Which rows match, and how many, is decided
            // by the procedure; the caller gets them all in the returned table.
            SqlParameter[] param ={ 
                    new SqlParameter("@LineName",p)};
            DataSet ds = this.Tran.ExcuteSP("spLocal_B_Get_LineCode_By_LineName", param);
            return ds.Tables[0];
        }
        /// <summary>
        /// 用于插入制件工序表的数据
        /// </summary>
        /// <param name="dtTable"></param>
        /// <returns></returns>
        public int SetStampingPartsSeqence(DataTable dtTable)
        {
            int rtn = 0;
            // The empty array serves only the delete call before the loop.
            SqlParameter[] param ={ };
            //删除原有的配置数据以备添加新的数据
            Tran.ExcuteSPNonQuery("spLocal_B_StampingPartsSeqence_Delete", param);
            //添加接收到的新数据
            for (int i = 0; i < dtTable.Rows.Count; i++)
            {
                // 制件名称 and 冲压线体 are cast, and 工步数 is unboxed as Int32. The six workstation cells
                // and 线体ID go through ToString, so blank or DBNull steps become empty strings. All
                // six are sent whatever 工步数 holds; for example, a part with 3 steps still sends
                // 工步4 to 工步6.
                param = new SqlParameter[]
                {
                    new SqlParameter("@MatName", ((string)dtTable.Rows[i]["制件名称"])),
                    new SqlParameter("@LineName", ((string)dtTable.Rows[i]["冲压线体"])),
                    new SqlParameter("@WorkStationNum", ((int)dtTable.Rows[i]["工步数"])),
                    new SqlParameter("@WorkStationName1", dtTable.Rows[i]["工步1对应工位"].ToString()),
                    new SqlParameter("@WorkStationName2", dtTable.Rows[i]["工步2对应工位"].ToString()),
                    new SqlParameter("@WorkStationName3", dtTable.Rows[i]["工步3对应工位"].ToString()),
                    new SqlParameter("@WorkStationName4", dtTable.Rows[i]["工步4对应工位"].ToString()),
                    new SqlParameter("@WorkStationName5", dtTable.Rows[i]["工步5对应工位"].ToString()),
                    new SqlParameter("@WorkStationName6", dtTable.Rows[i]["工步6对应工位"].ToString()),
                    new SqlParameter("@LineCode", dtTable.Rows[i]["线体ID"].ToString())
                };
                // rtn sums one result per row, as in the other writers.
                rtn += this.Tran.ExcuteSPNonQuery("spLocal_B_StampingPartsSeqence_Insert", param);
            }
            return rtn;
        }
        /// <summary>
        /// 用于读出冲压能力匹配表的数据
        /// </summary>
        /// <returns></returns>
        public DataTable GetMatchManufacture()
        {
            SqlParameter[] param ={};
            // Returns the matching-capability table as the procedure selects it.
            DataSet ds = this.Tran.ExcuteSP("spLocal_B_MatchManufacture_Select", param);
            return ds.Tables[0];
        }
        /// <summary>
        /// 用于插入冲压能力匹配表的数据
        /// </summary>
        /// <param name="dtTable"></param>
        /// <returns></returns>
        public int SetMatchManufacture(DataTable dtTable)
        {
            int rtn = 0;
            // Clears all matching rows before inserting.
            SqlParameter[] param ={ };
            //删除原有的配置数据以备添加新的数据
            Tran.ExcuteSPNonQuery("spLocal_B_MatchManufacture_Delete", param);
            //添加接收到的新数据
            for (int i = 0; i < dtTable.Rows.Count; i++)
            {
                // IsMatch is true only when the cell's text equals the literal 是 exactly. Any
                // other value, including an empty cell, DBNull or surrounding spaces, becomes
                // false.
                bool IsMatch = (dtTable.Rows[i]["是否可匹配加工"].ToString() == "是" ? true : false);
                // 冲压线体, 序1 and 序2 are cast and must be non-null strings; IsMatch is sent as a
                // bool.
                param = new SqlParameter[]
                {
                    new SqlParameter("@LineName", ((string)dtTable.Rows[i]["冲压线体"])),
                    new SqlParameter("@Sequence1", ((string)dtTable.Rows[i]["序1"])),
                    new SqlParameter("@Sequence2", ((string)dtTable.Rows[i]["序2"])),
                    new SqlParameter("@IsMatch", IsMatch)
                };
                rtn += this.Tran.ExcuteSPNonQuery("spLocal_B_MatchManufacture_Insert", param);
            }
            return rtn;
        }
        /// <summary>
        /// 用于读出冲压时间段说明表的数据
        /// </summary>
        /// <returns></returns>
        public DataTable GetTimeSpanDescrip()
        {
            SqlParameter[] param ={};
            // Returns the time-span descriptions that SetTimeSpanDescrip writes.
            DataSet ds = this.Tran.ExcuteSP("spLocal_B_TimeSpanDescrip_Select", param);
            return ds.Tables[0];
        }
        /// <summary>
        /// 用于插入冲压时间段说明表的数据
        /// </summary>
        /// <param name="dtTable"></param>
        /// <returns></returns>
        public int SetTimeSpanDescrip(DataTable dtTable)
        {
            int rtn = 0;
            // Clears all descriptions before the loop.
            SqlParameter[] param ={ };
            //删除原有的配置数据以备添加新的数据
            Tran.ExcuteSPNonQuery("spLocal_B_TimeSpanDescrip_Delete", param);
            //添加接收到的新数据
            for (int i = 0; i < dtTable.Rows.Count; i++)
            {
                // Same exact-text test as IsMatch: only 是 yields true.
                bool IsBusy = (dtTable.Rows[i]["忙闲"].ToString() == "是" ? true : false);
                // 生产时段编码 must be an Int32 cell, while 生产时段名称 and 说明 must be non-null strings.
                param = new SqlParameter[]
                {
                    new SqlParameter("@TimeSpanCode", ((int)dtTable.Rows[i]["生产时段编码"])),
                    new SqlParameter("@TimeSpanName", ((string)dtTable.Rows[i]["生产时段名称"])),
                    new SqlParameter("@Comment", ((string)dtTable.Rows[i]["说明"])),
                    new SqlParameter("@IsBusy", IsBusy)
                };
                rtn += this.Tran.ExcuteSPNonQuery("spLocal_B_TimeSpanDescrip_Insert", param);
            }
            return rtn;
        }
        /// <summary>
        /// 用于读出冲压信息表的数据
        /// </summary>
        /// <returns></returns>
        public DataTable GetStampingDynamicInfo()
        {
            SqlParameter[] param ={};
            // Returns the dynamic stamping data as the procedure selects it.
            DataSet ds = this.Tran.ExcuteSP("spLocal_B_StampingDynamicInfo_Select", param);
            return ds.Tables[0];
        }
        /// <summary>
        /// 用于插入冲压信息表的数据
        /// </summary>
        /// <param name="dtTable"></param>
        /// <returns></returns>
        public int SetStampingDynamicInfo(DataTable dtTable)
        {
            int rtn = 0;
            // Clears all rows before inserting.
            SqlParameter[] param ={ };
            //删除原有的配置数据以备添加新的数据
            Tran.ExcuteSPNonQuery("spLocal_B_StampingDynamicInfo_Delete", param);
            //添加接收到的新数据
            for (int i = 0; i < dtTable.Rows.Count; i++)
            {
                // 生产速度, 装模高度 and 材料厚度 are unboxed with (float), so those columns must be typed as
                // Single; a Double or decimal column throws InvalidCastException. Four other cells
                // must be Int32. Only 冲压线体 goes through ToString and tolerates DBNull.
                param = new SqlParameter[]
                {
                    new SqlParameter("@MatName", ((string)dtTable.Rows[i]["制件名称"])),
                    new SqlParameter("@LineName", dtTable.Rows[i]["冲压线体"].ToString()),
                    new SqlParameter("@ProductTap", ((float)dtTable.Rows[i]["生产速度"])),
                    new SqlParameter("@DieChangeTime", ((int)dtTable.Rows[i]["换模时间"])),
                    new SqlParameter("@DieHeight",((float)dtTable.Rows[i]["装模高度"])),
                    new SqlParameter("@MaterialThickness",((float)dtTable.Rows[i]["材料厚度"])),
                    new SqlParameter("@SafetyStock",((int)dtTable.Rows[i]["安全库存量"])),
                    new SqlParameter("@MaxBatchProduct",((int)dtTable.Rows[i]["最大生产批量"])),
                    new SqlParameter("@Priority",((int)dtTable.Rows[i]["优先级"])),
                };
                rtn += this.Tran.ExcuteSPNonQuery("spLocal_B_StampingDynamicInfo_Insert", param);
            }
            return rtn;
        }
        /// <summary>
        /// 用于读出冲压共模信息表的数据
        /// </summary>
        /// <returns></returns>
        public DataTable GetOneMoldTwoStamping()
        {
            SqlParameter[] param ={};
            // Returns the shared-die pair table.
            DataSet ds = this.Tran.ExcuteSP("spLocal_B_OneMoldTwoStamping_Select", param);
            return ds.Tables[0];
        }
        /// <summary>
        /// 用于插入冲压共模信息表的数据
        /// </summary>
        /// <param name="dtTable"></param>
        /// <returns></returns>
        public int SetOneMoldTwoStamping(DataTable dtTable)
        {
            int rtn = 0;
            // Clears all pairs before inserting.
            SqlParameter[] param ={ };
            //删除原有的配置数据以备添加新的数据
            Tran.ExcuteSPNonQuery("spLocal_B_OneMoldTwoStamping_Delete", param);
            //添加接收到的新数据
            for (int i = 0; i < dtTable.Rows.Count; i++)
            {
                // IsOneMold is true only for the exact text 是 in 是否共模; anything else becomes
                // false.
                bool IsOneMold = (dtTable.Rows[i]["是否共模"].ToString() == "是" ? true : false);
                // Each row is one pair, 制件1 and 制件2, both cast to string. The same two parts
                // listed in swapped order are sent as a separate row.
                param = new SqlParameter[]
                {
                    new SqlParameter("@MatName1", ((string)dtTable.Rows[i]["制件1"])),
                    new SqlParameter("@MatName2", ((string)dtTable.Rows[i]["制件2"])),
                    new SqlParameter("@IsOneMold", IsOneMold)
                };
                rtn += this.Tran.ExcuteSPNonQuery("spLocal_B_OneMoldTwoStamping_Insert", param);
            }
            return rtn;
        }

        #endregion

        #region 地板线代码表添加
        /// <summary>
        /// 读取地板线代码表
        /// </summary>
        /// <returns></returns>
        public DataTable GetGroundLine()
        {
            SqlParameter[] param ={ };			
            // Reads line codes through the ground-line procedure; the result can feed the 地板线编码
            // cells used by the weld-line time writers.
            DataSet ds = this.Tran.ExcuteSP("spLocal_B_GroundLineInfo_Select_LineCode", param);
            return ds.Tables[0];
        }
        #endregion
        #region 冲压时段设定
        /// <summary>
        /// 用于读出冲压生产时段
        /// </summary>
        /// <returns></returns>
        public DataTable GetPunchDefCalender()
        {
            SqlParameter[] param ={ };
            // Returns all default stamping periods, with no date filter.
            DataSet ds = this.Tran.ExcuteSP("spLocal_B_PunchProductDefCalendar_SelectAll", param);
            return ds.Tables[0];
        }
        /// <summary>
        /// 用于添加冲压生产时段
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public int SetPunchDefCalender(DataTable dt)
        {
            int rtn = 0;
            //删除原有的排产数据以备添加新的数据
            SqlParameter[] param ={};
            // The parameterless delete clears every default period before the loop.
            Tran.ExcuteSPNonQuery("spLocal_B_PunchProductDefCalendar_DeleteAll", param);
            //添加接收到的新数据
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // Both cells are unboxed as DateTime, so DBNull or text values throw.
                DateTime StartTime = (DateTime)dt.Rows[i]["开始时间"];
                DateTime EndTime = (DateTime)dt.Rows[i]["结束时间"];
                //以传入的时间为准
                StartTime = StartTime.AddYears(2000 - StartTime.Year);
                // The start is normalized the same way as in the dated weld-line writer: the year,
                // month and day become 2000-01-01 and the time of day is kept.
                StartTime = StartTime.AddMonths(1 - StartTime.Month);
                StartTime = StartTime.AddDays(1 - StartTime.Day);

                EndTime = EndTime.AddYears(2000 - EndTime.Year);
                EndTime = EndTime.AddMonths(1 - EndTime.Month);
                // Same midnight rule as the weld-line writer: an end at 00:00 moves to 2 January
                // so it falls after the start. For example, 20:00 to 00:00 becomes 2000-01-01
                // 20:00 to 2000-01-02 00:00.
                if (EndTime.Minute == 0 && EndTime.Hour == 0 && EndTime.Millisecond == 0)
                {
                    EndTime = EndTime.AddDays(2 - EndTime.Day);
                }
                else
                {
                    EndTime = EndTime.AddDays(1 - EndTime.Day);
                }
                // The 班次 text is passed through the static BizPunch.GetShiftCode and its return
                // value is sent. 是否繁忙 is unboxed with (bool), so that column must hold Boolean
                // values, unlike the text-based 是 checks in the stamping writers.
                param = new SqlParameter[]
                {
                    new SqlParameter("@ID", ((int)dt.Rows[i]["ID"])),
                    new SqlParameter("@LineName", dt.Rows[i]["冲压线体"].ToString()),
                    new SqlParameter("@StartTime", StartTime),
                    new SqlParameter("@EndTime", EndTime),
                    new SqlParameter("@ShiftCode", BizPunch.GetShiftCode((dt.Rows[i]["班次"].ToString()))),
                    new SqlParameter("@IdleOrBusy", ((bool)dt.Rows[i]["是否繁忙"])),
                    new SqlParameter("@Comment",dt.Rows[i]["时段说明编号"].ToString())
                };
                // One insert per row; the delete is not counted.
                rtn += this.Tran.ExcuteSPNonQuery("spLocal_B_PunchProductDefCalendar_insert", param);
            }
            return rtn;
        }
        /// <summary>
        /// 用于插入冲压生产日历
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="ProductDate"></param>
        /// <returns></returns>
        public int SetPunchCalender(DataTable dt, DateTime ProductDate)
        {
            // Dated counterpart of SetPunchDefCalender: the same row mapping plus @ProductDate.
            int rtn = 0;
            //删除原有的排产数据以备添加新的数据
            SqlParameter[] param = 
                {
                    new SqlParameter("@ProductDate",ProductDate)       
                };
            // The delete procedure gets only ProductDate, so its scope is tied to that date.
            Tran.ExcuteSPNonQuery("spLocal_B_PunchProductCalendar_Delete", param);
            //添加接收到的新数据
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // Cells must be DateTime; only their time of day survives the steps below.
                DateTime StartTime = (DateTime)dt.Rows[i]["开始时间"];
                DateTime EndTime = (DateTime)dt.Rows[i]["结束时间"];
                //以传入的时间为准
                StartTime = StartTime.AddYears(2000 - StartTime.Year);
                StartTime = StartTime.AddMonths(1 - StartTime.Month);
                // The start ends on 2000-01-01 with its original time, so the real date travels
                // only in ProductDate.
                StartTime = StartTime.AddDays(1 - StartTime.Day);

                EndTime = EndTime.AddYears(2000 - EndTime.Year);
                EndTime = EndTime.AddMonths(1 - EndTime.Month);
                // An end at midnight moves to 2 January, as in the other calendar writers; any
                // other end stays on 1 January.
                if (EndTime.Minute == 0 && EndTime.Hour == 0 && EndTime.Millisecond == 0)
                {
                    EndTime = EndTime.AddDays(2 - EndTime.Day);
                }
                else
                {
                    EndTime = EndTime.AddDays(1 - EndTime.Day);
                }
                // @ID comes from the row. @ShiftCode is the BizPunch.GetShiftCode result for the
                // 班次 text, and 是否繁忙 must be a Boolean cell.
                param = new SqlParameter[]
                {
                    new SqlParameter("@ID", ((int)dt.Rows[i]["ID"])),
                    new SqlParameter("@LineName", dt.Rows[i]["冲压线体"].ToString()),
                    new SqlParameter("@ProductDate", ProductDate),
                    new SqlParameter("@StartTime", StartTime),
                    new SqlParameter("@EndTime", EndTime),
                    new SqlParameter("@ShiftCode", BizPunch.GetShiftCode(dt.Rows[i]["班次"].ToString())),
                    new SqlParameter("@IdleOrBusy", ((bool)dt.Rows[i]["是否繁忙"])),
                    new SqlParameter("@Comment",dt.Rows[i]["时段说明编号"].ToString())
                };
                // Each row's result is added to rtn.
                rtn += this.Tran.ExcuteSPNonQuery("spLocal_B_PunchProductCalendar_insert", param);
            }
            return rtn;
        }
        /// <summary>
        /// 用于读出班次信息
        /// </summary>
        /// <returns></returns>
        public DataTable GetAllShiftCode()
        {
            SqlParameter[] param = { };
            // Returns the shift rows the procedure selects, as a table.
            DataSet ds = this.Tran.ExcuteSP("spLocal_B_PunchProductCalendar_SelectAll_ShiftCode", param);
            return ds.Tables[0];
        }
        /// <summary>
        /// 用于获得冲压生产日历
        /// </summary>
        /// <returns></returns>
        public DataTable GetPunchProductCalendar(DateTime curDay)
        {
            //读出已排好的班次表
            SqlParameter[] param =
                    {  
		                 new SqlParameter("@date",curDay)
                    };
            // @date is bound as a DateTime parameter rather than inlined as text.
            DataSet ds = this.Tran.ExcuteSP("spLocal_B_PunchProductCalendar_Select", param);
            return ds.Tables[0];
        }
        /// <summary>
        /// 用于获得微调表目前的最大ID，按时间排
        /// </summary>
        /// <returns></returns>
        public DataTable GetPunchProductCalendar_MAX_ID()
        {
            SqlParameter[] param ={ };
            // The result comes back as a table, so the caller reads the value from its rows.
            DataSet ds = this.Tran.ExcuteSP("spLocal_B_PunchProductCalendar_MAX_ID", param);
            return ds.Tables[0];
        }
        /// <summary>
        /// 用于获得标准表目前的最大ID，按时间排
        /// </summary>
        /// <returns></returns>
        public DataTable GetPunchProductDefCalendar_MAX_ID()
        {
            SqlParameter[] param ={ };
            // Same shape as the previous method, but reads the default calendar table through its
            // own procedure.
            DataSet ds = this.Tran.ExcuteSP("spLocal_B_PunchProductDefCalendar_MAX_ID", param);
            return ds.Tables[0];
        }
        /// <summary>
        /// 获得所有的冲压的流水线
        /// </summary>
        /// <returns></returns>
        public DataTable GetAllPunchLines()
        {
            SqlParameter[] param ={ };
            // Returns whatever set of lines the procedure selects, as one table.
            DataSet ds = this.Tran.ExcuteSP("spLocal_B_PunchProductCalendar_GetAllPunchLines", param);
            return ds.Tables[0];
        }
        #endregion
        #region 冲压工位设定
        //得到冲压工位
        public DataTable GetPunchWork()
        {
            SqlParameter[] param ={ };
            // Returns all workstations across all stamping lines.
            DataSet ds = this.Tran.ExcuteSP("spLocal_B_PunchLineWorkStation_SelectAll", param);
            return ds.Tables[0];
        }
        //保存冲压工位
        public int SetPunchWork(DataTable dt)
        {
            int rtn = 0;
            //将原来的表全部删除，添加新的表
            SqlParameter[] param ={ };
            // The parameterless delete removes all workstations before the new set is inserted.
            Tran.ExcuteSPNonQuery("spLocal_B_PunchLineWorkStation_DeleteAll", param);
            //添加接收到的新数据
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // Every cell goes through ToString, so DBNull values are sent as empty strings
                // instead of throwing.
                param = new SqlParameter[]
                {
                    new SqlParameter("@LineName", dt.Rows[i]["冲压线体"].ToString()),
                    new SqlParameter("@WorkStationCode", dt.Rows[i]["工位编码"].ToString()),
                    new SqlParameter("@WorkStationName", dt.Rows[i]["工位名称"].ToString()),
                    new SqlParameter("@Comment", dt.Rows[i]["备注"].ToString()),
                };
                // One insert per row, summed into rtn.
                rtn += this.Tran.ExcuteSPNonQuery("spLocal_B_PunchLineWorkStation_insert", param);
            }
            return rtn;
        }
        #endregion
        #region 冲压线体设定

        //得到冲压线体
        public DataTable GetPunchInfo()
        {
            SqlParameter[] param ={ };
            // Returns all stamping lines.
            DataSet ds = this.Tran.ExcuteSP("spLocal_B_PunchLineInfo_SelectAll", param);
            return ds.Tables[0];
        }
        //保存冲压线体
        public int SetPunchInfor(DataTable dt)
        {
            int rtn = 0;
            //将原来的表全部删除，添加新的表
            SqlParameter[] param ={ };
            // The parameterless delete clears all lines before inserting.
            Tran.ExcuteSPNonQuery("spLocal_B_PunchLineInfo_DeleteAll", param);
            //添加接收到的新数据
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // 冲压线体编码, 冲压线体名称 and 备注 are cast to string, so a blank remark must be an empty
                // string rather than DBNull.
                param = new SqlParameter[]
                {
                    new SqlParameter("@LineCode", ((string)dt.Rows[i]["冲压线体编码"])),
                    new SqlParameter("@LineName", ((string)dt.Rows[i]["冲压线体名称"])),
                    new SqlParameter("@Comment", ((string)dt.Rows[i]["备注"])),
                };
                // Each row's result is summed; an empty DataTable clears all lines and returns 0.
                rtn += this.Tran.ExcuteSPNonQuery("spLocal_B_PunchLineInfo_insert", param);
            }
            return rtn;
        }
        #endregion
    }
}

-- Schema of the car-plant planning database (catalog APS) used by the Biz*.cs classes through AutoDA.DATran:
-- the tables and views their SQL names and every stored procedure they call, in T-SQL.

-- ===== plans and vehicles =====
CREATE TABLE UDT_B_Plan (PlanID int IDENTITY(1,1) PRIMARY KEY, PlanCode tinyint NOT NULL, PlanName nvarchar(50), StartTime datetime, EndTime datetime,
  Planner nvarchar(50), PlanDate datetime, Comment nvarchar(200), Status int NOT NULL DEFAULT 0, Approver nvarchar(50), HandoutDate datetime)
GO
CREATE TABLE UDT_B_Vehicle (UUID int IDENTITY(1,1) PRIMARY KEY, BodyNumber nvarchar(50), VIN nvarchar(50), SpecialMaterialBarCode nvarchar(50),
  ProductConfigCode nvarchar(50), VehicleModel nvarchar(50), Style nvarchar(50), VersionCode nvarchar(50), ConfigCode nvarchar(50), ColorCode nvarchar(50),
  InteriorCode nvarchar(50), Topping nvarchar(50), RudderCode nvarchar(50), SkylightCode nvarchar(50), Galvanization nvarchar(50), OptionalDevice nvarchar(50),
  EngineCode nvarchar(50), EngineNumber nvarchar(50), DriverCode nvarchar(50), WeildIndicate nvarchar(50), PaintIndicate nvarchar(50), AssembleIndicate nvarchar(50),
  OrderNumber nvarchar(50), OrderTypeCode nvarchar(50), DeliverTime datetime, ExportYearStyle nvarchar(50), ExportNamePlate nvarchar(50), Pririty nvarchar(50),
  Comment nvarchar(200), MaterialCode nvarchar(50), PrintSpMaterialBarCode bit, PrintIndicator1 bit, PrintIndicator2 bit)
GO
CREATE TABLE UDT_B_DayPlan (PlanID int, ShopCode nvarchar(50), LineCode nvarchar(50), UUID int, ProductDate datetime, ShiftCode nvarchar(10), Sequence int)
GO
CREATE TABLE UDT_B_WeekPlan (PlanID int, ShopCode nvarchar(50), LineCode nvarchar(50), UUID int, ProductDate datetime, ShiftCode nvarchar(10), Sequence int)
GO
CREATE TABLE UDT_B_AsmDeliverPlan (PlanID int, UUID int, ProductDate datetime, ShiftCode nvarchar(10), Sequence int)
GO
CREATE TABLE UDT_B_TriDayPlan (PlanID int, UUID int, ProductDate datetime, ShiftCode nvarchar(10), Sequence int)
GO
CREATE TABLE UDT_B_BatchPlan (PlanID int, UUID int, ProductDate datetime, ShiftCode nvarchar(10), Sequence int)
GO
CREATE VIEW V_B_PlanVehicle AS
  SELECT PlanID, ShopCode, LineCode, UUID, ProductDate, ShiftCode, Sequence FROM UDT_B_DayPlan
  UNION ALL SELECT PlanID, ShopCode, LineCode, UUID, ProductDate, ShiftCode, Sequence FROM UDT_B_WeekPlan
  UNION ALL SELECT PlanID, NULL, NULL, UUID, ProductDate, ShiftCode, Sequence FROM UDT_B_AsmDeliverPlan
  UNION ALL SELECT PlanID, NULL, NULL, UUID, ProductDate, ShiftCode, Sequence FROM UDT_B_TriDayPlan
  UNION ALL SELECT PlanID, NULL, NULL, UUID, ProductDate, ShiftCode, Sequence FROM UDT_B_BatchPlan
GO
-- vehicle check-ins at the sequence points (units) of the plant
CREATE TABLE UDT_B_SeqPoint (UnitID int PRIMARY KEY, UnitName nvarchar(50), ShopCode nvarchar(50))
GO
CREATE VIEW vw_seqpoint AS SELECT UnitID, UnitName, ShopCode FROM UDT_B_SeqPoint
GO
CREATE TABLE UDT_B_WipStatus (StatusCode int PRIMARY KEY, StatusName nvarchar(50))
GO
CREATE TABLE UDT_B_VehicleWip (UUID int, UnitID int, StatusCode int, CheckinTime datetime)
GO
CREATE TABLE UDT_B_VIN (ID int IDENTITY(1,1) PRIMARY KEY, Material_Code nvarchar(50), VIN nvarchar(50), CreateTime datetime)
GO

CREATE PROCEDURE SP_B_Common_InsertVersion @PlanCode int, @tStart datetime, @tEnd datetime, @szPlanName nvarchar(50), @szPlanner nvarchar(50), @tPlanDate datetime, @szComment nvarchar(200)
AS
INSERT INTO UDT_B_Plan (PlanCode, PlanName, StartTime, EndTime, Planner, PlanDate, Comment, Status) VALUES (@PlanCode, @szPlanName, @tStart, @tEnd, @szPlanner, @tPlanDate, @szComment, 0)
GO
CREATE PROCEDURE SP_B_Common_GetVersions @PlanCode int, @tPlan datetime
AS
SELECT * FROM UDT_B_Plan WHERE PlanCode = @PlanCode AND StartTime <= @tPlan AND EndTime >= @tPlan ORDER BY PlanID
GO
CREATE PROCEDURE SP_B_Common_GetPlanID @PlanCode int, @tStart datetime, @szPlanName nvarchar(50)
AS
SELECT PlanID FROM UDT_B_Plan WHERE PlanCode = @PlanCode AND StartTime = @tStart AND PlanName = @szPlanName ORDER BY PlanID DESC
GO
CREATE PROCEDURE SP_B_Common_GetPlanStatus @PlanCode int, @tStart datetime, @szPlanName nvarchar(50)
AS
SELECT Status FROM UDT_B_Plan WHERE PlanCode = @PlanCode AND StartTime = @tStart AND PlanName = @szPlanName ORDER BY PlanID DESC
GO
CREATE PROCEDURE spLocal_B_Common_CommitPlan @PlanID int, @Planner nvarchar(50)
AS
UPDATE UDT_B_Plan SET Status = 1, Planner = @Planner, PlanDate = getdate() WHERE PlanID = @PlanID
GO
CREATE PROCEDURE spLocal_B_Common_ApprovePlan @PlanID int, @Approver nvarchar(50), @Approved bit
AS
UPDATE UDT_B_Plan SET Status = CASE WHEN @Approved = 1 THEN 2 ELSE 3 END, Approver = @Approver, HandoutDate = getdate() WHERE PlanID = @PlanID
GO
CREATE PROCEDURE spLocal_B_Common_Approve @PlanCode int, @PlanDate datetime, @Version nvarchar(50), @Approver nvarchar(50), @HandoutDate datetime, @Status int
AS
UPDATE UDT_B_Plan SET Status = @Status, Approver = @Approver, HandoutDate = @HandoutDate WHERE PlanCode = @PlanCode AND StartTime = @PlanDate AND PlanName = @Version
GO
CREATE PROCEDURE spLocal_B_Common_SelectPlans @PlanDate datetime, @PlanCode int
AS
SELECT p.PlanID, p.PlanName, p.Status, s.ShopCode, s.LineCode, s.ProductDate, s.ShiftCode, s.Sequence, v.*
FROM UDT_B_Plan p JOIN V_B_PlanVehicle s ON s.PlanID = p.PlanID JOIN UDT_B_Vehicle v ON v.UUID = s.UUID
WHERE p.PlanCode = @PlanCode AND p.StartTime <= @PlanDate AND p.EndTime >= @PlanDate ORDER BY p.PlanID, s.ProductDate, s.Sequence
GO
CREATE PROCEDURE spLocal_B_Common_SelectPlansRange @PlanDate datetime, @PlanCode int
AS
SELECT PlanID, PlanName, StartTime, EndTime, Status FROM UDT_B_Plan WHERE PlanCode = @PlanCode AND StartTime <= @PlanDate AND EndTime >= @PlanDate ORDER BY PlanID
GO
CREATE PROCEDURE spLocal_B_Common_SelectSeqPoint
AS
SELECT * FROM vw_seqpoint ORDER BY UnitID
GO
CREATE PROCEDURE spLocal_B_Common_SelectWipstatus
AS
SELECT * FROM UDT_B_WipStatus ORDER BY StatusCode
GO
CREATE PROCEDURE spLocal_B_Common_QueryVehicle @bRel bit, @UnitID1 int, @UnitID2 int, @bUnRel bit, @bWeek bit, @WeekPlanID int, @bDay bit, @DayPlanID int,
  @bBatch bit, @BatchPlanID int, @b3Day bit, @n3DayPlanID int
AS
SELECT v.*, w.UnitID, w.StatusCode, w.CheckinTime FROM UDT_B_Vehicle v LEFT JOIN UDT_B_VehicleWip w ON w.UUID = v.UUID
WHERE ((@bRel = 1 AND w.UnitID BETWEEN @UnitID1 AND @UnitID2) OR (@bUnRel = 1 AND w.UUID IS NULL))
  AND (@bWeek = 0 OR v.UUID IN (SELECT UUID FROM UDT_B_WeekPlan WHERE PlanID = @WeekPlanID))
  AND (@bDay = 0 OR v.UUID IN (SELECT UUID FROM UDT_B_DayPlan WHERE PlanID = @DayPlanID))
  AND (@bBatch = 0 OR v.UUID IN (SELECT UUID FROM UDT_B_BatchPlan WHERE PlanID = @BatchPlanID))
  AND (@b3Day = 0 OR v.UUID IN (SELECT UUID FROM UDT_B_TriDayPlan WHERE PlanID = @n3DayPlanID))
ORDER BY v.UUID
GO
CREATE PROCEDURE spLocal_B_Common_InsertVehicle @UUID int, @BodyNumber nvarchar(50), @VIN nvarchar(50), @SpecialMaterialBarCode nvarchar(50), @ProductConfigCode nvarchar(50),
  @VehicleModel nvarchar(50), @Style nvarchar(50), @VersionCode nvarchar(50), @ConfigCode nvarchar(50), @ColorCode nvarchar(50), @InteriorCode nvarchar(50), @Topping nvarchar(50),
  @RudderCode nvarchar(50), @SkylightCode nvarchar(50), @Galvanization nvarchar(50), @OptionalDevice nvarchar(50), @EngineCode nvarchar(50), @EngineNumber nvarchar(50),
  @DriverCode nvarchar(50), @WeildIndicate nvarchar(50), @PaintIndicate nvarchar(50), @AssembleIndicate nvarchar(50), @OrderNumber nvarchar(50), @OrderTypeCode nvarchar(50),
  @DeliverTime datetime, @ExportYearStyle nvarchar(50), @ExportNamePlate nvarchar(50), @Pririty nvarchar(50), @Comment nvarchar(200), @MaterialCode nvarchar(50),
  @PrintSpMaterialBarCode bit, @PrintIndicator1 bit, @PrintIndicator2 bit, @Return int OUTPUT
AS
IF EXISTS (SELECT 1 FROM UDT_B_Vehicle WHERE UUID = @UUID)
BEGIN
  UPDATE UDT_B_Vehicle SET BodyNumber = @BodyNumber, VIN = @VIN, SpecialMaterialBarCode = @SpecialMaterialBarCode, ProductConfigCode = @ProductConfigCode,
    VehicleModel = @VehicleModel, Style = @Style, VersionCode = @VersionCode, ConfigCode = @ConfigCode, ColorCode = @ColorCode, InteriorCode = @InteriorCode, Topping = @Topping,
    RudderCode = @RudderCode, SkylightCode = @SkylightCode, Galvanization = @Galvanization, OptionalDevice = @OptionalDevice, EngineCode = @EngineCode,
    EngineNumber = @EngineNumber, DriverCode = @DriverCode, WeildIndicate = @WeildIndicate, PaintIndicate = @PaintIndicate, AssembleIndicate = @AssembleIndicate,
    OrderNumber = @OrderNumber, OrderTypeCode = @OrderTypeCode, DeliverTime = @DeliverTime, ExportYearStyle = @ExportYearStyle, ExportNamePlate = @ExportNamePlate,
    Pririty = @Pririty, Comment = @Comment, MaterialCode = @MaterialCode, PrintSpMaterialBarCode = @PrintSpMaterialBarCode, PrintIndicator1 = @PrintIndicator1,
    PrintIndicator2 = @PrintIndicator2 WHERE UUID = @UUID
  SET @Return = @UUID
END
ELSE
BEGIN
  INSERT INTO UDT_B_Vehicle (BodyNumber, VIN, SpecialMaterialBarCode, ProductConfigCode, VehicleModel, Style, VersionCode, ConfigCode, ColorCode, InteriorCode, Topping,
    RudderCode, SkylightCode, Galvanization, OptionalDevice, EngineCode, EngineNumber, DriverCode, WeildIndicate, PaintIndicate, AssembleIndicate, OrderNumber, OrderTypeCode,
    DeliverTime, ExportYearStyle, ExportNamePlate, Pririty, Comment, MaterialCode, PrintSpMaterialBarCode, PrintIndicator1, PrintIndicator2)
  VALUES (@BodyNumber, @VIN, @SpecialMaterialBarCode, @ProductConfigCode, @VehicleModel, @Style, @VersionCode, @ConfigCode, @ColorCode, @InteriorCode, @Topping,
    @RudderCode, @SkylightCode, @Galvanization, @OptionalDevice, @EngineCode, @EngineNumber, @DriverCode, @WeildIndicate, @PaintIndicate, @AssembleIndicate, @OrderNumber, @OrderTypeCode,
    @DeliverTime, @ExportYearStyle, @ExportNamePlate, @Pririty, @Comment, @MaterialCode, @PrintSpMaterialBarCode, @PrintIndicator1, @PrintIndicator2)
  SET @Return = SCOPE_IDENTITY()
END
GO
CREATE PROCEDURE spLocal_B_Common_InsertDayPlan @PlanID int, @ShopCode nvarchar(50), @LineCode nvarchar(50), @UUID int, @ProductDate datetime, @ShiftCode nvarchar(10), @Sequence int
AS
INSERT INTO UDT_B_DayPlan (PlanID, ShopCode, LineCode, UUID, ProductDate, ShiftCode, Sequence) VALUES (@PlanID, @ShopCode, @LineCode, @UUID, @ProductDate, @ShiftCode, @Sequence)
GO
CREATE PROCEDURE spLocal_B_Common_InsertWeekPlan @PlanID int, @ShopCode nvarchar(50), @LineCode nvarchar(50), @UUID int, @ProductDate datetime, @ShiftCode nvarchar(10), @Sequence int
AS
INSERT INTO UDT_B_WeekPlan (PlanID, ShopCode, LineCode, UUID, ProductDate, ShiftCode, Sequence) VALUES (@PlanID, @ShopCode, @LineCode, @UUID, @ProductDate, @ShiftCode, @Sequence)
GO
CREATE PROCEDURE spLocal_B_Common_InsertAsmDeliverPlan @PlanID int, @UUID int, @ProductDate datetime, @ShiftCode nvarchar(10), @Sequence int
AS
INSERT INTO UDT_B_AsmDeliverPlan (PlanID, UUID, ProductDate, ShiftCode, Sequence) VALUES (@PlanID, @UUID, @ProductDate, @ShiftCode, @Sequence)
GO
CREATE PROCEDURE SP_B_insertBatchPlan @PlanID int, @UUID int, @ProductDate datetime, @ShiftCode nvarchar(10), @Sequence int
AS
INSERT INTO UDT_B_BatchPlan (PlanID, UUID, ProductDate, ShiftCode, Sequence) VALUES (@PlanID, @UUID, @ProductDate, @ShiftCode, @Sequence)
GO
CREATE PROCEDURE SP_B_selectBatchPlan @PlanID int, @PlanName nvarchar(50)
AS
SELECT b.PlanID, b.ProductDate, b.ShiftCode, b.Sequence, v.* FROM UDT_B_BatchPlan b JOIN UDT_B_Vehicle v ON v.UUID = b.UUID WHERE b.PlanID = @PlanID ORDER BY b.ProductDate, b.Sequence
GO
CREATE PROCEDURE SP_B_selectBatchPlan_Key @StartTime datetime
AS
SELECT * FROM UDT_B_Plan WHERE PlanCode = 4 AND StartTime >= @StartTime ORDER BY StartTime, PlanID
GO
CREATE PROCEDURE SP_B_selectWeekPlan_Key @StartTime datetime
AS
SELECT * FROM UDT_B_Plan WHERE PlanCode = 2 AND StartTime >= @StartTime ORDER BY StartTime, PlanID
GO
CREATE PROCEDURE spLocal_B_selectDailyPlan_Key @StartTime datetime
AS
SELECT * FROM UDT_B_Plan WHERE PlanCode = 3 AND StartTime >= @StartTime ORDER BY StartTime, PlanID
GO
CREATE PROCEDURE SP_B_selectTridayKeyPlan @StartTime datetime
AS
SELECT * FROM UDT_B_Plan WHERE PlanCode = 5 AND StartTime >= @StartTime ORDER BY StartTime, PlanID
GO
CREATE PROCEDURE SP_B_selectPunchPlan_Key @StartTime datetime
AS
SELECT * FROM UDT_B_Plan WHERE PlanCode = 6 AND StartTime >= @StartTime ORDER BY StartTime, PlanID
GO
CREATE PROCEDURE SP_B_selectDeliverKeyPlan @StartTime datetime
AS
SELECT * FROM UDT_B_Plan WHERE PlanCode = 7 AND StartTime >= @StartTime ORDER BY StartTime, PlanID
GO
CREATE PROCEDURE spLocal_B_DayPlan_Select @nPlanType int, @tPlanB datetime, @tPlanE datetime
AS
SELECT * FROM UDT_B_Plan WHERE PlanCode = @nPlanType AND StartTime BETWEEN @tPlanB AND @tPlanE ORDER BY PlanID
GO
CREATE PROCEDURE spLocal_B_Plan_Select @PlanID int
AS
SELECT * FROM UDT_B_Plan WHERE PlanID = @PlanID
GO
CREATE PROCEDURE spLocal_B_Plan_Select_MAX_PlanID
AS
SELECT MAX(PlanID) AS PlanID FROM UDT_B_Plan
GO
CREATE PROCEDURE SP_B_selectTridayPlan @PlanID int
AS
SELECT * FROM UDT_B_Plan WHERE PlanID = @PlanID AND PlanCode = 5
GO
CREATE PROCEDURE spLocal_B_selectTridayPlanDetail @PlanID int
AS
SELECT t.PlanID, t.ProductDate, t.ShiftCode, t.Sequence, v.* FROM UDT_B_TriDayPlan t JOIN UDT_B_Vehicle v ON v.UUID = t.UUID WHERE t.PlanID = @PlanID ORDER BY t.ProductDate, t.Sequence
GO
CREATE PROCEDURE SP_B_selectDelieverPlan @PlanID int
AS
SELECT * FROM UDT_B_Plan WHERE PlanID = @PlanID AND PlanCode = 7
GO
CREATE PROCEDURE spLocal_B_selectDelieverPlan @PlanID int
AS
SELECT a.PlanID, a.ProductDate, a.ShiftCode, a.Sequence, v.* FROM UDT_B_AsmDeliverPlan a JOIN UDT_B_Vehicle v ON v.UUID = a.UUID WHERE a.PlanID = @PlanID ORDER BY a.ProductDate, a.Sequence
GO
CREATE PROCEDURE spLocal_B_selectDailyPlan @PlanID int, @ShopCode nvarchar(50)
AS
SELECT d.PlanID, d.ShopCode, d.LineCode, d.ProductDate, d.ShiftCode, d.Sequence, v.* FROM UDT_B_DayPlan d JOIN UDT_B_Vehicle v ON v.UUID = d.UUID
WHERE d.PlanID = @PlanID AND d.ShopCode = @ShopCode ORDER BY d.ProductDate, d.Sequence
GO
CREATE PROCEDURE spLocal_B_DayPlan_GetDayPlanDetail @PlanID int, @ShopCode nvarchar(50)
AS
SELECT d.PlanID, d.ShopCode, d.LineCode, d.ProductDate, d.ShiftCode, d.Sequence, v.*, c.Color, e.EngineModel FROM UDT_B_DayPlan d JOIN UDT_B_Vehicle v ON v.UUID = d.UUID
LEFT JOIN UDT_B_Color c ON c.ColorCode = v.ColorCode LEFT JOIN UDT_B_Engine e ON e.EngineCode = v.EngineCode
WHERE d.PlanID = @PlanID AND d.ShopCode = @ShopCode ORDER BY d.ProductDate, d.Sequence
GO
CREATE PROCEDURE spLocal_B_selectFloorPlan @PlanID int, @LineCode nvarchar(50)
AS
SELECT d.PlanID, d.ShopCode, d.LineCode, d.ProductDate, d.ShiftCode, d.Sequence, v.* FROM UDT_B_DayPlan d JOIN UDT_B_Vehicle v ON v.UUID = d.UUID
WHERE d.PlanID = @PlanID AND d.LineCode = @LineCode ORDER BY d.ProductDate, d.Sequence
GO
CREATE PROCEDURE spLocal_B_WeekPlan_GetPlan @PlanID int, @ShopCode nvarchar(50)
AS
SELECT w.PlanID, w.ShopCode, w.LineCode, w.ProductDate, w.ShiftCode, w.Sequence, v.* FROM UDT_B_WeekPlan w JOIN UDT_B_Vehicle v ON v.UUID = w.UUID
WHERE w.PlanID = @PlanID AND w.ShopCode = @ShopCode ORDER BY w.ProductDate, w.Sequence
GO
CREATE PROCEDURE SP_B_selectPunchPlan @PlanID int, @LineCode nvarchar(50)
AS
SELECT p.* FROM UDT_B_PunchPlan p JOIN UDT_B_PunchLineInfo l ON l.LineName = p.LineName WHERE p.PlanID = @PlanID AND l.LineCode = @LineCode ORDER BY p.ProductDate, p.Sequence
GO
CREATE PROCEDURE spLocal_B_DayPlan_GetBodyNumber
AS
SELECT UUID, BodyNumber FROM UDT_B_Vehicle WHERE BodyNumber <> '' ORDER BY BodyNumber
GO
CREATE PROCEDURE spLocal_VIN_Create @Material_Code nvarchar(50)
AS
DECLARE @n int
SELECT @n = COUNT(*) + 1 FROM UDT_B_VIN WHERE Material_Code = @Material_Code
INSERT INTO UDT_B_VIN (Material_Code, VIN, CreateTime) VALUES (@Material_Code, @Material_Code + '-' + CONVERT(varchar(10), @n), getdate())
SELECT * FROM UDT_B_VIN WHERE ID = SCOPE_IDENTITY()
GO
CREATE PROCEDURE spLocal_B_CheckUnitThreshold @UnitID nvarchar(20)
AS
SELECT COUNT(*) FROM UDT_B_VehicleWip WHERE UnitID = @UnitID
GO
CREATE PROCEDURE SP_B_WeekPlan_Approve @PlanDate datetime, @Version nvarchar(50), @Approver nvarchar(50), @HandoutDate datetime
AS
UPDATE UDT_B_Plan SET Status = 2, Approver = @Approver, HandoutDate = @HandoutDate WHERE PlanCode = 2 AND StartTime = @PlanDate AND PlanName = @Version
GO
CREATE PROCEDURE SP_B_WeekPlan_Deny @PlanDate datetime, @Version nvarchar(50), @Approver nvarchar(50), @HandoutDate datetime
AS
UPDATE UDT_B_Plan SET Status = 3, Approver = @Approver, HandoutDate = @HandoutDate WHERE PlanCode = 2 AND StartTime = @PlanDate AND PlanName = @Version
GO
CREATE PROCEDURE spLocal_B_DayPlan_Approve @PlanDate datetime, @Version nvarchar(50), @Approver nvarchar(50), @HandoutDate datetime
AS
UPDATE UDT_B_Plan SET Status = 2, Approver = @Approver, HandoutDate = @HandoutDate WHERE PlanCode = 3 AND StartTime = @PlanDate AND PlanName = @Version
GO
CREATE PROCEDURE spLocal_B_DayPlan_Deny @PlanDate datetime, @Version nvarchar(50), @Approver nvarchar(50), @HandoutDate datetime
AS
UPDATE UDT_B_Plan SET Status = 3, Approver = @Approver, HandoutDate = @HandoutDate WHERE PlanCode = 3 AND StartTime = @PlanDate AND PlanName = @Version
GO
CREATE PROCEDURE SP_B_TriDayPlan_Approve @PlanDate datetime, @Version nvarchar(50), @Approver nvarchar(50), @HandoutDate datetime
AS
UPDATE UDT_B_Plan SET Status = 2, Approver = @Approver, HandoutDate = @HandoutDate WHERE PlanCode = 5 AND StartTime = @PlanDate AND PlanName = @Version
GO
CREATE PROCEDURE SP_B_TriDayPlan_Deny @PlanDate datetime, @Version nvarchar(50), @Approver nvarchar(50), @HandoutDate datetime
AS
UPDATE UDT_B_Plan SET Status = 3, Approver = @Approver, HandoutDate = @HandoutDate WHERE PlanCode = 5 AND StartTime = @PlanDate AND PlanName = @Version
GO
CREATE PROCEDURE spLocal_B_PunchPlan_Approve @PlanDate datetime, @Version nvarchar(50), @Approver nvarchar(50), @HandoutDate datetime
AS
UPDATE UDT_B_Plan SET Status = 2, Approver = @Approver, HandoutDate = @HandoutDate WHERE PlanCode = 6 AND StartTime = @PlanDate AND PlanName = @Version
GO
CREATE PROCEDURE spLocal_B_PunchPlan_Deny @PlanDate datetime, @Version nvarchar(50), @Approver nvarchar(50), @HandoutDate datetime
AS
UPDATE UDT_B_Plan SET Status = 3, Approver = @Approver, HandoutDate = @HandoutDate WHERE PlanCode = 6 AND StartTime = @PlanDate AND PlanName = @Version
GO
CREATE PROCEDURE SP_B_DeliverPlan_Approve @PlanDate datetime, @Version nvarchar(50), @Approver nvarchar(50), @HandoutDate datetime
AS
UPDATE UDT_B_Plan SET Status = 2, Approver = @Approver, HandoutDate = @HandoutDate WHERE PlanCode = 7 AND StartTime = @PlanDate AND PlanName = @Version
GO
CREATE PROCEDURE SP_B_DeliverPlan_Deny @PlanDate datetime, @Version nvarchar(50), @Approver nvarchar(50), @HandoutDate datetime
AS
UPDATE UDT_B_Plan SET Status = 3, Approver = @Approver, HandoutDate = @HandoutDate WHERE PlanCode = 7 AND StartTime = @PlanDate AND PlanName = @Version
GO
-- ===== master data, capacity, calendars, stamping, after-sale =====
CREATE TABLE UDT_B_Config (ConfigCode nvarchar(50), ConfigName nvarchar(50))
GO
CREATE TABLE UDT_B_Style (StyleCode nvarchar(50), StyleName nvarchar(50))
GO
CREATE TABLE UDT_B_GroundLineInfo (GroundLineCode nvarchar(50), GroundLineName nvarchar(50), LineCode nvarchar(50), MainLineTap int, WorkStationNum int, Comment nvarchar(50))
GO
CREATE TABLE UDT_B_ModelVersion (ID int IDENTITY(1, 1) PRIMARY KEY, VersionCode char(12), Version char(12))
GO
CREATE TABLE UDT_B_Skylight (SkylightCode nvarchar(50), Skylight nvarchar(50))
GO
CREATE TABLE UDT_B_Galvanization (GalvanizationCode nvarchar(50), Galvanization nvarchar(50))
GO
CREATE TABLE UDT_B_Color (ColorCode nvarchar(50), ShortCode nvarchar(50), Color nvarchar(50))
GO
CREATE TABLE UDT_B_InteriorColor (InteriorCode nvarchar(50), InteriorColor nvarchar(50))
GO
CREATE TABLE UDT_B_Rudder (RudderCode nvarchar(50), RudderType nvarchar(50))
GO
CREATE TABLE UDT_B_Engine (EngineCode nvarchar(50), EngineModel nvarchar(50))
GO
CREATE TABLE UDT_B_Driver (DriverCode nvarchar(50), DriverType nvarchar(50))
GO
CREATE TABLE UDT_B_OrderType (OrderTypeCode nvarchar(50), OrderType nvarchar(50))
GO
CREATE TABLE UDT_B_VehicleCategoryTree (VehicleBrand nvarchar(50), VehicleSeries nvarchar(50), VehicleModel nvarchar(50), ProductConfigCode nvarchar(50))
GO
CREATE TABLE UDT_B_ConfigRelation (VehicleModel nvarchar(50), SourceCode nvarchar(50))
GO
CREATE TABLE UDT_B_AssistInfoRelation (VehicleModel nvarchar(50), SkylightCode nvarchar(50), Galvanization nvarchar(50), RudderCode nvarchar(50), EngineCode nvarchar(50), DriverCode nvarchar(50))
GO
CREATE TABLE UDT_B_ShopInfo (ShopCode nvarchar(50), ShopName nvarchar(50), DayCapacity int, ShiftCapacity int)
GO
CREATE TABLE UDT_B_LineInfo (LineCode nvarchar(50), LineName nvarchar(50), ShopCode nvarchar(50), MainLineTap int, WorkStationNum int, FlowTime int, Comment nvarchar(50))
GO
CREATE TABLE UDT_B_ModelCapacity (VehicleBrandSeries nvarchar(50), ShopCode nvarchar(50), MaxDayCapacity int, MaxShiftCapacity int, Comment nvarchar(50))
GO
CREATE TABLE UDT_B_Proportion (ID int, ShopCode nvarchar(50), PlanType int, VehicleProperty nvarchar(50), Operator nvarchar(50), PropertyValue nvarchar(50), TotalAmount int, MaxAmount int, MinAmount int)
GO
CREATE TABLE UDT_B_ProductInterval (GroupID int, ShopCode nvarchar(50), PlanType int, VehicleProperty nvarchar(50), Operator nvarchar(50), PropertyValue nvarchar(50), ProductDate datetime, ShiftCode nvarchar(50), IsProduct bit)
GO
CREATE TABLE UDT_B_PaintAdjacent (ID int, PlanType int, VehicleProperty1 nvarchar(50), Operator1 nvarchar(50), PropertyValue1 nvarchar(50), VehicleProperty2 nvarchar(50), Operator2 nvarchar(50), PropertyValue2 nvarchar(50), IsAdjacent bit)
GO
CREATE TABLE UDT_B_PaintMaxBatch (ID int, PlanType int, VehicleProperty nvarchar(50), Operator nvarchar(50), PropertyValue nvarchar(50), MaxBatchAmount int)
GO
CREATE TABLE UDT_B_MiscParam (ParamName nvarchar(50) PRIMARY KEY, ParamValue nvarchar(200))
GO
CREATE TABLE UDT_B_OptimizationParam_C (ParamName nvarchar(50), ParamValue nvarchar(200))
GO
CREATE TABLE UDT_B_Workday (WorkDate datetime PRIMARY KEY, IsWorkday bit)
GO
CREATE TABLE UDT_B_DayCapacity (VehType nvarchar(50) PRIMARY KEY, DayCapacity int, Constrained bit)
GO
CREATE TABLE UDT_B_Climbing (VehType nvarchar(50), StartDate datetime, EndDate datetime, SlopeHeight int, StartDayProduction int, Constrained bit)
GO
CREATE TABLE UDT_B_ProduceTime (VehType nvarchar(50), ProductDate datetime, Constrained bit)
GO
CREATE TABLE UDT_B_MonthRequirement (PlanDate datetime, ProductDate datetime, VehicleBrand nvarchar(50), VehicleModel nvarchar(50), ConfigCode nvarchar(50), Style nvarchar(50), EngineCode nvarchar(50), ColorCode nvarchar(50), RudderCode nvarchar(50), Amount int, Source nvarchar(50), OrderTypeCode nvarchar(50), GalvanizationAmount int, Comment nvarchar(50))
GO
CREATE TABLE UDT_B_MonthPlan (PlanID int, VehicleBrand nvarchar(50), ProductDate datetime, WorkShop nvarchar(50), Amount int, Comment nvarchar(50))
GO
CREATE TABLE UDT_B_WeekRequirement (StartTime datetime, EndTime datetime, VehicleModel nvarchar(50), LineCode nvarchar(50), ColorCode nvarchar(50), ConfigCode nvarchar(50), Style nvarchar(50), OrderNumber nvarchar(50), OrderTypeCode nvarchar(50), DeliverDate datetime, Amount int, EngineCode nvarchar(50), EngineNumber nvarchar(50), VIN nvarchar(50), Comment nvarchar(50))
GO
CREATE TABLE UDT_B_WieldLineDefWorkTime (LineCode nvarchar(50), ShiftCode nvarchar(50), StartTime datetime, EndTime datetime)
GO
CREATE TABLE UDT_B_WieldLineWorkTime (ID int, LineCode nvarchar(50), ProductDate datetime, StartTime datetime, EndTime datetime, ShiftCode nvarchar(50))
GO
CREATE TABLE UDT_B_PunchPlan (PlanID int, ProductDate datetime, ShiftCode nvarchar(50), Sequence int, StartTime datetime, EndTime datetime, MatName nvarchar(50), Amount int, Comment nvarchar(50), LineName nvarchar(50), Cont_Name nvarchar(50), ChangeMoldTime nvarchar(50))
GO
CREATE TABLE UDT_B_PunchLineInfo (LineCode nvarchar(50), LineName nvarchar(50), Comment nvarchar(50))
GO
CREATE TABLE UDT_B_PunchLineWorkStation (LineName nvarchar(50), WorkStationCode nvarchar(50), WorkStationName nvarchar(50), Comment nvarchar(50))
GO
CREATE TABLE UDT_B_StampingPartsSeqence (MatName nvarchar(50), LineName nvarchar(50), WorkStationNum int, WorkStationName1 nvarchar(50), WorkStationName2 nvarchar(50), WorkStationName3 nvarchar(50), WorkStationName4 nvarchar(50), WorkStationName5 nvarchar(50), WorkStationName6 nvarchar(50), LineCode nvarchar(50))
GO
CREATE TABLE UDT_B_MatchManufacture (LineName nvarchar(50), Sequence1 nvarchar(50), Sequence2 nvarchar(50), IsMatch bit)
GO
CREATE TABLE UDT_B_TimeSpanDescrip (TimeSpanCode int, TimeSpanName nvarchar(50), Comment nvarchar(50), IsBusy bit)
GO
CREATE TABLE UDT_B_StampingDynamicInfo (MatName nvarchar(50), LineName nvarchar(50), ProductTap float, DieChangeTime int, DieHeight float, MaterialThickness float, SafetyStock int, MaxBatchProduct int, Priority int)
GO
CREATE TABLE UDT_B_OneMoldTwoStamping (MatName1 nvarchar(50), MatName2 nvarchar(50), IsOneMold bit)
GO
CREATE TABLE UDT_B_PunchProductDefCalendar (ID int, LineName nvarchar(50), StartTime datetime, EndTime datetime, ShiftCode nvarchar(50), IdleOrBusy bit, Comment nvarchar(50))
GO
CREATE TABLE UDT_B_PunchProductCalendar (ID int, LineName nvarchar(50), ProductDate datetime, StartTime datetime, EndTime datetime, ShiftCode nvarchar(50), IdleOrBusy bit, Comment nvarchar(50))
GO
CREATE TABLE UDT_B_MatData (MatCode nvarchar(50), MatName nvarchar(50), IsPunch bit, MoldName nvarchar(50))
GO
CREATE TABLE UDT_B_Tool (ToolName nvarchar(50), MatCode nvarchar(50), Cont_Name nvarchar(50), Comment nvarchar(50))
GO
CREATE TABLE UDT_B_Container (Cont_Name nvarchar(50), Cont_Capacity varchar(10))
GO
CREATE TABLE UDT_B_MatCons (MatName nvarchar(50), StartTime datetime, EndTime datetime, MaxNum int)
GO
CREATE TABLE UDT_B_MoldRepairPlan (MatName nvarchar(50), StartTime datetime, EndTime datetime)
GO
CREATE TABLE UDT_B_LineRepairPlan (LineName nvarchar(50), StartTime datetime, EndTime datetime)
GO
-- actual figures stay NULL until reported
CREATE TABLE UDT_B_PunchStock (StampingCode nvarchar(50), ProductDate datetime, ExpectStock int NOT NULL DEFAULT 0, ActualProduction int, ActualConsume int, ExpectProduction int NOT NULL DEFAULT 0, ExpectConsume int NOT NULL DEFAULT 0)
GO
CREATE TABLE UDT_B_WBOM (VehicleModel nvarchar(50), MatCode nvarchar(50), MatQty int)
GO
CREATE TABLE UDT_B_CStockIO (Material_Code nvarchar(50), Mat_Qty int, IODate datetime)
GO
CREATE TABLE UDT_B_AfterSaleMonthPlan_Main (PlanID int IDENTITY(1, 1) PRIMARY KEY, PlanDate datetime, Version nvarchar(50), Code nvarchar(50), IdentifyNumber nvarchar(50), Planner nvarchar(50), ExecutingDepartment nvarchar(50), AfterSaleComment nvarchar(200), ManufacturerComment nvarchar(200))
GO
CREATE TABLE UDT_B_AfterSaleMonthPlan (PlanID int, Sequence int, AccessoryNameStatus nvarchar(50), SpecificationModel nvarchar(50), Amount int, Unit nvarchar(50), RequiredDate datetime, ArrivalDate datetime, IsInProduction bit)
GO
CREATE TABLE UDT_B_AfterSaleWeekPlan_Main (PlanID int IDENTITY(1, 1) PRIMARY KEY, PlanDate datetime, Version nvarchar(50), Code nvarchar(50), IdentifyNumber nvarchar(50), Planner nvarchar(50), ExecutingDepartment nvarchar(50), AfterSaleComment nvarchar(200), ManufacturerComment nvarchar(200))
GO
CREATE TABLE UDT_B_AfterSaleWeekPlan (PlanID int, Sequence int, AccessoryNameStatus nvarchar(50), SpecificationModel nvarchar(50), Amount int, Unit nvarchar(50), ProductFinishDate datetime, MarkNumberDate datetime)
GO
CREATE TABLE UDT_B_AfterSaleTempPlan_Main (PlanID int IDENTITY(1, 1) PRIMARY KEY, PlanDate datetime, Version nvarchar(50), Code nvarchar(50), IdentifyNumber nvarchar(50), Planner nvarchar(50), ExecutingDepartment nvarchar(50), AfterSaleComment1 nvarchar(200), ManufacturerComment nvarchar(200), AfterSaleComment2 nvarchar(200))
GO
CREATE TABLE UDT_B_AfterSaleTempPlan (PlanID int, Sequence int, AccessoryNameStatus nvarchar(50), SpecificationModel nvarchar(50), Amount int, Unit nvarchar(50), ProductFinishDate datetime, MarkNumberDate datetime)
GO
CREATE PROCEDURE spLocal_B_BaseData_InsertConfig @ConfigCode nvarchar(50), @ConfigName nvarchar(50)
AS
INSERT INTO UDT_B_Config (ConfigCode, ConfigName) VALUES (@ConfigCode, @ConfigName)
GO
CREATE PROCEDURE spLocal_B_BaseData_SelectConfig
AS
SELECT * FROM UDT_B_Config
GO
CREATE PROCEDURE spLocal_B_BaseData_InsertStyle @StyleCode nvarchar(50), @StyleName nvarchar(50)
AS
INSERT INTO UDT_B_Style (StyleCode, StyleName) VALUES (@StyleCode, @StyleName)
GO
CREATE PROCEDURE spLocal_B_BaseData_SelectStyle
AS
SELECT * FROM UDT_B_Style
GO
CREATE PROCEDURE spLocal_B_BaseData_InsertGroundLineInfo @GroundLineCode nvarchar(50), @GroundLineName nvarchar(50), @LineCode nvarchar(50), @MainLineTap int, @WorkStationNum int, @Comment nvarchar(50)
AS
INSERT INTO UDT_B_GroundLineInfo (GroundLineCode, GroundLineName, LineCode, MainLineTap, WorkStationNum, Comment) VALUES (@GroundLineCode, @GroundLineName, @LineCode, @MainLineTap, @WorkStationNum, @Comment)
GO
CREATE PROCEDURE spLocal_B_BaseData_SelectGroundLineInfo
AS
SELECT * FROM UDT_B_GroundLineInfo
GO
CREATE PROCEDURE spLocal_B_DayPlan_GetGroundLineInfo
AS
SELECT * FROM UDT_B_GroundLineInfo
GO
CREATE PROCEDURE SP_B_BaseData_SetVersion @VersionCode char(12), @Version char(12)
AS
INSERT INTO UDT_B_ModelVersion (VersionCode, Version) VALUES (@VersionCode, @Version)
GO
CREATE PROCEDURE SP_B_BaseData_GetVersion
AS
SELECT * FROM UDT_B_ModelVersion ORDER BY ID
GO
CREATE PROCEDURE spLocal_B_BaseData_InsertSkylight @SkylightCode nvarchar(50), @Skylight nvarchar(50)
AS
INSERT INTO UDT_B_Skylight (SkylightCode, Skylight) VALUES (@SkylightCode, @Skylight)
GO
CREATE PROCEDURE spLocal_B_BaseData_SelectSkylight
AS
SELECT * FROM UDT_B_Skylight
GO
CREATE PROCEDURE spLocal_B_BaseData_InsertGalvanization @GalvanizationCode nvarchar(50), @Galvanization nvarchar(50)
AS
INSERT INTO UDT_B_Galvanization (GalvanizationCode, Galvanization) VALUES (@GalvanizationCode, @Galvanization)
GO
CREATE PROCEDURE spLocal_B_BaseData_SelectGalvanization
AS
SELECT * FROM UDT_B_Galvanization
GO
CREATE PROCEDURE spLocal_B_BaseData_InsertColor @ColorCode nvarchar(50), @ShortCode nvarchar(50), @Color nvarchar(50)
AS
INSERT INTO UDT_B_Color (ColorCode, ShortCode, Color) VALUES (@ColorCode, @ShortCode, @Color)
GO
CREATE PROCEDURE spLocal_B_BaseData_SelectColor
AS
SELECT * FROM UDT_B_Color
GO
CREATE PROCEDURE spLocal_B_BaseData_InsertInteriorColor @InteriorCode nvarchar(50), @InteriorColor nvarchar(50)
AS
INSERT INTO UDT_B_InteriorColor (InteriorCode, InteriorColor) VALUES (@InteriorCode, @InteriorColor)
GO
CREATE PROCEDURE spLocal_B_BaseData_SelectInteriorColor
AS
SELECT * FROM UDT_B_InteriorColor
GO
CREATE PROCEDURE spLocal_B_BaseData_InsertRudder @RudderCode nvarchar(50), @RudderType nvarchar(50)
AS
INSERT INTO UDT_B_Rudder (RudderCode, RudderType) VALUES (@RudderCode, @RudderType)
GO
CREATE PROCEDURE spLocal_B_BaseData_SelectRudder
AS
SELECT * FROM UDT_B_Rudder
GO
CREATE PROCEDURE spLocal_B_BaseData_InsertEngine @EngineCode nvarchar(50), @EngineModel nvarchar(50)
AS
INSERT INTO UDT_B_Engine (EngineCode, EngineModel) VALUES (@EngineCode, @EngineModel)
GO
CREATE PROCEDURE spLocal_B_BaseData_SelectEngine
AS
SELECT * FROM UDT_B_Engine
GO
CREATE PROCEDURE spLocal_B_BaseData_InsertDriver @DriverCode nvarchar(50), @DriverType nvarchar(50)
AS
INSERT INTO UDT_B_Driver (DriverCode, DriverType) VALUES (@DriverCode, @DriverType)
GO
CREATE PROCEDURE spLocal_B_BaseData_SelectDriver
AS
SELECT * FROM UDT_B_Driver
GO
CREATE PROCEDURE spLocal_B_BaseData_InsertOrderType @OrderTypeCode nvarchar(50), @OrderType nvarchar(50)
AS
INSERT INTO UDT_B_OrderType (OrderTypeCode, OrderType) VALUES (@OrderTypeCode, @OrderType)
GO
CREATE PROCEDURE spLocal_B_BaseData_SelectOrderType
AS
SELECT * FROM UDT_B_OrderType
GO
CREATE PROCEDURE spLocal_B_BaseData_InsertVehicleCategoryTree @VehicleBrand nvarchar(50), @VehicleSeries nvarchar(50), @VehicleModel nvarchar(50), @ProductConfigCode nvarchar(50)
AS
INSERT INTO UDT_B_VehicleCategoryTree (VehicleBrand, VehicleSeries, VehicleModel, ProductConfigCode) VALUES (@VehicleBrand, @VehicleSeries, @VehicleModel, @ProductConfigCode)
GO
CREATE PROCEDURE spLocal_B_BaseData_SelectVehicleCategoryTree
AS
SELECT * FROM UDT_B_VehicleCategoryTree
GO
CREATE PROCEDURE SP_B_NmPlan_GetVehCategory
AS
SELECT * FROM UDT_B_VehicleCategoryTree ORDER BY VehicleBrand, VehicleSeries, VehicleModel
GO
CREATE PROCEDURE spLocal_B_BaseData_InsertConfigRelation @VehicleModel nvarchar(50), @SourceCode nvarchar(50)
AS
INSERT INTO UDT_B_ConfigRelation (VehicleModel, SourceCode) VALUES (@VehicleModel, @SourceCode)
GO
CREATE PROCEDURE spLocal_B_BaseData_SelectConfigRelation
AS
SELECT * FROM UDT_B_ConfigRelation
GO
CREATE PROCEDURE spLocal_B_DayPlan_GetConfigRelation
AS
SELECT * FROM UDT_B_ConfigRelation
GO
CREATE PROCEDURE spLocal_B_BaseData_InsertAssistInfoRelation @VehicleModel nvarchar(50), @SkylightCode nvarchar(50), @Galvanization nvarchar(50), @RudderCode nvarchar(50), @EngineCode nvarchar(50), @DriverCode nvarchar(50)
AS
INSERT INTO UDT_B_AssistInfoRelation (VehicleModel, SkylightCode, Galvanization, RudderCode, EngineCode, DriverCode) VALUES (@VehicleModel, @SkylightCode, @Galvanization, @RudderCode, @EngineCode, @DriverCode)
GO
CREATE PROCEDURE spLocal_B_BaseData_SelectAssistInfoRelation
AS
SELECT * FROM UDT_B_AssistInfoRelation
GO
CREATE PROCEDURE spLocal_B_DayPlan_GetVehicleInfoByModel @VehicleModel nvarchar(50)
AS
SELECT * FROM UDT_B_AssistInfoRelation WHERE VehicleModel = @VehicleModel
GO
CREATE PROCEDURE spLocal_B_DayPlan_GetBrdAndSersByModel @VehicleModel nvarchar(50)
AS
SELECT * FROM UDT_B_VehicleCategoryTree WHERE VehicleModel = @VehicleModel
GO
CREATE PROCEDURE spLocal_B_BaseData_SelectFactoryCell
AS
SELECT * FROM UDT_B_ShopInfo ORDER BY ShopCode
GO
CREATE PROCEDURE SP_B_FactoryCell_SelectAll
AS
SELECT * FROM UDT_B_ShopInfo ORDER BY ShopCode
GO
CREATE PROCEDURE spLocal_B_DayPlan_GetShopInfo @ShopCode nvarchar(50)
AS
SELECT * FROM UDT_B_ShopInfo WHERE ShopCode = @ShopCode
GO
CREATE PROCEDURE spLocal_B_BaseData_DeleteFactoryCell
AS
DELETE FROM UDT_B_ShopInfo
GO
CREATE PROCEDURE spLocal_B_BaseData_InsertFactoryCell @ShopCode nvarchar(50), @ShopName nvarchar(50), @DayCapacity int, @ShiftCapacity int
AS
INSERT INTO UDT_B_ShopInfo (ShopCode, ShopName, DayCapacity, ShiftCapacity) VALUES (@ShopCode, @ShopName, @DayCapacity, @ShiftCapacity)
GO
CREATE PROCEDURE spLocal_B_BaseData_SelectFactoryLine
AS
SELECT * FROM UDT_B_LineInfo ORDER BY LineCode
GO
CREATE PROCEDURE spLocal_B_BaseData_DeleteFactoryLine
AS
DELETE FROM UDT_B_LineInfo
GO
CREATE PROCEDURE spLocal_B_BaseData_InsertFactoryLine @LineCode nvarchar(50), @LineName nvarchar(50), @ShopCode nvarchar(50), @MainLineTap int, @WorkStationNum int, @FlowTime int, @Comment nvarchar(50)
AS
INSERT INTO UDT_B_LineInfo (LineCode, LineName, ShopCode, MainLineTap, WorkStationNum, FlowTime, Comment) VALUES (@LineCode, @LineName, @ShopCode, @MainLineTap, @WorkStationNum, @FlowTime, @Comment)
GO
CREATE PROCEDURE spLocal_B_Common_GetLineInfo @LineName nvarchar(50)
AS
SELECT * FROM UDT_B_LineInfo WHERE LineName LIKE @LineName ORDER BY LineCode
GO
CREATE PROCEDURE spLocal_B_BaseData_SelectModelCapacity
AS
SELECT * FROM UDT_B_ModelCapacity
GO
CREATE PROCEDURE SP_B_selectModelCapacity
AS
SELECT * FROM UDT_B_ModelCapacity
GO
CREATE PROCEDURE spLocal_B_DayPlan_GetModelCapacityByShopCode @ShopCode nvarchar(50)
AS
SELECT * FROM UDT_B_ModelCapacity WHERE ShopCode = @ShopCode
GO
CREATE PROCEDURE SP_B_NmPlan_GetCapacity @ShopCode nvarchar(50)
AS
SELECT * FROM UDT_B_ModelCapacity WHERE ShopCode = @ShopCode
GO
CREATE PROCEDURE spLocal_B_BaseData_DeleteModelCapacity
AS
DELETE FROM UDT_B_ModelCapacity
GO
CREATE PROCEDURE spLocal_B_BaseData_InsertModelCapacity @VehicleBrandSeries nvarchar(50), @ShopCode nvarchar(50), @MaxDayCapacity int, @MaxShiftCapacity int, @Comment nvarchar(50)
AS
INSERT INTO UDT_B_ModelCapacity (VehicleBrandSeries, ShopCode, MaxDayCapacity, MaxShiftCapacity, Comment) VALUES (@VehicleBrandSeries, @ShopCode, @MaxDayCapacity, @MaxShiftCapacity, @Comment)
GO
CREATE PROCEDURE SP_B_NmPlan_GetProportion @ShopCode nvarchar(50), @PlanType int
AS
SELECT * FROM UDT_B_Proportion WHERE ShopCode = @ShopCode AND PlanType = @PlanType ORDER BY ID
GO
CREATE PROCEDURE SP_B_ModelProportion
AS
SELECT * FROM UDT_B_Proportion ORDER BY ShopCode, PlanType, ID
GO
CREATE PROCEDURE SP_B_NmPlan_DelProportion @ShopCode nvarchar(50), @PlanType int
AS
DELETE FROM UDT_B_Proportion WHERE ShopCode = @ShopCode AND PlanType = @PlanType
GO
CREATE PROCEDURE SP_B_NmPlan_SetProportion @ID int, @ShopCode nvarchar(50), @PlanType int, @VehicleProperty nvarchar(50), @Operator nvarchar(50), @PropertyValue nvarchar(50), @TotalAmount int, @MaxAmount int, @MinAmount int
AS
INSERT INTO UDT_B_Proportion (ID, ShopCode, PlanType, VehicleProperty, Operator, PropertyValue, TotalAmount, MaxAmount, MinAmount) VALUES (@ID, @ShopCode, @PlanType, @VehicleProperty, @Operator, @PropertyValue, @TotalAmount, @MaxAmount, @MinAmount)
GO
CREATE PROCEDURE SP_B_NmPlan_GetProductInterval @ShopCode nvarchar(50), @Begin datetime, @End datetime, @PlanType int
AS
SELECT * FROM UDT_B_ProductInterval WHERE ShopCode = @ShopCode AND PlanType = @PlanType AND ProductDate BETWEEN @Begin AND @End ORDER BY GroupID, ProductDate
GO
CREATE PROCEDURE SP_B_ProductInterval
AS
SELECT * FROM UDT_B_ProductInterval ORDER BY ShopCode, GroupID, ProductDate
GO
CREATE PROCEDURE SP_B_NmPlan_DelProductInterval @ShopCode nvarchar(50), @Begin datetime, @End datetime, @PlanType int
AS
DELETE FROM UDT_B_ProductInterval WHERE ShopCode = @ShopCode AND PlanType = @PlanType AND ProductDate BETWEEN @Begin AND @End
GO
CREATE PROCEDURE SP_B_NmPlan_SetProductInterval @GroupID int, @ShopCode nvarchar(50), @PlanType int, @VehicleProperty nvarchar(50), @Operator nvarchar(50), @PropertyValue nvarchar(50), @ProductDate datetime, @ShiftCode nvarchar(50), @IsProduct bit
AS
INSERT INTO UDT_B_ProductInterval (GroupID, ShopCode, PlanType, VehicleProperty, Operator, PropertyValue, ProductDate, ShiftCode, IsProduct) VALUES (@GroupID, @ShopCode, @PlanType, @VehicleProperty, @Operator, @PropertyValue, @ProductDate, @ShiftCode, @IsProduct)
GO
CREATE PROCEDURE SP_B_NmPlan_GetPaintAdjacent @PlanType int
AS
SELECT * FROM UDT_B_PaintAdjacent WHERE PlanType = @PlanType ORDER BY ID
GO
CREATE PROCEDURE spLocal_B_DayPlan_GetAdjacentOfPaint_CByPlanType @PlanType nvarchar(50)
AS
SELECT * FROM UDT_B_PaintAdjacent WHERE PlanType = @PlanType ORDER BY ID
GO
CREATE PROCEDURE SP_B_NmPlan_DelPaintAdjacent @PlanType int
AS
DELETE FROM UDT_B_PaintAdjacent WHERE PlanType = @PlanType
GO
CREATE PROCEDURE SP_B_NmPlan_SetPaintAdjacent @ID int, @PlanType int, @VehicleProperty1 nvarchar(50), @Operator1 nvarchar(50), @PropertyValue1 nvarchar(50), @VehicleProperty2 nvarchar(50), @Operator2 nvarchar(50), @PropertyValue2 nvarchar(50), @IsAdjacent bit
AS
INSERT INTO UDT_B_PaintAdjacent (ID, PlanType, VehicleProperty1, Operator1, PropertyValue1, VehicleProperty2, Operator2, PropertyValue2, IsAdjacent) VALUES (@ID, @PlanType, @VehicleProperty1, @Operator1, @PropertyValue1, @VehicleProperty2, @Operator2, @PropertyValue2, @IsAdjacent)
GO
CREATE PROCEDURE SP_B_NmPlan_GetPaintMaxBatch @PlanType int
AS
SELECT * FROM UDT_B_PaintMaxBatch WHERE PlanType = @PlanType ORDER BY ID
GO
CREATE PROCEDURE spLocal_B_DayPlan_GetMaxAmountPerPaintBatch_CByPlanType @PlanType nvarchar(50)
AS
SELECT * FROM UDT_B_PaintMaxBatch WHERE PlanType = @PlanType ORDER BY ID
GO
CREATE PROCEDURE SP_B_NmPlan_DelPaintMaxBatch @PlanType int
AS
DELETE FROM UDT_B_PaintMaxBatch WHERE PlanType = @PlanType
GO
CREATE PROCEDURE SP_B_NmPlan_SetPaintMaxBatch @ID int, @PlanType int, @VehicleProperty nvarchar(50), @Operator nvarchar(50), @PropertyValue nvarchar(50), @MaxBatchAmount int
AS
INSERT INTO UDT_B_PaintMaxBatch (ID, PlanType, VehicleProperty, Operator, PropertyValue, MaxBatchAmount) VALUES (@ID, @PlanType, @VehicleProperty, @Operator, @PropertyValue, @MaxBatchAmount)
GO
CREATE PROCEDURE SP_B_GetMiscParams
AS
SELECT * FROM UDT_B_MiscParam ORDER BY ParamName
GO
CREATE PROCEDURE SP_B_OptimizationParam
AS
SELECT * FROM UDT_B_OptimizationParam_C ORDER BY ParamName
GO
CREATE PROCEDURE SP_B_OptimizationParam_C_SelectAll @ParamName nvarchar(50)
AS
SELECT * FROM UDT_B_OptimizationParam_C WHERE ParamName = @ParamName
GO
CREATE PROCEDURE spLocal_B_DayPlan_GetOptimizationParam_C @ParamName nvarchar(50)
AS
SELECT * FROM UDT_B_OptimizationParam_C WHERE ParamName = @ParamName
GO
CREATE PROCEDURE SP_B_OptimizationParam_C_insert @ParamName nvarchar(50), @ParamValue nvarchar(50)
AS
INSERT INTO UDT_B_OptimizationParam_C (ParamName, ParamValue) VALUES (@ParamName, @ParamValue)
GO
CREATE PROCEDURE SP_B_GetWorkdays @tBegin datetime, @tEnd datetime
AS
SELECT * FROM UDT_B_Workday WHERE WorkDate BETWEEN @tBegin AND @tEnd ORDER BY WorkDate
GO
CREATE PROCEDURE spLocal_B_DayPlan_GetProductCalender @BeginTime datetime, @EndTime datetime
AS
SELECT * FROM UDT_B_Workday WHERE WorkDate BETWEEN @BeginTime AND @EndTime ORDER BY WorkDate
GO
CREATE PROCEDURE spLocal_B_MonthPlan_GetDayCapacity
AS
SELECT * FROM UDT_B_DayCapacity ORDER BY VehType
GO
CREATE PROCEDURE SP_B_GetClimbings
AS
SELECT * FROM UDT_B_Climbing ORDER BY VehType, StartDate
GO
CREATE PROCEDURE SP_B_GetProduceTime @szVehType nvarchar(50), @tBegin datetime, @tEnd datetime
AS
SELECT * FROM UDT_B_ProduceTime WHERE VehType = @szVehType AND ProductDate BETWEEN @tBegin AND @tEnd ORDER BY ProductDate
GO
CREATE PROCEDURE spLocal_B_MonthPlan_GetRequirement @tPlan datetime
AS
SELECT * FROM UDT_B_MonthRequirement WHERE PlanDate = @tPlan
GO
CREATE PROCEDURE spLocal_B_MonthPlan_DeleteRequirement @PlanDate datetime
AS
DELETE FROM UDT_B_MonthRequirement WHERE PlanDate = @PlanDate
GO
CREATE PROCEDURE spLocal_B_MonthPlan_InsertRequirement @PlanDate datetime, @ProductDate datetime, @VehicleBrand nvarchar(50), @VehicleModel nvarchar(50), @ConfigCode nvarchar(50), @Style nvarchar(50), @EngineCode nvarchar(50), @ColorCode nvarchar(50), @RudderCode nvarchar(50), @Amount int, @Source nvarchar(50), @OrderTypeCode nvarchar(50), @GalvanizationAmount int, @Comment nvarchar(50)
AS
INSERT INTO UDT_B_MonthRequirement (PlanDate, ProductDate, VehicleBrand, VehicleModel, ConfigCode, Style, EngineCode, ColorCode, RudderCode, Amount, Source, OrderTypeCode, GalvanizationAmount, Comment) VALUES (@PlanDate, @ProductDate, @VehicleBrand, @VehicleModel, @ConfigCode, @Style, @EngineCode, @ColorCode, @RudderCode, @Amount, @Source, @OrderTypeCode, @GalvanizationAmount, @Comment)
GO
CREATE PROCEDURE spLocal_B_MonthPlan_GetPlans @PlanID int, @WorkShop nvarchar(50)
AS
SELECT * FROM UDT_B_MonthPlan WHERE PlanID = @PlanID AND WorkShop = @WorkShop ORDER BY ProductDate, VehicleBrand
GO
CREATE PROCEDURE spLocal_B_MonthPlan_DeletePlan @nPlanID int, @tProduct datetime, @WorkShop nvarchar(50)
AS
DELETE FROM UDT_B_MonthPlan WHERE PlanID = @nPlanID AND WorkShop = @WorkShop
GO
CREATE PROCEDURE spLocal_B_WeekPlan_GetRequirement @StartTime datetime, @EndTime datetime
AS
SELECT * FROM UDT_B_WeekRequirement WHERE StartTime = @StartTime AND EndTime = @EndTime
GO
CREATE PROCEDURE spLocal_B_WeekPlan_DelRequirement @StartTime datetime
AS
DELETE FROM UDT_B_WeekRequirement WHERE StartTime = @StartTime
GO
CREATE PROCEDURE spLocal_B_WeekPlan_AddRequirement @StartTime datetime, @EndTime datetime, @VehicleModel nvarchar(50), @LineCode nvarchar(50), @ColorCode nvarchar(50), @ConfigCode nvarchar(50), @Style nvarchar(50), @OrderNumber nvarchar(50), @OrderTypeCode nvarchar(50), @DeliverDate datetime, @Amount int, @EngineCode nvarchar(50), @EngineNumber nvarchar(50), @VIN nvarchar(50), @Comment nvarchar(50)
AS
INSERT INTO UDT_B_WeekRequirement (StartTime, EndTime, VehicleModel, LineCode, ColorCode, ConfigCode, Style, OrderNumber, OrderTypeCode, DeliverDate, Amount, EngineCode, EngineNumber, VIN, Comment) VALUES (@StartTime, @EndTime, @VehicleModel, @LineCode, @ColorCode, @ConfigCode, @Style, @OrderNumber, @OrderTypeCode, @DeliverDate, @Amount, @EngineCode, @EngineNumber, @VIN, @Comment)
GO
CREATE PROCEDURE spLocal_B_WieldLineDefWorkTime_C_SelectAll
AS
SELECT * FROM UDT_B_WieldLineDefWorkTime ORDER BY LineCode, StartTime
GO
CREATE PROCEDURE spLocal_B_DayPlan_GetWieldLineModel
AS
SELECT * FROM UDT_B_WieldLineDefWorkTime ORDER BY LineCode, StartTime
GO
CREATE PROCEDURE spLocal_B_WieldLineDefWorkTime_C_DeleteAll
AS
DELETE FROM UDT_B_WieldLineDefWorkTime
GO
CREATE PROCEDURE spLocal_B_WieldLineDefWorkTime_C_insert @LineCode nvarchar(50), @ShiftCode nvarchar(50), @StartTime datetime, @EndTime datetime
AS
INSERT INTO UDT_B_WieldLineDefWorkTime (LineCode, ShiftCode, StartTime, EndTime) VALUES (@LineCode, @ShiftCode, @StartTime, @EndTime)
GO
CREATE PROCEDURE spLocal_B_WieldLineWorkTime_C_Select @date datetime
AS
SELECT * FROM UDT_B_WieldLineWorkTime WHERE ProductDate = @date ORDER BY LineCode, StartTime
GO
CREATE PROCEDURE spLocal_B_WieldLineWorkTime_C_Delete @ProductDate datetime
AS
DELETE FROM UDT_B_WieldLineWorkTime WHERE ProductDate = @ProductDate
GO
CREATE PROCEDURE spLocal_B_WieldLineWorkTime_C_insert @ID int, @LineCode nvarchar(50), @ProductDate datetime, @StartTime datetime, @EndTime datetime, @ShiftCode nvarchar(50)
AS
INSERT INTO UDT_B_WieldLineWorkTime (ID, LineCode, ProductDate, StartTime, EndTime, ShiftCode) VALUES (@ID, @LineCode, @ProductDate, @StartTime, @EndTime, @ShiftCode)
GO
CREATE PROCEDURE spLocal_B_PunchDailyPlan_Select @PlanID int
AS
SELECT * FROM UDT_B_PunchPlan WHERE PlanID = @PlanID ORDER BY LineName, ProductDate, Sequence
GO
CREATE PROCEDURE spLocal_B_PunchPlan_Delete_Line @PlanID int, @LineName nvarchar(50)
AS
DELETE FROM UDT_B_PunchPlan WHERE PlanID = @PlanID AND LineName = @LineName
GO
CREATE PROCEDURE spLocal_B_PunchPlan_Update @PlanID int, @ProductDate datetime, @ShiftCode nvarchar(50), @Sequence int, @StartTime datetime, @EndTime datetime, @MatName nvarchar(50), @Amount int, @Comment nvarchar(50), @LineName nvarchar(50), @Cont_Name nvarchar(50), @ChangeMoldTime nvarchar(50)
AS
INSERT INTO UDT_B_PunchPlan (PlanID, ProductDate, ShiftCode, Sequence, StartTime, EndTime, MatName, Amount, Comment, LineName, Cont_Name, ChangeMoldTime) VALUES (@PlanID, @ProductDate, @ShiftCode, @Sequence, @StartTime, @EndTime, @MatName, @Amount, @Comment, @LineName, @Cont_Name, @ChangeMoldTime)
GO
CREATE PROCEDURE spLocal_B_PunchLineInfo_SelectAll
AS
SELECT * FROM UDT_B_PunchLineInfo ORDER BY LineCode
GO
CREATE PROCEDURE spLocal_B_LineInfo_Select
AS
SELECT * FROM UDT_B_PunchLineInfo ORDER BY LineCode
GO
CREATE PROCEDURE spLocal_B_PunchLineInfo_DeleteAll
AS
DELETE FROM UDT_B_PunchLineInfo
GO
CREATE PROCEDURE spLocal_B_PunchLineInfo_insert @LineCode nvarchar(50), @LineName nvarchar(50), @Comment nvarchar(50)
AS
INSERT INTO UDT_B_PunchLineInfo (LineCode, LineName, Comment) VALUES (@LineCode, @LineName, @Comment)
GO
CREATE PROCEDURE spLocal_B_PunchLineWorkStation_SelectAll
AS
SELECT * FROM UDT_B_PunchLineWorkStation ORDER BY LineName, WorkStationCode
GO
CREATE PROCEDURE spLocal_B_PunchLineWorkStation_DeleteAll
AS
DELETE FROM UDT_B_PunchLineWorkStation
GO
CREATE PROCEDURE spLocal_B_PunchLineWorkStation_insert @LineName nvarchar(50), @WorkStationCode nvarchar(50), @WorkStationName nvarchar(50), @Comment nvarchar(50)
AS
INSERT INTO UDT_B_PunchLineWorkStation (LineName, WorkStationCode, WorkStationName, Comment) VALUES (@LineName, @WorkStationCode, @WorkStationName, @Comment)
GO
CREATE PROCEDURE spLocal_B_StampingPartsSeqence_Select
AS
SELECT * FROM UDT_B_StampingPartsSeqence
GO
CREATE PROCEDURE spLocal_B_PunchPlan_ProcessSequence @MatName nvarchar(50)
AS
SELECT * FROM UDT_B_StampingPartsSeqence WHERE MatName = @MatName
GO
CREATE PROCEDURE spLocal_B_StampingPartsSeqence_Delete
AS
DELETE FROM UDT_B_StampingPartsSeqence
GO
CREATE PROCEDURE spLocal_B_StampingPartsSeqence_Insert @MatName nvarchar(50), @LineName nvarchar(50), @WorkStationNum int, @WorkStationName1 nvarchar(50), @WorkStationName2 nvarchar(50), @WorkStationName3 nvarchar(50), @WorkStationName4 nvarchar(50), @WorkStationName5 nvarchar(50), @WorkStationName6 nvarchar(50), @LineCode nvarchar(50)
AS
INSERT INTO UDT_B_StampingPartsSeqence (MatName, LineName, WorkStationNum, WorkStationName1, WorkStationName2, WorkStationName3, WorkStationName4, WorkStationName5, WorkStationName6, LineCode) VALUES (@MatName, @LineName, @WorkStationNum, @WorkStationName1, @WorkStationName2, @WorkStationName3, @WorkStationName4, @WorkStationName5, @WorkStationName6, @LineCode)
GO
CREATE PROCEDURE spLocal_B_MatchManufacture_Select
AS
SELECT * FROM UDT_B_MatchManufacture
GO
CREATE PROCEDURE spLocal_B_MatchManufacture_Delete
AS
DELETE FROM UDT_B_MatchManufacture
GO
CREATE PROCEDURE spLocal_B_MatchManufacture_Insert @LineName nvarchar(50), @Sequence1 nvarchar(50), @Sequence2 nvarchar(50), @IsMatch bit
AS
INSERT INTO UDT_B_MatchManufacture (LineName, Sequence1, Sequence2, IsMatch) VALUES (@LineName, @Sequence1, @Sequence2, @IsMatch)
GO
CREATE PROCEDURE spLocal_B_TimeSpanDescrip_Select
AS
SELECT * FROM UDT_B_TimeSpanDescrip ORDER BY TimeSpanCode
GO
CREATE PROCEDURE spLocal_B_TimeSpanDescrip_Delete
AS
DELETE FROM UDT_B_TimeSpanDescrip
GO
CREATE PROCEDURE spLocal_B_TimeSpanDescrip_Insert @TimeSpanCode int, @TimeSpanName nvarchar(50), @Comment nvarchar(50), @IsBusy bit
AS
INSERT INTO UDT_B_TimeSpanDescrip (TimeSpanCode, TimeSpanName, Comment, IsBusy) VALUES (@TimeSpanCode, @TimeSpanName, @Comment, @IsBusy)
GO
CREATE PROCEDURE spLocal_B_StampingDynamicInfo_Select
AS
SELECT * FROM UDT_B_StampingDynamicInfo
GO
CREATE PROCEDURE spLocal_B_StampingDynamicInfo_Delete
AS
DELETE FROM UDT_B_StampingDynamicInfo
GO
CREATE PROCEDURE spLocal_B_StampingDynamicInfo_Insert @MatName nvarchar(50), @LineName nvarchar(50), @ProductTap float, @DieChangeTime int, @DieHeight float, @MaterialThickness float, @SafetyStock int, @MaxBatchProduct int, @Priority int
AS
INSERT INTO UDT_B_StampingDynamicInfo (MatName, LineName, ProductTap, DieChangeTime, DieHeight, MaterialThickness, SafetyStock, MaxBatchProduct, Priority) VALUES (@MatName, @LineName, @ProductTap, @DieChangeTime, @DieHeight, @MaterialThickness, @SafetyStock, @MaxBatchProduct, @Priority)
GO
CREATE PROCEDURE spLocal_B_OneMoldTwoStamping_Select
AS
SELECT * FROM UDT_B_OneMoldTwoStamping
GO
CREATE PROCEDURE spLocal_B_OneMoldTwoStamping_Delete
AS
DELETE FROM UDT_B_OneMoldTwoStamping
GO
CREATE PROCEDURE spLocal_B_OneMoldTwoStamping_Insert @MatName1 nvarchar(50), @MatName2 nvarchar(50), @IsOneMold bit
AS
INSERT INTO UDT_B_OneMoldTwoStamping (MatName1, MatName2, IsOneMold) VALUES (@MatName1, @MatName2, @IsOneMold)
GO
CREATE PROCEDURE spLocal_B_PunchProductDefCalendar_SelectAll
AS
SELECT * FROM UDT_B_PunchProductDefCalendar ORDER BY ID
GO
CREATE PROCEDURE spLocal_B_PunchProductDefCalendar_DeleteAll
AS
DELETE FROM UDT_B_PunchProductDefCalendar
GO
CREATE PROCEDURE spLocal_B_PunchProductDefCalendar_insert @ID int, @LineName nvarchar(50), @StartTime datetime, @EndTime datetime, @ShiftCode nvarchar(50), @IdleOrBusy bit, @Comment nvarchar(50)
AS
INSERT INTO UDT_B_PunchProductDefCalendar (ID, LineName, StartTime, EndTime, ShiftCode, IdleOrBusy, Comment) VALUES (@ID, @LineName, @StartTime, @EndTime, @ShiftCode, @IdleOrBusy, @Comment)
GO
CREATE PROCEDURE spLocal_B_PunchProductCalendar_Select @date datetime
AS
SELECT * FROM UDT_B_PunchProductCalendar WHERE ProductDate = @date ORDER BY ID
GO
CREATE PROCEDURE spLocal_B_PunchProductCalendar_Delete @ProductDate datetime
AS
DELETE FROM UDT_B_PunchProductCalendar WHERE ProductDate = @ProductDate
GO
CREATE PROCEDURE spLocal_B_PunchProductCalendar_insert @ID int, @LineName nvarchar(50), @ProductDate datetime, @StartTime datetime, @EndTime datetime, @ShiftCode nvarchar(50), @IdleOrBusy bit, @Comment nvarchar(50)
AS
INSERT INTO UDT_B_PunchProductCalendar (ID, LineName, ProductDate, StartTime, EndTime, ShiftCode, IdleOrBusy, Comment) VALUES (@ID, @LineName, @ProductDate, @StartTime, @EndTime, @ShiftCode, @IdleOrBusy, @Comment)
GO
CREATE PROCEDURE spLocal_B_MatData_SelectAll
AS
SELECT * FROM UDT_B_MatData ORDER BY MatCode
GO
CREATE PROCEDURE spLocal_B_MatCons_Select
AS
SELECT * FROM UDT_B_MatCons
GO
CREATE PROCEDURE spLocal_B_MatCons_DeleteAll
AS
DELETE FROM UDT_B_MatCons
GO
CREATE PROCEDURE spLocal_B_MatCons_Insert @MatName nvarchar(50), @StartTime datetime, @EndTime datetime, @MaxNum int
AS
INSERT INTO UDT_B_MatCons (MatName, StartTime, EndTime, MaxNum) VALUES (@MatName, @StartTime, @EndTime, @MaxNum)
GO
CREATE PROCEDURE spLocal_B_MoldRepairPlan_SelectAll
AS
SELECT * FROM UDT_B_MoldRepairPlan
GO
CREATE PROCEDURE spLocal_B_MoldRepairPlan_DeleteAll
AS
DELETE FROM UDT_B_MoldRepairPlan
GO
CREATE PROCEDURE spLocal_B_MoldRepairPlan_insert @MatName nvarchar(50), @StartTime datetime, @EndTime datetime
AS
INSERT INTO UDT_B_MoldRepairPlan (MatName, StartTime, EndTime) VALUES (@MatName, @StartTime, @EndTime)
GO
CREATE PROCEDURE spLocal_B_LineRepairPlan_SelectAll
AS
SELECT * FROM UDT_B_LineRepairPlan
GO
CREATE PROCEDURE spLocal_B_LineRepairPlan_DeleteAll
AS
DELETE FROM UDT_B_LineRepairPlan
GO
CREATE PROCEDURE spLocal_B_LineRepairPlan_insert @LineName nvarchar(50), @StartTime datetime, @EndTime datetime
AS
INSERT INTO UDT_B_LineRepairPlan (LineName, StartTime, EndTime) VALUES (@LineName, @StartTime, @EndTime)
GO
CREATE PROCEDURE spLocal_B_PunchStock_SelectAll @ProductDate datetime
AS
SELECT * FROM UDT_B_PunchStock WHERE ProductDate = @ProductDate ORDER BY StampingCode
GO
CREATE PROCEDURE spLocal_B_AfterSaleMonthPlan_Main_Select @startTime datetime
AS
SELECT * FROM UDT_B_AfterSaleMonthPlan_Main WHERE PlanDate >= @startTime ORDER BY PlanDate, PlanID
GO
CREATE PROCEDURE spLocal_B_AfterSaleWeekPlan_Main_Select @startTime datetime
AS
SELECT * FROM UDT_B_AfterSaleWeekPlan_Main WHERE PlanDate >= @startTime ORDER BY PlanDate, PlanID
GO
CREATE PROCEDURE spLocal_B_AfterSaleTempPlan_Main_Select @startTime datetime
AS
SELECT * FROM UDT_B_AfterSaleTempPlan_Main WHERE PlanDate >= @startTime ORDER BY PlanDate, PlanID
GO
CREATE PROCEDURE spLocal_B_AfterSaleMonthPlan_Select @PlanID int
AS
SELECT * FROM UDT_B_AfterSaleMonthPlan WHERE PlanID = @PlanID ORDER BY Sequence
GO
CREATE PROCEDURE spLocal_B_AfterSaleWeekPlan_Select @PlanID int
AS
SELECT * FROM UDT_B_AfterSaleWeekPlan WHERE PlanID = @PlanID ORDER BY Sequence
GO
CREATE PROCEDURE spLocal_B_AfterSaleTempPlan_Select @PlanID int
AS
SELECT * FROM UDT_B_AfterSaleTempPlan WHERE PlanID = @PlanID ORDER BY Sequence
GO
CREATE PROCEDURE spLocal_B_AfterSaleMonthPlan_Delete @PlanID int
AS
DELETE FROM UDT_B_AfterSaleMonthPlan WHERE PlanID = @PlanID
GO
CREATE PROCEDURE spLocal_B_AfterSaleWeekPlan_Delete @PlanID int
AS
DELETE FROM UDT_B_AfterSaleWeekPlan WHERE PlanID = @PlanID
GO
CREATE PROCEDURE spLocal_B_AfterSaleTempPlan_Delete @PlanID int
AS
DELETE FROM UDT_B_AfterSaleTempPlan WHERE PlanID = @PlanID
GO
CREATE PROCEDURE spLocal_B_AfterSaleMonthPlan_Insert @PlanID int, @Sequence int, @AccessoryNameStatus nvarchar(50), @SpecificationModel nvarchar(50), @Amount int, @Unit nvarchar(50), @RequiredDate datetime, @ArrivalDate datetime, @IsInProduction bit
AS
INSERT INTO UDT_B_AfterSaleMonthPlan (PlanID, Sequence, AccessoryNameStatus, SpecificationModel, Amount, Unit, RequiredDate, ArrivalDate, IsInProduction) VALUES (@PlanID, @Sequence, @AccessoryNameStatus, @SpecificationModel, @Amount, @Unit, @RequiredDate, @ArrivalDate, @IsInProduction)
GO
CREATE PROCEDURE spLocal_B_AfterSaleWeekPlan_Insert @PlanID int, @Sequence int, @AccessoryNameStatus nvarchar(50), @SpecificationModel nvarchar(50), @Amount int, @Unit nvarchar(50), @ProductFinishDate datetime, @MarkNumberDate datetime
AS
INSERT INTO UDT_B_AfterSaleWeekPlan (PlanID, Sequence, AccessoryNameStatus, SpecificationModel, Amount, Unit, ProductFinishDate, MarkNumberDate) VALUES (@PlanID, @Sequence, @AccessoryNameStatus, @SpecificationModel, @Amount, @Unit, @ProductFinishDate, @MarkNumberDate)
GO
CREATE PROCEDURE spLocal_B_AfterSaleTempPlan_Insert @PlanID int, @Sequence int, @AccessoryNameStatus nvarchar(50), @SpecificationModel nvarchar(50), @Amount int, @Unit nvarchar(50), @ProductFinishDate datetime, @MarkNumberDate datetime
AS
INSERT INTO UDT_B_AfterSaleTempPlan (PlanID, Sequence, AccessoryNameStatus, SpecificationModel, Amount, Unit, ProductFinishDate, MarkNumberDate) VALUES (@PlanID, @Sequence, @AccessoryNameStatus, @SpecificationModel, @Amount, @Unit, @ProductFinishDate, @MarkNumberDate)
GO
CREATE PROCEDURE spLocal_B_Common_GetShopCode @ShopName nvarchar(50)
AS
SELECT ShopCode FROM UDT_B_ShopInfo WHERE ShopName LIKE @ShopName ORDER BY ShopCode
GO
CREATE PROCEDURE spLocal_B_BaseData_UpdateFactoryCell @ShopCode nvarchar(50), @DayCapacity int, @ShiftCapacity int
AS
UPDATE UDT_B_ShopInfo SET DayCapacity = @DayCapacity, ShiftCapacity = @ShiftCapacity WHERE ShopCode = @ShopCode
GO
CREATE PROCEDURE spLocal_B_GroundLineInfo_Select_LineCode
AS
SELECT GroundLineCode, GroundLineName FROM UDT_B_GroundLineInfo ORDER BY GroundLineCode
GO
CREATE PROCEDURE SP_B_NmPlan_SetCapacity @ShopCode nvarchar(50), @VehType nvarchar(50), @MaxDayCapacity int, @MaxShiftCapacity int
AS
UPDATE UDT_B_ModelCapacity SET MaxDayCapacity = @MaxDayCapacity, MaxShiftCapacity = @MaxShiftCapacity WHERE ShopCode = @ShopCode AND VehicleBrandSeries = @VehType
IF @@ROWCOUNT = 0
  INSERT INTO UDT_B_ModelCapacity (VehicleBrandSeries, ShopCode, MaxDayCapacity, MaxShiftCapacity) VALUES (@VehType, @ShopCode, @MaxDayCapacity, @MaxShiftCapacity)
GO
CREATE PROCEDURE SP_B_SetMiscParam @ParamName nvarchar(50), @ParamValue nvarchar(200)
AS
UPDATE UDT_B_MiscParam SET ParamValue = @ParamValue WHERE ParamName = @ParamName
IF @@ROWCOUNT = 0
  INSERT INTO UDT_B_MiscParam (ParamName, ParamValue) VALUES (@ParamName, @ParamValue)
GO
CREATE PROCEDURE spLocal_B_OptimizationParam_C_Update_Value @ParamName nvarchar(50), @ParamValue nvarchar(200)
AS
UPDATE UDT_B_OptimizationParam_C SET ParamValue = @ParamValue WHERE ParamName = @ParamName
GO
CREATE PROCEDURE SP_B_SetWorkdays @tWorkday datetime, @bWorkday bit
AS
UPDATE UDT_B_Workday SET IsWorkday = @bWorkday WHERE WorkDate = @tWorkday
IF @@ROWCOUNT = 0
  INSERT INTO UDT_B_Workday (WorkDate, IsWorkday) VALUES (@tWorkday, @bWorkday)
GO
-- ===== month plan =====
CREATE PROCEDURE SP_B_GetVehicleTypes
AS
SELECT DISTINCT VehicleBrand AS VehType FROM UDT_B_VehicleCategoryTree ORDER BY VehicleBrand
GO
CREATE PROCEDURE SP_B_GetRequiredVehicleTypes @tBegin datetime, @tEnd datetime
AS
SELECT DISTINCT VehicleBrand AS VehType FROM UDT_B_MonthRequirement WHERE ProductDate BETWEEN @tBegin AND @tEnd ORDER BY VehicleBrand
GO
CREATE PROCEDURE SP_B_SetProduceTime @szVehType nvarchar(50), @tConstrained datetime, @bConstrained bit
AS
UPDATE UDT_B_ProduceTime SET Constrained = @bConstrained WHERE VehType = @szVehType AND ProductDate = @tConstrained
IF @@ROWCOUNT = 0
  INSERT INTO UDT_B_ProduceTime (VehType, ProductDate, Constrained) VALUES (@szVehType, @tConstrained, @bConstrained)
GO
CREATE PROCEDURE SP_B_SetClimbing @szVehType nvarchar(50), @tStart datetime, @tEnd datetime, @nSlopeHeight int, @nStartDayProduction int, @bConstrained bit
AS
UPDATE UDT_B_Climbing SET EndDate = @tEnd, SlopeHeight = @nSlopeHeight, StartDayProduction = @nStartDayProduction, Constrained = @bConstrained
WHERE VehType = @szVehType AND StartDate = @tStart
IF @@ROWCOUNT = 0
  INSERT INTO UDT_B_Climbing (VehType, StartDate, EndDate, SlopeHeight, StartDayProduction, Constrained) VALUES (@szVehType, @tStart, @tEnd, @nSlopeHeight, @nStartDayProduction, @bConstrained)
GO
CREATE PROCEDURE spLocal_B_MonthPlan_SetDayCapacity @szVehType nvarchar(50), @nDayCapacity int, @bConstrained bit
AS
UPDATE UDT_B_DayCapacity SET DayCapacity = @nDayCapacity, Constrained = @bConstrained WHERE VehType = @szVehType
IF @@ROWCOUNT = 0
  INSERT INTO UDT_B_DayCapacity (VehType, DayCapacity, Constrained) VALUES (@szVehType, @nDayCapacity, @bConstrained)
GO
CREATE PROCEDURE spLocal_B_MonthPlan_InsertVersion @tStart datetime, @tEnd datetime, @szPlanName nvarchar(50), @szPlanner nvarchar(50), @tPlanDate datetime, @szComment nvarchar(200)
AS
INSERT INTO UDT_B_Plan (PlanCode, PlanName, StartTime, EndTime, Planner, PlanDate, Comment, Status) VALUES (1, @szPlanName, @tStart, @tEnd, @szPlanner, @tPlanDate, @szComment, 0)
GO
CREATE PROCEDURE spLocal_B_MonthPlan_GetVersions @tPlan datetime
AS
SELECT * FROM UDT_B_Plan WHERE PlanCode = 1 AND StartTime <= @tPlan AND EndTime >= @tPlan ORDER BY PlanID
GO
CREATE PROCEDURE spLocal_B_MonthPlan_GetPlanID @tType int, @tStart datetime, @szPlanName nvarchar(50)
AS
SELECT PlanID FROM UDT_B_Plan WHERE PlanCode = @tType AND StartTime = @tStart AND PlanName = @szPlanName ORDER BY PlanID DESC
GO
CREATE PROCEDURE spLocal_B_MonthPlan_InsertPlan @nPlanID int, @szVehicleBrand nvarchar(50), @tProduct datetime, @WorkShop nvarchar(50), @nAmount int, @Comment nvarchar(50)
AS
INSERT INTO UDT_B_MonthPlan (PlanID, VehicleBrand, ProductDate, WorkShop, Amount, Comment) VALUES (@nPlanID, @szVehicleBrand, @tProduct, @WorkShop, @nAmount, @Comment)
GO
CREATE PROCEDURE spLocal_B_MonthPlan_GetBrandPlan @PlanID int
AS
SELECT VehicleBrand, SUM(Amount) AS Amount FROM UDT_B_MonthPlan WHERE PlanID = @PlanID GROUP BY VehicleBrand ORDER BY VehicleBrand
GO
CREATE PROCEDURE spLocal_B_MonthPlan_GetShopPlan @WorkShop nvarchar(50), @PlanID int
AS
SELECT ProductDate, SUM(Amount) AS Amount FROM UDT_B_MonthPlan WHERE PlanID = @PlanID AND WorkShop = @WorkShop GROUP BY ProductDate ORDER BY ProductDate
GO
CREATE PROCEDURE spLocal_B_MonthPlan_GetFuturePlan @PlanID int
AS
SELECT m.* FROM UDT_B_MonthPlan m JOIN UDT_B_Plan p ON p.PlanID = m.PlanID WHERE m.PlanID = @PlanID AND m.ProductDate > p.EndTime ORDER BY m.ProductDate
GO
CREATE PROCEDURE spLocal_B_QueryMonthTypePlan @indate datetime
AS
SELECT m.VehicleBrand, m.WorkShop, SUM(m.Amount) AS Amount FROM UDT_B_MonthPlan m JOIN UDT_B_Plan p ON p.PlanID = m.PlanID
WHERE p.PlanCode = 1 AND p.Status = 2 AND p.StartTime <= @indate AND p.EndTime >= @indate GROUP BY m.VehicleBrand, m.WorkShop ORDER BY m.VehicleBrand
GO
CREATE PROCEDURE spLocal_B_QueryMonthFuturePlan @indate datetime
AS
SELECT m.VehicleBrand, m.WorkShop, m.ProductDate, m.Amount FROM UDT_B_MonthPlan m JOIN UDT_B_Plan p ON p.PlanID = m.PlanID
WHERE p.PlanCode = 1 AND p.Status = 2 AND m.ProductDate >= @indate ORDER BY m.ProductDate, m.VehicleBrand
GO
CREATE PROCEDURE spLocal_B_WieldLineWorkTime_Select @BeginTime datetime, @EndTime datetime
AS
SELECT * FROM UDT_B_WieldLineWorkTime WHERE ProductDate BETWEEN @BeginTime AND @EndTime ORDER BY ProductDate, LineCode, StartTime
GO
CREATE PROCEDURE spLocal_B_WieldLineWorkTime_MAX_ID
AS
SELECT MAX(ID) AS ID FROM UDT_B_WieldLineWorkTime
GO
-- ===== stamping (punch) =====
CREATE PROCEDURE spLocal_B_PunchProductCalendar_MAX_ID
AS
SELECT MAX(ID) AS ID FROM UDT_B_PunchProductCalendar
GO
CREATE PROCEDURE spLocal_B_PunchProductDefCalendar_MAX_ID
AS
SELECT MAX(ID) AS ID FROM UDT_B_PunchProductDefCalendar
GO
CREATE PROCEDURE spLocal_B_PunchProductCalendar_SelectAll_ShiftCode
AS
SELECT DISTINCT ShiftCode FROM UDT_B_PunchProductDefCalendar ORDER BY ShiftCode
GO
CREATE PROCEDURE spLocal_B_PunchProductCalendar_GetAllPunchLines
AS
SELECT LineName FROM UDT_B_PunchLineInfo ORDER BY LineCode
GO
CREATE PROCEDURE spLocal_B_LineInfo_GetAllPunchName
AS
SELECT LineName FROM UDT_B_PunchLineInfo ORDER BY LineCode
GO
CREATE PROCEDURE spLocal_B_Get_LineCode_By_LineName @LineName nvarchar(50)
AS
SELECT LineCode FROM UDT_B_PunchLineInfo WHERE LineName = @LineName
GO
CREATE PROCEDURE spLocal_B_StampingCode_Select
AS
SELECT MatCode AS StampingCode, MatName FROM UDT_B_MatData WHERE IsPunch = 1 ORDER BY MatCode
GO
CREATE PROCEDURE spLocal_B_BOM_MatData_SelectAll_Punch
AS
SELECT MatCode, MatName FROM UDT_B_MatData WHERE IsPunch = 1 ORDER BY MatCode
GO
CREATE PROCEDURE spLocal_B_BOM_MatData_SelectAllName
AS
SELECT MatName FROM UDT_B_MatData ORDER BY MatName
GO
CREATE PROCEDURE spLocal_B_MatData_GetAllMold
AS
SELECT DISTINCT MoldName FROM UDT_B_MatData WHERE MoldName IS NOT NULL ORDER BY MoldName
GO
CREATE PROCEDURE spLocal_B_MatData_Select @MatCode nvarchar(50)
AS
SELECT MatName FROM UDT_B_MatData WHERE MatCode = @MatCode
GO
CREATE PROCEDURE spLocal_B_MatCode_Select @MatName nvarchar(50)
AS
SELECT MatCode FROM UDT_B_MatData WHERE MatName = @MatName
GO
CREATE PROCEDURE spLocal_B_PunchPlan_Get_MatName_By_Line @LineName nvarchar(50)
AS
SELECT MatName FROM UDT_B_StampingPartsSeqence WHERE LineName = @LineName ORDER BY MatName
GO
CREATE PROCEDURE spLocal_B_PunchPlan_Select_ToolNames @MatName nvarchar(50)
AS
SELECT t.ToolName FROM UDT_B_Tool t JOIN UDT_B_MatData m ON m.MatCode = t.MatCode WHERE m.MatName = @MatName
GO
CREATE PROCEDURE spLocal_B_PunchPlan_ToolInfo @MatCode nvarchar(50)
AS
SELECT t.ToolName, t.MatCode, t.Cont_Name, c.Cont_Capacity, t.Comment FROM UDT_B_Tool t LEFT JOIN UDT_B_Container c ON c.Cont_Name = t.Cont_Name WHERE t.MatCode = @MatCode
GO
CREATE PROCEDURE spLocal_B_PunchPlan_Get_Cont_Capacity @Cont_Name nvarchar(50)
AS
SELECT Cont_Capacity FROM UDT_B_Container WHERE Cont_Name = @Cont_Name
GO
CREATE PROCEDURE spLocal_B_PunchPlan_Get_MaxSequence
AS
SELECT MAX(Sequence) AS Sequence FROM UDT_B_PunchPlan
GO
CREATE PROCEDURE spLocal_B_PunchPlan_SelectAll @startTime datetime
AS
SELECT * FROM UDT_B_Plan WHERE PlanCode = 6 AND StartTime >= @startTime ORDER BY StartTime, PlanID
GO
-- stamping stock simulation: one UDT_B_PunchStock row per part and day
CREATE PROCEDURE spLocal_B_PunchPlan_Get_Lasted_By_Day @DayTime datetime
AS
SELECT PlanID FROM UDT_B_Plan WHERE PlanCode = 6 AND StartTime <= @DayTime AND EndTime >= @DayTime ORDER BY PlanID DESC
GO
CREATE PROCEDURE spLocal_B_PunchPlan_Get_ExpectProduction @PlanID int, @DayTime datetime
AS
SELECT m.MatCode AS StampingCode, SUM(p.Amount) AS Amount FROM UDT_B_PunchPlan p JOIN UDT_B_MatData m ON m.MatName = p.MatName
WHERE p.PlanID = @PlanID AND p.ProductDate = @DayTime GROUP BY m.MatCode
GO
CREATE PROCEDURE spLocal_B_PunchPlan_Get_Lasted_ExpectConsume @DayTime datetime
AS
SELECT PlanID, PlanCode FROM UDT_B_Plan WHERE PlanCode IN (2, 3) AND Status = 2 AND StartTime <= @DayTime AND EndTime >= @DayTime ORDER BY PlanID DESC
GO
CREATE PROCEDURE spLocal_B_PunchPlan_Get_ExpectConsume_Week @PlanID int, @ProductDate datetime
AS
SELECT DISTINCT UUID FROM UDT_B_WeekPlan WHERE PlanID = @PlanID AND ProductDate = @ProductDate
GO
CREATE PROCEDURE spLocal_B_PunchPlan_Get_ExpectConsume_Daily @PlanID int, @ProductDate datetime
AS
SELECT DISTINCT UUID FROM UDT_B_DayPlan WHERE PlanID = @PlanID AND ProductDate = @ProductDate
GO
CREATE PROCEDURE spLocal_B_PunchPlan_Get_ActualConsume @DayTime datetime, @DayTime2 datetime
AS
SELECT DISTINCT UUID FROM UDT_B_VehicleWip WHERE CheckinTime >= @DayTime AND CheckinTime < @DayTime2
GO
CREATE PROCEDURE spLocal_QueryWBOM @VehicleSeries int
AS
SELECT b.MatCode, b.MatQty FROM UDT_B_Vehicle v JOIN UDT_B_WBOM b ON b.VehicleModel = v.VehicleModel WHERE v.UUID = @VehicleSeries
GO
CREATE PROCEDURE spLocal_QueryCStockIO @queryDate datetime
AS
SELECT Material_Code, Mat_Qty FROM UDT_B_CStockIO WHERE IODate >= @queryDate AND IODate < DATEADD(day, 1, @queryDate)
GO
CREATE PROCEDURE spLocal_B_StockInfo_Get_MatQty @Material_Code nvarchar(50)
AS
SELECT Material_Code, SUM(Mat_Qty) AS Mat_Qty FROM UDT_B_CStockIO WHERE Material_Code = @Material_Code GROUP BY Material_Code
GO
CREATE PROCEDURE spLocal_B_PunchStock_Clear_Actual @ProductDate datetime
AS
UPDATE UDT_B_PunchStock SET ActualProduction = ISNULL(ActualProduction, 0), ActualConsume = ISNULL(ActualConsume, 0) WHERE ProductDate = @ProductDate
GO
CREATE PROCEDURE spLocal_B_PunchStock_Insert_MatCode @ProductDate datetime, @MatCode nvarchar(50)
AS
IF NOT EXISTS (SELECT 1 FROM UDT_B_PunchStock WHERE StampingCode = @MatCode AND ProductDate = @ProductDate)
  INSERT INTO UDT_B_PunchStock (StampingCode, ProductDate) VALUES (@MatCode, @ProductDate)
GO
CREATE PROCEDURE spLocal_B_PunchStock_Update @MatCode nvarchar(50), @ProductDate datetime, @ActualProduction int, @ActualConsume int, @ExpectProduction int, @ExpectConsume int, @ExpectStock int
AS
UPDATE UDT_B_PunchStock SET ActualProduction = @ActualProduction, ActualConsume = @ActualConsume, ExpectProduction = @ExpectProduction, ExpectConsume = @ExpectConsume,
  ExpectStock = @ExpectStock WHERE StampingCode = @MatCode AND ProductDate = @ProductDate
IF @@ROWCOUNT = 0
  INSERT INTO UDT_B_PunchStock (StampingCode, ProductDate, ActualProduction, ActualConsume, ExpectProduction, ExpectConsume, ExpectStock)
  VALUES (@MatCode, @ProductDate, @ActualProduction, @ActualConsume, @ExpectProduction, @ExpectConsume, @ExpectStock)
GO
CREATE PROCEDURE spLocal_B_PunchPlan_ActualConsume_Update @StampingCode nvarchar(50), @DayTime datetime, @ActualConsume int
AS
UPDATE UDT_B_PunchStock SET ActualConsume = @ActualConsume WHERE StampingCode = @StampingCode AND ProductDate = @DayTime
IF @@ROWCOUNT = 0
  INSERT INTO UDT_B_PunchStock (StampingCode, ProductDate, ActualConsume) VALUES (@StampingCode, @DayTime, @ActualConsume)
GO
CREATE PROCEDURE spLocal_B_PunchPlan_ActualProduction_Update @StampingCode nvarchar(50), @DayTime datetime, @ActualProduction int
AS
UPDATE UDT_B_PunchStock SET ActualProduction = @ActualProduction WHERE StampingCode = @StampingCode AND ProductDate = @DayTime
IF @@ROWCOUNT = 0
  INSERT INTO UDT_B_PunchStock (StampingCode, ProductDate, ActualProduction) VALUES (@StampingCode, @DayTime, @ActualProduction)
GO
CREATE PROCEDURE spLocal_B_PunchPlan_ExpectConsume_Update @StampingCode nvarchar(50), @DayTime datetime, @ExpectConsume int
AS
UPDATE UDT_B_PunchStock SET ExpectConsume = @ExpectConsume WHERE StampingCode = @StampingCode AND ProductDate = @DayTime
IF @@ROWCOUNT = 0
  INSERT INTO UDT_B_PunchStock (StampingCode, ProductDate, ExpectConsume) VALUES (@StampingCode, @DayTime, @ExpectConsume)
GO
CREATE PROCEDURE spLocal_B_PunchPlan_ExpectProduction_Update @StampingCode nvarchar(50), @DayTime datetime, @ExpectProduction int
AS
UPDATE UDT_B_PunchStock SET ExpectProduction = @ExpectProduction WHERE StampingCode = @StampingCode AND ProductDate = @DayTime
IF @@ROWCOUNT = 0
  INSERT INTO UDT_B_PunchStock (StampingCode, ProductDate, ExpectProduction) VALUES (@StampingCode, @DayTime, @ExpectProduction)
GO
CREATE PROCEDURE spLocal_B_PunchPlan_ExpectStock_Update @StampingCode nvarchar(50), @DayTime datetime, @ExpectStock int
AS
UPDATE UDT_B_PunchStock SET ExpectStock = @ExpectStock WHERE StampingCode = @StampingCode AND ProductDate = @DayTime
IF @@ROWCOUNT = 0
  INSERT INTO UDT_B_PunchStock (StampingCode, ProductDate, ExpectStock) VALUES (@StampingCode, @DayTime, @ExpectStock)
GO
CREATE PROCEDURE spLocal_B_AfterSaleMonthPlan_Main_Update @PlanID int, @PlanDate datetime, @Version nvarchar(50), @Code nvarchar(50), @IdentifyNumber nvarchar(50),
  @Planner nvarchar(50), @ExecutingDepartment nvarchar(50), @AfterSaleComment nvarchar(200), @ManufacturerComment nvarchar(200)
AS
IF EXISTS (SELECT 1 FROM UDT_B_AfterSaleMonthPlan_Main WHERE PlanID = @PlanID)
  UPDATE UDT_B_AfterSaleMonthPlan_Main SET PlanDate = @PlanDate, Version = @Version, Code = @Code, IdentifyNumber = @IdentifyNumber, Planner = @Planner, ExecutingDepartment = @ExecutingDepartment, AfterSaleComment = @AfterSaleComment, ManufacturerComment = @ManufacturerComment WHERE PlanID = @PlanID
ELSE
BEGIN
  INSERT INTO UDT_B_AfterSaleMonthPlan_Main (PlanDate, Version, Code, IdentifyNumber, Planner, ExecutingDepartment, AfterSaleComment, ManufacturerComment) VALUES (@PlanDate, @Version, @Code, @IdentifyNumber, @Planner, @ExecutingDepartment, @AfterSaleComment, @ManufacturerComment)
  SET @PlanID = SCOPE_IDENTITY()
END
SELECT @PlanID AS PlanID
GO
CREATE PROCEDURE spLocal_B_AfterSaleWeekPlan_Main_Update @PlanID int, @PlanDate datetime, @Version nvarchar(50), @Code nvarchar(50), @IdentifyNumber nvarchar(50),
  @Planner nvarchar(50), @ExecutingDepartment nvarchar(50), @AfterSaleComment nvarchar(200), @ManufacturerComment nvarchar(200)
AS
IF EXISTS (SELECT 1 FROM UDT_B_AfterSaleWeekPlan_Main WHERE PlanID = @PlanID)
  UPDATE UDT_B_AfterSaleWeekPlan_Main SET PlanDate = @PlanDate, Version = @Version, Code = @Code, IdentifyNumber = @IdentifyNumber, Planner = @Planner, ExecutingDepartment = @ExecutingDepartment, AfterSaleComment = @AfterSaleComment, ManufacturerComment = @ManufacturerComment WHERE PlanID = @PlanID
ELSE
BEGIN
  INSERT INTO UDT_B_AfterSaleWeekPlan_Main (PlanDate, Version, Code, IdentifyNumber, Planner, ExecutingDepartment, AfterSaleComment, ManufacturerComment) VALUES (@PlanDate, @Version, @Code, @IdentifyNumber, @Planner, @ExecutingDepartment, @AfterSaleComment, @ManufacturerComment)
  SET @PlanID = SCOPE_IDENTITY()
END
SELECT @PlanID AS PlanID
GO
CREATE PROCEDURE spLocal_B_AfterSaleTempPlan_Main_Update @PlanID int, @PlanDate datetime, @Version nvarchar(50), @Code nvarchar(50), @IdentifyNumber nvarchar(50),
  @Planner nvarchar(50), @ExecutingDepartment nvarchar(50), @AfterSaleComment1 nvarchar(200), @ManufacturerComment nvarchar(200), @AfterSaleComment2 nvarchar(200)
AS
IF EXISTS (SELECT 1 FROM UDT_B_AfterSaleTempPlan_Main WHERE PlanID = @PlanID)
  UPDATE UDT_B_AfterSaleTempPlan_Main SET PlanDate = @PlanDate, Version = @Version, Code = @Code, IdentifyNumber = @IdentifyNumber, Planner = @Planner, ExecutingDepartment = @ExecutingDepartment, AfterSaleComment1 = @AfterSaleComment1, ManufacturerComment = @ManufacturerComment, AfterSaleComment2 = @AfterSaleComment2 WHERE PlanID = @PlanID
ELSE
BEGIN
  INSERT INTO UDT_B_AfterSaleTempPlan_Main (PlanDate, Version, Code, IdentifyNumber, Planner, ExecutingDepartment, AfterSaleComment1, ManufacturerComment, AfterSaleComment2) VALUES (@PlanDate, @Version, @Code, @IdentifyNumber, @Planner, @ExecutingDepartment, @AfterSaleComment1, @ManufacturerComment, @AfterSaleComment2)
  SET @PlanID = SCOPE_IDENTITY()
END
SELECT @PlanID AS PlanID
GO
-- ===== users, groups and menus (BizUser, BizDemo, BizApsCommon.GetRoleInfo) =====
CREATE TABLE Users (User_Id int IDENTITY(1,1) PRIMARY KEY, UserName nvarchar(50), Password nvarchar(50), User_Desc nvarchar(200),
  System bit NOT NULL DEFAULT 0, Is_Role bit NOT NULL DEFAULT 0, Role_Based_Security bit NOT NULL DEFAULT 0, Active bit NOT NULL DEFAULT 1)
GO
CREATE TABLE User_Security (User_Id int, Group_Id int, Access_Level int)
GO
CREATE TABLE User_Role_Security (User_Id int, Role_User_Id int, GroupName nvarchar(50))
GO
CREATE TABLE Security_Groups (Group_Id int PRIMARY KEY, Group_Desc nvarchar(50), External_Link nvarchar(200))
GO
CREATE TABLE UDT_FORM_NODE (ChildNode nvarchar(50) PRIMARY KEY, ParentNode nvarchar(50), FormText nvarchar(50), ClassName nvarchar(100), TableName nvarchar(50),
  Condition nvarchar(200), Active bit NOT NULL DEFAULT 1, Sequence nvarchar(20))
GO
CREATE TABLE UDT_UserGroup_Menu (Group_ID int, MenuLevel1 nvarchar(50), MenuLevel2 nvarchar(50), Active bit NOT NULL DEFAULT 1, operate nvarchar(50))
GO
CREATE TABLE UDT_UserBusinessGroup (User_ID int, BusinessGroupID int)
GO
CREATE TABLE UDT_Favorites (User_Id int, Group_Id int, MenuLevel1 nvarchar(50), MenuLevel2 nvarchar(50))
GO
CREATE VIEW V_Users AS SELECT User_Id, UserName, User_Desc, Role_Based_Security, Active FROM Users WHERE System = 0 AND Is_Role = 0
GO
CREATE VIEW V_Users_Role AS SELECT User_Id, UserName, User_Desc FROM Users WHERE System = 0 AND Is_Role = 1
GO
CREATE VIEW V_UserGroup_Menu AS SELECT Group_ID AS Group_Id, MenuLevel1, MenuLevel2 FROM UDT_UserGroup_Menu WHERE Active = 1
GO
-- ===== factory workdays and material demand (BizFactoryWorkDay) =====
CREATE TABLE UDT_Factory_WorkDay (YYYYMM varchar(6), Day int, DepartmentID int, ProcessID int, TeamID int, ShiftID int, IsWork bit)
GO
CREATE TABLE UDT_PPO_DEMAND (Name nvarchar(50), MaterialID nvarchar(50), Quantity int, DeliveryStart datetime, DeliveryEnd datetime, Statusid int NOT NULL DEFAULT 0)
GO
-- demands computed by ILOG
CREATE TABLE ILOG_ORDER (DEMAND_ID nvarchar(50), MATERIAL_ID nvarchar(50), QUANTITY int, DELIVERY_START_MIN datetime, DELIVERY_END_MAX datetime)
GO
CREATE VIEW vw_ILogOrder AS SELECT DEMAND_ID, MATERIAL_ID, QUANTITY, DELIVERY_START_MIN, DELIVERY_END_MAX FROM ILOG_ORDER
GO
CREATE PROCEDURE dbo.spGUICreate_Factory_WorkDay @Date datetime, @DepartmentID int, @ProcessID int, @TeamID int, @ShiftID int
AS
INSERT INTO UDT_Factory_WorkDay (YYYYMM, Day, DepartmentID, ProcessID, TeamID, ShiftID, IsWork)
SELECT CONVERT(varchar(6), WorkDate, 112), DAY(WorkDate), @DepartmentID, @ProcessID, @TeamID, @ShiftID, IsWorkday FROM UDT_B_Workday
WHERE WorkDate >= @Date AND WorkDate < DATEADD(month, 1, @Date)
GO
CREATE PROCEDURE dbo.spGUI_Update_Factory_WorkDay @YYYYMM varchar(6), @Day int, @DepartmentID int, @ProcessID int, @TeamID int, @ShiftID int
AS
UPDATE UDT_Factory_WorkDay SET IsWork = CASE WHEN IsWork = 1 THEN 0 ELSE 1 END
WHERE YYYYMM = @YYYYMM AND Day = @Day AND DepartmentID = @DepartmentID AND ProcessID = @ProcessID AND TeamID = @TeamID AND ShiftID = @ShiftID
GO
CREATE PROCEDURE dbo.spGUIGetILogOrder
AS
INSERT INTO UDT_PPO_DEMAND (Name, MaterialID, Quantity, DeliveryStart, DeliveryEnd, Statusid)
SELECT DEMAND_ID, MATERIAL_ID, QUANTITY, DELIVERY_START_MIN, DELIVERY_END_MAX, 0 FROM vw_ILogOrder WHERE DEMAND_ID NOT IN (SELECT Name FROM UDT_PPO_DEMAND)
GO
CREATE PROCEDURE dbo.spGUIDeleteILogOrder
AS
DELETE FROM UDT_PPO_DEMAND
GO
-- ===== reference rows =====
INSERT INTO UDT_B_ShopInfo (ShopCode, ShopName, DayCapacity, ShiftCapacity) VALUES ('W1', N'焊装车间', 480, 160)
INSERT INTO UDT_B_ShopInfo (ShopCode, ShopName, DayCapacity, ShiftCapacity) VALUES ('P1', N'涂装车间', 480, 160)
INSERT INTO UDT_B_ShopInfo (ShopCode, ShopName, DayCapacity, ShiftCapacity) VALUES ('A1', N'总装车间', 480, 160)
INSERT INTO UDT_B_ShopInfo (ShopCode, ShopName, DayCapacity, ShiftCapacity) VALUES ('S1', N'冲压车间', 960, 320)
INSERT INTO UDT_B_MatData (MatCode, MatName, IsPunch, MoldName) VALUES ('S-1001', N'左侧围', 1, 'M-01')
INSERT INTO UDT_B_MatData (MatCode, MatName, IsPunch, MoldName) VALUES ('S-1002', N'右侧围', 1, 'M-01')
INSERT INTO UDT_B_WBOM (VehicleModel, MatCode, MatQty) VALUES ('MX150', 'S-1001', 1)
INSERT INTO UDT_B_WBOM (VehicleModel, MatCode, MatQty) VALUES ('MX150', 'S-1002', 2)
GO

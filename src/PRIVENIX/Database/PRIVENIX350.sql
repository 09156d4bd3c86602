-- PRIVENIX350: the load-limiter database (SQL Server Compact, run by the SqlEngine stand-in). ID is the identity key;
-- values are float unless typed otherwise.
CREATE TABLE [Data_1] ([ID] int IDENTITY(1,1) PRIMARY KEY, [α1] float, [α0] float, [W1] float, [F0] float, [F1] float)
GO
CREATE TABLE [Data_2] ([ID] int IDENTITY(1,1) PRIMARY KEY, [α1] float, [α0] float, [W1] float, [F0] float, [F1] float)
GO
CREATE TABLE [Deta_Down] ([ID] int IDENTITY(1,1) PRIMARY KEY, [Length] float, [LengthM] float, [Angle] float, [Deta1] float, [Deta2] float, [Deta3] float, [Deta4] float, [Deta5] float, [Deta6] float, [Deta7] float, [Deta8] float, [Deta9] float, [Deta10] float, [Deta11] float, [Deta12] float, [Deta13] float, [Deta14] float, [Deta15] float, [Deta16] float, [Deta17] float, [Deta18] float, [Deta19] float, [Deta20] float)
GO
CREATE TABLE [Deta_Up] ([ID] int IDENTITY(1,1) PRIMARY KEY, [Length] float, [LengthM] float, [Angle] float, [Deta1] float, [Deta2] float, [Deta3] float, [Deta4] float, [Deta5] float, [Deta6] float, [Deta7] float, [Deta8] float, [Deta9] float, [Deta10] float, [Deta11] float, [Deta12] float, [Deta13] float, [Deta14] float, [Deta15] float, [Deta16] float, [Deta17] float, [Deta18] float, [Deta19] float, [Deta20] float)
GO
CREATE TABLE [OverLoadPull] ([BoomAngle] float, [InstallAngle] float, [JibLength] float, [CreateTime] ntext, [BoomLength] float, [SuperWeight] float, [SwerveWeight] float, [BodyWeight] float, [TowerAngle] float, [Q] float, [W] float, [WorkNum] float, [Radius] float, [SFR] float, [Perc] float, [SuperRadius] float, [SFL] float)
GO
CREATE TABLE [OverLoadDisp] ([ID] int IDENTITY(1,1) PRIMARY KEY, [WorkNum] float, [Q] float, [W] float, [Perc] float, [BoomLength] float, [BoomAngle] float, [JibLength] float, [InstallAngle] float, [SuperWeight] float, [Radius] float, [SwerveWeight] float, [CreateTime] ntext, [TowerAngle] float, [SuperRadius] float, [BodyWeight] float)
GO
CREATE TABLE [PW] ([ID] int IDENTITY(1,1) PRIMARY KEY, [OverLoad] ntext, [System] ntext, [FastCalibration] ntext)
GO
CREATE TABLE [Qtbl_addr_count] ([ID] int IDENTITY(1,1) PRIMARY KEY, [WorkType] float, [BoomLength] float, [JibAngle] float, [DataCount] float, [W0] float, [JibLength] float, [StartAddress] float, [BodyworkWeight] float, [TowerLength] float, [SwerveWeight] float, [FixWeight] float, [Fall] float, [TowerAngle] float, [SuperRadius] float)
GO
CREATE TABLE [Qtbl_boomheavy] ([ID] int IDENTITY(1,1) PRIMARY KEY, [Q] float, [BoomLength] float, [RangeDefault] float, [Range] float)
GO
CREATE TABLE [Qtbl_boomlight] ([ID] int IDENTITY(1,1) PRIMARY KEY, [Q] float, [BoomLength] float, [RangeDefault] float, [Range] float)
GO
CREATE TABLE [Qtbl_jibheavy] ([ID] int IDENTITY(1,1) PRIMARY KEY, [R_30] float, [BoomLength] float, [JibLength] float, [R_10] float, [Angle_10] float, [Range] float, [Angle_30] float)
GO
CREATE TABLE [Qtbl_jiblight] ([ID] int IDENTITY(1,1) PRIMARY KEY, [R_30] float, [BoomLength] float, [JibLength] float, [R_10] float, [Angle_10] float, [Range] float, [Angle_30] float)
GO
CREATE TABLE [Qtbl_super_boom] ([ID] int IDENTITY(1,1) PRIMARY KEY, [W300_Range] float, [W150] float, [length] float, [W0] float, [W0_Range] float, [W100_Range] float, [W50] float, [W50_Range] float, [W100] float, [W200] float, [Range] float, [W150_Range] float, [W300] float, [W200_Range] float)
GO
CREATE TABLE [Qtbl_super_boomheavy] ([ID] int IDENTITY(1,1) PRIMARY KEY, [W120] float, [Length] float, [W0] float, [W0_Range] float, [W180_Range] float, [RearWeight] float, [BodyWork] float, [W120_Range] float, [W60] float, [W230] float, [W60_Range] float, [Range] float, [W230_Range] float, [SuperRadius] float, [W180] float)
GO
CREATE TABLE [Qtbl_super_boomlight] ([ID] int IDENTITY(1,1) PRIMARY KEY, [W120] float, [Length] float, [W0] float, [W0_Range] float, [W180_Range] float, [RearWeight] float, [BodyWork] float, [W120_Range] float, [W60] float, [W230] float, [W60_Range] float, [Range] float, [W230_Range] float, [SuperRadius] float, [W180] float)
GO
CREATE TABLE [Qtbl_super_jibheavy] ([ID] int IDENTITY(1,1) PRIMARY KEY, [R_30] float, [BoomLength] float, [JibLength] float, [R_10] float, [RearWeight] float, [BodyWork] float, [Angle_10] float, [SuperWeight] float, [Range] float, [SuperRadius] float, [Angle_30] float)
GO
CREATE TABLE [Qtbl_super_jiblight] ([ID] int IDENTITY(1,1) PRIMARY KEY, [R_30] float, [BoomLength] float, [JibLength] float, [R_10] float, [RearWeight] float, [BodyWork] float, [Angle_10] float, [SuperWeight] float, [Range] float, [SuperRadius] float, [Angle_30] float)
GO
CREATE TABLE [Qtbl_super_tower_65] ([ID] int IDENTITY(1,1) PRIMARY KEY, [W120] float, [BoomLength] float, [W0] float, [W0_Range] float, [W180_Range] float, [RearWeight] float, [BodyWork] float, [W120_Range] float, [W60] float, [W60_Range] float, [TowerLength] float, [Range] float, [SuperRadius] float, [W180] float)
GO
CREATE TABLE [Qtbl_super_tower_75] ([ID] int IDENTITY(1,1) PRIMARY KEY, [W120] float, [BoomLength] float, [W0] float, [W0_Range] float, [W180_Range] float, [RearWeight] float, [BodyWork] float, [W120_Range] float, [W60] float, [W60_Range] float, [TowerLength] float, [Range] float, [SuperRadius] float, [W180] float)
GO
CREATE TABLE [Qtbl_super_tower_85] ([ID] int IDENTITY(1,1) PRIMARY KEY, [W120] float, [BoomLength] float, [W0] float, [W0_Range] float, [W180_Range] float, [RearWeight] float, [BodyWork] float, [W120_Range] float, [W60] float, [W60_Range] float, [TowerLength] float, [Range] float, [SuperRadius] float, [W180] float)
GO
CREATE TABLE [Qtbltower] ([ID] int IDENTITY(1,1) PRIMARY KEY, [Q65] float, [Q75] float, [Q87] float, [Range65] float, [Range75] float, [Range87] float, [BoomLength] float, [JibLength] float, [RangeDefault] float)
GO
CREATE TABLE [R0_Table] ([ID] int IDENTITY(1,1) PRIMARY KEY, [LengthM] float, [LengthT] float, [Angle] float, [R0_1] float, [R0_2] float, [R0_3] float, [R0_4] float, [R0_5] float, [R0_6] float, [R0_7] float, [R0_8] float, [R0_9] float, [R0_10] float, [R0_11] float, [R0_12] float, [R0_13] float, [R0_14] float, [R0_15] float, [R0_16] float, [R0_17] float, [R0_18] float, [R0_19] float, [R0_20] float)
GO
CREATE TABLE [Slanguage] ([ID] int IDENTITY(1,1) PRIMARY KEY, [Type] int)
GO
CREATE TABLE [W2] ([ID] int IDENTITY(1,1) PRIMARY KEY, [W2] float)
GO
CREATE TABLE [WorkCondition] ([ID] int IDENTITY(1,1) PRIMARY KEY, [AngleMUpLimit] float, [AngleMUpMax] float, [AngleMDownLimit] float, [AngleT] float, [AngleTUpLimit] float, [AngleTUpMax] float, [AngleTDownLimit] float, [JibType] float, [SuperR] float, [SingleWirePullForce] float, [LengthA] float, [LengthT] float, [LengthM] float, [WorkCondition] float, [W0] float, [W0_Ability] float, [RearWeight] float, [FixWeight] float, [BodyworkWeight] float, [Fall] float)
GO
CREATE TABLE [WorkIndex] ([ID] int IDENTITY(1,1) PRIMARY KEY, [WorkType] float, [BoomLength] float, [JibAngle] float, [W0] float, [JibLength] float, [TowerLength] float, [TowerAngle] float)
GO

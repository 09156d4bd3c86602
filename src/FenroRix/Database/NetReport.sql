-- NetReport: the statistical-reporting database (SQL Server), written from the statements and procedure calls of FenroRix.
-- s* varchar, n* int, b* bit, d* datetime. Dynamic tables (EA*, UA*, TA*, Data*) are created by the procedures below.
CREATE TABLE Task (sTaskCode varchar(50) PRIMARY KEY, sTaskName varchar(255), sDeployUnitName varchar(255), sDescription varchar(255),
  bIsCheckUp bit DEFAULT 0, bIsGradeBaseTable bit DEFAULT 0, bIsGradeStatTable bit DEFAULT 0, bIsRelease bit DEFAULT 0, bIsStop bit DEFAULT 0,
  bIsSuper bit DEFAULT 0, dTaskRelease datetime, nBegin int, nEnd int, nTaskOrder int, sCheckCode varchar(200), sEnumBigClsCode varchar(50),
  sPeriodType varchar(10), sTargetClsCode varchar(50), sUnitClsCode varchar(50), sRemark varchar(4000))
CREATE TABLE Period (sPeriodID varchar(10) PRIMARY KEY, nPeriodType int, sPeriodName varchar(20))
CREATE TABLE PeriodTable (sPeriodId varchar(10), sTaskCode varchar(50), sSampleCode varchar(50), nSampleLevel int, nSampleType int DEFAULT 0,
  nSheetOrder int, sDataCellsRange varchar(4000), nDecimalNum int, sFloatRows varchar(4000), sFloatCols varchar(4000), nFixRows int, nFixCols int,
  nMaxRow int, nMaxCol int, bIsVertical bit DEFAULT 0, sScale varchar(10), sPageSize varchar(100), iPageNumType int, nTopMargin float,
  nBottomMargin float, nLeftMargin float, nRightMargin float, sPageHeader varchar(255), sPageFooter varchar(255), bIsMiddle bit DEFAULT 0,
  sPrintCaption varchar(4000), sEndNotes varchar(4000), sPrintArea varchar(4000), bPrintCaption bit DEFAULT 0, bPrintGrid bit DEFAULT 0,
  bPrintColor bit DEFAULT 0, bPrintRowMark bit DEFAULT 0, bPrintColMark bit DEFAULT 0, nPrintOrder int, nShowScale int, bIsShowGridLine bit DEFAULT 0,
  bIsShowRowHeader bit DEFAULT 0, bIsShowColHeader bit DEFAULT 0, bIsShowEditBar bit DEFAULT 0, bIsShowCalc bit DEFAULT 0, bIsShowZero bit DEFAULT 0,
  bIsShowCellType bit DEFAULT 0, bIsReturnDown bit DEFAULT 0, sSampleName varchar(60), sSampleAlias varchar(60), bIsBaseSample bit DEFAULT 0,
  bIsSuper bit DEFAULT 0, sSampleRelease varchar(50), bFitPages bit DEFAULT 0, nPagesWidth int, nPagesTall int, nHeaderMargin float,
  nFooterMargin float, bCenterHoriz bit DEFAULT 0, bCenterVert bit DEFAULT 0, nFirstPageNumber int, bAutoPageNumber bit DEFAULT 0,
  sOther1 varchar(4000), sOther2 varchar(4000), sOther3 varchar(4000))
CREATE TABLE PeriodTableMode (sPeriodID varchar(10), sTaskCode varchar(50), sSampleCode varchar(50), nSampleLevel int, nRow int, nCol int,
  nContentType int, sContent varchar(4000), nHorizontalAlign int, nVerticalAlign int, bIsAutoWrap bit DEFAULT 0, sFontName varchar(20),
  sFontCharSet varchar(20), nFontSize int, bIsBold bit DEFAULT 0, bIsItalic bit DEFAULT 0, bIsUnderline bit DEFAULT 0, bIsStrikeout bit DEFAULT 0,
  nFontColor int, nFontOutline int, bIsFontShadow bit DEFAULT 0, nLeftBorder int, nRightBorder int, nTopBorder int, nBottomBorder int,
  nBorderShadow int, nLeftBorderColor int, nRightBorderColor int, nTopBorderColor int, nBottomBorderColor int, nPattern int, nForeColor int,
  nBackColor int, sNumStyle varchar(255), nColWidth int, nRowHeight int, nColSpan int, nRowSpan int, sUniteArea varchar(4000), nMergeWidth int,
  nMergeHeight int, sBorder char(4), sSelection varchar(4000))
CREATE TABLE PeriodTableDoc (ID int PRIMARY KEY, sTaskCode varchar(50), sPeriodID varchar(10), nSampleLevel int, sSampleCode varchar(50),
  sUnitCode varchar(50), sDocName varchar(255), oleDocument image)
CREATE TABLE SampleTable (sSampleCode varchar(50), sTaskCode varchar(50), sSampleName varchar(60), nSampleLevel int, nParentID int,
  nSheetOrder int, bIsChange bit DEFAULT 0, bIsBaseSample bit DEFAULT 0, bIsStop bit DEFAULT 0, bIsSuper bit DEFAULT 0)
CREATE TABLE SampleTableVts (sTaskCode varchar(50), sPeriodId varchar(10), nSampleLevel int, oleVts image, bIsBaseSample bit DEFAULT 0, bUseTarget smallint DEFAULT 0)
CREATE TABLE SampleAndDeptLevel (sTaskCode varchar(50), nSampleLevel int, nDeptLevel int)
CREATE TABLE LevelName (sTaskCode varchar(50), nLevel int, sLevelName varchar(60), nDeptLevel int)
CREATE TABLE Formulas (nFormulaID int PRIMARY KEY, sPeriodId varchar(10), sTaskCode varchar(50), sSampleCode varchar(50), nSampleLevel int,
  nFormulaType int, nRow int, nCol int, sTargetCode varchar(50), nMotherID int, sFormula varchar(4000), sFormulaRemark varchar(4000),
  sFormulaExplain varchar(4000), sGetDLL varchar(100), sGetFormula varchar(100), sGetParameter varchar(255), nOldID int, nOperator int,
  sFormulaSQL text, nSuperFormulaID int, nFormulaOrder int, sFormulaCode varchar(100), sScope varchar(4000), bIsSupper bit DEFAULT 0)
CREATE TABLE FormulaGroup (nFormulaID int, nGroup int, sPeriodID varchar(10), sTaskCode varchar(50), sSampleCode varchar(50), nSampleLevel int,
  nFormulaType int, nRow int, nCol int)
CREATE TABLE TargetTable (sPeriodId varchar(10), sTaskCode varchar(50), sSampleCode varchar(50), nSampleLevel int, nRow int, nCol int,
  sTargetCode varchar(50), nMoneyUnit int, nDecimalNum int, sDisplayFormat varchar(40), nEnumDispStyle int, nSumType int)
CREATE TABLE Target (sTargetClsCode varchar(50), sTargetCode varchar(50), sTargetYear varchar(10), nTargetClsID int, nBrotherID int, nLevel int,
  sParentCode varchar(50), bIsTarget bit DEFAULT 0, sTargetName varchar(255), sTargetRemark varchar(255), nDataType int, nDataLength int,
  bIsEnum bit DEFAULT 0, sEnumBigClsCode varchar(50), sEnumClsCode varchar(50), bIsSuper bit DEFAULT 0, sRemark varchar(255),
  sAssistant varchar(50), bIsStop bit DEFAULT 0)
CREATE TABLE TargetCls (nTargetClsID INTEGER PRIMARY KEY AUTOINCREMENT, sTargetClsCode varchar(50) UNIQUE, sTargetClsName varchar(100),
  sCodeFormat varchar(80), bIsSuper bit DEFAULT 0, sEnumBigClsCode varchar(50))
CREATE TABLE TargetFieldStruct (sTargetClsCode varchar(50), sFieldName varchar(40), nFieldType int, nFieldNum int, bIsEnum bit DEFAULT 0,
  sEnumBigClsCode varchar(50), sEnumClsCode varchar(50))
CREATE TABLE TargetStatus (sTargetClsCode varchar(50), sTargetYear varchar(10), nTargetStatus int, sTaskCode varchar(50))
CREATE TABLE TargetGrade (nTargetGradeID int, sPeriodID varchar(10), sTaskCode varchar(50), nSampleLevel int, sFormulaLeft varchar(4000),
  sFormulaRight varchar(4000), sRemark varchar(4000))
CREATE TABLE TargetRelation (nID int, sTargetClsCode varchar(50), sTargetYear varchar(10), sTargetCode varchar(50), sPreTargetCode varchar(50),
  sValue varchar(50), sTaskCode varchar(50))
CREATE TABLE TargetRatio (sTaskCode varchar(50))
CREATE TABLE TargetBase (sTaskCode varchar(50))
CREATE TABLE TargetData (sTaskCode varchar(50))
CREATE TABLE TargetFormula (sTaskCode varchar(50))
CREATE TABLE TargetInMode (sTaskCode varchar(50))
CREATE TABLE TargetInModes (sTaskCode varchar(50))
CREATE TABLE TargetStatTemplate (sTaskCode varchar(50))
CREATE TABLE TxfxTemplate (sTaskCode varchar(50))
CREATE TABLE CheckError (sTaskCode varchar(50))
CREATE TABLE DownTaskList (sTaskCode varchar(50))
CREATE TABLE SystemLock (sTaskCode varchar(50))
CREATE TABLE DynamicTemplate (nTemplateId int, sTaskCode varchar(50))
CREATE TABLE DynamicTarget (nTemplateId int)
CREATE TABLE Template (nTemplateID int, nOperatorID int, sTaskCode varchar(50))
CREATE TABLE TemplateCell (nTemplateID int)
CREATE TABLE Unit (nUnitID int PRIMARY KEY, sUnitName varchar(200), sUnitNameForShort varchar(200), bIsCurUnit bit DEFAULT 0,
  sTeleNumber varchar(50), sEmail varchar(50), sDistrictCode varchar(50), sTradeCode varchar(50), sAssistant varchar(200), bHaveData bit DEFAULT 0)
CREATE TABLE UnitCls (sUnitClsCode varchar(50) PRIMARY KEY, sUnitClsName varchar(255), sUnitCodeRule varchar(100), sRemark varchar(4000),
  bIsSuper bit DEFAULT 0, sEnumBigClsCode varchar(50))
CREATE TABLE UnitClsAndUnit (nUnitID int, sUnitClsCode varchar(50), sUnitCode varchar(50), sParentCode varchar(50), nLevel int,
  bIsStop bit DEFAULT 0, bUploadAfterForceCheck bit DEFAULT 0, nUnitOrder int, bIsSuper bit DEFAULT 0)
CREATE TABLE UnitFieldStruct (sUnitClsCode varchar(50), sFieldName varchar(40), nFieldType int, nFieldNum int, bIsEnum bit DEFAULT 0,
  sEnumBigClsCode varchar(50), sEnumClsCode varchar(50))
CREATE TABLE UnitForReload (sTaskCode varchar(50), sUnitCode varchar(50), bReloadAll bit DEFAULT 0, bReload bit DEFAULT 0, sPeriodID varchar(10))
CREATE TABLE Status (sTaskCode varchar(50), sUnitCode varchar(50), sPeriodId varchar(10), nLevel int, bHaveData bit DEFAULT 0,
  bIsCheckForceAfter bit DEFAULT 0, bIsCheckForceBefore bit DEFAULT 0, nBalanceSign int, nCheckSignAfter int, nCheckSignBefore int, nRoundSign int)
CREATE TABLE ForceCheck (sTaskCode varchar(50), sPeriodID varchar(10), nSampleLevel int, sUnitCode varchar(50), nRoundSign int, sSampleCode varchar(50),
  sFormulaCheck varchar(4000), sCheckResult varchar(4000), sForceCause varchar(4000))
CREATE TABLE Trade (sTradeCode varchar(50) PRIMARY KEY, nLevel int, sParentCode varchar(50), sTradeName varchar(100), sAssistant varchar(100), bIsSuper bit DEFAULT 0)
CREATE TABLE District (sDistrictCode varchar(50) PRIMARY KEY, nLevel int, sParentCode varchar(50), sDistrictName varchar(100), sAssistant varchar(100), bIsSuper bit DEFAULT 0)
CREATE TABLE EnumBigCls (sEnumBigClsCode varchar(50) PRIMARY KEY, sName varchar(255), bIsSuper bit DEFAULT 0)
CREATE TABLE EnumCls (sEnumBigClsCode varchar(50), sEnumClsCode varchar(50), sEnumClsValue varchar(100), sCodeFormat varchar(80),
  sDescription varchar(255), bIsSuper bit DEFAULT 0)
CREATE TABLE Enum (nEnumID INTEGER PRIMARY KEY AUTOINCREMENT, sEnumBigClsCode varchar(50), sEnumClsCode varchar(50), sEnumCode varchar(50),
  sEnumValue varchar(160), sParentCode varchar(50), nLevel int, sEnumDispValue varchar(255), sEnumWholeValue varchar(2000), bIsSuper bit DEFAULT 0, bIsStop bit DEFAULT 0)
CREATE TABLE EnumClsFieldStruct (sEnumBigClsCode varchar(50), sEnumClsCode varchar(50), sFieldName varchar(40), nFieldType int, nFieldNum int,
  bIsEnum bit DEFAULT 0, sYHEnumBigClsCode varchar(50), sYHEnumClsCode varchar(50))
CREATE TABLE EnumInfo (sEnumBigClsCode varchar(50), sEnumBigClsName varchar(255), sEnumClsCode varchar(50), sEnumClsName varchar(100),
  sCodeFormat varchar(80), sDescription varchar(255))
CREATE TABLE Operator (nOperatorID INTEGER PRIMARY KEY AUTOINCREMENT, sOperatorName varchar(50), sPassword varchar(50), nUnitID int,
  sOperGroupID varchar(255), sPopID varchar(4000), sUnitClsCode varchar(50), bIsStop bit DEFAULT 0, nOperPre int)
CREATE TABLE OperGroup (nOperGroupID INTEGER PRIMARY KEY AUTOINCREMENT, sOperGroupName varchar(50), sRemark varchar(255), sPopID varchar(4000), sUnitClsCode varchar(50), nOperPre int)
CREATE TABLE Popedom (nPopedomID int PRIMARY KEY, sPopedomName varchar(100), nPopedomType int)
CREATE TABLE OperGroupAndPopedom (nOperGroupID int, nPopedomID int, sTaskCode varchar(50), sSampleExcluded varchar(4000))
CREATE TABLE OperAndPopedom (nOperatorID int, nPopedomID int, sTaskCode varchar(50), bIsAdd bit DEFAULT 1)
CREATE TABLE ClientUser (nClientUserID INTEGER PRIMARY KEY AUTOINCREMENT, ClientUserName varchar(50), sPassword varchar(50), sUnitCode varchar(50),
  sUnitClsCode varchar(50), bIsStop bit DEFAULT 0)
CREATE TABLE DunReport (sTaskCode varchar(50), sPeriodID varchar(10), sMessage varchar(4000), sEndDate varchar(50))
CREATE TABLE Log (Id INTEGER PRIMARY KEY AUTOINCREMENT, dWorkTime datetime, sUserName varchar(50), sContent varchar(4000), sComputer varchar(100),
  bIsSuccess bit DEFAULT 0, nType int)
CREATE TABLE SysSetup (nSetupID int PRIMARY KEY, nType int, sChar varchar(255), nNum int, bBool bit DEFAULT 0)
CREATE TABLE IssueMessage (nMessageID int PRIMARY KEY, sUnitClsCode varchar(50), sUnitCode varchar(50), sUnitCodeIncepte varchar(4000),
  sPath varchar(255), bIsStop bit DEFAULT 0)
CREATE TABLE AutoReportTemp (sTaskCode varchar(50), sPeriodID varchar(10), nSampleLevel int, sUnitCode varchar(50))
CREATE TABLE SummaryReportTemp (nTempID int, nFileID int, sTaskCode varchar(50), nSampleLevel int, sUnitCode varchar(50))
CREATE TABLE SummaryReportFile (nFileID int, sTaskCode varchar(50), sPeriodID varchar(10), nSampleLevel int, sUnitCode varchar(50))
CREATE TABLE UpDataList (sTaskCode varchar(50), sPeriodID varchar(10), sUnitCode varchar(50), dUpTime datetime, sClientUserName varchar(50))
GO
INSERT INTO SysSetup (nSetupID, nType, sChar, nNum, bBool) VALUES (1, 0, 'Files', 0, 0)
INSERT INTO SysSetup (nSetupID, nType, sChar, nNum, bBool) VALUES (2, 2, '', 0, 0)
INSERT INTO SysSetup (nSetupID, nType, sChar, nNum, bBool) VALUES (3, 1, '', 0, 0)
INSERT INTO SysSetup (nSetupID, nType, sChar, nNum, bBool) VALUES (4, 3, '', 0, 0)
INSERT INTO SysSetup (nSetupID, nType, sChar, nNum, bBool) VALUES (5, 1, '', 0, 0)
-- the administrator (operator 0, the super user of AuthorCtrl) and his unit; the rights the code names, both per task
-- (type below 10): 33 the dun reports (AuthorCtrl.InitialDunReport), 34 the data processing (DataPrepareCtrl.GetTask)
INSERT INTO Unit (nUnitID, sUnitName, sUnitNameForShort) VALUES (0, '管理单位', '管理单位')
INSERT INTO Operator (nOperatorID, sOperatorName, sPassword, nUnitID) VALUES (0, '管理员', '', 0)
INSERT INTO Popedom (nPopedomID, sPopedomName, nPopedomType) VALUES (33, '催报', 1)
INSERT INTO Popedom (nPopedomID, sPopedomName, nPopedomType) VALUES (34, '加工', 1)
GO
-- Operators, groups and permissions. sOperGroupID and sPopID are comma lists of ids, as the client passes them;
-- the permissions of an operator are his own (OperAndPopedom) and those of his groups (OperGroupAndPopedom).
CREATE PROCEDURE GetOperInsert @nOperatorName varchar(50), @nOperatorpwd varchar(50), @nUnitID int, @sOperatGroupID varchar(255), @sPopID varchar(4000), @sUnitClsCode varchar(50)
AS
INSERT INTO Operator (sOperatorName, sPassword, nUnitID, sOperGroupID, sPopID, sUnitClsCode, bIsStop) VALUES (@nOperatorName, @nOperatorpwd, @nUnitID, @sOperatGroupID, @sPopID, @sUnitClsCode, 0)
EXEC SetOperPopedom @@IDENTITY, @sPopID
GO
CREATE PROCEDURE GetOperUpdateForWin @nOperatorName varchar(50), @nUnitID int, @sOperatGroupID varchar(255), @sPopID varchar(4000), @nOperatorID int, @pwd varchar(50), @sUnitClsCode varchar(50)
AS
UPDATE Operator SET sOperatorName = @nOperatorName, nUnitID = @nUnitID, sOperGroupID = @sOperatGroupID, sPopID = @sPopID, sPassword = @pwd, sUnitClsCode = @sUnitClsCode WHERE nOperatorID = @nOperatorID
EXEC SetOperPopedom @nOperatorID, @sPopID
GO
CREATE PROCEDURE SetOperPopedom @nOperatorID int, @sPopID varchar(4000)
AS
DELETE FROM OperAndPopedom WHERE nOperatorID = @nOperatorID
;WITH p (id, rest) AS (SELECT CAST('' AS varchar(20)), @sPopID + ','
  UNION ALL SELECT SUBSTRING(rest, 1, CHARINDEX(',', rest) - 1), SUBSTRING(rest, CHARINDEX(',', rest) + 1, 4000) FROM p WHERE rest <> '')
INSERT INTO OperAndPopedom (nOperatorID, nPopedomID, bIsAdd) SELECT @nOperatorID, CAST(id AS int), 1 FROM p WHERE id <> ''
GO
CREATE PROCEDURE SetGroupPopedom @nOperGroupID int, @sPopID varchar(4000)
AS
DELETE FROM OperGroupAndPopedom WHERE nOperGroupID = @nOperGroupID
;WITH p (id, rest) AS (SELECT CAST('' AS varchar(20)), @sPopID + ','
  UNION ALL SELECT SUBSTRING(rest, 1, CHARINDEX(',', rest) - 1), SUBSTRING(rest, CHARINDEX(',', rest) + 1, 4000) FROM p WHERE rest <> '')
INSERT INTO OperGroupAndPopedom (nOperGroupID, nPopedomID) SELECT @nOperGroupID, CAST(id AS int) FROM p WHERE id <> ''
GO
CREATE PROCEDURE GetOperDelete @nOperPre int
AS
DELETE FROM OperAndPopedom WHERE nOperatorID = @nOperPre
DELETE FROM Operator WHERE nOperatorID = @nOperPre
GO
CREATE PROCEDURE GetGrpInsert @nOperatorName varchar(50), @nOperatorpwd varchar(255), @sPopID varchar(4000), @nOperPre int, @sUnitClsCode varchar(50)
AS
INSERT INTO OperGroup (sOperGroupName, sRemark, sPopID, nOperPre, sUnitClsCode) VALUES (@nOperatorName, @nOperatorpwd, @sPopID, @nOperPre, @sUnitClsCode)
EXEC SetGroupPopedom @@IDENTITY, @sPopID
GO
CREATE PROCEDURE GetGrpUpdate @nOperatorName varchar(50), @nOperatorpwd varchar(255), @sPopID varchar(4000), @nOperGrpID int, @sUnitClsCode varchar(50)
AS
UPDATE OperGroup SET sOperGroupName = @nOperatorName, sRemark = @nOperatorpwd, sPopID = @sPopID, sUnitClsCode = @sUnitClsCode WHERE nOperGroupID = @nOperGrpID
EXEC SetGroupPopedom @nOperGrpID, @sPopID
GO
-- 0: the group still has operators (other than the current one) and stays; 1: deleted.
CREATE PROCEDURE GetGrpDelete @nOperPre int, @nCurOperId int
AS
IF EXISTS (SELECT * FROM Operator WHERE ',' + sOperGroupID + ',' LIKE '%,' + CAST(@nOperPre AS varchar(10)) + ',%' AND nOperatorID <> @nCurOperId)
BEGIN
  SELECT 0
  RETURN
END
DELETE FROM OperGroupAndPopedom WHERE nOperGroupID = @nOperPre
DELETE FROM OperGroup WHERE nOperGroupID = @nOperPre
SELECT 1
GO
CREATE PROCEDURE GetJuniorOperInsert @nOperatorName varchar(50), @nOperatorpwd varchar(50), @sUnitCode varchar(50), @sUnitClsCode varchar(50), @bIsStop int
AS
INSERT INTO ClientUser (ClientUserName, sPassword, sUnitCode, sUnitClsCode, bIsStop) VALUES (@nOperatorName, @nOperatorpwd, @sUnitCode, @sUnitClsCode, @bIsStop)
GO
CREATE PROCEDURE GetJuniorOperUpdate @nOperatorName varchar(50), @nOperatorpwd varchar(50), @sUnitCode varchar(50), @nOperatorID int, @bIsStop int
AS
UPDATE ClientUser SET ClientUserName = @nOperatorName, sPassword = @nOperatorpwd, sUnitCode = @sUnitCode, bIsStop = @bIsStop WHERE nClientUserID = @nOperatorID
GO
-- The permissions of the operator: his own and those of his groups.
CREATE PROCEDURE GetOperPrePope @nOperatorID int
AS
SELECT nPopedomID AS nPopedomId FROM OperAndPopedom WHERE nOperatorID = @nOperatorID
UNION SELECT G.nPopedomID FROM OperGroupAndPopedom G INNER JOIN Operator O ON ',' + O.sOperGroupID + ',' LIKE '%,' + CAST(G.nOperGroupID AS varchar(10)) + ',%'
WHERE O.nOperatorID = @nOperatorID
GO
CREATE PROCEDURE GetGroupPope @GroupID varchar(255)
AS
SELECT DISTINCT nPopedomID AS nPopedomId FROM OperGroupAndPopedom WHERE ',' + @GroupID + ',' LIKE '%,' + CAST(nOperGroupID AS varchar(10)) + ',%'
GO
CREATE PROCEDURE GetOperGroupChange @nOperatorID int, @GroupID varchar(255)
AS
SELECT nPopedomID AS nPopedomId FROM OperAndPopedom WHERE nOperatorID = @nOperatorID
UNION SELECT nPopedomID FROM OperGroupAndPopedom WHERE ',' + @GroupID + ',' LIKE '%,' + CAST(nOperGroupID AS varchar(10)) + ',%'
GO
-- 1 when the operator holds the permission and the task belongs to his unit class.
CREATE PROCEDURE HasPopeDom @nOperID int, @nPopeID int, @sTaskCode varchar(50)
AS
IF EXISTS (SELECT * FROM Operator O INNER JOIN Task T ON T.sUnitClsCode = O.sUnitClsCode
  WHERE O.nOperatorID = @nOperID AND T.sTaskCode = @sTaskCode AND O.bIsStop = 0
  AND (EXISTS (SELECT * FROM OperAndPopedom P WHERE P.nOperatorID = O.nOperatorID AND P.nPopedomID = @nPopeID)
    OR EXISTS (SELECT * FROM OperGroupAndPopedom G WHERE G.nPopedomID = @nPopeID AND ',' + O.sOperGroupID + ',' LIKE '%,' + CAST(G.nOperGroupID AS varchar(10)) + ',%')))
  SELECT 1
ELSE
  SELECT 0
GO
CREATE PROCEDURE HasPopeDom_UnitCls @sTaskCode varchar(50), @nOperID int, @nPopeID int
AS
EXEC HasPopeDom @nOperID, @nPopeID, @sTaskCode
GO
CREATE PROCEDURE HasPopeDom_task @nOperID int, @nPopeID int
AS
SELECT T.sTaskCode FROM Task T INNER JOIN Operator O ON T.sUnitClsCode = O.sUnitClsCode
WHERE O.nOperatorID = @nOperID AND O.bIsStop = 0
  AND (EXISTS (SELECT * FROM OperAndPopedom P WHERE P.nOperatorID = O.nOperatorID AND P.nPopedomID = @nPopeID)
    OR EXISTS (SELECT * FROM OperGroupAndPopedom G WHERE G.nPopedomID = @nPopeID AND ',' + O.sOperGroupID + ',' LIKE '%,' + CAST(G.nOperGroupID AS varchar(10)) + ',%'))
GO
CREATE PROCEDURE GetValidTask @nOperID int
AS
SELECT T.sTaskCode FROM Task T INNER JOIN Operator O ON T.sUnitClsCode = O.sUnitClsCode WHERE O.nOperatorID = @nOperID AND T.bIsStop = 0
GO
CREATE PROCEDURE ChangePwd @sOldPwd varchar(50), @sNewPwd varchar(50), @nOperatorID int
AS
IF NOT EXISTS (SELECT * FROM Operator WHERE nOperatorID = @nOperatorID AND isnull(sPassword, '') = @sOldPwd)
BEGIN
  SELECT 0
  RETURN
END
UPDATE Operator SET sPassword = @sNewPwd WHERE nOperatorID = @nOperatorID
SELECT 1
GO
CREATE PROCEDURE GetDunDetailInsert @sTaskCode varchar(50), @sPeriodID varchar(10), @sMessage varchar(4000), @sEndDate varchar(50)
AS
INSERT INTO DunReport (sTaskCode, sPeriodID, sMessage, sEndDate) VALUES (@sTaskCode, @sPeriodID, @sMessage, @sEndDate)
SELECT 1
GO
CREATE PROCEDURE GetDunDetailModify @sTaskCode varchar(50), @sPeriodID varchar(10), @sMessage varchar(4000), @sEndDate varchar(50)
AS
UPDATE DunReport SET sMessage = @sMessage, sEndDate = @sEndDate WHERE sTaskCode = @sTaskCode AND sPeriodID = @sPeriodID
SELECT 1
GO
-- System settings: 1 the shared folder, 2 whether it is on this machine, 3 the folder of the client, 4 the port.
CREATE PROCEDURE SysSetting @sPath varchar(255), @bIsRe int, @sTPath varchar(255), @nPort varchar(10)
AS
UPDATE SysSetup SET sChar = @sPath WHERE nSetupID = 1
UPDATE SysSetup SET bBool = @bIsRe WHERE nSetupID = 2
UPDATE SysSetup SET sChar = @sTPath WHERE nSetupID = 3
UPDATE SysSetup SET nNum = CAST(@nPort AS int) WHERE nSetupID = 4
SELECT 1
GO
-- Code lengths: the declared sizes of the columns the client edits.
CREATE PROCEDURE BianMaChangDu AS SELECT 50
GO
CREATE PROCEDURE BianMaChangDu_OperGrpName AS SELECT 50
GO
CREATE PROCEDURE BianMaChangDu_OperName AS SELECT 50
GO
CREATE PROCEDURE BianMaChangDu_OperPwd AS SELECT 50
GO
CREATE PROCEDURE BianMaChangDu_SysSetting AS SELECT 255
GO
CREATE PROCEDURE BianMaChangDu_YC AS SELECT 50 AS ClientUserName, 50 AS sPassword
GO
CREATE PROCEDURE BianMaChangDu_DwAppend AS SELECT 40
GO
CREATE PROCEDURE BianMaChangDu_Dw AS SELECT 200 AS sUnitName, 200 AS sUnitNameForShort, 50 AS sTeleNumber, 50 AS sEmail, 200 AS sAssistant, 50 AS sUnitCode
GO
CREATE PROCEDURE BianMaChangDu_Enum AS SELECT 50 AS sEnumCode, 160 AS sEnumValue, 255 AS sEnumDispValue
GO
CREATE PROCEDURE BianMaChangDu_EnumBigCls AS SELECT 50 AS sEnumBigClsCode, 255 AS sName
GO
CREATE PROCEDURE BianMaChangDu_EnumCls AS SELECT 50 AS sEnumClsCode, 100 AS sEnumClsValue, 80 AS sCodeFormat, 255 AS sDescription
GO
-- Unit classes, units and their extra fields (table UA<unit class>).
CREATE PROCEDURE DanWeiDaLeiInsert @sUnitClsCode varchar(50), @sUnitClsName varchar(255), @sUnitCodeRule varchar(100), @sRemark varchar(4000), @sEnumBigClsCode varchar(50)
AS
INSERT INTO UnitCls (sUnitClsCode, sUnitClsName, sUnitCodeRule, sRemark, bIsSuper, sEnumBigClsCode) VALUES (@sUnitClsCode, @sUnitClsName, @sUnitCodeRule, @sRemark, 0, @sEnumBigClsCode)
SELECT 1
GO
CREATE PROCEDURE DanWeiDaLeiDelete @sUnitClsCode varchar(50)
AS
IF OBJECT_ID('UA' + @sUnitClsCode) IS NOT NULL EXEC ('DROP TABLE [UA' + @sUnitClsCode + ']')
DELETE FROM UnitFieldStruct WHERE sUnitClsCode = @sUnitClsCode
DELETE FROM UnitClsAndUnit WHERE sUnitClsCode = @sUnitClsCode
DELETE FROM UnitCls WHERE sUnitClsCode = @sUnitClsCode
GO
-- The units of the class (a class with units keeps its code rule).
CREATE PROCEDURE DanWeiDaLeiDelete2 @sUnitClsCode varchar(50)
AS
SELECT nUnitID FROM UnitClsAndUnit WHERE sUnitClsCode = @sUnitClsCode
GO
CREATE PROCEDURE DanWeiDaLeiDelete_Task @sUnitClsCode varchar(50)
AS
SELECT COUNT(*) FROM Task WHERE sUnitClsCode = @sUnitClsCode
GO
CREATE PROCEDURE DeleteUnitClsUnit @nUnitID int, @sUnitClsCode varchar(50), @sUnitCode varchar(50)
AS
IF EXISTS (SELECT * FROM UnitClsAndUnit WHERE sUnitClsCode = @sUnitClsCode AND sParentCode = @sUnitCode)
BEGIN
  SELECT 0
  RETURN
END
DELETE FROM UnitClsAndUnit WHERE nUnitID = @nUnitID AND sUnitClsCode = @sUnitClsCode
IF NOT EXISTS (SELECT * FROM UnitClsAndUnit WHERE nUnitID = @nUnitID) DELETE FROM Unit WHERE nUnitID = @nUnitID
SELECT 1
GO
-- Fits the units of the class to its code rule (segment lengths, e.g. '2,2,2'): level and parent code from the code's length.
CREATE PROCEDURE AlterCodeFormat @sUnitClsCode varchar(50)
AS
DECLARE @sRule varchar(100), @nLen int, @nPrev int, @nLevel int, @nPos int
SELECT @sRule = sUnitCodeRule + ',' FROM UnitCls WHERE sUnitClsCode = @sUnitClsCode
SET @nLen = 0
SET @nLevel = 0
WHILE CHARINDEX(',', @sRule) > 0
BEGIN
  SET @nPos = CHARINDEX(',', @sRule)
  SET @nPrev = @nLen
  SET @nLen = @nLen + CAST(LEFT(@sRule, @nPos - 1) AS int)
  UPDATE UnitClsAndUnit SET nLevel = @nLevel, sParentCode = CASE WHEN @nPrev = 0 THEN NULL ELSE LEFT(sUnitCode, @nPrev) END
    WHERE sUnitClsCode = @sUnitClsCode AND LEN(sUnitCode) = @nLen
  SET @sRule = SUBSTRING(@sRule, @nPos + 1, 100)
  SET @nLevel = @nLevel + 1
END
GO
CREATE PROCEDURE AlterUnitClsCode @sOld varchar(50), @sNew varchar(50)
AS
IF EXISTS (SELECT * FROM UnitCls WHERE sUnitClsCode = @sNew)
BEGIN
  SELECT 0
  RETURN
END
UPDATE UnitCls SET sUnitClsCode = @sNew WHERE sUnitClsCode = @sOld
UPDATE UnitClsAndUnit SET sUnitClsCode = @sNew WHERE sUnitClsCode = @sOld
UPDATE UnitFieldStruct SET sUnitClsCode = @sNew WHERE sUnitClsCode = @sOld
UPDATE Task SET sUnitClsCode = @sNew WHERE sUnitClsCode = @sOld
UPDATE Operator SET sUnitClsCode = @sNew WHERE sUnitClsCode = @sOld
UPDATE OperGroup SET sUnitClsCode = @sNew WHERE sUnitClsCode = @sOld
UPDATE ClientUser SET sUnitClsCode = @sNew WHERE sUnitClsCode = @sOld
IF OBJECT_ID('UA' + @sOld) IS NOT NULL EXEC ('EXEC sp_rename ''UA' + @sOld + ''', ''UA' + @sNew + '''')
SELECT 1
GO
CREATE PROCEDURE DanWeiInsert @nUnitID int, @sUnitName varchar(200), @sTeleNumber varchar(50), @sEmail varchar(50), @sDistrictCode varchar(50), @sTradeCode varchar(50),
  @sAssistant varchar(200), @sUnitClsCode varchar(50), @sUnitCode varchar(50), @sParentCode varchar(50), @nLevel int, @bUploadAfterForceCheck int, @sUnitNameForShort varchar(200)
AS
INSERT INTO Unit (nUnitID, sUnitName, sUnitNameForShort, bIsCurUnit, sTeleNumber, sEmail, sDistrictCode, sTradeCode, sAssistant, bHaveData)
  VALUES (@nUnitID, @sUnitName, @sUnitNameForShort, 0, @sTeleNumber, @sEmail, @sDistrictCode, @sTradeCode, @sAssistant, 0)
INSERT INTO UnitClsAndUnit (nUnitID, sUnitClsCode, sUnitCode, sParentCode, nLevel, bIsStop, bUploadAfterForceCheck, nUnitOrder)
  VALUES (@nUnitID, @sUnitClsCode, @sUnitCode, CASE WHEN @sParentCode IN ('', '-1') THEN NULL ELSE @sParentCode END, @nLevel, 0, @bUploadAfterForceCheck,
  (SELECT isnull(MAX(nUnitOrder), 0) + 1 FROM UnitClsAndUnit WHERE sUnitClsCode = @sUnitClsCode))
GO
CREATE PROCEDURE DanWeiInsertImport @nUnitID int, @sUnitName varchar(200), @sTeleNumber varchar(50), @sEmail varchar(50), @sDistrictCode varchar(50), @sTradeCode varchar(50),
  @sAssistant varchar(200), @sUnitCode varchar(50), @sParentCode varchar(50), @nLevel varchar(50), @sUnitClsCode varchar(50), @sUnitNameForShort varchar(200)
AS
IF NOT EXISTS (SELECT * FROM Unit WHERE nUnitID = @nUnitID)
  INSERT INTO Unit (nUnitID, sUnitName, sUnitNameForShort, bIsCurUnit, sTeleNumber, sEmail, sDistrictCode, sTradeCode, sAssistant, bHaveData)
    VALUES (@nUnitID, @sUnitName, @sUnitNameForShort, 0, @sTeleNumber, @sEmail, @sDistrictCode, @sTradeCode, @sAssistant, 0)
INSERT INTO UnitClsAndUnit (nUnitID, sUnitClsCode, sUnitCode, sParentCode, nLevel, bIsStop, nUnitOrder)
  VALUES (@nUnitID, @sUnitClsCode, @sUnitCode, CASE WHEN @sParentCode IN ('', '-1') THEN NULL ELSE @sParentCode END, CAST(@nLevel AS int), 0,
  (SELECT isnull(MAX(nUnitOrder), 0) + 1 FROM UnitClsAndUnit WHERE sUnitClsCode = @sUnitClsCode))
GO
CREATE PROCEDURE DanWeiUpdate @nUnitID int, @sUnitName varchar(200), @sTeleNumber varchar(50), @sEmail varchar(50), @sDistrictCode varchar(50), @sTradeCode varchar(50),
  @sAssistant varchar(200), @sUnitClsCode varchar(50), @sUnitCode varchar(50), @bUploadAfterForceCheck int, @sUnitNameForShort varchar(200)
AS
UPDATE Unit SET sUnitName = @sUnitName, sTeleNumber = @sTeleNumber, sEmail = @sEmail, sDistrictCode = @sDistrictCode, sTradeCode = @sTradeCode,
  sAssistant = @sAssistant, sUnitNameForShort = @sUnitNameForShort WHERE nUnitID = @nUnitID
UPDATE UnitClsAndUnit SET sUnitCode = @sUnitCode, bUploadAfterForceCheck = @bUploadAfterForceCheck WHERE nUnitID = @nUnitID AND sUnitClsCode = @sUnitClsCode
GO
CREATE PROCEDURE DanWeiZiDuanSelect @sUnitClsCode varchar(50)
AS
SELECT * FROM UnitFieldStruct WHERE sUnitClsCode = @sUnitClsCode ORDER BY nFieldNum
GO
CREATE PROCEDURE DanWeiZiDuanCreate @sUnitClsCode varchar(50), @sFieldName varchar(40), @nFieldNum int, @nFieldType int, @bIsEnum int, @sEnumClsCode varchar(50), @strTableName varchar(255)
AS
INSERT INTO UnitFieldStruct (sUnitClsCode, sFieldName, nFieldType, nFieldNum, bIsEnum, sEnumClsCode, sEnumBigClsCode)
  VALUES (@sUnitClsCode, @sFieldName, @nFieldType, @nFieldNum, @bIsEnum, @sEnumClsCode, (SELECT sEnumBigClsCode FROM UnitCls WHERE sUnitClsCode = @sUnitClsCode))
IF OBJECT_ID(@strTableName) IS NULL EXEC ('CREATE TABLE [' + @strTableName + '] (sUnitCode varchar(50) PRIMARY KEY)')
EXEC ('ALTER TABLE [' + @strTableName + '] ADD [' + @sFieldName + '] ' + CASE WHEN @nFieldType = 0 THEN 'money' ELSE 'varchar(100)' END)
GO
CREATE PROCEDURE DanWeiZiDuanModify @sUnitClsCode varchar(50), @sOldFieldName varchar(255), @sFieldName varchar(40), @nFieldType int, @bIsEnum int, @sEnumClsCode varchar(50)
AS
UPDATE UnitFieldStruct SET sFieldName = @sFieldName, nFieldType = @nFieldType, bIsEnum = @bIsEnum, sEnumClsCode = @sEnumClsCode
  WHERE sUnitClsCode = @sUnitClsCode AND sFieldName = @sOldFieldName
IF @sOldFieldName <> @sFieldName AND OBJECT_ID('UA' + @sUnitClsCode) IS NOT NULL
  EXEC ('EXEC sp_rename ''UA' + @sUnitClsCode + '.' + @sOldFieldName + ''', ''' + @sFieldName + ''', ''COLUMN''')
GO
CREATE PROCEDURE DanWeiZiDuanDelete @sUnitClsCode varchar(50), @sFieldName varchar(40)
AS
DELETE FROM UnitFieldStruct WHERE sUnitClsCode = @sUnitClsCode AND sFieldName = @sFieldName
IF OBJECT_ID('UA' + @sUnitClsCode) IS NOT NULL EXEC ('ALTER TABLE [UA' + @sUnitClsCode + '] DROP COLUMN [' + @sFieldName + ']')
GO
-- Enums: big classes, classes and items; the extra fields of a class live in table EA<big class>_<class>.
CREATE PROCEDURE EnumClsInsert @sEnumClsCode varchar(50), @sEnumClsValue varchar(100), @sCodeFormat varchar(80), @sDescription varchar(255), @sEnumBigClsCode varchar(50)
AS
INSERT INTO EnumCls (sEnumBigClsCode, sEnumClsCode, sEnumClsValue, sCodeFormat, sDescription, bIsSuper) VALUES (@sEnumBigClsCode, @sEnumClsCode, @sEnumClsValue, @sCodeFormat, @sDescription, 0)
EXEC CreateEnumAppendTable @sEnumBigClsCode, @sEnumClsCode
GO
CREATE PROCEDURE CreateEnumAppendTable @sEnumBigClsCode varchar(50), @sEnumClsCode varchar(50)
AS
IF OBJECT_ID('EA' + @sEnumBigClsCode + '_' + @sEnumClsCode) IS NULL
  EXEC ('CREATE TABLE [EA' + @sEnumBigClsCode + '_' + @sEnumClsCode + '] (sEnumCode varchar(50) PRIMARY KEY)')
GO
CREATE PROCEDURE EnumInsert @sEnumBigClsCode varchar(50), @sEnumCode varchar(50), @sEnumClsCode varchar(50), @sEnumValue varchar(160), @sParentCode varchar(50), @nLevel int, @sEnumDispValue varchar(255)
AS
INSERT INTO Enum (sEnumBigClsCode, sEnumClsCode, sEnumCode, sEnumValue, sParentCode, nLevel, sEnumDispValue, sEnumWholeValue, bIsSuper, bIsStop)
  VALUES (@sEnumBigClsCode, @sEnumClsCode, @sEnumCode, @sEnumValue, CASE WHEN @sParentCode IN ('', '-1') THEN NULL ELSE @sParentCode END, @nLevel, @sEnumDispValue, @sEnumValue, 0, 0)
GO
CREATE PROCEDURE EnumUpdate @sEnumCode varchar(50), @sEnumValue varchar(160), @sEnumDispValue varchar(255), @sEnumClsCode varchar(50), @sEnumBigClsCode varchar(50)
AS
UPDATE Enum SET sEnumValue = @sEnumValue, sEnumDispValue = @sEnumDispValue, sEnumWholeValue = @sEnumValue
  WHERE sEnumCode = @sEnumCode AND sEnumClsCode = @sEnumClsCode AND sEnumBigClsCode = @sEnumBigClsCode
GO
-- Sheets (PeriodTable, its cells PeriodTableMode, its targets TargetTable), formulas, targets and levels: one row a key, modified in place or added.
CREATE PROCEDURE spModifyPeriodTable @sPeriodID varchar(10), @sTaskCode varchar(50), @sSampleCode varchar(50), @nSampleLevel int, @nSampleType int, @nSheetOrder int, @sDataCellsRange varchar(4000), @nDecimalNum int, @sFloatRows varchar(4000), @sFloatCols varchar(4000), @nFixRows int, @nFixCols int, @nMaxRow int, @nMaxCol int, @bIsVertical int, @sScale varchar(10), @sPageSize varchar(100), @iPageNumType int, @nTopMargin float, @nBottomMargin float, @nLeftMargin float, @nRightMargin float, @sPageHeader varchar(255), @sPageFooter varchar(255), @bIsMiddle int, @sPrintCaption varchar(4000), @sEndNotes varchar(4000), @sPrintArea varchar(4000), @bPrintCaption int, @bPrintGrid int, @bPrintColor int, @bPrintRowMark int, @bPrintColMark int, @nPrintOrder int, @nShowScale int, @bIsShowGridLine int, @bIsShowRowHeader int, @bIsShowColHeader int, @bIsShowEditBar int, @bIsShowCalc int, @bIsShowZero int, @bIsShowCellType int, @bIsReturnDown int, @sSampleName varchar(60), @sSampleAlias varchar(60), @bIsBaseSample int, @bIsSuper int, @sSampleRelease varchar(50), @bFitPages int, @nPagesWidth int, @nPagesTall int, @nHeaderMargin float, @nFooterMargin float, @bCenterHoriz int, @bCenterVert int, @nFirstPageNumber int, @bAutoPageNumber int, @sOther1 varchar(4000), @sOther2 varchar(4000), @sOther3 varchar(4000)
AS
IF EXISTS (SELECT * FROM PeriodTable WHERE sPeriodId = @sPeriodID AND sTaskCode = @sTaskCode AND sSampleCode = @sSampleCode AND nSampleLevel = @nSampleLevel)
  UPDATE PeriodTable SET nSampleType = @nSampleType, nSheetOrder = @nSheetOrder, sDataCellsRange = @sDataCellsRange, nDecimalNum = @nDecimalNum, sFloatRows = @sFloatRows, sFloatCols = @sFloatCols, nFixRows = @nFixRows, nFixCols = @nFixCols, nMaxRow = @nMaxRow, nMaxCol = @nMaxCol, bIsVertical = @bIsVertical, sScale = @sScale, sPageSize = @sPageSize, iPageNumType = @iPageNumType, nTopMargin = @nTopMargin, nBottomMargin = @nBottomMargin, nLeftMargin = @nLeftMargin, nRightMargin = @nRightMargin, sPageHeader = @sPageHeader, sPageFooter = @sPageFooter, bIsMiddle = @bIsMiddle, sPrintCaption = @sPrintCaption, sEndNotes = @sEndNotes, sPrintArea = @sPrintArea, bPrintCaption = @bPrintCaption, bPrintGrid = @bPrintGrid, bPrintColor = @bPrintColor, bPrintRowMark = @bPrintRowMark, bPrintColMark = @bPrintColMark, nPrintOrder = @nPrintOrder, nShowScale = @nShowScale, bIsShowGridLine = @bIsShowGridLine, bIsShowRowHeader = @bIsShowRowHeader, bIsShowColHeader = @bIsShowColHeader, bIsShowEditBar = @bIsShowEditBar, bIsShowCalc = @bIsShowCalc, bIsShowZero = @bIsShowZero, bIsShowCellType = @bIsShowCellType, bIsReturnDown = @bIsReturnDown, sSampleName = @sSampleName, sSampleAlias = @sSampleAlias, bIsBaseSample = @bIsBaseSample, bIsSuper = @bIsSuper, sSampleRelease = @sSampleRelease, bFitPages = @bFitPages, nPagesWidth = @nPagesWidth, nPagesTall = @nPagesTall, nHeaderMargin = @nHeaderMargin, nFooterMargin = @nFooterMargin, bCenterHoriz = @bCenterHoriz, bCenterVert = @bCenterVert, nFirstPageNumber = @nFirstPageNumber, bAutoPageNumber = @bAutoPageNumber, sOther1 = @sOther1, sOther2 = @sOther2, sOther3 = @sOther3 WHERE sPeriodId = @sPeriodID AND sTaskCode = @sTaskCode AND sSampleCode = @sSampleCode AND nSampleLevel = @nSampleLevel
ELSE
  INSERT INTO PeriodTable (sPeriodId, sTaskCode, sSampleCode, nSampleLevel, nSampleType, nSheetOrder, sDataCellsRange, nDecimalNum, sFloatRows, sFloatCols, nFixRows, nFixCols, nMaxRow, nMaxCol, bIsVertical, sScale, sPageSize, iPageNumType, nTopMargin, nBottomMargin, nLeftMargin, nRightMargin, sPageHeader, sPageFooter, bIsMiddle, sPrintCaption, sEndNotes, sPrintArea, bPrintCaption, bPrintGrid, bPrintColor, bPrintRowMark, bPrintColMark, nPrintOrder, nShowScale, bIsShowGridLine, bIsShowRowHeader, bIsShowColHeader, bIsShowEditBar, bIsShowCalc, bIsShowZero, bIsShowCellType, bIsReturnDown, sSampleName, sSampleAlias, bIsBaseSample, bIsSuper, sSampleRelease, bFitPages, nPagesWidth, nPagesTall, nHeaderMargin, nFooterMargin, bCenterHoriz, bCenterVert, nFirstPageNumber, bAutoPageNumber, sOther1, sOther2, sOther3) VALUES (@sPeriodID, @sTaskCode, @sSampleCode, @nSampleLevel, @nSampleType, @nSheetOrder, @sDataCellsRange, @nDecimalNum, @sFloatRows, @sFloatCols, @nFixRows, @nFixCols, @nMaxRow, @nMaxCol, @bIsVertical, @sScale, @sPageSize, @iPageNumType, @nTopMargin, @nBottomMargin, @nLeftMargin, @nRightMargin, @sPageHeader, @sPageFooter, @bIsMiddle, @sPrintCaption, @sEndNotes, @sPrintArea, @bPrintCaption, @bPrintGrid, @bPrintColor, @bPrintRowMark, @bPrintColMark, @nPrintOrder, @nShowScale, @bIsShowGridLine, @bIsShowRowHeader, @bIsShowColHeader, @bIsShowEditBar, @bIsShowCalc, @bIsShowZero, @bIsShowCellType, @bIsReturnDown, @sSampleName, @sSampleAlias, @bIsBaseSample, @bIsSuper, @sSampleRelease, @bFitPages, @nPagesWidth, @nPagesTall, @nHeaderMargin, @nFooterMargin, @bCenterHoriz, @bCenterVert, @nFirstPageNumber, @bAutoPageNumber, @sOther1, @sOther2, @sOther3)
IF NOT EXISTS (SELECT * FROM SampleTable WHERE sTaskCode = @sTaskCode AND sSampleCode = @sSampleCode AND nSampleLevel = @nSampleLevel)
  INSERT INTO SampleTable (sSampleCode, sTaskCode, sSampleName, nSampleLevel, nSheetOrder, bIsBaseSample, bIsSuper) VALUES (@sSampleCode, @sTaskCode, @sSampleName, @nSampleLevel, @nSheetOrder, @bIsBaseSample, @bIsSuper)
GO
CREATE PROCEDURE spModifyPeriodTableMode @sPeriodID varchar(10), @sTaskCode varchar(50), @sSampleCode varchar(50), @nSampleLevel int, @nRow int, @nCol int, @nContentType int, @sContent varchar(4000), @nHorizontalAlign int, @nVerticalAlign int, @bIsAutoWrap int, @sFontName varchar(20), @sFontCharSet varchar(20), @nFontSize int, @bIsBold int, @bIsItalic int, @bIsUnderline int, @bIsStrikeout int, @nFontColor int, @nFontOutline int, @bIsFontShadow int, @nLeftBorder int, @nRightBorder int, @nTopBorder int, @nBottomBorder int, @nBorderShadow int, @nLeftBorderColor int, @nRightBorderColor int, @nTopBorderColor int, @nBottomBorderColor int, @nPattern int, @nForeColor int, @nBackColor int, @sNumStyle varchar(255), @nColWidth int, @nRowHeight int, @nColSpan int, @nRowSpan int, @sUniteArea varchar(4000), @nMergeWidth int, @nMergeHeight int, @sBorder char(4), @sSelection varchar(4000)
AS
IF EXISTS (SELECT * FROM PeriodTableMode WHERE sPeriodID = @sPeriodID AND sTaskCode = @sTaskCode AND sSampleCode = @sSampleCode AND nSampleLevel = @nSampleLevel AND nRow = @nRow AND nCol = @nCol)
  UPDATE PeriodTableMode SET nContentType = @nContentType, sContent = @sContent, nHorizontalAlign = @nHorizontalAlign, nVerticalAlign = @nVerticalAlign, bIsAutoWrap = @bIsAutoWrap, sFontName = @sFontName, sFontCharSet = @sFontCharSet, nFontSize = @nFontSize, bIsBold = @bIsBold, bIsItalic = @bIsItalic, bIsUnderline = @bIsUnderline, bIsStrikeout = @bIsStrikeout, nFontColor = @nFontColor, nFontOutline = @nFontOutline, bIsFontShadow = @bIsFontShadow, nLeftBorder = @nLeftBorder, nRightBorder = @nRightBorder, nTopBorder = @nTopBorder, nBottomBorder = @nBottomBorder, nBorderShadow = @nBorderShadow, nLeftBorderColor = @nLeftBorderColor, nRightBorderColor = @nRightBorderColor, nTopBorderColor = @nTopBorderColor, nBottomBorderColor = @nBottomBorderColor, nPattern = @nPattern, nForeColor = @nForeColor, nBackColor = @nBackColor, sNumStyle = @sNumStyle, nColWidth = @nColWidth, nRowHeight = @nRowHeight, nColSpan = @nColSpan, nRowSpan = @nRowSpan, sUniteArea = @sUniteArea, nMergeWidth = @nMergeWidth, nMergeHeight = @nMergeHeight, sBorder = @sBorder, sSelection = @sSelection WHERE sPeriodID = @sPeriodID AND sTaskCode = @sTaskCode AND sSampleCode = @sSampleCode AND nSampleLevel = @nSampleLevel AND nRow = @nRow AND nCol = @nCol
ELSE
  INSERT INTO PeriodTableMode (sPeriodID, sTaskCode, sSampleCode, nSampleLevel, nRow, nCol, nContentType, sContent, nHorizontalAlign, nVerticalAlign, bIsAutoWrap, sFontName, sFontCharSet, nFontSize, bIsBold, bIsItalic, bIsUnderline, bIsStrikeout, nFontColor, nFontOutline, bIsFontShadow, nLeftBorder, nRightBorder, nTopBorder, nBottomBorder, nBorderShadow, nLeftBorderColor, nRightBorderColor, nTopBorderColor, nBottomBorderColor, nPattern, nForeColor, nBackColor, sNumStyle, nColWidth, nRowHeight, nColSpan, nRowSpan, sUniteArea, nMergeWidth, nMergeHeight, sBorder, sSelection) VALUES (@sPeriodID, @sTaskCode, @sSampleCode, @nSampleLevel, @nRow, @nCol, @nContentType, @sContent, @nHorizontalAlign, @nVerticalAlign, @bIsAutoWrap, @sFontName, @sFontCharSet, @nFontSize, @bIsBold, @bIsItalic, @bIsUnderline, @bIsStrikeout, @nFontColor, @nFontOutline, @bIsFontShadow, @nLeftBorder, @nRightBorder, @nTopBorder, @nBottomBorder, @nBorderShadow, @nLeftBorderColor, @nRightBorderColor, @nTopBorderColor, @nBottomBorderColor, @nPattern, @nForeColor, @nBackColor, @sNumStyle, @nColWidth, @nRowHeight, @nColSpan, @nRowSpan, @sUniteArea, @nMergeWidth, @nMergeHeight, @sBorder, @sSelection)
GO
CREATE PROCEDURE spInsertFormulas @nFormulaID int, @sPeriodID varchar(10), @sTaskCode varchar(50), @sSampleCode varchar(50), @nSampleLevel int, @nFormulaType int, @nRow int, @nCol int, @sTargetCode varchar(50), @nMotherID int, @sFormula varchar(4000), @sFormulaRemark varchar(4000), @sFormulaExplain varchar(4000), @sGetDLL varchar(100), @sGetFormula varchar(100), @sGetParameter varchar(255), @nOldID int, @nOperator int, @sFormulaSQL varchar(4000), @nSuperFormulaID int, @nFormulaOrder int, @sFormulaCode varchar(100), @sScope varchar(4000)
AS
INSERT INTO Formulas (nFormulaID, sPeriodId, sTaskCode, sSampleCode, nSampleLevel, nFormulaType, nRow, nCol, sTargetCode, nMotherID, sFormula, sFormulaRemark, sFormulaExplain, sGetDLL, sGetFormula, sGetParameter, nOldID, nOperator, sFormulaSQL, nSuperFormulaID, nFormulaOrder, sFormulaCode, sScope) VALUES (@nFormulaID, @sPeriodID, @sTaskCode, @sSampleCode, @nSampleLevel, @nFormulaType, @nRow, @nCol, @sTargetCode, @nMotherID, @sFormula, @sFormulaRemark, @sFormulaExplain, @sGetDLL, @sGetFormula, @sGetParameter, @nOldID, @nOperator, @sFormulaSQL, @nSuperFormulaID, @nFormulaOrder, @sFormulaCode, @sScope)
GO
CREATE PROCEDURE spUpdateFormulas @nFormulaID int, @sPeriodID varchar(10), @sTaskCode varchar(50), @sSampleCode varchar(50), @nSampleLevel int, @nFormulaType int, @nRow int, @nCol int, @sTargetCode varchar(50), @nMotherID int, @sFormula varchar(4000), @sFormulaRemark varchar(4000), @sFormulaExplain varchar(4000), @sGetDLL varchar(100), @sGetFormula varchar(100), @sGetParameter varchar(255), @nOldID int, @nOperator int, @sFormulaSQL varchar(4000), @nSuperFormulaID int, @nFormulaOrder int, @sFormulaCode varchar(100), @sScope varchar(4000)
AS
UPDATE Formulas SET sPeriodId = @sPeriodID, sTaskCode = @sTaskCode, sSampleCode = @sSampleCode, nSampleLevel = @nSampleLevel, nFormulaType = @nFormulaType, nRow = @nRow, nCol = @nCol, sTargetCode = @sTargetCode, nMotherID = @nMotherID, sFormula = @sFormula, sFormulaRemark = @sFormulaRemark, sFormulaExplain = @sFormulaExplain, sGetDLL = @sGetDLL, sGetFormula = @sGetFormula, sGetParameter = @sGetParameter, nOldID = @nOldID, nOperator = @nOperator, sFormulaSQL = @sFormulaSQL, nSuperFormulaID = @nSuperFormulaID, nFormulaOrder = @nFormulaOrder, sFormulaCode = @sFormulaCode, sScope = @sScope WHERE nFormulaID = @nFormulaID
GO
CREATE PROCEDURE spModifyFormulasAll @nFormulaID int, @sPeriodID varchar(10), @sTaskCode varchar(50), @sSampleCode varchar(50), @nSampleLevel int, @nFormulaType int, @nRow int, @nCol int, @sTargetCode varchar(50), @nMotherID int, @sFormula varchar(4000), @sFormulaRemark varchar(4000), @sFormulaExplain varchar(4000), @sGetDLL varchar(100), @sGetFormula varchar(100), @sGetParameter varchar(255), @nOldID int, @nOperator int, @sFormulaSQL varchar(4000), @nSuperFormulaID int, @nFormulaOrder int, @sFormulaCode varchar(100)
AS
IF EXISTS (SELECT * FROM Formulas WHERE nFormulaID = @nFormulaID)
  UPDATE Formulas SET sPeriodId = @sPeriodID, sTaskCode = @sTaskCode, sSampleCode = @sSampleCode, nSampleLevel = @nSampleLevel, nFormulaType = @nFormulaType, nRow = @nRow, nCol = @nCol, sTargetCode = @sTargetCode, nMotherID = @nMotherID, sFormula = @sFormula, sFormulaRemark = @sFormulaRemark, sFormulaExplain = @sFormulaExplain, sGetDLL = @sGetDLL, sGetFormula = @sGetFormula, sGetParameter = @sGetParameter, nOldID = @nOldID, nOperator = @nOperator, sFormulaSQL = @sFormulaSQL, nSuperFormulaID = @nSuperFormulaID, nFormulaOrder = @nFormulaOrder, sFormulaCode = @sFormulaCode WHERE nFormulaID = @nFormulaID
ELSE
  INSERT INTO Formulas (nFormulaID, sPeriodId, sTaskCode, sSampleCode, nSampleLevel, nFormulaType, nRow, nCol, sTargetCode, nMotherID, sFormula, sFormulaRemark, sFormulaExplain, sGetDLL, sGetFormula, sGetParameter, nOldID, nOperator, sFormulaSQL, nSuperFormulaID, nFormulaOrder, sFormulaCode) VALUES (@nFormulaID, @sPeriodID, @sTaskCode, @sSampleCode, @nSampleLevel, @nFormulaType, @nRow, @nCol, @sTargetCode, @nMotherID, @sFormula, @sFormulaRemark, @sFormulaExplain, @sGetDLL, @sGetFormula, @sGetParameter, @nOldID, @nOperator, @sFormulaSQL, @nSuperFormulaID, @nFormulaOrder, @sFormulaCode)
GO
CREATE PROCEDURE spModifyFormulas @nFormulaID int, @sPeriodID varchar(10), @sTaskCode varchar(50), @sSampleCode varchar(50), @nSampleLevel int, @nFormulaType int, @nRow int, @nCol int, @sTargetCode varchar(50), @nMotherID int, @sFormula varchar(4000), @sFormulaRemark varchar(4000), @sFormulaExplain varchar(4000), @sGetDLL varchar(100), @sGetFormula varchar(100), @sGetParameter varchar(255), @nOldID int, @sFormulaSQL varchar(4000), @nFormulaOrder int
AS
IF EXISTS (SELECT * FROM Formulas WHERE nFormulaID = @nFormulaID)
  UPDATE Formulas SET sPeriodId = @sPeriodID, sTaskCode = @sTaskCode, sSampleCode = @sSampleCode, nSampleLevel = @nSampleLevel, nFormulaType = @nFormulaType, nRow = @nRow, nCol = @nCol, sTargetCode = @sTargetCode, nMotherID = @nMotherID, sFormula = @sFormula, sFormulaRemark = @sFormulaRemark, sFormulaExplain = @sFormulaExplain, sGetDLL = @sGetDLL, sGetFormula = @sGetFormula, sGetParameter = @sGetParameter, nOldID = @nOldID, sFormulaSQL = @sFormulaSQL, nFormulaOrder = @nFormulaOrder WHERE nFormulaID = @nFormulaID
ELSE
  INSERT INTO Formulas (nFormulaID, sPeriodId, sTaskCode, sSampleCode, nSampleLevel, nFormulaType, nRow, nCol, sTargetCode, nMotherID, sFormula, sFormulaRemark, sFormulaExplain, sGetDLL, sGetFormula, sGetParameter, nOldID, sFormulaSQL, nFormulaOrder) VALUES (@nFormulaID, @sPeriodID, @sTaskCode, @sSampleCode, @nSampleLevel, @nFormulaType, @nRow, @nCol, @sTargetCode, @nMotherID, @sFormula, @sFormulaRemark, @sFormulaExplain, @sGetDLL, @sGetFormula, @sGetParameter, @nOldID, @sFormulaSQL, @nFormulaOrder)
GO
CREATE PROCEDURE spModifyFormulaGroup @nFormulaID int, @sPeriodID varchar(10), @sTaskCode varchar(50), @sSampleCode varchar(50), @nSampleLevel int, @nFormulaType int, @nRow int, @nCol int, @nGroup int
AS
IF EXISTS (SELECT * FROM FormulaGroup WHERE nFormulaID = @nFormulaID)
  UPDATE FormulaGroup SET sPeriodID = @sPeriodID, sTaskCode = @sTaskCode, sSampleCode = @sSampleCode, nSampleLevel = @nSampleLevel, nFormulaType = @nFormulaType, nRow = @nRow, nCol = @nCol, nGroup = @nGroup WHERE nFormulaID = @nFormulaID
ELSE
  INSERT INTO FormulaGroup (nFormulaID, sPeriodID, sTaskCode, sSampleCode, nSampleLevel, nFormulaType, nRow, nCol, nGroup) VALUES (@nFormulaID, @sPeriodID, @sTaskCode, @sSampleCode, @nSampleLevel, @nFormulaType, @nRow, @nCol, @nGroup)
GO
CREATE PROCEDURE spModifyTargetTable @sPeriodID varchar(10), @sTaskCode varchar(50), @sSampleCode varchar(50), @nSampleLevel int, @nRow int, @nCol int, @sTargetCode varchar(50), @nMoneyUnit int, @nDecimalNum int, @sDisplayFormat varchar(40), @nEnumDispStyle int, @nSumType int
AS
IF EXISTS (SELECT * FROM TargetTable WHERE sPeriodId = @sPeriodID AND sTaskCode = @sTaskCode AND sSampleCode = @sSampleCode AND nSampleLevel = @nSampleLevel AND nRow = @nRow AND nCol = @nCol)
  UPDATE TargetTable SET sTargetCode = @sTargetCode, nMoneyUnit = @nMoneyUnit, nDecimalNum = @nDecimalNum, sDisplayFormat = @sDisplayFormat, nEnumDispStyle = @nEnumDispStyle, nSumType = @nSumType WHERE sPeriodId = @sPeriodID AND sTaskCode = @sTaskCode AND sSampleCode = @sSampleCode AND nSampleLevel = @nSampleLevel AND nRow = @nRow AND nCol = @nCol
ELSE
  INSERT INTO TargetTable (sPeriodId, sTaskCode, sSampleCode, nSampleLevel, nRow, nCol, sTargetCode, nMoneyUnit, nDecimalNum, sDisplayFormat, nEnumDispStyle, nSumType) VALUES (@sPeriodID, @sTaskCode, @sSampleCode, @nSampleLevel, @nRow, @nCol, @sTargetCode, @nMoneyUnit, @nDecimalNum, @sDisplayFormat, @nEnumDispStyle, @nSumType)
GO
CREATE PROCEDURE spModifyTarget @sTargetClsCode varchar(50), @sTargetCode varchar(50), @nBrotherID int, @nLevel int, @sParentCode varchar(50), @bIsTarget int, @sTargetName varchar(255), @sTargetRemark varchar(255), @nDataType int, @nDataLength int, @bIsEnum int, @sEnumBigClsCode varchar(50), @sEnumClsCode varchar(50), @bIsSuper int, @sRemark varchar(255), @sAssistant varchar(50), @bIsStop int, @sTargetYear varchar(10)
AS
IF EXISTS (SELECT * FROM Target WHERE sTargetClsCode = @sTargetClsCode AND sTargetCode = @sTargetCode AND sTargetYear = @sTargetYear)
  UPDATE Target SET nBrotherID = @nBrotherID, nLevel = @nLevel, sParentCode = @sParentCode, bIsTarget = @bIsTarget, sTargetName = @sTargetName, sTargetRemark = @sTargetRemark, nDataType = @nDataType, nDataLength = @nDataLength, bIsEnum = @bIsEnum, sEnumBigClsCode = @sEnumBigClsCode, sEnumClsCode = @sEnumClsCode, bIsSuper = @bIsSuper, sRemark = @sRemark, sAssistant = @sAssistant, bIsStop = @bIsStop WHERE sTargetClsCode = @sTargetClsCode AND sTargetCode = @sTargetCode AND sTargetYear = @sTargetYear
ELSE
  INSERT INTO Target (sTargetClsCode, sTargetCode, nBrotherID, nLevel, sParentCode, bIsTarget, sTargetName, sTargetRemark, nDataType, nDataLength, bIsEnum, sEnumBigClsCode, sEnumClsCode, bIsSuper, sRemark, sAssistant, bIsStop, sTargetYear) VALUES (@sTargetClsCode, @sTargetCode, @nBrotherID, @nLevel, @sParentCode, @bIsTarget, @sTargetName, @sTargetRemark, @nDataType, @nDataLength, @bIsEnum, @sEnumBigClsCode, @sEnumClsCode, @bIsSuper, @sRemark, @sAssistant, @bIsStop, @sTargetYear)
GO
CREATE PROCEDURE spModifyTargetCls @sTargetClsCode varchar(50), @sTargetClsName varchar(100), @sCodeFormat varchar(80), @bIsSuper int, @sEnumBigClsCode varchar(50)
AS
IF EXISTS (SELECT * FROM TargetCls WHERE sTargetClsCode = @sTargetClsCode)
  UPDATE TargetCls SET sTargetClsName = @sTargetClsName, sCodeFormat = @sCodeFormat, bIsSuper = @bIsSuper, sEnumBigClsCode = @sEnumBigClsCode WHERE sTargetClsCode = @sTargetClsCode
ELSE
  INSERT INTO TargetCls (sTargetClsCode, sTargetClsName, sCodeFormat, bIsSuper, sEnumBigClsCode) VALUES (@sTargetClsCode, @sTargetClsName, @sCodeFormat, @bIsSuper, @sEnumBigClsCode)
GO
CREATE PROCEDURE spModifyTargetGrade @nTargetGradeID int, @sPeriodID varchar(10), @sTaskCode varchar(50), @nSampleLevel int, @sFormulaLeft varchar(4000), @sFormulaRight varchar(4000), @sRemark varchar(4000)
AS
IF EXISTS (SELECT * FROM TargetGrade WHERE nTargetGradeID = @nTargetGradeID)
  UPDATE TargetGrade SET sPeriodID = @sPeriodID, sTaskCode = @sTaskCode, nSampleLevel = @nSampleLevel, sFormulaLeft = @sFormulaLeft, sFormulaRight = @sFormulaRight, sRemark = @sRemark WHERE nTargetGradeID = @nTargetGradeID
ELSE
  INSERT INTO TargetGrade (nTargetGradeID, sPeriodID, sTaskCode, nSampleLevel, sFormulaLeft, sFormulaRight, sRemark) VALUES (@nTargetGradeID, @sPeriodID, @sTaskCode, @nSampleLevel, @sFormulaLeft, @sFormulaRight, @sRemark)
GO
CREATE PROCEDURE spModifyTargetRelation @nID int, @sTargetClsCode varchar(50), @sTargetYear varchar(10), @sTargetCode varchar(50), @sPreTargetCode varchar(50), @sValue varchar(50)
AS
IF EXISTS (SELECT * FROM TargetRelation WHERE nID = @nID)
  UPDATE TargetRelation SET sTargetClsCode = @sTargetClsCode, sTargetYear = @sTargetYear, sTargetCode = @sTargetCode, sPreTargetCode = @sPreTargetCode, sValue = @sValue WHERE nID = @nID
ELSE
  INSERT INTO TargetRelation (nID, sTargetClsCode, sTargetYear, sTargetCode, sPreTargetCode, sValue) VALUES (@nID, @sTargetClsCode, @sTargetYear, @sTargetCode, @sPreTargetCode, @sValue)
GO
CREATE PROCEDURE spModifySampleAndDeptLevel @sTaskCode varchar(50), @nSampleLevel int, @nDeptLevel int
AS
IF EXISTS (SELECT * FROM SampleAndDeptLevel WHERE sTaskCode = @sTaskCode AND nSampleLevel = @nSampleLevel)
  UPDATE SampleAndDeptLevel SET nDeptLevel = @nDeptLevel WHERE sTaskCode = @sTaskCode AND nSampleLevel = @nSampleLevel
ELSE
  INSERT INTO SampleAndDeptLevel (sTaskCode, nSampleLevel, nDeptLevel) VALUES (@sTaskCode, @nSampleLevel, @nDeptLevel)
GO
CREATE PROCEDURE spModifyLevelName @sTaskCode varchar(50), @nLevel int, @sLevelName varchar(60)
AS
IF EXISTS (SELECT * FROM LevelName WHERE sTaskCode = @sTaskCode AND nLevel = @nLevel)
  UPDATE LevelName SET sLevelName = @sLevelName WHERE sTaskCode = @sTaskCode AND nLevel = @nLevel
ELSE
  INSERT INTO LevelName (sTaskCode, nLevel, sLevelName) VALUES (@sTaskCode, @nLevel, @sLevelName)
GO
CREATE PROCEDURE spModifyLevelNameAll @sTaskCode varchar(50), @nLevel int, @sLevelName varchar(60), @nDeptLevel int
AS
IF EXISTS (SELECT * FROM LevelName WHERE sTaskCode = @sTaskCode AND nLevel = @nLevel)
  UPDATE LevelName SET sLevelName = @sLevelName, nDeptLevel = @nDeptLevel WHERE sTaskCode = @sTaskCode AND nLevel = @nLevel
ELSE
  INSERT INTO LevelName (sTaskCode, nLevel, sLevelName, nDeptLevel) VALUES (@sTaskCode, @nLevel, @sLevelName, @nDeptLevel)
GO
CREATE PROCEDURE spModifyPeriod @sPeriodID varchar(10), @nPeriodType int, @sPeriodName varchar(20)
AS
IF EXISTS (SELECT * FROM Period WHERE sPeriodID = @sPeriodID)
  UPDATE Period SET nPeriodType = @nPeriodType, sPeriodName = @sPeriodName WHERE sPeriodID = @sPeriodID
ELSE
  INSERT INTO Period (sPeriodID, nPeriodType, sPeriodName) VALUES (@sPeriodID, @nPeriodType, @sPeriodName)
GO
-- A new base sheet: the first parameter is its new code (DBAccess.GetNewID), the caller's code string is not kept.
CREATE PROCEDURE spAddNewBaseSampleTableInfo @nNewCode int, @sTaskCode varchar(50), @sCode varchar(50), @sSampleName varchar(60), @nSampleLevel int, @nParentID int, @bIsChange int, @bIsBaseSample int, @bIsStop int, @bIsSuper int
AS
INSERT INTO SampleTable (sSampleCode, sTaskCode, sSampleName, nSampleLevel, nParentID, bIsChange, bIsBaseSample, bIsStop, bIsSuper)
  VALUES (@nNewCode, @sTaskCode, @sSampleName, @nSampleLevel, @nParentID, @bIsChange, @bIsBaseSample, @bIsStop, @bIsSuper)
GO
CREATE PROCEDURE spModifySampleTable @sSampleCode varchar(50), @sTaskCode varchar(50), @sSampleName varchar(60), @nSampleLevel int, @bIsChange int, @bIsBaseSample int, @bIsStop int, @bIsSuper int
AS
IF EXISTS (SELECT * FROM SampleTable WHERE sSampleCode = @sSampleCode AND sTaskCode = @sTaskCode AND nSampleLevel = @nSampleLevel)
  UPDATE SampleTable SET sSampleName = @sSampleName, bIsChange = @bIsChange, bIsBaseSample = @bIsBaseSample, bIsStop = @bIsStop, bIsSuper = @bIsSuper WHERE sSampleCode = @sSampleCode AND sTaskCode = @sTaskCode AND nSampleLevel = @nSampleLevel
ELSE
  INSERT INTO SampleTable (sSampleCode, sTaskCode, sSampleName, nSampleLevel, bIsChange, bIsBaseSample, bIsStop, bIsSuper) VALUES (@sSampleCode, @sTaskCode, @sSampleName, @nSampleLevel, @bIsChange, @bIsBaseSample, @bIsStop, @bIsSuper)
GO
CREATE PROCEDURE spModifyTask @sTaskCode varchar(50), @sTaskName varchar(255), @sDeployUnitName varchar(255), @bIsCheckUp int, @sUnitClsCode varchar(50), @sTargetClsCode varchar(50), @bIsGradeBaseTable int, @bIsGradeStatTable int, @bIsStop int, @sDescription varchar(255), @bIsRelease int, @sRemark varchar(4000), @sEnumBigClsCode varchar(50), @bIsSuper int, @dTaskRelease datetime, @sPeriodType varchar(10), @sCheckCode varchar(200)
AS
IF EXISTS (SELECT * FROM Task WHERE sTaskCode = @sTaskCode)
  UPDATE Task SET sTaskName = @sTaskName, sDeployUnitName = @sDeployUnitName, bIsCheckUp = @bIsCheckUp, sUnitClsCode = @sUnitClsCode, sTargetClsCode = @sTargetClsCode, bIsGradeBaseTable = @bIsGradeBaseTable, bIsGradeStatTable = @bIsGradeStatTable, bIsStop = @bIsStop, sDescription = @sDescription, bIsRelease = @bIsRelease, sRemark = @sRemark, sEnumBigClsCode = @sEnumBigClsCode, bIsSuper = @bIsSuper, dTaskRelease = @dTaskRelease, sPeriodType = @sPeriodType, sCheckCode = @sCheckCode WHERE sTaskCode = @sTaskCode
ELSE
  INSERT INTO Task (sTaskCode, sTaskName, sDeployUnitName, bIsCheckUp, sUnitClsCode, sTargetClsCode, bIsGradeBaseTable, bIsGradeStatTable, bIsStop, sDescription, bIsRelease, sRemark, sEnumBigClsCode, bIsSuper, dTaskRelease, sPeriodType, sCheckCode) VALUES (@sTaskCode, @sTaskName, @sDeployUnitName, @bIsCheckUp, @sUnitClsCode, @sTargetClsCode, @bIsGradeBaseTable, @bIsGradeStatTable, @bIsStop, @sDescription, @bIsRelease, @sRemark, @sEnumBigClsCode, @bIsSuper, @dTaskRelease, @sPeriodType, @sCheckCode)
GO
-- Master data written by the imports.
CREATE PROCEDURE spModifyTrade @sTradeCode varchar(50), @nLevel int, @sParentCode varchar(50), @sTradeName varchar(100), @sAssistant varchar(100), @bIsSuper int
AS
IF EXISTS (SELECT * FROM Trade WHERE sTradeCode = @sTradeCode)
  UPDATE Trade SET nLevel = @nLevel, sParentCode = @sParentCode, sTradeName = @sTradeName, sAssistant = @sAssistant, bIsSuper = @bIsSuper WHERE sTradeCode = @sTradeCode
ELSE
  INSERT INTO Trade (sTradeCode, nLevel, sParentCode, sTradeName, sAssistant, bIsSuper) VALUES (@sTradeCode, @nLevel, @sParentCode, @sTradeName, @sAssistant, @bIsSuper)
GO
CREATE PROCEDURE spModifyDistrict @sDistrictCode varchar(50), @nLevel int, @sParentCode varchar(50), @sDistrictName varchar(100), @sAssistant varchar(100), @bIsSuper int
AS
IF EXISTS (SELECT * FROM District WHERE sDistrictCode = @sDistrictCode)
  UPDATE District SET nLevel = @nLevel, sParentCode = @sParentCode, sDistrictName = @sDistrictName, sAssistant = @sAssistant, bIsSuper = @bIsSuper WHERE sDistrictCode = @sDistrictCode
ELSE
  INSERT INTO District (sDistrictCode, nLevel, sParentCode, sDistrictName, sAssistant, bIsSuper) VALUES (@sDistrictCode, @nLevel, @sParentCode, @sDistrictName, @sAssistant, @bIsSuper)
GO
CREATE PROCEDURE spModifyUnit @nUnitID int, @sUnitName varchar(200), @bIsCurUnit int, @sTeleNumber varchar(50), @sEmail varchar(50), @sDistrictCode varchar(50), @sTradeCode varchar(50), @sAssistant varchar(200), @bHaveData int, @sUnitNameForShort varchar(200)
AS
IF EXISTS (SELECT * FROM Unit WHERE nUnitID = @nUnitID)
  UPDATE Unit SET sUnitName = @sUnitName, bIsCurUnit = @bIsCurUnit, sTeleNumber = @sTeleNumber, sEmail = @sEmail, sDistrictCode = @sDistrictCode, sTradeCode = @sTradeCode, sAssistant = @sAssistant, bHaveData = @bHaveData, sUnitNameForShort = @sUnitNameForShort WHERE nUnitID = @nUnitID
ELSE
  INSERT INTO Unit (nUnitID, sUnitName, bIsCurUnit, sTeleNumber, sEmail, sDistrictCode, sTradeCode, sAssistant, bHaveData, sUnitNameForShort) VALUES (@nUnitID, @sUnitName, @bIsCurUnit, @sTeleNumber, @sEmail, @sDistrictCode, @sTradeCode, @sAssistant, @bHaveData, @sUnitNameForShort)
GO
CREATE PROCEDURE spModifyUnitCls @sUnitClsCode varchar(50), @sUnitClsName varchar(255), @sUnitCodeRule varchar(100), @sRemark varchar(4000), @bIsSuper int, @sEnumBigClsCode varchar(50)
AS
IF EXISTS (SELECT * FROM UnitCls WHERE sUnitClsCode = @sUnitClsCode)
  UPDATE UnitCls SET sUnitClsName = @sUnitClsName, sUnitCodeRule = @sUnitCodeRule, sRemark = @sRemark, bIsSuper = @bIsSuper, sEnumBigClsCode = @sEnumBigClsCode WHERE sUnitClsCode = @sUnitClsCode
ELSE
  INSERT INTO UnitCls (sUnitClsCode, sUnitClsName, sUnitCodeRule, sRemark, bIsSuper, sEnumBigClsCode) VALUES (@sUnitClsCode, @sUnitClsName, @sUnitCodeRule, @sRemark, @bIsSuper, @sEnumBigClsCode)
IF OBJECT_ID('UA' + @sUnitClsCode) IS NULL EXEC ('CREATE TABLE [UA' + @sUnitClsCode + '] (sUnitCode varchar(50) PRIMARY KEY)')
GO
CREATE PROCEDURE spModifyUnitClsAndUnit @nUnitID int, @sUnitClsCode varchar(50), @sUnitCode varchar(50), @sParentCode varchar(50), @nLevel int, @bIsSuper int
AS
IF EXISTS (SELECT * FROM UnitClsAndUnit WHERE nUnitID = @nUnitID AND sUnitClsCode = @sUnitClsCode)
  UPDATE UnitClsAndUnit SET sUnitCode = @sUnitCode, sParentCode = @sParentCode, nLevel = @nLevel, bIsSuper = @bIsSuper WHERE nUnitID = @nUnitID AND sUnitClsCode = @sUnitClsCode
ELSE
  INSERT INTO UnitClsAndUnit (nUnitID, sUnitClsCode, sUnitCode, sParentCode, nLevel, bIsSuper) VALUES (@nUnitID, @sUnitClsCode, @sUnitCode, @sParentCode, @nLevel, @bIsSuper)
GO
CREATE PROCEDURE ModifyUnitClsAndUnit @nUnitID int, @sUnitClsCode varchar(50), @sUnitCode varchar(50), @sParentCode varchar(50), @nLevel int, @bIsStop int
AS
IF EXISTS (SELECT * FROM UnitClsAndUnit WHERE nUnitID = @nUnitID AND sUnitClsCode = @sUnitClsCode)
  UPDATE UnitClsAndUnit SET sUnitCode = @sUnitCode, sParentCode = @sParentCode, nLevel = @nLevel, bIsStop = @bIsStop WHERE nUnitID = @nUnitID AND sUnitClsCode = @sUnitClsCode
ELSE
  INSERT INTO UnitClsAndUnit (nUnitID, sUnitClsCode, sUnitCode, sParentCode, nLevel, bIsStop) VALUES (@nUnitID, @sUnitClsCode, @sUnitCode, @sParentCode, @nLevel, @bIsStop)
GO
CREATE PROCEDURE spModifyEnumBigCls @sEnumBigClsCode varchar(50), @sName varchar(255), @bIsSuper int
AS
IF EXISTS (SELECT * FROM EnumBigCls WHERE sEnumBigClsCode = @sEnumBigClsCode)
  UPDATE EnumBigCls SET sName = @sName, bIsSuper = @bIsSuper WHERE sEnumBigClsCode = @sEnumBigClsCode
ELSE
  INSERT INTO EnumBigCls (sEnumBigClsCode, sName, bIsSuper) VALUES (@sEnumBigClsCode, @sName, @bIsSuper)
GO
CREATE PROCEDURE spModifyEnumCls @sEnumBigClsCode varchar(50), @sEnumClsCode varchar(50), @sEnumClsValue varchar(100), @sCodeFormat varchar(80), @sDescription varchar(255), @bIsSuper int
AS
IF EXISTS (SELECT * FROM EnumCls WHERE sEnumBigClsCode = @sEnumBigClsCode AND sEnumClsCode = @sEnumClsCode)
  UPDATE EnumCls SET sEnumClsValue = @sEnumClsValue, sCodeFormat = @sCodeFormat, sDescription = @sDescription, bIsSuper = @bIsSuper WHERE sEnumBigClsCode = @sEnumBigClsCode AND sEnumClsCode = @sEnumClsCode
ELSE
  INSERT INTO EnumCls (sEnumBigClsCode, sEnumClsCode, sEnumClsValue, sCodeFormat, sDescription, bIsSuper) VALUES (@sEnumBigClsCode, @sEnumClsCode, @sEnumClsValue, @sCodeFormat, @sDescription, @bIsSuper)
EXEC CreateEnumAppendTable @sEnumBigClsCode, @sEnumClsCode
GO
CREATE PROCEDURE spModifyEnum @sEnumBigClsCode varchar(50), @sEnumClsCode varchar(50), @sEnumCode varchar(50), @sEnumValue varchar(160), @sParentCode varchar(50), @nLevel int, @sEnumDispValue varchar(255), @bIsSuper int, @bIsStop int, @sEnumWholeValue varchar(2000)
AS
IF EXISTS (SELECT * FROM Enum WHERE sEnumBigClsCode = @sEnumBigClsCode AND sEnumClsCode = @sEnumClsCode AND sEnumCode = @sEnumCode)
  UPDATE Enum SET sEnumValue = @sEnumValue, sParentCode = @sParentCode, nLevel = @nLevel, sEnumDispValue = @sEnumDispValue, bIsSuper = @bIsSuper, bIsStop = @bIsStop, sEnumWholeValue = @sEnumWholeValue WHERE sEnumBigClsCode = @sEnumBigClsCode AND sEnumClsCode = @sEnumClsCode AND sEnumCode = @sEnumCode
ELSE
  INSERT INTO Enum (sEnumBigClsCode, sEnumClsCode, sEnumCode, sEnumValue, sParentCode, nLevel, sEnumDispValue, bIsSuper, bIsStop, sEnumWholeValue) VALUES (@sEnumBigClsCode, @sEnumClsCode, @sEnumCode, @sEnumValue, @sParentCode, @nLevel, @sEnumDispValue, @bIsSuper, @bIsStop, @sEnumWholeValue)
GO
-- The sheets (templates, cells, targets) of a level and period copied to another level and period ('-1' keeps a temporary copy).
CREATE PROCEDURE CopySheets @sTaskCode varchar(50), @nSrcLevel int, @sSrcPeriodID varchar(10), @nDstLevel int, @sDstPeriodID varchar(10)
AS
DELETE FROM PeriodTable WHERE sTaskCode = @sTaskCode AND nSampleLevel = @nDstLevel AND sPeriodId = @sDstPeriodID
DELETE FROM PeriodTableMode WHERE sTaskCode = @sTaskCode AND nSampleLevel = @nDstLevel AND sPeriodId = @sDstPeriodID
DELETE FROM TargetTable WHERE sTaskCode = @sTaskCode AND nSampleLevel = @nDstLevel AND sPeriodId = @sDstPeriodID
INSERT INTO PeriodTable (sPeriodId, sTaskCode, sSampleCode, nSampleLevel, nSampleType, nSheetOrder, sDataCellsRange, nDecimalNum, sFloatRows, sFloatCols, nFixRows, nFixCols, nMaxRow, nMaxCol, bIsVertical, sScale, sPageSize, iPageNumType, nTopMargin, nBottomMargin, nLeftMargin, nRightMargin, sPageHeader, sPageFooter, bIsMiddle, sPrintCaption, sEndNotes, sPrintArea, bPrintCaption, bPrintGrid, bPrintColor, bPrintRowMark, bPrintColMark, nPrintOrder, nShowScale, bIsShowGridLine, bIsShowRowHeader, bIsShowColHeader, bIsShowEditBar, bIsShowCalc, bIsShowZero, bIsShowCellType, bIsReturnDown, sSampleName, sSampleAlias, bIsBaseSample, bIsSuper, sSampleRelease, bFitPages, nPagesWidth, nPagesTall, nHeaderMargin, nFooterMargin, bCenterHoriz, bCenterVert, nFirstPageNumber, bAutoPageNumber, sOther1, sOther2, sOther3) SELECT @sDstPeriodID, sTaskCode, sSampleCode, @nDstLevel, nSampleType, nSheetOrder, sDataCellsRange, nDecimalNum, sFloatRows, sFloatCols, nFixRows, nFixCols, nMaxRow, nMaxCol, bIsVertical, sScale, sPageSize, iPageNumType, nTopMargin, nBottomMargin, nLeftMargin, nRightMargin, sPageHeader, sPageFooter, bIsMiddle, sPrintCaption, sEndNotes, sPrintArea, bPrintCaption, bPrintGrid, bPrintColor, bPrintRowMark, bPrintColMark, nPrintOrder, nShowScale, bIsShowGridLine, bIsShowRowHeader, bIsShowColHeader, bIsShowEditBar, bIsShowCalc, bIsShowZero, bIsShowCellType, bIsReturnDown, sSampleName, sSampleAlias, bIsBaseSample, bIsSuper, sSampleRelease, bFitPages, nPagesWidth, nPagesTall, nHeaderMargin, nFooterMargin, bCenterHoriz, bCenterVert, nFirstPageNumber, bAutoPageNumber, sOther1, sOther2, sOther3 FROM PeriodTable WHERE sTaskCode = @sTaskCode AND nSampleLevel = @nSrcLevel AND sPeriodId = @sSrcPeriodID
INSERT INTO PeriodTableMode (sPeriodID, sTaskCode, sSampleCode, nSampleLevel, nRow, nCol, nContentType, sContent, nHorizontalAlign, nVerticalAlign, bIsAutoWrap, sFontName, sFontCharSet, nFontSize, bIsBold, bIsItalic, bIsUnderline, bIsStrikeout, nFontColor, nFontOutline, bIsFontShadow, nLeftBorder, nRightBorder, nTopBorder, nBottomBorder, nBorderShadow, nLeftBorderColor, nRightBorderColor, nTopBorderColor, nBottomBorderColor, nPattern, nForeColor, nBackColor, sNumStyle, nColWidth, nRowHeight, nColSpan, nRowSpan, sUniteArea, nMergeWidth, nMergeHeight, sBorder, sSelection) SELECT @sDstPeriodID, sTaskCode, sSampleCode, @nDstLevel, nRow, nCol, nContentType, sContent, nHorizontalAlign, nVerticalAlign, bIsAutoWrap, sFontName, sFontCharSet, nFontSize, bIsBold, bIsItalic, bIsUnderline, bIsStrikeout, nFontColor, nFontOutline, bIsFontShadow, nLeftBorder, nRightBorder, nTopBorder, nBottomBorder, nBorderShadow, nLeftBorderColor, nRightBorderColor, nTopBorderColor, nBottomBorderColor, nPattern, nForeColor, nBackColor, sNumStyle, nColWidth, nRowHeight, nColSpan, nRowSpan, sUniteArea, nMergeWidth, nMergeHeight, sBorder, sSelection FROM PeriodTableMode WHERE sTaskCode = @sTaskCode AND nSampleLevel = @nSrcLevel AND sPeriodId = @sSrcPeriodID
INSERT INTO TargetTable (sPeriodId, sTaskCode, sSampleCode, nSampleLevel, nRow, nCol, sTargetCode, nMoneyUnit, nDecimalNum, sDisplayFormat, nEnumDispStyle, nSumType) SELECT @sDstPeriodID, sTaskCode, sSampleCode, @nDstLevel, nRow, nCol, sTargetCode, nMoneyUnit, nDecimalNum, sDisplayFormat, nEnumDispStyle, nSumType FROM TargetTable WHERE sTaskCode = @sTaskCode AND nSampleLevel = @nSrcLevel AND sPeriodId = @sSrcPeriodID
GO
CREATE PROCEDURE spUpdatePeriodTable @sSrcPeriodID varchar(10), @sDstPeriodID varchar(10), @sTaskCode varchar(50), @nSampleLevel int, @nSampleType int
AS
EXEC CopySheets @sTaskCode, @nSampleLevel, @sSrcPeriodID, @nSampleLevel, @sDstPeriodID
GO
CREATE PROCEDURE AddPeriodIDModel @sDstPeriodID varchar(10), @sSrcPeriodID varchar(10), @sTaskCode varchar(50), @nSampleLevel int, @nSampleType int
AS
EXEC CopySheets @sTaskCode, @nSampleLevel, @sSrcPeriodID, @nSampleLevel, @sDstPeriodID
GO
CREATE PROCEDURE CopySampleToTemp @sTaskCode varchar(50), @nSampleLevel int, @sSrcPeriodID varchar(10)
AS
EXEC CopySheets @sTaskCode, @nSampleLevel, @sSrcPeriodID, @nSampleLevel, '-1'
GO
CREATE PROCEDURE spCopyTempSampleToActive @sTaskCode varchar(50), @nSampleLevel int, @sSrcPeriodID varchar(10), @sDstPeriodID varchar(10), @bIsBaseSample int
AS
EXEC CopySheets @sTaskCode, @nSampleLevel, @sSrcPeriodID, @nSampleLevel, @sDstPeriodID
GO
CREATE PROCEDURE spCopyHignLevelSampleTableInfo @sPeriodID varchar(10), @sDstPeriodID varchar(10), @sTaskCode varchar(50), @nHighLevel int, @nLowLevel int, @nSampleType int
AS
EXEC CopySheets @sTaskCode, @nHighLevel, @sPeriodID, @nLowLevel, @sDstPeriodID
GO
-- Deletes and changes of sheets, their rows and periods.
CREATE PROCEDURE spDeletePeriodTable @sPeriodID varchar(10), @sTaskCode varchar(50), @sSampleCode varchar(50), @nSampleLevel int
AS
DELETE FROM PeriodTable WHERE sPeriodId = @sPeriodID AND sTaskCode = @sTaskCode AND sSampleCode = @sSampleCode AND nSampleLevel = @nSampleLevel
DELETE FROM PeriodTableMode WHERE sPeriodId = @sPeriodID AND sTaskCode = @sTaskCode AND sSampleCode = @sSampleCode AND nSampleLevel = @nSampleLevel
DELETE FROM TargetTable WHERE sPeriodId = @sPeriodID AND sTaskCode = @sTaskCode AND sSampleCode = @sSampleCode AND nSampleLevel = @nSampleLevel
DELETE FROM Formulas WHERE sPeriodId = @sPeriodID AND sTaskCode = @sTaskCode AND sSampleCode = @sSampleCode AND nSampleLevel = @nSampleLevel
GO
CREATE PROCEDURE spDeleteSampleTable @sTaskCode varchar(50), @sSampleCode varchar(50), @nSampleLevel int
AS
DELETE FROM PeriodTable WHERE sTaskCode = @sTaskCode AND sSampleCode = @sSampleCode AND nSampleLevel = @nSampleLevel
DELETE FROM PeriodTableMode WHERE sTaskCode = @sTaskCode AND sSampleCode = @sSampleCode AND nSampleLevel = @nSampleLevel
DELETE FROM TargetTable WHERE sTaskCode = @sTaskCode AND sSampleCode = @sSampleCode AND nSampleLevel = @nSampleLevel
DELETE FROM Formulas WHERE sTaskCode = @sTaskCode AND sSampleCode = @sSampleCode AND nSampleLevel = @nSampleLevel
DELETE FROM SampleTable WHERE sTaskCode = @sTaskCode AND sSampleCode = @sSampleCode AND nSampleLevel = @nSampleLevel
GO
CREATE PROCEDURE spDeleteTableInfo @sTaskCode varchar(50), @sSampleCode varchar(50), @nSampleLevel int, @bIsBaseSample int
AS
DELETE FROM PeriodTable WHERE sTaskCode = @sTaskCode AND sSampleCode = @sSampleCode AND nSampleLevel = @nSampleLevel
DELETE FROM PeriodTableMode WHERE sTaskCode = @sTaskCode AND sSampleCode = @sSampleCode AND nSampleLevel = @nSampleLevel
DELETE FROM TargetTable WHERE sTaskCode = @sTaskCode AND sSampleCode = @sSampleCode AND nSampleLevel = @nSampleLevel
DELETE FROM Formulas WHERE sTaskCode = @sTaskCode AND sSampleCode = @sSampleCode AND nSampleLevel = @nSampleLevel
DELETE FROM SampleTable WHERE sTaskCode = @sTaskCode AND sSampleCode = @sSampleCode AND nSampleLevel = @nSampleLevel
GO
CREATE PROCEDURE AddRowForPeriodTable @sPeriodId varchar(10), @sTaskCode varchar(50), @sSampleCode varchar(50), @nSampleLevel int, @nRow int, @nRowCount int, @sNumberCols varchar(1000), @sNumberValues varchar(1000), @sCharCols varchar(1000)
AS
UPDATE PeriodTableMode SET nRow = nRow + @nRowCount WHERE sPeriodId = @sPeriodId AND sTaskCode = @sTaskCode AND sSampleCode = @sSampleCode AND nSampleLevel = @nSampleLevel AND nRow >= @nRow
UPDATE TargetTable SET nRow = nRow + @nRowCount WHERE sPeriodId = @sPeriodId AND sTaskCode = @sTaskCode AND sSampleCode = @sSampleCode AND nSampleLevel = @nSampleLevel AND nRow >= @nRow
UPDATE Formulas SET nRow = nRow + @nRowCount WHERE sPeriodId = @sPeriodId AND sTaskCode = @sTaskCode AND sSampleCode = @sSampleCode AND nSampleLevel = @nSampleLevel AND nRow >= @nRow
UPDATE PeriodTable SET nMaxRow = nMaxRow + @nRowCount WHERE sPeriodId = @sPeriodId AND sTaskCode = @sTaskCode AND sSampleCode = @sSampleCode AND nSampleLevel = @nSampleLevel
GO
CREATE PROCEDURE DeleteRowForPeriodTable @sPeriodId varchar(10), @sTaskCode varchar(50), @sSampleCode varchar(50), @nSampleLevel int, @nRow int
AS
DELETE FROM PeriodTableMode WHERE sPeriodId = @sPeriodId AND sTaskCode = @sTaskCode AND sSampleCode = @sSampleCode AND nSampleLevel = @nSampleLevel AND nRow = @nRow
UPDATE PeriodTableMode SET nRow = nRow - 1 WHERE sPeriodId = @sPeriodId AND sTaskCode = @sTaskCode AND sSampleCode = @sSampleCode AND nSampleLevel = @nSampleLevel AND nRow > @nRow
DELETE FROM TargetTable WHERE sPeriodId = @sPeriodId AND sTaskCode = @sTaskCode AND sSampleCode = @sSampleCode AND nSampleLevel = @nSampleLevel AND nRow = @nRow
UPDATE TargetTable SET nRow = nRow - 1 WHERE sPeriodId = @sPeriodId AND sTaskCode = @sTaskCode AND sSampleCode = @sSampleCode AND nSampleLevel = @nSampleLevel AND nRow > @nRow
DELETE FROM Formulas WHERE sPeriodId = @sPeriodId AND sTaskCode = @sTaskCode AND sSampleCode = @sSampleCode AND nSampleLevel = @nSampleLevel AND nRow = @nRow
UPDATE Formulas SET nRow = nRow - 1 WHERE sPeriodId = @sPeriodId AND sTaskCode = @sTaskCode AND sSampleCode = @sSampleCode AND nSampleLevel = @nSampleLevel AND nRow > @nRow
UPDATE PeriodTable SET nMaxRow = nMaxRow - 1 WHERE sPeriodId = @sPeriodId AND sTaskCode = @sTaskCode AND sSampleCode = @sSampleCode AND nSampleLevel = @nSampleLevel
GO
CREATE PROCEDURE spModifyCharCellOfPeriodTable @sPeriodId varchar(10), @sTaskCode varchar(50), @sSampleCode varchar(50), @nSampleLevel int, @nRow int, @nCol int, @bIsAdd int
AS
-- a character cell (content type 2) is added or turned back into a number cell
UPDATE PeriodTableMode SET nContentType = CASE WHEN @bIsAdd = 1 THEN 2 ELSE 0 END WHERE sPeriodId = @sPeriodId AND sTaskCode = @sTaskCode AND sSampleCode = @sSampleCode AND nSampleLevel = @nSampleLevel AND nRow = @nRow AND nCol = @nCol
GO
CREATE PROCEDURE spUpdatePeriodTablesOther1 @sTaskCode varchar(50), @nSampleLevel int, @sPeriodId varchar(10), @sSampleCode varchar(50), @sOther1 varchar(4000)
AS
UPDATE PeriodTable SET sOther1 = @sOther1 WHERE sPeriodId = @sPeriodId AND sTaskCode = @sTaskCode AND sSampleCode = @sSampleCode AND nSampleLevel = @nSampleLevel
GO
CREATE PROCEDURE UpdatePeriodID @newPeriodID varchar(10), @sTaskCode varchar(50), @nSampleLevel int
AS
-- the sheets kept under the temporary period '-1' take the new period
UPDATE PeriodTable SET sPeriodId = @newPeriodID WHERE sTaskCode = @sTaskCode AND nSampleLevel = @nSampleLevel AND sPeriodId = '-1'
UPDATE PeriodTableMode SET sPeriodId = @newPeriodID WHERE sTaskCode = @sTaskCode AND nSampleLevel = @nSampleLevel AND sPeriodId = '-1'
UPDATE TargetTable SET sPeriodId = @newPeriodID WHERE sTaskCode = @sTaskCode AND nSampleLevel = @nSampleLevel AND sPeriodId = '-1'
UPDATE Formulas SET sPeriodId = @newPeriodID WHERE sTaskCode = @sTaskCode AND nSampleLevel = @nSampleLevel AND sPeriodId = '-1'
GO
CREATE PROCEDURE DeleteTaskTableInfo @sTaskCode varchar(50), @sPeriodID varchar(10), @nSampleLevel int
AS
DELETE FROM PeriodTable WHERE sTaskCode = @sTaskCode AND sPeriodId = @sPeriodID AND nSampleLevel = @nSampleLevel
DELETE FROM PeriodTableMode WHERE sTaskCode = @sTaskCode AND sPeriodId = @sPeriodID AND nSampleLevel = @nSampleLevel
DELETE FROM TargetTable WHERE sTaskCode = @sTaskCode AND sPeriodId = @sPeriodID AND nSampleLevel = @nSampleLevel
DELETE FROM Formulas WHERE sTaskCode = @sTaskCode AND sPeriodId = @sPeriodID AND nSampleLevel = @nSampleLevel
DELETE FROM TargetGrade WHERE sTaskCode = @sTaskCode AND sPeriodId = @sPeriodID AND nSampleLevel = @nSampleLevel
SELECT @@ROWCOUNT AS nCount
GO
CREATE PROCEDURE ConvertVTs @sTaskCode varchar(50), @sPeriodID varchar(10), @nSampleLevel int, @oleVts image, @bIsBaseSample int, @bUseTarget int
AS
DELETE FROM SampleTableVts WHERE sTaskCode = @sTaskCode AND sPeriodId = @sPeriodID AND nSampleLevel = @nSampleLevel AND bIsBaseSample = @bIsBaseSample
INSERT INTO SampleTableVts (sTaskCode, sPeriodId, nSampleLevel, oleVts, bIsBaseSample, bUseTarget) VALUES (@sTaskCode, @sPeriodID, @nSampleLevel, @oleVts, @bIsBaseSample, @bUseTarget)
SELECT '0' AS ReturnBz
GO
CREATE PROCEDURE ModifyPeriodTableDoc @sTaskCode varchar(50), @sPeriodId varchar(10), @nSampleLevel int, @sSampleCode varchar(50), @sUnitCode varchar(50), @sDocName varchar(255), @oleDocument image
AS
DELETE FROM PeriodTableDoc WHERE sTaskCode = @sTaskCode AND sPeriodID = @sPeriodId AND nSampleLevel = @nSampleLevel AND sUnitCode = @sUnitCode AND sDocName = @sDocName
INSERT INTO PeriodTableDoc (ID, sTaskCode, sPeriodID, nSampleLevel, sSampleCode, sUnitCode, sDocName, oleDocument)
  SELECT isnull(MAX(ID), 0) + 1, @sTaskCode, @sPeriodId, @nSampleLevel, @sSampleCode, @sUnitCode, @sDocName, @oleDocument FROM PeriodTableDoc
SELECT '0' AS ReturnBz
GO
-- Formulas, targets of sheets, grades, levels and periods.
CREATE PROCEDURE spDeleteFormula @sTaskCode varchar(50), @sPeriodID varchar(10), @nSampleLevel int, @nFormulaType int
AS
DELETE FROM Formulas WHERE sTaskCode = @sTaskCode AND sPeriodId = @sPeriodID AND nSampleLevel = @nSampleLevel AND nFormulaType = @nFormulaType
GO
CREATE PROCEDURE spDeleteTargetTable @sPeriodID varchar(10), @sTaskCode varchar(50), @sSampleCode varchar(50), @nSampleLevel int, @nRow int, @nCol int
AS
DELETE FROM TargetTable WHERE sPeriodId = @sPeriodID AND sTaskCode = @sTaskCode AND sSampleCode = @sSampleCode AND nSampleLevel = @nSampleLevel AND nRow = @nRow AND nCol = @nCol
GO
CREATE PROCEDURE spUpdateTargetTablenRownColsTargetCode @sPeriodID varchar(10), @sTaskCode varchar(50), @sSampleCode varchar(50), @nSampleLevel int, @nRow int, @nCol int, @sTargetCode varchar(50), @nMoneyUnit int, @nDecimalNum int, @sDisplayFormat varchar(40), @nEnumDispStyle int, @nSumType int, @nNewRow int, @nNewCol int, @sNewTargetCode varchar(50)
AS
UPDATE TargetTable SET nRow = @nNewRow, nCol = @nNewCol, sTargetCode = @sNewTargetCode, nMoneyUnit = @nMoneyUnit, nDecimalNum = @nDecimalNum, sDisplayFormat = @sDisplayFormat, nEnumDispStyle = @nEnumDispStyle, nSumType = @nSumType
  WHERE sPeriodId = @sPeriodID AND sTaskCode = @sTaskCode AND sSampleCode = @sSampleCode AND nSampleLevel = @nSampleLevel AND nRow = @nRow AND nCol = @nCol AND sTargetCode = @sTargetCode
GO
CREATE PROCEDURE spUpdateTargetGrade @sTaskCode varchar(50), @nSampleLevel int, @sSrcPeriodID varchar(10), @sDstPeriodID varchar(10)
AS
DELETE FROM TargetGrade WHERE sTaskCode = @sTaskCode AND nSampleLevel = @nSampleLevel AND sPeriodID = @sDstPeriodID
INSERT INTO TargetGrade (nTargetGradeID, sPeriodID, sTaskCode, nSampleLevel, sFormulaLeft, sFormulaRight, sRemark) SELECT nTargetGradeID, @sDstPeriodID, sTaskCode, nSampleLevel, sFormulaLeft, sFormulaRight, sRemark FROM TargetGrade WHERE sTaskCode = @sTaskCode AND nSampleLevel = @nSampleLevel AND sPeriodID = @sSrcPeriodID
GO
CREATE PROCEDURE TargetStatusActivated @sTargetClsCode varchar(50), @sTaskCode varchar(50), @sTargetYear varchar(10)
AS
DELETE FROM TargetStatus WHERE sTargetClsCode = @sTargetClsCode AND sTaskCode = @sTaskCode AND sTargetYear = @sTargetYear
INSERT INTO TargetStatus (sTargetClsCode, sTargetYear, nTargetStatus, sTaskCode) VALUES (@sTargetClsCode, @sTargetYear, 1, @sTaskCode)
GO
CREATE PROCEDURE spHasTarget @sTargetYear varchar(10)
AS
SELECT * FROM Target WHERE sTargetYear = @sTargetYear
GO
CREATE PROCEDURE CreateNewYearTarget @sTaskCode varchar(50), @sTargetYear varchar(10), @nSampleLevel int, @nbn int
AS
-- the targets of the task's target class, of the last year before the new one, are copied into the new year
DECLARE @sCls varchar(50), @sLast varchar(10)
SELECT @sCls = sTargetClsCode FROM Task WHERE sTaskCode = @sTaskCode
SELECT @sLast = MAX(sTargetYear) FROM Target WHERE sTargetClsCode = @sCls AND sTargetYear < @sTargetYear
IF @sLast IS NULL OR EXISTS (SELECT * FROM Target WHERE sTargetClsCode = @sCls AND sTargetYear = @sTargetYear) RETURN
INSERT INTO Target (sTargetClsCode, sTargetCode, sTargetYear, nTargetClsID, nBrotherID, nLevel, sParentCode, bIsTarget, sTargetName, sTargetRemark, nDataType, nDataLength, bIsEnum, sEnumBigClsCode, sEnumClsCode, bIsSuper, sRemark, sAssistant, bIsStop) SELECT sTargetClsCode, sTargetCode, @sTargetYear, nTargetClsID, nBrotherID, nLevel, sParentCode, bIsTarget, sTargetName, sTargetRemark, nDataType, nDataLength, bIsEnum, sEnumBigClsCode, sEnumClsCode, bIsSuper, sRemark, sAssistant, bIsStop FROM Target WHERE sTargetClsCode = @sCls AND sTargetYear = @sLast
GO
CREATE PROCEDURE IfExistTarget @sPeriodID varchar(10), @sTaskCode varchar(50), @nSampleLevel int
AS
UPDATE SampleTableVts SET bUseTarget = CASE WHEN EXISTS (SELECT * FROM TargetTable T WHERE T.sTaskCode = @sTaskCode AND T.sPeriodId = @sPeriodID AND T.nSampleLevel = @nSampleLevel) THEN 1 ELSE 0 END
  WHERE sTaskCode = @sTaskCode AND sPeriodId = @sPeriodID AND nSampleLevel = @nSampleLevel
GO
CREATE PROCEDURE VirtualTarget @sPeriodID varchar(10), @sTaskCode varchar(50), @nSampleLevel int
AS
-- sheet cells without a target get no target row: those placed on a missing target code are removed
DELETE FROM TargetTable WHERE sTaskCode = @sTaskCode AND sPeriodId = @sPeriodID AND nSampleLevel = @nSampleLevel
  AND sTargetCode NOT IN (SELECT sTargetCode FROM Target)
GO
CREATE PROCEDURE spReplaceTableStatus @sTaskCode varchar(50), @nSampleLevel int
AS
DELETE FROM Status WHERE sTaskCode = @sTaskCode AND nLevel = @nSampleLevel
GO
-- Queries for the client.
CREATE PROCEDURE spQueryLevelName @sTaskCode varchar(50)
AS
SELECT * FROM LevelName WHERE sTaskCode = @sTaskCode ORDER BY nLevel
GO
CREATE PROCEDURE spQueryDeptOfTask @sTaskCode varchar(50)
AS
SELECT * FROM SampleAndDeptLevel WHERE sTaskCode = @sTaskCode ORDER BY nSampleLevel
GO
CREATE PROCEDURE spQueryUnitLevel @sTaskCode varchar(50)
AS
SELECT DISTINCT nDeptLevel FROM SampleAndDeptLevel WHERE sTaskCode = @sTaskCode ORDER BY nDeptLevel
GO
CREATE PROCEDURE spQueryPeriodYear @sTaskCode varchar(50), @nSampleLevel int
AS
SELECT DISTINCT substring(sPeriodId, 1, 4) AS sYear FROM PeriodTable WHERE sTaskCode = @sTaskCode AND nSampleLevel = @nSampleLevel AND sPeriodId <> '-1' ORDER BY 1
GO
CREATE PROCEDURE spQueryPeriodYear1 @sTaskCode varchar(50)
AS
SELECT DISTINCT substring(sPeriodId, 1, 4) AS sYear FROM PeriodTable WHERE sTaskCode = @sTaskCode AND sPeriodId <> '-1' ORDER BY 1
GO
CREATE PROCEDURE spQueryPeriodYears @sTaskCode varchar(50)
AS
SELECT DISTINCT substring(sPeriodId, 1, 4) AS sYear FROM PeriodTable WHERE sTaskCode = @sTaskCode AND sPeriodId <> '-1' ORDER BY 1
GO
CREATE PROCEDURE spQueryPeriodOfTask @sTaskCode varchar(50), @nSampleLevel int, @nSampleLevel2 int
AS
SELECT DISTINCT A.sPeriodID, A.sPeriodName FROM Period A INNER JOIN PeriodTable B ON A.sPeriodID = B.sPeriodId WHERE B.sTaskCode = @sTaskCode AND B.nSampleLevel IN (@nSampleLevel, @nSampleLevel2) ORDER BY A.sPeriodID
GO
CREATE PROCEDURE GetSampleTableModelPeriod @sTaskCode varchar(50), @nSampleLevel int, @bIsBaseSample int
AS
SELECT DISTINCT sPeriodId FROM PeriodTable WHERE sTaskCode = @sTaskCode AND nSampleLevel = @nSampleLevel AND bIsBaseSample = @bIsBaseSample ORDER BY sPeriodId
GO
CREATE PROCEDURE SelectPeriod @sTaskCode varchar(50), @nSampleLevel int, @sPeriodID varchar(10), @bIsBaseSample int
AS
SELECT * FROM PeriodTable WHERE sTaskCode = @sTaskCode AND nSampleLevel = @nSampleLevel AND sPeriodId = @sPeriodID AND bIsBaseSample = @bIsBaseSample ORDER BY nSheetOrder
GO
CREATE PROCEDURE spQueryAvailableBaseSampleLevel @sTaskCode varchar(50), @sPeriodID varchar(10), @bIsBaseSample int
AS
SELECT DISTINCT nSampleLevel FROM PeriodTable WHERE sTaskCode = @sTaskCode AND sPeriodId = @sPeriodID AND bIsBaseSample = @bIsBaseSample ORDER BY nSampleLevel
GO
CREATE PROCEDURE spQueryAvailableUnitLevel @sTaskCode varchar(50), @sPeriodID varchar(10)
AS
SELECT DISTINCT nSampleLevel FROM PeriodTable WHERE sTaskCode = @sTaskCode AND sPeriodId = @sPeriodID ORDER BY nSampleLevel
GO
CREATE PROCEDURE spQuery1STSampleTableOfTask @sTaskCode varchar(50), @sPeriodID varchar(10), @bIsBaseSample int
AS
SELECT * FROM PeriodTable WHERE sTaskCode = @sTaskCode AND sPeriodId = @sPeriodID AND bIsBaseSample = @bIsBaseSample AND nSheetOrder = (SELECT MIN(nSheetOrder) FROM PeriodTable WHERE sTaskCode = @sTaskCode AND sPeriodId = @sPeriodID AND bIsBaseSample = @bIsBaseSample)
GO
CREATE PROCEDURE spQuerySampleOfTask @sTaskCode varchar(50), @sPeriodID varchar(10), @nSampleLevel int, @bIsBaseSample int
AS
SELECT * FROM PeriodTable WHERE sTaskCode = @sTaskCode AND sPeriodId = @sPeriodID AND nSampleLevel = @nSampleLevel AND bIsBaseSample = @bIsBaseSample ORDER BY nSheetOrder
GO
CREATE PROCEDURE spQuerySampleTableInfo @sTaskCode varchar(50), @nSampleLevel int, @bIsBaseSample int, @sPeriodID varchar(10)
AS
SELECT * FROM PeriodTable WHERE sTaskCode = @sTaskCode AND sPeriodId = @sPeriodID AND nSampleLevel = @nSampleLevel AND bIsBaseSample = @bIsBaseSample ORDER BY nSheetOrder
GO
CREATE PROCEDURE spQuerySampleTable @sTaskCode varchar(50), @nSampleLevel int, @sPeriodID varchar(10)
AS
SELECT * FROM PeriodTable WHERE sTaskCode = @sTaskCode AND sPeriodId = @sPeriodID AND nSampleLevel = @nSampleLevel ORDER BY nSheetOrder
GO
CREATE PROCEDURE spQueryExport @sTaskCode varchar(50), @nSampleLevel int, @bIsBaseSample int, @sPeriodID varchar(10)
AS
SELECT * FROM PeriodTable WHERE sTaskCode = @sTaskCode AND sPeriodId = @sPeriodID AND nSampleLevel = @nSampleLevel AND bIsBaseSample = @bIsBaseSample ORDER BY nSheetOrder
GO
CREATE PROCEDURE spQueryTaskAllInfo @sTaskCode varchar(50), @sPeriodID varchar(10), @nSampleLevel int
AS
SELECT * FROM Task WHERE sTaskCode = @sTaskCode
SELECT * FROM PeriodTable WHERE sTaskCode = @sTaskCode AND sPeriodId = @sPeriodID AND nSampleLevel = @nSampleLevel ORDER BY nSheetOrder
SELECT * FROM PeriodTableMode WHERE sTaskCode = @sTaskCode AND sPeriodID = @sPeriodID AND nSampleLevel = @nSampleLevel
GO
CREATE PROCEDURE spQueryRowFloatSampleTableInfo @sPeriodID varchar(10), @sSampleCode varchar(50), @nSampleType int
AS
-- the row-float sheets of that code and their last rows
SELECT sTaskCode, sSampleCode, nSampleLevel, nMaxRow, sFloatRows FROM PeriodTable WHERE sPeriodId = @sPeriodID AND sSampleCode = @sSampleCode AND nSampleType = @nSampleType
GO
CREATE PROCEDURE spQuerySampleTableDataCell @sTaskCode varchar(50)
AS
SELECT sPeriodId, sSampleCode, nSampleLevel, sDataCellsRange FROM PeriodTable WHERE sTaskCode = @sTaskCode
GO
CREATE PROCEDURE spQuerySheetPatternOfTask @sTaskCode varchar(50), @sSampleCode varchar(50), @bIsBaseSample int
AS
SELECT M.* FROM PeriodTableMode M INNER JOIN PeriodTable P ON P.sTaskCode = M.sTaskCode AND P.sSampleCode = M.sSampleCode AND P.sPeriodId = M.sPeriodID AND P.nSampleLevel = M.nSampleLevel
  WHERE M.sTaskCode = @sTaskCode AND M.sSampleCode = @sSampleCode AND P.bIsBaseSample = @bIsBaseSample
GO
CREATE PROCEDURE spQuerySampleTableFormula @sTaskCode varchar(50), @sPeriodID varchar(10), @bIsBaseSample int, @nFormulaType int, @nSampleLevel int
AS
SELECT F.* FROM Formulas F INNER JOIN PeriodTable P ON P.sTaskCode = F.sTaskCode AND P.sSampleCode = F.sSampleCode AND P.sPeriodId = F.sPeriodId AND P.nSampleLevel = F.nSampleLevel WHERE F.sTaskCode = @sTaskCode AND F.sPeriodId = @sPeriodID AND P.bIsBaseSample = @bIsBaseSample AND F.nFormulaType = @nFormulaType AND F.nSampleLevel = @nSampleLevel ORDER BY F.nFormulaOrder
GO
CREATE PROCEDURE spQuerySampleTableAllFormula @sTaskCode varchar(50), @sPeriodID varchar(10), @bIsBaseSample int, @nSampleLevel int
AS
SELECT F.* FROM Formulas F INNER JOIN PeriodTable P ON P.sTaskCode = F.sTaskCode AND P.sSampleCode = F.sSampleCode AND P.sPeriodId = F.sPeriodId AND P.nSampleLevel = F.nSampleLevel WHERE F.sTaskCode = @sTaskCode AND F.sPeriodId = @sPeriodID AND P.bIsBaseSample = @bIsBaseSample AND F.nSampleLevel = @nSampleLevel ORDER BY F.nFormulaOrder
GO
CREATE PROCEDURE spQueryOneTypeFormulaOfTask @sTaskCode varchar(50), @nFormulaType int, @bIsBaseSample int, @sPeriodID varchar(10)
AS
SELECT F.* FROM Formulas F INNER JOIN PeriodTable P ON P.sTaskCode = F.sTaskCode AND P.sSampleCode = F.sSampleCode AND P.sPeriodId = F.sPeriodId AND P.nSampleLevel = F.nSampleLevel WHERE F.sTaskCode = @sTaskCode AND F.nFormulaType = @nFormulaType AND P.bIsBaseSample = @bIsBaseSample AND F.sPeriodId = @sPeriodID ORDER BY F.nFormulaOrder
GO
CREATE PROCEDURE spQueryAllFormulasOfTask @sTaskCode varchar(50), @sPeriodID varchar(50), @nSampleLevel int = NULL, @x1 int = NULL, @x2 int = NULL, @x3 varchar(10) = NULL
AS
-- called as (task, period, level) and as (task, sheet, type, base sheet, level, period)
IF @x3 IS NOT NULL
  SELECT F.* FROM Formulas F INNER JOIN PeriodTable P ON P.sTaskCode = F.sTaskCode AND P.sSampleCode = F.sSampleCode AND P.sPeriodId = F.sPeriodId AND P.nSampleLevel = F.nSampleLevel WHERE F.sTaskCode = @sTaskCode AND F.sSampleCode = @sPeriodID AND F.nFormulaType = @nSampleLevel AND P.bIsBaseSample = @x1 AND F.nSampleLevel = @x2 AND F.sPeriodId = @x3
ELSE
  SELECT * FROM Formulas WHERE sTaskCode = @sTaskCode AND sPeriodId = @sPeriodID AND nSampleLevel = @nSampleLevel ORDER BY nFormulaOrder
GO
CREATE PROCEDURE spQueryTargetTableOfTask @sTaskCode varchar(50), @sPeriodID varchar(10), @nSampleLevel int
AS
SELECT * FROM TargetTable WHERE sTaskCode = @sTaskCode AND sPeriodId = @sPeriodID AND nSampleLevel = @nSampleLevel
GO
CREATE PROCEDURE spQueryTargetTableOfTaskAllLevel @sTaskCode varchar(50), @sPeriodID varchar(10)
AS
SELECT * FROM TargetTable WHERE sTaskCode = @sTaskCode AND sPeriodId = @sPeriodID
GO
CREATE PROCEDURE spQuerySampleTableTargetTableCount @sTaskCode varchar(50), @sPeriodID varchar(10), @nSampleLevel int, @bIsBaseSample int
AS
SELECT T.sSampleCode, COUNT(*) AS nCount FROM TargetTable T INNER JOIN PeriodTable P ON P.sTaskCode = T.sTaskCode AND P.sSampleCode = T.sSampleCode AND P.sPeriodId = T.sPeriodId AND P.nSampleLevel = T.nSampleLevel
  WHERE T.sTaskCode = @sTaskCode AND T.sPeriodId = @sPeriodID AND T.nSampleLevel = @nSampleLevel AND P.bIsBaseSample = @bIsBaseSample GROUP BY T.sSampleCode
GO
CREATE PROCEDURE spQueryEnumBigClsInfo 
AS
SELECT * FROM EnumBigCls
GO
CREATE PROCEDURE spQueryTargetClsInfo 
AS
SELECT * FROM TargetCls
GO
CREATE PROCEDURE Test @nTest int
AS
SELECT @nTest
GO
-- Target classes, their extra fields (table TA<class>) and targets.
CREATE PROCEDURE AddTargetCls @sTargetClsCode varchar(50), @sTargetClsName varchar(100), @sEnumBigClsCode varchar(50)
AS
INSERT INTO TargetCls (sTargetClsCode, sTargetClsName, bIsSuper, sEnumBigClsCode) VALUES (@sTargetClsCode, @sTargetClsName, 0, @sEnumBigClsCode)
IF OBJECT_ID('TA' + @sTargetClsCode) IS NULL EXEC ('CREATE TABLE [TA' + @sTargetClsCode + '] (sTargetCode varchar(50), sTargetYear varchar(10))')
GO
CREATE PROCEDURE DelTargetCls @sTargetClsCode varchar(50)
AS
IF OBJECT_ID('TA' + @sTargetClsCode) IS NOT NULL EXEC ('DROP TABLE [TA' + @sTargetClsCode + ']')
DELETE FROM TargetFieldStruct WHERE sTargetClsCode = @sTargetClsCode
DELETE FROM Target WHERE sTargetClsCode = @sTargetClsCode
DELETE FROM TargetStatus WHERE sTargetClsCode = @sTargetClsCode
DELETE FROM TargetCls WHERE sTargetClsCode = @sTargetClsCode
GO
CREATE PROCEDURE AddTargetAppendInfo @sTargetClsCode varchar(50), @sFieldName varchar(40), @sFieldType varchar(20), @nFieldType int, @nIsEnum int, @sEnumBigClsCode varchar(50), @sEnumClsCode varchar(50)
AS
INSERT INTO TargetFieldStruct (sTargetClsCode, sFieldName, nFieldType, nFieldNum, bIsEnum, sEnumBigClsCode, sEnumClsCode)
  SELECT @sTargetClsCode, @sFieldName, @nFieldType, isnull(MAX(nFieldNum), 0) + 1, @nIsEnum, @sEnumBigClsCode, @sEnumClsCode FROM TargetFieldStruct WHERE sTargetClsCode = @sTargetClsCode
IF OBJECT_ID('TA' + @sTargetClsCode) IS NULL EXEC ('CREATE TABLE [TA' + @sTargetClsCode + '] (sTargetCode varchar(50), sTargetYear varchar(10))')
EXEC ('ALTER TABLE [TA' + @sTargetClsCode + '] ADD [' + @sFieldName + '] ' + @sFieldType)
GO
CREATE PROCEDURE EditTargetAppendInfo @sTargetClsCode varchar(50), @sOldFieldName varchar(40), @sFieldName varchar(40), @sFieldType varchar(20), @nFieldType int, @nIsEnum int, @sEnumBigClsCode varchar(50), @sEnumClsCode varchar(50)
AS
UPDATE TargetFieldStruct SET sFieldName = @sFieldName, nFieldType = @nFieldType, bIsEnum = @nIsEnum, sEnumBigClsCode = @sEnumBigClsCode, sEnumClsCode = @sEnumClsCode
  WHERE sTargetClsCode = @sTargetClsCode AND sFieldName = @sOldFieldName
IF @sOldFieldName <> @sFieldName EXEC ('EXEC sp_rename ''TA' + @sTargetClsCode + '.' + @sOldFieldName + ''', ''' + @sFieldName + ''', ''COLUMN''')
GO
CREATE PROCEDURE DelTargetAppendInfo @sTargetClsCode varchar(50), @sFieldName varchar(40)
AS
DELETE FROM TargetFieldStruct WHERE sTargetClsCode = @sTargetClsCode AND sFieldName = @sFieldName
IF OBJECT_ID('TA' + @sTargetClsCode) IS NOT NULL EXEC ('ALTER TABLE [TA' + @sTargetClsCode + '] DROP COLUMN [' + @sFieldName + ']')
GO
CREATE PROCEDURE CanTargetBeDel @sTargetCode varchar(50), @sTargetClsCode varchar(50), @sTargetYear varchar(10)
AS
-- 0: the target (or one below it) is placed on a sheet of a task of its class
IF EXISTS (SELECT * FROM TargetTable T INNER JOIN Task K ON K.sTaskCode = T.sTaskCode WHERE K.sTargetClsCode = @sTargetClsCode AND T.sTargetCode LIKE @sTargetCode + '%') RETURN 0
RETURN 1
GO
-- Data tables Data{Num|Char|Round|Balance}<task>_<sheet>_<level>_<year> (sPeriodID, sUnitCode, nRow, nRowFloat, nFloatLevel, C1..Cn).
CREATE PROCEDURE CreateDataTable @sTaskCode varchar(50), @sSampleLevel varchar(10), @sSampleCode varchar(255), @nDataMaxCol int, @sTargetYear varchar(10)
AS
DECLARE @k int, @sName varchar(255), @sType varchar(20), @n int, @sCols varchar(8000)
SET @k = 0
WHILE @k < 4
BEGIN
  SET @sName = CASE @k WHEN 0 THEN 'DataNum' WHEN 1 THEN 'DataChar' WHEN 2 THEN 'DataRound' ELSE 'DataBalance' END + @sTaskCode + '_' + @sSampleCode + '_' + @sSampleLevel + '_' + @sTargetYear
  SET @sType = CASE @k WHEN 1 THEN 'varchar(255)' ELSE 'float' END
  IF OBJECT_ID(@sName) IS NULL EXEC ('CREATE TABLE [' + @sName + '] (sPeriodID varchar(10), sUnitCode varchar(50), nRow int, nRowFloat int, nFloatLevel int)')
  SELECT @n = COUNT(*) + 1 FROM syscolumns WHERE id = OBJECT_ID(@sName) AND name LIKE 'C%'
  WHILE @n <= @nDataMaxCol
  BEGIN
    EXEC ('ALTER TABLE [' + @sName + '] ADD [C' + CAST(@n AS varchar(10)) + '] ' + @sType)
    SET @n = @n + 1
  END
  SET @k = @k + 1
END
GO
CREATE PROCEDURE AlterDataTableName @sTaskCode varchar(50), @sSampleLevel varchar(10), @sSampleCode varchar(255), @sTargetYear varchar(10)
AS
-- the data tables of a sheet kept without a year take the year
DECLARE @k int, @sOld varchar(255)
SET @k = 0
WHILE @k < 4
BEGIN
  SET @sOld = CASE @k WHEN 0 THEN 'DataNum' WHEN 1 THEN 'DataChar' WHEN 2 THEN 'DataRound' ELSE 'DataBalance' END + @sTaskCode + '_' + @sSampleCode + '_' + @sSampleLevel
  IF OBJECT_ID(@sOld) IS NOT NULL AND OBJECT_ID(@sOld + '_' + @sTargetYear) IS NULL EXEC ('EXEC sp_rename ''' + @sOld + ''', ''' + @sOld + '_' + @sTargetYear + '''')
  SET @k = @k + 1
END
GO
CREATE PROCEDURE DeleteData @sTaskCode varchar(50), @sUnitCode varchar(50), @sPeriodID varchar(10), @nLevel int
AS
DECLARE @sName varchar(255), @sSql nvarchar(4000)
DECLARE c CURSOR FOR SELECT name FROM sysobjects WHERE xtype = 'U' AND (name LIKE 'DataNum' + @sTaskCode + '!_%' ESCAPE '!' OR name LIKE 'DataChar' + @sTaskCode + '!_%' ESCAPE '!' OR name LIKE 'DataRound' + @sTaskCode + '!_%' ESCAPE '!' OR name LIKE 'DataBalance' + @sTaskCode + '!_%' ESCAPE '!')
OPEN c
FETCH NEXT FROM c INTO @sName
WHILE @@FETCH_STATUS = 0
BEGIN
  SET @sSql = N'DELETE FROM [' + @sName + N'] WHERE sUnitCode = @sUnitCode AND sPeriodID = @sPeriodID'
  EXEC sp_executesql @sSql, N'@sUnitCode varchar(50), @sPeriodID varchar(10)', @sUnitCode = @sUnitCode, @sPeriodID = @sPeriodID
  FETCH NEXT FROM c INTO @sName
END
CLOSE c
DEALLOCATE c
UPDATE Status SET bHaveData = 0 WHERE sTaskCode = @sTaskCode AND sUnitCode = @sUnitCode AND sPeriodId = @sPeriodID AND nLevel = @nLevel
SELECT 1
GO
CREATE PROCEDURE NewPeriod @sTaskCode varchar(50), @sPeriodName varchar(20), @nLevel int
AS
IF NOT EXISTS (SELECT * FROM Period WHERE sPeriodName = @sPeriodName) INSERT INTO Period (sPeriodID, nPeriodType, sPeriodName) VALUES (@sPeriodName, 0, @sPeriodName)
GO
CREATE PROCEDURE SetStatusForLoadData @sTaskCode varchar(50), @sUnitCode varchar(50), @sUnitName varchar(200), @sPeriodID varchar(10), @nLevel int
AS
IF EXISTS (SELECT * FROM Status WHERE sTaskCode = @sTaskCode AND sUnitCode = @sUnitCode AND sPeriodId = @sPeriodID AND nLevel = @nLevel)
  UPDATE Status SET bHaveData = 1 WHERE sTaskCode = @sTaskCode AND sUnitCode = @sUnitCode AND sPeriodId = @sPeriodID AND nLevel = @nLevel
ELSE
  INSERT INTO Status (sTaskCode, sUnitCode, sPeriodId, nLevel, bHaveData) VALUES (@sTaskCode, @sUnitCode, @sPeriodID, @nLevel, 1)
GO
CREATE PROCEDURE HasDwJc @sUnitCode varchar(50), @sTaskCode varchar(50), @sPeriodID varchar(10), @nLevel int
AS
SELECT COUNT(*) FROM Status WHERE sTaskCode = @sTaskCode AND sUnitCode = @sUnitCode AND sPeriodId = @sPeriodID AND nLevel = @nLevel AND bHaveData = 1
GO
CREATE PROCEDURE GetSelecteDwData @sUnitCode varchar(50), @sTaskCode varchar(50), @sPeriodID varchar(10), @nLevel int, @bKeep int
AS
-- the unit is marked for the data package; 1 keeps the data it has, 0 (re)generates it
IF @bKeep = 0 OR NOT EXISTS (SELECT * FROM Status WHERE sTaskCode = @sTaskCode AND sUnitCode = @sUnitCode AND sPeriodId = @sPeriodID AND nLevel = @nLevel)
  EXEC SetStatusForLoadData @sTaskCode, @sUnitCode, '', @sPeriodID, @nLevel
GO
-- The SQL of a statistics formula: the SQL kept with the task's formula of that text, else the text itself.
CREATE FUNCTION dbo.GetDTCELLFormulaExplainSQL (@sStatFormula varchar(4000), @sTaskCode varchar(50)) RETURNS varchar(4000)
AS
BEGIN
  DECLARE @s varchar(4000)
  SELECT @s = sFormulaSQL FROM Formulas WHERE sTaskCode = @sTaskCode AND sFormula = @sStatFormula
  RETURN isnull(@s, @sStatFormula)
END
GO

-- ZJVNET main catalog (DBConnectionStr): users, code tables, recharge locks, packages, subscriptions, monitor.
-- Money columns are integers in fen; the fees that the SQL divides by 100 for display are float.
CREATE TABLE [User] (UserID char(11) PRIMARY KEY, UserName varchar(48), UserAccount varchar(65), BroadBandwidthAccount varchar(40),
  EncryptedPassword varchar(50), PasswordReminder varchar(60), PasswordAnswer varchar(50), CityId char(3), IdentityCardNumber varchar(30),
  IdentityCardType char(2), Gender char(1), ContactAddress varchar(100), PostalCode varchar(6), ContactPhone varchar(20), ContactEmail varchar(50),
  NickName varchar(20), Status char(2), StatusInfo varchar(200), PaymentAccountID int, CreditGrade char(2), CreditLimit int, LoginTime datetime,
  ParentAccountFlag char(1), ParentAccountID char(11), RegistrationDate datetime, RegistrationSource char(2), WriteOffDate datetime,
  CashBalance int DEFAULT 0, VNetCardStatus char(2), VNetCardBalance int DEFAULT 0, VNetCardExpireTime datetime, VNetCardFrozenTime datetime,
  ClientType char(4), ClientTypeNotes varchar(30), PaymentType char(2), UserType char(2), RegistrationOperatorID int, AccTariffsuitId bigint,
  NextAccTariffsuitId bigint, HomeId char(5), AccessMode varchar(2), StarSkyBalance int DEFAULT 0);
GO
CREATE TABLE UserHistory (UserID char(11), UserName varchar(48), UserAccount varchar(65), BroadBandwidthAccount varchar(40),
  EncryptedPassword varchar(50), PasswordReminder varchar(60), PasswordAnswer varchar(50), CityId char(3), IdentityCardNumber varchar(30),
  IdentityCardType char(2), Gender char(1), ContactAddress varchar(100), PostalCode varchar(6), ContactPhone varchar(20), ContactEmail varchar(50),
  NickName varchar(20), Status char(2), StatusInfo varchar(200), PaymentAccountID int, CreditGrade char(2), CreditLimit int, LoginTime datetime,
  ParentAccountFlag char(1), ParentAccountID char(11), RegistrationDate datetime, RegistrationSource char(2), WriteOffDate datetime,
  CashBalance int, VNetCardStatus char(2), VNetCardBalance int, VNetCardExpireTime datetime, VNetCardFrozenTime datetime,
  ClientType char(4), ClientTypeNotes varchar(30), PaymentType char(2), UserType char(2), AccountCity char(3), AccountType char(2),
  AccountNumber varchar(20), AccountStatus char(2), HistoryTime datetime, RegistrationOperatorID int, AccTariffsuitId bigint,
  NextAccTariffsuitId bigint, Describe varchar(200), accessmode varchar(2));
GO
CREATE TABLE delete_user (userid char(11), cityid char(3));
CREATE TABLE UserExtension (userid varchar(11) PRIMARY KEY, useraccount varchar(65), birthday varchar(10), bloodtype varchar(1), homepage varchar(100),
  msn varchar(50), mobile varchar(15), oicq varchar(15), wisdom varchar(50), userlevelcode varchar(4), refundbalance int DEFAULT 0,
  LastMonthIntegralValue int DEFAULT 0, TotalIntegralValue int DEFAULT 0, DayConsumeLimit decimal DEFAULT 0, ProvinceLimitSet varchar(80),
  SPLimitSet varchar(200), ServiceLimitSet varchar(400), IPLimitFlag varchar(1), UserConsumeType int DEFAULT 0, PaymentType varchar(2),
  UserType varchar(2), CityId varchar(3), CreditGrade varchar(2), DTStimestamp datetime);
CREATE TABLE delete_userextension (userid varchar(11), useraccount varchar(65), birthday varchar(10), bloodtype varchar(1), homepage varchar(100),
  msn varchar(50), mobile varchar(15), oicq varchar(15), wisdom varchar(50), userlevelcode varchar(4), refundbalance int, LastMonthIntegralValue int,
  TotalIntegralValue int, DayConsumeLimit decimal, ProvinceLimitSet varchar(80), SPLimitSet varchar(200), ServiceLimitSet varchar(400),
  IPLimitFlag varchar(1), UserConsumeType int);
CREATE TABLE GoldenMember (UserID char(11) PRIMARY KEY, NetbarCode varchar(20), NetbarOwner varchar(48), VNetManager varchar(48), ManagerPhone varchar(20),
  NetbarIP text, LoginType int, ParentCreditLimit int, glevel varchar(2));
CREATE TABLE GoldenMemberHistory (UserID char(11), NetbarCode varchar(20), NetbarOwner varchar(48), VNetManager varchar(48), ManagerPhone varchar(20),
  NetbarIP text, LoginType int, ParentCreditLimit int, glevel varchar(2));
CREATE TABLE PaymentAccount (PaymentAccountID int IDENTITY(1,1), CityId char(3), AccountType char(2), AccountNumber varchar(20), AccountStatus char(2));
CREATE TABLE User97 (UserID char(11), VNETAccount varchar(65), DeviceNumber varchar(40), PromotionInfo varchar(100), VipCard varchar(10));
CREATE TABLE Level_MapingConfig (VipCard varchar(10), CreditGrade char(2), CreditLimit int);
CREATE TABLE UserStatusChangeInfo (RecordID int IDENTITY(1,1), UserID char(11), UserAccount varchar(65), PrevUserStatus char(2),
  NextUserStatus char(2), ChangeReason varchar(200), ChangeActor varchar(50), ChangeTime datetime);
CREATE TABLE usercredithistory (userid char(11), prevcreditgrade char(2), currentcreditgrade char(2), adjustreason varchar(200), adjusttime datetime, adjustactor varchar(50));
CREATE TABLE UserStatusChangedFromBBMS (RID int IDENTITY(1,1), AccountTimeStamp varchar(20), AccountType varchar(2), Account varchar(65),
  AccountStatus varchar(2), OperateTime datetime DEFAULT (getdate()), OperateFlag int DEFAULT 0);
CREATE TABLE UserStatusChangedFromBBMSBackUp (AccountTimeStamp varchar(20), AccountType varchar(2), Account varchar(65), AccountStatus varchar(2),
  OperateTime datetime, OperateFlag int);
CREATE TABLE UserCreditAdvance (userid varchar(11), dealtime varchar(10), status varchar(2), advance decimal);
CREATE TABLE OldUserMigrationLog (UserId char(11), MigrationDate datetime);
CREATE TABLE SequenceID (TableName varchar(50), ColumnName varchar(50), CurrentID int, PRIMARY KEY (TableName, ColumnName));
GO
-- code tables
CREATE TABLE CodeCity (CityId char(3) PRIMARY KEY, CityName varchar(30), CityMark varchar(10));
CREATE TABLE CodeHome (HomeID char(5) PRIMARY KEY, HomeName varchar(30), CityId char(3));
CREATE TABLE UserIdentifyType (UserIdentifyTypeId char(2) PRIMARY KEY, UserIdentifyTypeName varchar(30));
CREATE TABLE CodeUserStatus (UserStatusId char(2) PRIMARY KEY, UserStatusName varchar(20));
CREATE TABLE CodeRegiestrationSource (SourceId char(2) PRIMARY KEY, SoucrceName varchar(30));
CREATE TABLE CodeClientType (ClientTypeId char(4) PRIMARY KEY, ClientTypeName varchar(30));
CREATE TABLE CodeUserType (TypeId char(2) PRIMARY KEY, TypeName varchar(20));
CREATE TABLE goldenmemberlevel (glevel varchar(2) PRIMARY KEY, levelname varchar(20));
CREATE TABLE codeuserlevel (levelcode varchar(4) PRIMARY KEY, levelname varchar(20));
CREATE TABLE CodePayType (PayTypeId char(2) PRIMARY KEY, PayTypeName varchar(20));
CREATE TABLE CodeCardStatus (StatusId char(2) PRIMARY KEY, StatusName varchar(20));
CREATE TABLE CodeVisitAccreditGrade (VisitGradeId char(2) PRIMARY KEY, VisitGradeName varchar(20));
CREATE TABLE CodeChargeType (ChargeTypeId char(2) PRIMARY KEY, ChargeTypeName varchar(20));
CREATE TABLE CodeComplainType (ComplainTypeId char(2) PRIMARY KEY, ComplainTypeName varchar(20));
CREATE TABLE PayAccountType (TypeId char(2) PRIMARY KEY, TypeName varchar(20));
CREATE TABLE CodeFAQType (FAQTypeID char(2) PRIMARY KEY, FAQTypeName varchar(20));
CREATE TABLE CodeCityMapping (LegacySystemId int, LegacySystemCityId varchar(10), VNetCityId char(3), homeid char(5));
CREATE TABLE CreditGradeInfo (CreditId char(2) PRIMARY KEY, CreditName varchar(20), Creditlimit int);
CREATE TABLE GoldenMemberCreditGradeInfo (CreditId char(2) PRIMARY KEY, CreditName varchar(20), Creditlimit int);
CREATE TABLE CodeIPAddressHomeIDMapping (HomeID char(5), IPAddressBegin varchar(15), IPAddressEnd varchar(15));
CREATE TABLE Province (ProvinceID char(2) PRIMARY KEY, ProvinceName varchar(20), ProvinceType char(2), ProvinceCode varchar(10));
CREATE TABLE SPService (SPID varchar(11), ServiceID varchar(20), ServiceName varchar(50));
CREATE TABLE ServiceProvider (spid varchar(11) PRIMARY KEY, SPName varchar(50), SPKey varchar(48));
GO
-- recharge locks (lockstatus 00 locked, 01 read, 02 success, 03 failed); the log keeps every record
CREATE TABLE EBI_LockDetail (Lockid int IDENTITY(1,1), transactionid varchar(40), Userid varchar(11), payphone varchar(20), paytype varchar(2),
  payfee int, paydes varchar(150), lockstatus char(2), locktime datetime, expiretime datetime, ipaddress varchar(30), remark varchar(250), payphonecity char(3));
CREATE TABLE EBI_LogDetail (Lockid int, transactionid varchar(40), Userid varchar(11), payphone varchar(20), paytype varchar(2),
  payfee int, paydes varchar(150), lockstatus char(2), locktime datetime, expiretime datetime, ipaddress varchar(30), remark varchar(250), payphonecity char(3));
GO
-- IP ranges, consumption, VOD clicks, interface monitor
CREATE TABLE BBIPScope (cityid char(3), thresholdfloor varchar(15), thresholdceil varchar(15));
CREATE TABLE TelecomIPAddress (thresholdfloor varchar(15), thresholdceil varchar(15));
CREATE TABLE UserConsumeIP (userid varchar(11), transactionid varchar(36), timestamp varchar(19), ipaddress varchar(16));
CREATE TABLE Vod_ClickCount (StatDate datetime, Term varchar(10), SPID varchar(11), CPID varchar(20), CID varchar(40), ClickCount bigint);
CREATE TABLE NIF_InterfaceInfo (ID int PRIMARY KEY, InterfaceName varchar(50), InterfaceCaption varchar(50), InterfaceNote varchar(200));
CREATE TABLE NIF_InterfaceTestInfo (ID bigint IDENTITY(1,1), TestTime datetime, InterfaceID int, TestInfo varchar(500), TestRequest varchar(500),
  TestResult varchar(500), Status varchar(10), Note varchar(200));
GO
-- packages and subscriptions
CREATE TABLE T_PacketService (SID int PRIMARY KEY, ServiceID varchar(20), ServiceItemID varchar(20), ServiceName varchar(50), ServiceType char(2), ServiceFee float,
  CostFee float, Status char(2), PriorLevel int, UpdateTime datetime, ServiceDes varchar(200), ServiceURL varchar(200));
CREATE TABLE PacketServiceContainer (SID int, PacketID varchar(10));
CREATE TABLE T_ServicePacket (PID int PRIMARY KEY, PacketID varchar(10), CityCode varchar(5), PacketName varchar(50), Fee int, ReferenceFee int, SaleFee int,
  Status char(2), UpdateTime datetime, PacketDes varchar(200));
CREATE TABLE servicepacketsubscription (subscriptionID int IDENTITY(1,1), cityID varchar(5), userID varchar(11), packetID varchar(10),
  autoContinue char(1), fee int, flag char(1), createTime datetime, expireTime datetime, updateTime datetime, canceltime datetime, usercanceltime datetime,
  FreeMonth int, FeeEndDate datetime);
CREATE TABLE servicepacketsubscriptionhistory (userid varchar(11), packetid varchar(10), fee float, createtime datetime, canceltime datetime);
CREATE TABLE servicesubscriptionsuperset (userID varchar(11), ownerid varchar(10), ServiceID varchar(20), serviceitemid varchar(20), thresholdfloor datetime, thresholdceil datetime);
CREATE TABLE servicepacketdetail (userID varchar(11), Packetid varchar(10), ServiceID varchar(20), serviceitemid varchar(20));
CREATE TABLE servicesubscription (UserID varchar(11), ServiceID varchar(20), ServiceItemID varchar(20), ThresholdFloor varchar(19), ThresholdCeil varchar(19),
  TxID varchar(36), Status char(2), autocontinue int, subscriptiontype char(1));
CREATE TABLE T_SubscriptCenter (SID int PRIMARY KEY, SPID varchar(11), ServiceID varchar(20), ServiceItemID varchar(20), ServiceName varchar(50), ServiceDesc varchar(200),
  Fee float, RegisterDiscount int, BBDiscount int, AfterDiscount int, ServiceUrl varchar(200), UseUrl varchar(200), ISSupportAutoContinue char(1),
  DiscountStartTime datetime, DiscountEndTime datetime, CategoryName varchar(30), categorycode varchar(10), IsAccMonth char(1), IsNeedClient char(1),
  ISDisplay char(1), status char(1));
CREATE TABLE T_SubscriptCenter_ServiceOrder (sid int, ShowOrder int);
GO
INSERT INTO CodeUserStatus VALUES ('00','正常'),('01','停机保号'),('02','宽带帐号随失效'),('03','违章黑名单停机保号'),('05','注销'),('06','违章黑名单注销'),('07','异常黑名单注销'),('90','帐户终结保留');
INSERT INTO UserIdentifyType VALUES ('01','居民身份证'),('02','军官证'),('03','回乡证'),('04','护照'),('05','台胞证'),('07','营业执照'),('99','其他');
INSERT INTO CodePayType VALUES ('01','全预付费'),('02','后付费'),('03','可充值');
INSERT INTO CodeUserType VALUES ('01','普通注册用户'),('02','宽带用户'),('05','金翼会员用户');
INSERT INTO CodeRegiestrationSource VALUES ('01','自助注册'),('04','后付费升级');
INSERT INTO CodeCity VALUES ('001','杭州','HZ'),('002','温州','WZ');
INSERT INTO CodeHome VALUES ('00101','杭州城区','001'),('00201','温州城区','002');
INSERT INTO CodeCityMapping VALUES (2,'HZ','001','00101'),(2,'WZ','002','00201');
INSERT INTO CodeClientType VALUES ('0101','PC客户端'),('0199','其他');
INSERT INTO CreditGradeInfo VALUES ('01','普通',10000),('02','银卡',50000);
INSERT INTO Level_MapingConfig VALUES ('1','02',500);
INSERT INTO Province VALUES ('12','浙江','01','ZJ');
INSERT INTO NIF_InterfaceInfo VALUES (1,'AuthenticateBroadBandwidth','宽带认证',''),(2,'AuthenticateAccountBroadBandwidth','宽带帐号认证',''),
  (3,'AuthenticateBroadBandByAccontType','按类型查询宽带帐号',''),(4,'VaildIPFromBBSys','IP认证','');
GO
CREATE FUNCTION dbo.GetFullIPAddress (@ip varchar(15))
RETURNS varchar(15)
AS
BEGIN
  -- each part of a dotted address padded to three digits, so that addresses compare as text
  DECLARE @s varchar(20), @r varchar(20), @p int
  SET @s = @ip + '.'
  SET @r = ''
  WHILE len(@s) > 0
  BEGIN
    SET @p = charindex('.', @s)
    SET @r = @r + right('000' + substring(@s, 1, @p - 1), 3) + '.'
    SET @s = substring(@s, @p + 1, 20)
  END
  RETURN substring(@r, 1, len(@r) - 1)
END
GO
CREATE PROCEDURE Up_EBI_InsertRecharge @Transactionid varchar(40), @Userid varchar(11), @Payphone varchar(20), @Paytype varchar(2), @Payfee int,
  @Paydes varchar(150), @Ipaddress varchar(30), @Remark varchar(250), @Payphonecity char(3), @ErrMessage varchar(255) OUTPUT, @Result int OUTPUT
AS
BEGIN
  -- a lock holds the paying number for 30 minutes
  IF EXISTS (SELECT 1 FROM EBI_LockDetail WHERE payphone = @Payphone AND expiretime > getdate())
  BEGIN
    SET @ErrMessage = 'payphone is locked'
    SET @Result = -1
    RETURN
  END
  INSERT INTO EBI_LockDetail (transactionid, Userid, payphone, paytype, payfee, paydes, lockstatus, locktime, expiretime, ipaddress, remark, payphonecity)
    VALUES (@Transactionid, @Userid, @Payphone, @Paytype, @Payfee, @Paydes, '00', getdate(), dateadd(minute, 30, getdate()), @Ipaddress, @Remark, @Payphonecity)
  INSERT INTO EBI_LogDetail SELECT * FROM EBI_LockDetail WHERE transactionid = @Transactionid
  SET @ErrMessage = ''
  SET @Result = 0
END
GO
CREATE PROCEDURE Up_EBI_ClearTimeOutByPayPhone @PayPhone varchar(20), @ErrMessage varchar(255) OUTPUT, @Result int OUTPUT
AS
BEGIN
  DELETE FROM EBI_LockDetail WHERE payphone = @PayPhone AND lockstatus = '00' AND expiretime <= getdate()
  SET @ErrMessage = ''
  SET @Result = 0
END
GO
CREATE PROCEDURE Up_EBI_ClearTimeOutByTransactionid @Transactionid varchar(40), @ErrMessage varchar(255) OUTPUT, @Result int OUTPUT
AS
BEGIN
  DELETE FROM EBI_LockDetail WHERE transactionid = @Transactionid AND lockstatus = '00' AND expiretime <= getdate()
  SET @ErrMessage = ''
  SET @Result = 0
END
GO
CREATE PROCEDURE Up_EBI_ClearAllTimeOut @ErrMessage varchar(255) OUTPUT, @Result int OUTPUT
AS
BEGIN
  DELETE FROM EBI_LockDetail WHERE lockstatus = '00' AND expiretime <= getdate()
  SET @ErrMessage = ''
  SET @Result = 0
END
GO
CREATE PROCEDURE Up_EBI_SetRecharegReaded @Transactionid varchar(40), @ErrMessage varchar(255) OUTPUT, @Result int OUTPUT
AS
BEGIN
  UPDATE EBI_LockDetail SET lockstatus = '01' WHERE transactionid = @Transactionid AND lockstatus IN ('00', '01')
  IF @@ROWCOUNT = 0
  BEGIN
    SET @ErrMessage = 'no lock ' + @Transactionid
    SET @Result = 1
    RETURN
  END
  UPDATE EBI_LogDetail SET lockstatus = '01' WHERE transactionid = @Transactionid
  SET @ErrMessage = ''
  SET @Result = 0
END
GO
CREATE PROCEDURE Up_EBI_SetRechargeSuccess @Transactionid varchar(40), @ErrMessage varchar(255) OUTPUT, @Result int OUTPUT
AS
BEGIN
  DELETE FROM EBI_LockDetail WHERE transactionid = @Transactionid
  IF @@ROWCOUNT = 0
  BEGIN
    SET @ErrMessage = 'no lock ' + @Transactionid
    SET @Result = 1
    RETURN
  END
  UPDATE EBI_LogDetail SET lockstatus = '02' WHERE transactionid = @Transactionid
  SET @ErrMessage = ''
  SET @Result = 0
END
GO
CREATE PROCEDURE Up_EBI_SetRecharegFaile @Transactionid varchar(40), @ErrMessage varchar(255) OUTPUT, @Result int OUTPUT
AS
BEGIN
  DELETE FROM EBI_LockDetail WHERE transactionid = @Transactionid
  IF @@ROWCOUNT = 0
  BEGIN
    SET @ErrMessage = 'no lock ' + @Transactionid
    SET @Result = 1
    RETURN
  END
  UPDATE EBI_LogDetail SET lockstatus = '03' WHERE transactionid = @Transactionid
  SET @ErrMessage = ''
  SET @Result = 0
END
GO
CREATE PROCEDURE Up_EBI_QueryLockRecordByPayPhone @PayPhone varchar(20)
AS
  SELECT * FROM EBI_LockDetail WHERE payphone = @PayPhone AND lockstatus IN ('00', '01') AND expiretime > getdate()
GO
CREATE PROCEDURE Up_EBI_QueryLockRecordByTransactionid @Transactionid varchar(40)
AS
  SELECT * FROM EBI_LockDetail WHERE transactionid = @Transactionid
GO
CREATE PROCEDURE Up_EBI_GetLogRecordByTransactionid @Transactionid varchar(40)
AS
  SELECT * FROM EBI_LogDetail WHERE transactionid = @Transactionid
GO
CREATE PROCEDURE Up_EBI_QueryRechargeLockReaded
AS
  SELECT * FROM EBI_LockDetail WHERE lockstatus = '01'
GO
CREATE PROCEDURE Up_IF_GetUserInfoWithUserID @userid char(11), @cityid char(3) OUTPUT, @paymentauthtype char(2) OUTPUT, @nickname char(20) OUTPUT
AS
  SELECT @cityid = CityId, @paymentauthtype = PaymentType, @nickname = NickName FROM [User] WHERE UserID = @userid
GO
CREATE PROCEDURE up_urp_GetUserAccountInfo @UserID varchar(11), @UserAccount varchar(65) OUTPUT, @UserName varchar(48) OUTPUT, @CityName varchar(30) OUTPUT,
  @AccountNumber varchar(20) OUTPUT, @PayTypeName varchar(20) OUTPUT, @UserStatusName varchar(20) OUTPUT, @ErrorCode int OUTPUT
AS
BEGIN
  IF NOT EXISTS (SELECT 1 FROM [User] WHERE UserID = @UserID)
  BEGIN
    SET @ErrorCode = -1
    RETURN -1
  END
  SELECT @UserAccount = u.UserAccount, @UserName = u.UserName, @CityName = c.CityName, @AccountNumber = p.AccountNumber,
    @PayTypeName = t.PayTypeName, @UserStatusName = s.UserStatusName
  FROM [User] u LEFT JOIN CodeCity c ON c.CityId = u.CityId LEFT JOIN PaymentAccount p ON p.PaymentAccountID = u.PaymentAccountID
    LEFT JOIN CodePayType t ON t.PayTypeId = u.PaymentType LEFT JOIN CodeUserStatus s ON s.UserStatusId = u.Status
  WHERE u.UserID = @UserID
  SET @ErrorCode = 0
  RETURN 0
END
GO
CREATE PROCEDURE up_bap_getuserextension @userid varchar(11)
AS
  SELECT userid, useraccount, birthday, bloodtype, homepage, msn, mobile, oicq, wisdom, userlevelcode, refundbalance, LastMonthIntegralValue,
    TotalIntegralValue, DayConsumeLimit, ProvinceLimitSet, SPLimitSet, ServiceLimitSet, IPLimitFlag, UserConsumeType FROM UserExtension WHERE userid = @userid
GO
CREATE PROCEDURE up_bap_getdeleteuserextension @userid varchar(11)
AS
  SELECT userid, useraccount, birthday, bloodtype, homepage, msn, mobile, oicq, wisdom, userlevelcode, refundbalance, LastMonthIntegralValue,
    TotalIntegralValue, DayConsumeLimit, ProvinceLimitSet, SPLimitSet, ServiceLimitSet, IPLimitFlag, UserConsumeType FROM delete_userextension WHERE userid = @userid
GO
CREATE PROCEDURE up_bap_updateuserextension @userid varchar(11), @birthday varchar(10), @bloodtype varchar(1), @homepage varchar(100), @msn varchar(50),
  @mobile varchar(15), @oicq varchar(15), @userlevelcode varchar(4), @DayConsumeLimit decimal, @ProvinceLimitSet varchar(80), @SPLimitSet varchar(200),
  @ServiceLimitSet varchar(400), @IPLimitFlag varchar(1), @UserConsumeType int, @CreditGrade char(2), @CreditLimit int, @ErrorDesc varchar(20) OUTPUT
AS
BEGIN
  UPDATE UserExtension SET birthday = @birthday, bloodtype = @bloodtype, homepage = @homepage, msn = @msn, mobile = @mobile, oicq = @oicq,
    userlevelcode = @userlevelcode, DayConsumeLimit = @DayConsumeLimit, ProvinceLimitSet = @ProvinceLimitSet, SPLimitSet = @SPLimitSet,
    ServiceLimitSet = @ServiceLimitSet, IPLimitFlag = @IPLimitFlag, UserConsumeType = @UserConsumeType, CreditGrade = @CreditGrade WHERE userid = @userid
  IF @@ROWCOUNT = 0
  BEGIN
    SET @ErrorDesc = 'no extension'
    RETURN
  END
  UPDATE [User] SET CreditGrade = @CreditGrade, CreditLimit = @CreditLimit WHERE UserID = @userid
  SET @ErrorDesc = ''
END
GO
CREATE PROCEDURE up_bap_insertuserextension @userid varchar(11), @useraccount varchar(65), @PaymentType varchar(2), @UserType varchar(2), @CityId varchar(3),
  @CreditGrade varchar(2), @ErrorDesc varchar(40) OUTPUT
AS
BEGIN
  IF EXISTS (SELECT 1 FROM UserExtension WHERE userid = @userid)
  BEGIN
    SET @ErrorDesc = '2'
    RETURN
  END
  INSERT INTO UserExtension (userid, useraccount, PaymentType, UserType, CityId, CreditGrade, DTStimestamp)
    VALUES (@userid, @useraccount, @PaymentType, @UserType, @CityId, @CreditGrade, getdate())
  SET @ErrorDesc = '0'
END
GO
CREATE PROCEDURE up_bap_insertuserextension_new @userid varchar(11), @useraccount varchar(65), @PaymentType varchar(2), @UserType varchar(2), @CityId varchar(3),
  @CreditGrade varchar(2), @UserConsumeType int, @ErrorDesc varchar(40) OUTPUT
AS
BEGIN
  IF EXISTS (SELECT 1 FROM UserExtension WHERE userid = @userid)
  BEGIN
    SET @ErrorDesc = '2'
    RETURN
  END
  INSERT INTO UserExtension (userid, useraccount, PaymentType, UserType, CityId, CreditGrade, UserConsumeType, DTStimestamp)
    VALUES (@userid, @useraccount, @PaymentType, @UserType, @CityId, @CreditGrade, @UserConsumeType, getdate())
  SET @ErrorDesc = '0'
END
GO
CREATE PROCEDURE up_bap_getuserstatuschange @UserID varchar(11), @UserAccount varchar(65), @starttime varchar(10), @endtime varchar(10)
AS
  SELECT RecordID, UserID, UserAccount, PrevUserStatus, NextUserStatus, ChangeReason, ChangeActor, ChangeTime FROM UserStatusChangeInfo
  WHERE (UserID = @UserID OR UserAccount = @UserAccount) AND ChangeTime >= @starttime AND ChangeTime < dateadd(day, 1, @endtime) ORDER BY ChangeTime
GO
CREATE PROCEDURE up_Pur_getuserstatuschange @UserID varchar(11), @UserAccount varchar(65), @starttime varchar(10), @endtime varchar(10), @CityID char(3)
AS
  SELECT s.RecordID, s.UserID, s.UserAccount, s.PrevUserStatus, s.NextUserStatus, s.ChangeReason, s.ChangeActor, s.ChangeTime
  FROM UserStatusChangeInfo s JOIN [User] u ON u.UserID = s.UserID
  WHERE (s.UserID = @UserID OR s.UserAccount = @UserAccount) AND u.CityId = @CityID AND s.ChangeTime >= @starttime AND s.ChangeTime < dateadd(day, 1, @endtime)
  ORDER BY s.ChangeTime
GO
CREATE PROCEDURE up_bap_getusercreditchange @userid varchar(11), @starttime varchar(10), @endtime varchar(10)
AS
  SELECT userid, prevcreditgrade, currentcreditgrade, adjustreason, adjusttime, adjustactor FROM usercredithistory
  WHERE userid = @userid AND adjusttime >= @starttime AND adjusttime < dateadd(day, 1, @endtime) ORDER BY adjusttime
GO
CREATE PROCEDURE up_Pur_getusercreditchange @userid varchar(11), @starttime varchar(10), @endtime varchar(10), @CityID char(3)
AS
  SELECT h.userid, h.prevcreditgrade, h.currentcreditgrade, h.adjustreason, h.adjusttime, h.adjustactor
  FROM usercredithistory h JOIN [User] u ON u.UserID = h.userid
  WHERE h.userid = @userid AND u.CityId = @CityID AND h.adjusttime >= @starttime AND h.adjusttime < dateadd(day, 1, @endtime) ORDER BY h.adjusttime
GO
CREATE PROCEDURE up_bap_getchangecreditinfobyuserid @userid varchar(11), @dealtime varchar(10)
AS
  -- the fee advanced on credit to the user on the deal date; status 0 = valid
  SELECT status, advance FROM UserCreditAdvance WHERE userid = @userid AND dealtime = @dealtime
GO
CREATE PROCEDURE up_zjvnet_CustomerService @VnetAccount varchar(65), @AccountType varchar(2)
AS
  -- AccountType 01: portal account, 02: broadband account
  SELECT u.UserID, u.UserAccount, u.BroadBandwidthAccount, u.UserName, c.CityName, s.UserStatusName, t.PayTypeName, u.CashBalance, u.VNetCardBalance,
    u.RegistrationDate
  FROM [User] u LEFT JOIN CodeCity c ON c.CityId = u.CityId LEFT JOIN CodeUserStatus s ON s.UserStatusId = u.Status LEFT JOIN CodePayType t ON t.PayTypeId = u.PaymentType
  WHERE (@AccountType = '02' AND u.BroadBandwidthAccount = @VnetAccount) OR (@AccountType <> '02' AND u.UserAccount = @VnetAccount)
GO
CREATE PROCEDURE up_get_bbuserinfo @userid varchar(11), @cityid varchar(3) OUTPUT, @usertype varchar(2) OUTPUT, @UserConsumeType varchar(1) OUTPUT
AS
  SELECT @cityid = u.CityId, @usertype = u.UserType, @UserConsumeType = isnull(e.UserConsumeType, 0)
  FROM [User] u LEFT JOIN UserExtension e ON e.userid = u.UserID WHERE u.UserID = @userid
GO
CREATE PROCEDURE up_get_bbuserinfoext @userid varchar(11), @cityid varchar(3) OUTPUT, @usertype varchar(2) OUTPUT, @paymenttype varchar(2) OUTPUT,
  @UserConsumeType varchar(1) OUTPUT
AS
  SELECT @cityid = u.CityId, @usertype = u.UserType, @paymenttype = u.PaymentType, @UserConsumeType = isnull(e.UserConsumeType, 0)
  FROM [User] u LEFT JOIN UserExtension e ON e.userid = u.UserID WHERE u.UserID = @userid
GO
CREATE PROCEDURE up_get_userinfo @userid varchar(11), @cityid varchar(3) OUTPUT, @usertype varchar(2) OUTPUT, @UserConsumeType varchar(1) OUTPUT,
  @CashBalance int OUTPUT, @CardBalance int OUTPUT, @StarSkyBalance int OUTPUT, @RefundBalance int OUTPUT, @LockedFee int OUTPUT
AS
BEGIN
  SELECT @cityid = u.CityId, @usertype = u.UserType, @UserConsumeType = isnull(e.UserConsumeType, 0), @CashBalance = isnull(u.CashBalance, 0),
    @CardBalance = isnull(u.VNetCardBalance, 0), @StarSkyBalance = isnull(u.StarSkyBalance, 0), @RefundBalance = isnull(e.refundbalance, 0)
  FROM [User] u LEFT JOIN UserExtension e ON e.userid = u.UserID WHERE u.UserID = @userid
  SELECT @LockedFee = isnull(sum(payfee), 0) FROM EBI_LockDetail WHERE Userid = @userid
END
GO
CREATE PROCEDURE up_get_userinfoex @userid varchar(11), @cityid varchar(3) OUTPUT, @usertype varchar(2) OUTPUT, @UserConsumeType varchar(1) OUTPUT,
  @CashBalance int OUTPUT, @CardBalance int OUTPUT, @StarSkyBalance int OUTPUT, @RefundBalance int OUTPUT, @LockedFee int OUTPUT, @PaymentType varchar(2) OUTPUT
AS
BEGIN
  SELECT @cityid = u.CityId, @usertype = u.UserType, @UserConsumeType = isnull(e.UserConsumeType, 0), @CashBalance = isnull(u.CashBalance, 0),
    @CardBalance = isnull(u.VNetCardBalance, 0), @StarSkyBalance = isnull(u.StarSkyBalance, 0), @RefundBalance = isnull(e.refundbalance, 0),
    @PaymentType = u.PaymentType
  FROM [User] u LEFT JOIN UserExtension e ON e.userid = u.UserID WHERE u.UserID = @userid
  SELECT @LockedFee = isnull(sum(payfee), 0) FROM EBI_LockDetail WHERE Userid = @userid
END
GO
CREATE PROCEDURE up_get_bbipscrope
AS
  SELECT cityid, thresholdfloor, thresholdceil FROM BBIPScope
GO
CREATE PROCEDURE up_If_get_TIPAddress
AS
  SELECT thresholdfloor, thresholdceil FROM TelecomIPAddress
GO
CREATE PROCEDURE up_insert_UserConsumeIP @userid varchar(11), @transactionid varchar(36), @timestamp varchar(19), @ipaddress varchar(16)
AS
  INSERT INTO UserConsumeIP (userid, transactionid, timestamp, ipaddress) VALUES (@userid, @transactionid, @timestamp, @ipaddress)
GO
CREATE PROCEDURE up_get_spkeyfromdb_forcollectfee @p_spid nvarchar(11)
AS
  SELECT SPKey FROM ServiceProvider WHERE spid = @p_spid
GO
CREATE PROCEDURE up_packet_GetCurPacketSubByUserID_new @UserID nvarchar(11)
AS
  -- the subscription in force now
  SELECT * FROM servicepacketsubscription WHERE userID = @UserID AND createTime <= getdate() AND expireTime > getdate() ORDER BY createTime DESC
GO
CREATE PROCEDURE up_packet_GetCurPacketSubByUserID_new_2 @UserID nvarchar(11)
AS
  -- the subscription in force now or the last one that ended
  SELECT * FROM servicepacketsubscription WHERE userID = @UserID AND createTime <= getdate() ORDER BY expireTime DESC
GO
CREATE PROCEDURE up_packet_GetQueuePacketSubByUserID @UserID nvarchar(11)
AS
  -- a subscription that starts later (next month)
  SELECT * FROM servicepacketsubscription WHERE userID = @UserID AND createTime > getdate() ORDER BY createTime
GO
CREATE PROCEDURE usp_packet_JudgeExistFreePacket @UserId nvarchar(11), @PacketId nvarchar(10), @CityId nvarchar(5)
AS
  SELECT FeeEndDate FROM servicepacketsubscription WHERE userID = @UserId AND packetID = @PacketId AND cityID = @CityId AND FreeMonth > 0 AND FeeEndDate IS NOT NULL
  ORDER BY FeeEndDate DESC
GO

-- Database of the web CMS/shop (DB_Class.DBC, an Access .mdb in the original), the admin accounts (DataAccess.Adm) and the
-- timetable (DataAccess.Schedule). Run once by the engine when the database file is first opened.
create table Products (ID integer primary key autoincrement, ProductID varchar(50), ProductName varchar(200), CatalogID int,
  PicPath varchar(255), SPicPath varchar(255), ProductContent text, ProductPrice money, ProductHot int default 0, ProductPic varchar(255),
  ProductRegiePrice money, ProductMinNum int, StockNumber int default 0, yanse varchar(100), chengfen varchar(100), disprice varchar(50),
  ProductStatus int default 1, ProductFlag int default 0, ReadCount int default 0, ordercount int default 0);
create table ProductCatalog (CatalogID integer primary key autoincrement, CatalogName varchar(100), CatalogParentId int default 0,
  ShowOrSale int default 0, Dis int default 0, dis2 int default 0, SortID int default 0, UserLevel int default 0);
create table Cart (ID integer primary key autoincrement, UserID varchar(50), ProductID varchar(50), num int, ProductPrice money,
  ProductPic varchar(255), mart varchar(255), productIDtrue int);
create table Orders (ID integer primary key autoincrement, OrderID varchar(50), UserID varchar(50), OrderState int default 0, ProductSum money,
  send_date datetime, mart varchar(255), static int default 0, productid varchar(50), num int, price money);
create table OrderDetail (ID integer primary key autoincrement, OrderID varchar(50), UserID varchar(50), ProductID varchar(50), ProductPrice money,
  Num int, ProductPic varchar(255), mart varchar(255), ProductIDtrue int);
create table orderinfo (ID integer primary key autoincrement, userid varchar(50));
create table Users (ID integer primary key autoincrement, UserName varchar(50), PassWord varchar(50), Email varchar(100), RealName varchar(50),
  Sex int, Tel varchar(50), Mobile varchar(50), Address varchar(255), Zip varchar(20), QQ varchar(50), MSN varchar(100), mark text,
  UserStatus int default 1, UserLock int default 0, Dis int default 0, GroupID int default 1);
create table UserGroup (ID integer primary key autoincrement, GroupName varchar(50), Dis int default 0);
create table News (ID integer primary key autoincrement, NewsTitle varchar(255), CatalogID int, NewsSource varchar(100), NewsContent text,
  PicPath varchar(255), SPicPath varchar(255), CreateTime datetime default (datetime('now','localtime')), ReadCount int default 0,
  NewsHot int default 0, NewsStatus int default 1);
create table NewsCatalog (CatalogID integer primary key autoincrement, id int generated always as (CatalogID), CatalogParentId int default 0,
  CatalogName varchar(100), SortID int default 0);
create table CaseCatalog (CatalogID integer primary key autoincrement, id int generated always as (CatalogID), CatalogName varchar(100),
  CatalogParentId int default 0, UserLevel int default 0);
create table Cases (ID integer primary key autoincrement, CaseName varchar(255), CatalogID int, UserList varchar(255), PicPath varchar(255),
  SPicPath varchar(255), CaseContent text, Casestatus int default 1, CaseHot int default 0,
  CreateTime datetime default (datetime('now','localtime')), ReadCount int default 0);
create table Gbook (ID integer primary key autoincrement, UserName varchar(50), Email varchar(100), Tel varchar(50), Hidden int default 0,
  Content text, city varchar(50), Status int default 1, Re text);
create table JoinInfo (ID integer primary key autoincrement, realname varchar(50), tel1 varchar(50), tel2 varchar(50), email varchar(100),
  mobile varchar(50), address varchar(255), zip varchar(20), businesstype int, opentime int, liaojie int, kanfa int,
  txt text, city varchar(50), createtime datetime default (datetime('now','localtime')), Status int default 1);
create table Iproject (ID integer primary key autoincrement, realname varchar(50), sex varchar(10), tel varchar(50), workdate varchar(50),
  worktype varchar(50), workarea varchar(100), workproduct varchar(100), zip varchar(20), address varchar(255), remarks text,
  inputtime datetime default (datetime('now','localtime')));
create table SinglePage (ID integer primary key autoincrement, SingleName varchar(100), SingleGroup int, SingleContent text);
create table SingleGroup (ID integer primary key autoincrement, GroupName varchar(100));
create table SysSetup (webname varchar(100), webtitle varchar(255), keywords varchar(255), description text, news_pic_width int,
  news_pic_height int, product_pic_width int, product_pic_height int, iskucun int, isqidingliang int, chima varchar(255));
insert into SysSetup (webname, webtitle, keywords, description, news_pic_width, news_pic_height, product_pic_width, product_pic_height, iskucun, isqidingliang, chima)
  values ('', '', '', '', 120, 90, 120, 90, 0, 0, '');
create table Vote (votetitle varchar(255), t1 varchar(100), t2 varchar(100), t3 varchar(100), t4 varchar(100), t5 varchar(100),
  t6 varchar(100), t7 varchar(100), t8 varchar(100), t9 varchar(100), t10 varchar(100), a1 int default 0, a2 int default 0, a3 int default 0,
  a4 int default 0, a5 int default 0, a6 int default 0, a7 int default 0, a8 int default 0, a9 int default 0, a10 int default 0);
insert into Vote (votetitle) values ('');
create table WebLog (ID integer primary key autoincrement, AlertLevel int default 0, LogTime datetime default (datetime('now','localtime')),
  LogContent text);
create table SysMaster (ID integer primary key autoincrement, MasterID varchar(50), MasterPassWord varchar(50), MasterRegTime datetime,
  MasterLogCount int default 0, MasterPower text, MasterStatus int default 1, MasterArea int default 0, MasterLastLog datetime,
  MasterLastLoginIP varchar(50));
create table Ipower (ID integer primary key autoincrement, code varchar(50), PowerName varchar(100));
create table admInfo (admId int primary key, admName varchar(50), admPassword varchar(50), admWorke varchar(50), admPhone varchar(50),
  admDate datetime);
create table T_schedule (ID integer primary key autoincrement, TrainNo varchar(20), FromCity varchar(50), ToCity varchar(50),
  StartTime varchar(10), ArriveTime varchar(10));
create table T_schedule_detail (ID integer primary key autoincrement, TrainNo varchar(20), StopNo int, City varchar(50),
  ArriveTime varchar(10), LeaveTime varchar(10));

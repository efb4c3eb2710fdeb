-- Obsalia.DataHelper: the SQL Server schema (T-SQL, batches separated by GO).
-- One table per DB class, the site configuration row, and the paging procedures the GetList(..., DescOrAsc) methods call.

create table obsalia_Admin (
    [AdminID] int identity(1,1) not null primary key,
    [UserName] nvarchar(50),
    [Password] varchar(50),
    [GroupGrades] int not null,
    [GroupSet] varchar(200),
    [LoginTime] datetime not null,
    [LoginIP] varchar(50),
    [LoginNum] int not null,
    [IsLock] bit not null,
    [addDate] datetime not null default getdate(),
    [editDate] datetime not null,
    [IsDel] bit not null default 0
)
GO

create table obsalia_Article (
    [ArticleID] int not null primary key,
    [ClassID] int not null,
    [ChannelID] int not null,
    [SubjectID] int not null,
    [Title] nvarchar(200),
    [TitleColor] varchar(50),
    [TitleStyle] varchar(50),
    [Author] nvarchar(50),
    [AuthorID] int not null,
    [Explain] nvarchar(200),
    [Keywords] nvarchar(200),
    [Content] ntext,
    [Top] bit not null,
    [HomeShow] bit not null,
    [Best] bit not null,
    [Auditing] bit not null,
    [Remark] bit not null,
    [Homepic] varchar(200),
    [Money] int not null,
    [Integral] int not null,
    [UserGroup] int not null,
    [Hits] int not null,
    [Stars] int not null,
    [IsDel] bit not null default 0,
    [HtmlUrl] varchar(max),
    [TemplateUrl] varchar(max),
    [AddIP] varchar(max),
    [addDate] datetime not null default getdate(),
    [editDate] datetime not null,
    [ClassName] nvarchar(max),
    [SubjectName] nvarchar(max),
    [OnlyTemp] bit not null
)
GO

create table obsalia_Channel (
    [ChannelID] int not null primary key,
    [ChannelName] nvarchar(max),
    [NameColor] varchar(max),
    [Explain] nvarchar(max),
    [Keywords] nvarchar(max),
    [ChannelMode] int not null,
    [TemplateID] int not null,
    [ChannelDir] varchar(max),
    [OpenType] bit not null,
    [IsHide] bit not null,
    [SmallName] nvarchar(max),
    [IsClose] bit not null,
    [IsDel] bit not null default 0,
    [addDate] datetime not null default getdate(),
    [eidtDate] datetime not null,
    [CnlConfig] nvarchar(max)
)
GO

create table obsalia_Class (
    [ClassID] int not null primary key,
    [Parent] int not null,
    [ChannelID] int not null,
    [RootID] int not null,
    [Depth] int not null,
    [OrderID] int not null,
    [ParentStr] varchar(max),
    [ChildNum] int not null,
    [ChildStr] varchar(max) default '',
    [ClassName] nvarchar(max),
    [NameColor] nvarchar(max),
    [NameStyle] int not null,
    [Explain] nvarchar(max),
    [Keywords] nvarchar(max),
    [ListTemp] nvarchar(max),
    [HomeTemp] nvarchar(max),
    [ClassDir] nvarchar(max),
    [OpenType] bit not null,
    [IsHide] bit not null,
    [IsClose] bit not null,
    [ShowPic] varchar(max),
    [IsDel] bit not null default 0,
    [addDate] datetime not null default getdate(),
    [editDate] datetime not null,
    [IsOutLink] bit not null,
    [OutLink] varchar(max),
    [ShowGroup] int not null,
    [OnlyTemp] bit not null,
    [ModuleID] int not null,
    [ModuleName] nvarchar(max)
)
GO

create table obsalia_Friend (
    [FriendID] int identity(1,1) not null primary key,
    [UserID] int,
    [FUserID] int,
    [UserName] nvarchar(50),
    [FUserName] nvarchar(50),
    [IsOk] bit not null,
    [FDate] datetime not null,
    [FMsg] nvarchar(200),
    [IsDel] bit not null default 0
)
GO

create table obsalia_GameType (
    [GameTypeID] int identity(1,1) not null primary key,
    [classname] nvarchar(50),
    [Num] int,
    [OrderID] int,
    [classMsg] nvarchar(50),
    [IsDel] bit not null default 0,
    [AddDate] datetime,
    [classDir] nvarchar(50)
)
GO

create table obsalia_GuestBook (
    [GuestBookID] int identity(1,1) not null primary key,
    [yn] tinyint not null,
    [UserID] int not null,
    [UserName] nvarchar(30),
    [AddIP] nvarchar(30),
    [Title] nvarchar(255),
    [Content] nvarchar(max),
    [AddTime] datetime not null,
    [ReContent] nvarchar(max),
    [ReTime] datetime not null,
    [ReUser] nvarchar(30),
    [IsDel] bit not null default 0
)
GO

create table obsalia_PageCon (
    [PageConID] int identity(1,1) not null primary key,
    [Title] nvarchar(500),
    [TitleColor] varchar(20),
    [Author] nvarchar(20),
    [AuthorID] int not null,
    [Keywords] nvarchar(200),
    [description] nvarchar(200),
    [Content] nvarchar(max),
    [UserGroup] int not null,
    [Hits] int not null,
    [HtmlUrl] varchar(200),
    [OnlyTemp] bit not null,
    [TemplateUrl] varchar(200),
    [AddIP] varchar(100),
    [AddDate] datetime not null,
    [IsDel] bit not null default 0,
    [ClassID] int not null
)
GO

create table obsalia_Photos (
    [PhotosID] int not null primary key,
    [UserID] int not null,
    [UserName] nvarchar(50),
    [FileSize] int not null,
    [Title] nvarchar(200),
    [FileMsg] nvarchar(2000),
    [FileName] nvarchar(200),
    [FileNo] varchar(32),
    [FileType] varchar(20),
    [FileClass] int not null,
    [FileClassName] nvarchar(100),
    [ChannelID] int not null,
    [UploadDate] datetime not null,
    [Hits] int not null,
    [IsLock] bit not null,
    [LockPWD] varchar(50),
    [IsAuditing] bit not null,
    [IsDel] bit not null default 0
)
GO

create table obsalia_SiteAd (
    [SiteAdID] int identity(1,1) not null primary key,
    [AdTitle] nvarchar(max),
    [FileName] varchar(max),
    [AdType] int not null,
    [AdContent] ntext,
    [IsDel] bit not null default 0,
    [AdClass] int not null,
    [AdDate] datetime not null default getdate()
)
GO

create table obsalia_SiteConfig (
    [SiteConfigID] int not null primary key,
    [SiteConfig] ntext
)
GO

create table obsalia_Temp (
    [TempID] int identity(1,1) not null primary key,
    [TempName] nvarchar(max),
    [Explain] nvarchar(max),
    [TempMode] int not null,
    [Home] nvarchar(max),
    [Lists] nvarchar(max),
    [List] nvarchar(max),
    [CList] nvarchar(max),
    [GLists] nvarchar(max),
    [GList] nvarchar(max),
    [SList] nvarchar(max),
    [SLists] nvarchar(max),
    [Content] nvarchar(max),
    [Contents] nvarchar(max),
    [All] nvarchar(max),
    [addDate] datetime not null default getdate(),
    [eidtDate] datetime not null,
    [IsDel] bit not null default 0
)
GO

create table obsalia_UGroup (
    [UGroupID] int identity(1,1) not null primary key,
    [GroupName] nvarchar(50),
    [PayMoneys] float not null,
    [GiveMoney] int not null,
    [GiveDate] tinyint not null,
    [AddDate] datetime not null,
    [IsDel] bit not null default 0,
    [GroupMsg] nvarchar(1000)
)
GO

create table obsalia_User (
    [UserID] int not null primary key,
    [UserName] nvarchar(50),
    [Password] varchar(50),
    [Email] varchar(50),
    [Question] nvarchar(200),
    [Answer] nvarchar(200),
    [BirthDay] varchar(50),
    [RealName] nvarchar(50),
    [Sex] nvarchar(10),
    [ShopName] nvarchar(200),
    [Site] varchar(200),
    [QQ] varchar(20),
    [phone] varchar(20),
    [Message] nvarchar(200),
    [ZipCode] varchar(20),
    [Msn] varchar(50),
    [Alipay] varchar(100),
    [UserGroup] int not null,
    [uMoney] float not null,
    [Integral] int not null,
    [Lock] bit not null,
    [LastIP] varchar(100),
    [LoginNum] int not null,
    [LoginDate] datetime not null,
    [province] nvarchar(20),
    [city] nvarchar(20),
    [Address] nvarchar(200),
    [FUserID] int not null,
    [zMoney] float not null,
    [UGroup] int not null,
    [IsEmail] bit not null,
    [StartDate] datetime not null,
    [OverDate] datetime not null,
    [VIPGroup] int not null,
    [nickname] nvarchar(50),
    [GroupName] nvarchar(50),
    [GroupPic] nvarchar(200),
    [IsDel] bit not null default 0
)
GO

create table obsalia_UserGroup (
    [UserGroupID] int not null primary key,
    [GroupName] nvarchar(50),
    [GroupGrades] int not null,
    [GroupSet] varchar(500),
    [GroupPic] varchar(100),
    [IsDel] bit not null default 0,
    [eidtDate] datetime not null,
    [addDate] datetime not null default getdate()
)
GO

create table obsalia_UserInfo (
    [UserInfoID] int identity(1,1) not null primary key,
    [UserID] int not null,
    [realName] nvarchar(20),
    [sex] nvarchar(20),
    [MinZu] nvarchar(20),
    [Jiguan] nvarchar(100),
    [ShengRi] datetime not null,
    [ShenGao] tinyint not null,
    [XueLi] nvarchar(200),
    [ZhuanYe] nvarchar(200),
    [phone] varchar(100),
    [qq] int not null,
    [ShenFenZheng] varchar(50),
    [DanWei] nvarchar(200),
    [Zhiwu] nvarchar(200),
    [NianShouru] tinyint,
    [XingQu] nvarchar(300),
    [JiaTing] nvarchar(300),
    [NowZhuzhi] nvarchar(300),
    [HunYin] tinyint not null,
    [Son] tinyint not null,
    [girl] tinyint not null,
    [JiaoHui] nvarchar(200),
    [IsShouxi] tinyint not null,
    [ShouxiDate] nvarchar(50),
    [family] nvarchar(max),
    [Message] nvarchar(max),
    [Xiangmao] nvarchar(100),
    [Xingge] nvarchar(100),
    [PingJia] nvarchar(100),
    [HunlianGuan] nvarchar(100),
    [Aiqing] nvarchar(500),
    [oNianling] tinyint not null,
    [oShenGao] tinyint not null,
    [oShencai] tinyint not null,
    [oXiangmao] tinyint not null,
    [oXueli] tinyint not null,
    [oZhiye] nvarchar(100),
    [oDiqu] nvarchar(100),
    [oFangche] nvarchar(200),
    [oShouru] tinyint,
    [oXingge] nvarchar(100),
    [oAihao] nvarchar(100),
    [oOther] nvarchar(1000),
    [IsDel] bit not null default 0,
    [Tizhong] tinyint not null,
    [BodyZt] nvarchar(100),
    [UserName] nvarchar(50),
    [Nianling] tinyint,
    [GroupID] int,
    [GroupName] nvarchar(20),
    [GroupPic] varchar(100)
)
GO

create table obsalia_UserLog (
    [UserLogID] int identity(1,1) not null primary key,
    [UserID] int not null,
    [UserName] nvarchar(50),
    [LogMsg] nvarchar(300),
    [LogDate] datetime not null,
    [IsDel] bit not null default 0
)
GO

create table obsalia_UserMsg (
    [UserMsgID] int identity(1,1) not null primary key,
    [Title] nvarchar(200),
    [MsgContent] nvarchar(2000),
    [MsgType] int not null,
    [toUserID] int not null,
    [toUserName] nvarchar(50),
    [FromUserName] nvarchar(50),
    [FromUserID] int not null,
    [FromDate] datetime not null,
    [IsDel] bit not null default 0,
    [IsRead] int not null
)
GO
GO
insert into obsalia_SiteConfig(SiteConfigID, SiteConfig) values(1, N'')
GO

-- Paging procedures: page 1 is the top @pagesize rows; a later page takes the rows whose key is below the
-- smallest (@DescOrAsc = 1) or above the largest (@DescOrAsc = 0) key of the rows on the pages before it.
-- @where (" and ...") and @orderid (" order by ...") are SQL written by the caller.

create procedure obsalia_GetAdminListByID
    @curpage int,
    @pagesize int,
    @where varchar(max),
    @orderid varchar(max),
    @IsDel int,
    @DescOrAsc int
as
declare @sql nvarchar(max)
declare @skip int
set @skip = (@curpage - 1) * @pagesize
if @curpage = 1
    set @sql = N'select top (@pagesize) [UserName],[Password],[GroupGrades],[GroupSet],[LoginTime],[LoginIP],[LoginNum],[IsLock],[addDate],[editDate],[AdminID] from obsalia_Admin where IsDel=@IsDel' + @where + @orderid
else if @DescOrAsc = 1
    set @sql = N'select top (@pagesize) [UserName],[Password],[GroupGrades],[GroupSet],[LoginTime],[LoginIP],[LoginNum],[IsLock],[addDate],[editDate],[AdminID] from obsalia_Admin where AdminID<(select min(AdminID) from (select top (@skip) AdminID from obsalia_Admin where IsDel=@IsDel' + @where + @orderid + N') as tbtemp) and IsDel=@IsDel' + @where + @orderid
else
    set @sql = N'select top (@pagesize) [UserName],[Password],[GroupGrades],[GroupSet],[LoginTime],[LoginIP],[LoginNum],[IsLock],[addDate],[editDate],[AdminID] from obsalia_Admin where AdminID>(select max(AdminID) from (select top (@skip) AdminID from obsalia_Admin where IsDel=@IsDel' + @where + @orderid + N') as tbtemp) and IsDel=@IsDel' + @where + @orderid
exec sp_executesql @sql, N'@pagesize int, @skip int, @IsDel int', @pagesize, @skip, @IsDel
GO

create procedure obsalia_GetArticleListByID
    @curpage int,
    @pagesize int,
    @where varchar(max),
    @orderid varchar(max),
    @IsDel int,
    @DescOrAsc int
as
declare @sql nvarchar(max)
declare @skip int
set @skip = (@curpage - 1) * @pagesize
if @curpage = 1
    set @sql = N'select top (@pagesize) [ClassID],[ChannelID],[SubjectID],[Title],[TitleColor],[TitleStyle],[Author],[AuthorID],[Explain],[Keywords],[Content],[Top],[HomeShow],[Best],[Auditing],[Remark],[Homepic],[Money],[Integral],[UserGroup],[Hits],[Stars],[IsDel],[HtmlUrl],[TemplateUrl],[AddIP],[addDate],[editDate],[ArticleID],ClassName,SubjectName,OnlyTemp from obsalia_Article where IsDel=@IsDel' + @where + @orderid
else
    set @sql = N'select top (@pagesize) [ClassID],[ChannelID],[SubjectID],[Title],[TitleColor],[TitleStyle],[Author],[AuthorID],[Explain],[Keywords],[Content],[Top],[HomeShow],[Best],[Auditing],[Remark],[Homepic],[Money],[Integral],[UserGroup],[Hits],[Stars],[IsDel],[HtmlUrl],[TemplateUrl],[AddIP],[addDate],[editDate],[ArticleID],ClassName,SubjectName,OnlyTemp from obsalia_Article where ArticleID<(select min(ArticleID) from (select top (@skip) ArticleID from obsalia_Article where IsDel=@IsDel' + @where + @orderid + N') as tbtemp) and IsDel=@IsDel' + @where + @orderid
exec sp_executesql @sql, N'@pagesize int, @skip int, @IsDel int', @pagesize, @skip, @IsDel
GO

create procedure obsalia_GetFriendListByID
    @curpage int,
    @pagesize int,
    @where varchar(max),
    @orderid varchar(max),
    @IsDel int,
    @DescOrAsc int
as
declare @sql nvarchar(max)
declare @skip int
set @skip = (@curpage - 1) * @pagesize
if @curpage = 1
    set @sql = N'select top (@pagesize) [UserID],[FUserID],[UserName],[FUserName],[IsOk],[FDate],[FMsg],[IsDel],[FriendID] from obsalia_Friend where IsDel=@IsDel' + @where + @orderid
else if @DescOrAsc = 1
    set @sql = N'select top (@pagesize) [UserID],[FUserID],[UserName],[FUserName],[IsOk],[FDate],[FMsg],[IsDel],[FriendID] from obsalia_Friend where FriendID<(select min(FriendID) from (select top (@skip) FriendID from obsalia_Friend where IsDel=@IsDel' + @where + @orderid + N') as tbtemp) and IsDel=@IsDel' + @where + @orderid
else
    set @sql = N'select top (@pagesize) [UserID],[FUserID],[UserName],[FUserName],[IsOk],[FDate],[FMsg],[IsDel],[FriendID] from obsalia_Friend where FriendID>(select max(FriendID) from (select top (@skip) FriendID from obsalia_Friend where IsDel=@IsDel' + @where + @orderid + N') as tbtemp) and IsDel=@IsDel' + @where + @orderid
exec sp_executesql @sql, N'@pagesize int, @skip int, @IsDel int', @pagesize, @skip, @IsDel
GO

create procedure obsalia_GetGameTypeListByID
    @curpage int,
    @pagesize int,
    @where varchar(max),
    @orderid varchar(max),
    @IsDel int,
    @DescOrAsc int
as
declare @sql nvarchar(max)
declare @skip int
set @skip = (@curpage - 1) * @pagesize
if @curpage = 1
    set @sql = N'select top (@pagesize) [classname],[Num],[OrderID],[classMsg],[IsDel],[AddDate],[classDir],[GameTypeID] from obsalia_GameType where IsDel=@IsDel' + @where + @orderid
else if @DescOrAsc = 1
    set @sql = N'select top (@pagesize) [classname],[Num],[OrderID],[classMsg],[IsDel],[AddDate],[classDir],[GameTypeID] from obsalia_GameType where GameTypeID<(select min(GameTypeID) from (select top (@skip) GameTypeID from obsalia_GameType where IsDel=@IsDel' + @where + @orderid + N') as tbtemp) and IsDel=@IsDel' + @where + @orderid
else
    set @sql = N'select top (@pagesize) [classname],[Num],[OrderID],[classMsg],[IsDel],[AddDate],[classDir],[GameTypeID] from obsalia_GameType where GameTypeID>(select max(GameTypeID) from (select top (@skip) GameTypeID from obsalia_GameType where IsDel=@IsDel' + @where + @orderid + N') as tbtemp) and IsDel=@IsDel' + @where + @orderid
exec sp_executesql @sql, N'@pagesize int, @skip int, @IsDel int', @pagesize, @skip, @IsDel
GO

create procedure obsalia_GetGuestBookListByID
    @curpage int,
    @pagesize int,
    @where varchar(max),
    @orderid varchar(max),
    @IsDel int,
    @DescOrAsc int
as
declare @sql nvarchar(max)
declare @skip int
set @skip = (@curpage - 1) * @pagesize
if @curpage = 1
    set @sql = N'select top (@pagesize) [yn],[UserID],[UserName],[AddIP],[Title],[Content],[AddTime],[ReContent],[ReTime],[ReUser],[IsDel],[GuestBookID] from obsalia_GuestBook where IsDel=@IsDel' + @where + @orderid
else if @DescOrAsc = 1
    set @sql = N'select top (@pagesize) [yn],[UserID],[UserName],[AddIP],[Title],[Content],[AddTime],[ReContent],[ReTime],[ReUser],[IsDel],[GuestBookID] from obsalia_GuestBook where GuestBookID<(select min(GuestBookID) from (select top (@skip) GuestBookID from obsalia_GuestBook where IsDel=@IsDel' + @where + @orderid + N') as tbtemp) and IsDel=@IsDel' + @where + @orderid
else
    set @sql = N'select top (@pagesize) [yn],[UserID],[UserName],[AddIP],[Title],[Content],[AddTime],[ReContent],[ReTime],[ReUser],[IsDel],[GuestBookID] from obsalia_GuestBook where GuestBookID>(select max(GuestBookID) from (select top (@skip) GuestBookID from obsalia_GuestBook where IsDel=@IsDel' + @where + @orderid + N') as tbtemp) and IsDel=@IsDel' + @where + @orderid
exec sp_executesql @sql, N'@pagesize int, @skip int, @IsDel int', @pagesize, @skip, @IsDel
GO

create procedure obsalia_GetPageConListByID
    @curpage int,
    @pagesize int,
    @where varchar(max),
    @orderid varchar(max),
    @IsDel int,
    @DescOrAsc int
as
declare @sql nvarchar(max)
declare @skip int
set @skip = (@curpage - 1) * @pagesize
if @curpage = 1
    set @sql = N'select top (@pagesize) [Title],[TitleColor],[Author],[AuthorID],[Keywords],[description],[Content],[UserGroup],[Hits],[HtmlUrl],[OnlyTemp],[TemplateUrl],[AddIP],[AddDate],[IsDel],[ClassID],[PageConID] from obsalia_PageCon where IsDel=@IsDel' + @where + @orderid
else if @DescOrAsc = 1
    set @sql = N'select top (@pagesize) [Title],[TitleColor],[Author],[AuthorID],[Keywords],[description],[Content],[UserGroup],[Hits],[HtmlUrl],[OnlyTemp],[TemplateUrl],[AddIP],[AddDate],[IsDel],[ClassID],[PageConID] from obsalia_PageCon where PageConID<(select min(PageConID) from (select top (@skip) PageConID from obsalia_PageCon where IsDel=@IsDel' + @where + @orderid + N') as tbtemp) and IsDel=@IsDel' + @where + @orderid
else
    set @sql = N'select top (@pagesize) [Title],[TitleColor],[Author],[AuthorID],[Keywords],[description],[Content],[UserGroup],[Hits],[HtmlUrl],[OnlyTemp],[TemplateUrl],[AddIP],[AddDate],[IsDel],[ClassID],[PageConID] from obsalia_PageCon where PageConID>(select max(PageConID) from (select top (@skip) PageConID from obsalia_PageCon where IsDel=@IsDel' + @where + @orderid + N') as tbtemp) and IsDel=@IsDel' + @where + @orderid
exec sp_executesql @sql, N'@pagesize int, @skip int, @IsDel int', @pagesize, @skip, @IsDel
GO

create procedure obsalia_GetPhotosListByID
    @curpage int,
    @pagesize int,
    @where varchar(max),
    @orderid varchar(max),
    @IsDel int,
    @DescOrAsc int
as
declare @sql nvarchar(max)
declare @skip int
set @skip = (@curpage - 1) * @pagesize
if @curpage = 1
    set @sql = N'select top (@pagesize) [UserID],[UserName],[FileSize],[Title],[FileMsg],[FileName],[FileNo],[FileType],[FileClass],[FileClassName],[ChannelID],[UploadDate],[Hits],[IsLock],[LockPWD],[IsAuditing],[IsDel],[PhotosID] from obsalia_Photos where IsDel=@IsDel' + @where + @orderid
else if @DescOrAsc = 1
    set @sql = N'select top (@pagesize) [UserID],[UserName],[FileSize],[Title],[FileMsg],[FileName],[FileNo],[FileType],[FileClass],[FileClassName],[ChannelID],[UploadDate],[Hits],[IsLock],[LockPWD],[IsAuditing],[IsDel],[PhotosID] from obsalia_Photos where PhotosID<(select min(PhotosID) from (select top (@skip) PhotosID from obsalia_Photos where IsDel=@IsDel' + @where + @orderid + N') as tbtemp) and IsDel=@IsDel' + @where + @orderid
else
    set @sql = N'select top (@pagesize) [UserID],[UserName],[FileSize],[Title],[FileMsg],[FileName],[FileNo],[FileType],[FileClass],[FileClassName],[ChannelID],[UploadDate],[Hits],[IsLock],[LockPWD],[IsAuditing],[IsDel],[PhotosID] from obsalia_Photos where PhotosID>(select max(PhotosID) from (select top (@skip) PhotosID from obsalia_Photos where IsDel=@IsDel' + @where + @orderid + N') as tbtemp) and IsDel=@IsDel' + @where + @orderid
exec sp_executesql @sql, N'@pagesize int, @skip int, @IsDel int', @pagesize, @skip, @IsDel
GO

create procedure obsalia_GetUGroupListByID
    @curpage int,
    @pagesize int,
    @where varchar(max),
    @orderid varchar(max),
    @IsDel int,
    @DescOrAsc int
as
declare @sql nvarchar(max)
declare @skip int
set @skip = (@curpage - 1) * @pagesize
if @curpage = 1
    set @sql = N'select top (@pagesize) [GroupName],[PayMoneys],[GiveMoney],[GiveDate],[AddDate],[IsDel],[GroupMsg],[UGroupID] from obsalia_UGroup where IsDel=@IsDel' + @where + @orderid
else if @DescOrAsc = 1
    set @sql = N'select top (@pagesize) [GroupName],[PayMoneys],[GiveMoney],[GiveDate],[AddDate],[IsDel],[GroupMsg],[UGroupID] from obsalia_UGroup where UGroupID<(select min(UGroupID) from (select top (@skip) UGroupID from obsalia_UGroup where IsDel=@IsDel' + @where + @orderid + N') as tbtemp) and IsDel=@IsDel' + @where + @orderid
else
    set @sql = N'select top (@pagesize) [GroupName],[PayMoneys],[GiveMoney],[GiveDate],[AddDate],[IsDel],[GroupMsg],[UGroupID] from obsalia_UGroup where UGroupID>(select max(UGroupID) from (select top (@skip) UGroupID from obsalia_UGroup where IsDel=@IsDel' + @where + @orderid + N') as tbtemp) and IsDel=@IsDel' + @where + @orderid
exec sp_executesql @sql, N'@pagesize int, @skip int, @IsDel int', @pagesize, @skip, @IsDel
GO

create procedure obsalia_GetUserListByID
    @curpage int,
    @pagesize int,
    @where varchar(max),
    @orderid varchar(max),
    @IsDel int,
    @DescOrAsc int
as
declare @sql nvarchar(max)
declare @skip int
set @skip = (@curpage - 1) * @pagesize
if @curpage = 1
    set @sql = N'select top (@pagesize) [UserName],[Password],[Email],[Question],[Answer],[BirthDay],[RealName],[Sex],[ShopName],[Site],[QQ],[phone],[Message],[ZipCode],[Msn],[Alipay],[UserGroup],[uMoney],[Integral],[Lock],[LastIP],[LoginNum],[LoginDate],[province],[city],[Address],[FUserID],[zMoney],[UGroup],[IsEmail],[StartDate],[OverDate],[VIPGroup],[nickname],[GroupName],[GroupPic],[IsDel],[UserID] from obsalia_User where IsDel=@IsDel' + @where + @orderid
else if @DescOrAsc = 1
    set @sql = N'select top (@pagesize) [UserName],[Password],[Email],[Question],[Answer],[BirthDay],[RealName],[Sex],[ShopName],[Site],[QQ],[phone],[Message],[ZipCode],[Msn],[Alipay],[UserGroup],[uMoney],[Integral],[Lock],[LastIP],[LoginNum],[LoginDate],[province],[city],[Address],[FUserID],[zMoney],[UGroup],[IsEmail],[StartDate],[OverDate],[VIPGroup],[nickname],[GroupName],[GroupPic],[IsDel],[UserID] from obsalia_User where UserID<(select min(UserID) from (select top (@skip) UserID from obsalia_User where IsDel=@IsDel' + @where + @orderid + N') as tbtemp) and IsDel=@IsDel' + @where + @orderid
else
    set @sql = N'select top (@pagesize) [UserName],[Password],[Email],[Question],[Answer],[BirthDay],[RealName],[Sex],[ShopName],[Site],[QQ],[phone],[Message],[ZipCode],[Msn],[Alipay],[UserGroup],[uMoney],[Integral],[Lock],[LastIP],[LoginNum],[LoginDate],[province],[city],[Address],[FUserID],[zMoney],[UGroup],[IsEmail],[StartDate],[OverDate],[VIPGroup],[nickname],[GroupName],[GroupPic],[IsDel],[UserID] from obsalia_User where UserID>(select max(UserID) from (select top (@skip) UserID from obsalia_User where IsDel=@IsDel' + @where + @orderid + N') as tbtemp) and IsDel=@IsDel' + @where + @orderid
exec sp_executesql @sql, N'@pagesize int, @skip int, @IsDel int', @pagesize, @skip, @IsDel
GO

create procedure obsalia_GetUserLogListByID
    @curpage int,
    @pagesize int,
    @where varchar(max),
    @orderid varchar(max),
    @IsDel int,
    @DescOrAsc int
as
declare @sql nvarchar(max)
declare @skip int
set @skip = (@curpage - 1) * @pagesize
if @curpage = 1
    set @sql = N'select top (@pagesize) [UserID],[UserName],[LogMsg],[LogDate],[IsDel],[UserLogID] from obsalia_UserLog where IsDel=@IsDel' + @where + @orderid
else if @DescOrAsc = 1
    set @sql = N'select top (@pagesize) [UserID],[UserName],[LogMsg],[LogDate],[IsDel],[UserLogID] from obsalia_UserLog where UserLogID<(select min(UserLogID) from (select top (@skip) UserLogID from obsalia_UserLog where IsDel=@IsDel' + @where + @orderid + N') as tbtemp) and IsDel=@IsDel' + @where + @orderid
else
    set @sql = N'select top (@pagesize) [UserID],[UserName],[LogMsg],[LogDate],[IsDel],[UserLogID] from obsalia_UserLog where UserLogID>(select max(UserLogID) from (select top (@skip) UserLogID from obsalia_UserLog where IsDel=@IsDel' + @where + @orderid + N') as tbtemp) and IsDel=@IsDel' + @where + @orderid
exec sp_executesql @sql, N'@pagesize int, @skip int, @IsDel int', @pagesize, @skip, @IsDel
GO

create procedure obsalia_GetUserMsgListByID
    @curpage int,
    @pagesize int,
    @where varchar(max),
    @orderid varchar(max),
    @IsDel int,
    @DescOrAsc int
as
declare @sql nvarchar(max)
declare @skip int
set @skip = (@curpage - 1) * @pagesize
if @curpage = 1
    set @sql = N'select top (@pagesize) [Title],[MsgContent],[MsgType],[toUserID],[toUserName],[FromUserName],[FromUserID],[FromDate],[IsDel],[IsRead],[UserMsgID] from obsalia_UserMsg where IsDel=@IsDel' + @where + @orderid
else if @DescOrAsc = 1
    set @sql = N'select top (@pagesize) [Title],[MsgContent],[MsgType],[toUserID],[toUserName],[FromUserName],[FromUserID],[FromDate],[IsDel],[IsRead],[UserMsgID] from obsalia_UserMsg where UserMsgID<(select min(UserMsgID) from (select top (@skip) UserMsgID from obsalia_UserMsg where IsDel=@IsDel' + @where + @orderid + N') as tbtemp) and IsDel=@IsDel' + @where + @orderid
else
    set @sql = N'select top (@pagesize) [Title],[MsgContent],[MsgType],[toUserID],[toUserName],[FromUserName],[FromUserID],[FromDate],[IsDel],[IsRead],[UserMsgID] from obsalia_UserMsg where UserMsgID>(select max(UserMsgID) from (select top (@skip) UserMsgID from obsalia_UserMsg where IsDel=@IsDel' + @where + @orderid + N') as tbtemp) and IsDel=@IsDel' + @where + @orderid
exec sp_executesql @sql, N'@pagesize int, @skip int, @IsDel int', @pagesize, @skip, @IsDel
GO

create procedure obsalia_GetUserInfoListByID
    @curpage int,
    @pagesize int,
    @ziduan varchar(max),
    @where varchar(max),
    @orderid varchar(max),
    @IsDel int,
    @DescOrAsc int
as
declare @sql nvarchar(max)
declare @skip int
set @skip = (@curpage - 1) * @pagesize
if @curpage = 1
    set @sql = N'select top (@pagesize) ' + @ziduan + N' from obsalia_UserInfo where IsDel=@IsDel' + @where + @orderid
else if @DescOrAsc = 1
    set @sql = N'select top (@pagesize) ' + @ziduan + N' from obsalia_UserInfo where UserInfoID<(select min(UserInfoID) from (select top (@skip) UserInfoID from obsalia_UserInfo where IsDel=@IsDel' + @where + @orderid + N') as tbtemp) and IsDel=@IsDel' + @where + @orderid
else
    set @sql = N'select top (@pagesize) ' + @ziduan + N' from obsalia_UserInfo where UserInfoID>(select max(UserInfoID) from (select top (@skip) UserInfoID from obsalia_UserInfo where IsDel=@IsDel' + @where + @orderid + N') as tbtemp) and IsDel=@IsDel' + @where + @orderid
exec sp_executesql @sql, N'@pagesize int, @skip int, @IsDel int', @pagesize, @skip, @IsDel
GO


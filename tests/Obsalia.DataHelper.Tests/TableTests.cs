/*
 * Checks each table's data-access class against the SQL Server database that the shared
 * "SqlServer" collection fixture builds from the schema script. Every fact follows the same round
 * trip. It inserts a model whose DateTime fields Dated has set to Data.Now, then finds the new id
 * from the insert's return value or from GetMaxID, and reads the row back with GetModel. Next it
 * pages with GetList or GetDataTable filtered to that id and maps rows through SetModel. It then
 * updates through the model and through raw column fragments, checks GetValue and GetCount,
 * deletes the row, and expects GetModel to return null. Filters name the test's own id, so rows
 * left by other facts do not change the counts.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Obsalia.Model;
using Xunit;
using static Obsalia.DataHelper.Tests.Data;

namespace Obsalia.DataHelper.Tests
{
    /// <summary>One job a table: add, read back, a page of the list, update, count, delete, through the DB class.</summary>
    [Collection("SqlServer")]
    public class TableTests
    {
        /// <summary>
        /// The insert's return value is not used here. The id comes from GetMaxID, which assumes no
        /// other admin row was added in between; facts in one xUnit collection run one at a time.
        /// </summary>
        [Fact]
        public void Admin()
        {
            DBAdmin db = new DBAdmin();
            db.AddOrUpAdmin(Dated(new M_Admin { UserName = "管理员", Password = "pw", GroupGrades = 2, LoginIP = "10.0.0.1", LoginNum = 3 }), true);
            int id = db.GetMaxID();
            M_Admin m = db.GetModel(id);
            Assert.Equal("管理员", m.UserName);
            Assert.Equal(Now, m.LoginTime);
            // GetList takes the page number, page size, a where fragment starting with " and", an
            // order clause and 0. It returns a SqlDataReader that Rows drains and closes, and
            // Single requires the filter to match exactly one row.
            Assert.Equal(id, Rows(db.GetList(1, 5, " and AdminID=" + id, " order by AdminID desc", 0), db.SetModel).Single().AdminID);
            m.Password = "new";
            m.LoginNum = 9;
            // Passing true inserted the row; passing false updates the existing row, found by the
            // id carried in the model.
            db.AddOrUpAdmin(m, false);
            m = db.GetModel(id);
            Assert.Equal("new", m.Password);
            Assert.Equal(9, m.LoginNum);
            // The list holds raw "column=value" SQL fragments, and the return value is the number
            // of rows changed.
            Assert.Equal(1, db.UpDateAdmin(new List<string> { "GroupGrades=5" }, id));
            Assert.Equal(5, db.GetValue("GroupGrades", id));
            Assert.Equal(1, db.GetCount(" and AdminID=" + id));
            // The id list is passed as a string, and the result is the number of rows deleted.
            Assert.Equal(1, db.DelAdmin(id.ToString(), true, true));
            Assert.Null(db.GetModel(id));
        }

        [Fact]
        public void Article()
        {
            DBArticle db = new DBArticle();
            // On insert, AddOrUpArticle returns the new id. The 5000-character content checks that
            // long text is stored without truncation.
            int id = db.AddOrUpArticle(Dated(new M_Article { Title = "文章", ClassID = 3, Content = new string('长', 5000), Top = true }), true);
            M_Article m = db.GetModel(id);
            Assert.Equal(id, db.GetMaxID());
            Assert.Equal(5000, m.Content.Length);
            Assert.True(m.Top);
            Assert.Equal("文章", Rows(db.GetList(1, 5, " and ArticleID=" + id, " order by ArticleID desc", 0), db.SetModel).Single().Title);
            m.Hits = 7;
            db.AddOrUpArticle(m, false);
            Assert.Equal(1, db.UpDateArticle(new[] { new List<string> { "Hits", "8" } }, id));
            // GetValue takes the id as a string here. With an empty id it returns null instead of
            // throwing, as the next line expects.
            Assert.Equal(8, db.GetValue("Hits", id.ToString()));
            Assert.Null(db.GetValue("Hits", ""));
            // This GetCount overload takes a leading int before the where fragment; 0 is passed.
            Assert.Equal(1, db.GetCount(0, " and ArticleID=" + id));
            Assert.Equal(1, db.DelArticle(id.ToString(), true, true));
            Assert.Null(db.GetModel(id));
        }

        [Fact]
        public void Channel()
        {
            DBChannel db = new DBChannel();
            int id = db.AddOrUpChannel(Dated(new M_Channel { ChannelName = "栏目", ChannelDir = "news", TemplateID = 2 }), true);
            M_Channel m = db.GetModel(id);
            Assert.Equal("栏目", m.ChannelName);
            Assert.Equal(id, Rows(db.GetList(1, 5, " and ChannelID=" + id, " order by ChannelID desc", 0), db.SetModel).Single().ChannelID);
            // GetTableID returns a DataTable whose ChannelID column must include the new row.
            Assert.Contains(db.GetTableID().Rows.Cast<DataRow>(), r => (int)r["ChannelID"] == id);
            m.ChannelDir = "news2";
            db.AddOrUpChannel(m, false);
            Assert.Equal(1, db.UpDateChannel(new[] { new List<string> { "TemplateID", "4" } }, id));
            // This overload takes a set fragment, the key column name and the key value, so one
            // call can target rows by any column.
            Assert.Equal(1, db.UpDateChannel("IsHide=1", "ChannelID", id));
            Assert.Equal("news2", db.GetValue("ChannelDir", id.ToString()));
            // The IsHide=1 written by the previous update comes back as true through the model.
            Assert.True(db.GetModel(id).IsHide);
            Assert.Equal(1, db.GetCount(0, " and ChannelID=" + id));
            Assert.Equal(1, db.DelChannel(id.ToString(), true, true));
            Assert.Null(db.GetModel(id));
        }

        [Fact]
        public void Class()
        {
            DBClass db = new DBClass();
            // For classes the flag is reversed: false inserts and returns the id, and true updates
            // (see the call after ClassDir is changed).
            int id = db.AddOrUpClass(Dated(new M_Class { ClassName = "分类", ChannelID = 90, ParentStr = "0," }), false);
            M_Class m = db.GetModel(id);
            Assert.Equal("分类", m.ClassName);
            Assert.Equal(id, Rows(db.GetList(1, 5, " and ClassID=" + id, " order by ClassID desc", 0), db.SetModel).Single().ClassID);
            // GetTable returns the page as a DataTable, and SetModel also accepts a DataRow.
            Assert.Equal("分类", db.SetModel(db.GetTable(1, 5, " and ClassID=" + id, " order by ClassID", 0).Rows[0]).ClassName);
            m.ClassDir = "dir";
            db.AddOrUpClass(m, true);
            // Each inner list is a column name followed by its value. The apostrophe in O'Neil
            // checks that a value containing a quote is stored intact.
            Assert.Equal(1, db.UpDateClass(new[] { new List<string> { "Depth", "2" }, new List<string> { "ClassName", "O'Neil" } }, id));
            Assert.Equal("dir", db.GetValue("ClassDir", id.ToString()));
            Assert.Null(db.GetValue("ClassDir", ""));
            Assert.Equal(2, db.GetModel(id).Depth);
            Assert.Equal("O'Neil", db.GetModel(id).ClassName);
            Assert.Equal(1, db.GetCount(0, " and ClassID=" + id));
            Assert.Equal(1, db.DelClass(id.ToString(), true, true));
            Assert.Null(db.GetModel(id));

            // Four classes in channel 91 get OrderID 4, 3, 2, 1 for ids[0] to ids[3]. Ordered by
            // OrderID the rows are ids[3], ids[2], ids[1], ids[0].
            int[] ids = new int[4];
            for (int i = 0; i < 4; i++)
                ids[i] = db.AddOrUpClass(Dated(new M_Class { ChannelID = 91, OrderID = 4 - i, ParentStr = "0," }), false);
            // Page 2 with page size 2 therefore holds ids[1] then ids[0], which confirms that the
            // first argument is a 1-based page number and the second is the page size.
            Assert.Equal(new[] { ids[1], ids[0] }, Rows(db.GetList(2, 2, " and ChannelID=91", " order by OrderID", 0), db.SetModel).Select(c => c.ClassID));
        }

        [Fact]
        public void Friend()
        {
            DBFriend db = new DBFriend();
            int id = db.AddOrUpFriend(Dated(new M_Friend { UserID = "1", FUserID = "2", UserName = "甲", FUserName = "乙", FMsg = "hi" }), true);
            Assert.Equal(db.GetMaxID(), id);
            M_Friend m = db.GetModel(id);
            Assert.Equal("乙", m.FUserName);
            // GetDataTable returns the same page as GetList, but as a DataTable that SetModel maps
            // row by row.
            Assert.Equal(id, db.SetModel(db.GetDataTable(1, 5, " and FriendID=" + id, " order by FriendID desc", 0).Rows[0]).FriendID);
            Assert.Single(Rows(db.GetList(1, 5, " and FriendID=" + id, " order by FriendID", 0), db.SetModel));
            m.IsOk = true;
            db.AddOrUpFriend(m, false);
            // The fragment must carry its own quotes around string values, because it is pasted
            // into the SQL as written.
            Assert.Equal(1, db.UpDateFriend(new List<string> { "FMsg='bye'" }, id));
            Assert.Equal("bye", db.GetValue("FMsg", id));
            Assert.True(db.GetModel(id).IsOk);
            Assert.Equal(1, db.GetCount(" and FriendID=" + id));
            Assert.Equal(1, db.DelFriend(id.ToString(), true, true));
            Assert.Null(db.GetModel(id));
        }

        [Fact]
        public void GameType()
        {
            DBGameType db = new DBGameType();
            db.AddOrUpGameType(Dated(new M_GameType { classname = "角色扮演", Num = 4, classDir = "rpg" }), true);
            int id = db.GetMaxID();
            M_GameType m = db.GetModel(id);
            Assert.Equal("角色扮演", m.classname);
            Assert.Equal(id, Rows(db.GetList(1, 5, " and GameTypeID=" + id, " order by GameTypeID desc", 0), db.SetModel).Single().GameTypeID);
            Assert.Equal("rpg", db.SetModel(db.GetDataTable(1, 5, " and GameTypeID=" + id, " order by GameTypeID", 0).Rows[0]).classDir);
            m.Num = 6;
            db.AddOrUpGameType(m, false);
            // The row is keyed by the GameTypeID column. GetValue then still reads Num as 6, which
            // was written earlier by the model update.
            Assert.Equal(1, db.UpDateGameType("OrderID=3", "GameTypeID", id));
            Assert.Equal(6, db.GetValue("Num", id));
            Assert.Equal(3, db.GetModel(id).OrderID);
            Assert.Equal(1, db.GetCount(" and GameTypeID=" + id));
            Assert.Equal(1, db.DelGameType(id.ToString(), true, true));
            Assert.Null(db.GetModel(id));
        }

        [Fact]
        public void GuestBook()
        {
            DBGuestBook db = new DBGuestBook();
            // AddOrUpGuestBook returns the new id, which must equal GetMaxID straight after the
            // insert.
            int id = db.AddOrUpGuestBook(Dated(new M_GuestBook { yn = 1, UserName = "访客", Title = "留言", Content = "内容" }), true);
            Assert.Equal(db.GetMaxID(), id);
            M_GuestBook m = db.GetModel(id);
            Assert.Equal("内容", m.Content);
            Assert.Equal(1, m.yn);
            Assert.Equal(id, Rows(db.GetList(1, 5, " and GuestBookID=" + id, " order by GuestBookID desc", 0), db.SetModel).Single().GuestBookID);
            Assert.Equal("留言", db.SetModel(db.GetDataTable(1, 5, " and GuestBookID=" + id, " order by GuestBookID", 0).Rows[0]).Title);
            m.ReContent = "回复";
            // ReContent is set only through the model update, and GetValue reads it back on the
            // next line.
            db.AddOrUpGuestBook(m, false);
            Assert.Equal("回复", db.GetValue("ReContent", id));
            Assert.Equal(1, db.GetCount(" and GuestBookID=" + id));
            Assert.Equal(1, db.DelGuestBook(id.ToString(), true, true));
            Assert.Null(db.GetModel(id));
        }

        [Fact]
        public void PageCon()
        {
            DBPageCon db = new DBPageCon();
            db.AddOrUpPageCon(Dated(new M_PageCon { Title = "关于我们", Content = "单页", Hits = 2 }), true);
            int id = db.GetMaxID();
            Assert.Equal("单页", db.GetModel(id).Content);
            // This GetModel overload looks the page up by its title string instead of its id.
            M_PageCon m = db.GetModel("关于我们");
            Assert.Equal(id, m.PageConID);
            Assert.Equal(id, Rows(db.GetList(1, 5, " and PageConID=" + id, " order by PageConID desc", 0), db.SetModel).Single().PageConID);
            Assert.Equal(2, db.SetModel(db.GetDataTable(1, 5, " and PageConID=" + id, " order by PageConID", 0).Rows[0]).Hits);
            m.Hits = 5;
            db.AddOrUpPageCon(m, false);
            // The fragment is evaluated by SQL Server, so Hits becomes 5 (from the model update) +
            // 1 = 6.
            Assert.Equal(1, db.UpDatePageCon(new List<string> { "Hits=Hits+1" }, id));
            Assert.Equal(6, db.GetValue("Hits", id));
            Assert.Equal(1, db.GetCount(" and PageConID=" + id));
            // The first flag is false here, and the call still deletes the one row.
            Assert.Equal(1, db.DelPageCon(id.ToString(), false, true));
            Assert.Null(db.GetModel(id));
        }

        [Fact]
        public void Photos()
        {
            DBPhotos db = new DBPhotos();
            // The caller supplies PhotosID. The next id is taken as GetMaxID() + 1, and
            // AddOrUpPhotos is expected to return that same id.
            int id = db.GetMaxID() + 1;
            Assert.Equal(id, db.AddOrUpPhotos(Dated(new M_Photos { PhotosID = id, Title = "照片", FileName = "a.jpg", FileSize = 100 }), true));
            M_Photos m = db.GetModel(id);
            Assert.Equal("照片", m.Title);
            Assert.Equal(id, Rows(db.GetList(1, 5, " and PhotosID=" + id, " order by PhotosID desc", 0), db.SetModel).Single().PhotosID);
            Assert.Equal(100, db.SetModel(db.GetDataTable(1, 5, " and PhotosID=" + id, " order by PhotosID", 0).Rows[0]).FileSize);
            m.IsLock = true;
            db.AddOrUpPhotos(m, false);
            Assert.Equal(1, db.UpDatePhotos(new List<string> { "Hits=4" }, id));
            Assert.Equal(4, db.GetValue("Hits", id));
            Assert.True(db.GetModel(id).IsLock);
            Assert.Equal(1, db.GetCount(" and PhotosID=" + id));
            Assert.Equal(1, db.DelPhotos(id.ToString(), true, true));
            Assert.Null(db.GetModel(id));
        }

        [Fact]
        public void SiteAd()
        {
            DBSiteAd db = new DBSiteAd();
            db.AddOrUpSiteAd(Dated(new M_SiteAd { AdTitle = "广告", FileName = "ad.gif", AdContent = "<a>ad</a>", AdType = 1 }), true);
            int id = db.GetMaxID();
            M_SiteAd m = db.GetModel(id);
            Assert.Equal("<a>ad</a>", m.AdContent);
            // Dated set AdDate to Data.Now, yet the test expects today's date back. The insert
            // therefore writes the current time to this column whatever the model holds.
            Assert.Equal(DateTime.Now.Date, m.AdDate.Date);
            // Only the SiteAdID column is read from each row, so no full model mapping is needed.
            Assert.Equal(id, Rows(db.GetList(1, 5, " and SiteAdID=" + id, " order by SiteAdID desc", 0), r => (int)r["SiteAdID"]).Single());
            m.AdClass = 2;
            db.AddOrUpSiteAd(m, false);
            Assert.Equal(1, db.UpDateSiteAd(new[] { new List<string> { "AdType", "3" } }, id));
            Assert.Equal(3, db.GetValue("AdType", id));
            Assert.Equal(2, db.GetModel(id).AdClass);
            Assert.Equal(1, db.GetCount(0, " and SiteAdID=" + id));
            Assert.Equal(1, db.DelSiteAd(id.ToString(), false, true));
            Assert.Null(db.GetModel(id));
        }

        [Fact]
        public void SiteConfig()
        {
            DBSiteConfig db = new DBSiteConfig();
            // Nothing is inserted here. The test expects the schema script to have created row 1
            // and no row 2. The N prefix keeps the literal Unicode.
            Assert.Equal(1, db.UpDateSiteConfig(new List<string> { "SiteConfig=N'网站名称|http://localhost'" }, 1));
            Assert.Equal("网站名称|http://localhost", db.GetModel(1).SiteConfig);
            Assert.Equal(1, db.UpDateSiteConfig("SiteConfig=N'配置'", "SiteConfigID", 1));
            Assert.Equal("配置", db.GetValue("SiteConfig", 1));
            Assert.Null(db.GetModel(2));
        }

        [Fact]
        public void Temp()
        {
            DBTemp db = new DBTemp();
            db.AddOrUpTemp(Dated(new M_Temp { TempName = "默认模板", Home = "<html>{$Title}</html>", All = new string('x', 9000) }), true);
            // The id is read with a direct max query through DbHelper.ExecuteScalar instead of a
            // GetMaxID call.
            int id = (int)DbHelper.ExecuteScalar("select max(TempID) from obsalia_Temp");
            M_Temp m = db.GetModel(id);
            Assert.Equal(9000, m.All.Length);
            Assert.Equal("默认模板", Rows(db.GetList(1, 5, " and TempID=" + id, " order by TempID desc", 0), r => (string)r["TempName"]).Single());
            m.TempMode = 2;
            db.AddOrUpTemp(m, false);
            Assert.Equal(1, db.UpDateTemp(new[] { new List<string> { "Explain", "说明" } }, id));
            Assert.Equal("说明", db.GetValue("Explain", id.ToString()));
            Assert.Equal(2, db.GetModel(id).TempMode);
            // A second template with the same name is inserted.
            db.AddOrUpTemp(Dated(new M_Temp { TempName = "默认模板" }), true);
            // The count is 2, so passing the id as the first argument does not narrow the count to
            // that row.
            Assert.Equal(2, db.GetCount(id, " and TempName=N'默认模板'"));
            // Only the first template is deleted; the duplicate stays in the database.
            Assert.Equal(1, db.DelTemp(id.ToString(), false, true));
            Assert.Null(db.GetModel(id));
        }

        [Fact]
        public void UGroup()
        {
            DBUGroup db = new DBUGroup();
            // 9.5 is exact in binary floating point, so the float assertion below can compare with
            // Equal.
            db.AddOrUpUGroup(Dated(new M_UGroup { GroupName = "包月", PayMoneys = 9.5f, GiveMoney = 1, GiveDate = 30 }), true);
            int id = db.GetMaxID();
            M_UGroup m = db.GetModel(id);
            Assert.Equal(9.5f, m.PayMoneys);
            Assert.Equal(30, m.GiveDate);
            Assert.Equal(id, Rows(db.GetList(1, 5, " and UGroupID=" + id, " order by UGroupID desc", 0), db.SetModel).Single().UGroupID);
            Assert.Equal("包月", db.SetModel(db.GetDataTable(1, 5, " and UGroupID=" + id, " order by UGroupID", 0).Rows[0]).GroupName);
            m.GiveMoney = 5;
            db.AddOrUpUGroup(m, false);
            Assert.Equal(1, db.UpDateUGroup(new List<string> { "GroupMsg=N'说明'" }, id));
            Assert.Equal(5, db.GetValue("GiveMoney", id));
            Assert.Equal(1, db.GetCount(" and UGroupID=" + id));
            Assert.Equal(1, db.DelUGroup(id.ToString(), false, true));
            Assert.Null(db.GetModel(id));
        }

        [Fact]
        public void User()
        {
            DBUser db = new DBUser();
            // On insert, AddOrUpUser returns the new id.
            int id = db.AddOrUpUser(Dated(new M_User { UserName = "用户甲", Password = "pw", Email = "a@b.c", uMoney = 1.5f, nickname = "甲" }), true);
            M_User m = db.GetModel(id);
            Assert.Equal("a@b.c", m.Email);
            Assert.Equal(1.5f, m.uMoney);
            Assert.Equal(id, Rows(db.GetList(1, 5, " and UserID=" + id, " order by UserID desc", 0), db.SetModel).Single().UserID);
            Assert.Equal("甲", db.SetModel(db.GetDataTable(1, 5, " and UserID=" + id, " order by UserID", 0).Rows[0]).nickname);
            m.Integral = 10;
            db.AddOrUpUser(m, false);
            Assert.Equal(1, db.UpDateUser(new List<string> { "LoginNum=LoginNum+1" }, id));
            // The row is keyed by UserName, so Integral goes from 10 (set by the model update) to
            // 11.
            Assert.Equal(1, db.UpDateUser("Integral=Integral+1", "UserName", "用户甲"));
            Assert.Equal(11, db.GetValue("Integral", id));
            // LoginNum was never set on the model, so it was stored as 0; the fragment update
            // makes it 0 + 1 = 1.
            Assert.Equal(1, db.GetModel(id).LoginNum);
            Assert.Equal(1, db.GetCount(" and UserID=" + id));
            Assert.Equal(1, db.DelUser(id.ToString(), true, true));
            Assert.Null(db.GetModel(id));
        }

        [Fact]
        public void UserGroup()
        {
            DBUserGroup db = new DBUserGroup();
            int id = db.AddOrUpUserGroup(Dated(new M_UserGroup { GroupName = "会员", GroupGrades = 1, GroupSet = "1,2" }), true);
            M_UserGroup m = db.GetModel(id);
            Assert.Equal("会员", m.GroupName);
            Assert.Equal(id, Rows(db.GetList(1, 5, " and UserGroupID=" + id, " order by UserGroupID desc", 0), db.SetModel).Single().UserGroupID);
            Assert.Equal("1,2", db.SetModel(db.GetDataTable(1, 5, " and UserGroupID=" + id, " order by UserGroupID", 0).Rows[0]).GroupSet);
            m.GroupGrades = 3;
            db.AddOrUpUserGroup(m, false);
            Assert.Equal(1, db.UpDateUserGroup(new List<string> { "GroupPic='g.gif'" }, id));
            Assert.Equal("g.gif", db.GetValue("GroupPic", id));
            Assert.Equal(3, db.GetModel(id).GroupGrades);
            Assert.Equal(1, db.GetCount(" and UserGroupID=" + id));
            Assert.Equal(1, db.DelUserGroup(id.ToString(), true, true));
            Assert.Null(db.GetModel(id));
        }

        [Fact]
        public void UserInfo()
        {
            DBUserInfo db = new DBUserInfo();
            db.AddOrUpUserInfo(Dated(new M_UserInfo { UserID = 77, realName = "张三", NianLing = 30, ShenGao = 180, qq = 12345 }), true);
            int id = db.GetMaxID();
            M_UserInfo m = db.GetModel(id);
            Assert.Equal("张三", m.realName);
            Assert.Equal(30, m.NianLing);
            // GetUserInfo looks the row up by UserID (77 here), not by UserInfoID.
            Assert.Equal(id, db.GetUserInfo(77).UserInfoID);
            Assert.Equal(id, Rows(db.GetList(1, 5, " and UserInfoID=" + id, " order by UserInfoID desc", 0), db.SetModel).Single().UserInfoID);
            Assert.Equal(180, db.SetModel(db.GetDataTable(1, 5, " and UserInfoID=" + id, " order by UserInfoID", 0).Rows[0]).ShenGao);
            // This GetList overload takes two more arguments, 1 and a column list, and the reader
            // returned must include the realName column.
            Assert.Equal("张三", Rows(db.GetList(1, 5, " and UserInfoID=" + id, " order by UserInfoID desc", 0, 1, "realName,UserInfoID"), r => (string)r["realName"]).Single());
            m.sex = "男";
            db.AddOrUpUserInfo(m, false);
            Assert.Equal(1, db.UpDateUserInfo(new List<string> { "qq=54321" }, id));
            Assert.Equal("男", db.GetValue("sex", id));
            Assert.Equal(54321, db.GetModel(id).qq);
            Assert.Equal(1, db.GetCount(" and UserInfoID=" + id));
            Assert.Equal(1, db.DelUserInfo(id.ToString(), true, true));
            Assert.Null(db.GetModel(id));
        }

        [Fact]
        public void UserLog()
        {
            DBUserLog db = new DBUserLog();
            int id = db.AddOrUpUserLog(Dated(new M_UserLog { UserID = 5, UserName = "用户", LogMsg = "登录" }), true);
            // A page of size 1 ordered newest first returns the latest log row for user 5.
            M_UserLog m = Rows(db.GetList(1, 1, " and UserID=5", " order by UserLogID desc", 0), db.SetModel).Single();
            Assert.Equal(id, m.UserLogID);
            Assert.Equal("登录", db.GetModel(id).LogMsg);
            m.LogMsg = "退出";
            db.AddOrUpUserLog(m, false);
            // Both fragments are applied to the same row in one call, and the result is still 1
            // row affected.
            Assert.Equal(1, db.UpDateUserLog(new List<string> { "UserName=N'乙'", "UserID=6" }, id));
            Assert.Equal("退出", db.GetValue("LogMsg", id));
            Assert.Equal(6, db.GetModel(id).UserID);
            Assert.Equal(1, db.GetCount(" and UserLogID=" + id));
            Assert.Equal(1, db.DelUserLog(id.ToString(), true, true));
            Assert.Null(db.GetModel(id));
        }

        [Fact]
        public void UserMsg()
        {
            DBUserMsg db = new DBUserMsg();
            db.AddOrUpUserMsg(Dated(new M_UserMsg { Title = "消息", MsgContent = "你好", toUserID = 2, FromUserID = 1 }), true);
            int id = db.GetMaxID();
            M_UserMsg m = db.GetModel(id);
            Assert.Equal("你好", m.MsgContent);
            Assert.Equal(id, Rows(db.GetList(1, 5, " and UserMsgID=" + id, " order by UserMsgID desc", 0), db.SetModel).Single().UserMsgID);
            Assert.Equal("消息", db.SetModel(db.GetDataTable(1, 5, " and UserMsgID=" + id, " order by UserMsgID", 0).Rows[0]).Title);
            // IsRead is changed through the model, and MsgType through a fragment; both are
            // checked below.
            m.IsRead = 1;
            db.AddOrUpUserMsg(m, false);
            Assert.Equal(1, db.UpDateUserMsg(new List<string> { "MsgType=2" }, id));
            Assert.Equal(1, db.GetValue("IsRead", id));
            Assert.Equal(2, db.GetModel(id).MsgType);
            Assert.Equal(1, db.GetCount(" and UserMsgID=" + id));
            Assert.Equal(1, db.DelUserMsg(id.ToString(), true, true));
            Assert.Null(db.GetModel(id));
        }
    }
}

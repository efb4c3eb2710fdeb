/*
 * Checks the data-access classes against a live database. Each test adds its own rows and finds
 * their ids with GetMaxID or from the id the add returns. It then asserts on paging, soft and hard
 * deletes, comma-separated id lists, moves in the class tree, logins and the error for an unknown
 * column. Ids worked out as GetMaxID minus one rely on consecutive adds getting consecutive ids.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using Obsalia.Model;
using Xunit;
using static Obsalia.DataHelper.Tests.Data;

namespace Obsalia.DataHelper.Tests
{
    /// <summary>The rules the table jobs rest on: paging, deletes, id lists, the class tree and the logins.</summary>
    [Collection("SqlServer")]
    public class RuleTests
    {
        [Fact]
        public void LaterPagesFollowTheOrderThroughGetListAndTheProcedure()
        {
            DBGameType db = new DBGameType();
            for (int i = 0; i < 5; i++)
                db.AddOrUpGameType(Dated(new M_GameType { classname = "page" + i, classMsg = "paging" }), true);
            int last = db.GetMaxID();
            string where = " and classMsg='paging'";
            int[] down = { last - 2, last - 3 }, up = { last - 2, last - 1 };
            // The five matching rows have ids last-4 to last. Page 1 of size 2 in descending order
            // holds last and last-1. Page 2 holds last-2 and last-3 in descending order, but
            // last-2 and last-1 in ascending order.
            Assert.Equal(new[] { last, last - 1 }, Rows(db.GetList(1, 2, where, " order by GameTypeID desc", 0), db.SetModel).Select(m => m.GameTypeID));
            Assert.Equal(down, Rows(db.GetList(2, 2, where, " order by GameTypeID desc", 0), db.SetModel).Select(m => m.GameTypeID));
            Assert.Equal(up, Rows(db.GetList(2, 2, where, " order by GameTypeID asc", 0), db.SetModel).Select(m => m.GameTypeID));
            // The extra last argument, 1 for descending and 0 for ascending, must give the same
            // pages as the call without it.
            Assert.Equal(down, Rows(db.GetList(2, 2, where, " order by GameTypeID desc", 0, 1), db.SetModel).Select(m => m.GameTypeID));
            Assert.Equal(up, Rows(db.GetList(2, 2, where, " order by GameTypeID asc", 0, 0), db.SetModel).Select(m => m.GameTypeID));
            // Page 4 would hold rows 7 and 8 of only five, so it is empty.
            Assert.Empty(Rows(db.GetList(4, 2, where, " order by GameTypeID desc", 0, 1), db.SetModel));
            Assert.Equal(up, db.GetDataTable(2, 2, where, " order by GameTypeID asc", 0).Rows.Cast<System.Data.DataRow>().Select(r => db.SetModel(r).GameTypeID));
        }

        [Fact]
        public void SoftDeleteKeepsTheRowOutOfCountsAndHardDeleteRemovesIt()
        {
            DBUserMsg db = new DBUserMsg();
            db.AddOrUpUserMsg(Dated(new M_UserMsg { Title = "soft", toUserID = 88 }), true);
            db.AddOrUpUserMsg(Dated(new M_UserMsg { Title = "soft", toUserID = 88 }), true);
            int id = db.GetMaxID();
            // With these arguments the delete is soft: the row stays, is marked IsDel and drops
            // out of GetCount.
            Assert.Equal(1, db.DelUserMsg(id.ToString(), true, false));
            Assert.True(db.GetModel(id).IsDel);
            Assert.Equal(1, db.GetCount(" and toUserID=88"));
            // A last argument of 1 lists the deleted rows instead, here only the one just marked.
            Assert.Equal(id, Rows(db.GetList(1, 5, " and toUserID=88", " order by UserMsgID", 1), db.SetModel).Single().UserMsgID);
            // The where-clause overload with false soft-deletes both matching rows, including the
            // one already marked. With true it removes them from the table.
            Assert.Equal(2, db.DelUserMsg(" and toUserID=88", false));
            Assert.Equal(0, db.GetCount(" and toUserID=88"));
            Assert.Equal(2, db.DelUserMsg(" and toUserID=88", true));
            Assert.Null(db.GetModel(id));
        }

        [Fact]
        public void ListsOfIdsReachEveryRowNamed()
        {
            DBFriend friends = new DBFriend();
            friends.AddOrUpFriend(Dated(new M_Friend { UserName = "list" }), true);
            friends.AddOrUpFriend(Dated(new M_Friend { UserName = "list" }), true);
            int f = friends.GetMaxID();
            string ids = (f - 1) + "," + f;
            Assert.Equal(2, friends.UpDateFriend(new List<string> { "IsOk=1" }, ids));
            Assert.Equal(2, friends.DelFriend(ids, false, false));
            Assert.Equal(0, friends.GetCount(" and UserName='list'"));

            DBGameType types = new DBGameType();
            types.AddOrUpGameType(Dated(new M_GameType { classname = "list" }), true);
            types.AddOrUpGameType(Dated(new M_GameType { classname = "list" }), true);
            int g = types.GetMaxID();
            Assert.Equal(2, types.UpDateGameType(new List<string> { "Num=9" }, (g - 1) + ", " + g));
            // A true third argument deletes the rows for good, so GetModel finds nothing.
            Assert.Equal(2, types.DelGameType((g - 1) + "," + g, false, true));
            Assert.Null(types.GetModel(g));

            DBChannel channels = new DBChannel();
            // AddOrUpChannel returns the new id, so no GetMaxID call is needed.
            int c1 = channels.AddOrUpChannel(Dated(new M_Channel { ChannelName = "list" }), true);
            int c2 = channels.AddOrUpChannel(Dated(new M_Channel { ChannelName = "list" }), true);
            Assert.Equal(2, channels.DelChannel(c1 + "," + c2, false, true));
        }

        [Fact]
        public void ClassTreeMoves()
        {
            DBClass db = new DBClass();
            const int ch = 501;
            int a = db.AddOrUpClass(Dated(new M_Class { ChannelID = ch, RootID = 1, ParentStr = "0", ChildStr = "" }), false);
            int b = db.AddOrUpClass(Dated(new M_Class { ChannelID = ch, RootID = 2, ParentStr = "0", ChildStr = "" }), false);
            string under = "0," + a + ",";
            int c = db.AddOrUpClass(Dated(new M_Class { ChannelID = ch, RootID = 1, Parent = a, Depth = 1, OrderID = 1, ParentStr = under, ChildStr = "" }), false);
            db.UpdateChild(a.ToString(), c + ",");
            Assert.Equal(c + ",", db.GetModel(a).ChildStr);
            Assert.Equal(1, db.GetModel(a).ChildNum);
            Assert.Equal(2, db.GetMaxRootID(ch));
            Assert.Equal(1, db.GetMaxOrderID(ch, a));
            // Moves c, ordered 1 under a, to order 2.
            db.UpdateOrderID(ch, 0);
            Assert.Equal(2, db.GetModel(c).OrderID);

            // Moving b up swaps root ids with a. Moving it up again at the top leaves it at 1, and
            // moving it down swaps it back.
            db.UpDateOrder(b, true, ch);
            Assert.Equal(1, db.GetModel(b).RootID);
            Assert.Equal(2, db.GetModel(a).RootID);
            db.UpDateOrder(b, true, ch);
            Assert.Equal(1, db.GetModel(b).RootID);
            db.UpDateOrder(b, false, ch);
            Assert.Equal(2, db.GetModel(b).RootID);

            // Soft-deletes a along with its child list, so both a and c count as deleted in
            // GetCount(1, ...).
            db.DeleteClass(a, "0", db.GetModel(a).ChildStr, false);
            Assert.Equal(2, db.GetCount(1, " and ChannelID=" + ch));
            // Restoring c with its parent path also restores a, leaving no deleted classes in the
            // channel.
            db.RestoreClass(c, under);
            Assert.Equal(0, db.GetCount(1, " and ChannelID=" + ch));
            // A hard delete of c removes the row and brings a's ChildNum back to 0.
            db.DeleteClass(c, under, "", true);
            Assert.Null(db.GetModel(c));
            Assert.Equal(0, db.GetModel(a).ChildNum);
        }

        [Fact]
        public void UsersLogInByNameOrIdWithTheirPassword()
        {
            DBUser db = new DBUser();
            int id = db.AddOrUpUser(Dated(new M_User { UserName = "Login", Password = "secret", nickname = "登录" }), true);
            // The name matches whatever its case; a wrong password gives null rather than an
            // exception.
            Assert.Equal(id, db.GetModel("login", "secret").UserID);
            Assert.Null(db.GetModel("Login", "wrong"));
            Assert.Equal("登录", db.GetModel(id, "secret").nickname);
            Assert.Null(db.GetModel(id, "wrong"));
        }

        [Fact]
        public void ABadColumnNameRaisesSqlException()
        {
            SqlException e = Assert.Throws<SqlException>(() => new DBAdmin().GetValue("NoSuchColumn", 1));
            // GetValue lets the SqlException through, and the exception's message names the
            // column.
            Assert.Contains("NoSuchColumn", e.Message);
        }
    }
}

/*
 * Tests the Access data-access class DBYao_gamekaifu and the static DbHelper over OLE DB. The
 * AccessDatabase class fixture runs before the facts: it deletes gamekaifu.mdb and runs the
 * shipped DDL, so each run starts with the table the script defines. GameOpenings covers insert,
 * read, paging in both directions, bulk updates and deletes. DbHelperCalls covers raw SQL,
 * positional parameters, a stored query and errors. Conversions checks the fallback values of the
 * To* helpers. GameOpenings filters on gamename, so the row DbHelperCalls adds does not affect its
 * counts.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.IO;
using System.Linq;
using Obsalia.Model;
using Xunit;

namespace Obsalia.DataHelperAccess.Tests
{
    /// <summary>A new database file, AccessConn's Data Source, with the table from the shipped DDL.</summary>
    public class AccessDatabase
    {
        public AccessDatabase()
        {
            // File.Delete does not throw when the file is absent, and the relative path resolves
            // against the working directory.
            File.Delete("gamekaifu.mdb");
            string[] ddl = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Yao_gamekaifu.sql"));
            // Whole lines starting with "--" are dropped before the remaining lines are joined
            // with newlines and run as one statement batch.
            DbHelper.ExecuteSql(string.Join("\n", ddl.Where(l => !l.StartsWith("--"))));
        }
    }

    public class AccessTests : IClassFixture<AccessDatabase>
    {
        /// <summary>
        /// Drains the reader, maps each row through SetModel and keeps kfmc, in reader order. The
        /// reader is closed on return.
        /// </summary>
        private static List<string> Names(DBYao_gamekaifu db, IDataReader dr)
        {
            List<string> names = new List<string>();
            using (dr)
                while (dr.Read())
                    names.Add(db.SetModel(dr).kfmc);
            return names;
        }

        [Fact]
        public void GameOpenings()
        {
            DBYao_gamekaifu db = new DBYao_gamekaifu();
            string game = " and gamename='Sword'";
            // Five rows S1 to S5 are inserted, with kftime from 2024-05-01 to 2024-05-05.
            for (int i = 1; i <= 5; i++)
                db.AddOrUpYao_gamekaifu(new M_Yao_gamekaifu { gamename = "Sword", kfmc = "S" + i, kftime = "2024-05-0" + i + " 10:00", kfurl = "http://s" + i, kfzt = "new", kfczurl = "http://pay", czjl = "note " + i }, true);
            // The five ids are taken to be consecutive, so the first is last - 4.
            int last = db.GetMaxID(), first = last - 4;
            Assert.Equal(5, db.GetCount(game));

            M_Yao_gamekaifu m = db.GetModel(last);
            Assert.Equal(new[] { "Sword", "S5", "2024-05-05 10:00", "http://s5", "new", "http://pay", "note 5" }, new[] { m.gamename, m.kfmc, m.kftime, m.kfurl, m.kfzt, m.kfczurl, m.czjl });
            Assert.Null(db.GetModel(last + 100));
            m.kfmc = "S5b";
            db.AddOrUpYao_gamekaifu(m, false);
            Assert.Equal("S5b", db.GetValue("kfmc", last));

            // Ascending pages of size 2 are S1,S2 | S3,S4 | S5b, so page 2 is S3 then S4.
            Assert.Equal(new[] { "S3", "S4" }, Names(db, db.GetList(2, 2, game, " order by id", 0)));
            // Descending pages are S5b,S4 | S3,S2 | S1. This shows that paging follows the order
            // clause's direction.
            Assert.Equal(new[] { "S3", "S2" }, Names(db, db.GetList(2, 2, game, " order by id desc", 0)));
            Assert.Equal(new[] { "S5b", "S4" }, Names(db, db.GetList(1, 2, game, " order by id desc", 0)));
            // Page 3 of the descending order holds only the single leftover row, the first one
            // inserted.
            DataTable dt = db.GetDataTable(3, 2, game, " order by id desc", 0);
            Assert.Equal(first, db.SetModel(dt.Rows.Cast<DataRow>().Single()).id);
            // With page size 3 ascending, page 2 is a short last page of two rows.
            dt = db.GetDataTable(2, 3, game, " order by id", 0);
            Assert.Equal(new[] { "S4", "S5b" }, dt.Rows.Cast<DataRow>().Select(r => db.SetModel(r).kfmc));
            // T3, T2 and T1 are inserted in that order, with kftime June 3, 2 and 1. Sorting by
            // kftime gives T1, T2, T3, so page 2 of size 1 is T2 even though T2 was not the second
            // row inserted.
            for (int i = 3; i >= 1; i--)
                db.AddOrUpYao_gamekaifu(new M_Yao_gamekaifu { gamename = "Shield", kfmc = "T" + i, kftime = "2024-06-0" + i }, true);
            Assert.Equal(new[] { "T2" }, Names(db, db.GetList(2, 1, " and gamename='Shield'", " order by kftime", 0)));
            Assert.Equal(3, db.UpDateYao_gamekaifu("kfzt='open'", "gamename", "Shield"));

            Assert.Equal(1, db.UpDateYao_gamekaifu(new List<string> { "kfzt='open'", "kfurl='http://x'" }, first));
            // A comma-separated id string updates both rows in one call.
            Assert.Equal(2, db.UpDateYao_gamekaifu(new List<string> { "kfzt='open'" }, (first + 1) + "," + (first + 2)));
            Assert.Equal(1, db.UpDateYao_gamekaifu("kfzt='shut'", "id", last));
            // The open rows are first, first+1 and first+2; last was set to shut.
            Assert.Equal(3, db.GetCount(game + " and kfzt='open'"));
            Assert.Equal("http://x", db.GetModel(first).kfurl);
            Assert.Equal("shut", db.GetValue("kfzt", last));

            Assert.Equal(1, db.DelYao_gamekaifu(first.ToString(), true, false));
            Assert.Equal(2, db.DelYao_gamekaifu((first + 1) + "," + (first + 2), false, false));
            Assert.Equal(2, db.GetCount(game));
            // This overload takes a where fragment and deletes the two remaining rows, first+3 and
            // last.
            Assert.Equal(2, db.DelYao_gamekaifu(game, true));
            Assert.Equal(0, db.GetCount(game));
        }

        [Fact]
        public void DbHelperCalls()
        {
            // OLE DB binds ? placeholders by position, not by parameter name. kfmc has no Value,
            // and the test expects it to be stored as DBNull.
            OleDbParameter name = new OleDbParameter("@name", OleDbType.VarWChar) { Value = "Helper" };
            OleDbParameter kfmc = new OleDbParameter("@kfmc", OleDbType.VarWChar);
            Assert.Equal(1, DbHelper.ExecuteSql("insert into Yao_gamekaifu(gamename, kfmc) values(?, ?)", name, kfmc));
            int id = DbHelper.ToInt(DbHelper.ExecuteScalar("select max(id) from Yao_gamekaifu where gamename='Helper'"));
            Assert.Equal(1, DbHelper.ExecuteSql("update Yao_gamekaifu set kfzt='x' where id=" + id));

            DataTable dt = DbHelper.ExecuteDateTable("select gamename, kfmc, kfzt from Yao_gamekaifu where id=" + id);
            Assert.Equal(new object[] { "Helper", DBNull.Value, "x" }, dt.Rows[0].ItemArray);
            using (OleDbDataReader dr = DbHelper.ExecuteReader("select kfzt from Yao_gamekaifu where id=" + id))
                Assert.True(dr.Read() && (string)dr["kfzt"] == "x");
            // The search value HELPER still matches the stored Helper, so the count of 1 shows the
            // comparison is case-insensitive.
            using (OleDbDataReader dr = DbHelper.ExecuteReader("select count(*) from Yao_gamekaifu where gamename=@g", new OleDbParameter("@g", OleDbType.VarWChar) { Value = "HELPER" }))
                Assert.True(dr.Read() && DbHelper.ToInt(dr[0]) == 1);

            // The statement saves a named query with one ? parameter, and ExecuteReaderSP runs
            // that query by name.
            DbHelper.ExecuteSql("create procedure GameName as select gamename, kfzt from Yao_gamekaifu where id=?");
            using (OleDbDataReader dr = DbHelper.ExecuteReaderSP("GameName", new OleDbParameter("@id", OleDbType.Integer) { Value = id }))
            {
                Assert.True(dr.Read());
                Assert.Equal("Helper", dr["gamename"]);
                Assert.False(dr.Read());
            }

            // An Access connection string names a file, not a database.
            Assert.Equal("", DbHelper.SqlName);
            // Bad SQL and unknown query names surface as OleDbException instead of being
            // swallowed.
            Assert.Throws<OleDbException>(() => DbHelper.ExecuteSql("update Nowhere set a=1"));
            Assert.Throws<OleDbException>(() => DbHelper.ExecuteDateTable("select from"));
            Assert.Throws<OleDbException>(() => DbHelper.ExecuteReaderSP("NoSuchQuery"));
        }

        [Fact]
        public void Conversions()
        {
            Assert.Equal(1.5, DbHelper.ToDouble(1.5m));
            // DBNull and text that is not a number fall back to 0 instead of throwing.
            Assert.Equal(0, DbHelper.ToDouble(DBNull.Value));
            Assert.Equal(2.5f, DbHelper.ToFloat(2.5));
            Assert.Equal(0f, DbHelper.ToFloat("x"));
            Assert.Equal(12, DbHelper.ToInt("12"));
            Assert.Equal(0, DbHelper.ToInt(DBNull.Value));
            Assert.Equal(0, DbHelper.ToInt("x"));
            Assert.True(DbHelper.ToBool("true"));
            Assert.False(DbHelper.ToBool(DBNull.Value));
            Assert.Equal(new DateTime(2024, 5, 1, 10, 0, 0), DbHelper.ToDate("2024-05-01 10:00"));
            // ToDate of DBNull falls back to the current time, so the check only requires a result
            // within the last minute.
            Assert.True((DateTime.Now - DbHelper.ToDate(DBNull.Value)).TotalMinutes < 1);
        }
    }
}

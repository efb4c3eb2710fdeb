// Example: saves a few records through DBArticle and DBGuestBook (SQL Server) and DBYao_gamekaifu (Access)
// and prints a page of each.
using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using Obsalia.DataHelper;
using Obsalia.DataHelperAccess;
using Obsalia.Model;

namespace Obsalia.Example
{
    public static class Program
    {
        public static void Main()
        {
            // Nothing checks for existing rows, so each run of the example calls the save methods
            // again with the same data.
            DBArticle articles = new DBArticle();
            for (int i = 1; i <= 3; i++)
                articles.AddOrUpArticle(new M_Article { Title = "示例文章 " + i, Author = "admin", Content = "正文 " + i, editDate = DateTime.Now }, true);
            Console.WriteLine("文章，共 {0} 篇，第 1 页：", articles.GetCount(0, ""));
            // SetModel reads the reader's current row, so it is called only after Read returns
            // true; the using block disposes the reader once its rows are printed.
            using (SqlDataReader dr = articles.GetList(1, 5, "", " order by ArticleID desc", 0))
                while (dr.Read())
                {
                    M_Article a = articles.SetModel(dr);
                    // addDate is never set by the example, so this prints whatever the stored row
                    // holds for it.
                    Console.WriteLine("  #{0} {1}（{2}，{3:yyyy-MM-dd HH:mm}）", a.ArticleID, a.Title, a.Author, a.addDate);
                }

            DBGuestBook book = new DBGuestBook();
            book.AddOrUpGuestBook(new M_GuestBook { UserName = "访客", Title = "你好", Content = "第一条留言", AddTime = DateTime.Now, ReTime = DateTime.Now }, true);
            Console.WriteLine("留言，共 {0} 条，第 1 页：", book.GetCount(""));
            using (SqlDataReader dr = book.GetList(1, 5, "", " order by GuestBookID desc", 0, 1))
                while (dr.Read())
                {
                    M_GuestBook g = book.SetModel(dr);
                    Console.WriteLine("  #{0} {1}：{2}", g.GuestBookID, g.UserName, g.Content);
                }

            // A new Access database gets its table from the shipped DDL (Jet SQL takes no comment lines).
            if (!File.Exists("obsalia.mdb"))
                Obsalia.DataHelperAccess.DbHelper.ExecuteSql(string.Join("\n", File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Yao_gamekaifu.sql")).Where(l => !l.StartsWith("--"))));
            DBYao_gamekaifu openings = new DBYao_gamekaifu();
            // The hour is written as literal digits in the format, so only the date comes from
            // DateTime.Now, and kftime ends up as text: the day followed by the fixed hour.
            openings.AddOrUpYao_gamekaifu(new M_Yao_gamekaifu { gamename = "传奇", kfmc = "双线一区", kftime = DateTime.Now.ToString("yyyy-MM-dd 10:00"), kfzt = "火爆开启" }, true);
            openings.AddOrUpYao_gamekaifu(new M_Yao_gamekaifu { gamename = "仙侠", kfmc = "电信二区", kftime = DateTime.Now.ToString("yyyy-MM-dd 14:00"), kfzt = "即将开启" }, true);
            Console.WriteLine("开服，共 {0} 个，第 1 页：", openings.GetCount(""));
            // The Access helper hands back an IDataReader rather than a SqlDataReader, so the
            // reader is typed accordingly.
            using (IDataReader dr = openings.GetList(1, 5, "", " order by id desc", 0))
                while (dr.Read())
                {
                    M_Yao_gamekaifu k = openings.SetModel(dr);
                    Console.WriteLine("  #{0} {1} {2} {3} {4}", k.id, k.gamename, k.kfmc, k.kftime, k.kfzt);
                }
        }
    }
}

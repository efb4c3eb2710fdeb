/*
 * Reads and writes rows of the obsalia_Article table through the static DbHelper methods, mapping
 * each row to and from an M_Article. Saving goes through one method that either inserts with an ID
 * one past the current maximum or updates by ArticleID, both using the same parameter array.
 * Partial updates either build a SET clause from column/value pairs or take a clause the caller
 * has already written. Reads come back as a filled M_Article, as an open SqlDataReader for paged
 * lists (which SetModel turns into models row by row), as a count, or as a single column value.
 * Deletion either removes rows or sets IsDel=1, and the list and count queries filter on the IsDel
 * value the caller passes, so flagged and unflagged rows are listed apart.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Obsalia.IDAL;
using System.Data.SqlClient;
using Obsalia.Model;
using System.Data;

namespace Obsalia.DataHelper
{
    /// <summary>
    /// 类名：DBArticle
    /// 功    能：文章业务类
    /// 详细描述：
    /// 日期：2012-8-5
    /// </summary>
    public class DBArticle :IArticle
    {
        /// <summary>
        /// 添加或者修改文章
        /// </summary>
        /// <param name="model">数据实体类</param>
        /// <param name="b">添加或者修改标记</param>
        /// <returns>文章新增的ID号</returns>
        public int AddOrUpArticle(M_Article model, bool b)
        {
            // When b is true the call is an insert and the ID is chosen in code as GetMaxID()+1: a
            // current maximum of 41 gives 42, and an empty table gives 1.
            if (b) 
            {
                // The new ID is written back into the caller's model, which is also how the method
                // returns it.
                model.ArticleID = GetMaxID() + 1;
            }

            // Values are assigned to this array by index, so a new column needs a parameter here
            // and an assignment at the same index below; both SQL statements share the array, and
            // the update uses @ArticleID only in its WHERE clause.
            SqlParameter[] parameters =
                {
					new SqlParameter("@ClassID", SqlDbType.Int),
					new SqlParameter("@ChannelID", SqlDbType.Int),
					new SqlParameter("@SubjectID", SqlDbType.Int),
					new SqlParameter("@Title", SqlDbType.NVarChar,200),
					new SqlParameter("@TitleColor", SqlDbType.VarChar,50),
					new SqlParameter("@TitleStyle", SqlDbType.VarChar,50),
					new SqlParameter("@Author", SqlDbType.NVarChar,50),
					new SqlParameter("@AuthorID", SqlDbType.Int),
					new SqlParameter("@Explain", SqlDbType.NVarChar,200),
					new SqlParameter("@Keywords", SqlDbType.NVarChar,200),
					new SqlParameter("@Content", SqlDbType.NText),
					new SqlParameter("@Top", SqlDbType.Bit),
					new SqlParameter("@HomeShow", SqlDbType.Bit),
					new SqlParameter("@Best", SqlDbType.Bit),
					new SqlParameter("@Auditing", SqlDbType.Bit),
					new SqlParameter("@Remark", SqlDbType.Bit),
					new SqlParameter("@Homepic", SqlDbType.VarChar,200),
					new SqlParameter("@Money", SqlDbType.Int),
					new SqlParameter("@Integral", SqlDbType.Int),
					new SqlParameter("@UserGroup", SqlDbType.Int),
					new SqlParameter("@Hits", SqlDbType.Int),
					new SqlParameter("@Stars", SqlDbType.Int),
					new SqlParameter("@IsDel", SqlDbType.Bit),
					new SqlParameter("@HtmlUrl", SqlDbType.VarChar),
					new SqlParameter("@TemplateUrl", SqlDbType.VarChar),
					new SqlParameter("@AddIP", SqlDbType.VarChar),
					new SqlParameter("@editDate", SqlDbType.DateTime),
					new SqlParameter("@ClassName", SqlDbType.NVarChar),
					new SqlParameter("@SubjectName", SqlDbType.NVarChar),
					new SqlParameter("@OnlyTemp", SqlDbType.Bit),
					new SqlParameter("@ArticleID", SqlDbType.Int)

                };
            // Indexes 0 to 30 follow the order of the array above, ending with ArticleID at 30.
            parameters[0].Value = model.ClassID;
            parameters[1].Value = model.ChannelID;
            parameters[2].Value = model.SubjectID;
            parameters[3].Value = model.Title;
            parameters[4].Value = model.TitleColor;
            parameters[5].Value = model.TitleStyle;
            parameters[6].Value = model.Author;
            parameters[7].Value = model.AuthorID;
            parameters[8].Value = model.Explain;
            parameters[9].Value = model.Keywords;
            parameters[10].Value = model.Content;
            parameters[11].Value = model.Top;
            parameters[12].Value = model.HomeShow;
            parameters[13].Value = model.Best;
            parameters[14].Value = model.Auditing;
            parameters[15].Value = model.Remark;
            parameters[16].Value = model.Homepic;
            parameters[17].Value = model.Money;
            parameters[18].Value = model.Integral;
            parameters[19].Value = model.UserGroup;
            parameters[20].Value = model.Hits;
            parameters[21].Value = model.Stars;
            parameters[22].Value = model.IsDel;
            parameters[23].Value = model.HtmlUrl;
            parameters[24].Value = model.TemplateUrl;
            parameters[25].Value = model.AddIP;
            // Only editDate is sent; neither statement writes addDate, although GetModel and
            // SetModel read it back.
            parameters[26].Value = model.editDate;
            parameters[27].Value = model.ClassName;
            parameters[28].Value = model.SubjectName;
            parameters[29].Value = model.OnlyTemp;
            parameters[30].Value = model.ArticleID;

            // The insert lists ArticleID explicitly, so the value computed above is the key
            // stored.
            if (b)
                DbHelper.ExecuteSql("insert into obsalia_Article([ClassID],[ChannelID],[SubjectID],[Title],[TitleColor],[TitleStyle],[Author],[AuthorID],[Explain],[Keywords],[Content],[Top],[HomeShow],[Best],[Auditing],[Remark],[Homepic],[Money],[Integral],[UserGroup],[Hits],[Stars],[IsDel],[HtmlUrl],[TemplateUrl],[AddIP],[editDate],ClassName,SubjectName,OnlyTemp,ArticleID) values(@ClassID,@ChannelID,@SubjectID,@Title,@TitleColor,@TitleStyle,@Author,@AuthorID,@Explain,@Keywords,@Content,@Top,@HomeShow,@Best,@Auditing,@Remark,@Homepic,@Money,@Integral,@UserGroup,@Hits,@Stars,@IsDel,@HtmlUrl,@TemplateUrl,@AddIP,@editDate,@ClassName,@SubjectName,@OnlyTemp,@ArticleID)", parameters);
            else
                DbHelper.ExecuteSql("update obsalia_Article set [ClassID]=@ClassID,[ChannelID]=@ChannelID,[SubjectID]=@SubjectID,[Title]=@Title,[TitleColor]=@TitleColor,[TitleStyle]=@TitleStyle,[Author]=@Author,[AuthorID]=@AuthorID,[Explain]=@Explain,[Keywords]=@Keywords,[Content]=@Content,[Top]=@Top,[HomeShow]=@HomeShow,[Best]=@Best,[Auditing]=@Auditing,[Remark]=@Remark,[Homepic]=@Homepic,[Money]=@Money,[Integral]=@Integral,[UserGroup]=@UserGroup,[Hits]=@Hits,[Stars]=@Stars,[IsDel]=@IsDel,[HtmlUrl]=@HtmlUrl,[TemplateUrl]=@TemplateUrl,[AddIP]=@AddIP,[editDate]=@editDate,ClassName=@ClassName,SubjectName=@SubjectName,OnlyTemp=@OnlyTemp where [ArticleID]=@ArticleID", parameters);
            // For an insert this is the newly computed ID, for an update the ID the caller
            // supplied; the result of ExecuteSql is not used.
            return model.ArticleID;
        }





        /// <summary>
        /// 更新节点内容
        /// </summary>
        /// <param name="StrValue">列表集合</param>
        /// <param name="ID">文章ID</param>
        /// <returns>受影响的行数</returns>
        public int UpDateArticle(List<string>[] StrValue, int ID)
        {

            // Each StrValue[i] holds the column name at [0], written into the SQL text, and the
            // new value at [1], sent as @Value{i}. For example {"Title","A"},{"Hits","5"} with ID
            // 7 gives "update obsalia_Article set Title = @Value0,Hits = @Value1 where
            // ArticleID=7". An empty array leaves nothing after "set", and the database rejects
            // the statement.
            StringBuilder strSql = new StringBuilder();
            SqlParameter[] parameters = new SqlParameter[StrValue.Length];
            strSql.Append("update obsalia_Article set ");
            for (int i = 0; i < StrValue.Length; i++)
            {
                strSql.Append(StrValue[i][0].ToString());
                strSql.Append(" = ");
                strSql.Append("@Value" + i);
                // The value is a string, so SqlParameter infers a string type from it and the
                // database converts it for non-text columns.
                parameters[i] = new SqlParameter("@Value" + i, StrValue[i][1]);
                // A comma goes between entries but not after the last one.
                if (i < StrValue.Length - 1)
                    strSql.Append(",");
            }
            // ID is an int, so only its digits are appended to the statement.
            strSql.Append(" where ArticleID=");
            strSql.Append(ID.ToString());
            // Returns whatever count DbHelper.ExecuteSql reports for the update.
            return DbHelper.ExecuteSql(strSql.ToString(), parameters);
        }


        /// <summary>
        /// 更新一个文章的值
        /// </summary>
        /// <param name="strvalue">修改的语句</param>
        /// <returns>受影响的行数</returns>
        public int UpDateArticle(string strvalue,string ziduan,object id)
        {
            // strvalue is placed verbatim after SET and ziduan names the column compared with @id;
            // for example "Hits=Hits+1", "ArticleID", 7 gives "update obsalia_Article set
            // Hits=Hits+1 where ArticleID=@id".
            return DbHelper.ExecuteSql(string.Format("update obsalia_Article set {0} where {1}=@id", strvalue, ziduan), new SqlParameter("@id", id));
        }

        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        /// <param name="id">文章ID</param>
        /// <returns>数据实体类</returns>
        public M_Article GetModel(int id)
        {
            // The SELECT below lists the same columns as GetList, so its rows can be mapped the
            // same way as SetModel does.
            SqlParameter parameters = new SqlParameter("@id", SqlDbType.Int);
            parameters.Value = id;
            M_Article model = new M_Article();
            string str = "select [ClassID],[ChannelID],[SubjectID],[Title],[TitleColor],[TitleStyle],[Author],[AuthorID],[Explain],[Keywords],[Content],[Top],[HomeShow],[Best],[Auditing],[Remark],[Homepic],[Money],[Integral],[UserGroup],[Hits],[Stars],[IsDel],[HtmlUrl],[TemplateUrl],[AddIP],[addDate],[editDate],[ArticleID],ClassName,SubjectName,OnlyTemp from obsalia_Article where ArticleID=@id";
            SqlDataReader dr = DbHelper.ExecuteReader(str, new SqlParameter[] { parameters });
            // Only the first matching row is read.
            if (dr.Read())
            {
                // A NULL in an int, bit or date column makes the Convert call throw, while a NULL
                // in a text column becomes an empty string.
                model.ClassID = Convert.ToInt32(dr["ClassID"]);
                model.ChannelID = Convert.ToInt32(dr["ChannelID"]);
                model.SubjectID = Convert.ToInt32(dr["SubjectID"]);
                model.Title = Convert.ToString(dr["Title"]);
                model.TitleColor = Convert.ToString(dr["TitleColor"]);
                model.TitleStyle = Convert.ToString(dr["TitleStyle"]);
                model.Author = Convert.ToString(dr["Author"]);
                model.AuthorID = Convert.ToInt32(dr["AuthorID"]);
                model.Explain = Convert.ToString(dr["Explain"]);
                model.Keywords = Convert.ToString(dr["Keywords"]);
                model.Content = Convert.ToString(dr["Content"]);
                model.Top = Convert.ToBoolean(dr["Top"]);
                model.HomeShow = Convert.ToBoolean(dr["HomeShow"]);
                model.Best = Convert.ToBoolean(dr["Best"]);
                model.Auditing = Convert.ToBoolean(dr["Auditing"]);
                model.Remark = Convert.ToBoolean(dr["Remark"]);
                model.Homepic = Convert.ToString(dr["Homepic"]);
                model.Money = Convert.ToInt32(dr["Money"]);
                model.Integral = Convert.ToInt32(dr["Integral"]);
                model.UserGroup = Convert.ToInt32(dr["UserGroup"]);
                model.Hits = Convert.ToInt32(dr["Hits"]);
                model.Stars = Convert.ToInt32(dr["Stars"]);
                model.IsDel = Convert.ToBoolean(dr["IsDel"]);
                model.HtmlUrl = Convert.ToString(dr["HtmlUrl"]);
                model.TemplateUrl = Convert.ToString(dr["TemplateUrl"]);
                model.AddIP = Convert.ToString(dr["AddIP"]);
                model.addDate = Convert.ToDateTime(dr["addDate"]);
                model.editDate = Convert.ToDateTime(dr["editDate"]);
                model.ArticleID = Convert.ToInt32(dr["ArticleID"]);
                model.ClassName = Convert.ToString(dr["ClassName"]);
                model.SubjectName = Convert.ToString(dr["SubjectName"]);
                model.OnlyTemp = Convert.ToBoolean(dr["OnlyTemp"]);
                // The reader is closed and disposed on both branches before returning.
                dr.Close();
                dr.Dispose();
                return model;
            }
            else
            {
                dr.Close();
                dr.Dispose();
                // No matching row gives null rather than an empty model, so callers must check for
                // it.
                return null;
            }
        }

        /// <summary>
        /// 根据Datareader得到数据
        /// </summary>
        /// <param name="dr"></param>
        /// <returns></returns>
        public M_Article SetModel(SqlDataReader dr)
        {
            // Maps the row the reader is currently on; the caller must already have called Read(),
            // and the reader is neither advanced nor closed here. It expects every column that
            // GetList and GetModel select, addDate included, and follows the same NULL rules as
            // GetModel.
            M_Article model = new M_Article();
            model.ClassID = Convert.ToInt32(dr["ClassID"]);
            model.ChannelID = Convert.ToInt32(dr["ChannelID"]);
            model.SubjectID = Convert.ToInt32(dr["SubjectID"]);
            model.Title = Convert.ToString(dr["Title"]);
            model.TitleColor = Convert.ToString(dr["TitleColor"]);
            model.TitleStyle = Convert.ToString(dr["TitleStyle"]);
            model.Author = Convert.ToString(dr["Author"]);
            model.AuthorID = Convert.ToInt32(dr["AuthorID"]);
            model.Explain = Convert.ToString(dr["Explain"]);
            model.Keywords = Convert.ToString(dr["Keywords"]);
            model.Content = Convert.ToString(dr["Content"]);
            model.Top = Convert.ToBoolean(dr["Top"]);
            model.HomeShow = Convert.ToBoolean(dr["HomeShow"]);
            model.Best = Convert.ToBoolean(dr["Best"]);
            model.Auditing = Convert.ToBoolean(dr["Auditing"]);
            model.Remark = Convert.ToBoolean(dr["Remark"]);
            model.Homepic = Convert.ToString(dr["Homepic"]);
            model.Money = Convert.ToInt32(dr["Money"]);
            model.Integral = Convert.ToInt32(dr["Integral"]);
            model.UserGroup = Convert.ToInt32(dr["UserGroup"]);
            model.Hits = Convert.ToInt32(dr["Hits"]);
            model.Stars = Convert.ToInt32(dr["Stars"]);
            model.IsDel = Convert.ToBoolean(dr["IsDel"]);
            model.HtmlUrl = Convert.ToString(dr["HtmlUrl"]);
            model.TemplateUrl = Convert.ToString(dr["TemplateUrl"]);
            model.AddIP = Convert.ToString(dr["AddIP"]);
            model.addDate = Convert.ToDateTime(dr["addDate"]);
            model.editDate = Convert.ToDateTime(dr["editDate"]);
            model.ArticleID = Convert.ToInt32(dr["ArticleID"]);
            model.ClassName = Convert.ToString(dr["ClassName"]);
            model.SubjectName = Convert.ToString(dr["SubjectName"]);
            model.OnlyTemp = Convert.ToBoolean(dr["OnlyTemp"]);
            return model;
        }


        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="ids">文章ID</param>
        /// <param name="b">true为真命令模式  false为假命令模式</param>
        /// <param name="isdel">true为删除在回收站中  false为直接删除</param>
        /// <returns>是否成功</returns>
        public int DelArticle(string ids,bool b,bool isdel)
        {
            // isdel true removes rows outright; false only sets IsDel=1, leaving the rows for
            // queries that pass IsDel 1. b true treats ids as one ID bound through @IDS; b false
            // treats it as a comma list cleaned by ToIdList, and @IDS is then passed but not
            // referenced by the statement.
            int i = 0;
            SqlParameter parameters = new SqlParameter("@IDS", SqlDbType.VarChar);
            parameters.Value = ids;
            //回收站标记isdel 
            if (isdel)
            {
                if (b)
                    i = DbHelper.ExecuteSql("delete from obsalia_Article where ArticleID=@IDS", parameters);
                else
                    i = DbHelper.ExecuteSql("delete from obsalia_Article where ArticleID in(" + ToIdList(ids) + ")", parameters);
            }
            else
            {
                if (b)
                    i = DbHelper.ExecuteSql("update obsalia_Article set IsDel=1 where ArticleID=@IDS", parameters);
                else
                    i = DbHelper.ExecuteSql("update obsalia_Article set IsDel=1 where ArticleID in(" + ToIdList(ids) + ")", parameters);
            }
            // i is whatever ExecuteSql returns for the branch that ran, and stays 0 only if that
            // call returns 0.
            return i;
        }

        /// <summary>
        /// 将逗号分隔的ID转换为数字列表
        /// </summary>
        private static string ToIdList(string ids)
        {
            // Splits on commas, trims each part and keeps only parts that parse as int, re-written
            // from the parsed number; " 3, x,5," becomes "3,5", and a null input is treated as
            // empty.
            List<string> list = new List<string>();
            foreach (string s in (ids ?? "").Split(','))
            {
                int n;
                if (int.TryParse(s.Trim(), out n))
                    list.Add(n.ToString());
            }
            // When nothing parses the result is "0", so the IN list matches only an article whose
            // ID is 0 rather than being empty.
            return list.Count > 0 ? string.Join(",", list.ToArray()) : "0";
        }

        /// <summary>
        /// 得到文章列表
        /// </summary>
        /// <param name="curpage">当前页码</param>
        /// <param name="pagesize">单页显示数量</param>
        /// <param name="where">条件部分</param>
        /// <param name="orderid">排序ID</param>
        /// <param name="IsDel">标记IsDel</param>
        /// <returns>返回一个Datareader实例</returns>
        public SqlDataReader GetList(int curpage, int pagesize, string where, string orderid, int IsDel)
        {
            // Format slots: {0} page size, {1} rows to skip, {2} the where fragment placed
            // directly after IsDel={4}, so it must be empty or start with " and ...", and {3}
            // orderid placed after that, so it is expected to be an ORDER BY clause or empty.
            StringBuilder sb = new StringBuilder();

            // Rows to skip are (curpage-1)*pagesize; page 3 of 10 gives 20.
            string[] strparam = { pagesize.ToString(), ((curpage - 1) * pagesize).ToString(), where, orderid, IsDel.ToString() };
            // Page 1 needs no skip and uses a plain TOP. Later pages take the top pagesize rows
            // whose ArticleID is not among the top {1} IDs of the same filtered, ordered set; page
            // 3 of 10 returns rows 21 to 30.
            if (curpage == 1)
                sb.AppendFormat("select Top {0} [ClassID],[ChannelID],[SubjectID],[Title],[TitleColor],[TitleStyle],[Author],[AuthorID],[Explain],[Keywords],[Content],[Top],[HomeShow],[Best],[Auditing],[Remark],[Homepic],[Money],[Integral],[UserGroup],[Hits],[Stars],[IsDel],[HtmlUrl],[TemplateUrl],[AddIP],[addDate],[editDate],[ArticleID],ClassName,SubjectName,OnlyTemp from obsalia_Article where IsDel={4}{2}{3}", strparam);
            else
                sb.AppendFormat("select top {0} [ClassID],[ChannelID],[SubjectID],[Title],[TitleColor],[TitleStyle],[Author],[AuthorID],[Explain],[Keywords],[Content],[Top],[HomeShow],[Best],[Auditing],[Remark],[Homepic],[Money],[Integral],[UserGroup],[Hits],[Stars],[IsDel],[HtmlUrl],[TemplateUrl],[AddIP],[addDate],[editDate],[ArticleID],ClassName,SubjectName,OnlyTemp from obsalia_Article where ArticleID not in(select top {1} ArticleID from obsalia_Article where IsDel={4}{2}{3}) and IsDel={4}{2}{3}", strparam);

            // The reader is returned open; the caller reads it, can map each row with SetModel,
            // and must close it.
            return DbHelper.ExecuteReader(sb.ToString());
        }


        /// <summary>
        /// 获取指定数量的列表信息[可按照ID排序]
        /// </summary>
        public SqlDataReader GetList(int curpage, int pagesize, string where, string orderid, int IsDel, int DescOrAsc)
        {

            // Paging, filtering and ordering are delegated to the stored procedure
            // obsalia_GetArticleListByID, with all six inputs sent as typed parameters. The
            // returned reader is left open for the caller to close.
            SqlParameter[] parameters = {
					new SqlParameter("@curpage", SqlDbType.Int),
					new SqlParameter("@pagesize", SqlDbType.Int),
					new SqlParameter("@where", SqlDbType.VarChar),
					new SqlParameter("@orderid", SqlDbType.VarChar),
					new SqlParameter("@IsDel", SqlDbType.Int),
					new SqlParameter("@DescOrAsc", SqlDbType.Int)			};
            parameters[0].Value = curpage;
            parameters[1].Value = pagesize;
            parameters[2].Value = where;
            parameters[3].Value = orderid;
            parameters[4].Value = IsDel;
            parameters[5].Value = DescOrAsc;

            return DbHelper.ExecuteReaderSP("obsalia_GetArticleListByID", parameters);
        }

        /// <summary>
        /// 获取文章条数
        /// </summary>
        /// <param name="ID">ID等于0为未删除的 ID为1为已经删除的</param>
        /// <param name="where">条件语句</param>
        /// <returns>数量</returns>
        public int GetCount(int ID, string where)
        {
            // ID is the IsDel value to count (0 unflagged, 1 flagged), and where is appended
            // directly, so like GetList it must be empty or start with " and ...".
            string str = "select count(*) from obsalia_Article where IsDel=" + ID + where;
            object t = DbHelper.ExecuteScalar(str);
            // A DBNull result is treated as 0 rather than passed to Convert.
            if (t == DBNull.Value)
                return 0;
            else
                return Convert.ToInt32(t);
        }

        /// <summary>
        /// 取得最大的ID
        /// </summary>
        /// <returns>返回最大ID</returns>
        public int GetMaxID()
        {
            // MAX over an empty table is NULL, which arrives as DBNull and gives 0, so the first
            // insert through AddOrUpArticle gets ID 1.
            object t = DbHelper.ExecuteScalar("select max(ArticleID) from Obsalia_Article");
            if (t == DBNull.Value)
                return 0;
            else
                return Convert.ToInt32(t);
        }

        /// <summary>
        /// 根据ID得到数据
        /// </summary>
        /// <param name="name">ID</param>
        /// <param name="where">文章ID</param>
        /// <returns>返回对象</returns>
        public object GetValue(string name, string where)
        {
            // name is placed verbatim in the select list, so it can be a column or an expression;
            // where is the article ID, sent as a string parameter and compared with ArticleID.
            string str = "select " + name + " from obsalia_Article where ArticleID=@where";
            Object t = DbHelper.ExecuteScalar(str, new SqlParameter("@where", where));
            // A DBNull result becomes an empty string; any other result from ExecuteScalar, a null
            // reference included, is returned as it is.
            return t == DBNull.Value ? "" : t;
        }

    }
}

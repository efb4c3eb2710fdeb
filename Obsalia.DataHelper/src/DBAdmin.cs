/*
 * Reads and writes rows of the obsalia_Admin table through DbHelper and maps them to and from
 * M_Admin objects. AddOrUpAdmin handles both insert and full update. Deletes either remove rows or
 * set IsDel=1, and the paged list and count queries filter on IsDel so that soft-deleted rows drop
 * out of normal reads. Many methods splice caller-supplied SQL fragments (assignments, conditions,
 * order clauses, column names) straight into the statement text, so each fragment must already
 * carry its own keyword and leading separator. Comma-separated id strings for IN clauses are
 * rebuilt as integer lists by ToIdList.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using Obsalia.IDAL;
using System.Data.SqlClient;
using Obsalia.Model;

namespace Obsalia.DataHelper
{
    /// <summary>
    /// Implements IAdmin against SQL Server. It holds no fields, so every call builds its own
    /// statement and parameters.
    /// </summary>
    public class DBAdmin : IAdmin
    {
        #region   实现接口
        #region 增加记录-用户对象 +public int AddOrUpAdmin(M_Admin model, bool b)
        /// <summary>
        ///  增加记录-用户对象
        /// </summary>
        public int AddOrUpAdmin(M_Admin model, bool b)
        {

            // The same ten-parameter array serves both the insert and the update. @AdminID is
            // filled in both cases but only the update's WHERE clause uses it.
            SqlParameter[] parameters = { 
									   new SqlParameter("@UserName", SqlDbType.NVarChar,50),
									   new SqlParameter("@Password", SqlDbType.VarChar,50),
									   new SqlParameter("@GroupGrades", SqlDbType.Int),
									   new SqlParameter("@GroupSet", SqlDbType.VarChar,200),
									   new SqlParameter("@LoginTime", SqlDbType.DateTime),
									   new SqlParameter("@LoginIP", SqlDbType.VarChar,50),
									   new SqlParameter("@LoginNum", SqlDbType.Int),
									   new SqlParameter("@IsLock", SqlDbType.Bit),
									   new SqlParameter("@editDate", SqlDbType.DateTime),
											   new SqlParameter("@AdminID", SqlDbType.Int)};
            parameters[0].Value = model.UserName;
            parameters[1].Value = model.Password;
            parameters[2].Value = model.GroupGrades;
            parameters[3].Value = model.GroupSet;
            parameters[4].Value = model.LoginTime;
            parameters[5].Value = model.LoginIP;
            parameters[6].Value = model.LoginNum;
            parameters[7].Value = model.IsLock;
            parameters[8].Value = model.editDate;
            parameters[9].Value = model.AdminID;

            // When b is true, the row is inserted with IsDel=0 and SCOPE_IDENTITY() returns the
            // new identity, which is written back into model.AdminID. When b is false, every
            // column is overwritten for the row matching model.AdminID, and IsDel is reset to 0,
            // so updating a soft-deleted row restores it. Neither branch writes addDate.
            if (b)
                model.AdminID = Convert.ToInt32(DbHelper.ExecuteScalar("insert into obsalia_Admin([UserName],[Password],[GroupGrades],[GroupSet],[LoginTime],[LoginIP],[LoginNum],[IsLock],[editDate],IsDel) values(@UserName,@Password,@GroupGrades,@GroupSet,@LoginTime,@LoginIP,@LoginNum,@IsLock,@editDate,0);select SCOPE_IDENTITY()", parameters));
            else
                DbHelper.ExecuteSql("update obsalia_Admin set [UserName]=@UserName,[Password]=@Password,[GroupGrades]=@GroupGrades,[GroupSet]=@GroupSet,[LoginTime]=@LoginTime,[LoginIP]=@LoginIP,[LoginNum]=@LoginNum,[IsLock]=@IsLock,[editDate]=@editDate,IsDel=0 where [AdminID]=@AdminID", parameters);
            // After an insert this is the new identity. After an update it is the id passed in,
            // whether or not a row matched.
            return model.AdminID;
        }
        #endregion

        #region 修改记录[按列表修改] +public int UpDateAdmin(List<string> StrValue, int ID)
        /// <summary>
        /// Each list entry must be a complete "column=value" assignment, and the entries are joined
        /// with commas. For example, ["IsLock=1","LoginNum=0"] with ID 5 gives "update
        /// obsalia_Admin set IsLock=1,LoginNum=0 where AdminID=5". The list needs at least one
        /// entry to form a valid SET clause.
        /// </summary>
        public int UpDateAdmin(List<string> StrValue, int ID)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("update obsalia_Admin set ");

            for (int j = 0; j < StrValue.Count; j++)
            {
                strSql.Append(StrValue[j].ToString());
                // This guard puts a comma only between entries, so none trails the last
                // assignment.
                if (j < StrValue.Count - 1)
                    strSql.Append(",");
            }
            strSql.Append(" where AdminID=");
            strSql.Append(ID.ToString());

            return DbHelper.ExecuteSql(strSql.ToString());
        }

        /// <summary>
        /// 修改记录[按列表修改]
        /// </summary>
        /// <param name="StrValue">字符集集合</param>
        /// <param name="IDs">根据的字段ID</param>
        /// <returns>成功条数</returns>
        public int UpDateAdmin(List<string> StrValue, string IDs)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("update obsalia_Admin set ");

            for (int j = 0; j < StrValue.Count; j++)
            {
                strSql.Append(StrValue[j].ToString());
                if (j < StrValue.Count - 1)
                    strSql.Append(",");
            }
            // Same SET building as the int overload, but it targets every id in IDs. ToIdList
            // parses each id as an integer, and an empty id string becomes IN(0).
            strSql.Append(" where AdminID in(");
            strSql.Append(ToIdList(IDs));
            strSql.Append(")");
            return DbHelper.ExecuteSql(strSql.ToString());
        }

        /// <summary>
        /// 修改记录[按字段修改]
        /// </summary>
        /// <param name="strvalue">传入修改的字符串</param>
        /// <param name="ziduan">传入要修改根据的字段</param>
        /// <param name="id">替换的ID或条件值</param>
        /// <returns>成功条数</returns>
        public int UpDateAdmin(string strvalue, string ziduan, object id)
        {
            // strvalue is the raw SET body and ziduan the raw column name for the condition. Only
            // the compared value travels as the @id parameter.
            return DbHelper.ExecuteSql(string.Format("update obsalia_Admin set {0} where {1}=@id", strvalue, ziduan), new SqlParameter("@id", id));
        }
        #endregion

        #region 得到一个对象实体 +public M_Admin GetModel(int id)
        /// <summary>
        /// Returns null when no row has this AdminID. Values go through DbHelper.ToInt, ToDate and
        /// ToBool rather than Convert, which lets nullable columns be read without throwing on
        /// DBNull.
        /// </summary>
        public M_Admin GetModel(int id)
        {
            SqlParameter parameter = new SqlParameter("@id", SqlDbType.Int);
            parameter.Value = id;

            M_Admin model = new M_Admin();
            // The reader is opened inside using, so it is released on both the found and not-found
            // paths.
            using (SqlDataReader dr = DbHelper.ExecuteReader("select [UserName],[Password],[GroupGrades],[GroupSet],[LoginTime],[LoginIP],[LoginNum],[IsLock],[addDate],[editDate],[AdminID] from obsalia_Admin where AdminID=@id", new SqlParameter[] { parameter }))
            {
                // Only the first row is read. AdminID is the filter, so at most one row is
                // expected.
                if (dr.Read())
                {
                    model.UserName = Convert.ToString(dr["UserName"]);
                    model.Password = Convert.ToString(dr["Password"]);
                    model.GroupGrades = DbHelper.ToInt(dr["GroupGrades"]);
                    model.GroupSet = Convert.ToString(dr["GroupSet"]);
                    model.LoginTime = DbHelper.ToDate(dr["LoginTime"]);
                    model.LoginIP = Convert.ToString(dr["LoginIP"]);
                    model.LoginNum = DbHelper.ToInt(dr["LoginNum"]);
                    model.IsLock = DbHelper.ToBool(dr["IsLock"]);
                    model.addDate = DbHelper.ToDate(dr["addDate"]);
                    model.editDate = DbHelper.ToDate(dr["editDate"]);
                    model.AdminID = DbHelper.ToInt(dr["AdminID"]);

                    dr.Close();
                    dr.Dispose();
                    return model;
                }
                else
                {
                    dr.Close();
                    dr.Dispose();
                    return null;
                }
            }
        }

        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        /// <param name="dr">当前行的SqlDataReader</param>
        /// <returns>M_Admin</returns>
        public M_Admin SetModel(SqlDataReader dr)
        {
            // Maps the reader's current row without calling Read, so the caller must already have
            // positioned it on a row and must close it afterwards. Convert.ToInt32, ToDateTime and
            // ToBoolean throw on DBNull, so every non-string column must be non-null.
            // Convert.ToString turns DBNull into an empty string.
            M_Admin model = new M_Admin();


            model.UserName = Convert.ToString(dr["UserName"]);
            model.Password = Convert.ToString(dr["Password"]);
            model.GroupGrades = Convert.ToInt32(dr["GroupGrades"]);
            model.GroupSet = Convert.ToString(dr["GroupSet"]);
            model.LoginTime = Convert.ToDateTime(dr["LoginTime"]);
            model.LoginIP = Convert.ToString(dr["LoginIP"]);
            model.LoginNum = Convert.ToInt32(dr["LoginNum"]);
            model.IsLock = Convert.ToBoolean(dr["IsLock"]);
            model.addDate = Convert.ToDateTime(dr["addDate"]);
            model.editDate = Convert.ToDateTime(dr["editDate"]);
            model.AdminID = Convert.ToInt32(dr["AdminID"]);
            return model;
        }


        /// <summary>
        /// Same mapping as the reader overload, for a DataRow taken from GetDataTable, with the
        /// same DBNull rules.
        /// </summary>
        public M_Admin SetModel(DataRow dr)
        {
            M_Admin model = new M_Admin();


            model.UserName = Convert.ToString(dr["UserName"]);
            model.Password = Convert.ToString(dr["Password"]);
            model.GroupGrades = Convert.ToInt32(dr["GroupGrades"]);
            model.GroupSet = Convert.ToString(dr["GroupSet"]);
            model.LoginTime = Convert.ToDateTime(dr["LoginTime"]);
            model.LoginIP = Convert.ToString(dr["LoginIP"]);
            model.LoginNum = Convert.ToInt32(dr["LoginNum"]);
            model.IsLock = Convert.ToBoolean(dr["IsLock"]);
            model.addDate = Convert.ToDateTime(dr["addDate"]);
            model.editDate = Convert.ToDateTime(dr["editDate"]);
            model.AdminID = Convert.ToInt32(dr["AdminID"]);
            return model;
        }
        #endregion

        #region 删除一条记录 -public int DelAdmin(string ids, bool b, bool isdel)
        /// <summary>
        /// 删除一条记录[M_Admin]
        /// </summary>
        /// <param name="ids">传入的ID(多ID)集合-根据b值选择删除为否有关</param>
        /// <param name="b">true单记录删除  false多记录删除</param>
        /// <param name="isdel">true真实删除 false更改删除</param>
        /// <returns>成功返回1 或 大于1</returns>
        public int DelAdmin(string ids, bool b, bool isdel)
        {
            int k = 0;
            SqlParameter parameter = new SqlParameter("@IDS", SqlDbType.VarChar);
            parameter.Value = ids;
            if (isdel)
            {
                if (b)
                    k = DbHelper.ExecuteSql("delete from obsalia_Admin where AdminID=@IDS", parameter);
                else
                    k = DbHelper.ExecuteSql("delete from obsalia_Admin where AdminID in(" + ToIdList(ids) + ")", parameter);
            }
            else
            {
                if (b)
                    k = DbHelper.ExecuteSql("update obsalia_Admin set IsDel=1 where AdminID=@IDS", parameter);
                else
                    k = DbHelper.ExecuteSql("update obsalia_Admin set IsDel=1 where AdminID in(" + ToIdList(ids) + ")", parameter);
            }
            // Holds the count returned by DbHelper.ExecuteSql for the branch that ran.
            return k;
        }

        /// <summary>
        /// Splits on commas, drops empty pieces, trims each piece and re-emits it as an int. For
        /// example, " 3, 7,,12" becomes "3,7,12". A piece that is not an integer makes int.Parse
        /// throw FormatException before any SQL runs.
        /// </summary>
        private static string ToIdList(string ids)
        {
            List<string> list = new List<string>();
            foreach (string s in ids.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                list.Add(int.Parse(s.Trim()).ToString());
            // An input with no ids yields "0", so the IN list is never empty and matches only an
            // AdminID of 0.
            return list.Count > 0 ? string.Join(",", list.ToArray()) : "0";
        }

        /// <summary>
        /// 按条件删除记录
        /// </summary>
        /// <param name="where">条件语句</param>
        /// <param name="b">true真实删除 false更改删除</param>
        /// <returns>成功行数</returns>
        public int DelAdmin(string where, bool b)
        {
            int k = 0;
            if (b)
            {
                k = DbHelper.ExecuteSql("delete from obsalia_Admin where 1=1 " + where);
            }
            else
            {
                k = DbHelper.ExecuteSql("update obsalia_Admin set IsDel=1 where 1=1 " + where);
            }
            return k;
        }
        #endregion

        #region 获得记录列表DataReader方式读取 -public SqlDataReader GetList(int curpage, int pagesize, string where, string orderid, int IsDel)
        /// <summary>
        /// 函数功能：获得多条数据列表DataReader方式读取
        /// </summary>
        public SqlDataReader GetList(int curpage, int pagesize, string where, string orderid, int IsDel)
        {
            // The values array fills the format placeholders: {0} page size, {1} rows to skip, {2}
            // raw where fragment, {3} raw order fragment, {4} IsDel. The where fragment follows
            // the IsDel value with nothing in between, so it must start with whitespace and "and".
            // The order fragment comes last and must hold its own "order by" clause.
            StringBuilder strSql = new StringBuilder();
            string[] values = { pagesize.ToString(), ((curpage - 1) * pagesize).ToString(), where, orderid, IsDel.ToString() };

            // Page 1 just takes the first pagesize rows, with no subquery.
            if (curpage == 1)
                strSql.AppendFormat(@"select Top {0} [UserName],[Password],[GroupGrades],[GroupSet],[LoginTime],[LoginIP],[LoginNum],[IsLock],[addDate],[editDate],[AdminID] from obsalia_Admin where IsDel={4}{2}{3}", values);
            else
            {
                // Later pages skip (curpage-1)*pagesize rows by excluding their AdminIDs. For
                // example, page 3 of size 10 selects the top 10 rows whose AdminID is not among
                // the top 20 under the same filter and order. The subquery repeats that same
                // filter and order, because otherwise it would skip a different set of rows.
                strSql.AppendFormat(@"select top {0} [UserName],[Password],[GroupGrades],[GroupSet],[LoginTime],[LoginIP],[LoginNum],[IsLock],[addDate],[editDate],[AdminID] from obsalia_Admin where AdminID not in(select top {1} AdminID from obsalia_Admin where IsDel={4}{2}{3}) and IsDel={4}{2}{3}", values);
            }
            // The reader is returned open, and the caller owns it and must dispose it.
            return DbHelper.ExecuteReader(strSql.ToString());
        }
        #endregion

        #region 获得记录列表DataTable方式读取 -public DataTable GetDataTable(int curpage, int pagesize, string where, string orderid, int IsDel)
        /// <summary>
        /// 函数功能：获得多条数据列表DataTable方式读取
        /// </summary>
        public DataTable GetDataTable(int curpage, int pagesize, string where, string orderid, int IsDel)
        {
            StringBuilder strSql = new StringBuilder();
            string[] values = { pagesize.ToString(), ((curpage - 1) * pagesize).ToString(), where, orderid, IsDel.ToString() };

            if (curpage == 1)
                strSql.AppendFormat(@"select Top {0} [UserName],[Password],[GroupGrades],[GroupSet],[LoginTime],[LoginIP],[LoginNum],[IsLock],[addDate],[editDate],[AdminID] from obsalia_Admin where IsDel={4}{2}{3}", values);
            else
            {
                strSql.AppendFormat(@"select top {0} [UserName],[Password],[GroupGrades],[GroupSet],[LoginTime],[LoginIP],[LoginNum],[IsLock],[addDate],[editDate],[AdminID] from obsalia_Admin where AdminID not in(select top {1} AdminID from obsalia_Admin where IsDel={4}{2}{3}) and IsDel={4}{2}{3}", values);
            }
            return DbHelper.ExecuteDateTable(strSql.ToString());
        }
        #endregion

        #region 获得总记录数 -public int GetCount(string where)
        /// <summary>
        /// 查询符合条件的记录总数
        /// </summary>
        /// <param name="where">传入的条件</param>
        /// <returns>返回int型记录条数</returns>
        public int GetCount(string where)
        {
            // Counts only rows with IsDel=0. where is appended with no space after the 0, so a
            // non-empty fragment must begin with a space, for example " and IsLock=0".
            string sql = "select count(*) from obsalia_Admin where IsDel=0" + where;
            object o = DbHelper.ExecuteScalar(sql);
            if (o == DBNull.Value)
                return 0;
            else
                return Convert.ToInt32(o);
        }
        #endregion

        #region 最大记录的ID -public int GetMaxID()
        /// <summary>
        /// 最大记录的ID
        /// </summary>
        /// <returns>返回最大ID</returns>
        public int GetMaxID()
        {
            // Includes soft-deleted rows. An empty table makes MAX return NULL, which is mapped to
            // 0.
            object o = DbHelper.ExecuteScalar("select max(AdminID) from Obsalia_Admin");
            if (o == DBNull.Value)
                return 0;
            else
                return Convert.ToInt32(o);
        }
        #endregion

        #region 返回指定ID的值 - public object GetValue(string name, int id)
        /// <summary>
        /// 返回指定ID的值
        /// </summary>
        /// <param name="name">列名</param>
        /// <param name="id">根据的ID</param>
        /// <returns>返回值</returns>
        public object GetValue(string name, int id)
        {
            // name is spliced in as a column list or expression, and id is concatenated as an
            // integer literal. A NULL column value comes back as an empty string instead of
            // DBNull.
            object o = DbHelper.ExecuteScalar("select " + name + " from Obsalia_Admin where AdminID=" + id);
            if (o == DBNull.Value)
                return "";
            else
                return o;
        }
        #endregion

        #region 获得记录列表SP方式读取 -public SqlDataReader GetList(int curpage, int pagesize, string where, string orderid, int IsDel, int DescOrAsc)
        /// <summary>
        /// 函数功能：获得多条数据列表SP方式读取
        /// </summary>
        public SqlDataReader GetList(int curpage, int pagesize, string where, string orderid, int IsDel, int DescOrAsc)
        {
            SqlParameter[] parameters = { 
									   new SqlParameter("@curpage", SqlDbType.Int),
									   new SqlParameter("@pagesize", SqlDbType.Int),
									   new SqlParameter("@where", SqlDbType.VarChar),
									   new SqlParameter("@orderid", SqlDbType.VarChar),
									   new SqlParameter("@IsDel", SqlDbType.Int),
									   new SqlParameter("@DescOrAsc", SqlDbType.Int) };
            parameters[0].Value = curpage;
            parameters[1].Value = pagesize;
            parameters[2].Value = where;
            parameters[3].Value = orderid;
            parameters[4].Value = IsDel;
            parameters[5].Value = DescOrAsc;
            return DbHelper.ExecuteReaderSP("obsalia_GetAdminListByID", parameters);
        }
        #endregion
        #endregion
    }
}

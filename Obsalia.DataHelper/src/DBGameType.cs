/*
 * Data access for the obsalia_GameType table, implementing IGameType by turning M_GameType models
 * and caller-supplied SQL fragments into statements run through DbHelper. Inserts and single-field
 * updates bind values as SqlParameters, while bulk updates, deletes, counts and paging splice
 * caller text and numbers straight into the SQL string. Rows come back as M_GameType models, open
 * SqlDataReaders, a DataTable or scalars. No state is kept between calls, so methods can be used
 * in any order. GetModel closes its own reader; readers returned by GetList are left to the
 * caller.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Globalization;
using System.Data;
using System.Data.SqlClient;//引入操作SQLSERVER数据库类
using Obsalia.Model;
using Obsalia.IDAL;//引入接口

namespace Obsalia.DataHelper
{
	/// <summary>
	/// 数据访问类:DBGameType
	/// </summary>
	public class DBGameType : IGameType
	{
		
		#region  成员方法
        
        /// <summary>
        /// 根据参数新增或更新数据对象
        /// </summary>
        /// <param name="model">数据对象</param>
        /// <param name="b">true-新增,false-更新</param>
        public int AddOrUpGameType(M_GameType model,bool b)
        {
            // One array serves both branches, so its order matters: indexes 0 to 7 are filled
            // below. The insert text references only the first seven names, and the update uses
            // @GameTypeID as its key.
            SqlParameter[] commandParameters ={
                                                  new SqlParameter("@classname", SqlDbType.NVarChar,50),
                                                  new SqlParameter("@Num", SqlDbType.Int,4),
                                                  new SqlParameter("@OrderID", SqlDbType.Int,4),
                                                  new SqlParameter("@classMsg", SqlDbType.NVarChar,50),
                                                  new SqlParameter("@IsDel", SqlDbType.Bit,1),
                                                  new SqlParameter("@AddDate", SqlDbType.DateTime),
                                                  new SqlParameter("@classDir", SqlDbType.NVarChar,50),
                                                  new SqlParameter("@GameTypeID", SqlDbType.Int,4)};
            commandParameters[0].Value = model.classname;
            commandParameters[1].Value = model.Num;
            commandParameters[2].Value = model.OrderID;
            commandParameters[3].Value = model.classMsg;
            commandParameters[4].Value = model.IsDel;
            commandParameters[5].Value = model.AddDate;
            commandParameters[6].Value = model.classDir;
            commandParameters[7].Value = model.GameTypeID;
            if (b)
            {
                // Appending select SCOPE_IDENTITY() returns the identity created by this insert in
                // the same batch; Convert.ToInt32 turns that numeric result into an int and writes
                // it back onto the caller's model.
                model.GameTypeID = Convert.ToInt32(DbHelper.ExecuteScalar("insert into obsalia_GameType([classname],[Num],[OrderID],[classMsg],[IsDel],[AddDate],[classDir]) " +
                    "values(@classname,@Num,@OrderID,@classMsg,@IsDel,@AddDate,@classDir);select SCOPE_IDENTITY()", commandParameters));
            }
            else
            {
                // The affected-row count is discarded, so updating a key with no matching row
                // still returns the key passed in, e.g. 5 comes back as 5.
                DbHelper.ExecuteSql("update obsalia_GameType set [classname]=@classname,[Num]=@Num,[OrderID]=@OrderID,[classMsg]=@classMsg,[IsDel]=@IsDel,[AddDate]=@AddDate,"
                                 + "[classDir]=@classDir where [GameTypeID]=@GameTypeID", commandParameters);
            }
            return model.GameTypeID;
        }
        
        /// <summary>
        /// 根据参数更新数据对象
        /// </summary>
        /// <param name="StrValue">参数列表</param>
        /// <param name="ID">数据对象ID</param>
        public int UpDateGameType(List<string> StrValue, int ID)
        {
            // Each list entry must be a complete assignment; ["[Num]=3","[OrderID]=1"] with ID 7
            // becomes "update obsalia_GameType set [Num]=3,[OrderID]=1 where GameTypeID=7". An
            // empty list leaves nothing between set and where, which is not valid SQL.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("update obsalia_GameType set ");
            for (int i = 0; i < StrValue.Count; i++)
            {
                strSql.Append(StrValue[i].ToString());
                // A comma goes after every entry but the last, so no trailing separator reaches
                // the where clause.
                if (i < StrValue.Count - 1)
                    strSql.Append(",");
            }
            strSql.Append(" where GameTypeID=");
            strSql.Append(ID.ToString());
            // The value from DbHelper.ExecuteSql is passed straight back to the caller.
            return DbHelper.ExecuteSql(strSql.ToString());
        }
        
        /// <summary>
        /// 根据参数更新数据对象
        /// </summary>
        /// <param name="StrValue">参数列表</param>
        /// <param name="IDs">数据对象ID列表</param>
        public int UpDateGameType(List<string> StrValue, string IDs)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("update obsalia_GameType set ");
            for (int i = 0; i < StrValue.Count; i++)
            {
                strSql.Append(StrValue[i].ToString());
                if (i < StrValue.Count - 1)
                    strSql.Append(",");
            }
            // The ID list is rebuilt by ToIdList before splicing, so " 3, 5,,8" becomes
            // "in(3,5,8)".
            strSql.Append(" where GameTypeID in(");
            strSql.Append(ToIdList(IDs));
            strSql.Append(")");
            return DbHelper.ExecuteSql(strSql.ToString());
        }

        /// <summary>
        /// 将逗号分隔的ID列表规范为整数列表
        /// </summary>
        /// <param name="ids">ID列表</param>
        private static string ToIdList(string ids)
        {
            // Splits on commas, drops empty pieces, trims each one and reparses it as an int in
            // invariant culture; "1, 02,,3" comes out as "1,2,3". A piece that is not an integer
            // throws FormatException, one outside the Int32 range throws OverflowException, and a
            // null input fails at Split.
            StringBuilder sb = new StringBuilder();
            foreach (string part in ids.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                // The separator is written before every number except the first.
                if (sb.Length > 0)
                    sb.Append(",");
                sb.Append(int.Parse(part.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture));
            }
            // With no numbers at all, "0" is returned so that in() is never empty; the statement
            // then matches only a row whose key is 0.
            return sb.Length > 0 ? sb.ToString() : "0";
        }
        
        /// <summary>
        /// 更新多个字段
        /// </summary>
        /// <param name="strvalue">参数</param>
        /// <param name="ziduan">条件字段</param>
        /// <param name="id">条件值</param>
        public int UpDateGameType(string strvalue, string ziduan,object id)
        {
            // strvalue becomes the set clause and ziduan the column name in the where, and only
            // the comparison value is bound as @id. For example ("[Num]=0", "classDir", "abc")
            // gives "update obsalia_GameType set [Num]=0 where classDir=@id", and every matching
            // row is updated when the column is not unique.
            return DbHelper.ExecuteSql(string.Format("update obsalia_GameType set {0} where {1}=@id", strvalue,ziduan), new SqlParameter("@id", id));
        }
        
        /// <summary>
        /// 根据ID获取数据实体
        /// </summary>
        /// <param name="id">数据对象ID</param>
        /// <returns>数据对象</returns>
        public M_GameType GetModel(int id)
        {
            // Reads at most one row by key and returns null when none matches.
            SqlParameter commandParameters = new SqlParameter("@id", SqlDbType.Int);
            commandParameters.Value = id;
            M_GameType model = new M_GameType();
            string sql = "select [classname],[Num],[OrderID],[classMsg],[IsDel],[AddDate],[classDir],[GameTypeID] from obsalia_GameType where GameTypeID=@id";
            SqlDataReader dr = DbHelper.ExecuteReader(sql, commandParameters);
            if(dr.Read())
            {
                model.classname = Convert.ToString(dr["classname"]);
                // This method converts through DbHelper.ToInt, ToBool and ToDate, while both
                // SetModel overloads use Convert directly.
                model.Num = DbHelper.ToInt(dr["Num"]);
                model.OrderID = DbHelper.ToInt(dr["OrderID"]);
                model.classMsg = Convert.ToString(dr["classMsg"]);
                model.IsDel = DbHelper.ToBool(dr["IsDel"]);
                model.AddDate = DbHelper.ToDate(dr["AddDate"]);
                model.classDir = Convert.ToString(dr["classDir"]);
                model.GameTypeID = DbHelper.ToInt(dr["GameTypeID"]);
                // Both branches close and dispose the reader before returning.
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
        
        /// <summary>
        /// 根据SqlDataReader装载数据实例
        /// </summary>
        /// <param name="dr">SqlDataReader</param>
        /// <returns>数据对象</returns>
        public M_GameType SetModel(SqlDataReader dr)
        {
            // The caller must already have called Read() on the reader and remains its owner;
            // nothing here advances or closes it. Convert.ToString maps a NULL text column to "",
            // but Convert.ToInt32, ToBoolean and ToDateTime throw InvalidCastException on DBNull,
            // so those columns must hold values.
            M_GameType Model = new M_GameType();
            Model.classname = Convert.ToString(dr["classname"]);
            Model.Num = Convert.ToInt32(dr["Num"]);
            Model.OrderID = Convert.ToInt32(dr["OrderID"]);
            Model.classMsg = Convert.ToString(dr["classMsg"]);
            Model.IsDel = Convert.ToBoolean(dr["IsDel"]);
            Model.AddDate = Convert.ToDateTime(dr["AddDate"]);
            Model.classDir = Convert.ToString(dr["classDir"]);
            Model.GameTypeID = Convert.ToInt32(dr["GameTypeID"]);
            return Model;
        }
        /// <summary>
        /// 根据DataRow装载数据实例
        /// </summary>
        /// <param name="dr">表格行</param>
        /// <returns>数据对象</returns>
        public M_GameType SetModel(DataRow dr)
        {
            // Same column mapping as the reader overload, applied to a row already held in memory,
            // with the same DBNull rules.
            M_GameType Model = new M_GameType();
            Model.classname = Convert.ToString(dr["classname"]);
            Model.Num = Convert.ToInt32(dr["Num"]);
            Model.OrderID = Convert.ToInt32(dr["OrderID"]);
            Model.classMsg = Convert.ToString(dr["classMsg"]);
            Model.IsDel = Convert.ToBoolean(dr["IsDel"]);
            Model.AddDate = Convert.ToDateTime(dr["AddDate"]);
            Model.classDir = Convert.ToString(dr["classDir"]);
            Model.GameTypeID = Convert.ToInt32(dr["GameTypeID"]);
            return Model;
        }
        /// <summary>
        /// 删除数据对象
        /// </summary>
        /// <param name="ids">数据对象主键</param>
        /// <param name="b">true-单个主键,false-主键列表</param>
        /// <param name="isdel">true-彻底删除,false-标记删除</param>
        public int DelGameType(string ids, bool b, bool isdel)
        {
            // b picks one key or a comma list, and isdel picks a physical delete or setting
            // IsDel=1. In the single-key branches @IDS is a VarChar compared with the int key, so
            // SQL Server converts it, e.g. "12" to 12. The list branches splice the normalized
            // list into the text and leave @IDS unreferenced.
            int n = 0;
            SqlParameter commandParameters = new SqlParameter("@IDS", SqlDbType.VarChar);
            commandParameters.Value = ids;
            if (isdel)
            {
                if (b)
                {
                    n = DbHelper.ExecuteSql("delete from obsalia_GameType where GameTypeID=@IDS", commandParameters);
                }
                else
                {
                    n = DbHelper.ExecuteSql("delete from obsalia_GameType where GameTypeID in(" + ToIdList(ids) + ")", commandParameters);
                }
            }
            else
            {
                if (b)
                {
                    n = DbHelper.ExecuteSql("update obsalia_GameType set IsDel=1 where GameTypeID=@IDS", commandParameters);
                }
                else
                {
                    n = DbHelper.ExecuteSql("update obsalia_GameType set IsDel=1 where GameTypeID in(" + ToIdList(ids) + ")", commandParameters);
                }
            }
            return n;
        }
        /// <summary>
        /// 删除数据对象
        /// </summary>
        /// <param name="where">数据对象条件语句</param>
        /// <param name="b">true-彻底删除,false-标记删除</param>
        public int DelGameType(string where,bool b)
        {
            // The fixed "1=1 " lets callers append fragments such as "and Num=0"; an empty where
            // applies the delete or soft delete to every row in the table.
            int n = 0;
            if (b)
            {
                n = DbHelper.ExecuteSql("delete from obsalia_GameType where 1=1 " + where);
            }
            else
            {
                n = DbHelper.ExecuteSql("update obsalia_GameType set IsDel=1 where 1=1 " + where);
            }
            return n;
        }
        /// <summary>
        /// 根据分页获取列表
        /// </summary>
        /// <param name="curpage">第几页</param>
        /// <param name="pagesize">页大小</param>
        /// <param name="where">查询条件（注意： 不要加where）</param>
        /// <returns></returns>
        public SqlDataReader GetList(int curpage, int pagesize, string where, string orderid, int IsDel)
        {
            // Format slots: {0} page size, {1} rows to skip, {2} where fragment, {3} order
            // fragment, {4} IsDel. For curpage 3 and pagesize 10, {1} is 20, so the page is the
            // top 10 rows whose keys are not in the first 20 matching rows. The filter and order
            // text go into both the subquery and the outer query so that the skipped rows and the
            // page are chosen the same way. Text in where must start with " and", and orderid must
            // be an "order by" clause or empty.
            StringBuilder strSql = new StringBuilder();
            string[] paras ={ pagesize.ToString(), ((curpage - 1) * pagesize).ToString(), where, orderid, IsDel.ToString() };

            // Page 1 skips nothing, so the not in subquery is left out.
            if (curpage == 1)
                strSql.AppendFormat("select Top {0} [classname],[Num],[OrderID],[classMsg],[IsDel],[AddDate],[classDir],[GameTypeID] from obsalia_GameType where IsDel={4}{2}{3}", paras);
            else
            {
                strSql.AppendFormat("select top {0} [classname],[Num],[OrderID],[classMsg],[IsDel],[AddDate],[classDir],[GameTypeID] from obsalia_GameType where GameTypeID not in(select top {1} GameTypeID from obsalia_GameType where IsDel={4}{2}{3}) and IsDel={4}{2}{3}", paras);
            }
            // The reader is returned open, and the caller must close it.
            return DbHelper.ExecuteReader(strSql.ToString());
        }
        /// <summary>
        /// 根据分页获取列表
        /// </summary>
        /// <param name="curpage">第几页</param>
        /// <param name="pagesize">页大小</param>
        /// <param name="where">查询条件（注意： 不要加where）</param>
        /// <returns></returns>
        public DataTable GetDataTable(int curpage, int pagesize, string where, string orderid, int IsDel)
        {
            // Builds exactly the same paging SQL as the reader version but returns the rows as a
            // DataTable.
            StringBuilder strSql = new StringBuilder();
            string[] paras ={ pagesize.ToString(), ((curpage - 1) * pagesize).ToString(), where, orderid, IsDel.ToString() };

            if (curpage == 1)
                strSql.AppendFormat("select Top {0} [classname],[Num],[OrderID],[classMsg],[IsDel],[AddDate],[classDir],[GameTypeID] from obsalia_GameType where IsDel={4}{2}{3}", paras);
            else
            {
                strSql.AppendFormat("select top {0} [classname],[Num],[OrderID],[classMsg],[IsDel],[AddDate],[classDir],[GameTypeID] from obsalia_GameType where GameTypeID not in(select top {1} GameTypeID from obsalia_GameType where IsDel={4}{2}{3}) and IsDel={4}{2}{3}", paras);
            }
            return DbHelper.ExecuteDateTable(strSql.ToString());
        }
        /// <summary>
        /// 根据条件获取记录总数
        /// </summary>
        /// <param name="where">条件（注意：不要加where)</param>
        /// <returns></returns>
        public int GetCount(string where)
        {
            // Counts only rows with IsDel=0. where is appended with no space, so it must begin
            // with one, as in " and Num>0".
            string strSql = "select count(*) from obsalia_GameType where IsDel=0" + @where;
            object obj = DbHelper.ExecuteScalar(strSql);
            if (obj == DBNull.Value)
                return 0;
            else
                return Convert.ToInt32(obj);
        }
        /// <summary>
        /// 获得最大编号
        /// </summary>
        /// <returns></returns>
        public int GetMaxID()
        {
            // Counts soft-deleted rows too; on an empty table max() is NULL, which comes back as
            // DBNull and is returned as 0.
            object obj = DbHelper.ExecuteScalar("select max(GameTypeID) from Obsalia_GameType");
            if (obj == DBNull.Value)
                return 0;
            else
                return Convert.ToInt32(obj);
        }
        /// <summary>
        /// 获取指定id的某个字段值
        /// </summary>
        /// <param name="name">字段</param>
        /// <param name="id">数据对象id</param>
        public object GetValue(string name, int id)
        {
            // name is spliced in as the select expression and id as an integer literal; a NULL
            // value comes back as "" instead of DBNull.
            object obj = DbHelper.ExecuteScalar("select " + name + " from Obsalia_GameType where GameTypeID=" + id);
            if (obj == DBNull.Value)
                return "";
            else
                return obj;
        }
        /// <summary>
        /// 使用存储过程获取列表
        /// </summary>
        /// <param name="curpage">第几页</param>
        /// <param name="pagesize">页大小</param>
        /// <param name="where">查询条件（注意： 不要加where）</param>
        /// <returns></returns>
        public SqlDataReader GetList(int curpage, int pagesize, string where, string orderid, int IsDel, int DescOrAsc)
        {
            // The paging work moves into the stored procedure obsalia_GetGameTypeListByID, with
            // DescOrAsc passed through alongside the same inputs as the text-based GetList. where
            // and orderid are sent as VarChar values rather than spliced into SQL here.
            SqlParameter[] commandParameters ={
                                                  new SqlParameter("@curpage", SqlDbType.Int,4),
                                                  new SqlParameter("@pagesize", SqlDbType.Int,4),
                                                  new SqlParameter("@where", SqlDbType.VarChar),
                                                  new SqlParameter("@orderid", SqlDbType.VarChar),
                                                  new SqlParameter("@IsDel", SqlDbType.Int,4),
                                                  new SqlParameter("@DescOrAsc",SqlDbType.Int,4)};
            // Values are assigned by position, so these indexes must follow the declaration order
            // above.
            commandParameters[0].Value = curpage;
            commandParameters[1].Value = pagesize;
            commandParameters[2].Value = where;
            commandParameters[3].Value = orderid;
            commandParameters[4].Value = IsDel;
            commandParameters[5].Value = DescOrAsc;
            // As with the other GetList, the caller must close the returned reader.
            return DbHelper.ExecuteReaderSP("obsalia_GetGameTypeListByID", commandParameters);
        }  
		#endregion
	}
}

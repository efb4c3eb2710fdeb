/*
 * Reads and writes rows of the Yao_gamekaifu table for IYao_gamekaifu, building SQL text and
 * running it through DbHelper. Writes either bind model fields as positional OleDb parameters or
 * splice caller-supplied SET fragments, WHERE fragments and normalized id lists into the
 * statement. After an insert, the new id is read back with a separate max(id) query. Reads map
 * columns onto M_Yao_gamekaifu, and paging is done with TOP plus a NOT IN subquery that skips
 * earlier rows. GetList returns an open reader that the caller must close to release its
 * connection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.OleDb;
using Obsalia.IDAL;
using Obsalia.DataHelperAccess;
using Obsalia.Model;

namespace Obsalia.DataHelperAccess
{
    public class DBYao_gamekaifu : Obsalia.IDAL.IYao_gamekaifu
    {
        /// <summary>
        /// 增加或者修改
        /// </summary>
        /// <param name="model"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public int AddOrUpYao_gamekaifu(Obsalia.Model.M_Yao_gamekaifu model, bool b)
        {
            // The order of this array decides binding, because OleDb matches parameters by
            // position. @id sits last so that it lines up with the update's trailing WHERE
            // placeholder, after the seven SET placeholders. The insert statement uses only the
            // first seven.
            OleDbParameter[] ps ={
                new OleDbParameter("@gamename",OleDbType.VarWChar),
               
				new OleDbParameter("@kfmc",OleDbType.VarWChar),
				new OleDbParameter("@kftime",OleDbType.VarChar,50),
				new OleDbParameter("@kfurl",OleDbType.VarChar,200),
				new OleDbParameter("@kfzt",OleDbType.VarChar,200),
				new OleDbParameter("@kfczurl",OleDbType.VarChar,200),
				new OleDbParameter("@czjl",OleDbType.VarWChar),
				new OleDbParameter("@id",OleDbType.Integer)};

            ps[0].Value = model.gamename;
            ps[1].Value = model.kfmc;
            ps[2].Value = model.kftime;
            ps[3].Value = model.kfurl;
            ps[4].Value = model.kfzt;
            ps[5].Value = model.kfczurl;
            ps[6].Value = model.czjl;
            ps[7].Value = model.id;
            if (b)
            {
                DbHelper.ExecuteSql("insert into Yao_gamekaifu([gamename],[kfmc],[kftime],[kfurl],[kfzt],[kfczurl],[czjl]) values(@gamename,@kfmc,@kftime,@kfurl,@kfzt,@kfczurl,@czjl)", ps);
                // The inserted row's id is taken as the table's current max(id), queried on a
                // separate connection after the insert completes.
                model.id = GetMaxID();
            }
            else
            {
                DbHelper.ExecuteSql("update Yao_gamekaifu set [gamename]=@gamename,[kfmc]=@kfmc,[kftime]=@kftime,[kfurl]=@kfurl,[kfzt]=@kfzt,[kfczurl]=@kfczurl,[czjl]=@czjl where [id]=@id", ps);
            }
            // Returns the row id in both branches, not the affected row count. For an update this
            // is simply the id the caller passed in.
            return model.id;
        }

        /// <summary>
        /// 修改字段值
        /// </summary>
        /// <param name="StrValue"></param>
        /// <param name="ID"></param>
        /// <returns></returns>
        public int UpDateYao_gamekaifu(List<string> StrValue, int ID)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("update Yao_gamekaifu set ");
            // Each entry must be a complete "column=value" fragment, and the entries are joined
            // with commas. For example ["a=1","b='x'"] with ID 5 becomes "update Yao_gamekaifu set
            // a=1,b='x' where id=5". An empty list leaves nothing between set and where.
            for (int i = 0; i < StrValue.Count; i++)
            {
                sb.Append(StrValue[i].ToString());
                if (i < StrValue.Count - 1)
                {
                    sb.Append(",");
                }
            }
            sb.Append(" where id=");
            sb.Append(ID.ToString());
            return DbHelper.ExecuteSql(sb.ToString());
        }

        /// <summary>
        /// 批量修改
        /// </summary>
        /// <param name="StrValue"></param>
        /// <param name="IDs"></param>
        /// <returns></returns>
        public int UpDateYao_gamekaifu(List<string> StrValue, string IDs)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("update Yao_gamekaifu set ");
            for (int i = 0; i < StrValue.Count; i++)
            {
                sb.Append(StrValue[i].ToString());
                if (i < StrValue.Count - 1)
                {
                    sb.Append(",");
                }
            }
            sb.Append(" where id in(");
            // ToIdList parses each id as an int before any SQL runs, so "3, 7" becomes "in(3,7)".
            // A non-numeric entry throws FormatException and nothing is updated.
            sb.Append(ToIdList(IDs));
            sb.Append(")");
            return DbHelper.ExecuteSql(sb.ToString());
        }

        /// <summary>
        /// 修改字段值
        /// </summary>
        /// <param name="strvalue"></param>
        /// <param name="ziduan"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        public int UpDateYao_gamekaifu(string strvalue, string ziduan, object id)
        {
            // strvalue becomes the whole SET clause and ziduan the column name tested in WHERE.
            // Only id is bound as a parameter. The result is the affected row count.
            return DbHelper.ExecuteSql(string.Format("update Yao_gamekaifu set {0} where {1}=@id", strvalue, ziduan), new OleDbParameter("@id", id));
        }

        /// <summary>
        /// 获取M_Yao_gamekaifu实体
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public Obsalia.Model.M_Yao_gamekaifu GetModel(int id)
        {
            OleDbParameter p = new OleDbParameter("@id", OleDbType.Integer);
            p.Value = id;
            M_Yao_gamekaifu model = new M_Yao_gamekaifu();
            string strSql = "select [gamename],[kfmc],[kftime],[kfurl],[kfzt],[kfczurl],[czjl],[id] from Yao_gamekaifu where id=@id";
            // The reader owns an open connection, so it is closed and disposed on both the found
            // and the not-found paths.
            IDataReader dr = DbHelper.ExecuteReader(strSql, p);
            if (dr.Read())
            {
                // Convert.ToString turns a NULL cell into an empty string, so text fields are
                // never null on a loaded model.
                model.gamename = Convert.ToString(dr["gamename"]);
                model.kfmc = Convert.ToString(dr["kfmc"]);
                model.kftime = Convert.ToString(dr["kftime"]);
                model.kfurl = Convert.ToString(dr["kfurl"]);
                model.kfzt = Convert.ToString(dr["kfzt"]);
                model.kfczurl = Convert.ToString(dr["kfczurl"]);
                model.czjl = Convert.ToString(dr["czjl"]);
                model.id = DbHelper.ToInt(dr["id"]);

                dr.Close();
                dr.Dispose();
                return model;
            }
            dr.Close();
            dr.Dispose();
            // Returns null rather than an empty model when no row has the given id.
            return null;
        }
        /// <summary>
        /// Maps the reader's current row, so the caller must already have called Read and keeps
        /// ownership of the reader. Unlike the DataRow overload, the id here uses Convert.ToInt32,
        /// which throws on a NULL id instead of giving 0.
        /// </summary>
        public Obsalia.Model.M_Yao_gamekaifu SetModel(IDataReader dr)
        {
            M_Yao_gamekaifu model = new M_Yao_gamekaifu();
            model.gamename = Convert.ToString(dr["gamename"]);
            model.kfmc = Convert.ToString(dr["kfmc"]);
            model.kftime = Convert.ToString(dr["kftime"]);
            model.kfurl = Convert.ToString(dr["kfurl"]);
            model.kfzt = Convert.ToString(dr["kfzt"]);
            model.kfczurl = Convert.ToString(dr["kfczurl"]);
            model.czjl = Convert.ToString(dr["czjl"]);
            model.id = Convert.ToInt32(dr["id"]);

            return model;
        }
        public Obsalia.Model.M_Yao_gamekaifu SetModel(DataRow dr)
        {
            M_Yao_gamekaifu model = new M_Yao_gamekaifu();
            model.gamename = Convert.ToString(dr["gamename"]);
            model.kfmc = Convert.ToString(dr["kfmc"]);
            model.kftime = Convert.ToString(dr["kftime"]);
            model.kfurl = Convert.ToString(dr["kfurl"]);
            model.kfzt = Convert.ToString(dr["kfzt"]);
            model.kfczurl = Convert.ToString(dr["kfczurl"]);
            model.czjl = Convert.ToString(dr["czjl"]);
            // A NULL or unconvertible id becomes 0 through DbHelper.ToInt.
            model.id = DbHelper.ToInt(dr["id"]);
            return model;
        }
        /// <summary>
        /// 删除M_Yao_gamekaifu
        /// </summary>
        /// <param name="ids"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public int DelYao_gamekaifu(string ids, bool b, bool isdel)
        {
            int i = 0;
            OleDbParameter p = new OleDbParameter("@IDS", OleDbType.VarChar);
            p.Value = ids;
            // With b true, ids is one id bound as a VarChar parameter. Otherwise ids is a
            // comma-separated list, normalized by ToIdList and written into the IN clause.
            if (b)
            {
                    i = DbHelper.ExecuteSql("delete from Yao_gamekaifu where id=@IDS", p);
            }
            else
            {
                    i = DbHelper.ExecuteSql("delete from Yao_gamekaifu where id in(" + ToIdList(ids) + ")", p);
            }
            return i;
        }
        /// <summary>
        /// Trims and reparses every comma-separated part as an int, so "1, 02 ,3" gives "1,2,3". An
        /// empty string or a non-numeric part throws FormatException, and int overflow throws
        /// OverflowException.
        /// </summary>
        private static string ToIdList(string ids)
        {
            string[] parts = ids.Split(',');
            for (int k = 0; k < parts.Length; k++)
            {
                parts[k] = int.Parse(parts[k].Trim()).ToString();
            }
            return string.Join(",", parts);
        }

        /// <summary>
        /// 批量删除指定条件的数据  不组 恢复
        /// </summary>
        /// <param name="where"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public int DelYao_gamekaifu(string @where, bool b)
        {
            int i = 0;
                // The where text follows "1=1 " directly, so it should start with "and ...". An
                // empty where deletes every row in the table.
                i = DbHelper.ExecuteSql("delete from Yao_gamekaifu where 1=1 " + where);
            return i;
        }

       /// <summary>
        /// 获取返回SQLDataReader
        /// </summary>
        /// <param name="curpage">当前页数</param>
        /// <param name="pagesize">每页数量</param>
        /// <param name="where">条件 and....</param>
        /// <param name="orderid">排序 order by...</param>
        /// <returns></returns>
        public IDataReader GetList(int curpage, int pagesize, string @where, string orderid,int IsDel)
        {
            StringBuilder sb = new StringBuilder();
            // The format slots are {0} page size, {1} rows to skip, {2} the where text and {3} the
            // order text. Both text values are appended with no separator after "1=1", so they
            // must begin with " and" and " order by".
            object[] s = { pagesize, (curpage - 1) * pagesize, where, orderid,IsDel };
            if (curpage == 1)
            {

                sb.AppendFormat("select Top {0} [gamename],[kfmc],[kftime],[kfurl],[kfzt],[kfczurl],[czjl],[id] from Yao_gamekaifu where 1=1{2}{3}", s);
            }
            else
            {
                // Skips the first (curpage-1)*pagesize ids under the same filter and order, then
                // takes the next page. For page 3 with size 10, the subquery excludes the first 20
                // ids and the outer query takes 10.
                sb.AppendFormat("select top {0} [gamename],[kfmc],[kftime],[kfurl],[kfzt],[kfczurl],[czjl],[id] from Yao_gamekaifu where id not in(select top {1} id from Yao_gamekaifu where 1=1{2}{3}) and 1=1{2}{3}", s);
            }
            // The returned reader keeps its connection open until the caller closes it.
            return DbHelper.ExecuteReader(sb.ToString());
        }

        /// <summary>
        /// 获取返回DataTable
        /// </summary>
        /// <param name="curpage">当前页数</param>
        /// <param name="pagesize">每页数量</param>
        /// <param name="where">条件 and....</param>
        /// <param name="orderid">排序 order by...</param>
        /// <returns></returns>
        public DataTable GetDataTable(int curpage, int pagesize, string @where, string orderid,int IsDel)
        {
            StringBuilder sb = new StringBuilder();
            object[] s = { pagesize, (curpage - 1) * pagesize, where, orderid ,IsDel};
            if (curpage == 1)
            {
                    sb.AppendFormat("select Top {0} [gamename],[kfmc],[kftime],[kfurl],[kfzt],[kfczurl],[czjl],[id] from Yao_gamekaifu where 1=1{2}{3}", s);
                }
                else
                {
                    // Uses the same paging as GetList, but the rows are loaded into a DataTable,
                    // so the connection is already closed when this returns.
                    sb.AppendFormat("select top {0} [gamename],[kfmc],[kftime],[kfurl],[kfzt],[kfczurl],[czjl],[id] from Yao_gamekaifu where id not in(select top {1} id from Yao_gamekaifu where 1=1{2}{3}) and 1=1{2}{3}", s);
                }
            return DbHelper.ExecuteDateTable(sb.ToString());
        }

        /// <summary>
        /// 获取总数SQL
        /// </summary>
        /// <param name="where"></param>
        /// <returns></returns>
        public int GetCount(string @where)
        {
            // The filter is appended after "0=0" with no space, so it must start with " and".
            string strSql = "select count(*) from Yao_gamekaifu where 0=0" + @where;
            object obj = DbHelper.ExecuteScalar(strSql);
            if (obj == DBNull.Value)
            {
                return 0;
            }
            return Convert.ToInt32(obj);
        }

        /// <summary>
        /// 获取最大ID
        /// </summary>
        /// <returns></returns>
        public int GetMaxID()
        {
            object obj = DbHelper.ExecuteScalar("select max(id) from Yao_gamekaifu");
            // max(id) on an empty table is NULL, which arrives as DBNull and is reported as 0.
            if (obj == DBNull.Value)
            {
                return 0;
            }
            return Convert.ToInt32(obj);
        }

        /// <summary>
        /// 获取指定字段的值
        /// </summary>
        /// <param name="name"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        public object GetValue(string name, int id)
        {
            // name is spliced in as the selected column expression and id as a number literal.
            // When no row matches, ExecuteScalar returns null rather than DBNull, so null is
            // returned, while a NULL cell gives "".
            object obj = DbHelper.ExecuteScalar("select " + name + " from Yao_gamekaifu where id=" + id);
            if (obj == DBNull.Value)
            {
                return "";
            }
            return obj;
        }
    }
}

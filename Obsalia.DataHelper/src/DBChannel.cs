/*
 * Reads and writes rows of the obsalia_Channel table through the static DbHelper and maps them to
 * and from M_Channel. AddOrUpChannel writes a whole row, taking a new ID as GetMaxID() + 1 instead
 * of having the database generate it. GetModel and SetModel map the same sixteen columns back into
 * a model; GetModel opens and closes its own reader, while SetModel reads whatever row the
 * caller's reader is on. DelChannel either deletes rows or sets IsDel=1, and most queries filter
 * on IsDel to hide rows marked that way. A comma-separated ID list is expanded by BuildInList into
 * one parameter per ID.
 */
using System;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using Obsalia.IDAL;//接口
using Obsalia.Model;

namespace Obsalia.DataHelper//sqlserver模块
{
    /// <summary>
    /// 栏目数据表的定义和方法
    /// </summary>
    public class DBChannel : IChannel
    {
        public DBChannel()
        { }

        #region 重载方法

        /// <summary>
        /// 增加或者修改第一个字段
        /// </summary> 
        public int AddOrUpChannel(M_Channel model, bool b)
        {
            // On insert the new ID is computed before the parameters are filled, so parameters[14]
            // carries it. For example, a current max of 7 gives 8, and an empty table gives 1.
            if (b) model.ChannelID = GetMaxID() + 1;
            // addDate is absent from both the insert and the update statements, so neither path
            // writes or changes it.
            SqlParameter[] parameters = {                                                  
                    new SqlParameter("@ChannelName", SqlDbType.NVarChar),
                    new SqlParameter("@NameColor", SqlDbType.VarChar),
                    new SqlParameter("@Explain", SqlDbType.NVarChar),
                    new SqlParameter("@Keywords", SqlDbType.NVarChar),
                    new SqlParameter("@ChannelMode", SqlDbType.Int),
                    new SqlParameter("@TemplateID", SqlDbType.Int),
                    new SqlParameter("@ChannelDir", SqlDbType.VarChar),
                    new SqlParameter("@OpenType", SqlDbType.Bit),
                    new SqlParameter("@IsHide", SqlDbType.Bit),
                    new SqlParameter("@SmallName", SqlDbType.NVarChar),                
                    new SqlParameter("@IsClose", SqlDbType.Bit),
                    new SqlParameter("@IsDel", SqlDbType.Bit),
                    new SqlParameter("@eidtDate", SqlDbType.DateTime),
                    new SqlParameter("@CnlConfig", SqlDbType.NVarChar),  
                    new SqlParameter("@ChannelID", SqlDbType.Int)
              
                                          };
            // Values are matched to parameters by array index, so a new column needs its
            // declaration and its assignment kept in the same position.
            parameters[0].Value = model.ChannelName;
            parameters[1].Value = model.NameColor;
            parameters[2].Value = model.Explain;
            parameters[3].Value = model.Keywords;
            parameters[4].Value = model.ChannelMode;
            parameters[5].Value = model.TemplateID;
            parameters[6].Value = model.ChannelDir;
            parameters[7].Value = model.OpenType;
            parameters[8].Value = model.IsHide;
            parameters[9].Value = model.SmallName;
            parameters[10].Value = model.IsClose;
            parameters[11].Value = model.IsDel;
            parameters[12].Value = model.eidtDate;
            parameters[13].Value = model.CnlConfig;
            parameters[14].Value = model.ChannelID;
           
            if (b) //是增加判断ID为序号的最大值自增长
            { DbHelper.ExecuteSql("insert into obsalia_Channel([ChannelName],[NameColor],[Explain],[Keywords],[ChannelMode],[TemplateID],[ChannelDir],[OpenType],[IsHide],[SmallName],[IsClose],[IsDel],[eidtDate],CnlConfig,ChannelID) values(@ChannelName,@NameColor,@Explain,@Keywords,@ChannelMode,@TemplateID,@ChannelDir,@OpenType,@IsHide,@SmallName,@IsClose,@IsDel,@eidtDate,@CnlConfig,@ChannelID)", parameters); }
            else//否则修改数据
            { DbHelper.ExecuteSql("update obsalia_Channel set [ChannelName]=@ChannelName,[NameColor]=@NameColor,[Explain]=@Explain,[Keywords]=@Keywords,[ChannelMode]=@ChannelMode,[TemplateID]=@TemplateID,[ChannelDir]=@ChannelDir,[OpenType]=@OpenType,[IsHide]=@IsHide,[SmallName]=@SmallName,[IsClose]=@IsClose,[IsDel]=@IsDel,[eidtDate]=@eidtDate,CnlConfig=@CnlConfig where [ChannelID]=@ChannelID", parameters); }
            // On update this returns the caller's ChannelID whether or not a row matched, because
            // the ExecuteSql result is ignored.
            return model.ChannelID;//返回新增或者修改的ID
        }

        /// <summary>
        /// 修改以后调用返回影响的行数
        /// </summary>
        public int UpDateChannel(List<string>[] StrValue, int ID)
        {
            // Each StrValue[i] is a pair: element 0 is a column name spliced into the text, and
            // element 1 is bound as @Value i. For example, {"ChannelName","News"} and
            // {"IsHide","1"} with ID 5 give "update obsalia_Channel set ChannelName =
            // @Value0,IsHide = @Value1 where ChannelID=5". Every list needs at least two elements,
            // and the array needs at least one entry for the SET clause to have content.
            StringBuilder strSql = new StringBuilder();
            SqlParameter[] parameters = new SqlParameter[StrValue.Length];
            strSql.Append("update obsalia_Channel set ");
            for (int i = 0; i < StrValue.Length; i++)
            {
                strSql.Append(StrValue[i][0].ToString());
                strSql.Append(" = ");
                strSql.Append("@Value" + i);
                parameters[i] = new SqlParameter("@Value" + i, StrValue[i][1]);
                // A comma goes only between assignments, never after the last one.
                if (i < StrValue.Length - 1) strSql.Append(",");
            }
            strSql.Append(" where ChannelID=");
            strSql.Append(ID.ToString());
            return DbHelper.ExecuteSql(strSql.ToString(), parameters);
        }

        /// <summary>
        /// 修改以后调用返回影响的行数
        /// </summary>
        /// <param name="strvalue">修改的值</param>
        /// <param name="ziduan">修改的字段</param>
        /// <param name="id">条件</param>
        /// <returns></returns>
        public int UpDateChannel(string strvalue, string ziduan, object id)
        {
            // strvalue is a complete SET clause and ziduan the column compared with @id. A null id
            // is bound as DBNull, and under standard NULL comparison that matches no rows.
            SqlParameter parameter = new SqlParameter("@id", id ?? DBNull.Value);
            return DbHelper.ExecuteSql(string.Format("update obsalia_Channel set {0} where {1}=@id", strvalue, ziduan), parameter);
        }

        /// <summary>
        /// 根据id获得一个实体类信息
        /// </summary>
        public M_Channel GetModel(int id)
        {
            SqlParameter parameter = new SqlParameter("@id", SqlDbType.Int);
            parameter.Value = id;
            M_Channel model = new M_Channel();
            string cmdText = "select [ChannelName],[NameColor],[Explain],[Keywords],[ChannelMode],[TemplateID],[ChannelDir],[OpenType],[IsHide],[SmallName],[IsClose],[IsDel],[addDate],[eidtDate],CnlConfig,[ChannelID] from obsalia_Channel where ChannelID=@id";
            // The reader is closed and disposed in both branches, so callers get a detached model,
            // or null when no row has that ID.
            SqlDataReader dr = DbHelper.ExecuteReader(cmdText, parameter);
            // Only the first row is read, since the query selects a single ChannelID.
            if (dr.Read())
            {
                model.ChannelName = Convert.ToString(dr["ChannelName"]);
                model.NameColor = Convert.ToString(dr["NameColor"]);
                model.Explain = Convert.ToString(dr["Explain"]);
                model.Keywords = Convert.ToString(dr["Keywords"]);
                model.ChannelMode = Convert.ToInt32(dr["ChannelMode"]);
                model.TemplateID = Convert.ToInt32(dr["TemplateID"]);
                model.ChannelDir = Convert.ToString(dr["ChannelDir"]);
                model.OpenType = Convert.ToBoolean(dr["OpenType"]);
                model.IsHide = Convert.ToBoolean(dr["IsHide"]);
                model.SmallName = Convert.ToString(dr["SmallName"]);
                model.IsClose = Convert.ToBoolean(dr["IsClose"]);
                model.IsDel = Convert.ToBoolean(dr["IsDel"]);
                // Convert.ToString turns a NULL column into an empty string, but the Int32,
                // Boolean and DateTime conversions throw on DBNull, so those columns must be
                // non-NULL.
                model.addDate = Convert.ToDateTime(dr["addDate"]);
                model.eidtDate = Convert.ToDateTime(dr["eidtDate"]);
                model.CnlConfig = Convert.ToString(dr["CnlConfig"]);
                model.ChannelID = Convert.ToInt32(dr["ChannelID"]);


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
        /// 根据一个已经赋值的dr对象的实体属性数
        /// </summary>
        public M_Channel SetModel(SqlDataReader dr)
        {
            // Does not call Read or Close; the caller must already be on a row, and the reader
            // must expose all sixteen columns, as the queries in GetList do.
            M_Channel model = new M_Channel();
            model.ChannelName = Convert.ToString(dr["ChannelName"]);
            model.NameColor = Convert.ToString(dr["NameColor"]);
            model.Explain = Convert.ToString(dr["Explain"]);
            model.Keywords = Convert.ToString(dr["Keywords"]);
            model.ChannelMode = Convert.ToInt32(dr["ChannelMode"]);
            model.TemplateID = Convert.ToInt32(dr["TemplateID"]);
            model.ChannelDir = Convert.ToString(dr["ChannelDir"]);
            model.OpenType = Convert.ToBoolean(dr["OpenType"]);
            model.IsHide = Convert.ToBoolean(dr["IsHide"]);
            model.SmallName = Convert.ToString(dr["SmallName"]);
            model.IsClose = Convert.ToBoolean(dr["IsClose"]);
            model.IsDel = Convert.ToBoolean(dr["IsDel"]);
            model.addDate = Convert.ToDateTime(dr["addDate"]);
            model.eidtDate = Convert.ToDateTime(dr["eidtDate"]);
            model.CnlConfig = Convert.ToString(dr["CnlConfig"]);
            model.ChannelID = Convert.ToInt32(dr["ChannelID"]);

            return model;
        }
        #endregion

        /// <summary>
        /// 删除一列栏目
        /// </summary>
        public int DelChannel(string ids, bool b,bool isdel)
        {
            // isdel chooses between physical deletion and setting the IsDel flag, and b chooses
            // between a single ID and a comma-separated list. The ExecuteSql result is returned as
            // is.
            int i = 0;
            SqlParameter parameter = new SqlParameter("@IDS", SqlDbType.VarChar);
            parameter.Value = ids;
            if (isdel)
            {
                if (b)
                {
                    // The single ID is passed as text and compared with ChannelID on the server.
                    string cmdtext = "delete from obsalia_Channel where ChannelID=@IDS";
                    i = DbHelper.ExecuteSql(cmdtext, parameter);
                }
                else
                {
                    SqlParameter[] inParams;
                    // For example, "3, 5" becomes "in(@IDS0,@IDS1)" with the values "3" and "5".
                    string cmdtext = "delete from obsalia_Channel where ChannelID in(" + BuildInList(ids, out inParams) + ")";
                    i = DbHelper.ExecuteSql(cmdtext, inParams);
                }
            }
            else
            {
                if (b)
                {
                    string cmdtext = "update obsalia_Channel set IsDel=1 where ChannelID=@IDS";
                    i = DbHelper.ExecuteSql(cmdtext, parameter);
                }
                else
                {
                    SqlParameter[] inParams;
                    string cmdtext = "update obsalia_Channel set IsDel=1 where ChannelID in(" + BuildInList(ids, out inParams) + ")";
                    i = DbHelper.ExecuteSql(cmdtext, inParams);
                }
            }
            return i;
        }

        /// <summary>
        /// 把逗号分隔的ID拆成参数列表
        /// </summary>
        private static string BuildInList(string ids, out SqlParameter[] inParams)
        {
            // A null list is treated as "". Split still yields one element, so "" produces one
            // empty parameter, and "3,5," produces three, the last one empty.
            string[] idList = (ids ?? "").Split(',');
            string[] names = new string[idList.Length];
            inParams = new SqlParameter[idList.Length];
            for (int k = 0; k < idList.Length; k++)
            {
                names[k] = "@IDS" + k;
                inParams[k] = new SqlParameter(names[k], SqlDbType.VarChar);
                inParams[k].Value = idList[k].Trim();
            }
            return string.Join(",", names);
        }

        /// <summary>
        /// 根据限制条件返回栏目列表
        /// </summary>
        public SqlDataReader GetList(int curpage, int pagesize, string where, string orderid, int IsDel)
        {
            StringBuilder strSql = new StringBuilder();
            // Format slots: {0} page size, {1} rows to skip, {2} extra filter, {3} ordering text,
            // {4} IsDel value. For example, curpage 3 with pagesize 10 skips 20 rows and takes the
            // next 10 whose ChannelID is not among those 20. where must begin with a connective
            // such as " and ", because it follows IsDel={4} directly.
            string[] list = { pagesize.ToString(), ((curpage - 1) * pagesize).ToString(), where, orderid, IsDel.ToString() };
            // The first page skips nothing, so the NOT IN subquery is left out.
            if (curpage == 1) strSql.AppendFormat("select Top {0} [ChannelName],[NameColor],[Explain],[Keywords],[ChannelMode],[TemplateID],[ChannelDir],[OpenType],[IsHide],[SmallName],[IsClose],[IsDel],[addDate],[eidtDate],CnlConfig,[ChannelID] from obsalia_Channel where IsDel={4}{2}{3}", list);
            else
            {
                // The filter and ordering text appear in both the subquery and the outer query, so
                // the skipped rows and the returned rows are chosen under the same conditions.
                strSql.AppendFormat("select top {0} [ChannelName],[NameColor],[Explain],[Keywords],[ChannelMode],[TemplateID],[ChannelDir],[OpenType],[IsHide],[SmallName],[IsClose],[IsDel],[addDate],[eidtDate],CnlConfig,[ChannelID] from obsalia_Channel where ChannelID not in(select top {1} ChannelID from obsalia_Channel where IsDel={4}{2}{3}) and IsDel={4}{2}{3}", list);
            }
            // The reader is returned open; the caller must close it and can map each row with
            // SetModel.
            return DbHelper.ExecuteReader(strSql.ToString());
        }

        /// <summary>
        /// 返回栏目列表数据集
        /// </summary>
        public DataTable GetTableID()
        {
            // Explain and Keywords are not selected, so these rows do not carry every M_Channel
            // field.
            return DbHelper.ExecuteDateTable("select [ChannelID],[ChannelName],[NameColor],[ChannelMode],[TemplateID],[ChannelDir],[OpenType],[IsHide],[SmallName],[IsClose],[IsDel],[addDate],[eidtDate],CnlConfig from obsalia_Channel where IsDel=0");
        }

        /// <summary>
        /// 根据限制条件返回栏目个数
        /// </summary>
        public int GetCount(int ID, string where)
        {
            // where is appended after "IsDel=0 ", so it must begin with "and" or be empty.
            string cmdtext = "select count(*) from obsalia_Channel where IsDel=0 " + where;
            object scalar = DbHelper.ExecuteScalar(cmdtext);
            if (scalar == DBNull.Value) return 0;
            else return Convert.ToInt32(scalar);
        }

        /// <summary>
        /// 得到最大的一个ID
        /// </summary>
        public int GetMaxID()
        {
            // The max is taken over all rows, including those marked IsDel=1, so a flagged
            // channel's ID is not handed out again by AddOrUpChannel. An empty table yields
            // DBNull, which becomes 0.
            object scalar = DbHelper.ExecuteScalar("select max(ChannelID) from Obsalia_Channel");
            if (scalar == DBNull.Value) return 0;
            else return Convert.ToInt32(scalar);
        }

        /// <summary>
        /// 根据条件返回一个值
        /// </summary>
        public object GetValue(string name, string where)
        {
            // name is a column expression spliced into the SELECT. where is actually the ChannelID
            // value, bound as text, and null is bound as DBNull.
            SqlParameter parameter = new SqlParameter("@where", SqlDbType.VarChar);
            parameter.Value = (object)where ?? DBNull.Value;
            object scalar = DbHelper.ExecuteScalar("select " + name + " from obsalia_Channel where ChannelID=@where", parameter);
            // A SQL NULL result is replaced with an empty string, so callers get either the value
            // or "".
            if (scalar != DBNull.Value) return scalar;
            else return "";
        }
    }
}

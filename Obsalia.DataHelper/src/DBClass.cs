/*
 * Reads and writes rows of the obsalia_Class table as M_Class models through static DbHelper
 * calls. AddOrUpClass writes a whole row and UpDateClass writes chosen columns; GetModel, GetList
 * and GetTable read rows back, and the two SetModel overloads map a reader row or a DataRow to a
 * model. Rows form a tree: ParentStr and ChildStr hold comma-separated class ids, which
 * DeleteClass, RestoreClass and UpdateChild reduce to integer lists with ToIdList before placing
 * them in IN clauses. Removal is either a hard delete or a soft one that sets IsDel=1, and the
 * list and count queries filter on IsDel. RootID and OrderID hold sort positions, which
 * UpDateOrder, UpdateOrderID and the GetMax helpers read and shift.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using Obsalia.IDAL;
using Obsalia.Model;
using System.Collections.Generic;

namespace Obsalia.DataHelper
{
    /// <summary>
    /// 数据访问类:DBClass
    /// </summary>
    public class DBClass:Obsalia.IDAL.IClass
    {

        /// <summary>
        /// 增加或修改一条数据
        /// </summary>
        public int AddOrUpClass(Obsalia.Model.M_Class model, bool b)
        {
            // When b is false the call is an insert, and the new ClassID is one more than the
            // current largest, e.g. a largest id of 41 gives 42. An empty table gives 1, because
            // GetMaxID returns 0 on DBNull.
            if (b == false)
                model.ClassID = GetMaxID() + 1;
            // One array serves both the insert and the update, so its order fixes the indexes
            // assigned below. A new column needs an entry here, an indexed assignment, and its
            // name in both SQL strings. @ClassID is last and in the update is used only in the
            // where clause.
            SqlParameter[] parameters = {
					new SqlParameter("@Parent", SqlDbType.Int),
					new SqlParameter("@ChannelID", SqlDbType.Int),
					new SqlParameter("@RootID", SqlDbType.Int),
					new SqlParameter("@Depth", SqlDbType.Int),
					new SqlParameter("@OrderID", SqlDbType.Int),
					new SqlParameter("@ParentStr", SqlDbType.VarChar),
					new SqlParameter("@ChildNum", SqlDbType.Int),
					new SqlParameter("@ChildStr", SqlDbType.VarChar),
					new SqlParameter("@ClassName", SqlDbType.NVarChar),
					new SqlParameter("@NameColor", SqlDbType.NVarChar),
					new SqlParameter("@NameStyle", SqlDbType.Int),
					new SqlParameter("@Explain", SqlDbType.NVarChar),
					new SqlParameter("@Keywords", SqlDbType.NVarChar),
					new SqlParameter("@ListTemp", SqlDbType.NVarChar),
					new SqlParameter("@HomeTemp", SqlDbType.NVarChar),
					new SqlParameter("@ClassDir", SqlDbType.NVarChar),
					new SqlParameter("@OpenType", SqlDbType.Bit),
					new SqlParameter("@IsHide", SqlDbType.Bit),
					new SqlParameter("@IsClose", SqlDbType.Bit),
					new SqlParameter("@ShowPic", SqlDbType.VarChar),
					new SqlParameter("@IsDel", SqlDbType.Bit),
					new SqlParameter("@editDate", SqlDbType.DateTime),
					new SqlParameter("@IsOutLink", SqlDbType.Bit),
					new SqlParameter("@OutLink", SqlDbType.VarChar),
					new SqlParameter("@ShowGroup", SqlDbType.Int),
					new SqlParameter("@OnlyTemp", SqlDbType.Bit),
					new SqlParameter("@ModuleID",SqlDbType.Int),
					new SqlParameter("@ModuleName",SqlDbType.NVarChar),
					new SqlParameter("@ClassID", SqlDbType.Int)};
            // Each index must match the position of its parameter in the array above, or a value
            // lands in the wrong column.
            parameters[0].Value = model.Parent;
            parameters[1].Value = model.ChannelID;
            parameters[2].Value = model.RootID;
            parameters[3].Value = model.Depth;
            parameters[4].Value = model.OrderID;
            parameters[5].Value = model.ParentStr;
            parameters[6].Value = model.ChildNum;
            parameters[7].Value = model.ChildStr;
            parameters[8].Value = model.ClassName;
            parameters[9].Value = model.NameColor;
            parameters[10].Value = model.NameStyle;
            parameters[11].Value = model.Explain;
            parameters[12].Value = model.Keywords;
            parameters[13].Value = model.ListTemp;
            parameters[14].Value = model.HomeTemp;
            parameters[15].Value = model.ClassDir;
            parameters[16].Value = model.OpenType;
            parameters[17].Value = model.IsHide;
            parameters[18].Value = model.IsClose;
            parameters[19].Value = model.ShowPic;
            parameters[20].Value = model.IsDel;
            parameters[21].Value = model.editDate;
            parameters[22].Value = model.IsOutLink;
            parameters[23].Value = model.OutLink;
            parameters[24].Value = model.ShowGroup;
            parameters[25].Value = model.OnlyTemp;
            parameters[26].Value = model.ModuleID;
            parameters[27].Value = model.ModuleName;
            parameters[28].Value = model.ClassID;
            // The same b flag that chose whether to generate an id now chooses between insert and
            // update.
            if (b == false)
            {
                // addDate is not in the column list, so this insert does not set it, although
                // GetModel and the list queries read it back.
                DbHelper.ExecuteSql("insert into obsalia_Class([Parent],[ChannelID],[RootID],[Depth],[OrderID],[ParentStr],[ChildNum],[ChildStr],[ClassName],[NameColor],[NameStyle],[Explain],[Keywords],[ListTemp],[HomeTemp],[ClassDir],[OpenType],[IsHide],[IsClose],[ShowPic],[IsDel],[editDate],[IsOutLink],[OutLink],[ShowGroup],OnlyTemp,ModuleID,ModuleName,[ClassID]) values(@Parent,@ChannelID,@RootID,@Depth,@OrderID,@ParentStr,@ChildNum,@ChildStr,@ClassName,@NameColor,@NameStyle,@Explain,@Keywords,@ListTemp,@HomeTemp,@ClassDir,@OpenType,@IsHide,@IsClose,@ShowPic,@IsDel,@editDate,@IsOutLink,@OutLink,@ShowGroup,@OnlyTemp,@ModuleID,@ModuleName,@ClassID)", parameters);
            }
            else
            {
                // Overwrites every column except addDate on the row whose ClassID equals
                // model.ClassID; nothing here checks whether any row matched.
                DbHelper.ExecuteSql("update obsalia_Class set [Parent]=@Parent,[ChannelID]=@ChannelID,[RootID]=@RootID,[Depth]=@Depth,[OrderID]=@OrderID,[ParentStr]=@ParentStr,[ChildNum]=@ChildNum,[ChildStr]=@ChildStr,[ClassName]=@ClassName,[NameColor]=@NameColor,[NameStyle]=@NameStyle,[Explain]=@Explain,[Keywords]=@Keywords,[ListTemp]=@ListTemp,[HomeTemp]=@HomeTemp,[ClassDir]=@ClassDir,[OpenType]=@OpenType,[IsHide]=@IsHide,[IsClose]=@IsClose,[ShowPic]=@ShowPic,[IsDel]=@IsDel,[editDate]=@editDate,[IsOutLink]=@IsOutLink,[OutLink]=@OutLink,[ShowGroup]=@ShowGroup,OnlyTemp=@OnlyTemp,ModuleID=@ModuleID,ModuleName=@ModuleName where [ClassID]=@ClassID", parameters);
               
            }
            // Returns the id rather than the result of ExecuteSql: the freshly generated id on
            // insert, or the caller's own id on update.
            return model.ClassID;
        }

        /// <summary>
        /// 修改
        /// </summary>       
        public int UpDateClass(List<string>[] StrValue, int ID)
        {
            // Each StrValue entry is a list whose element 0 is a column name, copied into the SQL
            // text, and whose element 1 is the value, bound as @Value{i}. For example, entries
            // {"ClassName","News"} and {"IsHide","1"} with ID 7 give "update obsalia_Class set
            // ClassName = @Value0,IsHide = @Value1 where ClassID=7". StrValue needs at least one
            // entry, because with none nothing follows "set".
            StringBuilder strSql = new StringBuilder();
            SqlParameter[] parameters = new SqlParameter[StrValue.Length];
            strSql.Append("update obsalia_Class set ");
            for (int i = 0; i < StrValue.Length; i++)
            {
                strSql.Append(StrValue[i][0].ToString());
                strSql.Append(" = ");
                strSql.Append("@Value" + i);
                // The value is passed as a string object, so the parameter type is inferred from
                // the string and the server converts it to the column's type.
                parameters[i] = new SqlParameter("@Value" + i, StrValue[i][1]);
                // Adds a comma only between assignments, never after the last one.
                if (i < StrValue.Length - 1)
                    strSql.Append(",");
            }
            strSql.Append(" where ClassID=");
            strSql.Append(ID.ToString());
            // Returns whatever DbHelper.ExecuteSql reports for the statement.
            return DbHelper.ExecuteSql(strSql.ToString(), parameters);
        }

        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public Obsalia.Model.M_Class GetModel(int id)
        {
            SqlParameter parameter = new SqlParameter("@id", SqlDbType.Int);
            parameter.Value = id;
            Obsalia.Model.M_Class model = new Obsalia.Model.M_Class();
            // The column list must hold every name read below. addDate is included here even
            // though AddOrUpClass never writes it.
            string sqlstr = "select [Parent],[ChannelID],[RootID],[Depth],[OrderID],[ParentStr],[ChildNum],[ChildStr],[ClassName],[NameColor],[NameStyle],[Explain],[Keywords],[ListTemp],[HomeTemp],[ClassDir],[OpenType],[IsHide],[IsClose],[ShowPic],[IsDel],[addDate],[editDate],[ClassID],[IsOutLink],[OutLink],[ShowGroup],OnlyTemp,ModuleID,ModuleName from obsalia_Class where ClassID=@id";
            SqlParameter[] parameters = { parameter };
            // The using block disposes the reader even if a conversion below throws.
            using (SqlDataReader dr = DbHelper.ExecuteReader(sqlstr, parameters))
            {
                // Only the first row is read, since ClassID is matched exactly.
                if (dr.Read())
                {
                    // Convert.ToInt32, ToBoolean and ToDateTime throw on a DBNull column, whereas
                    // Convert.ToString turns DBNull into an empty string. So NULL text columns
                    // become "" and NULL numeric, bit or date columns make this method throw.
                    model.Parent = Convert.ToInt32(dr["Parent"]);
                    model.ChannelID = Convert.ToInt32(dr["ChannelID"]);
                    model.RootID = Convert.ToInt32(dr["RootID"]);
                    model.Depth = Convert.ToInt32(dr["Depth"]);
                    model.OrderID = Convert.ToInt32(dr["OrderID"]);
                    model.ParentStr = Convert.ToString(dr["ParentStr"]);
                    model.ChildNum = Convert.ToInt32(dr["ChildNum"]);
                    model.ChildStr = Convert.ToString(dr["ChildStr"]);
                    model.ClassName = Convert.ToString(dr["ClassName"]);
                    model.NameColor = Convert.ToString(dr["NameColor"]);
                    model.NameStyle = Convert.ToInt32(dr["NameStyle"]);
                    model.Explain = Convert.ToString(dr["Explain"]);
                    model.Keywords = Convert.ToString(dr["Keywords"]);
                    model.ListTemp = Convert.ToString(dr["ListTemp"]);
                    model.HomeTemp = Convert.ToString(dr["HomeTemp"]);
                    model.ClassDir = Convert.ToString(dr["ClassDir"]);
                    model.OpenType = Convert.ToBoolean(dr["OpenType"]);
                    model.IsHide = Convert.ToBoolean(dr["IsHide"]);
                    model.IsClose = Convert.ToBoolean(dr["IsClose"]);
                    model.ShowPic = Convert.ToString(dr["ShowPic"]);
                    model.IsDel = Convert.ToBoolean(dr["IsDel"]);
                    model.addDate = Convert.ToDateTime(dr["addDate"]);
                    model.editDate = Convert.ToDateTime(dr["editDate"]);
                    model.ClassID = Convert.ToInt32(dr["ClassID"]);
                    model.IsOutLink = Convert.ToBoolean(dr["IsOutLink"]);
                    model.OutLink = Convert.ToString(dr["OutLink"]);
                    model.ShowGroup = Convert.ToInt32(dr["ShowGroup"]);
                    model.OnlyTemp = Convert.ToBoolean(dr["OnlyTemp"]);
                    model.ModuleID = Convert.ToInt32(dr["ModuleID"]);
                    model.ModuleName = Convert.ToString(dr["ModuleName"]);
                    dr.Close();
                    dr.Dispose();
                    return model;
                }
                else
                {
                    dr.Close();
                    dr.Dispose();
                    // A missing ClassID yields null rather than an empty model, so callers must
                    // check the result.
                    return null;
                }
            }
        }

        /// <summary>
        /// 得到一个Model
        /// </summary>
        public Obsalia.Model.M_Class SetModel(SqlDataReader dr)
        {
            // Does not call Read, so the caller must already have moved the reader onto a row,
            // e.g. inside a while (dr.Read()) loop over GetList's reader. The column names are
            // those that GetList and GetModel select, and DBNull columns behave as described in
            // GetModel.
            Obsalia.Model.M_Class model = new Obsalia.Model.M_Class();
            model.Parent = Convert.ToInt32(dr["Parent"]);
            model.ChannelID = Convert.ToInt32(dr["ChannelID"]);
            model.RootID = Convert.ToInt32(dr["RootID"]);
            model.Depth = Convert.ToInt32(dr["Depth"]);
            model.OrderID = Convert.ToInt32(dr["OrderID"]);
            model.ParentStr = Convert.ToString(dr["ParentStr"]);
            model.ChildNum = Convert.ToInt32(dr["ChildNum"]);
            model.ChildStr = Convert.ToString(dr["ChildStr"]);
            model.ClassName = Convert.ToString(dr["ClassName"]);
            model.NameColor = Convert.ToString(dr["NameColor"]);
            model.NameStyle = Convert.ToInt32(dr["NameStyle"]);
            model.Explain = Convert.ToString(dr["Explain"]);
            model.Keywords = Convert.ToString(dr["Keywords"]);
            model.ListTemp = Convert.ToString(dr["ListTemp"]);
            model.HomeTemp = Convert.ToString(dr["HomeTemp"]);
            model.ClassDir = Convert.ToString(dr["ClassDir"]);
            model.OpenType = Convert.ToBoolean(dr["OpenType"]);
            model.IsHide = Convert.ToBoolean(dr["IsHide"]);
            model.IsClose = Convert.ToBoolean(dr["IsClose"]);
            model.ShowPic = Convert.ToString(dr["ShowPic"]);
            model.IsDel = Convert.ToBoolean(dr["IsDel"]);
            model.addDate = Convert.ToDateTime(dr["addDate"]);
            model.editDate = Convert.ToDateTime(dr["editDate"]);
            model.ClassID = Convert.ToInt32(dr["ClassID"]);
            model.IsOutLink = Convert.ToBoolean(dr["IsOutLink"]);
            model.OutLink = Convert.ToString(dr["OutLink"]);
            model.ShowGroup = Convert.ToInt32(dr["ShowGroup"]);
            model.OnlyTemp = Convert.ToBoolean(dr["OnlyTemp"]);
            model.ModuleID = Convert.ToInt32(dr["ModuleID"]);
            model.ModuleName = Convert.ToString(dr["ModuleName"]);
            return model;
        }

        /// <summary>
        /// 得到一个"临时"Model
        /// </summary>
        public Obsalia.Model.M_Class SetModel(DataRow dr)
        {
            // Same mapping as the reader overload, but for a DataRow, such as a row of the table
            // GetTable returns. It needs the same column names and has the same DBNull behaviour.
            Obsalia.Model.M_Class model = new Obsalia.Model.M_Class();
            model.Parent = Convert.ToInt32(dr["Parent"]);
            model.ChannelID = Convert.ToInt32(dr["ChannelID"]);
            model.RootID = Convert.ToInt32(dr["RootID"]);
            model.Depth = Convert.ToInt32(dr["Depth"]);
            model.OrderID = Convert.ToInt32(dr["OrderID"]);
            model.ParentStr = Convert.ToString(dr["ParentStr"]);
            model.ChildNum = Convert.ToInt32(dr["ChildNum"]);
            model.ChildStr = Convert.ToString(dr["ChildStr"]);
            model.ClassName = Convert.ToString(dr["ClassName"]);
            model.NameColor = Convert.ToString(dr["NameColor"]);
            model.NameStyle = Convert.ToInt32(dr["NameStyle"]);
            model.Explain = Convert.ToString(dr["Explain"]);
            model.Keywords = Convert.ToString(dr["Keywords"]);
            model.ListTemp = Convert.ToString(dr["ListTemp"]);
            model.HomeTemp = Convert.ToString(dr["HomeTemp"]);
            model.ClassDir = Convert.ToString(dr["ClassDir"]);
            model.OpenType = Convert.ToBoolean(dr["OpenType"]);
            model.IsHide = Convert.ToBoolean(dr["IsHide"]);
            model.IsClose = Convert.ToBoolean(dr["IsClose"]);
            model.ShowPic = Convert.ToString(dr["ShowPic"]);
            model.IsDel = Convert.ToBoolean(dr["IsDel"]);
            model.addDate = Convert.ToDateTime(dr["addDate"]);
            model.editDate = Convert.ToDateTime(dr["editDate"]);
            model.ClassID = Convert.ToInt32(dr["ClassID"]);
            model.IsOutLink = Convert.ToBoolean(dr["IsOutLink"]);
            model.OutLink = Convert.ToString(dr["OutLink"]);
            model.ShowGroup = Convert.ToInt32(dr["ShowGroup"]);
            model.OnlyTemp = Convert.ToBoolean(dr["OnlyTemp"]);
            model.ModuleID = Convert.ToInt32(dr["ModuleID"]);
            model.ModuleName = Convert.ToString(dr["ModuleName"]);
            return model;
        }

        /// <summary>
        /// 删除数据
        /// </summary>
        ///  <param name="isdel">实删或虚删</param>
        public int DelClass(string ids, bool b, bool isdel)
        {
            // b chooses between treating ids as one value compared with ClassID and treating it as
            // a comma-separated list; isdel chooses between deleting rows and only flagging them.
            int i = 0;
            SqlParameter parameter = new SqlParameter("@IDS", SqlDbType.VarChar);
            parameter.Value = ids;
            SqlParameter[] idParameters;
            // Both parameter forms are built before the branch, so the list form is ready
            // whichever statement runs.
            string idNames = BuildIdParameters(ids, parameter, out idParameters);
            if (isdel)     //真删
            {
                // With b true, the whole ids string is bound as one VarChar and compared with the
                // integer ClassID, so it should hold a single number.
                if (b)
                    i = DbHelper.ExecuteSql("delete from obsalia_Class where ClassID=@IDS", parameter);
                else
                    i = DbHelper.ExecuteSql("delete from obsalia_Class where ClassID in(" + idNames + ")", idParameters);
            }
            else   //假删
            {
                // The soft path keeps the rows and only sets IsDel=1, so they drop out of GetList,
                // GetTable and GetCount when those are called with IsDel 0.
                if (b)
                    i = DbHelper.ExecuteSql("update obsalia_Class set IsDel=1 where ClassID=@IDS", parameter);
                else
                    i = DbHelper.ExecuteSql("update obsalia_Class set IsDel=1 where ClassID in(" + idNames + ")", idParameters);

            }
            // Returns the result of whichever single statement ran.
            return i;
        }

        /// <summary>
        /// 为逗号分隔的编号生成参数列表
        /// </summary>
        private static string BuildIdParameters(string ids, SqlParameter single, out SqlParameter[] parameters)
        {
            // Splits on commas, dropping empty pieces left by doubled or trailing commas; a null
            // ids counts as empty. For example, "3, 5,,8" gives "3", " 5" and "8".
            string[] idList = (ids ?? "").Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            // When no id remains, the statement falls back to the single @IDS parameter, so the IN
            // list is never empty and reads "in(@IDS)".
            if (idList.Length == 0)
            {
                parameters = new SqlParameter[] { single };
                return "@IDS";
            }
            parameters = new SqlParameter[idList.Length];
            string[] names = new string[idList.Length];
            for (int j = 0; j < idList.Length; j++)
            {
                // The names are numbered by position, so "3, 5,,8" yields "@IDS0,@IDS1,@IDS2"
                // bound to "3", "5" and "8".
                names[j] = "@IDS" + j;
                parameters[j] = new SqlParameter(names[j], SqlDbType.VarChar);
                // Values stay VarChar after trimming and are compared with the integer ClassID, so
                // each piece should be numeric.
                parameters[j].Value = idList[j].Trim();
            }
            return string.Join(",", names);
        }

        /// <summary>
        /// 只保留逗号分隔的整数编号
        /// </summary>
        private static string ToIdList(string ids, bool skipZero)
        {
            List<string> list = new List<string>();
            foreach (string id in (ids ?? "").Split(','))
            {
                int value;
                // Keeps only pieces that parse as int and writes them back in canonical form, and
                // skipZero also drops 0. For example, ",0,12, 5,x," gives "0,12,5", or "12,5" with
                // skipZero true. The result is pasted into IN (...) text, so only digits, minus
                // signs and commas reach the SQL.
                if (int.TryParse(id.Trim(), out value) && !(skipZero && value == 0))
                    list.Add(value.ToString());
            }
            // Returns "" when nothing parses, which callers test with Length > 0 to avoid running
            // "in()".
            return string.Join(",", list.ToArray());
        }

        //彻底删除
        public void DeleteClass(int ClassID,string ParentStr,string ChildStr,bool isTrue)
        {
            // With isTrue, only this row is removed, and every ancestor id in ParentStr has
            // ChildNum lowered by one. The rows listed in ChildStr are not touched on this path.
            if (isTrue == true)
            {
                DbHelper.ExecuteSql("delete from Obsalia_Class where ClassID=" + ClassID);
                string parentIds = ToIdList(ParentStr, false);
                if (parentIds.Length > 0)
                    DbHelper.ExecuteSql("update Obsalia_Class set ChildNum=ChildNum-1 where ClassID in(" + parentIds + ")");
            }
            else
            {
                // Without isTrue, the row and every descendant id listed in ChildStr are
                // soft-deleted, with 0 entries skipped, while ParentStr and ChildNum stay
                // unchanged.
                DbHelper.ExecuteSql("update Obsalia_Class set IsDel=1 where ClassID=" + ClassID);
                string childIds = ToIdList(ChildStr, true);
                if (childIds.Length > 0)
                    DbHelper.ExecuteSql("update Obsalia_Class set IsDel=1 where ClassID in(" + childIds + ")");
            }
        }
        //恢复删除
        public void RestoreClass(int ClassID,string ParentStr)
        {
            // Clears IsDel on the row and on every ancestor in ParentStr. Descendants that were
            // soft-deleted with it by DeleteClass stay deleted.
            DbHelper.ExecuteSql("update Obsalia_Class set IsDel=0 where ClassID=" + ClassID);
            string parentIds = ToIdList(ParentStr, false);
            if (parentIds.Length > 0)
                DbHelper.ExecuteSql("update Obsalia_Class set IsDel=0 where ClassID in(" + parentIds + ")");
        }
        //改变顺序 true是向上 flase是向下
        public void UpDateOrder(int ClassID,bool upORdown,int ChannelID)
        {
            // Despite its name, maxorder is this class's own current RootID, its sort position
            // within the channel.
            int maxorder = Convert.ToInt32(DbHelper.ExecuteScalar("select RootID from Obsalia_Class where ClassID=" + ClassID));
            if (upORdown==true)
            {
                // RootID 0 or 1 is treated as already first, so moving up does nothing.
                if (maxorder == 0 || maxorder == 1)
                {
                    return ;
                }
                // Swaps with the neighbour above. With RootID 4, the channel row at 3 first
                // becomes 4, then this class becomes 3. Updating this class first would make it
                // the row at 3, and the next statement would push it back to 4.
                DbHelper.ExecuteSql("update Obsalia_Class set RootID=RootID+1 where ChannelID=" + ChannelID + " and RootID=" + (maxorder - 1));
                DbHelper.ExecuteSql("update Obsalia_Class set RootID=RootID-1 where ClassID=" + ClassID);
            }
            else
            {
                // A class already holding its channel's largest RootID cannot move down.
                if (maxorder == GetMaxRootID(ChannelID))
                {
                    return;
                }
                // This is the mirror of the upward swap. With RootID 4, the row at 5 becomes 4 and
                // then this class becomes 5, in the same order for the same reason.
                DbHelper.ExecuteSql("update Obsalia_Class set RootID=RootID-1 where ChannelID=" + ChannelID + " and RootID=" + (maxorder + 1));
                DbHelper.ExecuteSql("update Obsalia_Class set RootID=RootID+1 where ClassID=" + ClassID);
            }
        }
        /// <summary>
        /// 根据条件返回实体对象集合
        /// </summary>
        public SqlDataReader GetList(int curpage, int pagesize, string where, string orderid,int IsDel)
        {
            StringBuilder strSql = new StringBuilder();
            // The format slots are {0} page size, {1} rows to skip, {2} extra where text, {3}
            // order text and {4} IsDel. {2} and {3} are appended directly after "IsDel={4}", so
            // where must start with " and ..." and orderid with " order by ...", or either can be
            // empty. For example, curpage 3 with pagesize 20 gives {1} = 40.
            string[] sqlstr ={ pagesize.ToString(), ((curpage - 1) * pagesize).ToString(), where, orderid,IsDel.ToString() };
            // The first page needs no skipping, so it is a plain TOP query.
            if (curpage == 1)
                strSql.AppendFormat("select Top {0} [Parent],[ChannelID],[RootID],[Depth],[OrderID],[ParentStr],[ChildNum],[ChildStr],[ClassName],[NameColor],[NameStyle],[Explain],[Keywords],[ListTemp],[HomeTemp],[ClassDir],[OpenType],[IsHide],[IsClose],[ShowPic],[IsDel],[addDate],[editDate],[ClassID],[IsOutLink],[OutLink],[ShowGroup],OnlyTemp,ModuleID,ModuleName from obsalia_Class where IsDel={4}{2}{3}", sqlstr);
            else
            {
                // Later pages take TOP {0} rows whose ClassID is not among the first {1} rows
                // matched by the same filter and ordering. Both halves must therefore share where
                // and orderid, or pages overlap or leave gaps.
                strSql.AppendFormat("select top {0} [Parent],[ChannelID],[RootID],[Depth],[OrderID],[ParentStr],[ChildNum],[ChildStr],[ClassName],[NameColor],[NameStyle],[Explain],[Keywords],[ListTemp],[HomeTemp],[ClassDir],[OpenType],[IsHide],[IsClose],[ShowPic],[IsDel],[addDate],[editDate],[ClassID],[IsOutLink],[OutLink],[ShowGroup],OnlyTemp,ModuleID,ModuleName from obsalia_Class where ClassID not in(select top {1} ClassID from obsalia_Class where IsDel={4}{2}{3}) and IsDel={4}{2}{3}", sqlstr);
            }
            // The reader is returned open, so the caller reads it, for example with SetModel, and
            // must dispose it.
            return DbHelper.ExecuteReader(strSql.ToString());
        }

        /// <summary>
        /// 根据条件返回DataTable
        /// </summary>
        public DataTable GetTable(int curpage, int pagesize, string where, string orderid,int IsDel)
        {
            StringBuilder strSql = new StringBuilder();
            // Builds exactly the same query as GetList, with the same slot meanings and the same
            // rules for where and orderid.
            string[] sqlstr ={ pagesize.ToString(), ((curpage - 1) * pagesize).ToString(), where, orderid,IsDel.ToString() };
            if (curpage == 1)
                strSql.AppendFormat("select Top {0} [Parent],[ChannelID],[RootID],[Depth],[OrderID],[ParentStr],[ChildNum],[ChildStr],[ClassName],[NameColor],[NameStyle],[Explain],[Keywords],[ListTemp],[HomeTemp],[ClassDir],[OpenType],[IsHide],[IsClose],[ShowPic],[IsDel],[addDate],[editDate],[ClassID],[IsOutLink],[OutLink],[ShowGroup],OnlyTemp,ModuleID,ModuleName from obsalia_Class where IsDel={4}{2}{3}", sqlstr);
            else
            {
                strSql.AppendFormat("select top {0} [Parent],[ChannelID],[RootID],[Depth],[OrderID],[ParentStr],[ChildNum],[ChildStr],[ClassName],[NameColor],[NameStyle],[Explain],[Keywords],[ListTemp],[HomeTemp],[ClassDir],[OpenType],[IsHide],[IsClose],[ShowPic],[IsDel],[addDate],[editDate],[ClassID],[IsOutLink],[OutLink],[ShowGroup],OnlyTemp,ModuleID,ModuleName from obsalia_Class where ClassID not in(select top {1} ClassID from obsalia_Class where IsDel={4}{2}{3}) and IsDel={4}{2}{3}", sqlstr);
            }
            // Returns the rows as a DataTable through DbHelper.ExecuteDateTable; its rows fit
            // SetModel(DataRow).
            return DbHelper.ExecuteDateTable(strSql.ToString());
        }

        /// <summary>
        /// 统计数据数
        /// </summary>
        public int GetCount(int ID,string where)
        {
            // ID here is the IsDel value, not a ClassID, and where is appended raw in the " and
            // ..." form GetList uses, so the count matches the rows that paging walks through.
            string strSql = "select count(*) from obsalia_Class where IsDel=" + ID + where;
            object obj = DbHelper.ExecuteScalar(strSql);
            // A DBNull result counts as 0.
            if (obj == DBNull.Value)
                return 0;
            else
                return Convert.ToInt32(obj);
        }
        /// <summary>
        /// 得到最大编号ID
        /// </summary>
        public int GetMaxID()
        {
            // The maximum is taken over all rows, soft-deleted ones included, so their ids are not
            // handed out again by AddOrUpClass.
            object obj = DbHelper.ExecuteScalar("select max(ClassID) from Obsalia_Class");
            if (obj == DBNull.Value)
                return 0;
            else
                return Convert.ToInt32(obj);
        }

        /// <summary>
        /// 得到最大编号rootid
        /// </summary>
        public int GetMaxRootID(int ChannelID)
        {
            // Limited to one channel and 0 when the channel has no rows, which is the bound
            // UpDateOrder uses for its last position.
            object obj = DbHelper.ExecuteScalar("select max(RootID) from obsalia_class where ChannelID=" + ChannelID);
            if (obj == DBNull.Value)
                return 0;
            else
                return Convert.ToInt32(obj);
        }
        /// <summary>
        /// 得到最大编号orderid
        /// </summary>
        public int GetMaxOrderID(int ChannelID,int ClassParent)
        {
            // Matches rows whose ParentStr contains ",N," for ClassParent N, e.g. like '%,5,%'.
            // The commas on both sides keep 5 from matching 15 or 51, so this relies on ParentStr
            // carrying a comma before and after each id.
            object obj = DbHelper.ExecuteScalar("select max(orderid) from Obsalia_Class where ChannelID=" + ChannelID+" and ParentStr like '%,"+ClassParent+",%'");
            if (obj == DBNull.Value)
                return 0;
            else
                return Convert.ToInt32(obj);
        }
        /// <summary>
        /// 修改同父级下面的栏目排列调序
        /// </summary>
        public void UpdateOrderID(int Channel,int OrderID)
        {
            // Moves every row in the channel with an orderid above OrderID down one place, leaving
            // OrderID+1 free. For example, with OrderID 7, rows at 8 and 9 become 9 and 10.
            DbHelper.ExecuteSql("update Obsalia_Class set orderid=orderid+1 where ChannelID=" + Channel+ " and orderid>" + OrderID);
        }
        /// <summary>
        /// 修改子栏目
        /// </summary>
        public void UpdateChild(string ParentStr,string ChildStr)
        {
            SqlParameter parameter = new SqlParameter("@ChildStr", SqlDbType.VarChar);
            // A null ChildStr is bound as an empty string.
            parameter.Value = ChildStr ?? "";
            string parentIds = ToIdList(ParentStr, false);
            // Ancestor ids come from ParentStr through ToIdList, and with none left nothing is
            // updated.
            if (parentIds.Length > 0)
                DbHelper.ExecuteSql("update Obsalia_Class set ChildNum=ChildNum+1,ChildStr=ChildStr+@ChildStr where ClassID in (" + parentIds + ")", parameter);
        }
        /// <summary>
        /// 获得某个表列指定的值
        /// </summary>
        public object GetValue(string name, string where)
        {
            // name is placed into the SQL text as the selected column or expression, while where
            // is the ClassID, passed as a string and bound as @where.
            object value = DbHelper.ExecuteScalar("select " + name + " from obsalia_Class where ClassID=@where", new SqlParameter("@where", where));
            // A DBNull result becomes "", so callers get either the column value or an empty
            // string.
            if (value != DBNull.Value)
                return value;
            else
                return "";
        }
    }
}

/*
 * Reads and writes rows of the obsalia_UserGroup table for the IUserGroup contract. Every
 * statement goes to the static DbHelper methods, and each of those opens and closes its own
 * connection per call. An insert takes its key from GetMaxID plus one, so adding depends on that
 * query running just before the insert. Deleting either removes rows or sets IsDel to 1: the list
 * queries filter on a given IsDel value and the count uses IsDel=0. Several methods splice
 * caller-supplied SQL fragments into their statements, while ID lists pass through SafeIDs first
 * so only integers reach an IN clause.
 */
using System;
using System.Data;
using System.Text;
using System.Data.SqlClient;
using Obsalia.IDAL;
using Obsalia.DataHelper;
using System.Collections.Generic;
using Obsalia.Model;
namespace Obsalia.DataHelper
{
	/// <summary>
	/// 数据访问类:DBUserGroup
	/// </summary>
	public partial class DBUserGroup:IUserGroup
	{
        #region  AddOrUpdate

        /// <summary>
        /// 添加和修改数据 添加 bool为true如果是修改则为false
        /// </summary>
        /// <param name="model"></param>
        /// <param name="b"></param>
        /// <returns></returns>
		public int  AddOrUpUserGroup (Obsalia.Model.M_UserGroup model,bool b)
		{ 
		      // Values are assigned below by index, so index 6 must stay @UserGroupID and each
		      // name must match a placeholder in both the insert and the update text.
		      SqlParameter[] parameters = {
					new SqlParameter("@GroupName", SqlDbType.NVarChar,50),
				new SqlParameter("@GroupGrades", SqlDbType.Int),
				new SqlParameter("@GroupSet", SqlDbType.VarChar,500),
				new SqlParameter("@GroupPic", SqlDbType.VarChar,100),
				new SqlParameter("@IsDel", SqlDbType.Bit),
                new SqlParameter("@eidtDate", SqlDbType.DateTime),

				new SqlParameter("@UserGroupID", SqlDbType.Int)			};
            // The key is computed here rather than by the database: with a current maximum of 7
            // the new row gets 8, and on an empty table GetMaxID returns 0 so the first row gets
            // 1.
            if (b == true)
            {
                model.UserGroupID = GetMaxID() + 1;
            }
			parameters[0].Value = model.GroupName;
			parameters[1].Value = model.GroupGrades;
			parameters[2].Value = model.GroupSet;
			parameters[3].Value = model.GroupPic;
			parameters[4].Value = model.IsDel;
			parameters[5].Value = model.eidtDate;

			// When b is false the caller's UserGroupID both selects the row and is written back
			// unchanged.
			parameters[6].Value = model.UserGroupID;

                // addDate is in neither column list, so an insert leaves it to the table and an
                // update never changes it; the affected-row count is not kept.
                if (b == true)                
                    DbHelper.ExecuteSql("insert into obsalia_UserGroup([GroupName],[GroupGrades],[GroupSet],[GroupPic],[IsDel],[eidtDate],[UserGroupID]) values(@GroupName,@GroupGrades,@GroupSet,@GroupPic,@IsDel,@eidtDate,@UserGroupID)", parameters);
                else
                    DbHelper.ExecuteSql("update obsalia_UserGroup set [GroupName]=@GroupName,[GroupGrades]=@GroupGrades,[GroupSet]=@GroupSet,[GroupPic]=@GroupPic,[IsDel]=@IsDel,[eidtDate]=@eidtDate,[UserGroupID]=@UserGroupID where [UserGroupID]=@UserGroupID", parameters);
        
            // Returns a key, not a row count: the new ID on insert, or the caller's ID on update
            // even if no row matched.
            return model.UserGroupID;
		}		
		#endregion  AddModelEnd

        #region  UpDate

        /// <summary>
        /// 使用ID修改多个字段
        /// </summary>
        /// <param name="StrValue"></param>
        /// <param name="ID"></param>
        /// <returns></returns>
        public int UpDateUserGroup(List<string> StrValue,int ID)
        {
            // Each StrValue entry must be a complete SQL assignment, and entries are joined with
            // commas: {"IsDel=0","GroupGrades=2"} with ID 5 gives "update obsalia_UserGroup set
            // IsDel=0,GroupGrades=2 where UserGroupID=5". An empty list yields "set  where", which
            // the server rejects.
            StringBuilder strSql=new StringBuilder();
            strSql.Append("update obsalia_UserGroup set ");
            for (int i = 0; i < StrValue.Count; i++)
            {
                strSql.Append(StrValue[i].ToString());
                if (i < StrValue.Count-1)
                    strSql.Append(",");
            }
            strSql.Append(" where UserGroupID=");
            strSql.Append(ID.ToString());
            // Returns the number of rows the update changed.
            return DbHelper.ExecuteSql(strSql.ToString());
        }

        /// <summary>
        /// 使用IDS修改多个字段
        /// </summary>
        /// <param name="StrValue"></param>
        /// <param name="IDS"></param>
        /// <returns></returns>
        public int UpDateUserGroup(List<string> StrValue, string IDs)
        {
            // Built the same way as the single-ID overload, but the targets go through SafeIDs, so
            // "4,x,9" becomes in(4,9) and a list with no integers becomes in(0).
            StringBuilder strSql = new StringBuilder();
            strSql.Append("update obsalia_UserGroup set ");
            for (int i = 0; i < StrValue.Count; i++)
            {
                strSql.Append(StrValue[i].ToString());
                if (i < StrValue.Count - 1)
                    strSql.Append(",");
            }
            strSql.Append(" where UserGroupID in(");
            strSql.Append(SafeIDs(IDs));
            strSql.Append(")");
            return DbHelper.ExecuteSql(strSql.ToString());
        }
        /// <summary>
        /// 单字段修改同一值
        /// </summary>
        /// <param name="strvalue"></param>
        /// <param name="ziduan"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        public int UpDateUserGroup(string strvalue,string ziduan,object id)
        {
            // strvalue is the whole set clause and ziduan the column compared with @id. For
            // example ("IsDel=1", "GroupGrades", 3) marks every row whose GroupGrades is 3. Only
            // id travels as a parameter.
            return DbHelper.ExecuteSql(string.Format("update obsalia_UserGroup set {0} where {1}=@id",strvalue,ziduan), new SqlParameter("@id", id));
        }
		#endregion  UpdateEnd

		#region  GetModel By ID

        /// <summary>
        /// 获取全部字段1个值
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
		public Obsalia.Model.M_UserGroup GetModel(int id )
		{
			SqlParameter parameter = new SqlParameter("@id", SqlDbType.Int); 
			parameter.Value = id;
			Obsalia.Model.M_UserGroup model=new Obsalia.Model.M_UserGroup();
			const string strSql = "select [GroupName],[GroupGrades],[GroupSet],[GroupPic],[IsDel],[eidtDate],[addDate],[UserGroupID] from obsalia_UserGroup where UserGroupID=@id";
			// The reader is opened with CloseConnection, so closing it in either branch below also
			// closes the connection.
			SqlDataReader dr=DbHelper.ExecuteReader(strSql, parameter);
			if(dr.Read())
			{
				model.GroupName = Convert.ToString(dr["GroupName"]);
				// DbHelper.ToInt and ToDate turn NULL columns into 0 and the current time instead
				// of throwing, unlike SetModel.
				model.GroupGrades = DbHelper.ToInt(dr["GroupGrades"]);
				model.GroupSet = Convert.ToString(dr["GroupSet"]);
				model.GroupPic = Convert.ToString(dr["GroupPic"]);
				model.IsDel = DbHelper.ToInt(dr["IsDel"]);
				model.eidtDate = DbHelper.ToDate(dr["eidtDate"]);
				model.addDate = DbHelper.ToDate(dr["addDate"]);
				model.UserGroupID = DbHelper.ToInt(dr["UserGroupID"]);
				dr.Close();
				dr.Dispose();
				return model;
			}
			else
			{
				dr.Close();
				dr.Dispose();
				// No matching row gives null, so callers must check the result before using it.
				return null;
			}
		}

        /// <summary>
        /// 设置数据
        /// </summary>
        /// <param name="dr"></param>
        /// <returns></returns>
		public Obsalia.Model.M_UserGroup SetModel(SqlDataReader dr)
		{
			// Convert.ToInt32 and Convert.ToDateTime throw on a NULL column, so every non-string
			// column here must hold a value. The reader must already be positioned on a row, and
			// it is neither advanced nor closed.
			Obsalia.Model.M_UserGroup model = new Obsalia.Model.M_UserGroup();	
					model.GroupName = Convert.ToString(dr["GroupName"]);
					model.GroupGrades = Convert.ToInt32(dr["GroupGrades"]);
					model.GroupSet = Convert.ToString(dr["GroupSet"]);
					model.GroupPic = Convert.ToString(dr["GroupPic"]);
					model.IsDel = Convert.ToInt32(dr["IsDel"]);
					model.eidtDate = Convert.ToDateTime(dr["eidtDate"]);
					model.addDate = Convert.ToDateTime(dr["addDate"]);
					model.UserGroupID = Convert.ToInt32(dr["UserGroupID"]);
			return model;
		}
        /// <summary>
        /// 设置数据
        /// </summary>
        /// <param name="dr"></param>
        /// <returns></returns>
        public Obsalia.Model.M_UserGroup SetModel(DataRow dr)
        {
        	// Same mapping for a DataRow, such as one from GetDataTable, with the same rule that
        	// non-string columns must not be NULL.
        	Obsalia.Model.M_UserGroup model = new Obsalia.Model.M_UserGroup();	
					model.GroupName = Convert.ToString(dr["GroupName"]);
					model.GroupGrades = Convert.ToInt32(dr["GroupGrades"]);
					model.GroupSet = Convert.ToString(dr["GroupSet"]);
					model.GroupPic = Convert.ToString(dr["GroupPic"]);
					model.IsDel = Convert.ToInt32(dr["IsDel"]);
					model.eidtDate = Convert.ToDateTime(dr["eidtDate"]);
					model.addDate = Convert.ToDateTime(dr["addDate"]);
					model.UserGroupID = Convert.ToInt32(dr["UserGroupID"]);
        	return model;
        }
		#endregion  GetModelEnd

        #region  DelModel

        /*
         ids字符串以逗号分开id
         isdel为true时物理删除，否则逻辑删除(IsDel=1)
         如果b=true,单个删除
         */
 		/// <summary>
		/// 删除
		/// </summary>
		public int DelUserGroup(string ids,bool b,bool isdel)
		{
		 // With b true, ids holds one ID sent as a VarChar parameter, so "7" matches row 7. With b
		 // false the list is rebuilt by SafeIDs, so "2, 7,x" gives in(2,7).
		 int i=0;
      SqlParameter sqlp=new SqlParameter("@IDS",SqlDbType.VarChar);
           sqlp.Value=ids;
         if(isdel)
         {
             if(b)
             {
                 i=DbHelper.ExecuteSql("delete from obsalia_UserGroup where UserGroupID=@IDS",sqlp);
             }
             else
             {
                 i=DbHelper.ExecuteSql("delete from obsalia_UserGroup where UserGroupID in("+SafeIDs(ids)+")",sqlp);
             }
             
         }
         else
         {
             if(b)
             {
                 i=DbHelper.ExecuteSql("update obsalia_UserGroup set IsDel=1 where UserGroupID=@IDS",sqlp);
             }
             else
             {
                 i=DbHelper.ExecuteSql("update obsalia_UserGroup set IsDel=1 where UserGroupID in("+SafeIDs(ids)+")",sqlp);
             }
             
         }
         // Returns the number of rows deleted or marked.
         return i;
		}

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="where"></param>
        /// <returns></returns>
		public int DelUserGroup(string where,bool b)
		{
		    // where is appended after "where 1=1 ", so it must start with an operator such as "and
		    // GroupGrades=2", and an empty string targets every row. b true deletes and b false
		    // sets IsDel to 1.
		    int i=0;
			if(b)
         {
			  i=DbHelper.ExecuteSql("delete from obsalia_UserGroup where 1=1 "+where);
             
         }
         else
         {
              i=DbHelper.ExecuteSql("update obsalia_UserGroup set IsDel=1 where 1=1 "+where);
         }
         return i;	   
		}

        /// <summary>
        /// 只保留逗号分开的整数ID
        /// </summary>
        /// <param name="ids"></param>
        /// <returns></returns>
        private static string SafeIDs(string ids)
        {
            // Each comma-separated piece is trimmed, kept only if int.TryParse accepts it, and
            // re-rendered from the parsed number, so " 3,abc, 05" gives "3,5".
            List<string> list = new List<string>();
            if (ids != null)
            {
                foreach (string item in ids.Split(','))
                {
                    int n;
                    if (int.TryParse(item.Trim(), out n))
                        list.Add(n.ToString());
                }
            }
            // An empty, null or all-invalid input returns "0", so the IN clause it feeds is never
            // empty.
            return list.Count > 0 ? string.Join(",", list.ToArray()) : "0";
        }
		#endregion   DelModelEnd

		#region  GetListAndCount

        /// <summary>
        /// 返回DataReader对象
        /// </summary>
        /// <param name="curpage"></param>
        /// <param name="pagesize"></param>
        /// <param name="where"></param>
        /// <param name="orderid"></param>
        /// <param name="IsDel"></param>
        /// <returns></returns>
		public System.Data.SqlClient.SqlDataReader GetList(int curpage,int pagesize,string where,string orderid,int IsDel)
		{
			// str fills the format slots as follows: {0} is the page size, {1} the rows to skip,
			// {2} where, {3} orderid and {4} IsDel. where follows IsDel={4} directly, so it must
			// be empty or start with " and ...", and orderid must be empty or a full " order by
			// ..." clause.
			StringBuilder strSql=new StringBuilder();
            string[] str={pagesize.ToString(),((curpage-1)*pagesize).ToString(),where,orderid,IsDel.ToString()};
            // Page 1 needs only top. Later pages skip by key: for curpage 3 and pagesize 10 the
            // inner query picks the first 20 IDs, and the outer one takes the next 10 not among
            // them. Filter and orderid appear in both queries, so the skipped IDs and the page
            // follow the same order.
            if(curpage==1)
            {
           strSql.AppendFormat("select Top {0} [GroupName],[GroupGrades],[GroupSet],[GroupPic],[IsDel],[eidtDate],[addDate],[UserGroupID] from obsalia_UserGroup where IsDel={4}{2}{3}",str);
            }
            else
            {
                strSql.AppendFormat("select top {0} [GroupName],[GroupGrades],[GroupSet],[GroupPic],[IsDel],[eidtDate],[addDate],[UserGroupID] from obsalia_UserGroup where UserGroupID not in(select top {1} UserGroupID from obsalia_UserGroup where IsDel={4}{2}{3}) and IsDel={4}{2}{3}",str);
            }
			// The returned reader holds an open connection until the caller closes it.
			return DbHelper.ExecuteReader(strSql.ToString()); 
		}

        /// <summary>
        /// 返回DataTable对象
        /// </summary>
        /// <param name="curpage"></param>
        /// <param name="pagesize"></param>
        /// <param name="where"></param>
        /// <param name="orderid"></param>
        /// <param name="IsDel"></param>
        /// <returns></returns>
        public DataTable GetDataTable(int curpage, int pagesize, string where, string orderid, int IsDel)
        {
            StringBuilder strSql = new StringBuilder();
            // Builds the same paged query as GetList, with the same slot order and the same
            // required shape of where and orderid.
            string[] str = { pagesize.ToString(), ((curpage - 1) * pagesize).ToString(), where, orderid, IsDel.ToString() };
            if (curpage == 1)
            {
                strSql.AppendFormat("select Top {0} [GroupName],[GroupGrades],[GroupSet],[GroupPic],[IsDel],[eidtDate],[addDate],[UserGroupID] from obsalia_UserGroup where IsDel={4}{2}{3}", str);
            }
            else
            {
                strSql.AppendFormat("select top {0} [GroupName],[GroupGrades],[GroupSet],[GroupPic],[IsDel],[eidtDate],[addDate],[UserGroupID] from obsalia_UserGroup where UserGroupID not in(select top {1} UserGroupID from obsalia_UserGroup where IsDel={4}{2}{3}) and IsDel={4}{2}{3}", str);
            }
            // The table is filled and the connection released before returning, so the caller has
            // nothing to close.
            return DbHelper.ExecuteDateTable(strSql.ToString());
        }

        /// <summary>
        /// 返回总个数
        /// </summary>
        /// <param name="where"></param>
        /// <returns></returns>
		public int GetCount(string where)
		{
		// Counts only rows with IsDel=0, and where must be empty or begin with " and ...".
		string strSql = "select count(*) from obsalia_UserGroup where IsDel=0"+where;
		object o = DbHelper.ExecuteScalar(strSql);
        // count(*) yields 0 for no rows, so this check only guards the scalar result itself.
        if (o == DBNull.Value) return 0;
        return Convert.ToInt32(o);
		}
		#endregion  GetListAndCountEnd

        #region  MaxID

        /// <summary>
        /// 只查ID最大值
        /// </summary>
        /// <returns></returns>
		public int GetMaxID()
		{
		 // Takes the maximum over all rows, including those marked IsDel=1, so a marked row's ID
		 // is not handed out again. On an empty table max returns NULL, which maps to 0.
		 object o = DbHelper.ExecuteScalar("select max(UserGroupID) from Obsalia_UserGroup");
            if (o == DBNull.Value) return 0;
            return Convert.ToInt32(o);
		}
		#endregion  GetMaxIDEnd

        #region GetValue

        /// <summary>
        /// 查询一个具体的值
        /// </summary>
        /// <param name="name"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        public object GetValue(string name, int id)
        {
            // name is placed into the select list as text, so it may be a column or an expression;
            // id is formatted as an integer.
            object o = DbHelper.ExecuteScalar("select " + name + " from Obsalia_UserGroup where UserGroupID=" + id.ToString());
            // A NULL value comes back as an empty string. If no row has this ID, ExecuteScalar
            // returns null, which is passed through as is.
            if (o == DBNull.Value)
            {
                return "";
            }
            else return o;
        }
        #endregion endGetValue
    }
}

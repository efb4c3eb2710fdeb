/*
 * Reads and writes rows of the obsalia_UGroup table through DbHelper, mapping columns to and from
 * M_UGroup. The patterns match the Temp data class: insert-or-update, load by id, hard or soft
 * delete by one id or a comma list through IdParameters, paged listing with caller fragments,
 * counting, and reading a single column. This class adds three UpDateUGroup overloads that take
 * ready-made "column=value" assignment text. It also has two SetModel mappers, one for an already
 * positioned SqlDataReader and one for a DataRow. Other additions are a delete driven by a where
 * fragment, a DataTable version of the paged list, the largest id, and a paged list done by a
 * stored procedure.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using System.Collections.Generic;
using Obsalia.IDAL;
using Obsalia.Model;


namespace Obsalia.DataHelper
{
    /// <summary>
    /// 数据访问类:DBUGroup
    /// </summary>
    public class DBUGroup:IUGroup
    {   
		/// <summary>
		/// When b is true, this inserts a row and copies SCOPE_IDENTITY into model.UGroupID. When b
		/// is false, it updates the row whose UGroupID equals model.UGroupID. Either way it returns
		/// model.UGroupID.
		/// </summary>
		public int AddOrUpUGroup(M_UGroup model,bool b)
        {   
			// Values are assigned by index below, so this order and those assignments must change
			// together. GroupName and GroupMsg are declared with sizes 50 and 1000.
			SqlParameter[] parameters = {
					new SqlParameter("@GroupName", SqlDbType.NVarChar,50),
					new SqlParameter("@PayMoneys", SqlDbType.Float),
					new SqlParameter("@GiveMoney", SqlDbType.Int),
					new SqlParameter("@GiveDate", SqlDbType.TinyInt),
					new SqlParameter("@AddDate", SqlDbType.DateTime),
					new SqlParameter("@IsDel", SqlDbType.Bit),
					new SqlParameter("@GroupMsg", SqlDbType.NVarChar,1000),
					new SqlParameter("@UGroupID", SqlDbType.Int)};
			parameters[0].Value = model.GroupName;
			parameters[1].Value = model.PayMoneys;
			parameters[2].Value = model.GiveMoney;
			parameters[3].Value = model.GiveDate;
			parameters[4].Value = model.AddDate;
			parameters[5].Value = model.IsDel;
			parameters[6].Value = model.GroupMsg;
			parameters[7].Value = model.UGroupID;
			// The insert sets every column except UGroupID, including AddDate and IsDel taken from
			// the model.
			if (b) { model.UGroupID = Convert.ToInt32(DbHelper.ExecuteScalar("insert into obsalia_UGroup([GroupName],[PayMoneys],[GiveMoney],[GiveDate],[AddDate],[IsDel],[GroupMsg]) values(@GroupName,@PayMoneys,@GiveMoney,@GiveDate,@AddDate,@IsDel,@GroupMsg);select SCOPE_IDENTITY()", parameters)); }
            else { DbHelper.ExecuteSql("update obsalia_UGroup set [GroupName]=@GroupName,[PayMoneys]=@PayMoneys,[GiveMoney]=@GiveMoney,[GiveDate]=@GiveDate,[AddDate]=@AddDate,[IsDel]=@IsDel,[GroupMsg]=@GroupMsg where [UGroupID]=@UGroupID", parameters); }
            return model.UGroupID;
        }


        /// <summary>
        /// 更新程序
        /// </summary>
        public int UpDateUGroup(List<string> StrValue, int ID)
        {
            // Each StrValue entry is a whole assignment such as "GiveMoney=5", and the entries are
            // joined with commas. Nothing is bound as a parameter. For example,
            // ["GiveMoney=5","IsDel=0"] with ID 4 gives "update obsalia_UGroup set
            // GiveMoney=5,IsDel=0 where UGroupID=4".
            StringBuilder strSql = new StringBuilder();
            strSql.Append("update obsalia_UGroup set ");
            for (int i = 0; i < StrValue.Count; i++)
            {
                strSql.Append(StrValue[i].ToString());
                if (i < StrValue.Count - 1) strSql.Append(",");
            }
            strSql.Append(" where UGroupID=");
            strSql.Append(ID.ToString());
            return DbHelper.ExecuteSql(strSql.ToString());
        }
		/// <summary>
		/// 更新程序
		/// </summary>
		public int UpDateUGroup(List<string> StrValue, string IDs)
		{
			// Builds the same assignment text as the overload above, but selects rows by a
			// comma-separated IDs string. The string is split by IdParameters into @IDS0, @IDS1
			// and so on inside an IN clause.
			StringBuilder strSql = new StringBuilder();
			strSql.Append("update obsalia_UGroup set ");
			for (int i = 0; i < StrValue.Count; i++)
			{
				strSql.Append(StrValue[i].ToString());
				if (i < StrValue.Count - 1) strSql.Append(",");
			}
			SqlParameter sp = new SqlParameter("@IDS", SqlDbType.VarChar);
			sp.Value = IDs;
			string names;
			SqlParameter[] ps = IdParameters(sp, IDs, out names);
			strSql.Append(" where UGroupID in(");
			strSql.Append(names);
			strSql.Append(")");
			return DbHelper.ExecuteSql(strSql.ToString(), ps);

		}
		/// <summary>
		/// 更新程序
		/// </summary>
		public int UpDateUGroup(string strvalue, string ziduan, object id)
		{
			// strvalue is the complete set clause and ziduan is the column matched against id,
			// which is bound as @id. For example, ("IsDel=1", "UGroupID", 3) gives "update
			// obsalia_UGroup set IsDel=1 where UGroupID=@id".
			return DbHelper.ExecuteSql(string.Format("update obsalia_UGroup set {0} where {1}=@id", strvalue, ziduan), new SqlParameter("@id", id));
		}


		/// <summary>
		/// 得到一个对象实体
		/// </summary>
		public M_UGroup GetModel(int id)
		{			
			SqlParameter parameter=new SqlParameter("@id",SqlDbType.Int);
			parameter.Value=id;
			M_UGroup model=new M_UGroup();

			// Loads one group by id, or returns null when no row matches. The reader is closed
			// before either return.
			string sql="select [GroupName],[PayMoneys],[GiveMoney],[GiveDate],[AddDate],[IsDel],[GroupMsg],[UGroupID] from obsalia_UGroup where UGroupID=@id";
			SqlDataReader dr = DbHelper.ExecuteReader(sql,parameter);
			if(dr.Read())
			{
				model.GroupName=Convert.ToString(dr["GroupName"]); 
				// This method converts columns with the DbHelper.To* helpers, while both SetModel
				// overloads use Convert directly.
				model.PayMoneys=DbHelper.ToFloat(dr["PayMoneys"]); 
				model.GiveMoney=DbHelper.ToInt(dr["GiveMoney"]); 
				model.GiveDate=DbHelper.ToInt(dr["GiveDate"]); 
				model.AddDate=DbHelper.ToDate(dr["AddDate"]); 
				model.IsDel=DbHelper.ToBool(dr["IsDel"]); 
				model.GroupMsg=Convert.ToString(dr["GroupMsg"]); 
				model.UGroupID=DbHelper.ToInt(dr["UGroupID"]); 
				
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
		/// 得到一个对象实体
		/// </summary>
		public M_UGroup SetModel(SqlDataReader dr)
		{			
			
			// Maps the reader's current row. The caller must already have called Read and keeps
			// ownership of the reader, which this method never closes. Every non-text column goes
			// through Convert, so it needs a non-null value.
			M_UGroup model=new M_UGroup();
			model.GroupName=Convert.ToString(dr["GroupName"]); 
			model.PayMoneys=Convert.ToSingle(dr["PayMoneys"]); 
			model.GiveMoney=Convert.ToInt32(dr["GiveMoney"]); 
			model.GiveDate=Convert.ToInt32(dr["GiveDate"]); 
			model.AddDate=Convert.ToDateTime(dr["AddDate"]); 
			model.IsDel=Convert.ToBoolean(dr["IsDel"]); 
			model.GroupMsg=Convert.ToString(dr["GroupMsg"]); 
			model.UGroupID=Convert.ToInt32(dr["UGroupID"]); 
				
				return model;
		}

		/// <summary>
		/// 得到一个对象实体
		/// </summary>
		public M_UGroup SetModel(DataRow dr)
		{			
			
			// Applies the same mapping to a DataTable row, such as one returned by GetDataTable.
			M_UGroup model=new M_UGroup();
			model.GroupName=Convert.ToString(dr["GroupName"]); 
			model.PayMoneys=Convert.ToSingle(dr["PayMoneys"]); 
			model.GiveMoney=Convert.ToInt32(dr["GiveMoney"]); 
			model.GiveDate=Convert.ToInt32(dr["GiveDate"]); 
			model.AddDate=Convert.ToDateTime(dr["AddDate"]); 
			model.IsDel=Convert.ToBoolean(dr["IsDel"]); 
			model.GroupMsg=Convert.ToString(dr["GroupMsg"]); 
			model.UGroupID=Convert.ToInt32(dr["UGroupID"]); 
				
				return model;
		}
		/// <summary>
		/// 批量删除
		/// </summary>
		public int DelUGroup(string ids, bool b, bool isdel)
		{
			// When isdel is true, rows are removed; when it is false, IsDel is set to 1. The flag
			// b chooses between a single id bound to @IDS and a comma list split by IdParameters,
			// as in the Temp data class.
			int i = 0;
			SqlParameter sp = new SqlParameter("@IDS", SqlDbType.VarChar);
			sp.Value = ids;
			if (isdel)
			{
				if (!b)
				{
					string strSql = "delete from obsalia_UGroup where UGroupID=@IDS";
					i = DbHelper.ExecuteSql(strSql, sp);
				}
				else
				{
					string names;
					SqlParameter[] ps = IdParameters(sp, ids, out names);
					string strSql = "delete from obsalia_UGroup where UGroupID in(" + names + ")";
					i = DbHelper.ExecuteSql(strSql, ps);
				}
			}
			else
			{
				if (!b)
				{
					string strSql = "update obsalia_UGroup set IsDel=1 where UGroupID=@IDS";
					i = DbHelper.ExecuteSql(strSql, sp);
				}
				else
				{
					string names;
					SqlParameter[] ps = IdParameters(sp, ids, out names);
					string strSql = "update obsalia_UGroup set IsDel=1 where UGroupID in(" + names + ")";
					i = DbHelper.ExecuteSql(strSql, ps);
				}
			}
			return i;
		}

		/// <summary>
		/// 将逗号分隔的编号拆成参数
		/// </summary>
		private static SqlParameter[] IdParameters(SqlParameter sp, string ids, out string names)
		{
			// Trims each comma-separated piece and skips blank ones. It numbers the parameters
			// @IDS0 upward and returns their names joined for an IN clause. When no id remains, it
			// falls back to the single @IDS parameter holding the raw string.
			List<SqlParameter> list = new List<SqlParameter>();
			List<string> keys = new List<string>();
			foreach (string s in (ids ?? "").Split(','))
			{
				if (s.Trim().Length == 0) continue;
				SqlParameter p = new SqlParameter("@IDS" + list.Count, SqlDbType.VarChar);
				p.Value = s.Trim();
				keys.Add(p.ParameterName);
				list.Add(p);
			}
			if (list.Count == 0) { names = "@IDS"; return new SqlParameter[] { sp }; }
			names = string.Join(",", keys.ToArray());
			return list.ToArray();
		}

		/// <summary>
		/// 批量删除
		/// </summary>
		public int DelUGroup(string where, bool b)
		{
			// In this overload, b set to true means hard delete, the opposite sense of isdel's
			// partner flag in the other overload. where follows "where 1=1 ", so it should start
			// with "and". An empty where affects every row in the table.
			int i = 0;
			if (b)
			{
				i = DbHelper.ExecuteSql("delete from obsalia_UGroup where 1=1 " + where);
			}
			else
			{
				i = DbHelper.ExecuteSql("update obsalia_UGroup set IsDel=1 where 1=1 " + where);
			}
			return i;
		}

        /// <summary>
        /// 查询列表
        /// </summary>
        public SqlDataReader GetList(int curpage, int pagesize, string where, string orderid, int IsDel)
        {
            // Uses the same TOP/NOT IN paging as the Temp list: for curpage 2 and pagesize 20, the
            // subquery skips the first 20 UGroupIDs and the outer query returns the next 20. The
            // where and orderid fragments are appended verbatim, in both places.
            StringBuilder strSql = new StringBuilder();
            string[] p = { pagesize.ToString(), ((curpage - 1) * pagesize).ToString(), where, orderid, IsDel.ToString() };
            if (curpage == 1) strSql.AppendFormat("select Top {0} [GroupName],[PayMoneys],[GiveMoney],[GiveDate],[AddDate],[IsDel],[GroupMsg],[UGroupID] from obsalia_UGroup where IsDel={4}{2}{3}", p);	
            else
            {
                strSql.AppendFormat("select top {0} [GroupName],[PayMoneys],[GiveMoney],[GiveDate],[AddDate],[IsDel],[GroupMsg],[UGroupID] from obsalia_UGroup where UGroupID not in(select top {1} UGroupID from obsalia_UGroup where IsDel={4}{2}{3}) and IsDel={4}{2}{3}", p);
            }
            // The reader is still open when it is returned, and the caller must close it.
            return DbHelper.ExecuteReader(strSql.ToString());
        }
        /// <summary>
        /// 查询列表
        /// </summary>
        public DataTable GetDataTable(int curpage, int pagesize, string where, string orderid, int IsDel)
        {
            // Builds the same paged query as GetList but returns a DataTable, so no reader stays
            // open for the caller.
            StringBuilder strSql = new StringBuilder();
            string[] p = { pagesize.ToString(), ((curpage - 1) * pagesize).ToString(), where, orderid, IsDel.ToString() };
            if (curpage == 1) strSql.AppendFormat("select Top {0} [GroupName],[PayMoneys],[GiveMoney],[GiveDate],[AddDate],[IsDel],[GroupMsg],[UGroupID] from obsalia_UGroup where IsDel={4}{2}{3}", p);
            else
            {
                strSql.AppendFormat("select top {0} [GroupName],[PayMoneys],[GiveMoney],[GiveDate],[AddDate],[IsDel],[GroupMsg],[UGroupID] from obsalia_UGroup where UGroupID not in(select top {1} UGroupID from obsalia_UGroup where IsDel={4}{2}{3}) and IsDel={4}{2}{3}", p);
            }
            return DbHelper.ExecuteDateTable(strSql.ToString());
        }

        /// <summary>
        /// 查询列表数
        /// </summary>
        public int GetCount(string where)
        {
            // Counts only rows with IsDel=0, plus any conditions in where.
            string strSql = "select count(*) from obsalia_UGroup where IsDel=0" + where;
            object obj = DbHelper.ExecuteScalar(strSql);
            if (obj == DBNull.Value) { return 0; }
            else { return Convert.ToInt32(obj); }
        }

        /// <summary>
        /// 查询列表最大用户组
        /// </summary>
        public int GetMaxID()
        {
            // Looks at every row, soft-deleted ones included. An empty table gives NULL from MAX,
            // which arrives as DBNull and is returned as 0.
            object obj = DbHelper.ExecuteScalar("select max(UGroupID) from Obsalia_UGroup");
            if (obj == DBNull.Value) { return 0; }
            else { return Convert.ToInt32(obj); }
        }

        /// <summary>
        /// 获取一个字段
        /// </summary>
        public Object GetValue(string name, int id)
        {
            // name is inserted as the selected column or expression, and the int id is appended as
            // text. A DBNull value is returned as "".
            object obj = DbHelper.ExecuteScalar("select " + name + " from Obsalia_UGroup where UGroupID=" + id);
            if (obj != DBNull.Value) { return obj; }
            else { return ""; }
        }

        #region  ExtensionMethod
        /// <summary>
        /// 查询列表
        /// </summary>
        public SqlDataReader GetList(int curpage, int pagesize, string where, string orderid, int IsDel, int DescOrAsc)
        {
            // Paging, filtering and ordering all happen inside the stored procedure
            // obsalia_GetUGroupListByID. This method only binds the six arguments and returns its
            // reader still open.
            SqlParameter[] parameters = { 
					    new SqlParameter("@curpage", SqlDbType.Int),
					    new SqlParameter("@pagesize", SqlDbType.Int),
					    new SqlParameter("@where", SqlDbType.VarChar),
					    new SqlParameter("@orderid", SqlDbType.VarChar),
						new SqlParameter("@IsDel", SqlDbType.Int),
						new SqlParameter("@DescOrAsc", SqlDbType.Int)};
            parameters[0].Value = curpage;
            parameters[1].Value = pagesize;
            parameters[2].Value = where;
            parameters[3].Value = orderid;
            parameters[4].Value = IsDel;
            parameters[5].Value = DescOrAsc;
            return DbHelper.ExecuteReaderSP("obsalia_GetUGroupListByID", parameters);
            
        }
        #endregion

    }
}

/*
 * Reads and writes rows of the obsalia_Friend table for the IFriend interface by building SQL text
 * and passing it to DbHelper. On the write side, M_Friend values are bound to named parameters for
 * insert or update. On the read side, GetModel and the two SetModel overloads copy columns back
 * into M_Friend. Removal is either a real delete or a soft delete that sets IsDel=1, and the list,
 * table and count queries filter on IsDel. Caller-supplied fragments such as set clauses, where
 * suffixes, order clauses and column names are pasted into the SQL text, while comma-separated id
 * lists go through BuildIdList. The class keeps no state between calls.
 */
using System;
using System.Text;
using System.Data;
using System.Collections.Generic;
using System.Data.SqlClient;
using Obsalia.Model;
using Obsalia.IDAL;
namespace Obsalia.DataHelper
{
	
	public class DBFriend:IFriend
	{
		public int AddOrUpFriend(M_Friend model,bool b)
		{
			SqlParameter[] parameters = {
					new SqlParameter("@UserID", SqlDbType.Int),
					new SqlParameter("@FUserID", SqlDbType.Int),
					new SqlParameter("@UserName", SqlDbType.NVarChar,50),
					new SqlParameter("@FUserName", SqlDbType.NVarChar,50),
					new SqlParameter("@IsOk", SqlDbType.Bit),
					new SqlParameter("@FDate", SqlDbType.DateTime),
					new SqlParameter("@FMsg", SqlDbType.NVarChar,200),
					new SqlParameter("@IsDel", SqlDbType.Bit),
					new SqlParameter("@FriendID", SqlDbType.Int)};
			// GetModel fills UserID and FUserID through Convert.ToString, so they are strings in
			// the model. The Int parameters convert them when the command runs, and a non-numeric
			// string fails at that point.
			parameters[0].Value = model.UserID;
			parameters[1].Value = model.FUserID;
			parameters[2].Value = model.UserName;
			parameters[3].Value = model.FUserName;
			parameters[4].Value = model.IsOk;
			parameters[5].Value = model.FDate;
			parameters[6].Value = model.FMsg;
			parameters[7].Value = model.IsDel;
			parameters[8].Value = model.FriendID;
			if(b)
			model.FriendID = Convert.ToInt32(DbHelper.ExecuteScalar("insert into obsalia_Friend([UserID],[FUserID],[UserName],[FUserName],[IsOk],[FDate],[FMsg],[IsDel]) values(@UserID,@FUserID,@UserName,@FUserName,@IsOk,@FDate,@FMsg,@IsDel);select SCOPE_IDENTITY()", parameters));
			else
			DbHelper.ExecuteSql("update obsalia_Friend set [UserID]=@UserID,[FUserID]=@FUserID,[UserName]=@UserName,[FUserName]=@FUserName,[IsOk]=@IsOk,[FDate]=@FDate,[FMsg]=@FMsg,[IsDel]=@IsDel where [FriendID]=@FriendID", parameters);
			return model.FriendID;
		}
		
		/// <summary>
		/// Each list entry must be a complete assignment such as "IsOk=1". Entries are joined with
		/// commas and the numeric ID is appended. For example, ["IsOk=1","FMsg='hi'"] with ID 7
		/// gives "update obsalia_Friend set IsOk=1,FMsg='hi' where FriendID=7". The list needs at
		/// least one entry.
		/// </summary>
		public int UpDateFriend(List<string> StrValue,int ID)
		{
            StringBuilder strSql = new StringBuilder();
			strSql.Append("update obsalia_Friend set ");
			for (int i = 0; i < StrValue.Count; i++)
			{
				strSql.Append(StrValue[i].ToString());
				// A comma goes between entries only, never after the last one.
				if (i < StrValue.Count - 1)
				{
					strSql.Append(",");
				}
			}
			strSql.Append(" where FriendID=");
			strSql.Append(ID.ToString());
			return DbHelper.ExecuteSql(strSql.ToString());
		}
		public int UpDateFriend(List<string> StrValue,string IDs)
		{
            StringBuilder strSql = new StringBuilder();
			List<SqlParameter> idParms = new List<SqlParameter>();
			strSql.Append("update obsalia_Friend set ");
			for (int i = 0; i < StrValue.Count; i++)
			{
				strSql.Append(StrValue[i].ToString());
				if (i < StrValue.Count - 1)
				{
					strSql.Append(",");
				}
			}
			strSql.Append(" where FriendID in(");
			// BuildIdList fills idParms as a side effect, so the ToArray call below must come
			// after this line.
			strSql.Append(BuildIdList(IDs, idParms));
			strSql.Append(")");
			return DbHelper.ExecuteSql(strSql.ToString(), idParms.ToArray());
		}
        /// <summary>
        /// strvalue is pasted in as the whole set clause and ziduan as the column in the where
        /// clause, and only id is bound. For example, ("IsOk=1","UserID",4) updates every row whose
        /// UserID is 4, not only a single friend row.
        /// </summary>
        public int UpDateFriend(string strvalue, string ziduan, object id)
        {
            return DbHelper.ExecuteSql(String.Format("update obsalia_Friend set {0} where {1}=@id", strvalue, ziduan), new SqlParameter("@id", id));
        }
		/// <summary>
		/// Returns null when no row matches. Nullable columns go through DbHelper's ToInt, ToBool
		/// and ToDate helpers instead of Convert. The reader is closed and disposed on both
		/// branches before returning.
		/// </summary>
		public M_Friend GetModel(int id)
		{
			SqlParameter paras = new SqlParameter("@id", SqlDbType.Int);			
			paras.Value = id;
			M_Friend model=new M_Friend();
			SqlParameter[] paraarr=new SqlParameter[]{paras};
			SqlDataReader dr=DbHelper.ExecuteReader("select [UserID],[FUserID],[UserName],[FUserName],[IsOk],[FDate],[FMsg],[IsDel],[FriendID] from obsalia_Friend where FriendID=@id",paraarr);
			if(dr.Read())
			{
				model.UserID=Convert.ToString(dr["UserID"]);
				model.FUserID=Convert.ToString(dr["FUserID"]);
				model.UserName=Convert.ToString(dr["UserName"]);
				model.FUserName=Convert.ToString(dr["FUserName"]);
				model.IsOk=DbHelper.ToBool(dr["IsOk"]);
				model.FDate=DbHelper.ToDate(dr["FDate"]);
				model.FMsg=Convert.ToString(dr["FMsg"]);
				model.IsDel=DbHelper.ToBool(dr["IsDel"]);
				model.FriendID=DbHelper.ToInt(dr["FriendID"]);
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
		/// The caller must already have called Read on dr and stays responsible for closing it.
		/// Convert.ToString turns DBNull into "", but Convert.ToBoolean, ToDateTime and ToInt32
		/// throw on DBNull.
		/// </summary>
		public M_Friend SetModel(SqlDataReader dr)
		{
			M_Friend model=new M_Friend();
			model.UserID=Convert.ToString(dr["UserID"]);
			model.FUserID=Convert.ToString(dr["FUserID"]);
			model.UserName=Convert.ToString(dr["UserName"]);
			model.FUserName=Convert.ToString(dr["FUserName"]);
			model.IsOk=Convert.ToBoolean(dr["IsOk"]);
			model.FDate=Convert.ToDateTime(dr["FDate"]);
			model.FMsg=Convert.ToString(dr["FMsg"]);
			model.IsDel=Convert.ToBoolean(dr["IsDel"]);
			model.FriendID=Convert.ToInt32(dr["FriendID"]);
			return model;
		}
		/// <summary>
		/// Uses the same column mapping as the reader overload, for rows of the table that
		/// GetDataTable returns.
		/// </summary>
		public M_Friend SetModel(DataRow dr)
		{
			M_Friend model=new M_Friend();
			model.UserID=Convert.ToString(dr["UserID"]);
			model.FUserID=Convert.ToString(dr["FUserID"]);
			model.UserName=Convert.ToString(dr["UserName"]);
			model.FUserName=Convert.ToString(dr["FUserName"]);
			model.IsOk=Convert.ToBoolean(dr["IsOk"]);
			model.FDate=Convert.ToDateTime(dr["FDate"]);
			model.FMsg=Convert.ToString(dr["FMsg"]);
			model.IsDel=Convert.ToBoolean(dr["IsDel"]);
			model.FriendID=Convert.ToInt32(dr["FriendID"]);
			return model;
		}
		public int DelFriend(string ids,bool b,bool isdel)
		{
			int res=0;
			// The id is sent as VarChar and compared against FriendID, which relies on SQL
			// Server's implicit conversion.
			SqlParameter paras = new SqlParameter("@IDS", SqlDbType.VarChar);			
			paras.Value = ids;
			
			if (isdel == true)
			{
			   if (b == true)
			   {
				   string sqlstr = "delete from obsalia_Friend where FriendID=@IDS";
			       SqlParameter[] parms = {paras };
			       res = DbHelper.ExecuteSql(sqlstr, parms);
			   }
			   else
			   {
				   List<SqlParameter> idParms = new List<SqlParameter>();
				   // BuildIdList runs while this string is built, so idParms is already full when
				   // it is copied on the next line.
				   string sqlstr = "delete from obsalia_Friend where FriendID in(" + BuildIdList(ids, idParms) + ")";
			       SqlParameter[] parms = idParms.ToArray();
			       res = DbHelper.ExecuteSql(sqlstr,parms);
			   }
			}
			else
			{
				 if (b == true)
			   {
				   string sqlstr = "update obsalia_Friend set IsDel=1 where FriendID=@IDS";
			       SqlParameter[] parms = {paras };
			       res = DbHelper.ExecuteSql(sqlstr, parms);
			   }
			   else
			   {
				   List<SqlParameter> idParms = new List<SqlParameter>();
				   string sqlstr = "update obsalia_Friend set IsDel=1 where FriendID in(" + BuildIdList(ids, idParms) + ")";
			       SqlParameter[] parms = idParms.ToArray();
			       res = DbHelper.ExecuteSql(sqlstr,parms);
			   }
			}
			return res;
		}
		/// <summary>
		/// where follows "where 1=1 " and must start with "and", for example "and UserID=3". An
		/// empty where touches every row in the table.
		/// </summary>
		public int DelFriend(string where,bool b)
		{
			int res=0;
			if (b == true)
			{
			    string sqlstr = "delete from obsalia_Friend where 1=1 " + where;
			    res = DbHelper.ExecuteSql(sqlstr);
			}
			else
			{
				string sqlstr = "update obsalia_Friend set IsDel=1 where 1=1 " + where;
				res=DbHelper.ExecuteSql(sqlstr);
			}
			return res;
		}
		
		/// <summary>
		/// Page 1 takes the top pagesize rows. Later pages exclude the first (curpage-1)*pagesize
		/// FriendIDs through a NOT IN subquery. where and orderid are appended straight after
		/// IsDel={4} with no separator, so they need a leading space, as in " and UserID=3" and "
		/// order by FriendID desc". The reader is returned open, and the caller must close it.
		/// </summary>
		public SqlDataReader GetList(int curpage,int pagesize,string where,string orderid,int IsDel) 
		{
			StringBuilder sbsql = new StringBuilder();
			string[] str = new string[5];
			str[0] = pagesize.ToString();
			// curpage counts from 1. For example, page 3 with size 10 gives an offset of 20.
			str[1] = ((curpage-1) * pagesize).ToString();
			str[2] = where;
			str[3] = orderid;
			str[4]=IsDel.ToString();
			if (curpage == 1)
			{
				sbsql.AppendFormat("select Top {0} [UserID],[FUserID],[UserName],[FUserName],[IsOk],[FDate],[FMsg],[IsDel],[FriendID] from obsalia_Friend where IsDel={4}{2}{3}",str);
			}
			else
			{
				// The subquery repeats the same filter and order as the outer query, so the
				// skipped ids are exactly the earlier pages. For example, "select top 10 ... where
				// FriendID not in(select top 20 FriendID ...)".
				sbsql.AppendFormat("select top {0} [UserID],[FUserID],[UserName],[FUserName],[IsOk],[FDate],[FMsg],[IsDel],[FriendID] from obsalia_Friend where FriendID not in(select top {1} FriendID from obsalia_Friend where IsDel={4}{2}{3}) and IsDel={4}{2}{3}",str);
			}
	        return DbHelper.ExecuteReader(sbsql.ToString());
			} 
			
			/// <summary>
			/// Uses the same paging SQL as GetList but returns a filled DataTable, whose rows suit
			/// SetModel(DataRow).
			/// </summary>
			public DataTable GetDataTable(int curpage, int pagesize, string where, string orderid, int IsDel)
			{
				StringBuilder sbsql = new StringBuilder();
			    string[] str = new string[5];
				str[0] = pagesize.ToString();
				
				str[1] = ((curpage - 1) * pagesize).ToString();
				str[2] = where;
				str[3] = orderid;
				str[4]=IsDel.ToString();
				if (curpage == 1)
				{
					sbsql.AppendFormat("select Top {0} [UserID],[FUserID],[UserName],[FUserName],[IsOk],[FDate],[FMsg],[IsDel],[FriendID] from obsalia_Friend where IsDel={4}{2}{3}", str);
			
				}
				else
				{
					sbsql.AppendFormat("select top {0} [UserID],[FUserID],[UserName],[FUserName],[IsOk],[FDate],[FMsg],[IsDel],[FriendID] from obsalia_Friend where FriendID not in(select top {1} FriendID from obsalia_Friend where IsDel={4}{2}{3}) and IsDel={4}{2}{3}", str);
				}
				
	            return DbHelper.ExecuteDateTable(sbsql.ToString());
			}
			/// <summary>
			/// Always counts rows with IsDel=0. where is glued on with no space, so it must begin
			/// with " and".
			/// </summary>
			public int GetCount(string where)
			{
				string sqlstr = "select count(*) from obsalia_Friend where IsDel=0" + where;
				object obj = DbHelper.ExecuteScalar(sqlstr);
				if (obj == System.DBNull.Value)
				{
					return 0;
				}
				return Convert.ToInt32(obj);
			}
			/// <summary>
			/// Soft-deleted rows still count toward the maximum. An empty table yields DBNull,
			/// which is turned into 0.
			/// </summary>
			public int GetMaxID()
			{
				object obj = DbHelper.ExecuteScalar("select max(FriendID) from Obsalia_Friend");
				if (obj == System.DBNull.Value)
				{
					return 0;
				}
				return Convert.ToInt32(obj);
			}
			/// <summary>
			/// name is pasted in as the selected column list. A NULL column value is returned as ""
			/// instead of DBNull.
			/// </summary>
			public object GetValue(string name, int id)
			{
				object obj = DbHelper.ExecuteScalar("select " + name + " from Obsalia_Friend where FriendID=" + id.ToString());
				if (obj == System.DBNull.Value)
				{
					return "";
				}
				return obj;
			}
		/// <summary>
		/// Paging, filtering and ordering are left to the stored procedure
		/// obsalia_GetFriendListByID. where and orderid travel as VarChar values, and DescOrAsc is
		/// passed through as an int.
		/// </summary>
		public SqlDataReader GetList(int curpage,int pagesize,string where,string orderid,int IsDel,int DescOrAsc) 
		{
			 SqlParameter[] parms = {
											new SqlParameter("@curpage",SqlDbType.Int),
											new SqlParameter("@pagesize",SqlDbType.Int),
											new SqlParameter("@where",SqlDbType.VarChar),
											new SqlParameter("@orderid",SqlDbType.VarChar),
											new SqlParameter("@IsDel",SqlDbType.Int),
											new SqlParameter("@DescOrAsc",SqlDbType.Int)};
			        parms[0].Value = curpage;
			        parms[1].Value = pagesize;
			        parms[2].Value = where;
			        parms[3].Value = orderid;
					parms[4].Value = IsDel;
					parms[5].Value = DescOrAsc;
	        return  DbHelper.ExecuteReaderSP("obsalia_GetFriendListByID", parms);
		} 
		private static string BuildIdList(string ids, List<SqlParameter> parms)
		{
			StringBuilder names = new StringBuilder();
			string[] parts = (ids ?? "").Split(',');
			for (int i = 0; i < parts.Length; i++)
			{
				string part = parts[i].Trim();
				if (part.Length == 0)
				{
					continue;
				}
				// The suffix comes from parms.Count, so names stay unique even when the list
				// already holds parameters.
				string pname = "@IDS" + parms.Count.ToString();
				SqlParameter p = new SqlParameter(pname, SqlDbType.VarChar);
				p.Value = part;
				parms.Add(p);
				if (names.Length > 0)
				{
					names.Append(",");
				}
				names.Append(pname);
			}
			if (names.Length == 0)
			{
				return "NULL";
			}
			return names.ToString();
		}
	} 
    
}

/*
 * Handles the obsalia_GuestBook table behind IGuestBook and follows the same pattern as the friend
 * data class. Values from M_GuestBook are bound as parameters for insert or full update, and
 * readers or DataRows are mapped back through GetModel and SetModel. Entries are removed either
 * physically or by setting IsDel=1, and paging is done with TOP plus a NOT IN subquery over
 * GuestBookID. Filters, sort clauses, set clauses and column names arrive as raw text from the
 * caller and become part of the statement. Id lists are turned into separate parameters by
 * BuildIdList. Every method opens its own command through DbHelper, and nothing is cached on the
 * instance.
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
	
	public class DBGuestBook:IGuestBook
	{
		/// <summary>
		/// When b is true, the row is inserted without GuestBookID and the new identity from
		/// SCOPE_IDENTITY() is stored in model.GuestBookID. When b is false, all eleven data
		/// columns of the row keyed by model.GuestBookID are replaced. The method returns
		/// model.GuestBookID in both cases.
		/// </summary>
		public int AddOrUpGuestBook(M_GuestBook model,bool b)
		{
			SqlParameter[] parameters = {
					new SqlParameter("@yn", SqlDbType.TinyInt),
					new SqlParameter("@UserID", SqlDbType.Int),
					new SqlParameter("@UserName", SqlDbType.NVarChar,30),
					new SqlParameter("@AddIP", SqlDbType.NVarChar,30),
					new SqlParameter("@Title", SqlDbType.NVarChar,255),
					new SqlParameter("@Content", SqlDbType.NVarChar,-1),
					new SqlParameter("@AddTime", SqlDbType.DateTime),
					new SqlParameter("@ReContent", SqlDbType.NVarChar,-1),
					new SqlParameter("@ReTime", SqlDbType.DateTime),
					new SqlParameter("@ReUser", SqlDbType.NVarChar,30),
					new SqlParameter("@IsDel", SqlDbType.Bit),
					new SqlParameter("@GuestBookID", SqlDbType.Int)};
			// yn is bound as TinyInt, so values outside 0 to 255 fail when the command executes.
			parameters[0].Value = model.yn;
			parameters[1].Value = model.UserID;
			parameters[2].Value = model.UserName;
			parameters[3].Value = model.AddIP;
			parameters[4].Value = model.Title;
			parameters[5].Value = model.Content;
			parameters[6].Value = model.AddTime;
			parameters[7].Value = model.ReContent;
			parameters[8].Value = model.ReTime;
			parameters[9].Value = model.ReUser;
			parameters[10].Value = model.IsDel;
			parameters[11].Value = model.GuestBookID;
			if(b)
			model.GuestBookID = Convert.ToInt32(DbHelper.ExecuteScalar("insert into obsalia_GuestBook([yn],[UserID],[UserName],[AddIP],[Title],[Content],[AddTime],[ReContent],[ReTime],[ReUser],[IsDel]) values(@yn,@UserID,@UserName,@AddIP,@Title,@Content,@AddTime,@ReContent,@ReTime,@ReUser,@IsDel);select SCOPE_IDENTITY()", parameters));
			else
			DbHelper.ExecuteSql("update obsalia_GuestBook set [yn]=@yn,[UserID]=@UserID,[UserName]=@UserName,[AddIP]=@AddIP,[Title]=@Title,[Content]=@Content,[AddTime]=@AddTime,[ReContent]=@ReContent,[ReTime]=@ReTime,[ReUser]=@ReUser,[IsDel]=@IsDel where [GuestBookID]=@GuestBookID", parameters);
			return model.GuestBookID;
		}
		
		/// <summary>
		/// Joins the caller's assignments into a single set clause for the one GuestBookID given.
		/// For example, ["yn=1","ReUser='admin'"] with ID 12 gives "update obsalia_GuestBook set
		/// yn=1,ReUser='admin' where GuestBookID=12". At least one assignment is required.
		/// </summary>
		public int UpDateGuestBook(List<string> StrValue,int ID)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("update obsalia_GuestBook set ");
			for (int i = 0; i < StrValue.Count; i++)
			{
				strSql.Append(StrValue[i].ToString());
				if (i < StrValue.Count - 1)
				{
					strSql.Append(",");
				}
			}
			strSql.Append(" where GuestBookID=");
			strSql.Append(ID.ToString());
			return DbHelper.ExecuteSql(strSql.ToString());
		}
		public int UpDateGuestBook(List<string> StrValue,string IDs)
		{
			StringBuilder strSql=new StringBuilder();
			List<SqlParameter> idParms = new List<SqlParameter>();
			strSql.Append("update obsalia_GuestBook set ");
			for (int i = 0; i < StrValue.Count; i++)
			{
				strSql.Append(StrValue[i].ToString());
				if (i < StrValue.Count - 1)
				{
					strSql.Append(",");
				}
			}
			strSql.Append(" where GuestBookID in(");
			// idParms is filled here and copied to an array only in the return statement below.
			strSql.Append(BuildIdList(IDs, idParms));
			strSql.Append(")");
			return DbHelper.ExecuteSql(strSql.ToString(), idParms.ToArray());
		}
        /// <summary>
        /// Updates every row whose ziduan column equals id. ziduan can be any column, such as
        /// UserID, so one call can change many entries.
        /// </summary>
        public int UpDateGuestBook(string strvalue, string ziduan, object id)
        {
            return DbHelper.ExecuteSql(String.Format("update obsalia_GuestBook set {0} where {1}=@id", strvalue, ziduan), new SqlParameter("@id", id));
        }
		/// <summary>
		/// Maps the first matching row and returns null if no row matches. yn, UserID and
		/// GuestBookID are read with DbHelper.ToInt, and AddTime and ReTime with DbHelper.ToDate.
		/// In both branches the reader is closed before the method returns.
		/// </summary>
		public M_GuestBook GetModel(int id)
		{
			SqlParameter paras = new SqlParameter("@id", SqlDbType.Int);			
			paras.Value = id;
			M_GuestBook model=new M_GuestBook();
			SqlParameter[] paraarr=new SqlParameter[]{paras};
			SqlDataReader dr=DbHelper.ExecuteReader("select [yn],[UserID],[UserName],[AddIP],[Title],[Content],[AddTime],[ReContent],[ReTime],[ReUser],[IsDel],[GuestBookID] from obsalia_GuestBook where GuestBookID=@id",paraarr);
			if(dr.Read())
			{
				model.yn=DbHelper.ToInt(dr["yn"]);
				model.UserID=DbHelper.ToInt(dr["UserID"]);
				model.UserName=Convert.ToString(dr["UserName"]);
				model.AddIP=Convert.ToString(dr["AddIP"]);
				model.Title=Convert.ToString(dr["Title"]);
				model.Content=Convert.ToString(dr["Content"]);
				model.AddTime=DbHelper.ToDate(dr["AddTime"]);
				model.ReContent=Convert.ToString(dr["ReContent"]);
				model.ReTime=DbHelper.ToDate(dr["ReTime"]);
				model.ReUser=Convert.ToString(dr["ReUser"]);
				model.IsDel=DbHelper.ToBool(dr["IsDel"]);
				model.GuestBookID=DbHelper.ToInt(dr["GuestBookID"]);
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
		/// Maps the row the caller's reader currently points at, without advancing or closing it.
		/// Convert.ToDateTime on ReTime throws when ReTime is NULL in the database, unlike
		/// GetModel, which goes through DbHelper.ToDate.
		/// </summary>
		public M_GuestBook SetModel(SqlDataReader dr)
		{
			M_GuestBook model=new M_GuestBook();
			model.yn=Convert.ToInt32(dr["yn"]);
			model.UserID=Convert.ToInt32(dr["UserID"]);
			model.UserName=Convert.ToString(dr["UserName"]);
			model.AddIP=Convert.ToString(dr["AddIP"]);
			model.Title=Convert.ToString(dr["Title"]);
			model.Content=Convert.ToString(dr["Content"]);
			model.AddTime=Convert.ToDateTime(dr["AddTime"]);
			model.ReContent=Convert.ToString(dr["ReContent"]);
			model.ReTime=Convert.ToDateTime(dr["ReTime"]);
			model.ReUser=Convert.ToString(dr["ReUser"]);
			model.IsDel=Convert.ToBoolean(dr["IsDel"]);
			model.GuestBookID=Convert.ToInt32(dr["GuestBookID"]);
			return model;
		}
		/// <summary>
		/// Applies the same mapping to a DataRow, typically one from GetDataTable. A DBNull value
		/// in yn, UserID, AddTime, ReTime, IsDel or GuestBookID makes it throw.
		/// </summary>
		public M_GuestBook SetModel(DataRow dr)
		{
			M_GuestBook model=new M_GuestBook();
			model.yn=Convert.ToInt32(dr["yn"]);
			model.UserID=Convert.ToInt32(dr["UserID"]);
			model.UserName=Convert.ToString(dr["UserName"]);
			model.AddIP=Convert.ToString(dr["AddIP"]);
			model.Title=Convert.ToString(dr["Title"]);
			model.Content=Convert.ToString(dr["Content"]);
			model.AddTime=Convert.ToDateTime(dr["AddTime"]);
			model.ReContent=Convert.ToString(dr["ReContent"]);
			model.ReTime=Convert.ToDateTime(dr["ReTime"]);
			model.ReUser=Convert.ToString(dr["ReUser"]);
			model.IsDel=Convert.ToBoolean(dr["IsDel"]);
			model.GuestBookID=Convert.ToInt32(dr["GuestBookID"]);
			return model;
		}
		public int DelGuestBook(string ids,bool b,bool isdel)
		{
			int res=0;
			// This parameter is used only on the single-id branches. The list branches bind @IDS0,
			// @IDS1 and so on instead.
			SqlParameter paras = new SqlParameter("@IDS", SqlDbType.VarChar);			
			paras.Value = ids;
			
			if (isdel == true)
			{
			   if (b == true)
			   {
				   string sqlstr = "delete from obsalia_GuestBook where GuestBookID=@IDS";
			       SqlParameter[] parms = {paras };
			       res = DbHelper.ExecuteSql(sqlstr, parms);
			   }
			   else
			   {
				   List<SqlParameter> idParms = new List<SqlParameter>();
				   // The string concatenation calls BuildIdList, which fills idParms before the
				   // next line copies it into parms.
				   string sqlstr = "delete from obsalia_GuestBook where GuestBookID in(" + BuildIdList(ids, idParms) + ")";
			       SqlParameter[] parms = idParms.ToArray();
			       res = DbHelper.ExecuteSql(sqlstr,parms);
			   }
			}
			else
			{
				 if (b == true)
			   {
				   string sqlstr = "update obsalia_GuestBook set IsDel=1 where GuestBookID=@IDS";
			       SqlParameter[] parms = {paras };
			       res = DbHelper.ExecuteSql(sqlstr, parms);
			   }
			   else
			   {
				   List<SqlParameter> idParms = new List<SqlParameter>();
				   string sqlstr = "update obsalia_GuestBook set IsDel=1 where GuestBookID in(" + BuildIdList(ids, idParms) + ")";
			       SqlParameter[] parms = idParms.ToArray();
			       res = DbHelper.ExecuteSql(sqlstr,parms);
			   }
			}
			return res;
		}
		/// <summary>
		/// where is added after "where 1=1 ", so it must start with "and", as in "and UserID=5". If
		/// where is empty, every entry is deleted or flagged.
		/// </summary>
		public int DelGuestBook(string where,bool b)
		{
			int res=0;
			if (b == true)
			{
			    string sqlstr = "delete from obsalia_GuestBook where 1=1 " + where;
			    res = DbHelper.ExecuteSql(sqlstr);
			}
			else
			{
				string sqlstr = "update obsalia_GuestBook set IsDel=1 where 1=1 " + where;
				res=DbHelper.ExecuteSql(sqlstr);
			}
			return res;
		}
		
		/// <summary>
		/// where and orderid sit directly after the IsDel value. For example, IsDel 0, where " and
		/// yn=1" and orderid " order by AddTime desc" give "where IsDel=0 and yn=1 order by AddTime
		/// desc". Pages after the first leave out the GuestBookIDs of all earlier pages. The caller
		/// must close the returned reader.
		/// </summary>
		public SqlDataReader GetList(int curpage,int pagesize,string where,string orderid,int IsDel) 
		{
			StringBuilder sbsql = new StringBuilder();
			string[] str = new string[5];
			str[0] = pagesize.ToString();
			// For example, curpage 2 with pagesize 15 gives 15, which is the number of leading ids
			// the subquery skips.
			str[1] = ((curpage-1) * pagesize).ToString();
			str[2] = where;
			str[3] = orderid;
			str[4]=IsDel.ToString();
			if (curpage == 1)
			{
				sbsql.AppendFormat("select Top {0} [yn],[UserID],[UserName],[AddIP],[Title],[Content],[AddTime],[ReContent],[ReTime],[ReUser],[IsDel],[GuestBookID] from obsalia_GuestBook where IsDel={4}{2}{3}",str);
			}
			else
			{
				// The inner and outer queries share the filter and order, so the two TOP
				// selections line up. For example, page 2 returns the 15 rows that come after the
				// first 15 in that order.
				sbsql.AppendFormat("select top {0} [yn],[UserID],[UserName],[AddIP],[Title],[Content],[AddTime],[ReContent],[ReTime],[ReUser],[IsDel],[GuestBookID] from obsalia_GuestBook where GuestBookID not in(select top {1} GuestBookID from obsalia_GuestBook where IsDel={4}{2}{3}) and IsDel={4}{2}{3}",str);
			}
	        return DbHelper.ExecuteReader(sbsql.ToString());
			} 
			
			/// <summary>
			/// Runs the same paging SQL through ExecuteDateTable. Its rows can be passed to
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
					sbsql.AppendFormat("select Top {0} [yn],[UserID],[UserName],[AddIP],[Title],[Content],[AddTime],[ReContent],[ReTime],[ReUser],[IsDel],[GuestBookID] from obsalia_GuestBook where IsDel={4}{2}{3}", str);
			
				}
				else
				{
					sbsql.AppendFormat("select top {0} [yn],[UserID],[UserName],[AddIP],[Title],[Content],[AddTime],[ReContent],[ReTime],[ReUser],[IsDel],[GuestBookID] from obsalia_GuestBook where GuestBookID not in(select top {1} GuestBookID from obsalia_GuestBook where IsDel={4}{2}{3}) and IsDel={4}{2}{3}", str);
				}
				
	            return DbHelper.ExecuteDateTable(sbsql.ToString());
			}
			/// <summary>
			/// Counts only rows with IsDel=0, whatever IsDel value was used for listing. where
			/// needs a leading " and" because it is joined to "IsDel=0" with no space.
			/// </summary>
			public int GetCount(string where)
			{
				string sqlstr = "select count(*) from obsalia_GuestBook where IsDel=0" + where;
				object obj = DbHelper.ExecuteScalar(sqlstr);
				if (obj == System.DBNull.Value)
				{
					return 0;
				}
				return Convert.ToInt32(obj);
			}
			/// <summary>
			/// Takes the maximum over all rows, soft-deleted ones included, and returns 0 when the
			/// table is empty and max gives DBNull.
			/// </summary>
			public int GetMaxID()
			{
				object obj = DbHelper.ExecuteScalar("select max(GuestBookID) from Obsalia_GuestBook");
				if (obj == System.DBNull.Value)
				{
					return 0;
				}
				return Convert.ToInt32(obj);
			}
			/// <summary>
			/// Selects the text in name for one GuestBookID. For example, ("Title",3) runs "select
			/// Title from Obsalia_GuestBook where GuestBookID=3". A NULL value comes back as "".
			/// </summary>
			public object GetValue(string name, int id)
			{
				object obj = DbHelper.ExecuteScalar("select " + name + " from Obsalia_GuestBook where GuestBookID=" + id.ToString());
				if (obj == System.DBNull.Value)
				{
					return "";
				}
				return obj;
			}
		/// <summary>
		/// Sends the six values to the stored procedure obsalia_GetGuestBookListByID, which does
		/// the paging. where and orderid go as VarChar values instead of being joined into the SQL
		/// text here.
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
	        return  DbHelper.ExecuteReaderSP("obsalia_GetGuestBookListByID", parms);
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
				// Counting from parms.Count means a list that already holds parameters still gets
				// fresh, unique names.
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
			// Returning "NULL" keeps "in(...)" from being empty, which SQL Server would reject.
			if (names.Length == 0)
			{
				return "NULL";
			}
			return names.ToString();
		}
	} 
    
}

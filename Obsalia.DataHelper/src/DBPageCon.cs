/*
 * Reads and writes rows of the obsalia_PageCon table for M_PageCon objects through the static
 * DbHelper methods. Single-record calls bind their values as SqlParameters. List, count,
 * bulk-update and conditional-delete calls instead splice caller-supplied SQL text into the
 * statement: where clauses, order clauses, "column=value" assignments and column names. Callers
 * must therefore pass well-formed fragments. Deletion is either physical or a soft delete that
 * sets IsDel=1, and the list and count queries filter on IsDel. Comma-separated ID lists pass
 * through ToIdList before they reach any IN clause.
 */
using System;
using System.Data;
using System.Text;
using System.Data.SqlClient;
using Obsalia.IDAL;
using Obsalia.DataHelper;
using System.Collections.Generic;

namespace Obsalia.DataHelper
{
	/// <summary>
	/// 数据访问类:DBPageCon
	/// </summary>
	public class DBPageCon:IPageCon
	{
		/// <summary>
		/// 增加和修改页面内容
		/// </summary>
		public int AddOrUpPageCon(Obsalia.Model.M_PageCon model , bool b)
		{
			// The assignments below index this array by position, so a new column needs its
			// SqlParameter and its model value at the same index. Size -1 on @Content maps to
			// nvarchar(max).
			SqlParameter[] parameters = {
					new SqlParameter("@Title", SqlDbType.NVarChar,500),
					new SqlParameter("@TitleColor", SqlDbType.VarChar,20),
					new SqlParameter("@Author", SqlDbType.NVarChar,20),
					new SqlParameter("@AuthorID", SqlDbType.Int,4),
					new SqlParameter("@Keywords", SqlDbType.NVarChar,200),
					new SqlParameter("@description", SqlDbType.NVarChar,200),
					new SqlParameter("@Content", SqlDbType.NVarChar,-1),
					new SqlParameter("@UserGroup", SqlDbType.Int,4),
					new SqlParameter("@Hits", SqlDbType.Int,4),
					new SqlParameter("@HtmlUrl", SqlDbType.VarChar,200),
					new SqlParameter("@OnlyTemp", SqlDbType.Bit,1),
					new SqlParameter("@TemplateUrl", SqlDbType.VarChar,200),
					new SqlParameter("@AddIP", SqlDbType.VarChar,100),
					new SqlParameter("@AddDate", SqlDbType.DateTime),
					new SqlParameter("@IsDel", SqlDbType.Bit,1),
					new SqlParameter("@ClassID", SqlDbType.Int,4),
					new SqlParameter("@PageConID", SqlDbType.Int,4)};
			parameters[0].Value = model.Title;
			parameters[1].Value = model.TitleColor;
			parameters[2].Value = model.Author;
			parameters[3].Value = model.AuthorID;
			parameters[4].Value = model.Keywords;
			parameters[5].Value = model.description;
			parameters[6].Value = model.Content;
			parameters[7].Value = model.UserGroup;
			parameters[8].Value = model.Hits;
			parameters[9].Value = model.HtmlUrl;
			parameters[10].Value = model.OnlyTemp;
			parameters[11].Value = model.TemplateUrl;
			parameters[12].Value = model.AddIP;
			parameters[13].Value = model.AddDate;
			parameters[14].Value = model.IsDel;
			parameters[15].Value = model.ClassID;
			parameters[16].Value = model.PageConID;

			// b selects insert (true) or update (false). On insert, SCOPE_IDENTITY() returns the
			// identity created by this statement, and that value is written back into
			// model.PageConID. On update, the row is matched by the ID already in the model.
			// Either way the return value is that ID, not a row count.
			if(b)
			{
				string strsql="insert into obsalia_PageCon([Title],[TitleColor],[Author],[AuthorID],[Keywords],[description],[Content],[UserGroup],[Hits],[HtmlUrl],[OnlyTemp],[TemplateUrl],[AddIP],[AddDate],[IsDel],[ClassID]) values(@Title,@TitleColor,@Author,@AuthorID,@Keywords,@description,@Content,@UserGroup,@Hits,@HtmlUrl,@OnlyTemp,@TemplateUrl,@AddIP,@AddDate,@IsDel,@ClassID);select SCOPE_IDENTITY()";
				model.PageConID = Convert.ToInt32(DbHelper.ExecuteScalar(strsql, parameters));
			}
			else
			{
				string strsql="update obsalia_PageCon set [Title]=@Title,[TitleColor]=@TitleColor,[Author]=@Author,[AuthorID]=@AuthorID,[Keywords]=@Keywords,[description]=@description,[Content]=@Content,[UserGroup]=@UserGroup,[Hits]=@Hits,[HtmlUrl]=@HtmlUrl,[OnlyTemp]=@OnlyTemp,[TemplateUrl]=@TemplateUrl,[AddIP]=@AddIP,[AddDate]=@AddDate,[IsDel]=@IsDel,[ClassID]=@ClassID where [PageConID]=@PageConID";
				DbHelper.ExecuteSql(strsql, parameters);
			}
			return model.PageConID;
		}
		/// <summary>
		/// 修改页面内容
		/// </summary>
		public int UpDatePageCon(List<string> StrValue , int ID)
		{			
			// Each list entry is a ready-made assignment such as "Hits=Hits+1", and the entries
			// are joined with commas. At least one entry is needed or nothing follows "set". The
			// row is chosen by the integer ID, so only the assignment text comes from the caller.
			StringBuilder strSql=new StringBuilder();		
			strSql.Append("update obsalia_PageCon set ");
			for (int i = 0; i < StrValue.Count; i++)
			{
				strSql.Append(StrValue[i].ToString());
				if (i < StrValue.Count-1)
					strSql.Append(",");
			}
			strSql.Append(" where PageConID=");
			strSql.Append(ID.ToString());
			return DbHelper.ExecuteSql(strSql.ToString());
		}
		/// <summary>
		/// 批量修改页面内容
		/// </summary>
		public int UpDatePageCon(List<string> StrValue, string IDs)
		{
			// Assignments are joined as in the single-row overload, but the target rows come from
			// IDs, a comma-separated list rebuilt by ToIdList; for example "4, 9,x" becomes
			// "in(4,9)".
			StringBuilder strSql = new StringBuilder();
			strSql.Append("update obsalia_PageCon set ");
			
			for (int i = 0; i < StrValue.Count; i++)
			{
				strSql.Append(StrValue[i].ToString());
				if (i < StrValue.Count - 1)
					strSql.Append(",");
			}
			strSql.Append(" where PageConID in(");
			strSql.Append(ToIdList(IDs));
			strSql.Append(")");
			return DbHelper.ExecuteSql(strSql.ToString());
		}
		/// <summary>
		/// 修改页面内容
		/// </summary>
		public int UpDatePageCon(string strvalue, string ziduan, object id)
		{
			// strvalue is the whole set clause and ziduan is the column compared in the where
			// clause. Only the compared value id is sent as a parameter, so any column can serve
			// as the key that selects rows.
			return DbHelper.ExecuteSql(string.Format("update obsalia_PageCon set {0} where {1}=@id", strvalue, ziduan), new SqlParameter("@id", id));
		}
		/// <summary>
		/// 得到一个对象实体
		/// </summary>
		public Obsalia.Model.M_PageCon GetModel(int id)
		{
			
			SqlParameter parameter = new SqlParameter("@id",SqlDbType.Int);
			parameter.Value=id;			
			Obsalia.Model.M_PageCon model=new Obsalia.Model.M_PageCon();
			string sql="select [Title],[TitleColor],[Author],[AuthorID],[Keywords],[description],[Content],[UserGroup],[Hits],[HtmlUrl],[OnlyTemp],[TemplateUrl],[AddIP],[AddDate],[IsDel],[ClassID],[PageConID] from obsalia_PageCon where PageConID=@id";
			SqlDataReader dr;
			SqlParameter[] ps = new SqlParameter[1] { parameter };
			dr = DbHelper.ExecuteReader(sql, ps);
			// The model is filled only when Read finds a row; otherwise null is returned. The
			// reader is closed and disposed on both branches before returning.
			if (dr.Read())
			{
				model.Title=Convert.ToString(dr["Title"]);
				model.TitleColor=Convert.ToString(dr["TitleColor"]);
				model.Author=Convert.ToString(dr["Author"]);
                model.AuthorID = DbHelper.ToInt(dr["AuthorID"]);
				model.Keywords=Convert.ToString(dr["Keywords"]);
				model.description=Convert.ToString(dr["description"]);
				model.Content=Convert.ToString(dr["Content"]);
                model.UserGroup = DbHelper.ToInt(dr["UserGroup"]);
                model.Hits = DbHelper.ToInt(dr["Hits"]);
				model.HtmlUrl=Convert.ToString(dr["HtmlUrl"]);
                model.OnlyTemp = DbHelper.ToBool(dr["OnlyTemp"]);
				model.TemplateUrl=Convert.ToString(dr["TemplateUrl"]);
				model.AddIP=Convert.ToString(dr["AddIP"]);
                model.AddDate = DbHelper.ToDate(dr["AddDate"]);
                model.IsDel = DbHelper.ToBool(dr["IsDel"]);
                model.ClassID = DbHelper.ToInt(dr["ClassID"]);
                model.PageConID = DbHelper.ToInt(dr["PageConID"]);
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
		/// 根据文章标题得到一个对象实体
		/// </summary>
		public Obsalia.Model.M_PageCon GetModel(string Title)
		{
			
			SqlParameter parameter = new SqlParameter("@Title",SqlDbType.NVarChar);
			parameter.Value=Title;			
			Obsalia.Model.M_PageCon model=new Obsalia.Model.M_PageCon();
			// TOP 1 has no ORDER BY, so when several rows share a title the server decides which
			// one comes back.
			string sql="select top 1 [Title],[TitleColor],[Author],[AuthorID],[Keywords],[description],[Content],[UserGroup],[Hits],[HtmlUrl],[OnlyTemp],[TemplateUrl],[AddIP],[AddDate],[IsDel],[ClassID],[PageConID] from obsalia_PageCon where Title=@Title";
			SqlDataReader dr;
			SqlParameter[] ps = new SqlParameter[1] { parameter };
			dr = DbHelper.ExecuteReader(sql, ps);
			// Uses the same field mapping and null-on-miss behaviour as the ID lookup.
			if (dr.Read())
			{
				model.Title=Convert.ToString(dr["Title"]);
				model.TitleColor=Convert.ToString(dr["TitleColor"]);
				model.Author=Convert.ToString(dr["Author"]);
                model.AuthorID = DbHelper.ToInt(dr["AuthorID"]);
				model.Keywords=Convert.ToString(dr["Keywords"]);
				model.description=Convert.ToString(dr["description"]);
				model.Content=Convert.ToString(dr["Content"]);
                model.UserGroup = DbHelper.ToInt(dr["UserGroup"]);
                model.Hits = DbHelper.ToInt(dr["Hits"]);
				model.HtmlUrl=Convert.ToString(dr["HtmlUrl"]);
                model.OnlyTemp = DbHelper.ToBool(dr["OnlyTemp"]);
				model.TemplateUrl=Convert.ToString(dr["TemplateUrl"]);
				model.AddIP=Convert.ToString(dr["AddIP"]);
                model.AddDate = DbHelper.ToDate(dr["AddDate"]);
                model.IsDel = DbHelper.ToBool(dr["IsDel"]);
                model.ClassID = DbHelper.ToInt(dr["ClassID"]);
                model.PageConID = DbHelper.ToInt(dr["PageConID"]);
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
		/// 把数据库实体转换为对象实体
		/// </summary>
		public Obsalia.Model.M_PageCon SetModel(SqlDataReader dr)
		{
			// Maps the current row of a reader the caller has already positioned with Read; the
			// reader is neither advanced nor closed here. Convert.ToString turns a NULL column
			// into an empty string, but Convert.ToInt32, ToBoolean and ToDateTime throw
			// InvalidCastException on NULL.
			Obsalia.Model.M_PageCon model = new Obsalia.Model.M_PageCon();
			model.Title=Convert.ToString(dr["Title"]);
			model.TitleColor=Convert.ToString(dr["TitleColor"]);
			model.Author=Convert.ToString(dr["Author"]);
			model.AuthorID=Convert.ToInt32(dr["AuthorID"]);
			model.Keywords=Convert.ToString(dr["Keywords"]);
			model.description=Convert.ToString(dr["description"]);
			model.Content=Convert.ToString(dr["Content"]);
			model.UserGroup=Convert.ToInt32(dr["UserGroup"]);
			model.Hits=Convert.ToInt32(dr["Hits"]);
			model.HtmlUrl=Convert.ToString(dr["HtmlUrl"]);
			model.OnlyTemp=Convert.ToBoolean(dr["OnlyTemp"]);
			model.TemplateUrl=Convert.ToString(dr["TemplateUrl"]);
			model.AddIP=Convert.ToString(dr["AddIP"]);
			model.AddDate=Convert.ToDateTime(dr["AddDate"]);
			model.IsDel=Convert.ToBoolean(dr["IsDel"]);
			model.ClassID=Convert.ToInt32(dr["ClassID"]);
			model.PageConID=Convert.ToInt32(dr["PageConID"]);
			return model;
		}
		/// <summary>
		/// 把DataRow转换为对象实体
		/// </summary>
		public Obsalia.Model.M_PageCon SetModel(DataRow dr)
		{
			// Uses the same mapping and NULL rules as the reader overload, for DataRows such as
			// those in the table GetDataTable returns.
			Obsalia.Model.M_PageCon model = new Obsalia.Model.M_PageCon();
			model.Title=Convert.ToString(dr["Title"]);
			model.TitleColor=Convert.ToString(dr["TitleColor"]);
			model.Author=Convert.ToString(dr["Author"]);
			model.AuthorID=Convert.ToInt32(dr["AuthorID"]);
			model.Keywords=Convert.ToString(dr["Keywords"]);
			model.description=Convert.ToString(dr["description"]);
			model.Content=Convert.ToString(dr["Content"]);
			model.UserGroup=Convert.ToInt32(dr["UserGroup"]);
			model.Hits=Convert.ToInt32(dr["Hits"]);
			model.HtmlUrl=Convert.ToString(dr["HtmlUrl"]);
			model.OnlyTemp=Convert.ToBoolean(dr["OnlyTemp"]);
			model.TemplateUrl=Convert.ToString(dr["TemplateUrl"]);
			model.AddIP=Convert.ToString(dr["AddIP"]);
			model.AddDate=Convert.ToDateTime(dr["AddDate"]);
			model.IsDel=Convert.ToBoolean(dr["IsDel"]);
			model.ClassID=Convert.ToInt32(dr["ClassID"]);
			model.PageConID=Convert.ToInt32(dr["PageConID"]);
			return model;
		}

		/// <summary>
		/// 删除页面内容
		/// </summary>
		public int DelPageCon(string ids,bool b,bool isdel)
		{
			// isdel chooses a physical delete (true) or a soft delete that sets IsDel=1 (false). b
			// chooses a single ID compared through @IDS (false) or a comma-separated list written
			// into the IN clause by ToIdList (true). The result is the affected-row count from
			// ExecuteSql.
			int val = 0;
			SqlParameter parameter = new SqlParameter("@IDS", SqlDbType.VarChar);
			parameter.Value=ids;
			if (isdel)
			{
				if (!b)
				{
					// @IDS is VarChar and PageConID is an integer, so SQL Server converts the text
					// and ids must hold one integer in this branch.
					string strSql = "delete from obsalia_PageCon where PageConID=@IDS";
					val = DbHelper.ExecuteSql(strSql, parameter);				
				}
				else
				{					
					string strSql = "delete from obsalia_PageCon where PageConID in("+ToIdList(ids)+")";
					val = DbHelper.ExecuteSql(strSql, parameter);	
				}
			}
			else
			{
				if (!b)
				{
					string strSql = "update obsalia_PageCon set IsDel=1 where PageConID=@IDS";
					val = DbHelper.ExecuteSql(strSql, parameter);				
				}
				else
				{					
					string strSql = "update obsalia_PageCon set IsDel=1 where PageConID in("+ToIdList(ids)+")";
					val = DbHelper.ExecuteSql(strSql, parameter);	
				}
			}			
			return val;
		}
		/// <summary>
		/// 删除页面内容
		/// </summary>
		public int DelPageCon(string where,bool b)
		{
			// b true deletes the matching rows and false soft-deletes them. The "where 1=1 "
			// prefix lets where be empty, which affects every row, or continue the condition, e.g.
			// " and ClassID=3".
			int val = 0;
			if (b)
			{
				val =DbHelper.ExecuteSql("delete from obsalia_PageCon where 1=1 "+where);

			}
			else
			{
				val =DbHelper.ExecuteSql("update obsalia_PageCon set IsDel=1 where 1=1 "+where);
			}
			return val;
		}
		
		/// <summary>
		/// 获得数据列表
		/// </summary>
		public SqlDataReader GetList(int curpage,int pagesize,string where, string orderid,int IsDel)
		{
			StringBuilder strSql = new StringBuilder();
			// These are the format placeholders: {0} page size, {1} rows to skip, {2} extra where
			// text, {3} order text and {4} IsDel flag. For curpage 3 and pagesize 10, {1} is "20".
			// where must be empty or continue the condition (" and ..."), and orderid, if given,
			// follows it, e.g. " order by PageConID desc".
			string[] value = {pagesize.ToString(), ((curpage-1)*pagesize).ToString() , where, orderid,IsDel.ToString()};
			// curpage is 1-based and page 1 needs no skipping. Later pages exclude the first {1}
			// IDs under the same filter and order, so the example above returns rows 21 to 30. The
			// subquery and outer query both reuse {2}{3}, which keeps the page boundaries
			// consistent.
			if (curpage == 1)
				strSql.AppendFormat("select Top {0} [Title],[TitleColor],[Author],[AuthorID],[Keywords],[description],[Content],[UserGroup],[Hits],[HtmlUrl],[OnlyTemp],[TemplateUrl],[AddIP],[AddDate],[IsDel],[ClassID],[PageConID] from obsalia_PageCon where IsDel={4}{2}{3}", value);
			else
			{
				strSql.AppendFormat("select top {0} [Title],[TitleColor],[Author],[AuthorID],[Keywords],[description],[Content],[UserGroup],[Hits],[HtmlUrl],[OnlyTemp],[TemplateUrl],[AddIP],[AddDate],[IsDel],[ClassID],[PageConID] from obsalia_PageCon where PageConID not in(select top {1} PageConID from obsalia_PageCon where IsDel={4}{2}{3}) and IsDel={4}{2}{3}", value);
			}
			// The reader is returned open, and the caller must read and close it, as GetModel does
			// with its own reader.
			return DbHelper.ExecuteReader(strSql.ToString());
		}
		/// <summary>
		/// 获得数据列表
		/// </summary>
		public DataTable GetDataTable(int curpage, int pagesize, string where, string orderid,int IsDel)
		{
			// Builds the same paging SQL as the five-argument GetList, but returns the rows as a
			// DataTable through DbHelper.ExecuteDateTable instead of a reader.
			StringBuilder strSql = new StringBuilder();
			string[] value = {pagesize.ToString(), ((curpage-1)*pagesize).ToString() , where, orderid,IsDel.ToString()};
			if (curpage == 1)
				strSql.AppendFormat("select Top {0} [Title],[TitleColor],[Author],[AuthorID],[Keywords],[description],[Content],[UserGroup],[Hits],[HtmlUrl],[OnlyTemp],[TemplateUrl],[AddIP],[AddDate],[IsDel],[ClassID],[PageConID] from obsalia_PageCon where IsDel={4}{2}{3}", value);
			else
			{
				strSql.AppendFormat("select top {0} [Title],[TitleColor],[Author],[AuthorID],[Keywords],[description],[Content],[UserGroup],[Hits],[HtmlUrl],[OnlyTemp],[TemplateUrl],[AddIP],[AddDate],[IsDel],[ClassID],[PageConID] from obsalia_PageCon where PageConID not in(select top {1} PageConID from obsalia_PageCon where IsDel={4}{2}{3}) and IsDel={4}{2}{3}", value);

			}
			
			return DbHelper.ExecuteDateTable(strSql.ToString());
		}

        /// <summary>
        /// 获得记录总数
        /// </summary>
        public int GetCount(string where)
        {
            // Only rows with IsDel=0 are counted, whatever IsDel the list calls used. where is
            // appended directly and must be empty or continue the condition.
            string sql = "select count(*) from obsalia_PageCon where IsDel=0" + where;
            object obj = DbHelper.ExecuteScalar(sql);
            // A DBNull scalar is reported as 0.
            if (obj == DBNull.Value)
            {
                return 0;
            }
            return Convert.ToInt32(obj);
        }
		/// <summary>
		/// 获取最大ID
		/// </summary>
		public int GetMaxID()
		{
			// MAX over an empty table yields NULL, which arrives as DBNull and is returned as 0.
			object obj=DbHelper.ExecuteScalar("select max(PageConID) from Obsalia_PageCon");
            if (obj == DBNull.Value)
            {
                return 0;
            }
            return Convert.ToInt32(obj);
		}
		/// <summary>
		/// 获得某个值
		/// </summary>
		public object GetValue(string name, int id)
		{
			// name is placed into the select list unchanged, so it can be any column or
			// expression. A NULL value comes back as an empty string rather than DBNull.
			object obj=DbHelper.ExecuteScalar("select "+name+" from Obsalia_PageCon where PageConID="+id.ToString());
            if (obj == DBNull.Value)
            {
                return "";
            }
            return obj;
		}


        /// <summary>
        /// 获得数据列表
        /// </summary>
        public SqlDataReader GetList(int curpage, int pagesize, string where, string orderid, int IsDel, int DescOrAsc)
        {
            // Paging, filter, order, IsDel and the direction flag DescOrAsc all go as parameters
            // to the stored procedure obsalia_GetPageConListByID instead of being formatted into
            // SQL here. The returned reader stays open for the caller.
            SqlParameter[] parameters = {
					new SqlParameter("@curpage", SqlDbType.Int,4),
					new SqlParameter("@pagesize", SqlDbType.Int,4),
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

            return DbHelper.ExecuteReaderSP("obsalia_GetPageConListByID", parameters);
        }

		/// <summary>
		/// 整理以逗号分隔的编号列表
		/// </summary>
		private static string ToIdList(string ids)
		{
			// Keeps only the pieces that parse as Int32 after trimming and rewrites each one in
			// canonical form, so " 5, 007,abc,-2" gives "5,7,-2". A null input, or one with no
			// valid piece, gives "0", so the IN clause this feeds is never empty.
			List<string> list = new List<string>();
			if (ids != null)
			{
				foreach (string s in ids.Split(','))
				{
					int n;
					if (int.TryParse(s.Trim(), out n))
						list.Add(n.ToString());
				}
			}
			return list.Count > 0 ? string.Join(",", list.ToArray()) : "0";
		}
	}
}

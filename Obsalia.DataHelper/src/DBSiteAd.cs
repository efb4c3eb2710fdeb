/*
 * Reads and writes obsalia_SiteAd rows for M_SiteAd objects, following the same patterns as the
 * page-content data class. Insert, update and single lookup are parameter-bound. Paging and
 * counting take caller-supplied where and order fragments, deletion is soft or physical, and
 * ToIdList rebuilds comma-separated ID lists. Its partial update differs in taking column/value
 * pairs and binding every value as a parameter.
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
	/// 数据访问类:DBSiteAd
	/// </summary>
	public class DBSiteAd:ISiteAd
	{
		/// <summary>
		/// 增加和修改广告
		/// </summary>
		public int AddOrUpSiteAd(Obsalia.Model.M_SiteAd model , bool b)
		{
			// The parameters are filled by index below, so array order and assignment order must
			// stay in step.
			SqlParameter[] parameters = {
					new SqlParameter("@AdTitle", SqlDbType.NVarChar),
					new SqlParameter("@FileName", SqlDbType.VarChar),
					new SqlParameter("@AdType", SqlDbType.Int,4),
					new SqlParameter("@AdContent", SqlDbType.NText),
					new SqlParameter("@IsDel", SqlDbType.Bit,1),
					new SqlParameter("@AdClass", SqlDbType.Int,4),
					new SqlParameter("@AdDate", SqlDbType.DateTime),
					new SqlParameter("@SiteAdID", SqlDbType.Int,4)};
			parameters[0].Value = model.AdTitle;
			parameters[1].Value = model.FileName;
			parameters[2].Value = model.AdType;
			parameters[3].Value = model.AdContent;
			parameters[4].Value = model.IsDel;
			parameters[5].Value = model.AdClass;
			parameters[6].Value = model.AdDate;
			parameters[7].Value = model.SiteAdID;

			// b true inserts the row and stores SCOPE_IDENTITY() in model.SiteAdID. b false
			// updates the row whose SiteAdID is already in the model. The return value is that ID
			// in both cases.
			if(b)
			{
				string strsql="insert into obsalia_SiteAd([AdTitle],[FileName],[AdType],[AdContent],[IsDel],[AdClass]) values(@AdTitle,@FileName,@AdType,@AdContent,@IsDel,@AdClass);select SCOPE_IDENTITY()";
				model.SiteAdID = Convert.ToInt32(DbHelper.ExecuteScalar(strsql, parameters));
			}
			else
			{
				string strsql="update obsalia_SiteAd set [AdTitle]=@AdTitle,[FileName]=@FileName,[AdType]=@AdType,[AdContent]=@AdContent,[IsDel]=@IsDel,[AdClass]=@AdClass where [SiteAdID]=@SiteAdID";
				DbHelper.ExecuteSql(strsql, parameters);
			}
			return model.SiteAdID;
		}
		/// <summary>
		/// 修改广告
		/// </summary>
		public int UpDateSiteAd(List<string>[] StrValue , int ID)
		{			
			// Each array element is a pair: [0] is a column name written into the SQL, and [1] is
			// a value bound as @Value{i}. For example, {["AdTitle","Top"],["AdType","2"]} with ID
			// 7 yields "update obsalia_SiteAd set AdTitle = @Value0,AdType = @Value1 where
			// SiteAdID=7". Values go as strings, and SQL Server converts each one to its column
			// type.
			StringBuilder strSql=new StringBuilder();		
			SqlParameter[] parameters = new SqlParameter[StrValue.Length];
			strSql.Append("update obsalia_SiteAd set ");
			for (int i = 0; i < StrValue.Length; i++)
			{
				strSql.Append(StrValue[i][0].ToString());
				strSql.Append(" = ");
				strSql.Append("@Value" + i);
				parameters[i] = new SqlParameter("@Value" + i, StrValue[i][1]);
				if (i < StrValue.Length-1)
					strSql.Append(",");
			}
			strSql.Append(" where SiteAdID=");
			strSql.Append(ID.ToString());
			return DbHelper.ExecuteSql(strSql.ToString(), parameters);
		}
		/// <summary>
		/// 得到一个对象实体
		/// </summary>
		public Obsalia.Model.M_SiteAd GetModel(int id)
		{
			
			SqlParameter parameter = new SqlParameter("@id",SqlDbType.Int);
			parameter.Value=id;			
			Obsalia.Model.M_SiteAd model=new Obsalia.Model.M_SiteAd();
			string sql="select [AdTitle],[FileName],[AdType],[AdContent],[IsDel],[AdClass],[AdDate],[SiteAdID] from obsalia_SiteAd where SiteAdID=@id";
			SqlDataReader dr;
			SqlParameter[] ps = new SqlParameter[1] { parameter };
			dr = DbHelper.ExecuteReader(sql, ps);
			// Fields are converted with Convert, so a NULL in AdType, IsDel, AdClass, AdDate or
			// SiteAdID throws InvalidCastException. When no row matches, null is returned.
			if (dr.Read())
			{
				model.AdTitle=Convert.ToString(dr["AdTitle"]);
				model.FileName=Convert.ToString(dr["FileName"]);
				model.AdType=Convert.ToInt32(dr["AdType"]);
				model.AdContent=Convert.ToString(dr["AdContent"]);
				model.IsDel=Convert.ToBoolean(dr["IsDel"]);
				model.AdClass=Convert.ToInt32(dr["AdClass"]);
				model.AdDate=Convert.ToDateTime(dr["AdDate"]);
				model.SiteAdID=Convert.ToInt32(dr["SiteAdID"]);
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
		/// 删除广告
		/// </summary>
		public int DelSiteAd(string ids,bool b,bool isdel)
		{
			// isdel picks a physical delete or an IsDel=1 soft delete. b picks one ID compared
			// through @IDS or a list passed through ToIdList.
			int val = 0;
			SqlParameter parameter = new SqlParameter("@IDS",SqlDbType.VarChar);
			parameter.Value=ids;
			if (isdel)
			{
				if (!b)
				{
					string strSql = "delete from obsalia_SiteAd where SiteAdID=@IDS";
					val = DbHelper.ExecuteSql(strSql, parameter);
				}
				else
				{
					string strSql = "delete from obsalia_SiteAd where SiteAdID in("+ToIdList(ids)+")";
					val = DbHelper.ExecuteSql(strSql, parameter);
				}
			}
			else
			{
				if (!b)
				{
					string strSql = "update obsalia_SiteAd set IsDel=1 where SiteAdID=@IDS";
					val = DbHelper.ExecuteSql(strSql, parameter);
				}
				else
				{
					string strSql = "update obsalia_SiteAd set IsDel=1 where SiteAdID in("+ToIdList(ids)+")";
					val = DbHelper.ExecuteSql(strSql, parameter);
				}			
			}
			return val;
		}

		/// <summary>
		/// 获得数据列表
		/// </summary>
		public SqlDataReader GetList(int curpage,int pagesize,string where, string orderid,int IsDel)
		{
			StringBuilder strSql=new StringBuilder();
			// Uses the same placeholder layout and NOT IN paging as the page-content list: {1} is
			// (curpage-1)*pagesize, so page 2 with size 15 skips the first 15 IDs.
			string[] value = {pagesize.ToString(), ((curpage-1)*pagesize).ToString() , @where, orderid,IsDel.ToString()};
			if (curpage == 1)
				strSql.AppendFormat("select Top {0} [AdTitle],[FileName],[AdType],[AdContent],[IsDel],[AdClass],[AdDate],[SiteAdID] from obsalia_SiteAd where IsDel={4}{2}{3}", value);
			else
			{
				strSql.AppendFormat("select top {0} [AdTitle],[FileName],[AdType],[AdContent],[IsDel],[AdClass],[AdDate],[SiteAdID] from obsalia_SiteAd where SiteAdID not in(select top {1} SiteAdID from obsalia_SiteAd where IsDel={4}{2}{3}) and IsDel={4}{2}{3}", value);
			}
			return DbHelper.ExecuteReader(strSql.ToString());
		}
		/// <summary>
		/// 获得记录总数
		/// </summary>
		public int GetCount(int ID, string where)
		{
			// Counts only rows with IsDel=0 that also match the appended where text.
			string sql = "select count(SiteAdID) from obsalia_SiteAd where IsDel=0" + where;
			object obj = DbHelper.ExecuteScalar(sql);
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
			// An empty table gives NULL from MAX, which is returned as 0.
			object obj=DbHelper.ExecuteScalar("select max(SiteAdID) from Obsalia_SiteAd");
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
			// name is inserted into the select list unchanged, and a NULL value comes back as "".
			object obj=DbHelper.ExecuteScalar("select "+name+" from Obsalia_SiteAd where SiteAdID="+id.ToString());
            if (obj == DBNull.Value)
            {
                return "";
            }
            return obj;
		}

		/// <summary>
		/// 整理以逗号分隔的编号列表
		/// </summary>
		private static string ToIdList(string ids)
		{
			// Trimmed Int32 pieces are rejoined as in the page-content helper, and when no piece
			// is valid the result is "0", so the IN list is never empty.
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

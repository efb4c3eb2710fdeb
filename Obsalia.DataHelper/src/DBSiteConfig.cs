/*
 * Updates and reads obsalia_SiteConfig rows, each holding an ID and a SiteConfig value, through
 * DbHelper. Updates take assignment or column text written by the caller. Lookups either bind the
 * ID as a parameter or format it into the SQL.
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
	/// 数据访问类:DBSiteConfig
	/// </summary>
	public class DBSiteConfig:ISiteConfig
	{
		/// <summary>
		/// 修改网站配置信息
		/// </summary>
		public int UpDateSiteConfig(List<string> StrValue , int ID)
		{			
			// Entries are complete "column=value" assignments joined with commas. The row is
			// chosen by the integer ID, and at least one entry is needed after "set".
			StringBuilder strSql=new StringBuilder();		
			strSql.Append("update obsalia_SiteConfig set ");
			for (int i = 0; i < StrValue.Count; i++)
			{
				strSql.Append(StrValue[i].ToString());
				if (i < StrValue.Count-1)
					strSql.Append(",");
			}
			strSql.Append(" where SiteConfigID=");
			strSql.Append(ID.ToString());
			return DbHelper.ExecuteSql(strSql.ToString());
		}
		/// <summary>
		/// 修改网站配置信息
		/// </summary>
		public int UpDateSiteConfig(string strvalue, string ziduan, object id)
		{
			// strvalue is the set clause, and ziduan is the column compared with the parameter
			// @id.
			return DbHelper.ExecuteSql(string.Format("update obsalia_SiteConfig set {0} where {1}=@id", strvalue, ziduan), new SqlParameter("@id", id));
		}
		/// <summary>
		/// 得到一个对象实体
		/// </summary>
		public Obsalia.Model.M_SiteConfig GetModel(int id)
		{
			
			SqlParameter parameter = new SqlParameter("@id",SqlDbType.Int);
			parameter.Value=id;			
			Obsalia.Model.M_SiteConfig model=new Obsalia.Model.M_SiteConfig();
			string sql="select [SiteConfigID],[SiteConfig] from obsalia_SiteConfig where SiteConfigID=@id";
			SqlDataReader dr;
			SqlParameter[] ps = new SqlParameter[1] { parameter };
			dr = DbHelper.ExecuteReader(sql, ps);
			// Returns null when no row matches, and the reader is closed on both paths.
			if (dr.Read())
			{
                model.SiteConfigID = DbHelper.ToInt(dr["SiteConfigID"]);
				model.SiteConfig=Convert.ToString(dr["SiteConfig"]);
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
		public Obsalia.Model.M_SiteConfig SetModel(SqlDataReader dr)
		{
			// The caller must have positioned the reader with Read; Convert.ToInt32 throws if
			// SiteConfigID is NULL.
			Obsalia.Model.M_SiteConfig model = new Obsalia.Model.M_SiteConfig();
			model.SiteConfigID=Convert.ToInt32(dr["SiteConfigID"]);
			model.SiteConfig=Convert.ToString(dr["SiteConfig"]);
			return model;
		}
		/// <summary>
		/// 获得某个值
		/// </summary>
		public object GetValue(string name, int id)
		{
			// name goes into the select list unchanged, and a NULL value is returned as an empty
			// string.
			object obj=DbHelper.ExecuteScalar("select "+name+" from Obsalia_SiteConfig where SiteConfigID="+id.ToString());
            if (obj == DBNull.Value)
            {
                return "";
            }
            return obj;
		}
	}
}

/*
 * Reads and writes rows of the obsalia_UserLog table for the IUserLog interface, sending every
 * statement through DbHelper. Inserts write the new identity back into the model, and the delete
 * methods either remove rows or set the IsDel flag to 1. AddOrUpUserLog and GetModel bind typed
 * parameters. Elsewhere, caller text is spliced straight into the SQL, and a where fragment is
 * appended right after an existing condition, so it must start with a space and a connector such
 * as " and". Paged readers are returned open to the caller, while GetModel closes its own.
 */
using System;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using Obsalia.IDAL;                                        
using Obsalia.Model;
using System.Collections.Generic;
namespace Obsalia.DataHelper
{
	///<summary>
	///系统日志管理数据访问层
	///</summary>
	public class DBUserLog : IUserLog
	{
		///<summary>
		///插入或更新记录
		///True（插入）,False（更新）
		///</summary>
		public int AddOrUpUserLog(M_UserLog model,bool b)
		{
			// The six parameters are shared by both branches; the insert text never references
			// @UserLogID, while the update uses it as the key.
			SqlParameter [] parameters = {
					new SqlParameter("@UserID", SqlDbType.Int,4),
					new SqlParameter("@UserName", SqlDbType.NVarChar,50),
					new SqlParameter("@LogMsg", SqlDbType.NVarChar,300),
					new SqlParameter("@LogDate", SqlDbType.DateTime),
					new SqlParameter("@IsDel", SqlDbType.Bit,1),
					new SqlParameter("@UserLogID", SqlDbType.Int,4)};
			parameters[0].Value = model.UserID;
			parameters[1].Value = model.UserName;
			parameters[2].Value = model.LogMsg;
			parameters[3].Value = model.LogDate;
			parameters[4].Value = model.IsDel;
			parameters[5].Value = model.UserLogID;
			// When b is true, the insert and SCOPE_IDENTITY run as one batch and the new identity
			// is written back into model.UserLogID; a row given identity 42 leaves the model
			// holding 42.
			if(b)
				model.UserLogID = Convert.ToInt32(DbHelper.ExecuteScalar(@"insert into obsalia_UserLog([UserID],[UserName],[LogMsg],[LogDate],[IsDel]) values(@UserID,@UserName,@LogMsg,@LogDate,@IsDel);select SCOPE_IDENTITY()", parameters));
			else
				DbHelper.ExecuteSql(@"update obsalia_UserLog set [UserID]=@UserID,[UserName]=@UserName,[LogMsg]=@LogMsg,[LogDate]=@LogDate,[IsDel]=@IsDel where [UserLogID]=@UserLogID", parameters);
            // Both branches return the model's key, not a row count: the new identity after an
            // insert, or the UserLogID passed in after an update.
            return model.UserLogID;
		}
		///<summary>更新多个字段
		///</summary>
		public int UpDateUserLog(List<string> StrValue,int ID)
		{
			StringBuilder strSql = new StringBuilder();
            strSql.Append("update obsalia_UserLog set ");
			// Each entry is a complete assignment; entries are joined by commas, and the break
			// keeps a comma from following the last one. For ["IsDel=1", "UserID=5"] and ID 7 the
			// text becomes "update obsalia_UserLog set IsDel=1,UserID=5 where UserLogID=7".
			for(int i=0; i<StrValue.Count; i++)
			{
				strSql.Append(StrValue[i].ToString());
				if(i>=StrValue.Count-1)
					break;
				strSql.Append(",");
			}
            strSql.Append(" where UserLogID=");
            strSql.Append(ID.ToString());
			return DbHelper.ExecuteSql(strSql.ToString());
		}
		///<summary>
		///更新一个属性值
		///</summary>
		public int UpDateUserLog(string strvalue,string ziduan, object id)
		{
            // strvalue supplies the whole set clause and ziduan names the column compared with the
            // bound @id, so rows can be matched on a column other than the key.
            return DbHelper.ExecuteSql(string.Format("update obsalia_UserLog set {0} where {1}=@id", strvalue, ziduan), new SqlParameter("@id", id));
        }
		///<summary>
		///通过一个主键值得到其一整条记录
		///</summary>
        public M_UserLog GetModel(int id)
		{
			SqlParameter parameter = new SqlParameter("@id",SqlDbType.Int);
			parameter.Value = id;
			M_UserLog model = new M_UserLog();
			// Only the first row is read, and the reader is closed on both paths; a missing id
			// returns null rather than an empty model.
			SqlDataReader dr = DbHelper.ExecuteReader("select [UserID],[UserName],[LogMsg],[LogDate],[IsDel],[UserLogID] from obsalia_UserLog where UserLogID=@id", parameter);
			if (dr.Read())	
			{
				model.UserID = DbHelper.ToInt(dr["UserID"]);
				model.UserName = Convert.ToString(dr["UserName"]);
				model.LogMsg = Convert.ToString(dr["LogMsg"]);
				model.LogDate = DbHelper.ToDate(dr["LogDate"]);
				model.IsDel = DbHelper.ToBool(dr["IsDel"]);
				model.UserLogID = DbHelper.ToInt(dr["UserLogID"]);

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
        
		///<summary>
		///用dr值设置Model属性
		///</summary>				
		public M_UserLog SetModel(SqlDataReader dr)
		{
			// Maps the reader's current row without moving or closing it, so the caller must have
			// called Read and still owns the reader. Convert.ToInt32, ToDateTime and ToBoolean
			// throw InvalidCastException on DBNull, so those columns must hold values;
			// Convert.ToString turns DBNull into an empty string.
			M_UserLog model = new M_UserLog();
			model.UserID = Convert.ToInt32(dr["UserID"]);
			model.UserName = Convert.ToString(dr["UserName"]);
			model.LogMsg = Convert.ToString(dr["LogMsg"]);
			model.LogDate = Convert.ToDateTime(dr["LogDate"]);
			model.IsDel = Convert.ToBoolean(dr["IsDel"]);
			model.UserLogID = Convert.ToInt32(dr["UserLogID"]);

			return model;
		}
		///<summary>
		///用dr值设置Model属性
		///</summary>				
		public M_UserLog SetModel(DataRow dr)
		{
			// Same column-to-property mapping as the reader overload, applied to one row of a
			// DataTable.
			M_UserLog model = new M_UserLog();
			model.UserID = Convert.ToInt32(dr["UserID"]);
			model.UserName = Convert.ToString(dr["UserName"]);
			model.LogMsg = Convert.ToString(dr["LogMsg"]);
			model.LogDate = Convert.ToDateTime(dr["LogDate"]);
			model.IsDel = Convert.ToBoolean(dr["IsDel"]);
			model.UserLogID = Convert.ToInt32(dr["UserLogID"]);

			return model;
		}
		///<summary>
		///删除一条记录
		///True（物理删除）,False（更新删除状态）
		///</summary>
		public int DelUserLog(string ids,bool b,bool isdel)
		{
			// isdel picks a physical delete over setting IsDel=1; b picks a single id bound as
			// @IDS over a comma-separated list inlined after passing through SafeIds.
			int cmdresult=0;
			SqlParameter paras=new SqlParameter("@IDS",SqlDbType.VarChar);
			paras.Value=ids;
			if(isdel)
			{
				if(b)
				{
					cmdresult=DbHelper.ExecuteSql("delete from obsalia_UserLog where UserLogID=@IDS",paras);
				}
				else
				{
					// paras is still passed here, but this text has no @IDS placeholder, so only
					// the filtered ids reach the statement.
					cmdresult=DbHelper.ExecuteSql("delete from obsalia_UserLog where UserLogID in("+SafeIds(ids)+")",paras);
				}
			}
			else
			{
				if(b)
				{
					cmdresult=DbHelper.ExecuteSql("update obsalia_UserLog set IsDel=1 where UserLogID=@IDS",paras);
				}
				else
				{
					cmdresult=DbHelper.ExecuteSql("update obsalia_UserLog set IsDel=1 where UserLogID in("+SafeIds(ids)+")",paras);
				}
			}
            return cmdresult;
		}
		///<summary>
		///只保留ID列表中的数字、逗号、负号和空白
		///</summary>
		private static string SafeIds(string ids)
		{
			// For example, "3, 5;x7" becomes "3, 57"; a null or fully stripped input yields "0",
			// so the IN list never ends up empty.
			StringBuilder sb = new StringBuilder();
			if(ids!=null)
				foreach(char ch in ids)
					if((ch>='0' && ch<='9') || ch==',' || ch=='-' || char.IsWhiteSpace(ch))
						sb.Append(ch);
			return sb.Length > 0 ? sb.ToString() : "0";
		}
		///<summary>
		///根据条件删除记录
		///True（物理删除）,False（更新删除状态）
		///</summary>
		public int DelUserLog(string where,bool b)
		{
            int cmdresult = 0;
			if(b)
			{
				// The where text follows "1=1 " directly, so it must begin with a connector such
				// as "and UserID=5"; an empty string matches every row.
				cmdresult=DbHelper.ExecuteSql("delete from obsalia_UserLog where 1=1 "+where);
			}
			else
			{
				cmdresult=DbHelper.ExecuteSql("update obsalia_UserLog set IsDel=1 where 1=1 "+where);
			}
            return cmdresult;
		}
		///<summary>
		///获取分页对象
		///</summary>
		public SqlDataReader GetList(int curpage,int pagesize,string where,string orderid,int IsDel)
		{
			StringBuilder strSql = new StringBuilder();		
            // The slots hold the page size, the number of rows to skip, the where fragment, the
            // order clause and IsDel; curpage 3 with pagesize 10 skips 20 rows.
            string[] paraList = {pagesize.ToString(),((curpage-1)*pagesize).ToString(),where,orderid,IsDel.ToString()};
			// Page 1 takes the top rows directly. Later pages leave out the UserLogIDs of the
			// first skipped rows found with the same filter and order, which is why both halves
			// reuse the same slots. where follows the IsDel value directly, with orderid right
			// after it, e.g. " and UserID=5" then " order by LogDate desc".
			if(curpage==1)
				strSql.AppendFormat("select Top {0} [UserID],[UserName],[LogMsg],[LogDate],[IsDel],[UserLogID] from obsalia_UserLog where IsDel={4}{2}{3}",paraList);
			else
				strSql.AppendFormat("select top {0} [UserID],[UserName],[LogMsg],[LogDate],[IsDel],[UserLogID] from obsalia_UserLog where UserLogID not in(select top {1} UserLogID from obsalia_UserLog where IsDel={4}{2}{3}) and IsDel={4}{2}{3}",paraList);
			return DbHelper.ExecuteReader(strSql.ToString());
		}
		///<summary>
		///根据条件获取数据条数
		///</summary>
		public int GetCount(string where)
		{
			// Counts only rows with IsDel=0, whatever the where text adds, and returns 0 when the
			// scalar is null or DBNull.
			string cmdstr="select count(*) from obsalia_UserLog where IsDel=0"+where;
			object cmdresult;
			cmdresult=DbHelper.ExecuteScalar(cmdstr);
			if ((Object.Equals(cmdresult, null)) || (Object.Equals(cmdresult, System.DBNull.Value)))
			{
				return 0;
			}
			else
			{
				return Convert.ToInt32(cmdresult);
			}
		}
		///<summary>
		///根据字段名和主键值获取字段值
		///</summary>
		public object GetValue(string name,int id)
		{
			// name becomes the select expression and id is inlined as a number.
			object cmdresult = DbHelper.ExecuteScalar("select "+name+" from Obsalia_UserLog where UserLogID="+id);
			// A DBNull value comes back as an empty string; any other result, null included, is
			// returned unchanged.
			if(Object.Equals(cmdresult, System.DBNull.Value))
			{
				return "";
			}
			else
			{
				return cmdresult;
			}

		}
		///<summary>
		///获取分页对象（精确排序）
		///</summary>
		public SqlDataReader GetList(int curpage,int pagesize,string where,string orderid,int IsDel,int DescOrAsc)
		{
		// Paging and ordering happen inside the stored procedure; this method only binds the six
		// typed parameters, passing DescOrAsc through as an int.
		SqlParameter [] parameters = {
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
			return DbHelper.ExecuteReaderSP("obsalia_GetUserLogListByID", parameters);
		}	
	}
}

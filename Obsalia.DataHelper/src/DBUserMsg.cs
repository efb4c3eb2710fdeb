/*
 * Reads and writes rows of the obsalia_UserMsg table for the IUserMsg interface, sending each
 * statement through DbHelper. A row carries sender and recipient ids and names, a message type, a
 * read value and the IsDel flag, which the delete methods set to 1 unless a physical delete is
 * asked for. AddOrUpUserMsg and GetModel bind typed parameters, while the list, where and order
 * arguments are spliced into the SQL text, so a where fragment must begin with a space and a
 * connector. Paged reads return either an open SqlDataReader or a DataTable built from the same
 * query text.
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
	///站内信息管理数据访问层
	///</summary>
	public class DBUserMsg : IUserMsg
	{
		///<summary>
		///插入或更新记录
		///True（插入）,False（更新）
		///</summary>
		public int AddOrUpUserMsg(M_UserMsg model,bool b)
		{
			// All eleven parameters go to both statements; only the update text uses @UserMsgID,
			// as its key.
			SqlParameter [] parameters = {
					new SqlParameter("@Title", SqlDbType.NVarChar,200),
					new SqlParameter("@MsgContent", SqlDbType.NVarChar,2000),
					new SqlParameter("@MsgType", SqlDbType.Int,4),
					new SqlParameter("@toUserID", SqlDbType.Int,4),
					new SqlParameter("@toUserName", SqlDbType.NVarChar,50),
					new SqlParameter("@FromUserName", SqlDbType.NVarChar,50),
					new SqlParameter("@FromUserID", SqlDbType.Int,4),
					new SqlParameter("@FromDate", SqlDbType.DateTime),
					new SqlParameter("@IsDel", SqlDbType.Bit,1),
					new SqlParameter("@IsRead", SqlDbType.Int,4),
					new SqlParameter("@UserMsgID", SqlDbType.Int,4)};
			parameters[0].Value = model.Title;
			parameters[1].Value = model.MsgContent;
			parameters[2].Value = model.MsgType;
			parameters[3].Value = model.toUserID;
			parameters[4].Value = model.toUserName;
			parameters[5].Value = model.FromUserName;
			parameters[6].Value = model.FromUserID;
			parameters[7].Value = model.FromDate;
			parameters[8].Value = model.IsDel;
			parameters[9].Value = model.IsRead;
			parameters[10].Value = model.UserMsgID;
			// With b true, the insert and SCOPE_IDENTITY run as one batch and the new identity
			// overwrites model.UserMsgID; with b false, every column of the row whose UserMsgID
			// matches the model is overwritten.
			if(b)
				model.UserMsgID = Convert.ToInt32(DbHelper.ExecuteScalar(@"insert into obsalia_UserMsg([Title],[MsgContent],[MsgType],[toUserID],[toUserName],[FromUserName],[FromUserID],[FromDate],[IsDel],[IsRead]) values(@Title,@MsgContent,@MsgType,@toUserID,@toUserName,@FromUserName,@FromUserID,@FromDate,@IsDel,@IsRead);select SCOPE_IDENTITY()", parameters));
			else
				DbHelper.ExecuteSql(@"update obsalia_UserMsg set [Title]=@Title,[MsgContent]=@MsgContent,[MsgType]=@MsgType,[toUserID]=@toUserID,[toUserName]=@toUserName,[FromUserName]=@FromUserName,[FromUserID]=@FromUserID,[FromDate]=@FromDate,[IsDel]=@IsDel,[IsRead]=@IsRead where [UserMsgID]=@UserMsgID", parameters);
            // The return is the model's key, not a row count: the fresh identity after an insert,
            // or the id passed in after an update.
            return model.UserMsgID;
		}
		///<summary>更新多个字段
		///</summary>
		public int UpDateUserMsg(List<string> StrValue,int ID)
		{
			StringBuilder strSql = new StringBuilder();
            strSql.Append("update obsalia_UserMsg set ");
			// Entries are complete assignments joined by commas, and the break keeps a comma from
			// following the last one; ["IsRead=1"] with ID 9 gives "update obsalia_UserMsg set
			// IsRead=1 where UserMsgID=9".
			for(int i=0; i<StrValue.Count; i++)
			{
				strSql.Append(StrValue[i].ToString());
				if(i>=StrValue.Count-1)
					break;
				strSql.Append(",");
			}
            strSql.Append(" where UserMsgID=");
            strSql.Append(ID.ToString());
			return DbHelper.ExecuteSql(strSql.ToString());
		}
		///<summary>更新多个字段
		///</summary>
		public int UpDateUserMsg(List<string> StrValue,string IDs)
		{
			// Builds the same comma-joined set clause as the single-id overload, then applies it
			// to every id in IDs.
			StringBuilder strSql = new StringBuilder();
            strSql.Append("update obsalia_UserMsg set ");
			for(int i=0; i<StrValue.Count; i++)
			{
				strSql.Append(StrValue[i].ToString());
				if(i>=StrValue.Count-1)
					break;
				strSql.Append(",");
			}
            strSql.Append(" where UserMsgID in(");
            // IDs passes through SafeIds, so "4,5,6" yields "where UserMsgID in(4,5,6)", and any
            // character other than a digit, comma, minus sign or whitespace is dropped.
            strSql.Append(SafeIds(IDs));
            strSql.Append(")");
			return DbHelper.ExecuteSql(strSql.ToString());
		}
		///<summary>
		///更新一个属性值
		///</summary>
		public int UpDateUserMsg(string strvalue,string ziduan, object id)
		{
            // strvalue is the whole set clause and ziduan the column compared with the bound @id,
            // so rows can be matched on any column, not just UserMsgID.
            return DbHelper.ExecuteSql(string.Format("update obsalia_UserMsg set {0} where {1}=@id", strvalue, ziduan), new SqlParameter("@id", id));
        }
		///<summary>
		///通过一个主键值得到其一整条记录
		///</summary>
        public M_UserMsg GetModel(int id)
		{
			SqlParameter parameter = new SqlParameter("@id",SqlDbType.Int);
			parameter.Value = id;
			M_UserMsg model = new M_UserMsg();
			// Only the first matching row is used, and the reader is closed on both paths; null
			// signals that no message has this id.
			SqlDataReader dr = DbHelper.ExecuteReader("select [Title],[MsgContent],[MsgType],[toUserID],[toUserName],[FromUserName],[FromUserID],[FromDate],[IsDel],[IsRead],[UserMsgID] from obsalia_UserMsg where UserMsgID=@id", parameter);
			if (dr.Read())	
			{
				model.Title = Convert.ToString(dr["Title"]);
				model.MsgContent = Convert.ToString(dr["MsgContent"]);
				model.MsgType = DbHelper.ToInt(dr["MsgType"]);
				model.toUserID = DbHelper.ToInt(dr["toUserID"]);
				model.toUserName = Convert.ToString(dr["toUserName"]);
				model.FromUserName = Convert.ToString(dr["FromUserName"]);
				model.FromUserID = DbHelper.ToInt(dr["FromUserID"]);
				model.FromDate = DbHelper.ToDate(dr["FromDate"]);
				model.IsDel = DbHelper.ToBool(dr["IsDel"]);
				model.IsRead = DbHelper.ToInt(dr["IsRead"]);
				model.UserMsgID = DbHelper.ToInt(dr["UserMsgID"]);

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
		public M_UserMsg SetModel(SqlDataReader dr)
		{
			// Maps the reader's current row without moving or closing it, so the caller must have
			// called Read. Convert.ToInt32, ToDateTime and ToBoolean throw InvalidCastException on
			// DBNull, while Convert.ToString yields an empty string.
			M_UserMsg model = new M_UserMsg();
			model.Title = Convert.ToString(dr["Title"]);
			model.MsgContent = Convert.ToString(dr["MsgContent"]);
			model.MsgType = Convert.ToInt32(dr["MsgType"]);
			model.toUserID = Convert.ToInt32(dr["toUserID"]);
			model.toUserName = Convert.ToString(dr["toUserName"]);
			model.FromUserName = Convert.ToString(dr["FromUserName"]);
			model.FromUserID = Convert.ToInt32(dr["FromUserID"]);
			model.FromDate = Convert.ToDateTime(dr["FromDate"]);
			model.IsDel = Convert.ToBoolean(dr["IsDel"]);
			model.IsRead = Convert.ToInt32(dr["IsRead"]);
			model.UserMsgID = Convert.ToInt32(dr["UserMsgID"]);

			return model;
		}
		///<summary>
		///用dr值设置Model属性
		///</summary>				
		public M_UserMsg SetModel(DataRow dr)
		{
			// Same column-to-property mapping as the reader overload, applied to a DataRow, such
			// as a row of the table from GetDataTable.
			M_UserMsg model = new M_UserMsg();
			model.Title = Convert.ToString(dr["Title"]);
			model.MsgContent = Convert.ToString(dr["MsgContent"]);
			model.MsgType = Convert.ToInt32(dr["MsgType"]);
			model.toUserID = Convert.ToInt32(dr["toUserID"]);
			model.toUserName = Convert.ToString(dr["toUserName"]);
			model.FromUserName = Convert.ToString(dr["FromUserName"]);
			model.FromUserID = Convert.ToInt32(dr["FromUserID"]);
			model.FromDate = Convert.ToDateTime(dr["FromDate"]);
			model.IsDel = Convert.ToBoolean(dr["IsDel"]);
			model.IsRead = Convert.ToInt32(dr["IsRead"]);
			model.UserMsgID = Convert.ToInt32(dr["UserMsgID"]);

			return model;
		}
		///<summary>
		///删除一条记录
		///True（物理删除）,False（更新删除状态）
		///</summary>
		public int DelUserMsg(string ids,bool b,bool isdel)
		{
            // isdel chooses a physical delete over setting IsDel=1; b chooses one id bound through
            // @IDS over a comma-separated list inlined after SafeIds.
            int cmdresult = 0;
			SqlParameter paras=new SqlParameter("@IDS",SqlDbType.VarChar);
			paras.Value=ids;
			if(isdel)
			{
				if(b)
				{
					cmdresult=DbHelper.ExecuteSql("delete from obsalia_UserMsg where UserMsgID=@IDS",paras);
				}
				else
				{
					// paras is still passed, though this text has no @IDS placeholder.
					cmdresult=DbHelper.ExecuteSql("delete from obsalia_UserMsg where UserMsgID in("+SafeIds(ids)+")",paras);
				}
			}
			else
			{
				if(b)
				{
					cmdresult=DbHelper.ExecuteSql("update obsalia_UserMsg set IsDel=1 where UserMsgID=@IDS",paras);
				}
				else
				{
					cmdresult=DbHelper.ExecuteSql("update obsalia_UserMsg set IsDel=1 where UserMsgID in("+SafeIds(ids)+")",paras);
				}
			}
            return cmdresult;
		}
		///<summary>
		///只保留ID列表中的数字、逗号、负号和空白
		///</summary>
		private static string SafeIds(string ids)
		{
			// For example, "12, 15;x" becomes "12, 15"; a null or fully stripped input returns an
			// empty string, which leaves the caller's IN list empty.
			StringBuilder sb = new StringBuilder();
			if(ids!=null)
				foreach(char ch in ids)
					if((ch>='0' && ch<='9') || ch==',' || ch=='-' || char.IsWhiteSpace(ch))
						sb.Append(ch);
			return sb.ToString();
		}
		///<summary>
		///根据条件删除记录
		///True（物理删除）,False（更新删除状态）
		///</summary>
		public int DelUserMsg(string where,bool b)
		{
            // where is appended after "1=1 ", so it must start with a connector such as "and
            // toUserID=3"; an empty string matches every message.
            int cmdresult = 0;
			if(b)
			{
				cmdresult=DbHelper.ExecuteSql("delete from obsalia_UserMsg where 1=1 "+where);
			}
			else
			{
				cmdresult=DbHelper.ExecuteSql("update obsalia_UserMsg set IsDel=1 where 1=1 "+where);
			}
            return cmdresult;
		}
		///<summary>
		///获取分页对象
		///</summary>
		public SqlDataReader GetList(int curpage,int pagesize,string where,string orderid,int IsDel)
		{
			StringBuilder strSql = new StringBuilder();		
            // The array feeds the format slots: {0} page size, {1} rows to skip, {2} where
            // fragment, {3} order clause, {4} IsDel. curpage 2 with pagesize 15 skips 15 rows.
            string[] paraList = {pagesize.ToString(),((curpage-1)*pagesize).ToString(),where,orderid,IsDel.ToString()};
			// Page 1 needs no exclusion. Later pages drop the UserMsgIDs of the first skipped rows
			// found with the same filter and order, and the shared slots keep both halves
			// identical, so the pages line up.
			if(curpage==1)
				strSql.AppendFormat("select Top {0} [Title],[MsgContent],[MsgType],[toUserID],[toUserName],[FromUserName],[FromUserID],[FromDate],[IsDel],[IsRead],[UserMsgID] from obsalia_UserMsg where IsDel={4}{2}{3}",paraList);
			else
				strSql.AppendFormat("select top {0} [Title],[MsgContent],[MsgType],[toUserID],[toUserName],[FromUserName],[FromUserID],[FromDate],[IsDel],[IsRead],[UserMsgID] from obsalia_UserMsg where UserMsgID not in(select top {1} UserMsgID from obsalia_UserMsg where IsDel={4}{2}{3}) and IsDel={4}{2}{3}",paraList);
			// The reader is returned open, and the caller is left to close it.
			return DbHelper.ExecuteReader(strSql.ToString());
		}
		///<summary>
		///获取分页对象
		///</summary>
		public DataTable GetDataTable(int curpage,int pagesize,string where,string orderid,int IsDel)
		{
			StringBuilder strSql = new StringBuilder();		
            // Builds the same query text as GetList, but loads it through
            // DbHelper.ExecuteDateTable, so the caller gets a DataTable instead of a reader.
            string[] paraList = {pagesize.ToString(),((curpage-1)*pagesize).ToString(),where,orderid,IsDel.ToString()};
			if(curpage==1)
				strSql.AppendFormat("select Top {0} [Title],[MsgContent],[MsgType],[toUserID],[toUserName],[FromUserName],[FromUserID],[FromDate],[IsDel],[IsRead],[UserMsgID] from obsalia_UserMsg where IsDel={4}{2}{3}",paraList);
			else
				strSql.AppendFormat("select top {0} [Title],[MsgContent],[MsgType],[toUserID],[toUserName],[FromUserName],[FromUserID],[FromDate],[IsDel],[IsRead],[UserMsgID] from obsalia_UserMsg where UserMsgID not in(select top {1} UserMsgID from obsalia_UserMsg where IsDel={4}{2}{3}) and IsDel={4}{2}{3}",paraList);
			return DbHelper.ExecuteDateTable(strSql.ToString());
		}
		///<summary>
		///根据条件获取数据条数
		///</summary>
		public int GetCount(string where)
		{
			// Counts only rows with IsDel=0, whatever the where text adds. The where text must
			// begin with a space and a connector, e.g. " and toUserID=3", and a null or DBNull
			// scalar gives 0.
			string cmdstr="select count(*) from obsalia_UserMsg where IsDel=0"+where;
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
		///获取最大ID
		///</summary>
		public int GetMaxID()
		{
			// max over an empty table yields DBNull, which the check below turns into 0; rows with
			// IsDel=1 still count toward the maximum.
			object cmdresult = DbHelper.ExecuteScalar("select max(UserMsgID) from Obsalia_UserMsg");
			if((Object.Equals(cmdresult, null)) || (Object.Equals(cmdresult, System.DBNull.Value)))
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
			// name is inserted as the select expression and id as a literal number; DBNull comes
			// back as an empty string, and anything else is returned unchanged.
			object cmdresult = DbHelper.ExecuteScalar("select "+name+" from Obsalia_UserMsg where UserMsgID="+id);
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
		// typed parameters.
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
			return DbHelper.ExecuteReaderSP("obsalia_GetUserMsgListByID", parameters);
		}	
	}
}

/*
 * Maps rows of the obsalia_Photos table to M_Photos models and back, with every statement run
 * through DbHelper. Writes use one parameter array for both insert and update. Other updates and
 * deletes build SQL from caller-supplied fragments or comma-separated id lists, and a delete is
 * either a real DELETE or a soft delete that sets IsDel=1. Reads return one model, convert a
 * reader row or DataRow into a model, page through rows with a TOP / NOT IN pattern, count rows
 * with IsDel=0, fetch the highest id, fetch one column value, or call a paging stored procedure.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using Obsalia.Model;
using Obsalia.IDAL;

namespace Obsalia.DataHelper
{
	/// <summary>
	/// 数据访问类:Photos
	/// </summary>
	public class DBPhotos:IPhotos
	{
		/// <summary>
        /// 添加或更新文档/图片
        /// </summary>
        /// <param name="model">文档/图片模型</param>
        /// <param name="b">true添加，false更新</param>
        /// <returns></returns>
		public int AddOrUpPhotos(M_Photos model,bool b)
		{            
            // The array is positional, so the index assignments below must follow this exact
            // order. Both statements bind the parameters by name, which is why one array serves
            // both the insert and the update.
            SqlParameter[] parameters = {
					new SqlParameter("@UserID", SqlDbType.Int,4),
					new SqlParameter("@UserName", SqlDbType.NVarChar,50),
					new SqlParameter("@FileSize", SqlDbType.Int,4),
					new SqlParameter("@Title", SqlDbType.NVarChar,200),
					new SqlParameter("@FileMsg", SqlDbType.NVarChar,2000),
					new SqlParameter("@FileName", SqlDbType.NVarChar,200),
					new SqlParameter("@FileNo", SqlDbType.VarChar,32),
					new SqlParameter("@FileType", SqlDbType.VarChar,20),
					new SqlParameter("@FileClass", SqlDbType.Int,4),
					new SqlParameter("@FileClassName", SqlDbType.NVarChar,100),
					new SqlParameter("@ChannelID", SqlDbType.Int,4),
					new SqlParameter("@UploadDate", SqlDbType.DateTime),
					new SqlParameter("@Hits", SqlDbType.Int,4),
					new SqlParameter("@IsLock", SqlDbType.Bit,1),
					new SqlParameter("@LockPWD", SqlDbType.VarChar,50),
					new SqlParameter("@IsAuditing", SqlDbType.Bit,1),
					new SqlParameter("@IsDel", SqlDbType.Bit,1),
					new SqlParameter("@PhotosID", SqlDbType.Int,4)};
			parameters[0].Value = model.UserID;
			parameters[1].Value = model.UserName;
			parameters[2].Value = model.FileSize;
			parameters[3].Value = model.Title;
			parameters[4].Value = model.FileMsg;
			parameters[5].Value = model.FileName;
			parameters[6].Value = model.FileNo;
			parameters[7].Value = model.FileType;
			parameters[8].Value = model.FileClass;
			parameters[9].Value = model.FileClassName;
			parameters[10].Value = model.ChannelID;
			parameters[11].Value = model.UploadDate;
			parameters[12].Value = model.Hits;
			parameters[13].Value = model.IsLock;
			parameters[14].Value = model.LockPWD;
			parameters[15].Value = model.IsAuditing;
			parameters[16].Value = model.IsDel;
			parameters[17].Value = model.PhotosID;

            // b true inserts a row and writes PhotosID from the model rather than letting the
            // database generate one. b false updates the row whose PhotosID matches, and sets
            // PhotosID to the same value so it stays unchanged. If no row matches, the update
            // changes nothing and no error is raised here.
            if (b) DbHelper.ExecuteSql("insert into obsalia_Photos([UserID],[UserName],[FileSize],[Title],[FileMsg],[FileName],[FileNo],[FileType],[FileClass],[FileClassName],[ChannelID],[UploadDate],[Hits],[IsLock],[LockPWD],[IsAuditing],[IsDel],[PhotosID]) values(@UserID,@UserName,@FileSize,@Title,@FileMsg,@FileName,@FileNo,@FileType,@FileClass,@FileClassName,@ChannelID,@UploadDate,@Hits,@IsLock,@LockPWD,@IsAuditing,@IsDel,@PhotosID)", parameters);            
            else DbHelper.ExecuteSql("update obsalia_Photos set [UserID]=@UserID,[UserName]=@UserName,[FileSize]=@FileSize,[Title]=@Title,[FileMsg]=@FileMsg,[FileName]=@FileName,[FileNo]=@FileNo,[FileType]=@FileType,[FileClass]=@FileClass,[FileClassName]=@FileClassName,[ChannelID]=@ChannelID,[UploadDate]=@UploadDate,[Hits]=@Hits,[IsLock]=@IsLock,[LockPWD]=@LockPWD,[IsAuditing]=@IsAuditing,[IsDel]=@IsDel,[PhotosID]=@PhotosID where [PhotosID]=@PhotosID", parameters);

			// Returns the id the caller put in the model, not the affected-row count from
			// ExecuteSql.
			return model.PhotosID;
		}

		/// <summary>
		/// 更新字段
		/// </summary>
		public int UpDatePhotos(List<string> StrValue,int ID)
		{            
            // Each StrValue entry is a complete assignment such as "Hits=3", and the entries are
            // joined with commas. For example, ["Hits=3","IsLock=1"] with ID 7 gives "update
            // obsalia_Photos set Hits=3,IsLock=1 where PhotosID=7". An empty list leaves nothing
            // between set and where, so the statement fails at the database.
            StringBuilder strSql = new StringBuilder();

            strSql.Append("update obsalia_Photos set ");
            for (int i = 0; i < StrValue.Count; i++)
                {
                // The test is true only for the last entry, so no trailing comma is written before
                // the where clause.
                if(i>=StrValue.Count-1) strSql.Append(StrValue[i].ToString());
                    else strSql.Append(StrValue[i].ToString()+",");
                    }
            
            strSql.Append(" where PhotosID="+ID.ToString());
			// Returns whatever DbHelper.ExecuteSql reports for the built statement.
			return DbHelper.ExecuteSql(strSql.ToString());
		}
        /// <summary>
		/// 更新字段
		/// </summary>
        public int UpDatePhotos(List<string> StrValue, string IDs)
        {
            // Builds the same SET list as the int overload, but targets every row whose id appears
            // in the comma-separated IDs string.
            StringBuilder strSql = new StringBuilder();

            strSql.Append("update obsalia_Photos set ");
            for (int i = 0; i < StrValue.Count; i++)
            {
                if (i >= StrValue.Count - 1) strSql.Append(StrValue[i].ToString());
                else strSql.Append(StrValue[i].ToString() + ",");
            }
                        
            // The id list passes through JoinIds, so " 3, 5 ,8" becomes "in(3,5,8)".
            strSql.Append(" where PhotosID in(" + JoinIds(IDs) + ")");
            return DbHelper.ExecuteSql(strSql.ToString());
        }

        /// <summary>
        /// Splits on commas, trims each piece, parses it as an int and joins the results again, so
        /// the returned text holds only integer literals. A piece that is not a number makes
        /// int.Parse throw FormatException, and this includes an empty piece from "3,,5" or a
        /// trailing comma. A value outside the int range throws OverflowException. Parsing
        /// normalises the text, so "007" becomes "7" and "+4" becomes "4".
        /// </summary>
        private static string JoinIds(string ids)
        {
            string[] parts = ids.Split(',');
            for (int i = 0; i < parts.Length; i++) parts[i] = int.Parse(parts[i].Trim()).ToString();
            return string.Join(",", parts);
        }
        /// <summary>
        /// 更新字段
        /// </summary>
        public int UpDatePhotos(string strvalue, string ziduan, object id)
        {
            // strvalue is pasted in as the SET body and ziduan as the column to compare, and only
            // the id value is bound as a parameter. For example, ("Hits=Hits+1", "PhotosID", 5)
            // runs "update obsalia_Photos set Hits=Hits+1 where PhotosID=@id" with @id = 5. The
            // SQL type of @id is inferred from the runtime type of id.
            return DbHelper.ExecuteSql(string.Format("update obsalia_Photos set {0} where {1}=@id",strvalue,ziduan), new SqlParameter("@id", id));
        }
		/// <summary>
		/// 得到一个对象实体
		/// </summary>
		public Obsalia.Model.M_Photos GetModel(int id)
		{			
			// Loads one record by PhotosID. Only the first row the reader returns is mapped, and
			// the method returns null when nothing matches.
			SqlParameter parameter = new SqlParameter("@id",SqlDbType.Int);
            parameter.Value = id;           
            M_Photos model = new M_Photos();
            string sql = "select [UserID],[UserName],[FileSize],[Title],[FileMsg],[FileName],[FileNo],[FileType],[FileClass],[FileClassName],[ChannelID],[UploadDate],[Hits],[IsLock],[LockPWD],[IsAuditing],[IsDel],[PhotosID] from obsalia_Photos where PhotosID=@id";
            SqlDataReader dr=DbHelper.ExecuteReader(sql, new SqlParameter[] { parameter });
            // Columns are converted through DbHelper's To* helpers, unlike the SetModel overloads,
            // which use Convert directly.
            if (dr.Read()) 
			{					
				model.UserID= DbHelper.ToInt(dr["UserID"]);				
				model.UserName= Convert.ToString(dr["UserName"]);	
				model.FileSize= DbHelper.ToInt(dr["FileSize"]);					
				model.Title= Convert.ToString(dr["Title"]);				
				model.FileMsg= Convert.ToString(dr["FileMsg"]);				
				model.FileName= Convert.ToString(dr["FileName"]);				
				model.FileNo= Convert.ToString(dr["FileNo"]);				
				model.FileType= Convert.ToString(dr["FileType"]);	
				model.FileClass= DbHelper.ToInt(dr["FileClass"]);				
				model.FileClassName= Convert.ToString(dr["FileClassName"]);	
				model.ChannelID= DbHelper.ToInt(dr["ChannelID"]);					
				model.UploadDate= DbHelper.ToDate(dr["UploadDate"]);					
				model.Hits= DbHelper.ToInt(dr["Hits"]);					
				model.IsLock= DbHelper.ToBool(dr["IsLock"]);				
				model.LockPWD= Convert.ToString(dr["LockPWD"]);					
				model.IsAuditing= DbHelper.ToBool(dr["IsAuditing"]);					
				model.IsDel= DbHelper.ToBool(dr["IsDel"]);			
				model.PhotosID= DbHelper.ToInt(dr["PhotosID"]);
                // The reader is closed on both branches before returning, because the caller never
                // receives it.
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
		/// 获取对象实体模型
		/// </summary>
        public Obsalia.Model.M_Photos SetModel(SqlDataReader dr)
        {
            // Converts the reader's current row, so the caller must already have called Read().
            // The reader is neither advanced nor closed here. Convert.ToString turns a DBNull
            // column into an empty string, while Convert.ToInt32, ToDateTime and ToBoolean throw
            // InvalidCastException on DBNull.
            M_Photos model = new M_Photos();				
                model.UserID= Convert.ToInt32(dr["UserID"]);				
				model.UserName= Convert.ToString(dr["UserName"]);	
				model.FileSize= Convert.ToInt32(dr["FileSize"]);					
				model.Title= Convert.ToString(dr["Title"]);				
				model.FileMsg= Convert.ToString(dr["FileMsg"]);				
				model.FileName= Convert.ToString(dr["FileName"]);				
				model.FileNo= Convert.ToString(dr["FileNo"]);				
				model.FileType= Convert.ToString(dr["FileType"]);	
				model.FileClass= Convert.ToInt32(dr["FileClass"]);				
				model.FileClassName= Convert.ToString(dr["FileClassName"]);	
				model.ChannelID= Convert.ToInt32(dr["ChannelID"]);					
				model.UploadDate= Convert.ToDateTime(dr["UploadDate"]);					
				model.Hits= Convert.ToInt32(dr["Hits"]);					
				model.IsLock= Convert.ToBoolean(dr["IsLock"]);				
				model.LockPWD= Convert.ToString(dr["LockPWD"]);					
				model.IsAuditing= Convert.ToBoolean(dr["IsAuditing"]);					
				model.IsDel= Convert.ToBoolean(dr["IsDel"]);			
				model.PhotosID= Convert.ToInt32(dr["PhotosID"]);	
				return model;
        }

        /// <summary>
		/// 获取对象实体模型
		/// </summary>
        public Obsalia.Model.M_Photos SetModel(DataRow dr)
        {
            // Uses the same mapping for a DataRow, such as one from GetDataTable. A column missing
            // from the row's table makes the indexer throw ArgumentException, and the DBNull rules
            // are the same as in the reader overload.
            M_Photos model = new M_Photos();
            model.UserID = Convert.ToInt32(dr["UserID"]);
            model.UserName = Convert.ToString(dr["UserName"]);
            model.FileSize = Convert.ToInt32(dr["FileSize"]);
            model.Title = Convert.ToString(dr["Title"]);
            model.FileMsg = Convert.ToString(dr["FileMsg"]);
            model.FileName = Convert.ToString(dr["FileName"]);
            model.FileNo = Convert.ToString(dr["FileNo"]);
            model.FileType = Convert.ToString(dr["FileType"]);
            model.FileClass = Convert.ToInt32(dr["FileClass"]);
            model.FileClassName = Convert.ToString(dr["FileClassName"]);
            model.ChannelID = Convert.ToInt32(dr["ChannelID"]);
            model.UploadDate = Convert.ToDateTime(dr["UploadDate"]);
            model.Hits = Convert.ToInt32(dr["Hits"]);
            model.IsLock = Convert.ToBoolean(dr["IsLock"]);
            model.LockPWD = Convert.ToString(dr["LockPWD"]);
            model.IsAuditing = Convert.ToBoolean(dr["IsAuditing"]);
            model.IsDel = Convert.ToBoolean(dr["IsDel"]);
            model.PhotosID = Convert.ToInt32(dr["PhotosID"]);
            return model;
        }

        /// <summary>
        /// 删除一条数据
        /// </summary>
        /// <param name="ids">单个id 或多个id用,隔开</param>
        /// <param name="b">true单个id，false多个id</param>
        /// <param name="isdel">true删除，false假删除</param>
        /// <returns></returns>
        public int DelPhotos(string ids,bool b,bool isdel)
        {
            // b selects a single id or a list, and isdel selects a real DELETE or a soft delete.
            // On the single-id path, the string is sent as a VarChar parameter and compared with
            // PhotosID by SQL Server, so non-numeric text fails at the database. On the list path,
            // the ids are inlined through JoinIds.
            int con = 0;
            SqlParameter parameter = new SqlParameter("@IDS", SqlDbType.VarChar);
            parameter.Value = ids;
            if (isdel)
            {
                if (b) con = DbHelper.ExecuteSql("delete from obsalia_Photos where PhotosID=@IDS", new SqlParameter[] { parameter }); 
                else con = DbHelper.ExecuteSql("delete from obsalia_Photos where PhotosID in(" + JoinIds(ids) + ")", new SqlParameter[] { parameter });
            }
            else
            {
                // A soft delete keeps the row but sets IsDel=1. GetCount, and list calls that pass
                // IsDel = 0, then stop returning it.
                if (b) con = DbHelper.ExecuteSql("update obsalia_Photos set IsDel=1 where PhotosID=@IDS", new SqlParameter[] { parameter });                
                else con = DbHelper.ExecuteSql("update obsalia_Photos set IsDel=1 where PhotosID in(" + JoinIds(ids) + ")", new SqlParameter[] { parameter }); 
            }
            return con;
        }

        /// <summary>
        /// 根据条件删除
        /// </summary>
        /// <param name="where">要删除或更新条件</param>
        /// <param name="b">是否删除</param>
        /// <returns></returns>
        public int DelPhotos(string where,bool b)
        {
            // where is appended after "where 1=1 ", so it must start with a connector. For
            // example, " and UserID=3" produces "delete from obsalia_Photos where 1=1  and
            // UserID=3". An empty string affects every row in the table.
            int con = 0;
            if (b)
            {
                con = DbHelper.ExecuteSql("delete from obsalia_Photos where 1=1 " + where);
            }
            else
            {
                con = DbHelper.ExecuteSql("update obsalia_Photos set IsDel=1 where 1=1 " + where);
            }
            return con;
        }

        /// <summary>
        /// 获取数据列表
        /// </summary>
        public SqlDataReader GetList(int curpage, int pagesize, string where,string orderid, int IsDel)
        {
            // The slots are {0} page size, {1} rows to skip ((curpage-1)*pagesize), {2} the where
            // fragment, {3} orderid and {4} IsDel. where follows IsDel=n directly, so it must be
            // empty or begin with " and". orderid comes right after it and supplies the ordering
            // clause.
            StringBuilder strSql = new StringBuilder();
            string[] skBuild = new string[] { pagesize.ToString(), ((curpage - 1) * pagesize).ToString(), where, orderid, IsDel.ToString() };
            // Page 1 needs no skipping, so a plain TOP query is enough.
            if (curpage == 1) strSql.AppendFormat("select Top {0} [UserID],[UserName],[FileSize],[Title],[FileMsg],[FileName],[FileNo],[FileType],[FileClass],[FileClassName],[ChannelID],[UploadDate],[Hits],[IsLock],[LockPWD],[IsAuditing],[IsDel],[PhotosID] from obsalia_Photos where IsDel={4}{2}{3}", skBuild);
            else
            {
                // For curpage 3 with pagesize 10, the subquery picks the first 20 ids under the
                // same filter and order, and the outer query takes the next 10 rows not among
                // them. The subquery must use the same where and orderid as the outer query, or
                // pages overlap or skip rows. A curpage below 1 makes {1} negative, which SQL
                // Server rejects in TOP.
                strSql.AppendFormat("select top {0} [UserID],[UserName],[FileSize],[Title],[FileMsg],[FileName],[FileNo],[FileType],[FileClass],[FileClassName],[ChannelID],[UploadDate],[Hits],[IsLock],[LockPWD],[IsAuditing],[IsDel],[PhotosID] from obsalia_Photos where PhotosID not in(select top {1} PhotosID from obsalia_Photos where IsDel={4}{2}{3}) and IsDel={4}{2}{3}", skBuild);
            }           
            // The reader is returned open, so the caller must close it after reading the rows, for
            // example with SetModel.
            return DbHelper.ExecuteReader(strSql.ToString());
        }
         
        /// <summary>
        /// 获取数据列表
        /// </summary>
        public DataTable GetDataTable(int curpage, int pagesize, string where, string orderid, int IsDel)
        {
            // Runs the same paging query as GetList, but the rows come back as a DataTable, which
            // can be mapped row by row with SetModel(DataRow).
            StringBuilder strSql = new StringBuilder();
            string[] skBuild = new string[] { pagesize.ToString(), ((curpage - 1) * pagesize).ToString(), where, orderid, IsDel.ToString() };
            if (curpage == 1) strSql.AppendFormat("select Top {0} [UserID],[UserName],[FileSize],[Title],[FileMsg],[FileName],[FileNo],[FileType],[FileClass],[FileClassName],[ChannelID],[UploadDate],[Hits],[IsLock],[LockPWD],[IsAuditing],[IsDel],[PhotosID] from obsalia_Photos where IsDel={4}{2}{3}", skBuild);
            else
            {
                strSql.AppendFormat("select top {0} [UserID],[UserName],[FileSize],[Title],[FileMsg],[FileName],[FileNo],[FileType],[FileClass],[FileClassName],[ChannelID],[UploadDate],[Hits],[IsLock],[LockPWD],[IsAuditing],[IsDel],[PhotosID] from obsalia_Photos where PhotosID not in(select top {1} PhotosID from obsalia_Photos where IsDel={4}{2}{3}) and IsDel={4}{2}{3}", skBuild);
            }
            return DbHelper.ExecuteDateTable(strSql.ToString());
        }
        /// <summary>
        /// 获取总数
        /// </summary>
        public int GetCount(string where)
        {
            // Counts only rows with IsDel=0, whatever the list calls filtered on. where must be
            // empty or start with " and", for example " and ChannelID=2".
            string sqlCount = "select count(*) from obsalia_Photos where IsDel=0" + where;
            object obj = DbHelper.ExecuteScalar(sqlCount);
            if (obj == DBNull.Value) return 0;
            else return Convert.ToInt32(obj);
        }
        /// <summary>
        /// 获取最大ID
        /// </summary>
        /// <returns></returns>
        public int GetMaxID()
        {
            // MAX over an empty table yields NULL, which arrives as DBNull and is reported as 0.
            object obj = DbHelper.ExecuteScalar("select max(PhotosID) from Obsalia_Photos");
            if (obj == DBNull.Value) return 0;
            else return Convert.ToInt32(obj);
        }
        /// <summary>
        /// 获取某列值
        /// </summary>
        /// <param name="name">列名</param>
        /// <param name="id">当前ID</param>
        /// <returns></returns>
        public object GetValue(string name, int id)
        {
            // name is inlined as the select list, so it can be one column or an expression, and id
            // is inlined as integer text. A NULL column value comes back as an empty string, so
            // callers receive either "" or the boxed column value.
            object obj = DbHelper.ExecuteScalar("select " + name + " from Obsalia_Photos where PhotosID=" + id);
            if (obj == DBNull.Value) return "";
            else return obj;
        }  

        /// <summary>
        /// 执行数据列表 StoredProcedure
        /// </summary>
        public SqlDataReader GetList(int curpage, int pagesize, string where, string orderid, int IsDel,int DescOrAsc)
        {
            // Passes the same paging inputs, plus DescOrAsc, to the stored procedure
            // obsalia_GetPhotosListByID, which defines how they are applied. The VarChar
            // parameters take their size from the assigned strings.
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
            // As with the other GetList overload, the reader is returned open and the caller must
            // close it.
            return DbHelper.ExecuteReaderSP("obsalia_GetPhotosListByID", parameters);
        }
	}
}

/*
 * Reads and writes rows of the obsalia_Temp table through DbHelper, mapping columns to and from
 * M_Temp. AddOrUpTemp either inserts or updates a whole row. UpDateTemp changes only chosen
 * columns, and GetModel loads one row by id. DelTemp either removes rows or sets IsDel=1 on them.
 * When it is given several ids, it sends the comma-separated string through IdParameters, which
 * builds one parameter per id and the matching placeholder list. GetList and GetCount read pages
 * and totals, with caller-supplied SQL fragments appended. The reader from GetList is still open
 * when it is returned; GetModel closes its own.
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
    /// 数据访问类:DBTemp
    /// </summary>
    public class DBTemp:ITemp
    {   
		/// <summary>
		/// When b is true, this inserts a new row and stores the identity from SCOPE_IDENTITY in
		/// model.TempID. When b is false, it overwrites every listed column of the row whose TempID
		/// equals model.TempID. Either way it returns model.TempID, so an update returns the id
		/// that was passed in rather than a count of rows.
		/// </summary>
		public int AddOrUpTemp(M_Temp model,bool b)
        {   
			// Values are assigned below by array index, so a new column must be added both here
			// and at the same index there. @TempID is last; only the update statement refers to
			// it.
			SqlParameter[] parameters = {
					new SqlParameter("@TempName", SqlDbType.NVarChar),
					new SqlParameter("@Explain", SqlDbType.NVarChar),
					new SqlParameter("@TempMode", SqlDbType.Int),
					new SqlParameter("@Home", SqlDbType.NVarChar),
					new SqlParameter("@Lists", SqlDbType.NVarChar),
					new SqlParameter("@List", SqlDbType.NVarChar),
					new SqlParameter("@CList", SqlDbType.NVarChar),
					new SqlParameter("@GLists", SqlDbType.NVarChar),
					new SqlParameter("@GList", SqlDbType.NVarChar),
					new SqlParameter("@SList", SqlDbType.NVarChar),
					new SqlParameter("@SLists", SqlDbType.NVarChar),
					new SqlParameter("@Content", SqlDbType.NVarChar),
					new SqlParameter("@Contents", SqlDbType.NVarChar),
					new SqlParameter("@All", SqlDbType.NVarChar),
					new SqlParameter("@eidtDate", SqlDbType.DateTime),
					new SqlParameter("@TempID", SqlDbType.Int)};
			parameters[0].Value = model.TempName;
			parameters[1].Value = model.Explain;
			parameters[2].Value = model.TempMode;
			parameters[3].Value = model.Home;
			parameters[4].Value = model.Lists;
			parameters[5].Value = model.List;
			parameters[6].Value = model.CList;
			parameters[7].Value = model.GLists;
			parameters[8].Value = model.GList;
			parameters[9].Value = model.SList;
			parameters[10].Value = model.SLists;
			parameters[11].Value = model.Content;
			parameters[12].Value = model.Contents;
			parameters[13].Value = model.All;
			parameters[14].Value = model.eidtDate;
			parameters[15].Value = model.TempID;
			// The insert writes every column except TempID and addDate. SCOPE_IDENTITY is selected
			// in the same batch, so the scalar returned is the new row's identity.
			if (b) { model.TempID = Convert.ToInt32(DbHelper.ExecuteScalar("insert into obsalia_Temp([TempName],[Explain],[TempMode],[Home],[Lists],[List],[CList],[GLists],[GList],[SList],[SLists],[Content],[Contents],[All],[eidtDate]) values(@TempName,@Explain,@TempMode,@Home,@Lists,@List,@CList,@GLists,@GList,@SList,@SLists,@Content,@Contents,@All,@eidtDate);select SCOPE_IDENTITY()", parameters)); }
            else { DbHelper.ExecuteSql("update obsalia_Temp set [TempName]=@TempName,[Explain]=@Explain,[TempMode]=@TempMode,[Home]=@Home,[Lists]=@Lists,[List]=@List,[CList]=@CList,[GLists]=@GLists,[GList]=@GList,[SList]=@SList,[SLists]=@SLists,[Content]=@Content,[Contents]=@Contents,[All]=@All,[eidtDate]=@eidtDate where [TempID]=@TempID", parameters); }
            return model.TempID;
        }


        /// <summary>
        /// 更新程序
        /// </summary>
        public int UpDateTemp(List<string>[] StrValue, int ID)
        {
            // Each StrValue[i] is a list whose item [0] is a column name, which goes into the SQL
            // text. Item [1] is that column's value, which is bound as @Value{i}. For example,
            // [["TempName","A"],["Explain","B"]] with ID 7 gives "update obsalia_Temp set TempName
            // = @Value0,Explain = @Value1 where TempID=7". At least one pair is needed for the
            // statement to have a set clause.
            StringBuilder strSql = new StringBuilder();
            SqlParameter[] parameters = new SqlParameter[StrValue.Length];
            strSql.Append("update obsalia_Temp set ");
            for (int i = 0; i < StrValue.Length; i++)
            {
                strSql.Append(StrValue[i][0].ToString());
                strSql.Append(" = ");
                strSql.Append("@Value" + i);
                parameters[i] = new SqlParameter("@Value" + i, StrValue[i][1]);
                // The comma goes only between pairs, so the last assignment runs straight into the
                // where clause.
                if (i < StrValue.Length - 1) strSql.Append(",");
            }
            // ID is an int, so it is appended as literal text instead of being bound.
            strSql.Append(" where TempID=");
            strSql.Append(ID.ToString());
            return DbHelper.ExecuteSql(strSql.ToString(), parameters);
        }

		/// <summary>
		/// 得到一个对象实体
		/// </summary>
		public M_Temp GetModel(int id)
		{			
			SqlParameter parameter=new SqlParameter("@id",SqlDbType.Int);
			parameter.Value=id;
			M_Temp model=new M_Temp();

			// addDate is read back here even though AddOrUpTemp never writes it.
			string sql="select [TempName],[Explain],[TempMode],[Home],[Lists],[List],[CList],[GLists],[GList],[SList],[SLists],[Content],[Contents],[All],[addDate],[eidtDate],[TempID] from obsalia_Temp where TempID=@id";
			SqlDataReader dr = DbHelper.ExecuteReader(sql,parameter);
			// Only the first row is read. Null text columns become "" through Convert.ToString,
			// while the int and date conversions expect non-null values.
			if(dr.Read())
			{
				model.TempName=Convert.ToString(dr["TempName"]); 
				model.Explain=Convert.ToString(dr["Explain"]); 
				model.TempMode=Convert.ToInt32(dr["TempMode"]); 
				model.Home=Convert.ToString(dr["Home"]); 
				model.Lists=Convert.ToString(dr["Lists"]); 
				model.List=Convert.ToString(dr["List"]); 
				model.CList=Convert.ToString(dr["CList"]); 
				model.GLists=Convert.ToString(dr["GLists"]); 
				model.GList=Convert.ToString(dr["GList"]); 
				model.SList=Convert.ToString(dr["SList"]); 
				model.SLists=Convert.ToString(dr["SLists"]); 
				model.Content=Convert.ToString(dr["Content"]); 
				model.Contents=Convert.ToString(dr["Contents"]); 
				model.All=Convert.ToString(dr["All"]); 
				model.addDate=Convert.ToDateTime(dr["addDate"]); 
				model.eidtDate=Convert.ToDateTime(dr["eidtDate"]); 
				model.TempID=Convert.ToInt32(dr["TempID"]); 
				
				dr.Close();
				dr.Dispose();
				return model;
			}
			else
			{
				dr.Close();
				dr.Dispose();
				// A missing id gives null, not an empty model, so callers must check for null.
				return null;
			}
		}

        /// <summary>
        /// 批量删除
        /// </summary>
        public int DelTemp(string ids, bool b, bool isdel)
        {
            // When isdel is true, rows are removed outright; when it is false, they are kept and
            // IsDel is set to 1. When b is false, ids is treated as one id bound to @IDS. When b
            // is true, ids is split as a comma list for an IN clause.
            int i = 0;
            SqlParameter sp = new SqlParameter("@IDS", SqlDbType.VarChar);
            sp.Value = ids;
            if (isdel)
            {
                if (!b)
                {
                    string strSql = "delete from obsalia_Temp where TempID=@IDS";
                    i = DbHelper.ExecuteSql(strSql, sp);
                }
                else
                {
                    string names;
                    // For example, ids "3, 5,,8" becomes @IDS0='3', @IDS1='5' and @IDS2='8', with
                    // names "@IDS0,@IDS1,@IDS2".
                    SqlParameter[] ps = IdParameters(sp, ids, out names);
                    string strSql = "delete from obsalia_Temp where TempID in(" + names + ")";
                    i = DbHelper.ExecuteSql(strSql, ps);
                }
            }
            else
            {
                if (!b)
                {
                    string strSql = "update obsalia_Temp set IsDel=1 where TempID=@IDS";
                    i = DbHelper.ExecuteSql(strSql, sp);
                }
                else
                {
                    string names;
                    SqlParameter[] ps = IdParameters(sp, ids, out names);
                    string strSql = "update obsalia_Temp set IsDel=1 where TempID in(" + names + ")";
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
            // A null ids is treated as empty. Each piece is trimmed, and blank pieces are skipped.
            // Parameters are numbered by list.Count, so the names stay consecutive even when
            // blanks are dropped.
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
            // When no usable id is found, the original @IDS parameter is kept. This way the IN
            // clause still has exactly one placeholder, holding the raw value.
            if (list.Count == 0) { names = "@IDS"; return new SqlParameter[] { sp }; }
            names = string.Join(",", keys.ToArray());
            return list.ToArray();
        }

        /// <summary>
        /// 查询列表
        /// </summary>
        public SqlDataReader GetList(int curpage, int pagesize, string where, string orderid, int IsDel)
        {
            // Pages through rows using TOP and NOT IN. For curpage 3 and pagesize 10, the subquery
            // takes the first 20 TempIDs and the outer query takes the next 10. The where and
            // orderid fragments are appended verbatim after IsDel={4}, so where should begin with
            // " and" and orderid with " order by". The same fragments are used in both the
            // subquery and the outer query, which keeps the skipped rows in step with the page
            // order.
            StringBuilder strSql = new StringBuilder();
            string[] p = { pagesize.ToString(), ((curpage - 1) * pagesize).ToString(), where, orderid, IsDel.ToString() };
            // The first page needs no skip subquery, so plain TOP is used.
            if (curpage == 1) strSql.AppendFormat("select Top {0} [TempName],[Explain],[TempMode],[Home],[Lists],[List],[CList],[GLists],[GList],[SList],[SLists],[Content],[Contents],[All],[addDate],[eidtDate],[TempID] from obsalia_Temp where IsDel={4}{2}{3}", p);	
            else
            {
                strSql.AppendFormat("select top {0} [TempName],[Explain],[TempMode],[Home],[Lists],[List],[CList],[GLists],[GList],[SList],[SLists],[Content],[Contents],[All],[addDate],[eidtDate],[TempID] from obsalia_Temp where TempID not in(select top {1} TempID from obsalia_Temp where IsDel={4}{2}{3}) and IsDel={4}{2}{3}", p);
            }
            // The reader is returned open; the caller must read it and close it.
            return DbHelper.ExecuteReader(strSql.ToString());
        }


        /// <summary>
        /// 查询列表数
        /// </summary>
        public int GetCount(int ID, string where)
        {
            // Only rows with IsDel=0 are counted, and where is appended as extra conditions. A
            // DBNull result is returned as 0.
            string strSql = "select count(TempID) from obsalia_Temp where IsDel=0" + where;
            object obj = DbHelper.ExecuteScalar(strSql);
            if (obj == DBNull.Value) { return 0; }
            else { return Convert.ToInt32(obj); }
        }

        /// <summary>
        /// 获取一个字段
        /// </summary>
        public Object GetValue(string name, string where)
        {
            // name is placed into the SQL as the selected column or expression. The value from
            // where is bound as @where and compared with TempID. A DBNull result is returned as
            // "".
            object obj = DbHelper.ExecuteScalar("select " + name + " from obsalia_Temp where TempID=@where", new SqlParameter("@where", where));
            if (obj != DBNull.Value) { return obj; }
            else { return "";  }
        }
    }
}

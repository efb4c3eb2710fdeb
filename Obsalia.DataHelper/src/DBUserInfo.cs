/*
 * Reads and writes rows of the obsalia_UserInfo table through DbHelper, mapping columns to and
 * from M_UserInfo models. Whole-model writes go through AddOrUpUserInfo, partial writes through
 * the UpDateUserInfo overloads, and removals through DelUserInfo, which either deletes rows or
 * sets IsDel to 1. Reads fetch one model by UserInfoID or UserID, page through rows with a TOP /
 * NOT IN query, count rows, or pass paging to a stored procedure. Several methods append caller
 * text straight into SQL, so where, orderid and assignment strings must be complete fragments with
 * their own leading keywords. Comma-separated id lists are turned into numbered int parameters by
 * BuildIdList.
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
	/// 数据访问类:DBUserInfo
	/// </summary>
	public class DBUserInfo:IUserInfo
	{
	/// <summary>
	/// Saves a whole model. When b is true it inserts a new row and returns the new identity. When
	/// b is false it updates the row whose UserID matches and returns model.UserInfoID unchanged.
	/// The update matches on UserID, not UserInfoID, so every row with that UserID is rewritten.
	/// </summary>
	public int AddOrUpUserInfo(M_UserInfo model,bool b)
		{
			// Parameters are later filled by array index, so their positions must stay in step
			// with the value assignments below. The -1 sizes declare NVarChar(max).
			SqlParameter[] parameters = {
					new SqlParameter("@UserID", SqlDbType.Int),
					new SqlParameter("@realName", SqlDbType.NVarChar,20),
					new SqlParameter("@sex", SqlDbType.NVarChar,20),
					new SqlParameter("@MinZu", SqlDbType.NVarChar,20),
					new SqlParameter("@Jiguan", SqlDbType.NVarChar,100),
					new SqlParameter("@ShengRi", SqlDbType.DateTime),
					new SqlParameter("@ShenGao", SqlDbType.TinyInt),
					new SqlParameter("@XueLi", SqlDbType.NVarChar,200),
					new SqlParameter("@ZhuanYe", SqlDbType.NVarChar,200),
					new SqlParameter("@phone", SqlDbType.VarChar,100),
					new SqlParameter("@qq", SqlDbType.Int),
					new SqlParameter("@ShenFenZheng", SqlDbType.VarChar,50),
					new SqlParameter("@DanWei", SqlDbType.NVarChar,200),
					new SqlParameter("@Zhiwu", SqlDbType.NVarChar,200),
					new SqlParameter("@NianShouru", SqlDbType.TinyInt),
					new SqlParameter("@XingQu", SqlDbType.NVarChar,300),
					new SqlParameter("@JiaTing", SqlDbType.NVarChar,300),
					new SqlParameter("@NowZhuzhi", SqlDbType.NVarChar,300),
					new SqlParameter("@HunYin", SqlDbType.TinyInt),
					new SqlParameter("@Son", SqlDbType.TinyInt),
					new SqlParameter("@girl", SqlDbType.TinyInt),
					new SqlParameter("@JiaoHui", SqlDbType.NVarChar,200),
					new SqlParameter("@IsShouxi", SqlDbType.TinyInt),
					new SqlParameter("@ShouxiDate", SqlDbType.NVarChar,50),
					new SqlParameter("@family", SqlDbType.NVarChar,-1),
					new SqlParameter("@Message", SqlDbType.NVarChar,-1),
					new SqlParameter("@Xiangmao", SqlDbType.NVarChar,100),
					new SqlParameter("@Xingge", SqlDbType.NVarChar,100),
					new SqlParameter("@PingJia", SqlDbType.NVarChar,100),
					new SqlParameter("@HunlianGuan", SqlDbType.NVarChar,100),
					new SqlParameter("@Aiqing", SqlDbType.NVarChar,500),
					new SqlParameter("@oNianling", SqlDbType.TinyInt),
					new SqlParameter("@oShenGao", SqlDbType.TinyInt),
					new SqlParameter("@oShencai", SqlDbType.TinyInt),
					new SqlParameter("@oXiangmao", SqlDbType.TinyInt),
					new SqlParameter("@oXueli", SqlDbType.TinyInt),
					new SqlParameter("@oZhiye", SqlDbType.NVarChar,100),
					new SqlParameter("@oDiqu", SqlDbType.NVarChar,100),
					new SqlParameter("@oFangche", SqlDbType.NVarChar,200),
					new SqlParameter("@oShouru", SqlDbType.TinyInt),
					new SqlParameter("@oXingge", SqlDbType.NVarChar,100),
					new SqlParameter("@oAihao", SqlDbType.NVarChar,100),
					new SqlParameter("@oOther", SqlDbType.NVarChar,1000),
					new SqlParameter("@IsDel", SqlDbType.Bit),
					new SqlParameter("@Tizhong", SqlDbType.TinyInt),
					new SqlParameter("@BodyZt", SqlDbType.NVarChar,100),
					new SqlParameter("@UserName", SqlDbType.NVarChar, 50),
					new SqlParameter("@NianLing", SqlDbType.TinyInt),
					new SqlParameter("@GroupID", SqlDbType.Int),
					new SqlParameter("@GroupName", SqlDbType.NVarChar, 20),
					new SqlParameter("@GroupPic", SqlDbType.VarChar, 100),
					new SqlParameter("@UserInfoID", SqlDbType.Int)};
			// Each index maps to one model property. Inserting or removing a parameter above
			// without shifting these indexes would bind values to the wrong columns.
			parameters[0].Value = model.UserID;
			parameters[1].Value = model.realName;
			parameters[2].Value = model.sex;
			parameters[3].Value = model.MinZu;
			parameters[4].Value = model.Jiguan;
			parameters[5].Value = model.ShengRi;
			parameters[6].Value = model.ShenGao;
			parameters[7].Value = model.XueLi;
			parameters[8].Value = model.ZhuanYe;
			parameters[9].Value = model.phone;
			parameters[10].Value = model.qq;
			parameters[11].Value = model.ShenFenZheng;
			parameters[12].Value = model.DanWei;
			parameters[13].Value = model.Zhiwu;
			parameters[14].Value = model.NianShouru;
			parameters[15].Value = model.XingQu;
			parameters[16].Value = model.JiaTing;
			parameters[17].Value = model.NowZhuzhi;
			parameters[18].Value = model.HunYin;
			parameters[19].Value = model.Son;
			parameters[20].Value = model.girl;
			parameters[21].Value = model.JiaoHui;
			parameters[22].Value = model.IsShouxi;
			parameters[23].Value = model.ShouxiDate;
			parameters[24].Value = model.family;
			parameters[25].Value = model.Message;
			parameters[26].Value = model.Xiangmao;
			parameters[27].Value = model.Xingge;
			parameters[28].Value = model.PingJia;
			parameters[29].Value = model.HunlianGuan;
			parameters[30].Value = model.Aiqing;
			parameters[31].Value = model.oNianling;
			parameters[32].Value = model.oShenGao;
			parameters[33].Value = model.oShencai;
			parameters[34].Value = model.oXiangmao;
			parameters[35].Value = model.oXueli;
			parameters[36].Value = model.oZhiye;
			parameters[37].Value = model.oDiqu;
			parameters[38].Value = model.oFangche;
			parameters[39].Value = model.oShouru;
			parameters[40].Value = model.oXingge;
			parameters[41].Value = model.oAihao;
			parameters[42].Value = model.oOther;
			parameters[43].Value = model.IsDel;
			parameters[44].Value = model.Tizhong;
			parameters[45].Value = model.BodyZt;
			parameters[46].Value = model.UserName;
			parameters[47].Value = model.NianLing;
			parameters[48].Value = model.GroupID;
			parameters[49].Value = model.GroupName;
			parameters[50].Value = model.GroupPic;
			parameters[51].Value = model.UserInfoID;
			// The insert batch ends with select SCOPE_IDENTITY(), so ExecuteScalar returns the
			// identity created by this insert. Convert.ToInt32 turns that numeric value into an
			// int, and it is stored back on the model before being returned.
			if (b == true)
			model.UserInfoID = Convert.ToInt32(DbHelper.ExecuteScalar("insert into obsalia_UserInfo([UserID],[realName],[sex],[MinZu],[Jiguan],[ShengRi],[ShenGao],[XueLi],[ZhuanYe],[phone],[qq],[ShenFenZheng],[DanWei],[Zhiwu],[NianShouru],[XingQu],[JiaTing],[NowZhuzhi],[HunYin],[Son],[girl],[JiaoHui],[IsShouxi],[ShouxiDate],[family],[Message],[Xiangmao],[Xingge],[PingJia],[HunlianGuan],[Aiqing],[oNianling],[oShenGao],[oShencai],[oXiangmao],[oXueli],[oZhiye],[oDiqu],[oFangche],[oShouru],[oXingge],[oAihao],[oOther],[IsDel],[Tizhong],[BodyZt],UserName,Nianling,GroupID,GroupName,GroupPic) values(@UserID,@realName,@sex,@MinZu,@Jiguan,@ShengRi,@ShenGao,@XueLi,@ZhuanYe,@phone,@qq,@ShenFenZheng,@DanWei,@Zhiwu,@NianShouru,@XingQu,@JiaTing,@NowZhuzhi,@HunYin,@Son,@girl,@JiaoHui,@IsShouxi,@ShouxiDate,@family,@Message,@Xiangmao,@Xingge,@PingJia,@HunlianGuan,@Aiqing,@oNianling,@oShenGao,@oShencai,@oXiangmao,@oXueli,@oZhiye,@oDiqu,@oFangche,@oShouru,@oXingge,@oAihao,@oOther,@IsDel,@Tizhong,@BodyZt,@UserName,@NianLing,@GroupID,@GroupName,@GroupPic);select SCOPE_IDENTITY()",parameters));
		else
				DbHelper.ExecuteSql("update obsalia_UserInfo set [realName]=@realName,[sex]=@sex,[MinZu]=@MinZu,[Jiguan]=@Jiguan,[ShengRi]=@ShengRi,[ShenGao]=@ShenGao,[XueLi]=@XueLi,[ZhuanYe]=@ZhuanYe,[phone]=@phone,[qq]=@qq,[ShenFenZheng]=@ShenFenZheng,[DanWei]=@DanWei,[Zhiwu]=@Zhiwu,[NianShouru]=@NianShouru,[XingQu]=@XingQu,[JiaTing]=@JiaTing,[NowZhuzhi]=@NowZhuzhi,[HunYin]=@HunYin,[Son]=@Son,[girl]=@girl,[JiaoHui]=@JiaoHui,[IsShouxi]=@IsShouxi,[ShouxiDate]=@ShouxiDate,[family]=@family,[Message]=@Message,[Xiangmao]=@Xiangmao,[Xingge]=@Xingge,[PingJia]=@PingJia,[HunlianGuan]=@HunlianGuan,[Aiqing]=@Aiqing,[oNianling]=@oNianling,[oShenGao]=@oShenGao,[oShencai]=@oShencai,[oXiangmao]=@oXiangmao,[oXueli]=@oXueli,[oZhiye]=@oZhiye,[oDiqu]=@oDiqu,[oFangche]=@oFangche,[oShouru]=@oShouru,[oXingge]=@oXingge,[oAihao]=@oAihao,[oOther]=@oOther,[IsDel]=@IsDel,[Tizhong]=@Tizhong,[BodyZt]=@BodyZt,UserName=@UserName,NianLing=@NianLing,GroupID=@GroupID,GroupName=@GroupName,GroupPic=@GroupPic where [UserID]=@UserID",parameters);
				// This return sits after the whole if/else, so both branches reach it. After an
				// update it returns whatever UserInfoID the caller put on the model.
				return model.UserInfoID;
		}
		/// <summary>
		/// Builds "update obsalia_UserInfo set A,B where UserInfoID=ID" from ready-made assignment
		/// strings. For example, ["realName=N'x'", "sex=N'y'"] with ID 5 gives "update
		/// obsalia_UserInfo set realName=N'x',sex=N'y' where UserInfoID=5". Each entry must already
		/// be a complete column=value assignment, and the list needs at least one entry to form a
		/// set clause.
		/// </summary>
		public int UpDateUserInfo(List<string> StrValue, int ID)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("update obsalia_UserInfo set ");
			for(int i=0;i<StrValue.Count;i++)
			{
				// The entries are appended verbatim, with no quoting or parameters, so any
				// literals must already be valid SQL text.
				strSql.Append(StrValue[i].ToString());
				// A comma goes between entries only, so the last assignment runs straight into the
				// where clause.
				if (i < StrValue.Count - 1)
				{
					strSql.Append(",");
				}

			}
			strSql.Append(" where UserInfoID=");
			// ID is an int, so its text is only digits and an optional minus sign.
			strSql.Append(ID.ToString());
			return DbHelper.ExecuteSql(strSql.ToString());
		}

		/// <summary>
		/// Works like the int overload, but the target rows come from a comma-separated list of
		/// UserInfoID values. That list is bound as parameters rather than pasted into the SQL.
		/// </summary>
		public int UpDateUserInfo(List<string> StrValue, string IDs)
		{
			StringBuilder strSql = new StringBuilder();
			strSql.Append("update obsalia_UserInfo set ");
			for (int i = 0; i < StrValue.Count; i++)
			{
				strSql.Append(StrValue[i].ToString());
				if (i < StrValue.Count - 1)
				{
					strSql.Append(",");
				}

			}
			// BuildIdList fills this list while it returns the matching placeholder names. The
			// same list then goes to ExecuteSql so the names and values stay paired.
			List<SqlParameter> idParameters = new List<SqlParameter>();
			strSql.Append(" where UserInfoID in(");
			// An empty or null IDs string yields "NULL", giving "in(NULL)". That comparison is
			// never true in SQL, so no row is updated.
			strSql.Append(BuildIdList(IDs, idParameters));
            strSql.Append(")");
			return DbHelper.ExecuteSql(strSql.ToString(), idParameters.ToArray());
		}

		private static string BuildIdList(string ids, List<SqlParameter> idParameters)
		{
			StringBuilder names = new StringBuilder();
			// A null ids is treated as empty. RemoveEmptyEntries makes doubled or trailing commas
			// harmless.
			string[] parts = (ids ?? string.Empty).Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
			for (int i = 0; i < parts.Length; i++)
			{
				string name = "@ID" + i.ToString();
				SqlParameter p = new SqlParameter(name, SqlDbType.Int);
				// Trim allows spaces around each id. int.Parse throws FormatException for a piece
				// that is not an integer and OverflowException for one beyond the int range, so
				// the statement is never run in those cases.
				p.Value = int.Parse(parts[i].Trim());
				idParameters.Add(p);
				if (i > 0)
					names.Append(",");
				names.Append(name);
			}
			// Returns "NULL" when no ids were found, because "in()" would be a syntax error.
			return names.Length > 0 ? names.ToString() : "NULL";
		}

		public int UpDateUserInfo(string strvalue, string ziduan, object id)
		{
			return DbHelper.ExecuteSql(string.Format("update obsalia_UserInfo set {0} where {1}=@id", strvalue, ziduan), new SqlParameter("@id", id));
		}
	

		/// <summary>
		/// 得到一个对象实体
		/// </summary>
		public M_UserInfo GetModel(int id)
		{
						
			// Looks up a single row by UserInfoID.
			SqlParameter[] parameters = {
					new SqlParameter("@id", SqlDbType.Int)			};
			parameters[0].Value = id;			
			
			// This model is built before the query runs but is only returned when a row is found.
			// Otherwise the method returns null.
			M_UserInfo model=new M_UserInfo();
			SqlDataReader dr = DbHelper.ExecuteReader("select [UserID],[realName],[sex],[MinZu],[Jiguan],[ShengRi],[ShenGao],[XueLi],[ZhuanYe],[phone],[qq],[ShenFenZheng],[DanWei],[Zhiwu],[NianShouru],[XingQu],[JiaTing],[NowZhuzhi],[HunYin],[Son],[girl],[JiaoHui],[IsShouxi],[ShouxiDate],[family],[Message],[Xiangmao],[Xingge],[PingJia],[HunlianGuan],[Aiqing],[oNianling],[oShenGao],[oShencai],[oXiangmao],[oXueli],[oZhiye],[oDiqu],[oFangche],[oShouru],[oXingge],[oAihao],[oOther],[IsDel],[Tizhong],[BodyZt],UserName,Nianling,GroupID,GroupName,GroupPic,[UserInfoID] from obsalia_UserInfo where UserInfoID=@id",parameters);
			
			// Only the first row is read. UserInfoID is the lookup key here, so at most one row is
			// expected.
			if(dr.Read())
			{
				// Numeric, date and bit columns go through DbHelper helpers, while text columns
				// use Convert.ToString, which turns DBNull into an empty string.
				model.UserID=DbHelper.ToInt(dr["UserID"]);
				model.realName=Convert.ToString(dr["realName"]);
				model.sex=Convert.ToString(dr["sex"]);
				model.MinZu=Convert.ToString(dr["MinZu"]);
				model.Jiguan=Convert.ToString(dr["Jiguan"]);
				model.ShengRi=DbHelper.ToDate(dr["ShengRi"]);
				model.ShenGao=DbHelper.ToInt(dr["ShenGao"]);
				model.XueLi=Convert.ToString(dr["XueLi"]);
				model.ZhuanYe=Convert.ToString(dr["ZhuanYe"]);
				model.phone=Convert.ToString(dr["phone"]);
				model.qq=DbHelper.ToInt(dr["qq"]);
				model.ShenFenZheng=Convert.ToString(dr["ShenFenZheng"]);
				model.DanWei=Convert.ToString(dr["DanWei"]);
				model.Zhiwu=Convert.ToString(dr["Zhiwu"]);
				model.NianShouru=DbHelper.ToInt(dr["NianShouru"]);
				model.XingQu=Convert.ToString(dr["XingQu"]);
				model.JiaTing=Convert.ToString(dr["JiaTing"]);
				model.NowZhuzhi=Convert.ToString(dr["NowZhuzhi"]);
				model.HunYin=DbHelper.ToInt(dr["HunYin"]);
				model.Son=DbHelper.ToInt(dr["Son"]);
				model.girl=DbHelper.ToInt(dr["girl"]);
				model.JiaoHui=Convert.ToString(dr["JiaoHui"]);
				model.IsShouxi=DbHelper.ToInt(dr["IsShouxi"]);
				model.ShouxiDate=Convert.ToString(dr["ShouxiDate"]);
				model.family=Convert.ToString(dr["family"]);
				model.Message=Convert.ToString(dr["Message"]);
				model.Xiangmao=Convert.ToString(dr["Xiangmao"]);
				model.Xingge=Convert.ToString(dr["Xingge"]);
				model.PingJia=Convert.ToString(dr["PingJia"]);
				model.HunlianGuan=Convert.ToString(dr["HunlianGuan"]);
				model.Aiqing=Convert.ToString(dr["Aiqing"]);
				model.oNianling=DbHelper.ToInt(dr["oNianling"]);
				model.oShenGao=DbHelper.ToInt(dr["oShenGao"]);
				model.oShencai=DbHelper.ToInt(dr["oShencai"]);
				model.oXiangmao=DbHelper.ToInt(dr["oXiangmao"]);
				model.oXueli=DbHelper.ToInt(dr["oXueli"]);
				model.oZhiye=Convert.ToString(dr["oZhiye"]);
				model.oDiqu=Convert.ToString(dr["oDiqu"]);
				model.oFangche=Convert.ToString(dr["oFangche"]);
				model.oShouru=DbHelper.ToInt(dr["oShouru"]);
				model.oXingge=Convert.ToString(dr["oXingge"]);
				model.oAihao=Convert.ToString(dr["oAihao"]);
				model.oOther=Convert.ToString(dr["oOther"]);
				model.IsDel=DbHelper.ToBool(dr["IsDel"]);
				model.Tizhong=DbHelper.ToInt(dr["Tizhong"]);
				model.BodyZt=Convert.ToString(dr["BodyZt"]);
				model.UserName = Convert.ToString(dr["UserName"]);
				model.NianLing = DbHelper.ToInt(dr["NianLing"]);
			    model.GroupID = DbHelper.ToInt(dr["GroupID"]);
				model.GroupName = Convert.ToString(dr["GroupName"]);
				model.GroupPic = Convert.ToString(dr["GroupPic"]);
				model.UserInfoID=DbHelper.ToInt(dr["UserInfoID"]);
				// The reader is closed and disposed on both the found and not-found paths before
				// returning, so the caller never holds it.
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
		public M_UserInfo GetUserInfo(int id)
		{
			// Same mapping as GetModel, but the lookup is by UserID. If several rows share that
			// UserID, only the first one the reader returns is mapped.
			SqlParameter[] parameters = {
					new SqlParameter("@UserID", SqlDbType.Int)			};
			parameters[0].Value =id;

			M_UserInfo model = new M_UserInfo();
			SqlDataReader dr = DbHelper.ExecuteReader("select [UserID],[realName],[sex],[MinZu],[Jiguan],[ShengRi],[ShenGao],[XueLi],[ZhuanYe],[phone],[qq],[ShenFenZheng],[DanWei],[Zhiwu],[NianShouru],[XingQu],[JiaTing],[NowZhuzhi],[HunYin],[Son],[girl],[JiaoHui],[IsShouxi],[ShouxiDate],[family],[Message],[Xiangmao],[Xingge],[PingJia],[HunlianGuan],[Aiqing],[oNianling],[oShenGao],[oShencai],[oXiangmao],[oXueli],[oZhiye],[oDiqu],[oFangche],[oShouru],[oXingge],[oAihao],[oOther],[IsDel],[Tizhong],[BodyZt],UserName,Nianling,GroupID,GroupName,GroupPic,[UserInfoID] from obsalia_UserInfo where UserID=@UserID", parameters);
			// When no row has this UserID, the reader is closed and null is returned instead of
			// the empty model.
			if (dr.Read())
			{
				model.UserID = DbHelper.ToInt(dr["UserID"]);
		model.realName = Convert.ToString(dr["realName"]);
		model.sex = Convert.ToString(dr["sex"]);
		model.MinZu = Convert.ToString(dr["MinZu"]);
		model.Jiguan = Convert.ToString(dr["Jiguan"]);
				model.ShengRi=DbHelper.ToDate(dr["ShengRi"]);
				model.ShenGao = DbHelper.ToInt(dr["ShenGao"]);
		model.XueLi = Convert.ToString(dr["XueLi"]);
		model.ZhuanYe = Convert.ToString(dr["ZhuanYe"]);
		model.phone = Convert.ToString(dr["phone"]);
				model.qq = DbHelper.ToInt(dr["qq"]);
		model.ShenFenZheng = Convert.ToString(dr["ShenFenZheng"]);
		model.DanWei = Convert.ToString(dr["DanWei"]);
		model.Zhiwu = Convert.ToString(dr["Zhiwu"]);
				model.NianShouru = DbHelper.ToInt(dr["NianShouru"]);
		model.XingQu = Convert.ToString(dr["XingQu"]);
		model.JiaTing = Convert.ToString(dr["JiaTing"]);
		model.NowZhuzhi = Convert.ToString(dr["NowZhuzhi"]);
				model.HunYin = DbHelper.ToInt(dr["HunYin"]);
				model.Son = DbHelper.ToInt(dr["Son"]);
				model.girl = DbHelper.ToInt(dr["girl"]);
		model.JiaoHui = Convert.ToString(dr["JiaoHui"]);
				model.IsShouxi = DbHelper.ToInt(dr["IsShouxi"]);
		model.ShouxiDate = Convert.ToString(dr["ShouxiDate"]);
		model.family = Convert.ToString(dr["family"]);
		model.Message = Convert.ToString(dr["Message"]);
		model.Xiangmao = Convert.ToString(dr["Xiangmao"]);
		model.Xingge = Convert.ToString(dr["Xingge"]);
		model.PingJia = Convert.ToString(dr["PingJia"]);
		model.HunlianGuan = Convert.ToString(dr["HunlianGuan"]);
		model.Aiqing = Convert.ToString(dr["Aiqing"]);
				model.oNianling = DbHelper.ToInt(dr["oNianling"]);
				model.oShenGao = DbHelper.ToInt(dr["oShenGao"]);
				model.oShencai = DbHelper.ToInt(dr["oShencai"]);
				model.oXiangmao = DbHelper.ToInt(dr["oXiangmao"]);
				model.oXueli = DbHelper.ToInt(dr["oXueli"]);
		model.oZhiye = Convert.ToString(dr["oZhiye"]);
		model.oDiqu = Convert.ToString(dr["oDiqu"]);
		model.oFangche = Convert.ToString(dr["oFangche"]);
				model.oShouru = DbHelper.ToInt(dr["oShouru"]);
		model.oXingge = Convert.ToString(dr["oXingge"]);
		model.oAihao = Convert.ToString(dr["oAihao"]);
		model.oOther = Convert.ToString(dr["oOther"]);
				model.IsDel = DbHelper.ToBool(dr["IsDel"]);
				model.Tizhong = DbHelper.ToInt(dr["Tizhong"]);
		model.BodyZt = Convert.ToString(dr["BodyZt"]);
		model.UserName = Convert.ToString(dr["UserName"]);
				model.NianLing = DbHelper.ToInt(dr["NianLing"]);
				model.GroupID = DbHelper.ToInt(dr["GroupID"]);
				model.GroupName = Convert.ToString(dr["GroupName"]);
				model.GroupPic = Convert.ToString(dr["GroupPic"]);
				model.UserInfoID = DbHelper.ToInt(dr["UserInfoID"]);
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
		/// Maps the reader's current row and neither calls Read nor closes the reader. The caller
		/// must position the reader on a row first and close it afterwards. The reader must expose
		/// every column named here, as the GetList queries do.
		/// </summary>
		public M_UserInfo SetModel(SqlDataReader dr)
		{
			M_UserInfo model = new M_UserInfo();
			// Most numeric, date and bit columns use Convert.ToInt32, ToDateTime or ToBoolean,
			// which throw InvalidCastException on DBNull. NianShouru, oShouru, NianLing and
			// GroupID go through DbHelper.ToInt instead.
			model.UserID=Convert.ToInt32(dr["UserID"]);
			model.realName=Convert.ToString(dr["realName"]);
			model.sex=Convert.ToString(dr["sex"]);
			model.MinZu=Convert.ToString(dr["MinZu"]);
			model.Jiguan=Convert.ToString(dr["Jiguan"]);
			model.ShengRi=Convert.ToDateTime(dr["ShengRi"]);
			model.ShenGao=Convert.ToInt32(dr["ShenGao"]);
			model.XueLi=Convert.ToString(dr["XueLi"]);
			model.ZhuanYe=Convert.ToString(dr["ZhuanYe"]);
			model.phone=Convert.ToString(dr["phone"]);
			model.qq=Convert.ToInt32(dr["qq"]);
			model.ShenFenZheng=Convert.ToString(dr["ShenFenZheng"]);
			model.DanWei=Convert.ToString(dr["DanWei"]);
			model.Zhiwu=Convert.ToString(dr["Zhiwu"]);
			model.NianShouru=DbHelper.ToInt(dr["NianShouru"]);
			model.XingQu=Convert.ToString(dr["XingQu"]);
			model.JiaTing=Convert.ToString(dr["JiaTing"]);
			model.NowZhuzhi=Convert.ToString(dr["NowZhuzhi"]);
			model.HunYin=Convert.ToInt32(dr["HunYin"]);
			model.Son=Convert.ToInt32(dr["Son"]);
			model.girl=Convert.ToInt32(dr["girl"]);
			model.JiaoHui=Convert.ToString(dr["JiaoHui"]);
			model.IsShouxi=Convert.ToInt32(dr["IsShouxi"]);
			model.ShouxiDate=Convert.ToString(dr["ShouxiDate"]);
			model.family=Convert.ToString(dr["family"]);
			model.Message=Convert.ToString(dr["Message"]);
			model.Xiangmao=Convert.ToString(dr["Xiangmao"]);
			model.Xingge=Convert.ToString(dr["Xingge"]);
			model.PingJia=Convert.ToString(dr["PingJia"]);
			model.HunlianGuan=Convert.ToString(dr["HunlianGuan"]);
			model.Aiqing=Convert.ToString(dr["Aiqing"]);
			model.oNianling=Convert.ToInt32(dr["oNianling"]);
			model.oShenGao=Convert.ToInt32(dr["oShenGao"]);
			model.oShencai=Convert.ToInt32(dr["oShencai"]);
			model.oXiangmao=Convert.ToInt32(dr["oXiangmao"]);
			model.oXueli=Convert.ToInt32(dr["oXueli"]);
			model.oZhiye=Convert.ToString(dr["oZhiye"]);
			model.oDiqu=Convert.ToString(dr["oDiqu"]);
			model.oFangche=Convert.ToString(dr["oFangche"]);
			model.oShouru=DbHelper.ToInt(dr["oShouru"]);
			model.oXingge=Convert.ToString(dr["oXingge"]);
			model.oAihao=Convert.ToString(dr["oAihao"]);
			model.oOther=Convert.ToString(dr["oOther"]);
			model.IsDel=Convert.ToBoolean(dr["IsDel"]);
			model.Tizhong=Convert.ToInt32(dr["Tizhong"]);
			model.BodyZt=Convert.ToString(dr["BodyZt"]);
			model.UserName=Convert.ToString(dr["UserName"]);
			model.NianLing=DbHelper.ToInt(dr["NianLing"]);
			model.GroupID=DbHelper.ToInt(dr["GroupID"]);
			model.GroupName=Convert.ToString(dr["GroupName"]);
			model.GroupPic=Convert.ToString(dr["GroupPic"]);
			model.UserInfoID=Convert.ToInt32(dr["UserInfoID"]);
			return model;
		}

		/// <summary>
		/// Maps a DataRow the same way as the reader overload, but it leaves NianLing, GroupID,
		/// GroupName and GroupPic at their defaults. That matches GetDataTable, which does not
		/// select those columns. Reading a missing column from a DataRow throws ArgumentException,
		/// so adding one of them here also requires adding it to GetDataTable's select lists.
		/// </summary>
		public M_UserInfo SetModel(DataRow dr)
		{
			M_UserInfo model = new M_UserInfo();
			model.UserID = Convert.ToInt32(dr["UserID"]);
			model.realName = Convert.ToString(dr["realName"]);
			model.sex = Convert.ToString(dr["sex"]);
			model.MinZu = Convert.ToString(dr["MinZu"]);
			model.Jiguan = Convert.ToString(dr["Jiguan"]);
			model.ShengRi = Convert.ToDateTime(dr["ShengRi"]);
			model.ShenGao = Convert.ToInt32(dr["ShenGao"]);
			model.XueLi = Convert.ToString(dr["XueLi"]);
			model.ZhuanYe = Convert.ToString(dr["ZhuanYe"]);
			model.phone = Convert.ToString(dr["phone"]);
			model.qq = Convert.ToInt32(dr["qq"]);
			model.ShenFenZheng = Convert.ToString(dr["ShenFenZheng"]);
			model.DanWei = Convert.ToString(dr["DanWei"]);
			model.Zhiwu = Convert.ToString(dr["Zhiwu"]);
			model.NianShouru = DbHelper.ToInt(dr["NianShouru"]);
			model.XingQu = Convert.ToString(dr["XingQu"]);
			model.JiaTing = Convert.ToString(dr["JiaTing"]);
			model.NowZhuzhi = Convert.ToString(dr["NowZhuzhi"]);
			model.HunYin = Convert.ToInt32(dr["HunYin"]);
			model.Son = Convert.ToInt32(dr["Son"]);
			model.girl = Convert.ToInt32(dr["girl"]);
			model.JiaoHui = Convert.ToString(dr["JiaoHui"]);
			model.IsShouxi = Convert.ToInt32(dr["IsShouxi"]);
			model.ShouxiDate = Convert.ToString(dr["ShouxiDate"]);
			model.family = Convert.ToString(dr["family"]);
			model.Message = Convert.ToString(dr["Message"]);
			model.Xiangmao = Convert.ToString(dr["Xiangmao"]);
			model.Xingge = Convert.ToString(dr["Xingge"]);
			model.PingJia = Convert.ToString(dr["PingJia"]);
			model.HunlianGuan = Convert.ToString(dr["HunlianGuan"]);
			model.Aiqing = Convert.ToString(dr["Aiqing"]);
			model.oNianling = Convert.ToInt32(dr["oNianling"]);
			model.oShenGao = Convert.ToInt32(dr["oShenGao"]);
			model.oShencai = Convert.ToInt32(dr["oShencai"]);
			model.oXiangmao = Convert.ToInt32(dr["oXiangmao"]);
			model.oXueli = Convert.ToInt32(dr["oXueli"]);
			model.oZhiye = Convert.ToString(dr["oZhiye"]);
			model.oDiqu = Convert.ToString(dr["oDiqu"]);
			model.oFangche = Convert.ToString(dr["oFangche"]);
			model.oShouru = DbHelper.ToInt(dr["oShouru"]);
			model.oXingge = Convert.ToString(dr["oXingge"]);
			model.oAihao = Convert.ToString(dr["oAihao"]);
			model.oOther = Convert.ToString(dr["oOther"]);
			model.IsDel = Convert.ToBoolean(dr["IsDel"]);
			model.Tizhong = Convert.ToInt32(dr["Tizhong"]);
			model.BodyZt = Convert.ToString(dr["BodyZt"]);
			model.UserName = Convert.ToString(dr["UserName"]);
			model.UserInfoID = Convert.ToInt32(dr["UserInfoID"]);
			return model;
		}

		/// <summary>
		/// 删除一条数据
        /// </summary>
        public int DelUserInfo(string ids, bool b,bool isdel)
		{
			int result = 0;
			// @IDS is VarChar and is compared with UserInfoID, so SQL Server must convert it. With
			// b true, ids must hold exactly one number. Something like "3,4" fails that
			// conversion.
			SqlParameter parameters = new SqlParameter("@IDS", SqlDbType.VarChar);
			parameters.Value = ids;
			
			if(isdel)
			{
				if (b == true)
					result = DbHelper.ExecuteSql("delete from obsalia_UserInfo where UserInfoID=@IDS", parameters);
				else
				{
					List<SqlParameter> idParameters = new List<SqlParameter>();
					// For lists, each id becomes its own Int parameter. An empty list becomes
					// "in(NULL)" and matches nothing.
					string idList = BuildIdList(ids, idParameters);
					result = DbHelper.ExecuteSql("delete from obsalia_UserInfo where UserInfoID in(" + idList + ")", idParameters.ToArray());
				}
			}
			else
			{
				if(b==true)
				result = DbHelper.ExecuteSql("update obsalia_UserInfo set IsDel=1 where UserInfoID=@IDS", parameters);
				else
				{
					List<SqlParameter> idParameters = new List<SqlParameter>();
					string idList = BuildIdList(ids, idParameters);
					result = DbHelper.ExecuteSql("update obsalia_UserInfo set IsDel=1 where UserInfoID in(" + idList + ")", idParameters.ToArray());
				}
			}
			
			return result;
		}

        /// <summary>
        /// 按条件删除数据
        /// </summary>
        public int DelUserInfo(string where, bool b)
        {
            int result = 0;
            if (b)
			{
                result = DbHelper.ExecuteSql("delete from obsalia_UserInfo where 1=1 " + where);
			}
            else
			{
                result = DbHelper.ExecuteSql("update obsalia_UserInfo set IsDel=1 where 1=1 " + where); 
			}
            return result;
        }

		/// <summary>
		/// 得到数据表
		/// </summary>
		public SqlDataReader GetList(int curpage, int pagesize, string where, string orderid, int IsDel)
		{
			StringBuilder strSql = new StringBuilder();
			// Index 1 holds the skip count. curpage must be at least 1, because a lower value
			// makes this count negative and TOP rejects negative numbers. The where text goes
			// directly after the IsDel value, so it must be empty or start with "and". orderid
			// follows it and should be a full "order by ..." clause.
			string[] temps = { pagesize.ToString(), ((curpage - 1) * pagesize).ToString(), where, orderid, IsDel.ToString() };
			if (curpage == 1)
				strSql.AppendFormat("select Top {0} [UserID],[realName],[sex],[MinZu],[Jiguan],[ShengRi],[ShenGao],[XueLi],[ZhuanYe],[phone],[qq],[ShenFenZheng],[DanWei],[Zhiwu],[NianShouru],[XingQu],[JiaTing],[NowZhuzhi],[HunYin],[Son],[girl],[JiaoHui],[IsShouxi],[ShouxiDate],[family],[Message],[Xiangmao],[Xingge],[PingJia],[HunlianGuan],[Aiqing],[oNianling],[oShenGao],[oShencai],[oXiangmao],[oXueli],[oZhiye],[oDiqu],[oFangche],[oShouru],[oXingge],[oAihao],[oOther],[IsDel],[Tizhong],[BodyZt],UserName,Nianling,GroupID,GroupName,GroupPic,[UserInfoID] from obsalia_UserInfo where IsDel={4}{2}{3}", temps);
			else
			{
				// The same where and orderid are used both inside the NOT IN subquery and outside
				// it. That keeps the skipped ids and the returned page in one consistent order.
				// Without an orderid, TOP picks rows in no defined order and pages can overlap.
				strSql.AppendFormat("select top {0} [UserID],[realName],[sex],[MinZu],[Jiguan],[ShengRi],[ShenGao],[XueLi],[ZhuanYe],[phone],[qq],[ShenFenZheng],[DanWei],[Zhiwu],[NianShouru],[XingQu],[JiaTing],[NowZhuzhi],[HunYin],[Son],[girl],[JiaoHui],[IsShouxi],[ShouxiDate],[family],[Message],[Xiangmao],[Xingge],[PingJia],[HunlianGuan],[Aiqing],[oNianling],[oShenGao],[oShencai],[oXiangmao],[oXueli],[oZhiye],[oDiqu],[oFangche],[oShouru],[oXingge],[oAihao],[oOther],[IsDel],[Tizhong],[BodyZt],UserName,Nianling,GroupID,GroupName,GroupPic,[UserInfoID] from obsalia_UserInfo where UserInfoID not in(select top {1} UserInfoID from obsalia_UserInfo where IsDel={4}{2}{3}) and IsDel={4}{2}{3}", temps);
			}
            return DbHelper.ExecuteReader(strSql.ToString());

		}

	    /// <summary>
		/// 获得数据表
		/// </summary>
		public DataTable GetDataTable(int curpage, int pagesize, string where, string orderid, int IsDel)
		{
			StringBuilder strSql = new StringBuilder();
			string[] temps = { pagesize.ToString(), ((curpage - 1) * pagesize).ToString(), where, orderid, IsDel.ToString() };
			if (curpage == 1)
				strSql.AppendFormat("select Top {0} [UserID],[realName],[sex],[MinZu],[Jiguan],[ShengRi],[ShenGao],[XueLi],[ZhuanYe],[phone],[qq],[ShenFenZheng],[DanWei],[Zhiwu],[NianShouru],[XingQu],[JiaTing],[NowZhuzhi],[HunYin],[Son],[girl],[JiaoHui],[IsShouxi],[ShouxiDate],[family],[Message],[Xiangmao],[Xingge],[PingJia],[HunlianGuan],[Aiqing],[oNianling],[oShenGao],[oShencai],[oXiangmao],[oXueli],[oZhiye],[oDiqu],[oFangche],[oShouru],[oXingge],[oAihao],[oOther],[IsDel],[Tizhong],[BodyZt],UserName,[UserInfoID] from obsalia_UserInfo where IsDel={4}{2}{3}", temps);
			else
			{
				strSql.AppendFormat("select top {0} [UserID],[realName],[sex],[MinZu],[Jiguan],[ShengRi],[ShenGao],[XueLi],[ZhuanYe],[phone],[qq],[ShenFenZheng],[DanWei],[Zhiwu],[NianShouru],[XingQu],[JiaTing],[NowZhuzhi],[HunYin],[Son],[girl],[JiaoHui],[IsShouxi],[ShouxiDate],[family],[Message],[Xiangmao],[Xingge],[PingJia],[HunlianGuan],[Aiqing],[oNianling],[oShenGao],[oShencai],[oXiangmao],[oXueli],[oZhiye],[oDiqu],[oFangche],[oShouru],[oXingge],[oAihao],[oOther],[IsDel],[Tizhong],[BodyZt],UserName,[UserInfoID] from obsalia_UserInfo where UserInfoID not in(select top {1} UserInfoID from obsalia_UserInfo where IsDel={4}{2}{3}) and IsDel={4}{2}{3}", temps);
			}
			return DbHelper.ExecuteDateTable(strSql.ToString());
		}


		/// <summary>
		/// 获得记录数
		/// </summary>
		public int GetCount(string where)
		{
			// The count covers only rows with IsDel=0. The where text is appended right after that
			// condition, so it must be empty or start with "and". For example, " and sex=N'x'".
			string strSql = "select count(*) from obsalia_UserInfo where IsDel=0" + where;
			object obj = DbHelper.ExecuteScalar(strSql);
			// A DBNull result is mapped to 0. Any other value is converted with Convert.ToInt32.
			if (obj == DBNull.Value)
				return 0;
			else
				return Convert.ToInt32(obj);
		}

        /// <summary>
        /// 最大id
        /// </summary>
        /// <returns></returns>
        public int GetMaxID()
        {
            // Takes the maximum over all rows, including those with IsDel set. On an empty table,
            // max returns NULL, which arrives as DBNull and is mapped to 0.
            object obj = DbHelper.ExecuteScalar("select max(UserInfoID) from Obsalia_UserInfo");
            if (obj == DBNull.Value)
                return 0;
            else
                return Convert.ToInt32(obj);
        }

        /// <summary>
        /// 获取字段值
        /// </summary>
        /// <returns></returns>
        public object GetValue(string name, int id)
        {
            // name is placed into the select list as written, so it can be a column name or any
            // expression valid against this table. id is an int and is appended as digits.
            object obj = DbHelper.ExecuteScalar("select " + name + " from Obsalia_UserInfo where UserInfoID="+id);
			// A NULL column value is returned as an empty string, while other values come back as
			// their database type. Callers therefore receive either a string or the column's own
			// type.
			if (obj == DBNull.Value)
				return "";
			else
				return obj;
        }

        /// <summary>
        /// 分页获取数据列表
        /// </summary>
        public SqlDataReader GetList(int curpage, int pagesize, string where, string orderid, int IsDel, int DescOrAsc, string ziduan)
        {
            // The VarChar parameters are declared without a size, so their size is taken from the
            // values assigned below.
            SqlParameter[] parameters = {
					new SqlParameter("@curpage", SqlDbType.Int),
					new SqlParameter("@pagesize", SqlDbType.Int),
					new SqlParameter("@ziduan", SqlDbType.VarChar),
					new SqlParameter("@where", SqlDbType.VarChar),
					new SqlParameter("@orderid", SqlDbType.VarChar),
					new SqlParameter("@IsDel", SqlDbType.Int),
					new SqlParameter("@DescOrAsc", SqlDbType.Int)};
            parameters[0].Value = curpage;
            parameters[1].Value = pagesize;
            parameters[2].Value = ziduan;
            parameters[3].Value = where;
            parameters[4].Value = orderid;
			parameters[5].Value = IsDel;
            parameters[6].Value = DescOrAsc;
            // Parameters are matched to the procedure by name, so their names must match the
            // procedure's declared parameters, not just their order.
            return DbHelper.ExecuteReaderSP("obsalia_GetUserInfoListByID", parameters);
        }
	}
}

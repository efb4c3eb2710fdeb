/*
 * Reads and writes rows of the obsalia_User table for the IUser data-access interface, mapping
 * each row to and from an M_User model. Write methods either send fully parameterized statements
 * (add or update a whole user) or assemble SQL from caller-supplied fragments such as SET clauses,
 * WHERE tails and ORDER BY text, which are spliced into the statement as given. Comma-separated ID
 * lists pass through the private SafeIDs filter before they reach an IN(...) clause, so only
 * integers get in. Deletes are either physical or soft, the soft form setting IsDel=1, and the
 * list and count readers filter on IsDel. New IDs come from GetMaxID, so AddOrUpUser relies on
 * that query running before its insert. Every database call goes through the static DbHelper
 * class.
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
    /// Implements IUser over obsalia_User with no fields of its own, so every method is independent
    /// and each call opens its own command through DbHelper; one instance can serve any number of
    /// calls.
    /// </summary>
    public class DBUser :IUser
    {
        #region 写操作

        #region 用户操作
        #region 添加或修改用户 - int AddOrUpUser(M_User model, bool b)
        /// <summary>
        /// 添加或修改用户
        /// </summary>
        /// <param name="model">用户对象</param>
        /// <param name="b">true添加，false修改</param>
        /// <returns>ID</returns>
        public int AddOrUpUser(M_User model, bool b)
        {
            // In add mode the ID is produced here, not by the database, and is written back into
            // the caller's model so the same object carries the new key after the call.
            if (b)
            {
                // GetMaxID returns 0 for an empty table, so the first user gets ID 1; with a
                // current maximum of 41 the new user gets 42.
                model.UserID = GetMaxID() + 1;
            }
            // The position of each parameter in this array is its identity for the assignments
            // below: index 0 is @UserName through index 37 @UserID, so inserting or reordering an
            // entry means shifting every matching _params[n] line. The sizes given here cap what
            // is sent, e.g. 50 for @UserName and 200 for @Question.
            SqlParameter[] _params = new SqlParameter[] {
                new SqlParameter("@UserName",SqlDbType.NVarChar,50),
                new SqlParameter("@Password",SqlDbType.VarChar,50),
                new SqlParameter("@Email",SqlDbType.VarChar,50),
                new SqlParameter("@Question",SqlDbType.NVarChar,200),
                new SqlParameter("@Answer",SqlDbType.NVarChar,200),
                new SqlParameter("@BirthDay",SqlDbType.VarChar,50),
                new SqlParameter("@RealName",SqlDbType.NVarChar,50),
                new SqlParameter("@Sex",SqlDbType.NVarChar,10),
                new SqlParameter("@ShopName",SqlDbType.NVarChar,200),
                new SqlParameter("@Site",SqlDbType.VarChar,200),
                new SqlParameter("@QQ",SqlDbType.VarChar,20),
                new SqlParameter("@phone",SqlDbType.VarChar,20),
                new SqlParameter("@Message",SqlDbType.NVarChar,200),
                new SqlParameter("@ZipCode",SqlDbType.VarChar,20),
                new SqlParameter("@Msn",SqlDbType.VarChar,50),
                new SqlParameter("@Alipay",SqlDbType.VarChar,100),
                new SqlParameter("@UserGroup",SqlDbType.Int,4),
                new SqlParameter("@uMoney",SqlDbType.Float,8),
                new SqlParameter("@Integral",SqlDbType.Int,4),
                new SqlParameter("@Lock",SqlDbType.Bit,1),
                new SqlParameter("@LastIP",SqlDbType.VarChar,100),
                new SqlParameter("@LoginNum",SqlDbType.Int,4),
                new SqlParameter("@LoginDate",SqlDbType.DateTime),
                new SqlParameter("@province",SqlDbType.NVarChar,20),
                new SqlParameter("@city",SqlDbType.NVarChar,20),
                new SqlParameter("@Address",SqlDbType.NVarChar,200),
                new SqlParameter("@FUserID",SqlDbType.Int,4),
                new SqlParameter("@zMoney",SqlDbType.Float,8),
                new SqlParameter("@UGroup",SqlDbType.Int,4),
                new SqlParameter("@IsEmail",SqlDbType.Bit,1),
                new SqlParameter("@StartDate",SqlDbType.DateTime),
                new SqlParameter("@OverDate",SqlDbType.DateTime),
                new SqlParameter("@VIPGroup",SqlDbType.Int,4),
                new SqlParameter("@nickname",SqlDbType.NVarChar,50),
                new SqlParameter("@GroupName",SqlDbType.NVarChar,50),
                new SqlParameter("@GroupPic",SqlDbType.NVarChar,200),
                new SqlParameter("@IsDel",SqlDbType.Bit,1),
				new SqlParameter("@UserID",SqlDbType.Int,4)};
            // Each value is copied straight from the model with no conversion; the same 38
            // parameters serve both the insert and the update, which name them identically.
            _params[0].Value = model.UserName;
            _params[1].Value = model.Password;
            _params[2].Value = model.Email;
            _params[3].Value = model.Question;
            _params[4].Value = model.Answer;
            _params[5].Value = model.BirthDay;
            _params[6].Value = model.RealName;
            _params[7].Value = model.Sex;
            _params[8].Value = model.ShopName;
            _params[9].Value = model.Site;
            _params[10].Value = model.QQ;
            _params[11].Value = model.phone;
            _params[12].Value = model.Message;
            _params[13].Value = model.ZipCode;
            _params[14].Value = model.Msn;
            _params[15].Value = model.Alipay;
            _params[16].Value = model.UserGroup;
            _params[17].Value = model.uMoney;
            _params[18].Value = model.Integral;
            _params[19].Value = model.Lock;
            _params[20].Value = model.LastIP;
            _params[21].Value = model.LoginNum;
            _params[22].Value = model.LoginDate;
            _params[23].Value = model.province;
            _params[24].Value = model.city;
            _params[25].Value = model.Address;
            _params[26].Value = model.FUserID;
            _params[27].Value = model.zMoney;
            _params[28].Value = model.UGroup;
            _params[29].Value = model.IsEmail;
            _params[30].Value = model.StartDate;
            _params[31].Value = model.OverDate;
            _params[32].Value = model.VIPGroup;
            _params[33].Value = model.nickname;
            _params[34].Value = model.GroupName;
            _params[35].Value = model.GroupPic;
            _params[36].Value = model.IsDel;
            // @UserID is last: the insert writes it as a column value, while the update uses it
            // only in the WHERE clause to pick the row to overwrite.
            _params[37].Value = model.UserID;

            // The same flag decides between insert and update, so it must match the one used above
            // when the ID was assigned; in update mode model.UserID must already hold the key of
            // an existing row.
            if (b)
            {
                // The column list and the values list run in the same order, each value taken from
                // the parameter of the same name, and UserID is written explicitly with the value
                // computed above.
                DbHelper.ExecuteSql("insert into obsalia_User("
                                        + "[UserName],"
                                        + "[Password],"
                                        + "[Email],"
                                        + "[Question],"
                                        + "[Answer],"
                                        + "[BirthDay],"
                                        + "[RealName],"
                                        + "[Sex],"
                                        + "[ShopName],"
                                        + "[Site],"
                                        + "[QQ],"
                                        + "[phone],"
                                        + "[Message],"
                                        + "[ZipCode],"
                                        + "[Msn],"
                                        + "[Alipay],"
                                        + "[UserGroup],"
                                        + "[uMoney],"
                                        + "[Integral],"
                                        + "[Lock],"
                                        + "[LastIP],"
                                        + "[LoginNum],"
                                        + "[LoginDate],"
                                        + "[province],"
                                        + "[city],"
                                        + "[Address],"
                                        + "[FUserID],"
                                        + "[zMoney],"
                                        + "[UGroup],"
                                        + "[IsEmail],"
                                        + "[StartDate],"
                                        + "[OverDate],"
                                        + "[VIPGroup],"
                                        + "[nickname],"
                                        + "[GroupName],"
                                        + "[GroupPic],"
                                        + "[IsDel],"
                               + "[UserID])"
                                        + " values("
                                        + "@UserName,"
                                        + "@Password,"
                                        + "@Email,"
                                        + "@Question,"
                                        + "@Answer,"
                                        + "@BirthDay,"
                                        + "@RealName,"
                                        + "@Sex,"
                                        + "@ShopName,"
                                        + "@Site,"
                                        + "@QQ,"
                                        + "@phone,"
                                        + "@Message,"
                                        + "@ZipCode,"
                                        + "@Msn,"
                                        + "@Alipay,"
                                        + "@UserGroup,"
                                        + "@uMoney,"
                                        + "@Integral,"
                                        + "@Lock,"
                                        + "@LastIP,"
                                        + "@LoginNum,"
                                        + "@LoginDate,"
                                        + "@province,"
                                        + "@city,"
                                        + "@Address,"
                                        + "@FUserID,"
                                        + "@zMoney,"
                                        + "@UGroup,"
                                        + "@IsEmail,"
                                        + "@StartDate,"
                                        + "@OverDate,"
                                        + "@VIPGroup,"
                                        + "@nickname,"
                                        + "@GroupName,"
                                        + "@GroupPic,"
                                        + "@IsDel,"
                               + "@UserID)", _params);
            }
            else
            {
                //修改操作
                DbHelper.ExecuteSql("update obsalia_User set "
                      + "[UserName]=@UserName,"
                        + "[Password]=@Password,"
                        + "[Email]=@Email,"
                        + "[Question]=@Question,"
                        + "[Answer]=@Answer,"
                        + "[BirthDay]=@BirthDay,"
                        + "[RealName]=@RealName,"
                        + "[Sex]=@Sex,"
                        + "[ShopName]=@ShopName,"
                        + "[Site]=@Site,"
                        + "[QQ]=@QQ,"
                        + "[phone]=@phone,"
                        + "[Message]=@Message,"
                        + "[ZipCode]=@ZipCode,"
                        + "[Msn]=@Msn,"
                        + "[Alipay]=@Alipay,"
                        + "[UserGroup]=@UserGroup,"
                        + "[uMoney]=@uMoney,"
                        + "[Integral]=@Integral,"
                        + "[Lock]=@Lock,"
                        + "[LastIP]=@LastIP,"
                        + "[LoginNum]=@LoginNum,"
                        + "[LoginDate]=@LoginDate,"
                        + "[province]=@province,"
                        + "[city]=@city,"
                        + "[Address]=@Address,"
                        + "[FUserID]=@FUserID,"
                        + "[zMoney]=@zMoney,"
                        + "[UGroup]=@UGroup,"
                        + "[IsEmail]=@IsEmail,"
                        + "[StartDate]=@StartDate,"
                        + "[OverDate]=@OverDate,"
                        + "[VIPGroup]=@VIPGroup,"
                        + "[nickname]=@nickname,"
                        + "[GroupName]=@GroupName,"
                        + "[GroupPic]=@GroupPic,"
                        + "[IsDel]=@IsDel where [UserID]=@UserID", _params);
            }
            // Returns the ID in both modes: the freshly computed one after an insert, or the
            // unchanged model.UserID after an update. Nothing from ExecuteSql is checked, so an
            // update that matched no row still returns the ID.
            return model.UserID;
        }

        
        #endregion
        /// <summary>
        /// Builds an UPDATE whose SET list is the caller's fragments joined by commas, e.g.
        /// ["Lock=1", "Integral=5"] with ID 7 gives "update obsalia_User set Lock=1,Integral=5
        /// where UserID=7". Each fragment is inserted verbatim, so it must be a complete
        /// column=value expression in SQL syntax; an empty list leaves nothing between set and
        /// where.
        /// </summary>
        public int UpDateUser(List<string> StrValue, int ID)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("update obsalia_User set ");
            // A comma is added after every fragment except the last, so no separator trails before
            // the WHERE clause.
            for (int i = 0; i < StrValue.Count; i++)
            {
                strSql.Append(StrValue[i].ToString());
                if (i < StrValue.Count - 1)
                    strSql.Append(",");
            }
            // The integer ID is written as text into the statement; no parameter is used in this
            // overload.
            strSql.Append(" where UserID=");
            strSql.Append(ID.ToString());
            // Returns whatever DbHelper.ExecuteSql returns for the statement.
            return DbHelper.ExecuteSql(strSql.ToString());
        }

        /// <summary>
        /// Same SET assembly as the overload above, but the row filter is a comma-separated ID
        /// list, so one call updates several users at once.
        /// </summary>
        public int UpDateUser(List<string> StrValue, string IDs)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("update obsalia_User set ");
            for (int i = 0; i < StrValue.Count; i++)
            {
                strSql.Append(StrValue[i].ToString());
                if (i < StrValue.Count - 1)
                    strSql.Append(",");
            }
            strSql.Append(" where UserID in(");
            // SafeIDs keeps only the parts that parse as integers, e.g. "3, x,7" becomes "3,7";
            // with no usable ID it yields "0", so the IN list is never empty and the statement
            // stays valid SQL.
            strSql.Append(SafeIDs(IDs));
            strSql.Append(")");
            return DbHelper.ExecuteSql(strSql.ToString());
        }

        /// <summary>
        /// Updates rows by any one column: strvalue is the whole SET list and ziduan the column
        /// compared with the id, which is the only value sent as a parameter.
        /// </summary>
        public int UpDateUser(string strvalue, string ziduan, object id)
        {
            // With strvalue "Lock=1", ziduan "UserName" and id "amy" the command becomes "update
            // obsalia_User set Lock=1 where UserName=@id" with @id bound to "amy".
            return DbHelper.ExecuteSql(String.Format("update obsalia_User set {0} where {1}=@id", strvalue, ziduan), new SqlParameter("@id", id));
        }

        #region 读操作
        /// <summary>
        /// 获得数据实像
        /// </summary>
        /// <param name="id">编号</param>
        public M_User GetModel(int id)
        {
            // The ID is the only input and is bound as an int parameter, so this lookup has
            // nothing spliced into its text.
            SqlParameter ParameterID = new SqlParameter("@id", SqlDbType.Int);
            ParameterID.Value = id;
            // The model is created before the query, but it is returned only when a row is found;
            // the caller gets null otherwise and must test for it.
            M_User model = new M_User();
            // Selects all 38 columns by name, the same set AddOrUpUser writes, so every property
            // of the model is filled.
            using (SqlDataReader dr = DbHelper.ExecuteReader("select "

                                + "[UserName],"
                                + "[Password],"
                                + "[Email],"
                                + "[Question],"
                                + "[Answer],"
                                + "[BirthDay],"
                                + "[RealName],"
                                + "[Sex],"
                                + "[ShopName],"
                                + "[Site],"
                                + "[QQ],"
                                + "[phone],"
                                + "[Message],"
                                + "[ZipCode],"
                                + "[Msn],"
                                + "[Alipay],"
                                + "[UserGroup],"
                                + "[uMoney],"
                                + "[Integral],"
                                + "[Lock],"
                                + "[LastIP],"
                                + "[LoginNum],"
                                + "[LoginDate],"
                                + "[province],"
                                + "[city],"
                                + "[Address],"
                                + "[FUserID],"
                                + "[zMoney],"
                                + "[UGroup],"
                                + "[IsEmail],"
                                + "[StartDate],"
                                + "[OverDate],"
                                + "[VIPGroup],"
                                + "[nickname],"
                                + "[GroupName],"
                                + "[GroupPic],"
                                + "[IsDel],"
                                 + "[UserID]"

                                         + " from obsalia_User where UserID=@id", ParameterID))
            {
                // Only the first row is read; UserID is expected to identify one row, and any
                // further rows would be ignored.
                if (dr.Read())
                {
                    // String columns go through Convert.ToString, which turns a DBNull into an
                    // empty string, so these properties come back as "" rather than null for empty
                    // columns.
                    model.UserName = Convert.ToString(dr["UserName"]);
                    model.Password = Convert.ToString(dr["Password"]);
                    model.Email = Convert.ToString(dr["Email"]);
                    model.Question = Convert.ToString(dr["Question"]);
                    model.Answer = Convert.ToString(dr["Answer"]);
                    model.BirthDay = Convert.ToString(dr["BirthDay"]);
                    model.RealName = Convert.ToString(dr["RealName"]);
                    model.Sex = Convert.ToString(dr["Sex"]);
                    model.ShopName = Convert.ToString(dr["ShopName"]);
                    model.Site = Convert.ToString(dr["Site"]);
                    model.QQ = Convert.ToString(dr["QQ"]);
                    model.phone = Convert.ToString(dr["phone"]);
                    model.Message = Convert.ToString(dr["Message"]);
                    model.ZipCode = Convert.ToString(dr["ZipCode"]);
                    model.Msn = Convert.ToString(dr["Msn"]);
                    model.Alipay = Convert.ToString(dr["Alipay"]);
                    // Numeric, bit and date columns are converted through DbHelper.ToInt, ToFloat,
                    // ToBool and ToDate rather than Convert, unlike SetModel further down.
                    model.UserGroup = DbHelper.ToInt(dr["UserGroup"]);
                    model.uMoney = DbHelper.ToFloat(dr["uMoney"]);
                    model.Integral = DbHelper.ToInt(dr["Integral"]);
                    model.Lock = DbHelper.ToBool(dr["Lock"]);
                    model.LastIP = Convert.ToString(dr["LastIP"]);
                    model.LoginNum = DbHelper.ToInt(dr["LoginNum"]);
                    model.LoginDate = DbHelper.ToDate(dr["LoginDate"]);
                    model.province = Convert.ToString(dr["province"]);
                    model.city = Convert.ToString(dr["city"]);
                    model.Address = Convert.ToString(dr["Address"]);
                    model.FUserID = DbHelper.ToInt(dr["FUserID"]);
                    model.zMoney = DbHelper.ToFloat(dr["zMoney"]);
                    model.UGroup = DbHelper.ToInt(dr["UGroup"]);
                    model.IsEmail = DbHelper.ToBool(dr["IsEmail"]);
                    model.StartDate = DbHelper.ToDate(dr["StartDate"]);
                    model.OverDate = DbHelper.ToDate(dr["OverDate"]);
                    model.VIPGroup = DbHelper.ToInt(dr["VIPGroup"]);
                    model.nickname = Convert.ToString(dr["nickname"]);
                    model.GroupName = Convert.ToString(dr["GroupName"]);
                    model.GroupPic = Convert.ToString(dr["GroupPic"]);
                    model.IsDel = DbHelper.ToBool(dr["IsDel"]);
                    model.UserID = DbHelper.ToInt(dr["UserID"]);
                    dr.Close();
                    dr.Dispose();
                    return model;

                }
                else
                {
                    dr.Close();
                    dr.Dispose();
                    // No matching user: the reader is closed and null returned instead of an empty
                    // model.
                    return null;
                }
            }
        }
        /// <summary>
        /// 用户名和密码获得实像
        /// </summary>
        /// <param name="username">用户名</param>
        /// <param name="password">密码</param>
        /// <returns></returns>
        public M_User GetModel(string username, string password)
        {
            // Looks a user up by name and password together, both bound as NVarChar parameters; a
            // null result means no row matched that pair.
            SqlParameter[] ParameterHelper = new SqlParameter[]{
                new SqlParameter("@username", SqlDbType.NVarChar),
                new SqlParameter("@password", SqlDbType.NVarChar)
			};
            ParameterHelper[0].Value = username;
            ParameterHelper[1].Value = password;
            M_User model = new M_User();
            // Only 22 of the columns are selected: Question, Answer, BirthDay, RealName, Sex,
            // ShopName, Site, QQ, phone, Message, ZipCode, Msn, Alipay, province, city and Address
            // are not read, so on the returned model those properties keep whatever value a new
            // M_User starts with.
            using (SqlDataReader dr = DbHelper.ExecuteReader("select "
                                + "[UserName],"
                                + "[Password],"
                                + "[Email],"
                                + "[UserGroup],"
                                + "[uMoney],"
                                + "[Integral],"
                                + "[Lock],"
                                + "[LastIP],"
                                + "[LoginNum],"
                                + "[LoginDate],"
                                + "[FUserID],"
                                + "[zMoney],"
                                + "[UGroup],"
                                + "[IsEmail],"
                                + "[StartDate],"
                                + "[OverDate],"
                                + "[VIPGroup],"
                                + "[nickname],"
                                + "[GroupName],"
                                + "[GroupPic],"
                                + "[IsDel],"
                                 + "[UserID]"

                                         + " from obsalia_User where UserName=@UserName and Password=@Password", ParameterHelper))
            {
                // As in the ID lookup, only the first matching row is mapped.
                if (dr.Read())
                {
                    // Only the selected columns may be read here; asking the reader for one that
                    // was not selected, such as Question, would fail.
                    model.UserName = Convert.ToString(dr["UserName"]);
                    model.Password = Convert.ToString(dr["Password"]);
                    model.Email = Convert.ToString(dr["Email"]);
                    model.UserGroup = DbHelper.ToInt(dr["UserGroup"]);
                    model.uMoney = DbHelper.ToFloat(dr["uMoney"]);
                    model.Integral = DbHelper.ToInt(dr["Integral"]);
                    model.Lock = DbHelper.ToBool(dr["Lock"]);
                    model.LastIP = Convert.ToString(dr["LastIP"]);
                    model.LoginNum = DbHelper.ToInt(dr["LoginNum"]);
                    model.LoginDate = DbHelper.ToDate(dr["LoginDate"]);
                    model.FUserID = DbHelper.ToInt(dr["FUserID"]);
                    model.zMoney = DbHelper.ToFloat(dr["zMoney"]);
                    model.UGroup = DbHelper.ToInt(dr["UGroup"]);
                    model.IsEmail = DbHelper.ToBool(dr["IsEmail"]);
                    model.StartDate = DbHelper.ToDate(dr["StartDate"]);
                    model.OverDate = DbHelper.ToDate(dr["OverDate"]);
                    model.VIPGroup = DbHelper.ToInt(dr["VIPGroup"]);
                    model.nickname = Convert.ToString(dr["nickname"]);
                    model.GroupName = Convert.ToString(dr["GroupName"]);
                    model.GroupPic = Convert.ToString(dr["GroupPic"]);
                    model.IsDel = DbHelper.ToBool(dr["IsDel"]);
                    model.UserID = DbHelper.ToInt(dr["UserID"]);
                    dr.Close();
                    dr.Dispose();
                    return model;

                }
                else
                {
                    // No row matched the name and password, so null is returned.
                    dr.Close();
                    dr.Dispose();
                    return null;
                }
            }
        }
        /// <summary>
        /// Same partial column set and null-on-miss behaviour as the name-and-password lookup, but
        /// the user is identified by ID, bound as an int, together with the password.
        /// </summary>
        public M_User GetModel(int userid, string password)
        {
            SqlParameter[] ParameterHelper = new SqlParameter[]{
                new SqlParameter("@userid", SqlDbType.Int),
                new SqlParameter("@password", SqlDbType.NVarChar)
			};
            ParameterHelper[0].Value = userid;
            ParameterHelper[1].Value = password;
            M_User model = new M_User();
            // The WHERE clause requires both the ID and the stored Password to match, so a correct
            // ID with any other password yields null.
            using (SqlDataReader dr = DbHelper.ExecuteReader("select "
                                + "[UserName],"
                                + "[Password],"
                                + "[Email],"
                                + "[UserGroup],"
                                + "[uMoney],"
                                + "[Integral],"
                                + "[Lock],"
                                + "[LastIP],"
                                + "[LoginNum],"
                                + "[LoginDate],"
                                + "[FUserID],"
                                + "[zMoney],"
                                + "[UGroup],"
                                + "[IsEmail],"
                                + "[StartDate],"
                                + "[OverDate],"
                                + "[VIPGroup],"
                                + "[nickname],"
                                + "[GroupName],"
                                + "[GroupPic],"
                                + "[IsDel],"
                                 + "[UserID]"

                                         + " from obsalia_User where UserID=@userid and Password=@Password", ParameterHelper))
            {
                // At most one row is mapped, as UserID picks a single user.
                if (dr.Read())
                {
                    model.UserName = Convert.ToString(dr["UserName"]);
                    model.Password = Convert.ToString(dr["Password"]);
                    model.Email = Convert.ToString(dr["Email"]);
                    model.UserGroup = DbHelper.ToInt(dr["UserGroup"]);
                    model.uMoney = DbHelper.ToFloat(dr["uMoney"]);
                    model.Integral = DbHelper.ToInt(dr["Integral"]);
                    model.Lock = DbHelper.ToBool(dr["Lock"]);
                    model.LastIP = Convert.ToString(dr["LastIP"]);
                    model.LoginNum = DbHelper.ToInt(dr["LoginNum"]);
                    model.LoginDate = DbHelper.ToDate(dr["LoginDate"]);
                    model.FUserID = DbHelper.ToInt(dr["FUserID"]);
                    model.zMoney = DbHelper.ToFloat(dr["zMoney"]);
                    model.UGroup = DbHelper.ToInt(dr["UGroup"]);
                    model.IsEmail = DbHelper.ToBool(dr["IsEmail"]);
                    model.StartDate = DbHelper.ToDate(dr["StartDate"]);
                    model.OverDate = DbHelper.ToDate(dr["OverDate"]);
                    model.VIPGroup = DbHelper.ToInt(dr["VIPGroup"]);
                    model.nickname = Convert.ToString(dr["nickname"]);
                    model.GroupName = Convert.ToString(dr["GroupName"]);
                    model.GroupPic = Convert.ToString(dr["GroupPic"]);
                    model.IsDel = DbHelper.ToBool(dr["IsDel"]);
                    model.UserID = DbHelper.ToInt(dr["UserID"]);
                    dr.Close();
                    dr.Dispose();
                    return model;

                }
                else
                {
                    // No user has this ID with this password; null is returned.
                    dr.Close();
                    dr.Dispose();
                    return null;
                }
            }
        }
        /// <summary>
        /// 设置对象数据
        /// </summary>
        /// <param name="dr">SqlDataReader对象</param>
        /// <returns>返回对象数据</returns>
        public M_User SetModel(SqlDataReader dr)
        {
            M_User model = new M_User();
            // The reader must contain all 38 columns by these names, so a query built with the
            // shorter column list of the login lookups cannot be passed here.
            model.UserName = Convert.ToString(dr["UserName"]);
            model.Password = Convert.ToString(dr["Password"]);
            model.Email = Convert.ToString(dr["Email"]);
            model.Question = Convert.ToString(dr["Question"]);
            model.Answer = Convert.ToString(dr["Answer"]);
            model.BirthDay = Convert.ToString(dr["BirthDay"]);
            model.RealName = Convert.ToString(dr["RealName"]);
            model.Sex = Convert.ToString(dr["Sex"]);
            model.ShopName = Convert.ToString(dr["ShopName"]);
            model.Site = Convert.ToString(dr["Site"]);
            model.QQ = Convert.ToString(dr["QQ"]);
            model.phone = Convert.ToString(dr["phone"]);
            model.Message = Convert.ToString(dr["Message"]);
            model.ZipCode = Convert.ToString(dr["ZipCode"]);
            model.Msn = Convert.ToString(dr["Msn"]);
            model.Alipay = Convert.ToString(dr["Alipay"]);
            // Unlike GetModel, non-string columns use the Convert methods directly;
            // Convert.ToInt32, ToSingle, ToBoolean and ToDateTime throw on DBNull, so every
            // numeric, bit and date column of the row must hold a value.
            model.UserGroup = Convert.ToInt32(dr["UserGroup"]);
            // uMoney and zMoney are narrowed to float (single precision) by Convert.ToSingle.
            model.uMoney = Convert.ToSingle(dr["uMoney"]);
            model.Integral = Convert.ToInt32(dr["Integral"]);
            model.Lock = Convert.ToBoolean(dr["Lock"]);
            model.LastIP = Convert.ToString(dr["LastIP"]);
            model.LoginNum = Convert.ToInt32(dr["LoginNum"]);
            model.LoginDate = Convert.ToDateTime(dr["LoginDate"]);
            model.province = Convert.ToString(dr["province"]);
            model.city = Convert.ToString(dr["city"]);
            model.Address = Convert.ToString(dr["Address"]);
            model.FUserID = Convert.ToInt32(dr["FUserID"]);
            model.zMoney = Convert.ToSingle(dr["zMoney"]);
            model.UGroup = Convert.ToInt32(dr["UGroup"]);
            model.IsEmail = Convert.ToBoolean(dr["IsEmail"]);
            model.StartDate = Convert.ToDateTime(dr["StartDate"]);
            model.OverDate = Convert.ToDateTime(dr["OverDate"]);
            model.VIPGroup = Convert.ToInt32(dr["VIPGroup"]);
            model.nickname = Convert.ToString(dr["nickname"]);
            model.GroupName = Convert.ToString(dr["GroupName"]);
            model.GroupPic = Convert.ToString(dr["GroupPic"]);
            model.IsDel = Convert.ToBoolean(dr["IsDel"]);
            // UserID is mapped last; its position does not matter because every lookup is by
            // column name.
            model.UserID = Convert.ToInt32(dr["UserID"]);
            return model;
        }
        /// <summary>
        /// 设置对象数据
        /// </summary>
        /// <param name="dr">DataRow对象</param>
        /// <returns>返回对象数据</returns>
        public M_User SetModel(DataRow dr)
        {
            M_User model = new M_User();
            // The row's table must have every column named below, or the indexer throws for the
            // first one missing.
            model.UserName = Convert.ToString(dr["UserName"]);
            model.Password = Convert.ToString(dr["Password"]);
            model.Email = Convert.ToString(dr["Email"]);
            model.Question = Convert.ToString(dr["Question"]);
            model.Answer = Convert.ToString(dr["Answer"]);
            model.BirthDay = Convert.ToString(dr["BirthDay"]);
            model.RealName = Convert.ToString(dr["RealName"]);
            model.Sex = Convert.ToString(dr["Sex"]);
            model.ShopName = Convert.ToString(dr["ShopName"]);
            model.Site = Convert.ToString(dr["Site"]);
            model.QQ = Convert.ToString(dr["QQ"]);
            model.phone = Convert.ToString(dr["phone"]);
            model.Message = Convert.ToString(dr["Message"]);
            model.ZipCode = Convert.ToString(dr["ZipCode"]);
            model.Msn = Convert.ToString(dr["Msn"]);
            model.Alipay = Convert.ToString(dr["Alipay"]);
            // As in the reader version, Convert throws on DBNull for these numeric, bit and date
            // columns.
            model.UserGroup = Convert.ToInt32(dr["UserGroup"]);
            model.uMoney = Convert.ToSingle(dr["uMoney"]);
            model.Integral = Convert.ToInt32(dr["Integral"]);
            model.Lock = Convert.ToBoolean(dr["Lock"]);
            model.LastIP = Convert.ToString(dr["LastIP"]);
            model.LoginNum = Convert.ToInt32(dr["LoginNum"]);
            model.LoginDate = Convert.ToDateTime(dr["LoginDate"]);
            model.province = Convert.ToString(dr["province"]);
            model.city = Convert.ToString(dr["city"]);
            model.Address = Convert.ToString(dr["Address"]);
            model.FUserID = Convert.ToInt32(dr["FUserID"]);
            model.zMoney = Convert.ToSingle(dr["zMoney"]);
            model.UGroup = Convert.ToInt32(dr["UGroup"]);
            model.IsEmail = Convert.ToBoolean(dr["IsEmail"]);
            model.StartDate = Convert.ToDateTime(dr["StartDate"]);
            model.OverDate = Convert.ToDateTime(dr["OverDate"]);
            model.VIPGroup = Convert.ToInt32(dr["VIPGroup"]);
            model.nickname = Convert.ToString(dr["nickname"]);
            model.GroupName = Convert.ToString(dr["GroupName"]);
            model.GroupPic = Convert.ToString(dr["GroupPic"]);
            model.IsDel = Convert.ToBoolean(dr["IsDel"]);
            model.UserID = Convert.ToInt32(dr["UserID"]);
            return model;
        }

        /// <summary>
        /// 删除用户
        /// </summary>
        /// <param name="ids">用户ID可以是多个</param>
        /// <returns>成功返回大于0数值</returns>
        public int DelUser(string ids, bool b, bool isdel)
        {
            // Holds the result of whichever of the four statements runs; it stays 0 only if none
            // executes, which the branches below rule out.
            int i = 0;
            // @IDS carries the raw ids string; only the single-ID statements reference it, while
            // the list forms splice the SafeIDs output into the text.
            SqlParameter PIDS = new SqlParameter("@IDS", SqlDbType.VarChar);
            PIDS.Value = ids;
            // isdel true removes rows physically; false keeps them and sets IsDel=1, which hides
            // them from GetCount and from the lists when those are asked for IsDel=0.
            if (isdel)
            {
                // b true means ids is one user ID, compared directly with UserID through the
                // parameter, e.g. "15".
                if (b)
                {
                    // SQL Server converts the VarChar @IDS to an integer for the comparison with
                    // UserID, so ids must hold exactly one number here.
                    i = DbHelper.ExecuteSql("delete from obsalia_User where UserID=@IDS", PIDS);
                }
                else
                {
                    // b false means ids is a comma-separated list such as "4,9,12", filtered by
                    // SafeIDs first; a list with no valid number becomes "0".
                    i = DbHelper.ExecuteSql("delete from obsalia_User where UserID in(" + SafeIDs(ids) + ")", PIDS);
                }
            }
            else
            {
                if (b)
                {
                    // Soft delete of one user: the row stays and only its IsDel flag changes.
                    i = DbHelper.ExecuteSql("update obsalia_User set IsDel=1 where UserID=@IDS", PIDS);
                }
                else
                {
                    // Soft delete of several users, using the same filtered ID list as the
                    // physical form.
                    i = DbHelper.ExecuteSql("update obsalia_User set IsDel=1 where UserID in(" + SafeIDs(ids) + ")", PIDS);
                }
            }

            // Returns the value from ExecuteSql; the documented contract is a number above 0 on
            // success.
            return i;
        }
        /// <summary>
        /// 根据条件删除
        /// </summary>
        /// <param name="where">条件</param>
        /// <returns>成功返回大于0数值</returns>
        public int DelUser(string where, bool b)
        {
            // Result of the single statement run below.
            int i = 0;
            // b true deletes physically; false sets IsDel=1 on every matching row.
            if (b)
            {
                // The condition is appended after "where 1=1 ", so it must start with a
                // connective, e.g. " and Lock=1" gives "where 1=1  and Lock=1"; an empty where
                // matches every row of the table.
                i = DbHelper.ExecuteSql("delete from obsalia_User where 1=1 " + where);
            }
            else
            {
                // Same condition rules as the delete above, with an empty where flagging every row
                // as deleted.
                i = DbHelper.ExecuteSql("update obsalia_User set IsDel=1 where 1=1 " + where);
            }

            // Returns the ExecuteSql result, documented as above 0 on success.
            return i;
        }



        /// <summary>
        ///获得数据用户列表
        /// </summary>
        /// <param name="curpage">当前页</param>
        /// <param name="pagesize">页大小</param>
        /// <param name="where">条件</param>
        /// <param name="orderid">排序</param>
        /// <param name="IsDel">是不删除窃条件</param>
        /// <returns>IDataReader 对象，使用特别注意，用完后要Close掉</returns>
        public SqlDataReader GetList(int curpage, int pagesize, string where, string orderid, int IsDel)
        {
            // Builds one of two paging queries; five values are collected first because both query
            // templates refer to them by position.
            StringBuilder strSql = new StringBuilder();
            //Top分页
            string[] Par = new string[5];
            // {0} is the page size, used as the TOP count of the page itself.
            Par[0] = pagesize.ToString();
            // {1} is the number of rows on all earlier pages: curpage 3 with pagesize 10 gives 20.
            // Pages count from 1.
            Par[1] = ((curpage - 1) * pagesize).ToString();
            // {2} and {3} are spliced in right after "IsDel=n", so where must carry its own
            // leading space and connective (" and Lock=0") and orderid its own clause (" order by
            // UserID desc"); either may be empty.
            Par[2] = where;
            Par[3] = orderid;
            // {4} is the IsDel value the rows must have, so 0 lists live users and 1 lists
            // soft-deleted ones.
            Par[4] = IsDel.ToString();

            // The first page needs no skipping, so a plain TOP query is enough.
            if (curpage == 1)
            {
                // For pagesize 10, IsDel 0, empty where and " order by UserID" this yields "select
                // Top 10 ... from obsalia_User where IsDel=0 order by UserID".
                strSql.AppendFormat("select Top {0} "

                                + "[UserName],"
                                + "[Password],"
                                + "[Email],"
                                + "[Question],"
                                + "[Answer],"
                                + "[BirthDay],"
                                + "[RealName],"
                                + "[Sex],"
                                + "[ShopName],"
                                + "[Site],"
                                + "[QQ],"
                                + "[phone],"
                                + "[Message],"
                                + "[ZipCode],"
                                + "[Msn],"
                                + "[Alipay],"
                                + "[UserGroup],"
                                + "[uMoney],"
                                + "[Integral],"
                                + "[Lock],"
                                + "[LastIP],"
                                + "[LoginNum],"
                                + "[LoginDate],"
                                + "[province],"
                                + "[city],"
                                + "[Address],"
                                + "[FUserID],"
                                + "[zMoney],"
                                + "[UGroup],"
                                + "[IsEmail],"
                                + "[StartDate],"
                                + "[OverDate],"
                                + "[VIPGroup],"
                                + "[nickname],"
                                + "[GroupName],"
                                + "[GroupPic],"
                                + "[IsDel],"
                                 + "[UserID]"

                                         + " from obsalia_User where IsDel={4}{2}{3}", Par);
                // Returns an open SqlDataReader.
                return DbHelper.ExecuteReader(strSql.ToString());
            }

            // Later pages skip earlier rows with NOT IN: the inner TOP {1} query picks the UserIDs
            // of all previous pages under the same filter and order, and the outer TOP {0} takes
            // the next ones. With page 3 and size 10 the inner query picks 20 IDs and the outer
            // query returns the next 10. The inner and outer conditions must stay identical or
            // pages will overlap or skip rows.
            strSql.AppendFormat("select top {0} "

                            + "[UserName],"
                            + "[Password],"
                            + "[Email],"
                            + "[Question],"
                            + "[Answer],"
                            + "[BirthDay],"
                            + "[RealName],"
                            + "[Sex],"
                            + "[ShopName],"
                            + "[Site],"
                            + "[QQ],"
                            + "[phone],"
                            + "[Message],"
                            + "[ZipCode],"
                            + "[Msn],"
                            + "[Alipay],"
                            + "[UserGroup],"
                            + "[uMoney],"
                            + "[Integral],"
                            + "[Lock],"
                            + "[LastIP],"
                            + "[LoginNum],"
                            + "[LoginDate],"
                            + "[province],"
                            + "[city],"
                            + "[Address],"
                            + "[FUserID],"
                            + "[zMoney],"
                            + "[UGroup],"
                            + "[IsEmail],"
                            + "[StartDate],"
                            + "[OverDate],"
                            + "[VIPGroup],"
                            + "[nickname],"
                            + "[GroupName],"
                            + "[GroupPic],"
                            + "[IsDel],"
                             + "[UserID]"
                             + " from obsalia_User where UserID not in(select top {1} UserID from obsalia_User where IsDel={4}{2}{3}) and IsDel={4}{2}{3}", Par);
            // Same open-reader return as the first-page branch.
            return DbHelper.ExecuteReader(strSql.ToString());

        }

        /// <summary>
        /// 返回数据集
        /// </summary>
        /// <param name="curpage">当前页</param>
        /// <param name="pagesize">每页大小</param>
        /// <param name="where">条件</param>
        /// <param name="orderid">排序</param>
        /// <param name="IsDel">是不删除窃条件</param>
        /// <returns>DataTable 对象</returns>
        public DataTable GetDataTable(int curpage, int pagesize, string where, string orderid, int IsDel)
        {
            StringBuilder strSql = new StringBuilder();
            //Top分页
            string[] Par = new string[5];
            // Positions match GetList: {0} page size, {1} rows to skip, {2} where tail, {3} order
            // clause, {4} IsDel value.
            Par[0] = pagesize.ToString();
            // For curpage 2 and pagesize 25 this is 25, the size of the single earlier page.
            Par[1] = ((curpage - 1) * pagesize).ToString();
            Par[2] = where;
            Par[3] = orderid;
            Par[4] = IsDel.ToString();

            // Page 1 uses a plain TOP query with no NOT IN subquery.
            if (curpage == 1)
            {
                // The where and orderid fragments follow "IsDel={4}" directly, with the same
                // leading-space rule as in GetList.
                strSql.AppendFormat("select Top {0} "

                                + "[UserName],"
                                + "[Password],"
                                + "[Email],"
                                + "[Question],"
                                + "[Answer],"
                                + "[BirthDay],"
                                + "[RealName],"
                                + "[Sex],"
                                + "[ShopName],"
                                + "[Site],"
                                + "[QQ],"
                                + "[phone],"
                                + "[Message],"
                                + "[ZipCode],"
                                + "[Msn],"
                                + "[Alipay],"
                                + "[UserGroup],"
                                + "[uMoney],"
                                + "[Integral],"
                                + "[Lock],"
                                + "[LastIP],"
                                + "[LoginNum],"
                                + "[LoginDate],"
                                + "[province],"
                                + "[city],"
                                + "[Address],"
                                + "[FUserID],"
                                + "[zMoney],"
                                + "[UGroup],"
                                + "[IsEmail],"
                                + "[StartDate],"
                                + "[OverDate],"
                                + "[VIPGroup],"
                                + "[nickname],"
                                + "[GroupName],"
                                + "[GroupPic],"
                                + "[IsDel],"
                                 + "[UserID]"

                                         + " from obsalia_User where IsDel={4}{2}{3}", Par);
                // DbHelper.ExecuteDateTable runs the query and returns the table.
                return DbHelper.ExecuteDateTable(strSql.ToString());
            }

            // The NOT IN subquery repeats the filter and order of the outer query so that the
            // skipped IDs are exactly those of the earlier pages.
            strSql.AppendFormat("select top {0} "

                            + "[UserName],"
                            + "[Password],"
                            + "[Email],"
                            + "[Question],"
                            + "[Answer],"
                            + "[BirthDay],"
                            + "[RealName],"
                            + "[Sex],"
                            + "[ShopName],"
                            + "[Site],"
                            + "[QQ],"
                            + "[phone],"
                            + "[Message],"
                            + "[ZipCode],"
                            + "[Msn],"
                            + "[Alipay],"
                            + "[UserGroup],"
                            + "[uMoney],"
                            + "[Integral],"
                            + "[Lock],"
                            + "[LastIP],"
                            + "[LoginNum],"
                            + "[LoginDate],"
                            + "[province],"
                            + "[city],"
                            + "[Address],"
                            + "[FUserID],"
                            + "[zMoney],"
                            + "[UGroup],"
                            + "[IsEmail],"
                            + "[StartDate],"
                            + "[OverDate],"
                            + "[VIPGroup],"
                            + "[nickname],"
                            + "[GroupName],"
                            + "[GroupPic],"
                            + "[IsDel],"
                             + "[UserID]"
                             + " from obsalia_User where UserID not in(select top {1} UserID from obsalia_User where IsDel={4}{2}{3}) and IsDel={4}{2}{3}", Par);
            // Returns the table for pages after the first.
            return DbHelper.ExecuteDateTable(strSql.ToString());

        }
        #region 公共方法

        /// <summary>
        /// 返回数据个数
        /// </summary>
        /// <param name="where">条件</param>
        /// <returns>记录总数</returns>
        public int GetCount(string where)
        {
            // Counts only rows with IsDel=0, so soft-deleted users are never included; the where
            // tail is appended right after "IsDel=0" and must begin with a space and connective,
            // e.g. " and Lock=1".
            string sqltext = "select count(*) from obsalia_User where IsDel=0" + where;
            object o = DbHelper.ExecuteScalar(sqltext);
            // A DBNull result is reported as 0; otherwise the scalar is converted to int.
            if (o == DBNull.Value)
            {
                return 0;
            }
            return Convert.ToInt32(o);
        }

        /// <summary>
        /// 获得最大ID
        /// </summary>
        /// <returns>最大ID</returns>
        public int GetMaxID()
        {
            // MAX over an empty table is NULL, which reaches this code as DBNull.
            object o = DbHelper.ExecuteScalar("select max(UserID) from Obsalia_User");
            // An empty table gives 0 here, so AddOrUpUser's first new ID is 0 + 1 = 1.
            if (o == DBNull.Value)
            {
                return 0;
            }
            // Otherwise the highest existing UserID, soft-deleted rows included, since no IsDel
            // filter is applied.
            return Convert.ToInt32(o);
        }
        /// <summary>
        /// 根据ID返回指定值
        /// </summary>
        /// <param name="name">需要返回的值</param>
        /// <param name="id">参数ID</param>
        /// <returns>参数name</returns>
        public object GetValue(string name, int id)
        {
            // The integer ID is written into the statement as text.
            object o = DbHelper.ExecuteScalar("select " + name + " from Obsalia_User where UserID=" + id);
            if (o == DBNull.Value)
            {
                // A NULL column value comes back as an empty string rather than DBNull, so callers
                // get either the raw value or "".
                return "";
            }
            return o;
        }

        /// <summary>
        /// 只保留ID列表中的整数
        /// </summary>
        /// <param name="ids">逗号分隔的ID</param>
        /// <returns>安全的ID列表</returns>
        private static string SafeIDs(string ids)
        {
            // Collects the accepted numbers in their original order; duplicates are kept.
            List<string> list = new List<string>();
            // Null and empty input skip the loop, leaving the list empty.
            if (!string.IsNullOrEmpty(ids))
            {
                foreach (string s in ids.Split(','))
                {
                    int n;
                    // Each part is trimmed before parsing, so " 12" is accepted; anything that
                    // int.TryParse rejects, including values outside the int range, is dropped.
                    if (int.TryParse(s.Trim(), out n))
                        list.Add(n.ToString());
                }
            }
            // "0" stands in when nothing survived, so IN(0) stays valid SQL.
            return list.Count > 0 ? string.Join(",", list.ToArray()) : "0";
        }
        #endregion
        /// <summary>
        ///获得数据用户列表
        /// </summary>
        /// <param name="curpage">当前页</param>
        /// <param name="pagesize">页大小</param>
        /// <param name="where">条件</param>
        /// <param name="orderid">排序</param>
        /// <param name="IsDel">是不删除窃条件</param>
        /// <param name="DescOrAsc">1降序0升序</param>
        /// <returns>IDataReader 对象，使用特别注意，用完后要Close掉</returns>
        public SqlDataReader GetList(int curpage, int pagesize, string where, string orderid, int IsDel, int DescOrAsc)
        {
            // The six parameters must keep these names, since the stored procedure binds its
            // arguments by name.
            SqlParameter[] ParameterHelper = new SqlParameter[]{
                new SqlParameter("@curpage", SqlDbType.Int),
                new SqlParameter("@pagesize", SqlDbType.Int),
                new SqlParameter("@where", SqlDbType.VarChar),
                new SqlParameter("@orderid", SqlDbType.VarChar),
                new SqlParameter("@IsDel", SqlDbType.Int),
                new SqlParameter("@DescOrAsc", SqlDbType.Int)
			};
            ParameterHelper[0].Value = curpage;
            ParameterHelper[1].Value = pagesize;
            // @where and @orderid are VarChar parameters with no size set, so their length is
            // taken from the value assigned.
            ParameterHelper[2].Value = where;
            ParameterHelper[3].Value = orderid;
            ParameterHelper[4].Value = IsDel;
            ParameterHelper[5].Value = DescOrAsc;
            // Returns the procedure's result as an open SqlDataReader from
            // DbHelper.ExecuteReaderSP.
            return DbHelper.ExecuteReaderSP("obsalia_GetUserListByID", ParameterHelper);
        }
        #endregion
        #endregion
        #endregion
    }
}

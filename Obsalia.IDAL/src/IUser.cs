/*
 * Declares data access for user rows as M_User, with IAdmin's members plus two credential lookups.
 * Paged rows come as a caller-closed SqlDataReader or as a DataTable.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Obsalia.Model;

namespace Obsalia.IDAL
{
    /// <summary>
    /// 接口层：用户（obsalia_User），由 DBUser 实现
    /// </summary>
    public interface IUser
    {
        int AddOrUpUser(M_User model, bool b);
        int UpDateUser(List<string> StrValue, int ID);
        int UpDateUser(List<string> StrValue, string IDs);
        int UpDateUser(string strvalue, string ziduan, object id);
        M_User GetModel(int id);
        /// <summary>
        /// This overload and GetModel(int, string) differ only in the type of the first parameter.
        /// A string binds here and an int binds to the next one, so a numeric user id passed as a
        /// string reaches this overload.
        /// </summary>
        M_User GetModel(string username, string password);
        M_User GetModel(int userid, string password);
        M_User SetModel(SqlDataReader dr);
        M_User SetModel(DataRow dr);
        int DelUser(string ids, bool b, bool isdel);
        int DelUser(string where, bool b);
        SqlDataReader GetList(int curpage, int pagesize, string where, string orderid, int IsDel);
        DataTable GetDataTable(int curpage, int pagesize, string where, string orderid, int IsDel);
        int GetCount(string where);
        int GetMaxID();
        object GetValue(string name, int id);
        SqlDataReader GetList(int curpage, int pagesize, string where, string orderid, int IsDel, int DescOrAsc);
    }
}

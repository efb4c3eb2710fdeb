/*
 * Declares data access for user-group rows as M_UserGroup, with IAdmin's members except the
 * GetList overload that takes DescOrAsc. Only the five-argument GetList and GetDataTable page
 * rows. Readers from GetList hold their connection until the caller closes them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Obsalia.Model;

namespace Obsalia.IDAL
{
    /// <summary>
    /// 接口层：用户组（obsalia_UserGroup），由 DBUserGroup 实现
    /// </summary>
    public interface IUserGroup
    {
        int AddOrUpUserGroup(M_UserGroup model, bool b);
        int UpDateUserGroup(List<string> StrValue, int ID);
        int UpDateUserGroup(List<string> StrValue, string IDs);
        int UpDateUserGroup(string strvalue, string ziduan, object id);
        M_UserGroup GetModel(int id);
        M_UserGroup SetModel(SqlDataReader dr);
        M_UserGroup SetModel(DataRow dr);
        int DelUserGroup(string ids, bool b, bool isdel);
        int DelUserGroup(string where, bool b);
        SqlDataReader GetList(int curpage, int pagesize, string where, string orderid, int IsDel);
        DataTable GetDataTable(int curpage, int pagesize, string where, string orderid, int IsDel);
        int GetCount(string where);
        int GetMaxID();
        object GetValue(string name, int id);
    }
}

/*
 * Declares data access for user-profile rows as M_UserInfo, following IAdmin's layout but adding
 * GetUserInfo and giving the extra GetList overload a trailing ziduan string. Paged rows come as a
 * caller-closed SqlDataReader or as a DataTable.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Obsalia.Model;

namespace Obsalia.IDAL
{
    /// <summary>
    /// 接口层：用户资料（obsalia_UserInfo），由 DBUserInfo 实现
    /// </summary>
    public interface IUserInfo
    {
        int AddOrUpUserInfo(M_UserInfo model, bool b);
        int UpDateUserInfo(List<string> StrValue, int ID);
        int UpDateUserInfo(List<string> StrValue, string IDs);
        int UpDateUserInfo(string strvalue, string ziduan, object id);
        M_UserInfo GetModel(int id);
        /// <summary>
        /// Has the same parameter list as GetModel(int id), so the two are told apart only by name.
        /// </summary>
        M_UserInfo GetUserInfo(int id);
        M_UserInfo SetModel(SqlDataReader dr);
        M_UserInfo SetModel(DataRow dr);
        int DelUserInfo(string ids, bool b, bool isdel);
        int DelUserInfo(string where, bool b);
        SqlDataReader GetList(int curpage, int pagesize, string where, string orderid, int IsDel);
        DataTable GetDataTable(int curpage, int pagesize, string where, string orderid, int IsDel);
        int GetCount(string where);
        int GetMaxID();
        object GetValue(string name, int id);
        /// <summary>
        /// All seven arguments are required, and no shorter overload takes ziduan.
        /// </summary>
        SqlDataReader GetList(int curpage, int pagesize, string where, string orderid, int IsDel, int DescOrAsc, string ziduan);
    }
}

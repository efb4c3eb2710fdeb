/*
 * Declares data access for user-message rows as M_UserMsg, member for member like IAdmin.
 * UpDateUserMsg accepts either an int ID or an IDs string with the same List<string> values, so a
 * batch update and a single-row update differ only by the type of the key. An int argument always
 * binds to the int overload.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Obsalia.Model;

namespace Obsalia.IDAL
{
    /// <summary>
    /// 接口层：用户消息（obsalia_UserMsg），由 DBUserMsg 实现
    /// </summary>
    public interface IUserMsg
    {
        int AddOrUpUserMsg(M_UserMsg model, bool b);
        int UpDateUserMsg(List<string> StrValue, int ID);
        int UpDateUserMsg(List<string> StrValue, string IDs);
        int UpDateUserMsg(string strvalue, string ziduan, object id);
        M_UserMsg GetModel(int id);
        M_UserMsg SetModel(SqlDataReader dr);
        M_UserMsg SetModel(DataRow dr);
        int DelUserMsg(string ids, bool b, bool isdel);
        int DelUserMsg(string where, bool b);
        SqlDataReader GetList(int curpage, int pagesize, string where, string orderid, int IsDel);
        DataTable GetDataTable(int curpage, int pagesize, string where, string orderid, int IsDel);
        int GetCount(string where);
        int GetMaxID();
        object GetValue(string name, int id);
        SqlDataReader GetList(int curpage, int pagesize, string where, string orderid, int IsDel, int DescOrAsc);
    }
}

/*
 * Declares data access for user-log rows as M_UserLog: a write, updates by int ID or by a single
 * field, lookup and mapping, deletes by ids or where text, reader-only paging with a DescOrAsc
 * overload, counting and GetValue. It lacks the GetDataTable, GetMaxID and IDs-string update
 * members that IAdmin has.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Obsalia.Model;

namespace Obsalia.IDAL
{
    /// <summary>
    /// 接口层：用户日志（obsalia_UserLog），由 DBUserLog 实现
    /// </summary>
    public interface IUserLog
    {
        int AddOrUpUserLog(M_UserLog model, bool b);
        int UpDateUserLog(List<string> StrValue, int ID);
        int UpDateUserLog(string strvalue, string ziduan, object id);
        M_UserLog GetModel(int id);
        M_UserLog SetModel(SqlDataReader dr);
        M_UserLog SetModel(DataRow dr);
        int DelUserLog(string ids, bool b, bool isdel);
        int DelUserLog(string where, bool b);
        SqlDataReader GetList(int curpage, int pagesize, string where, string orderid, int IsDel);
        int GetCount(string where);
        object GetValue(string name, int id);
        SqlDataReader GetList(int curpage, int pagesize, string where, string orderid, int IsDel, int DescOrAsc);
    }
}

/*
 * Declares data access for paid-group rows as M_UGroup, member for member like IAdmin. GetValue is
 * declared as Object, which is the same type as object. A five-argument GetList call binds to the
 * shorter overload and never to the DescOrAsc one, because neither overload has optional
 * parameters.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Obsalia.Model;

namespace Obsalia.IDAL
{
    /// <summary>
    /// 接口层：付费组（obsalia_UGroup），由 DBUGroup 实现
    /// </summary>
    public interface IUGroup
    {
        int AddOrUpUGroup(M_UGroup model, bool b);
        int UpDateUGroup(List<string> StrValue, int ID);
        int UpDateUGroup(List<string> StrValue, string IDs);
        int UpDateUGroup(string strvalue, string ziduan, object id);
        M_UGroup GetModel(int id);
        M_UGroup SetModel(SqlDataReader dr);
        M_UGroup SetModel(DataRow dr);
        int DelUGroup(string ids, bool b, bool isdel);
        int DelUGroup(string where, bool b);
        SqlDataReader GetList(int curpage, int pagesize, string where, string orderid, int IsDel);
        DataTable GetDataTable(int curpage, int pagesize, string where, string orderid, int IsDel);
        int GetCount(string where);
        int GetMaxID();
        Object GetValue(string name, int id);
        SqlDataReader GetList(int curpage, int pagesize, string where, string orderid, int IsDel, int DescOrAsc);
    }
}

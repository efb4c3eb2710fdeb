/*
 * Declares data access for template rows as M_Temp: a write, an array-of-lists update, id lookup,
 * delete, reader paging, an ID-plus-where count and GetValue by where text. It has no GetMaxID or
 * SetModel member.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Obsalia.Model;

namespace Obsalia.IDAL
{
    /// <summary>
    /// 接口层：模板（obsalia_Temp），由 DBTemp 实现
    /// </summary>
    public interface ITemp
    {
        int AddOrUpTemp(M_Temp model, bool b);
        int UpDateTemp(List<string>[] StrValue, int ID);
        M_Temp GetModel(int id);
        int DelTemp(string ids, bool b, bool isdel);
        SqlDataReader GetList(int curpage, int pagesize, string where, string orderid, int IsDel);
        int GetCount(int ID, string where);
        Object GetValue(string name, string where);
    }
}

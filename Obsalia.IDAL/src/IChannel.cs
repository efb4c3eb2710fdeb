/*
 * Declares data access for channel rows as M_Channel in the same shape as the article contract: an
 * array-of-lists update, an ID-plus-where count and a where-based GetValue. Paged rows come back
 * as a SqlDataReader the caller must close. GetTableID is the only member that returns a
 * DataTable.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Obsalia.Model;

namespace Obsalia.IDAL
{
    /// <summary>
    /// 接口层：栏目（obsalia_Channel），由 DBChannel 实现
    /// </summary>
    public interface IChannel
    {
        int AddOrUpChannel(M_Channel model, bool b);
        int UpDateChannel(List<string>[] StrValue, int ID);
        int UpDateChannel(string strvalue, string ziduan, object id);
        M_Channel GetModel(int id);
        M_Channel SetModel(SqlDataReader dr);
        int DelChannel(string ids, bool b, bool isdel);
        SqlDataReader GetList(int curpage, int pagesize, string where, string orderid, int IsDel);
        DataTable GetTableID();
        int GetCount(int ID, string where);
        int GetMaxID();
        object GetValue(string name, string where);
    }
}

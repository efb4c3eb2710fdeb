/*
 * Declares data access for guestbook rows as M_GuestBook, matching IAdmin member for member. The
 * two SetModel overloads build a row from either a SqlDataReader or a DataRow, so rows from either
 * paging path, GetList or GetDataTable, can be turned into models. Readers must be closed by the
 * caller.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Obsalia.Model;

namespace Obsalia.IDAL
{
    /// <summary>
    /// 接口层：留言（obsalia_GuestBook），由 DBGuestBook 实现
    /// </summary>
    public interface IGuestBook
    {
        int AddOrUpGuestBook(M_GuestBook model, bool b);
        int UpDateGuestBook(List<string> StrValue, int ID);
        int UpDateGuestBook(List<string> StrValue, string IDs);
        int UpDateGuestBook(string strvalue, string ziduan, object id);
        M_GuestBook GetModel(int id);
        M_GuestBook SetModel(SqlDataReader dr);
        M_GuestBook SetModel(DataRow dr);
        int DelGuestBook(string ids, bool b, bool isdel);
        int DelGuestBook(string where, bool b);
        SqlDataReader GetList(int curpage, int pagesize, string where, string orderid, int IsDel);
        DataTable GetDataTable(int curpage, int pagesize, string where, string orderid, int IsDel);
        int GetCount(string where);
        int GetMaxID();
        object GetValue(string name, int id);
        SqlDataReader GetList(int curpage, int pagesize, string where, string orderid, int IsDel, int DescOrAsc);
    }
}

/*
 * Declares data access for single-page rows as M_PageCon, with IAdmin's members plus a second
 * lookup by title. Paging comes as a caller-closed SqlDataReader or a DataTable, and a second
 * GetList overload adds DescOrAsc.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Obsalia.Model;

namespace Obsalia.IDAL
{
    /// <summary>
    /// 接口层：单页（obsalia_PageCon），由 DBPageCon 实现
    /// </summary>
    public interface IPageCon
    {
        int AddOrUpPageCon(M_PageCon model, bool b);
        int UpDatePageCon(List<string> StrValue, int ID);
        int UpDatePageCon(List<string> StrValue, string IDs);
        int UpDatePageCon(string strvalue, string ziduan, object id);
        M_PageCon GetModel(int id);
        /// <summary>
        /// Overload resolution picks this member for any string argument, so a numeric id held in a
        /// string still looks up by Title.
        /// </summary>
        M_PageCon GetModel(string Title);
        M_PageCon SetModel(SqlDataReader dr);
        M_PageCon SetModel(DataRow dr);
        int DelPageCon(string ids, bool b, bool isdel);
        int DelPageCon(string where, bool b);
        SqlDataReader GetList(int curpage, int pagesize, string where, string orderid, int IsDel);
        DataTable GetDataTable(int curpage, int pagesize, string where, string orderid, int IsDel);
        int GetCount(string where);
        int GetMaxID();
        object GetValue(string name, int id);
        SqlDataReader GetList(int curpage, int pagesize, string where, string orderid, int IsDel, int DescOrAsc);
    }
}

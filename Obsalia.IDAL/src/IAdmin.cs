/*
 * Declares data access for administrator rows as M_Admin: a write taking a whole model plus a bool
 * flag, UpDateAdmin keyed by an int ID, an IDs string or an object id, mapping from a
 * SqlDataReader or DataRow, deletes by ids or where text, and paging, counting and single-value
 * reads.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Obsalia.Model;

namespace Obsalia.IDAL
{
    /// <summary>
    /// 接口层：管理员（obsalia_Admin），由 DBAdmin 实现
    /// </summary>
    public interface IAdmin
    {
        int AddOrUpAdmin(M_Admin model, bool b);
        int UpDateAdmin(List<string> StrValue, int ID);
        int UpDateAdmin(List<string> StrValue, string IDs);
        int UpDateAdmin(string strvalue, string ziduan, object id);
        M_Admin GetModel(int id);
        M_Admin SetModel(SqlDataReader dr);
        M_Admin SetModel(DataRow dr);
        int DelAdmin(string ids, bool b, bool isdel);
        int DelAdmin(string where, bool b);
        /// <summary>
        /// The returned SqlDataReader keeps its connection open until the caller closes or disposes
        /// it, whereas a DataTable from GetDataTable holds no connection.
        /// </summary>
        SqlDataReader GetList(int curpage, int pagesize, string where, string orderid, int IsDel);
        DataTable GetDataTable(int curpage, int pagesize, string where, string orderid, int IsDel);
        int GetCount(string where);
        int GetMaxID();
        object GetValue(string name, int id);
        SqlDataReader GetList(int curpage, int pagesize, string where, string orderid, int IsDel, int DescOrAsc);
    }
}

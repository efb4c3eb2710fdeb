/*
 * Declares data access for friend rows as M_Friend, with the same members as IAdmin but with
 * Friend in place of Admin in the method names. Paged reads come as a SqlDataReader, which the
 * caller must close to free its connection, or as a DataTable. The second GetList overload only
 * adds an int DescOrAsc after IsDel.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Obsalia.Model;

namespace Obsalia.IDAL
{
    /// <summary>
    /// 接口层：好友（obsalia_Friend），由 DBFriend 实现
    /// </summary>
    public interface IFriend
    {
        int AddOrUpFriend(M_Friend model, bool b);
        int UpDateFriend(List<string> StrValue, int ID);
        int UpDateFriend(List<string> StrValue, string IDs);
        int UpDateFriend(string strvalue, string ziduan, object id);
        M_Friend GetModel(int id);
        M_Friend SetModel(SqlDataReader dr);
        M_Friend SetModel(DataRow dr);
        int DelFriend(string ids, bool b, bool isdel);
        int DelFriend(string where, bool b);
        SqlDataReader GetList(int curpage, int pagesize, string where, string orderid, int IsDel);
        DataTable GetDataTable(int curpage, int pagesize, string where, string orderid, int IsDel);
        int GetCount(string where);
        int GetMaxID();
        object GetValue(string name, int id);
        SqlDataReader GetList(int curpage, int pagesize, string where, string orderid, int IsDel, int DescOrAsc);
    }
}

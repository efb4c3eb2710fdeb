/*
 * Declares data access for photo rows as M_Photos, member for member like IAdmin. Deletion has two
 * forms, DelPhotos(ids, b, isdel) and DelPhotos(where, b). Both take a string first, so they are
 * told apart only by argument count, and a call with two arguments always reaches the where form.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Obsalia.Model;

namespace Obsalia.IDAL
{
    /// <summary>
    /// 接口层：图片（obsalia_Photos），由 DBPhotos 实现
    /// </summary>
    public interface IPhotos
    {
        int AddOrUpPhotos(M_Photos model, bool b);
        int UpDatePhotos(List<string> StrValue, int ID);
        int UpDatePhotos(List<string> StrValue, string IDs);
        int UpDatePhotos(string strvalue, string ziduan, object id);
        M_Photos GetModel(int id);
        M_Photos SetModel(SqlDataReader dr);
        M_Photos SetModel(DataRow dr);
        int DelPhotos(string ids, bool b, bool isdel);
        int DelPhotos(string where, bool b);
        SqlDataReader GetList(int curpage, int pagesize, string where, string orderid, int IsDel);
        DataTable GetDataTable(int curpage, int pagesize, string where, string orderid, int IsDel);
        int GetCount(string where);
        int GetMaxID();
        object GetValue(string name, int id);
        SqlDataReader GetList(int curpage, int pagesize, string where, string orderid, int IsDel, int DescOrAsc);
    }
}

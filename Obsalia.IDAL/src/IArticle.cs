/*
 * Declares data access for article rows as M_Article. The bulk update takes an array of string
 * lists, GetCount pairs an ID with where text, and GetValue selects by where text. Both GetList
 * overloads return a SqlDataReader, which holds its connection until the caller closes it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Obsalia.Model;

namespace Obsalia.IDAL
{
    /// <summary>
    /// 接口层：文章（obsalia_Article），由 DBArticle 实现
    /// </summary>
    public interface IArticle
    {
        int AddOrUpArticle(M_Article model, bool b);
        int UpDateArticle(List<string>[] StrValue, int ID);
        int UpDateArticle(string strvalue, string ziduan, object id);
        M_Article GetModel(int id);
        M_Article SetModel(SqlDataReader dr);
        int DelArticle(string ids, bool b, bool isdel);
        SqlDataReader GetList(int curpage, int pagesize, string where, string orderid, int IsDel);
        SqlDataReader GetList(int curpage, int pagesize, string where, string orderid, int IsDel, int DescOrAsc);
        int GetCount(int ID, string where);
        int GetMaxID();
        object GetValue(string name, string where);
    }
}

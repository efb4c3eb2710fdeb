/*
 * Declares data access for advertisement rows as M_SiteAd: a write, an array-of-lists update,
 * lookup by id, delete, reader paging, an ID-plus-where count and an id-keyed GetValue. No
 * SetModel is exposed, so callers cannot map rows through this contract.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Obsalia.Model;

namespace Obsalia.IDAL
{
    /// <summary>
    /// 接口层：网站广告（obsalia_SiteAd），由 DBSiteAd 实现
    /// </summary>
    public interface ISiteAd
    {
        int AddOrUpSiteAd(M_SiteAd model, bool b);
        int UpDateSiteAd(List<string>[] StrValue, int ID);
        M_SiteAd GetModel(int id);
        int DelSiteAd(string ids, bool b, bool isdel);
        SqlDataReader GetList(int curpage, int pagesize, string where, string orderid, int IsDel);
        int GetCount(int ID, string where);
        int GetMaxID();
        object GetValue(string name, int id);
    }
}

/*
 * Declares access to configuration rows as M_SiteConfig through updates, id lookup, reader mapping
 * and single-value reads only. It offers no insert, delete, count or listing member.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Obsalia.Model;

namespace Obsalia.IDAL
{
    /// <summary>
    /// 接口层：网站配置（obsalia_SiteConfig），由 DBSiteConfig 实现
    /// </summary>
    public interface ISiteConfig
    {
        int UpDateSiteConfig(List<string> StrValue, int ID);
        int UpDateSiteConfig(string strvalue, string ziduan, object id);
        M_SiteConfig GetModel(int id);
        M_SiteConfig SetModel(SqlDataReader dr);
        object GetValue(string name, int id);
    }
}

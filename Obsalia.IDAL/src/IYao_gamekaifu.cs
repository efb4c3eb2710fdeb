/*
 * Declares data access for M_Yao_gamekaifu rows in IAdmin's layout, but built on IDataReader
 * instead of SqlDataReader and without the DescOrAsc GetList overload. Because of this, it does
 * not import System.Data.SqlClient.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Obsalia.Model;

namespace Obsalia.IDAL
{
    /// <summary>
    /// 接口层：游戏开服（Yao_gamekaifu），由 DBYao_gamekaifu 实现
    /// </summary>
    public interface IYao_gamekaifu
    {
        int AddOrUpYao_gamekaifu(M_Yao_gamekaifu model, bool b);
        int UpDateYao_gamekaifu(List<string> StrValue, int ID);
        int UpDateYao_gamekaifu(List<string> StrValue, string IDs);
        int UpDateYao_gamekaifu(string strvalue, string ziduan, object id);
        M_Yao_gamekaifu GetModel(int id);
        M_Yao_gamekaifu SetModel(IDataReader dr);
        M_Yao_gamekaifu SetModel(DataRow dr);
        int DelYao_gamekaifu(string ids, bool b, bool isdel);
        int DelYao_gamekaifu(string @where, bool b);
        /// <summary>
        /// IDataReader is IDisposable, so the caller owns the returned reader and disposes it when
        /// done.
        /// </summary>
        IDataReader GetList(int curpage, int pagesize, string @where, string orderid, int IsDel);
        DataTable GetDataTable(int curpage, int pagesize, string @where, string orderid, int IsDel);
        int GetCount(string @where);
        int GetMaxID();
        object GetValue(string name, int id);
    }
}

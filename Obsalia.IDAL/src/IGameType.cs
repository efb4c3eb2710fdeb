/*
 * Declares data access for game-type rows as M_GameType, member for member like IAdmin. Writes and
 * deletes return int. The single-field UpDateGameType takes the value, a ziduan string and an
 * object id, so the id can be boxed from any type and nothing in the signature enforces a number.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Obsalia.Model;

namespace Obsalia.IDAL
{
    /// <summary>
    /// 接口层：游戏类型（obsalia_GameType），由 DBGameType 实现
    /// </summary>
    public interface IGameType
    {
        int AddOrUpGameType(M_GameType model, bool b);
        int UpDateGameType(List<string> StrValue, int ID);
        int UpDateGameType(List<string> StrValue, string IDs);
        int UpDateGameType(string strvalue, string ziduan, object id);
        M_GameType GetModel(int id);
        M_GameType SetModel(SqlDataReader dr);
        M_GameType SetModel(DataRow dr);
        int DelGameType(string ids, bool b, bool isdel);
        int DelGameType(string where, bool b);
        SqlDataReader GetList(int curpage, int pagesize, string where, string orderid, int IsDel);
        DataTable GetDataTable(int curpage, int pagesize, string where, string orderid, int IsDel);
        int GetCount(string where);
        int GetMaxID();
        object GetValue(string name, int id);
        SqlDataReader GetList(int curpage, int pagesize, string where, string orderid, int IsDel, int DescOrAsc);
    }
}

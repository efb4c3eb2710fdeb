/*
 * Declares data access for category rows as M_Class. Beyond the usual write, update, delete and
 * paged-read members, it adds tree and ordering operations whose ParentStr, ChildStr, ChannelID
 * and OrderID parameters share names with M_Class fields. GetMaxRootID takes a ChannelID, and
 * GetMaxOrderID takes a ChannelID and a ClassParent. Paged rows come either as a SqlDataReader the
 * caller closes or as a DataTable.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Obsalia.Model;

namespace Obsalia.IDAL
{
    /// <summary>
    /// 接口层：分类（obsalia_Class），由 DBClass 实现
    /// </summary>
    public interface IClass
    {
        int AddOrUpClass(M_Class model, bool b);
        int UpDateClass(List<string>[] StrValue, int ID);
        M_Class GetModel(int id);
        M_Class SetModel(SqlDataReader dr);
        M_Class SetModel(DataRow dr);
        int DelClass(string ids, bool b, bool isdel);
        void DeleteClass(int ClassID, string ParentStr, string ChildStr, bool isTrue);
        void RestoreClass(int ClassID, string ParentStr);
        void UpDateOrder(int ClassID, bool upORdown, int ChannelID);
        SqlDataReader GetList(int curpage, int pagesize, string where, string orderid, int IsDel);
        DataTable GetTable(int curpage, int pagesize, string where, string orderid, int IsDel);
        int GetCount(int ID, string where);
        int GetMaxID();
        int GetMaxRootID(int ChannelID);
        int GetMaxOrderID(int ChannelID, int ClassParent);
        void UpdateOrderID(int Channel, int OrderID);
        void UpdateChild(string ParentStr, string ChildStr);
        object GetValue(string name, string where);
    }
}

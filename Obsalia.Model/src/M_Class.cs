/*
 * Carries one category row for IClass: Parent, ChannelID and RootID keys, Depth and OrderID,
 * ParentStr and ChildStr with ChildNum, naming and styling, templates and directory, visibility
 * flags, an outbound link, ShowGroup, module fields and timestamps.
 */
using System;

namespace Obsalia.Model
{
    /// <summary>
    /// 实体类：分类（obsalia_Class）
    /// </summary>
    public class M_Class
    {
        public int ClassID { get; set; }
        /// <summary>
        /// Parent, RootID, Depth, OrderID, ParentStr, ChildNum and ChildStr are plain stored values
        /// that nothing here keeps consistent. Code that changes one of them must set the related
        /// ones itself; for example, IClass.UpdateChild takes ParentStr and ChildStr together.
        /// </summary>
        public int Parent { get; set; }
        public int ChannelID { get; set; }
        public int RootID { get; set; }
        public int Depth { get; set; }
        public int OrderID { get; set; }
        public string ParentStr { get; set; }
        public int ChildNum { get; set; }
        public string ChildStr { get; set; }
        public string ClassName { get; set; }
        public string NameColor { get; set; }
        public int NameStyle { get; set; }
        public string Explain { get; set; }
        public string Keywords { get; set; }
        public string ListTemp { get; set; }
        public string HomeTemp { get; set; }
        public string ClassDir { get; set; }
        public bool OpenType { get; set; }
        public bool IsHide { get; set; }
        public bool IsClose { get; set; }
        public string ShowPic { get; set; }
        public bool IsDel { get; set; }
        public DateTime addDate { get; set; }
        public DateTime editDate { get; set; }
        public bool IsOutLink { get; set; }
        public string OutLink { get; set; }
        public int ShowGroup { get; set; }
        public bool OnlyTemp { get; set; }
        public int ModuleID { get; set; }
        public string ModuleName { get; set; }
    }
}

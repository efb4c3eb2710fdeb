/*
 * Holds one user-group row as plain settable properties without logic; its IsDel is an int,
 * whereas the other entities declare IsDel as bool.
 */
using System;

namespace Obsalia.Model
{
    /// <summary>
    /// 实体类：用户组（obsalia_UserGroup）
    /// </summary>
    public class M_UserGroup
    {
        public int UserGroupID { get; set; }
        public string GroupName { get; set; }
        public int GroupGrades { get; set; }
        public string GroupSet { get; set; }
        public string GroupPic { get; set; }
        public int IsDel { get; set; }
        public DateTime eidtDate { get; set; }
        public DateTime addDate { get; set; }
    }
}

/*
 * Carries one administrator row keyed by AdminID: credentials, group grade and settings, last
 * login time, IP and count, a lock flag, and add and edit times. Unassigned DateTime members stay
 * at DateTime.MinValue.
 */
using System;

namespace Obsalia.Model
{
    /// <summary>
    /// 实体类：管理员（obsalia_Admin）
    /// </summary>
    public class M_Admin
    {
        public string UserName { get; set; }
        public string Password { get; set; }
        public int GroupGrades { get; set; }
        public string GroupSet { get; set; }
        public DateTime LoginTime { get; set; }
        public string LoginIP { get; set; }
        public int LoginNum { get; set; }
        public bool IsLock { get; set; }
        public DateTime addDate { get; set; }
        public DateTime editDate { get; set; }
        public int AdminID { get; set; }
    }
}

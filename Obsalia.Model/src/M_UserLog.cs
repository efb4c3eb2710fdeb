/*
 * Holds one log entry as plain settable properties, keyed by its own UserLogID and naming the user
 * by both UserID and UserName.
 */
using System;

namespace Obsalia.Model
{
    /// <summary>
    /// 实体类：用户日志（obsalia_UserLog）
    /// </summary>
    public class M_UserLog
    {
        public int UserID { get; set; }
        public string UserName { get; set; }
        public string LogMsg { get; set; }
        public DateTime LogDate { get; set; }
        public bool IsDel { get; set; }
        public int UserLogID { get; set; }
    }
}

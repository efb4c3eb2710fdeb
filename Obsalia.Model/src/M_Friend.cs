/*
 * Carries one friend row keyed by FriendID. UserID and FUserID are strings here, unlike the int
 * M_User.UserID, so matching the two needs a conversion.
 */
using System;

namespace Obsalia.Model
{
    /// <summary>
    /// 实体类：好友（obsalia_Friend）
    /// </summary>
    public class M_Friend
    {
        public string UserID { get; set; }
        public string FUserID { get; set; }
        public string UserName { get; set; }
        public string FUserName { get; set; }
        public bool IsOk { get; set; }
        public DateTime FDate { get; set; }
        public string FMsg { get; set; }
        public bool IsDel { get; set; }
        public int FriendID { get; set; }
    }
}

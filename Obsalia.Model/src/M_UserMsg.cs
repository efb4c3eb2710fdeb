/*
 * Holds one message as plain settable properties: sender and recipient each appear as an ID and a
 * name, and IsRead is an int while IsDel is a bool.
 */
using System;

namespace Obsalia.Model
{
    /// <summary>
    /// 实体类：用户消息（obsalia_UserMsg）
    /// </summary>
    public class M_UserMsg
    {
        public string Title { get; set; }
        public string MsgContent { get; set; }
        public int MsgType { get; set; }
        public int toUserID { get; set; }
        public string toUserName { get; set; }
        public string FromUserName { get; set; }
        public int FromUserID { get; set; }
        public DateTime FromDate { get; set; }
        public bool IsDel { get; set; }
        public int IsRead { get; set; }
        public int UserMsgID { get; set; }
    }
}

/*
 * Carries one guestbook row keyed by GuestBookID: the poster's UserID, name and IP, the title,
 * content and AddTime, the reply text, time and author, and IsDel. ReTime stays at
 * DateTime.MinValue until a time is assigned.
 */
using System;

namespace Obsalia.Model
{
    /// <summary>
    /// 实体类：留言（obsalia_GuestBook）
    /// </summary>
    public class M_GuestBook
    {
        public int yn { get; set; }
        public int UserID { get; set; }
        public string UserName { get; set; }
        public string AddIP { get; set; }
        public string Title { get; set; }
        public string Content { get; set; }
        public DateTime AddTime { get; set; }
        public string ReContent { get; set; }
        public DateTime ReTime { get; set; }
        public string ReUser { get; set; }
        public bool IsDel { get; set; }
        public int GuestBookID { get; set; }
    }
}

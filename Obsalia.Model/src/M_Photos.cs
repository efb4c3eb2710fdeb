/*
 * Carries one uploaded-file row keyed by PhotosID: uploader, size, title, message, name, number
 * and type, file class and its name, ChannelID, upload date, hits, a lock with LockPWD, and audit
 * and delete flags.
 */
using System;

namespace Obsalia.Model
{
    /// <summary>
    /// 实体类：图片（obsalia_Photos）
    /// </summary>
    public class M_Photos
    {
        public int UserID { get; set; }
        public string UserName { get; set; }
        /// <summary>
        /// FileSize is an int, so it cannot hold a value above 2,147,483,647.
        /// </summary>
        public int FileSize { get; set; }
        public string Title { get; set; }
        public string FileMsg { get; set; }
        public string FileName { get; set; }
        public string FileNo { get; set; }
        public string FileType { get; set; }
        public int FileClass { get; set; }
        public string FileClassName { get; set; }
        public int ChannelID { get; set; }
        public DateTime UploadDate { get; set; }
        public int Hits { get; set; }
        public bool IsLock { get; set; }
        public string LockPWD { get; set; }
        public bool IsAuditing { get; set; }
        public bool IsDel { get; set; }
        public int PhotosID { get; set; }
    }
}

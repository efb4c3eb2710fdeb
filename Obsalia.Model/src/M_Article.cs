/*
 * Carries one article row between IArticle and its callers: ClassID, ChannelID and SubjectID
 * placement, title and styling, author, text fields, display and audit flags, Money, Integral and
 * UserGroup values, counters, URLs, IP and timestamps.
 */
using System;

namespace Obsalia.Model
{
    /// <summary>
    /// 实体类：文章（obsalia_Article）
    /// </summary>
    public class M_Article
    {
        public int ArticleID { get; set; }
        public int ClassID { get; set; }
        public int ChannelID { get; set; }
        public int SubjectID { get; set; }
        public string Title { get; set; }
        public string TitleColor { get; set; }
        public string TitleStyle { get; set; }
        public string Author { get; set; }
        public int AuthorID { get; set; }
        public string Explain { get; set; }
        public string Keywords { get; set; }
        public string Content { get; set; }
        /// <summary>
        /// Top, HomeShow, Best, Auditing, Remark and IsDel default to false on a new instance until
        /// they are assigned.
        /// </summary>
        public bool Top { get; set; }
        public bool HomeShow { get; set; }
        public bool Best { get; set; }
        public bool Auditing { get; set; }
        public bool Remark { get; set; }
        public string Homepic { get; set; }
        public int Money { get; set; }
        public int Integral { get; set; }
        public int UserGroup { get; set; }
        public int Hits { get; set; }
        public int Stars { get; set; }
        public bool IsDel { get; set; }
        public string HtmlUrl { get; set; }
        public string TemplateUrl { get; set; }
        public string AddIP { get; set; }
        public DateTime addDate { get; set; }
        public DateTime editDate { get; set; }
        /// <summary>
        /// ClassName and SubjectName sit beside ClassID and SubjectID, and nothing in this class
        /// keeps the names and ids in step.
        /// </summary>
        public string ClassName { get; set; }
        public string SubjectName { get; set; }
        public bool OnlyTemp { get; set; }
    }
}

/*
 * Carries one single-page row keyed by PageConID: title and colour, author, keywords, description
 * and content, UserGroup, Hits, URLs and OnlyTemp, IP, AddDate, IsDel and ClassID.
 */
using System;

namespace Obsalia.Model
{
    /// <summary>
    /// 实体类：单页（obsalia_PageCon）
    /// </summary>
    public class M_PageCon
    {
        /// <summary>
        /// Besides PageConID, Title also serves as a lookup key through IPageCon.GetModel(string
        /// Title).
        /// </summary>
        public string Title { get; set; }
        public string TitleColor { get; set; }
        public string Author { get; set; }
        public int AuthorID { get; set; }
        public string Keywords { get; set; }
        public string description { get; set; }
        public string Content { get; set; }
        public int UserGroup { get; set; }
        public int Hits { get; set; }
        public string HtmlUrl { get; set; }
        public bool OnlyTemp { get; set; }
        public string TemplateUrl { get; set; }
        public string AddIP { get; set; }
        public DateTime AddDate { get; set; }
        public bool IsDel { get; set; }
        public int ClassID { get; set; }
        public int PageConID { get; set; }
    }
}

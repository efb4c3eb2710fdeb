/*
 * Carries one advertisement row keyed by SiteAdID: title, file name, the AdType and AdClass
 * numbers, content, IsDel and AdDate.
 */
using System;

namespace Obsalia.Model
{
    /// <summary>
    /// 实体类：网站广告（obsalia_SiteAd）
    /// </summary>
    public class M_SiteAd
    {
        public string AdTitle { get; set; }
        public string FileName { get; set; }
        public int AdType { get; set; }
        public string AdContent { get; set; }
        public bool IsDel { get; set; }
        public int AdClass { get; set; }
        public DateTime AdDate { get; set; }
        public int SiteAdID { get; set; }
    }
}

/*
 * Pairs a SiteConfigID key with a single SiteConfig string.
 */
using System;

namespace Obsalia.Model
{
    /// <summary>
    /// 实体类：网站配置（obsalia_SiteConfig）
    /// </summary>
    public class M_SiteConfig
    {
        public int SiteConfigID { get; set; }
        public string SiteConfig { get; set; }
    }
}

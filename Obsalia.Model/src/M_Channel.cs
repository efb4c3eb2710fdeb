/*
 * Carries one channel row: name and colour, description and keywords, ChannelMode and TemplateID,
 * directory, short name, the OpenType, IsHide, IsClose and IsDel flags, add and edit times, and a
 * CnlConfig string. The edit-time property is named eidtDate, so code must use that exact
 * spelling.
 */
using System;

namespace Obsalia.Model
{
    /// <summary>
    /// 实体类：栏目（obsalia_Channel）
    /// </summary>
    public class M_Channel
    {
        public int ChannelID { get; set; }
        public string ChannelName { get; set; }
        public string NameColor { get; set; }
        public string Explain { get; set; }
        public string Keywords { get; set; }
        public int ChannelMode { get; set; }
        public int TemplateID { get; set; }
        public string ChannelDir { get; set; }
        public bool OpenType { get; set; }
        public bool IsHide { get; set; }
        public string SmallName { get; set; }
        public bool IsClose { get; set; }
        public bool IsDel { get; set; }
        public DateTime addDate { get; set; }
        public DateTime eidtDate { get; set; }
        public string CnlConfig { get; set; }
    }
}

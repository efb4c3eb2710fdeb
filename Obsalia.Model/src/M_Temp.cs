/*
 * Carries one template row keyed by TempID: name, explanation and TempMode, then one string per
 * template part (Home, the list variants, the content variants and All), plus add and edit times.
 * Each template string is null, not empty, until it is assigned.
 */
using System;

namespace Obsalia.Model
{
    /// <summary>
    /// 实体类：模板（obsalia_Temp）
    /// </summary>
    public class M_Temp
    {
        public string TempName { get; set; }
        public string Explain { get; set; }
        public int TempMode { get; set; }
        public string Home { get; set; }
        public string Lists { get; set; }
        public string List { get; set; }
        public string CList { get; set; }
        public string GLists { get; set; }
        public string GList { get; set; }
        public string SList { get; set; }
        public string SLists { get; set; }
        public string Content { get; set; }
        public string Contents { get; set; }
        public string All { get; set; }
        public DateTime addDate { get; set; }
        public DateTime eidtDate { get; set; }
        public int TempID { get; set; }
    }
}

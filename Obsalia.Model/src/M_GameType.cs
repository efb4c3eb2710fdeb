/*
 * Carries one game-type row keyed by GameTypeID: name, message and directory strings, the integers
 * Num and OrderID, IsDel and AddDate.
 */
using System;

namespace Obsalia.Model
{
    /// <summary>
    /// 实体类：游戏类型（obsalia_GameType）
    /// </summary>
    public class M_GameType
    {
        public string classname { get; set; }
        public int Num { get; set; }
        public int OrderID { get; set; }
        public string classMsg { get; set; }
        public bool IsDel { get; set; }
        public DateTime AddDate { get; set; }
        public string classDir { get; set; }
        public int GameTypeID { get; set; }
    }
}

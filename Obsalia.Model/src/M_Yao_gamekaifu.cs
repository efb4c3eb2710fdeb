/*
 * Holds one row as plain properties; all are strings except the int id, so kftime carries
 * formatted time text, not a DateTime.
 */
using System;

namespace Obsalia.Model
{
    /// <summary>
    /// 实体类：游戏开服（Yao_gamekaifu）
    /// </summary>
    public class M_Yao_gamekaifu
    {
        public string gamename { get; set; }
        public string kfmc { get; set; }
        public string kftime { get; set; }
        public string kfurl { get; set; }
        public string kfzt { get; set; }
        public string kfczurl { get; set; }
        public string czjl { get; set; }
        public int id { get; set; }
    }
}

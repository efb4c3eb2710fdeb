/*
 * Carries one user-profile row as a flat set of public auto-properties with no behaviour or
 * checks, so every field keeps its type's default (null text, zero, false, DateTime.MinValue)
 * until a caller assigns it. Alongside the profile itself it carries GroupID, plus GroupName and
 * GroupPic, which also appear on M_UserGroup, and UserName, as M_UserLog and M_UserMsg also do.
 */
using System;

namespace Obsalia.Model
{
    /// <summary>
    /// 实体类：用户资料（obsalia_UserInfo）
    /// </summary>
    public class M_UserInfo
    {
        public int UserID { get; set; }
        public string realName { get; set; }
        public string sex { get; set; }
        public string MinZu { get; set; }
        public string Jiguan { get; set; }
        public DateTime ShengRi { get; set; }
        public int ShenGao { get; set; }
        public string XueLi { get; set; }
        public string ZhuanYe { get; set; }
        public string phone { get; set; }
        public int qq { get; set; }
        public string ShenFenZheng { get; set; }
        public string DanWei { get; set; }
        public string Zhiwu { get; set; }
        public int NianShouru { get; set; }
        public string XingQu { get; set; }
        public string JiaTing { get; set; }
        public string NowZhuzhi { get; set; }
        public int HunYin { get; set; }
        public int Son { get; set; }
        public int girl { get; set; }
        public string JiaoHui { get; set; }
        public int IsShouxi { get; set; }
        /// <summary>
        /// Kept as text while ShengRi is a DateTime, so no date conversion happens for this field.
        /// </summary>
        public string ShouxiDate { get; set; }
        public string family { get; set; }
        public string Message { get; set; }
        public string Xiangmao { get; set; }
        public string Xingge { get; set; }
        public string PingJia { get; set; }
        public string HunlianGuan { get; set; }
        public string Aiqing { get; set; }
        public int oNianling { get; set; }
        public int oShenGao { get; set; }
        public int oShencai { get; set; }
        public int oXiangmao { get; set; }
        public int oXueli { get; set; }
        public string oZhiye { get; set; }
        public string oDiqu { get; set; }
        public string oFangche { get; set; }
        public int oShouru { get; set; }
        public string oXingge { get; set; }
        public string oAihao { get; set; }
        public string oOther { get; set; }
        /// <summary>
        /// A bool here, while M_UserGroup uses an int for its IsDel.
        /// </summary>
        public bool IsDel { get; set; }
        public int Tizhong { get; set; }
        public string BodyZt { get; set; }
        public string UserName { get; set; }
        public int NianLing { get; set; }
        public int GroupID { get; set; }
        public string GroupName { get; set; }
        public string GroupPic { get; set; }
        /// <summary>
        /// A key of its own, separate from UserID; nothing in this class links the two.
        /// </summary>
        public int UserInfoID { get; set; }
    }
}

/*
 * Carries one user row keyed by UserID: credentials and recovery question, personal and contact
 * details, group numbers, balances and points, lock and login tracking, address, FUserID,
 * membership dates, and the display fields GroupName and GroupPic.
 */
using System;

namespace Obsalia.Model
{
    /// <summary>
    /// 实体类：用户（obsalia_User）
    /// </summary>
    public class M_User
    {
        public int UserID { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public string Email { get; set; }
        public string Question { get; set; }
        public string Answer { get; set; }
        /// <summary>
        /// BirthDay is a string, so no date parsing or validation happens here.
        /// </summary>
        public string BirthDay { get; set; }
        public string RealName { get; set; }
        public string Sex { get; set; }
        public string ShopName { get; set; }
        public string Site { get; set; }
        public string QQ { get; set; }
        public string phone { get; set; }
        public string Message { get; set; }
        public string ZipCode { get; set; }
        public string Msn { get; set; }
        public string Alipay { get; set; }
        public int UserGroup { get; set; }
        /// <summary>
        /// uMoney and zMoney are floats, so 123456.78 is stored as 123456.78125 and balances drift
        /// away from exact cents.
        /// </summary>
        public float uMoney { get; set; }
        public int Integral { get; set; }
        public bool Lock { get; set; }
        public string LastIP { get; set; }
        public int LoginNum { get; set; }
        public DateTime LoginDate { get; set; }
        public string province { get; set; }
        public string city { get; set; }
        public string Address { get; set; }
        /// <summary>
        /// FUserID is an int here but a string in M_Friend.
        /// </summary>
        public int FUserID { get; set; }
        public float zMoney { get; set; }
        public int UGroup { get; set; }
        public bool IsEmail { get; set; }
        /// <summary>
        /// StartDate and OverDate stay at DateTime.MinValue until they are assigned.
        /// </summary>
        public DateTime StartDate { get; set; }
        public DateTime OverDate { get; set; }
        public int VIPGroup { get; set; }
        public string nickname { get; set; }
        public string GroupName { get; set; }
        public string GroupPic { get; set; }
        public bool IsDel { get; set; }
    }
}

/*
 * Carries one paid-group row keyed by UGroupID, with name, PayMoneys, the GiveMoney and GiveDate
 * values, AddDate, IsDel and a message.
 */
using System;

namespace Obsalia.Model
{
    /// <summary>
    /// 实体类：付费组（obsalia_UGroup）
    /// </summary>
    public class M_UGroup
    {
        public string GroupName { get; set; }
        /// <summary>
        /// PayMoneys is a float, which keeps about seven significant digits, so amounts are not
        /// stored as exact decimals.
        /// </summary>
        public float PayMoneys { get; set; }
        public int GiveMoney { get; set; }
        public int GiveDate { get; set; }
        public DateTime AddDate { get; set; }
        public bool IsDel { get; set; }
        public string GroupMsg { get; set; }
        public int UGroupID { get; set; }
    }
}

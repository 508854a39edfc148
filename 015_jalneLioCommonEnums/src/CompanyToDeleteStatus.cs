/*
 * Lists the states a company deletion can be in, marked for data contract serialization.
 */
using System.Runtime.Serialization;
namespace jalneLio.Common.Enums
{
    [DataContract]
    public enum CompanyToDeleteStatus
    {
        /// <summary>
        /// Each member has an explicit number, so reordering the members does not change their
        /// values.
        /// </summary>
        [EnumMember] Pending = 0,
        [EnumMember] Scheduled = 1,
        [EnumMember] Completed = 2,
        [EnumMember] ManuallyCancelled = 3,
        [EnumMember] Failed = 4
    }
}

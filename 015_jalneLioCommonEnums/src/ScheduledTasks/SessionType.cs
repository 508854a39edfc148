/*
 * Lists session kinds for data contract serialization, which writes each EnumMember value by its
 * name.
 */
namespace jalneLio.Common.Enums.ScheduledTasks
{
    using System.Runtime.Serialization;

    [DataContract]
    public enum SessionType : short
    {
        /// <summary>
        /// Zero, so an unset SessionType field reads as Default.
        /// </summary>
        [EnumMember]
        Default = 0,

        [EnumMember]
        HalfTime = 1,

        [EnumMember]
        ShortTime = 2,

        [EnumMember]
        Reports = 3,

        [EnumMember]
        LongRunning = 4
    }
}

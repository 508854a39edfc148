using System.Runtime.Serialization;

namespace Quarimex.Server.Contracts.Data.Synchronize.Guests
{
    /// <summary>
    /// Пол гостя
    /// </summary>
    [DataContract(Name = "sex")]
    public enum Sex
    {
        /// <summary>
        /// Не указан
        /// </summary>
        [EnumMember]
        NotSpecified = 0,
        
        /// <summary>
        /// Мужской
        /// </summary>
        [EnumMember]
        Male = 1,
        
        /// <summary>
        /// Женский
        /// </summary>
        [EnumMember]
        Female = 2
    }
}

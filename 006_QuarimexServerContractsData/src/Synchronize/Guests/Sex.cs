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
        NotSpecified = 0,
        
        /// <summary>
        /// Мужской
        /// </summary>
        Male = 1,
        
        /// <summary>
        /// Женский
        /// </summary>
        Female = 2
    }
}

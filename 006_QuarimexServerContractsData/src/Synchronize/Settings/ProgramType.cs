using System.Runtime.Serialization;

namespace Quarimex.Server.Contracts.Data.Synchronize.Settings
{
    /// <summary>
    /// Тип программы лояльности.
    /// </summary>
    [DataContract(Name = "programType")]
    public enum ProgramType
    {
        /// <summary>
        /// Money is 0, so an unset ProgramType reads as Money. Members serialize by name, so
        /// renaming one changes the wire contract.
        /// </summary>
        [EnumMember]
        Money = 0,

        /// <summary>
        /// Бонусная программа лояльности (с начислением баллов).
        /// </summary>
        [EnumMember]
        Bonus = 1,

        [EnumMember]
        Product = 2,
        [EnumMember]
        Discount = 3,
        [EnumMember]
        Certificate = 4
    }
}

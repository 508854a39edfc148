/*
 * Declares a read-only contract for an entity exposing two flags and an outer EAN code string;
 * every implementer must also provide ISerializable custom serialization and the members of
 * IEntity.
 */
namespace Brarovo.Front.Api.Data.Assortment
{
    using System.Runtime.Serialization;
    using Brarovo.Front.Api;
    using Brarovo.Front.Api.Attributes.JetBrains;
    using Brarovo.Front.Api.Data.Common;
    using Brarovo.Front.Api.Data.Orders;
    using Brarovo.Front.Api.Data.Device;
    using Brarovo.Front.Api.Data.Payments;
    using Brarovo.Front.Api.Data.Organization;
    using Brarovo.Front.Api.Data.Brd;
    using Brarovo.Front.Api.Data.Security;

    /// <summary>
    /// Код маркировки для для номенклатурной позиции с признаком "Передавать маркировку внешней системе" и внешним кодом ЭКА.
    /// </summary>
    public interface IOuterEconomicActivityNomenclatureCode : System.Runtime.Serialization.ISerializable, Brarovo.Front.Api.Data.Common.IEntity
    {
        /// <summary>
        /// Get-only here, so the interface gives consumers no way to change the flag.
        /// </summary>
        bool IsMarked
        {
            get;
        }
        
        bool AllowSkipMarkScan
        {
            get;
        }
        
        /// <summary>
        /// The NotNull annotation tells analyzers that callers may skip null checks; it does not
        /// enforce this at runtime.
        /// </summary>
        [Brarovo.Front.Api.Attributes.JetBrains.NotNull()]
        string OuterEanCode
        {
            get;
        }
    }
}

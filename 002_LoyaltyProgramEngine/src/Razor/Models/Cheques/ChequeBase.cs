/*
 * Abstract model of a write-off cheque. It reuses the order-bound cheque and SMS base for the
 * organization, order, guest, certificate and counter data, and adds only the cheque generation
 * mode, which derived cheque types fix when they are built.
 */
using Brarovo.Framework.Common;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Razor.Models.Data;
using LoyaltyProgramEngine.Operations;
using Organization = LoyaltyProgramEngine.Razor.Models.Data.Organization;
using Order = LoyaltyProgramEngine.Razor.Models.Data.Order;
using Guest = LoyaltyProgramEngine.Razor.Models.Data.Guest;
using Certificate = LoyaltyProgramEngine.Razor.Models.Data.Certificate;

namespace LoyaltyProgramEngine.Razor.Models.Cheques
{
    /// <summary>
    /// Чек-основание на списание
    /// </summary>
    public abstract class ChequeBase : ChequeAndSmsWithOrder, ICheque
    {
        /// <summary>
        /// Режим формирования чека (предварительный или фискальный)
        /// </summary>
        public ChequeGenerationMode ChequeGenerationMode { get; private set; }

        /// <summary>
        /// Protected, so only derived cheque types can build it. Every argument except the mode
        /// passes unchanged to the base constructor.
        /// </summary>
        protected ChequeBase(Organization organization, Order order, Guest guest,
            Certificate certificate,
            ChequeGenerationMode chequeGenerationMode,
            ICounterContext counterContext)
            : base(organization, order, guest, certificate, counterContext) 
        {
            ChequeGenerationMode = chequeGenerationMode;
        }
    }
}

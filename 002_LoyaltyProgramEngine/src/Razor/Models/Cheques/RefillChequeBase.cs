/*
 * Abstract model of a refill cheque, the counterpart of the write-off cheque base. The delivery,
 * sum, wallet, organization, order, guest and counter data go to the refill cheque and SMS base,
 * and only the generation mode is kept here.
 */
using Brarovo.Framework.Common;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Razor.Models.Data;
using LoyaltyProgramEngine.Operations;
using Organization = LoyaltyProgramEngine.Razor.Models.Data.Organization;
using Order = LoyaltyProgramEngine.Razor.Models.Data.Order;
using Delivery = LoyaltyProgramEngine.Razor.Models.Data.Delivery;
using Guest = LoyaltyProgramEngine.Razor.Models.Data.Guest;

namespace LoyaltyProgramEngine.Razor.Models.Cheques
{
    /// <summary>
    /// Чек-основание он пополнения
    /// </summary>
    public abstract class RefillChequeBase : RefillChequeAndSmsBase, ICheque
    {
        /// <summary>
        /// Режим формирования чека (предварительный или фискальный)
        /// </summary>
        public ChequeGenerationMode ChequeGenerationMode { get; private set; }

        protected RefillChequeBase(Delivery delivery, decimal sum, Wallet wallet, Organization organization,
            Order order, Guest guest, ChequeGenerationMode chequeGenerationMode, ICounterContext counterContext)
            : base(delivery, sum, wallet, organization, 
                  order, guest, counterContext)
        {
            // The mode is set once here, and its private setter keeps it fixed for the life of the
            // cheque.
            ChequeGenerationMode = chequeGenerationMode;
        }
    }
}

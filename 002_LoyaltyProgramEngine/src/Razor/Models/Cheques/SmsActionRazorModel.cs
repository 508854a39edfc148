/*
 * SMS model that carries the converted organization and an optional converted guest, while the
 * order is kept unconverted as a Context.Order. The certificate is always null.
 */
using System.Collections.Generic;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Razor.Models.Data;
using MagnetCard = LoyaltyProgramEngine.Context.MagnetCard;

namespace LoyaltyProgramEngine.Razor.Models.Cheques {

    public class SmsActionRazorModel : ChequeAndSmsBase{
        public Context.Order Order { get; private set; }

        /// <summary>
        /// The guest goes through the null-safe conversion with its magnet cards and wallets, so a
        /// null guest is allowed and its counters read 0.
        /// </summary>
        public SmsActionRazorModel(ConvertContext convertContext, ICounterContext counterContext,
            ILoyaltyOrganization organization, Context.Guest guest, ICollection<MagnetCard> magnetCards,
            ICollection<IPaymentBalanceInfo> userwallets, Context.Order order) :
            base(convertContext.ConvertOrGetConverted(organization),
                convertContext.NullSafeConvertOrGetConverted(guest, magnetCards, userwallets), null, counterContext) {
            Order = order;
        }
    }
}

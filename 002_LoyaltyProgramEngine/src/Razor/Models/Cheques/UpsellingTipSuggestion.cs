/*
 * Model for an upselling tip text. It holds the converted organization, order, optional delivery
 * and optional guest from a live engine context.
 */
using System;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Razor.Models.Data;
using Organization = LoyaltyProgramEngine.Razor.Models.Data.Organization;
using Order = LoyaltyProgramEngine.Razor.Models.Data.Order;
using Delivery = LoyaltyProgramEngine.Razor.Models.Data.Delivery;
using Guest = LoyaltyProgramEngine.Razor.Models.Data.Guest;

namespace LoyaltyProgramEngine.Razor.Models.Cheques
{
    public class UpsellingTipSuggestion : ChequeAndSmsWithOrder
    {
        public Delivery Delivery { get; private set; }

		/// <summary>
		/// The certificate is always null. A null guest is allowed, and then every counter reads 0.
		/// </summary>
		private UpsellingTipSuggestion(Organization organization, Order order, Delivery delivery, Guest guest, ICounterContext counterContext) : 
            base(organization, order, guest, null, counterContext)
        {
            Delivery = delivery;
            
        }

        /// <summary>
        /// Both arguments are checked for null, but the order is not checked here. A null order is
        /// still rejected with ArgumentNullException by the order base constructor.
        /// </summary>
        public static UpsellingTipSuggestion Create(LoyaltyEngineContext engineContext, ConvertContext convertContext) {
            if (convertContext == null) {
                throw new ArgumentNullException("convertContext");
            }
            if (engineContext == null) {
                throw new ArgumentNullException("engineContext");
            }

            return new UpsellingTipSuggestion(convertContext.ConvertOrGetConverted(engineContext.Organization),
                convertContext.ConvertOrGetConverted(engineContext.Order),
                convertContext.NullSafeConvertOrGetConverted(engineContext.Delivery),
                engineContext.Guest != null ? convertContext.NullSafeConvertOrGetConverted(engineContext.Guest, engineContext.GetMagnetCards(), engineContext.GetBalanceInfos(true)) : null,
                engineContext);
        }
    }
}

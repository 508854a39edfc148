/*
 * SMS counterpart of the percentage refill cheque. Create takes the sum and wallet from a custom
 * SMS operation and the percent separately, then converts the context entities the same way as the
 * other refill factories.
 */
using System;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Razor.Models.Data;
using LoyaltyProgramEngine.WalletOperations;
using Organization = LoyaltyProgramEngine.Razor.Models.Data.Organization;
using Order = LoyaltyProgramEngine.Razor.Models.Data.Order;
using Delivery = LoyaltyProgramEngine.Razor.Models.Data.Delivery;
using Guest = LoyaltyProgramEngine.Razor.Models.Data.Guest;

namespace LoyaltyProgramEngine.Razor.Models.Cheques {
	public sealed class RefillWalletPercentActionSms : RefillChequeAndSmsBase {
		public decimal Percent { get; private set; }

		/// <summary>
		/// Private, so instances come only from Create. The percent is stored as given and does not
		/// affect the balances.
		/// </summary>
		private RefillWalletPercentActionSms(Organization organization, Order order, Delivery delivery, Guest guest, decimal sum, decimal percent, Wallet wallet, ICounterContext counterContext) :
			base(delivery, sum, wallet, organization, order, guest, counterContext) {
			Percent = percent;
		}

		/// <summary>
		/// Order and Guest are required, because the refill base needs a guest to find the balance
		/// before.
		/// </summary>
		public static RefillWalletPercentActionSms Create(IOrderActionContext engineContext, ConvertContext convertContext, ICustomSmsOperation operation, decimal refillPercent) {
			if (convertContext == null) {
				throw new ArgumentNullException("convertContext");
			}
			if (engineContext.Order == null) {
				throw new ArgumentException("EngineContext.Order can't be null.", "Order");
			}
			if (engineContext.Guest == null) {
				throw new ArgumentException("EngineContext.Guest can't be null.", "Guest");
			}

			// The engine context also serves as the counter context.
			return new RefillWalletPercentActionSms(convertContext.ConvertOrGetConverted(engineContext.Organization), convertContext.ConvertOrGetConverted(engineContext.Order), convertContext.NullSafeConvertOrGetConverted(engineContext.Delivery), convertContext.ConvertOrGetConverted(engineContext.Guest, engineContext.GetMagnetCards(), engineContext.GetBalanceInfos(true)), operation.Sum, refillPercent, convertContext.ConvertOrGetConverted(operation.Wallet), engineContext);
		}
	}
}

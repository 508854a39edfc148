/*
 * Builds the SMS model for a fixed-sum bonus refill. Create checks the engine context, converts
 * its organization, order, delivery and guest, and converts the operation's wallet, all through
 * the shared ConvertContext. It passes these, with the operation's sum, to the refill base, which
 * derives the balances before and after.
 */
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Razor.Models.Data;
using LoyaltyProgramEngine.WalletOperations;
using Organization = LoyaltyProgramEngine.Razor.Models.Data.Organization;
using Order = LoyaltyProgramEngine.Razor.Models.Data.Order;
using Delivery = LoyaltyProgramEngine.Razor.Models.Data.Delivery;
using Guest = LoyaltyProgramEngine.Razor.Models.Data.Guest;

namespace LoyaltyProgramEngine.Razor.Models.Cheques {
	public sealed class AdditionalBonusFixedSumActionSms : RefillChequeAndSmsBase {
		/// <summary>
		/// Private, so instances come only from Create. The arguments are reordered to match the
		/// base constructor, which takes delivery, sum and wallet first.
		/// </summary>
		private AdditionalBonusFixedSumActionSms(Organization organization, Order order, Delivery delivery, Guest guest, decimal sum, Wallet wallet, ICounterContext counterContext) : base(delivery, sum, wallet, organization, order, guest, counterContext) {
		}

		/// <summary>
		/// Only convertContext, Order and Guest are checked here. Delivery may be absent, because
		/// it goes through the null-safe conversion.
		/// </summary>
		public static AdditionalBonusFixedSumActionSms Create(IOrderActionContext engineContext, ConvertContext convertContext, ICustomSmsOperation operation) {
			if (convertContext == null) {
				throw new System.ArgumentNullException("convertContext");
			}
			// Order and Guest are checked before any conversion, so a missing one fails with a
			// message that names the engine context field.
			if (engineContext.Order == null) {
				throw new System.ArgumentException("EngineContext.Order can't be null.", "Order");
			}
			if (engineContext.Guest == null) {
				throw new System.ArgumentException("EngineContext.Guest can't be null.", "Guest");
			}

			// The engine context is also passed as the counter context. The counters that
			// templates read therefore come from the same order context.
			return new AdditionalBonusFixedSumActionSms(convertContext.ConvertOrGetConverted(engineContext.Organization), convertContext.ConvertOrGetConverted(engineContext.Order), convertContext.NullSafeConvertOrGetConverted(engineContext.Delivery), convertContext.ConvertOrGetConverted(engineContext.Guest, engineContext.GetMagnetCards(), engineContext.GetBalanceInfos(true)), operation.Sum, convertContext.ConvertOrGetConverted(operation.Wallet), engineContext);
		}
	}
}

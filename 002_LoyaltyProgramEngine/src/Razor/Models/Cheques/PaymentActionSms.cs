/*
 * Builds the SMS model for paying an order from a wallet. Create checks the context and the
 * operation, then converts the organization, order, delivery, guest and certificate through the
 * ConvertContext. It wraps the engine's CanPayFromBalanceOperation, with the day, week and month
 * limits, in a PayFromBalanceOperation. The payment sum comes from the engine context's wallet
 * transaction sum for the operation's wallet.
 */
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Operations;
using LoyaltyProgramEngine.Razor.Models.Data;
using Organization = LoyaltyProgramEngine.Razor.Models.Data.Organization;
using Order = LoyaltyProgramEngine.Razor.Models.Data.Order;
using Delivery = LoyaltyProgramEngine.Razor.Models.Data.Delivery;
using Guest = LoyaltyProgramEngine.Razor.Models.Data.Guest;
using Certificate = LoyaltyProgramEngine.Razor.Models.Data.Certificate;

namespace LoyaltyProgramEngine.Razor.Models.Cheques {
	public sealed class PaymentActionSms : PaymentActionChequeAndSmsBase {
		private PaymentActionSms(Organization organization, Order order, Delivery delivery, Guest guest, Certificate certificate, PayFromBalanceOperation operation, ICounterContext counterContext, decimal paymentSum) : base(organization, order, delivery, guest, certificate, operation, counterContext, paymentSum) {
		}

		/// <summary>
		/// Delivery and certificate may be absent. At least one of guest and certificate is
		/// required, as the base constructor also demands.
		/// </summary>
		public static PaymentActionSms Create(IOrderActionContext engineContext, ConvertContext convertContext, CanPayFromBalanceOperation payFromBalanceOperation, decimal? dayLimit, decimal? weekLimit, decimal? monthLimit) {
			if (convertContext == null) {
				throw new System.ArgumentNullException("convertContext");
			}
			if (engineContext.Order == null) {
				throw new System.ArgumentException("EngineContext.Order can't be null.", "Order");
			}
			if (engineContext.Guest == null && engineContext.Certificate == null) {
				throw new System.ArgumentException("EngineContext.Guest and EngineContext.Certificate can't be null at the same time.", "Guest");
			}
			if (payFromBalanceOperation == null) {
				throw new System.ArgumentNullException("payFromBalanceOperation");
			}

			// The guest is converted only when present; otherwise null is passed, which the base
			// accepts as long as there is a certificate. The out value of
			// GetPayFromWalletTransactionsSumOrCount is discarded, and only its return value
			// becomes paymentSum.
			return new PaymentActionSms(convertContext.ConvertOrGetConverted(engineContext.Organization), convertContext.ConvertOrGetConverted(engineContext.Order), convertContext.NullSafeConvertOrGetConverted(engineContext.Delivery), engineContext.Guest == null ? null : convertContext.ConvertOrGetConverted(engineContext.Guest, engineContext.GetMagnetCards(), engineContext.GetBalanceInfos(true)), convertContext.NullSafeConvertOrGetConverted(engineContext.Certificate), new PayFromBalanceOperation(convertContext, payFromBalanceOperation, dayLimit, weekLimit, monthLimit), engineContext, engineContext.GetPayFromWalletTransactionsSumOrCount(null, payFromBalanceOperation.Wallet.Id, true, out _));
		}
	}
}

/*
 * Base model for templates about paying an order from a wallet. It keeps the delivery, the wrapped
 * payment operation and its wallet. It also formats three amounts once, in the wallet's program
 * type and the organization's currency: the current real balance, the balance after the payment
 * and the payment sum.
 */
using System;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Helpers;
using LoyaltyProgramEngine.Razor.Models.Data;
using Brarovo.Framework.Common;
using Brarovo.Framework.Common.Currency;
using Organization = LoyaltyProgramEngine.Razor.Models.Data.Organization;
using Order = LoyaltyProgramEngine.Razor.Models.Data.Order;
using Delivery = LoyaltyProgramEngine.Razor.Models.Data.Delivery;
using Guest = LoyaltyProgramEngine.Razor.Models.Data.Guest;
using Certificate = LoyaltyProgramEngine.Razor.Models.Data.Certificate;

namespace LoyaltyProgramEngine.Razor.Models.Cheques {
	public abstract class PaymentActionChequeAndSmsBase : ChequeAndSmsWithOrder {
		public Delivery Delivery { get; private set; }
		public PayFromBalanceOperation PayFromWalletOperation { get; private set; }
		public string BalanceWithCurrency { get; private set; }

		public Wallet Wallet { get; private set; }
		public string BalanceAfterPaymentWithCurrency { get; private set; }
		public string PaymentSumWithCurrency { get; private set; }

		/// <summary>
		/// Either a guest or a certificate must be present. Order and operation are required as
		/// well.
		/// </summary>
		protected PaymentActionChequeAndSmsBase(Organization organization, Order order, Delivery delivery, Guest guest, Certificate certificate, PayFromBalanceOperation operation, ICounterContext counterContext, decimal paymentSum) : base(organization, order, guest, certificate, counterContext) {
			if (guest == null && certificate == null) {
				throw new ArgumentException("Guest and certificate can't be both null at the same time.");
			}
			if (order == null) {
				throw new ArgumentNullException(nameof(order));
			}
			if (operation == null) {
				throw new ArgumentNullException(nameof(operation));
			}
			Delivery = delivery;
			PayFromWalletOperation = operation;
			// RealBalance is formatted as it stands, before the payment sum is applied.
			BalanceWithCurrency = ProgramTypeHelper.MoneyToString(operation.RealBalance, operation.Wallet.ProgramType, organization.Currency);
			Wallet = operation.Wallet;
			// With RealBalance 100 and paymentSum -30, the after-payment text shows 70 and the
			// payment sum text shows 30, because the sum is negated.
			BalanceAfterPaymentWithCurrency = ProgramTypeHelper.MoneyToString(operation.RealBalance + paymentSum, operation.Wallet.ProgramType, organization.Currency);
			PaymentSumWithCurrency = ProgramTypeHelper.MoneyToString(-paymentSum, operation.Wallet.ProgramType, organization.Currency);
		}
	}
}

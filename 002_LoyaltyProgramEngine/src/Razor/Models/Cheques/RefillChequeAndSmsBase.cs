/*
 * Base for templates about refilling a wallet. It keeps the delivery, the wallet and the refill
 * sum, and takes the balance before from the guest's entry for that wallet. The balance after is
 * the balance before plus the sum. The three amounts are also kept as RawString values, so Razor
 * writes them without HTML encoding.
 */
using System;
using System.Linq;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Helpers;
using LoyaltyProgramEngine.Razor.Models.Data;
using RazorEngine.Text;
using Brarovo.Framework.Common.Currency;
using Organization = LoyaltyProgramEngine.Razor.Models.Data.Organization;
using Order = LoyaltyProgramEngine.Razor.Models.Data.Order;
using Delivery = LoyaltyProgramEngine.Razor.Models.Data.Delivery;
using Guest = LoyaltyProgramEngine.Razor.Models.Data.Guest;

namespace LoyaltyProgramEngine.Razor.Models.Cheques {
	public abstract class RefillChequeAndSmsBase : ChequeAndSmsWithOrder {
		public Delivery Delivery { get; private set; }
		public Wallet Wallet { get; private set; }
		public decimal Sum { get; private set; }
		public decimal BalanceBefore { get; private set; }
		public decimal BalanceAfter { get; private set; }
		public IEncodedString BalanceBeforeWithCurrency { get; private set; }
		public IEncodedString BalanceAfterWithCurrency { get; private set; }
		public IEncodedString SumWithCurrency { get; private set; }

		/// <summary>
		/// The certificate is always null for refills, and a guest is required.
		/// </summary>
		protected RefillChequeAndSmsBase(Delivery delivery, decimal sum, Wallet wallet, Organization organization, Order order, Guest guest, ICounterContext counterContext) : base(organization, order, guest, null, counterContext) {
			if (order == null) {
				throw new ArgumentNullException("order");
			}
			if (guest == null) {
				throw new ArgumentNullException("guest");
			}
			Delivery = delivery;
			Wallet = wallet;
			Sum = sum;
			// The balance before is 0 when no guest wallet entry matches with == or when the
			// passed wallet is inactive. For example, a matched balance of 50 and a sum of 20 give
			// a balance after of 70.
			BalanceBefore = Guest?.UserWallets.FirstOrDefault(uw => uw.Wallet == wallet && wallet.IsActive)?.Balance ?? 0;
			BalanceAfter = BalanceBefore + Sum;
			// All three amounts are formatted with the wallet's program type and the
			// organization's currency.
			BalanceBeforeWithCurrency = new RawString(ProgramTypeHelper.MoneyToString(BalanceBefore, wallet.ProgramType, organization.Currency));
			BalanceAfterWithCurrency = new RawString(ProgramTypeHelper.MoneyToString(BalanceAfter, wallet.ProgramType, organization.Currency));
			SumWithCurrency = new RawString(ProgramTypeHelper.MoneyToString(sum, wallet.ProgramType, organization.Currency));
		}
	}
}

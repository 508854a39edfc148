/*
 * Carries the data for a check on whether a payment can be made from a wallet: the wallet, the
 * user's wallet id, the real balance, the payment limit, whether a negative balance is allowed,
 * the offline flag and the paid items keyed by id. All values are set once in the constructor and
 * only read afterwards, and the action id goes to the base operation.
 */
using System;
using System.Collections.Generic;

using LoyaltyProgramEngine.Context;

namespace LoyaltyProgramEngine.Operations
{
	internal sealed class CanPayFromWalletOperation : BaseOperation
	{
		public CanPayFromWalletOperation(WalletInfo wallet, Guid userWalletId, decimal realBalance, PaymentLimit paymentLimit, bool allowMinusBalance, bool isOffline, Dictionary<Guid, decimal> paidItems, Guid actionId) : base(actionId)
		{
			Wallet = wallet;
			UserWalletId = userWalletId;
			RealBalance = realBalance;
			PaymentLimit = paymentLimit;
			AllowMinusBalance = allowMinusBalance;
			IsOffline = isOffline;
		    PaidItems = paidItems;
		}

		public override string Code { get { return "CanPayFromWallet"; } }

		public WalletInfo Wallet { get; }

		public Guid UserWalletId { get; }

        public bool AllowMinusBalance { get; }

		public decimal RealBalance { get; }

		public PaymentLimit PaymentLimit { get; }

	    public bool IsOffline { get; }

		public Dictionary<Guid, decimal> PaidItems { get; }

		public override string ToString()
		{
		    // Extends the base text with the limit, wallet id, minus-balance flag and balance
		    // formatted with "N". The last segment becomes "OFFLINE" only for offline operations;
		    // otherwise the interpolated null adds nothing, so the string ends with ";".
		    return $"{base.ToString()},limit {PaymentLimit} from wallet {UserWalletId},allow minus {AllowMinusBalance},real {RealBalance:N};{(IsOffline ? "OFFLINE" : null)}";
		}
    }
}

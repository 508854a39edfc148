/*
 * Queries transactions not yet sent: sums and counts of close-order transactions, first and last
 * order dates, refill counts, and pay-from-wallet totals, plus a check for whether an order is
 * closed.
 */
using System;
using System.Collections.Generic;

using LoyaltyProgramEngine.Actions;

using jalneLio.Common.Enums;

namespace LoyaltyProgramEngine.Context.OperatorInterfaces
{
	public interface ITransactionsOperator
	{
		/// <summary>
		/// Each sum and count comes in two overloads, one taking a named CounterPeriod and one
		/// taking a raw number of days.
		/// </summary>
		decimal GetNotSentCloseOrderTransactionsSum(Guid guestId, CounterPeriod period);
		decimal GetNotSentCloseOrderTransactionsSum(Guid guestId, int periodInDays);

		int GetNotSentCloseOrderTransactionsCount(Guid guestId, CounterPeriod period);
		int GetNotSentCloseOrderTransactionsCount(Guid guestId, int periodInDays);

		/// <summary>
		/// The date is nullable, so a guest with no matching transaction can yield null.
		/// </summary>
		DateTimeOffset? GetNotSentLastOrderDate(Guid guestId);

		DateTimeOffset? GetNotSentFirstOrderDate(Guid guestId);

		bool IsOrderClosed(Guid orderId);

		int GetNotSentRefillWalletFromOrderTransactionsCount(Guid userWalletId);

		/// <summary>
		/// Groups the pay-from-wallet totals of one user wallet by counter period.
		/// </summary>
		IDictionary<CounterPeriod, TransactionsSumInfo> GetNotSentPayFromWalletTransactions(Guid userWalletId);
		/// <summary>
		/// Filters by order id, with optional program type and wallet; the held sum comes back
		/// through the out parameter, and includeHoldSum selects whether it is included.
		/// </summary>
		decimal GetPayFromWalletTransactionsSumOrCount(Guid orderId, ProgramType? programType, Guid? walletId, bool includeHoldSum, out decimal holdSum);
	}
}

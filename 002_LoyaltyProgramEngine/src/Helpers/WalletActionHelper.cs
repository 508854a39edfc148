/*
 * Counts the refills made today for a user wallet. It adds the not-sent refill count from the
 * context to the wallet's day-period TotalRefillMade counter. For example, 2 not-sent refills and
 * a counter of 3 give 5.
 */
using System;

using jalneLio.Common.Enums;

using LoyaltyProgramEngine.Context;

namespace LoyaltyProgramEngine.Helpers
{
	internal static class WalletActionHelper
	{
		public static decimal GetSupplementsDone(this IOrderActionContext context, Guid userWalletId)
		{
			var supplementsNotSentDone = context.GetNotSentRefillCount(userWalletId);
			var supplementsQuotaDone = context.GetDecimalCounterValue(CounterParentEntityType.UserWallet, userWalletId,
				CounterMetric.TotalRefillMade, CounterPeriod.Day);
			return supplementsNotSentDone + supplementsQuotaDone;
		}
	}
}

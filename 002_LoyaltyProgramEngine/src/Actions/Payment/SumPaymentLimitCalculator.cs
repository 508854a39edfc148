using System;
using System.Collections.Generic;
using System.Linq;
using jalneLio.Common.Enums;
using jalneLio.Common.Logging;
using LoyaltyProgramEngine.Actions.Payment.SimplePaymentLimit;
using LoyaltyProgramEngine.Context;

namespace LoyaltyProgramEngine.Actions.Payment
{
	/// <summary>
	/// Limits in money, spread over the items in the order's order. Each limit is the least of the one
	/// before and its own rule, so every step caps the same items.
	/// </summary>
	internal class SumPaymentLimitCalculator : IPaymentLimitCalculator
	{
		/// <summary>
		/// The balance pays at the exchange rate: so many units of the balance for one of money.
		/// </summary>
		public virtual PaymentLimit GetBalanceLimit(IPaymentBalanceInfo userWallet, ICollection<LoyaltyOrderItem> allowedProducts, PaymentLimit mcLimit, int exchangeRate)
		{
			var sum = Truncate(Math.Max(0, userWallet.Balance) / Math.Max(1, exchangeRate));
			return PaymentLimit.CreateSimpleLimit(Math.Min(mcLimit.Sum, sum), allowedProducts);
		}

		public virtual ISimplePaymentLimit GetTimeLimit(ICounterContext counterContext, IPaymentActionSettings settings, IPaymentBalanceInfo balanceInfo)
		{
			return new SumSimplePaymentLimit(GetLeftOfPeriodLimits(counterContext, settings, balanceInfo));
		}

		public virtual PaymentLimit GetLimitByOrder(ICollection<LoyaltyOrderItem> orderItems, LoyaltyOrderItem[] allowedProducts)
		{
			return PaymentLimit.CreateSimpleLimit(allowedProducts.Sum(i => Math.Max(0, i.SumForPayment)), allowedProducts);
		}

		public virtual PaymentLimit ApplyPaymentLimitPercent(PaymentLimit inputLimit, ICollection<LoyaltyOrderItem> orderItems, decimal? paymentLimitPercent)
		{
			if (paymentLimitPercent == null)
				return inputLimit;
			return PaymentLimit.CreateSimpleLimit(Math.Min(inputLimit.Sum, GetPercentSum(orderItems, paymentLimitPercent.Value)), GetItems(inputLimit));
		}

		public virtual ISimplePaymentLimit GetOverdraftLimit(decimal overdraftAmount, TransactionsSumInfo paidOfflineInfo, ILog log)
		{
			var left = Math.Max(0, overdraftAmount - paidOfflineInfo.Sum);
			log.DebugFormat("Overdraft {0}, paid offline {1} in {2} payment(s): {3} left.", overdraftAmount, paidOfflineInfo.Sum, paidOfflineInfo.Count, left);
			return new SumSimplePaymentLimit(left);
		}

		/// <summary>
		/// What is left of the day, week and month limits after the payments counted by the server and
		/// those not yet sent to it; null when no limit is set.
		/// </summary>
		protected static decimal? GetLeftOfPeriodLimits(ICounterContext counterContext, IPaymentActionSettings settings, IPaymentBalanceInfo balanceInfo)
		{
			var limits = new[] { (settings.DayLimit, CounterPeriod.Day), (settings.WeekLimit, CounterPeriod.Week), (settings.MonthLimit, CounterPeriod.Month) }
				.Where(l => l.Item1.HasValue)
				.ToList();
			if (limits.Count == 0)
				return null;
			var notSent = counterContext.GetNotSentPayFromWalletTransactions(balanceInfo.Id) ?? new Dictionary<CounterPeriod, TransactionsSumInfo>();
			return limits.Min(l =>
			{
				var paid = counterContext.GetDecimalCounterValue(CounterParentEntityType.UserWallet, balanceInfo.Id, CounterMetric.PayFromWallet, l.Item2)
					+ (notSent.TryGetValue(l.Item2, out var info) ? info.Sum : 0);
				return Math.Max(0, l.Item1.Value - paid);
			});
		}

		protected static decimal GetPercentSum(ICollection<LoyaltyOrderItem> orderItems, decimal percent)
		{
			return Truncate(orderItems.Sum(i => i.SumForPayment) * percent / 100);
		}

		protected static List<LoyaltyOrderItem> GetItems(PaymentLimit limit)
		{
			return limit.Items.Select(p => p.Key).ToList();
		}

		/// <summary>
		/// Down to the cent, so a limit never pays more than its rule allows.
		/// </summary>
		private static decimal Truncate(decimal sum)
		{
			return decimal.Truncate(sum * 100) / 100;
		}
	}
}

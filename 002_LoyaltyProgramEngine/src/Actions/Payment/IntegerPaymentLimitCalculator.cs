using System;
using System.Collections.Generic;
using System.Linq;
using jalneLio.Common.Logging;
using LoyaltyProgramEngine.Actions.Payment.SimplePaymentLimit;
using LoyaltyProgramEngine.Context;

namespace LoyaltyProgramEngine.Actions.Payment
{
	/// <summary>
	/// Limits in whole units of an integer wallet (points, products): the balance, the day, week and
	/// month limits and the overdraft count units, each unit pays whole items as the distribution
	/// strategy picks them, and a limit in money (the percent of the order) pays the units it covers.
	/// </summary>
	internal class IntegerPaymentLimitCalculator : SumPaymentLimitCalculator
	{
		private readonly IDistributeIntegerPaymentStrategy strategy;

		public IntegerPaymentLimitCalculator() : this(new MostExpensiveFirstPaymentStrategy())
		{
		}

		public IntegerPaymentLimitCalculator(IDistributeIntegerPaymentStrategy strategy)
		{
			this.strategy = strategy;
		}

		public override PaymentLimit GetBalanceLimit(IPaymentBalanceInfo userWallet, ICollection<LoyaltyOrderItem> allowedProducts, PaymentLimit mcLimit, int exchangeRate)
		{
			var units = ToUnits(Math.Max(0, userWallet.Balance) / Math.Max(1, exchangeRate));
			return strategy.GetLimit(Math.Min(mcLimit.Count, units), allowedProducts);
		}

		public override ISimplePaymentLimit GetTimeLimit(ICounterContext counterContext, IPaymentActionSettings settings, IPaymentBalanceInfo balanceInfo)
		{
			var left = GetLeftOfPeriodLimits(counterContext, settings, balanceInfo);
			return new IntegerSimplePaymentLimit(left.HasValue ? ToUnits(left.Value) : (int?)null, strategy);
		}

		public override PaymentLimit GetLimitByOrder(ICollection<LoyaltyOrderItem> orderItems, LoyaltyOrderItem[] allowedProducts)
		{
			return strategy.GetLimit(allowedProducts.Sum(i => i.UnitsPrice), allowedProducts);
		}

		public override PaymentLimit ApplyPaymentLimitPercent(PaymentLimit inputLimit, ICollection<LoyaltyOrderItem> orderItems, decimal? paymentLimitPercent)
		{
			if (paymentLimitPercent == null)
				return inputLimit;
			var items = GetItems(inputLimit);
			var units = strategy.GetAmountByPaySum(items, GetPercentSum(orderItems, paymentLimitPercent.Value));
			return strategy.GetLimit(Math.Min(inputLimit.Count, units), items);
		}

		public override ISimplePaymentLimit GetOverdraftLimit(decimal overdraftAmount, TransactionsSumInfo paidOfflineInfo, ILog log)
		{
			var left = ToUnits(Math.Max(0, overdraftAmount - paidOfflineInfo.Sum));
			log.DebugFormat("Overdraft {0}, paid offline {1} in {2} payment(s): {3} unit(s) left.", overdraftAmount, paidOfflineInfo.Sum, paidOfflineInfo.Count, left);
			return new IntegerSimplePaymentLimit(left, strategy);
		}

		private static int ToUnits(decimal amount)
		{
			return (int)Math.Min(int.MaxValue, decimal.Floor(amount));
		}
	}
}

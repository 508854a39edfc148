using System.Collections.Generic;
using System.Linq;
using jalneLio.Common;
using jalneLio.Common.Logging;
using LoyaltyProgramEngine.Actions.Payment.SimplePaymentLimit;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Helpers;
using LoyaltyProgramEngine.Operations;

namespace LoyaltyProgramEngine.Actions.Payment
{
	/// <summary>
	/// The payment while the loyalty server is reachable: the least of the order's allowed products,
	/// the percent of the order, what is left of the day, week and month limits and, unless the
	/// settings allow a negative balance, the balance.
	/// </summary>
	internal class OnlineLimitStrategy : IPaymentLimitStrategy
	{
		protected readonly IPaymentActionSettings Settings;
		protected readonly IPaymentLimitCalculator Calculator;
		protected readonly IOrderActionContext Context;

		public OnlineLimitStrategy(IPaymentActionSettings settings, IPaymentLimitCalculator calculator, IOrderActionContext context)
		{
			Settings = settings;
			Calculator = calculator;
			Context = context;
		}

		public virtual bool IsNeedCheckBalance => !Settings.AllowMinusBalance;

		public (FailedPaymentReason, CanPayFromBalanceOperation) GetOperation(IPaymentBalanceInfo balanceInfo, ICollection<LoyaltyOrderItem> items, IPaymentOperationFactory factory, ILog log, bool isHoldFromPos = false)
		{
			var allowedProducts = WildcardHelper.GetAllowedProducts(Settings.WhatToPay, Settings.MaskItems, items, factory.LogPrefix, balanceInfo.Wallet.ProgramType);
			var limit = Calculator.GetLimitByOrder(items, allowedProducts);
			if (IsEmpty(limit))
				return Fail(FailedPaymentReason.NothingToPay, limit, factory, log);

			limit = Calculator.ApplyPaymentLimitPercent(limit, items, Settings.PaymentLimitPercent);
			limit = Min(limit, Calculator.GetTimeLimit(Context, Settings, balanceInfo).ApplyOnItems(allowedProducts));
			if (IsEmpty(limit))
				return Fail(FailedPaymentReason.LimitExceeded, limit, factory, log);

			var reason = ApplyOwnLimits(ref limit, balanceInfo, allowedProducts, log);
			if (reason != FailedPaymentReason.None)
				return Fail(reason, limit, factory, log);

			if (IsNeedCheckBalance)
			{
				limit = Calculator.GetBalanceLimit(balanceInfo, allowedProducts, limit, Settings.ExchangeRate);
				if (IsEmpty(limit))
					return Fail(FailedPaymentReason.InsufficientBalance, limit, factory, log);
			}

			var notifications = Settings.Notifications ?? SendNotificationsSettings.DoNotSent;
			var push = Settings.Push ?? SendPushSettings.DoNotSent;
			return factory.CreatePayFromBalanceOperation(balanceInfo, limit, !IsNeedCheckBalance, Settings.NeedVerifyGuest,
				notifications.UseCustomNotification, notifications.WalletNotificationType, Settings.ExchangeRate, notifications.Text,
				push.UseCustom, push.SubscriptionId, push.Text);
		}

		/// <summary>
		/// The limits of the strategy itself, after those of the settings; online there are none.
		/// </summary>
		protected virtual FailedPaymentReason ApplyOwnLimits(ref PaymentLimit limit, IPaymentBalanceInfo balanceInfo, ICollection<LoyaltyOrderItem> allowedProducts, ILog log)
		{
			return FailedPaymentReason.None;
		}

		/// <summary>
		/// Both limits spread over the same items in the same order, so the smaller one is within the other.
		/// </summary>
		protected static PaymentLimit Min(PaymentLimit limit, PaymentLimit other)
		{
			return (limit.IsInteger ? limit.Count <= other.Count : limit.Sum <= other.Sum) ? limit : other;
		}

		private static bool IsEmpty(PaymentLimit limit) => limit.Sum <= 0 || !limit.Items.Any();

		private static (FailedPaymentReason, CanPayFromBalanceOperation) Fail(FailedPaymentReason reason, PaymentLimit limit, IPaymentOperationFactory factory, ILog log)
		{
			log.InfoFormat("{0}nothing to pay ({1}, limit {2}).", factory.LogPrefix, reason, limit);
			return (reason, null);
		}
	}
}

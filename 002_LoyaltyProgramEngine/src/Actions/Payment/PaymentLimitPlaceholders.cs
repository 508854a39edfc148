using System;
using System.Collections.Generic;
using jalneLio.Common;
using jalneLio.Common.Logging;
using LoyaltyProgramEngine.Actions.Payment.SimplePaymentLimit;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Operations;

namespace LoyaltyProgramEngine.Actions.Payment
{
	// Minimal declarations of the payment-limit calculators and strategies: the limit rules are still
	// to be written, and every member throws NotImplementedException until then.

	internal class SumPaymentLimitCalculator : IPaymentLimitCalculator
	{
		public PaymentLimit GetBalanceLimit(IPaymentBalanceInfo userWallet, ICollection<LoyaltyOrderItem> allowedProducts, PaymentLimit mcLimit, int exchangeRate) => throw new NotImplementedException();
		public ISimplePaymentLimit GetTimeLimit(ICounterContext counterContext, IPaymentActionSettings settings, IPaymentBalanceInfo balanceInfo) => throw new NotImplementedException();
		public PaymentLimit GetLimitByOrder(ICollection<LoyaltyOrderItem> orderItems, LoyaltyOrderItem[] allowedProducts) => throw new NotImplementedException();
		public PaymentLimit ApplyPaymentLimitPercent(PaymentLimit inputLimit, ICollection<LoyaltyOrderItem> orderItems, decimal? paymentLimitPercent) => throw new NotImplementedException();
		public ISimplePaymentLimit GetOverdraftLimit(decimal overdraftAmount, TransactionsSumInfo paidOfflineInfo, ILog log) => throw new NotImplementedException();
	}

	internal class IntegerPaymentLimitCalculator : SumPaymentLimitCalculator
	{
	}

	internal class OnlineLimitStrategy : IPaymentLimitStrategy
	{
		public OnlineLimitStrategy(IPaymentActionSettings settings, IPaymentLimitCalculator calculator, IOrderActionContext context)
		{
		}

		public bool IsNeedCheckBalance => throw new NotImplementedException();

		public (FailedPaymentReason, CanPayFromBalanceOperation) GetOperation(IPaymentBalanceInfo balanceInfo, ICollection<LoyaltyOrderItem> items, IPaymentOperationFactory factory, ILog log, bool isHoldFromPos = false) => throw new NotImplementedException();
	}

	internal class OfflineLimitStrategy : OnlineLimitStrategy
	{
		public OfflineLimitStrategy(IPaymentActionSettings settings, OfflineStatus offlineStatus, IOrderActionContext context,
			IPaymentLimitCalculator calculator, IOverdraftContext overdraftContext, MarketingCampaignInfo mcInfo)
			: base(settings, calculator, context)
		{
		}
	}
}

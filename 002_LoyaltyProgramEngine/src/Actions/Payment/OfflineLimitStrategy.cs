using System.Collections.Generic;
using jalneLio.Common;
using jalneLio.Common.Enums;
using jalneLio.Common.Logging;
using LoyaltyProgramEngine.Context;

namespace LoyaltyProgramEngine.Actions.Payment
{
	/// <summary>
	/// The payment while the host works without the loyalty server: the balance it knows may be out of
	/// date, so it is not checked; instead the campaign's overdraft (from its overdraft bindings) caps
	/// what may be paid, less the payments not yet sent. No overdraft binding means no offline payment;
	/// an overdraft without a sum means no cap.
	/// </summary>
	internal class OfflineLimitStrategy : OnlineLimitStrategy
	{
		private readonly OfflineStatus offlineStatus;
		private readonly IOverdraftContext overdraftContext;
		private readonly MarketingCampaignInfo mcInfo;

		public OfflineLimitStrategy(IPaymentActionSettings settings, OfflineStatus offlineStatus, IOrderActionContext context,
			IPaymentLimitCalculator calculator, IOverdraftContext overdraftContext, MarketingCampaignInfo mcInfo)
			: base(settings, calculator, context)
		{
			this.offlineStatus = offlineStatus;
			this.overdraftContext = overdraftContext;
			this.mcInfo = mcInfo;
		}

		public override bool IsNeedCheckBalance => false;

		protected override FailedPaymentReason ApplyOwnLimits(ref PaymentLimit limit, IPaymentBalanceInfo balanceInfo, ICollection<LoyaltyOrderItem> allowedProducts, ILog log)
		{
			var overdraft = overdraftContext.GetOverdraftLimit(mcInfo);
			log.InfoFormat("{0}: {1}, overdraft {2}.", mcInfo, offlineStatus, overdraft?.ToString() ?? "without limit");
			if (overdraft == null)
				return FailedPaymentReason.None;

			var paidOffline = default(TransactionsSumInfo);
			Context.GetNotSentPayFromWalletTransactions(balanceInfo.Id)?.TryGetValue(CounterPeriod.AllTime, out paidOffline);
			limit = Min(limit, Calculator.GetOverdraftLimit(overdraft.Value, paidOffline, log).ApplyOnItems(allowedProducts));
			return limit.Sum > 0 ? FailedPaymentReason.None : FailedPaymentReason.OverdraftLimitExceeded;
		}
	}
}

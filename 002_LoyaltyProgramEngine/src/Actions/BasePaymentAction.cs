namespace LoyaltyProgramEngine.Actions
{
	using System;
	using System.Collections.Generic;
	using LoyaltyProgramEngine.Actions.Payment;
	using LoyaltyProgramEngine.Context;
	using LoyaltyProgramEngine.Operations;

	/// <summary>
	/// Pays the order from the guest's wallet in the campaign's program, at most one payment, under the
	/// limits the action's strategy (online or offline) applies. When nothing can be paid, the reason
	/// goes to the host through the context's event callback.
	/// </summary>
	public abstract class BasePaymentAction : BaseAction<PaymentActionSettings>, IOrderAction
	{
		private readonly Func<IOrderActionContext, OfflineStatus, bool, PaymentActionSettings, MarketingCampaignInfo, IPaymentLimitStrategy> getStrategy;

		private protected BasePaymentAction(
			Func<IOrderActionContext, OfflineStatus, bool, PaymentActionSettings, MarketingCampaignInfo, IPaymentLimitStrategy> getStrategy)
		{
			this.getStrategy = getStrategy;
		}

		public IEnumerable<BaseOperation> GetOperations(IOrderActionContext context, OperationFactory factory)
		{
			if (context.GuestId == null)
			{
				context.Log.Debug("Guest is not defined: no payment.");
				return NoOperations;
			}

			var settings = InternalSettings.CurrentSettings;
			var balanceInfo = context.GetBalanceInfo(context.GuestId, factory.WalletId.Value);
			if (balanceInfo == null)
			{
				context.Log.DebugFormat("Guest {0} has no wallet {1}: no payment.", context.GuestId, factory.WalletId);
				return NoOperations;
			}

			var offlineStatus = context.OfflineStatusFunc?.Invoke();
			var strategy = getStrategy(context, offlineStatus, balanceInfo.Wallet.IsInteger, settings, factory.CampaignInfo);

			context.Log.InfoFormat(
				"{0}: OfflineStatus={1}, ProgramType={2}, {3}. Payment limit strategy: {4}.",
				balanceInfo.Wallet.ProgramName, offlineStatus, balanceInfo.Wallet.ProgramType, settings, strategy.GetType().Name);

			var (reason, operation) = strategy.GetOperation(balanceInfo, context.OrderItems, factory, context.Log);
			if (operation == null)
			{
				context.LogEventFunc?.Invoke(reason);
				return NoOperations;
			}

			return new[] { operation };
		}
	}
}

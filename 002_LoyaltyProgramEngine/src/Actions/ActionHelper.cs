using System;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Operations;

namespace LoyaltyProgramEngine.Actions
{
	/// <summary>
	/// The guest's custom SMS and push about a wallet top-up, with texts from the action's templates.
	/// </summary>
	internal static class ActionHelper
	{
		/// <summary>
		/// How long a notification about a wallet operation may wait to be sent.
		/// </summary>
		private static readonly TimeSpan NotificationTtl = TimeSpan.FromDays(1);

		public static BaseOperation GetSendCustomNotificationOperation(ICustomSmsAction action, IOrderActionContext context,
			OperationFactory factory, ISendNotificationSettings settings, AddMoneyInWalletOperation operation)
		{
			var text = context.LoyaltyEnginePrintService.GetSmsText(context, action, operation);
			if (string.IsNullOrWhiteSpace(text))
				return null;
			return factory.UpdateMarketingCampaignInfo(new SendWalletNotificationOperation(
				operation.GuestId, settings.Notifications.WalletNotificationType, text, NotificationTtl, action.Id));
		}

		public static BaseOperation GetSendCustomPushOperation(ICustomWebHookAction action, IOrderActionContext context,
			OperationFactory factory, ISendNotificationSettings settings, AddMoneyInWalletOperation operation)
		{
			var text = context.LoyaltyEnginePrintService.GetWebHookText(context, action, operation);
			if (string.IsNullOrWhiteSpace(text))
				return null;
			return factory.UpdateMarketingCampaignInfo(new SendWebHookOperation(
				operation.GuestId, action.PushSubscriptionId, text, NotificationTtl, action.Id));
		}
	}

	/// <summary>
	/// An action that changes the order sum (a discount or an increase); it does not run when the
	/// order ignores discounts.
	/// </summary>
	public interface IChangeOrderSumAction : Context.Action.IAction
	{
	}
}

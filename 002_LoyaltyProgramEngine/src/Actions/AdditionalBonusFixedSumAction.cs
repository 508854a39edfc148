/*
 * Tops up the guest's wallet by the campaign's fixed bonus, scaled by the factory's multiplier,
 * through an add-money operation that the factory may decline. It then adds optional custom SMS
 * and push operations, whose texts the print service renders from that same operation. The
 * settings also feed the template getters read for the SMS, push, Razor and cheque texts.
 */
using System;
using System.Collections.Generic;
using Brarovo.Framework.Common;
using LoyaltyProgramEngine.Actions.Skif;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Context.Action;
using LoyaltyProgramEngine.Helpers;
using LoyaltyProgramEngine.Operations;

namespace LoyaltyProgramEngine.Actions
{
	/// <summary>
	/// Tops up the wallet of the campaign's program by a fixed sum, once for each time the campaign's
	/// conditions allow (within the day's top-up limit), with the guest's custom SMS and push.
	/// </summary>
	public class AdditionalBonusFixedSumAction : BaseAction<AdditionalBonusFixedSumSettings>, IChequeAction, IAction, IOrderAction, IAffectReferrer,
		ICustomSmsAction, ICustomWebHookAction, IRazorTemplateAction
	{
		public bool ChangesOrderSum => false;

		public override bool SupportsSplitBill => true;

		public IEnumerable<BaseOperation> GetOperations(IOrderActionContext context, OperationFactory factory)
		{
			var settings = InternalSettings.CurrentSettings;
			// Example: a BonusValue of 50 with a Multiplier of 3 tops up 150. A zero or negative
			// product yields no operations at all, not even notifications.
			var sum = settings.BonusValue * factory.Multiplier;
			if (sum <= 0)
				return NoOperations;

			var notifications = new SendNotificationsSettings
			{
				WalletNotificationType = settings.Notifications?.WalletNotificationType ?? default
			};
			var push = new SendPushSettings
			{
				UseCustom = settings.Push?.UseCustom ?? false,
				SubscriptionId = settings.Push?.SubscriptionId
			};
			var operation = factory.CreateAddMoneyInWalletOperation(sum, settings.MaxSupplementsPerDay, notifications, push, addSupplementsInMarketingCampaignInfo: true);
			// A null operation from the factory ends the action with nothing, so no notification
			// goes out for a top-up that did not happen.
			if (operation == null)
				return NoOperations;
			// The top-up is added to the context before the custom texts are rendered from that
			// context and operation.
			context.AddOperation(operation);

			var operations = new List<BaseOperation> { operation };
			// Each custom operation is added only when its settings allow it and its rendered text
			// is not blank.
			if (settings.CanSendCustomNotification())
				operations.AddIfNotNull(ActionHelper.GetSendCustomNotificationOperation(this, context, factory, settings, operation));
			if (settings.CanSendCustomPush())
				operations.AddIfNotNull(ActionHelper.GetSendCustomPushOperation(this, context, factory, settings, operation));
			return operations;
		}

		public Conditions.AffectedGuest AffectedGuest => InternalSettings.CurrentSettings.AffectedGuest;

		public string GetSmsTemplate() => InternalSettings.CurrentSettings.Notifications?.Text;

		public Guid? PushSubscriptionId => InternalSettings.CurrentSettings.Push?.SubscriptionId;

		public string GetPushTemplate() => InternalSettings.CurrentSettings.Push?.Text;

		public string GetRazorTemplate() => InternalSettings.CurrentSettings.Notifications?.Text;

		public string GetGuestChequeTemplate() => InternalSettings.CurrentSettings.ChequeText;

		/// <summary>
		/// The anonymous cheque has no template, so only the guest's cheque carries this action's
		/// text.
		/// </summary>
		public string GetAnonymousChequeTemplate() => null;
	}
}

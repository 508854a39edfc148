/*
 * Builds at most one send-push operation for the current guest from the action's settings. It also
 * exposes the sending hour, retry period, subscription and text, for scheduling and templating.
 */
using System;
using System.Collections.Generic;
using LoyaltyProgramEngine.Conditions;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Context.Action;
using LoyaltyProgramEngine.Operations;

namespace LoyaltyProgramEngine.Actions
{
	/// <summary>
	/// A push to the guest's subscription, its text from the action's template (applied only as the
	/// order is closed).
	/// </summary>
	public class SendPushAction : BaseSendPushAction, ITimetableAction, ICustomPushAction, IRazorTemplateAction, IAction, ICommonAction
	{
		public bool ChangesOrderSum => false;

		public override bool SupportsSplitBill => true;

		public IEnumerable<BaseOperation> GetOperations(IGuestLoyaltyContext context, OperationFactory factory)
		{
			var settings = InternalSettings.CurrentSettings;
			// Without a guest there is no recipient, so no push is made.
			if (context.GuestId == null)
				return NoOperations;
			var operation = factory.CreateSendPushOperation(settings.PushSubscriptionId, context.GetPushText(settings.PushText), settings.PushTtl);
			// The factory may return no operation, and then the action returns none.
			return operation == null ? NoOperations : new[] { operation };
		}

		public int? ProcessingHour => InternalSettings.CurrentSettings.SendingHour;

		public int? RetryPeriod => InternalSettings.CurrentSettings.RetryPeriod;

		public Guid? PushSubscriptionId => InternalSettings.CurrentSettings.PushSubscriptionId;

		public string GetPushTemplate() => InternalSettings.CurrentSettings.PushText;

		/// <summary>
		/// The same push text serves as both the push template and the Razor template.
		/// </summary>
		public string GetRazorTemplate() => InternalSettings.CurrentSettings.PushText;
	}
}

/*
 * Sends a templated SMS to the guest at a scheduled hour. GetOperations needs a guest id, renders
 * the SmsText template through the context, and asks the factory for an SMS operation with the
 * configured time-to-live. The same template is exposed as the Razor template, while SendingHour
 * and RetryPeriod drive the schedule.
 */
using System;
using System.Collections.Generic;
using LoyaltyProgramEngine.Conditions;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Context.Action;
using LoyaltyProgramEngine.Operations;

namespace LoyaltyProgramEngine.Actions
{
	public abstract class BaseSendSmsAction : BaseAction<SendSmsActionSettings>
	{
	}

	public sealed class SendSmsActionSettings : IActionConditionSettings
	{
		public string SmsText {get; set;}
		public TimeSpan SmsTtl { get; set; }
		public int SendingHour { get; set; }
		public int? RetryPeriod { get; set; }
	}

	/// <summary>
	/// An SMS to the guest, its text from the action's template (applied only as the order is closed).
	/// </summary>
	public class SendSmsAction : BaseSendSmsAction, ITimetableAction, IRazorTemplateAction, IAction, ICommonAction
	{
		public bool ChangesOrderSum => false;

		public override bool SupportsSplitBill => true;

		public IEnumerable<BaseOperation> GetOperations(IGuestLoyaltyContext context, OperationFactory factory)
		{
			var settings = InternalSettings.CurrentSettings;
			// Without a guest id there is no recipient, so nothing is sent.
			if (context.GuestId == null)
				return NoOperations;
			var operation = factory.CreateSendSmsOperation(context.GetSmsText(settings.SmsText), settings.SmsTtl);
			// A null operation from the factory becomes an empty result.
			return operation == null ? NoOperations : new[] { operation };
		}

		public int? ProcessingHour => InternalSettings.CurrentSettings.SendingHour;

		public int? RetryPeriod => InternalSettings.CurrentSettings.RetryPeriod;

		public string GetRazorTemplate() => InternalSettings.CurrentSettings.SmsText;
	}
}

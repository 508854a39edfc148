/*
 * Describes an operation that sends an SMS text to a guest with a time-to-live, passing the action
 * id to the base class.
 */
using System;

namespace LoyaltyProgramEngine.Operations
{
	public sealed class SendSmsOperation : BaseOperation
	{
		public SendSmsOperation(Guid guestId, string smsText, TimeSpan smsTtl, Guid actionId) : base(actionId)
		{
			GuestId = guestId;
			SmsText = smsText;
			SmsTtl = smsTtl;
		}

		/// <summary>
		/// Fixed code shared by every SMS operation.
		/// </summary>
		public override string Code => "SendSms";

		public Guid GuestId { get; }
		public string SmsText { get; }
		public TimeSpan SmsTtl { get; }

		public override string ToString()
		{
			// Appends a fixed label to the base description.
			return $"{base.ToString()}, send sms";
		}
	}
}

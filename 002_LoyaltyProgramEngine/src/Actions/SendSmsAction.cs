using System;

namespace LoyaltyProgramEngine.Actions
{
	public abstract class BaseSendSmsAction : BaseAction<SendSmsActionSettings>
	{
	}

	public sealed class SendSmsActionSettings : IActionConditionSettings
	{
		public string SmsText {get; set;}
		public TimeSpan SmsTtl { get; set; }
		/// <summary>
		/// Hour of the day at which SMS are sent.
		/// </summary>
		public int SendingHour { get; set; }
		public int? RetryPeriod { get; set; }
	}
}

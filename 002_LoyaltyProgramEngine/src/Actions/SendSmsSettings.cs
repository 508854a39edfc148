/*
 * Holds custom SMS settings: a flag and a message text, with the key names "UseCustomSms" and
 * "SmsText".
 */
using System.Collections.Generic;

namespace LoyaltyProgramEngine.Actions
{
	public partial class SendSmsSettings
	{
		/// <summary>
		/// Chains to the two-argument constructor with null for both arguments.
		/// </summary>
		public SendSmsSettings() : this((Dictionary<string, string>)null, null)
		{
		}

		public static readonly string UseCustomSmsKey = "UseCustomSms";
		public static readonly string SmsTextKey = "SmsText";

		public bool UseCustom { get; set; }
		public string Text { get; set; }

		/// <summary>
		/// Requires both the flag and a non-empty text, so UseCustom true with Text "" gives false.
		/// </summary>
		public bool CanSendCustom => UseCustom && !string.IsNullOrEmpty(Text);
	}
}

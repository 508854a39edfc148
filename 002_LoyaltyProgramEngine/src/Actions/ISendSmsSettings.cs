/*
 * Exposes an action's SMS sending settings as a settable property.
 */
namespace LoyaltyProgramEngine.Actions
{
	public interface ISendSmsSettings
	{
		SendSmsSettings Sms { get; set; }
	}
}

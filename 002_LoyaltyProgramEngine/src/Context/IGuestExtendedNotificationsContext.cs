/*
 * Extends the guest context by rendering templates into SMS, webhook and upselling tip text, and
 * by exposing a print service.
 */
namespace LoyaltyProgramEngine.Context
{
	public interface IGuestExtendedNotificationsContext : IGuestContext
	{
		string GetSmsText(string template);
		string GetWebHookText(string template);
		string GetUpsellingTipText(string template);
		ILoyaltyEnginePrintService LoyaltyEnginePrintService { get; }
	}
}

/*
 * Lists counter metrics numbered 1 to 3, with no zero member.
 */
namespace LoyaltyProgramEngine.Razor.Models.Data
{
	public enum CounterMetric
	{
		OrdersSum = 1,
		OrdersCount = 2,
		PayFromWallet = 3
	}
}

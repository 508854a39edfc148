/*
 * Lists counter periods from 0 to 7, with AllTime as 0.
 */
namespace LoyaltyProgramEngine.Razor.Models.Data
{
	public enum CounterPeriod
	{
		AllTime = 0,
		Day = 1,
		Week = 2,
		Month = 3,
		Quarter = 4,
		Year = 5,
		WeekBegin = 6,
		MonthBegin = 7

	}
}

/*
 * History periods; no member has value 7, and Custom0 to Custom4 occupy 8 to 12.
 */
namespace LoyaltyProgramEngine.Conditions
{
	public enum OrderHistoryPeriod
	{
		All		   = 0,

		Day        = 1,
		Week       = 2,
		Month      = 3,
		Quarter    = 4,
		Year       = 5,
		MonthBegin = 6,
		Custom0    = 8,
		Custom1    = 9,
		Custom2    = 10,
		Custom3    = 11,
		Custom4    = 12,
	}
}

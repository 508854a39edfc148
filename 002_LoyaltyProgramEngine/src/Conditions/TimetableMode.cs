/*
 * Timetable repetition modes, from daily to annually, numbered 0 to 3.
 */
namespace LoyaltyProgramEngine.Conditions
{
	public enum TimetableMode
	{
		Daily   = 0,
		Weekly  = 1,
		Monthly = 2,
        Annually= 3
	}
}

/*
 * Comparison operators numbered from 1; 0 is not a defined member.
 */
namespace LoyaltyProgramEngine.Conditions
{
	public enum CompareOperationType
	{
		Less           = 1,
		LessOrEqual    = 2,
		Greater        = 3,
		GreaterOrEqual = 4,
		Equal          = 5
	}
}

/*
 * Enumerates five program kinds, each pinned to a fixed integer from zero to four.
 */
namespace LoyaltyProgramEngine.Context
{
	public enum ProgramType
	{
		Money = 0,
		Bonus = 1,
		Product = 2,
		Discount = 3,
		Certificate = 4
	}
}

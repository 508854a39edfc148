/*
 * Lists three sex values, where NotSpecified at zero is the enum's default value.
 */
namespace LoyaltyProgramEngine.Context
{
	public enum Sex
	{
		NotSpecified = 0,
		Male = 1,
		Female = 2
	}
}

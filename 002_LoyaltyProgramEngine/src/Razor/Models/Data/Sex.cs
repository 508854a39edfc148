/*
 * Lists sex values, where the default 0 is NotSpecified.
 */
namespace LoyaltyProgramEngine.Razor.Models.Data
{
	public enum Sex
	{
		NotSpecified,
		Male,
		Female
	}
}

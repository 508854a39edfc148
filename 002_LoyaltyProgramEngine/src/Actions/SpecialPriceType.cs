/*
 * Special price kinds numbered from 1, so 0 is not a defined member.
 */
namespace LoyaltyProgramEngine.Actions
{
    public enum SpecialPriceType
    {
        DiscountPercentage = 1,
        DiscountSum = 2,
        FixedPrice = 3,
        WithoutDiscount = 4,
    }
}

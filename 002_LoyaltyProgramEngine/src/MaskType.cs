/*
 * What a mask is compared against: article, name or category.
 */
namespace LoyaltyProgramEngine
{
    public enum MaskType
    {
        Article = 1,
        Name = 2,
        Category = 3,
    }
}

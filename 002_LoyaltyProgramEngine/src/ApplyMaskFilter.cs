/*
 * Selects which matching products a mask applies to; numbering starts at 1.
 */
namespace LoyaltyProgramEngine
{
    public enum ApplyMaskFilter
    {
        EveryProduct = 1,
        CheapestProduct = 2,
        MostExpensiveProduct = 3,
    }
}

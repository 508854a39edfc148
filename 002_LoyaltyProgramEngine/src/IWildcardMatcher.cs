/*
 * Matches items against a wildcard: plain or loyalty order items, and product items.
 */
using LoyaltyProgramEngine.Context;

namespace LoyaltyProgramEngine
{
    public interface IWildcardMatcher
    {
        bool Match(OrderItem item);
        bool Match(LoyaltyOrderItem item);
        bool MatchProductItem(LoyaltyOrderItem item);
    }
}

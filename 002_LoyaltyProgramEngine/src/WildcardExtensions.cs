/*
 * Checks that an order item passes a wildcard matcher and, when a size list is given, has one of
 * those sizes. Each public method calls matcher.Match first and then the shared size test; the
 * LoyaltyOrderItem versions read the size from SourceItem.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LoyaltyProgramEngine.Context;
using Brarovo.Framework.Common;

namespace LoyaltyProgramEngine
{
    public static class WildcardExtensions
    {
        /// <summary>
        /// Because of &amp;&amp;, the size test runs only after matcher.Match succeeds.
        /// </summary>
        public static bool MatchWithSizeIfNotEmpty(this IWildcardMatcher matcher, ICollection<string> sizesAllowed, OrderItem item) 
            => matcher.Match(item) && MatchSizes(sizesAllowed, item.Size);
        
        public static bool MatchWithSizeIfNotEmpty(this IWildcardMatcher matcher, ICollection<string> sizesAllowed, LoyaltyOrderItem item) 
            => matcher.Match(item) && MatchSizes(sizesAllowed, item.SourceItem.Size);

        public static bool MatchProductItemWithSizeIfNotEmpty(
            this IWildcardMatcher matcher, ICollection<string> sizesAllowed, LoyaltyOrderItem item) =>
            matcher.Match(item) && MatchSizes(sizesAllowed, item.SourceItem.Size);

        /// <summary>
        /// When IsNullOrEmpty holds for the list, any size passes, even null. Otherwise a null item
        /// size fails, and sizes are compared trimmed and case-insensitively, so " large" matches
        /// "LARGE".
        /// </summary>
        private static bool MatchSizes(ICollection<string> sizesAllowed, string itemSize) 
            => sizesAllowed.IsNullOrEmpty() || ( itemSize != null && sizesAllowed.Any(s => string.Equals(s.Trim(), itemSize.Trim(), StringComparison.OrdinalIgnoreCase)));

    }
}

/*
 * Narrows another wildcard matcher to items whose size is in an allowed list: each Match method
 * requires both the inner matcher's acceptance and a non-null size.
 */
using System.Collections.Generic;
using System.Linq;
using LoyaltyProgramEngine.Context;

namespace LoyaltyProgramEngine
{
	public sealed class WildcardWithSize : IWildcardMatcher
	{
		internal WildcardWithSize(IWildcardMatcher internalMatcher, ICollection<string> sizesAllowed)
		{
			this.internalMatcher = internalMatcher;
			this.sizesAllowed = sizesAllowed;
		}

		public bool Match(OrderItem item)
		{
			// Sizes compare trimmed and case-insensitively, so an allowed " L " matches item size
			// "l"; a null size or an empty allowed list never matches.
			return internalMatcher.Match(item) && item.Size != null &&
				   sizesAllowed.Any(s => string.Equals(s.Trim(), item.Size.Trim(), System.StringComparison.OrdinalIgnoreCase));
		}

		public bool Match(LoyaltyOrderItem item)
		{
			return internalMatcher.Match(item) && item.SourceItem.Size != null &&
				   sizesAllowed.Any(s => string.Equals(s.Trim(), item.SourceItem.Size.Trim(), System.StringComparison.OrdinalIgnoreCase));
		}

		public bool MatchProductItem(LoyaltyOrderItem item)
		{
			return internalMatcher.MatchProductItem(item) && item.SourceItem.Size != null &&
			       sizesAllowed.Any(s => string.Equals(s.Trim(), item.SourceItem.Size.Trim(), System.StringComparison.OrdinalIgnoreCase));
		}

		private readonly IWildcardMatcher internalMatcher;
		private readonly ICollection<string> sizesAllowed;
	}
}

using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Helpers;

namespace LoyaltyProgramEngine
{
	/// <summary>
	/// A product mask (with '*' and '?') matched against the item's article, name or category, as its
	/// <see cref="MaskType"/> says.
	/// </summary>
	public sealed class WildcardItem : IWildcardMatcher
	{
		public WildcardItem()
		{
			MaskType = MaskType.Article;
		}

		public WildcardItem(string mask, MaskType maskType = MaskType.Article)
		{
			Mask = mask;
			MaskType = maskType;
		}

		public string Mask { get; set; }

		public MaskType MaskType { get; set; }

		/// <summary>
		/// Takes another mask (of the same type) and returns this item, to match again without a new one.
		/// </summary>
		public WildcardItem Reset(string mask)
		{
			Mask = mask;
			return this;
		}

		public bool Match(OrderItem item)
		{
			switch (MaskType)
			{
				case MaskType.Article:
					return WildcardHelper.WildcardsMatch(item.ProductCode, Mask);
				case MaskType.Name:
					return WildcardHelper.WildcardsMatch(item.ProductName, Mask);
				case MaskType.Category:
					return WildcardHelper.WildcardsMatch(item.ProductCategory, Mask);
				default:
					return false;
			}
		}

		public bool Match(LoyaltyOrderItem item) => Match(item.SourceItem);

		/// <summary>
		/// Like Match, but only a product line (not a modifier) matches.
		/// </summary>
		public bool MatchProductItem(LoyaltyOrderItem item) => !item.SourceItem.IsModifier && Match(item.SourceItem);

		public override string ToString() => $"{MaskType}: {Mask}";
	}
}

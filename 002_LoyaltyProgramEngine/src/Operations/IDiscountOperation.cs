/*
 * A campaign operation carrying a discount sum, an optional guest and log text; CorrectDiscount
 * adjusts the discount by a corrective sum.
 */
using System;

namespace LoyaltyProgramEngine.Operations
{
	public interface IDiscountOperation : IMarketingCampaignOperation
	{
		decimal DiscountSum { get; }
		string GetLogText();
		Guid? GuestId { get; }
		void CorrectDiscount(decimal correctiveSum);
	}
}

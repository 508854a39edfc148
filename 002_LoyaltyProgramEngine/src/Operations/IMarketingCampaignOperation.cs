/*
 * Base facts that campaign operations expose: campaign and action ids, a code, a comment and a
 * bill comment.
 */
using System;

namespace LoyaltyProgramEngine.Operations
{
	public interface IMarketingCampaignOperation
	{
		Guid MarketingCampaignId { get; }
		string BillComment { get; }
		Guid ActionId { get; }
		string Code { get; }
		string Comment { get; }
	}
}

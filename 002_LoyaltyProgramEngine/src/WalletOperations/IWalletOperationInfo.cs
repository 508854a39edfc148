/*
 * Shared shape for wallet operation data: a user wallet and a marketing campaign id, both
 * settable.
 */
using System;

using LoyaltyProgramEngine.Context;

namespace LoyaltyProgramEngine.WalletOperations
{
	public interface IWalletOperationInfo
	{
		UserWalletInfo UserWallet { get; set; }

		Guid MarketingCampaignId { get; set; }
	}
}

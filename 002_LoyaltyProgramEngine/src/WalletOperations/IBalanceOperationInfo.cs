/*
 * Mutable pairing of a balance with the campaign id an operation runs under.
 */
using System;

using LoyaltyProgramEngine.Context;

namespace LoyaltyProgramEngine.WalletOperations
{
	public interface IBalanceOperationInfo
	{
		IPaymentBalanceInfo BalanceInfo { get; set; }
		Guid MarketingCampaignId { get; set; }
	}
}

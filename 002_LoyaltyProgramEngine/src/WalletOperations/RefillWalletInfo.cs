/*
 * Plain mutable record of a wallet refill: the campaign, the balance it applies to and the sum.
 * The constructor sets them, and public setters can change them later.
 */
using System;
using LoyaltyProgramEngine.Context;

namespace LoyaltyProgramEngine.WalletOperations
{
    public class RefillWalletInfo : IBalanceOperationInfo
    {
        public RefillWalletInfo(Guid marketingCampaignId, IPaymentBalanceInfo balanceInfo, decimal sum)
        {
            MarketingCampaignId = marketingCampaignId;
            BalanceInfo = balanceInfo;
            Sum = sum;
        }

        public IPaymentBalanceInfo BalanceInfo { get; set; }
        public Guid MarketingCampaignId { get; set; }
        public decimal Sum { get; set; }
    }
}

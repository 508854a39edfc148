/*
 * Holds the terms for taking a payment from one balance for a marketing campaign: the balance, its
 * limit, whether it may go negative, offline and guest-verification flags, the notification kind
 * and an exchange rate. The constructor rejects a null balance or limit, but every property stays
 * settable afterwards. SendCustomPush, PushText and PushEndpointId are not constructor arguments,
 * so they start as false, null and null until assigned.
 */
using System;
using jalneLio.Common.Enums;
using LoyaltyProgramEngine.Context;

namespace LoyaltyProgramEngine.WalletOperations
{
	/// <summary>
	/// A payment the host may take from a balance (guest wallet or certificate) for a campaign.
	/// </summary>
	public class PaymentFromBalanceInfo : IPaymentFromBalanceInfo
	{
		public PaymentFromBalanceInfo(IPaymentBalanceInfo balanceInfo, bool allowMinusBalance, PaymentLimit paymentLimit,
			Guid marketingCampaignId, bool isOffline, bool needGuestVerification, WalletNotificationType walletNotificationType,
			int exchangeRate)
		{
			BalanceInfo = balanceInfo ?? throw new ArgumentNullException(nameof(balanceInfo));
			PaymentLimit = paymentLimit ?? throw new ArgumentNullException(nameof(paymentLimit));
			AllowMinusBalance = allowMinusBalance;
			MarketingCampaignId = marketingCampaignId;
			IsOffline = isOffline;
			NeedGuestVerification = needGuestVerification;
			WalletNotificationType = walletNotificationType;
			ExchangeRate = exchangeRate;
		}

		public IPaymentBalanceInfo BalanceInfo { get; set; }
		public Guid MarketingCampaignId { get; set; }
		public bool AllowMinusBalance { get; set; }
		public PaymentLimit PaymentLimit { get; set; }
		public bool IsOffline { get; set; }
		public bool NeedGuestVerification { get; set; }
		public WalletNotificationType WalletNotificationType { get; set; }
		public bool SendCustomPush { get; set; }
		public string PushText { get; set; }
		public Guid? PushEndpointId { get; set; }
		public int ExchangeRate { get; set; }
	}
}

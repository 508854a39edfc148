/*
 * Holds the settings for paying from a user's wallet within a marketing campaign, including the
 * offline flag. It is marked for Json.NET serialization as an object. The constructor rejects a
 * null wallet or limit, but every property has a public setter, so those checks hold only at
 * construction time.
 */
using System;

using LoyaltyProgramEngine.Context;

using Newtonsoft.Json;

namespace LoyaltyProgramEngine.WalletOperations
{
    [JsonObject]
	public class PaymentFromWalletInfo : IWalletOperationInfo
	{
		public UserWalletInfo UserWallet { get; set; }
		public Guid MarketingCampaignId { get; set; }
		public bool AllowMinusBalance { get; set; }
		public PaymentLimit PaymentLimit { get; set; } 

        /// <summary>
        /// Если <c>true</c>, то действия относятся к оффлайн-заказу
        /// </summary>
        public bool IsOffline { get; set; }

		/// <summary>
		/// The campaign id is a Guid and is not checked, so Guid.Empty is accepted.
		/// </summary>
		public PaymentFromWalletInfo(UserWalletInfo userWallet, bool allowMinusBalance, PaymentLimit paymentLimit, Guid marketingCampaignId, bool isOffline)
		{
		    if (userWallet == null)
		    {
		        throw new ArgumentNullException("userWallet");
		    }
		    if (paymentLimit == null)
		    {
		        throw new ArgumentNullException("paymentLimit");
		    }
		    UserWallet = userWallet;
			AllowMinusBalance = allowMinusBalance;
			PaymentLimit = paymentLimit;
			MarketingCampaignId = marketingCampaignId;
			IsOffline = isOffline;
		}
	}
}

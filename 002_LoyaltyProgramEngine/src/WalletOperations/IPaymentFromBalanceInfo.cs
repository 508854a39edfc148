/*
 * Settable options for paying from a balance: a minus-balance allowance, a payment limit, offline
 * and verification flags, the notification type, custom push text and endpoint, and an exchange
 * rate.
 */
using System;

using jalneLio.Common.Enums;

namespace LoyaltyProgramEngine.WalletOperations
{
	public interface IPaymentFromBalanceInfo : IBalanceOperationInfo
	{
		bool AllowMinusBalance { get; set; }
		PaymentLimit PaymentLimit { get; set; }
		bool IsOffline { get; set; }
		bool NeedGuestVerification { get; set; }
		WalletNotificationType WalletNotificationType { get; set; }
		bool SendCustomPush { get; set; }
		string PushText { get; set; }
		Guid? PushEndpointId { get; set; }
		/// <summary>
		/// ExchangeRate is an int, so it holds whole numbers only.
		/// </summary>
		int ExchangeRate { get; set; }
	}
}

/*
 * A balance entry with an id, a wallet and a source type; Balance is settable, so holders can
 * change it in place.
 */
using System;

namespace LoyaltyProgramEngine.Context
{
	public interface IPaymentBalanceInfo
	{
		Guid Id { get; }
		decimal Balance { get; set; }
		WalletInfo Wallet { get; }
		BalanceSourceType BalanceSourceType { get; }
	}
}

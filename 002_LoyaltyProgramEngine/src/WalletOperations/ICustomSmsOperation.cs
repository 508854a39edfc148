/*
 * Exposes the wallet and the sum of a custom SMS operation.
 */
using LoyaltyProgramEngine.Context;

namespace LoyaltyProgramEngine.WalletOperations
{
	public interface ICustomSmsOperation
	{
		WalletInfo Wallet { get; }
		decimal Sum { get; }
	}
}

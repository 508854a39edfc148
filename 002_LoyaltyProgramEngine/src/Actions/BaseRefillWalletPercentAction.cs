/*
 * Abstract base for wallet-refill-by-percent actions; it binds BaseAction to
 * RefillWalletPercentSettings and gives each instance the default currency.
 */
namespace LoyaltyProgramEngine.Actions
{
	using jalneLio.Common;
	using jalneLio.Common.Logging;
	using LoyaltyProgramEngine.Context;
	using LoyaltyProgramEngine.Operations;
	using Brarovo.Framework.Common.Currency;

	public abstract class BaseRefillWalletPercentAction : BaseAction<RefillWalletPercentSettings>
	{
		protected readonly ICurrency Currency = JalneLioCurrencyHelper.DefaultCurrency;

		protected BaseRefillWalletPercentAction()
		{
		}
	}
}

/*
 * Groups the operators the engine reads data through: magnet cards, wallets, transactions, three
 * counters and custom counter settings. The derived interface also carries the guest and referrer.
 */
using System;

using Guest = LoyaltyProgramEngine.Context.Guest;
using LoyaltyProgramEngine.Context.OperatorInterfaces;
using LoyaltyProgramEngine.Operations;

using jalneLio.Common.Enums;

namespace LoyaltyProgramEngine.Context
{
	public interface ILoyaltyOperatorsContainer
	{
		IMagnetCardOperator MagnetCardOperator { get; }
		IWalletOperator WalletOperator { get; }

		ITransactionsOperator TransactionsOperator { get; }
		/// <summary>
		/// The guest and user wallet counters are keyed by CounterMetric, while the guest loyalty
		/// counter is keyed by Guid; all three return decimal values.
		/// </summary>
		ICounterOperator<CounterMetric, decimal> CounterGuestOperator { get; }
		ICounterOperator<Guid, decimal> CounterGuestLoyaltyOperator { get; }
		ICounterOperator<CounterMetric, decimal> CounterUserWalletOperator { get; }

		ICustomCounterSettingsOperator CustomCounterSettingsOperator { get; }
	}

	/// <summary>
	/// Adds the guest and the referrer, as the Guest type the alias points to.
	/// </summary>
	public interface ILoyaltyOperatorsContainerWithGuest : ILoyaltyOperatorsContainer
	{
		Guest Guest { get; }
		Guest Referrer { get; }
	}
}

/*
 * Bundles the operators the loyalty engine works through and exposes them read-only: wallet,
 * transactions, magnet card, custom counter settings and three counter operators. Two counter
 * operators are keyed by CounterMetric and one by Guid, and all three hold decimal values. The
 * container only stores the references it is given and checks none of them, so a null argument
 * comes back as null from its property.
 */
using System;
using LoyaltyProgramEngine.Context.OperatorInterfaces;
using jalneLio.Common.Enums;

namespace LoyaltyProgramEngine.Context
{
	public class LoyaltyOperatorsContainer : ILoyaltyOperatorsContainer
	{
		/// <summary>
		/// counterGuestOperator and counterUserWalletOperator have the same type, so a call site
		/// that swaps them still compiles.
		/// </summary>
		public LoyaltyOperatorsContainer(
			IWalletOperator walletOperator,
			ITransactionsOperator transactionsOperator,
			ICounterOperator<CounterMetric, decimal> counterGuestOperator,
			ICounterOperator<Guid, decimal> counterGuestLoyaltyOperator,
			ICounterOperator<CounterMetric, decimal> counterUserWalletOperator,
			ICustomCounterSettingsOperator customCounterSettingsOperator,
			IMagnetCardOperator magnetCardOperator)
		{
			MagnetCardOperator = magnetCardOperator;
			WalletOperator = walletOperator;
			TransactionsOperator = transactionsOperator;
			CounterGuestOperator = counterGuestOperator;
			CounterGuestLoyaltyOperator = counterGuestLoyaltyOperator;
			CounterUserWalletOperator = counterUserWalletOperator;
			CustomCounterSettingsOperator = customCounterSettingsOperator;
		}

		public IMagnetCardOperator MagnetCardOperator { get; }

		public IWalletOperator WalletOperator { get; }

		public ITransactionsOperator TransactionsOperator { get; }

		public ICounterOperator<CounterMetric, decimal> CounterGuestOperator { get; }

		public ICounterOperator<Guid, decimal> CounterGuestLoyaltyOperator { get; }

		public ICounterOperator<CounterMetric, decimal> CounterUserWalletOperator { get; }

		public ICustomCounterSettingsOperator CustomCounterSettingsOperator { get; }
	}
}

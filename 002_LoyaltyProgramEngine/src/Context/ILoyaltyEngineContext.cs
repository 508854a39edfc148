/*
 * Full engine context built on the notifications context: the current guest and certificate, the
 * cheque generation mode, and getters that list wallets, balances and magnet cards.
 */
using System;
using System.Collections.Generic;

using LoyaltyProgramEngine.Actions.Payment;

using jalneLio.Common;

namespace LoyaltyProgramEngine.Context
{
	public interface ILoyaltyEngineContext : IGuestExtendedNotificationsContext
	{
		Guest Guest { get; }
		Certificate Certificate { get; }
		ChequeGenerationMode ChequeGenerationMode { get; }
		/// <summary>
		/// Offline status and failed-payment logging are delegates, so the status is read and the
		/// event recorded only when a caller invokes them.
		/// </summary>
		Func<OfflineStatus> OfflineStatusFunc { get; }
		Action<FailedPaymentReason> LogEventFunc { get; }
		IList<WalletInfo> GetWallets();
		/// <summary>
		/// Passing includeInactive as true also returns inactive balances.
		/// </summary>
		IList<IPaymentBalanceInfo> GetBalanceInfos(bool includeInactive);
		IList<MagnetCard> GetMagnetCards();
	}
}

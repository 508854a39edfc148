/*
 * Looks up one wallet or all wallets, a balance source for a wallet with an optional guest or
 * certificate, and a guest's wallets with or without inactive ones.
 */
using System;
using System.Collections.Generic;

namespace LoyaltyProgramEngine.Context.OperatorInterfaces
{
	public interface IWalletOperator
	{
		WalletInfo GetWalletInfo(Guid walletId);
		IList<WalletInfo> GetWallets();

		[Obsolete("Чекин, при котором вызывается эта функция, уже давно использует сессию без коммита - добавлять новый кошелек бессмысленно, так как он не сохранится.")]
		void AddGuestToProgram(Guid walletId, Guid guestId);
		/// <summary>
		/// Both guestId and certificateId default to null, so a wallet id alone is enough to make
		/// the call.
		/// </summary>
		IPaymentBalanceInfo GetBalanceSource(Guid walletId, Guid? guestId = null, Guid? certificateId = null);
		IList<IPaymentBalanceInfo> GetUserWallets(Guid guestId, bool includeInactive);
	}
}

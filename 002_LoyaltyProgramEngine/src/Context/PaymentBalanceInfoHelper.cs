/*
 * Picks the balance record type from the wallet's program type: a certificate wallet gets a
 * CertificateInfo and any other program type gets a UserWalletInfo.
 */
using jalneLio.Common.Enums;
using System;

namespace LoyaltyProgramEngine.Context
{
	public static class PaymentBalanceInfoHelper
	{
		public static IPaymentBalanceInfo CreateBalanceInfo(Guid id, WalletInfo wallet, decimal balance)
		{
			// The null check has to come first because the next step reads wallet.ProgramType.
			if (wallet == null)
				throw new ArgumentNullException(nameof(wallet));

			if (wallet.ProgramType == ProgramType.Certificate)
			{
				return new CertificateInfo(id, wallet, balance);
			}

			return new UserWalletInfo(id, wallet, balance);
		}
	}
}

/*
 * Guest-level view of the loyalty context: the guest and referrer ids, category membership tests
 * for each, key dates, and the registration source, plus wallet and balance lookups.
 */
using System;

using jalneLio.Common.Enums;

namespace LoyaltyProgramEngine.Context
{
	public interface IGuestContext : ILoyaltyContext
	{
		Guid? GuestId { get; }
		Guid? ReferrerId { get; }
		bool GuestHasCategory(Guid categoryId);
		bool ReferrerHasCategory(Guid categoryId);
		DateTime? GuestBirthday { get; }
		SourceOfChange RegistrationSource { get; }
		/// <summary>
		/// The guest id is nullable here, so a balance can be requested without a guest.
		/// </summary>
		IPaymentBalanceInfo GetBalanceInfo(Guid? guestId, Guid walletId);
		/// <summary>
		/// A certificate balance lookup needs both the certificate and the wallet id.
		/// </summary>
		IPaymentBalanceInfo GetCertificateBalanceInfo(Guid? guestId, Guid certificateId, Guid walletId);
		WalletInfo GetWalletInfo(Guid walletId);
		DateTimeOffset? GuestLastVisitDate { get; }
		DateTimeOffset? GuestRegisteredDate { get; }
		DateTimeOffset? GuestFirstOrderDate { get; }
	}
}

/*
 * A guest-level loyalty context for conditions. It provides optional guest and referrer ids and
 * guest dates, balance lookups per wallet or per certificate, category checks, and the rendering
 * of SMS, push and upselling tip text from templates. The nullability markers show that guest
 * values may be missing, while wallet, certificate and category ids must always be passed.
 */
using jalneLio.Common.Logging;
using LoyaltyProgramEngine.Context;
using JetBrains.Annotations;
using System;


namespace LoyaltyProgramEngine.Conditions
{
	public interface IGuestLoyaltyContext : ICertificateLoyaltyContext, IGuestExtendedNotificationsContext
	{
		[CanBeNull]
		Guid? GuestId { get; }

		[CanBeNull]
		Guid? ReferrerId { get; }

		ILog Log { [NotNull] get; }

		[CanBeNull]
		DateTime? GuestBirthday { get; }

		[CanBeNull]
		DateTimeOffset? GuestLastVisitDate { get; }

		[CanBeNull]
		DateTimeOffset? GuestRegisteredDate { get; }

		[CanBeNull]
		DateTimeOffset? GuestFirstOrderDate { get; }

		IPaymentBalanceInfo GetBalanceInfo([CanBeNull] Guid? guestId, [NotNull] Guid walletId);

		IPaymentBalanceInfo GetCertificateBalanceInfo([CanBeNull] Guid? guestId, [NotNull] Guid certificateId,
			[NotNull] Guid walletId);

		bool GuestHasCategory([NotNull] Guid categoryId);

		bool ReferrerHasCategory([NotNull] Guid categoryId);

		WalletInfo GetWalletInfo([NotNull] Guid walletId);

		string GetSmsText([CanBeNull] string template);

		string GetPushText([CanBeNull] string template);

		string GetUpsellingTipText([NotNull] string template);

		ILoyaltyEnginePrintService LoyaltyEnginePrintService { get; }
	}
}

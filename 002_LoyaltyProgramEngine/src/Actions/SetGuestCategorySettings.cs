/*
 * Settings of an action that gives a guest category to the guest or the referrer; ToString shows
 * only those two.
 */
using System;
using LoyaltyProgramEngine.Conditions;

namespace LoyaltyProgramEngine.Actions
{
	public sealed class SetGuestCategorySettings : IActionConditionSettings
	{
		public Guid? GuestCategoryId { get; set; }

		public AffectedGuest AffectedGuest { get; set; }

		public int? HourOfSet { get; set; }

		public int? RetryPeriod { get; set; }

		public override string ToString() => $"{AffectedGuest}: {GuestCategoryId}";
	}
}

using System;
using System.Collections.Generic;
using LoyaltyProgramEngine.Context;

namespace LoyaltyProgramEngine.Conditions
{
	// Minimal declarations of the conditions and check results the engine names: only the members it
	// reads. The conditions themselves are still to be written.

	public class ManualCondition : ICondition
	{
		public Guid Id { get; set; }

		public CampaignItemSettings<ManualConditionSettings> Settings { get; } = new CampaignItemSettings<ManualConditionSettings>(null);

		ICampaignItemSettings ICondition.Settings => Settings;

		public int Priority { get; set; }
	}

	public sealed class ManualConditionSettings : IActionConditionSettings
	{
		public string Caption { get; set; }
	}

	public class CouponConditionCheckResult : IConditionCheckResult
	{
		public bool IsSatisfied { get; set; }

		public int? ActivationsCount { get; set; }

		public string LogFailReason { get; set; }

		public bool IgnoreForMultiplier { get; set; }

		public ISet<Coupon> AcceptedCoupons { get; set; } = new HashSet<Coupon>();
	}

	/// <summary>
	/// A condition that is checked even after another condition of its binding failed.
	/// </summary>
	public interface IAlwaysCheckableCondition : ICondition
	{
	}

	public sealed class HappyHourConditionSettingItem
	{
		public List<DayOfWeek> Days { get; set; } = new List<DayOfWeek>();

		public TimeSpan TimeFrom { get; set; }

		public TimeSpan TimeTo { get; set; }
	}
}

using System;
using System.Collections.Generic;

namespace LoyaltyProgramEngine.Conditions
{
	/// <summary>
	/// One window of a happy hour: the days of the week and the time of day from and to.
	/// </summary>
	public sealed class HappyHourConditionSettingItem
	{
		public List<DayOfWeek> Days { get; set; } = new List<DayOfWeek>();

		public TimeSpan TimeFrom { get; set; }

		public TimeSpan TimeTo { get; set; }
	}
}

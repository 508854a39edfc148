using System;
using System.Collections.Generic;
using LoyaltyProgramEngine.Common;
using LoyaltyProgramEngine.Context;

namespace LoyaltyProgramEngine.Conditions
{
	/// <summary>
	/// A condition the cashier activates by hand: it holds only when the order's activated manual
	/// conditions name it. The engine lists it with the result's manual conditions either way.
	/// </summary>
	public class ManualCondition : IOrderCondition
	{
		public ManualCondition()
		{
			Settings = new CampaignItemSettings<ManualConditionSettings>(values => new ManualConditionSettings
			{
				Caption = values != null && values.TryGetValue(ActionConditionKeyValues.ManualConditionCaptionKey, out var caption) ? caption : null
			});
		}

		public Guid Id { get; set; }

		public CampaignItemSettings<ManualConditionSettings> Settings { get; }

		ICampaignItemSettings ICondition.Settings => Settings;

		public int Priority { get; set; }

		public IConditionCheckResult CheckCondition(IOrderConditionContext context, MarketingCampaignInfo campaignInfo)
		{
			var isActivated = context is IManualConditionsContext manualConditions && manualConditions.GetManualConditionActivated(Id);
			return new ConditionCheckResult
			{
				IsSatisfied = isActivated,
				LogFailReason = isActivated ? null : $"manual condition '{Settings.CurrentSettings.Caption}' is not activated"
			};
		}

		public override string ToString() => $"ManualCondition {Id} ({Settings})";
	}
}

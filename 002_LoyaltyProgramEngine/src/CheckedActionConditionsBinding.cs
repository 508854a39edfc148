/*
 * Captures the outcome of checking one binding: its campaign, a new list of its actions, a
 * multiplier and each condition's check result. From those results the constructor derives whether
 * a happy-hour order-item result exists, which order-item ids it satisfied, and the ids of manual
 * conditions among the checked ones. ToString and GetCheckResultsDescription render all of this
 * for logs.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Brarovo.Framework.Common;
using LoyaltyProgramEngine.Conditions;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Context.Action;

namespace LoyaltyProgramEngine
{
	[DebuggerDisplay("Campaign {CampaignInfo.Name}, {Actions.Count}")]
	public class CheckedActionConditionsBinding : EngineBase.ICheckedActionConditionsBinding
	{
		public CheckedActionConditionsBinding(Guid id, MarketingCampaignInfo campaignInfo, IEnumerable<IAction> actions,
		                                      int multiplier, Dictionary<ICondition, IConditionCheckResult> checkResults)
		{
			Id = id;
			CampaignInfo = campaignInfo;
			Actions = actions.ToList();
			Multiplier = multiplier;
			CheckResults = checkResults;
			// Must be assigned before GetHappyHourOrderItems runs, because that method reads it.
			HasHappyHourOrderItemCondition = checkResults.Any(checkResult => 
				checkResult.Value is IHappyHourConditionCheckOrderItemsResult);
			HappyHourSatisfiedOrderItems = GetHappyHourOrderItems(checkResults);
			ActivatedManualConditionsIds = GetActivatedManualConditionsIds(checkResults);
		}

		public Guid Id { get; }
		public bool HasHappyHourOrderItemCondition { get; }
		public MarketingCampaignInfo CampaignInfo { get; }
		public IList<IAction> Actions { get; }
		public int Multiplier { get; }
		public Dictionary<ICondition, IConditionCheckResult> CheckResults { get; }
		public ISet<Guid> HappyHourSatisfiedOrderItems { get; }
		public string Description { get; }
		public Guid[] ActivatedManualConditionsIds { get; }

		private ISet<Guid> GetHappyHourOrderItems(Dictionary<ICondition, IConditionCheckResult> checkResults)
		{
			// Without a happy-hour order-item result the set is empty, not null.
			if(!HasHappyHourOrderItemCondition)
				return new HashSet<Guid>();

			var proxies = checkResults
			              .Where(checkResult => checkResult.Value is IHappyHourConditionCheckOrderItemsResult)
			              .Select(checkResult => checkResult.Value as IHappyHourConditionCheckOrderItemsResult)
						  .ToArray();
			
			// More than one such result makes construction fail; since the flag is true there is
			// at least one, so proxies[0] exists.
			if(proxies.Length > 1)
				throw new ArgumentException($"Marketing campaign can not contains more than one \"happy hour\" condition check order items results, but was {proxies.Length}:\n{this}");

			var proxy = proxies[0];
			var result = proxy.SatisfiedOrderItems;
			return result;
		}

		private Guid[] GetActivatedManualConditionsIds(Dictionary<ICondition, IConditionCheckResult> checkResults)
		{
			// Every manual condition in the results counts, whatever its check result; e.g. two
			// manual conditions yield two ids.
			return checkResults
				   .Where(checkResult => checkResult.Key is ManualCondition)
				   .Select(cr => cr.Key.Id)
				   .ToArray();
		}

		public override string ToString()
		{
			return $"Campaign {CampaignInfo.Name}, actions (x{Multiplier}) [{Actions.AsString()}], conditions check result: [{GetCheckResultsDescription()}]";
		}
		
		public string GetCheckResultsDescription()
		{
			return string.Join("; ", CheckResults.Select(cr => $"{cr.Key} - {cr.Value}"));
		}
	}
}

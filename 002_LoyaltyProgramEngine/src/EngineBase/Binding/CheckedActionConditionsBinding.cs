/*
 * Records one campaign's actions together with the check result of each of its conditions, and
 * derives further facts from those results when it is built. The constructor scans the results
 * once to find the happy-hour item result, the manual conditions and the accepted coupons, and
 * stores them as properties so later steps need not scan again. ToString and
 * GetCheckResultsDescription render the campaign, multiplier, actions and per-condition results as
 * text.
 */
using LoyaltyProgramEngine.Conditions;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Context.Action;
using LoyaltyProgramEngine.Context.Condition;
using Brarovo.Framework.Common;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LoyaltyProgramEngine.EngineBase.Binding
{
	[System.Diagnostics.DebuggerDisplay("Campaign {CampaignInfo.Name}, {Actions.Count}")]
	public class CheckedActionConditionsBinding<TAction, TCondition> : ICheckedActionConditionsBinding, ICampaignActions<TAction>
		where TAction : IAction
		where TCondition : ICondition
	{
		public CheckedActionConditionsBinding(
			Guid id,
			MarketingCampaignInfo campaignInfo,
			IEnumerable<TAction> actions,
			int multiplier,
			Dictionary<TCondition, IConditionCheckResult> checkResults)
		{
			Id = id;
			CampaignInfo = campaignInfo;
			// ToList copies the actions, so later changes to the source sequence do not reach the
			// binding.
			Actions = actions.ToList();
			Multiplier = multiplier;
			CheckResults = checkResults;

			// This flag must be set before GetHappyHourOrderItems runs, because that method reads
			// it to decide whether any happy-hour result exists.
			HasHappyHourOrderItemCondition = checkResults.Any(checkResult => checkResult.Value is IHappyHourConditionCheckOrderItemsResult);
			HappyHourSatisfiedOrderItems = GetHappyHourOrderItems(checkResults);
			ActivatedManualConditionsIds = GetActivatedManualConditionsIds(checkResults);
			AcceptedCoupons = GetAcceptedCoupons(checkResults);
		}

		public Guid Id { get; }

		public bool HasHappyHourOrderItemCondition { get; }

		public MarketingCampaignInfo CampaignInfo { get; }

		public IList<TAction> Actions { get; }

		public int Multiplier { get; }

		public Dictionary<TCondition, IConditionCheckResult> CheckResults { get; }

		public ISet<Guid> HappyHourSatisfiedOrderItems { get; }

		public string Description { get; }

		public Guid[] ActivatedManualConditionsIds { get; }

		public ISet<Coupon> AcceptedCoupons { get; }

		private ISet<Guid> GetHappyHourOrderItems(Dictionary<TCondition, IConditionCheckResult> checkResults)
		{
			// Without a happy-hour item result the set is empty rather than null.
			if (!HasHappyHourOrderItemCondition)
			{
				return new HashSet<Guid>();
			}
			var satisfiedOrderItems =
				checkResults.Where(checkResult => checkResult.Value is IHappyHourConditionCheckOrderItemsResult)
					.Select(checkResult => checkResult.Value as IHappyHourConditionCheckOrderItemsResult).ToArray();
			// More than one happy-hour item result is rejected. The message embeds ToString, which
			// reads CampaignInfo, Multiplier, Actions and CheckResults, all assigned before this
			// method is called.
			if (satisfiedOrderItems.Length > 1)
			{
				throw new ArgumentException(
					$"Marketing campaign can not contains more than one \"happy hour\" condition check order items results, but was {satisfiedOrderItems.Length}:\n{this}");
			}

			// Exactly one result remains here: the flag guarantees at least one, and the check
			// above allows at most one.
			return satisfiedOrderItems[0].SatisfiedOrderItems;
		}

		private ISet<Coupon> GetAcceptedCoupons(Dictionary<TCondition, IConditionCheckResult> checkResults)
		{
			// Only coupon results that are satisfied contribute their accepted coupons, and the
			// ToHashSetOrNull extension builds the set.
			return checkResults
				.Values
				.OfType<CouponConditionCheckResult>()
				.Where(x => x.IsSatisfied)
				.SelectMany(x => x.AcceptedCoupons)
				.ToHashSetOrNull();
		}

		private Guid[] GetActivatedManualConditionsIds(Dictionary<TCondition, IConditionCheckResult> checkResults)
		{
			// A manual condition is listed whenever it appears among the results, whether or not
			// it was satisfied; the id comes from the condition key.
			return checkResults.Where(checkResult => checkResult.Key is ManualCondition)
				.Select(cr => cr.Key.Id)
				.ToArray();
		}

		public override string ToString() =>
			$"Campaign {CampaignInfo.Name}, actions (x{ Multiplier }) [{Actions.AsString()}], conditions check result: [{GetCheckResultsDescription()}]";

		/// <summary>
		/// Each entry reads as the condition, a dash and its result, and entries are joined by
		/// semicolons in the dictionary's enumeration order.
		/// </summary>
		public string GetCheckResultsDescription() =>
			string.Join("; ", CheckResults.Select(cr => $"{cr.Key} - {cr.Value}"));
	}
}

/*
 * Checks the conditions of campaign bindings against a context and packages the outcome for the
 * action stage. Bindings are walked in the given order. Each binding's conditions are checked
 * until the first failure, or all of them when the context asks, and always-checkable conditions
 * are then filled in. A satisfied binding flagged StopFurtherExecution ends the walk. Each result
 * becomes a checked binding holding the actions the context still wants applied, a multiplier from
 * activation counts and a per-condition result map.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using jalneLio.Common.Logging;
using LoyaltyProgramEngine.Placeholders;
using Brarovo.Framework.Common;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Context.Action;
using LoyaltyProgramEngine.Conditions;
using LoyaltyProgramEngine.Context.Condition;
using LoyaltyProgramEngine.EngineBase.Binding;

namespace LoyaltyProgramEngine.EngineBase
{
	public abstract class LoyaltyEngineBase<TAction, TCondition, TContext>
		where TAction : IAction
		where TCondition : ICondition
		where TContext : ILoyaltyContext
	{
		private readonly TimeSpan logSlowConditionTimeSpan = TimeSpan.FromMilliseconds(300);

		public IEnumerable<CheckedActionConditionsBinding<TAction, TCondition>> GetMarketingCampaignActionConditionBindings(
			TContext context,
			IEnumerable<ActionConditionBinding<TAction, TCondition>> bindings)
		{
			// The outer Select is deferred: checked bindings are built, and NeedApplyAction is
			// called, each time the result is enumerated. Actions are filtered only for an
			// IOrderActionContext; for other contexts all are kept. ToDictionary throws if two
			// results have equal conditions.
			return GetBindingConditionCheckResult(context, bindings)
				.Select(
					b => new CheckedActionConditionsBinding<TAction, TCondition>(b.Binding.Id,
						b.Binding.CampaignInfo,
						b.Binding.Actions.Where(
								a => !(context is IOrderActionContext actionContext) || actionContext.NeedApplyAction(
									b.Binding.CampaignInfo,
									a))
							.ToList(),
						GetConditionMultiplier(b.ConditionResults.Select(c => c.Result)),
						b.ConditionResults.ToDictionary(cr => cr.Condition, cr => cr.Result)));
		}

		/// <summary>
		/// Возвращает список результатов проверки условий по маркетинговым акциям.
		/// Результат проверки актуальности условий - это совокупность действий, которые нужно выполнить за акцию в заказе и совокупность условий, которые пользователю следует выполнить для получения этих действий
		/// </summary>
		private List<BindingConditionCheckResult> GetBindingConditionCheckResult(TContext context, IEnumerable<ActionConditionBinding<TAction, TCondition>> bindings)
		{
			var bindingConditionCheckResults = new List<BindingConditionCheckResult>();
			foreach(var binding in bindings)
			{
				var conditionResults = new List<ConditionResult>(binding.Conditions.Count);
				bool stopCheckingConditions = false;
				foreach(var condition in binding.Conditions)
				{
					var conditionCheckResult = CheckAndLogCondition(condition, context, binding.CampaignInfo);
					conditionResults.Add(new ConditionResult(condition, conditionCheckResult));
					// With IsCheckAllConditions every condition is checked even after a failure,
					// so stopCheckingConditions stays false.
					if (context.IsCheckAllConditions)
					{
						continue;
					}
					
					if (conditionCheckResult.IsSatisfied)
					{
						continue;
					}
					stopCheckingConditions = true;
					break;
				}

				// After an early stop, conditions past the failing one that are always-checkable
				// still get results.
				if (stopCheckingConditions )
				{
					ProcessAlwaysCheckable(context, binding.CampaignInfo, binding.Conditions, conditionResults);
				
				}

				// Unsatisfied bindings are added too, with their partial results.
				bindingConditionCheckResults.Add(new BindingConditionCheckResult(binding, conditionResults));

				if(binding.StopFurtherExecution)
				{
					// The stopping binding itself stays in the list. A binding with no conditions
					// counts as satisfied here, since All is true on an empty list.
					if(conditionResults.All(cr => cr.Result.IsSatisfied))
					{
						break;
					}
				}
			}

			return bindingConditionCheckResults;
		}

		private IConditionCheckResult CheckAndLogCondition(TCondition condition, TContext context,
			MarketingCampaignInfo campaignInfo)
		{
			return context.Log.LogSlowOperation(() => CheckCondition(condition, context, campaignInfo),
				ConditionDescriptionFunc(condition), logSlowConditionTimeSpan);
		}

		private void ProcessAlwaysCheckable(TContext context, MarketingCampaignInfo campaignInfo, IList<TCondition> bindingConditions, List<ConditionResult> conditionResults)
		{
			// Matching is by condition Id, so a condition already checked is not checked again.
			var processedConditionIdsHash = conditionResults.Select(c => c.Condition.Id).ToHashSetOrEmpty();
			var alwaysCheckableConditions = bindingConditions.Where(c => c is IAlwaysCheckableCondition && !processedConditionIdsHash.Contains(c.Id));
			
			foreach (var alwaysCheckableCondition in alwaysCheckableConditions)
			{
				// These calls go straight to CheckCondition, without the slow-operation logging.
				var checkResult = CheckCondition(alwaysCheckableCondition, context, campaignInfo);
				conditionResults.Add(new ConditionResult(alwaysCheckableCondition, checkResult));
			}
		}

		///<summary>Computes the multiplier as minimal from check results or 1 if no conditions are defined.</summary>
		/// <param name="conditions">Must not have null in it (on top level).</param>
		private int GetConditionMultiplier(IEnumerable<IConditionCheckResult> conditions)
		{
			// Example: counts 3 and 2, plus one result with IgnoreForMultiplier and one with no
			// count, give 2; if nothing is left the multiplier is 1.
			var ignoringMultiplier = conditions
				.Where(c => !c.IgnoreForMultiplier && c.ActivationsCount.HasValue)
				.Select(c => c.ActivationsCount.Value);
			var min = ignoringMultiplier.DefaultIfEmpty(1).Min();
			return min;
		}

		private static Func<string> ConditionDescriptionFunc(TCondition condition)
		{
			return () => $"Condition: {condition}";
		}

		protected abstract IConditionCheckResult CheckCondition(TCondition condition, TContext context,
			MarketingCampaignInfo campaignInfo);

		/// <summary>
		/// Pairs a binding with the condition results gathered for it, in check order followed by
		/// any always-checkable extras.
		/// </summary>
		private class BindingConditionCheckResult
		{
			public ActionConditionBinding<TAction, TCondition> Binding { get; }
			public List<ConditionResult> ConditionResults { get; }

			public BindingConditionCheckResult(ActionConditionBinding<TAction, TCondition> binding, List<ConditionResult> conditionResults)
			{
				Binding = binding;
				ConditionResults = conditionResults;
			}
		}

		private class ConditionResult
		{
			public TCondition Condition { get; }
			public IConditionCheckResult Result { get; }

			public ConditionResult(TCondition condition, IConditionCheckResult result)
			{
				Condition = condition;
				Result = result;
			}
		}
	}
}

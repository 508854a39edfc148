using System;
using System.Collections.Generic;
using System.Linq;
using LoyaltyProgramEngine;
using LoyaltyProgramEngine.Conditions;
using LoyaltyProgramEngine.EngineBase;
using LoyaltyProgramEngine.EngineBase.Binding;
using LoyaltyProgramEngine.Operations;

namespace evreRia.LoyaltyProgramEngine.Orders
{
    /// <summary>
    /// The engine of the order-triggered actions: checks the conditions of each campaign binding on the
    /// order event's context and turns the actions of the bindings whose conditions all hold into
    /// operations.
    /// </summary>
    public class OrderRelatedLoyaltyEngine : LoyaltyEngineBase<IOrderRelatedAction, ICondition, OrderRelatedLoyaltyEngineContext>
    {
        public CheckConditionsAndGetOperationsResult<IOrderRelatedAction, ICondition> CheckConditionsAndGetOperations(
            OrderRelatedLoyaltyEngineContext context,
            IEnumerable<ActionConditionBinding<IOrderRelatedAction, ICondition>> bindings)
        {
            var checkBindingsResult = new CheckBindingsResult<IOrderRelatedAction, ICondition>();
            foreach (var binding in GetMarketingCampaignActionConditionBindings(context, bindings))
            {
                // A binding without conditions is satisfied.
                var target = binding.CheckResults.Values.All(r => r.IsSatisfied)
                    ? checkBindingsResult.SatisfiedBindings
                    : checkBindingsResult.NotSatisfiedBindings;
                target[binding.Id] = binding;
            }

            var operations = new OrderRelatedActionManager(checkBindingsResult.SatisfiedBindings.Values).GetOperations(context).ToList();
            return new CheckConditionsAndGetOperationsResult<IOrderRelatedAction, ICondition>(checkBindingsResult, operations, null);
        }

        protected override IConditionCheckResult CheckCondition(ICondition condition, OrderRelatedLoyaltyEngineContext context,
            MarketingCampaignInfo campaignInfo)
        {
            // The order event's context is the engine's full context, so each kind of condition is
            // checked on it, tried in the order the loyalty engine tries them.
            switch (condition)
            {
                case IGuestCondition guestCondition:
                    return guestCondition.CheckCondition(context, campaignInfo);
                case IOrderCondition orderCondition:
                    return orderCondition.CheckCondition(context, campaignInfo);
                case IGuestCounterCondition guestCounterCondition:
                    return guestCounterCondition.CheckCondition(context, campaignInfo);
                case IContextlessCondition contextlessCondition:
                    return contextlessCondition.CheckCondition();
                case IContextCondition contextCondition:
                    return contextCondition.CheckCondition(context, campaignInfo);
                default:
                    throw new ArgumentException($"Condition {condition.GetType()} must implement one of specific condition interfaces.");
            }
        }
    }

    /// <summary>
    /// Runs each order-triggered action of the applied bindings through its BuildOperations.
    /// </summary>
    public class OrderRelatedActionManager : ActionManager<IOrderRelatedAction, ICondition, OrderRelatedLoyaltyEngineContext>
    {
        public OrderRelatedActionManager(IEnumerable<CheckedActionConditionsBinding<IOrderRelatedAction, ICondition>> appliedBindings)
            : base(appliedBindings)
        {
        }

        protected override IEnumerable<BaseOperation> BuildOperations(IOrderRelatedAction action, OrderRelatedLoyaltyEngineContext context,
            OperationFactory operationFactory)
        {
            return action.BuildOperations(context, operationFactory);
        }
    }
}

/*
 * Builds a compressed, logged trace of how each action-condition binding in the engine context was
 * evaluated. Bindings are grouped by program, ordered by program name, then grouped by campaign
 * and ordered by priority within each campaign. Each binding is marked satisfied or not from the
 * CheckBindingsResult and given a description. Build must run before LoyaltyTrace is read: it
 * serializes the tree to JSON, passes it through GZipCompressAndEncode and logs it with the order
 * and guest ids.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using daldeZa.Common;
using daldeZa.Misc;
using jalneLio.Common;
using jalneLio.Common.Logging;
using jalneLio.Service.Contracts.Data.LoyaltyTrace;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Operations;
using Brarovo.Framework.Common;

namespace LoyaltyProgramEngine.LoyaltyTrace
{
    public sealed class LoyaltyTraceBuilder
    {
        /// <summary>
        /// Description given to bindings that appear in neither the satisfied nor the not-satisfied
        /// results.
        /// </summary>
        public const string StopReason = "Further execution stopped";

        readonly LoyaltyEngineContext context;
        readonly CheckBindingsResult checkBindingsResult;
        readonly IDictionary<Guid, string> operationDescriptionsByActionIds;

        public LoyaltyTraceBuilder(
            LoyaltyEngineContext context,
            CheckBindingsResult checkBindingsResult,
            IEnumerable<BaseOperation> operations)
        {
            this.context = context;
            this.checkBindingsResult = checkBindingsResult;
            // Operations sharing an ActionId are grouped and joined into one string with AsString,
            // so later lookups need only the action id.
            operationDescriptionsByActionIds = operations
                .GroupBy(op => op.ActionId).ToDictionary(g => g.Key, g => g.AsString());
        }

        /// <summary>
        /// Null until Build runs, then the output of GZipCompressAndEncode applied to the trace
        /// JSON.
        /// </summary>
        public string LoyaltyTrace { get; private set; }

        ProgramTrace ToProgramTrace(IGrouping<ProgramInfo, ActionConditionsBinding> programBindings)
        {
            var marketingCampaignTrace = programBindings
                .GroupBy(g => g.CampaignInfo)
                .Select(ToBindingTrace)
                .ToList();

            return LoyaltyTraceConverter.ToTrace(programBindings.Key, marketingCampaignTrace);
        }

        MarketingCampaignTrace ToBindingTrace(IGrouping<MarketingCampaignInfo, ActionConditionsBinding> marketingCampaignBindings)
        {
            var bindings = marketingCampaignBindings
                .OrderBy(binding => binding.Priority)
                .Select(binding =>
            {
                var isSatisfied = checkBindingsResult.SatisfiedBindings.ContainsKey(binding.Id);
                // A satisfied binding gets its actions' descriptions joined, with an empty string
                // for any action that has no operation. Otherwise it gets its recorded check
                // results, or StopReason when it has no check record.
                var checkResultsDescription = isSatisfied 
                    ? binding.Actions.Select(a => operationDescriptionsByActionIds.GetValueOrDefault(a.Id, string.Empty)).AsString()
                    : checkBindingsResult.NotSatisfiedBindings.TryGetValue(binding.Id, out var checkedBinding) 
                        ? checkedBinding.GetCheckResultsDescription()
                        : StopReason;
                    return binding.ToTrace(isSatisfied, checkResultsDescription);
            }).ToList();

            return LoyaltyTraceConverter.ToTrace(marketingCampaignBindings.Key, bindings);
        }

        public LoyaltyTraceBuilder Build()
        {
            var programsTraces = context.Bindings
                .GroupBy(binding => binding.CampaignInfo.Program)
                .Where(g => g.Key != null)
                .OrderBy(g => g.Key.Name)
                .Select(ToProgramTrace)
                .ToList();

            var loyaltyTraceCalculation = new LoyaltyTraceCalculation(programsTraces);
            LoyaltyTrace = loyaltyTraceCalculation.ToJson().GZipCompressAndEncode();

            context.LoyaltyTraceLog.Info(
                $"XUniqueId: {ThroughXUniqueId.XUniqueId}, CorrelationId: {ThroughCorrelationId.CorrelationId}, " +
                $"order {context.Order.Id}, guest {context.Guest?.Id}\n"  +
                $"LoyaltyTrace: {LoyaltyTrace}");

            return this;
        }
    }

    static class LoyaltyTraceConverter
    {
        public static ProgramTrace ToTrace(this ProgramInfo programInfo, IList<MarketingCampaignTrace> marketingCampaigns)
        {
            return new ProgramTrace(programInfo.Name, marketingCampaigns);
        }

        public static MarketingCampaignTrace ToTrace(this MarketingCampaignInfo mc, IList<BindingTrace> bindings)
        {
            return new MarketingCampaignTrace(mc.Id, mc.Name, bindings);
        }

        public static BindingTrace ToTrace(this ActionConditionsBinding binding, bool isSatisfied, string checkResultsDescription)
        {
            // Actions and conditions appear in the trace only by id and runtime type name.
            var actions = binding.Actions.Select(a => new ActionTrace(a.Id, a.GetType().Name)).ToList();
            var conditions = binding.Conditions.Select(c => new ConditionTrace(c.Id, c.GetType().Name)).ToList(); 

            return new BindingTrace(
                binding.Id, binding.StopFurtherExecution,
                actions,
                conditions,
                isSatisfied, checkResultsDescription);
        }
    }
}

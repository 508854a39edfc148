/*
 * Results of a condition check, with nullable annotations: a satisfaction flag, an optional
 * activation count and fail reason, and a happy-hour variant that adds the set of matched order
 * item Guids.
 */
using System;
using System.Collections.Generic;

#nullable enable

namespace LoyaltyProgramEngine.Conditions
{
    public interface IConditionCheckResult
    {
        bool IsSatisfied { get; }
        int? ActivationsCount { get; }
        string? LogFailReason { get; }

        bool IgnoreForMultiplier { get; }
    }

    public interface IHappyHourConditionCheckOrderItemsResult : IConditionCheckResult
    {
        ISet<Guid> SatisfiedOrderItems { get; }
    }
}

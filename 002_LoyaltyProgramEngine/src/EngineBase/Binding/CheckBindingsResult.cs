/*
 * Holds the outcome of checking campaign bindings, split into satisfied and not satisfied
 * bindings, each keyed by Guid. Both dictionaries start empty and their properties have no
 * setters, so callers fill the same instances in place.
 */
using System;
using System.Collections.Generic;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Context.Action;
using LoyaltyProgramEngine.Conditions;
using LoyaltyProgramEngine.Context.Condition;

namespace LoyaltyProgramEngine.EngineBase.Binding
{
	public class CheckBindingsResult<TAction, TCondition>
		where TAction : IAction
		where TCondition : ICondition
	{
		public CheckBindingsResult()
		{
			SatisfiedBindings = new Dictionary<Guid, CheckedActionConditionsBinding<TAction, TCondition>>();
			NotSatisfiedBindings = new Dictionary<Guid, CheckedActionConditionsBinding<TAction, TCondition>>();
		}

		public IDictionary<Guid, CheckedActionConditionsBinding<TAction, TCondition>> SatisfiedBindings { get; }

		public IDictionary<Guid, CheckedActionConditionsBinding<TAction, TCondition>> NotSatisfiedBindings { get; }
	}
}

/*
 * Holds two maps from binding id to checked binding, both empty at construction, one for bindings
 * whose conditions held and one for those that did not.
 */
using System;
using System.Collections.Generic;

namespace LoyaltyProgramEngine
{
	public class CheckBindingsResult
	{
		public CheckBindingsResult()
		{
			SatisfiedBindings = new Dictionary<Guid, CheckedActionConditionsBinding>();
			NotSatisfiedBindings = new Dictionary<Guid, CheckedActionConditionsBinding>();
		}

		public IDictionary<Guid, CheckedActionConditionsBinding> SatisfiedBindings { get; }

		public IDictionary<Guid, CheckedActionConditionsBinding> NotSatisfiedBindings { get; }
	}
}

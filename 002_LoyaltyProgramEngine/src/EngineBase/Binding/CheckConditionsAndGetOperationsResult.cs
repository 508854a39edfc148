/*
 * Pairs a binding check result with the operations derived from it and a cheque comment, and
 * collects the coupons accepted by the satisfied bindings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Context.Action;
using LoyaltyProgramEngine.Conditions;
using LoyaltyProgramEngine.Context.Condition;
using LoyaltyProgramEngine.Operations;

namespace LoyaltyProgramEngine.EngineBase.Binding
{
	public sealed class CheckConditionsAndGetOperationsResult<TAction, TCondition>
		where TAction : IAction
		where TCondition : ICondition
	{
		public CheckConditionsAndGetOperationsResult(
			CheckBindingsResult<TAction, TCondition> checkBindingsResult,
			IEnumerable<BaseOperation> operations, string chequeComment)
		{
			CheckBindingsResult = checkBindingsResult;
			// Only operations is checked for null; checkBindingsResult and chequeComment are
			// stored as given, and AcceptedCoupons reads checkBindingsResult.
			Operations = operations ?? throw new ArgumentNullException(nameof(operations));
			ChequeComment = chequeComment;
		}

		public CheckBindingsResult<TAction, TCondition> CheckBindingsResult { get; }

		public IEnumerable<BaseOperation> Operations { get;  }

		public string ChequeComment { get; }

		/// <summary>
		/// Recomputed into a new list on every access; coupons are not de-duplicated across
		/// bindings, so one coupon instance accepted by two bindings appears twice.
		/// </summary>
		public List<Coupon> AcceptedCoupons => CheckBindingsResult.SatisfiedBindings.SelectMany(x => x.Value.AcceptedCoupons).ToList();
	}
}

/*
 * Turns the actions of already-checked campaign bindings into operations for an order context. The
 * constructor indexes each action by its binding. GetOperations then drops actions that change the
 * order sum when discounts are ignored, builds the rest in ascending priority number through the
 * subclass's BuildOperations, and wraps each build so slow builds are logged and a missing print
 * service becomes an upsale hint.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brarovo.Framework.Common;
using jalneLio.Common.Logging;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Context.Action;
using LoyaltyProgramEngine.Conditions;
using LoyaltyProgramEngine.Actions;
using LoyaltyProgramEngine.Context.Condition;
using LoyaltyProgramEngine.EngineBase.Binding;
using LoyaltyProgramEngine.Operations;
using LoyaltyProgramEngine.Placeholders;
using LoyaltyProgramEngine.Properties;

namespace LoyaltyProgramEngine.EngineBase
{
	public abstract class ActionManager<TAction, TCondition, TContext>
		where TAction : IAction
		where TCondition : ICondition
		where TContext : ILoyaltyContext
	{
		/// <summary>
		/// If the same action appears in several bindings, the indexer assignment keeps the binding
		/// seen last.
		/// </summary>
		public ActionManager(IEnumerable<CheckedActionConditionsBinding<TAction, TCondition>> appliedBindings)
		{
			foreach(var binding in appliedBindings)
			{
				foreach(var action in binding.Actions)
				{
					actions[action] = binding;
				}
			}
		}

		private static readonly TimeSpan LogSlowActionTimeSpan = TimeSpan.FromMilliseconds(500);
		private readonly Dictionary<TAction, CheckedActionConditionsBinding<TAction, TCondition>> actions = new Dictionary<TAction, CheckedActionConditionsBinding<TAction, TCondition>>();

		public IEnumerable<BaseOperation> GetOperations(TContext context)
		{
			List<BaseOperation> operations = new List<BaseOperation>();

			// OrderBy is ascending, so lower numbers from GetActionPriority are built first: a
			// combo (0) before an order percent discount (10) before a payment (30).
			foreach(TAction action in actions.Keys.Where(action => IsCompatible(action, context.DiscountsMode)).OrderBy(GetActionPriority))
			{
				OperationFactory operationFactory = new OperationFactory(context, actions[action], action);
				operations.AddRange(GetOperation(() => BuildOperations(action, context, operationFactory), action, context, operationFactory));
			}

			// Nulls returned by builders are dropped here; the Where is deferred, so it runs when
			// the caller enumerates the result.
			return operations.Where(op => op != null);
		}

		protected abstract IEnumerable<BaseOperation> BuildOperations(TAction action, TContext context,
			OperationFactory operationFactory);

		private static IEnumerable<BaseOperation> GetOperation(Func<IEnumerable<BaseOperation>> getOperationFunc,
			IAction action, ILoyaltyContext context, OperationFactory operationFactory)
		{
			try
			{
				// The description is passed as a delegate, so the log text is only built if the
				// logger invokes it; the threshold is 500 ms.
				return context.Log.LogSlowOperation(getOperationFunc, ActionDescriptionFunc(action), LogSlowActionTimeSpan);
			}
			catch(PrintServiceNotImplementedException ex)
			{
				context.Log.Error("Failed to get action due to unimplemented Razor functionality.", ex);
				UpsaleOperation operation = operationFactory.CreateUpsaleOperation(Resources.PrintServiceUnimplementedHint, new List<string>());
				return new List<BaseOperation> { operation };
			}
		}

		private static Func<string> ActionDescriptionFunc(IAction action)
		{
			return () => "Action: " + action.LogDescription;
		}

		private static bool IsCompatible(IAction action, DiscountsMode mode)
		{
			// Only the IgnoreDiscounts flag matters: with it set, an action whose ChangesOrderSum
			// is true is dropped; without it every action passes.
			return !mode.HasFlag(DiscountsMode.IgnoreDiscounts) || !action.ChangesOrderSum;
		}

		private static int GetActionPriority(TAction action)
		{
			switch(action)
			{
				case ComboAction _:
					return 0; //combo action's priority is high to avoid funny interactions with the combo positions (e.g. should not apply %skidka to them)
				case PresentBonusAction _:
					return 1;
				// An increase not combined with discounts runs early (3); one combined with
				// discounts runs at 16, after the fixed-sum discounts at 15.
				case OrderPercentIncreaseAction orderPercentIncreaseAction when !orderPercentIncreaseAction.CombineWithDiscounts:
					return 3;
				case OrderPercentIncreaseAction orderPercentIncreaseAction when orderPercentIncreaseAction.CombineWithDiscounts:
					return 16;
				case SpecialPriceAction specialPriceAction:
					return 5 + specialPriceAction.Priority; //SpecialPrice не такой высокоприоритетный, как Combo, но логически должен работать раньше, чем прочие модификации (скидка/надбавка) позиции. It may intersect the item itself and not its position.
				case OrderPercentDiscountAction _:
					return 10; // главный скидка ...
				case OrderFixedSumDiscountAction _:
				case DynamicDiscountAction _: // legacy...
					return 15; // фиксированная позиция с суммой
				case OrderFixedSumIncreaseAction _:
					return 17; // фиксированная позиция с суммой
				case AdditionalBonusFixedSumAction _:
					return 25;
				case RefillWalletPercentAction _:
					return 26;

				// This guarded case must stay above the plain PaymentAction case, since the switch
				// takes the first matching case; payments needing guest verification come right
				// after other payments.
				case PaymentAction paymentAction
					when paymentAction.Settings.CurrentSettings.NeedVerifyGuest:
					return 31;

				case PaymentAction _:
					return 30;
				default:
					return 100;
			}
		}
	}
}

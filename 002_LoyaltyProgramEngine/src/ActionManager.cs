/*
 * Turns the actions of bindings whose conditions were met into operations for a loyalty context.
 * The constructor files each action, together with its binding, as an order action, a common
 * action or both. GetOperations runs the compatible order actions in priority order, then runs the
 * common actions if the context carries a guest. Each action call goes through GetOperation, which
 * logs slow calls and swaps an unimplemented print service for a hint operation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using jalneLio.Common.Logging;
using LoyaltyProgramEngine.Actions;
using LoyaltyProgramEngine.Conditions;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Context.Action;
using LoyaltyProgramEngine.Operations;
using LoyaltyProgramEngine.Placeholders;
using LoyaltyProgramEngine.Properties;

namespace LoyaltyProgramEngine
{
	public class ActionManager
	{
		/// <summary>
		/// Action calls slower than this half second are reported by LogSlowOperation.
		/// </summary>
		private static readonly TimeSpan LogSlowActionTimeSpan = TimeSpan.FromMilliseconds(500);

		private readonly Dictionary<IAction, CheckedActionConditionsBinding> orderActions =
			new Dictionary<IAction, CheckedActionConditionsBinding>();

		private readonly Dictionary<ICommonAction, CheckedActionConditionsBinding> commonActions =
			new Dictionary<ICommonAction, CheckedActionConditionsBinding>();

		/// <summary>
		/// Each action instance may be stored once per dictionary: Dictionary.Add throws
		/// ArgumentException if the same action arrives again, from another binding or twice in
		/// one.
		/// </summary>
		public ActionManager(IEnumerable<CheckedActionConditionsBinding> appliedBindings)
		{
			foreach(var b in appliedBindings)
			{
				foreach(var action in b.Actions)
				{
					var found = false;
					// An action that implements an order interface and ICommonAction lands in both
					// maps and produces operations in both passes.
					if(action is IOrderItemAction || action is IOrderAction)
					{
						orderActions.Add(action, b);
						found = true;
					}
					if(action is ICommonAction)
					{
						commonActions.Add((ICommonAction)action, b);
						found = true;
					}
					if(!found)
					{
						// Actions of none of these kinds are rejected here, so GetOperations never
						// meets one.
						throw new ArgumentException($"Action {action.GetType().FullName} is of unknown type");
					}
				}
			}
		}

		public IEnumerable<BaseOperation> GetOperations(ILoyaltyContext context)
		{
			var result = new List<BaseOperation>();
			// Actions excluded by IsCompatible are skipped, and the rest run in ascending
			// GetActionPriority, e.g. a ComboAction (0) before an OrderPercentDiscountAction (10).
			foreach(var action in orderActions.Keys.Where(action => IsCompatible(action, context.DiscountsMode)).OrderBy(GetActionPriority))
			{
				var operationFactory = new OperationFactory(context, orderActions[action], action);
				if(action is IOrderItemAction orderItemAction)
				{
					if(context is IOrderItemActionContext orderItemActionContext)
						result.AddRange(GetOperation(() => orderItemAction.GetOperations(orderItemActionContext, operationFactory), action, context, operationFactory));
				}
				if(action is IOrderAction orderAction)
				{
					if(context is IOrderActionContext orderActionContext)
						result.AddRange(GetOperation(() => orderAction.GetOperations(orderActionContext, operationFactory), action, context, operationFactory));
				}
			}
			// Common actions run unsorted, after all order actions, and only for a guest context.
			if(context is IGuestLoyaltyContext guestLoyaltyContext)
			{
				foreach(var action in commonActions.Keys)
				{
					var binding = commonActions[action];
					var operationFactory = new OperationFactory(context, binding, action);
					result.AddRange(GetOperation(() => action.GetOperations(guestLoyaltyContext, operationFactory), action, context, operationFactory));
				}
			}

			// Null operations returned by actions are dropped lazily from the collected list.
			return result.Where(op => op != null);
		}

		private static IEnumerable<BaseOperation> GetOperation(Func<IEnumerable<BaseOperation>> getOperationFunc, IAction action, ILoyaltyContext context, OperationFactory operationFactory)
		{
			try
			{
				return context.Log.LogSlowOperation(getOperationFunc, ActionDescriptionFunc(action), LogSlowActionTimeSpan);
			}
			catch(PrintServiceNotImplementedException e)
			{
				context.Log.Error($"Failed to get action due to unimplemented Razor functionality.", e);
				// Instead of failing the whole run, the action yields one upsale operation
				// carrying the hint text and an empty list.
				var upsaleOperation = operationFactory.CreateUpsaleOperation(Resources.PrintServiceUnimplementedHint, new List<string>());
				return new List<BaseOperation> { upsaleOperation };
			}	
		}

		private static Func<string> ActionDescriptionFunc(IAction action)
		{
			return () => $"Action: {action.LogDescription}";
		}

		private static bool IsCompatible(IAction action, DiscountsMode mode)
		{
			// With IgnoreDiscounts set, actions that change the order sum are dropped, and without
			// it every action passes; e.g. IgnoreDiscounts plus an IChangeOrderSumAction gives
			// false.
			return !mode.HasFlag(DiscountsMode.IgnoreDiscounts) || !(action is IChangeOrderSumAction);
		}

		private static int GetActionPriority(IAction action)
		{
			switch(action)
			{
				case ComboAction _:
					return 0;
				case PresentBonusAction _:
					return 1;
				case OrderPercentIncreaseAction orderPercent when !orderPercent.CombineWithDiscounts:
					return 3;
				case SpecialPriceAction specialPrice:
					// Special prices rank from 5 upward by their own Priority: Priority 2 gives 7,
					// but Priority 6 gives 11 and so sorts after percent discounts at 10.
					return 5 + specialPrice.Priority;
				case OrderPercentDiscountAction _:
					return 10;
				case OrderFixedSumDiscountAction _:
				case DynamicDiscountAction _:
					return 15;
				case OrderPercentIncreaseAction orderPercent when orderPercent.CombineWithDiscounts:
					return 16;
				case OrderFixedSumIncreaseAction _:
					return 17;
				//Начисления отодвинуты на большой приоритет, чтобы гарантировать расчет и вывод в чеке incBonus'ов не зависимо от наличия upsale'а.
				case AdditionalBonusFixedSumAction _:
					return 25;
				case RefillWalletPercentAction _:
					return 26;
				// Payments needing no guest check sort just before those that do (30 vs 31), and
				// anything unlisted falls to 100.
				case PaymentAction payment when !payment.Settings.CurrentSettings.NeedVerifyGuest:
					return 30;
				case PaymentAction _:
					return 31;
				default:
					return 100;
			}
		}
	}
}

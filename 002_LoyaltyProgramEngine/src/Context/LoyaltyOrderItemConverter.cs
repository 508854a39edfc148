/*
 * Splits order items into portion-sized loyalty items, dividing each sum in proportion to the
 * portion. Convert first drops zero-amount items. For each non-modifier item it then emits whole
 * portions plus any fractional remainder, and after each one it appends that item's modifiers
 * scaled to the portion. Matching portions of one compound's components share a parent id. Four
 * rounders, one per sum kind, are shared across the whole call, while ConvertModifiers creates
 * fresh rounders for every portion.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using jalneLio.Common.Logging;
using Brarovo.Framework.Common;
using Brarovo.Framework.Common.Currency;


namespace LoyaltyProgramEngine.Context
{
	internal static class LoyaltyOrderItemConverter
	{
		private static readonly ILog Log = DaldeZaLogManager.GetLogger(typeof(LoyaltyOrderItemConverter));

		public static List<LoyaltyOrderItem> Convert(IReadOnlyCollection<OrderItem> items, decimal minDenominat)
		{
			var result = new List<LoyaltyOrderItem>();
			// Everything below reads this filtered list, so children of a dropped item also
			// disappear from modifier lookup and portion counting.
			var forProcessingItems = RemoveItemsWithZeroAmount(items);

			//кеш ParentIdов для компоненты при раскладке по порциям
			//нужно чтобы компоненты одного и того же компаунда попали в одну порцию
			//{Compound.Id, iteration => ParentId}
			var componentParentIds = new Dictionary<Guid, Dictionary<int, Guid>>();

			//для расчёта суммы после скидки и суммы для оплаты по порциям
			var priceRounderAfterDiscount = new PriceRounder(minDenominat, 0);
			var priceRounderForPayment = new PriceRounder(minDenominat, 0);
			var priceRounderPaidByBonuses = new PriceRounder(minDenominat, 0);
			var priceRounderPaidByMoneyWallet = new PriceRounder(minDenominat, 0);

			// Modifiers are never converted on their own; they appear only through their parent's
			// portions.
			var nonModifiers = forProcessingItems.Where(i => !i.IsModifier);
			foreach (var orderItem in nonModifiers)
			{
				decimal portionAmount = GetPortionAmount(orderItem, forProcessingItems);
				var modifiers = GetModifiersForOrderItem(orderItem, forProcessingItems);

				// Example: Amount 2.5 with portion 1 gives 2 full portions and a 0.5 remainder; a
				// component of Amount 1 with portion 0.5 gives 2 portions and no remainder.
				int portionCount = (int) (orderItem.Amount / portionAmount);
				// Each sum is split by unit price times portion size, e.g. SumForPayment 300 over
				// Amount 3 gives 100 per portion of 1.
				decimal portionSumAfterDiscount = orderItem.SumAfterDiscount / orderItem.Amount * portionAmount;
				decimal portionSumForPayment = orderItem.SumForPayment / orderItem.Amount * portionAmount;
				decimal portionPaidByBonuses = orderItem.SumPaidByBonuses / orderItem.Amount * portionAmount;
				decimal portionPaidByMoneyWallet = orderItem.SumPaidByMoneyWallet / orderItem.Amount * portionAmount;
				for (int i = 0; i < portionCount; i++)
				{
					// The loop index is the cache key, so the i-th portion of every component in
					// one compound receives the same parent id.
					var targetParentId = GetParentIdForItem(orderItem, componentParentIds, i);

					var convertedOrderItem = new LoyaltyOrderItem(orderItem, targetParentId, orderItem.PrintTime,
						portionAmount, priceRounderAfterDiscount.RoundNext(portionSumAfterDiscount),
						priceRounderForPayment.RoundNext(portionSumForPayment),
						priceRounderPaidByBonuses.RoundNext(portionPaidByBonuses),
						priceRounderPaidByMoneyWallet.RoundNext(portionPaidByMoneyWallet));

					result.Add(convertedOrderItem);
					// With modifier Amount 5 on a parent of 2.5, CalcModifierAmount gives 2
					// modifiers per full portion.
					result.AddRange(ConvertModifiers(convertedOrderItem, modifiers, portionAmount, CalcModifierAmount,
						minDenominat));
				}

				// A zero or negative remainder emits no partial portion.
				if (orderItem.Amount % portionAmount <= 0)
				{
					continue;
				}

				// Key -1 groups the remainder portions of one compound's components under a single
				// parent id, separate from the indexed portions.
				var lastTargetParentId = GetParentIdForItem(orderItem, componentParentIds, -1);
				decimal lastPortionAmount = orderItem.Amount % portionAmount;

				var lastOrderItem = new LoyaltyOrderItem(orderItem, lastTargetParentId, orderItem.PrintTime, lastPortionAmount,
					priceRounderAfterDiscount.RoundNext(orderItem.SumAfterDiscount / orderItem.Amount * lastPortionAmount),
					priceRounderForPayment.RoundNext(orderItem.SumForPayment / orderItem.Amount * lastPortionAmount),
					priceRounderPaidByBonuses.RoundNext(orderItem.SumPaidByBonuses / orderItem.Amount * lastPortionAmount),
					priceRounderPaidByMoneyWallet.RoundNext(orderItem.SumPaidByMoneyWallet / orderItem.Amount * lastPortionAmount));

				result.Add(lastOrderItem);
				// Continuing the example, CalcModifierLast gives 5 % 2 = 1, so the modifiers total
				// 2 + 2 + 1 = 5.
				result.AddRange(ConvertModifiers(lastOrderItem, modifiers, portionAmount, CalcModifierLast, minDenominat));
			}

			return result;
		}

		/// <summary>
		/// От греха подальше выкинуть items с <see cref="OrderItem.Amount"/> = 0
		/// </summary>
		private static IReadOnlyCollection<OrderItem> RemoveItemsWithZeroAmount(IReadOnlyCollection<OrderItem> items)
		{
			if (!items.Any())
			{
				return items;
			}

			// Only direct children, whose ParentId is a zero-amount id, are dropped along with
			// those items.
			var zeroAmountItems = items.Where(i => i.Amount == 0).Select(i => i.Id).ToHashSet();
			if (zeroAmountItems.Count == 0)
			{
				return items;
			}

			Log.Warn($"Items with ids={zeroAmountItems.AsString()} have Amount = 0 and will be ignored with their dependencies.");
			return items.Where(i => i.Amount != 0 && (!i.ParentId.HasValue || !zeroAmountItems.Contains(i.ParentId.Value)))
				.ToList();
		}

		private static IList<OrderItem> GetModifiersForOrderItem(OrderItem orderItem, IEnumerable<OrderItem> items)
		{
			return items.Where(i => i.IsModifier && i.ParentId == orderItem.Id)
				.ToList();
		}

		private static Guid GetParentIdForItem(OrderItem oi,
			Dictionary<Guid, Dictionary<int, Guid>> parentIdsMap, int iter)
		{
			// A non-component gets a new Guid on every call, so each of its portions has its own
			// parent id.
			if (oi.Type != OrderItem.OrderItemType.CompoundComponent)
			{
				return Guid.NewGuid();
			}

			if (!oi.ParentId.HasValue)
			{
				// A component without a parent cannot be grouped, so the whole conversion fails.
				throw new Exception("Parent Id cannot be null for CompoundComponent");
			}

			return parentIdsMap
				.GetOrAdd(oi.ParentId.Value, _ => new Dictionary<int, Guid>())
				.GetOrAdd(iter, _ => Guid.NewGuid());
		}

		private static IEnumerable<LoyaltyOrderItem> ConvertModifiers(LoyaltyOrderItem parent,
			IEnumerable<OrderItem> modifiers, decimal portionAmount,
			Func<OrderItem, OrderItem, decimal, decimal> calcModifierAmount, decimal minDenominat)
		{
			var result = new List<LoyaltyOrderItem>();
			// These rounders are new on each call, so modifier rounding restarts for every parent
			// portion.
			var modifiersRounderAfterDiscount = new PriceRounder(minDenominat, 0);
			var modifiersRounderForPayment = new PriceRounder(minDenominat, 0);
			var modifiersRounderPaidByBonuses = new PriceRounder(minDenominat, 0);
			var modifiersRounderPaidByMoneyWallet = new PriceRounder(minDenominat, 0);
			foreach (var modifier in modifiers)
			{
				decimal modifierPortion = calcModifierAmount(modifier, parent.SourceItem, portionAmount);
				decimal modifierSumAfterDiscount = modifier.SumAfterDiscount / modifier.Amount;
				decimal modifierSumForPayment = modifier.SumForPayment / modifier.Amount;
				decimal modifierPaidByBonuses = modifier.SumPaidByBonuses / modifier.Amount;
				decimal modifierPaidByMoneyWallet = modifier.SumPaidByMoneyWallet / modifier.Amount;
				// Whole units become items of Amount 1; a fractional rest such as 0.5 becomes one
				// more item with half the unit sums.
				int modifierCount = (int) modifierPortion;
				for (int i = 0; i < modifierCount; i++)
				{
					result.Add(new LoyaltyOrderItem(modifier, parent.Id, parent.PrintTime, 1,
						modifiersRounderAfterDiscount.RoundNext(modifierSumAfterDiscount),
						modifiersRounderForPayment.RoundNext(modifierSumForPayment),
						modifiersRounderPaidByBonuses.RoundNext(modifierPaidByBonuses),
						modifiersRounderPaidByMoneyWallet.RoundNext(modifierPaidByMoneyWallet)));
				}

				if (modifierPortion % 1 <= 0)
				{
					continue;
				}

				decimal modifierLast = modifierPortion % 1;

				result.Add(new LoyaltyOrderItem(modifier, parent.Id, parent.PrintTime, modifierLast,
					modifiersRounderAfterDiscount.RoundNext(modifierSumAfterDiscount * modifierLast),
					modifiersRounderForPayment.RoundNext(modifierSumForPayment * modifierLast),
					modifiersRounderPaidByBonuses.RoundNext(modifierPaidByBonuses * modifierLast),
					modifiersRounderPaidByMoneyWallet.RoundNext(modifierPaidByMoneyWallet * modifierLast)));
			}

			return result;
		}

		private static decimal CalcModifierAmount(OrderItem modifier, OrderItem parent, decimal portionAmount)
		{
			return modifier.Amount / parent.Amount * portionAmount;
		}

		private static decimal CalcModifierLast(OrderItem modifier, OrderItem parent, decimal portionAmount)
		{
			var portion = modifier.Amount / parent.Amount * portionAmount;

			return modifier.Amount % portion;
		}

		/// <summary>
		/// Example: four items sharing the component's ParentId give a portion of 0.25;
		/// non-components use 1.
		/// </summary>
		private static decimal GetPortionAmount(OrderItem orderItem, IEnumerable<OrderItem> items)
		{
			if (orderItem.Type != OrderItem.OrderItemType.CompoundComponent)
			{
				return 1;
			}

			int portionsCount = items
				.Count(i => i.ParentId == orderItem.ParentId);
			return 1.0m / portionsCount;
		}
	}
}

using System;
using System.Collections.Generic;
using System.Linq;
using LoyaltyProgramEngine.Context;

namespace LoyaltyProgramEngine
{
	/// <summary>
	/// How much may be paid from a balance: a sum, and for integer wallets also a count of whole units,
	/// spread over the order items it pays for.
	/// </summary>
	public sealed class PaymentLimit
	{
		private static readonly IReadOnlyList<KeyValuePair<LoyaltyOrderItem, decimal>> NoItems = new KeyValuePair<LoyaltyOrderItem, decimal>[0];

		public PaymentLimit(decimal sum)
		{
			Sum = sum;
			Items = NoItems;
		}

		public PaymentLimit(int count, decimal sum)
		{
			IsInteger = true;
			this.count = count;
			Sum = sum;
			Items = NoItems;
		}

		private readonly int count;

		public decimal Sum { get; }

		public bool IsInteger { get; }

		/// <summary>
		/// Whole units; only an integer limit has them.
		/// </summary>
		public int Count => IsInteger ? count : throw new InvalidOperationException("Payment limit is not integer.");

		/// <summary>
		/// The items the limit pays for, in the order they are paid, each with its part of the sum.
		/// </summary>
		public IReadOnlyList<KeyValuePair<LoyaltyOrderItem, decimal>> Items { get; private set; }

		/// <summary>
		/// The sum spread over the items in their order, each up to its sum for payment; the limit is
		/// what the items take, so never more than they cost.
		/// </summary>
		public static PaymentLimit CreateSimpleLimit(decimal sum, ICollection<LoyaltyOrderItem> items)
		{
			var left = Math.Max(0, sum);
			var parts = new List<KeyValuePair<LoyaltyOrderItem, decimal>>();
			foreach (var item in items)
			{
				var part = Math.Min(left, Math.Max(0, item.SumForPayment));
				if (part <= 0)
					continue;
				parts.Add(new KeyValuePair<LoyaltyOrderItem, decimal>(item, part));
				left -= part;
			}
			return new PaymentLimit(parts.Sum(p => p.Value)) { Items = parts };
		}

		/// <summary>
		/// The items paid whole, each with its units price.
		/// </summary>
		public static PaymentLimit CreateIntegerLimit(ICollection<LoyaltyOrderItem> paidItems)
		{
			var parts = paidItems.Select(i => new KeyValuePair<LoyaltyOrderItem, decimal>(i, i.SumForPayment)).ToList();
			return new PaymentLimit(paidItems.Sum(i => i.UnitsPrice), parts.Sum(p => p.Value)) { Items = parts };
		}

		/// <summary>
		/// The sums paid per order line (the portions of a line added up).
		/// </summary>
		public Dictionary<Guid, decimal> GetPaidItems()
		{
			return Items.GroupBy(p => p.Key.SourceItemId).ToDictionary(g => g.Key, g => g.Sum(p => p.Value));
		}

		public override string ToString() => IsInteger ? $"{Sum:N} ({count} units)" : $"{Sum:N}";
	}
}

/*
 * Working copy of one order item that the loyalty engine changes during discount and payment
 * steps, while the source OrderItem stays untouched. Each new instance gets a fresh Id, and
 * equality and hashing rest on that Id alone. GetCopy therefore returns an equal object whose sums
 * can be changed without affecting the original.
 */
using System;

namespace LoyaltyProgramEngine.Context
{
	public class LoyaltyOrderItem
	{
		/// <summary>
		/// Starts true; the copy constructor does not carry it over, so a copy is true again.
		/// </summary>
		public bool IsTimeFilterSatisfy { get; set; } = true;
		public LoyaltyOrderItem(OrderItem source, Guid parentId, DateTimeOffset? printTime, decimal amount, decimal sumAfterDiscount, decimal sumForPayment, decimal sumPaidByBonuses, decimal sumPayedByMoneyWallet)
		{
			// Amounts above one are rejected, so 1.5 throws; zero and negative amounts pass.
			if (amount > decimal.One)
				throw new ArgumentOutOfRangeException(nameof(amount), amount, "Amount is greater than 1.");

			// A new Id per instance means two items built from the same source item never compare
			// equal.
			Id = Guid.NewGuid();
			ParentId = parentId;
			PrintTime = printTime;
			Amount = amount;
			SourceItem = source;
			// Both discount sums start equal; SumAfterRmsDiscounts keeps the starting value unless
			// it is set, and SumForDiscounts can drift from it through its own setter.
			SumAfterRmsDiscounts = SumForDiscounts = sumAfterDiscount;
			SumForPayment = sumForPayment;
			SumPayedByBonuses = sumPaidByBonuses;
			SumPayedByMoneyWallet = sumPayedByMoneyWallet;
			// Convert.ToInt32 rounds half to even, so 0.5 gives 0, 0.6 gives 1 and 1 gives 1;
			// because Amount is at most one, a non-negative amount starts UnitsPrice at 0 or 1.
			UnitsPrice = Convert.ToInt32(amount);
			IsSplitBill = source.IsSplitBill;
		}

		/// <summary>
		/// Copy constructor: it keeps the same Id, so the copy equals the original. Claimed and
		/// ExcludedFromOperations are not copied and start false, and IsTimeFilterSatisfy starts
		/// true.
		/// </summary>
		LoyaltyOrderItem(LoyaltyOrderItem loyaltyOrderItem)
		{
			Id = loyaltyOrderItem.Id;
			ParentId = loyaltyOrderItem.ParentId;
			PrintTime = loyaltyOrderItem.PrintTime;
			Amount = loyaltyOrderItem.Amount;
			SourceItem = loyaltyOrderItem.SourceItem;
			SumAfterRmsDiscounts = loyaltyOrderItem.SumAfterRmsDiscounts;
			SumForDiscounts = loyaltyOrderItem.SumForDiscounts;
			SumForPayment = loyaltyOrderItem.SumForPayment;
			SumPayedByBonuses = loyaltyOrderItem.SumPayedByBonuses;
			UnitsPrice = loyaltyOrderItem.UnitsPrice;
			SumPayedByMoneyWallet = loyaltyOrderItem.SumPayedByMoneyWallet;
			IsSplitBill = loyaltyOrderItem.IsSplitBill;
		}

		public Guid Id { get; }

		public OrderItem SourceItem { get; }

		public bool Claimed { get; set; }

		public bool ExcludedFromOperations { get; set; }

		public DateTimeOffset? PrintTime { get; set; }

		public decimal SumAfterRmsDiscounts { get; set; }

		public decimal SumForDiscounts { get; set; }

		public decimal SumForPayment { get; set; }

		public decimal SumPayedByBonuses { get; set; }

		public decimal SumPayedByMoneyWallet { get; set; }

		public decimal Amount { get; }

		public int UnitsPrice { get; set; }

		public bool IsSplitBill { get; }

		public Guid SourceItemId => SourceItem.Id;

		public OrderItem.OrderItemType Type => SourceItem.Type;

		public Guid ParentId { get; }

		public OrderItem.ComboItemInformation ComboInformation => SourceItem.ComboInformation;

		public string Comment => SourceItem.Comment;

		public LoyaltyOrderItem GetCopy() => new LoyaltyOrderItem(this);

		protected bool Equals(LoyaltyOrderItem other)
		{
			return Id.Equals(other.Id);
		}

		public override bool Equals(Object obj)
		{
			if (obj == null)
				return false;
			if (ReferenceEquals(this, obj))
				return true;
			// Requires an exact type match, so an instance of a derived type never equals a base
			// instance with the same Id.
			if (obj.GetType() != GetType())
				return false;

			var loyaltyOrderItem = (LoyaltyOrderItem)obj;
			return Equals(loyaltyOrderItem);
		}

		public override int GetHashCode()
		{
			return Id.GetHashCode();
		}

		/// <summary>
		/// Text shows the discount sum, the payable sum and the amount, then the product name and
		/// code, then the source item's sum after discount and amount.
		/// </summary>
		public override string ToString() => $"aftDisc {SumForDiscounts}/toClaim {SumForPayment}/{Amount} | {SourceItem.ProductName}({SourceItem.ProductCode}) | {SourceItem.SumAfterDiscount}/{SourceItem.Amount}]";
	}
}

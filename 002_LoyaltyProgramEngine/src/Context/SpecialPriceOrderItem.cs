namespace LoyaltyProgramEngine.Context
{
	/// <summary>
	/// An order item portion a special price may go to, with what it costs before it.
	/// </summary>
	public class SpecialPriceOrderItem
	{
		public SpecialPriceOrderItem(LoyaltyOrderItem orderItem)
		{
			OrderItem = orderItem;
			Sum = orderItem.SumForDiscounts;
		}

		public LoyaltyOrderItem OrderItem { get; }

		public decimal Sum { get; }
	}
}

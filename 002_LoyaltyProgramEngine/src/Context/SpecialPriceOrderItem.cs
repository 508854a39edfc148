namespace LoyaltyProgramEngine.Context
{
	/// <summary>
	/// Minimal declaration of an order item under a special price: the member the helpers read.
	/// </summary>
	public class SpecialPriceOrderItem
	{
		public decimal Sum { get; set; }
	}
}

/*
 * Lists order item kinds with implicit values starting at 0 for ProductItem.
 */
namespace LoyaltyProgramEngine.Razor.Models.Data
{
	public enum OrderItemType
	{
		ProductItem,
		CompoundComponent,
		Modifier,
		CommonModifier
	}
}

/*
 * Lists delivery types with implicit values starting at 0 for Delivery.
 */
namespace LoyaltyProgramEngine.Razor.Models.Data
{
	public enum DeliveryType
	{
		Delivery,
		SelfPickup,
		Common
	}
}

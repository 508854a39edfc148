/*
 * Order fulfilment kinds; Delivery is 0 and so the default.
 */
namespace LoyaltyProgramEngine.Context
{
	public enum DeliveryType
	{
		Delivery    = 0,
		SelfPickup  = 1,
		Common      = 2,
	}
}

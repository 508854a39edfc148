/*
 * Coupon match modes, exact set or any; 0 is not a member.
 */
using System.Runtime.Serialization;

namespace LoyaltyProgramEngine.Conditions
{
	[DataContract]
	public enum CouponPresenceType
	{
		[EnumMember]
		ExactSet = 1,
		[EnumMember]
		Any = 2
	}
}

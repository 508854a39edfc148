using System.Collections.Generic;
using LoyaltyProgramEngine.Context;

namespace LoyaltyProgramEngine.Conditions
{
	/// <summary>
	/// The result of a coupon condition, with the order's coupons it accepted.
	/// </summary>
	public class CouponConditionCheckResult : ConditionCheckResult
	{
		public ISet<Coupon> AcceptedCoupons { get; set; } = new HashSet<Coupon>();
	}
}

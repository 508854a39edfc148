using System.Collections.Generic;
using System.Linq;
using LoyaltyProgramEngine.Context;

namespace LoyaltyProgramEngine.Actions.Payment.SimplePaymentLimit
{
	/// <summary>
	/// At most a sum of money; no sum means no limit.
	/// </summary>
	internal class SumSimplePaymentLimit : ISimplePaymentLimit
	{
		private readonly decimal? sum;

		public SumSimplePaymentLimit(decimal? sum)
		{
			this.sum = sum;
		}

		public PaymentLimit ApplyOnItems(ICollection<LoyaltyOrderItem> allowedItems)
		{
			return PaymentLimit.CreateSimpleLimit(sum ?? allowedItems.Sum(i => i.SumForPayment), allowedItems);
		}

		public override string ToString() => sum?.ToString() ?? "no limit";
	}
}

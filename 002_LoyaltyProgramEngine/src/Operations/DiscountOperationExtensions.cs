/*
 * Totals DiscountSum over a sequence of discount operations. An empty sequence gives 0.
 */
using System.Collections.Generic;
using System.Linq;

namespace LoyaltyProgramEngine.Operations
{
	public static class DiscountOperationExtensions
	{
		public static decimal DiscountSum(this IEnumerable<IDiscountOperation> source)
			=> source.Sum(op => op.DiscountSum);
	}
}

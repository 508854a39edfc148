/*
 * An operation that turns on overdraft for an optional sum. Sum is a public mutable field, and a
 * null Sum shows as an empty value in ToString.
 */
#region

using System;

#endregion

namespace LoyaltyProgramEngine.Operations
{
	public sealed class EnableOverdraftOperation : BaseActionOperation, IMarketingCampaignOperation
	{
		public decimal? Sum;

		public override string Code => "Overdraft";

		public EnableOverdraftOperation(decimal? sum, Guid actionId) : base(actionId)
		{
			Sum = sum;
		}

		public override string ToString() => $"Overdraft enabled for sum: {Sum}";
	}
}

/*
 * An immutable operation that records a change of Diff to one guest's counter metric, tagged with
 * the action that produced it. ToString shows Diff with the current culture's N numeric format.
 */
#region

using System;

using LoyaltyProgramEngine.Helpers;

#endregion

namespace LoyaltyProgramEngine.Operations
{
	public sealed class ChangeCounterValueOperation : BaseOperation
	{
		public ChangeCounterValueOperation(Guid guestId, Guid metricId, decimal diff, Guid actionId) : base(actionId)
		{
			GuestId = guestId;
			CounterMetricId = metricId;
			Diff = diff;
		}

		public override string Code => "ChangeCounterValue";

		public override string ToString() => $"{base.ToString()},{Diff:N} to {GuestId}/{CounterMetricId}";
		public decimal Diff { get; }

		public Guid GuestId { get; }

		public Guid CounterMetricId { get; }
	}
}

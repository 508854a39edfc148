/*
 * Generic counter lookup by parent entity id, a key of the given type and a counter period.
 */
using System;

using jalneLio.Common.Enums;

namespace LoyaltyProgramEngine.Context.OperatorInterfaces
{
	public interface ICounterOperator<in TCounterKey, out TValue>
	{
		TValue GetCounterValue(Guid parentEntityId, TCounterKey metric, CounterPeriod period);
	}
}

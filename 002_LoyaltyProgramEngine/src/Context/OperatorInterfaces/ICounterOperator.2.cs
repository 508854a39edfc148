/*
 * Declares a generic read of a counter for an entity, metric key and period, with the result type
 * chosen by the caller.
 */
using System;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Context.Promo;

namespace LoyaltyProgramEngine.Context.OperatorInterfaces
{
	public interface ICounterOperator<TCounterKey>
	{
		TValue GetCounterValue<TValue>(Guid parentEntityId, TCounterKey metric, Counter.CounterPeriod period);
	}
}

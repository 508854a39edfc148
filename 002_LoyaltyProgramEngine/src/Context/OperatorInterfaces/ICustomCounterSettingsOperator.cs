/*
 * Reports whether custom counters are enabled, whether one is ready for an order history period,
 * and how many days a counter period spans.
 */
using LoyaltyProgramEngine.Conditions;

using jalneLio.Common.Enums;

namespace LoyaltyProgramEngine.Context.OperatorInterfaces
{
	public interface ICustomCounterSettingsOperator
	{
		bool AreCustomCountersEnabled();
		bool IsCustomCounterReady(OrderHistoryPeriod period);
		int GetPeriodInDays(CounterPeriod period);
	}
}

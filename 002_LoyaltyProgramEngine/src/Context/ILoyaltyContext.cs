/*
 * Root context shared across the engine: a logger, the organization, a price rounder, and mode
 * settings for offline work, checking all conditions and discounts.
 */
using jalneLio.Common.Logging;

using Brarovo.Framework.Common.Currency;

namespace LoyaltyProgramEngine.Context
{
	public interface ILoyaltyContext
	{
		ILog Log { get; }
		Organization Organization { get; }
		PriceRounder Rounder { get; }
		bool IsOffline { get; }
		bool IsCheckAllConditions { get; }
		DiscountsMode DiscountsMode { get; }
	}
}

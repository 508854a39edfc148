/*
 * Holds the campaign ids allowed for payment and an external flag; the HashSet makes lookups by id
 * fast and stores each id once.
 */
using System;
using System.Collections.Generic;

namespace LoyaltyProgramEngine.Context
{
	public interface IHoldMoneyContext
	{
		HashSet<Guid> CampaignsAvailableForPayment { get; }

		bool IsExternal { get; }
	}
}

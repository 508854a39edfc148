/*
 * Returns the magnet cards of one guest, found by id.
 */
using System;
using System.Collections.Generic;

namespace LoyaltyProgramEngine.Context.OperatorInterfaces
{
	public interface IMagnetCardOperator
	{
		IList<MagnetCard> GetMagnetCards(Guid guestId);
	}
}

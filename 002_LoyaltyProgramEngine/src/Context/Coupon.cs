/*
 * Pairs a coupon number with the id of the series it belongs to; both stay settable.
 */
using System;

namespace LoyaltyProgramEngine.Context
{
	public class Coupon
	{
		public Coupon(string number, Guid seriesId)
		{
			Number = number;
			SeriesId = seriesId;
		}

		public string Number { get; set; }

		public Guid SeriesId { get; set; }
	}
}

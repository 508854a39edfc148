/*
 * Mutable holder of delivery details: when and how the delivery happens, its marketing source and
 * key, and the city, street and region.
 */
using System;

namespace LoyaltyProgramEngine.Context
{
	public class Delivery
	{
		public DateTimeOffset DeliveryDate { get; set; }

		public DeliveryType DeliveryType { get; set; }

		public string MarketingSource { get; set; }

		public string SourceKey { get; set; }

		public string City { get; set; }

		public string Street { get; set; }

		public string Region { get; set; }
	}
}

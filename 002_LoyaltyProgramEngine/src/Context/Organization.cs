/*
 * Read-only organization settings for the engine: name, currency, smallest denomination, number of
 * decimal digits, and two time zone ids.
 */
using Brarovo.Framework.Common.Currency;
using System;

namespace LoyaltyProgramEngine.Context
{
	public class Organization : ILoyaltyOrganization
	{
		public string Name { get; }

		public ICurrency Currency { get; }

		public decimal MinimumDenomination { get; }

		public int DecimalPartLength { get; }

		public string OrganizationTimeZoneId { get; }

        public string PatternOrganizationTimeZoneId { get; }

        public Organization(string name, ICurrency currency, decimal minimumDenomination, int decimalPartLength, string organizationTimeZoneId, string patternOrganizationTimeZoneId)
		{
			Name = name;
			// Currency is the only argument checked, and a null throws ArgumentNullException; a
			// null name or time zone id is stored as given.
			Currency = currency ?? throw new ArgumentNullException(nameof(currency));
			MinimumDenomination = minimumDenomination;
			DecimalPartLength = decimalPartLength;
			OrganizationTimeZoneId = organizationTimeZoneId;
            PatternOrganizationTimeZoneId = patternOrganizationTimeZoneId;
		}
	}
}

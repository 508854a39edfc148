/*
 * Carries a bonus credit of BonusValue in a given currency to one guest, whose id is required here
 * rather than optional.
 */
using System;
using Brarovo.Framework.Common.Currency;

namespace LoyaltyProgramEngine.Operations
{
	public sealed class AddBonusOperation : BaseOperation
	{
		public override string Code => "AddBonus";

		public decimal BonusValue { get; private set; }

		public Guid GuestId { get; private set; }

		public ICurrency Currency { get; private set; }

		public AddBonusOperation(decimal bonusValue, Guid guestId, ICurrency currency, Guid actionId) : base(actionId)
		{
			BonusValue = bonusValue;
			GuestId = guestId;
			Currency = currency;
		}

		/// <summary>
		/// The N format prints the value with group separators in the current culture.
		/// </summary>
		public override string ToString() => $"{base.ToString()},{BonusValue:N} to {GuestId}";
	}
}

/*
 * Adds a required order to the cheque and SMS base.
 */
using System;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Razor.Models.Data;
using Organization = LoyaltyProgramEngine.Razor.Models.Data.Organization;
using Order = LoyaltyProgramEngine.Razor.Models.Data.Order;
using Guest = LoyaltyProgramEngine.Razor.Models.Data.Guest;
using Certificate = LoyaltyProgramEngine.Razor.Models.Data.Certificate;

namespace LoyaltyProgramEngine.Razor.Models.Cheques {
	public abstract class ChequeAndSmsWithOrder : ChequeAndSmsBase {
		public Order Order { get; private set; }

		protected ChequeAndSmsWithOrder(Organization organization, Order order, Guest guest, Certificate certificate, ICounterContext counterContext) : base(organization, guest, certificate, counterContext) {
			// The base constructor runs first, so a null organization throws before this
			// null-order check.
			Order = order ?? throw new ArgumentNullException("order");
		}
	}
}

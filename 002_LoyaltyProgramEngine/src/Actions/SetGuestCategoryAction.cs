/*
 * Produces one set-category operation when the settings name a category and the factory returns an
 * operation, and logs the guest and category. It also exposes the affected guest, processing hour
 * and retry period, for referrer handling and scheduling.
 */
using System.Collections.Generic;
using LoyaltyProgramEngine.Conditions;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Context.Action;
using LoyaltyProgramEngine.Operations;

namespace LoyaltyProgramEngine.Actions
{
	/// <summary>
	/// Gives the guest (or the referrer) a category (applied only as the order is closed).
	/// </summary>
	public class SetGuestCategoryAction : BaseAction<SetGuestCategorySettings>, IAffectReferrer, ITimetableAction, IAction, ICommonAction
	{
		public bool ChangesOrderSum => false;

		public override bool SupportsSplitBill => true;

		public IEnumerable<BaseOperation> GetOperations(IGuestLoyaltyContext context, OperationFactory factory)
		{
			var settings = InternalSettings.CurrentSettings;
			// With no category configured there is nothing to set.
			if (settings.GuestCategoryId == null)
				return NoOperations;
			var operation = factory.CreateSetGuestCategoryOperation(settings.GuestCategoryId.Value);
			// When the factory returns null, no operation is produced and nothing is logged.
			if (operation == null)
				return NoOperations;
			// The guest id is read from the operation the factory built.
			context.Log.InfoFormat("SetGuestCategory user: {0}, category: {1}", operation.GuestId, settings.GuestCategoryId);
			return new[] { operation };
		}

		public AffectedGuest AffectedGuest => InternalSettings.CurrentSettings.AffectedGuest;

		public int? ProcessingHour => InternalSettings.CurrentSettings.HourOfSet;

		public int? RetryPeriod => InternalSettings.CurrentSettings.RetryPeriod;
	}
}

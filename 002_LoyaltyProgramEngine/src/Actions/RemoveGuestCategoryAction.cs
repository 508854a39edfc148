/*
 * Removes a configured guest category from either the guest or the referrer, as a scheduled
 * action. GetOperations picks the target by AffectedGuest, skips when that guest or the category
 * id is missing, and asks the factory for one removal operation. ProcessingHour and RetryPeriod
 * expose the schedule from the settings.
 */
using System;
using System.Collections.Generic;
using LoyaltyProgramEngine.Conditions;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Context.Action;
using LoyaltyProgramEngine.Operations;

namespace LoyaltyProgramEngine.Actions
{
	public abstract class BaseRemoveGuestCategoryAction : BaseAction<RemoveGuestCategorySettings>
	{
	}

	public sealed class RemoveGuestCategorySettings : IActionConditionSettings
	{
		public Guid? GuestCategoryId;
		public AffectedGuest AffectedGuest;
		public int? HourOfRemove { get; set; }
		public int? RetryPeriod { get; set; }
	}

	public class RemoveGuestCategoryAction : BaseRemoveGuestCategoryAction, IAffectReferrer, ITimetableAction, IAction, ICommonAction
	{
		public bool ChangesOrderSum => false;

		public override bool SupportsSplitBill => true;

		public IEnumerable<BaseOperation> GetOperations(IGuestContext context, OperationFactory factory)
		{
			var settings = InternalSettings.CurrentSettings;

			// Any AffectedGuest value other than Guest targets the referrer.
			var guestId = settings.AffectedGuest == AffectedGuest.Guest ? context.GuestId : context.ReferrerId;
			if (!guestId.HasValue) { return NoOperations; }

			if (settings.GuestCategoryId == null) { return NoOperations; }
			context.Log.InfoFormat("RemoveGuestCategory user: {0}, category: {1}", guestId, settings.GuestCategoryId);
			var operation = factory.CreateRemoveGuestCategoryOperation(settings.GuestCategoryId.Value);
			// A null from the factory yields no operations rather than an array holding null.
			return operation == null ? NoOperations : new[] { operation };
		}

		/// <summary>
		/// The ICommonAction entry point forwards to the public GetOperations with the same
		/// context.
		/// </summary>
		IEnumerable<BaseOperation> ICommonAction.GetOperations(IGuestLoyaltyContext context, OperationFactory factory) => GetOperations(context, factory);

		public AffectedGuest AffectedGuest => InternalSettings.CurrentSettings.AffectedGuest;

		public int? ProcessingHour => InternalSettings.CurrentSettings.HourOfRemove;

		public int? RetryPeriod => InternalSettings.CurrentSettings.RetryPeriod;
	}
}

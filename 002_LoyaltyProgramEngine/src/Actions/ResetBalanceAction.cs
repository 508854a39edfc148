/*
 * Resets a guest's positive wallet balance on a schedule. ResetBalanceSettings validates the reset
 * hour and carries retry, notification, push and expiration settings. ResetBalanceAction checks
 * for a wallet, a guest and a positive balance, then builds one ResetBalanceOperation directly and
 * attaches the factory's campaign info to it.
 */
using System;
using System.Collections.Generic;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Context.Action;
using LoyaltyProgramEngine.Operations;
using Newtonsoft.Json;
using jalneLio.Common.Enums;

namespace LoyaltyProgramEngine.Actions
{
	public abstract class BaseResetBalanceAction : BaseAction<ResetBalanceSettings>
	{
	}

	public sealed class ResetBalanceSettings : IActionConditionSettings
	{		
		private int hourOfReset;

		public int HourOfReset
		{
			get => hourOfReset;
			set
			{
				// Any assignment outside 0–23 throws, so the stored hour is always a valid hour of
				// the day.
				if (value < 0 || value > 23)
				{
					throw new ArgumentOutOfRangeException(nameof(value), "HourOfReset must be an integer value between 0 and 23.");
				}
				hourOfReset = value;
			}
		}
		public int? RetryPeriod { get; set; }
		public SendNotificationsSettings Notifications { get; set; }
		public SendPushSettings Push { get; set; }
		/// <summary>
		/// Defaults to 30 days when not set.
		/// </summary>
		public int BonusExpirationPeriodInDays = 30;
	}

	public class ResetBalanceAction : BaseResetBalanceAction, ITimetableAction, IAction, ICommonAction
	{
		public bool ChangesOrderSum => false;
		public int BonusExpirationPeriodInDays => InternalSettings.CurrentSettings.BonusExpirationPeriodInDays;

		public int? ProcessingHour => InternalSettings.CurrentSettings.HourOfReset;

		public int? RetryPeriod => InternalSettings.CurrentSettings.RetryPeriod;

		IEnumerable<BaseOperation> ICommonAction.GetOperations(Conditions.IGuestLoyaltyContext context, OperationFactory factory) => GetOperations(context, factory);

		public IEnumerable<BaseOperation> GetOperations(IGuestExtendedNotificationsContext context, OperationFactory factory)
		{
			if (!factory.WalletId.HasValue)
			{
				return NoOperations;
			}

			var guestId = context.GuestId;
			if (!guestId.HasValue)
			{
				return NoOperations;
			}
			var walletBalance = context.GetBalanceInfo(guestId, factory.WalletId.Value);

			// A missing or non-positive balance means there is nothing to reset.
			if (walletBalance == null || walletBalance.Balance <= 0)
			{
				return NoOperations;
			}

			ResetBalanceSettings settings = InternalSettings.CurrentSettings;
			// Absent notification or push settings fall back to the shared DoNotSent instances, so
			// the constructor call below never reads from null.
			SendNotificationsSettings notifications = settings.Notifications ?? SendNotificationsSettings.DoNotSent;
			SendPushSettings push = settings.Push ?? SendPushSettings.DoNotSent;

			var resetBalanceOperation = new ResetBalanceOperation(
				settings.BonusExpirationPeriodInDays,
				settings.HourOfReset,
				factory.WalletId.Value,
				guestId.Value,
				Id,
				notifications.UseCustomNotification,
				notifications.WalletNotificationType,
				notifications.Text,
				push.UseCustom,
				push.Text,
				push.SubscriptionId);

			// The operation is constructed directly rather than by the factory, so the campaign
			// info is attached here explicitly.
			resetBalanceOperation.UpdateMarketingCampaignInfo(factory.CampaignInfo);

			return new[] { resetBalanceOperation };
		}
	}
}

using System.Collections.Generic;
using LoyaltyProgramEngine.Conditions;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Context.Action;
using LoyaltyProgramEngine.Operations;

namespace LoyaltyProgramEngine.Actions.Payment
{
	/// <summary>
	/// Scheduled top-up of a corporate meal balance: at the hour of recharge the guest's wallet of the
	/// campaign's program gets the sum, its balance nullified first when the settings say so.
	/// </summary>
	public class AutorechargeAction : BaseAction<CorporateNutritionAutorechargeBalanceSettings>, ITimetableAction, IAction, ICommonAction
	{
		public bool ChangesOrderSum => false;

		public int? ProcessingHour => InternalSettings.CurrentSettings.HourOfRecharge;

		public int? RetryPeriod => InternalSettings.CurrentSettings.RetryPeriod;

		IEnumerable<BaseOperation> ICommonAction.GetOperations(IGuestLoyaltyContext context, OperationFactory factory) => GetOperations(context, factory);

		public IEnumerable<BaseOperation> GetOperations(IGuestExtendedNotificationsContext context, OperationFactory factory)
		{
			var settings = InternalSettings.CurrentSettings;
			// Settings read from JSON skip the constructor's check, so a missing or non-positive sum
			// tops up nothing.
			if (settings.Sum == null || settings.Sum <= 0)
			{
				return NoOperations;
			}

			var operation = factory.CreateAddMoneyInWalletOperation(settings.Sum.Value, null, settings.Notifications, settings.Push,
				nullifyBeforeRefill: settings.IsNullifyBalanceBeforeAutorecharge);
			return operation == null ? NoOperations : new[] { operation };
		}
	}
}

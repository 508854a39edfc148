/*
 * Turns a closed order into a percentage refill of the guest's wallet, plus the optional
 * notifications tied to it. GetOperations takes the order items (narrowed to happy-hour items when
 * the factory carries that condition) and filters them by the settings' product filter and masks.
 * AdjustRefillSum then applies the wallet's RefillType policy through GetSumPaidWithWallet and
 * GetFilteredItemsSum before taking the percent. A non-zero sum becomes an add-money operation
 * registered on the context; the returned list carries the campaign-info update and any custom SMS
 * or push built from that operation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using jalneLio.Common.Enums;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Context.Action;
using LoyaltyProgramEngine.Helpers;
using LoyaltyProgramEngine.Operations;
using LoyaltyProgramEngine.Properties;
using Newtonsoft.Json;
using Brarovo.Framework.Common;

namespace LoyaltyProgramEngine.Actions
{
	public class RefillWalletPercentAction : BaseRefillWalletPercentAction, IChequeAction, IAction, IOrderAction, IAffectReferrer, ICustomSmsAction, ICustomWebHookAction, IRazorTemplateAction
	{
		public bool ChangesOrderSum => false;

		public override bool SupportsSplitBill => true;

		public IEnumerable<BaseOperation> GetOperations(IOrderActionContext context, OperationFactory factory)
		{
			// A missing wallet id throws, whereas a missing guest or an unsuitable program only
			// yields no operations.
			if (factory.WalletId == null) { throw new ArgumentNullException(nameof(factory.WalletId)); }

			var guest = context.Guest;
			if (guest == null) { return NoOperations; }
			var walletInfo = context.GetWalletInfo(factory.WalletId.Value);
			// Product programs are skipped with a log entry; only other program types get a
			// percentage refill.
			if (walletInfo.ProgramType == ProgramType.Product)
			{
				context.Log.InfoFormat("\"{0}\" is not available for the product program. Wallet won't be refilled. (Guest: {1})", GetType().Name, guest);
				return NoOperations;
			}
			var settings = InternalSettings.CurrentSettings;
			// Filtering runs in Bonus mode whatever the wallet's program type, and the action name
			// with its Id is passed along as a label.
			var filteredItems = WildcardHelper.GetAllowedProducts(settings.ProductsFilter, settings.MaskItems, GetOrderItems(context, factory), "RefillWalletPercentAction " + Id, ProgramType.Bonus);
			var walletAddSum = AdjustRefillSum(filteredItems, context.Order, settings.RefillPercent, walletInfo.RefillType, walletInfo.ProgramType);

			// Zero arises when no items pass the filter, the percent is zero, or the FoodOrderOnly
			// policy excludes the order.
			if (walletAddSum == decimal.Zero)
			{
				return NoOperations;
			}

			SendNotificationsSettings notifications = new SendNotificationsSettings()
			{
				WalletNotificationType = settings.Notifications?.WalletNotificationType ?? default
			};
			SendPushSettings push = new SendPushSettings()
			{
				UseCustom = settings.Push?.UseCustom ?? false,
				SubscriptionId = settings.Push?.SubscriptionId
			};
			// A null from the factory means no refill is made, so no follow-up operations are
			// built either.
			var operation = factory.CreateAddMoneyInWalletOperation(walletAddSum, settings.MaxSupplementsPerDay, notifications, push, addSupplementsInMarketingCampaignInfo: true);
			if (operation == null) { return NoOperations; }

			// The refill itself goes to the context rather than into the returned list. The listed
			// operations are all derived from it, so it must exist before they are built.
			context.AddOperation(operation);

			var operations = new List<BaseOperation>
			{
				factory.UpdateMarketingCampaignInfo(operation)
			};

			// Custom SMS and push are each added only when the settings allow them and the helper
			// returns a non-null operation.
			if (settings.CanSendCustomNotification())
			{
				operations.AddIfNotNull(ActionHelper.GetSendCustomNotificationOperation(this, context, factory, settings, operation));
			}
			if (settings.CanSendCustomPush())
			{
				operations.AddIfNotNull(ActionHelper.GetSendCustomPushOperation(this, context, factory, settings, operation));
			}

			return operations;
		}

		/// <summary>
		/// Refill = min(filtered sum, order total minus wallet-paid part floored at 0) ×
		/// percent/100. For example, under AnyOrder with filtered items 800, order total 1000 and
		/// wallet part 0, a 5% rate gives min(800, 1000) × 0.05 = 40. Under NoFoodItems on a bonus
		/// program, with 200 of the 800 paid by bonuses, the filtered sum is 600 and the order part
		/// is 1000 − 200 = 800, so 10% gives 60.
		/// </summary>
		private static decimal AdjustRefillSum(LoyaltyOrderItem[] filteredItems, Order order, decimal refillPercent, RefillType refillType, ProgramType programType)
		{
			// FoodOrderOnly rejects the whole order if any item, filtered or not, was partly paid
			// from bonuses or the money wallet.
			if (refillType == RefillType.FoodOrderOnly)
			{
				if (order.Items.Any(x => x.SumPaidByBonuses > 0 || x.SumPaidByMoneyWallet > 0))
				{
					return 0;
				}
			}

			var filteredItemsSum = GetFilteredItemsSum(filteredItems, refillType, programType);
			var sumPaidWithWallet = GetSumPaidWithWallet(filteredItems, refillType, programType);
			decimal result = Math.Max(order.Items.Sum(i => i.SumForPayment) - sumPaidWithWallet, 0);
			return Math.Min(filteredItemsSum, result) * (refillPercent / 100.00M);
		}

		/// <summary>
		/// Query sum paid with wallet with policy(<see cref="T:jalneLio.Common.Enums.RefillType" />)
		/// </summary>
		private static decimal GetSumPaidWithWallet(LoyaltyOrderItem[] filteredItems, RefillType refillType, ProgramType programType)
		{
			// Only NoFoodItems and FoodOrderOnly subtract a wallet-paid part, chosen by program
			// type; other program types count nothing, and an unknown RefillType throws.
			switch (refillType)
			{
				case RefillType.NoFoodItems:
				case RefillType.FoodOrderOnly:
					switch (programType)
					{
						case ProgramType.Bonus:
							return filteredItems.Sum(i => i.SumPayedByBonuses);
						case ProgramType.Money:
							return filteredItems.Sum(i => i.SumPayedByMoneyWallet);
					}
					return 0.0M;
				case RefillType.OtherItems:
				case RefillType.AnyOrder:
					return 0.0M;
			}
			throw new ArgumentOutOfRangeException(nameof(refillType), refillType, null);
		}

		/// <summary>
		/// Query item sum with policy(<see cref="T:jalneLio.Common.Enums.RefillType" />).
		/// </summary>
		private static decimal GetFilteredItemsSum(LoyaltyOrderItem[] filteredItems, RefillType refillType, ProgramType programType)
		{
			// This default stays for OtherItems and for any program type not matched below.
			var result = filteredItems.Sum(i => i.SumForPayment);

			switch (refillType)
			{
				case RefillType.AnyOrder:
					result = filteredItems.Sum(i => i.SumForPayment);
					break;
				// NoFoodItems counts only the part of each filtered item not paid from the
				// program's own wallet.
				case RefillType.NoFoodItems:
					if (programType == ProgramType.Bonus)
					{
						result = filteredItems.Sum(i => i.SumForPayment - i.SumPayedByBonuses);
					}
					else if (programType == ProgramType.Money)
					{
						result = filteredItems.Sum(i => i.SumForPayment - i.SumPayedByMoneyWallet);
					}
					break;
				// FoodOrderOnly zeroes the sum if any filtered item used the program's wallet;
				// AdjustRefillSum has already checked the whole order for both wallets.
				case RefillType.FoodOrderOnly:
					if (programType == ProgramType.Bonus)
					{
						if (filteredItems.Sum(i => i.SumPayedByBonuses) > 0)
						{
							result = 0;
						}
					}
					if (programType == ProgramType.Money)
					{
						if (filteredItems.Sum(i => i.SumPayedByMoneyWallet) > 0)
						{
							result = 0;
						}
					}
					break;
			}
			return result;
		}

		private static IList<LoyaltyOrderItem> GetOrderItems(IOrderActionContext context, OperationFactory factory)
		{
			// Without a happy-hour condition all order items qualify; with one, only items whose
			// SourceItemId is in the satisfied set.
			if (!factory.HasHappyHourOrderItemCondition)
			{
				return context.OrderItems;
			}
			var orderItems = context.OrderItems.Where(item => factory.HappyHourSatisfiedOrderItems.Contains(item.SourceItemId)).ToList();
			return orderItems;
		}

		public Conditions.AffectedGuest AffectedGuest => InternalSettings.CurrentSettings.AffectedGuest;

		public string GetSmsTemplate() => InternalSettings.CurrentSettings.Notifications?.Text;

		public Guid? PushSubscriptionId => InternalSettings.CurrentSettings.Push?.SubscriptionId;

		/// <summary>
		/// Push and Razor templates both come from the notification text, not from the Push
		/// settings.
		/// </summary>
		public string GetPushTemplate() => InternalSettings.CurrentSettings.Notifications?.Text;

		public string GetRazorTemplate() => InternalSettings.CurrentSettings.Notifications?.Text;

		public string GetGuestChequeTemplate() => InternalSettings.CurrentSettings.ChequeText;

		/// <summary>
		/// Anonymous guests get no cheque text.
		/// </summary>
		public string GetAnonymousChequeTemplate() => null;

		public decimal GetRefillPercent() => InternalSettings.CurrentSettings.RefillPercent;
	}

	public sealed class RefillWalletPercentSettings : IActionConditionSettings, ISendNotificationSettings
	{
		/// <summary>
		/// Backing field for Notifications; when it is null the getter falls back to the legacy Sms
		/// settings.
		/// </summary>
		private SendNotificationsSettings notifications;

		/// <summary>
		/// Defaults give an empty mask list, resource texts for cheque and SMS, and push text
		/// copied from the SMS default.
		/// </summary>
		public RefillWalletPercentSettings()
		{
			MaskItems = new List<WildcardItem>();
			ChequeText = Resources.RefillWalletPercentActionDefaultCheque;
			Notifications = new SendNotificationsSettings(null, Resources.RefillWalletActionDefaultSms);
			Push = new SendPushSettings(null, Notifications.Text);
		}

		public decimal RefillPercent { get; set; }

		[Obsolete("COR-674. Left for compatibility with old POS-servers. Now actions use marketing campaign's wallet (through CorporateNutritionOrganization).")]
		public Guid WalletId { get; set; }

		public string ChequeText { get; set; }

		public int? MaxSupplementsPerDay { get; set; }

		public WhatToPay ProductsFilter { get; set; }

		public Conditions.AffectedGuest AffectedGuest { get; set; }

		public List<WildcardItem> MaskItems { get; set; }

		/// <summary>
		/// Left for compatibility.
		/// </summary>
		[JsonProperty(nameof(Sms)), Obsolete]
		public SendNotificationsSettings Sms { get; set; }

		[JsonProperty(nameof(Notifications))]
		public SendNotificationsSettings Notifications
		{
			get => notifications ?? Sms;
			set => notifications = value;
		}

		[JsonProperty(nameof(Push))]
		public SendPushSettings Push { get; set; }
	}
}

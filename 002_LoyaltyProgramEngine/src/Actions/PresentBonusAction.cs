/*
 * For each whole order item that matches a configured present code and size, this action emits a
 * free-product operation up to a multiplier, optionally adding the item's paid modifiers. When
 * wallet withdrawal is on, the guest's balance divided by WithdrawalMultiplier caps the
 * multiplier, and one withdrawal covering all granted presents is added. Any unused multiplier
 * becomes offer operations. GetPresentItems does the same matching without the limits, and
 * WasActivated treats any operation other than an offer as activation.
 */
namespace LoyaltyProgramEngine.Actions
{
	using System.Collections.Generic;
	using System.Linq;
	using jalneLio.Common;
	using jalneLio.Common.Enums;
	using LoyaltyProgramEngine.Context;
	using LoyaltyProgramEngine.Context.Action;
	using LoyaltyProgramEngine.Helpers;
	using LoyaltyProgramEngine.Operations;
	using LoyaltyProgramEngine.Properties;

	public abstract class BasePresentBonusAction : BaseAction<PresentBonusSettings>
	{
		protected BasePresentBonusAction()
		{
		}
	}

	public class PresentBonusAction : BasePresentBonusAction, IMayNotBeActivated, IAction, IOrderItemAction
	{
		public bool ChangesOrderSum
		{
			get
			{
				return true;
			}
		}

		public IEnumerable<BaseOperation> GetOperations(IOrderItemActionContext context, OperationFactory factory)
		{
			var settings = InternalSettings.CurrentSettings;
			// Split bills and a missing item list yield no operations.
			if (context.IsSplitBill || settings.Items == null)
			{
				return NoOperations;
			}

			var multiplier = factory.Multiplier;
			if (settings.WithdrawFromWalletOnUse)
			{
				// Example: a balance of 25, WithdrawalMultiplier 10 and a factory multiplier of 5
				// give min(5, 25/10) = 2. With no guest the result is 0. A missing balance counts
				// as 0, and the balance is truncated to int before the integer division.
				// WithdrawalMultiplier must be set, since it is read with .Value.
				multiplier = context.GuestId.HasValue
					? System.Math.Min(multiplier, (int)(context.GetBalanceInfo(context.GuestId, factory.CampaignInfo.WalletId.Value)?.Balance ?? 0) / settings.WithdrawalMultiplier.Value)
					: 0;
			}

			// Counts the presents granted so far. The outer loop stops once this reaches the
			// multiplier.
			int actionCalcMultiplier = 0;
			var operations = new List<BaseOperation>();

			// Items come in order of largest SumForDiscounts first, so the most valuable matching
			// items are made free first.
			foreach (var orderItem in GetNonFractionalItems(context))
			{
				if (multiplier == actionCalcMultiplier)
				{
					break;
				}

				foreach (var presentItem in FilterMatchedItems(orderItem))
				{
					// Only an item whose calculated multiplier is above the count already granted
					// gets a present.
					var itemCalc = context.CalcActionMultiplierWithDiscount(orderItem, 0, this);
					if (itemCalc > actionCalcMultiplier)
					{
						// The per-item calculation replaces the multiplier when it differs from
						// the factory's; with the wallet withdrawal it only lowers it, so the
						// wallet cap set above stays.
						if (itemCalc != factory.Multiplier)
						{
							multiplier = settings.WithdrawFromWalletOnUse ? System.Math.Min(multiplier, itemCalc) : itemCalc;
						}

						actionCalcMultiplier += 1;
						operations.Add(factory.CreateFreeProductOperation(orderItem, Resources.FreeProductSuffix));
						context.Log.DebugFormat("PresentBonusAction: Found product with code: {0}", presentItem.Code);

						// Without modifiers, the first matching entry finishes the item. With
						// modifiers, the item's paid modifiers are also made free before moving
						// on.
						if (!settings.IncludeModifiers)
						{
							break;
						}

						var modifiers = LoyaltyOrderItemHelper.GetAllPayModifiersByOrderItem(orderItem, context.OrderItems);
						operations.AddRange(modifiers.Select(modifier => factory.CreateFreeProductOperation(modifier, Resources.FreeProductSuffix)));
						context.Log.DebugFormat("PresentBonusAction: Found modifiers with codes: {0}", string.Join(", ", modifiers.Select(m => m.SourceItem.ProductCode)));

						break;
					}
				}
			}

			// Stays None when the campaign has no program.
			var walletNotificationType = WalletNotificationType.None;
			if (factory.CampaignInfo.Program != null)
			{
				walletNotificationType = factory.CampaignInfo.Program.NotificationSettings.WalletNotificationType;
			}

			var notificationSettings = new SendNotificationsSettings
			{
				WalletNotificationType = walletNotificationType
			};

			// One withdrawal covers all granted presents; for example, 2 presents with
			// WithdrawalMultiplier 10 add -20 to the wallet.
			if (actionCalcMultiplier > 0 && settings.WithdrawFromWalletOnUse)
			{
				operations.Add(factory.CreateAddMoneyInWalletOperation(-actionCalcMultiplier * settings.WithdrawalMultiplier.Value, null, notificationSettings));
			}

			// Any unused multiplier becomes offers. For example, a multiplier of 3 with 1 present
			// granted gives 2 offer operations. A null from the factory is skipped.
			for (int i = 0; i < multiplier - actionCalcMultiplier; ++i)
			{
				var actionOperation = factory.CreateOfferFreeProductOperation(settings.Caption, settings.Items);

				if (actionOperation != null)
				{
					operations.Add(actionOperation);
				}
			}

			return operations;
		}

		public bool WasActivated(ICollection<BaseOperation> appliedOperations)
		{
			// Counts as activated when at least one applied operation is not an offer. An empty
			// collection counts as not activated.
			var activated = appliedOperations.Any(x => !(x is OfferFreeProductOperation));

			return activated;
		}

		/// <summary>
		/// Unlike GetOperations, no multiplier, wallet or split-bill limit applies here. Each
		/// matching item, plus its modifiers when they are enabled, is returned once.
		/// </summary>
		public IEnumerable<LoyaltyOrderItem> GetPresentItems(IOrderItemActionContext context)
		{
			var result = new List<LoyaltyOrderItem>();

			if (InternalSettings.CurrentSettings.Items == null)
			{
				return result;
			}

			foreach (var orderItem in GetNonFractionalItems(context))
			{
				foreach (var presentItem in FilterMatchedItems(orderItem))
				{
					result.Add(orderItem);

					context.Log.DebugFormat("PresentBonusAction: Found product with code: {0}", presentItem.Code);

					if (!InternalSettings.CurrentSettings.IncludeModifiers)
					{
						break;
					}

					var modifiers = LoyaltyOrderItemHelper.GetAllPayModifiersByOrderItem(orderItem, context.OrderItems);
					result.AddRange(modifiers);
					context.Log.DebugFormat("PresentBonusAction: Found modifiers with codes: {0}", string.Join(", ", modifiers.Select(m => m.SourceItem.ProductCode)));

					break;
				}
			}

			return result;
		}

		private IEnumerable<PresentItem> FilterMatchedItems(LoyaltyOrderItem orderItem)
		{
			// An empty list matches nothing.
			if (InternalSettings.CurrentSettings.Items.Count == 0)
			{
				return System.Array.Empty<PresentItem>();
			}

			// One matcher is reused by resetting it to each code. Where is lazy, so matching
			// happens only as the caller enumerates.
			var wildCard = new WildcardItem(string.Empty);

			return InternalSettings.CurrentSettings.Items
				.Where(i => wildCard.Reset(i.Code).MatchWithSizeIfNotEmpty(i.Sizes, orderItem));
		}

		private static IOrderedEnumerable<LoyaltyOrderItem> GetNonFractionalItems(IOrderItemActionContext context)
		{
			// Only items with an amount of exactly 1 count, so an amount of 2 or 0.5 is skipped.
			return context.OrderItems.Where(i => i.Amount == 1).OrderByDescending(x => x.SumForDiscounts);
		}
	}

	public sealed class PresentBonusSettings : IActionConditionSettings
	{
		public bool IncludeModifiers;

		public string Caption;

		public List<PresentItem> Items;

		public bool WithdrawFromWalletOnUse;

		/// <summary>
		/// The wallet amount withdrawn per present. It must be set when WithdrawFromWalletOnUse is
		/// true.
		/// </summary>
		public int? WithdrawalMultiplier;
	}

	public sealed class PresentItem
	{
		public string Code;
		public List<string> Sizes;

		[System.Obsolete]
		public string DisplayName = string.Empty;

		public PresentItem()
		{
		}

		public PresentItem(string code, List<string> sizes)
		{
			Code = code;
			Sizes = sizes;
		}

		public override string ToString()
		{
			// Null or empty sizes show as "not set".
			var sizes = Sizes == null ? string.Empty : string.Join("; ", Sizes);
			var displaySizes = sizes.IsNullOrEmpty() ? "not set" : sizes;

			return @"Code: " + Code + ", Sizes: " + displaySizes;
		}
	}
}

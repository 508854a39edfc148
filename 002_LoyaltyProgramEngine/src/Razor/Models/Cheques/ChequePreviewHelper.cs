/*
 * Supplies fixed sample data for previewing cheque templates without a real order. Every static
 * property builds new objects on each read, converted through one shared ConvertContext that uses
 * the default currency. The samples use placeholder strings, new Guids and amounts of 100, so a
 * preview shows the template layout with simple numbers. Because two reads of the same property
 * give different objects with different Guids, a value that several objects must share has to be
 * read once and reused.
 */
using System;
using System.Collections.Generic;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Razor.Models.Data;
using Brarovo.Framework.Common.Currency;
using Organization = LoyaltyProgramEngine.Razor.Models.Data.Organization;
using Order = LoyaltyProgramEngine.Razor.Models.Data.Order;
using Delivery = LoyaltyProgramEngine.Razor.Models.Data.Delivery;
using Guest = LoyaltyProgramEngine.Razor.Models.Data.Guest;
using Certificate = LoyaltyProgramEngine.Razor.Models.Data.Certificate;
using OrderItem = LoyaltyProgramEngine.Context.OrderItem;
using GuestCategory = LoyaltyProgramEngine.Context.GuestCategory;
using MagnetCard = LoyaltyProgramEngine.Context.MagnetCard;
using AuthType = LoyaltyProgramEngine.Context.AuthType;
using Sex = LoyaltyProgramEngine.Context.Sex;
using jalneLio.Common.Enums;

namespace LoyaltyProgramEngine.Razor.Models.Cheques {
	public static class ChequePreviewHelper {
		/// <summary>
		/// The default currency is used both for the ConvertContext and for the sample
		/// organization, so the amounts and the organization agree on currency.
		/// </summary>
		private static readonly ICurrency Currency = JalneLioCurrencyHelper.DefaultCurrency;
		private static readonly ConvertContext ConvertContext = new ConvertContext(Currency);

		/// <summary>
		/// Builds a product order item with a new Guid and a before-sum of 100 on each read.
		/// </summary>
		private static OrderItem OrderItem {
			get {
				int beforeSum = 100;
				return new OrderItem(OrderItem.OrderItemType.ProductItem, Guid.NewGuid(), null, null, "orderItemProductCode", "orderItemProductName", "orderItemProductCategory", "orderItemSize", 1, 100, "orderItemComment", null, beforeSum, 0, 0, false);
			}
		}

		/// <summary>
		/// The sample wallet has the Money program type, so preview amounts are formatted as money.
		/// </summary>
		private static WalletInfo WalletInfo => new WalletInfo(Guid.NewGuid(), "programName", ProgramType.Money, true);

		public static Wallet Wallet => new Wallet(ConvertContext, WalletInfo);
		/// <summary>
		/// Each read returns a new ChequePreviewCounterContext, which the preview models use for
		/// their counter lookups.
		/// </summary>
		public static ICounterContext CounterContext => new ChequePreviewCounterContext();

		/// <summary>
		/// The sample organization uses the same default currency as the ConvertContext.
		/// </summary>
		public static Organization Organization => new Organization(ConvertContext, new Context.Organization("organizationName", Currency, 0m, 2, null, null));

		/// <summary>
		/// The sample order contains a single fresh OrderItem, and both of its timestamps are the
		/// time of the read.
		/// </summary>
		public static Order Order => new Order(ConvertContext, new Context.Order(Guid.NewGuid(), AuthType.CardNumber, "orderAuthCredential", new List<OrderItem> { OrderItem }, DateTimeOffset.Now, DateTimeOffset.Now, 100, null, null, "orderItemPointOfSaleGroupName", null, null, false));

		public static Delivery Delivery => new Delivery(ConvertContext, new Context.Delivery());

		/// <summary>
		/// The sample guest has no categories, no balance infos and no magnet cards.
		/// </summary>
		public static Guest Guest => new Guest(ConvertContext, new Context.Guest(Guid.NewGuid(), null, "guestName", "guestLastName", Sex.NotSpecified, null, null, new List<GuestCategory>(), null, null, SourceOfChange.Unknown), new List<IPaymentBalanceInfo>(), new List<MagnetCard>());

		public static Certificate Certificate => new Certificate(ConvertContext, new Context.Certificate(Guid.NewGuid(), "certificateNumber", null));

		public static PayFromBalanceOperation PayFromBalanceOperation {
			get {
				ConvertContext convertContext = ConvertContext;
				var walletInfo = WalletInfo;
				Guid walletId = Guid.NewGuid();
				// The wallet id is a separate new Guid, not the one inside walletInfo.
				decimal walletBalance = 100;
				var orderItem = OrderItem;
				// The simple limit of 100 covers only the single sample item.
				PaymentLimit limit = PaymentLimit.CreateSimpleLimit(100, new List<LoyaltyOrderItem> {
					new LoyaltyOrderItem(orderItem, Guid.NewGuid(), null, 1, 100, 100, 0, 0)
				});
				// Each reading of OrderItem creates a new item with a new Guid, so it is read once and
				// the key in this dictionary is the item used in the payment limit.
				var gonsumeFromBalanceOperation = new Operations.CanPayFromBalanceOperation(walletInfo, walletId, walletBalance, limit, true, false, new Dictionary<Guid, decimal> { { orderItem.Id, 0 } }, Guid.NewGuid(), false, false, default(WalletNotificationType), "", false, null, "");
				decimal? dayLimit = 100;
				decimal? weekLimit = 100;
				decimal? monthLimit = 100;
				// The limits are all 100 so the preview output is predictable.
				return new PayFromBalanceOperation(convertContext, gonsumeFromBalanceOperation, dayLimit, weekLimit, monthLimit);
			}
		}
	}
}

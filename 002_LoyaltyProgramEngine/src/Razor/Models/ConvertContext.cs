/*
 * Converts the engine's context objects (organizations, wallets, user wallets, guests,
 * certificates, categories, magnet cards, orders, order items and deliveries) into their Data
 * counterparts for templates, and passes itself into each Data constructor. Each kind has its own
 * map from source object to converted object. Register fills a map, and ConvertOrGetConverted
 * reads it and returns the stored object, or else builds a new one. Only Register adds entries, so
 * a repeated conversion returns the same instance only after Register has run for that source.
 * Order items are the exception: they are looked up by Id through GetConverted and must be
 * registered first.
 */
using System;
using System.Collections.Generic;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Razor.Models.Data;
using Brarovo.Framework.Common.Currency;

namespace LoyaltyProgramEngine.Razor.Models
{
	/// <summary>
	/// Its maps only grow, since no member removes or resets an entry, so a new instance starts
	/// with all maps empty.
	/// </summary>
	public sealed class ConvertContext
	{
		/// <summary>
		/// Used only when building a UserWallet; the other conversions ignore it.
		/// </summary>
		private readonly ICurrency currency;

		/// <summary>
		/// Each map uses the key type's own equality, and because Register throws on a second
		/// registration of the same key, each map holds at most one converted object per source.
		/// </summary>
		private readonly Dictionary<ILoyaltyOrganization, Data.Organization> contextOrganizationToRazorOrganization = new Dictionary<ILoyaltyOrganization, Data.Organization>();
		private readonly Dictionary<Context.WalletInfo, Data.Wallet> contextWalletInfoToRazorWalletInfo = new Dictionary<Context.WalletInfo, Data.Wallet>();
		private readonly Dictionary<IPaymentBalanceInfo, Data.UserWallet> contextUserWalletInfoToRazorUserWallet = new Dictionary<IPaymentBalanceInfo, Data.UserWallet>();
		private readonly Dictionary<Context.Guest, Data.Guest> contextGuestToRazorGuest = new Dictionary<Context.Guest, Data.Guest>();
		private readonly Dictionary<Context.Certificate, Data.Certificate> contextCertificateToRazorCertificate = new Dictionary<Context.Certificate, Data.Certificate>();
		private readonly Dictionary<Context.GuestCategory, Data.GuestCategory> contextGuestCategoryToRazorGuestCategory = new Dictionary<Context.GuestCategory, Data.GuestCategory>();
		private readonly Dictionary<Context.MagnetCard, Data.MagnetCard> contextMagnetCardToRazorMagnetCard = new Dictionary<Context.MagnetCard, Data.MagnetCard>();
		private readonly Dictionary<Context.Order, Data.Order> contextOrderToRazorOrder = new Dictionary<Context.Order, Data.Order>();
		/// <summary>
		/// Keyed by the item's Id rather than by the item object, so two item instances that share
		/// an Id count as the same item.
		/// </summary>
		private readonly Dictionary<Guid, Data.OrderItem> contextOrderItemToRazorOrderItem = new Dictionary<Guid, Data.OrderItem>();
		private readonly Dictionary<Context.Delivery, Data.Delivery> contextDeliveryToRazorDelivery = new Dictionary<Context.Delivery, Data.Delivery>();

		/// <summary>
		/// The currency is not null-checked here and only reaches UserWallet.
		/// </summary>
		public ConvertContext(ICurrency currency)
		{
			this.currency = currency;
		}

		/// <summary>
		/// Both arguments are required. Registering a source that is already mapped throws
		/// InvalidOperationException instead of replacing the object, so the first registered
		/// object stays the one that later lookups return.
		/// </summary>
		public void Register(ILoyaltyOrganization organization, Data.Organization razorOrganization)
		{
			if (organization == null)
			{
				throw new ArgumentNullException(nameof(organization));
			}

			if (razorOrganization == null)
			{
				throw new ArgumentNullException(nameof(razorOrganization));
			}

			// Checking before Add makes a duplicate produce this message rather than the
			// ArgumentException from Dictionary.
			if (contextOrganizationToRazorOrganization.ContainsKey(organization))
			{
				throw new InvalidOperationException("Organization has already been registered.");
			}

			contextOrganizationToRazorOrganization.Add(organization, razorOrganization);
		}

		public Data.Organization ConvertOrGetConverted(ILoyaltyOrganization organization)
		{
			if (organization == null)
			{
				throw new ArgumentNullException(nameof(organization));
			}

			Data.Organization result;

			// A registered object wins; otherwise a fresh object is built on every call.
			if (contextOrganizationToRazorOrganization.TryGetValue(organization, out result))
			{
				return result;
			}

			// The new object is not added to the map here, so calling this twice for an
			// unregistered organization yields two distinct objects unless Register ran in
			// between.
			result = new Data.Organization(this, organization);

			return result;
		}

		/// <summary>
		/// Same contract as the organization overload: both arguments must be non-null and each
		/// wallet can be registered only once.
		/// </summary>
		public void Register(Context.WalletInfo walletInfo, Data.Wallet razorWallet)
		{
			if (walletInfo == null)
			{
				throw new ArgumentNullException(nameof(walletInfo));
			}

			if (razorWallet == null)
			{
				throw new ArgumentNullException(nameof(razorWallet));
			}

			if (contextWalletInfoToRazorWalletInfo.ContainsKey(walletInfo))
			{
				throw new InvalidOperationException("Wallet has already been registered.");
			}

			contextWalletInfoToRazorWalletInfo.Add(walletInfo, razorWallet);
		}

		public Data.Wallet ConvertOrGetConverted(Context.WalletInfo walletInfo)
		{
			if (walletInfo == null)
			{
				throw new ArgumentNullException(nameof(walletInfo));
			}

			Data.Wallet result;

			// For example, after Register(info, w) this returns w, while an unregistered info gets
			// a new Wallet on each call.
			if (contextWalletInfoToRazorWalletInfo.TryGetValue(walletInfo, out result))
			{
				return result;
			}

			result = new Data.Wallet(this, walletInfo);

			return result;
		}

		/// <summary>
		/// Maps null to null for optional references, whereas ConvertOrGetConverted itself throws
		/// on null.
		/// </summary>
		public Data.Wallet NullSafeConvertOrGetConverted(Context.WalletInfo walletInfo)
		{
			return walletInfo == null
				? null
				: ConvertOrGetConverted(walletInfo);
		}

		/// <summary>
		/// The keys here are the balance interface, so the map's equality is whatever the
		/// implementing type provides.
		/// </summary>
		public void Register(IPaymentBalanceInfo balanceInfo, UserWallet razorUserWalletInfo)
		{
			if (balanceInfo == null)
			{
				throw new ArgumentNullException(nameof(balanceInfo));
			}

			if (razorUserWalletInfo == null)
			{
				throw new ArgumentNullException(nameof(razorUserWalletInfo));
			}

			if (contextUserWalletInfoToRazorUserWallet.ContainsKey(balanceInfo))
			{
				throw new InvalidOperationException("UserWalletInfo has already been registered.");
			}

			contextUserWalletInfoToRazorUserWallet.Add(balanceInfo, razorUserWalletInfo);
		}

		public Data.UserWallet ConvertOrGetConverted(IPaymentBalanceInfo balanceInfo)
		{
			if (balanceInfo == null)
			{
				throw new ArgumentNullException(nameof(balanceInfo));
			}

			Data.UserWallet result;

			if (contextUserWalletInfoToRazorUserWallet.TryGetValue(balanceInfo, out result))
			{
				return result;
			}

			// The only conversion that takes the currency, which is passed through from the
			// constructor.
			result = new Data.UserWallet(this, balanceInfo, currency);

			return result;
		}

		public void Register(Context.Guest guest, Data.Guest razorGuest)
		{
			if (guest == null)
			{
				throw new ArgumentNullException(nameof(guest));
			}

			if (razorGuest == null)
			{
				throw new ArgumentNullException(nameof(razorGuest));
			}

			if (contextGuestToRazorGuest.ContainsKey(guest))
			{
				throw new InvalidOperationException("Guest has already been registered.");
			}

			contextGuestToRazorGuest.Add(guest, razorGuest);
		}

		/// <summary>
		/// Null collections are not checked here and go straight to the Guest constructor.
		/// </summary>
		public Data.Guest ConvertOrGetConverted(Context.Guest guest, ICollection<Context.MagnetCard> magnetCards, ICollection<IPaymentBalanceInfo> balanceInfos)
		{
			if (guest == null)
			{
				throw new ArgumentNullException(nameof(guest));
			}

			Data.Guest result;

			// The lookup uses only the guest; on a hit both collections are ignored, so they
			// cannot change a guest that is already registered.
			if (contextGuestToRazorGuest.TryGetValue(guest, out result))
			{
				return result;
			}

			// The argument order differs from this method's own: balance infos come before magnet
			// cards.
			result = new Data.Guest(this, guest, balanceInfos, magnetCards);

			return result;
		}

		public Data.Guest NullSafeConvertOrGetConverted(Context.Guest guest, ICollection<Context.MagnetCard> magnetCards, ICollection<IPaymentBalanceInfo> balanceInfos)
		{
			return guest == null
				? null
				: ConvertOrGetConverted(guest, magnetCards, balanceInfos);
		}

		public void Register(Context.Certificate certificate, Data.Certificate razorCertificate)
		{
			if (certificate == null)
			{
				throw new ArgumentNullException(nameof(certificate));
			}

			if (razorCertificate == null)
			{
				throw new ArgumentNullException(nameof(razorCertificate));
			}

			if (contextCertificateToRazorCertificate.ContainsKey(certificate))
			{
				throw new InvalidOperationException("Certificate has already been registered.");
			}

			contextCertificateToRazorCertificate.Add(certificate, razorCertificate);
		}

		public Data.Certificate ConvertOrGetConverted(Context.Certificate certificate)
		{
			if (certificate == null)
			{
				throw new ArgumentNullException(nameof(certificate));
			}

			Data.Certificate result;

			if (contextCertificateToRazorCertificate.TryGetValue(certificate, out result))
			{
				return result;
			}

			result = new Data.Certificate(this, certificate);

			return result;
		}

		public Data.Certificate NullSafeConvertOrGetConverted(Context.Certificate certificate)
		{
			return certificate == null
				? null
				: ConvertOrGetConverted(certificate);
		}

		/// <summary>
		/// GuestCategory has no NullSafe variant, so callers must check for null before converting.
		/// </summary>
		public void Register(Context.GuestCategory guestCategory, Data.GuestCategory razorGuestCategory)
		{
			if (guestCategory == null)
			{
				throw new ArgumentNullException(nameof(guestCategory));
			}

			if (razorGuestCategory == null)
			{
				throw new ArgumentNullException(nameof(razorGuestCategory));
			}

			if (contextGuestCategoryToRazorGuestCategory.ContainsKey(guestCategory))
			{
				throw new InvalidOperationException("GuestCategory has already been registered.");
			}

			contextGuestCategoryToRazorGuestCategory.Add(guestCategory, razorGuestCategory);
		}

		public Data.GuestCategory ConvertOrGetConverted(Context.GuestCategory guestCategory)
		{
			if (guestCategory == null)
			{
				throw new ArgumentNullException(nameof(guestCategory));
			}

			Data.GuestCategory result;

			if (contextGuestCategoryToRazorGuestCategory.TryGetValue(guestCategory, out result))
			{
				return result;
			}

			result = new Data.GuestCategory(this, guestCategory);

			return result;
		}

		public void Register(Context.MagnetCard magnetCard, Data.MagnetCard razorMagnetCard)
		{
			if (magnetCard == null)
			{
				throw new ArgumentNullException(nameof(magnetCard));
			}

			if (razorMagnetCard == null)
			{
				throw new ArgumentNullException(nameof(razorMagnetCard));
			}

			if (contextMagnetCardToRazorMagnetCard.ContainsKey(magnetCard))
			{
				throw new InvalidOperationException("MagnetCard has already been registered.");
			}

			contextMagnetCardToRazorMagnetCard.Add(magnetCard, razorMagnetCard);
		}

		public Data.MagnetCard ConvertOrGetConverted(Context.MagnetCard magnetCard)
		{
			if (magnetCard == null)
			{
				throw new ArgumentNullException(nameof(magnetCard));
			}

			Data.MagnetCard result;

			if (contextMagnetCardToRazorMagnetCard.TryGetValue(magnetCard, out result))
			{
				return result;
			}

			result = new Data.MagnetCard(this, magnetCard);

			return result;
		}

		public void Register(Context.Order order, Data.Order razorOrder)
		{
			if (order == null)
			{
				throw new ArgumentNullException(nameof(order));
			}

			if (razorOrder == null)
			{
				throw new ArgumentNullException(nameof(razorOrder));
			}

			if (contextOrderToRazorOrder.ContainsKey(order))
			{
				throw new InvalidOperationException("Order has already been registered.");
			}

			contextOrderToRazorOrder.Add(order, razorOrder);
		}

		/// <summary>
		/// Same null rule as the other NullSafe variants, which exist only for wallets, guests,
		/// certificates, orders and deliveries.
		/// </summary>
		public Data.Order NullSafeConvertOrGetConverted(Context.Order order)
		{
			return order == null
				? null
				: this.ConvertOrGetConverted(order);
		}

		/// <summary>
		/// Follows the same lookup-then-build rule as the other overloads, and the new Order is not
		/// stored here.
		/// </summary>
		public Data.Order ConvertOrGetConverted(Context.Order order)
		{
			if (order == null)
			{
				throw new ArgumentNullException(nameof(order));
			}

			Data.Order result;

			if (contextOrderToRazorOrder.TryGetValue(order, out result))
			{
				return result;
			}

			result = new Data.Order(this, order);

			return result;
		}

		/// <summary>
		/// The item must be non-null so that its Id can be read. A second item whose Id is already
		/// present throws, even if it is a different object.
		/// </summary>
		public void Register(Context.OrderItem orderItem, Data.OrderItem razorOrderItem)
		{
			if (orderItem == null)
			{
				throw new ArgumentNullException(nameof(orderItem));
			}

			if (razorOrderItem == null)
			{
				throw new ArgumentNullException(nameof(razorOrderItem));
			}

			if (contextOrderItemToRazorOrderItem.ContainsKey(orderItem.Id))
			{
				throw new InvalidOperationException("OrderItem has already been registered.");
			}

			contextOrderItemToRazorOrderItem.Add(orderItem.Id, razorOrderItem);
		}

		/// <summary>
		/// Items have no fallback conversion: an Id that was never registered throws
		/// InvalidOperationException, so Register must run before any lookup.
		/// </summary>
		public Data.OrderItem GetConverted(Guid orderItemId)
		{
			Data.OrderItem result;
			if (contextOrderItemToRazorOrderItem.TryGetValue(orderItemId, out result))
			{
				return result;
			}

			throw new InvalidOperationException("OrderItem not converted yet");
		}

		public void Register(Context.Delivery delivery, Data.Delivery razorDelivery)
		{
			if (delivery == null)
			{
				throw new ArgumentNullException(nameof(delivery));
			}

			if (razorDelivery == null)
			{
				throw new ArgumentNullException(nameof(razorDelivery));
			}

			if (contextDeliveryToRazorDelivery.ContainsKey(delivery))
			{
				throw new InvalidOperationException("Delivery has already been registered.");
			}

			contextDeliveryToRazorDelivery.Add(delivery, razorDelivery);
		}

		public Data.Delivery ConvertOrGetConverted(Context.Delivery delivery)
		{
			if (delivery == null)
			{
				throw new ArgumentNullException(nameof(delivery));
			}

			Data.Delivery result;

			if (contextDeliveryToRazorDelivery.TryGetValue(delivery, out result))
			{
				return result;
			}

			// Each call made without a prior Register builds a separate Delivery.
			result = new Data.Delivery(this, delivery);

			return result;
		}

		public Data.Delivery NullSafeConvertOrGetConverted(Context.Delivery delivery)
		{
			return delivery == null
				? null
				: this.ConvertOrGetConverted(delivery);
		}

	}
}

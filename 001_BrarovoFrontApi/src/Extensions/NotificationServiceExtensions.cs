/*
 * Turns plain delegates into INotificationService event subscriptions. Each extension method
 * rejects null arguments and wraps the callback in a RemotableAction or RemotableFunc of matching
 * arity. It passes that wrapper to the service's own Subscribe member of the same name and returns
 * a DisposableSubscription. Disposing that handle ends the service subscription and then disposes
 * the wrapper, so one Dispose call releases both. The methods share no state; each call builds its
 * own wrapper and handle.
 */
using System;
using Brarovo.Front.Api.Attributes.JetBrains;
using Brarovo.Front.Api.OperationContexts;
using Brarovo.Front.Api.RemotingHelpers;
using Brarovo.Front.Api.Data.Organization;
using Brarovo.Front.Api.Data.Orders;
using Brarovo.Front.Api.Data.Cheques;
using System.Collections.Generic;
using Brarovo.Front.Api.UI;

namespace Brarovo.Front.Api.Extensions
{
	[PublicAPI]
	public static class NotificationServiceExtensions
	{
		/// <summary>
		/// Both null checks throw before any wrapper exists, so bad arguments leave nothing
		/// subscribed. Only Dispose on the returned handle ends the subscription, since the handle
		/// has no finalizer.
		/// </summary>
		[NotNull]
		[PublicAPI]
		public static IDisposable SubscribeOnCafeSessionOpening(
			[NotNull] this INotificationService notificationService,
			[NotNull] Action<IReceiptPrinter, IViewManager> callback
		)
		{
			if (notificationService == null) throw new ArgumentNullException(nameof(notificationService));
			if (callback == null) throw new ArgumentNullException(nameof(callback));
			var callbackWrapper = new RemotableAction<IReceiptPrinter, IViewManager>(callback);
			return new DisposableSubscription(notificationService.SubscribeOnCafeSessionOpening(callbackWrapper), callbackWrapper);
		}

		/// <summary>
		/// Same steps and two-argument callback shape as the session-opening subscription; only the
		/// service member differs.
		/// </summary>
		[NotNull]
		[PublicAPI]
		public static IDisposable SubscribeOnCafeSessionClosing(
			[NotNull] this INotificationService notificationService,
			[NotNull] Action<IReceiptPrinter, IViewManager> callback
		)
		{
			if (notificationService == null) throw new ArgumentNullException(nameof(notificationService));
			if (callback == null) throw new ArgumentNullException(nameof(callback));
			var callbackWrapper = new RemotableAction<IReceiptPrinter, IViewManager>(callback);
			return new DisposableSubscription(notificationService.SubscribeOnCafeSessionClosing(callbackWrapper), callbackWrapper);
		}

		/// <summary>
		/// A five-argument callback needs the five-arity RemotableAction, the widest one defined.
		/// </summary>
		[NotNull]
		[PublicAPI]
		public static IDisposable SubscribeOnNavigatingToPaymentScreen(
			[NotNull] this INotificationService notificationService,
			[NotNull] Action<IOrder, IPointOfSale, IOperationService, IViewManager, INavigatingToPaymentScreenOperationContext> callback
		)
		{
			if (notificationService == null) throw new ArgumentNullException(nameof(notificationService));
			if (callback == null) throw new ArgumentNullException(nameof(callback));
			var callbackWrapper = new RemotableAction<IOrder, IPointOfSale, IOperationService, IViewManager, INavigatingToPaymentScreenOperationContext>(callback);
			return new DisposableSubscription(notificationService.SubscribeOnNavigatingToPaymentScreen(callbackWrapper), callbackWrapper);
		}

		/// <summary>
		/// Besides the order and view manager, the callback receives a read-only collection of
		/// order cooking items.
		/// </summary>
		[NotNull]
		[PublicAPI]
		public static IDisposable SubscribeOnBeforeServiceCheque(
			[NotNull] this INotificationService notificationService,
			[NotNull] Action<IOrder, IReadOnlyCollection<IOrderCookingItem>, IViewManager> callback
		)
		{
			if (notificationService == null) throw new ArgumentNullException(nameof(notificationService));
			if (callback == null) throw new ArgumentNullException(nameof(callback));
			var callbackWrapper = new RemotableAction<IOrder, IReadOnlyCollection<IOrderCookingItem>, IViewManager>(callback);
			return new DisposableSubscription(notificationService.SubscribeOnBeforeServiceCheque(callbackWrapper), callbackWrapper);
		}

		[NotNull]
		[PublicAPI]
		public static IDisposable SubscribeOnServiceChequePrinted(
			[NotNull] this INotificationService notificationService,
			[NotNull] Action<IOrder, IOperationService, IViewManager> callback
		)
		{
			if (notificationService == null) throw new ArgumentNullException(nameof(notificationService));
			if (callback == null) throw new ArgumentNullException(nameof(callback));
			var callbackWrapper = new RemotableAction<IOrder, IOperationService, IViewManager>(callback);
			return new DisposableSubscription(notificationService.SubscribeOnServiceChequePrinted(callbackWrapper), callbackWrapper);
		}

		/// <summary>
		/// Two-argument order and view-manager callback; SubscribeOnBeforeDeleteOrder uses this
		/// same shape.
		/// </summary>
		[NotNull]
		[PublicAPI]
		public static IDisposable SubscribeOnBeforeOrderBill(
			[NotNull] this INotificationService notificationService,
			[NotNull] Action<IOrder, IViewManager> callback
		)
		{
			if (notificationService == null) throw new ArgumentNullException(nameof(notificationService));
			if (callback == null) throw new ArgumentNullException(nameof(callback));
			var callbackWrapper = new RemotableAction<IOrder, IViewManager>(callback);
			return new DisposableSubscription(notificationService.SubscribeOnBeforeOrderBill(callbackWrapper), callbackWrapper);
		}

		/// <summary>
		/// Unlike the Action-based methods, this wraps a Func. The service passes a Guid, and the
		/// BillCheque the callback returns goes back through RemotableFunc.Invoke.
		/// </summary>
		[NotNull]
		[PublicAPI]
		public static IDisposable SubscribeOnBillChequePrinting(
			[NotNull] this INotificationService notificationService,
			[NotNull] Func<Guid, BillCheque> callback
		)
		{
			if (notificationService == null) throw new ArgumentNullException(nameof(notificationService));
			if (callback == null) throw new ArgumentNullException(nameof(callback));
			var callbackWrapper = new RemotableFunc<Guid, BillCheque>(callback);
			return new DisposableSubscription(notificationService.SubscribeOnBillChequePrinting(callbackWrapper), callbackWrapper);
		}

		/// <summary>
		/// Same Func round trip as bill-cheque printing, with a CashCheque as the returned value.
		/// </summary>
		[NotNull]
		[PublicAPI]
		public static IDisposable SubscribeOnCashChequePrinting(
			[NotNull] this INotificationService notificationService,
			[NotNull] Func<Guid, CashCheque> callback
		)
		{
			if (notificationService == null) throw new ArgumentNullException(nameof(notificationService));
			if (callback == null) throw new ArgumentNullException(nameof(callback));
			var callbackWrapper = new RemotableFunc<Guid, CashCheque>(callback);
			return new DisposableSubscription(notificationService.SubscribeOnCashChequePrinting(callbackWrapper), callbackWrapper);
		}

        [NotNull]
        [PublicAPI]
        public static IDisposable SubscribeOnOrderStorning(
            [NotNull] this INotificationService notificationService,
            [NotNull] Action<IOrder> callback
        )
        {
            if (notificationService == null) throw new ArgumentNullException(nameof(notificationService));
            if (callback == null) throw new ArgumentNullException(nameof(callback));
            // Uses the single-argument RemotableAction.
            var callbackWrapper = new RemotableAction<IOrder>(callback);
            return new DisposableSubscription(notificationService.SubscribeOnOrderStorning(callbackWrapper), callbackWrapper);
        }

		/// <summary>
		/// The callback receives one Guid and a Guid array exactly as the service supplies them.
		/// The wrapper neither copies nor checks the array.
		/// </summary>
		[NotNull]
		[PublicAPI]
		public static IDisposable SubscribeOnOrderSplitByCashRegisters(
			[NotNull] this INotificationService notificationService,
			[NotNull] Action<Guid, Guid[]> callback
		)
		{
			if (notificationService == null) throw new ArgumentNullException(nameof(notificationService));
			if (callback == null) throw new ArgumentNullException(nameof(callback));
			var callbackWrapper = new RemotableAction<Guid, Guid[]>(callback);
			return new DisposableSubscription(notificationService.SubscribeOnOrderSplitByCashRegisters(callbackWrapper), callbackWrapper);
		}
		
		/// <summary>
		/// Uses the five-arity wrapper, like the payment-screen subscription. The callback gets the
		/// order, root and modifier item collections, a deletion method and the view manager.
		/// </summary>
		[NotNull]
		[PublicAPI]
		public static IDisposable SubscribeOnBeforeDeletePrintedItem(
			[NotNull] this INotificationService notificationService,
			[NotNull] Action<IOrder, IReadOnlyCollection<IOrderRootItem>, IReadOnlyCollection<IOrderModifierItem>, IDeletionMethod, IViewManager> callback
		)
		{
			if (notificationService == null) throw new ArgumentNullException(nameof(notificationService));
			if (callback == null) throw new ArgumentNullException(nameof(callback));
			var callbackWrapper = new RemotableAction<IOrder, IReadOnlyCollection<IOrderRootItem>, IReadOnlyCollection<IOrderModifierItem>, IDeletionMethod, IViewManager>(callback);
			return new DisposableSubscription(notificationService.SubscribeOnBeforeDeletePrintedItem(callbackWrapper), callbackWrapper);
		}

		/// <summary>
		/// Same callback shape as SubscribeOnBeforeOrderBill, registered through a different
		/// service member.
		/// </summary>
		[NotNull]
		[PublicAPI]
		public static IDisposable SubscribeOnBeforeDeleteOrder(
			[NotNull] this INotificationService notificationService,
			[NotNull] Action<IOrder, IViewManager> callback
		)
		{
			if (notificationService == null) throw new ArgumentNullException(nameof(notificationService));
			if (callback == null) throw new ArgumentNullException(nameof(callback));
			var callbackWrapper = new RemotableAction<IOrder, IViewManager>(callback);
			return new DisposableSubscription(notificationService.SubscribeOnBeforeDeleteOrder(callbackWrapper), callbackWrapper);
		}

		/// <summary>
		/// Pairs the service's subscription token with the wrapper it calls, so the caller keeps
		/// one handle for both.
		/// </summary>
		internal sealed class DisposableSubscription: IDisposable
		{
			private readonly DisconnectableMarshalByRefObject callbackWrapper;
			private readonly IDisposable subscription;

			/// <summary>
			/// Both arguments are required, so Dispose can call each without null checks.
			/// </summary>
			public DisposableSubscription([NotNull] IDisposable subscription, [NotNull] DisconnectableMarshalByRefObject callbackWrapper)
			{
				if (subscription == null) throw new ArgumentNullException(nameof(subscription));
				if (callbackWrapper == null) throw new ArgumentNullException(nameof(callbackWrapper));
				this.subscription = subscription;
				this.callbackWrapper = callbackWrapper;
			}

			/// <summary>
			/// The subscription goes first, so the service stops using the callback before the
			/// wrapper is disposed. Nothing guards repeats: a second Dispose calls both again. If
			/// subscription.Dispose throws, the wrapper is not disposed.
			/// </summary>
			public void Dispose()
			{
				subscription.Dispose();
				callbackWrapper.Dispose();
			}
		}
	}
}

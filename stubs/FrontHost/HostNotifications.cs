// Part of the POS terminal stand-in (see Host.cs): the terminal's notifications. Plugins
// subscribe their callbacks; the host raises the events.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.Remoting;
using Brarovo.Front.Api;
using Brarovo.Front.Api.Data.Brd;
using Brarovo.Front.Api.Data.Cheques;
using Brarovo.Front.Api.Data.Common;
using Brarovo.Front.Api.Data.Orders;
using Brarovo.Front.Api.Data.Organization;
using Brarovo.Front.Api.OperationContexts;
using Brarovo.Front.Api.RemotingHelpers;
using Brarovo.Front.Api.UI;

namespace FrontHost
{
	/// <summary>
	/// Each Subscribe method marshals the callback for remoting and files it under its own method
	/// name, taken by CallerMemberName, so Raise finds callbacks by that name and by callback type.
	/// Raise and HostObservable.Publish copy their lists under the lock and invoke the copies
	/// outside it, so a callback may subscribe or unsubscribe while an event is being raised. Each
	/// handle returned here removes its entry on the first Dispose only; later calls do nothing.
	/// </summary>
	public sealed class HostNotifications : INotificationService
	{
		private readonly List<KeyValuePair<string, DisconnectableMarshalByRefObject>> subscriptions = new List<KeyValuePair<string, DisconnectableMarshalByRefObject>>();

		public IDisposable SubscribeOnCafeSessionOpening(RemotableAction<IReceiptPrinter, IViewManager> callback) => Subscribe(callback);
		public IDisposable SubscribeOnCafeSessionClosing(RemotableAction<IReceiptPrinter, IViewManager> callback) => Subscribe(callback);
		public IDisposable SubscribeOnNavigatingToPaymentScreen(RemotableAction<IOrder, IPointOfSale, IOperationService, IViewManager, INavigatingToPaymentScreenOperationContext> callback) => Subscribe(callback);
		public IDisposable SubscribeOnBeforeServiceCheque(RemotableAction<IOrder, IReadOnlyCollection<IOrderCookingItem>, IViewManager> callback) => Subscribe(callback);
		public IDisposable SubscribeOnServiceChequePrinted(RemotableAction<IOrder, IOperationService, IViewManager> callback) => Subscribe(callback);
		public IDisposable SubscribeOnBeforeOrderBill(RemotableAction<IOrder, IViewManager> callback) => Subscribe(callback);
		public IDisposable SubscribeOnBillChequePrinting(RemotableFunc<Guid, BillCheque> callback) => Subscribe(callback);
		public IDisposable SubscribeOnCashChequePrinting(RemotableFunc<Guid, CashCheque> callback) => Subscribe(callback);
		public IDisposable SubscribeOnOrderStorning(RemotableAction<IOrder> callback) => Subscribe(callback);
		public IDisposable SubscribeOnOrderSplitByCashRegisters(RemotableAction<Guid, Guid[]> callback) => Subscribe(callback);
		public IDisposable SubscribeOnBeforeDeletePrintedItem(RemotableAction<IOrder, IReadOnlyCollection<IOrderRootItem>, IReadOnlyCollection<IOrderModifierItem>, IDeletionMethod, IViewManager> callback) => Subscribe(callback);
		public IDisposable SubscribeOnBeforeDeleteOrder(RemotableAction<IOrder, IViewManager> callback) => Subscribe(callback);

		public HostObservable<IDeliverySettings> DeliverySettingsChanged { get; } = new HostObservable<IDeliverySettings>();
		public HostObservable<EntityChangedEventArgs<IDeliveryOrder>> DeliveryOrderChanged { get; } = new HostObservable<EntityChangedEventArgs<IDeliveryOrder>>();
		IObservable<IDeliverySettings> INotificationService.DeliverySettingsChanged => DeliverySettingsChanged;
		IObservable<EntityChangedEventArgs<IDeliveryOrder>> INotificationService.DeliveryOrderChanged => DeliveryOrderChanged;

		/// <summary>
		/// Raises the event of a Subscribe method to each callback subscribed to it, for example
		/// Raise&lt;RemotableAction&lt;Guid, Guid[]&gt;&gt;(nameof(SubscribeOnOrderSplitByCashRegisters), c =&gt; c.Invoke(order, parts)).
		/// </summary>
		public void Raise<TCallback>(string subscribeMethod, Action<TCallback> invoke)
		{
			List<TCallback> callbacks;
			lock (subscriptions)
				callbacks = subscriptions.Where(s => s.Key == subscribeMethod).Select(s => s.Value).OfType<TCallback>().ToList();
			callbacks.ForEach(invoke);
		}

		/// <summary>
		/// The terminal holds a plugin's callback as a remoting reference (the plugin's domain
		/// disconnects it when done); the returned handle ends the subscription.
		/// </summary>
		private IDisposable Subscribe(DisconnectableMarshalByRefObject callback, [CallerMemberName] string subscribeMethod = null)
		{
			if (callback == null) throw new ArgumentNullException(nameof(callback));
			RemotingServices.Marshal(callback);
			var subscription = new KeyValuePair<string, DisconnectableMarshalByRefObject>(subscribeMethod, callback);
			lock (subscriptions)
				subscriptions.Add(subscription);
			return new Handle(() =>
			{
				lock (subscriptions)
					subscriptions.Remove(subscription);
			});
		}
	}

	/// <summary>
	/// An event stream the host publishes to its observers.
	/// </summary>
	public sealed class HostObservable<T> : IObservable<T>
	{
		private readonly List<IObserver<T>> observers = new List<IObserver<T>>();

		public IDisposable Subscribe(IObserver<T> observer)
		{
			lock (observers)
				observers.Add(observer);
			return new Handle(() =>
			{
				lock (observers)
					observers.Remove(observer);
			});
		}

		public void Publish(T value)
		{
			List<IObserver<T>> current;
			lock (observers)
				current = observers.ToList();
			current.ForEach(o => o.OnNext(value));
		}
	}

	/// <summary>
	/// Runs its action once, on the first Dispose.
	/// </summary>
	internal sealed class Handle : IDisposable
	{
		private Action onDispose;

		public Handle(Action onDispose)
		{
			this.onDispose = onDispose;
		}

		public void Dispose()
		{
			System.Threading.Interlocked.Exchange(ref onDispose, null)?.Invoke();
		}
	}
}

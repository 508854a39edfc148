using System;
using System.Collections.Generic;
using Brarovo.Front.Api.Data.Brd;
using Brarovo.Front.Api.Data.Cheques;
using Brarovo.Front.Api.Data.Common;
using Brarovo.Front.Api.Data.Orders;
using Brarovo.Front.Api.Data.Organization;
using Brarovo.Front.Api.OperationContexts;
using Brarovo.Front.Api.RemotingHelpers;
using Brarovo.Front.Api.UI;

namespace Brarovo.Front.Api
{
	/// <summary>
	/// Host events a plugin subscribes to. Each Subscribe method takes a remotable wrapper the host
	/// calls back, and returns the handle that ends the subscription.
	/// </summary>
	public interface INotificationService
	{
		IDisposable SubscribeOnCafeSessionOpening(RemotableAction<IReceiptPrinter, IViewManager> callback);
		IDisposable SubscribeOnCafeSessionClosing(RemotableAction<IReceiptPrinter, IViewManager> callback);
		IDisposable SubscribeOnNavigatingToPaymentScreen(RemotableAction<IOrder, IPointOfSale, IOperationService, IViewManager, INavigatingToPaymentScreenOperationContext> callback);
		IDisposable SubscribeOnBeforeServiceCheque(RemotableAction<IOrder, IReadOnlyCollection<IOrderCookingItem>, IViewManager> callback);
		IDisposable SubscribeOnServiceChequePrinted(RemotableAction<IOrder, IOperationService, IViewManager> callback);
		IDisposable SubscribeOnBeforeOrderBill(RemotableAction<IOrder, IViewManager> callback);
		IDisposable SubscribeOnBillChequePrinting(RemotableFunc<Guid, BillCheque> callback);
		IDisposable SubscribeOnCashChequePrinting(RemotableFunc<Guid, CashCheque> callback);
		IDisposable SubscribeOnOrderStorning(RemotableAction<IOrder> callback);
		IDisposable SubscribeOnOrderSplitByCashRegisters(RemotableAction<Guid, Guid[]> callback);
		IDisposable SubscribeOnBeforeDeletePrintedItem(RemotableAction<IOrder, IReadOnlyCollection<IOrderRootItem>, IReadOnlyCollection<IOrderModifierItem>, IDeletionMethod, IViewManager> callback);
		IDisposable SubscribeOnBeforeDeleteOrder(RemotableAction<IOrder, IViewManager> callback);

		/// <summary>
		/// The delivery settings, each time they change.
		/// </summary>
		IObservable<IDeliverySettings> DeliverySettingsChanged { get; }

		/// <summary>
		/// Each delivery order that is added, changed or removed.
		/// </summary>
		IObservable<EntityChangedEventArgs<IDeliveryOrder>> DeliveryOrderChanged { get; }
	}
}

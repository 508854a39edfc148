/*
 * Contract for a plug-in payment system, identified by key and display name. It covers collecting
 * data, paying, emergency cancelling, returning, and reacting to added or edited payment items.
 * Most members share a tail of cashier, receipt printer, view manager and IPaymentDataContext. The
 * money-moving ones also take a sum, payment type id and transaction id. The silent variants drop
 * the view manager.
 */
using System;
using Brarovo.Front.Api.Attributes.JetBrains;
using Brarovo.Front.Api.Data.Organization;
using Brarovo.Front.Api.Data.Orders;
using Brarovo.Front.Api.Data.Payments;
using Brarovo.Front.Api.Data.Security;
using Brarovo.Front.Api.UI;

namespace Brarovo.Front.Api
{
	public interface IExternalPaymentProcessor
    {
        string PaymentSystemKey { get; }
        string PaymentSystemName { get; }

        /// <summary>
        /// Takes no sum or transaction id, and its view manager carries no NotNull annotation.
        /// </summary>
        void CollectData(
            Guid orderId,
            Guid paymentTypeId,
            [NotNull] IUser cashier,
            IReceiptPrinter printer,
            IViewManager viewManager,
            IPaymentDataContext context);

        void Pay(
            decimal sum,
            [NotNull] IOrder order,
            Guid paymentTypeId,
            Guid transactionId,
            [NotNull] IPointOfSale pointOfSale,
            [NotNull] IUser cashier,
            [NotNull] IOperationService operationService,
	        IReceiptPrinter printer,
            [NotNull] IViewManager viewManager,
            IPaymentDataContext context);

        /// <summary>
        /// The order id is nullable here and in ReturnPayment, whereas Pay takes a whole IOrder and
        /// PaySilently a plain Guid.
        /// </summary>
        void EmergencyCancelPayment(
            decimal sum,
            Guid? orderId,
            Guid paymentTypeId,
            Guid transactionId,
            [NotNull] IPointOfSale pointOfSale,
            [NotNull] IUser cashier,
	        IReceiptPrinter printer,
            IViewManager viewManager,
            IPaymentDataContext context);

        void ReturnPayment(
            decimal sum,
            Guid? orderId,
            Guid paymentTypeId,
            Guid transactionId,
            [NotNull] IPointOfSale pointOfSale,
            [NotNull] IUser cashier,
	        IReceiptPrinter printer,
            [NotNull] IViewManager viewManager,
            IPaymentDataContext context);

		void OnPaymentAdded(
			[NotNull] IOrder order, 
			[NotNull] IPaymentItem paymentItem,
			[NotNull] IUser cashier,
			[NotNull] IOperationService operationService,
			IReceiptPrinter printer, 
			[NotNull] IViewManager viewManager,
			IPaymentDataContext context);

		/// <summary>
		/// Same parameters as OnPaymentAdded, but it returns a bool.
		/// </summary>
		bool OnPreliminaryPaymentEditing(
			[NotNull] IOrder order,
			[NotNull] IPaymentItem paymentItem,
			[NotNull] IUser cashier,
			[NotNull] IOperationService operationService,
			IReceiptPrinter printer,
			[NotNull] IViewManager viewManager,
			IPaymentDataContext context);

        /// <summary>
        /// Has no transaction id or IPaymentDataContext; only the sum, type, point of sale,
        /// cashier, printer and view manager reach it.
        /// </summary>
        void ReturnPaymentWithoutOrder(
            decimal sum,
            Guid paymentTypeId,
            [NotNull] IPointOfSale pointOfSale,
            [NotNull] IUser cashier,
	        IReceiptPrinter printer,
            [NotNull] IViewManager viewManager);

        /// <summary>
        /// Neither silent method has an IViewManager parameter, so implementations get no view
        /// manager to show UI through.
        /// </summary>
        void PaySilently(
            decimal sum,
            Guid orderId,
            Guid paymentTypeId,
            Guid transactionId,
            [NotNull] IPointOfSale pointOfSale,
            [NotNull] IUser cashier,
	        IReceiptPrinter printer,
            IPaymentDataContext context);

        void EmergencyCancelPaymentSilently(
            decimal sum,
            Guid? orderId,
            Guid paymentTypeId,
            Guid transactionId,
            [NotNull] IPointOfSale pointOfSale,
            [NotNull] IUser cashier,
	        IReceiptPrinter printer,
            IPaymentDataContext context);

        bool CanPaySilently(
            decimal sum,
            Guid? orderId,
            Guid paymentTypeId,
            IPaymentDataContext context);
    }
}

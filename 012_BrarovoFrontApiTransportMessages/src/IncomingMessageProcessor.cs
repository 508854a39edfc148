/*
 * Routes each incoming queue message to a handler. ProcessAsync first rejects a blank body or
 * route. It then sends any message whose headers carry the TrnIsCloudCall key to the cloud API
 * processor. Otherwise it matches the route string against a fixed table, deserializes the JSON
 * body into that route's request contract and passes it on with the correlation id. The
 * constructor builds every handler once, and all but the cloud one share the single queue manager
 * it receives, so every call on one instance reuses the same handler objects. Unknown routes end
 * in NotSupportedException, and no exception is caught here.
 */
using Brarovo.Front.Api.Transport.CreateDeliveryOrder;
using Brarovo.Front.Api.Transport.Infrastructure.CloudConnector;
using Brarovo.Front.Api.Transport.Infrastructure.Notifications;
using Brarovo.Front.Api.Transport.Notifications;
using Brarovo.Front.Api.Transport.Rides;
using Brarovo.Front.Api.Transport.Reserves;
using Brarovo.Front.Api.Transport.StopList;
using Brarovo.Front.Api.Transport.TableOrders;
using Brarovo.Front.Api.Transport.TerminalGroupData;
using Brarovo.Front.Api.Transport.UpdateOrder;
using Brarovo.Front.Api.Transport.UpdateOrder.FullOrderUpdate;
using Brarovo.Front.Api.Transport.Users;
using iikoTransport.Utils;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Brarovo.Front.Api.Transport.MessagesQueue
{
    /// <summary>
    /// Holds no per-message data of its own, so a ProcessAsync call depends only on its arguments
    /// and on what the chosen handler does.
    /// </summary>
    public class IncomingMessageProcessor
    {
        /// <summary>
        /// Handles every message flagged as a cloud call, whatever its route; it is the one handler
        /// built without the queue manager.
        /// </summary>
        private readonly CloudApiMessageProcessor cloudApiMessageProcessor;
        /// <summary>
        /// Each handler from here on serves exactly one route of the switch in ProcessAsync and is
        /// created once in the constructor, so the same instance handles every message on that
        /// route.
        /// </summary>
        private readonly CreateDeliveryOrderProcessor createDeliveryOrderProcessor;
        private readonly CreateReserveProcessor createReserveProcessor;
        private readonly CancelReserveProcessor cancelReserveProcessor;
        private readonly UpdateDeliveryProblemProcessor updateDeliveryProblemProcessor;
        private readonly UpdatePaymentsProcessor updatePaymentsProcessor;
        private readonly UpdateDeliveryStatusProcessor updateDeliveryStatusProcessor;
        private readonly UpdateDeliveryCourierProcessor updateDeliveryCourierProcessor;
        private readonly UpdateDeliveryEcsProcessor updateDeliveryEcsProcessor;
        private readonly CreateTableOrderProcessor createTableOrderProcessor;
        private readonly AddOrderItemsProcessor addOrderItemsProcessor;
        private readonly CloseOrderProcessor closeOrderProcessor;
        private readonly CancelDeliveryOrderProcessor cancelDeliveryOrderProcessor;
        private readonly ChangeOrderDeliveryTimeProcessor changeOrderDeliveryTimeProcessor;
        private readonly ChangeDeliveryPointProcessor changeDeliveryPointProcessor;
        private readonly ChangeServiceTypeProcessor changeServiceTypeProcessor;
        private readonly SendEntityUpdatesProcessor sendEntityUpdatesProcessor;
        private readonly ChangePaymentsProcessor changePaymentsProcessor;
        private readonly ChangeDeliveryCommentProcessor changeDeliveryCommentProcessor;
        private readonly PrintDeliveryBillProcessor printDeliveryBillProcessor;
        private readonly TextNotificationProcessor textNotificationProcessor;
        private readonly ChangeDeliveryConfirmTimeProcessor changeDeliveryConfirmTimeProcessor;
        private readonly ChangeDeliveryOperatorProcessor changeDeliveryOperatorProcessor;
        private readonly InitTableOrderProcessor initTableOrderProcessor;
        private readonly InitTableOrderByPosOrderProcessor initTableOrderByPosOrderProcessor;
        private readonly AddCustomerToTableOrderProcessor addCustomerToTableOrderProcessor;
        /// <summary>
        /// Serves Commands/CollectTerminalGroupFullLogs, the only route whose contract comes from
        /// CommandsService.
        /// </summary>
        private readonly CollectTerminalGroupFullLogsProcessor collectTerminalGroupFullLogsProcessor;
        /// <summary>
        /// Reached through Process with the request and correlation id only, so unlike the
        /// ProcessCommand handlers it never receives the route string.
        /// </summary>
        private readonly FullOrderUpdateProcessor fullOrderUpdateProcessor;
        private readonly UpdateRidesProcessor updateRidesProcessor;
        private readonly OpenPersonalSessionProcessor openPersonalSessionProcessor;
        private readonly ClosePersonalSessionProcessor closePersonalSessionProcessor;
        private readonly AddOrderPaymentsProcessor addOrderPaymentsProcessor;
        private readonly AddProductsToStopListProcessor addProductsToStopListProcessor;
        private readonly RemoveProductsFromStopListProcessor removeProductsFromStopListProcessor;
        private readonly ClearStopListProcessor clearStopListProcessor;
        private readonly ChangeDeliveryExternalDataProcessor changeDeliveryExternalDataProcessor;
        private readonly ChangeTableOrderExternalDataProcessor changeTableOrderExternalDataProcessor;
        private readonly ChangeDriverInfoProcessor changeDriverInfoProcessor;

        /// <summary>
        /// Throws before any handler is created if the manager is null, so this constructor never
        /// hands a null manager to a handler.
        /// </summary>
        public IncomingMessageProcessor(IMessagesQueueManager messagesQueueManager)
        {
            if (messagesQueueManager == null)
            {
                throw new ArgumentNullException(nameof(messagesQueueManager));
            }

            // Built with no arguments, so it does not receive the queue manager passed to this
            // constructor.
            this.cloudApiMessageProcessor = new CloudApiMessageProcessor();

            // Every remaining handler gets the same manager instance; changing which manager one
            // handler uses means changing this wiring, not the switch.
            this.createDeliveryOrderProcessor = new CreateDeliveryOrderProcessor(messagesQueueManager);
            this.createReserveProcessor = new CreateReserveProcessor(messagesQueueManager);
            this.cancelReserveProcessor = new CancelReserveProcessor(messagesQueueManager);
            this.updateDeliveryProblemProcessor = new UpdateDeliveryProblemProcessor(messagesQueueManager);
            this.updatePaymentsProcessor = new UpdatePaymentsProcessor(messagesQueueManager);
            this.updateDeliveryStatusProcessor = new UpdateDeliveryStatusProcessor(messagesQueueManager);
            this.updateDeliveryCourierProcessor = new UpdateDeliveryCourierProcessor(messagesQueueManager);
            this.updateDeliveryEcsProcessor = new UpdateDeliveryEcsProcessor(messagesQueueManager);
            this.createTableOrderProcessor = new CreateTableOrderProcessor(messagesQueueManager);
            this.addOrderItemsProcessor = new AddOrderItemsProcessor(messagesQueueManager);
            this.closeOrderProcessor = new CloseOrderProcessor(messagesQueueManager);
            this.cancelDeliveryOrderProcessor = new CancelDeliveryOrderProcessor(messagesQueueManager);
            this.changeOrderDeliveryTimeProcessor = new ChangeOrderDeliveryTimeProcessor(messagesQueueManager);
            this.changeDeliveryPointProcessor = new ChangeDeliveryPointProcessor(messagesQueueManager);
            this.changeServiceTypeProcessor = new ChangeServiceTypeProcessor(messagesQueueManager);
            this.sendEntityUpdatesProcessor = new SendEntityUpdatesProcessor(messagesQueueManager);
            this.changePaymentsProcessor = new ChangePaymentsProcessor(messagesQueueManager);
            this.changeDeliveryCommentProcessor = new ChangeDeliveryCommentProcessor(messagesQueueManager);
            this.printDeliveryBillProcessor = new PrintDeliveryBillProcessor(messagesQueueManager);
            this.textNotificationProcessor = new TextNotificationProcessor(messagesQueueManager);
            this.changeDeliveryConfirmTimeProcessor = new ChangeDeliveryConfirmTimeProcessor(messagesQueueManager);
            this.changeDeliveryOperatorProcessor = new ChangeDeliveryOperatorProcessor(messagesQueueManager);
            this.initTableOrderProcessor = new InitTableOrderProcessor(messagesQueueManager);
            this.initTableOrderByPosOrderProcessor = new InitTableOrderByPosOrderProcessor(messagesQueueManager);
            this.addCustomerToTableOrderProcessor = new AddCustomerToTableOrderProcessor(messagesQueueManager);
            this.collectTerminalGroupFullLogsProcessor = new CollectTerminalGroupFullLogsProcessor(messagesQueueManager);
            this.updateRidesProcessor = new UpdateRidesProcessor(messagesQueueManager);
            this.openPersonalSessionProcessor = new OpenPersonalSessionProcessor(messagesQueueManager);
            this.closePersonalSessionProcessor = new ClosePersonalSessionProcessor(messagesQueueManager);
            this.addOrderPaymentsProcessor = new AddOrderPaymentsProcessor(messagesQueueManager);
            this.addProductsToStopListProcessor = new AddProductsToStopListProcessor(messagesQueueManager);
            this.removeProductsFromStopListProcessor = new RemoveProductsFromStopListProcessor(messagesQueueManager);
            this.clearStopListProcessor = new ClearStopListProcessor(messagesQueueManager);
            this.fullOrderUpdateProcessor = new FullOrderUpdateProcessor(messagesQueueManager);
            this.changeDeliveryExternalDataProcessor = new ChangeDeliveryExternalDataProcessor(messagesQueueManager);
            this.changeTableOrderExternalDataProcessor = new ChangeTableOrderExternalDataProcessor(messagesQueueManager);
            // A new route needs a field, a line here and a case in ProcessAsync; a field left out
            // of this list stays null and its route fails with NullReferenceException when
            // dispatched.
            this.changeDriverInfoProcessor = new ChangeDriverInfoProcessor(messagesQueueManager);
        }

        /// <summary>
        /// Dispatches one message: it validates the arguments, checks the cloud flag, then picks a
        /// handler by route. timeout and headers are used only on the cloud path and are ignored by
        /// the route switch.
        /// </summary>
        public async Task ProcessAsync(string message, string route, int? timeout, Guid correlationId, IDictionary<string, string> headers)
        {
            // A null, empty or whitespace-only body throws ArgumentNullException; for example, a
            // body of "  " fails here before the route is checked.
            if (string.IsNullOrWhiteSpace(message))
            {
                throw new ArgumentNullException(nameof(message));
            }

            // A blank route is rejected here with ArgumentNullException, so it never reaches the
            // NotSupportedException in the switch's default branch.
            if (string.IsNullOrWhiteSpace(route))
            {
                throw new ArgumentNullException(nameof(route));
            }

            // Only the presence of the TrnIsCloudCall key matters and its value is never read, so
            // even a header set to "false" takes the cloud path; null headers skip this branch.
            // Because the check comes before the switch, a flagged message with route
            // Orders/CreateOrder goes to the cloud processor, not to the delivery-order handler.
            if (headers != null && headers.ContainsKey("TrnIsCloudCall"))
            {
                // The raw JSON string is forwarded unparsed together with route, timeout,
                // correlation id and headers.
                await this.cloudApiMessageProcessor.ProcessAsync(message, route, timeout, correlationId, headers);

                // Returning here keeps a cloud-flagged message from also being dispatched by
                // route.
                return;
            }

            // The string switch uses ordinal, case-sensitive equality, so "orders/createorder" or
            // a route with a trailing slash falls to default. Each case deserializes the body into
            // its own contract type; if FromJson throws, nothing is dispatched and the exception
            // leaves ProcessAsync.
            switch (route)
            {
                // The one awaited dispatch: the returned task completes only after the handler's
                // Process finishes, and the return skips the trailing await.
                case "Commands/CollectTerminalGroupFullLogs":
                    {
                        var request = message.FromJson<iikoTransport.CommandsService.Contracts.Front.CollectTerminalGroupFullLogsRequest>();
                        await this.collectTerminalGroupFullLogsProcessor.Process(request, correlationId);
                        return;
                    }

                // Pattern for the ProcessCommand cases below: the route string is passed along
                // with the request and correlation id. The call is not awaited, so control moves
                // to the break as soon as ProcessCommand returns, and anything it throws
                // synchronously propagates out of ProcessAsync.
                case "Orders/CreateOrder":
                    {
                        var request = message.FromJson<iikoTransport.OrdersService.Contracts.Front.Incoming.CreateOrderRequest>();
                        this.createDeliveryOrderProcessor.ProcessCommand(request, route, correlationId);
                        break;
                    }

                case "Orders/UpdateOrderProblem":
                    {
                        var request = message.FromJson<iikoTransport.OrdersService.Contracts.Front.Incoming.UpdateOrderProblemRequest>();
                        this.updateDeliveryProblemProcessor.ProcessCommand(request, route, correlationId);
                        break;
                    }

                case "Orders/UpdateOrderPayments":
                    {
                        var request = message.FromJson<iikoTransport.OrdersService.Contracts.Front.Incoming.UpdateOrderPaymentsRequest>();
                        this.updatePaymentsProcessor.ProcessCommand(request, route, correlationId);
                        break;
                    }

                case "Orders/UpdateDeliveryStatus":
                    {
                        var request = message.FromJson<iikoTransport.OrdersService.Contracts.Front.Incoming.UpdateDeliveryStatusRequest>();
                        this.updateDeliveryStatusProcessor.ProcessCommand(request, route, correlationId);
                        break;
                    }

                // Shares its request contract with Orders/ChangeTableOrderExternalData; only the
                // route decides whether the delivery handler or the table-order handler gets it,
                // so the payload cannot steer this choice.
                case "Orders/ChangeDeliveryExternalData":
                    {
                        var request = message.FromJson<iikoTransport.OrdersService.Contracts.Front.Incoming.UpdateOrder.ChangeExternalDataRequest>();
                        this.changeDeliveryExternalDataProcessor.ProcessCommand(request, route, correlationId);
                        break;
                    }

                // Same contract as the case above, sent to the table-order handler instead.
                case "Orders/ChangeTableOrderExternalData":
                    {
                        var request = message.FromJson<iikoTransport.OrdersService.Contracts.Front.Incoming.UpdateOrder.ChangeExternalDataRequest>();
                        this.changeTableOrderExternalDataProcessor.ProcessCommand(request, route, correlationId);
                        break;
                    }

                case "Orders/UpdateOrderCourier":
                    {
                        var request = message.FromJson<iikoTransport.OrdersService.Contracts.Front.Incoming.UpdateOrderCourierRequest>();
                        this.updateDeliveryCourierProcessor.ProcessCommand(request, route, correlationId);
                        break;
                    }

                case "Orders/CreateReserve":
                    {
                        var request = message.FromJson<iikoTransport.OrdersService.Contracts.Front.Incoming.CreateReserveRequest>();
                        this.createReserveProcessor.ProcessCommand(request, route, correlationId);
                        break;
                    }

                case "Orders/CancelReserve":
                    {
                        var request = message.FromJson<iikoTransport.OrdersService.Contracts.Front.Incoming.CancelReserveRequest>();
                        this.cancelReserveProcessor.ProcessCommand(request, route, correlationId);
                        break;
                    }

                case "Orders/UpdateOrderEcs":
                    {
                        var request = message.FromJson<iikoTransport.OrdersService.Contracts.Front.Incoming.UpdateOrderEcsRequest>();
                        this.updateDeliveryEcsProcessor.ProcessCommand(request, route, correlationId);
                        break;
                    }

                // Separate from Orders/CreateOrder above, with its own contract type and handler.
                case "Orders/CreateTableOrder":
                    {
                        var request = message.FromJson<iikoTransport.OrdersService.Contracts.Front.Incoming.CreateTableOrderRequest>();
                        this.createTableOrderProcessor.ProcessCommand(request, route, correlationId);
                        break;
                    }

                case "Orders/AddOrderItems":
                    {
                        var request = message.FromJson<iikoTransport.OrdersService.Contracts.Front.Incoming.AddOrderItemsRequest>();
                        this.addOrderItemsProcessor.ProcessCommand(request, route, correlationId);
                        break;
                    }

                case "Orders/CloseOrder":
                    {
                        var request = message.FromJson<iikoTransport.OrdersService.Contracts.Front.Incoming.CloseOrderRequest>();
                        this.closeOrderProcessor.ProcessCommand(request, route, correlationId);
                        break;
                    }

                // Orders/CancelOrder goes to the handler field named for delivery cancellation;
                // the switch has no other cancel-order route.
                case "Orders/CancelOrder":
                    {
                        var request = message.FromJson<iikoTransport.OrdersService.Contracts.Front.Incoming.CancelOrderRequest>();
                        this.cancelDeliveryOrderProcessor.ProcessCommand(request, route, correlationId);
                        break;
                    }

                // The route name and the handler name differ here: Orders/ChangeCompleteBefore is
                // handled by the delivery-time handler.
                case "Orders/ChangeCompleteBefore":
                    {
                        var request = message.FromJson<iikoTransport.OrdersService.Contracts.Front.Incoming.UpdateOrder.ChangeCompleteBeforeRequest>();
                        this.changeOrderDeliveryTimeProcessor.ProcessCommand(request, route, correlationId);
                        break;
                    }

                case "Orders/ChangeDeliveryComment":
                    {
                        var request = message.FromJson<iikoTransport.OrdersService.Contracts.Front.Incoming.UpdateOrder.ChangeDeliveryCommentRequest>();
                        this.changeDeliveryCommentProcessor.ProcessCommand(request, route, correlationId);
                        break;
                    }

                case "Orders/ChangeDeliveryPoint":
                    {
                        var request = message.FromJson<iikoTransport.OrdersService.Contracts.Front.Incoming.UpdateOrder.ChangeDeliveryPointRequest>();
                        this.changeDeliveryPointProcessor.ProcessCommand(request, route, correlationId);
                        break;
                    }

                case "Orders/ChangeServiceType":
                    {
                        var request = message.FromJson<iikoTransport.OrdersService.Contracts.Front.Incoming.UpdateOrder.ChangeServiceTypeRequest>();
                        this.changeServiceTypeProcessor.ProcessCommand(request, route, correlationId);
                        break;
                    }

                case "Orders/ChangePayments":
                    {
                        var request = message.FromJson<iikoTransport.OrdersService.Contracts.Front.Incoming.UpdateOrder.ChangePaymentsRequest>();
                        this.changePaymentsProcessor.ProcessCommand(request, route, correlationId);
                        break;
                    }

                // The only route under Dictionaries; its contract comes from SyncService instead
                // of OrdersService.
                case "Dictionaries/SendEntityUpdates":
                    {
                        var request = message.FromJson<iikoTransport.SyncService.Contracts.Front.Incoming.SendEntityUpdatesRequest>();
                        this.sendEntityUpdatesProcessor.ProcessCommand(request, route, correlationId);
                        break;
                    }

                case "Orders/PrintDeliveryBill":
                    {
                        var request = message.FromJson<iikoTransport.OrdersService.Contracts.Front.Incoming.PrintDeliveryBillRequest>();
                        this.printDeliveryBillProcessor.ProcessCommand(request, route, correlationId);
                        break;
                    }

                // The body is read as a NotificationsService TextNotificationRequest.
                case "Notifications/Text":
                    {
                        var request = message.FromJson<iikoTransport.NotificationsService.Contracts.Front.TextNotificationRequest>();
                        this.textNotificationProcessor.ProcessCommand(request, route, correlationId);
                        break;
                    }

                case "Orders/ChangeDeliveryConfirmTime":
                    {
                        var request = message.FromJson<iikoTransport.OrdersService.Contracts.Front.Incoming.UpdateOrder.ChangeDeliveryConfirmTimeRequest>();
                        this.changeDeliveryConfirmTimeProcessor.ProcessCommand(request, route, correlationId);
                        break;
                    }

                case "Orders/ChangeDeliveryOperator":
                    {
                        var request = message.FromJson<iikoTransport.OrdersService.Contracts.Front.Incoming.UpdateOrder.ChangeDeliveryOperatorRequest>();
                        this.changeDeliveryOperatorProcessor.ProcessCommand(request, route, correlationId);
                        break;
                    }

                // Orders/InitTableOrder and Orders/InitTableOrderByPosOrder are separate routes,
                // each with its own contract and handler.
                case "Orders/InitTableOrder":
                    {
                        var request = message.FromJson<iikoTransport.OrdersService.Contracts.Front.Incoming.InitTableOrderRequest>();
                        this.initTableOrderProcessor.ProcessCommand(request, route, correlationId);
                        break;
                    }

                case "Orders/InitTableOrderByPosOrder":
                    {
                        var request = message.FromJson<iikoTransport.OrdersService.Contracts.Front.Incoming.InitTableOrderByPosOrderRequest>();
                        this.initTableOrderByPosOrderProcessor.ProcessCommand(request, route, correlationId);
                        break;
                    }

                case "Orders/AddCustomerToTableOrder":
                    {
                        var request = message.FromJson<iikoTransport.OrdersService.Contracts.Front.Incoming.AddCustomerToTableOrderRequest>();
                        this.addCustomerToTableOrderProcessor.ProcessCommand(request, route, correlationId);
                        break;
                    }

                // Uses an EmployeesService ToFront contract, as do the two personal-session routes
                // after it.
                case "Rides/UpdateRides":
                    {
                        var request = message.FromJson<iikoTransport.EmployeesService.Contracts.Front.ToFront.UpdateRidesRequest>();
                        this.updateRidesProcessor.ProcessCommand(request, route, correlationId);
                        break;
                    }

                case "Employees/OpenPersonalSession":
                    {
                        var request =
                            message.FromJson<iikoTransport.EmployeesService.Contracts.Front.ToFront.OpenPersonalSessionRequest>();
                        this.openPersonalSessionProcessor.ProcessCommand(request, route, correlationId);
                        break;
                    }

                case "Employees/ClosePersonalSession":
                    {
                        var request =
                            message.FromJson<iikoTransport.EmployeesService.Contracts.Front.ToFront.ClosePersonalSessionRequest>();
                        this.closePersonalSessionProcessor.ProcessCommand(request, route, correlationId);
                        break;
                    }

                // Orders/AddOrderPayments, Orders/UpdateOrderPayments and Orders/ChangePayments
                // are three distinct routes with distinct contracts and handlers; none falls back
                // to another.
                case "Orders/AddOrderPayments":
                    {
                        var request = message.FromJson<iikoTransport.OrdersService.Contracts.Front.Incoming.AddOrderPaymentsRequest>();
                        this.addOrderPaymentsProcessor.ProcessCommand(request, route, correlationId);
                        break;
                    }

                // Each stop-list operation (add, remove, clear) has its own route, ProductsService
                // contract and handler.
                case "Products/AddProductsToStopList":
                    {
                        var request = message.FromJson<iikoTransport.ProductsService.Contracts.Front.AddProductsToStopListRequest>();
                        this.addProductsToStopListProcessor.ProcessCommand(request, route, correlationId);
                        break;
                    }

                case "Products/RemoveProductsFromStopList":
                    {
                        var request = message.FromJson<iikoTransport.ProductsService.Contracts.Front.RemoveProductsFromStopListRequest>();
                        this.removeProductsFromStopListProcessor.ProcessCommand(request, route, correlationId);
                        break;
                    }

                case "Products/ClearStopList":
                    {
                        var request = message.FromJson<iikoTransport.ProductsService.Contracts.Front.ClearStopListRequest>();
                        this.clearStopListProcessor.ProcessCommand(request, route, correlationId);
                        break;
                    }

                // Unlike the ProcessCommand cases, this case calls Process with only the request
                // and correlation id and does not await it.
                case "Orders/FullOrderUpdate":
                {
                    var request = message.FromJson<iikoTransport.OrdersService.Contracts.Front.Incoming.UpdateOrder
                        .FullOrderUpdateRequest>();
                        this.fullOrderUpdateProcessor.Process(request, correlationId);
                        break;
                    }

                // The last explicit route before default.
                case "Orders/ChangeDriverInfo":
                    {
                        var request =
                            message
                                .FromJson<iikoTransport.OrdersService.Contracts.Front.Incoming.ChangeDriverInfoRequest>();
                        this.changeDriverInfoProcessor.ProcessCommand(request, route, correlationId);
                        break;
                    }

                // Reached by any non-blank route not listed above. The exception text quotes the
                // route, e.g. Route "Orders/Unknown" is not supported. At this point the body has
                // been checked for blankness but never parsed.
                default:
                    throw new NotSupportedException($"Route \"{route}\" is not supported.");
            }

            // Awaiting an already completed task finishes synchronously, so on every break path
            // the returned task is complete once the chosen handler call has returned.
            await Task.CompletedTask;
        }
    }
}

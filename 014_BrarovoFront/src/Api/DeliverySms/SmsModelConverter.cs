/*
 * Builds the model that delivery SMS templates render, from the front API's delivery order data.
 * ConvertDelivery is the entry point. It copies the delivery's own fields and hands the delivery
 * and its group of split deliveries to ConvertOrder, which merges items, payments and sums across
 * the whole group. Each nested object (customer, users, address, products, modifiers, payments)
 * has its own private converter. Source status enums are translated case by case, and any value
 * not listed throws. Compound items are flattened into one or two order items, so the model's item
 * list can be longer than the source list.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Linq;
using Brarovo.Front.Api.Data.Assortment;
using Brarovo.Front.Api.Data.Brd;
using Brarovo.Front.Api.Data.Common;
using Brarovo.Front.Api.Data.DataTransferObjects;
using Brarovo.Front.Api.Data.Orders;
using Brarovo.Front.Api.Data.Payments;
using Brarovo.Front.Api.Data.Security;
using Brarovo.Front.Api.DeliverySms.Extensions;
using Brarovo.Front.Api.DeliverySms.TemplateModel;
using Address = Brarovo.Front.Api.DeliverySms.TemplateModel.Address;
using Product = Brarovo.Front.Api.DeliverySms.TemplateModel.Product;
using User = Brarovo.Front.Api.DeliverySms.TemplateModel.User;

namespace Brarovo.Front.Api.DeliverySms
{
    /// <summary>
    /// Holds no state: every method is static and builds new model objects from its arguments, so
    /// calls may run in any order.
    /// </summary>
    internal static class SmsModelConverter
    {       
        /// <summary>
        /// Throws ArgumentNullException when either argument is null, and InvalidOperationException
        /// when the delivery is not in splitDeliveries. Identity, contact data and times come from
        /// this delivery alone, while order items, payments and sums come from the whole group.
        /// </summary>
        public static Delivery ConvertDelivery(IDeliveryOrder delivery, IReadOnlyCollection<IDeliveryOrder> splitDeliveries)
        {
            if (delivery == null)
            {
                throw new ArgumentNullException(nameof(delivery));
            }
            if (splitDeliveries == null)
            {
                throw new ArgumentNullException(nameof(splitDeliveries));
            }
            // The group must include this delivery, because ConvertOrder reads items and payments
            // only from the group; a delivery left out of it would lose its own lines.
            if (!splitDeliveries.Contains(delivery))
            {
                throw new InvalidOperationException("splitDeliveries must contains delivery");
            }

            var order = ConvertOrder(delivery, splitDeliveries);
            // Optional references become null in the model rather than being passed on, because
            // the nested converters throw ArgumentNullException on null input.
            var customer = delivery.Client != null ? ConvertCustomer(delivery.Client) : default;
            var courier = delivery.Courier != null ? ConvertUser(delivery.Courier) : default;
            var operatorOfDelivery = delivery.DeliveryOperator != null ? ConvertUser(delivery.DeliveryOperator) : default;
            var deliveryState = ConvertDeliveryStatus(delivery.DeliveryStatus);
            var addressOfDelivery = delivery.Address != null ? ConvertAddress(delivery.Address) : default;
            var marketingSourceName = delivery.MarketingSource?.Name;

            var result = new Delivery(
               delivery.Id,
               order,
               customer,
               delivery.Number,

               courier,
               operatorOfDelivery,
               deliveryState,

               delivery.Phone,
               delivery.Email,
               delivery.Comment,
               
               addressOfDelivery,
               
               delivery.CreateTime,
               delivery.ExpectedDeliverTime,
               delivery.ConfirmTime,
               delivery.BillTime,
               delivery.PrintTime,
               delivery.SendTime,
               delivery.ActualDeliverTime,
               delivery.DeliveryCloseTime,
               delivery.PredictedCookingCompleteTime,
               delivery.PredictedDeliveryTime,
               delivery.Duration,
               delivery.OriginName,
               delivery.CafeAddress,
               delivery.HasProblem,
               delivery.ProblemComment,
               delivery.SplitBetweenPersons,
               delivery.EstimatedGuestsCount,
               marketingSourceName,
               delivery.IndexInCourierRoute);
            
            return result;
        }

        /// <summary>
        /// Several source statuses collapse onto one model status: Created, Confirmed, Printed and
        /// Sent all become New, so a template cannot tell them apart.
        /// </summary>
        private static Delivery.DeliveryStatus ConvertDeliveryStatus(Data.Brd.DeliveryStatus status)
        {
            switch (status)
            {
                case Data.Brd.DeliveryStatus.Unconfirmed:
                    return Delivery.DeliveryStatus.Unconfirmed;
                    
                case Data.Brd.DeliveryStatus.Created:
                case Data.Brd.DeliveryStatus.Confirmed:
                case Data.Brd.DeliveryStatus.Printed:
                case Data.Brd.DeliveryStatus.Sent:
                    return Delivery.DeliveryStatus.New;
                    
                case Data.Brd.DeliveryStatus.Awaiting:
                    return Delivery.DeliveryStatus.Waiting;
                    
                case Data.Brd.DeliveryStatus.OnTheWay:
                    return Delivery.DeliveryStatus.OnWay;
                    
                case Data.Brd.DeliveryStatus.Delivered:
                    return Delivery.DeliveryStatus.Delivered;
                    
                case Data.Brd.DeliveryStatus.Closed:
                    return Delivery.DeliveryStatus.Closed;
                    
                case Data.Brd.DeliveryStatus.Cancelled:
                    return Delivery.DeliveryStatus.Cancelled;
                    
                // Any status without a case here makes the whole delivery conversion throw
                // ArgumentOutOfRangeException.
                default:
                    throw new ArgumentOutOfRangeException($"Unknown delivery status: {status}");
            }
        }

        /// <summary>
        /// Id, status, open, bill and close times, number and ProcessedPaymentsSum are read from
        /// order alone. Items, payments and the three sums are aggregated over every entry in
        /// splitOrders.
        /// </summary>
        private static OrderInfo ConvertOrder(IDeliveryOrder order, IReadOnlyCollection<IDeliveryOrder> splitOrders)
        {
            if (order == null)
            {
                throw new ArgumentNullException(nameof(order));
            }
            if (splitOrders == null)
            {
                throw new ArgumentNullException(nameof(splitOrders));
            }

            var orderStatus = ConvertOrderStatus(order.Status);

            // Cast throws InvalidCastException on an item that is not an IOrderCookingItem.
            // SelectMany is needed because one compound item can yield two order items.
            var orderItems = splitOrders.SelectMany(o => o.Items).Cast<IOrderCookingItem>().SelectMany(ConvertOrderItem).ToList();
            var paymentItems = splitOrders.SelectMany(o => o.Payments).Select(ConvertPaymentItem).ToList();
                        
            var orderSum = splitOrders.Sum(o => o.FullSum);
            // Worked example: payments of 1200 against a combined FullSum of 1000 give 200, while
            // payments of 800 give -200, which is clamped to 0, so the value is never negative.
            // Payments of every status are counted, because paymentItems is not filtered.
            var prepaySum = Math.Max(paymentItems.Sum(p => p.Sum) - orderSum, 0);
            // Summed from ResultSum over the group, separately from the FullSum total used above.
            var percentageServicesSum = splitOrders.Sum(o => o.ResultSum);

            var result = new OrderInfo(
               order.Id,
               orderSum,
               percentageServicesSum,
               prepaySum,
               orderStatus,
               order.OpenTime,
               order.BillTime,
               order.DeliveryCloseTime,
               order.Number,
               order.ProcessedPaymentsSum,
               orderItems,
               paymentItems);

            return result;
        }

        private static OrderInfo.OrderStatus ConvertOrderStatus(Data.Orders.OrderStatus status)
        {
            switch (status)
            {
                case Data.Orders.OrderStatus.New:
                    return OrderInfo.OrderStatus.New;
                    
                case Data.Orders.OrderStatus.Bill:
                    return OrderInfo.OrderStatus.Bill;
                    
                case Data.Orders.OrderStatus.Closed:
                    return OrderInfo.OrderStatus.Closed;
                    
                case Data.Orders.OrderStatus.Deleted:
                    return OrderInfo.OrderStatus.Deleted;
                    
                default:
                    throw new ArgumentOutOfRangeException($"Unknown order status: {status}");
            }
        }
        
        /// <summary>
        /// Returns a sequence so that both item kinds share one shape: a product item yields
        /// exactly one element, and a compound item yields one or two. Status and comment are
        /// converted once here and passed to whichever branch runs.
        /// </summary>
        private static IEnumerable<OrderItem> ConvertOrderItem(IOrderCookingItem item)
        {
            if (item == null)
            {
                throw new ArgumentNullException(nameof(item));
            }

            var itemStatus = ConvertOrderItemStatus(item.Status);
            var itemComment = item.Comment?.Comment;
            
            if (item is IOrderProductItem productItem)
            {
                return new[] { ConvertOrderItemProduct(productItem, itemStatus, itemComment) };
            }
            if (item is IOrderCompoundItem compoundItem)
            {
                return ConvertOrderItemCompound(compoundItem, itemStatus, itemComment);
            }
            // Any other item type throws ArgumentException, which aborts the whole delivery
            // conversion.
            throw new ArgumentException($"Unexpected item {item.Id} of type {item.GetType()}.");
        }

        private static OrderItem ConvertOrderItemProduct(IOrderProductItem productItem, OrderItem.OrderItemStatus itemStatus, string itemComment)
        {
            if (productItem == null)
            {
                throw new ArgumentNullException(nameof(productItem));
            }

            var product = ConvertProduct(productItem.Product, productItem.FoodValue);
            // No parentAmount is passed, so the default of 1 applies. A modifier whose amount
            // depends on its parent is therefore only rounded to a whole number, not divided.
            var itemModifiers = productItem.AssignedModifiers.Select(m => ConvertOrderItemModifier(m)).ToList();
                       
            var result = new OrderItem(
                productItem.Id,
                product,
                productItem.Amount,
                productItem.Price,
                productItem.Cost,
                productItem.ResultSum,
                productItem.CookingTime,
                itemStatus,
                productItem.Deleted,
                itemComment,
                itemModifiers);

            return result;
        }

        /// <summary>
        /// This is a lazy iterator: nothing below runs, including the reads of the components,
        /// until the sequence is enumerated. ConvertOrder enumerates it through ToList, so any
        /// exception surfaces there.
        /// </summary>
        private static IEnumerable<OrderItem> ConvertOrderItemCompound(IOrderCompoundItem compoundItem, OrderItem.OrderItemStatus itemStatus, string itemComment)
        {
            var orderItemAmount = compoundItem.Amount;

            var primaryCompoundComponent = compoundItem.PrimaryComponent;
            var secondaryCompoundComponent = compoundItem.SecondaryComponent;
            // With a secondary component the amount is split between the two halves, so an Amount
            // of 2 gives 1 to each. Without one, the primary component keeps the full amount.
            var orderCompoundComponentsAmount = secondaryCompoundComponent != null ? (compoundItem.Amount / 2) : compoundItem.Amount;
            
            // Common modifiers are divided by the whole item amount and primary modifiers by the
            // per-component amount. Both lists go on the primary item only, so the secondary item
            // carries just its own modifiers.
            var commonModifiers = compoundItem.CommonModifiers.Select(m => ConvertOrderItemModifier(m, orderItemAmount));
            var productPrimaryModifiers = primaryCompoundComponent.Modifiers.Select(m => ConvertOrderItemModifier(m, orderCompoundComponentsAmount));
            var itemModifiers = commonModifiers.Concat(productPrimaryModifiers).ToList();

            var primaryProduct = ConvertProduct(primaryCompoundComponent.Product, primaryCompoundComponent.FoodValue);
            yield return new OrderItem(
                primaryCompoundComponent.Id,
                primaryProduct,
                orderCompoundComponentsAmount,
                primaryCompoundComponent.Price,
                primaryCompoundComponent.Cost,                
                primaryCompoundComponent.Cost,
                compoundItem.CookingTime,
                itemStatus,
                compoundItem.Deleted,
                itemComment,
                itemModifiers);

            // Emitted only when a secondary component exists. Its modifiers use the default
            // parentAmount of 1, not the split amount.
            if (secondaryCompoundComponent != null)
            {
                var secondaryProduct = ConvertProduct(secondaryCompoundComponent.Product, secondaryCompoundComponent.FoodValue);
                var secondaryProductModifier = secondaryCompoundComponent.Modifiers.Select(modifierItem => ConvertOrderItemModifier(modifierItem)).ToList();

                yield return new OrderItem(
                    secondaryCompoundComponent.Id,
                    secondaryProduct,
                    orderCompoundComponentsAmount,
                    secondaryCompoundComponent.Price,
                    secondaryCompoundComponent.Cost,
                    secondaryCompoundComponent.Cost,
                    compoundItem.CookingTime,
                    itemStatus,
                    compoundItem.Deleted,
                    itemComment,
                    secondaryProductModifier);
            }
        }
        
        /// <summary>
        /// Unless a modifier's amount is independent of its parent, it is divided by parentAmount
        /// and rounded. For example, an amount of 4 under a parent amount of 2 gives 2.
        /// </summary>
        private static OrderItemModifier ConvertOrderItemModifier(IOrderModifierItem item, decimal parentAmount = 1)
        {
            if (item == null)
            {
                throw new ArgumentNullException(nameof(item));
            }

            // Math.Round on a decimal rounds halves to even, so 3 / 2 = 1.5 becomes 2 and 5 / 2 =
            // 2.5 also becomes 2. A parentAmount of 0 throws DivideByZeroException.
            var amount = item.AmountIndependentOfParentAmount ? item.Amount : Math.Round(item.Amount / parentAmount);

            var result = new OrderItemModifier(
                item.Id,
                item.Product.Name,
                amount,
                item.Price,
                item.Cost,
                item.ResultSum,
                item.Deleted);

            return result;
        }

        /// <summary>
        /// Maps each of the five item statuses one to one. Any other value throws
        /// ArgumentOutOfRangeException and aborts the conversion.
        /// </summary>
        private static OrderItem.OrderItemStatus ConvertOrderItemStatus(Data.Orders.OrderItemStatus status)
        {
            switch (status)
            {
                case Data.Orders.OrderItemStatus.Added:
                    return OrderItem.OrderItemStatus.Added;
                    
                case Data.Orders.OrderItemStatus.CookingCompleted:
                    return OrderItem.OrderItemStatus.CookingCompleted;
                    
                case Data.Orders.OrderItemStatus.CookingStarted:
                    return OrderItem.OrderItemStatus.CookingStarted;
                    
                case Data.Orders.OrderItemStatus.PrintedNotCooking:
                    return OrderItem.OrderItemStatus.PrintedNotCooking;
                    
                case Data.Orders.OrderItemStatus.Served:
                    return OrderItem.OrderItemStatus.Served;
                    
                default:
                    throw new ArgumentOutOfRangeException($"Unknown order item status: {status}");
            }
        }
        
        /// <summary>
        /// foodValue is supplied by the caller from the order item or compound component, not read
        /// from the product. A missing category gives a null category name instead of an error.
        /// </summary>
        private static Product ConvertProduct(IProduct product, FoodValue foodValue)
        {
            if (product == null)
            {
                throw new ArgumentNullException(nameof(product));
            }

            var categoryName = product.Category?.Name;
            
            var result = new Product(
                product.Id,
                product.Name,
                product.FullName,
                product.Description,
                product.ForeignName,
                product.DescriptionForeign,
                product.KitchenName,
                foodValue,
                product.Price,
                product.Number,
                categoryName);

            return result;
        }

        /// <summary>
        /// Throws when the payment is null, and through the status and type converters when the
        /// status is unmapped or the type is null.
        /// </summary>
        private static PaymentItem ConvertPaymentItem(IPaymentItem paymentItem)
        {
            if (paymentItem == null)
            {
                throw new ArgumentNullException(nameof(paymentItem));
            }
            
            var status = ConvertPaymentStatus(paymentItem.Status);
            var type = ConvertPaymentType(paymentItem.Type);

            var result = new PaymentItem(
                paymentItem.Id,
                paymentItem.Sum,
                type,
                status,
                paymentItem.IsPreliminary,
                paymentItem.IsExternal,
                paymentItem.IsProcessedExternally,
                paymentItem.IsPrepay);

            return result;
        }

        private static PaymentType ConvertPaymentType(IPaymentType paymentType)
        {
            if (paymentType == null)
            {
                throw new ArgumentNullException(nameof(paymentType));
            }

            // Only the Cash kind sets isCash; every other kind maps to false, so the template sees
            // just a cash or non-cash split.
            var isCash = paymentType.Kind == PaymentTypeKind.Cash;
            
            var result = new PaymentType(
                paymentType.Id,
                paymentType.Name,
                isCash);

            return result;
        }

        private static PaymentItem.PaymentStatus ConvertPaymentStatus(Data.Orders.PaymentStatus status)
        {
            switch (status)
            {
                case Data.Orders.PaymentStatus.New:
                    return PaymentItem.PaymentStatus.New;
                    
                case Data.Orders.PaymentStatus.Processed:
                    return PaymentItem.PaymentStatus.Processed;
                    
                case Data.Orders.PaymentStatus.Storned:
                    return PaymentItem.PaymentStatus.Storned;
                    
                case Data.Orders.PaymentStatus.Cancelled:
                    return PaymentItem.PaymentStatus.Cancelled;
                    
                default:
                    throw new ArgumentOutOfRangeException($"Unknown payment status: {status}");
            }
        }

        /// <summary>
        /// Used for both the courier and the delivery operator; only id, name and cell phone reach
        /// the model.
        /// </summary>
        private static User ConvertUser(IUser user)
        {
            if (user == null)
            {
                throw new ArgumentNullException(nameof(user));
            }

            var result = new User(
                user.Id,
                user.Name,
                user.CellPhone);

            return result;
        }       
        
        /// <summary>
        /// Addresses, phones and emails are each converted eagerly into new lists, so every element
        /// is mapped at this point.
        /// </summary>
        private static Customer ConvertCustomer(IClient customer)
        {
            if (customer == null)
            {
                throw new ArgumentNullException(nameof(customer));
            }

            var addresses = customer.Addresses.Select(ConvertAddress).ToList();
            var phones = customer.Phones.Select(ConvertPhone).ToList();
            var emails = customer.Emails.Select(ConvertEmail).ToList();

            var result = new Customer(
                customer.Name,
                customer.Surname,
                customer.Nick,
                customer.Comment,
                customer.CardNumber,
                customer.InBlacklist,
                customer.BlacklistReason,
                addresses,
                phones,
                emails);

            return result;
        }
        
        /// <summary>
        /// Phones and emails keep only their raw Value.
        /// </summary>
        private static Phone ConvertPhone(IPhone phone)
        {
            var result = new Phone(phone.Value);
            return result;
        }

        private static Email ConvertEmail(IEmail email)
        {
            var result = new Email(email.Value);
            return result;
        }

        /// <summary>
        /// text is the shortened one-line form from ReducedStringView, and the separate parts are
        /// kept as well, so a template can use either. Region and street become null when absent,
        /// and the city is read through the street, so it is null whenever the street is null.
        /// </summary>
        private static Address ConvertAddress(IAddress address)
        {
            var text = address.ReducedStringView();
            var region = address.Region?.Name;
            var street = address.Street?.Name;
            var city = address.Street?.City.Name;

            var result = new Address(
                text,
                
                address.Line1,
                address.Line2,
                
                region,
                street,
                city,
                
                address.House,
                address.Building,
                address.Flat,
                address.Entrance,
                address.Floor,
                address.Doorphone,
                address.AdditionalInfo);

            return result;
        }
    }
}

using System;
using System.Collections.Generic;

namespace Brarovo.Front.Api.DeliverySms.TemplateModel
{
    /// <summary>
    /// The order of a delivery; sums, items and payments cover all shown parts of a split delivery.
    /// </summary>
    public sealed class OrderInfo
    {
        public enum OrderStatus
        {
            New,
            Bill,
            Closed,
            Deleted
        }

        public OrderInfo(
            Guid id, decimal sum, decimal percentageServicesSum, decimal prepaySum, OrderStatus status,
            DateTime openTime, DateTime? billTime, DateTime? deliveryCloseTime, int number, decimal processedPaymentsSum,
            IReadOnlyList<OrderItem> items, IReadOnlyList<PaymentItem> payments)
        {
            Id = id;
            Sum = sum;
            PercentageServicesSum = percentageServicesSum;
            PrepaySum = prepaySum;
            Status = status;
            OpenTime = openTime;
            BillTime = billTime;
            DeliveryCloseTime = deliveryCloseTime;
            Number = number;
            ProcessedPaymentsSum = processedPaymentsSum;
            Items = items;
            Payments = payments;
        }

        public Guid Id { get; }

        /// <summary>
        /// The sum of the items, before discounts and increases.
        /// </summary>
        public decimal Sum { get; }

        /// <summary>
        /// The sum to pay, with discounts and increases (percentage services).
        /// </summary>
        public decimal PercentageServicesSum { get; }

        /// <summary>
        /// What the payments hold beyond the order's sum (0 when they don't reach it).
        /// </summary>
        public decimal PrepaySum { get; }

        public OrderStatus Status { get; }
        public DateTime OpenTime { get; }
        public DateTime? BillTime { get; }
        public DateTime? DeliveryCloseTime { get; }
        public int Number { get; }
        public decimal ProcessedPaymentsSum { get; }
        public IReadOnlyList<OrderItem> Items { get; }
        public IReadOnlyList<PaymentItem> Payments { get; }
    }
}

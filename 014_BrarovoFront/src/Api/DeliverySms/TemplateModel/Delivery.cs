/*
 * A delivery order as a flat, read-only object for templates to read. The constructor copies each
 * argument into a get-only property with no checks, so null references and nullable values reach
 * templates unchanged. Status uses the nested DeliveryStatus enum, a type separate from the
 * data-layer delivery status.
 */
using System;

namespace Brarovo.Front.Api.DeliverySms.TemplateModel
{
    /// <summary>
    /// A delivery order as SMS templates see it (the template's Model); client, courier, operator and
    /// address may be null.
    /// </summary>
    public sealed class Delivery
    {
        /// <summary>
        /// The values follow declaration order, from Unconfirmed = 0 to Cancelled = 6, so
        /// reordering the members changes their numbers.
        /// </summary>
        public enum DeliveryStatus
        {
            Unconfirmed,
            New,
            Waiting,
            OnWay,
            Delivered,
            Closed,
            Cancelled
        }

        public Delivery(
            Guid id, OrderInfo order, Customer customer, int number,
            User courier, User @operator, DeliveryStatus status,
            string phone, string email, string comment,
            Address address,
            DateTime createTime, DateTime? expectedDeliverTime, DateTime? confirmTime, DateTime? billTime, DateTime? printTime,
            DateTime? sendTime, DateTime? actualDeliverTime, DateTime? closeTime, DateTime? predictedCookingCompleteTime,
            DateTime? predictedDeliveryTime, int duration, string originName, string cafeAddress, bool hasProblem,
            string problemComment, bool splitBetweenPersons, int? estimatedGuestsCount, string marketingSource, int? indexInCourierRoute)
        {
            Id = id;
            Order = order;
            Customer = customer;
            Number = number;
            Courier = courier;
            Operator = @operator;
            Status = status;
            Phone = phone;
            Email = email;
            Comment = comment;
            Address = address;
            CreateTime = createTime;
            ExpectedDeliverTime = expectedDeliverTime;
            ConfirmTime = confirmTime;
            BillTime = billTime;
            PrintTime = printTime;
            SendTime = sendTime;
            ActualDeliverTime = actualDeliverTime;
            CloseTime = closeTime;
            PredictedCookingCompleteTime = predictedCookingCompleteTime;
            PredictedDeliveryTime = predictedDeliveryTime;
            Duration = duration;
            OriginName = originName;
            CafeAddress = cafeAddress;
            HasProblem = hasProblem;
            ProblemComment = problemComment;
            SplitBetweenPersons = splitBetweenPersons;
            EstimatedGuestsCount = estimatedGuestsCount;
            MarketingSource = marketingSource;
            IndexInCourierRoute = indexInCourierRoute;
        }

        public Guid Id { get; }
        public OrderInfo Order { get; }
        public Customer Customer { get; }
        public int Number { get; }
        public User Courier { get; }
        public User Operator { get; }
        public DeliveryStatus Status { get; }
        public string Phone { get; }
        public string Email { get; }
        public string Comment { get; }
        public Address Address { get; }
        /// <summary>
        /// CreateTime is the only timestamp that is not nullable, so every delivery has one, while
        /// each of the other times may be null.
        /// </summary>
        public DateTime CreateTime { get; }
        public DateTime? ExpectedDeliverTime { get; }
        public DateTime? ConfirmTime { get; }
        public DateTime? BillTime { get; }
        public DateTime? PrintTime { get; }
        public DateTime? SendTime { get; }
        public DateTime? ActualDeliverTime { get; }
        public DateTime? CloseTime { get; }
        public DateTime? PredictedCookingCompleteTime { get; }
        public DateTime? PredictedDeliveryTime { get; }

        /// <summary>
        /// Minutes the delivery is planned to take.
        /// </summary>
        public int Duration { get; }

        public string OriginName { get; }
        public string CafeAddress { get; }
        /// <summary>
        /// HasProblem and ProblemComment are set independently; the constructor does not tie the
        /// comment to the flag.
        /// </summary>
        public bool HasProblem { get; }
        public string ProblemComment { get; }
        public bool SplitBetweenPersons { get; }
        /// <summary>
        /// EstimatedGuestsCount may be null; no count is substituted.
        /// </summary>
        public int? EstimatedGuestsCount { get; }
        public string MarketingSource { get; }
        /// <summary>
        /// IndexInCourierRoute may be null; the constructor does not check it against Courier.
        /// </summary>
        public int? IndexInCourierRoute { get; }
    }
}

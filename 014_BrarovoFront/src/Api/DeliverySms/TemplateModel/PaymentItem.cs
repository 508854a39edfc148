/*
 * Immutable template data for one payment of an order. PaymentItem holds the sum, status and flags
 * and refers to a PaymentType that names the method and tells whether it is cash. Both
 * constructors only store their arguments, unchecked.
 */
using System;

namespace Brarovo.Front.Api.DeliverySms.TemplateModel
{
    public sealed class PaymentItem
    {
        /// <summary>
        /// Values follow declaration order, New = 0 to Cancelled = 3; reordering changes them.
        /// </summary>
        public enum PaymentStatus
        {
            New,
            Processed,
            Storned,
            Cancelled
        }

        public PaymentItem(
            Guid id, decimal sum, PaymentType type, PaymentStatus status, bool isPreliminary, bool isExternal,
            bool isProcessedExternally, bool isPrepay)
        {
            Id = id;
            Sum = sum;
            Type = type;
            Status = status;
            IsPreliminary = isPreliminary;
            IsExternal = isExternal;
            IsProcessedExternally = isProcessedExternally;
            IsPrepay = isPrepay;
        }

        public Guid Id { get; }
        public decimal Sum { get; }
        public PaymentType Type { get; }
        public PaymentStatus Status { get; }
        /// <summary>
        /// The four flags are independent booleans; nothing here rules out any combination.
        /// </summary>
        public bool IsPreliminary { get; }
        public bool IsExternal { get; }
        public bool IsProcessedExternally { get; }
        public bool IsPrepay { get; }
    }

    public sealed class PaymentType
    {
        public PaymentType(Guid id, string name, bool isCash)
        {
            Id = id;
            Name = name;
            IsCash = isCash;
        }

        public Guid Id { get; }
        public string Name { get; }
        public bool IsCash { get; }
    }
}

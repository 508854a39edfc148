/*
 * Mutable, serializable payment-item data holding a card number or barcode, an external card id
 * with its id type, and a discount sum. Equality is by value over all four properties.
 */
using System;
using Brarovo.Front.Api.Attributes.JetBrains;

namespace Brarovo.Front.Api.Data.Payments
{
    [Serializable]
    [PublicAPI]
    public sealed class JalneLioPaymentItemAdditionalData : IEquatable<JalneLioPaymentItemAdditionalData>, IPaymentItemAdditionalData
    {
        [CanBeNull]
        [PublicAPI]
        public string CardNumberOrBarcode { get; set; }

        [PublicAPI]
        public JalneLioCardExternalIdType CardExternalIdType { get; set; }

        [NotNull]
        [PublicAPI]
        public string CardExternalId { get; set; }

        [PublicAPI]
        public decimal DiscountSum { get; set; }

        /// <summary>
        /// The static string.Equals compares ordinally and treats two nulls as equal. The decimal
        /// comparison is by value, so 1.0m matches 1.00m.
        /// </summary>
        public bool Equals(JalneLioPaymentItemAdditionalData other)
        {
            if (other == null)
                return false;
            if (ReferenceEquals(this, other))
                return true;

            return CardExternalIdType == other.CardExternalIdType
                && string.Equals(CardNumberOrBarcode, other.CardNumberOrBarcode)
                && string.Equals(CardExternalId, other.CardExternalId)
                && DiscountSum == other.DiscountSum;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;
            if (ReferenceEquals(this, obj))
                return true;

            return obj is JalneLioPaymentItemAdditionalData && Equals((JalneLioPaymentItemAdditionalData) obj);
        }

        /// <summary>
        /// Folds the same four fields as Equals, multiplying the running value by 397 and XOR-ing
        /// in the next field. A null CardNumberOrBarcode adds 0. Every property is settable, so
        /// changing one while the instance is a dictionary key or set item breaks lookups.
        /// </summary>
        public override int GetHashCode()
        {
            return ((((CardNumberOrBarcode != null ? CardNumberOrBarcode.GetHashCode() : 0) * 397)
                    ^ CardExternalIdType.GetHashCode()) * 397
                    ^ CardExternalId.GetHashCode()) * 397
                    ^ (DiscountSum.GetHashCode());
        }
    }
}

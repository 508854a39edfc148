/*
 * Order state shared during calculation: a read-only view of all items, a mutable list of
 * available ones, settable payment and discount sums, combo Guids, coupons kept in insertion order
 * by LinkedHashSet, and per-Guid dynamic discounts. Nullable annotations are enabled, and no
 * member is declared nullable.
 */
#nullable enable

using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Iesi.Collections.Generic;

namespace LoyaltyProgramEngine.Context
{
    public interface IBaseOrderContext
    {
        Order Order { get; }

        IReadOnlyCollection<LoyaltyOrderItem> AllOrderItems { get; }

        IList<LoyaltyOrderItem> AvailableOrderItems { get; }

        decimal SumForPayment { get; set; }

        decimal SumForDiscounts { get; set; }

        decimal SumAfterDiscount { get; set; }

        bool IsCurrentOrderClosed();

        Delivery Delivery { get; }

        ISet<Guid> CombosInOrder { get; }

        LinkedHashSet<Coupon> Coupons { get; }

        Dictionary<Guid, decimal> DynamicDiscounts { get; set; }

        bool IsSplitBill { get; }
    }
}

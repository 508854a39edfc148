/*
 * In checks membership with Enumerable.Contains and the default equality comparer, and NotIn
 * negates it. For example, 3.In(1, 2, 3) is true and 4.NotIn(1, 2) is true.
 */
using System;
using System.Linq;

namespace Brarovo.Front.Api.DeliverySms.Extensions
{
    public static class ObjectExtensions
    {
        public static bool In<T>(this T value, params T[] values)
        {
            return values.Contains(value);
        }

        public static bool NotIn<T>(this T value, params T[] values)
        {
            return !value.In(values);
        }
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using RazorEngine.Text;
using LoyaltyProgramEngine.Context;

namespace LoyaltyProgramEngine.Razor.Models.Data
{
    /// <summary>
    /// Модель данных, использующаяся в шаблонах Razor для печати, представляет заказ.
    /// </summary>
    public sealed class Order
    {
        /// <summary>
        /// Позиции заказа.
        /// </summary>
        public IList<OrderItem> Items { get; private set; }

        /// <summary>
        /// Как гость был определен в заказе.
        /// </summary>
        public AuthType AuthType { get; private set; }

        /// <summary>
        /// Строка - то что было введено гостем для определения.
        /// </summary>
        public string AuthCredential { get; private set; }

        /// <summary>
        /// Время открытия заказа.
        /// </summary>
        public DateTimeOffset OpenTime { get; private set; }

        /// <summary>
        /// Время закрытия заказа.
        /// </summary>
        public DateTimeOffset? CloseTime { get; private set; }

        /// <summary>
        /// Общая сумма заказа с учетом скидки.
        /// </summary>
        public decimal SumAfterDiscount { get; private set; }

        /// <summary>
        /// Both arguments are required. The order is registered in the context before its items are
        /// converted.
        /// </summary>
        public Order(ConvertContext context, Context.Order order)
        {
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }
            if (order == null)
            {
                throw new ArgumentNullException("order");
            }

            context.Register(order, this);


            // Each item is built with new OrderItem, not fetched through the context. ToList runs
            // every conversion here, so a failing item throws during construction and not while a
            // template renders.
            Items = order.Items.Select(orderItem => new OrderItem(context, orderItem)).ToList();
            OpenTime = order.OpenTime;
            CloseTime = order.CloseTime;
            SumAfterDiscount = order.SumAfterDiscount;
            // Throws ArgumentOutOfRangeException for an unmapped authentication type.
            AuthType = order.AuthType.Convert();
            // AuthCredential is a plain string, unlike the RawString fields, so RazorEngine
            // HTML-encodes it when printed.
            AuthCredential = order.AuthCredential;
        }
    }
}

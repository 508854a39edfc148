using System;
using RazorEngine.Text;
using LoyaltyProgramEngine.Context;

namespace LoyaltyProgramEngine.Razor.Models.Data
{
    /// <summary>
    /// Модель данных о комбо-компоненте, использующаяся в шаблонах Razor для печати.
    /// </summary>
    public sealed class ComboItemInformation
    {
        /// <summary>
        /// Идентификатор комбо.
        /// </summary>
        public Guid ComboId { get; private set; }

        /// <summary>
        /// Идентификатор источника комбо.
        /// </summary>
        public Guid SourceId { get; private set; }

        /// <summary>
        /// Идентификатор группы комбо-компонента.
        /// </summary>
        public Guid GroupId { get; private set; }

        /// <summary>
        /// This model is not registered in the context, so each order item gets its own instance.
        /// SourceId is filled from ComboSourceId.
        /// </summary>
        public ComboItemInformation(Context.OrderItem.ComboItemInformation comboItemInformation)
        {
            if (comboItemInformation == null)
            {
                throw new ArgumentNullException("comboItemInformation");
            }

            this.ComboId = comboItemInformation.ComboId;
            this.SourceId = comboItemInformation.ComboSourceId;
            this.GroupId = comboItemInformation.GroupId;
        }
    }

    /// <summary>
    /// Модель данных, использующаяся в шаблонах Razor для печати, представляет позицию в заказе.
    /// </summary>
    public sealed class OrderItem
    {
        /// <summary>
        /// Уникальный идентификатор позиции заказе.
        /// </summary>
        public Guid Id { get; private set; }

        /// <summary>
        /// Уникальный идентификатор родительской позиции в заказе (уникален только для конкретного заказа).
        /// </summary>
        public Guid? ParentId { get; private set; }

        /// <summary>
        /// Информация о комбо-компоненте, соответствующем этой позиции заказа.
        /// </summary>
        public ComboItemInformation ComboInformation { get; private set; }

        /// <summary>
        /// Код продукта позиции заказа.
        /// </summary>
        public RawString ProductCode { get; private set; }

        /// <summary>
        /// Наименование продукта позиции заказа.
        /// </summary>
        public RawString ProductName { get; private set; }

        /// <summary>
        /// Наименование категории продукта позиции заказа.
        /// </summary>
        public RawString ProductCategory { get; private set; }

        /// <summary>
        /// Размер продукта позиции заказа.
        /// </summary>
        public RawString Size { get; private set; }

        /// <summary>
        /// Количество продукта позиции заказа.
        /// </summary>
        public decimal Amount { get; private set; }

        /// <summary>
        /// Сумма позиции заказа с учетом скидки.
        /// </summary>
        public decimal SumAfterDiscount { get; private set; }

        /// <summary>
        /// Комментарий к позиции заказа.
        /// </summary>
        public RawString Comment { get; private set; }

        /// <summary>
        /// Тип позиции заказа.
        /// </summary>
        public OrderItemType Type { get; private set; }

        /// <summary>
        /// Both arguments are required. The item is registered in the context before any field is
        /// copied, and the type conversion comes last.
        /// </summary>
        public OrderItem(ConvertContext context, Context.OrderItem orderItem)
        {
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }
            if (orderItem == null)
            {
                throw new ArgumentNullException("orderItem");
            }

            context.Register(orderItem, this);

            Id = orderItem.Id;
            // The parent id is unique only within one order, so it can be matched only against
            // items of the same order.
            ParentId = orderItem.ParentId;
            // Stays null when the source has no combo data, so templates must check it before
            // reading ComboId, SourceId or GroupId.
            ComboInformation = orderItem.ComboInformation != null ? new ComboItemInformation(orderItem.ComboInformation) : null;
            // The text fields are RawString, so templates print them without HTML encoding.
            ProductCode = new RawString(orderItem.ProductCode);
            ProductName = new RawString(orderItem.ProductName);
            ProductCategory = new RawString(orderItem.ProductCategory);
            Size = new RawString(orderItem.Size);
            Amount = orderItem.Amount;
            SumAfterDiscount = orderItem.SumAfterDiscount;
            Comment = new RawString(orderItem.Comment);
            // Throws for an item type that has no mapping. The item is already registered at that
            // point, but the order that contains it fails to convert.
            Type = orderItem.Type.Convert();
        }
    }
}

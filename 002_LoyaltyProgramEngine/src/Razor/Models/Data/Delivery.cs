using System;
using RazorEngine.Text;
using LoyaltyProgramEngine.Context;

namespace LoyaltyProgramEngine.Razor.Models.Data
{
    /// <summary>
    /// Модель данных, использующаяся в шаблонах Razor для печати, представляет информацию об условиях доставки.
    /// </summary>
    public sealed class Delivery
    {
        /// <summary>
        /// Время доставки.
        /// </summary>
        public DateTimeOffset DeliveryDate { get; set; }

        /// <summary>
        /// Способ доставки
        /// </summary>
        public DeliveryType DeliveryType { get; set; }

        /// <summary>
        /// Источник маркетинговой активности, по которой поступил заказ.
        /// </summary>
        public IEncodedString MarketingSource { get; set; }

        /// <summary>
        /// Источник - сайт, где был создан заказ.
        /// </summary>
        public IEncodedString SourceKey { get; set; }

        /// <summary>
        /// Название города.
        /// </summary>
        public IEncodedString City { get; set; }

        /// <summary>
        /// Название улицы.
        /// </summary>
        public IEncodedString Street { get; set; }

        /// <summary>
        /// Район города.
        /// </summary>
        public IEncodedString Region { get; set; }

        /// <summary>
        /// Every property here has a public setter, so values copied below can be overwritten after
        /// construction. The other models do not allow this.
        /// </summary>
        public Delivery(ConvertContext context, Context.Delivery delivery)
        {
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }
            if (delivery == null)
            {
                throw new ArgumentNullException("delivery");
            }

            // The delivery is registered in the context before any field is copied.
            context.Register(delivery, this);

            DeliveryDate = delivery.DeliveryDate;
            // Throws InvalidEnumArgumentException for a delivery type other than Delivery,
            // SelfPickup or Common.
            DeliveryType = delivery.DeliveryType.Convert();
            // The text fields are RawString, so templates print them without HTML encoding.
            MarketingSource = new RawString(delivery.MarketingSource);
            SourceKey = new RawString(delivery.SourceKey);
            City = new RawString(delivery.City);
            Street = new RawString(delivery.Street);
            Region = new RawString(delivery.Region);
        }
    }
}

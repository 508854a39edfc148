using System;
using LoyaltyProgramEngine.Context;

namespace LoyaltyProgramEngine.Razor.Models.Data
{
    /// <summary>
    /// Модель данных, использующаяся в шаблонах Razor для печати, представляет магнитную карту.
    /// </summary>
    public sealed class MagnetCard
    {
        /// <summary>
        /// Трек 2 карты.
        /// </summary>
        public string Track { get; private set; }

        /// <summary>
        /// Номер карты.
        /// </summary>
        public string Number { get; private set; }

        /// <summary>
        /// Both arguments are required. The card is registered in the context before its fields are
        /// copied.
        /// </summary>
        public MagnetCard(ConvertContext context, Context.MagnetCard magnetCard)
        {
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }
            if (magnetCard == null)
            {
                throw new ArgumentNullException("magnetCard");
            }

            context.Register(magnetCard, this);

            this.Track = magnetCard.Track;
            // Number is never null here, because a missing number becomes an empty string. Track
            // is copied unchanged and may be null.
            this.Number = magnetCard.Number ?? String.Empty;
        }
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using RazorEngine.Text;
using LoyaltyProgramEngine.Context;

namespace LoyaltyProgramEngine.Razor.Models.Data
{
    /// <summary>
    /// Модель данных, использующаяся в шаблонах Razor для печати, представляет гостя.
    /// </summary>
    public sealed class Guest
    {
        /// <summary>
        /// Идентификатор гостя.
        /// </summary>
        public Guid Id { get; private set; }

        /// <summary>
        /// Имя гостя.
        /// </summary>
        public IEncodedString Name { get; private set; }

        /// <summary>
        /// Фамилия гостя.
        /// </summary>
        public IEncodedString LastName { get; private set; }

        /// <summary>
        /// Пол гостя.
        /// </summary>
        public Sex Sex { get; private set; }

        /// <summary>
        /// День рождения гостя.
        /// </summary>
        public DateTime? Birthday { get; private set; }

        /// <summary>
        /// Категории, к которым принадлежит гость.
        /// </summary>
        public IList<GuestCategory> Categories { get; private set; }

        /// <summary>
        /// Кошельки гостей по программам лояльности, в которых зарегистрирован гость.
        /// </summary>
        public IList<UserWallet> UserWallets { get; private set; }

        /// <summary>
        /// Магнитные карты, которыми может пользоваться гость.
        /// </summary>
        public IList<MagnetCard> MagnetCards { get; private set; }

        /// <summary>
        /// All four arguments must be non-null. Empty sequences are allowed and produce empty
        /// lists.
        /// </summary>
        public Guest(
            ConvertContext context,
            Context.Guest guest,
            IEnumerable<IPaymentBalanceInfo> userWallets,
            IEnumerable<Context.MagnetCard> magnetCards)
        {
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }
            if (guest == null)
            {
                throw new ArgumentNullException("guest");
            }
            if (userWallets == null)
            {
                throw new ArgumentNullException("userWallets");
            }
            if (magnetCards == null)
            {
                throw new ArgumentNullException("magnetCards");
            }

            // The guest is registered in the context before its categories, wallets and cards are
            // converted.
            context.Register(guest, this);

            
            Id = guest.Id;
            Name = new RawString(guest.Name);
            LastName = new RawString(guest.LastName);
            // Throws InvalidEnumArgumentException for a sex value outside the three known members.
            Sex = guest.Sex.Convert();
            Birthday = guest.Birthday;
            // Categories, wallets and cards are all fetched through the context, not built with
            // new. ToList runs those conversions during construction.
            Categories = guest.Categories.Values.Select(context.ConvertOrGetConverted).ToList();
            // Each wallet is converted through the context. UserWallet formats its balance from
            // the wallet's program type.
            UserWallets = userWallets.Select(uw => context.ConvertOrGetConverted(uw)).ToList();
            MagnetCards = magnetCards.Select(context.ConvertOrGetConverted).ToList();
        }
    }
}

using System;
using RazorEngine.Text;
using LoyaltyProgramEngine.Context;

namespace LoyaltyProgramEngine.Razor.Models.Data
{
    /// <summary>
    /// Модель данных, использующаяся в шаблонах Razor для печати, представляет категорию гостей.
    /// </summary>
    public sealed class GuestCategory
    {
        /// <summary>
        /// Название категории гостей.
        /// </summary>
        public IEncodedString Name { get; private set; }

        public GuestCategory(ConvertContext context, Context.GuestCategory guestCategory)
        {
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }
            if (guestCategory == null)
            {
                throw new ArgumentNullException("guestCategory");
            }

            // The category is registered in the context before the name is copied.
            context.Register(guestCategory, this);


            // RawString makes templates print the name without HTML encoding.
            Name = new RawString(guestCategory.Name);
        }
    }
}

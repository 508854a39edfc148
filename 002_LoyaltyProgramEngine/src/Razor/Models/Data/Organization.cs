/*
 * Wraps a loyalty organization for print templates. The constructor rejects a null context or
 * organization, registers the pair with the convert context, then copies the fields. The name is
 * stored as a RawString, so templates output it without HTML encoding.
 */
using System;
using RazorEngine.Text;
using LoyaltyProgramEngine.Context;

namespace LoyaltyProgramEngine.Razor.Models.Data
{
    /// <summary>
    /// Модель данных, использующаяся в шаблонах Razor для печати, представляет организацию.
    /// </summary>
    public sealed class Organization
    {
        public IEncodedString Name { get; private set; }

        public Brarovo.Framework.Common.Currency.ICurrency Currency { get; private set; }

        public Organization(ConvertContext context, ILoyaltyOrganization organization)
        {
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }
            if (organization == null)
            {
                throw new ArgumentNullException("organization");
            }

            context.Register(organization, this);


            Name = new RawString(organization.Name);
            // Assigns the currency reference directly, so templates use the same currency object
            // the organization exposes.
            Currency = organization.Currency;
        }
    }
}

using System;
using RazorEngine.Text;
using LoyaltyProgramEngine.Context;

namespace LoyaltyProgramEngine.Razor.Models.Data
{
    /// <summary>
    /// Модель данных, использующаяся в шаблонах Razor для печати, представляет сертификат.
    /// </summary>
    public sealed class Certificate
    {
        /// <summary>
        /// Уникальный идентификатор сертификата.
        /// </summary>
        public Guid Id { get; private set; }

        /// <summary>
        /// Номер сертификата.
        /// </summary>
        public IEncodedString Number { get; private set; }
      
        /// <summary>
        /// Конструктор, инициализирующий объект 
        /// </summary>
        public Certificate(ConvertContext context, Context.Certificate certificate)
        {
            // Both arguments are required. Nothing is registered or copied until both checks pass.
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }
            if (certificate == null)
            {
                throw new ArgumentNullException("certificate");
            }

            context.Register(certificate, this);


            Id = certificate.Id;
            // RawString makes RazorEngine print the number exactly as given, with no HTML
            // encoding.
            Number = new RawString(certificate.Number);
        }
    }
}

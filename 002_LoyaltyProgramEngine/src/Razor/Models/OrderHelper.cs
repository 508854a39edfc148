using LoyaltyProgramEngine.Razor.Models.Data;

namespace LoyaltyProgramEngine.Razor.Models
{
    public static class OrderHelper
    {
        /// <summary>
        /// Card and Ean13 credentials share the card wording; only Card, Ean13 and Phone produce
        /// text, any other AuthType yields an empty string.
        /// </summary>
        public static string GetAuthInfo(this Order order)
        {
            switch (order.AuthType)
            {
                case AuthType.Card:
                case AuthType.Ean13:
                    return string.Format(Properties.Resources.AuthGuestByCard, order.AuthCredential);
                case AuthType.Phone:
                    return string.Format(Properties.Resources.AuthGuestByPhone, order.AuthCredential);
                default:
                    return string.Empty;
            }
        }
    }
}

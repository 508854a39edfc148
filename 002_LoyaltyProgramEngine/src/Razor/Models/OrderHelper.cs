using LoyaltyProgramEngine.Razor.Models.Data;

namespace LoyaltyProgramEngine.Razor.Models
{
    public static class OrderHelper
    {
        /// <summary>
        /// Track and number credentials share the card wording; only CardTrack, CardNumber and Phone produce
        /// text, any other AuthType yields an empty string.
        /// </summary>
        public static string GetAuthInfo(this Order order)
        {
            switch (order.AuthType)
            {
                case AuthType.CardTrack:
                case AuthType.CardNumber:
                    return string.Format(Properties.Resources.AuthGuestByCard, order.AuthCredential);
                case AuthType.Phone:
                    return string.Format(Properties.Resources.AuthGuestByPhone, order.AuthCredential);
                default:
                    return string.Empty;
            }
        }
    }
}

namespace LoyaltyProgramEngine.Conditions
{
    // НЕ ИЗМЕНЯТЬ ЗАПИСЬ, НАСЛЕДУЕТСЯ
    public enum AffectedGuest
    {
        /// <summary>
        /// Guest is 0, so a default value targets the guest, not the referrer.
        /// </summary>
        Guest       = 0,
        Referrer    = 1,
    }
}

namespace Quarimex.Server.Contracts.Data.LoyaltyApiDto
{
    /// <summary>
    /// Статус подтверждения согласия на обработку персональных данных
    /// </summary>
    public enum PersonalDataConsentStatus
    {
        /// <summary>
        /// Статус неизвестен (не было получено из API)
        /// </summary>
        Unknown = 0,
        
        /// <summary>
        /// Согласие подтверждено
        /// </summary>
        Given = 1,
        
        /// <summary>
        /// Согласие отозвано или не получено
        /// </summary>
        Revoked = 2
    }
}

namespace LoyaltyProgramEngine.Context
{
    // НЕ ИЗМЕНЯТЬ ЗНАЧЕНИЕ, СЕРИАЛИЗУЕТСЯ
    public enum GuestFirstActivityType
    {
        /// <summary>
        /// Registration is 0, the value when nothing is set.
        /// </summary>
        Registration    = 0,
        FirstOrder      = 1,
    }
}

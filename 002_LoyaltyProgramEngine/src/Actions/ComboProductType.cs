namespace LoyaltyProgramEngine.Actions
{
    /// <summary>
    /// Тип составляющей составного блюда
    /// </summary>
    public enum ComboProductType
    {
        Category = 0,
        Group = 1,
		Product = 2,
        /// <summary>
        /// Each Except value is its counterpart plus 3, for example Category 0 and ExceptCategory
        /// 3.
        /// </summary>
        ExceptCategory = 3,
        ExceptGroup = 4,
        ExceptProduct = 5,
    }
}

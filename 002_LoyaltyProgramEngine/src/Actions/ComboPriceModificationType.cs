namespace LoyaltyProgramEngine.Actions
{
    /// <summary>
    /// Тип скидки по составному блюду
    /// </summary>
    public enum ComboPriceModificationType
    {
        /// <summary>
		/// Фиксированная цена составного блюда
        /// </summary>
		FixedPrice = 0,

		/// <summary>
		/// Фиксированная цена выбранной позиции
		/// </summary>
		FixedPositionPrice = 1,

		/// <summary>
		/// Дешевая позиция со скидкой
		/// </summary> 
		CheapestProductDiscountPercent = 2,

		/// <summary>
		/// Дорогая позиция со скидкой
		/// </summary>
		MostExpensiveProductDiscountPercent = 3,

		/// <summary>
		/// Скидка на составное блюдо
		/// </summary>
		DiscountPercent = 4,

        /// <summary>
        /// Фиксированная цена выбранной позиции кастомная, может отличаться от прайса
        /// </summary>
        FixedCustomPositionPrice = 5
	}
}

namespace LoyaltyProgramEngine.Actions
{
	/// <summary>
	/// Which of the matching products get the special price: all, or as many of the cheapest or the
	/// most expensive as the campaign's conditions allow.
	/// </summary>
	public enum SpecialPriceProductsSelection
	{
		All = 0,
		Cheapest = 1,
		MostExpensive = 2,
	}
}

namespace jalneLio.Common.Enums
{
    /// <summary>
    /// Which part of an order a percent top-up of the wallet is counted from.
    /// </summary>
    public enum RefillType
    {
        /// <summary>The whole order, whatever paid it.</summary>
        AnyOrder = 0,
        /// <summary>Only what was not paid from the wallet.</summary>
        NoFoodItems = 1,
        /// <summary>Nothing when any part of the order was paid from a wallet.</summary>
        FoodOrderOnly = 2,
        /// <summary>The allowed items in full.</summary>
        OtherItems = 3
    }

    /// <summary>
    /// Where a guest was registered (or changed).
    /// </summary>
    public enum SourceOfChange
    {
        Unknown = 0,
        Pos = 1,
        Api = 2
    }
}

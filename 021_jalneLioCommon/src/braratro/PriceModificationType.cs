namespace braratro.Rms.Common.Enums.Actions
{
    /// <summary>
    /// How a combo changes the price of its products as a whole (None: each product by its own amount).
    /// </summary>
    public enum PriceModificationType
    {
        None = 0
    }
}

namespace jalneLio.Common
{
    /// <summary>
    /// Why a payment from a balance could not be offered; reported to the host through the engine's
    /// event callback.
    /// </summary>
    public enum FailedPaymentReason
    {
        None = 0,
        /// <summary>
        /// The order holds nothing the campaign lets the balance pay for.
        /// </summary>
        NothingToPay = 1,
        /// <summary>
        /// The balance (at its exchange rate) covers nothing.
        /// </summary>
        InsufficientBalance = 2,
        /// <summary>
        /// The percent of the order or the day, week or month limits leave nothing to pay.
        /// </summary>
        LimitExceeded = 3,
        /// <summary>
        /// Offline, the overdraft allowed by the campaign is used up or absent.
        /// </summary>
        OverdraftLimitExceeded = 4
    }
}

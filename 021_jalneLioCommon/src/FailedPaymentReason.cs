namespace jalneLio.Common
{
    /// <summary>
    /// Why a payment from a balance could not be offered; reported to the host through the engine's
    /// event callback.
    /// </summary>
    public enum FailedPaymentReason
    {
        None = 0
    }
}

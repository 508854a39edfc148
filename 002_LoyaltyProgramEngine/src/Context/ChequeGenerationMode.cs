/*
 * Kinds of cheque output, with None as the zero default.
 */
namespace LoyaltyProgramEngine.Context
{
    public enum ChequeGenerationMode
    {
        None            = 0,
        Bill            = 1,
        CashRegister    = 2,
        DeliveryBill    = 3
    }
}

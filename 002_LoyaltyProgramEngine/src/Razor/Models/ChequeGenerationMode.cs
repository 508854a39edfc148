/*
 * Lists cheque generation modes, numbered from 1: Bill 1, CashRegister 2, DeliveryBill 3.
 */
namespace LoyaltyProgramEngine.Razor.Models
{
	public enum ChequeGenerationMode
	{
		Bill = 1,
		CashRegister,
		DeliveryBill
	}
}

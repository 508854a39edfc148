namespace Brarovo.Front.Api.OperationContexts
{
	/// <summary>
	/// The operation of going to the payment screen, as a subscriber sees it.
	/// </summary>
	public interface INavigatingToPaymentScreenOperationContext
	{
	}
}
